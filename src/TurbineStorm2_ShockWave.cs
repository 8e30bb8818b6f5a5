/*
 * Moves a shock wave sprite outward along an angle until its run ends or a hit is reported. Moving
 * turns the sprite to the angle, shifts the start by offset, then eases the position from start to
 * start plus range, using moveSpeed as the fade length, and hands every position to hitCallback.
 */
using NORVIRIX;
using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// ショックウェーブ
/// </summary>
public class TurbineStorm2_ShockWave : MonoBehaviour {
    [SerializeField]
    ColorObject swSprite;

    /// <summary>
    /// 移動スピード
    /// </summary>
    [SerializeField]
    float moveSpeed;

    /// <summary>
    /// 移動補間
    /// </summary>
    [SerializeField]
    NikuEase.EASING moveEasing;

    public bool bHit;

    public IEnumerator Moving(float range,float angle,float offset,Action<Vector2> hitCallback) {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        swSprite.gameObject.transform.localEulerAngles = new Vector3(0, 0, angle - 90);
        var dir = Vector2.right.GetRotated(angle);
        transform.localPosition = (Vector2)transform.localPosition + dir * offset;
        var startPos = (Vector2)transform.localPosition;
        var endPos = startPos + dir * range;


        yield return StartCoroutine(Fade.FloatFade((_t) => {
            // bHit is public and re-read after the callback, so a hit set during the callback
            // hides the sprite and freezes later steps; after the run bHit is forced true either
            // way.
            if (bHit == false) {
                var pos = NikuEase.Lerp(startPos, endPos, _t, moveEasing);
                var alpha = NikuEase.Lerp(1, 0, _t, moveEasing);
                transform.localPosition = pos;
                hitCallback((Vector2)pos);
                if (bHit) {
                    swSprite.gameObject.SetActive(false);
                }
            }
        }, moveSpeed));

        bHit = true;

    }

}
