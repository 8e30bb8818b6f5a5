/*
 * Single-system version of the same pattern: each enable clears the dust particles, then
 * reactivates and plays them at end of frame.
 */
using UnityEngine;
using System.Collections;

public class Combo_5202 : DiamondDust2BulletBase {
	[SerializeField]
	ParticleSystem dust;
	
	public void OnEnable()
	{
		Setup();
		StartCoroutine ( CoPlayAnimation() );
	}

	public void Setup()
	{
		dust.gameObject.SetActive ( false );
		dust.Clear();
	}
	
	IEnumerator CoPlayAnimation()
	{
		yield return YieldInstructionCache.WaitForEndOfFrame;
		dust.gameObject.SetActive ( true );
		dust.Play();
	}
}
