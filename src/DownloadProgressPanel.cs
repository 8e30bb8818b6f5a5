/*
 * Displays download progress as a bar, a percentage and an animation, plus a debug-only label with
 * elapsed time, file name and counts. UpdateProgress stores the latest values and redraws
 * everything; SetStartTime restarts the elapsed clock.
 */
using UnityEngine;
using System.Collections.Generic;
using Beltelio.Scene;
using System;

public class DownloadProgressPanel : BaseScript
{
    public string stateText
    {
        get { return stateLabel.text; }
        set { stateLabel.text = value; }
    }

    public float progress
    {
        get
        {
            // A zero total counts as finished: 0 of 0 gives 1, shown as 100.0%, while 3 of 12
            // gives 0.25.
            return totalCount != 0 ? currentCount / totalCount : 1f;
        }
    }

    [SerializeField] private UILabel stateLabel;
    [SerializeField] private UIProgressBar progressBar;
    [SerializeField] private UILabel progressLabel;


    [SerializeField] private List<UISpriteAnimation> gyudonAnimationList;

    [SerializeField] private UILabel debugProgressLabel;

    private float currentCount;
    private float totalCount;
    private DateTime startTime = DateTime.Now;
    private string currentFilename = string.Empty;

    public override void Awake()
    {
        debugProgressLabel.gameObject.SetActive(Config.isDebug);

        base.Awake();
    }

    public void SetStartTime()
    {
        startTime = DateTime.Now;
    }

    public void UpdateProgress(string currentFilename, float currentCount, float totalCount)
    {
        this.currentFilename = currentFilename;
        this.currentCount = currentCount;
        this.totalCount = totalCount;
        UpdateDisplay();
    }

    /// <summary>
    /// 表示を更新
    /// </summary>
    private void UpdateDisplay()
    {
        var aSpanTime = DateTime.Now - startTime;
        progressBar.value = progress;
        progressLabel.text = (progress * 100).ToString("F1") + "%";

        // The animation runs only strictly between 0 and 1, so it stops both before the first file
        // and at completion.
        var isLoading = 0 < progress && progress < 1;
        gyudonAnimationList.ForEach((aAnimation) => aAnimation.enabled = isLoading);

        // Duration makes the span non-negative before it is formatted as minutes, seconds and
        // hundredths.
        debugProgressLabel.text = string.Format("合計時間:{0}\nファイル名:{1}\n進捗:{2}/{3}",
            new DateTime(0).Add(aSpanTime.Duration()).ToString("mm:ss.ff"), currentFilename, currentCount.ToString("F"), totalCount);
    }
}
