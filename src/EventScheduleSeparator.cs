/*
 * Date separator row in the schedule list. Setup unboxes a DateTime, and SetLabel stores it as
 * schedule, prints it as year.month.day and shows a grey mask for past dates. The banner reads
 * schedule and widget from each separator.
 */
using System;
using Beltelio;
using Beltelio.Util;
using UnityEngine;

/// <summary>
/// スケジュール画面の日付分類セパレーター
/// </summary>
public class EventScheduleSeparator : ListItemSeparator
{
    [SerializeField]
    private UILabel titleLabel;

    [SerializeField]
    private UISprite grayMaskSprite;

    #region Properties

    /// <summary>
    /// スケジュール日
    /// </summary>
    public System.DateTime schedule { get; private set; }

    /// <summary>
    /// Widget
    /// </summary>
    public UIWidget widget { get; private set; }

    private bool isPastDate
    {
        // Masked only when IsPast reports true and the day-of-month differs from today's, so an
        // entry from earlier today stays unmasked.
        get { return DateTimeUtil.Now.Day != schedule.Day && schedule.IsPast(); }
    }

    #endregion

    #region MonoBehaviour

    public override void Awake()
    {
        widget = GetComponent<UIWidget>();
    }

    #endregion

    #region Method

    public override void Setup(object parameter)
    {
        base.Setup(parameter);
        SetLabel((DateTime)parameter);
    }

    public void SetLabel(DateTime schedule)
    {
        this.schedule = schedule;
        titleLabel.text = schedule.ToString("yyyy.M.d");
        grayMaskSprite.gameObject.SetActive(isPastDate);
    }

    #endregion
}
