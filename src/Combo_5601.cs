/*
 * Shows a bar built from base, middle and top sprites. Rank sets the middle length and moves the
 * top to its end, Show and Hide stretch the object vertically, and StartMovement shakes the base
 * up and down until StopMovement. SetScale must run before Show or Hide, since both read minScale
 * and maxScale.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using NORVIRIX;
using Holoville.HOTween;

public class Combo_5601 : Beltelio.Scene.BaseScript
{
	[SerializeField]
	UISprite Base;

	[SerializeField]
	UISprite Middle;

	[SerializeField]
	UISprite Top;

	public const int BasePlusTopLength = 59;
	public const int MiddleLength = 11;
	public static readonly Vector3 TopBasicPosition = Vector3.up;
	public const float ShowHideTime = 0.2f;
	public const float OscilationTime = 0.1f;
	public const float MaxMovement = 25f;

	public static readonly Dictionary<int, int> RankToMiddleMultiplierDictionary = new Dictionary<int, int>() { {1, 4}, {2, 7}, {3, 10}, {4, 14} };

	public int Rank
	{
		set
		{
			// Rank 3 gives 11 × 10 = 110, so the middle becomes 90 by 110 and the top sits at y
			// 111; a rank outside 1 to 4 throws KeyNotFoundException.
			int distZ = MiddleLength*RankToMiddleMultiplierDictionary[ value ];
			Middle.SetDimensions( 90, distZ );
			Top.transform.localPosition = TopBasicPosition + (Vector3.up * distZ);
		}
	}

	public Vector3 maxScale = Vector3.zero;
	public Vector3 minScale = Vector3.zero;
	
	public void SetScale( float scale )
	{
		maxScale = new Vector3(scale, scale, 1.0f);
		// Min and max differ only in Y, so Show and Hide change height only.
		minScale = new Vector3(scale, 0.0f, 1.0f);
		gameObject.transform.localScale = minScale;
	}
	
	public Coroutine Show()
	{
		return StartCoroutine(Show_Inner());
	}

	private IEnumerator Show_Inner()
	{
		yield return StartCoroutine(Fade.FloatFade((_t) =>{
			float t = Fade.Lerp(0.0f, 1.4f, _t, Easing.Linear);
			Vector3 pos = minScale;
			// t runs up to 1.4 but is reflected above 1.2, so height overshoots to 1.44 × scale at
			// t 1.2 and settles back to exactly scale when t reaches 1.4.
			if(t > 1.2f) t = 2.4f - t;
			var added = (maxScale-minScale);
			pos += added*(float) Math.Pow(t, 2);
			gameObject.transform.localScale = pos;
		}, ShowHideTime, false));
	}
	
	public Coroutine Hide()
	{
		return StartCoroutine(Hide_Inner());
	}

	private IEnumerator Hide_Inner()
	{
		yield return StartCoroutine(Fade.FloatFade((_t) =>{
			Vector3 pos = Fade.Lerp(maxScale, minScale, _t, Easing.QuadOut);
			gameObject.transform.localScale = pos;
		}, ShowHideTime, false));
	}

	public bool isMoving = false;

	public Coroutine StartMovement()
	{
		return StartCoroutine(StartMovement_Inner());
	}

	private IEnumerator StartMovement_Inner()
	{
		isMoving = true;
		
		Vector3 startPos = gameObject.transform.localPosition;
		Vector3 goesUp = startPos + (Vector3.up * MaxMovement);
		Vector3 goesDown = startPos - (Vector3.up * MaxMovement);
		
		// isMoving is checked only after a full up-down pair, so StopMovement takes effect up to
		// 0.2 s later and leaves the base at goesDown.
		while(isMoving)
		{
			yield return StartCoroutine(HOTween.To(Base.transform, OscilationTime, new TweenParms().Prop("localPosition", goesUp)).WaitForCompletion());
			yield return StartCoroutine(HOTween.To(Base.transform, OscilationTime, new TweenParms().Prop("localPosition", goesDown)).WaitForCompletion());
		}
	}
	
	public void StopMovement()
	{
		isMoving = false;
	}
}
