/*
 * Shows a pair of legs that fade in from transparent and then snap shut, with an optional callback
 * at the moment of catching. Init and both coroutines set the leg rotations from the serialized
 * open and closed angles, so changing those values in the inspector changes every pose.
 */
using UnityEngine;
using Beltelio;
using System.Collections;

public class PlanetCrushLegController : MonoBehaviour
{
	[SerializeField]
	protected UIWidget BaseWidget;

	[SerializeField]
	protected Transform LeftLegTransform;

	[SerializeField]
	protected Transform RightLegTransform;

	[SerializeField]
	protected float OpenLeftLegAngle = 20f;

	[SerializeField]
	protected float ClosedLeftLegAngle = -20f;

	[SerializeField]
	protected float OpenRightLegAngle = -20f;

	[SerializeField]
	protected float ClosedRightLegAngle = 40f;

	public void Init()
	{
		BaseWidget.alpha = 0f;
		LeftLegTransform.localRotation = Quaternion.Euler(Vector3.forward * OpenLeftLegAngle);
		RightLegTransform.localRotation = Quaternion.Euler(Vector3.forward * OpenRightLegAngle);
	}

	public IEnumerator	AppearAnimation(float duration)
	{
		// Calling Init here means each appearance starts fully transparent with the legs open,
		// whatever state an earlier run left.
		Init();

		yield return NORVIRIX.Fade.FloatFade((t) => {
			BaseWidget.alpha = NikuEase.Lerp(0f, 1f, t, NikuEase.EASING.QuadOut);
		}, duration);
	}

	public IEnumerator ChokeholdAnimation(float duration, System.Action catchCallback = null)
	{
		LeftLegTransform.localRotation = Quaternion.Euler(Vector3.forward * OpenLeftLegAngle);
		RightLegTransform.localRotation = Quaternion.Euler(Vector3.forward * OpenRightLegAngle);

		bool isCaught = false;

		yield return NORVIRIX.Fade.FloatFade((t) => {
			float currentLeftAngle = NikuEase.Lerp(OpenLeftLegAngle, ClosedLeftLegAngle, t, NikuEase.EASING.BackOut);
			LeftLegTransform.localRotation = Quaternion.Euler(Vector3.forward * currentLeftAngle);

			float currentRightAngle = NikuEase.Lerp(OpenRightLegAngle, ClosedRightLegAngle, t, NikuEase.EASING.BackOut);
			RightLegTransform.localRotation = Quaternion.Euler(Vector3.forward * currentRightAngle);

			// The flag limits the callback to one call, on the first update whose progress reaches
			// 0.3; with no callback the flag is still set.
			if (!isCaught && t >= 0.3f)
			{
				if (catchCallback != null)
				{
					catchCallback.Call();
				}
				isCaught = true;
			}
		}, duration);
	}
}
