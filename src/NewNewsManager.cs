/*
 * Tracks which news IDs the player has already seen, as a set loaded lazily from PlayerPrefsX and
 * written back in full on every SetShown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Niku;
using UnityEngine;

public class NewNewsManager
{
	private HashSet<int> _shownIdSet;
 
	public static NewNewsManager instance
	{
		get { return SingletonContainer.GetInstance<NewNewsManager>(); }
	}
	
	private HashSet<int> shownIdSet
	{
		get
		{
			if(_shownIdSet == null)
			{
				_shownIdSet = PlayerPrefsX.GetIntList("niku_news_shown_flags").ToHashSet();
			}
			return _shownIdSet;
		}
	}

	public void SetShown(int newsId)
	{
		// Adding an ID that is already present still rewrites and saves the whole list.
		shownIdSet.Add(newsId);
		Save();
	}

	public bool IsShown(int newsId)
	{
		return shownIdSet.Contains(newsId);
	}

	private void Save()
	{
		Debug.Log("#SetShownPlayerHeroIdSet shownIdList=" + shownIdSet.ToList().ToCSV());
		PlayerPrefsX.SetIntListAndSave("niku_news_shown_flags", shownIdSet.ToList());
	}

}
