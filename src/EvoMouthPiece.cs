/*
 * An evasion flag drawn as a mouth piece. Showing fades it in over 0.5 s while it rises from 35
 * units below its base. Hiding fades it out over 0.3 s while doubling its scale. ResetForward and
 * ResetReverse reuse the Skip methods, so the hidden and shown end states are each defined in one
 * place.
 */
using System.Collections;
using System.Collections.Generic;
using NORVIRIX;
using UnityEngine;

public class EvoMouthPiece : EvasionFlagEffect
{
    private const float ShowAnimationTime = 0.5f;
    private const float HideAnimationTime = 0.3f;
    
    [SerializeField]
    private GameObject mouthPieceBase;

    [SerializeField]
    private UISprite mouthPiece;
    
    private static readonly Vector3 InitialPosition = Vector3.down * 35;
    private static readonly Vector3 VanishingScaleUp = Vector3.one * 2;
    
    protected override IEnumerator AnimateForwardCoroutineImplementation()
    {
        yield return StartCoroutine(Fade.FloatFade(_t =>
        {
            mouthPiece.alpha = _t;
            // The offset shrinks to zero as _t grows; at _t 0.5 the piece sits at (0, -17.5, 0).
            mouthPieceBase.transform.localPosition = InitialPosition * (1 - _t);
        } ,ShowAnimationTime));
    }

    protected override IEnumerator AnimateReverseCoroutineImplementation()
    {
        yield return StartCoroutine(Fade.FloatFade(_t =>
        {
            mouthPiece.alpha = 1 - _t;
            mouthPieceBase.transform.localScale = Fade.Lerp(Vector3.one, VanishingScaleUp, _t);
        } ,HideAnimationTime));
    }

    protected override void ResetForward()
    {
        SkipReverse();
    }

    protected override void ResetReverse()
    {
        SkipForward();
    }

    protected override void SkipForward()
    {
        mouthPiece.alpha = 1;
        mouthPieceBase.transform.localPosition = Vector3.zero;
        mouthPieceBase.transform.localScale = Vector3.one;
    }

    protected override void SkipReverse()
    {
        mouthPiece.alpha = 0;
        mouthPieceBase.transform.localPosition = InitialPosition;
        // Scale returns to one so a previous hide's doubled size does not carry into the next
        // show.
        mouthPieceBase.transform.localScale = Vector3.one;
    }

    public override void SetAlpha(float _alpha)
    {
        mouthPiece.alpha = _alpha;
    }
}
