/*
 * Draws an evasion burst for a character: outlined copies of its head and body sprites slide
 * sideways while the original is hidden, then slide back as it reappears. Main copies (m1, m2) and
 * sub copies (s1, s2) each come in a left and a right pair, moving 70 units toward x = -70 and x =
 * +70; sub copies are drawn at half the alpha of main ones. The forward coroutine hides the
 * character and flag, shows the copies and speed lines, and moves the sub copies out while all
 * copies fade. The reverse coroutine brings the copies back to the centre in overlapping 0.2s
 * steps, fades the character and flag in, and turns idle back on. Reset and Skip methods jump
 * straight to the state before or after each direction.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CommonAcceleration : EvasionEffect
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
    /// Multiplied by a progress value in the fades; at _t = 0.5 a left copy sits at (-35, 0, 0).
    /// </summary>
    private readonly Vector3 LeftMovement  = Vector3.left  * 70;
    private readonly Vector3 RightMovement = Vector3.right * 70;

    
    /// <summary>
    /// Reached through chrStatus, which this class uses but does not assign.
    /// </summary>
    private ChrBall chrBall
    {
        get
        {
            return this.chrStatus.chrBall;
        }
    }

    private UISprite m1HeadPartSprite
    {
        get
        {
            // Looked up with GetComponent on every read; each changer's own GameObject is expected
            // to carry the UISprite.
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

    private UISprite leftSpeedLineSprite
    {
        get
        {
            // Uses GetComponentInChildren, so the speed line's sprite may sit below the animated
            // object.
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
    
    
    
    
    protected override IEnumerator AnimateForwardCoroutineImplementation()
    {
        // A 0.05s pause before anything changes on screen.
        yield return this.WaitForFixedSeconds(0.05f);

        // Idle is switched off here and back on only at the end of the reverse coroutine.
        chrBall.ChgChrIdleOFF();
        
        this.SetMiniCharacterDisplay(false);
        this.SetFlagObjectDisplay(false);
        this.SetEvasionEffectDisplay(true);

        this.SetSpeedLineEffectDisplay(true);

        var coList = new List<UnityEngine.Coroutine>();
        
        // Both speed lines start together with the fade below; their WaitForAnimation handles join
        // the same group so the coroutine ends when the slowest finishes.
        this.leftSpeedLine .AnimateForward();
        this.rightSpeedLine.AnimateForward();

        coList.Add(this.leftSpeedLine .WaitForAnimation());
        coList.Add(this.rightSpeedLine.WaitForAnimation());

        // Over 0.1s the sub copies move from the centre to ±70 while EvasionEffectDisplay(1 - _t)
        // fades the main copies from 1 to 0 and the sub copies from 0.5 to 0; the main copies are
        // not moved here.
        coList.Add(StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
        {
            this.s1HeadPartTransform.localPosition = _t * this.LeftMovement;
            this.s1BodyPartTransform.localPosition = _t * this.LeftMovement;
            this.s2HeadPartTransform.localPosition = _t * this.RightMovement;
            this.s2BodyPartTransform.localPosition = _t * this.RightMovement;
            
            this.EvasionEffectDisplay(1f - _t);
        }, 0.1f)));
        
        yield return this.WaitForCoroutineGroup(coList);
    }

    /// <summary>
    /// Three fades start 0.1s apart and overlap: main copies slide from ±70 to the centre over
    /// 0.2s, sub copies slide in while all copies fade, and the character and flag fade in over
    /// 0.1s, for about 0.3s in total.
    /// </summary>
    protected override IEnumerator AnimateReverseCoroutineImplementation()
    {
        var coList = new List<UnityEngine.Coroutine>();
        
        // dt runs from 1 down to 0, so the copies start at the full offset set by SkipForward and
        // end at the centre.
        coList.Add(StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
        {
            var dt = 1f - _t;

            this.m1HeadPartTransform.localPosition = dt * this.LeftMovement;
            this.m1BodyPartTransform.localPosition = dt * this.LeftMovement;
            
            this.m2HeadPartTransform.localPosition = dt * this.RightMovement;
            this.m2BodyPartTransform.localPosition = dt * this.RightMovement;
        }, 0.2f)));
        
        yield return this.WaitForFixedSeconds(0.1f);
        
        coList.Add(StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
        {
            var dt = 1f - _t;

            this.s1HeadPartTransform.localPosition = dt * this.LeftMovement;
            this.s1BodyPartTransform.localPosition = dt * this.LeftMovement;
            
            this.s2HeadPartTransform.localPosition = dt * this.RightMovement;
            this.s2BodyPartTransform.localPosition = dt * this.RightMovement;
            
            // At dt = 1 this sets main copies to 1 and sub copies to 0.5, so all copies appear at
            // once as this fade begins and then fade to 0 with it.
            this.EvasionSubEffectDisplay (dt);
            this.EvasionMainEffectDisplay(dt);
        }, 0.2f)));

        yield return this.WaitForFixedSeconds(0.1f);

        coList.Add(StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
        {
            // Character and flag fade in over the last 0.1s, as the copies finish returning.
            this.MiniCharacterDisplay(_t);
            this.FlagObjectDisplay   (_t);
        }, 0.1f)));

        yield return this.WaitForCoroutineGroup(coList);
        
        // Runs only after every coroutine in the group has finished, so idle does not resume while
        // copies are still moving.
        chrBall.ChgChrIdleON();
    }

    /// <summary>
    /// Points every changer at the character's current head and body sprites with the outline
    /// shader; main copies get -1 and sub copies -2 as their last argument. SkipReverse then puts
    /// everything in the state the forward animation starts from.
    /// </summary>
    protected override void ResetForward()
    {
        this.m1HeadPartChanger.Init(this.chrBall.headSprite, this.outlineShader, this.chrBall.gameObject.name, -1);
        this.m1BodyPartChanger.Init(this.chrBall.bodySprite, this.outlineShader, this.chrBall.gameObject.name, -1);

        this.s1HeadPartChanger.Init(this.chrBall.headSprite, this.outlineShader, this.chrBall.gameObject.name, -2);
        this.s1BodyPartChanger.Init(this.chrBall.bodySprite, this.outlineShader, this.chrBall.gameObject.name, -2);
        
        this.m2HeadPartChanger.Init(this.chrBall.headSprite, this.outlineShader, this.chrBall.gameObject.name, -1);
        this.m2BodyPartChanger.Init(this.chrBall.bodySprite, this.outlineShader, this.chrBall.gameObject.name, -1);

        this.s2HeadPartChanger.Init(this.chrBall.headSprite, this.outlineShader, this.chrBall.gameObject.name, -2);
        this.s2BodyPartChanger.Init(this.chrBall.bodySprite, this.outlineShader, this.chrBall.gameObject.name, -2);

        this.SkipReverse();
    }

    protected override void ResetReverse()
    {
        // Jumps to the state the reverse animation starts from: copies at their full offsets and
        // hidden.
        this.SkipForward();
    }

    /// <summary>
    /// Leaves the flag display as it is; only the character, the copies and the speed lines are
    /// set.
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

    

    private void SetMiniCharacterDisplay(bool _isShown)
    {
        var _ratio = _isShown ? 1f : 0f;
        this.MiniCharacterDisplay(_ratio);
    }

    private void MiniCharacterDisplay(float _alpha)
    {
        this.chrBall.headSprite.alpha = _alpha;
        this.chrBall.bodySprite.alpha = _alpha;
    }

    private void SetEvasionEffectDisplay(bool _isShown)
    {
        var _ratio = _isShown ? 1f : 0f;
        this.EvasionEffectDisplay(_ratio);
    }

    private void EvasionEffectDisplay(float _alpha)
    {
        this.EvasionMainEffectDisplay(_alpha);
        this.EvasionSubEffectDisplay (_alpha);
    }

    /// <summary>
    /// Main copies take the alpha as given; compare EvasionSubEffectDisplay, which halves it.
    /// </summary>
    private void EvasionMainEffectDisplay(float _alpha)
    {
        this.m1HeadPartSprite.alpha = _alpha;
        this.m1BodyPartSprite.alpha = _alpha;

        this.m2HeadPartSprite.alpha = _alpha;
        this.m2BodyPartSprite.alpha = _alpha;
    }

    private void EvasionSubEffectDisplay(float _alpha)
    {
        // Sub copies always show at half strength: an alpha of 1 gives 0.5, 0.4 gives 0.2.
        var _ratio = _alpha * 0.5f;
        
        this.s1HeadPartSprite.alpha = _ratio;
        this.s1BodyPartSprite.alpha = _ratio;

        this.s2HeadPartSprite.alpha = _ratio;
        this.s2BodyPartSprite.alpha = _ratio;
    }

    private void SetSpeedLineEffectDisplay(bool _isShown)
    {
        var _ratio = _isShown ? 1f : 0f;
        this.SpeedLineEffectDisplay(_ratio);
    }

    private void SpeedLineEffectDisplay(float _alpha)
    {
        this.leftSpeedLineSprite .alpha = _alpha;
        this.rightSpeedLineSprite.alpha = _alpha;
    }
}
