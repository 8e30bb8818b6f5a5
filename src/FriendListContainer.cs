/*
 * A virtualized list. SetDataList supplies the entries, and each Update checks every entry's
 * computed y, shifted by the container's local y. Entries within 650 of zero get a live list item
 * or separator, taken from the pool or newly instantiated; the rest are returned to the pool.
 * activeItemDict records which indexes hold a live object, and the sliding labels of those items
 * feed a looping animation coroutine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using Niku.Models.Data;

public class FriendListContainer : ListContainerWithSeparator 
{
	/// <summary>
	/// 実際にインスタンス化しているListItemContainerのリスト
	/// </summary>
	private SortedDictionary<int, HelperListItemContainer> activeItemDict = new SortedDictionary<int, HelperListItemContainer>();

	private List<HelperListItemContainer> dataList = new List<HelperListItemContainer>();
	private Action<ListItemParam> onClickItem;

	/// <summary>
	/// Gathers labels only from active entries whose listItem is still a live object; Unity's bool
	/// conversion filters out both null and destroyed items.
	/// </summary>
	protected override List<SlideAbleLabel> _slideLabels {
		get {
			var got = new List<SlideAbleLabel>();
			var notNulled = from f in activeItemDict.Values
				where f.listItem
					select f; 
			
			foreach(var item in notNulled)
			{
				got.AddRange(item.listItem.slideAbleLabels);
			}
			return got;
		}
	}

	protected override bool isResetSlideAnimationAfterDrag
	{
		get
		{
			return true;
		}
	}

	public void SetDataList(List<HelperListItemContainer> dataList, Action<ListItemParam> onClickItem)
	{
		// Clear runs before the list is replaced because it looks up dataList by the active
		// indexes to return their objects to the pool.
		SortParameterToggleManager.instance.StartToggle();
		Clear();
		this.dataList.Clear();

		this.dataList = dataList;
		this.onClickItem = onClickItem;
		ResetTarminatePosition();
	}

	/// <summary>
	/// Loops while the object is active. Each pass waits one fixed update, collects the non-null
	/// sequences of the labels, restarts them all from 0, then waits until every one has completed
	/// before starting the next pass.
	/// </summary>
	protected override IEnumerator Co_SlideAnimation(List<SlideAbleLabel> _slideLabel)
	{
		while (gameObject.activeInHierarchy)
		{
			List<Holoville.HOTween.Sequence> sequences = new List<Holoville.HOTween.Sequence>();
			yield return YieldInstructionCache.WaitForFixedUpdate;
			foreach (var label in _slideLabel)
			{
				var seq = label.GetSequence();
				if(seq != null) sequences.Add(seq);
			}
			_slideSequences = sequences;
			
			foreach (var seq in sequences) { seq.GoToAndPlay(0); }
			while (sequences.Exists((Holoville.HOTween.Sequence seq) => { return !seq.isComplete; })) { yield return YieldInstructionCache.WaitForFixedUpdate; }
		}
	}

	/// <summary>
	/// Places the top terminator topOffset above row 0 and the bottom terminator 90 below the last
	/// row, but never higher than the clip bound. Example: clip height 600, item height 120, last
	/// row at -200 gives -290 against -(600-60-90) = -450, so -450 is used. Nothing moves when the
	/// list is empty.
	/// </summary>
	public override void ResetTarminatePosition()
	{
		if (dataList.Count > 0)
		{
			var topPos = GetPositionByIndex(0);
			topPos += Vector3.up * topOffset;
			topTerminator.transform.localPosition = topPos;

			var bottomPos = GetPositionByIndex(dataList.Count - 1);
			var bottomOffset = 90f;

			bottomPos += Vector3.down * bottomOffset;
			float innerBottom = -(panel.baseClipRegion.w - listItemPrefab.widget.height / 2f - bottomOffset);
			bottomPos.y = Mathf.Min(bottomPos.y, innerBottom);
			bottomTerminator.transform.localPosition = bottomPos;
		}
	}

	/// <summary>
	/// Every frame each row is activated or inactivated by the ±650 test; both calls return early
	/// for rows that are already in that state.
	/// </summary>
	public override void Update()
	{
		for (var i = 0; i < dataList.Count; i++)
		{
			var anchoredY = gameObject.transform.localPosition.y + GetPositionByIndex(i).y;
			var toActivate = Math.Abs(anchoredY) < 650f;
			if (toActivate)
			{
				ActivateListItem(i);
			}
			else
			{
				InactivateListItem(i);
			}
		}
	}

	/// <summary>
	/// The column is the index modulo the table's column count, and x is that column's center:
	/// column 1 with width 200 gives 300. The y is the negated height value stored on the entry, so
	/// that value serves as the row's vertical position.
	/// </summary>
	public override Vector3 GetPositionByIndex(int index)
	{
		int col = index % itemTable.columns;
		int width = listItemPrefab.widget.width;
		float height = dataList[index].height;

		Vector3 pos = new Vector3( (0.5f + col) * width, -1f * height);
		return pos;
	}

	private void ActivateListItem(int index)
	{
		if (!activeItemDict.ContainsKey(index))
		{
			GameObject go = null;
			activeItemDict[index] = dataList[index];
			if (dataList[index].IsSeparator)
			{
				var obj = ListItemPoolContainer.instance.GetListItemSeparatorCache();
				if (obj != null)
				{
					go = obj.gameObject;
					go.transform.parent = itemTable.transform;
				}
				else
				{
					go = NGUITools.AddChild(itemTable.gameObject, separatorPrefab.gameObject);
				}

				var separator = go.GetComponent<ListItemSeparator>();
				separator.Setup(dataList[index].abilitySeparator);
				go.name = "0_Separator";
				// Stored on the entry so InactivateListItem can return this object to the pool;
				// the as-cast yields null when the component is some other separator type.
				activeItemDict[index].abilitySeparatorItem = separator as AbilitySeparator;
			}
			else
			{
				var cachedObj = ListItemPoolContainer.instance.GetListItemCache();
				if(cachedObj != null)
				{
					go = cachedObj.gameObject;
					go.transform.parent = itemTable.transform;
				}
				else
				{
					go = NGUITools.AddChild(itemTable.gameObject, listItemPrefab.gameObject);
				}
				go.name = listItemPrefab.gameObject.name + index.ToString("0000");

				var item = go.GetComponent<HelperListItem>();
				item.SetUp(GetListItemParamAt(index));
				item.SetSortParameter(FriendListSortFilteringManager.instance.sortParameter);
				for( int i = 0; i < item.slideAbleLabels.Count; ++i )
				{
					item.slideAbleLabels[i].SetClip();
				}
				
				activeItemDict[index].listItem = item;

			}

			go.transform.localPosition = GetPositionByIndex(index);
			go.transform.rotation = Quaternion.identity;
			go.transform.localScale = Vector3.one;
			go.GetComponent<UIDragScrollView>().scrollView = null;
			go.SendMessage("FindScrollView", SendMessageOptions.DontRequireReceiver);
		}
	}

	private void InactivateListItem(int index)
	{
		if (activeItemDict.ContainsKey(index))
		{
			var container = dataList[index];
			activeItemDict.Remove(index);
			if (container.IsSeparator)
			{
				if(container.abilitySeparatorItem != null)
					ListItemPoolContainer.instance.PutSeparatorCache(container.abilitySeparatorItem.gameObject);
			}
			else if (container.listItem != null)
			{
				var listItem = (FriendListItem)container.listItem;
				if(listItem != null){
					for( int i = 0; i < listItem.slideAbleLabels.Count; ++i ){
						listItem.slideAbleLabels[i].Stop();
					}
				}
				ListItemPoolContainer.instance.PutListItemCache(container.listItem);
			}
		}
	}

	private ListItemParam GetListItemParamAt(int index)
	{
		ListItemParam param = new ListItemParam( dataList[index].playerHelperData, onClickItem, index, null );
		return param;
	}
	
	public override void Clear()
	{
		base.Clear();
		
		// The keys are copied first because InactivateListItem removes entries from
		// activeItemDict, and a dictionary cannot change while it is being enumerated.
		var indexies = new List<int>(activeItemDict.Keys);
		for (var i = 0; i < indexies.Count; i++)
		{
			InactivateListItem(indexies[i]);
		}
	}
}
