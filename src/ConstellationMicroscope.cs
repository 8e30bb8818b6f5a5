/*
 * Scales a two-part sprite rig up, slides its upper half open and closed, and plays a scan
 * particle burst between those moves. Init sets the small closed pose, and the coroutines are
 * meant to run in the order ToMicroscope, PrepareScan, Scan and FinishScan, because each lerp
 * starts from the pose the previous one left. SetUserScale changes initialScale, which Init,
 * ToMicroscope and FinishScan all read, so it must run before Init to change the starting size.
 */
using System.Collections;
using Beltelio;
using Beltelio.Scene;
using UnityEngine;
using NORVIRIX;

/// <summary>
/// 【NMT・殺人なき世界】親方と一騎打ち（倒せず）
/// </summary>
public class ConstellationMicroscope : BaseScript {

	#region Varables

	#region Inspector
	[SerializeField] private Transform scaleBase;
	[SerializeField] private Transform upperBase;
	[SerializeField] private UISprite upperPart;
	[SerializeField] private UISprite lowerPart;
	[SerializeField] private ParticleSystem scanEffect;
	#endregion

	private float initialScale = 0.5f;
	private float upPos = 100f;
	private float downPos = 70f;

	#endregion

	/// <summary>
	/// The base scale is 2 / _scale, so a _scale of 4 gives 0.5 and a _scale of 1 gives 2.
	/// </summary>
	public void SetTargetScale(float _scale) {
		var restrictScaler = 2.0f / _scale;
		scaleBase.localScale = Vector3.one * restrictScaler;
	}

	/// <summary>
	/// The result works out to _scale / 4: a _scale of 2 gives the default 0.5, and a _scale of 1
	/// gives 0.25.
	/// </summary>
	public void SetUserScale(float _scale) {
		var restrictScaler = 2.0f / _scale;
		initialScale = 0.5f / restrictScaler;
	}

	public override void Init() {
		base.Init();

		upperPart.depth = 101;

		// The rig starts at initialScale with the upper part lowered to downPos, which matches the
		// start values of the ToMicroscope lerps.
		transform.localScale = Vector3.one * initialScale;
		upperBase.localPosition = Vector3.up * downPos;

		scanEffect.Stop();
		scanEffect.Clear();
		scanEffect.gameObject.SetActive(false);
	}

	public IEnumerator ToMicroscope() {
		// 1frame前に出てくるとおかしいので、位置設定は一度待つ
		yield return YieldInstructionCache.WaitForFixedUpdate;

		yield return Fade.FloatFade((_t) => {

			// Scale eases QuadOut while the upper base moves linearly, because the second Lerp
			// gets no easing argument.
			transform.localScale = NikuEase.Lerp(Vector3.one * initialScale, Vector3.one, _t, NikuEase.EASING.QuadOut);
			upperBase.localPosition = NikuEase.Lerp(Vector3.up * downPos, Vector3.up * upPos, _t);

		}, 0.7f);
		// The depth is raised only after the rig is fully expanded, and FinishScan puts it back to
		// 101 before shrinking.
		upperPart.depth = 105;

		yield return YieldInstructionCache.WaitForFixedUpdate;
	}

	public IEnumerator PrepareScan() {
		yield return YieldInstructionCache.WaitForFixedUpdate;
		yield return Fade.FloatFade((_t) => {
			upperBase.localPosition = NikuEase.Lerp(Vector3.up * upPos, Vector3.up * downPos, _t);
		}, 0.5f);
	}

	public IEnumerator Scan() {
		yield return YieldInstructionCache.WaitForFixedUpdate;
		scanEffect.gameObject.SetActive(true);
		scanEffect.Play();
		yield return this.WaitForFixedSeconds(1.5f);
		scanEffect.Stop();
		yield return this.WaitForFixedSeconds(.3f);
	}

	public IEnumerator FinishScan() {
		yield return YieldInstructionCache.WaitForFixedUpdate;

		yield return Fade.FloatFade((_t) => {
			upperBase.localPosition = NikuEase.Lerp(Vector3.up * downPos, Vector3.up * upPos, _t);
		}, 0.3f);

		upperPart.depth = 101;
		yield return YieldInstructionCache.WaitForFixedUpdate;

		yield return Fade.FloatFade((_t) => {
			transform.localScale = NikuEase.Lerp(Vector3.one, Vector3.one * initialScale, _t, NikuEase.EASING.QuadOut);
		}, 0.3f);
	}
}
