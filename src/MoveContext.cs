/*
 * Lets the tester drag character balls around. Activating swaps in a dummy input provider and adds
 * a PositionMover to each of the first 20 battle characters. Deactivating puts the saved provider
 * back, calls RemoveComponents for PositionMover and requests a smash.
 */
using UnityEngine;

public class MoveContext : BaseSandboxContext
{
	private IInputProvider realInputProvider;

	protected override void OnContextActivated()
	{
		realInputProvider = InputManager.inputProvider;
		InputManager.SetInputProvider(new DummyInputProvider());
		for (var i=0; i<20; ++i)
		{
			var chrStatus = SeqBattle.GetChrStatus(i);
			chrStatus.chrBall.gameObject.AddComponent<PositionMover>();
		}
	}
	
	protected override void OnContextDeactivated()
	{
		InputManager.SetInputProvider(realInputProvider);
		for (var i=0; i<20; ++i)
		{
			var chrStatus = SeqBattle.GetChrStatus(i);
			chrStatus.chrBall.gameObject.RemoveComponents<PositionMover>();
		}
		InputManager.ReqSmash();
	}
}

[RequireComponent(typeof(ChrBall))]
public class PositionMover : MonoBehaviour
{
	private ChrStatus chrStatus;
	private ChrBall chrBall;
	private BoxCollider boxCollider;

	private bool enableMove;

	/// <summary>
	/// Shared by every mover and computed on the first Awake only; -1 marks it as not yet set.
	/// </summary>
	private static float scale = -1;
	
	void Awake()
	{
		chrBall = GetComponent<ChrBall>();
		chrStatus = SeqBattle.GetChrStatus(chrBall.G_ObjIndex);

		boxCollider = GetComponent<BoxCollider>();
		if (boxCollider == null)
		{
			boxCollider = gameObject.AddComponent<BoxCollider>();
			// A collider is needed for NGUI press and drag events, so a 100 by 100 box is added
			// when none exists.
			boxCollider.size = new Vector3(100, 100, 1);
		}

		if (scale<0)
		{
			var root = GetComponentInParent<UIRoot> ();
			if (root != null)
			{
				// Converts screen pixels to UI units: activeHeight 640 on a 1280-pixel-high screen
				// gives 0.5, so a 10-pixel drag moves the ball 5 units.
				scale = 1.0f * root.activeHeight / Screen.height;
			}
			else
			{
				scale = 1;
			}
		}
	}

	void OnDrag(Vector2 dragAmount)
	{
		if (enableMove)
			chrStatus.addNowPos(dragAmount * scale);
	}

	void OnPress(bool isPressed)
	{
		enableMove = isPressed;
		// On release, tells the battle sequence to run ChkBallStack with whether the ball is not a
		// player's.
		if (!isPressed)
			SeqBattle.Instance.SendMessage("ChkBallStack", !chrStatus.isPlayer);
	}
}
