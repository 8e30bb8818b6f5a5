/*
 * One icon in the kakusei list. It shows the base hero of its KizunaEvolutionData and turns on
 * havingIcon when the player owns that hero. A click passes the stored data to the panel's
 * handler. A long press opens the collection detail page for the icon's hero when the collection
 * has it and it is viewable, running the long-press action first and the stored back action on
 * return.
 */
using UnityEngine;
using Niku.Models.Data;
using System;

public class QuestInfoKakuseiHeroIcon : MonoBehaviour
{
	[SerializeField]
	private HeroIcon heroIcon;
	[SerializeField]
	private GameObject havingIcon;

	private KizunaEvolutionData kizunaEvolutionData;
	private Action<KizunaEvolutionData> onClickHeroIcon;
	private Action onLongPressIcon;
	private Action onBack;

	public void SetHeroData(KizunaEvolutionData kizunaEvolutionData, Action<KizunaEvolutionData> onClickHeroIcon = null, Action onLongPressIcon = null, Action onBack = null)
	{
		this.onClickHeroIcon = onClickHeroIcon;
		this.onLongPressIcon = onLongPressIcon;
		this.onBack = onBack;
		this.kizunaEvolutionData = kizunaEvolutionData;

		HeroData heroData = kizunaEvolutionData.baseHeroData;
		heroIcon.SetHeroData(heroData);
		heroIcon.SetEquipmentIconActive(false);
		// Ownership is checked against PlayerHeroData.GetDataList. This is a different list from
		// GetCollectionHeroDataList, which the long press uses.
		havingIcon.SetActive(PlayerHeroData.GetDataList().Exists(aData => aData.heroId == heroData.id));
	}

	public void OnClick()
	{
		// Sends the data stored by SetHeroData. QuestInfoKakuseiPanel passes OnClickIcon here,
		// which opens the detail panel.
		onClickHeroIcon.Call(kizunaEvolutionData);
	}

	public void OnLongPressHeroIcon()
	{
		PlayerHeroData playerHeroData = PlayerHeroData.GetCollectionHeroDataList().Find(aPlayerHeroData => aPlayerHeroData.heroId == heroIcon.heroData.id);

		if ((playerHeroData == null) || !playerHeroData.isAvailableForViewing)
		{
			return;
		}

		onLongPressIcon.Call();

		var onBack = new Action(() =>
		                        {
									this.onBack.Call();
		});
		HeroDetailPageScene.Show(playerHeroData, HeroDetailPageMode.HeroCollection, onBack, isFromQuestInfo: true);
	}
}
