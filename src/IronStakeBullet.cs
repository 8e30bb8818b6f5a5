/*
 * Wraps a stake sprite: its alpha is read and written through the base widget. Vibrate rocks the
 * base transform about the Z axis, with a swing that decays from power to zero over duration.
 */
using UnityEngine;
using System.Collections;

public class IronStakeBullet : MonoBehaviour
{
    [SerializeField]
    protected Transform BaseTransform;
    [SerializeField]
    protected UIWidget BaseWidget;
    public float OffsetY = 22;

    public float alpha
    {
        get { return BaseWidget.alpha; }
        set { BaseWidget.alpha = value; }
    }

    //揺れる演出
    public IEnumerator Vibrate(float duration, float power, int waveNum)
    {
        yield return NORVIRIX.Fade.FloatFade(_t =>
        {
            // The amplitude shrinks with QuadIn easing, while the sign comes from a wave that is
            // given waveNum + 0.5 as its count.
            float vibratePower = NikuEase.Lerp(power, 0f, _t, NikuEase.EASING.QuadIn);
            float waveScale = NikuEase.LerpWave(-1f, 1f, _t, NikuEase.EASING.QuadOut, NikuEase.EASING.QuadOut, waveNum+0.5f, 0.5f);
            BaseTransform.localRotation = Quaternion.Euler(Vector3.forward * vibratePower * waveScale);
        }, duration);
    }
}
