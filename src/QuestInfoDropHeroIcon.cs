/*
 * Shows a dropped hero in a hero icon with its equipment icon hidden. A long press opens that
 * hero's collection detail page, but only if the player's collection has the hero and it is
 * viewable. The caller's long-press action runs first, and the caller's back action is handed on
 * to the detail page.
 */
using UnityEngine;
using Niku.Models.Data;
using System;

public class QuestInfoDropHeroIcon : MonoBehaviour
{
	[SerializeField]
	private HeroIcon heroIcon;

	private Action onLongPressIcon;
	private Action onBack;

	public void SetHeroData(HeroData heroData, System.Action onLongPressIcon = null, System.Action onBack = null)
	{
		this.onBack = onBack;
		this.onLongPressIcon = onLongPressIcon;
		heroIcon.SetHeroData(heroData);
		heroIcon.SetEquipmentIconActive(false);
	}

	public void OnLongPressHeroIcon()
	{
		// The lookup uses the hero held by heroIcon, so SetHeroData must run before a long press
		// can find anything.
		PlayerHeroData playerHeroData = PlayerHeroData.GetCollectionHeroDataList().Find(aPlayerHeroData => aPlayerHeroData.heroId == heroIcon.heroData.id);

		if ((playerHeroData == null) || !playerHeroData.isAvailableForViewing)
		{
			return;
		}

		onLongPressIcon.Call();

		// The wrapper reads this.onBack when the detail page invokes it, so it runs whatever back
		// action is stored at that time.
		var onBack = new Action(() =>
		{
			this.onBack.Call();
		});
		HeroDetailPageScene.Show(playerHeroData, HeroDetailPageMode.HeroCollection, onBack, isFromQuestInfo: true);
	}
}
