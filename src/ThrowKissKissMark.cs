/*
 * Animates a kiss-mark sprite with its particle systems. Init hides the mark and stops and clears
 * all particles. Kiss places the mark at a random spot and tilt, starts the particles, and pops
 * the mark in over 0.3 s. ClearKiss fades it out. PrepareThrowKiss runs a longer sequence: grow
 * in, hold, shake, then burst out. ShowKiss just sets it fully visible.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Beltelio;
using Beltelio.Scene;

public class ThrowKissKissMark : BaseScript
{
	#pragma warning disable 0414
	[SerializeField]
	private Transform kissMarkBase;
	[SerializeField]
	private UISprite kissMarkSprite;
	[SerializeField]
	private ParticleSystemAdapter particleAdapter;

	public override void Init()
	{
		base.Init();

		kissMarkSprite.alpha = 0f;
		particleAdapter.ForEach(_ps =>
			                        {
			_ps.Stop();
			_ps.Clear();
		});
	}
	#pragma warning restore 0414

	public IEnumerator Kiss()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// A random length from 0 to 50, rotated by a random angle around z, is added to (0, 50).
		// This places the mark somewhere within 50 units of a point 50 units up.
		Vector3 randomOffsetPos = Vector3.up * NikuMath.GetRandFloat(0f, 50f);
		randomOffsetPos = randomOffsetPos.GetZRotated(NikuMath.GetRandFloat(0f, 359f));
		var randomPos = Vector3.up * 50 + randomOffsetPos;
		kissMarkBase.localPosition = randomPos;
		kissMarkSprite.transform.localScale = Vector3.zero;
		// The tilt is random within -45 to 45 degrees, and the scale starts at zero so the BackOut
		// grow below can overshoot past 1 and settle.
		kissMarkSprite.transform.localRotation = Quaternion.AngleAxis(NikuMath.GetRandFloat(-45f, 45f), Vector3.forward);
		particleAdapter.ForEach(_ps =>
		                        {
			_ps.Play();
		});

		yield return NORVIRIX.Fade.FloatFade (_t => 
		                                 {
			kissMarkSprite.alpha = NikuEase.Lerp(0f, 1f, _t, NikuEase.EASING.QuadOut);
			kissMarkSprite.transform.localScale = NikuEase.Lerp(Vector3.zero, Vector3.one, _t, NikuEase.EASING.BackOut);
		},
		0.3f);
	}

	public IEnumerator ClearKiss()
	{
		yield return NORVIRIX.Fade.FloatFade (_t => 
		                                 {
			// Always fades from 1 to 0 over 0.3 s, whatever the alpha was when the call started.
			kissMarkSprite.alpha = NikuEase.Lerp(1f, 0f, _t, NikuEase.EASING.Linear);
		},
		                                 0.3f);
	}

	public IEnumerator PrepareThrowKiss()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		kissMarkSprite.transform.localScale = Vector3.zero;
		kissMarkSprite.alpha = 0f;

		yield return NORVIRIX.Fade.FloatFade (_t => 
		                                 {
			kissMarkSprite.alpha = NikuEase.Lerp(0f, 1f, _t, NikuEase.EASING.QuadOut);
			// The mark fades in and grows to three times its size over 0.5 s, then holds for 0.3
			// s.
			kissMarkSprite.transform.localScale = NikuEase.Lerp(Vector3.zero, Vector3.one * 3f, _t);
		},
		                                 0.5f);

		yield return this.WaitForFixedSeconds(0.3f);

		var amplitude = SimpleTuple.Create(Vector3.left * 5f, Vector3.right * 5f);
		var curPos = kissMarkSprite.transform.localPosition;
		yield return NORVIRIX.Fade.FloatFade (_t =>
		                                 {
			// The mark shakes within 5 units to either side on x for 0.3 s. The base position is
			// saved first and restored afterwards, so the shake leaves no drift.
			var posToAdd = NikuEase.LerpWave(amplitude.Item1, amplitude.Item2, _t, NikuEase.EASINGWAVE.SinOutInWave, 3f);
			kissMarkSprite.transform.localPosition = curPos + posToAdd;
		},
		                                 0.3f);

		kissMarkSprite.transform.localPosition = curPos;

		yield return NORVIRIX.Fade.FloatFade (_t => 
		                                 {
			kissMarkSprite.alpha = NikuEase.Lerp(1f, 0f, _t, NikuEase.EASING.QuadOut);
			// The last 0.4 s blows the mark up from three to ten times its size as it fades out.
			// With the waits, the sequence runs about 1.5 s.
			kissMarkSprite.transform.localScale = NikuEase.Lerp(Vector3.one * 3f, Vector3.one * 10f, _t);
		},
		0.4f);
	}

	public void ShowKiss()
	{
		// Sets alpha only; scale, position and particles keep whatever an earlier call left.
		kissMarkSprite.alpha = 1f;
	}
}
