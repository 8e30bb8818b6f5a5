/*
 * Animates an arrow on a wire: the wire stretches along x while the arrow travels with it, holds,
 * then both pull back. Awake and each call to StartShootingArrowAnimation run Initialize, so every
 * shot starts from the same retracted state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using NORVIRIX;

/// <summary> 死の連射_デス・シューティング・アロー </summary>
public class DeathShootingArrow : MonoBehaviour
{
    //矢とワイヤー
    [SerializeField]
    GameObject ArrowObject;
    [SerializeField]
    GameObject WireObject;
    
    [SerializeField]
    Transform ArrowTransform;
    [SerializeField]
    Transform WireTransform;

    //ワイヤー：拡張距離
    const float WireDistance = 100f;
    const float WireScale = 4.7f;

    void Awake()
    {
        Initialize();
    }

    void Initialize()
    {
        WireObject.SetActive(false);
        // In the retracted state the arrow sits 100 units left of its origin and the wire has zero
        // x scale.
        ArrowTransform.localPosition = Vector3.left * WireDistance;
        WireTransform.localScale = new Vector3(0f, 1f, 1f);
    }

    

    //矢を放つアニメーション
    public IEnumerator StartShootingArrowAnimation()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        Initialize();

        Vector3 stScale = WireTransform.localScale;
        Vector3 edScale = new Vector3(WireScale, 1f, 1f);
        Vector3 stPos = ArrowTransform.localPosition;
        // The arrow target is x = 4.7 * 100 = 470. Over 0.07 s the arrow moves linearly from -100
        // to 470 while the wire grows to an x scale of 4.7.
        Vector3 edPos = Vector3.right * (WireScale * 100f);

        WireObject.SetActive(true);
        ArrowObject.SetActive(true);
        yield return StartCoroutine(Fade.FloatFade((_t) =>
        {
            WireTransform.localScale = NikuEase.Lerp(stScale, edScale, _t, NikuEase.EASING.Linear);
            ArrowTransform.localPosition = NikuEase.Lerp(stPos, edPos, _t, NikuEase.EASING.Linear);
        }, 0.07f));

        yield return this.WaitForFixedSeconds(0.14f);

        // Retraction starts from the values actually reached and returns to the Initialize state
        // in 0.05 s. Only the arrow is hidden afterwards.
        stScale = WireTransform.localScale;
        edScale = new Vector3(0f, 1f, 1f);
        stPos = ArrowTransform.localPosition;
        edPos = Vector3.left * WireDistance;
        yield return StartCoroutine(Fade.FloatFade((_t) =>
        {
            WireTransform.localScale = NikuEase.Lerp(stScale, edScale, _t, NikuEase.EASING.Linear);
            ArrowTransform.localPosition = NikuEase.Lerp(stPos, edPos, _t, NikuEase.EASING.Linear);
        }, 0.05f));

        ArrowObject.SetActive(false);
    }
}
