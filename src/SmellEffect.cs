/*
 * Shows a smell as smoke and ring particles whose start lifetime is ramped up and back down. Awake
 * zeroes both lifetimes. The start coroutine raises them in proportion to a distance, and the end
 * coroutine brings them back to zero from whatever values they hold.
 */
using UnityEngine;
using System.Collections;

public class SmellEffect : MonoBehaviour {
	
	[SerializeField]
	private ParticleSystem SmokeParticle;	// 匂い演出用の煙Particle

	[SerializeField]
	private ParticleSystem RingParticle;	// 匂い演出用のリングParticle


	private void Awake()
	{

		Initialize();
	}


	private void Initialize()
	{
		SmokeParticle.startLifetime = 0;
		RingParticle.startLifetime = 0;
	}

	/// <summary>
	/// 匂い演出開始
	/// </summary>
	/// <returns>The start animation.</returns>
	public IEnumerator SmellEffectStartAnimation(float _distance)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// A distance of 275 gives a rate of 0.5, so the smoke lifetime reaches 1 s and the ring
		// lifetime 1.5 s.
		float enemyDistRate = _distance / 550.0f;
		float edSmokeLifetime = 2.0f * enemyDistRate;
		float edRingLifetime = 3.0f * enemyDistRate;
		//	Fade In
		yield return StartCoroutine( NORVIRIX.Fade.FloatFade( (_t) => {
			SmokeParticle.startLifetime = NikuEase.Lerp( 0, edSmokeLifetime, _t, NikuEase.EASING.Linear);
			RingParticle.startLifetime = NikuEase.Lerp( 0, edRingLifetime, _t, NikuEase.EASING.Linear);
		}, 0.3f ));

		// The start coroutine keeps running for 1.5 s after the 0.3 s ramp before it returns.
		yield return this.WaitForFixedSeconds(1.5f);
	}

	/// <summary>
	/// 匂い演出終了
	/// </summary>
	/// <returns>The end animation.</returns>
	public IEnumerator SmellEffectEndAnimation()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// The current values are read so the fade-out starts from wherever the fade-in ended.
		float stSmokeLifetime = SmokeParticle.startLifetime;
		float stRingLifetime = RingParticle.startLifetime;
		//	Fade Out
		yield return StartCoroutine( NORVIRIX.Fade.FloatFade( (_t) => {
			SmokeParticle.startLifetime = NikuEase.Lerp( stSmokeLifetime, 0, _t, NikuEase.EASING.Linear);
			RingParticle.startLifetime = NikuEase.Lerp( stRingLifetime, 0, _t, NikuEase.EASING.Linear);
		}, 0.3f ));

	}
}
