/*
 * Tracks which player heroes have been seen and when each was awakened, keeping both in
 * PlayerPrefsX: a list of shown IDs and a JSON object that maps hero ID strings to tick counts.
 * Marking a hero shown removes its awakened time, and recording an awakened time marks it unshown
 * again. Every Save prunes entries for heroes that no longer exist or whose isGotInEightHour is
 * false, then writes both stores and flushes them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MiniJSON;
using Niku;
using Niku.Models;
using Niku.Models.Data;
using UnityEngine;
using Beltelio.Util;

public class NewPlayerHeroManager
{
	private HashSet<long> _shownPlayerHeroIdSet;
	/// <summary>
	/// Keys are hero IDs as strings because a JSON object has string keys; values are DateTime
	/// ticks.
	/// </summary>
	private Dictionary<string, object> _awakedTimeDictionary;
 
	public static NewPlayerHeroManager instance
	{
		get { return SingletonContainer.GetInstance<NewPlayerHeroManager>(); }
	}
	
	private HashSet<long> shownPlayerHeroIdSet
	{
		get
		{
			if(_shownPlayerHeroIdSet == null)
			{
				_shownPlayerHeroIdSet = PlayerPrefsX.GetLongList("niku_player_hero_shown_flags").ToHashSet();
			}
			return _shownPlayerHeroIdSet;
		}
	}

	private Dictionary<string, object> awakedTimeDictionary
	{
		get
		{
			if(_awakedTimeDictionary == null)
			{
				string json = PlayerPrefsX.GetString("niku_player_hero_awaked_time_dict", "{}");
				// A missing entry falls back to "{}", which gives an empty dictionary.
				_awakedTimeDictionary = (Dictionary<string, object>)Json.Deserialize(json);
			}
			return _awakedTimeDictionary;
		}
	}

	public void SetShown(long playerHeroId)
	{
		SetShownInner(playerHeroId);
		Save();
	}

	private void SetShownInner(long playerHeroId)
	{
		shownPlayerHeroIdSet.Add(playerHeroId);
		awakedTimeDictionary.Remove(playerHeroId.ToString());
	}

	public bool IsShown(long playerHeroId)
	{
		return shownPlayerHeroIdSet.Contains(playerHeroId);
	}

	public void SetAwakedTime(long playerHeroId)
	{
		Debug.Log("#SetAwakedTime playerHeroId=" + playerHeroId);
		awakedTimeDictionary[playerHeroId.ToString()] = DateTimeUtil.Now.Ticks;
		shownPlayerHeroIdSet.Remove(playerHeroId);
		Save();
	}

	public DateTime GetAwakedTime(long playerHeroId)
	{
		DateTime dateTime = DateTime.MinValue;
		if (awakedTimeDictionary.ContainsKey(playerHeroId.ToString()))
		{
			// The value comes back from JSON as a boxed number, so Convert.ToInt64 is used rather
			// than a cast; a hero with no entry gets DateTime.MinValue.
			long ticks = System.Convert.ToInt64(awakedTimeDictionary[playerHeroId.ToString()]);
			dateTime = new DateTime(ticks);
		}
		return dateTime;
	}

	public void OnTransfer()
	{
		// Marks each hero whose isGotInEightHour is true as shown without saving after each one,
		// then saves once.
		PlayerHeroData.GetDataList().ForEach(aPlayerHeroData =>
		{
			if (aPlayerHeroData.isGotInEightHour)
			{
				SetShownInner(aPlayerHeroData.id);
			}
		});
		Save();
	}

	private void Save()
	{
		SetShownPlayerHeroIdSet();
		SetAwakedTimeDictionary();
		PlayerPrefsX.Save();
	}

	private void SetShownPlayerHeroIdSet()
	{
		// An ID is dropped if its hero no longer exists (isNull) or its isGotInEightHour is false,
		// so such IDs are never written to storage.
		shownPlayerHeroIdSet.RemoveWhere(aId =>
		{
			var playerHero = PlayerHeroData.GetDataByLongId(aId);
			bool shouldRemoveFromDictionary = playerHero.isNull || playerHero.isGotInEightHour == false;
			return shouldRemoveFromDictionary;
		});
		
		var list = new List<long>(shownPlayerHeroIdSet);
		Debug.Log("#SetShownPlayerHeroIdSet shownPlayerHeroIdList=" + list.ToCSV());
        PlayerPrefsX.SetLongList("niku_player_hero_shown_flags", list);
	}
	
	private void SetAwakedTimeDictionary()
	{
		// Keys are collected first and removed afterwards because the dictionary cannot be changed
		// while its Keys are being enumerated.
		var toBeRemoveKeyList = new List<string>();
		awakedTimeDictionary.Keys.ForEach(aKey =>
		{
			long playerHeroId = System.Convert.ToInt64(aKey);
			var playerHero = PlayerHeroData.GetDataByLongId(playerHeroId);
			if (playerHero.isNull || playerHero.isGotInEightHour == false)
			{
				toBeRemoveKeyList.Add(aKey);
			}
		});

		toBeRemoveKeyList.ForEach(aKey => awakedTimeDictionary.Remove(aKey));
		
		string json = Json.Serialize(awakedTimeDictionary);
		Debug.Log("#SetAwakedTimeDictionary json=" + json);
		PlayerPrefsX.SetString("niku_player_hero_awaked_time_dict", json);
	}
}
