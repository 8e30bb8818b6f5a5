/*
 * Plays an evasion effect built from eight outline copies of the character's head and body, laid
 * out as four pairs. The m1 and s1 pairs move along LeftMovement, and the m2 and s2 pairs move
 * along RightMovement. The forward coroutine hides the mini character and flag, plays the speed
 * lines, and slides the s copies outward while every copy fades. The reverse coroutine runs three
 * staggered fades: the m copies slide back, then the s copies slide back and fade, then the mini
 * character and flag fade in. The Reset and Skip overrides set the matching start and end poses
 * directly.
 */
using NORVIRIX;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Acceleration : EvasionEffect
{
    /// <summary>
    /// ResetForward hands this shader to every changer, together with chrBall's current head or
    /// body sprite.
    /// </summary>
    [SerializeField]
    private Shader outlineShader;


    /// <summary>
    /// The m changers are initialised with a last argument of -1, and the s changers with -2.
    /// </summary>
    [SerializeField]
    private UISpriteChangeShader m1HeadPartChanger;
    [SerializeField]
    private UISpriteChangeShader m1BodyPartChanger;
    [SerializeField]
    private UISpriteChangeShader s1HeadPartChanger;
    [SerializeField]
    private UISpriteChangeShader s1BodyPartChanger;


    [SerializeField]
    private UISpriteChangeShader m2HeadPartChanger;
    [SerializeField]
    private UISpriteChangeShader m2BodyPartChanger;
    [SerializeField]
    private UISpriteChangeShader s2HeadPartChanger;
    [SerializeField]
    private UISpriteChangeShader s2BodyPartChanger;


    [SerializeField]
    private AbstractAnimatedObject leftSpeedLine;
    [SerializeField]
    private AbstractAnimatedObject rightSpeedLine;


    /// <summary>
    /// Each part's localPosition is t times this offset, so t = 0.5 puts a left part at (-35, 0,
    /// 0).
    /// </summary>
    private readonly Vector3 LeftMovement = Vector3.left * 70.0f;
    private readonly Vector3 RightMovement = Vector3.right * 70.0f;


    /// <summary>
    /// These getters call GetComponent on every access, so each alpha update inside a fade repeats
    /// the lookups.
    /// </summary>
    private UISprite m1HeadPartSprite
    {
        get { return  m1HeadPartChanger.gameObject.GetComponent<UISprite>(); }
    }
    private UISprite m1BodyPartSprite
    {
        get { return  m1BodyPartChanger.gameObject.GetComponent<UISprite>(); }
    }

    private UISprite s1HeadPartSprite
    {
        get { return  s1HeadPartChanger.gameObject.GetComponent<UISprite>(); }
    }
    private UISprite s1BodyPartSprite
    {
        get { return  s1BodyPartChanger.gameObject.GetComponent<UISprite>(); }
    }

    private UISprite m2HeadPartSprite
    {
        get { return  m2HeadPartChanger.gameObject.GetComponent<UISprite>(); }
    }
    private UISprite m2BodyPartSprite
    {
        get { return  m2BodyPartChanger.gameObject.GetComponent<UISprite>(); }
    }

    private UISprite s2HeadPartSprite
    {
        get { return  s2HeadPartChanger.gameObject.GetComponent<UISprite>(); }
    }
    private UISprite s2BodyPartSprite
    {
        get { return  s2BodyPartChanger.gameObject.GetComponent<UISprite>(); }
    }


    private UISprite leftSpeedLineSprite
    {
        // GetComponentInChildren returns the first UISprite found on the object or under it.
        get { return  leftSpeedLine.gameObject.GetComponentInChildren<UISprite>(); }
    }
    private UISprite rightSpeedLineSprite
    {
        get { return  rightSpeedLine.gameObject.GetComponentInChildren<UISprite>(); }
    }


    private Transform m1HeadPartTransform
    {
        get { return  m1HeadPartChanger.gameObject.transform; }
    }
    private Transform m1BodyPartTransform
    {
        get { return  m1BodyPartChanger.gameObject.transform; }
    }

    private Transform s1HeadPartTransform
    {
        get { return  s1HeadPartChanger.gameObject.transform; }
    }
    private Transform s1BodyPartTransform
    {
        get { return  s1BodyPartChanger.gameObject.transform; }
    }

    private Transform m2HeadPartTransform
    {
        get { return  m2HeadPartChanger.gameObject.transform; }
    }
    private Transform m2BodyPartTransform
    {
        get { return  m2BodyPartChanger.gameObject.transform; }
    }

    private Transform s2HeadPartTransform
    {
        get { return  s2HeadPartChanger.gameObject.transform; }
    }
    private Transform s2BodyPartTransform
    {
        get { return  s2BodyPartChanger.gameObject.transform; }
    }


    /// <summary>
    /// Runs after a fixed 0.05 s delay and switches chrBall's idle off before the parts move.
    /// </summary>
    protected override IEnumerator AnimateForwardCoroutineImplementation()
    {
        yield return this.WaitForFixedSeconds(0.05f);


        chrBall.ChgChrIdleOFF();


        SetMiniCharacterDisplay(false);
        SetFlagObjectDisplay(false);
        SetEvasionEffectDisplay(true);
        SetSpeedLineEffectDisplay(true);


        // Holds the speed-line waits and the slide fade, so the coroutine ends only when all of
        // them are done.
        List<Coroutine> coList = new List<Coroutine>();


        leftSpeedLine.AnimateForward();
        rightSpeedLine.AnimateForward();
        coList.Add(leftSpeedLine.WaitForAnimation());
        coList.Add(rightSpeedLine.WaitForAnimation());


        // At _t = 0.5 the s copies sit at ±35 on x. The main copies have alpha 0.5 and the sub
        // copies 0.25, because EvasionEffectDisplay passes 1 - _t and the sub layer halves it.
        coList.Add(StartCoroutine(Fade.FloatFade((_t) =>
        {
            s1HeadPartTransform.localPosition = _t * LeftMovement;
            s1BodyPartTransform.localPosition = _t * LeftMovement;
            s2HeadPartTransform.localPosition = _t * RightMovement;
            s2BodyPartTransform.localPosition = _t * RightMovement;


            EvasionEffectDisplay(1.0f - _t);
        }, 0.1f, false)));


        yield return this.WaitForCoroutineGroup(coList);
    }

    /// <summary>
    /// Starts three fades 0.1 s apart. They last 0.2 s, 0.2 s and 0.1 s, so each overlaps the next.
    /// </summary>
    protected override IEnumerator AnimateReverseCoroutineImplementation()
    {
        List<Coroutine> coList = new List<Coroutine>();


        coList.Add(StartCoroutine(Fade.FloatFade((_t) =>
        {
            // Inverting _t makes positions run from the full offset at _t = 0 down to zero at _t =
            // 1.
            float t = 1.0f - _t;

            m1HeadPartTransform.localPosition = t * LeftMovement;
            m1BodyPartTransform.localPosition = t * LeftMovement;
            m2HeadPartTransform.localPosition = t * RightMovement;
            m2BodyPartTransform.localPosition = t * RightMovement;
        }, 0.2f, false)));


        yield return this.WaitForFixedSeconds(0.1f);


        coList.Add(StartCoroutine(Fade.FloatFade((_t) =>
        {
            float t = 1.0f - _t;

            s1HeadPartTransform.localPosition = t * LeftMovement;
            s1BodyPartTransform.localPosition = t * LeftMovement;
            s2HeadPartTransform.localPosition = t * RightMovement;
            s2BodyPartTransform.localPosition = t * RightMovement;

            // Both layers fade out here, with alpha t. The m copies' alpha is set in this fade,
            // not in the first one.
            EvasionSubEffectDisplay(t);
            EvasionMainEffectDisplay(t);
        }, 0.2f, false)));


        yield return this.WaitForFixedSeconds(0.1f);


        coList.Add(StartCoroutine(Fade.FloatFade((_t) =>
        {
            // Unlike the other two fades, this one uses _t directly, so the mini character and
            // flag fade in.
            MiniCharacterDisplay(_t);
            FlagObjectDisplay(_t);
        }, 0.1f, false)));


        yield return this.WaitForCoroutineGroup(coList);


        // Idle resumes only after every fade in coList has finished.
        chrBall.ChgChrIdleON();
    }


    protected override void ResetForward()
    {
        // All eight changers are rebuilt from chrBall's current sprites, so the copies show the
        // character's present look.
        m1HeadPartChanger.Init(chrBall.headSprite, outlineShader, chrBall.gameObject.name, -1);
        m1BodyPartChanger.Init(chrBall.bodySprite, outlineShader, chrBall.gameObject.name, -1);

        s1HeadPartChanger.Init(chrBall.headSprite, outlineShader, chrBall.gameObject.name, -2);
        s1BodyPartChanger.Init(chrBall.bodySprite, outlineShader, chrBall.gameObject.name, -2);


        m2HeadPartChanger.Init(chrBall.headSprite, outlineShader, chrBall.gameObject.name, -1);
        m2BodyPartChanger.Init(chrBall.bodySprite, outlineShader, chrBall.gameObject.name, -1);

        s2HeadPartChanger.Init(chrBall.headSprite, outlineShader, chrBall.gameObject.name, -2);
        s2BodyPartChanger.Init(chrBall.bodySprite, outlineShader, chrBall.gameObject.name, -2);


        // SkipReverse gives the pose the forward animation starts from: copies at zero and the
        // mini character shown.
        SkipReverse();
    }

    protected override void ResetReverse()
    {
        // SkipForward gives the pose the reverse animation starts from: copies at full offset and
        // the effect hidden.
        SkipForward();
    }

    protected override void SkipForward()
    {
        // Flag display is left unchanged here and in SkipReverse.
        SetMiniCharacterDisplay(false);
        SetEvasionEffectDisplay(false);
        SetSpeedLineEffectDisplay(false);


        m1HeadPartTransform.localPosition = LeftMovement;
        m1BodyPartTransform.localPosition = LeftMovement;
        s1HeadPartTransform.localPosition = LeftMovement;
        s1BodyPartTransform.localPosition = LeftMovement;
        m2HeadPartTransform.localPosition = RightMovement;
        m2BodyPartTransform.localPosition = RightMovement;
        s2HeadPartTransform.localPosition = RightMovement;
        s2BodyPartTransform.localPosition = RightMovement;
    }

    protected override void SkipReverse()
    {
        SetMiniCharacterDisplay(true);
        SetEvasionEffectDisplay(false);
        SetSpeedLineEffectDisplay(false);


        m1HeadPartTransform.localPosition = Vector3.zero;
        m1BodyPartTransform.localPosition = Vector3.zero;
        s1HeadPartTransform.localPosition = Vector3.zero;
        s1BodyPartTransform.localPosition = Vector3.zero;
        m2HeadPartTransform.localPosition = Vector3.zero;
        m2BodyPartTransform.localPosition = Vector3.zero;
        s2HeadPartTransform.localPosition = Vector3.zero;
        s2BodyPartTransform.localPosition = Vector3.zero;
    }


    private void SetEvasionEffectDisplay(bool _isShown)
    {
        float alpha = _isShown ? 1.0f : 0.0f;


        EvasionEffectDisplay(alpha);
    }
    private void EvasionEffectDisplay(float _alpha)
    {
        EvasionMainEffectDisplay(_alpha);
        EvasionSubEffectDisplay(_alpha);
    }


    private void EvasionMainEffectDisplay(float _alpha)
    {
        m1HeadPartSprite.alpha = _alpha;
        m1BodyPartSprite.alpha = _alpha;
        m2HeadPartSprite.alpha = _alpha;
        m2BodyPartSprite.alpha = _alpha;
    }
    /// <summary>
    /// The sub copies show at half strength, so an input of 1 gives 0.5 and an input of 0.4 gives
    /// 0.2.
    /// </summary>
    private void EvasionSubEffectDisplay(float _alpha)
    {
        float displayRate = 0.5f;
        float alpha = _alpha * displayRate;


        s1HeadPartSprite.alpha = alpha;
        s1BodyPartSprite.alpha = alpha;
        s2HeadPartSprite.alpha = alpha;
        s2BodyPartSprite.alpha = alpha;
    }


    private void SetSpeedLineEffectDisplay(bool _isShown)
    {
        float alpha = _isShown ? 1.0f : 0.0f;


        SpeedLineEffectDisplay(alpha);
    }
    private void SpeedLineEffectDisplay(float _alpha)
    {
        leftSpeedLineSprite.alpha = _alpha;
        rightSpeedLineSprite.alpha = _alpha;
    }
}
