using System.Collections.Generic;
using UnityEngine;
using Niku.Models.Data;
using System;

/// <summary>
/// A vertical list of headed sections, each of which is a HeroAbilityListItem holding its own
/// HeroGridContainer of hero icons.
/// </summary>
public class HeroAbilityGridContainer : ListContainer
{
	public class GridParameter
	{
		/// <summary>
		/// The hero ability list item.
		/// </summary>
		public HeroAbilityListItem heroAbilityListItem;

		/// <summary>
		/// Gets or sets the hero list.
		/// </summary>
		/// <value>The hero list.</value>
		public List<PlayerHeroData> heroList = new List<PlayerHeroData>();

		/// <summary>
		/// Gets or sets the name of the grid.
		/// </summary>
		/// <value>The name of the grid.</value>
		public string gridName = string.Empty;

		/// <summary>
		/// Initializes a new instance of the <see cref="HeroAbilityGridContainer+GridParameter"/> class.
		/// </summary>
		/// <param name="heroList">PlayerHeroDataのList.</param>
		/// <param name="gridName">ヘッダーの文字.</param>
		public GridParameter(List<PlayerHeroData> heroList, string gridName)
		{
			this.heroList = heroList;
			this.gridName = gridName;
		}
	}

	public class GridObjects
	{
		/// <summary>
		/// Gets or sets the parameter.
		/// </summary>
		/// <value>The parameter.</value>
		public GridParameter parameter;
	}

	private List<GridParameter> gridParameterList;
	private Action<PlayerHeroGridIcon> onUpdateItem;

	/// <summary>
	/// 主人公、三獣士、勇士たちをポートレートIconで並べる時に利用します
	/// </summary>
	/// <param name="gridParameterList">Grid parameter list.</param>
	/// <param name="onClickItem">On click item.</param>
	/// <param name="updateItem">Update item.</param>
	public void SetDataList(List<GridParameter> gridParameterList
		, Action<ListItemParam> onClickItem = null
		, Action<PlayerHeroGridIcon> updateItem = null)
	{
		this.gridParameterList = gridParameterList;
		this.onUpdateItem = updateItem;
		for (var i = 0; i < gridParameterList.Count; i++)
		{
			var gridParameter = gridParameterList[i];
			// Empty hero lists get no section, so their heroAbilityListItem stays null and the
			// loops below skip them.
			if (gridParameter.heroList.Count > 0)
			{
				// UpdateIconByPlayerHeroId is passed down so that a change in any section's icon
				// is forwarded to onUpdateItem.
				ListItemParam listItemParam = new ListItemParam(new HeroAbilityListItem.ItemParam(gridParameter.heroList, gridParameter.gridName, this.transform, onClickItem, UpdateIconByPlayerHeroId));
				gridParameter.heroAbilityListItem = Add<HeroAbilityListItem>(listItemParam);
			}
		}
	}

	public void UpdateAllIcon()
	{
		if (gridParameterList == null)
		{
			return;
		}

		for (var i = 0; i < gridParameterList.Count; i++)
		{
			var gridListItem = gridParameterList[i].heroAbilityListItem;
			if (gridListItem == null)
			{
				continue;
			}
			var iconList = gridListItem.GetAllHeroIcon();
			for (var j = 0; j < iconList.Count; j++)
			{
				onUpdateItem.Call(iconList[j]);
			}
		}
	}

	/// <summary>
	/// Searches every section, because the same id could have a built icon in more than one of
	/// them.
	/// </summary>
	private void UpdateIconByPlayerHeroId(long playerHeroId)
	{
		for (var i = 0; i < gridParameterList.Count; i++)
		{
			var gridListItem = gridParameterList[i].heroAbilityListItem;
			if (gridListItem != null)
			{
				var icon = gridListItem.GetIconByPlayerHeroId(playerHeroId);
				if (icon != null)
				{
					onUpdateItem.Call(icon);
				}
			}
		}
	}
}
