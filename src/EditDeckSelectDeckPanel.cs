/*
 * Deck panel for the quest deck page. It fills its hero slots from a deck, routes slot taps
 * through the base shield check, and shows the deck name and total HP.
 */
using System.Collections.Generic;
using Niku.Models.Data;
using UnityEngine;

public class EditDeckSelectDeckPanel : AbstractEditDeckSelectPanel
{
    [SerializeField]
    private List<EditDeckSelectDeckHeroPanel> heroPanelList;

    public override void SetPlayerDeckData(PlayerDeckData playerDeckData)
    {
        this.playerDeckData = playerDeckData;
        List<PlayerHeroData> playerHeroList = this.playerDeckData.playerHeroList;
        // Slot i shows hero i of the deck, so the deck's hero list must hold at least as many
        // entries as there are slot panels.
        for (int i = 0; i < heroPanelList.Count; i++)
        {
            EditDeckSelectDeckHeroPanel editDeckSelectDeckHeroPanel = heroPanelList[i];
            PlayerHeroData playerHeroData = playerHeroList[i];
            editDeckSelectDeckHeroPanel.SetPlayerHeroData(playerHeroData, i);
            editDeckSelectDeckHeroPanel.onClickHeroIcon = OnClickHeroIcon;
        }
        SetInputLabel(AbstractEditDeckSelectPageScene.EditDeckType.Quest, playerDeckData);
        totalHpLabel.text = this.playerDeckData.GetTotalHp().ToString();
    }

    public override void OnClickHeroIcon(int index)
    {
        base.OnClickHeroIcon(index);
    }
}
