/*
 * Poses a mirrored pair of arms on a panel whose render order can be set from outside. Init places
 * the left arm at its start pose. The right arm gets the same position with x negated and the
 * opposite angle. GripAnimation moves both arms from start to end over the given duration. The
 * position eases with QuadOut and the angle with ElasticOut, so the angle can overshoot EndAngle
 * before it settles.
 */
using UnityEngine;

public class LastOneArms : MonoBehaviour
{
	#pragma warning disable 0414

	[SerializeField]
	protected Transform LeftArm;
	[SerializeField]
	protected Transform RightArm;
	[SerializeField]
	protected Vector2 LeftArmStartPos;
	[SerializeField]
	protected Vector2 LeftArmEndPos;
	[SerializeField]
	protected float StartAngle;
	[SerializeField]
	protected float EndAngle;
	[SerializeField]
	protected UIPanel RenderPanel;

	#pragma warning restore 0414

	/// <summary>
	/// The setter puts the panel in StartAt mode before writing the start value, so the panel
	/// begins its render queue at exactly that value.
	/// </summary>
	public int RenderQueue
	{
		get { return RenderPanel.startingRenderQueue; }
		set
		{
			RenderPanel.renderQueue = UIPanel.RenderQueue.StartAt;
			RenderPanel.startingRenderQueue = value;
		}
	}

	public void Init()
	{
		LeftArm.localPosition = LeftArmStartPos;
		LeftArm.localRotation = Quaternion.Euler(Vector3.forward * StartAngle);

		// Mirrors across the y axis. For example, a left start of (100, 20) puts the right arm at
		// (-100, 20).
		RightArm.localPosition = new Vector2(-LeftArmStartPos.x, LeftArmStartPos.y);
		RightArm.localRotation = Quaternion.Euler(Vector3.forward * -StartAngle);
	}

	public System.Collections.IEnumerator GripAnimation(float duration)
	{
		yield return NORVIRIX.Fade.FloatFade(
			_t =>
			{
				var leftArmPos = NikuEase.Lerp(LeftArmStartPos, LeftArmEndPos, _t, NikuEase.EASING.QuadOut);
				LeftArm.localPosition = leftArmPos;
				RightArm.localPosition = new Vector2(-leftArmPos.x, leftArmPos.y);

				var angle = NikuEase.Lerp(StartAngle, EndAngle, _t, NikuEase.EASING.ElasticOut);
				LeftArm.localRotation = Quaternion.Euler(Vector3.forward * angle);
				RightArm.localRotation = Quaternion.Euler(Vector3.forward * -angle);
			},
		duration
		);
	}
}
