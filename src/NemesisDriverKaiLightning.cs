/*
 * Plays two waves of lightning bolts, the second starting waveTwoLightningDelayTime after the
 * first. Each wave stretches its list of bolt transforms along y while its ColorObject fades out.
 * Init flattens every bolt, restores both alphas and starts Play, and the Play context menu entry
 * is bound to Init. Play returns only after both waves finish.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Beltelio.Scene;
using NORVIRIX;

public class NemesisDriverKaiLightning : BaseScript {

	#region Field

	[SerializeField] private ColorObject waveOneColor;
	[SerializeField] private List<Transform> waveOneLighting; 
	[SerializeField] private ColorObject waveTwoColor;
	[SerializeField] private List<Transform> waveTwoLightning;

	[SerializeField] private float waveOneLightningMaxLengthScale = 2.0f;
	[SerializeField] private float waveOneLightningAnimationTime = 0.3f;
	[SerializeField] private float waveOneLightningDelayBeforeFadeOut = 0.2f;

	[SerializeField] private float waveTwoLightningDelayTime = 0.1f;
	[SerializeField] private float waveTwoLightningMaxLengthScale = 2.0f;
	[SerializeField] private float waveTwoLightningAnimationTime = 0.3f;
	[SerializeField] private float waveTwoLightningDelayBeforeFadeOut = 0.2f;

	#endregion

	#region Method

	[ContextMenu("Play")]
	public override void Init() {
		base.Init();
		if(waveOneLighting != null) {
			// A scale of (1, 0, 0) keeps each bolt's width but gives it no length, so it stays
			// invisible until stretched.
			waveOneLighting.ForEach(_t => _t.localScale = new Vector3(1f, 0f));
		}
		if(waveTwoLightning != null) {
			waveTwoLightning.ForEach(_t => _t.localScale = new Vector3(1f, 0f));
		}
		waveOneColor.alpha = 1f;
		waveTwoColor.alpha = 1f;
		StartCoroutine(Play());
	}

	public IEnumerator Play() {
		yield return YieldInstructionCache.WaitForFixedUpdate;
		Coroutine waveOneCo = StartCoroutine(PlayLightning(true));
		yield return this.WaitForFixedSeconds(waveTwoLightningDelayTime);
		yield return StartCoroutine(PlayLightning(false));
		yield return waveOneCo;
	}

	IEnumerator PlayLightning(bool isFirstWave) {
		yield return YieldInstructionCache.WaitForFixedUpdate;

		var waveColor = isFirstWave ? waveOneColor : waveTwoColor;
		var waveLightning = isFirstWave ? waveOneLighting : waveTwoLightning;
		var waveAnimationTime = isFirstWave ? waveOneLightningAnimationTime : waveTwoLightningAnimationTime;
		var waveMaxLengthScale = isFirstWave ? waveOneLightningMaxLengthScale : waveTwoLightningMaxLengthScale;
		var waveDelayBeforeFadeOut = isFirstWave ? waveOneLightningDelayBeforeFadeOut : waveTwoLightningDelayBeforeFadeOut;

		// The bolt scale eases from (1, 0) to (1, max), and every bolt in the wave gets the same
		// scale each frame. The default max of 2.0 stretches bolts to twice their authored height.
		var scaleTuple = SimpleTuple.Create(new Vector3(1f, 0f), new Vector3(1f, waveMaxLengthScale));
		Coroutine waveCo = StartCoroutine(Fade.FloatFade(
			_t => {
				var scale = NikuEase.Lerp(scaleTuple.Item1, scaleTuple.Item2, _t, NikuEase.EASING.CubicOut);
				waveLightning.ForEach(_tr => _tr.localScale = scale);
			}
			, waveAnimationTime, false));
		// As with the ground rings, the fade starts after the delay and runs for the rest of the
		// animation time: by default the bolts grow for 0.2 s, then fade for 0.1 s. The fade acts
		// on one ColorObject per wave, not on each bolt.
		yield return this.WaitForFixedSeconds(waveDelayBeforeFadeOut);
		yield return Fade.FloatFade(
			_t => {
				var alpha = NikuEase.Lerp(1f, 0f, _t, NikuEase.EASING.QuadOut);
				waveColor.alpha = alpha;
			}
			, waveAnimationTime - waveDelayBeforeFadeOut, false);
		yield return waveCo;
	}

	#endregion
}
