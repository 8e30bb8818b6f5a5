/*
 * Shows and hides the flag by fading flagPiece. Going forward, alpha rises 0 → 1 over 0.5 s; going
 * in reverse, it falls 1 → 0 over 0.3 s. Before the attack the flag display is turned off, and
 * after the attack it is turned on again. Each Skip method puts flagBase back at 95 units up with
 * scale 1 and sets alpha to 1 or 0. Each Reset method reuses the Skip of the other direction.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using NORVIRIX;

/// <summary>
/// 発動時に爆発する、スケルトンの頭付きのルークマーク
/// </summary>
public class PerfectSkeletonBodyHat : EvasionFlagEffect
{
    /// <summary>表示時にか／く／んするアニメーション時間</summary>
    private const float ShowAnimationTime = 0.5f;
    /// <summary>視さ時にか／く／んするアニメーション時間</summary>
    private const float HideAnimationTime = 0.3f;
    /// <summary>ホームベース型のやつを含む、親オブジェクト</summary>
    [SerializeField] private GameObject flagBase;
    /// <summary>薄ーく表示させたり消したりさせる、スプライトの大元</summary>
    [SerializeField] private UIWidget flagPiece;
    /// <summary>
    /// The fixed local position that the Skip methods restore to flagBase.
    /// </summary>
    private static readonly Vector3 InitialPosition = Vector3.up * 95f;
    private static readonly Vector3 VanishingScaleUp = Vector3.one * 2f;

    protected override IEnumerator AnimationBeforeAttack()
    {
        // Hides the flag, then waits one fixed update.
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
        yield return StartCoroutine(Fade.FloatFade((_t) =>
        {
            // The fade follows _t directly, with no easing.
            flagPiece.alpha = _t;
        },  ShowAnimationTime));
    }

    protected override IEnumerator AnimateReverseCoroutineImplementation()
    {
        yield return StartCoroutine(Fade.FloatFade((_t) =>
        {
            flagPiece.alpha = (1f - _t);
        },  HideAnimationTime));
    }

    protected override void ResetForward()
    {
        // Forward starts from the reverse end state: alpha 0.
        SkipReverse();
    }

    protected override void ResetReverse()
    {
        // Reverse starts from the forward end state: alpha 1.
        SkipForward();
    }

    protected override void SkipForward()
    {
        flagPiece.alpha = 1f;
        flagBase.transform.localPosition = InitialPosition;
        flagBase.transform.localScale = Vector3.one;
    }

    protected override void SkipReverse()
    {
        flagPiece.alpha = 0f;
        flagBase.transform.localPosition = InitialPosition;
        flagBase.transform.localScale = Vector3.one;
    }

    public override void SetAlpha(float _alpha)
    {
        // Writes straight to flagPiece, without any fade.
        flagPiece.alpha = _alpha;
    }
}
