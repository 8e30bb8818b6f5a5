/*
 * Controls one smoke particle system: Init stops it, PlaySmoke restarts it from empty, and
 * StopSmoke halts and empties it.
 */
using UnityEngine;
using Beltelio.Scene;

public class ChoujinBallEarth : BaseScript
{

	[SerializeField] private ParticleSystem smokeParticle;

	//	=============================================================================================

	public override void Init()
	{
		base.Init();
		StopSmoke();
	}

	//	=============================================================================================

	public void PlaySmoke()
	{
		// Clearing before Play drops leftover particles, so each puff starts fresh.
		smokeParticle.Clear();
		smokeParticle.Play();
	}

	//	=============================================================================================

	public void StopSmoke()
	{
		smokeParticle.Stop();
		smokeParticle.Clear();
	}
}
