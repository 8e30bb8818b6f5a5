/*
 * Runs the bridge scene switch as a sequence of coroutines: a short fixed wait, a two-phase
 * vertical sweep of the shift object, and the background's animation started between the two
 * phases. Entering starts the background's forward animation at the sweep's midpoint without
 * waiting for it, so the two overlap. Leaving requests the reverse animation and switches the
 * background off at that same midpoint. The shift object is active only during the sweep. The
 * public methods return Unity Coroutines so callers can yield on them, and the background-only
 * methods move the background without any sweep.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// アドレナリンブリッジ遷移時の制御
/// </summary>
public class AdrenalineBridgeSceneChange : Beltelio.Scene.BaseScript
{
    const float TransitionWaitTime = 0.05f;

    /// <summary>
    /// シャッフル制御用
    /// </summary>
    [SerializeField]
    private AdrenalineBridgeShift shift;

    /// <summary>
    /// 背景制御用
    /// </summary>
    [SerializeField]
    private AdrenalineBridgeBackground background;

    /// <summary>
    /// アドレナリンブリッジへシーンを切り替える
    /// </summary>
    /// <returns></returns>
    public Coroutine ChangeScene()
    {
        return StartCoroutine(InnerChangeScene());
    }

    /// <summary>
    /// （実際の）アドレナリンブリッジへシーンを切り替え処理実装
    /// </summary>
    /// <returns></returns>
    private IEnumerator InnerChangeScene()
    {
        // TransitionWaitTime (0.05 s) is waited both before the sweep starts and after it ends.
        yield return this.WaitForFixedSeconds(TransitionWaitTime);

        shift.gameObject.SetActive(true);
        yield return StartCoroutine(shift.ShiftDownPhaseOne());

        background.gameObject.SetActive(true);
        // Not yielded: the background's forward animation runs alongside phase two of the sweep.
        background.AnimateForward();
        yield return StartCoroutine(shift.ShiftDownPhaseTwo());

        shift.gameObject.SetActive(false);
        yield return this.WaitForFixedSeconds(TransitionWaitTime);
    }

    /// <summary>
    /// アドレナリンブリッジからシーンを切り替える
    /// </summary>
    /// <returns></returns>
    public Coroutine RevertScene()
    {
        return StartCoroutine(InnerRevertScene());
    }

    /// <summary>
    /// （実際の）アドレナリンブリッジからシーンを切り替え処理実装
    /// </summary>
    /// <returns></returns>
    private IEnumerator InnerRevertScene()
    {
        yield return this.WaitForFixedSeconds(TransitionWaitTime);

        shift.gameObject.SetActive(true);
        yield return StartCoroutine(shift.ShiftUpPhaseOne());

        background.AnimateReverse();
        background.gameObject.SetActive(false);
        yield return StartCoroutine(shift.ShiftUpPhaseTwo());

        shift.gameObject.SetActive(false);
        yield return this.WaitForFixedSeconds(TransitionWaitTime);
    }

    /// <summary>
    /// 背景が降りるアニメーションだけ実施する
    /// </summary>
    public void AnimateBackgroundDown()
    {
        background.AnimateForward();
        return;
    }

    /// <summary>
    /// 背景が上がるアニメーションだけ実施する
    /// </summary>
    public void AnimateBackgroundUp()
    {
        background.AnimateReverse();
        return;
    }

    /// <summary>
    /// 背景アニメーション完了まで待つ
    /// </summary>
    /// <returns></returns>
    public Coroutine WaitForBackGroundAnimation()
    {
        return background.WaitForAnimation();
    }
}
