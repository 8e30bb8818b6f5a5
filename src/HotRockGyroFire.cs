/*
 * Controls fire particle effects: a trail toggled by FireTrailOn and FireTrailOff, and four swirl
 * systems started together by FireWrap. Reset stops and clears all five.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Beltelio.Scene;
using NORVIRIX;

public class HotRockGyroFire : BaseScript
{
	// 尻尾の炎
	[SerializeField]
	private ParticleSystem fireTrail;

	// 渦巻き炎
	[SerializeField]
	private ParticleSystem backFireWrap;			// 後ろ側
	[SerializeField]
	private ParticleSystem frontMiddleFireWrap;		// 前側・中央
	[SerializeField]
	private ParticleSystem frontLeftFireWrap;		// 前側・左
	[SerializeField]
	private ParticleSystem frontRightFireWrap;		// 前側・右

	public void Reset()
	{
		fireTrail.Stop();
		fireTrail.Clear();
		backFireWrap.Stop();
		backFireWrap.Clear();

		frontMiddleFireWrap.Stop();
		frontMiddleFireWrap.Clear();
		frontLeftFireWrap.Stop();
		frontLeftFireWrap.Clear();
		frontRightFireWrap.Stop();
		frontRightFireWrap.Clear();
	}

	/// <summary>
	/// 尻尾の炎が出始める
	/// </summary>
	public void FireTrailOn()
	{
		// Clearing before Play removes leftover particles, so a restart begins empty.
		fireTrail.Clear();
		fireTrail.Play();
	}

	/// <summary>
	/// 尻尾の炎が消える
	/// </summary>
	public void FireTrailOff()
	{
		fireTrail.Stop();
		fireTrail.Clear();
	}

	/// <summary>
	/// 火の渦
	/// </summary>
	public void FireWrap(Action onFinish)
	{
		// Returns at once; the coroutine starts the swirls.
		StartCoroutine(FireWrapCoroutine(onFinish));
	}

	/// <summary>
	/// onFinish is invoked after the wait at the end of this coroutine.
	/// </summary>
	IEnumerator FireWrapCoroutine(Action onFinish)
	{
		backFireWrap.Clear();
		backFireWrap.Play();
		frontMiddleFireWrap.Clear();
		frontMiddleFireWrap.Play();
		frontLeftFireWrap.Clear();
		frontLeftFireWrap.Play();
		frontRightFireWrap.Clear();
		frontRightFireWrap.Play();

		// onFinish runs 0.4 s after the swirls start, while they keep playing; here only Reset
		// stops them.
		yield return this.WaitForFixedSeconds(0.4f);

		if (onFinish != null)
		{
			onFinish();
		}
	}
}
