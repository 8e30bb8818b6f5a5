/*
 * Drives two Combo_6301_Dragon children, one left and one right, as a single animated object. The
 * four setters pass a target distance and angle straight to each dragon. SetupDragonPosition
 * places the two dragons dragonPosOffset to either side of the centre. Each forward, reverse,
 * reset or skip call is forwarded to both dragons.
 */
using UnityEngine;
using System.Collections;

public class Combo_6301 : AbstractAnimatedObject
{
	[SerializeField]
	private Combo_6301_Dragon leftDragon;

	[SerializeField]
	private Combo_6301_Dragon rightDragon;


	/// <summary>
	/// Distance of each dragon from this object's origin along X, so 50 puts the left dragon at x =
	/// -50 and the right at x = 50. Only SetupDragonPosition reads it, so set it before calling
	/// that method.
	/// </summary>
	public float dragonPosOffset;

	public float LeftTargetDistance { set { leftDragon.SetMaximumLength(value); } }
	public float LeftRotationToTarget { set { leftDragon.SetDirection(value); } }

	public float RightTargetDistance { set { rightDragon.SetMaximumLength(value); } }
	public float RightRotationToTarget { set { rightDragon.SetDirection(value); } }

	public void SetupDragonPosition()
	{
		leftDragon.transform.localPosition = Vector3.left * dragonPosOffset;
		rightDragon.transform.localPosition = Vector3.right * dragonPosOffset;
	}

	protected override void ResetForward()
	{
		// A dragon is reset only when its ForceAnimationDirection call returns true.
		if(leftDragon.ForceAnimationDirection(true)) leftDragon.Reset();
		if(rightDragon.ForceAnimationDirection(true)) rightDragon.Reset();
	}

	protected override void ResetReverse()
	{
		if(leftDragon.ForceAnimationDirection(false)) leftDragon.Reset();
		if(rightDragon.ForceAnimationDirection(false)) rightDragon.Reset();
	}

	protected override IEnumerator AnimateForwardCoroutineImplementation ()
	{
		// Both dragons are started before either wait, so they animate together, and the coroutine
		// finishes only after both waits return.
		leftDragon.AnimateForward();
		rightDragon.AnimateForward();
		yield return leftDragon.WaitForAnimation();
		yield return rightDragon.WaitForAnimation();
	}

	protected override IEnumerator AnimateReverseCoroutineImplementation ()
	{
		leftDragon.AnimateReverse();
		rightDragon.AnimateReverse();
		yield return leftDragon.WaitForAnimation();
		yield return rightDragon.WaitForAnimation();
	}

	protected override void SkipForward()
	{
		// As with reset, a dragon skips only when ForceAnimationDirection returns true for the
		// requested direction.
		if(leftDragon.ForceAnimationDirection(true)) leftDragon.Skip();
		if(rightDragon.ForceAnimationDirection(true)) rightDragon.Skip();
	}
	protected override void SkipReverse()
	{
		if(leftDragon.ForceAnimationDirection(false)) leftDragon.Skip();
		if(rightDragon.ForceAnimationDirection(false)) rightDragon.Skip();
	}
}
