/*
 * Cycles a list of effect objects so one is active at a time, switching every 0.2 s until the stop
 * flag clears, then hides all of them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Beltelio.Scene;
using UnityEngine.UI;
using Beltelio;

public class EducationalGuidanceGayaGaya : BaseScript
{
	[SerializeField]
	private List<GameObject> gayagayaEffects;

	private bool isGayaGayaEffectPlaying = false;

	public override void Init()
	{
		base.Init();

		gayagayaEffects.ForEach(_go => _go.SetActive(false));
	}

	[ContextMenu("PlayGayaGayaEffect")]
	void InsPlayGayagayaEffect()
	{
		StartCoroutine(PlayGayaGayaEffect());
	}

	public IEnumerator PlayGayaGayaEffect()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		int index = 0;

		isGayaGayaEffectPlaying = true;

		while (isGayaGayaEffectPlaying)
		{
			// With three effects the active index runs 0, 1, 2, 0, ...; an empty list makes the
			// modulo throw.
			int usedIndex = index++ % gayagayaEffects.Count;

			gayagayaEffects.ForEach(_go => _go.SetActive(false));
			gayagayaEffects[usedIndex].SetActive(true);

			yield return this.WaitForFixedSeconds(0.2f);
		}

		gayagayaEffects.ForEach(_go => _go.SetActive(false));
	}

	[ContextMenu("StopGayaGayaEffect")]
	public void StopGayaGayaEffect()
	{
		// The loop sees this only after its current 0.2 s wait, and a stop issued before the first
		// fixed update is overwritten when the coroutine sets the flag to true.
		isGayaGayaEffectPlaying = false;
	}
}
