/*
 * Sweeps shiftBase vertically through its origin in two 0.3-second tween phases of 1000 units
 * each. A downward sweep goes from y = 1000 to 0 with EaseInQuart, speeding up, then on to -1000
 * with EaseOutQuart, slowing down. An upward sweep mirrors this from -1000 through 0 to 1000. Only
 * phase one sets the start position, and phase two moves relative to wherever phase one left the
 * object, so each phase two must run after its phase one.
 */
using Holoville.HOTween;
using System.Collections;
using UnityEngine;

/// <summary>
/// オブジェクト移動（シャッフル）制御用
/// </summary>
public class AdrenalineBridgeShift : Beltelio.Scene.BaseScript
{
    /// <summary>
    /// 移動対象
    /// </summary>
    [SerializeField]
    private Transform shiftBase;

    /// <summary>
    /// スタート位置と終了位置の移動距離
    /// </summary>
    Vector3 movementDistance = new Vector3(0, 1000, 0);

    /// <summary>
    /// 終了位置から通過点までを移動する
    /// </summary>
    /// <returns></returns>
    public IEnumerator ShiftDownPhaseOne()
    {
        this.shiftBase.localPosition = movementDistance;
        yield return StartCoroutine(Shift(-movementDistance, EaseType.EaseInQuart));
    }

    /// <summary>
    /// 通過点から開始位置までを移動する
    /// </summary>
    /// <returns></returns>
    public IEnumerator ShiftDownPhaseTwo()
    {
        yield return StartCoroutine(Shift(-movementDistance, EaseType.EaseOutQuart));
    }

    /// <summary>
    /// 開始位置から通過点までを移動する
    /// </summary>
    /// <returns></returns>
    public IEnumerator ShiftUpPhaseOne()
    {
        this.shiftBase.localPosition = -movementDistance;
        yield return StartCoroutine(Shift(movementDistance, EaseType.EaseInQuart));
    }

    /// <summary>
    /// 通過点から終了位置までを移動する
    /// </summary>
    /// <returns></returns>
    public IEnumerator ShiftUpPhaseTwo()
    {
        yield return StartCoroutine(Shift(movementDistance, EaseType.EaseOutQuart));
    }

    /// <summary>
    /// 実際に移動する
    /// </summary>
    /// <param name="moveVector">移動方向を示す</param>
    /// <param name="ease">イージングタイプ</param>
    /// <returns></returns>
    private IEnumerator Shift(Vector3 moveVector, EaseType ease)
    {
        // The target is relative to the current position: after ShiftDownPhaseOne leaves the
        // object at 0, ShiftDownPhaseTwo computes 0 + (0, -1000, 0).
        Vector3 endPosition = this.shiftBase.localPosition + moveVector;

        var tween = HOTween.To(this.shiftBase, 0.3f, new TweenParms().Prop("localPosition", endPosition).Ease(ease));
        yield return StartCoroutine(tween.WaitForCompletion());
    }
}
