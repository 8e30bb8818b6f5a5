/*
 * Animates the evasion flag as a sunshine mark, with a separate animated sprite, and a second mark
 * that expands and fades. Forward grows both marks from nothing, pushes the second mark out to 2x
 * while it fades, and then shows the animated sprite. Reverse expands and fades both marks,
 * starting them 0.1 seconds apart. The Reset methods set each direction's starting pose, and
 * skipping one direction applies the other direction's starting pose.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Evasion flag effect
/// </summary>
public class SandDodgeFlag : EvasionFlagEffect
{
    /// <summary>
    /// Alpha the second mark fades from, and the alpha given to the animated sunshine sprite when
    /// forward ends.
    /// </summary>
    private const float SecondBaseAlpha = 1f;

    [SerializeField] private Transform sunshineMark;
    [SerializeField] private UISprite sunshineMarkSprite;
    [SerializeField] private UISprite sunshineMarkAnimSprite;
    [SerializeField] private TweenScale sunshineMarkAnimScaleTween;

    [SerializeField] private Transform secondMark;

    [SerializeField] private UISprite secondMarkSprite;

    public override void SetAlpha(float _alpha)
    {
        // secondMarkSprite is left alone, so only the animations and Reset methods set its alpha.
        sunshineMarkSprite.alpha = _alpha;
        sunshineMarkAnimSprite.alpha = _alpha;
    }

    /// <summary>
    /// Before attack
    /// </summary>
    /// <returns></returns>
    protected override IEnumerator AnimationBeforeAttack()
    {
        SetDisplay(false);
        yield return YieldInstructionCache.WaitForFixedUpdate;
    }

    /// <summary>
    /// After attack
    /// </summary>
    /// <returns></returns>
    protected override IEnumerator AnimationAfterAttack()
    {
        SetDisplay(true);
        yield return YieldInstructionCache.WaitForFixedUpdate;
    }

    /// <summary>
    /// Forward animation
    /// </summary>
    /// <returns></returns>
    protected override IEnumerator AnimateForwardCoroutineImplementation()
    {
        // The animated sprite stays hidden through both forward steps and appears only after they
        // finish.
        sunshineMarkAnimSprite.alpha = 0f;
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((float _t) =>
        {
            Vector3 scale = NikuEase.Lerp(Vector3.zero, Vector3.one, _t, NikuEase.EASING.QuadOut);
            sunshineMark.localScale = scale;
            secondMark.localScale = scale;
        }, 0.5f));

        // Runs after the 0.5-second grow, so forward lasts about 0.8 seconds. The sunshine mark
        // stays at 1x while the second mark reaches 2x and alpha 0.
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((float _t) =>
        {
            Vector3 scale = NikuEase.Lerp(Vector3.one, Vector3.one * 2f, _t, NikuEase.EASING.Linear);
            float alpha = NikuEase.Lerp(SecondBaseAlpha, 0f, _t, NikuEase.EASING.Linear);
            secondMark.localScale = scale;
            secondMarkSprite.alpha = alpha;
        }, 0.3f));
        sunshineMarkAnimSprite.alpha = SecondBaseAlpha;
    }

    /// <summary>
    /// Reverse animation
    /// </summary>
    /// <returns></returns>
    protected override IEnumerator AnimateReverseCoroutineImplementation()
    {
        sunshineMarkAnimSprite.alpha = 0f;

        List<Coroutine> coList = new List<Coroutine>();

        coList.Add(StartCoroutine(NORVIRIX.Fade.FloatFade((float _t) =>
        {
            Vector3 scale = NikuEase.Lerp(Vector3.one, Vector3.one * 2f, _t, NikuEase.EASING.QuadOut);
            float alpha = NikuEase.Lerp(SecondBaseAlpha, 0f, _t, NikuEase.EASING.QuadOut);
            secondMark.localScale = scale;
            secondMarkSprite.alpha = alpha;
        }, 0.5f)));

        // Starts the sunshine mark's expansion 0.1 seconds after the second mark's. With the group
        // wait, reverse takes about 0.6 seconds.
        yield return this.WaitForFixedSeconds(0.1f);

        coList.Add(StartCoroutine(NORVIRIX.Fade.FloatFade((float _t) =>
        {
            Vector3 scale = NikuEase.Lerp(Vector3.one, Vector3.one * 2f, _t, NikuEase.EASING.QuadOut);
            float alpha = NikuEase.Lerp(1f, 0f, _t, NikuEase.EASING.QuadOut);
            sunshineMark.localScale = scale;
            sunshineMarkSprite.alpha = alpha;
        }, 0.5f)));
        yield return this.WaitForCoroutineGroup(coList);
    }

    /// <summary>
    /// Reset before forward animation
    /// </summary>
    protected override void ResetForward()
    {
        sunshineMark.localScale = Vector3.zero;
        sunshineMarkSprite.alpha = 1f;

        secondMark.localScale = Vector3.zero;
        secondMarkSprite.alpha = SecondBaseAlpha;

        sunshineMarkAnimSprite.alpha = 0f;
    }

    /// <summary>
    /// Reset before reverse animation
    /// </summary>
    protected override void ResetReverse()
    {
        sunshineMark.localScale = Vector3.one;
        sunshineMarkSprite.alpha = 1f;

        secondMark.localScale = Vector3.one;
        secondMarkSprite.alpha = SecondBaseAlpha;

        sunshineMarkAnimSprite.alpha = 0f;
    }

    /// <summary>
    /// Skip forward
    /// </summary>
    protected override void SkipForward()
    {
        // Jumps to the reverse start pose: both marks at 1x and full alpha, with the animated
        // sprite hidden.
        ResetReverse();
    }

    /// <summary>
    /// Skip reverse
    /// </summary>
    protected override void SkipReverse()
    {
        // Jumps to the forward start pose, where both marks are at zero scale and so invisible, as
        // at the end of reverse.
        ResetForward();
    }
}
