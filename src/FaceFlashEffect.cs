/*
 * Plays a two-layer flash sized from the attack radius. StartFlash fades both widgets in over 0.2
 * s while the charge layer grows. FinishFlash fades them out over 0.2 s and then destroys the
 * whole GameObject, so it must be the last call.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
/// <summary>
/// 顔面フラッシュエフェクト
/// </summary>
public class FaceFlashEffect : MonoBehaviour
{
    [SerializeField] private UIWidget flash1Widget; // 溜め演出
    [SerializeField] private UIWidget flash2Widget; // 発動演出

    /// <summary>
    /// フラッシュ演出開始
    /// </summary>
    public IEnumerator StartFlash(SeqBattle.FaceFlash1Info execInfo)
    {
        float rad = execInfo.attackAreaRadius;

        flash1Widget.alpha = 0;
        flash2Widget.alpha = 0;

        // Scale is twice the radius over 52, so a radius of 104 gives 4.
        flash2Widget.transform.localScale = Vector3.one * 2 * (rad / 52);
        flash2Widget.transform.localPosition = Vector3.down * execInfo.atkStatus.sizeH / 0.392f;

        yield return StartCoroutine(
            NORVIRIX.Fade.FloatFade(
                (_t) =>
                {
                    float sin = NORVIRIX.Fade.Lerp(0, 1, _t, NORVIRIX.Easing.Linear);
                    flash1Widget.alpha = sin;
                    flash2Widget.alpha = sin;

                    float pow2 = NORVIRIX.Fade.Lerp(0, 1, _t, NORVIRIX.Easing.QuadOut);
                    // The charge layer grows from 0 to radius/70 with QuadOut, e.g. a radius of
                    // 140 ends at 2.
                    flash1Widget.transform.localScale = Vector3.one * pow2 * (rad / 70);

                }, 0.2f)
            );
    }

    /// <summary>
    /// フラッシュ演出終了
    /// </summary>
    public IEnumerator FinishFlash()
    {
        yield return StartCoroutine(
            NORVIRIX.Fade.FloatFade(
                (_t) =>
                {
                    float alpha = NORVIRIX.Fade.Lerp(1, 0, _t, NORVIRIX.Easing.Linear);
                    flash1Widget.alpha = alpha;
                    flash2Widget.alpha = alpha;

                }, 0.2f)
            );
        Destroy(gameObject);
    }
}
