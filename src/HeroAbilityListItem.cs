/*
 * A list row that shows a header, a hero count and a nested HeroGridContainer of hero icons,
 * sizing its widget to fit the rows. ItemParam carries the heroes and callbacks from the owning
 * container. When the inner grid refreshes an icon, OnUpdateHeroIcon turns it into a player hero
 * id and passes it back through onUpdateHeroIcon, so the owner can find and refresh that hero's
 * icon.
 */
using System.Collections.Generic;
using UnityEngine;
using Niku.Models.Data;
using System;

public class HeroAbilityListItem : ListItemBase
{
	public class ItemParam
	{
		public string headerName = string.Empty;
		public List<PlayerHeroData> heroList;
		public Action<ListItemParam> onClickHeroIcon;
		public Action<long> onUpdateHeroIcon;
		public Transform parentTransform;

		public ItemParam(List<PlayerHeroData> heroList, string headerName, Transform parentTransform,
		                 Action<ListItemParam> onClickHeroIcon, Action<long> onUpdateHeroIcon)
		{
			this.heroList = heroList;
			this.headerName = headerName;
			this.onClickHeroIcon = onClickHeroIcon;
			this.onUpdateHeroIcon = onUpdateHeroIcon;
			this.parentTransform = parentTransform;
		}
	}

	private const int headerHeight = 50;
	private const int iconHeight = 118;

	[SerializeField]
	private HeroGridContainer gridContainer;

	[SerializeField]
	private UILabel headerLabel;

	[SerializeField]
	private UILabel heroCountLabel;

	//現在のwidgetを取得
	[SerializeField]
	private UIWidget widget;

	private ItemParam itemParams;

	/// <summary>
	/// リストを作成
	/// </summary>
	/// <param name="listItemParam">List item param.</param>
	public override void SetUp(ListItemParam listItemParam)
	{
		itemParams = (ItemParam)listItemParam.itemValue;
		headerLabel.text = itemParams.headerName;
		heroCountLabel.text = string.Format("{0}体", itemParams.heroList.Count);

		// Ceiling division by five icons per row: 7 heroes give 2 rows and a height of 50 + 236 =
		// 286, while an empty list leaves just the 50 header.
		var rows = ((itemParams.heroList.Count + 4) / 5);
		widget.height = headerHeight + (iconHeight * rows);

		// Both transforms are passed so the inner grid's visibility test adds the outer
		// container's and this row's offsets.
		gridContainer.SetDataList(itemParams.heroList, itemParams.onClickHeroIcon, OnUpdateHeroIcon, itemParams.parentTransform, this.transform);
	}

	public PlayerHeroGridIcon GetIconByPlayerHeroId(long playerHeroId)
	{
		return gridContainer.GetIconByPlayerHeroId(playerHeroId);
	}

	public List<PlayerHeroGridIcon> GetAllHeroIcon()
	{
		return gridContainer.GetAllHeroIcon();
	}

	private void OnUpdateHeroIcon(PlayerHeroGridIcon heroGridIcon)
	{
		itemParams.onUpdateHeroIcon.Call(heroGridIcon.playerHeroData.id);
	}
}
