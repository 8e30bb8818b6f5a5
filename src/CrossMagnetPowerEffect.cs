/*
 * Fires every SingleMagnetPowerEffect in magnetPowerList at the same moment and waits until the
 * whole group of their coroutines has finished. An empty list starts nothing and goes straight to
 * the group wait.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 十陣マグネットパワーのエフェクト
/// </summary>
public class CrossMagnetPowerEffect : MonoBehaviour
{
    [SerializeField]
    private List<SingleMagnetPowerEffect> magnetPowerList;

    private Vector3 targetPos { get; set; }

    [ContextMenu("Execute")]
    public IEnumerator StartAnimationExec()
    {
        //　ビームを発射する
        List<Coroutine> coList = new List<Coroutine>();
        magnetPowerList.ForEach((aMagnet) => { coList.Add(this.StartCoroutine(aMagnet.StartAnimationExec())); });
        yield return this.WaitForCoroutineGroup(coList);
    }

    public void Update()
    {
    }
}
