/*
 * Swings an arm by rotating WhipArm about the z axis from StartAngle to EndAngle with a BackOut
 * ease, and the caller yields on WhipAnimation to wait until the swing is done.
 */
using UnityEngine;
using System.Collections;
using NORVIRIX;

public class BowlingBaracuda : MonoBehaviour {

	/*
	 * Parameters
	 */
	[SerializeField]
	protected float				StartAngle;
	[SerializeField]
	protected float				EndAngle = 45;

	/*
	 * Components
	 */
	[SerializeField]
	protected Transform		WhipArm;


	/*
	 * 腕を振る
	 */
	public IEnumerator WhipAnimation(float duration)
	{
		yield return Fade.FloatFade ((_t) => {
			var tmpRotation = NikuEase.Lerp(StartAngle, EndAngle, _t, NikuEase.EASING.BackOut);
			WhipArm.localRotation = Quaternion.Euler(Vector3.forward * tmpRotation);
		}, duration, false);
	}
}
