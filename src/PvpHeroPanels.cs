/*
 * Fills a fixed set of hero panels from a hero list and toggles divider objects: SetHeroPanels
 * shows them, Format hides them.
 */
using Beltelio.Scene;
using Niku.Models.Data;
using System.Collections.Generic;
using UnityEngine;

public class PvpHeroPanels : BaseScript
{
	[SerializeField] private PvpHeroPanel[] pvpHeroPanels;
	[SerializeField] private GameObject[] blackLines;

	public void SetHeroPanels(List<PlayerHeroData> playerHeroList)
	{
		for (int i = 0; i < blackLines.Length; i++)
		{
			blackLines[i].gameObject.SetActive(true);
		}

		// Loops over the panel count, so playerHeroList must have at least as many entries as
		// there are panels.
		for (int i = 0; i < pvpHeroPanels.Length; i++)
		{
			pvpHeroPanels[i].SetHeroPanel(playerHeroList[i]);
		}
	}

	public override void Format()
	{
		for (int i = 0; i < blackLines.Length; i++)
		{
			blackLines[i].gameObject.SetActive(false);
		}
		base.Format();
	}
}
