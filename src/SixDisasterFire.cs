/*
 * Controls a fire effect built from particle systems: a trail switched on and off separately, and
 * four wrap bursts started together. FireWrap restarts the wraps and calls onFinish 0.4 seconds
 * later through the base class's WaitForFixedSeconds. Fade stops the particles and fades
 * MeteorWidget to transparent, while Reset stops and clears all five systems without touching the
 * widget's alpha.
 */
using UnityEngine;
using System.Collections;
using System;

public class SixDisasterFire : Beltelio.Scene.BaseScript
{
	[SerializeField] private ParticleSystem fireTrail;

	[SerializeField] private ParticleSystem backFireWrap;
	[SerializeField] private ParticleSystem frontMiddleFireWrap;
	[SerializeField] private ParticleSystem frontLeftFireWrap;
	[SerializeField] private ParticleSystem frontRightFireWrap;
	
	[SerializeField] private UIWidget   MeteorWidget;

	public float heightMod;
	
	public void Reset()
	{
		// Stop followed by Clear removes live particles at once instead of letting them finish.
		this.fireTrail.Stop();
		this.fireTrail.Clear();
		
		this.backFireWrap.Stop();
		this.backFireWrap.Clear();
		
		this.frontMiddleFireWrap.Stop();
		this.frontMiddleFireWrap.Clear();
		
		this.frontLeftFireWrap.Stop();
		this.frontLeftFireWrap.Clear();

		this.frontRightFireWrap.Stop();
		this.frontRightFireWrap.Clear();
	}
	
	public void FireTrailOn()
	{
		// Clearing before Play restarts the trail from empty, so particles left from an earlier
		// run do not linger.
		this.fireTrail.Clear();
		this.fireTrail.Play();
	}

	public void FireTrailOff()
	{
		this.fireTrail.Stop();
		this.fireTrail.Clear();
	}

	public void FireWrap(Action onFinish)
	{
		StartCoroutine(this.FireWrapCoroutine(onFinish));
	}

	private IEnumerator FireWrapCoroutine(Action onFinish)
	{
		// Every wrap is cleared before it plays, so calling FireWrap again restarts the bursts
		// instead of stacking them.
		this.backFireWrap.Clear();
		this.backFireWrap.Play();

		this.frontMiddleFireWrap.Clear();
		this.frontMiddleFireWrap.Play();

		this.frontLeftFireWrap.Clear();
		this.frontLeftFireWrap.Play();

		this.frontRightFireWrap.Clear();
		this.frontRightFireWrap.Play();
		
		yield return this.WaitForFixedSeconds( 0.4f );

		if ( onFinish != null ) onFinish();
	}
	
	public Coroutine Fade(float duration)
	{
		return StartCoroutine(this.FadeAnim(duration));
	}
	
	private IEnumerator FadeAnim(float duration)
	{
		// The trail is stopped but not cleared, so its live particles finish naturally, while the
		// wraps vanish at once.
		this.fireTrail.Stop();

		this.backFireWrap.Stop();
		this.backFireWrap.Clear();
		
		this.frontMiddleFireWrap.Stop();
		this.frontMiddleFireWrap.Clear();
		
		this.frontLeftFireWrap.Stop();
		this.frontLeftFireWrap.Clear();

		this.frontRightFireWrap.Stop();
		this.frontRightFireWrap.Clear();
		
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade((t) =>
		{
			// Alpha falls linearly from 1 to 0 and stays at 0 afterwards; nothing in this class
			// raises it again.
			this.MeteorWidget.alpha = NikuEase.Lerp(1.0f, 0.0f, t, NikuEase.EASING.Linear);
		}, duration, false));
	}
}
