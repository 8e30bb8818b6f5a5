/*
 * Hides and clears the dust and shine particle systems on Init, then waits for the end of the
 * frame before activating and playing both.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Beltelio;

public class Combo_8101_DiamondDust : Beltelio.Scene.BaseScript
{
	[SerializeField]
	private ParticleSystem dust;
	
	[SerializeField]
	private ParticleSystem shine;

	public override void Init()
	{
		base.Init();
		this.Reset();
		StartCoroutine(this.CoPlayAnimation());
	}

	/// <summary>
	/// Public, so it can be called again to hide and clear both effects.
	/// </summary>
	public void Reset()
	{
		dust.gameObject.SetActive(false);
		dust.Clear();
		shine.gameObject.SetActive(false);
		shine.Clear();
	}

	private IEnumerator CoPlayAnimation()
	{
		yield return YieldInstructionCache.WaitForEndOfFrame;
		dust.gameObject.SetActive(true);
		dust.Play();
		shine.gameObject.SetActive(true);
		shine.Play();
	}
}
