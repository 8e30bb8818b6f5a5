/*
 * Drives the eye-glow and eye-beam flag shown on an evading character. The forward run grows the
 * beam and pops the glow in; the reverse swells the glow and then shrinks it away. The attack
 * hooks hide the whole flag before an attack and show it after. Each Skip method lands on the
 * state the opposite Reset sets up: SkipForward equals ResetReverse (glow on, beam off), and
 * SkipReverse equals ResetForward (everything collapsed and transparent).
 */
using Beltelio;
using NORVIRIX;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class ShinganFlag : EvasionFlagEffect
{
    [SerializeField] private Transform eyeGlowBase;
    [SerializeField] private UISprite eyeGlowSprite;
    [SerializeField] private UISprite eyeGlowSpriteAdditive;
    [SerializeField] private UISprite eyeGlowSpriteCenter;

    [SerializeField] private Transform eyeBeamBase;
    [SerializeField] private UISprite eyeBeamSprite;
    [SerializeField] private UISprite eyeBeamSpriteAdditive;

    /// <summary>
    /// Keeps z at 1 so that only x and y collapse.
    /// </summary>
    private readonly Vector3 scaleZero = Vector3.forward;
    private readonly Vector3 scaleOne = Vector3.one;
    private readonly Vector3 scaleOneHalf = new Vector3(1.5f, 1.5f, 1f);
    private readonly Vector3 scaleTwo = new Vector3(2f, 2f, 1f);

    private readonly Vector3 attackPosition = Vector3.down * 70f * 2.55f;

    /// <summary>
    /// Scales only the base glow sprite's alpha; the additive and center sprites get the full
    /// value.
    /// </summary>
    private readonly float eyeGlowSpriteAlphaBase = 0.827451f;

    /// <summary>
    /// (1,1,0), so scaleZero plus this times _t3 gives (_t3, _t3, 1).
    /// </summary>
    private Vector3 ScaleOneToZeroDiff { get { return scaleOne - scaleZero; } }

    protected override IEnumerator AnimationBeforeAttack()
    {
        SetDisplay(false);
        yield return YieldInstructionCache.WaitForFixedUpdate;
    }

    protected override IEnumerator AnimationAfterAttack()
    {
        SetDisplay(true);
        yield return YieldInstructionCache.WaitForFixedUpdate;
    }

    protected override IEnumerator AnimateForwardCoroutineImplementation()
    {
        List<Coroutine> coroutineList = new List<Coroutine>();

        // Over 0.5 s the beam grows from collapsed toward double size, and its alpha follows the
        // same progress value.
        coroutineList.Add(StartCoroutine(Fade.FloatFade(_t => {
            float _t2 = NikuMath.LerpWave(0f, 1f, _t, NikuMath.EASINGWAVE.LinearWave);
            Vector3 localScale = Fade.Lerp(scaleZero, scaleTwo, _t2, Easing.QuadOut);
            eyeBeamBase.localScale = localScale;
            EyeBeamDisplay(_t2);
        }, 0.5f)));
        coroutineList.Add(StartCoroutine(Fade.FloatFade(_t => {
            // The glow runs at double speed: alpha ramps to 1 by _t = 0.5 and then holds.
            float _t2 = (_t * 2f);
            if (_t2 <= 1f) {
                EyeGlowDisplay(_t2);
            } else {
                EyeGlowDisplay(1f);
            }

            // Folds the scale input back past 1.5. It peaks at 1.5 when _t = 0.75 and returns to 1
            // at _t = 1; for example, _t = 0.9 gives 1.8, which folds to 1.2.
            if (_t2 > 1.5f) {
                _t2 = 3f - _t2;
            }
            float _t3 = Fade.Lerp(0f, 1f, _t2, Easing.QuadIn);
            eyeGlowBase.localScale = scaleZero + ScaleOneToZeroDiff * _t3;
        }, 0.4f)));

        yield return this.WaitForCoroutineGroup(coroutineList);
    }

    protected override IEnumerator AnimateReverseCoroutineImplementation()
    {
        // The glow first swells toward 1.5x over 0.4 s, then in a separate 0.2 s step shrinks from
        // 1x to collapsed.
        yield return StartCoroutine(Fade.FloatFade(_t => {
            float _t2 = NikuMath.LerpWave(0f, 1f, _t, NikuMath.EASINGWAVE.LinearWave);
            Vector3 localScale = Fade.Lerp(scaleOne, scaleOneHalf, _t2, Easing.QuadIn);
            eyeGlowBase.localScale = localScale;
        }, 0.4f));

        yield return StartCoroutine(Fade.FloatFade(_t => {
            Vector3 localScale = Fade.Lerp(scaleOne, scaleZero, _t, Easing.QuadOut);
            eyeGlowBase.localScale = localScale;
        }, 0.2f));
    }

    protected override void ResetForward()
    {
        eyeGlowBase.localScale = scaleZero;
        eyeBeamBase.localScale = scaleZero;
        SetAlpha(0f);
    }

    protected override void ResetReverse()
    {
        eyeGlowBase.localScale = scaleOne;
        eyeBeamBase.localScale = scaleZero;

        // Glow fully visible at 1x, beam collapsed and transparent.
        EyeGlowDisplay(1f);
        EyeBeamDisplay(0f);
    }

    protected override void SkipForward()
    {
        ResetReverse();
    }

    protected override void SkipReverse()
    {
        ResetForward();
    }

    public override void SetAlpha(float _alpha)
    {
        EyeBeamDisplay(_alpha);
        EyeGlowDisplay(_alpha);
    }

    private void EyeBeamDisplay(float _alpha)
    {
        eyeBeamSprite.alpha = _alpha;
        eyeBeamSpriteAdditive.alpha = _alpha;
    }

    private void EyeGlowDisplay(float _alpha)
    {
        eyeGlowSprite.alpha = eyeGlowSpriteAlphaBase * _alpha;
        eyeGlowSpriteAdditive.alpha = _alpha;
        eyeGlowSpriteCenter.alpha = _alpha;
    }
}
