/*
 * Lays out player heroes in a grid and keeps live icons only for cells near the view, borrowing
 * and returning PlayerHeroGridIcon objects through IconPoolContainer. SetDataList wraps each hero
 * in a HeroListItem, places the terminators and enables Update at once. Each frame, Update
 * activates or releases an icon for every index. When the grid sits inside a list row, the
 * visibility test adds the outer container's and the row's local positions, so it can be
 * virtualized inside another scroll list. Each active icon is recorded both in activeItemDict and
 * on its HeroListItem, and the lookup methods read these.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Niku.Models.Data;
using Beltelio;

public class HeroGridContainer : ItemContainerBase
{
	public class HeroListItem
	{
		public PlayerHeroData heroData;
		public PlayerHeroGridIcon playerHeroGridIcon;

		public HeroListItem(PlayerHeroData playerHeroData)
		{
			this.heroData = playerHeroData;
		}

		public long playerHeroId
		{
			get
			{
				// Reports 0 while the entry has no live icon.
				return playerHeroGridIcon == null ? 0L : playerHeroGridIcon.playerHeroData.id;
			}
		}
	}

	private List<HeroListItem> dataList = new List<HeroListItem>();
	private Action<ListItemParam> onClickItem;
	private Action<PlayerHeroGridIcon> updateItem;
	private SortedDictionary<int, PlayerHeroGridIcon> activeItemDict = new SortedDictionary<int, PlayerHeroGridIcon>();
	Transform parentTransform { get; set; }
	Transform abilityParentTransform;
#region members for updating per frame
	bool enableItemUpdate = false;
	bool resetPositionOnceDone = false;
	static float tmpScrollPosY;
#endregion

	public void Update()
	{
		if (enableItemUpdate)
		{
			// LoadScrollValue runs once per enabled period; the flag is reset only while updates
			// are off.
			if (tmpScrollPosY == 0 && !resetPositionOnceDone)
			{
				resetPositionOnceDone = true;
				LoadScrollValue();
			}

			for (int index = 0; index < dataList.Count; index++)
			{
				// E.g. the outer container at y 300, the row at y -200 and a cell at y -59 give
				// 41, inside the 450 band.
				var itemScreenPos = parentTransform.localPosition + GetPositionByIndex(index) + (abilityParentTransform != null ? abilityParentTransform.localPosition : Vector3.zero);
				var isInside = Math.Abs(itemScreenPos.y) < 450;
				if (isInside)
				{
					ActivateIcon(index);
				}
				else
				{
					InactivateIcon(index);
				}
			}
		}
		else
		{
			resetPositionOnceDone = false;
		}
	}

	private void LoadScrollValue()
	{
		scrollView.ResetPosition();
		if (Singleton<SceneManager>.Instance.currentPageScene.SceneScrollView != null)
		{
			// Restores the page scene's own scroll view from the globally keyed value in
			// ScrollBarHelper, and OnScrollBar applies it to the content.
			Singleton<SceneManager>.Instance.currentPageScene.SceneScrollView.verticalScrollBar.value = ScrollBarHelper.Instance.ScrollbarDictValue(ScrollBarHelper.GlobalKey);
			Singleton<SceneManager>.Instance.currentPageScene.SceneScrollView.OnScrollBar();
		}
	}

	public override void ResetTarminatePosition()
	{
		SetTarminatePositionByOffset(10);
	}

	public void SetDataList(List<PlayerHeroData> dataList, Action<ListItemParam> onClickItem, Action<PlayerHeroGridIcon> updateItem,
	                        Transform parentTransform = null, Transform abilityParentTransform = null)
	{
		SortParameterToggleManager.instance.StartToggle();

		// Clear must come before dataList.Clear because InactivateIcon writes to dataList at the
		// old indices.
		Clear();
		this.dataList.Clear();
		for (int i = 0; i < dataList.Count; i++)
		{
			this.dataList.Add(new HeroListItem(dataList[i]));
		}
		this.onClickItem = onClickItem;
		this.updateItem = updateItem;
		ResetTarminatePosition();

		// A null parentTransform means a standalone grid, which uses its own transform and does
		// not assign abilityParentTransform.
		var isNotInHeroAbility = parentTransform == null;
		if (isNotInHeroAbility)
		{
			this.parentTransform = this.transform;
		}
		else
		{
			this.parentTransform = parentTransform;
			this.abilityParentTransform = abilityParentTransform;
		}

		// No frame is waited here; icons can appear on the next Update.
		enableItemUpdate = true;
	}

	public override void Clear()
	{
		enableItemUpdate = false;
		var keyList = new List<int>(activeItemDict.Keys);
		foreach (var index in keyList)
		{
			InactivateIcon(index);
		}
	}

	private void ActivateIcon(int index)
	{
		if (!activeItemDict.ContainsKey(index))
		{
			GameObject icon;

			// Pooled icons sit under an inactive container, so reparenting a reused one under
			// itemTable is what shows it again.
			var iconScript = IconPoolContainer.instance.GetIconCache();
			if (iconScript != null)
			{
				icon = iconScript.gameObject;
				icon.transform.parent = itemTable.transform;
			}
			else
			{
				icon = NGUITools.AddChild(itemTable.gameObject, listItemPrefab.gameObject);
			}

			// Name carries the index padded to four digits.
			icon.name = listItemPrefab.gameObject.name + index.ToString("0000");
			icon.transform.localPosition = GetPositionByIndex(index);
			icon.transform.rotation = Quaternion.identity;
			icon.transform.localScale = Vector3.one;
			var dragScrollView = icon.GetComponent<UIDragScrollView>();
			// Clearing the reference and sending FindScrollView lets the drag component find the
			// scroll view under its new parent.
			dragScrollView.scrollView = null;
			icon.SendMessage("FindScrollView", SendMessageOptions.DontRequireReceiver);
			var item = icon.GetComponent<ListItemBase>();
			item.SetUp(GetListItemParamAt(index));
			var playerheroGridIcon = icon.GetComponent<PlayerHeroGridIcon>();
			// This reference is cleared again when the icon is returned to the pool.
			dataList[index].playerHeroGridIcon = playerheroGridIcon;
			activeItemDict[index] = playerheroGridIcon;
			updateItem.Call(playerheroGridIcon);
		}
	}

	private void InactivateIcon(int index)
	{
		if (activeItemDict.ContainsKey(index))
		{
			var playerHeroGridIcon = activeItemDict[index];
			playerHeroGridIcon.OnHideoutFromGrid();
			activeItemDict.Remove(index);
			// Clearing the wrapper's reference keeps GetAllHeroIcon and playerHeroId from
			// reporting a pooled icon.
			dataList[index].playerHeroGridIcon = null;
			IconPoolContainer.instance.PutIconCache(playerHeroGridIcon);
		}
	}

	private Vector3 GetPositionByIndex(int index)
	{
		var i = index % itemTable.columns;
		var j = index / itemTable.columns;
		// leftOffset widens every column step: with width 100, leftOffset 30 and 4 columns, index
		// 5 sits at x 1.5 × 130 = 195.
		var width = listItemPrefab.widget.width + leftOffset;
		var height = listItemPrefab.widget.height;
		var position = new Vector3((0.5f + i) * width, -(0.5f + j) * height);
		return position;
	}

	public void TableScrollBarReload()
	{
		SetTarminatePositionByOffset(50);
		scrollView.UpdatePosition();
		scrollView.OnScrollBar();
		// The scroll bar is shown only when the content is taller than the view.
		scrollView.verticalScrollBar.gameObject.SetActive(scrollView.shouldMoveVertically);
	}

	/// <summary>
	/// Puts the top terminator topOffset above the first cell and the bottom one the given offset
	/// below the last; with no data the index is -1, which C# maps to column -1 of row 0.
	/// </summary>
	public void SetTarminatePositionByOffset(float bottomOffset)
	{
		Vector3 pos = GetPositionByIndex(0);
		pos = pos + Vector3.up * topOffset;
		topTerminator.transform.localPosition = pos;

		Vector3 pos2 = GetPositionByIndex(dataList.Count - 1);
		pos2 = pos2 + Vector3.down * bottomOffset;
		bottomTerminator.transform.localPosition = pos2;
	}

	public void UpdateAllIcon()
	{
		foreach (var index in activeItemDict.Keys)
		{
			UpdateIconAt(index);
		}
	}

	public PlayerHeroGridIcon GetIconAt(int index)
	{
		return activeItemDict[index];
	}

	public PlayerHeroGridIcon GetIconByPlayerHeroId(long playerHeroId)
	{
		foreach (var item in activeItemDict)
		{
			// Searches only active icons in ascending index order, so a hero whose cell is
			// off-screen yields null.
			if (item.Value.playerHeroData.id == playerHeroId)
			{
				return item.Value;
			}
		}
		return null;
	}

	public List<PlayerHeroGridIcon> GetAllHeroIcon()
	{
		List<PlayerHeroGridIcon> iconList = new List<PlayerHeroGridIcon>();

		// Walks dataList, so icons come back in data order and only for entries that currently
		// hold one.
		for (var i = 0; i < dataList.Count; i++)
		{
			if (dataList[i].playerHeroGridIcon != null)
			{
				iconList.Add(dataList[i].playerHeroGridIcon);
			}
		}
		return iconList;
	}

	private void UpdateIconAt(int index)
	{
		var icon = GetIconAt(index);
		// Invoked directly, unlike the Call in ActivateIcon, so updateItem must be set before this
		// runs.
		updateItem(icon);
	}

	private ListItemParam GetListItemParamAt(int index)
	{
		var listItemParam = new ListItemParam(dataList[index], onClickItem, index);
		return listItemParam;
	}
}
