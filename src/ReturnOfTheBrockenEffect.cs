/*
 * Animated object that starts a flame particle effect and drives a nested mini-character animation
 * alongside it. Forward starts the particles and the child animation, then ends after one fixed
 * step without waiting for the child. Reset stops, clears and hides the flame and resets the
 * child. Skip starts the flame and skips the child to its end.
 */
using System.Collections;
using UnityEngine;

using Beltelio.Scene;

public class ReturnOfTheBrockenEffect : AbstractAnimatedObject
{
	[SerializeField] private AbstractAnimatedObject miniCharaAnimation;
	
	[SerializeField] private ParticleSystem			flameEffect;

	#region implemented abstract members of AbstractAnimatedObject

	protected override IEnumerator AnimateForwardCoroutineImplementation ()
	{
		StartParticleSystem (flameEffect);
		// The child animation is started but not awaited, so it keeps running after this coroutine
		// ends.
		miniCharaAnimation.AnimateForward();

		yield return YieldInstructionCache.WaitForFixedUpdate;
	}

	protected override IEnumerator AnimateReverseCoroutineImplementation ()
	{
		yield break;
	}

	protected override void ResetForward ()
	{
		StopParticleSystem (flameEffect);
		miniCharaAnimation.Reset();
	}

	protected override void ResetReverse ()
	{
	}

	protected override void SkipForward ()
	{
		StartParticleSystem (flameEffect);
		miniCharaAnimation.Skip();
	}

	protected override void SkipReverse ()
	{
	}
	#endregion

	private void StopParticleSystem( ParticleSystem particleSystem )
	{
		particleSystem.Stop();
		particleSystem.Clear();
		particleSystem.gameObject.SetActive(false);
	}

	/// <summary>
	/// Activates before playing, because the particle system is hidden after a reset.
	/// </summary>
	private void StartParticleSystem( ParticleSystem particleSystem )
	{
		particleSystem.gameObject.SetActive(true);
		particleSystem.Clear();
		particleSystem.Play();
	}
}
