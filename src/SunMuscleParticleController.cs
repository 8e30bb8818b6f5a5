/*
 * Sets the shine particles' emission rate and makes sure the system is playing.
 */
using UnityEngine;

public class SunMuscleParticleController : MonoBehaviour
{
	[SerializeField]
	protected ParticleSystem shineParticle;
	
	public void SetParticleRate(int rate)
	{
		// EmissionModule is a struct, but Unity routes writes to it back to the particle system,
		// so setting rate on this local copy takes effect.
		ParticleSystem.EmissionModule emission = shineParticle.emission;
		emission.rate = new ParticleSystem.MinMaxCurve((float)rate);
		if (!shineParticle.isPlaying)
		{
			shineParticle.Play();
		}
	}
}
