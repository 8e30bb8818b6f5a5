/*
 * Builds an evasion effect from eight outlined copies of chrBall's head and body sprites: a main
 * pair and a sub pair on the left, and the same on the right. Forward hides chrBall's own sprites
 * and the flag, shows the copies and the speed lines, then slides the sub copies 70 units outward
 * while fading all the copies out. Reverse slides the main copies back to center, then the sub
 * copies 0.1 s later, fades chrBall's sprites and the flag back in, and turns idle back on last.
 * ResetForward initialises the shader changers and then applies the rest state from SkipReverse.
 * Sub copies always get half the alpha passed to the main copies.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FourPointImpactAcceleration : EvasionEffect
{
    [SerializeField]
    private Shader outlineShader;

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
    /// Local x offsets of ±70 are the spread-out positions; Vector3.zero is the home position that
    /// SkipReverse uses.
    /// </summary>
    private readonly Vector3 LeftMovement = Vector3.left * 70f;
    private readonly Vector3 RightMovement = Vector3.right * 70f;

    /// <summary>
    /// Reads through the inherited chrStatus, so that status must be assigned before any animation,
    /// reset or skip runs.
    /// </summary>
    private ChrBall chrBall
    {
        get
        {
            return this.chrStatus.chrBall;
        }
    }

    /// <summary>
    /// Each sprite getter calls GetComponent on the changer's GameObject on every access, including
    /// inside the per-step fade lambdas.
    /// </summary>
    private UISprite m1HeadPartSprite
    {
        get
        {
            return this.m1HeadPartChanger.gameObject.GetComponent<UISprite>();
        }
    }
    private UISprite m1BodyPartSprite
    {
        get
        {
            return this.m1BodyPartChanger.gameObject.GetComponent<UISprite>();
        }
    }
    private UISprite s1HeadPartSprite
    {
        get
        {
            return this.s1HeadPartChanger.gameObject.GetComponent<UISprite>();
        }
    }
    private UISprite s1BodyPartSprite
    {
        get
        {
            return this.s1BodyPartChanger.gameObject.GetComponent<UISprite>();
        }
    }
    private UISprite m2HeadPartSprite
    {
        get
        {
            return this.m2HeadPartChanger.gameObject.GetComponent<UISprite>();
        }
    }
    private UISprite m2BodyPartSprite
    {
        get
        {
            return this.m2BodyPartChanger.gameObject.GetComponent<UISprite>();
        }
    }
    private UISprite s2HeadPartSprite
    {
        get
        {
            return this.s2HeadPartChanger.gameObject.GetComponent<UISprite>();
        }
    }
    private UISprite s2BodyPartSprite
    {
        get
        {
            return this.s2BodyPartChanger.gameObject.GetComponent<UISprite>();
        }
    }
    /// <summary>
    /// GetComponentInChildren also checks the speed-line object itself before its children.
    /// </summary>
    private UISprite leftSpeedLineSprite
    {
        get
        {
            return this.leftSpeedLine.gameObject.GetComponentInChildren<UISprite>();
        }
    }
    private UISprite rightSpeedLineSprite
    {
        get
        {
            return this.rightSpeedLine.gameObject.GetComponentInChildren<UISprite>();
        }
    }
    /// <summary>
    /// The transform getters return each changer's own transform, which is what the slides and
    /// skips move.
    /// </summary>
    private Transform m1HeadPartTransform
    {
        get
        {
            return this.m1HeadPartChanger.gameObject.transform;
        }
    }
    private Transform m1BodyPartTransform
    {
        get
        {
            return this.m1BodyPartChanger.gameObject.transform;
        }
    }
    private Transform s1HeadPartTransform
    {
        get
        {
            return this.s1HeadPartChanger.gameObject.transform;
        }
    }
    private Transform s1BodyPartTransform
    {
        get
        {
            return this.s1BodyPartChanger.gameObject.transform;
        }
    }
    private Transform m2HeadPartTransform
    {
        get
        {
            return this.m2HeadPartChanger.gameObject.transform;
        }
    }
    private Transform m2BodyPartTransform
    {
        get
        {
            return this.m2BodyPartChanger.gameObject.transform;
        }
    }
    private Transform s2HeadPartTransform
    {
        get
        {
            return this.s2HeadPartChanger.gameObject.transform;
        }
    }
    private Transform s2BodyPartTransform
    {
        get
        {
            return this.s2BodyPartChanger.gameObject.transform;
        }
    }

    /// <summary>
    /// The 0.05 s wait comes before idle is switched off and anything is shown or hidden.
    /// </summary>
    protected override IEnumerator AnimateForwardCoroutineImplementation()
    {
        yield return this.WaitForFixedSeconds(0.05f);

        this.chrBall.ChgChrIdleOFF();
        this.SetMiniCharacterDisplay(false);
        this.SetFlagObjectDisplay(false);

        // Sets main copies to alpha 1 and sub copies to 0.5 at once, before the slide begins.
        this.SetEvasionEffectDisplay(true);
        this.SetSpeedLineEffectDisplay(true);

        // Collects the two speed-line waits and the slide so the coroutine ends only after
        // yielding on all three.
        var coList = new List<Coroutine>();

        this.leftSpeedLine.AnimateForward();
        this.rightSpeedLine.AnimateForward();

        coList.Add(this.leftSpeedLine.WaitForAnimation());
        coList.Add(this.rightSpeedLine.WaitForAnimation());
        // At t = 0.5 the sub copies sit at ±35, main copies have alpha 0.5 and sub copies 0.25;
        // the main copies stay where they are.
        coList.Add(this.StartCoroutine(NORVIRIX.Fade.FloatFade(t =>
            {
                this.s1HeadPartTransform.localPosition = t * this.LeftMovement;
                this.s1BodyPartTransform.localPosition = t * this.LeftMovement;
                this.s2HeadPartTransform.localPosition = t * this.RightMovement;
                this.s2BodyPartTransform.localPosition = t * this.RightMovement;
                this.EvasionEffectDisplay(1f - t);
            }, 0.1f)));

        yield return this.WaitForCoroutineGroup(coList);
    }

    /// <summary>
    /// With a 0.2 s main slide, a 0.2 s sub slide started 0.1 s later, and a 0.1 s fade started 0.1
    /// s after that, the stages span about 0–0.2, 0.1–0.3 and 0.2–0.3 s.
    /// </summary>
    protected override IEnumerator AnimateReverseCoroutineImplementation()
    {
        var coList = new List<Coroutine>();

        // Main Effect Up First
        coList.Add(this.StartCoroutine(NORVIRIX.Fade.FloatFade(t =>
            {
                // At t = 0 the main copies are at ±70, and at t = 1 they are at center.
                var inverseT = (1f - t);
                this.m1HeadPartTransform.localPosition = inverseT * this.LeftMovement;
                this.m1BodyPartTransform.localPosition = inverseT * this.LeftMovement;
                this.m2HeadPartTransform.localPosition = inverseT * this.RightMovement;
                this.m2BodyPartTransform.localPosition = inverseT * this.RightMovement;
            }, 0.2f)));

        yield return this.WaitForFixedSeconds(0.1f);

        // SubEffectUp
        coList.Add(this.StartCoroutine(NORVIRIX.Fade.FloatFade(t =>
            {
                var inverseT = (1f - t);
                this.s1HeadPartTransform.localPosition = inverseT * this.LeftMovement;
                this.s1BodyPartTransform.localPosition = inverseT * this.LeftMovement;
                this.s2HeadPartTransform.localPosition = inverseT * this.RightMovement;
                this.s2BodyPartTransform.localPosition = inverseT * this.RightMovement;
                // Alpha also goes from 1 to 0 here: main copies fade from 1 to 0 and sub copies
                // from 0.5 to 0 as they slide home.
                this.EvasionSubEffectDisplay(inverseT);
                this.EvasionMainEffectDisplay(inverseT);
            }, 0.2f)));

        yield return this.WaitForFixedSeconds(0.1f);

        coList.Add(this.StartCoroutine(NORVIRIX.Fade.FloatFade(t =>
            {
                // Fades chrBall's head and body sprites and the flag object from 0 to 1 as t goes
                // from 0 to 1.
                this.MiniCharacterDisplay(t);
                this.FlagObjectDisplay(t);
            }, 0.1f)));

        yield return this.WaitForCoroutineGroup(coList);

        // Idle is switched back on only after all three stages have been waited on.
        this.chrBall.ChgChrIdleON();
    }

    /// <summary>
    /// Each changer is given chrBall's head or body sprite, the outline shader and the ball
    /// object's name; main changers get -1 and sub changers -2.
    /// </summary>
    protected override void ResetForward()
    {
        this.m1HeadPartChanger.Init(
            this.chrBall.headSprite,
            this.outlineShader,
            this.chrBall.gameObject.name, -1);
        this.m1BodyPartChanger.Init(
            this.chrBall.bodySprite,
            this.outlineShader,
            this.chrBall.gameObject.name, -1);
        this.s1HeadPartChanger.Init(
            this.chrBall.headSprite,
            this.outlineShader,
            this.chrBall.gameObject.name, -2);
        this.s1BodyPartChanger.Init(
            this.chrBall.bodySprite,
            this.outlineShader,
            this.chrBall.gameObject.name, -2);
        this.m2HeadPartChanger.Init(
            this.chrBall.headSprite,
            this.outlineShader,
            this.chrBall.gameObject.name, -1);
        this.m2BodyPartChanger.Init(
            this.chrBall.bodySprite,
            this.outlineShader,
            this.chrBall.gameObject.name, -1);
        this.s2HeadPartChanger.Init(
            this.chrBall.headSprite,
            this.outlineShader,
            this.chrBall.gameObject.name, -2);
        this.s2BodyPartChanger.Init(
            this.chrBall.bodySprite,
            this.outlineShader,
            this.chrBall.gameObject.name, -2);

        // Ends in the rest state: copies at center and hidden, speed lines hidden, chrBall's
        // sprites shown.
        this.SkipReverse();
    }

    protected override void ResetReverse()
    {
        // Starts the reverse run from the forward end state: copies at ±70 and hidden, with
        // chrBall's sprites hidden.
        this.SkipForward();
    }

    /// <summary>
    /// The flag object's display is not changed here, unlike in the forward coroutine.
    /// </summary>
    protected override void SkipForward()
    {
        this.SetMiniCharacterDisplay(false);
        this.SetEvasionEffectDisplay(false);
        this.SetSpeedLineEffectDisplay(false);

        this.m1HeadPartTransform.localPosition = this.LeftMovement;
        this.m1BodyPartTransform.localPosition = this.LeftMovement;
        this.s1HeadPartTransform.localPosition = this.LeftMovement;
        this.s1BodyPartTransform.localPosition = this.LeftMovement;
        this.m2HeadPartTransform.localPosition = this.RightMovement;
        this.m2BodyPartTransform.localPosition = this.RightMovement;
        this.s2HeadPartTransform.localPosition = this.RightMovement;
        this.s2BodyPartTransform.localPosition = this.RightMovement;
    }

    protected override void SkipReverse()
    {
        this.SetMiniCharacterDisplay(true);
        this.SetEvasionEffectDisplay(false);
        this.SetSpeedLineEffectDisplay(false);

        this.m1HeadPartTransform.localPosition = Vector3.zero;
        this.m1BodyPartTransform.localPosition = Vector3.zero;
        this.s1HeadPartTransform.localPosition = Vector3.zero;
        this.s1BodyPartTransform.localPosition = Vector3.zero;
        this.m2HeadPartTransform.localPosition = Vector3.zero;
        this.m2BodyPartTransform.localPosition = Vector3.zero;
        this.s2HeadPartTransform.localPosition = Vector3.zero;
        this.s2BodyPartTransform.localPosition = Vector3.zero;
    }

    /// <summary>
    /// Each Set…Display helper maps true to alpha 1 and false to 0 before calling the float
    /// version.
    /// </summary>
    private void SetMiniCharacterDisplay(bool _isShown)
    {
        float alpha = _isShown ? 1f : 0f;
        this.MiniCharacterDisplay(alpha);
    }

    /// <summary>
    /// Writes the same alpha to chrBall's headSprite and bodySprite.
    /// </summary>
    private void MiniCharacterDisplay(float _alpha)
    {
        this.chrBall.headSprite.alpha = _alpha;
        this.chrBall.bodySprite.alpha = _alpha;
    }

    private void SetEvasionEffectDisplay(bool _isShown)
    {
        float alpha = _isShown ? 1f : 0f;
        this.EvasionEffectDisplay(alpha);
    }

    /// <summary>
    /// Applies one alpha to both groups; the sub group halves it.
    /// </summary>
    private void EvasionEffectDisplay(float _alpha)
    {
        this.EvasionMainEffectDisplay(_alpha);
        this.EvasionSubEffectDisplay(_alpha);
    }

    private void EvasionMainEffectDisplay(float _alpha)
    {
        this.m1HeadPartSprite.alpha = _alpha;
        this.m1BodyPartSprite.alpha = _alpha;
        this.m2HeadPartSprite.alpha = _alpha;
        this.m2BodyPartSprite.alpha = _alpha;
    }

    /// <summary>
    /// Halving means an input of 1 gives the sub copies 0.5, and 0 gives 0.
    /// </summary>
    private void EvasionSubEffectDisplay(float _alpha)
    {
        var alpha = _alpha * 0.5f;
        this.s1HeadPartSprite.alpha = alpha;
        this.s1BodyPartSprite.alpha = alpha;
        this.s2HeadPartSprite.alpha = alpha;
        this.s2BodyPartSprite.alpha = alpha;
    }

    private void SetSpeedLineEffectDisplay(bool _isShown)
    {
        float alpha = _isShown ? 1f : 0f;
        this.SpeedLineEffectDisplay(alpha);
    }

    /// <summary>
    /// Writes the same alpha to both speed-line sprites.
    /// </summary>
    private void SpeedLineEffectDisplay(float _alpha)
    {
        this.leftSpeedLineSprite.alpha = _alpha;
        this.rightSpeedLineSprite.alpha = _alpha;
    }
}
