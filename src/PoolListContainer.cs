/*
 * Virtualised list. It holds a data list of parameters and per-row click handlers, and each Update
 * creates only the rows whose computed position lies within 650 units of the container's local y.
 * Row objects come from ListItemPoolContainer and go back to it when they leave that band. Active
 * rows live in a SortedDictionary keyed by data index, which also feeds the slide-label animation.
 * Terminators are placed from computed grid positions for the whole data list, so the scroll
 * extent covers rows not yet created. SetDataList clears everything and marks the slide animation
 * to start on the next Update.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PoolListContainer : ListContainer
{
	/// <summary>
	/// Parallel to dataList; GetListItemParamAt reads both at the same index, so it needs at least
	/// as many entries as dataList.
	/// </summary>
	List<System.Action<ListItemParam>>	onClickItems;
	List<ListItemParam>	dataList = new List<ListItemParam>();
	/// <summary>
	/// Set by SetDataList and consumed on the next Update, after that frame's rows have been
	/// created.
	/// </summary>
	bool	isInitDataList = false;
	
	protected override List< SlideAbleLabel > _slideLabels {
		get {
			var slideLabels = new List < SlideAbleLabel >();
            // Only rows that currently exist contribute labels.
            foreach (var listItem in activeItemDict.Values) {
				slideLabels.AddRange(listItem.slideAbleLabels);
			}
			return slideLabels;
		}
	}
	
    protected override bool isResetSlideAnimationAfterDrag {
        // True, so ListContainer.Init hooks EndScroll to onDragFinished and each finished drag
        // restarts the slide animation.
        get { return true; }
    }
	
	/// <summary>
	/// Sorted by data index, so the slide labels come out in row order.
	/// </summary>
	SortedDictionary<int,ListItemBase> activeItemDict = new SortedDictionary<int,ListItemBase>();
	
	public UIWidget listItemWidget{
		get{ return listItemPrefab.widget;	}
	}
	
	public ListItemBase GetPoolListItemAt (int position)
    {   
        if(!activeItemDict.ContainsKey(position)){
            return null;
        }
        
        return activeItemDict[position]; 
    }
	
	public void SetDataList( List<ListItemParam> dataList , List<System.Action<ListItemParam>> onClickItem )
	{
		Clear();
		this.dataList.Clear();
		// Clear first returns the active rows to the pool; the stored list is then replaced by the
		// caller's list reference, not a copy.
		this.dataList = dataList;
		onClickItems = onClickItem; 		
		ResetTarminatePosition();
		isInitDataList = true;
    }

	void Update_InitDataList (){
		if( isInitDataList )
		{
			isInitDataList = false;
            
            PlayTextSlideAnimation();
		}
	}
	protected override IEnumerator Co_SlideAnimation (List < SlideAbleLabel > _slideLabel) {
        while (gameObject.activeInHierarchy ) {
            var sequences = new List<Holoville.HOTween.Sequence>();
            yield return YieldInstructionCache.WaitForFixedUpdate;
            
            foreach (var label in _slideLabel) {  
                var seq = label.GetSequence();
                if (seq != null) {
                    sequences.Add(seq);
                }
            }
            // 表示してるものを止められるようにメンバー変数化しておく
            _slideSequences = sequences;
            
            // アクティブになったら実行
            foreach(var seq in sequences)
            {
                seq.GoToAndPlay(0);
            }
            
            // スライドが完了するまで待つ
            while(sequences.Exists(seq => !seq.isComplete)) yield return YieldInstructionCache.WaitForFixedUpdate;
            
        }
    }

    public override void ResetTarminatePosition()
    {
        if (dataList.Count > 0)
        {
            // 先頭を作成
            var topPos = GetPositionByIndex(0);
            // The top terminator sits topOffset above the first row's centre; itemH 100 puts it at
            // y=-50.
            topPos += Vector3.up * topOffset;
            topTerminator.transform.localPosition = topPos;

            // 先頭要素のトップ位置からの高さを特定
            var bottomPos = GetPositionByIndex(dataList.Count - 1);
            var btmMargineHeight = 90f;
            bottomPos += Vector3.down * btmMargineHeight;
            // The bottom terminator goes 90 below the last row's centre, but at least down to
            // -(clip height - itemH/2 - 90); a clip height of 1000 with itemH 100 gives -860, so a
            // short list still extends to the panel height.
            var bottomHeight = - (panel.baseClipRegion.w - listItemPrefab.widget.height / 2f - btmMargineHeight);
            bottomPos.y = Mathf.Min(bottomPos.y, bottomHeight);
            bottomTerminator.transform.localPosition = bottomPos;
        }

        // Runs even when the data list is empty, so anchors and scroll position are reset in every
        // case.
        panel.ResetAnchors();
        scrollView.ResetPosition();
    }
	
	public override void Update()
	{
		for( int i = 0 ; i < dataList.Count ; i ++ )
		{
			// Row offset plus the container's own local y; a container at y=700 and a row at
			// y=-100 give 600, which is inside the band.
			float nextItemScrollPosY = gameObject.transform.localPosition.y + GetPositionByIndex(i).y;
			
			bool isActive = Mathf.Abs( nextItemScrollPosY ) < 650;
			
			if( isActive )
			{
				ActivateListItem( i );

			}
			else
			{
				InactivateListItem( i );
			}
		}
		
		// Runs after the activation loop, so rows made visible this frame already have labels to
		// animate.
		Update_InitDataList();
	}
	
	void ActivateListItem( int index )
	{
        // Rows that already exist are left untouched, so calling this every frame does no extra
        // work.
        if (activeItemDict.ContainsKey(index))
        {
            return;
        }

        GameObject gobj = null;

        // キャッシュを出せる場合キャッシュ
		var cache = ListItemPoolContainer.instance.GetListItemCache();
		if( cache != null )
		{
			gobj = cache.gameObject;
            gobj.transform.parent = itemTable.transform;    // Clearで解除してるが念の為に
		}
		// 使えるキャッシュがない場合は生成する
		else
		{ 
			gobj = NGUITools.AddChild(itemTable.gameObject, listItemPrefab.gameObject);
		}
		
		// デバッグ用 名前を解りやすくしているだけ
		gobj.name = listItemPrefab.gameObject.name + index.ToString("0000");
		var listItem = gobj.GetComponent<ListItemBase>();

        // A fresh ListItemParam is built on each activation from the data value, the click handler
        // at that index and the index itself; optionValue stays null.
        listItem.SetUp(GetListItemParamAt(index) );
        for( int j = 0 ; j < listItem.slideAbleLabels.Count ; j ++ )
        {
            listItem.slideAbleLabels[j].SetClip ();
        }
        
        activeItemDict[index] = listItem;
        
        // ItemをセットしてからじゃないとMoveが呼び出せないのでここに置いておかないと
        gobj.transform.localPosition = GetPositionByIndex (index);
        gobj.transform.rotation = Quaternion.identity;
        gobj.transform.localScale = Vector3.one;
        // scrollviewをnullにしてFindさせる
        var script = gobj.GetComponent<UIDragScrollView>();
        // Cleared so a pooled object does not keep the scroll view of the list it came from; the
        // FindScrollView message asks components on the object to look it up again.
        script.scrollView = null;
        gobj.SendMessage("FindScrollView", SendMessageOptions.DontRequireReceiver);
	}
	
	void InactivateListItem( int index )
	{
		if( activeItemDict.ContainsKey( index ) )
		{
			var tmp = activeItemDict[index];
			activeItemDict.Remove(index);

			if (tmp != null)
			{
				// スライド物の非表示処理を行う(表示されてる枚数に依存する所がある為ここ)
				for (int j = 0; j < tmp.slideAbleLabels.Count; j ++)
				{
					// Labels are stopped before the item goes back to the pool.
					tmp.slideAbleLabels[j].Stop();
				}

				ListItemPoolContainer.instance.PutListItemCache( tmp );
            }
		}
	}
	
	ListItemParam GetListItemParamAt(int index)
	{   
        var paramItemValue = dataList[index].itemValue;
        var paramOnClick = onClickItems[index];
        var param = new ListItemParam(paramItemValue, paramOnClick, index);
		return param;
	}

    public override void Clear()
    {
        base.Clear();

        // ここはActivateListItemがやってる事の逆処理
        var keys = new List<int>(activeItemDict.Keys);
        for (int i = 0 ; i < keys.Count ; i ++ )
        {
            InactivateListItem( keys[i] );
        }
    }
}
