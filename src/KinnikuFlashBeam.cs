/*
 * Drives a charge-then-fire beam effect in three coroutine phases that share the same transforms.
 * Init collapses the beam and charge bases to zero scale, restores the beam alpha and hides every
 * charge object. PlayCharge grows the charge base in one step per chargeObjs entry. PlayBeam
 * shrinks the charge from whatever size charging left and expands the beam, and StopBeam squashes
 * and fades the beam out. Each public entry returns its Coroutine so a caller can wait on it
 * before starting the next phase.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using Beltelio;
using Beltelio.Scene;
using NORVIRIX;

public class KinnikuFlashBeam : BaseScript {

	#region Field
	[SerializeField] private Transform beamAnimBase;
	[SerializeField] private ColorObject beamBase;
	[SerializeField] private ParticleSystem beamParticle;
	[SerializeField] private ParticleSystem prepParticle;
	[SerializeField] private Transform chargeBase;
	[SerializeField] private List<GameObject> chargeObjs;
	/// <summary>
	/// Target charge sizes indexed by charge step and multiplied by the character scale.
	/// SetBallScale indexes this with _PlayCharge's loop counter, so it needs at least as many
	/// entries as chargeObjs or the list indexer throws.
	/// </summary>
	private readonly List<Vector3> ballScale = new List<Vector3>() {
		Vector3.one * 0.75f,
		Vector3.one * 1.5f,
	};
	#endregion

	#region Method

	public override void Init() {
		base.Init();
		beamAnimBase.localScale = Vector3.zero;
		beamBase.alpha = 1f;
		beamParticle.StopAndClear();
		prepParticle.StopAndClear();
		chargeBase.localScale = Vector3.zero;
		foreach(var chargeObj in chargeObjs) {
			chargeObj.SetActive(false);
		}
	}

	public Coroutine PlayCharge(float _chrScale) {
		return StartCoroutine(_PlayCharge(_chrScale));
	}

	IEnumerator _PlayCharge(float _chrScale) {
		yield return YieldInstructionCache.WaitForFixedUpdate;
		// The charge sits 70 * 0.56 units above the character, scaled by _chrScale, so a scale of
		// 1 gives 39.2 units up. The particle is moved to the same spot so both line up.
		var pos = Vector3.up * 70f * 0.56f * _chrScale;
		chargeBase.localPosition = pos;
		prepParticle.transform.localPosition = pos;
		for(int ii = 0; ii < chargeObjs.Count; ++ii) {
			prepParticle.Play();
			Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_26, 1.0f);
			yield return this.WaitForFixedSeconds(0.4f);
			// Each growth step runs as its own coroutine and is not awaited, so the loop can end
			// while the last step's 0.3 s tween and SetActive are still running. Because 0.3 s is
			// shorter than the 0.4 s wait, each step finishes before the next one starts.
			StartCoroutine(SetBallScale(ii, _chrScale));
		}
	}

	public Coroutine PlayBeam() {
		return StartCoroutine(_PlayBeam());
	}

	IEnumerator _PlayBeam() {
		yield return YieldInstructionCache.WaitForFixedUpdate;
		Vector3 startScale = chargeBase.localScale;
		yield return Fade.FloatFade(
			_t => chargeBase.localScale = NikuEase.Lerp(startScale, Vector3.zero, _t, NikuEase.EASING.BackIn)
			, 0.25f, false);
		// The beam grows over 0.1 s without being awaited, and the particle starts 0.05 s in,
		// halfway through that growth.
		Coroutine co = StartCoroutine(Fade.FloatFade(
			_t => beamAnimBase.localScale = NikuEase.Lerp(Vector3.zero, Vector3.one, _t, NikuEase.EASING.QuadOut)
			, 0.1f, false));
		yield return this.WaitForFixedSeconds(0.05f);
		beamParticle.Play();
	}

	public Coroutine StopBeam() {
		return StartCoroutine(_StopBeam());
	}

	IEnumerator _StopBeam() {
		yield return YieldInstructionCache.WaitForFixedUpdate;
		beamParticle.Stop();
		// Easing toward (0, 1, 0) collapses the beam's width and depth while keeping its height,
		// at the same time as the alpha fades.
		Vector3 finalScale = new Vector3(0f, 1f);
		yield return Fade.FloatFade(
			_t => {
				beamAnimBase.localScale = NikuEase.Lerp(Vector3.one, finalScale, _t, NikuEase.EASING.QuadOut);
				beamBase.alpha = NikuEase.Lerp(1f, 0f, _t, NikuEase.EASING.Linear);
			}
			, 0.2f, false);
	}

	IEnumerator SetBallScale(int _index, float _chrScale) {
		yield return YieldInstructionCache.WaitForFixedUpdate;
		// Each tween starts from the current scale, so the steps compound. With _chrScale 2 the
		// charge goes 0 → 1.5 → 3.
		Vector3 curScale = chargeBase.localScale;
		Vector3 nextScale = ballScale[_index] * _chrScale;
		yield return Fade.FloatFade(
			_t => chargeBase.localScale = NikuEase.Lerp(curScale, nextScale, _t, NikuEase.EASING.BackOut)
			, 0.3f, false);
		chargeObjs[_index].SetActive(true);
	}
	#endregion
}
