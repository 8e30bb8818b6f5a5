/*
 * Animates a cane knock: CaneKnock swings the arm vertically over duration, then shakes the body
 * sideways over shakeDuration, each between -30 and 30 units.
 */
using UnityEngine;
using System.Collections;

/// <summary>ゼウスの挙動を制御するクラス</summary>
public class ZeusController : MonoBehaviour
{
    [SerializeField]
    protected Transform ArmTransform;
    [SerializeField]
    protected Transform BodyTransform;

    /// <summary>ステッキで地面を叩く演出</summary>
    /// <param name="duration">地面を打つ振りに掛ける時間</param>
    /// <param name="shakeDuration">地面をたたいて地面を揺らす時間</param>
    public IEnumerator CaneKnock(float duration, float shakeDuration)
    {
        // (1 - sqrt(0.5)) / 2 is about 0.146, and both motions receive it as a wave parameter.
        float startWave = (1f - Mathf.Sqrt(0.5f)) / 2;

        //ステッキで叩く
        yield return NORVIRIX.Fade.FloatFade(_t =>
        {
            // The arm swing passes 1 - startWave, about 0.854, where the body shake passes 5.
            float currenPos = NikuEase.LerpWave(-30f, 30f, _t, NikuEase.EASINGWAVE.QuadOutInWave, 1 - startWave, startWave);
            ArmTransform.localPosition = Vector2.up * currenPos;
        }, duration);

        // ゆれる
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
        {
            float currenPos = NikuEase.LerpWave(-30f, 30f, _t, NikuEase.EASINGWAVE.QuadOutInWave, 5f, startWave);
            BodyTransform.localPosition = Vector2.right * currenPos;
        },shakeDuration));
    }
}
