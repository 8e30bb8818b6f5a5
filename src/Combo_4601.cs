/*
 * Animates a pair of horns snapping shut. Both horns swing open together, hold briefly, pinch
 * inward past centre, settle at a small angle and shake sideways. Each phase starts one HOTween
 * per horn and waits for both with WaitForCoroutineGroup. ResetForward sets the opening ±45° pose
 * and SkipForward sets the final ±5° pose. The reverse direction has no animation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Holoville.HOTween;
using Holoville.HOTween.Core;

/// <summary>
/// Combo_4601.prefabへアタッチ
/// </summary>
public class Combo_4601 : AbstractAnimatedObject
{
	//---------------------------------------------
	private float	initialAngle		= 45f;

	/// <summary>
	/// All angles are degrees about Z. The two horns always get opposite signs, so they move as
	/// mirror images.
	/// </summary>
	private float	pullAngle			= 100f;
	private float	pullTime			= 0.15f;
	private float	pinchAngle			= 20f;
	private float	pinchTime			= 0.05f;
	private float	holdAngle			= 5f;
	private float	holdTime			= 0.04f;

	private float	oscilateTranslation	= 40.0f;
	private float	oscilateTime		= 0.03f;
	/// <summary>
	/// Number of Yoyo legs in the sideways shake.
	/// </summary>
	private int		numberOfLoop		= 5;

	[SerializeField]
	private Transform	leftHornBase;
	[SerializeField]
	private Transform	rightHornBase;

	protected override IEnumerator	AnimateForwardCoroutineImplementation()
	{
		var	coroutineList	= new List< Coroutine >();

		// Left horn turns to +100° and right horn to −100° over 0.15 s, easing out.
		coroutineList.Add(
			this.StartCoroutine(
				HOTween.To(
					leftHornBase,
					pullTime,
					new TweenParms()
						.Prop( "localRotation", Vector3.forward * pullAngle )
						.Ease( EaseType.EaseOutCubic )
				)
				.WaitForCompletion()
			)
		);

		coroutineList.Add(
			this.StartCoroutine(
				HOTween.To(
					rightHornBase,
					pullTime,
					new TweenParms()
						.Prop( "localRotation", Vector3.forward * -pullAngle )
						.Ease( EaseType.EaseOutCubic )
				)
				.WaitForCompletion()
			)
		);

		yield return	this.WaitForCoroutineGroup( coroutineList );
		// Keeps the open pose for 0.08 s before the pinch.
		yield return	this.WaitForFixedSeconds( 0.08f );

		coroutineList.Clear();

		// The pinch swings each horn across to the opposite sign: left to −20° and right to +20°.
		// Easing in makes it speed up into the close.
		coroutineList.Add(
			this.StartCoroutine(
				HOTween.To(
					leftHornBase,
					pinchTime,
					new TweenParms()
						.Prop( "localRotation", Vector3.forward * -pinchAngle )
						.Ease( EaseType.EaseInCubic )
				)
				.WaitForCompletion()
			)
		);

		coroutineList.Add(
			this.StartCoroutine(
				HOTween.To(
					rightHornBase,
					pinchTime,
					new TweenParms()
						.Prop( "localRotation", Vector3.forward * pinchAngle )
						.Ease( EaseType.EaseInCubic )
				)
				.WaitForCompletion()
			)
		);

		yield return	this.WaitForCoroutineGroup( coroutineList );

		coroutineList.Clear();

		// The ±5° hold rotation runs alongside the shake below, because all four tweens share one
		// list and one wait.
		coroutineList.Add(
			this.StartCoroutine(
				HOTween.To(
					leftHornBase,
					holdTime,
					new TweenParms()
						.Prop( "localRotation", Vector3.forward * - holdAngle )
				)
				.WaitForCompletion()
			)
		);

		coroutineList.Add(
			this.StartCoroutine(
				HOTween.To(
					rightHornBase,
					holdTime,
					new TweenParms()
						.Prop( "localRotation", Vector3.forward * holdAngle )
				)
				.WaitForCompletion()
			)
		);

		// The positions are captured before the shake, so each horn moves 40 units right and back
		// from where it stands; with Yoyo and 5 loops it ends on the outward side, so both horns are put back afterwards.
		var	leftCurPos	= this.leftHornBase.localPosition;
		var	rightCurPos	= this.rightHornBase.localPosition;

		// Each leg lasts 0.03 s, so five legs give about 0.15 s of shaking.
		coroutineList.Add(
			this.StartCoroutine(
				HOTween.To(
					leftHornBase,
					oscilateTime,
					new TweenParms()
						.Prop( "localPosition", leftCurPos + Vector3.right * oscilateTranslation )
						.Loops( numberOfLoop, LoopType.Yoyo )
				)
				.WaitForCompletion()
			)
		);

		coroutineList.Add(
			this.StartCoroutine(
				HOTween.To(
					rightHornBase,
					oscilateTime,
					new TweenParms()
						.Prop( "localPosition", rightCurPos + Vector3.right * oscilateTranslation )
						.Loops( numberOfLoop, LoopType.Yoyo )
				)
				.WaitForCompletion()
			)
		);

		yield return	this.WaitForCoroutineGroup( coroutineList );

		this.leftHornBase.localPosition		= leftCurPos;
		this.rightHornBase.localPosition	= rightCurPos;

		// Reapplies the ±5° hold, so a played run ends in the same pose as a skipped one.
		this.SkipForward();
	}

    protected override IEnumerator AnimateReverseCoroutineImplementation()
    {
        yield break;
    }

	protected override void	ResetForward()
	{
		// Opening pose: left at +45°, right at −45°.
		leftHornBase.localRotation	= Quaternion.Euler( Vector3.forward *  initialAngle );
		rightHornBase.localRotation	= Quaternion.Euler( Vector3.forward * -initialAngle );
	}

	protected override void ResetReverse()
	{
	}

	protected override void	SkipForward()
	{
		leftHornBase.localRotation	= Quaternion.Euler( Vector3.forward * - holdAngle );
		rightHornBase.localRotation	= Quaternion.Euler( Vector3.forward *   holdAngle );
	}

	protected override void SkipReverse()
	{
	}
}
