/*
 * Scales a smoke effect to a given radius and, when stopped, halts its emitter and fades out the
 * sprite.
 */
using System.Collections;
using UnityEngine;
using Beltelio.Scene;

public class SanzaruSmoke : BaseScript
{
	[SerializeField]
	private float baseRadius;

	[SerializeField]
	private Transform scaler;

	[SerializeField]
	private ParticleSystem continuousSmoke;

	[SerializeField]
	private UISprite smokeSprite;

	public void Setup(float _radius)
	{
		// A radius of 150 with baseRadius 100 gives scale 1.5; baseRadius must be nonzero.
		float scale = _radius / baseRadius;
		scaler.localScale = Vector3.one * scale;
	}

	public IEnumerator StopSmoke()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		continuousSmoke.Stop();

		yield return NORVIRIX.Fade.FloatFade((_t) =>
		{
			smokeSprite.alpha = NikuEase.Lerp(1f, 0f, _t, NikuEase.EASING.Linear);
		}, 1.2f);
	}
}
