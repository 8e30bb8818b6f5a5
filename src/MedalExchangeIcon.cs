/*
 * Shows one medal-exchange reward through one of three child icons, picked by the item's type. It
 * also opens a hero detail page on long press, but only when the caller allowed it.
 * SetMedalExchangeItemData must run first, because it stores the item and the details flag that
 * OnLongPressHeroIcon reads.
 */
using Beltelio.Scene;
using Niku.Models.Data;
using UnityEngine;

public class MedalExchangeIcon : BaseScript
{
	[SerializeField]
	private MaterialIcon materialIcon;

	[SerializeField]
	private HeroIcon heroIcon;

	[SerializeField]
	private OtherIcon otherIcon;

	[SerializeField]
	private UIAtlas defaultIconAtlas = null;

	MedalExchangeItemData medalExchangeItemData;
	bool isPossibleToSeeDetails;

	public void SetMedalExchangeItemData(MedalExchangeItemData medalExchangeItemData, bool isPossibleToSeeDetails = false)
	{
		this.medalExchangeItemData = medalExchangeItemData;
		this.isPossibleToSeeDetails = isPossibleToSeeDetails;

		// All three icons are hidden first so an icon from a previously set item never stays
		// visible; a null item leaves the widget empty.
		heroIcon.gameObject.SetActive(false);
		materialIcon.gameObject.SetActive(false);
		otherIcon.gameObject.SetActive(false);

		if (medalExchangeItemData == null)
		{
			return;
		}

		if (medalExchangeItemData.itemTypeEnum == ItemType.Material)
		{
			materialIcon.SetMaterialData(medalExchangeItemData.materialData);
			materialIcon.gameObject.SetActive(true);
		}
		else if (medalExchangeItemData.itemTypeEnum == ItemType.Hero)
		{
			heroIcon.SetHeroData(medalExchangeItemData.heroData);
			heroIcon.gameObject.SetActive(true);
		}
		else if (medalExchangeItemData.itemTypeEnum == ItemType.BattleSerif)
		{
			// Clears any load callback set by the fallback branch, so a reused sprite is not
			// resized when its BattleSerif atlas loads.
			otherIcon.sprite.OnLoadAtlasComplete = null;
			var battleSerifData = BattleSerifData.GetDataById(medalExchangeItemData.itemId);
			BattleSerifIconHelper.SetSprite(otherIcon.sprite, battleSerifData);
			otherIcon.gameObject.SetActive(true);
		}
		else
		{
			// Fallback for every other item type: the sprite comes from defaultIconAtlas and is
			// set to pixel-perfect size once the atlas finishes loading.
			otherIcon.sprite.OnLoadAtlasComplete = () => otherIcon.sprite.MakePixelPerfect();
			otherIcon.sprite.atlas = defaultIconAtlas;
			otherIcon.SetIconSpriteName(medalExchangeItemData.iconSpriteName);
			otherIcon.gameObject.SetActive(true);
		}
	}

	public void OnLongPressHeroIcon()
	{
		// Returns early unless the last SetMedalExchangeItemData call passed true; that parameter
		// defaults to false.
		if (!isPossibleToSeeDetails)
			return;

		Debug.Log(name + "#OnLongPressHeroIcon -in-");
		var playerHeroData = SelectPurchaseHeroData.ShownPlayerHeroByData(heroIcon, medalExchangeItemData.itemOptJson);
		HeroDetailPageScene.Show(playerHeroData, HeroDetailPageMode.PlayerHero);
	}
}
