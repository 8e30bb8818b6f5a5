/*
 * Plays a scripted sequence for a cassette-player character. The open player stretches, the body
 * rises, the arm bends three times, the player snaps shut with a shake, dark lines appear, and a
 * figure grows in and then shrinks away. Init sets the closed state and hides the figure.
 * Animation swaps to the open player at its start and back to the closed one midway. Sound effects
 * fire at fixed points through the SoundManagerUI singleton. Most steps are awaited, but the shake
 * and the figure's exit run as separate coroutines.
 */
using UnityEngine;
using System.Collections;
using NORVIRIX;
using Beltelio;

// すてかせ　将軍の特殊演技
public class SutekaseShogun : MonoBehaviour
{
	/*
	 * Components
	 */
	[SerializeField]
	protected Transform		BaseTransform;
	[SerializeField]
	protected Transform		ArmTransform;
	[SerializeField]
	protected Transform		OpenCasette;
	[SerializeField]
	protected GameObject	ClosedCasette;
	[SerializeField]
	protected UIWidget		AkumaShogun;
	[SerializeField]
	protected ParticleSystem	DarkLine;

	public void Init()
	{
		AkumaShogun.alpha = 0;
		OpenCasette.gameObject.SetActive (false);
		ClosedCasette.SetActive (true);
	}

	public IEnumerator Animation()
	{
		OpenCasette.gameObject.SetActive (true);
		ClosedCasette.SetActive (false);
		Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_35, 1.0f);
		// 手が縦に伸びる
		yield return Fade.FloatFade ((_t) => {
			// The x scale follows a wave between 1 and 0.8 over 0.3 s, while y stays at 1.
			var tmpScale = NikuEase.LerpWave(1, 0.8f, _t, NikuEase.EASINGWAVE.QuadOutInWave, 1, 0);
			OpenCasette.localScale = new Vector2(tmpScale, 1);
		}, 0.3f, false);

		yield return this.WaitForFixedSeconds (0.2f);

		// 胴体が上がる
		yield return Fade.FloatFade ((_t) => {
			var tmpYoffset = NikuEase.LerpWave(0, 70, _t, NikuEase.EASINGWAVE.QuadOutInWave, 1, 0);
			// Assigning only a y offset from a Vector2 also sets x and z to 0.
			BaseTransform.localPosition = Vector2.up * tmpYoffset;
		}, 0.2f, false);

		yield return this.WaitForFixedSeconds (0.2f);

		// 指３回曲げる
		for (int i = 0; i < 3; i++)
		{
			Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_134, 1.0f);
			yield return Fade.FloatFade ((_t) => {
				// Each bend gets stronger and quicker. For i = 0, 1, 2 the scale dips toward 0.97,
				// 0.94 and 0.91, the arm turns toward 20°, 25° and 30°, and the step lasts 0.3,
				// 0.25 and 0.2 s.
				var tmpScale = NikuEase.LerpWave(1, 0.97f - (i * 0.03f), _t, NikuEase.EASINGWAVE.QuadOutInWave, 1, 0);
				OpenCasette.localScale = new Vector2(tmpScale, 1);
				var tmpRotation = NikuEase.LerpWave(0, 20 + 5 * i, _t, NikuEase.EASINGWAVE.QuadOutInWave, 1, 0);
				ArmTransform.localRotation = Quaternion.Euler(Vector3.forward * tmpRotation);
			}, 0.3f - (0.05f * i), false);

			yield return this.WaitForFixedSeconds (0.1f);
		}
		yield return this.WaitForFixedSeconds (0.3f);

		// 指が一瞬弾く感じに開く
		yield return Fade.FloatFade ((_t) => {
			var tmpScale = NikuEase.Lerp(1, 0.8f, _t, NikuEase.EASING.QuadOut);
			OpenCasette.localScale = new Vector2(tmpScale, 1);
			var tmpRotation = NikuEase.Lerp(0, 30, _t, NikuEase.EASING.QuadOut);
			ArmTransform.localRotation = Quaternion.Euler(Vector3.forward * tmpRotation);
		}, 0.1f, false);
		Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_25, 1.0f);

		// The open player is swapped out right after the flick, so the shake below moves the
		// closed one.
		OpenCasette.gameObject.SetActive (false);
		ClosedCasette.SetActive (true);

		// 揺れる
		StartCoroutine (ShakeAnimation (0.2f, 4, 8.0f));

		// 指が戻る
		yield return Fade.FloatFade ((_t) => {
			var tmpRotation = NikuEase.Lerp(30, 0, _t, NikuEase.EASING.QuadOut);
			ArmTransform.localRotation = Quaternion.Euler(Vector3.forward * tmpRotation);
		}, 0.1f, false);

		yield return this.WaitForFixedSeconds (0.1f);

		// 黒線が出る
		DarkLine.Play();
		yield return this.WaitForFixedSeconds (0.2f);

		// 暗黒渋郎が登場
		Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_159, 1.0f);
		yield return Fade.FloatFade ((_t) => {
			AkumaShogun.alpha = NikuEase.Lerp(0, 1, _t, NikuEase.EASING.QuadOut);
			var tmpScale = NikuEase.Lerp(0, 1.3f, _t, NikuEase.EASING.QuadOut);
			AkumaShogun.transform.localScale = Vector2.one * tmpScale;
		}, 0.6f, false);

		yield return this.WaitForFixedSeconds (1f);

		// 暗黒渋郎が退場
		StartCoroutine(Fade.FloatFade ((_t) => {
			AkumaShogun.alpha = NikuEase.Lerp(1, 0, _t, NikuEase.EASING.QuadOut);
			var tmpScale = NikuEase.Lerp(1.3f, 0, _t, NikuEase.EASING.QuadIn);
			AkumaShogun.transform.localScale = Vector2.one * tmpScale;
		}, 0.3f, false));

		// The exit fade is not awaited. The method waits only 0.2 s of its 0.3 s, plays the last
		// sound, and returns while the figure is still shrinking.
		yield return this.WaitForFixedSeconds (0.2f);

		Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_47, 1.0f);
	}

	/// <summary>
	/// Shakes the body and closed player together in stepCount steps of duration/stepCount seconds, 0.05 s each
	/// here, with power down 20% per step, then puts both back in place.
	/// </summary>
	private IEnumerator ShakeAnimation(float duration, int stepCount, float power)
	{
		// 元の位置を保存する
		Vector3 bodyOriginalPos = BaseTransform.localPosition;
		Vector3 doorOriginalPos = ClosedCasette.transform.localPosition;
		for (int i = 0; i < stepCount; i++)
		{
			// Each step picks a random sign per axis. The int Random.Range(0, 100) excludes 100,
			// and even values give +1.
			int x = Random.Range(0, 100) % 2 == 0 ? 1 : -1;
			int y = Random.Range(0, 100) % 2 == 0 ? 1 : -1;
			yield return StartCoroutine(
				Fade.FloatFade(_t =>
				{
					// Within each step, the offset rises and falls along a linear wave and is then
					// eased. Both transforms get the same offset from their saved origins.
					var val = NikuMath.LerpWave(0, 1, _t, NikuMath.EASINGWAVE.LinearWave);
					var Offset = NikuEase.Lerp(0, power, val, NikuEase.EASING.ElasticInOut);
					BaseTransform.localPosition
						= bodyOriginalPos + new Vector3(Offset * x, Offset * y);
					ClosedCasette.transform.localPosition
						= doorOriginalPos + new Vector3(Offset * x, Offset * y);
				}, duration/stepCount, false)
			);
			power *= 0.8f;
		}
		// Restoring the saved positions removes whatever offset the last step left behind.
		BaseTransform.localPosition = bodyOriginalPos;
		ClosedCasette.transform.localPosition = doorOriginalPos;
	}
}
