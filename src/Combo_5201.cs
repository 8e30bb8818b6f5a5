/*
 * Replays the dust and shine particles each time the object is enabled, on top of the inherited
 * DiamondDust2BulletBase attack movement.
 */
using UnityEngine;
using System.Collections;

public class Combo_5201 : DiamondDust2BulletBase {
	[SerializeField]
	ParticleSystem dust;

	[SerializeField]
	ParticleSystem shine;
	
	public void OnEnable()
	{
		Setup();
		StartCoroutine ( CoPlayAnimation() );
	}
	
	public void Setup()
	{
		dust.gameObject.SetActive ( false );
		dust.Clear();
		shine.gameObject.SetActive ( false );
		shine.Clear();
	}
	
	IEnumerator CoPlayAnimation()
	{
		// Setup has left both systems inactive and cleared, so restarting them here begins each
		// use without leftover particles.
		yield return YieldInstructionCache.WaitForEndOfFrame;
		dust.gameObject.SetActive ( true );
		dust.Play();
		shine.gameObject.SetActive ( true );
		shine.Play();
	}
	
}
