/*
 * Plays two ring sprites that expand and fade, the second starting a set delay after the first,
 * each with its own serialized timings and scales. Init resets both rings to zero scale and full
 * alpha and then starts Play at once, so the Play context menu entry, which is bound to Init, both
 * resets and plays. PlayWave picks one ring's settings by its bool and runs the shared
 * grow-then-fade sequence.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Beltelio.Scene;
using NORVIRIX;

public class NemesisDriverKaiGround : BaseScript {

	#region Field

	[SerializeField] private UISprite waveOne;
	[SerializeField] private UISprite waveTwo;

	[SerializeField] private float waveOneAnimationTime = 0.3f;
	[SerializeField] private float waveOneDelayBeforeFadeOut = 0.2f;
	[SerializeField] private float waveOneStartScale = 1.0f;
	[SerializeField] private float waveOneFinalScale = 1.2f;

	[SerializeField] private float waveTwoDelayTime = 0.3f;
	[SerializeField] private float waveTwoAnimationTime = 0.3f;
	[SerializeField] private float waveTwoDelayBeforeFadeOut = 0.2f;
	[SerializeField] private float waveTwoStartScale = 1.0f;
	[SerializeField] private float waveTwoFinalScale = 1.2f;

	#endregion

	#region Method

	[ContextMenu("Play")]
	public override void Init() {
		base.Init();
		waveOne.transform.localScale = Vector3.zero;
		waveOne.alpha = 1f;
		waveTwo.transform.localScale = Vector3.zero;
		waveTwo.alpha = 1f;
		StartCoroutine(Play());
	}

	/// <summary>
	/// Wave one runs unawaited while this waits waveTwoDelayTime. Wave two is then awaited,
	/// followed by wave one, so Play ends only once both rings are done.
	/// </summary>
	public IEnumerator Play() {
		yield return YieldInstructionCache.WaitForFixedUpdate;
		Coroutine waveOneCo = StartCoroutine(PlayWave(true));
		yield return this.WaitForFixedSeconds(waveTwoDelayTime);
		yield return StartCoroutine(PlayWave(false));
		yield return waveOneCo;
	}

	// 以下アニメ処理

	private IEnumerator PlayWave(bool isFirstWave) {
		yield return YieldInstructionCache.WaitForFixedUpdate;
		var wave = isFirstWave ? waveOne : waveTwo;
		var waveAnimationTime = isFirstWave ? waveOneAnimationTime : waveTwoAnimationTime;
		var waveDelayBeforeFadeOut = isFirstWave ? waveOneDelayBeforeFadeOut : waveTwoDelayBeforeFadeOut;
		var waveStartScale = isFirstWave ? waveOneStartScale : waveTwoStartScale;
		var waveFinalScale = isFirstWave ? waveOneFinalScale : waveTwoFinalScale;

		// The ring jumps from zero to its start scale and then eases toward the final scale; with
		// the defaults that is 1.0 → 1.2 over 0.3 s.
		Vector3 startScale = Vector3.one * waveStartScale;
		Vector3 finalScale = Vector3.one * waveFinalScale;
		wave.transform.localScale = startScale;
		yield return YieldInstructionCache.WaitForFixedUpdate;
		Coroutine waveCo = StartCoroutine(Fade.FloatFade(
			_t => wave.transform.localScale = NikuEase.Lerp(startScale, finalScale
				, _t, NikuEase.EASING.QuadOut)
			, waveAnimationTime, false));
		// The fade begins after the delay and lasts the animation time minus that delay, so the
		// scale and fade end together. With the defaults the ring grows for 0.2 s, then fades for
		// 0.1 s while still growing.
		yield return this.WaitForFixedSeconds(waveDelayBeforeFadeOut);
		yield return Fade.FloatFade(
			_t => wave.alpha = NikuEase.Lerp(1f, 0f, _t, NikuEase.EASING.QuadOut)
			, waveAnimationTime - waveDelayBeforeFadeOut, false);
		yield return waveCo;
	}
	#endregion
}
