/*
 * A sale-list icon for one hero, with a selection flag that is shown by a marker object. Setting
 * the data marks the icon as selected, ResetItem also shows the marker, and each click toggles
 * both the flag and the marker.
 */
using UnityEngine;
using Beltelio;
using Beltelio.Scene;
using Niku.Models.Data;

public class SalePlayerHeroIcon : BaseScript
{
	[SerializeField]
	private HeroIcon heroIcon;
	[SerializeField]
	private GameObject selectIcon;
	
	//プロパティ==========
	/// <summary>
	/// 選択されている
	/// </summary>
	public bool isSelectedItem
	{
		get;
		set;
	}

	public PlayerHeroData playerHeroData
	{
		get;
		private set;
	}

	public void SetPlayerHeroData(PlayerHeroData playerHeroData)
	{
		this.playerHeroData = playerHeroData;
		this.heroIcon.SetHeroData(this.playerHeroData.heroData);

		// Only the flag is set here. The marker is shown by ResetItem, which the confirm window
		// calls right after.
		isSelectedItem = true;
	}

	public void ResetItem()
	{
		selectIcon.SetActive(true);
		isSelectedItem = true;
	}

	public void OnClick()
	{
		// The flag and the marker flip together, so they stay in step after each click.
		isSelectedItem = ! isSelectedItem;

		selectIcon.SetActive(isSelectedItem);
	}
}
