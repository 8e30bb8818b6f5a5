/*
 * Bobs the head transform up and down a given number of times over a duration, playing a sound
 * with each bob, and returns the head to the origin at the end; BodyTransform is not touched here.
 */
using System.Collections;
using UnityEngine;
using NORVIRIX;
using Beltelio;
using Beltelio.Scene;

public class PhoenixChuckleAnimation : MonoBehaviour {
	#region Field

	[SerializeField]
	protected Transform HeadTransform;

	[SerializeField]
	protected Transform BodyTransform;

	[SerializeField]
	protected float minY = -5.0f;

	[SerializeField]
	protected float maxY = 5.0f;

	#endregion

	#region Method

	public IEnumerator ChuckleAnimation(int waveNum, float duration) {
		// Each bob gets duration / waveNum, split into two thirds of motion and one third of
		// stillness. For example, 3 bobs over 1.5 s give 0.333 s of motion and 0.167 s of pause
		// each.
		float durationPerWave = duration / waveNum;
		float durationVar = durationPerWave / 3;
		for(int ii = 0; ii < waveNum; ++ii) {
			Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_143, 1.0f);
			yield return Fade.FloatFade(
				_t => {
					var y = NikuEase.LerpWave(maxY, minY, _t, NikuEase.EASINGWAVE.QuadOutInWave);
					// Only y is driven; converting the Vector2 sets the head's x and z to 0.
					HeadTransform.localPosition = Vector2.up * y;
				}
				, durationVar * 2.0f, false);
			yield return this.WaitForFixedSeconds(durationVar);
		}
		HeadTransform.localPosition = Vector2.zero;
	}
	#endregion
}
