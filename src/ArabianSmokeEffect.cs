/*
 * Plays a fist-and-smoke effect that pops in, holds until told to fade, then fades out. The
 * forward coroutine grows the fist to full scale and fades its sprite in over 0.1s. It then polls
 * each fixed update until StartFadeOut or SkipForward sets isStartFadeOut, and fades the sprite
 * out over 0.3s. ResetForward must run before a replay, because it clears that flag and puts scale
 * and alpha back to zero.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Beltelio;
using Beltelio.Scene;

internal class ArabianSmokeEffect : AbstractAnimatedObject
{
	/// <summary>
	/// Base half-height of the fist before scaling; HalfHeight multiplies it by the base's x scale.
	/// </summary>
	private const float HALF_HEIGHT = 175f;

	[SerializeField] private GameObject fistBase;
	[SerializeField] private UISprite	fistSprite;

	/// <summary>
	/// Shared between StartFadeOut and the forward coroutine's wait loop; ResetForward clears it
	/// and SkipForward sets it.
	/// </summary>
	private bool	isStartFadeOut;

	private Vector3 startScale = Vector3.zero;
	private Vector3 endScale = Vector3.one;

	private Vector3 startPosition = Vector3.zero;
	private Vector3 endPosition = new Vector3(0, 300, 0);

	private Quaternion leftFistQuaternion  = Quaternion.Euler( new Vector3( 0, 180,   0 ) );
	private Quaternion rightFistQuaternion = Quaternion.Euler( new Vector3( 0,   0,   0 ) );

	/// <summary>
	/// Scales below 1 count as 1, so the result never drops under 175: at scale 0 (after reset) it
	/// is 175, and at scale 2 it is 350.
	/// </summary>
	public float HalfHeight { get { return HALF_HEIGHT * Math.Max( fistBase.transform.localScale.x, 1f ); } }

	#region IAnimatedObject member

	/// <summary>
	/// Left fists are mirrored by a 180° turn about Y; right fists keep the identity rotation.
	/// </summary>
	public void SetFist( bool isLeftFist )
	{
		if( isLeftFist )
		{
			fistBase.transform.localRotation = leftFistQuaternion;
		}
		else
		{
			fistBase.transform.localRotation = rightFistQuaternion;
		}
	}

	public void StartFadeOut()
	{
		isStartFadeOut = true;
	}

	#endregion

	#region implemented abstract members of AbstractAnimatedObject

	protected override IEnumerator AnimateForwardCoroutineImplementation ()
	{
		HOTween.To( fistBase.transform, 0.1f, new TweenParms().Prop("localScale",endScale).Ease(EaseType.EaseOutExpo) );
		HOTween.To( fistSprite, 0.1f, new TweenParms().Prop("alpha",1f).Ease(EaseType.EaseOutExpo) );

		// Holds the fully shown fist until StartFadeOut is called.
		while( isStartFadeOut == false )
			yield return YieldInstructionCache.WaitForFixedUpdate;

		HOTween.To( fistSprite, 0.3f, new TweenParms().Prop("alpha",0f).Ease(EaseType.EaseInQuad) );

		// Waits one fixed step only, so the coroutine ends while the 0.3s fade is still running.
		yield return YieldInstructionCache.WaitForFixedUpdate;
	}

	private IEnumerator WaitForCoroutines (List<Coroutine> coroutineList)
	{
		foreach( Coroutine co in coroutineList )
		{
			yield return co;
		}
	}
	
	protected override IEnumerator AnimateReverseCoroutineImplementation ()
	{
		yield break;
	}
	
	protected override void ResetForward ()
	{
		isStartFadeOut = false;

		fistBase.transform.localPosition = startPosition;
		fistBase.transform.localScale = startScale;
		fistSprite.alpha = 0;
	}
	
	protected override void ResetReverse ()
	{
	}
	
	/// <summary>
	/// Jumps to the end state: full scale, raised to endPosition, sprite invisible.
	/// </summary>
	protected override void SkipForward ()
	{
		isStartFadeOut = true;

		fistBase.transform.localPosition = endPosition;
		fistBase.transform.localScale = endScale;
		fistSprite.alpha = 0;
	}
	
	protected override void SkipReverse ()
	{
	}

	#endregion
}
