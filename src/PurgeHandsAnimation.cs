/*
 * Animates two hands that rise toward their start points and then shake sideways, with the right
 * hand trailing the left. OnEnable records each hand's local position as its origin, and every
 * animation is measured from those origins. The transforms should therefore be in place when the
 * object is enabled.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using NORVIRIX;

/// <summary>
/// 「すべてを焼き尽くす炎」 手のエフェクトのアニメーション制御
/// </summary>
public class PurgeHandsAnimation : MonoBehaviour
{
    /// <summary> 左手 </summary>
    [SerializeField]
    private Transform LeftTransform;
    private Vector2 leftOriginPos;

    /// <summary> 右手 </summary>
    [SerializeField]
    private Transform RightTransform;
    private Vector2 rightOriginPos;

    public void OnEnable()
    {
        leftOriginPos = LeftTransform.localPosition;
        rightOriginPos = RightTransform.localPosition;
    }

    /// <summary>
    /// アニメーション再生
    /// </summary>
    /// <param name="radius">手が円運動する際の半径</param>
    /// <param name="duration">再生時間</param>
    public IEnumerator PlayHitAnimation(float radius, float duration)
    {
        //// 手の連続した回転描画が途切れないように一瞬ずつ遅らせて動かす
        float durationPerHands = duration * 0.8f;
        // The left hand is not awaited, and the right hand starts 0.2 × duration later. Each
        // hand's coroutine returns after its approach phase, so this method ends at 0.2d + 0.8d =
        // d. The SE then plays while both shakes are still running. With duration 1: the left hand
        // approaches over 0–0.8, the right over 0.2–1.0, the SE plays at 1.0, and the shakes end
        // at 1.6 and 1.8.
        StartCoroutine(HandAnimation(LeftTransform, durationPerHands, leftOriginPos, radius));
        yield return this.WaitForFixedSeconds(duration * 0.2f);

        yield return StartCoroutine(HandAnimation(RightTransform, durationPerHands, rightOriginPos, radius));

        //SE
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_29, 1.0f);
    }

    /// <summary>
    /// 片手のアニメ
    /// </summary>
    private IEnumerator HandAnimation(Transform handTransform, float duration, Vector2 originPos, float radius)
    {
        //// 回転の基準となる点に下から迫ってくるようなイージング
        yield return StartCoroutine(Fade.FloatFade((_t) =>
        {
            //ぐるぐる回転させるための下移動距離
            //最終位置は基準点だが、y軸移動が半径ぶん広がって見えるので 2 * radius - 100 している
            float value = NikuEase.LerpWave(0, 2 * radius - 100, _t, NikuEase.EASING.QuadOut, NikuEase.EASING.QuadIn);

            // With value 0 the hand sits radius units below its origin.
            handTransform.localPosition = originPos + Vector2.down * radius + Vector2.up * value;
        }, duration));

        //// ぐるぐる回る
        float max = 51.02041f;
        Vector2 pivotPos = handTransform.localPosition;
        // Started without waiting, so the caller resumes after the approach. The shake is centred
        // on where the approach ended and lasts another duration, swinging at most max units to
        // either side.
        StartCoroutine(Fade.FloatFade((_t) =>
        {
            float amplitude = NikuEase.LerpWave(0, 1, _t, NikuEase.EASINGWAVE.QuadOutInWave) * max;
            float value = NikuEase.LerpWave(-amplitude, amplitude, _t, NikuEase.EASINGWAVE.LinearWave, 20f, 0f);

            handTransform.localPosition = pivotPos + Vector2.right * value;

        }, duration));
    }
}
