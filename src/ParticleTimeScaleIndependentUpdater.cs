/*
 * Keeps one particle system playing at real-time speed, whatever Time.timeScale is.
 */
using UnityEngine;

public class ParticleTimeScaleIndependentUpdater : MonoBehaviour
{
	double lastTime;
	ParticleSystem particle;

	void Awake()
	{
		particle = GetComponent<ParticleSystem>();
	}

	void Update()
	{
		if (Time.timeScale > 0f) {
			// The inverse speed cancels the time scale. For example, timeScale 0.5 gives
			// playbackSpeed 2.
			particle.playbackSpeed = 1f / Time.timeScale;
		} else {
			// At timeScale 0 the speed trick cannot work, so the system is advanced by the
			// unscaled frame time. Children are included and the system is not restarted.
			particle.Simulate(Time.unscaledDeltaTime, true, false);
		}
	}
}
