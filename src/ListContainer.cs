/*
 * Concrete vertical list built on the base container. CreateListItem instantiates the prefab under
 * the table and places it, either by index arithmetic or by a table reposition depending on the
 * reposition flag. It then records the item, moves the terminators and resets scrolling. Lookups
 * find items by index, by parameter object, or by the parameter's item or option value, each
 * compared by reference. Update can deactivate items far from the container vertically, and a
 * static slot saves and restores the vertical scroll bar value. Text slide animation runs as a
 * looping coroutine over the SlideAbleLabels of every item, optionally restarted when a drag ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ListContainer : ItemContainerBase
{
    [SerializeField]
    protected bool reposition;

	[SerializeField]
    protected bool inactivateOutRange = true;
	
    /// <summary>
    /// Half-height of the band, in container units, inside which items stay active: with 500 an
    /// item at offset 499 stays on and one at 500 is turned off.
    /// </summary>
    public float _activeRange = 500f; 
	
    public float activeRange {
        get { return _activeRange; }
        set { _activeRange = value; }
    }
        
    /// <summary>
    /// Sequences started by the latest slide cycle, kept so Clear can kill them; it stays null
    /// until the first cycle runs.
    /// </summary>
    protected List<Holoville.HOTween.Sequence> _slideSequences;

    public virtual void Update()
    {       
        if (inactivateOutRange) {
			listItems.ForEach(aItem => {
	            	// The world position goes through the world-to-local matrix as a direction
	            	// (MultiplyVector skips translation), and only the y magnitude of the result
	            	// is compared with activeRange.
	            	Vector3 pos = transform.worldToLocalMatrix.MultiplyVector(aItem.transform.position);
	            	aItem.gameObject.SetActive( Mathf.Abs(pos.y) < activeRange );
	        	});
			
		}
    }

    /// <summary> 初期化 </summary>
    public override void Init()
    {
        base.Init();

        InitResetSlideAnimationAfterDrag();
    }
    
    // ここから リストコンテナユーティリティ いつもの
    private static float tmpScrollPosY = 0;
        
    /// <summary>
    /// 現在の リストのスクロールバーの位置情報を保存する
    /// </summary>
    public void SaveScrollPosition()
    {
        // The field is static, so one saved value is shared by every ListContainer, and a later
        // save from any list overwrites it.
        tmpScrollPosY = scrollView.verticalScrollBar.value;
    }
    
    /// <summary>
    /// 現在の リストのスクロールバーの位置情報を 一時保存情報より、スクロールバー位置情報を戻す
    /// </summary>
    public void LoadScrollPosition()
    {
        // スクロールバーの位置とスクロール位置が不正にならないようにリセットする
        scrollView.ResetPosition();
        // スクロールバー位置を戻す
        scrollView.verticalScrollBar.value = tmpScrollPosY;
        // スクロールバー位置の情報を使って スクロール位置を定める
        scrollView.OnScrollBar();
    }
    
    // 単純なリスト追加
    public T Add< T > (ListItemParam listItemParam) where T : ListItemBase
    {
        // Creating the item also positions it and moves the terminators; SetUp then hands it the
        // parameter.
        var listItem = CreateListItem<T>();
        listItem.SetUp (listItemParam);
        return listItem;
    }

    public ListItemBase GetItemAt (int index)
    {
        // An index equal to or past Count returns null instead of throwing.
        if (index >= listItems.Count) {
            return null;
        }
        return listItems [index];
    }
    
    public ListItemBase GetItemWithParam (ListItemParam listItemParam)
    {
        return listItems.Find (
            delegate (ListItemBase item) {
                // Reference comparison: a different ListItemParam with equal contents does not
                // match, and Find returns the first match or null.
                return item.listItemParam == listItemParam;
            });
    }

    public ListItemBase GetItemWithItemValue (object itemValue)
    {
        return listItems.Find (
            delegate (ListItemBase item) {
                // The == here is reference equality on object, so a separately boxed int with the
                // same value does not match.
                return item.listItemParam.itemValue == itemValue;
            });
    }

    public ListItemBase GetItemWithOptionValue (object optionValue)
    {
        return listItems.Find (
            delegate (ListItemBase item) {
                return item.listItemParam.optionValue == optionValue;
            });
    }

    // UITableのReposition
    public void TableReposition()
    {
        itemTable.Reposition();
    }

    /// <summary>
    /// Order matters: the table lays out the items first, the terminators then follow the new item
    /// positions, and finally the scroll view recomputes its bounds.
    /// </summary>
    public void TableScrollBarReload()
	{
        TableReposition();
        ResetTarminatePosition();
        scrollView.UpdatePosition();
	}

    /// <summary>
    /// リストの全てを削除する
    /// </summary>
    public override void Clear()
    {
        // The null check skips items whose objects have already been destroyed, since Unity's ==
        // treats destroyed objects as null.
        foreach (var item in listItems)
        {
            if (item != null)
            {
                Destroy(item.gameObject);
            }
        }
        listItems.Clear();
        
        if (_slideSequences != null)
        {
            // Kills each sequence from the latest slide cycle so that no tween keeps running on
            // labels of destroyed items.
            _slideSequences.ForEach(seq => { Holoville.HOTween.HOTween.Kill(seq); });
        }
    }

    public override void ResetTarminatePosition()
    {
        // The top terminator goes to the first item's position and the bottom one bottomOffset
        // below the last item; a last item at y=-300 with bottomOffset 10 gives y=-310. With no
        // items nothing moves.
        if (listItems.Count > 0)
        {
            // 先頭を作成
            var topPos = listItems[0].transform.localPosition;
            topTerminator.transform.localPosition = topPos;

            //----------------------------

                // 先頭要素のトップ位置からの高さを特定
            var bottomPos = listItems[listItems.Count - 1].transform.localPosition;
            bottomPos += Vector3.down * bottomOffset;

            bottomTerminator.transform.localPosition = bottomPos;
        }
    }

    /// <summary>
    /// ターミネータを決められた位置に動かすかアクティブを無効にする
    /// </summary>
    public void ResetTarminatePositionOrSetActiveOffIfNeeded()
    {
        if (listItems.Count > 0)
        {   // 先頭を作成
            var topPos = listItems[0].transform.localPosition;
            topTerminator.transform.localPosition = topPos;

            //----------------------------

            // 先頭要素のトップ位置からの高さを特定
            var bottomPos = listItems[listItems.Count - 1].transform.localPosition;
            bottomPos += Vector3.down * bottomOffset;

            bottomTerminator.transform.localPosition = bottomPos;

            // The terminators are shown again here because the empty branch below may have hidden
            // them.
            topTerminator.gameObject.SetActive(true);
            bottomTerminator.gameObject.SetActive(true);
        }
        else
        {   // アイテムが無い場合はターミネータを無効化する
            topTerminator.gameObject.SetActive(false);
            bottomTerminator.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// リストアイテムを作る
    /// </summary>
    /// <typeparam name="T">ListItemの継承</typeparam>
    /// <returns>ListItem継承を作って返す</returns>
    public T CreateListItem<T>()
        where T : ListItemBase
    {
        var gobj = NGUITools.AddChild(itemTable.gameObject, listItemPrefab.gameObject);
        // The suffix uses the count before adding, so the names run 0000, 0001 and so on; the 13th
        // item ends in 0012.
        gobj.gameObject.name = listItemPrefab.gameObject.name + listItems.Count.ToString("0000");
        var listItem = gobj.GetComponent<T>();
        
        // This is read before the add below, because the add changes Count.
        var isFirstElement = listItems.Count == 0;

        if (!reposition) {
            // Without reposition the item goes straight to its computed grid slot at index Count;
            // with reposition, UITable lays out all of its children instead.
            gobj.transform.localPosition = GetPositionByIndex (listItems.Count);
            listItems.Add (listItem);
            ResetTarminatePosition();
        } else {
            listItems.Add (listItem);
            itemTable.Reposition ();
            ResetTarminatePosition ();
        }

        // 最初の要素ならスクロール位置を戻す
        if (isFirstElement)
        {
            // When the list was empty before this add, the scroll view is reset to its start
            // position.
            scrollView.ResetPosition();
        }

        // MyPageの時はスクロール時リセットしない
        var type = Beltelio.Singleton<SceneManager>.Instance.currentPageScene.GetType();
        // In every scene except MyPagePageScene, each add moves the drag amount to (0,0) and
        // updates it immediately.
        if (type != typeof(MyPagePageScene))
        {
            SetScrollValue(Vector2.zero, true);
        }

        return listItem;
    }	

    /// <summary>
    /// 全てのアイテムのポジションを再計算する
    /// </summary>
    public void RecalculateAllItemPositionByWidget()
    {       
        // Items are stacked downward from y=0 by their own widget heights; heights of 100, 80 and
        // 120 give y = 0, -100 and -180.
        int NextPosY = 0; 
        
        for (int i = 0; i < listItems.Count; i++)
        {
            // ローカルポジション設定 XについてはPanelでクリッピングされてるので操作しない
            listItems[i].transform.localPosition = new Vector3(0, NextPosY, 0 );

            // 座標進めがWidget Height ならウィジェットの高さを取る
            NextPosY -= listItems[i].widget.height;
        }

        // アンカーリセット コレ入れないと クリッピングリージョンの大きさが変わるか再生する際に
        // 全アイテムの 同期した挙動チェックが 表示領域に影響されなくなるのでおいておく 強制チェックにはいい？
        panel.ResetAnchors();
        
        // The terminators follow the new positions before the scroll view resets, so the reset
        // sees the full content extent.
        ResetTarminatePosition();
        scrollView.ResetPosition();
    }

    /// <summary>
    /// アイテム 何番目かからポジションをそれっぽく返す
    /// </summary>
    /// <param name="index">カラム無くグリッド縦横を考慮して返す</param>
    /// <returns>与えられたインデックスから想定されるポジションを返す</returns>
    public virtual Vector3 GetPositionByIndex(int index)
    {
        // Row-major grid: with 3 columns, index 7 is column 1, row 2. Positions are item centres,
        // so itemW 200, itemH 100 and topOffset 20 give (300, -270).
        var ncolumn = index % itemTable.columns;
        var nrow = index / itemTable.columns;

        var itemW = listItemPrefab.widget.width;
        var itemH = listItemPrefab.widget.height;
        
        var pos = new Vector3((0.5f + ncolumn) * itemW, -((0.5f + nrow) * itemH + topOffset));

        return pos;
    }
	
	protected virtual List< SlideAbleLabel > _slideLabels {
		get {
			// A new list is built on every read, concatenating the labels of each item in list
			// order.
			var slideLabels = new List < SlideAbleLabel >();
			foreach (var listItem in listItems) {
				slideLabels.AddRange(listItem.slideAbleLabels);
			}
		    return slideLabels;
		}
	}

    protected virtual bool isResetSlideAnimationAfterDrag {
        // Subclasses return true to replay the slide animation after each finished drag.
        get { return false; }
    }

    private void InitResetSlideAnimationAfterDrag() {
        if (isResetSlideAnimationAfterDrag) {
            // Removing the handler first keeps it from being registered twice if Init runs again.
            scrollView.onDragFinished -= EndScroll;
            scrollView.onDragFinished += EndScroll;
        }
    }

    public void PlayTextSlideAnimation()
    {   var slideLabelList = _slideLabels;
        if (_slideLabels.Count > 0) {
            // Stops all labels and any running cycle before restarting, so only one
            // Co_SlideAnimation runs; starting it by name is what lets StopCoroutine by name stop
            // it.
            StopTextSlideAnimation (slideLabelList);
            StartCoroutine("Co_SlideAnimation", slideLabelList);
    	}
    }
    
    public void EndScroll() {
        Debug.Log("ListContainer#EndScroll");
        PlayTextSlideAnimation();
    }

    private void StopTextSlideAnimation (List<SlideAbleLabel> _slideLabel)
    {
        for( int i = 0 ; i < _slideLabel.Count ; i ++ )
        {
            _slideLabel[i].Stop ();
        }
        StopCoroutine("Co_SlideAnimation");
    }

    protected virtual IEnumerator Co_SlideAnimation (List < SlideAbleLabel > _slideLabel)
    {
        DebugScreen.Log ("ListContainer#Co_SlideAnimation TextSlidingAnimation Play", false);
        // Loops while the container is active. Each pass waits one fixed update, gathers a
        // sequence from each label that has one, restarts them all from 0, waits until every one
        // has completed, then repeats.
        while (gameObject.activeInHierarchy) {
            var sequences = new List<Holoville.HOTween.Sequence>();
            yield return YieldInstructionCache.WaitForFixedUpdate;

            foreach (SlideAbleLabel label in _slideLabel) {  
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
}
