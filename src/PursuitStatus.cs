/*
 * On enable, the target starts invisible at 1.5x scale. Over 0.3s it fades in with a cubic
 * ease-out while shrinking to normal size with a quad ease-out, then it fades back out over 0.2s.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using NORVIRIX;

public class PursuitStatus : Beltelio.Scene.BaseScript
{
	[SerializeField] ColorObject		targetColor = null;

	//---------------------------------------------------------
	// componentからみのため
	public override void	OnEnable()
	{
		base.OnEnable();
		AnimationPlay();
	}

	// アニメの再生
	private void AnimationPlay()
	{
		targetColor.alpha = 0.0f;
		targetColor.gameObject.transform.localScale = new Vector3(1.5f,1.5f,1);
		StartCoroutine(_Target());
	}

	private IEnumerator _Target()
	{
		targetColor.alpha = 0.0f;
		yield return Fade.FloatFade(
			_t => {
				targetColor.alpha = NikuEase.Lerp(0f,1f,_t,NikuEase.EASING.CubicOut);
				targetColor.gameObject.transform.localScale = NikuEase.Lerp(new Vector3(1.5f,1.5f,1),Vector3.one,_t,NikuEase.EASING.QuadOut);
			},
			0.3f);
		// The fade-out starts only once the 0.3s fade-in has finished.
		targetColor.ChangeAlpha(0f,0.2f,null);
	}

	//---------------------------------------------------------
}
