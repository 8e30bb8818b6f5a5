/*
 * Drives a two-part combo visual: a leg sprite that fades and scales in or out over short eased
 * coroutines and can be rotated or dimmed directly, and a crescent effect whose scale, rotation,
 * alpha and sprite frame are set by outside callers. ShowLeg and HideLeg start coroutines on this
 * component and return the Coroutine, so callers can yield until the animation ends. The setters
 * act at once. The crescent frame counter is the only state kept between calls, and
 * SwitchToNextSprite advances it.
 */
using System.Collections;
using Beltelio.Scene;
using UnityEngine;
using NORVIRIX;

public class Combo_7701 : BaseScript
{
    //--------------------------------------------------
    // Inspector
    [SerializeField]
    protected Transform     scaleBase;                          // 縮小移動制御親。
    [SerializeField]
    protected Transform     rotationBase;                       // 回転制御親。
    /// <summary>
    /// Leg colour; ShowLeg, HideLeg and SetLegAlpha all write its alpha, while scaleBase carries
    /// the show and hide scale.
    /// </summary>
    [SerializeField]
    protected ColorObject   spriteColor;
    [SerializeField]
    protected Transform     crescentScaleBase;                  // 三日月エフェクトサイズの移動制御親。
    [SerializeField]
    protected Transform     crescentRotationBase;               // 三日月エフェクトの移動制御親。
    [SerializeField]
    protected ColorObject   crescentColor;                      // Color制御用アスペクト。
    [SerializeField]
    protected UISprite      crescentAdditiveSprite;             // 加算モード三日月エフェクトスプライト。
    [SerializeField]
    protected UISprite      crescentSprite;                     // 標準モード
    [SerializeField]
    protected string        crescentSpritePrefix;               // スプライト名プレフィックス。

    //--------------------------------------------------
    // State

    protected int curSpriteNum = 1;               // 参照している三日月エフェクトのスプライト番号。

    //--------------------------------------------------
    // Constants.
    /// <summary>
    /// くるくる立ち上がる時間。
    /// </summary>
    protected virtual float ShowLegTime
    {
        // Both the show and hide animations last this long unless a subclass overrides the
        // properties.
        get { return 0.1f; }
    }

    /// <summary>
    /// くるくる消えていく時間。
    /// </summary>
    protected virtual float HideLegTime
    {
        get { return 0.1f; }
    }

    /// <summary>
    /// 三日月エフェクトの最大スケール。
    /// </summary>
    protected virtual float EffectRadius
    {
        // Radius at which SetEffectScale gives scale 1; other radii scale linearly, so 25 gives
        // 0.5.
        get { return 50.0f; }
    }

    //--------------------------------------------------
    // 足。

    /// <summary>
    /// 登場演出。
    /// </summary>
    public Coroutine ShowLeg()
    {
        return StartCoroutine(ShowLeg_Inner());
    }

    /// <summary>
    /// 登場演出内部。
    /// </summary>
    protected IEnumerator ShowLeg_Inner()
    {
        yield return base.StartCoroutine(NORVIRIX.Fade.FloatFade((float _t) =>
        {
            // Alpha and uniform scale share one eased value, so the leg grows from a point as it
            // becomes opaque; CubicIn keeps it small early and grows it fast near the end.
            var _alpha = NORVIRIX.Fade.Lerp(0, 1, _t, NORVIRIX.Easing.CubicIn);
            this.spriteColor.alpha = _alpha;
            this.scaleBase.localScale = Vector3.one * _alpha;

        }, this.ShowLegTime));
    }

    /// <summary>
    /// 退場演出。
    /// </summary>
    public Coroutine HideLeg()
    {
        return StartCoroutine(HideLeg_Inner());
    }

    /// <summary>
    /// 退場演出内部。
    /// </summary>
    protected IEnumerator HideLeg_Inner()
    {
        yield return base.StartCoroutine(NORVIRIX.Fade.FloatFade((float _t) =>
        {
            // Reversed lerp from 1 to 0, so at the end the leg is both transparent and collapsed
            // to zero scale; CubicIn keeps it near full size early.
            var _alpha = NORVIRIX.Fade.Lerp(1, 0, _t, NORVIRIX.Easing.CubicIn);
            this.spriteColor.alpha = _alpha;
            this.scaleBase.localScale = Vector3.one * _alpha;

        }, this.HideLegTime));
    }

    /// <summary>
    /// 足の回転度合い。
    /// </summary>
    public void SetLegRotation(float zRotation)
    {
        // Angle is in degrees about Z and replaces any earlier rotation rather than adding to it.
        rotationBase.localRotation = Quaternion.AngleAxis(zRotation, Vector3.forward);
    }

    /// <summary>
    /// 足のalpha値設定。
    /// </summary>
    public void SetLegAlpha(float _alpha)
    {
        // Only alpha changes; the scale left by ShowLeg or HideLeg stays as is.
        this.spriteColor.alpha = _alpha;
    }

    //--------------------------------------------------
    // エフェクト。

    /// <summary>
    /// 攻撃エフェクト。
    /// </summary>
    public void SetEffectAlpha(float alpha)
    {
        this.crescentColor.alpha = alpha;
    }

    /// <summary>
    /// スプライト名参照を切り替える。
    /// </summary>
    public void SwitchToNextSprite()
    {
        // Counter starts at 1 and is incremented before use, so the first call shows frame 2; it
        // is not reset or wrapped here.
        this.curSpriteNum++;

        if (this.crescentAdditiveSprite)
        {
            // D3 zero-pads to three digits, so with counter 2 the name is the prefix followed by
            // 002. Either sprite may be unassigned, and each is updated only if present.
            this.crescentAdditiveSprite.spriteName = string.Format(this.crescentSpritePrefix + "{0:D3}", this.curSpriteNum);

            // ピクパク処理。
            this.crescentAdditiveSprite.MakePixelPerfect();
        }

        if (this.crescentSprite)
        {
            // Same frame name as the additive sprite, so both crescent layers stay on one frame.
            this.crescentSprite.spriteName = string.Format(this.crescentSpritePrefix + "{0:D3}", this.curSpriteNum);

            // ピクパク処理。
            this.crescentSprite.MakePixelPerfect();
        }
    }

    /// <summary>
    /// 大きさ
    /// </summary>
    /// <param name="radius"></param>
    public void SetEffectScale(float radius)
    {
        if (this.crescentScaleBase)
        {
            // Dividing by EffectRadius maps a radius to a uniform scale; with the default 50, a
            // radius of 100 doubles the crescent.
            var expansionRate = radius / EffectRadius;
            this.crescentScaleBase.localScale = Vector3.one * expansionRate;
        }
    }

    /// <summary>
    /// 角度。
    /// </summary>
    /// <param name="zRotation"></param>
    public void SetEffectRotation(float zRotation)
    {
        if (this.crescentRotationBase)
        {
            // Rotation is skipped when no rotation parent is assigned.
            this.crescentRotationBase.localRotation = Quaternion.AngleAxis(zRotation, Vector3.forward);
        }
    }
}
