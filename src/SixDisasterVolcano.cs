/*
 * Animates a volcano made of a moving Main transform, a spinning RotationTransform, a cover sprite
 * and a widget. Appear, Shake, Erupt and Fade each run as a coroutine on this component and return
 * it for the caller to yield on. Appear sways Main along a wave between points 5 units either
 * side, spins and scales it up while a loop sound plays; Shake sways it with a caller-given
 * amplitude. Erupt pulses the scale and hides the cover halfway through while firing a callback,
 * and Fade takes the widget alpha to 0.
 */
using System;
using System.Collections;
using UnityEngine;

public class SixDisasterVolcano : MonoBehaviour
{
	[SerializeField] private Transform   Main;
	[SerializeField] private Transform   RotationTransform;

	[SerializeField] private UISprite    VolcanoSprite;
	[SerializeField] private UISprite    CoverSprite;

	[SerializeField] private UIPanel     VolcanoPanel;
	[SerializeField] private UIWidget     VolcanoWidget;

	public Coroutine Appear(float duration, int rotationNum, float startScale = 0.2f)
	{
		return this.StartCoroutine(this.PlayAppearAnimation(2.0f, 2, startScale));
	}

	private IEnumerator PlayAppearAnimation(float duration, int rotationNum, float startScale = 0.2f)
	{
		// Both end points are offsets from Main's position at the moment the coroutine starts, so
		// the sway is centred there.
		Vector3 leftPos = Main.localPosition + Vector3.left * 5.0f;
		Vector3 rightPos = Main.localPosition + Vector3.right * 5.0f;
		// (1 − √0.5) / 2 ≈ (1 − 0.7071) / 2 ≈ 0.146, passed to LerpWave as its final argument.
		float middleAmp = (1.0f - Mathf.Sqrt(0.5f)) / 2.0f;
		
		this.VolcanoPanel.renderQueue = UIPanel.RenderQueue.StartAt;
		// The panel is moved to the absolute queue 3600 for the appear animation.
		this.VolcanoPanel.startingRenderQueue = 3600;

		// The loop sound starts just before the fade and is stopped right after it completes.
		Beltelio.Singleton<SoundManagerUI>.Instance.PlayLoopSE( SeId.SE_42 );
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade((t) =>
		{			
			Vector3 pos = NikuEase.LerpWave(leftPos, rightPos, t, NikuEase.EASING.QuadOut, NikuEase.EASING.QuadOut, 70f, middleAmp);
			Main.localPosition = pos;

			// Example: rotationNum 2 spins 720 degrees, decelerating with CircuOut.
			float angle = NikuEase.Lerp(0, 360 * rotationNum, t, NikuEase.EASING.CircuOut);
			RotationTransform.localRotation = Quaternion.Euler(Vector3.forward * angle);

			// Scale grows from startScale (0.2 by default) to full size with quad-out easing.
			float scale = NikuEase.Lerp(startScale, 1.0f, t, NikuEase.EASING.QuadOut);
			Main.localScale = Vector3.one * scale;
			
		}, duration, false));
		Beltelio.Singleton<SoundManagerUI>.Instance.StopLoopSE();
	}
	
	public Coroutine Shake(float duration, float amplitude, int waveNum)
	{
		return this.StartCoroutine(this.PlayShake(duration, amplitude, waveNum));
	}

	private IEnumerator PlayShake(float duration, float amplitude, int waveNum)
	{
		Vector3 leftPos = Main.localPosition + Vector3.left * amplitude;
		Vector3 rightPos = Main.localPosition + Vector3.right * amplitude;
		float middleAmp = (1.0f - Mathf.Sqrt(0.5f)) / 2.0f;
		
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade((t) =>
		{
			// CircuIn remaps time first, so the sway starts slowly and speeds up toward the end.
			float timeLerp = NikuEase.Lerp(0, 1.0f, t, NikuEase.EASING.CircuIn);
			Vector3 pos = NikuEase.LerpWave(leftPos, rightPos, timeLerp, NikuEase.EASING.QuadOut, NikuEase.EASING.QuadOut, waveNum, middleAmp);
			Main.localPosition = pos;
			
		}, duration, false));
	}
	
	public Coroutine Erupt(float duration, float erruptScale, Action erruptCallback)
	{
		return this.StartCoroutine(this.PlayEruptAnimation(duration, erruptScale, erruptCallback));
	}

	private IEnumerator PlayEruptAnimation(float duration, float erruptScale, Action erruptCallback)
	{
		GameObject coverObject = this.CoverSprite.gameObject;

		yield return StartCoroutine(NORVIRIX.Fade.FloatFade((t) =>
		{
			// Scale follows LerpWave from 1 toward erruptScale, with 1.0 and 0.0 as its last two
			// arguments.
			float scaleLerp = NikuEase.LerpWave(1.0f, erruptScale, t, NikuEase.EASING.QuadOut, NikuEase.EASING.QuadOut, 1.0f, 0.0f);
			Main.localScale = Vector3.one * scaleLerp;
			
			// The cover is hidden once, the first time t reaches 0.5 while it is active;
			// erruptCallback runs at that moment.
			if (coverObject.activeSelf && t >= 0.5f)
			{
				coverObject.SetActive(false);
				erruptCallback.Call();
			}

		}, duration, false));
	}
	
	public Coroutine Fade(float duration)
	{
		return StartCoroutine(this.FadeAnim(duration));
	}
	
	private IEnumerator FadeAnim(float duration)
	{
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade((t) =>
		{
            // Alpha falls linearly from 1 to 0 and is not restored afterwards.
            this.VolcanoWidget.alpha = NikuEase.Lerp(1.0f, 0.0f, t, NikuEase.EASING.Linear);
		}, duration, false));
	}
}
