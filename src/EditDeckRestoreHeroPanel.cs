/*
 * One hero slot of a restore deck panel: it stores the hero and its slot index, shows the icon,
 * and reports the index when clicked.
 */
using System;
using Beltelio;
using Beltelio.Scene;
using Niku.Models.Data;
using UnityEngine;

public class EditDeckRestoreHeroPanel : BaseScript
{
	public PlayerHeroData playerHeroData { get; private set; }
	public int index { get; private set; }
	public Action<int> onClickHeroIcon;
	[SerializeField] private PlayerHeroIcon playerHeroIcon;
	[SerializeField] private GameObject noImageIcon;

	/// <summary>
	/// playerHeroData をセットして表示を更新
	/// </summary>
	/// <param name="playerHeroData"></param>
	public void SetPlayerHeroData(PlayerHeroData playerHeroData, int index)
	{
		this.playerHeroData = playerHeroData;
		this.index = index;

		playerHeroIcon.SetPlayerHeroData(this.playerHeroData, true, false);

		if (noImageIcon != null) {
			// A hero id of 0 is shown as an empty slot with the placeholder image. The placeholder
			// reference is optional.
			noImageIcon.SetActive (playerHeroData.id == 0);
		}
	}

	public void OnClickHeroIcon()
	{
		onClickHeroIcon.Call(index);
	}
}
