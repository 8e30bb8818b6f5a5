/*
 * Animates one dragon that stretches along its local Y axis toward a target. SetDirection turns
 * rotationBase to the target angle and mirrors flipBase for negative angles. SetMaximumLength
 * turns the target distance into a Y scale for scaleBase. The forward animation stretches to that
 * scale, switches the sprite to frame 2, then returns to frame 1 and collapses, while reset and
 * skip jump straight to the collapsed or the stretched pose.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using System;

public class Combo_6301_Dragon : AbstractAnimatedObject
{
	[SerializeField]
	private Transform rotationBase;

	[SerializeField]
	private Transform flipBase;

	[SerializeField]
	private Transform scaleBase;

	[SerializeField]
	private string spriteNamePrefix;

	[SerializeField]
	private UISprite sprite;

	/// <summary>
	/// Unscaled length of the dragon art, used as the divisor in SetMaximumLength.
	/// </summary>
	[SerializeField]
	private float verticalLength;
	/// <summary>
	/// Y scale at full extension, which stays 0 until SetMaximumLength is called.
	/// </summary>
	private float maxVerticalScale;

	public void SetDirection(float _rotation)
	{
		float rotation = _rotation;
		// Wraps the angle into -180..180 by whole turns, so 400 becomes 40 and -200 becomes 160.
		while(rotation < -180f || rotation > 180f)
		{
			if(rotation < -180f) rotation += 360f;
			if(rotation >  180f) rotation -= 360f;
		}
		// A negative angle mirrors the dragon about Y. A positive angle restores the unflipped
		// orientation.
		if(Mathf.Sign(rotation) < 0)
		{
			flipBase.localRotation = Quaternion.Euler(Vector3.up * 180f);
		}
		else
		{
			flipBase.localRotation = Quaternion.identity;
		}
		rotationBase.localRotation = Quaternion.Euler(0f, 0f, rotation);
	}

	public void SetMaximumLength(float _length)
	{
		// A distance of 300 with a verticalLength of 150 gives a full Y scale of 2.
		maxVerticalScale = _length / verticalLength;
	}

	public void ChangeSpriteName(int _number)
	{
		// The number is padded to three digits, so 2 gives the prefix followed by 002.
		var spriteName = String.Format(spriteNamePrefix + "{0:D3}", _number);
		sprite.spriteName = spriteName;
	}

	protected override IEnumerator AnimateForwardCoroutineImplementation()
	{
		// The stretch takes 0.15 s with an overshoot ease, and frame 2 appears at 0.13 s, just
		// before it ends. Frame 2 is held for 0.52 s, and the coroutine returns without waiting
		// for the final 0.05 s collapse.
		HOTween.To(scaleBase, 0.15f, new TweenParms().Prop("localScale", new Vector3(1f, maxVerticalScale, 1f)).Ease(EaseType.EaseOutBack));
		yield return new WaitForSeconds(0.13f);
		ChangeSpriteName(2);
		yield return new WaitForSeconds(0.52f);
		ChangeSpriteName(1);
		HOTween.To(scaleBase, 0.05f, new TweenParms().Prop("localScale", new Vector3(1f, 0f, 1f)).Ease(EaseType.Linear));
	}

	protected override IEnumerator AnimateReverseCoroutineImplementation()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
	}

	protected override void ResetForward()
	{
		SetToInitialCondition();
	}

	protected override void ResetReverse()
	{

	}

	protected override void SkipForward()
	{
		SetToMaxLengthCondition();
	}

	protected override void SkipReverse()
	{

	}

	private void SetToInitialCondition()
	{
		scaleBase.localScale = new Vector3(1f, 0f, 1f);
		ChangeSpriteName(1);
	}

	private void SetToMaxLengthCondition()
	{
		scaleBase.localScale = new Vector3(1f, maxVerticalScale, 1f);
		ChangeSpriteName(2);
	}
}
