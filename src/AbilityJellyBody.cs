/*
 * Shows the jelly body armor effect: a sprite that fades and shrinks into view, grows and fades
 * out when removed, and pulses when hit. AnimationPlay puts the jelly into its start state at
 * once, then a coroutine waits one frame before showing and tweening it. AnimationPlayBack runs
 * the reverse. AnimationHitAction plays a sound and a stop text, pauses the looping WaitAnime
 * tween, runs three shrinking scale pulses on that tween's transform, and then restores and
 * re-enables it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;

public class AbilityJellyBody : ArmorEffectBase {

    [SerializeField]
    private ColorObject Jelly;       // ジェリー
    [SerializeField]
    private TweenScale WaitAnime;    // 解除待機アニメーション

    #region 再生/停止アニメーション

    // 再生アニメーション
    public override void AnimationPlay()
    {
        // Start state for the tween below: hidden, scaled 1.2 in x and y, and fully transparent.
        // It appears by shrinking to 1.0 while fading to opaque.
        Jelly.gameObject.SetActive(false);
        Jelly.gameObject.transform.localScale = new Vector3(1.2f, 1.2f, 1.0f);
        Jelly.alpha = 0.0f;

        StartCoroutine(_AnimationPlay());
    }

    IEnumerator _AnimationPlay()
    {
        // One-frame wait, so the start state set in AnimationPlay is applied before the jelly is
        // shown.
        yield return null;

        Jelly.gameObject.SetActive(true);
        Jelly.ChangeAlpha(1, 0.3f);
        HOTween.To(Jelly.transform, 0.6f, new TweenParms().Prop("localScale", new Vector3(1.0f, 1.0f, 1.0f)).Ease(EaseType.EaseOutQuart));

        yield return new WaitForSeconds(0.6f);
    }

    // 終了アニメーション
    public override void AnimationPlayBack()
    {
        StartCoroutine(coRoutePlayBackAnimation());
    }

    IEnumerator coRoutePlayBackAnimation()
    {
        yield return null;

        // Grows back to 1.2 over 0.6 s. The fade starts half way, at 0.3 s, and takes 0.3 s, so
        // the jelly is deactivated as both finish.
        HOTween.To(Jelly.transform, 0.6f, new TweenParms().Prop("localScale", new Vector3(1.2f, 1.2f, 1.0f)).Ease(EaseType.EaseOutQuart));

        yield return new WaitForSeconds(0.3f);

        Jelly.ChangeAlpha(0.0f, 0.3f);

        yield return new WaitForSeconds(0.3f);

        Jelly.gameObject.SetActive(false);
    }
    #endregion
    #region 表示/非表示制御

    // 表示/非表示設定
    public override void DispOnOffEffect( bool _b ) 
    {
        if(true == _b)
        {
            Jelly.gameObject.SetActive(true);
        }
        else
        {
            Jelly.gameObject.SetActive(false);
        }
    }
    #endregion

    #region ゲームパート用アニメーション

    // ゲームパートのアニメーション
    public override void AnimationHitAction()
    {
        StartCoroutine(coRouteAnimationHitAction());
    }
    IEnumerator coRouteAnimationHitAction()
    {
        // SE
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_129);
        StartCoroutine(SeqBattle.Instance.coDispStopAbilityText(NIKU_ENUMS.CHRBUFFTYPE.JELLYBODYTEXT));

        // The looping tween is paused so it does not fight the manual scaling below. The scale is
        // reset to one so the first pulse starts from rest.
        WaitAnime.enabled = false;
        WaitAnime.transform.localScale = Vector3.one;

        float tmpScale = 1.1f;
        float tmpFrame = 0.1f;
        // Three pulses, each with half the extra scale and 0.6 times the length of the one before.
        // The upper value passed to LerpWave is 2.1, then 1.55, then 1.275, over 0.1, 0.06 and
        // 0.036 s.
        for(int ii=0;ii<3;++ii)
        {
            yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t) {
                float val = NikuMath.LerpWave(1.0f, 1.0f + tmpScale, _t, NikuMath.EASINGWAVE.QuadWave);
                WaitAnime.transform.localScale = new Vector3(val, val, 1.0f);
            }, tmpFrame));

            tmpScale *= 0.5f;
            tmpFrame *= 0.6f;
        }

        // Restores the rest scale before the looping tween resumes.
        WaitAnime.transform.localScale = Vector3.one;
        WaitAnime.enabled = true;
    }
    #endregion
}
