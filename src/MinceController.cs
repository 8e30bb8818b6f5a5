/*
 * Animates a death in two awaited steps. First the arm transform bobs up and down around its
 * starting position for duration seconds, then the body transform shakes sideways for
 * shakeDuration seconds. Both steps use a wave ease between -30 and 30.
 */
using System.Collections;
using NORVIRIX;
using UnityEngine;

/// <summary>
/// ミンチで死ぬやつのアニメーション管理するクラス
/// 外部(Hum_TanKakin)から呼ぶ
/// </summary>
public class MinceController : MonoBehaviour
{
    /// <summary>
    /// 回転するトランスフォーム
    /// </summary>
    [SerializeField]
    protected Transform ArmTransform;
    /// <summary>
    /// 揺れるトランスフォーム
    /// </summary>
    [SerializeField]
    protected Transform BodyTransform;

    /// <summary>
    /// かきゴオリ回るコルーチン
    /// </summary>
    /// <param name="duration">スピードに関わる。ドウェーションと同義</param>
    /// <param name="shakeDuration">ヒトが振動する時の時間</param>
    /// <returns></returns>
    public IEnumerator CaneKnock(float duration, float shakeDuration)
    {
        // The result, (1 - √0.5) / 2 ≈ 0.146, is passed as the last wave-ease argument in both
        // steps.
        float startWave = (1 - Mathf.Sqrt(0.5f)) / 2;

        //　回転トランスフォームの初期位置
        Vector2 originPos = ArmTransform.localPosition;


        yield return NORVIRIX.Fade.FloatFade((_t) =>
        {
            float y;
            y = NikuEase.LerpWave(-30, 30, _t, NikuEase.EASINGWAVE.QuadOutInWave, 1 - startWave, startWave);
            ArmTransform.localPosition = originPos + Vector2.up * y;


        }, duration, false);

        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            float x;
            x = NikuEase.LerpWave(-30, 30, _t, NikuEase.EASINGWAVE.QuadOutInWave, 5, startWave);
            // Unlike the arm, the body is placed from zero rather than from its starting position,
            // and its y and z are forced to 0.
            BodyTransform.localPosition = (Vector2.right * x);
        }, shakeDuration, false));



    }
}
