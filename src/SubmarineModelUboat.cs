/*
 * Controls a submarine model's facing, a splash sprite that fades in, and a trail effect. Init
 * hides both effects, and the other methods reveal them when called.
 */
using System.Collections;
using NORVIRIX;
using Beltelio.Scene;
using UnityEngine;

public class SubmarineModelUboat : BaseScript
{
	[SerializeField]
	private Transform BaseTransform;
	
	[SerializeField]
	private GameObject TrailEffect;
	
	[SerializeField]
	private UISprite SplashSprite;
	
	public override void Init()
	{
		if (TrailEffect != null)
		{
			TrailEffect.SetActive(false);
		}
		if (SplashSprite != null)
		{
			SplashSprite.alpha = 0f;
		}
	}
	
	/// <summary>
	/// Flips the model horizontally when it enters from the left.
	/// </summary>
	public void Setup(bool _isLeftIn)
	{
		BaseTransform.localScale = ((!_isLeftIn) ? Vector3.one : new Vector3(-1f, 1f, 1f));
	}
	
	/// <summary>
	/// Raises the splash from transparent to opaque over 0.15 s.
	/// </summary>
	public IEnumerator SplashFadeIn()
	{
		yield return Fade.FloatFade(delegate(float _t)
		{
			SplashSprite.alpha = NikuEase.Lerp(0f, 1f, _t);
		}, 0.15f, false);
	}
	
	public void CallTrailEffect()
	{
		TrailEffect.SetActive(true);
	}
}
