/*
 * Keeps a row of PageDot objects in step with PageContainer's onChangePage. Dots are added or
 * removed until their count matches the total page count. Then exactly the dot at the current
 * index is marked selected. New dots go under pageDotTable and are removed from its end.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(UIScrollBar))]
public class Pager : Beltelio.Scene.BaseScript
{
    [SerializeField]
    PageContainer pageContainer;

    [SerializeField]
    PageDot pageDotPrefab;

    [SerializeField]
    UITable pageDotTable;



    List<PageDot> aPageDot = new List<PageDot>();


    public override void Awake()
    {
        base.Awake();
        pageContainer.onChangePage += OnChangePage;
    }

    void SetTotalPageCount(int totalPageCount)
    {
        while (aPageDot.Count < totalPageCount)
        {
            AddPageDot();
        }

        //その逆
        while (aPageDot.Count > totalPageCount)
        {
            RemovePageDot();
        }

        // Runs after both loops, so the table lays out only the final set of dots.
        pageDotTable.Reposition();
    }

    void AddPageDot()
    {
        GameObject newPageDotObj = Instantiate(pageDotPrefab.gameObject) as GameObject;
        // The suffix is the dot's index at creation; for example, the third dot gets 2.
        newPageDotObj.name = pageDotPrefab.name + aPageDot.Count;

        newPageDotObj.transform.parent = pageDotTable.transform;
        newPageDotObj.transform.Identify();

        aPageDot.Add(newPageDotObj.GetComponent<PageDot>());

    }

    void RemovePageDot()
    {
        // Takes the table child at the list's last index, which relies on table children and list
        // order matching.
        GameObject removeObj = pageDotTable.transform.GetChild(aPageDot.Count - 1).gameObject;

        //親を外してから親の参照を削除してからDestroy
        removeObj.transform.parent = null;
        aPageDot.Remove(removeObj.GetComponent<PageDot>());
        Destroy(removeObj);

    }



    void SetCurrentPageIndex(int currentPageIndex)
    {
        for (int i = 0; i < aPageDot.Count; i++)
        {
            PageDot pageDot = aPageDot[i];
            pageDot.isSelected = i == currentPageIndex;
        }

    }

    public void OnChangePage(int currentPageIndex, int totalPageCount)
    {
        SetTotalPageCount(totalPageCount);
        SetCurrentPageIndex(currentPageIndex);
    }

}
