/*
 * Plays a scripted Wars Tower awakening cutscene on NGUI panels. Start hides every element and
 * moves it to its starting position, so it must run before MoveFrameToPosition is started as a
 * coroutine. That coroutine runs the timeline in sequence: the frames slide together and split,
 * the background opens, the figure rises while heart lines and thunder loop, the eyes blink and
 * then open with a flash and shake, and everything closes before onComplete is called. The
 * heart-line and thunder helpers restart themselves forever. Only the heart-line and shake
 * coroutines are stopped explicitly; the looping groups are otherwise hidden by deactivating their
 * parents.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Beltelio.Scene;

public class WarsTowerAwakeAnimation : BaseScript
{
    [SerializeField]
    public UIPanel framePanel;
    [SerializeField]
    public UISprite aboveFrame;
    [SerializeField]
    public UISprite belowFrame;
    [SerializeField]
    public UIPanel warsManPanel;
    [SerializeField]
    public UISprite warsManSprite;
    [SerializeField]
    public UIPanel warsBackgroundPanel;
    [SerializeField]
    public UIPanel eyeSmallPanel;
    [SerializeField]
    public UIPanel eyeBigPanel;
    [SerializeField]
    public UIPanel flashPanel;
    [SerializeField]
    public List<UIPanel> heartLinePanels;
    [SerializeField]
    public List<UIPanel> thunderPanelsLeft;
    [SerializeField]
    public List<UIPanel> thunderPanelsRight;

    /// <summary>
    /// Start positions are used both by Start and as the return targets of the closing tweens, so
    /// changing one moves both ends of the motion.
    /// </summary>
    Vector2 aboveFrameStartPosition = new Vector2(-640, 24.5f);
    Vector2 belowFrameStartPosition = new Vector2(640, 0.5f);
    Vector2 warsBackgroundStartPosition = new Vector2(0, 25);
    Vector2 warsManStartPosition = new Vector2(0, -95);
    /// <summary>
    /// Base duration for frame tweens; the waits and background timings are derived from it, e.g.
    /// frameMovementTime * 2 = 0.5 seconds.
    /// </summary>
    float frameMovementTime = 0.25f;
    /// <summary>
    /// Holds the current heart-line coroutine. HeartLineAnimation replaces it each time it
    /// restarts, so StopCoroutine always targets the live instance.
    /// </summary>
    Coroutine heartLineCoroutine;

    public override void Start()
    {
        aboveFrame.transform.localPosition = aboveFrameStartPosition;
        belowFrame.transform.localPosition = belowFrameStartPosition;
        warsBackgroundPanel.transform.localPosition = warsBackgroundStartPosition;
        warsBackgroundPanel.alpha = 0;
        // The background starts as an 800 by 0.1 strip so it can later grow to a height of 300.
        warsBackgroundPanel.SetRect(0, 0, 800, 0.1f);
        warsManPanel.alpha = 0;
        warsManSprite.transform.localPosition = warsManStartPosition;
        SetAlphaListZero(heartLinePanels);
        SetAlphaListZero(thunderPanelsRight);
        SetAlphaListZero(thunderPanelsLeft);
        eyeSmallPanel.alpha = 0;
        eyeBigPanel.alpha = 0;
        flashPanel.alpha = 0;
    }

    /// <summary>
    /// The total length is fixed by the waits: about 0.5 seconds to converge, 0.3 to open the
    /// background, 0.5 for the figure to rise, 0.55 before the eyes, two blinks of about 0.6 each,
    /// the 0.3 flash, 3.15 seconds of shaking, the closing tweens, and two further 0.55 second
    /// waits.
    /// </summary>
    public IEnumerator MoveFrameToPosition(Action onComplete = null)
    {
        SoundManagerUI.Instance.PlaySE(SeId.SE_123);

        // 上下のフレームを中央に集める
        StartCoroutine(NORVIRIX.Fade.FloatFade((timer) =>
        {
            // Each FloatFade callback receives a timer that Lerp clamps to 0..1. For example, at
            // 0.5 the upper frame is at x = -320 on its way from -640 to 0.
            aboveFrame.transform.localPosition = new Vector2(Mathf.Lerp(aboveFrameStartPosition.x, 0, timer), aboveFrameStartPosition.y);
        }, frameMovementTime, false));
        StartCoroutine(NORVIRIX.Fade.FloatFade((timer) =>
        {
            belowFrame.transform.localPosition = new Vector2(Mathf.Lerp(belowFrameStartPosition.x, 0, timer), belowFrameStartPosition.y);
        }, frameMovementTime, false));

        // 上下のフレームを移動させる
        yield return new WaitForSeconds(frameMovementTime * 2);
        StartCoroutine(NORVIRIX.Fade.FloatFade((timer) =>
        {
            // The frames have reached x = 0, so they now move apart vertically: the upper one from
            // 24.5 to 136 and the lower one from 0.5 to -62.
            aboveFrame.transform.localPosition = new Vector2(0, Mathf.Lerp(aboveFrameStartPosition.y, 136, timer));
        }, frameMovementTime, false));
        StartCoroutine(NORVIRIX.Fade.FloatFade((timer) =>
        {
            belowFrame.transform.localPosition = new Vector2(0, Mathf.Lerp(belowFrameStartPosition.y, -62, timer));
        }, frameMovementTime, false));

        // 背景の幅を広げてアルファを1にする
        warsBackgroundPanel.alpha = 1;
        StartCoroutine(NORVIRIX.Fade.FloatFade((timer) =>
        {
            warsBackgroundPanel.SetRect(0, 0, 800, Mathf.Lerp(0, 300, timer));
        }, frameMovementTime + 0.05f, false));

        // 画面の明るさが少し変化した後に男が出てくる
        yield return new WaitForSeconds(frameMovementTime + 0.05f);
        warsManPanel.alpha = 1;
        // The rise is kept as a Coroutine so the timeline can wait on it until the figure reaches
        // y = 7.
        Coroutine warsManMove = StartCoroutine(NORVIRIX.Fade.FloatFade((timer) =>
        {
            warsManSprite.transform.localPosition = new Vector2(0, Mathf.Lerp(warsManStartPosition.y, 7, timer));
        }, 0.5f, false));

        // The heart-line loop starts alongside the rise and runs until it is stopped after the
        // big-eye phase.
        heartLineCoroutine = StartCoroutine(HeartLineAnimation());

        yield return warsManMove;

        SoundManagerUI.Instance.StopSE();
        SoundManagerUI.Instance.PlaySE(SeId.SE_182);

        // 雷のアニメーションをスタート
        StartCoroutine(ThunderAnimationRight());
        StartCoroutine(ThunderAnimationLeft());

        // 圧を出した後に目が出てくる
        yield return new WaitForSeconds(0.55f);

        // 細目のアニメーション2回
        for (int i = 0; i < 2; i++)
        {
            // 細目START
            yield return eyeSmallPanel.alpha = 1f;
            // Yielding the assignment sets alpha to 1 and waits one frame. Waiting on this fade
            // then makes each blink a 0.1 second fade out, followed by a 0.5 second pause.
            yield return StartCoroutine(NORVIRIX.Fade.FloatFade((timer) =>
            {
                eyeSmallPanel.alpha = Mathf.Lerp(1, 0, timer);
            }, 0.1f, false));
            // 細目終わり
            yield return new WaitForSeconds(0.5f);
        }

        SoundManagerUI.Instance.StopSE();
        SoundManagerUI.Instance.PlaySE(SeId.SE_148);

        // 全開目START
        yield return flashPanel.alpha = 1f;
        yield return eyeBigPanel.alpha = 1f;
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((timer) =>
        {
            flashPanel.alpha = Mathf.Lerp(1, 0, timer);
        }, 0.3f, false));

        // The shake runs only for the fixed 3.15 second window below and is stopped explicitly.
        // Its loop condition alone would not end it, because the eye panel stays active.
        Coroutine shakeBigEyes = StartCoroutine(ShakeBigEyes());

        // 全開目終わり
        yield return new WaitForSeconds(3.15f);
        StopCoroutine(shakeBigEyes);

        SetAlphaListZero(heartLinePanels);
        StopCoroutine(heartLineCoroutine);
        // Each loop group is hidden by deactivating the parent of its first panel, so every panel
        // in a list must share that parent.
        heartLinePanels[0].parent.gameObject.SetActive(false);
        thunderPanelsLeft[0].parent.gameObject.SetActive(false);
        thunderPanelsRight[0].parent.gameObject.SetActive(false);

        yield return eyeBigPanel.alpha = 0f;
        yield return warsManSprite.alpha = 0f;

        // フレームと背景を元に戻す
        SoundManagerUI.Instance.PlaySE(SeId.SE_184);
        StartCoroutine(NORVIRIX.Fade.FloatFade((timer) =>
        {
            aboveFrame.transform.localPosition = new Vector2(0, Mathf.Lerp(136, aboveFrameStartPosition.y, timer));
        }, frameMovementTime, false));
        StartCoroutine(NORVIRIX.Fade.FloatFade((timer) =>
        {
            belowFrame.transform.localPosition = new Vector2(0, Mathf.Lerp(-62, belowFrameStartPosition.y, timer));
        }, frameMovementTime, false));
        // The background closes 0.05 seconds faster than the frames move, and its alpha is cleared
        // only after this tween finishes.
        Coroutine closeBackground = StartCoroutine(NORVIRIX.Fade.FloatFade((timer) =>
        {
            warsBackgroundPanel.SetRect(0, 0, 800, Mathf.Lerp(300, 0, timer));
        }, frameMovementTime - 0.05f, false));
        yield return closeBackground;
        warsBackgroundPanel.alpha = 0;


        // 上下のフレームを中央に残した後に横に連れて行く
        yield return new WaitForSeconds(0.55f);
        StartCoroutine(NORVIRIX.Fade.FloatFade((timer) =>
        {
            // The frames return to their starting heights and then slide out sideways to x = -700
            // and x = 730, past their starting offsets of ±640.
            aboveFrame.transform.localPosition = new Vector2(Mathf.Lerp(0, -700, timer), aboveFrameStartPosition.y);
        }, frameMovementTime, false));
        StartCoroutine(NORVIRIX.Fade.FloatFade((timer) =>
        {
            belowFrame.transform.localPosition = new Vector2(Mathf.Lerp(0, 730, timer), belowFrameStartPosition.y);
        }, frameMovementTime, false));

        yield return new WaitForSeconds(0.55f);
        framePanel.alpha = 0;

        // The callback is invoked through the Call extension with its default of null when the
        // caller passes nothing.
        onComplete.Call();
    }

    IEnumerator ShakeBigEyes()
    {
        Vector3 startPos = eyeBigPanel.transform.localPosition;
        while (eyeBigPanel.gameObject.activeSelf)
        {
            // insideUnitSphere adds a random offset of at most one unit around the position saved
            // when shaking began, so the eye jitters without drifting.
            Vector3 pertubPos = startPos + UnityEngine.Random.insideUnitSphere;
            yield return eyeBigPanel.transform.localPosition = pertubPos;
            yield return new WaitForSeconds(0.01f);
        }
    }

    /// <summary>
    /// Shows the right-hand thunder panels one at a time, hiding the others each step, then pauses
    /// 0.5 seconds and starts a fresh copy of itself. Nothing in this class stops it.
    /// </summary>
    IEnumerator ThunderAnimationRight()
    {
        for (int i = 0; i < thunderPanelsRight.Count; i++)
        {
            SetAlphaListZero(thunderPanelsRight);
            yield return thunderPanelsRight[i].alpha = 1;
            yield return new WaitForSeconds(0.01f);
        }
        SetAlphaListZero(thunderPanelsRight);
        yield return new WaitForSeconds(0.5f);
        StartCoroutine(ThunderAnimationRight());
    }

    IEnumerator ThunderAnimationLeft()
    {
        // Delayed 0.2 seconds so the left thunder is out of step with the right.
        yield return new WaitForSeconds(0.2f);
        for (int i = 0; i < thunderPanelsLeft.Count; i++)
        {
            SetAlphaListZero(thunderPanelsLeft);
            yield return thunderPanelsLeft[i].alpha = 1;
            yield return new WaitForSeconds(0.01f);
        }
        SetAlphaListZero(thunderPanelsLeft);
        yield return new WaitForSeconds(0.5f);
        StartCoroutine(ThunderAnimationLeft());
    }

    private void SetAlphaListZero(List<UIPanel> panelList) 
    {
        for (int panelListCnt = 0; panelListCnt < panelList.Count; panelListCnt++)
        {
            panelList[panelListCnt].alpha = 0; 
        }
    }

    /// <summary>
    /// Steps a lit heart line through the panels every 0.05 seconds, pauses 0.3 seconds, then
    /// restarts and stores the new coroutine so it can be stopped.
    /// </summary>
    IEnumerator HeartLineAnimation()
    {
        for (int i = 0; i < heartLinePanels.Count; i++)
        {
            SetAlphaListZero(heartLinePanels);
            yield return heartLinePanels[i].alpha = 1;
            yield return new WaitForSeconds(0.05f);
        }
        SetAlphaListZero(heartLinePanels);
        yield return new WaitForSeconds(0.3f);
        heartLineCoroutine = StartCoroutine(HeartLineAnimation());
    }
}
