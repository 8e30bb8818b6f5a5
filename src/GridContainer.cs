/*
 * Shows a list of entities as a scrolling grid that builds icons only for cells near the view.
 * SetDataList stores the list, places the terminators and starts WaitScrollBarPosition, which
 * restores the saved scroll bar value before enabling per-frame updates. From then on Update
 * checks every index each frame. It takes an icon from GameObjectPool, or instantiates the prefab,
 * when a cell comes within 450 units vertically, and pools the icon again when the cell leaves.
 * activeItemDict maps data indices to live icons and is what Clear, UpdateAllIcon and GetIconAt
 * read.
 */
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine;
using Niku.Models.Data;

public class GridContainer : ItemContainerBase
{
	private List<AbstractEntity> dataList = new List<AbstractEntity>();
	private Action<ListItemParam> onClickItem;
	private Action<ListItemBase> updateItem;
	/// <summary>
	/// Keyed by data index; ActivateIcon adds an entry and InactivateIcon removes it, so the keys
	/// are the indices that currently own an icon.
	/// </summary>
	private SortedDictionary<int, ListItemBase> activeItemDict = new SortedDictionary<int, ListItemBase>();
#region members for updating per frame
	bool enableItemUpdate = false;
	bool resetPositionOnceDone = false;
	bool initializedScroll = false;
	/// <summary>
	/// Static, so a value saved by one instance is what every instance restores; 0 also triggers
	/// ResetPosition.
	/// </summary>
	static float tmpScrollPosY;
#endregion

	public void Update()
	{
		if (enableItemUpdate)
		{
			// Runs once per enabled period; resetPositionOnceDone is cleared again only while
			// updates are disabled.
			if (tmpScrollPosY == 0 && !resetPositionOnceDone)
			{
				resetPositionOnceDone = true;
				scrollView.ResetPosition();
			}

			{
				for (int index = 0; index < dataList.Count; index++)
				{
					// Cell position plus this container's local offset inside the scrolled panel;
					// e.g. a cell at y -180 with the container at y 500 gives 320, inside the 450
					// band, so it is shown.
					var itemScreenPos = this.transform.localPosition + GetPositionByIndex(index);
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
		}
		else
		{
			resetPositionOnceDone = false;
		}
	}

	public override void ResetTarminatePosition()
	{
		Vector3 pos = GetPositionByIndex(0);
		pos = pos + Vector3.up * topOffset;
		topTerminator.transform.localPosition = pos;

		Vector3 pos2 = GetPositionByIndex(dataList.Count - 1);
		pos2 = pos2 + Vector3.down * bottomOffset;
		// Mathf.Min keeps the bottom terminator at or below the clip height minus half an item and
		// 10 units, so a short list still spans the panel; e.g. clip height 900 and item height
		// 120 give -830, which wins over a last cell at -180.
		var maxClipPosition = -(panel.baseClipRegion.w - listItemPrefab.widget.height / 2f - 10);
		pos2.y = Mathf.Min(pos2.y, maxClipPosition);
		bottomTerminator.transform.localPosition = pos2;
	}

	public void SaveScrollPosition()
	{
		tmpScrollPosY = scrollView.verticalScrollBar.value;
	}

	public void LoadScrollPosition()
	{
		scrollView.verticalScrollBar.value = tmpScrollPosY;
	}

	public void SetDataList(List<AbstractEntity> dataList, Action<ListItemParam> onClickItem)
	{
		SortParameterToggleManager.instance.StartToggle();

		// Clear runs before dataList is replaced because activeItemDict keys are indices into the
		// old list.
		Clear();
		this.dataList = dataList;
		this.onClickItem = onClickItem;
		this.updateItem = updateItem;
		ResetTarminatePosition();
		StartCoroutine(WaitScrollBarPosition());
	}

	public override void Clear()
	{
		enableItemUpdate = false;
		// Keys are copied first since InactivateIcon removes entries from the dictionary being
		// iterated.
		var keyList = new List<int>(activeItemDict.Keys);
		foreach (var index in keyList)
		{
			InactivateIcon(index);
		}
	}

	IEnumerator WaitScrollBarPosition()
	{
		// Waits one frame so the scroll view has the new content before the saved value is
		// applied.
		yield return null;

		if (tmpScrollPosY == 0)
		{
			scrollView.ResetPosition();
		}

		if (scrollView.verticalScrollBar.value != tmpScrollPosY)
		{
			var prevPosition = this.transform.localPosition;
			scrollView.verticalScrollBar.value = tmpScrollPosY;
			// Polls for at most 10 frames for the container to move in response to the new value,
			// then continues either way.
			for (var i = 0; i < 10; i++)
			{
				if (prevPosition != this.transform.localPosition)
				{
					break;
				}
				yield return null;
			}
		}
		else
		{
			scrollView.verticalScrollBar.value = tmpScrollPosY;
		}

		if (!initializedScroll)
		{
			scrollView.ResetPosition();
			scrollView.verticalScrollBar.value = tmpScrollPosY;
		}

		// Only now does Update start creating icons, so they are built at the restored position.
		enableItemUpdate = true;
	}

	private void ActivateIcon(int index)
	{
		if (!activeItemDict.ContainsKey(index))
		{
			GameObject icon;
			if (GameObjectPool.instance.HasGameObject(listItemPrefab.name))
			{
				icon = GameObjectPool.instance.Get(listItemPrefab.name);
				icon.transform.parent = itemTable.transform;
				icon.SetActive(true);
			}
			else
			{
				icon = NGUITools.AddChild(itemTable.gameObject, listItemPrefab.gameObject);
			}

			// Index is padded to four digits, e.g. index 7 gives the prefab name followed by 0007.
			icon.name = listItemPrefab.gameObject.name + index.ToString("0000");
			icon.transform.localPosition = GetPositionByIndex(index);
			icon.transform.rotation = Quaternion.identity;
			icon.transform.localScale = Vector3.one;
			var dragScrollView = icon.GetComponent<UIDragScrollView>();
			// Clearing the reference and sending FindScrollView lets the drag component look up
			// the scroll view under its new parent; a receiver is optional.
			dragScrollView.scrollView = null;
			icon.SendMessage("FindScrollView", SendMessageOptions.DontRequireReceiver);
			var item = icon.GetComponent<ListItemBase>();
			item.SetUp(GetListItemParamAt(index));
			var iconScript = icon.GetComponent<ListItemBase>();
			activeItemDict[index] = iconScript;
			// Call skips the invoke while updateItem is null, as in UpdateIconAt.
			updateItem.Call(iconScript);
		}
	}

	private void InactivateIcon(int index)
	{
		if (activeItemDict.ContainsKey(index))
		{
			var listItem = activeItemDict[index];
			listItem.OnHideoutFromGrid();
			activeItemDict.Remove(index);
			listItem.gameObject.SetActive(false);
			// Pooled under the prefab name, the same key ActivateIcon checks.
			GameObjectPool.instance.Put(listItemPrefab.name, listItem.gameObject);
		}
	}

	private Vector3 GetPositionByIndex(int index)
	{
		// Row-major layout giving the cell center, with y growing downward; e.g. 5 columns, width
		// 100, height 120 and index 7 give column 2, row 1, position (250, -180, 0).
		var i = index % itemTable.columns;
		var j = index / itemTable.columns;
		var width = listItemPrefab.widget.width;
		var height = listItemPrefab.widget.height;
		var position = new Vector3((0.5f + i) * width, -(0.5f + j) * height);
		return position;
	}

	public void UpdateAllIcon()
	{
		foreach (var index in activeItemDict.Keys)
		{
			UpdateIconAt(index);
		}
	}

	public ListItemBase GetIconAt(int index)
	{
		return activeItemDict[index];
	}

	private void UpdateIconAt(int index)
	{
		var icon = GetIconAt(index);
		updateItem.Call(icon);
	}

	private ListItemParam GetListItemParamAt(int index)
	{
		var listItemParam = new ListItemParam(dataList[index], onClickItem, index);
		return listItemParam;
	}
}
