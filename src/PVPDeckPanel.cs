/*
 * Coliseum deck page panel that fills each PVPDeckHeroPanel from the deck's hero list by position
 * and shows the deck's total HP and speed.
 */
using UnityEngine;

public class PVPDeckPanel : AbstractEditDeckSelectPanel
{
	[SerializeField]
	protected UILabel totalSpeedLabel;

	[SerializeField]
	protected System.Collections.Generic.List<PVPDeckHeroPanel> pvpDeckHeroPanelList;

	public override void SetPlayerDeckData(Niku.Models.Data.PlayerDeckData playerDeckData)
	{
		this.playerDeckData = playerDeckData;
		System.Collections.Generic.List<Niku.Models.Data.PlayerHeroData> playerHeroList = this.playerDeckData.playerHeroList;
		// The loop runs over the panel count, so the hero list must hold at least that many
		// entries or indexing throws.
		for (int i = 0; i < pvpDeckHeroPanelList.Count; i++)
		{
			Niku.Models.Data.PlayerHeroData playerHeroData = playerHeroList[i];
			pvpDeckHeroPanelList[i].SetPlayerHeroData(playerHeroData, i);
			pvpDeckHeroPanelList[i].onClickHeroIcon = OnClickHeroIcon;
		}
		SetInputLabel(AbstractEditDeckSelectPageScene.EditDeckType.Coliseum, playerDeckData);
		// Total HP is displayed scaled by ColiseumValueData.totalHPRate through
		// NikuMath.MulIntFloat.
		totalHpLabel.text = NikuMath.MulIntFloat(this.playerDeckData.GetTotalHp(), Niku.Models.Data.ColiseumValueData.totalHPRate).ToString();
		totalSpeedLabel.text = this.playerDeckData.GetTotalSpeed().ToString();
	}

	public override void OnClickHeroIcon(int index)
	{
		base.OnClickHeroIcon(index);
	}
}
