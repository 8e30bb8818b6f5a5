/*
 * Works like the base detail panel, but also updates the tag-page controller each time the display
 * is redrawn.
 */
using UnityEngine;
using Niku.Models.Data;
using Holoville.HOTween;

public class HeroDetailPanelEx : HeroDetailPanel
{
	[SerializeField]
	ShowTagController showTagController;
	
	protected override void UpdateDisplay()
	{
		base.UpdateDisplay();
		showTagController.SetPlayerHeroData(playerHeroData);
	}
}
