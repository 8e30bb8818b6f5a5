/*
 * Manages a paged scroll view. It instantiates page objects under a table, treats the page nearest
 * the origin as current, and centres pages with a UICenterOnChild spring. In flickable loop mode
 * two extra end pages are added. When the spring stops on one of them, the container jumps without
 * spring to the matching real page, and indexes reported to onChangePage are shifted by one and
 * wrapped. onChangePage fires when a move starts or the page changes, and onFinishChangePage fires
 * when the spring stops. Optionally only the current page and its neighbours stay active.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class PageContainer : Beltelio.Scene.BaseScript
{
    private const int LoopBuffer = 2; //上下にコピーしたページの数

    [SerializeField]
    GameObject pageObjectPrefab;

    [SerializeField]
    GameObject pageOriginalObject;


    [SerializeField]
    UITable pageTable;

    [SerializeField]
    UICenterOnChild centerOnChild;

    [SerializeField]
    int pageCount;

    [SerializeField]
    UIScrollBar scrollBar;

    [SerializeField]
    bool generatePageOnAwake = false;

    [SerializeField]
    bool loopPage = false;

    //総枚数と現在のインデックスの関係
    //①0枚
    //②ループしないとき、1枚から
    //③ループする時、2枚から
    [SerializeField]
    bool isFlickableLoop = false;

    [SerializeField]
    bool isWaitForSpringBehavior = false;

    [SerializeField]
    UIScrollBar verticalScrollBar;

    //表示しないページをJSのUIScrollViewの表示、非表示の機構を使って非表示にするか。
    //表示しないページは適当なスプライトなどの
    //同じ高さのてきとーなオブジェクトで置き換えて表示の負荷を減らす。
    [SerializeField]
    bool inactiveOutBounds = false;

    //ページ遷移イベントを飛ばすため。
    private int prevCurrentPageIndex;
    private int prevTotalPageCount;
    private float originalStrength;

    //ループの調整中フラグ
    private bool isJumpingPageToLoop = false;
    private bool isSpringing = false;

    public event Action<int, int> onChangePage;

    public event Action<int, int> onFinishChangePage;

    //キャッシュ
    public List<GameObject> pageList = new List<GameObject>();


    /// <summary>
    /// Walks pages in list order and keeps the one with the smallest squared distance of its
    /// position mapped through this transform. It stops at the first page that is farther than the
    /// best so far, which relies on pages being laid out in list order. With no pages it returns 0.
    /// </summary>
    public int currentPageIndex
    {
        get
        {
            var result = 0;
            var min = float.MaxValue;

            for (int checkIndex = 0; checkIndex < pageList.Count; checkIndex++)
            {
                var pageObj = pageList[checkIndex];
                var screenCenterPos =
                    transform.TransformPoint(
                        pageObj.transform.localPosition
                        );

                //画面原点からの長さ
                var distancefromCenter = screenCenterPos.sqrMagnitude;
                if (distancefromCenter < min)
                {
                    min = distancefromCenter;
                    result = checkIndex;
                }
                else
                {
                    break;
                }
            }

            return result;
        }
    }

    public int totalPageCount { get { return pageList.Count; } }

    public int NonLoopedCurrentIndex
    {
        get
        {
            if (isFlickableLoop)
            {
                // Drops the leading extra page and wraps with CustomModulo over the real page
                // count; for example, list index 2 with 3 real pages gives 1.
                return (currentPageIndex - 1).CustomModulo(NonLoopedPageCount);
            }
            else
            {
                return currentPageIndex;
            }
        }
    }

    /// <summary>端のコピーページを除いた、実際に閲覧するページ数</summary>
    /// <value>The non looped page count.</value>
    public int NonLoopedPageCount
    {
        get
        {
            if (isFlickableLoop)
            {
                return totalPageCount - 2;
            }
            else
            {
                return totalPageCount;
            }
        }
    }

    public bool IsFlickableLoop { get { return isFlickableLoop; } }


    public override void Awake()
    {
        base.Awake();

        // Kept so OnFinishSpring can restore the spring after a no-spring jump.
        originalStrength = centerOnChild.springStrength;

        // Every spring stop runs OnFinishChangePage, which drives the loop jumps and the finish
        // event.
        centerOnChild.onFinished += OnFinishChangePage;


        if (generatePageOnAwake)
        {
            // Uses the inspector pageCount; GeneratePage instead destroys existing pages first.
            GeneratePageInner(pageCount);
        }
    }


    public void GeneratePage(int pageCount)
    {
        this.pageCount = pageCount;

        Clear();

        GeneratePageInner(pageCount);
    }


    public IEnumerator WaitForGeneratePageComplete()
    {
        yield return YieldInstructionCache.WaitForEndOfFrame;
        // Waits frame by frame until the list holds the expected count, which includes the two
        // extra pages in loop mode.
        var usedPageCount = isFlickableLoop ? pageCount + 2 : pageCount;
        while (usedPageCount > pageList.Count)
        {
            yield return YieldInstructionCache.WaitForEndOfFrame;
        }
    }


    void Clear()
    {
        pageList.ForEach(
            aPageObj =>
        {
            Destroy(aPageObj);
        });
        pageList.Clear();
    }

    void DeleteOriginalObject()
    {
        if (pageOriginalObject != null)
        {
            // Detached before Destroy, which only takes effect later, so the table stops treating
            // it as a child when it repositions.
            pageOriginalObject.transform.parent = null;
            Destroy(pageOriginalObject);
            pageOriginalObject = null;
        }
    }

    void GeneratePageInner(int pageCount)
    {
        pageList = new List<GameObject>();

        if (pageObjectPrefab == null)
        {
            return;
        }

        //1枚はコピーするから+2してる
        for (int i = 0,
                 endIndex = isFlickableLoop ? pageCount + 2 : pageCount;
             i < endIndex;
             i++
        )
        {
            var newPageObj = NGUITools.AddChild(pageTable.gameObject, pageObjectPrefab);
            // Names get a four-digit index suffix, so the fourth page is the prefab name plus
            // 0003.
            newPageObj.name = pageObjectPrefab.name + i.ToString("0000");
            newPageObj.transform.Identify();
            pageList.Add(newPageObj);

            newPageObj.SetActive(true);
        }

        DeleteOriginalObject();
        // Layout is only flagged here and done by the table later, so page positions and
        // currentPageIndex can lag behind until then.
        SetTableReposition();

        GetComponent<UIScrollView>().UpdateScrollbars();

        // Sends the first onChangePage when the index or count differs from the stored pair.
        NotifyChangePageIfChanged();
    }

    public void SetTableReposition()
    {
        pageTable.repositionNow = true;
    }


    public void SetCurrentPage(GameObject targetObject, bool spring = true)
    {
        SetCurrentPage(targetObject.transform, spring);
    }

    public void SetCurrentPage(Transform targetTransform, bool spring = true)
    {
        if (spring == false)
        {
            // A very large strength makes the centring effectively instant. OnFinishSpring
            // restores the original strength once the spring stops, and removing before adding
            // keeps a single subscription.
            centerOnChild.springStrength = 100000F;

            centerOnChild.onFinished -= OnFinishSpring;
            centerOnChild.onFinished += OnFinishSpring;
        }

        // Cleared by OnFinishChangePage; while it is set, index moves are ignored if
        // isWaitForSpringBehavior is on.
        isSpringing = true;
        centerOnChild.CenterOn(targetTransform);
    }

    void OnFinishSpring()
    {
        centerOnChild.springStrength = originalStrength;
        centerOnChild.onFinished -= OnFinishSpring;
    }

    //スプリングの設定によると思うのだが、onFinishPageが二回呼ばれたりする。
    public void SetCurrentPage(int targetPageIndex, bool spring = true)
    {
        if (pageList.Count == 0)
        {
            return;
        }
        if (isWaitForSpringBehavior && isSpringing)
        {
            return;
        }

        if (!loopPage)
        {
            if (targetPageIndex < 0 || pageList.Count <= targetPageIndex)
            {
                return;
            }
        }
        else
        {
            // With loopPage, indexes past either end wrap to the other end; for example, -1
            // becomes the last page.
            if (targetPageIndex < 0)
            {
                targetPageIndex = pageList.Count - 1;
            }
            else if (targetPageIndex >= pageList.Count)
            {
                targetPageIndex = 0;
            }
        }

        var pageIndexForNotify = targetPageIndex;

        if (isFlickableLoop)
        {
            // Listeners get the real-page index; for example, list index 2 is reported as 1.
            pageIndexForNotify = (targetPageIndex - 1).CustomModulo(NonLoopedPageCount);
        }

        // Fired before the spring moves, so it reports the target page rather than the page under
        // the centre.
        if (onChangePage != null)
        {
            onChangePage(
                pageIndexForNotify,
                NonLoopedPageCount
            );
        }

        SetCurrentPage(pageList[targetPageIndex].transform, spring);
    }

    public void NotifyChangePageIfChanged()
    {
        var currentPageIndex = this.currentPageIndex;
        var totalPageCount = this.totalPageCount;

        //前と違う時のみ通知する
        if (prevCurrentPageIndex != currentPageIndex ||
            prevTotalPageCount != totalPageCount
            )
        {
            prevCurrentPageIndex = currentPageIndex;
            prevTotalPageCount = totalPageCount;

            // No page-turn sound during the silent jump from an end page to its real counterpart.
            if (SoundManagerUI.Instance != null && !isJumpingPageToLoop)
            {
                SoundManagerUI.Instance.PlaySE(SeId.SE_83, 1f);
            }

            if (onChangePage != null)
            {
                onChangePage(
                    NonLoopedCurrentIndex,
                    NonLoopedPageCount
                );
            }
        }
    }

    void OnFinishChangePage()
    {
        HideUnusedPage();

        isSpringing = false;
        if (isJumpingPageToLoop)
        {
            isJumpingPageToLoop = false;
        }

        // If the spring lands on an extra end page, jump without spring to the matching real page:
        // index 0 goes to Count-2 and the last index goes to 1. With 3 real pages, landing on 0
        // jumps to 3 and landing on 4 jumps to 1. The jump's own finish clears
        // isJumpingPageToLoop.
        if (isFlickableLoop)
        {
            if (this.currentPageIndex <= 0)
            {
                isJumpingPageToLoop = true;
                SetCurrentPage(pageList.Count - 2, false);
            }
            else if (this.currentPageIndex >= pageList.Count - 1)
            {
                isJumpingPageToLoop = true;
                SetCurrentPage(1, false);
            }
        }

        if (onFinishChangePage != null)
        {
            // Unlike onChangePage, this passes the raw list index and count, extra pages included.
            onFinishChangePage(currentPageIndex, totalPageCount);
        }
    }

    public void HideVerticalScrollBar()
    {
        if (verticalScrollBar != null)
        {
            verticalScrollBar.gameObject.SetActive(false);
        }
    }


    /// <summary>
    /// Each scroll bar value change checks whether the page changed and notifies if so.
    /// </summary>
    public void OnChangeScrollBarValue()
    {
        HideVerticalScrollBar();
        HideUnusedPage();
        NotifyChangePageIfChanged();
    }

    public void OnClickLeftButton()
    {
        HideVerticalScrollBar();
        HideUnusedPage();
        // Moves relative to the page nearest the centre, not to the last requested target.
        SetCurrentPage(currentPageIndex - 1);
    }

    public void OnClickRightButton()
    {
        HideVerticalScrollBar();
        HideUnusedPage();
        SetCurrentPage(currentPageIndex + 1);
    }




    /// <summary>
    /// ページオブジェクトの非アクティブページを出現オブジェクトを除いて非表示にする
    /// </summary>
    public void HideUnusedPage()
    {
        // Keeps only the current page and its neighbours active. Without loopPage, being on the
        // first or last page returns early and leaves every page as it is.
        if (!inactiveOutBounds)
        {
            return;
        }

        var currentIndex = currentPageIndex;
        var rightIndex = currentIndex + 1;
        var leftIndex  = currentIndex - 1;

        if (!loopPage)
        {
            if (rightIndex < 0 || pageList.Count <= rightIndex ||
                leftIndex  < 0 || pageList.Count <= leftIndex)
            {
                return;
            }
        }
        else
        {
            // In loop mode an out-of-range neighbour index wraps to the other end of the list.
            if (rightIndex < 0)
            {
                rightIndex = pageList.Count - 1;
            }
            else if (leftIndex < 0)
            {
                leftIndex = pageList.Count - 1;
            }
            else if (leftIndex >= pageList.Count)
            {
                leftIndex = 0;
            }
            else if (rightIndex >= pageList.Count)
            {
                rightIndex = 0;
            }
        }
        for (int i = 0; i < pageList.Count; i++)
        {
            pageList[i].gameObject.SetActive(
                i == currentIndex ||
                i == rightIndex   ||
                i == leftIndex
            );
        }
    }
}
