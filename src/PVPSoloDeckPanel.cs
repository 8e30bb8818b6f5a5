/*
 * Panel for one single-coliseum deck. It fills its hero slots from the deck's hero ids, routes
 * slot clicks to the base click handler, and shows the name input, the total HP scaled by the
 * coliseum rate, and the total speed.
 */
using System.Collections.Generic;
using Niku.Models.Data;
using UnityEngine;

public class PVPSoloDeckPanel : AbstractEditDeckSelectPanel
{
	[SerializeField]
	protected UILabel totalSpeedLabel;

	[SerializeField]
	protected List<PVPSoloDeckHeroPanel> pvpSoloDeckHeroPanelList;

	public override void SetPlayerDeckData(PlayerDeckData playerDeckData)
	{
		this.playerDeckData = playerDeckData;
		List<long> playerHeroIds = this.playerDeckData.playerHeroIds;
		// playerHeroIds must have at least as many entries as there are slot panels; any extra ids
		// are not shown.
		for (int i = 0; i < pvpSoloDeckHeroPanelList.Count; i++)
		{
			pvpSoloDeckHeroPanelList[i].SetPlayerHeroData(playerHeroIds[i], i);
			pvpSoloDeckHeroPanelList[i].onClickHeroIcon = OnClickHeroIcon;
		}
		SetInputLabel(AbstractEditDeckSelectPageScene.EditDeckType.SoloColiseum, playerDeckData);
		// Total HP is multiplied by ColiseumValueData.totalHPRate through NikuMath.MulIntFloat
		// before it is shown, while speed is shown unscaled.
		totalHpLabel.text = NikuMath.MulIntFloat(IDeckDataExtension.GetTotalHp(this.playerDeckData), ColiseumValueData.totalHPRate).ToString();
		totalSpeedLabel.text = IDeckDataExtension.GetTotalSpeed(this.playerDeckData).ToString();
	}

	public override void OnClickHeroIcon(int index)
	{
		base.OnClickHeroIcon(index);
	}
}
