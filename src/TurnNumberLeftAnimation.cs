/*
 * Chains two child animations: the text part plays forward, then after a short gap the number
 * part, and after a hold both reverse together. Resetting runs as a coroutine and raises a flag,
 * so a new forward play waits until both parts are reset.
 */
using System.Collections;
using UnityEngine;

public class TurnNumberLeftAnimation : AbstractAnimatedObject
{
	[SerializeField]
	private AbstractAnimatedObject textPart;
	
	[SerializeField]
	private AbstractAnimatedObject numberPart;

	private bool isResetting = false;

	[SerializeField]
	private float StayStillTotalTime = 1.28f;

	[SerializeField]
	private float BetweenTextAndNumber = 0.15f;

	/// <summary>
	/// The hold after the number finishes. With the defaults it is 1.28 - 0.15 = 1.13 s, so the gap
	/// plus the hold equals StayStillTotalTime.
	/// </summary>
	private float BetweenFullyShownAndDisappear{
		get { return StayStillTotalTime - BetweenTextAndNumber; }
	}

	protected override IEnumerator AnimateForwardCoroutineImplementation()
	{
		while(isResetting) yield return null;

		yield return 
			StartCoroutine(textPart.AnimateForwardCoroutine());

		yield return new WaitForSeconds(BetweenTextAndNumber);
		
		yield return 
			StartCoroutine(numberPart.AnimateForwardCoroutine());

		yield return new WaitForSeconds(BetweenFullyShownAndDisappear);

		textPart.AnimateReverse();
		numberPart.AnimateReverse();
	}

	protected override void ResetForward() {
		StartCoroutine(MustResetForward());
	}

	/// <summary>
	/// Retries ForceAnimationDirection each frame until the part accepts it, and only then resets
	/// that part.
	/// </summary>
	private IEnumerator MustResetForward()
	{
		isResetting = true;

		while(! textPart.ForceAnimationDirection(true)) yield return null;
		textPart.Reset();

		while(! numberPart.ForceAnimationDirection(true)) yield return null;
		numberPart.Reset();

		isResetting = false;
	}

	protected override void SkipForward() {
		textPart.Skip();
		numberPart.Skip();
	}
}
