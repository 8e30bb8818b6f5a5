/*
 * Drives a main sprite and two trailing afterimage sprites from the same position and rotation
 * calls, so each afterimage replays where the main sprite was some calls earlier. Each afterimage
 * keeps its own countdown and pending value per channel, and the position and rotation channels
 * run independently.
 */
using UnityEngine;
using Holoville.HOTween;

public class Combo5001_MantarouAir : BulletBase
{
	[SerializeField]
	private BulletBase mainSprite;
	[SerializeField]
	private BulletBase afterImage1;
	[SerializeField]
	private BulletBase afterImage2;

	[SerializeField]
	private int afterImage1Delay = 5;

	[SerializeField]
	private int afterImage2Delay = 10;

	/// <summary>
	/// Countdowns start at 0, so the first SetLocalPosition or SetLocalRotation call moves each
	/// afterimage at once, to the Vector3.zero held in its Next field.
	/// </summary>
	private int afterImage1PositionCountDown;
	private int afterImage2PositionCountDown;
	private int afterImage1RotationCountDown;
	private int afterImage2RotationCountDown;

	private Vector3 afterImage1NextPosition = Vector3.zero;
	private Vector3 afterImage2NextPosition = Vector3.zero;
	private Vector3 afterImage1NextRotation = Vector3.zero;
	private Vector3 afterImage2NextRotation = Vector3.zero;

	public override void SetLocalPosition(Vector3 position)
	{
		mainSprite.SetLocalPosition(position);

		// The post-decrement fires only once the count has reached 0, so with afterImage1Delay 5
		// the afterimage moves every 6th call and jumps to the position stored at its previous
		// move.
		if(afterImage1PositionCountDown-- <= 0)
		{
			afterImage1.SetLocalPosition(afterImage1NextPosition);
			afterImage1NextPosition = position;
			afterImage1PositionCountDown = afterImage1Delay;
		}

		if(afterImage2PositionCountDown-- <= 0)
		{
			afterImage2.SetLocalPosition(afterImage2NextPosition);
			afterImage2NextPosition = position;
			afterImage2PositionCountDown = afterImage2Delay;
		}
	}

	public override void SetLocalRotation(Vector3 rotation)
	{
		mainSprite.SetLocalRotation(rotation);

		if(afterImage1RotationCountDown-- <= 0)
		{
			afterImage1.SetLocalRotation(afterImage1NextRotation);
			afterImage1NextRotation = rotation;
			afterImage1RotationCountDown = afterImage1Delay;
		}

		if(afterImage2RotationCountDown-- <= 0)
		{
			afterImage2.SetLocalRotation(afterImage2NextRotation);
			afterImage2NextRotation = rotation;
			afterImage2RotationCountDown = afterImage2Delay;
		}
	}
}
