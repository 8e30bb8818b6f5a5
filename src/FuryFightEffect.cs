/*
 * Shows a hit effect in one of two modes chosen by Setup. In one mode a needle sprite is simply
 * switched on and off; in the other a blood sprite bursts outward and fades. Setup must run before
 * AnimeON and AnimeOFF, since both branch on the mode it stores.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using NORVIRIX;

public class FuryFightEffect : MonoBehaviour
{
    /// <summary> 針のスプライト </summary>
    [SerializeField]
    UISprite needleSprite;

    /// <summary> 噴血のスプライト </summary>
    [SerializeField]
    UISprite bloodSprite;
    [SerializeField]
    Transform bloodTrans; // 血をかける用トランスフォーム

    bool isNeedle;

    /// <summary> 針方式かどうか </summary>
    public void Setup(bool _needleUse, float _angle = 0f, float _scale = 1f)
    {
        isNeedle = _needleUse;

        // 最初は消しとく
        needleSprite.enabled = false;
        bloodSprite.enabled = false;

        // Blood mode only: the whole effect takes the given angle and scale, and the burst starts
        // from zero size.
        if (!isNeedle)
        {
            transform.localScale = new Vector3(_scale, _scale, 1);
            transform.localEulerAngles = Vector3.forward * _angle;
            bloodSprite.transform.localScale = Vector3.zero;
        }
    }

    /// <summary> 点灯 </summary>
    public IEnumerator AnimeON(Vector3 _pos)
    {
        // In needle mode _pos is ignored and the coroutine ends without waiting.
        if (isNeedle) needleSprite.enabled = true;
        else
        {
            bloodSprite.enabled = true;
            bloodSprite.alpha = 1f;
            transform.localPosition = _pos;

            // 噴血する演出
            yield return StartCoroutine(Fade.FloatFade((_t) =>
            {
                float scale = NikuEase.Lerp(0, 1, _t, NikuEase.EASING.QuadOut);
                bloodSprite.transform.localScale = new Vector3(scale, scale, 1);
            }, 0.1f));
        }
    }

    /// <summary> 消灯 </summary>
    public IEnumerator AnimeOFF()
    {
        if (isNeedle) needleSprite.enabled = false;
        else
        {
            // The fade is skipped when the blood was never shown, so calling AnimeOFF first just
            // keeps the sprite disabled.
            if (bloodSprite.enabled)
            {
                yield return StartCoroutine(Fade.FloatFade((_t) =>
                {
                    float fade = NikuEase.Lerp(1, 0, _t, NikuEase.EASING.Linear);
                    bloodSprite.alpha = fade;
                }, 0.2f));
            }
            bloodSprite.enabled = false;
        }
    }
}
