/*
 * On each enable, hides and clears the dust particles, then shows and replays them at the end of
 * that frame, so particles from an earlier play never carry over.
 */
using UnityEngine;
using System.Collections;

public class Combo_1104 : DiamondDustBulletBase
{
    [SerializeField]
    private ParticleSystem dust;

    public void OnEnable()
    {
        Setup();
        StartCoroutine(CoPlayAnimation());
    }

    public void Setup()
    {
        dust.gameObject.SetActive(false);
        dust.Clear();
    }

    private IEnumerator CoPlayAnimation()
    {
        yield return YieldInstructionCache.WaitForEndOfFrame;
        dust.gameObject.SetActive(true);
        dust.Play();
    }
}
