/*
 * Forwards the animated-object lifecycle to a flame particle system and a child character
 * animation. A forward play or a skip turns the flames on and passes play or skip on to the child.
 * A forward reset stops, clears and deactivates the flames and resets the child. The reverse,
 * reverse-reset and reverse-skip members do nothing.
 */
using UnityEngine;
using System.Collections;

public class ReturnOfBrocken2MoveEffect : AbstractAnimatedObject
{
	#pragma warning disable 0414

	[SerializeField]

	private AbstractAnimatedObject miniCharaAnimation;

	[SerializeField]
	private ParticleSystem flameEffect;
	
	#pragma warning restore 0414

	#region implemented abstract members of AbstractAnimatedObject
	protected override IEnumerator AnimateForwardCoroutineImplementation ()
	{
		StartParticleSystem(flameEffect);
		miniCharaAnimation.AnimateForward();

		// The child animation is started, not awaited, so the forward play ends after one fixed
		// update while the child and flames keep running.
		yield return YieldInstructionCache.WaitForFixedUpdate;
	}



	protected override IEnumerator AnimateReverseCoroutineImplementation ()
	{
		yield break;
	}

	protected override void ResetForward ()
	{
		StopParticleSystem(flameEffect);
		miniCharaAnimation.Reset();
	}



	protected override void ResetReverse ()
	{
	}

	protected override void SkipForward ()
	{
		StartParticleSystem(flameEffect);
		miniCharaAnimation.Skip();
	}



	protected override void SkipReverse ()
	{
	}
	#endregion

	private void StopParticleSystem(ParticleSystem particleSystem)
	{
		particleSystem.Stop();
		particleSystem.Clear();
		particleSystem.gameObject.SetActive(false);
	}

	private void StartParticleSystem(ParticleSystem particleSystem)
	{
		// The object is activated before Play because Unity does not play a particle system on an
		// inactive GameObject. Clear removes particles left from an earlier run.
		particleSystem.gameObject.SetActive(true);
		particleSystem.Clear();
		particleSystem.Play();
	}
}
