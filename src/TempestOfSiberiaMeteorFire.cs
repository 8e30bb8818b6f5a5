/*
 * Controls a meteor's fire trail and four wrap particle systems. Reset stops and clears all five,
 * and FireTrailOn/Off restart or end the trail from an empty state. FireWrap restarts all four
 * wraps together and calls onFinish 0.4 seconds later through the base class's
 * WaitForFixedSeconds, skipping the call when onFinish is null.
 */
using UnityEngine;
using System.Collections;
using System;

public class TempestOfSiberiaMeteorFire : Beltelio.Scene.BaseScript
{
	[SerializeField] private ParticleSystem fireTrail;
	
	[SerializeField] private ParticleSystem backFireWrap;
	[SerializeField] private ParticleSystem frontMiddleFireWrap;
	[SerializeField] private ParticleSystem frontLeftFireWrap;
	[SerializeField] private ParticleSystem frontRightFireWrap;
	
	public void Reset()
	{
		// Stop followed by Clear makes every particle vanish at once rather than letting them
		// finish.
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
		this.fireTrail.Clear();
		// Clearing first means the trail always restarts empty.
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
		// Clearing each wrap before Play restarts the bursts cleanly when FireWrap is called
		// again.
		this.backFireWrap.Clear();
		this.backFireWrap.Play();

		this.frontMiddleFireWrap.Clear();
		this.frontMiddleFireWrap.Play();

		this.frontLeftFireWrap.Clear();
		this.frontLeftFireWrap.Play();

		this.frontRightFireWrap.Clear();
		this.frontRightFireWrap.Play();
		
		yield return this.WaitForFixedSeconds( 0.4f );

		// onFinish runs only after the 0.4-second wait, not when the wraps start.
		if ( onFinish != null ) onFinish();
	}
}
