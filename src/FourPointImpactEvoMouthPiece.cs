/*
 * Shows and hides a mouthpiece sprite. Showing fades its alpha from 0 to 1 over 0.5 s while its
 * base rises from 35 units below to its local origin. Hiding fades it out over 0.3 s while the
 * base scales from 1 to 2. Reset and skip methods set matching end states, and SetAlpha touches
 * only the sprite's alpha.
 */
using System.Collections;
using UnityEngine;

public class FourPointImpactEvoMouthPiece : EvasionFlagEffect
{
    private const float ShowAnimationTime = 0.5f;
    private const float HideAnimationTime = 0.3f;

    private static readonly Vector3 InitialPosition = Vector3.down * 35f;
    private static readonly Vector3 VanishingScaleUp = Vector3.one * 2f;

    [SerializeField]
    private GameObject mouthPieceBase;

    [SerializeField]
    private UISprite mouthPiece;

    protected override IEnumerator AnimateForwardCoroutineImplementation()
    {
        yield return this.StartCoroutine(NORVIRIX.Fade.FloatFade(t =>
        {
            this.mouthPiece.alpha = t;
            // At t = 0.5 the base is at (0, -17.5, 0) with alpha 0.5.
            this.mouthPieceBase.transform.localPosition = InitialPosition * (1f - t);
        }, ShowAnimationTime));
    }

    protected override IEnumerator AnimateReverseCoroutineImplementation()
    {
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(t =>
        {
            this.mouthPiece.alpha = 1 - t;
            // Linear interpolation gives scale 1.5 at t = 0.5 and 2 at t = 1.
            this.mouthPieceBase.transform.localScale =
                NORVIRIX.Fade.Lerp(Vector3.one, VanishingScaleUp, t, NORVIRIX.Easing.Linear);
        }, HideAnimationTime));
    }

    /// <summary>
    /// Scale is restored to one because hiding leaves the base at scale 2.
    /// </summary>
    protected override void ResetForward()
    {
        this.mouthPiece.alpha = 0f;
        this.mouthPieceBase.transform.localPosition = InitialPosition;
        this.mouthPieceBase.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Leaves the same shown state as SkipForward.
    /// </summary>
    protected override void ResetReverse()
    {
        this.mouthPiece.alpha = 1f;
        this.mouthPieceBase.transform.localPosition = Vector3.zero;
        this.mouthPieceBase.transform.localScale = Vector3.one;
    }

    protected override void SkipForward()
    {
        this.mouthPiece.alpha = 1f;
        this.mouthPieceBase.transform.localPosition = Vector3.zero;
        this.mouthPieceBase.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Leaves the same hidden state as ResetForward.
    /// </summary>
    protected override void SkipReverse()
    {
        this.mouthPiece.alpha = 0f;
        this.mouthPieceBase.transform.localPosition = InitialPosition;
        this.mouthPieceBase.transform.localScale = Vector3.one;
    }

    public override void SetAlpha(float _alpha)
    {
        this.mouthPiece.alpha = _alpha;
    }
}
