/*
 * Animates a flag icon for the acceleration evasion effect. Showing rises the icon from 35 units
 * below its rest point while fading it in over 0.5s; hiding fades it out while scaling it up to
 * double size over 0.3s. The Reset and Skip methods set the matching start and end states
 * directly, and SetAlpha changes only the sprite's transparency.
 */
using UnityEngine;
using System.Collections;
using NORVIRIX;

public class CommonAccelerationFlag : EvasionFlagEffect
{
    private const float ShowAnimationTime = 0.5f;
    private const float HideAnimationTime = 0.3f;
    
    [SerializeField]
    private GameObject mouthPieceBase;
    
    [SerializeField]
    private UISprite mouthPiece;
    
    /// <summary>
    /// Offset the icon rises from; at _t = 0.4 the base sits at 35 × 0.6 = 21 units below its rest
    /// point.
    /// </summary>
    private static readonly Vector3 InitialPosition   = Vector3.down * 35f;
    /// <summary>
    /// End scale of the hide animation; scale is interpolated linearly, so halfway through it is
    /// 1.5.
    /// </summary>
    private static readonly Vector3 VanishingScaleUp = Vector3.one * 2;
    
    
    protected override IEnumerator AnimateForwardCoroutineImplementation()
    {
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
        {
            this.mouthPiece.alpha = _t;
            // Only the position changes here; scale is left as the Reset or Skip methods set it.
            this.mouthPieceBase.transform.localPosition = CommonAccelerationFlag.InitialPosition * (1f - _t);
        }, CommonAccelerationFlag.ShowAnimationTime));
    }

    protected override IEnumerator AnimateReverseCoroutineImplementation()
    {
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
        {
            this.mouthPiece.alpha = 1f - _t;
            this.mouthPieceBase.transform.localScale = NORVIRIX.Fade.Lerp(Vector3.one, CommonAccelerationFlag.VanishingScaleUp, _t, NORVIRIX.Easing.Linear);
        }, CommonAccelerationFlag.HideAnimationTime));
    }

    protected override void ResetForward()
    {
        // Sets the state the show animation starts from: transparent and 35 units down.
        this.SkipReverse();
    }

    protected override void ResetReverse()
    {
        // Sets the state the hide animation starts from: opaque, at rest, at normal scale.
        this.SkipForward();
    }

    protected override void SkipForward()
    {
        this.mouthPiece.alpha = 1f;
        this.mouthPieceBase.transform.localPosition = Vector3.zero;
        // Resets the scale that the hide animation leaves at 2, so the icon returns at normal
        // size.
        this.mouthPieceBase.transform.localScale    = Vector3.one;
    }

    protected override void SkipReverse()
    {
        this.mouthPiece.alpha = 0f;
        this.mouthPieceBase.transform.localPosition = InitialPosition;
        // Also resets scale, because the show animation never changes it and would otherwise start
        // from the 2x size left by hiding.
        this.mouthPieceBase.transform.localScale    = Vector3.one;
    }

    /// <summary>
    /// Position and scale are left as they are.
    /// </summary>
    public override void SetAlpha(float _alpha)
    {
        this.mouthPiece.alpha = _alpha;
    }
}
