/*
 * A category row for material heroes. ItemParam picks a column count and label flags from the
 * first hero. SetUp then writes the header and count, sizes the widget for the rows and configures
 * the nested HeroGridContainer before handing it the heroes. Refreshed icons are passed back to
 * the owning container as player hero ids.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Niku.Models.Data;
using System;

public class HeroMaterialListItem : ListItemBase
{
	public class ItemParam
	{
		public string categoryName = string.Empty;
		public List<PlayerHeroData> playerHeroList;
		public Action<ListItemParam> onClickHeroIcon;
		public Action<long> onUpdateHeroIcon;
		public Transform parentTransform;
		public bool isSaleOrEnhancement;
		public bool isOtherType;
		public int columns = 5;

		public ItemParam(List<PlayerHeroData> playerHeroList, string headerName, Transform parentTransform,
		                 Action<ListItemParam> onClickHeroIcon, Action<long> onUpdateHeroIcon)
		{
			this.playerHeroList = playerHeroList;
			this.categoryName = headerName;
			this.onClickHeroIcon = onClickHeroIcon;
			this.onUpdateHeroIcon = onUpdateHeroIcon;
			this.parentTransform = parentTransform;

			// The first hero decides the layout for the whole category; an empty list keeps 5
			// columns and both flags false.
			var playerHeroData = playerHeroList.FirstOrDefault();
			if (playerHeroData != null)
			{
				if (playerHeroData.isKamehame)
				{
					columns = 3;
				}
				else if (playerHeroData.isNatigron || playerHeroData.isIwao || playerHeroData.heroData.isOtherType)
				{
					columns = 4;
				}
				else
				{
					columns = 5;
				}

				isSaleOrEnhancement = playerHeroData.heroData.isEnhancementNotOtherMaterial || playerHeroData.isIwao;
				isOtherType = playerHeroData.heroData.isAllOtherMaterial;
			}
		}
	}

	private const int headerHeight = 50;
	private const int iconHeight = 118;
	private const int leftOffSet = 30;

	[SerializeField]
	private HeroGridContainer gridContainer;

	[SerializeField]
	private UILabel categoryLabel;

	[SerializeField]
	private UILabel heroCountLabel;

	//カテゴリーリストのindex番目のListItem
	private ItemParam itemParams;

	/// <summary>
	/// リストを作成
	/// </summary>
	/// <param name="listItemParam">List item param.</param>
	public override void SetUp(ListItemParam listItemParam)
	{
		itemParams = (ItemParam)listItemParam.itemValue;
		categoryLabel.text = itemParams.categoryName;

		// isSaleOrEnhancement takes precedence over isOtherType for the suffix, and isOtherType
		// blanks the whole label below.
		string textAfterNumber = "体";
		if (itemParams.isSaleOrEnhancement)
		{
			textAfterNumber = "種類";
		}
		else if (itemParams.isOtherType)
		{
			textAfterNumber = string.Empty;
		}

		heroCountLabel.text = string.Format("{0}", itemParams.playerHeroList.Count) + textAfterNumber;
		if (itemParams.isOtherType)
		{
			heroCountLabel.text = string.Empty;
		}

		// Ceiling division by the column count: 7 heroes in 3 columns give (7 + 2) / 3 = 3 rows
		// and a height of 50 + 354 = 404.
		var rows = ((itemParams.playerHeroList.Count + itemParams.columns - 1) / itemParams.columns);
		widget.height = headerHeight + (iconHeight * rows);

		// Only 3- and 4-column grids get the 30 offset; a 5-column grid keeps the container's
		// existing leftOffset.
		if (itemParams.columns == 3 || itemParams.columns == 4)
		{
			gridContainer.leftOffset = leftOffSet;
		}

		// Columns and leftOffset must be set before SetDataList, which places the terminators from
		// them at once.
		gridContainer.itemTable.columns = itemParams.columns;

		gridContainer.SetDataList(itemParams.playerHeroList, itemParams.onClickHeroIcon, OnUpdateHeroIcon, itemParams.parentTransform, this.transform);
	}

	public PlayerHeroGridIcon GetIconByPlayerHeroId(long playerHeroId)
	{
		return gridContainer.GetIconByPlayerHeroId(playerHeroId);
	}

	public void GetAllHeroIcon()
	{
		// Re-runs the nested grid's update callback on its active icons; nothing is returned.
		gridContainer.UpdateAllIcon();
	}

	private void OnUpdateHeroIcon(PlayerHeroGridIcon heroGridIcon)
	{
		itemParams.onUpdateHeroIcon.Call(heroGridIcon.playerHeroData.id);
	}
}
