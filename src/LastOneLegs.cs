/*
 * Poses a mirrored pair of legs. Init places the left leg at its start position and angle. The
 * right leg takes the x-negated position and the negated angle. GripAnimation moves both legs to
 * their end pose over the given duration. Position eases with QuadIn and angle with QuadOut, so
 * the legs turn quickly first and travel faster at the end.
 */
using UnityEngine;

public class LastOneLegs : MonoBehaviour
{
	#pragma warning disable 0414

	[SerializeField]
	protected Transform LeftLeg;
	[SerializeField]
	protected Transform RightLeg;
	[SerializeField]
	protected Vector2 LeftLegStartPos;
	[SerializeField]
	protected Vector2 LeftLegEndPos;
	[SerializeField]
	protected float StartAngle;
	[SerializeField]
	protected float EndAngle;

	#pragma warning restore 0414

	public void Init()
	{
		LeftLeg.localPosition = LeftLegStartPos;
		LeftLeg.localRotation = Quaternion.Euler(Vector3.forward * StartAngle);

		RightLeg.localPosition = new Vector2(-LeftLegStartPos.x, LeftLegStartPos.y);
		RightLeg.localRotation = Quaternion.Euler(Vector3.forward * -StartAngle);
	}

	public System.Collections.IEnumerator GripAnimation(float duration)
	{
		yield return NORVIRIX.Fade.FloatFade(
			_t =>
			{
				var pos = NikuEase.Lerp(LeftLegStartPos, LeftLegEndPos, _t, NikuEase.EASING.QuadIn);
				LeftLeg.localPosition = pos;
				// The right leg copies the eased left position with x negated, so both legs stay
				// symmetric on every frame.
				RightLeg.localPosition = new Vector2(-pos.x, pos.y);

				var angle = NikuEase.Lerp(StartAngle, EndAngle, _t, NikuEase.EASING.QuadOut);
				LeftLeg.localRotation = Quaternion.Euler(Vector3.forward * angle);
				RightLeg.localRotation = Quaternion.Euler(Vector3.forward * -angle);
			},
		duration
		);
	}
}
