/*
 * Places one falling object around a target and animates its arrival: Init sets its resting
 * offset, tilt and random spin, then StartFallAnimation lowers fallObj onto that spot.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// M2演出：ゲロニモが木の槍で貫かれて破壊されるオブジェクト
/// </summary>
public class FullThrottleApolonPowerFallObject : MonoBehaviour
{
    [SerializeField]
    private GameObject rotateObj;
    [SerializeField]
    private GameObject fallObj;
    [SerializeField]
    private GameObject jointObj;


    /// <summary>
    /// Reparents the supplied object under jointObj so that it moves with that joint.
    /// </summary>
    public void AttachObject(GameObject gameObject)
    {
        gameObject.transform.parent = jointObj.transform;
        gameObject.transform.Identify();
    }

    public void Init(float value, float sizeH)
    {
        // Mathf.Lerp clamps value to the range 0–1; for value 0.25 the tilt is -15 degrees and the
        // offset direction's angle is -45 degrees.
        float angle = Mathf.Lerp(-30f, 30f, value);
        float angleForZRotate = Mathf.Lerp(-90f, 90f, value);

        Vector3 endPos = Vector3.up.GetZRotated(angleForZRotate) * sizeH + Vector3.down * sizeH * 0.5f;
        // The sideways offset is stretched by a random factor of 0.6–1.3, and the vertical offset
        // is doubled.
        endPos.x *= UnityEngine.Random.Range(0.6f, 1.3f);
        endPos.y *= 2f;

        float zRotateRandom = UnityEngine.Random.Range(0, 360f);

        transform.localPosition = endPos;
        rotateObj.transform.localRotation = Quaternion.Euler(0, 0, angle);
        fallObj.transform.localPosition = Vector3.up * 1500f;
        fallObj.transform.localRotation = Quaternion.Euler(0, 0, zRotateRandom);
    }

    /// <summary>
    /// 巨大な棒が落ちるアニメーション
    /// </summary>
    /// <returns>The fall animation.</returns>
    public IEnumerator StartFallAnimation()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // Drops fallObj linearly from 1000 units above down to a zero offset over 0.3 s.
        float offsetY = 1000f;
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
                                                       {
                                                           float y = NikuEase.Lerp(offsetY, 0, _t, NikuEase.EASING.Linear);

                                                           fallObj.transform.localPosition = Vector3.up * y;
                                                       }, 0.3f));
    }
}
