/*
 * Animates a pair of horns and keeps their panels layered in front of or behind a target widget.
 * Update re-layers only when the target's draw-call render queue changes. It puts the body panel
 * two queue slots below the target and each horn one slot above or below it, depending on
 * SetUpperSide and IsTargetBossDead. The forward animation enables both horn rotation tweens and
 * waits until AnimationFinished has been called twice. Reset and skip snap the horns to the
 * tweens' from and to rotations.
 */
using UnityEngine;
using System.Collections;

using Beltelio;
using System.Collections.Generic;
using Beltelio.Scene;

public class ElkHorn : AbstractAnimatedObject
{
	[SerializeField] private GameObject bothHorn;

	[SerializeField] private TweenRotation leftHornAnimation;
	[SerializeField] private UIPanel leftHornPanel;

	[SerializeField] private TweenRotation rightHornAnimation;
	[SerializeField] private UIPanel rightHornPanel;

	[SerializeField] private UIPanel ganmanBodyPanel;

	private bool isLeftSideInFront;
	private UIWidget target;
	/// <summary>
	/// Counts AnimationFinished calls; forward waits for two, and ResetForward sets it back to 0.
	/// </summary>
	private int animationFinished = 0;
	/// <summary>
	/// Holds the last render queue applied, not a draw call; it starts at 0, so the first valid
	/// target always triggers layering.
	/// </summary>
	private int previousTargetDrawCall;

	public bool IsTargetBossDead { get; set; }

	public void SetWholeHornRotation( Vector3 eulerRotation )
	{
		bothHorn.transform.localRotation = Quaternion.Euler( eulerRotation );
	}

	public void SetUpperSide( bool isLeft, UIWidget target )
	{
		isLeftSideInFront = isLeft;
		this.target = target;
	}

	public void SetBodyScale( Vector3 scale )
	{
		ganmanBodyPanel.gameObject.transform.localScale = scale;
	}

	public void Update()
	{
		if( target == null || target.drawCall == null )
			return;
		
		// Only a render-queue change triggers re-layering, so a new isLeftSideInFront or
		// IsTargetBossDead takes effect only when the target's queue next changes.
		if( previousTargetDrawCall == target.drawCall.renderQueue )
			return;

		leftHornPanel.renderQueue = UIPanel.RenderQueue.Explicit;
		rightHornPanel.renderQueue = UIPanel.RenderQueue.Explicit;
		ganmanBodyPanel.renderQueue = UIPanel.RenderQueue.Explicit;

		ganmanBodyPanel.depth = target.depth;
		// Example: target depth 5, queue 3000, left in front gives body depth 5 at queue 2998,
		// left horn depth 6 at queue 3001, and right horn depth 4 at queue 2999.
		ganmanBodyPanel.startingRenderQueue = target.drawCall.renderQueue - 2;

		if( IsTargetBossDead == false )
		{
			//-- leftHornPanel presents upper horn.
			if( isLeftSideInFront )
			{
				leftHornPanel.depth = target.depth + 1;
				leftHornPanel.startingRenderQueue = target.drawCall.renderQueue + 1;

				rightHornPanel.depth = target.depth - 1;
				rightHornPanel.startingRenderQueue = target.drawCall.renderQueue - 1;
			}
			else
			{
				leftHornPanel.depth = target.depth - 1;
				leftHornPanel.startingRenderQueue = target.drawCall.renderQueue - 1;

				rightHornPanel.depth = target.depth + 1;
				rightHornPanel.startingRenderQueue = target.drawCall.renderQueue + 1;
			}
		}
		else
		{
			// Once the boss is dead, both horns sit behind the target at queue −1.
			leftHornPanel.depth = target.depth - 1;
			leftHornPanel.startingRenderQueue = target.drawCall.renderQueue - 1;

			rightHornPanel.depth = target.depth - 1;
			rightHornPanel.startingRenderQueue = target.drawCall.renderQueue - 1;
		}

		previousTargetDrawCall = target.drawCall.renderQueue;
	}
	#region implemented abstract members of AbstractAnimatedObject

	protected override IEnumerator AnimateForwardCoroutineImplementation()
	{
		leftHornAnimation.enabled = true;
		rightHornAnimation.enabled = true;

		while ( animationFinished < 2 )
		{
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
	}

	protected override IEnumerator AnimateReverseCoroutineImplementation ()
	{
		yield break;
	}

	protected override void ResetForward ()
	{
		animationFinished = 0;

		leftHornAnimation.gameObject.transform.localRotation = Quaternion.Euler( leftHornAnimation.from );
		rightHornAnimation.gameObject.transform.localRotation = Quaternion.Euler( rightHornAnimation.from );
	}

	protected override void ResetReverse ()
	{
	}

	protected override void SkipForward ()
	{
		leftHornAnimation.gameObject.transform.localRotation = Quaternion.Euler( leftHornAnimation.to );
		rightHornAnimation.gameObject.transform.localRotation = Quaternion.Euler( rightHornAnimation.to );
	}

	protected override void SkipReverse ()
	{
	}
	#endregion

	/// <summary>
	/// Each call counts one finished horn; the forward coroutine ends at the second call.
	/// </summary>
	public void AnimationFinished()
	{
		this.animationFinished++;
	}
}
