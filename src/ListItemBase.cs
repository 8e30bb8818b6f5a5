/*
 * Base for a row in a list container. It keeps the ListItemParam given in SetUp, calls that
 * parameter's onSelect on click, and connects its UIDragScrollView to the nearest UIScrollView
 * above it. It lazily finds and caches the nearest ListContainer among its ancestors, and its
 * widget bounds relative to itself. InitOriginalPosition records the current local position and
 * then shifts the item sideways, in the direction held by SlideFadeObject. Subclasses override the
 * display refresh, the grid-hide hook and slideAbleLabels.
 */
using UnityEngine;
using System.Collections.Generic;
using Beltelio.Scene;

public abstract class ListItemBase : BaseScript
{
    public ListItemParam listItemParam { get; protected set; }
    private Vector3 originalPosition = Vector3.zero;
	private float slideDistance = 960f;

    public UIWidget widget {
        get { return GetComponent<UIWidget>(); }
    }
    /// <summary>
    /// Set once a search finds no ListContainer, so later reads skip the walk and return null.
    /// </summary>
    private bool noListContainer;
    private ListContainer _listContainer;
    protected ListContainer listContainer {
        get {
            var parent = transform.parent;
            if (!noListContainer && _listContainer == null) {
                // The walk starts at the parent, so a ListContainer on this object itself is never
                // found.
                while (parent != null && _listContainer == null) {
                    // 親を順に検査し ListContainerがあるのなら
                    _listContainer = parent.gameObject.GetComponent<ListContainer>();
                    parent = parent.parent;
                }
                noListContainer = _listContainer == null;
            }
            return _listContainer;
        }
    }

    private Bounds? _bounds;

    public Bounds bounds {
        get {
            if (!_bounds.HasValue) {

                // Computed once and cached; later size changes are not picked up.
                _bounds = NGUIMath.CalculateRelativeWidgetBounds (transform, true);
            }
            return (Bounds)_bounds;
        }
    }
    
    public Holoville.HOTween.Tweener tweener;

    /// <summary>
    /// 初期化 (毎フレーム呼び出しの場合はフラグオンオフなり検討されたし)
    /// </summary>
    public override void Init()
    {
        base.Init();
        if( _bounds == null )
        {
            _bounds = NGUIMath.CalculateRelativeWidgetBounds( transform, true );
        }
        FixScrollView();
    }

    /// <summary>
    /// 元のポジションの初期化を行う
    /// </summary>
    public void InitOriginalPosition()
    {
        originalPosition = transform.localPosition;
		
        var movePosition = Vector3.zero;
        switch(SlideFadeObject.slideDirection){
            case SlideFadeObject.SlideDirection.Left:
				// Left places the item slideDistance to the right of its spot and Right places it
				// to the left, so from x=0 Left gives x=960; any other direction leaves
				// movePosition at zero, the local origin.
				movePosition = new Vector3(originalPosition.x + slideDistance, originalPosition.y, originalPosition.z);
                break;
            case SlideFadeObject.SlideDirection.Right:
                movePosition = new Vector3(originalPosition.x - slideDistance, originalPosition.y, originalPosition.z);
                break;
        }
		
        transform.localPosition = movePosition;
    }

    /// <summary> アイテムのセットアップ　及び初期化処理　 </summary>
    ///
    /// <param name="listItemParam"> アイテムパラメータ </param>
    ///
    public virtual void SetUp(ListItemParam listItemParam)
    {
        this.listItemParam = listItemParam;

        FixScrollView();
    }
    
    protected void FixScrollView()
    {
        var dragScrollView = GetComponent<UIDragScrollView>();
        // Only an unset reference is filled, so a scroll view that was assigned explicitly is
        // kept.
        if (dragScrollView != null && dragScrollView.scrollView == null) {
            dragScrollView.scrollView = NGUITools.FindInParents<UIScrollView> (transform);
        }
    }

    public virtual void OnClick()
    {
        // Items without a parameter ignore the click.
        if (listItemParam != null)
        {
            listItemParam.onSelect.Call(listItemParam);
        }
    }

    /// <summary> ListContainerWithPageing用特別処理関数 </summary>
    public virtual void OnHideoutFromGrid()
    {
    }

    /// <summary> ListItem内部で状態参照し表示状態を更新したい場合用関数　参照、ボタン表示等 </summary>
    public virtual void OnRefreshDisplay()
    {
    }

    public virtual List<SlideAbleLabel> slideAbleLabels
    {
        get
        {
            // The default is a new empty list on each read, so items without labels add nothing to
            // the slide animation.
            return new List<SlideAbleLabel>();
        }
    }
}
