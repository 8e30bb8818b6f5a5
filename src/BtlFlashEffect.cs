/*
 * Fades one sprite in and out over a chosen color to flash or cover the view. AnimetionF stays
 * true from each Set call until its coroutine finishes, so callers can poll it for the end. Each
 * Set method picks the color with zero alpha, and a coroutine then drives the sprite's alpha
 * through linear fades after one fixed update.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BtlFlashEffect : MonoBehaviour
{
	[SerializeField]
	private UISprite G_FlashSpr; //フラッシュ用スプライト

	private bool G_AnimetionF;

	public bool AnimetionF
	{
		get
		{
			return G_AnimetionF;
		}
	}
	void Awake()
	{
		G_AnimetionF = false;
		// Hidden until a flash or fade starts.
		G_FlashSpr.enabled = false;
	}
	// Use this for initialization
	void Start()
	{

	}
	
	// Update is called once per frame
	void Update()
	{

	}

	public void SetWhiteFlash(float _time)
	{
		G_AnimetionF = true;
		G_FlashSpr.color = new Color(1f,1f,1f,0f);
		StartCoroutine(_Flash(_time));
	}

	public void SetBlackFlash(float _time)
	{
		G_AnimetionF = true;
		G_FlashSpr.color = new Color(0f,0f,0f,0f);
		StartCoroutine(_Flash(_time));
	}

	private IEnumerator _Flash(float _time)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		G_FlashSpr.enabled = true;

		// Alpha rises to full over the first half of _time and falls back over the second half.
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
		                                               { 
				G_FlashSpr.alpha = NORVIRIX.Fade.Lerp(0 , 1, _t, NORVIRIX.Easing.Linear);
			}, _time/2, false));

		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
		                                               { 
				G_FlashSpr.alpha = NORVIRIX.Fade.Lerp(1, 0, _t, NORVIRIX.Easing.Linear);
			}, _time/2, false));

		G_FlashSpr.enabled = true;
		G_AnimetionF = false;

		yield break;
	}

	public void SetWhiteFadeOut(float _time)
	{
		G_AnimetionF = true;
		G_FlashSpr.color = new Color(1f,1f,1f,0f);
		StartCoroutine(_Fade(_time,true));
	}

	public void SetBlackFadeOut(float _time)
	{
		G_AnimetionF = true;
		G_FlashSpr.color = new Color(0f,0f,0f,0f);
		StartCoroutine(_Fade(_time,true));
	}

	/// <summary>
	/// Keeps the color left by the last fade-out and takes it from opaque to clear.
	/// </summary>
	public void SetFadeIn(float _time)
	{
		G_AnimetionF = true;
		StartCoroutine(_Fade(_time ,false));
	}

	private IEnumerator _Fade(float _time , bool _dir)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		G_FlashSpr.enabled = true;
		// True brings alpha from 0 to 1 and leaves the sprite opaque; false takes it from 1 to 0.
		if (_dir)
		{
			yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
			                                               { 
					G_FlashSpr.alpha = NORVIRIX.Fade.Lerp(0 , 1, _t, NORVIRIX.Easing.Linear);
				}, _time, false));

		}
		else
		{
			yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
			                                               { 
					G_FlashSpr.alpha = NORVIRIX.Fade.Lerp(1, 0, _t, NORVIRIX.Easing.Linear);
				}, _time, false));

			G_FlashSpr.enabled = true;
		}

		G_AnimetionF = false;

		yield break;
	}

	

}
