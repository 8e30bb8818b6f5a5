/*
 * Plays staggered splash sprites whenever the object is enabled: each sprite grows from StartScale
 * to EndScale over MoveTakeTime and fades out during its final 0.1 s. Sprites start NextWaitTime
 * apart in list order. Setup mirrors the splash for entry from the left, and Init restores full
 * alpha and the start scale so the splash can play again.
 */
using System.Collections;
using System.Collections.Generic;
using NORVIRIX;
using Beltelio.Scene;
using UnityEngine;

public class SubmarineModelSplash : BaseScript
{
	[SerializeField]
	private GameObject ParticleEffect;
	
	[SerializeField]
	private Transform BaseSplash;
	
	[SerializeField]
	private List<UISprite> SplashSpriteList;
	
	[SerializeField]
	private Vector3 StartScale;
	
	[SerializeField]
	private Vector3 EndScale;
	
	[SerializeField]
	private float NextWaitTime;
	
	[SerializeField]
	private float MoveTakeTime;
	
	public override void Init()
	{
		if (ParticleEffect != null)
		{
			ParticleEffect.SetActive(false);
		}
		if (SplashSpriteList != null)
		{
			foreach (UISprite splashSprite in SplashSpriteList)
			{
				splashSprite.alpha = 1f;
				splashSprite.transform.localScale = StartScale;
			}
		}
	}
	
	public override void OnEnable()
	{
		base.OnEnable();
		StartCoroutine(AnimationPlay());
	}
	
	public void Setup(bool _isLeftIn)
	{
		// A negative x scale flips the whole splash horizontally when it enters from the left;
		// otherwise the scale is left at 1.
		BaseSplash.localScale = ((!_isLeftIn) ? Vector3.one : new Vector3(-1f, 1f, 1f));
	}
	
	public IEnumerator AnimationPlay()
	{
		List<Coroutine> coroutines = new List<Coroutine>();
		using (List<UISprite>.Enumerator enumerator = SplashSpriteList.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				UISprite splashSprite = enumerator.Current;
				coroutines.Add(StartCoroutine(SplashAnime(splashSprite)));
				yield return this.WaitForFixedSeconds(NextWaitTime);
			}
		}
	}
	
	/// <summary>
	/// The fade is timed to end with the scale tween. With a MoveTakeTime of 0.5, the fade starts
	/// at 0.4 s and ends at 0.5 s, and the coroutine then waits for the scale tween to finish.
	/// </summary>
	public IEnumerator SplashAnime(UISprite _sprite)
	{
		Coroutine scale = StartCoroutine(Fade.FloatFade(delegate(float _t)
		{
			_sprite.transform.localScale = NikuEase.Lerp(StartScale, EndScale, _t, NikuEase.EASING.QuadOut);
		}, MoveTakeTime, false));
		yield return this.WaitForFixedSeconds(MoveTakeTime - 0.1f);
		yield return StartCoroutine(Fade.FloatFade(delegate(float _t)
		{
			_sprite.alpha = NikuEase.Lerp(1f, 0f, _t, NikuEase.EASING.CubicOut);
		}, 0.1f, false));
		yield return scale;
	}
}
