/*
 * Plays an evasion effect on a character ball. An eye beam scales up, then two pairs of afterimage
 * copies of the character's head and body sprites slide 70 units left and right and fade out. The
 * reverse slides them back in before restoring the full display. The m1/m2 pair goes through the
 * Main helpers and moves first, and the s1/s2 pair goes through the Sub helpers 0.1 seconds later.
 * When IsChrStatusSetUp is true, the ball's idle animation is switched off for the forward run and
 * back on after the reverse or a reverse skip. The Reset methods copy sprites, then jump to the
 * finished state of the opposite direction through the Skip methods.
 */
using Beltelio;
using NORVIRIX;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class Shingan : EvasionEffect
{
    /// <summary>
    /// Alpha the afterimages hold while they slide; they fade from this value to 0.
    /// </summary>
    private const float AfterImageAlpha = 0.25f;

    [SerializeField] private Transform eyeBeamObject;

    [SerializeField] private UISprite m1HeadPart;
    [SerializeField] private UISprite m1BodyPart;
    [SerializeField] private UISprite s1HeadPart;
    [SerializeField] private UISprite s1BodyPart;
    [SerializeField] private UISprite m2HeadPart;
    [SerializeField] private UISprite m2BodyPart;
    [SerializeField] private UISprite s2HeadPart;
    [SerializeField] private UISprite s2BodyPart;

    /// <summary>
    /// (0,0,1): x and y are zero while z stays 1.
    /// </summary>
    private readonly Vector3 scaleZero = Vector3.forward;
    private readonly Vector3 scaleOne = new Vector3(2f, 2f, 1f);

    /// <summary>
    /// Full slide offsets; each afterimage position is _t times these, so at _t = 0.5 a part sits
    /// 35 units out.
    /// </summary>
    private readonly Vector3 LeftMovement = Vector3.left * 70f;
    private readonly Vector3 RightMovement = Vector3.right * 70f;

    private Transform m1HeadPartTransform { get { return m1HeadPart.gameObject.transform; } }
    private Transform m1BodyPartTransform { get { return m1BodyPart.gameObject.transform; } }
    private Transform s1HeadPartTransform { get { return s1HeadPart.gameObject.transform; } }
    private Transform s1BodyPartTransform { get { return s1BodyPart.gameObject.transform; } }

    private Transform m2HeadPartTransform { get { return m2HeadPart.gameObject.transform; } }
    private Transform m2BodyPartTransform { get { return m2BodyPart.gameObject.transform; } }
    private Transform s2HeadPartTransform { get { return s2HeadPart.gameObject.transform; } }
    private Transform s2BodyPartTransform { get { return s2BodyPart.gameObject.transform; } }

    protected override IEnumerator AnimateForwardCoroutineImplementation()
    {
        // chrBall is used only when IsChrStatusSetUp is true, and every use in this class checks
        // it first.
        if (IsChrStatusSetUp) {
            chrBall.ChgChrIdleOFF();
        }
        SetFlagObjectDisplay(false);

        // The eye beam's 0.2 s scale runs to completion before any afterimage appears.
        yield return StartCoroutine(Fade.FloatFade(_t=> {
            float _t2 = NikuMath.LerpWave(0f, 1f, _t, NikuMath.EASINGWAVE.LinearWave);
            Vector3 localScale = Fade.Lerp(scaleZero, scaleOne, _t2, Easing.QuadIn);
            eyeBeamObject.localScale = localScale;
        }, 0.2f));

        List<Coroutine> coroutineList = new List<Coroutine>();

        // All eight afterimage sprites start at 0.25 alpha, and the mini character drops to half
        // opacity.
        ShinganEffectDisplay(AfterImageAlpha);
        MiniCharacterDisplay(0.5f);
        coroutineList.Add(StartCoroutine(Fade.FloatFade(_t=> {
            m1HeadPartTransform.localPosition = _t * LeftMovement;
            m1BodyPartTransform.localPosition = _t * LeftMovement;
            m2HeadPartTransform.localPosition = _t * RightMovement;
            m2BodyPartTransform.localPosition = _t * RightMovement;
        }, 0.2f)));

        yield return this.WaitForFixedSeconds(0.1f);

        // Halfway through the main slide, the main pair fades from 0.25 to 0 over 0.1 s, and the
        // mini character is hidden at the same moment.
        coroutineList.Add(StartCoroutine(Fade.FloatFade(_t=> {
            ShinganMainEffectDisplay(Fade.Lerp(AfterImageAlpha, 0f, _t, Easing.QuadOut));
        }, 0.1f)));
        MiniCharacterDisplay(0f);
        // The sub pair starts its own 0.2 s slide 0.1 s after the main pair.
        coroutineList.Add(StartCoroutine(Fade.FloatFade(_t=> {
            s1HeadPartTransform.localPosition = _t * LeftMovement;
            s1BodyPartTransform.localPosition = _t * LeftMovement;
            s2HeadPartTransform.localPosition = _t * RightMovement;
            s2BodyPartTransform.localPosition = _t * RightMovement;
        }, 0.2f)));

        yield return this.WaitForFixedSeconds(0.1f);

        coroutineList.Add(StartCoroutine(Fade.FloatFade(_t=> {
            ShinganSubEffectDisplay(Fade.Lerp(AfterImageAlpha, 0f, _t, Easing.QuadOut));
        }, 0.1f)));
        // Waits for all four fades and slides, then holds 0.2 s more; the beam is not shrunk here,
        // and the Skip methods reset it.
        yield return this.WaitForCoroutineGroup(coroutineList);

        yield return this.WaitForFixedSeconds(0.2f);
    }

    protected override IEnumerator AnimateReverseCoroutineImplementation()
    {
        List<Coroutine> coroutineList = new List<Coroutine>();

        ShinganMainEffectDisplay(AfterImageAlpha);
        // Runs the forward slide backwards: _t2 = 1 - _t starts the main pair 70 units out and
        // brings it back to 0.
        var forwardPartCoroutine = StartCoroutine(Fade.FloatFade( _t=> {
            float _t2 = 1f - _t;
            m1HeadPartTransform.localPosition = _t2 * LeftMovement;
            m1BodyPartTransform.localPosition = _t2 * LeftMovement;
            m2HeadPartTransform.localPosition = _t2 * RightMovement;
            m2BodyPartTransform.localPosition = _t2 * RightMovement;
        }, 0.2f));
        coroutineList.Add(forwardPartCoroutine);
        // When the main pair is home it vanishes, and the mini character and flag return at half
        // opacity.
        this.DoActionAfterCoroutine(forwardPartCoroutine, () => {
            MiniCharacterDisplay(0.5f);
            ShinganMainEffectDisplay(0f);
            FlagObjectDisplay(0.5f);
        });

        yield return this.WaitForFixedSeconds(0.1f);

        ShinganSubEffectDisplay(AfterImageAlpha);
        var reversePartCoroutine = StartCoroutine(Fade.FloatFade( _t=> {
            float _t2 = 1f - _t;
            s1HeadPartTransform.localPosition = _t2 * LeftMovement;
            s1BodyPartTransform.localPosition = _t2 * LeftMovement;
            s2HeadPartTransform.localPosition = _t2 * RightMovement;
            s2BodyPartTransform.localPosition = _t2 * RightMovement;
        }, 0.2f));
        coroutineList.Add(reversePartCoroutine);
        // The coroutine returned for this completion action is also waited on below, along with
        // both slides.
        coroutineList.Add(this.DoActionAfterCoroutine(reversePartCoroutine, () => {
            MiniCharacterDisplay(1f);
            ShinganSubEffectDisplay(0f);
            FlagObjectDisplay(1f);
        }));
        yield return this.WaitForCoroutineGroup(coroutineList);

        if (IsChrStatusSetUp) {
            chrBall.ChgChrIdleON();
        }
    }

    protected override void ResetForward()
    {
        InitializeSprites();
        SkipReverse();
    }

    protected override void ResetReverse()
    {
        InitializeSprites();
        SkipForward();
    }

    /// <summary>
    /// Finished-forward state: beam collapsed, and the flag, mini character and afterimages all
    /// hidden; idle is not touched here.
    /// </summary>
    protected override void SkipForward()
    {
        eyeBeamObject.localScale = scaleZero;
        SetFlagObjectDisplay(false);
        SetMiniCharacterDisplay(false);
        SetShinganEffectDisplay(false);
    }

    /// <summary>
    /// Finished-reverse state: flag and mini character shown, afterimages hidden, and idle switched
    /// back on when the ball is set up.
    /// </summary>
    protected override void SkipReverse()
    {
        eyeBeamObject.localScale = scaleZero;
        SetFlagObjectDisplay(true);
        SetMiniCharacterDisplay(true);
        SetShinganEffectDisplay(false);
        if (IsChrStatusSetUp) {
            chrBall.ChgChrIdleON();
        }
    }

    /// <summary>
    /// Without a set-up ball, the afterimages keep their current sprites but still get the depth
    /// shift below.
    /// </summary>
    private void InitializeSprites()
    {
        if (IsChrStatusSetUp) {
            m1HeadPart.CopyFrom(chrBall.headSprite);
            m1BodyPart.CopyFrom(chrBall.bodySprite);

            s1HeadPart.CopyFrom(chrBall.headSprite);
            s1BodyPart.CopyFrom(chrBall.bodySprite);

            m2HeadPart.CopyFrom(chrBall.headSprite);
            m2BodyPart.CopyFrom(chrBall.bodySprite);

            s2HeadPart.CopyFrom(chrBall.headSprite);
            s2BodyPart.CopyFrom(chrBall.bodySprite);
        }

        // The offsets apply to whatever depth each sprite holds at the call: main copies move one
        // step lower and sub copies two, so under NGUI's depth order the sub pair draws beneath
        // the main pair.
        m1HeadPart.depth += -1;
        m1BodyPart.depth += -1;

        s1HeadPart.depth += -2;
        s1BodyPart.depth += -2;

        m2HeadPart.depth += -1;
        m2BodyPart.depth += -1;

        s2HeadPart.depth += -2;
        s2BodyPart.depth += -2;
    }

    private void SetShinganEffectDisplay(bool _isShown)
    {
        // Shown maps to full alpha and hidden maps to 0, applied to all eight afterimage sprites.
        float _alpha = (_isShown) ? 1f : 0f;
        ShinganEffectDisplay(_alpha);
    }

    private void ShinganEffectDisplay(float _alpha)
    {
        ShinganMainEffectDisplay(_alpha);
        ShinganSubEffectDisplay(_alpha);
    }

    private void ShinganMainEffectDisplay(float _alpha)
    {
        m1HeadPart.alpha = _alpha;
        m1BodyPart.alpha = _alpha;
        m2HeadPart.alpha = _alpha;
        m2BodyPart.alpha = _alpha;
    }

    private void ShinganSubEffectDisplay(float _alpha)
    {
        s1HeadPart.alpha = _alpha;
        s1BodyPart.alpha = _alpha;
        s2HeadPart.alpha = _alpha;
        s2BodyPart.alpha = _alpha;
    }
}
