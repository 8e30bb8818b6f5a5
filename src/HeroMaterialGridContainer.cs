/*
 * Builds a vertical list of hero material categories, one HeroMaterialListItem per dictionary
 * entry, each with its own nested hero grid. Category headers come from an int type through
 * GetCategoryName, or straight from a string key. Icon refreshes travel up from the nested grids
 * as player hero ids, and UpdateIconByPlayerHeroId finds the matching icon in each category before
 * calling onUpdateItem. The class also saves the scroll position, shared or per instance, and
 * nudges the list so a chosen icon is not hidden under the panel's top.
 */
using System.Collections.Generic;
using UnityEngine;
using Niku.Models.Data;
using System;

public class HeroMaterialGridContainer : ListContainer
{
	/// <summary>
	/// Overlap Distance 
	/// </summary>
	private const float OVERLAP_DISTANCE = -55;
	private const float SCROLL_OFFSET_Y = 10;

	/// <summary>
	/// Non-static Temp ScrollPositionY
	/// </summary>
	float nonStaticTmpScrollPosY;

	/// <summary>
	/// Shared Temp ScrollPositionY
	/// </summary>
	static float tmpScrollPosY;

	/// <summary>
	/// Update MaterialIcon
	/// </summary>
	private Action<PlayerHeroGridIcon> onUpdateItem;

	private List<HeroMaterialListItem> heroMaterialList = new List<HeroMaterialListItem>();

	/// <summary>
	/// Gets the name of the category.
	/// </summary>
	/// <returns>The category name.</returns>
	/// <param name="type">Type.スクリプト上の種類</param>
	private string GetCategoryName(int type)
	{
		switch (type)
		{
		case (int)HeroData.Type.Natigron:
			return "ボーナス値";
		case (int)HeroData.Type.Iwao:
			return "売却素材";
		case (int)HeroData.Type.Kamehame:
			return "経験値";
		case (int)HeroData.Type.KizunaAwake:
			return "絆覚醒素材";
		case (int)HeroData.Type.OpeMaterial:
			return "オペ素材";
		case (int)HeroData.Type.LimitBreaking:
			return "限界突破素材";
		// Both types share one label; unknown types get an empty header.
		case (int)HeroData.Type.OtherKamehame:
		case (int)HeroData.Type.OtherIwao:
			return "その他";
		default:
			return string.Empty;
		}
	}

	public void SetDataList(Dictionary<int, List<PlayerHeroData>> heroTypeInPlayerHeroDataList
		, Action<ListItemParam> onClickItem = null//ListItemParamは、ListItemBaseクラスの派生クラスの作成時に使います
		, Action<PlayerHeroGridIcon> updateItem = null)
	{
		this.onUpdateItem = updateItem;

		// Entries are appended to heroMaterialList in the dictionary's enumeration order.
		foreach (var listParam in heroTypeInPlayerHeroDataList)
		{
			ListItemParam listItemParam = new ListItemParam(new HeroMaterialListItem.ItemParam(listParam.Value, GetCategoryName(listParam.Key), this.transform, onClickItem, UpdateIconByPlayerHeroId));

			var heroMaterialListItem = Add<HeroMaterialListItem>(listItemParam);
			heroMaterialList.Add(heroMaterialListItem);
		}
	}

	public void SetDataList(Dictionary<string, List<PlayerHeroData>> heroTypeInPlayerHeroDataList
		, Action<ListItemParam> onClickItem = null//ListItemParamは、ListItemBaseクラスの派生クラスの作成時に使います
		, Action<PlayerHeroGridIcon> updateItem = null)
	{
		this.onUpdateItem = updateItem;

		foreach (var listParam in heroTypeInPlayerHeroDataList)
		{
			ListItemParam listItemParam = new ListItemParam(new HeroMaterialListItem.ItemParam(listParam.Value, listParam.Key, this.transform, onClickItem, UpdateIconByPlayerHeroId));

			var heroMaterialListItem = Add<HeroMaterialListItem>(listItemParam);
			heroMaterialList.Add(heroMaterialListItem);
		}
	}

	/// <summary>
	/// Sets the position.
	/// </summary>
	/// <param name="iconTransform">Icon transform.</param>
	public void SetPosition(Transform iconTransform)
	{
		var panelPositionY = panel.topAnchor.target.localPosition.y;
		var iconPositionY = iconTransform.localPosition.y;
		var distanceY = panelPositionY - iconPositionY;

		// Distance of the icon below the panel top, shifted by this container's position and by
		// the icon's grandparent row.
		var conditionY = this.transform.localPosition.y - distanceY + iconTransform.parent.parent.localPosition.y;
		if (conditionY > OVERLAP_DISTANCE)
		{
			// When that exceeds OVERLAP_DISTANCE, the list scrolls by the excess plus
			// SCROLL_OFFSET_Y; e.g. conditionY -20 gives -55 + 20 - 10 = -45.
			var distanceYToMove = OVERLAP_DISTANCE - conditionY - SCROLL_OFFSET_Y;
			scrollView.MoveRelative(new Vector2(this.transform.localPosition.x, distanceYToMove));
		}
	}

	public void UpdateAllIcon()
	{
		foreach (var item in heroMaterialList)
		{
			// Each call refreshes that item's active icons through its nested grid; nothing is
			// collected.
			item.GetAllHeroIcon();
		}
	}

	public void SaveScrollPosition(bool sharedPosition)
	{
		if (sharedPosition)
		{
			// Static field, so every instance reads the same shared value.
			tmpScrollPosY = scrollView.verticalScrollBar.value;
		}
		else
		{
			nonStaticTmpScrollPosY = scrollView.verticalScrollBar.value;
		}
	}

	public void LoadScrollPosition(bool sharedPosition)
	{
		// ResetPosition runs before the value is set, and OnScrollBar then moves the content to
		// match it.
		scrollView.ResetPosition();
		scrollView.verticalScrollBar.value = (sharedPosition ? tmpScrollPosY : nonStaticTmpScrollPosY);
		scrollView.OnScrollBar();
	}

	/// <summary>
	/// Sets the position.
	/// </summary>
	/// <param name="showToggle">If set to <c>true</c> show toggle.</param>
	public void SetPosition(bool showToggle)
	{
		if (panel != null)
		{
			// Showing the toggle moves the top anchor 70 units further down.
			panel.topAnchor.absolute = showToggle ? -340 : -270;
		}
	}

	private void UpdateIconByPlayerHeroId(long playerHeroId)
	{
		foreach (var heroMaterial in heroMaterialList)
		{
			var icon = heroMaterial.GetIconByPlayerHeroId(playerHeroId);
			if (icon != null)
			{
				onUpdateItem.Call(icon);
			}
		}
	}
}
