/*
 * Keeps a floating date banner in sync with the schedule list's separators while it scrolls. Init
 * copies the separators sorted top to bottom by world y, and OnScroll compares each one with the
 * banner's own y. Separators above the banner are hidden, and the banner copies the date of the
 * lowest of them.
 */
using System.Collections.Generic;
using Beltelio.Scene;
using UnityEngine;

public class EventScheduleSeparatorBanner : BaseScript
{
    [SerializeField]
    private EventScheduleSeparator scheduleSeparatorBanner;

    private UIWidget thisWidget;
    private UIPanel scheduleSeparatorBannerPanel;

    /// <summary>
    /// y座標によるソート済みリスト
    /// </summary>
    private List<EventScheduleSeparator> sortedSeparatorList;

    private bool isNotActive
    {
        get { return !gameObject.activeInHierarchy || sortedSeparatorList == null || sortedSeparatorList.Count == 0; }
    }

    private void Awake()
    {
        scheduleSeparatorBannerPanel = scheduleSeparatorBanner.GetComponent<UIPanel>();
        thisWidget = GetComponent<UIWidget>();
    }

    /// <summary>
    /// 初期化
    /// </summary>
    /// <param name="separatorList"> イベントリストのセパレーター</param>
    public void Init(List<EventScheduleSeparator> separatorList)
    {
        sortedSeparatorList = new List<EventScheduleSeparator>(separatorList);
        // Sorts descending by y, so index 0 is the highest separator on screen.
        sortedSeparatorList.Sort((x, y) => { return y.transform.position.y.CompareTo(x.transform.position.y); });
        gameObject.SetActive(sortedSeparatorList.Count != 0);
        OnScroll();
    }

    /// <summary>
    /// スクロールイベント
    /// </summary>
    public void OnScroll()
    {
        // Does nothing while the banner is inactive or has no separators, which keeps the index
        // lookup below in range.
        if (isNotActive) {
            return;
        }
        float y = transform.position.y;
        int index = 0;
        for (int i = 0; i < sortedSeparatorList.Count; i++) {
            // Because the list is descending, the last index passing this test is the lowest
            // separator still above the banner. With separators at y 5, 3 and 1 and the banner at
            // 2, index ends at 1 and the banner shows the date at y 3.
            if (y < sortedSeparatorList[i].transform.position.y) {
                index = i;
                // 見えていない時はアルファを0にセットしておく
                sortedSeparatorList[i].widget.alpha = 0;
            } else {
                // 一度見えたら常に表示しておく
                sortedSeparatorList[i].widget.alpha = 1;
            }
        }
        EventScheduleSeparator separator = sortedSeparatorList[index];
        scheduleSeparatorBanner.SetLabel(separator.schedule);
        // When even the first separator is below the banner, no date has scrolled past yet, so the
        // banner itself is hidden.
        thisWidget.alpha = index == 0 && y > separator.transform.position.y ? 0 : 1;
    }

    /// <summary>
    /// セパレータリストをクリア
    /// </summary>
    public void ClearSeparatorList()
    {
        sortedSeparatorList.Clear();
    }
}
