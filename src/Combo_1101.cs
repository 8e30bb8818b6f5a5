/*
 * Replays the dust and shine particle systems each time the object is enabled. Setup hides and
 * clears both, then a coroutine waits until the end of the frame and reactivates and plays them.
 * Movement and hit handling come from DiamondDustBulletBase.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// これはDiamondDustのエフェクトです。位置が初期位置と違うので、<br />
/// 無理やりエフェクトを挟み込みました。
/// </summary>
public class Combo_1101 : DiamondDustBulletBase
{
    [SerializeField]
    ParticleSystem dust;

    [SerializeField]
    ParticleSystem shine;


    /// <summary>
    /// メインループを回すコルーチン開始
    /// </summary>
    public void OnEnable()
    {
        Setup();
        StartCoroutine(CoPlayAnimation());
    }


    /// <summary>
    /// 初期設定
    /// </summary>
    public void Setup()
    {
        dust.gameObject.SetActive(false);
        dust.Clear();

        shine.gameObject.SetActive(false);
        shine.Clear();
    }


    /// <summary>
    /// エフェクトの再生
    /// </summary>
    /// <returns></returns>
    IEnumerator CoPlayAnimation()
    {
        yield return new WaitForEndOfFrame();

        dust.gameObject.SetActive(true);
        dust.Play();

        shine.gameObject.SetActive(true);
        shine.Play();
    }
}
