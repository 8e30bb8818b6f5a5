/*
 * Plays the splash widgets in turn and then moves to the title page. StartScene makes every widget
 * fully opaque and starts the coroutine. For each widget, the coroutine holds for 2 seconds, fades
 * its alpha to zero and waits for that sequence before starting the next. Tapping completes only
 * the sequence currently running.
 */
using UnityEngine;
using Holoville.HOTween;
using System;
using System.Collections;
using System.Collections.Generic;

public class SplashPageScene : PageSceneRoot
{
    private Sequence sequence;

    [SerializeField]
    private List<UIWidget> splashList = new List<UIWidget>();

    #region プロパティ
    // 画面識別コード
    public override string pageCode { get { return "top-a001"; } }
    // デフォルトのグループSceneタイプ
    public override Type defaultGroupScene { get { return typeof(LaunchGroupScene); } }
    // 遷移先指定
    public override Type defaultTransitionSource { get { return null; } }
    // RGB演出のシーンではshieldManager と commonSceneManager の生成を抑制する
    public override bool isShowCommonScene { get { return false; } }

    #endregion

    #region 初期化

    public override void StartScene()
    {
        base.StartScene();

        splashList.ForEach(aSplash =>
        {
            aSplash.alpha = 1.0f;
        });

        StartCoroutine(StartSplashAnimation());
    }

    private IEnumerator StartSplashAnimation()
    {
        // Waits one frame before the first sequence starts.
        yield return 0;

        foreach (var aSplash in splashList)
        {
            sequence = new Sequence();
            sequence.AppendInterval(2.0f);
            sequence.Append(HOTween.To(aSplash, SlideInOutDuration, new TweenParms().Prop("alpha", 0.0f)));
            sequence.Play();
            yield return StartCoroutine(sequence.WaitForCompletion());
        }

        // With two widgets, the title page is reached after 2 × (2 s + SlideInOutDuration).
        ToTitleScene();
    }

    private void ToTitleScene()
    {
        this.ChangePageSceneWithBlackOut<TitlePageScene>(null);
    }

    public void OnClickScreen()
    {
        Debug.Log(name + "#OnClickScreen");

        if (sequence != null)
        {
            // Completing the sequence ends its wait, so the loop goes straight to the next widget.
            sequence.Complete();
        }
    }
    #endregion
}
