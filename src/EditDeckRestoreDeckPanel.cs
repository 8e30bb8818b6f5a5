/*
 * Displays one deck: each hero panel gets the hero at the same index, with either the deck name or
 * a restore title sprite, and the total HP. Clicks from hero panels are forwarded with their slot
 * index through onClickHeroIcon.
 */
using System;
using System.Collections.Generic;
using Beltelio;
using Beltelio.Scene;
using Niku.Models.Data;
using Niku.Service;
using Niku.Models.Data.Response;
using UnityEngine;

public class EditDeckRestoreDeckPanel : BaseScript
{
	public PlayerDeckData playerDeckData { get; private set; }
	public Action<int> onClickHeroIcon;
	[SerializeField] private List<EditDeckRestoreHeroPanel> heroPanelList;
	[SerializeField] private UILabel teamNameLabel;
	[SerializeField] private UILabel totalHpLabel;
	[SerializeField] private UISprite deckTitleSprite;

	/// <summary>
	/// playerDeckData をセットしてヒーロー表示を更新
	/// </summary>
	/// <param name="playerDeckData"></param>
	public void SetPlayerDeckData(PlayerDeckData playerDeckData, bool isRestoreDeck = false)
	{
		this.playerDeckData = playerDeckData;

		// Panels and heroes are matched by index, so the deck must list at least as many heroes as
		// there are panels.
		List<PlayerHeroData> playerHeroDataList = this.playerDeckData.playerHeroList;

		for(int i = 0; i < heroPanelList.Count; i++)
		{
			EditDeckRestoreHeroPanel playerHeroGridIcon = heroPanelList[i];
			PlayerHeroData playerHeroData = playerHeroDataList[i];
			playerHeroGridIcon.SetPlayerHeroData(playerHeroData, i);
			// Each panel reports its own slot index back through this method.
			playerHeroGridIcon.onClickHeroIcon = OnClickHeroIcon;
		}

		//デッキ名
		if (isRestoreDeck) {
			deckTitleSprite.spriteName = DeckRestorePageScene.GetRestoreSpriteName (true);
		} else {
			teamNameLabel.text = IDeckDataExtension.GetDeckName(this.playerDeckData, AbstractEditDeckSelectPageScene.EditDeckType.Quest, playerDeckData.deckName);
		}

		//合計HP
		totalHpLabel.text = IDeckDataExtension.GetTotalHp(this.playerDeckData).ToString ();
	}

	public void OnClickHeroIcon(int index)
	{
		onClickHeroIcon.Call(index);
	}
}
