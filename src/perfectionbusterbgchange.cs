/*
 * Runs enter and exit transitions for a background change, with a guard so a second enter does
 * nothing until an exit or Reset clears isAnimating. Each transition evaluates an eased offset
 * through Fade.FloatFade over the given duration: from 1000 to 0 on enter and from 0 to -1000 on
 * exit.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Beltelio;
using NORVIRIX;

public class PerfectionBusterBGChange : CommonBGChange
{
	private bool isAnimating;

	public void Reset()
	{
		// Stopping all coroutines cancels a transition in progress before it can clear the flag,
		// so the flag is cleared here as well.
		StopAllCoroutines();

		isAnimating = false;
	}

	//-- Coroutine     ----------------------------------------
	/// <summary>
	/// Enters the animation.
	/// </summary>
	/// <returns>The animation.</returns>
	/// <param name="enterDuration">Enter duration.</param>
	public IEnumerator PlayEnterAnimation(float enterDuration)
	{
		if (isAnimating == false) {
			isAnimating = true;
			yield return StartCoroutine(EnterScene(enterDuration));
		}
	}

	/// <summary>
	/// 仮置きメソッド 
	/// </summary>
	public void PlayShakeBackGroundGlobal()
	{
	}

	private IEnumerator EnterScene(float duration)
	{
		yield return StartCoroutine(Fade.FloatFade(
			(t) => {
				float offsetX = NikuEase.Lerp(1000, 0, t, NikuEase.EASING.ExpoOut);
			},
			duration));
	}


	/// <summary>
	/// Plaies the exit animation.
	/// </summary>
	/// <returns>The exit animation.</returns>
	/// <param name="exitDuration">Exit duration.</param>
	public IEnumerator PlayExitAnimation(float exitDuration)
	{
		yield return StartCoroutine(ExitScene(exitDuration));

		// Cleared only after the exit transition completes, so an enter requested during the exit
		// is still ignored.
		isAnimating = false;
	}

	private IEnumerator ExitScene(float duration)
	{
		yield return StartCoroutine(Fade.FloatFade(
			(t) => {
				float offsetX = NikuEase.Lerp(0, -1000, t, NikuEase.EASING.ExpoIn);
			},
			duration));
	}
}
