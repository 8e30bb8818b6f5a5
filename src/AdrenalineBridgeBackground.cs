/*
 * Drives the background of the bridge transition with HOTween slides. The background is hidden and
 * made transparent when enabled. The forward pass starts 200 units above its rest position and
 * eases down to the origin in one second. The reverse pass starts at the origin and eases up in
 * one second. Each Skip override reuses the opposite Reset to jump straight to a pose.
 */
using Holoville.HOTween;
using System.Collections;
using UnityEngine;

/// <summary>
/// アドレナリンブリッジの背景制御用
/// </summary>
public class AdrenalineBridgeBackground : AbstractAnimatedObject 
{
    /// <summary>
    /// 背景のGameObject
    /// </summary>
    [SerializeField]
    private ColorObject BG;

    /// <summary>
    /// 上に移動した時のオフセット
    /// </summary>
    Vector3 upMovementOffset = new Vector3(0, 200, 0);

    public override void OnEnable()
    {
 	    BG.gameObject.SetActive(false);
        BG.alpha = 0;
    }

    /// <summary>
    /// 初期状態にオブジェクトをリセットします（ForwardAnimation用）
    /// </summary>
    protected override void ResetForward()
    {
        BG.gameObject.SetActive(true);

        BG.ChangeAlpha(1, 0.1f);
        // ResetForward puts the background at upMovementOffset, (0, 200, 0), which is where the
        // forward slide starts from.
        this.BG.gameObject.transform.localPosition = upMovementOffset;
    }

    /// <summary>
    /// 初期状態にオブジェクトをリセットします（ReverseAnimation用）
    /// </summary>
    protected override void ResetReverse()
    {
        BG.gameObject.SetActive(true);

        BG.ChangeAlpha(1, 0.1f);
        this.BG.gameObject.transform.localPosition = Vector3.zero;
    }

    /// <summary>
    /// 背景の動きをはじめます
    /// </summary>
    protected override IEnumerator AnimateForwardCoroutineImplementation()
    {
        var tween = HOTween.To(this.BG.transform, 1, new TweenParms().Prop("localPosition", Vector3.zero).Ease(EaseType.EaseOutQuart));
        yield return StartCoroutine(tween.WaitForCompletion());
    }

    /// <summary>
    /// 背景の動きを戻します
    /// </summary>
    protected override IEnumerator AnimateReverseCoroutineImplementation()
    {
        // upMovementOffset*4 is (0, 800, 0), so the reverse slide travels four times as far as the
        // forward start offset; EaseInQuart starts slowly and speeds up as it leaves.
        var tween = HOTween.To(this.BG.transform, 1, new TweenParms().Prop("localPosition", upMovementOffset*4).Ease(EaseType.EaseInQuart));
        yield return StartCoroutine(tween.WaitForCompletion());
    }

    /// <summary>
    /// Forwardアニメーションスキップを実装します
    /// </summary>
    protected override void SkipForward()
    {
        // The forward tween ends at Vector3.zero, the position ResetReverse sets, so skipping
        // forward lands on the finished forward pose.
        ResetReverse();
    }

    /// <summary>
    /// Reverseアニメーションスキップを実装します
    /// </summary>
    protected override void SkipReverse()
    {
        ResetForward();
    }
}
