/*
 * Plays a slash effect and a blood-splash effect on two separate panels. Each effect is started by
 * its own Start method, which activates the panel and returns the running coroutine so callers can
 * wait on it. A typical sequence runs the cut, whose hit callback fires halfway, then the blood,
 * then the fade that clears both. Reset hides both panels again, and the render queue properties
 * let callers layer each panel against other drawn objects.
 */
using UnityEngine;
using System.Collections;
using System;

public class KikisemaRedRainCut : MonoBehaviour {

    [SerializeField]
    private UIPanel CutEffectPanel;
    [SerializeField]
    private Transform CutTransform;
    [SerializeField]
    private UISpriteAnimation CutSpriteAnimation;

    [SerializeField]
    private UIPanel BloodEffectPanel;
    [SerializeField]
    private Transform BloodTransform;
    [SerializeField]
    private UISprite BloodSprite;

    public int CutRenderQueue {
        get { return CutEffectPanel.startingRenderQueue; }
        // Switches the panel to StartAt mode first so that it draws from the assigned starting
        // queue; the getter reads that stored value back.
        set {
            CutEffectPanel.renderQueue = UIPanel.RenderQueue.StartAt;
            CutEffectPanel.startingRenderQueue = value;
        }
    }

    public int BloodRenderQueue {
        get { return BloodEffectPanel.startingRenderQueue; }
        set {
            BloodEffectPanel.renderQueue = UIPanel.RenderQueue.StartAt;
            BloodEffectPanel.startingRenderQueue = value;
        }
    }

    public void Reset()
    {
        CutEffectPanel.cachedGameObject.SetActive(false);
        BloodEffectPanel.cachedGameObject.SetActive(false);
    }

    /// <summary>
    /// 斬撃アニメーションスタート
    /// </summary>
    public Coroutine StartCutAnimation(Vector2 atkDir, float duration, Action hitCallback) {
        return StartCoroutine(CutAnimation(atkDir, duration, hitCallback));
    }
    /// <summary>
    /// 赤マンガ時雨:斬撃アニメーション
    /// </summary>
    IEnumerator CutAnimation(Vector2 atkDir, float duration, Action hitCallback) {

        CutEffectPanel.cachedGameObject.SetActive(true);

        CutEffectPanel.alpha = 1f;

        float angle = atkDir.GetAngle();

        CutTransform.localRotation = Quaternion.Euler(Vector3.forward * angle);
        CutSpriteAnimation.loop = false;
        CutSpriteAnimation.RebuildSpriteList();
        // The frame rate is rounded up so the non-looping animation finishes within duration; 12
        // frames over 0.5 s gives 24 frames per second.
        CutSpriteAnimation.framesPerSecond = Mathf.CeilToInt(CutSpriteAnimation.frames / duration);
        CutSpriteAnimation.Reset();

        // The hit callback runs halfway through, and the coroutine ends after the full duration.
        yield return this.WaitForFixedSeconds(duration * 0.5f);
        if (hitCallback != null) {
            hitCallback.Call();
        }
        yield return this.WaitForFixedSeconds(duration * 0.5f);
    }
    /// <summary>
    /// 血しぶきアニメーションスタート
    /// </summary>
    public Coroutine StartBloodAnimation(float duration, float startScale = 0, float endScale = 1) {
        return StartCoroutine(BloodAnimation(duration, startScale, endScale));
    }
    /// <summary>
    /// 赤マンガ時雨:血しぶきアニメーション
    /// </summary>
    IEnumerator BloodAnimation(float duration, float startScale = 0, float endScale = 1) {

        BloodEffectPanel.cachedGameObject.SetActive(true);

        BloodEffectPanel.alpha = 1f;

        // Each splash gets a random rotation between -180 and 180 degrees.
        BloodTransform.localRotation = Quaternion.Euler(Vector3.forward * UnityEngine.Random.Range(-180.0f, 180.0f));

        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) => {
            var s = NikuEase.Lerp(startScale, endScale, _t, NikuEase.EASING.QuadOut);
            BloodTransform.localScale = Vector2.one * s;
        }, duration));
    }

    /// <summary>
    /// フェードアニメーションスタート
    /// </summary>
    public Coroutine StartFadeAnimation(float duration) {
        return StartCoroutine(FadeCuts(duration));
    }

    /// <summary>
    /// 赤マンガ時雨:フェードアニメーション
    /// </summary>
    IEnumerator FadeCuts(float duration) {

        // CUTのフェードアウト
        StartCoroutine(
            NORVIRIX.Fade.FloatFade(
                    (_t) => { CutEffectPanel.alpha = NikuEase.Lerp(1, 0, _t, NikuEase.EASING.Linear); },
                    duration * 0.6f)
         );
        // The cut fade is not awaited and runs for 0.6 of duration. The blood fade starts at the
        // halfway point and lasts half of duration, so the coroutine ends after one full duration,
        // by which time the cut has finished fading.
        yield return this.WaitForFixedSeconds(duration * 0.5f);
        // 血しぶきのフェードアウト
        yield return StartCoroutine(
            NORVIRIX.Fade.FloatFade(
                (_t) => { BloodEffectPanel.alpha = NikuEase.Lerp(1, 0, _t, NikuEase.EASING.Linear); },
                duration * 0.5f)
        );
    }
}
