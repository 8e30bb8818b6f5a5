/*
 * Abstract base for an NGUI scroll-view list. It holds the item table, the item prefab whose
 * widget size sets the layout, and the list of spawned items, which subclasses fill and empty.
 * Init starts a coroutine that turns on "disable drag if content fits" only once frames have
 * settled, and OnDestroy calls the subclass Clear before the base teardown. Two invisible
 * terminator widgets mark the top and bottom of the content; they are created lazily under the
 * table, sized like the prefab, and moved by subclasses in ResetTarminatePosition. The scroll
 * helpers pass clamped drag amounts and resets on to the scroll view.
 */
using UnityEngine;
using System.Collections;
using Beltelio.Scene;

[RequireComponent(typeof(UIScrollView))]
public abstract class ItemContainerBase : BaseScript
{
    [SerializeField]
    public UITable itemTable;    
    [SerializeField]
    public ListItemBase listItemPrefab; 

    [SerializeField]
    internal UIScrollView scrollView;   
    [SerializeField]
    protected float topOffset;  
    [SerializeField]
    protected float bottomOffset = 10;  
    [SerializeField]
    public int leftOffset;  


    private UIWidget _topTerminator;
    private UIWidget _bottomTerminator;

    /// <summary>
    /// Items currently placed in the table; Count and RefreshAllItemDisplay read it, and subclasses
    /// add to it and empty it in Clear.
    /// </summary>
    protected System.Collections.Generic.List<ListItemBase> listItems = new System.Collections.Generic.List<ListItemBase>();  

    public UIPanel panel {
        get { return scrollView.panel; }
    }
    public int Count { get { return listItems.Count; } }

    public abstract void Clear();

    /// <summary> 初期化 </summary>
    public override void Init()
    {
        base.Init();

        StartCoroutine(FittingFix());
    }

    /// <summary>
    /// 中央寄せしようとすると
    /// 中央に持ってきてしまうため一フレーム待つ
    /// </summary>
    private IEnumerator FittingFix()
    {
        while (Time.deltaTime > 0.1f) yield return YieldInstructionCache.WaitForEndOfFrame;
        // The loop above keeps waiting while frames take longer than 0.1 s, then one more end of
        // frame passes.
        yield return YieldInstructionCache.WaitForEndOfFrame;
        scrollView.disableDragIfFits = true;
    }
    
    public abstract void ResetTarminatePosition();

    public override void OnDestroy()
    {
        Clear();
        base.OnDestroy();
    }

    public UIWidget topTerminator
    {
        get
        {
            if (_topTerminator == null)
            {
                _topTerminator = CreateTerminator();
                _topTerminator.name = "0.TopTerminator";
            }
            return _topTerminator;
        }
    }

    public UIWidget bottomTerminator
    {
        get
        {
            if (_bottomTerminator == null)
            {
                _bottomTerminator = CreateTerminator();
                _bottomTerminator.name = "Z.BottomTerminator";
            }
            return _bottomTerminator;
        }
    }

    private UIWidget CreateTerminator()
    {
        GameObject gobj = new GameObject();
        gobj.transform.parent = itemTable.transform;
        gobj.transform.Identify();

        var widget = gobj.AddComponent<UIWidget>();
        // Sized like one list item, so the terminator takes up the same bounds as an item at its
        // position.
        widget.SetDimensions(listItemPrefab.widget.width, listItemPrefab.widget.height);
        return widget;
    }
	
    public void ResetPosition()
    {
        scrollView.ResetPosition();
    }

	public void SetScrollValue(Vector2 scrollValue, bool isUpdate = false)
	{
        // Both axes are clamped to 0..1 before they reach the scroll view; for example (1.4, -0.2)
        // becomes (1, 0).
        scrollValue.x = Mathf.Clamp01(scrollValue.x);
		scrollValue.y = Mathf.Clamp01(scrollValue.y);
		scrollView.SetDragAmount(scrollValue.x, scrollValue.y, isUpdate);
	}

    public void RefreshAllItemDisplay()
    {
        listItems.ForEach(aItem => { aItem.OnRefreshDisplay(); });
    }
}
