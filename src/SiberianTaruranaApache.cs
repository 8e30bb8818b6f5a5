/*
 * Controls a helicopter's main rotor through its frame-by-frame animation. Movement uses 0.1s per
 * frame and attack 0.02s, five times as fast. Each start call fetches the animator on first use
 * and always updates the delay. It starts the animation only when the animation is not already
 * running, so switching modes mid-run just changes the speed.
 */
using UnityEngine;

using Holoville.HOTween;
using Holoville.HOTween.Core;

using Beltelio;
using Beltelio.Scene;

public class SiberianTaruranaApache : BaseScript
{
	[SerializeField] private GameObject		apacheBody;
	[SerializeField] private GameObject		apacheMainRotor;
	private FrameByFrameAnimation	rotorAnimator;


	public void SetRotorScale( Vector3 rotorScale )
	{
		// Only this method checks for a missing rotor; the start methods assume it is assigned.
		if( apacheMainRotor == null)
		{
			return;
		}
		
		apacheMainRotor.transform.localScale = rotorScale;
	}

	public void StartMovementRotor()
	{
		if (rotorAnimator == null)
			rotorAnimator = apacheMainRotor.GetComponent<FrameByFrameAnimation>();

		rotorAnimator.DelayBetweenFrame = 0.1f;
		if (!rotorAnimator.isAnimationRunning)
		{
			rotorAnimator.AnimateForward();
		}
	}

	public void StartAttackRotor()
	{
		if (rotorAnimator == null)
			rotorAnimator = apacheMainRotor.GetComponent<FrameByFrameAnimation>();


		rotorAnimator.DelayBetweenFrame = 0.02f;
		if (!rotorAnimator.isAnimationRunning)
		{
			rotorAnimator.AnimateForward();
		}
	}
}
