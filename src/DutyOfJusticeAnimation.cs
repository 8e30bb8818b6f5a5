/*
 * Pops scaleBase open, plays a sound and shakes an object. Init must run before Play so the scale
 * starts at zero.
 */
using UnityEngine;
using System.Collections.Generic;

public class DutyOfJusticeAnimation : Beltelio.Scene.BaseScript
{
	[SerializeField]
	private Transform scaleBase;
	[SerializeField]
	private Transform bubbleScaleBase;
	[SerializeField]
	MotionObject shakeObj;

	public override void Init()
	{
		scaleBase.localScale = Vector3.zero;
		bubbleScaleBase.localScale = Vector3.one;		
	}
	
	/// <summary>
	/// scaleBase grows from 0 to 1 over 0.3 s with a cubic-out ease. The shake then runs for 0.4 s
	/// of fixed time, and a 0.3 s hold follows before the coroutine ends. Total is about 1 s.
	/// </summary>
	public System.Collections.IEnumerator Play()
	{		
		yield return YieldInstructionCache.WaitForFixedUpdate;
		yield return NORVIRIX.Fade.FloatFade((_t) =>
		{			
			scaleBase.localScale =
				NikuEase.Lerp(Vector3.zero, 
							  Vector3.one, 
							  _t, 
							  NikuEase.EASING.CubicOut);
		},0.3f,false);

		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_60,1.0f);
		shakeObj.ShakeLoop(10.0f,0.01f);
		yield return this.WaitForFixedSeconds(0.4f);
		shakeObj.ShakeStop();
		yield return this.WaitForFixedSeconds(0.3f);
	}
}
