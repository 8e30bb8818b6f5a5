/*
 * Plays a light burst in two phases: it grows to scale 4 while turning one full circle in 0.8 s,
 * then grows to 5, fades out and turns a further 90 degrees in 0.4 s.
 */
using UnityEngine;
using System.Collections;

public class JudgementPenaltyLightEffect : MonoBehaviour
{
	[SerializeField]
	private UISprite	lightSprite = null;

	[SerializeField]
	private Transform	lightTrans = null;

	public IEnumerator Animation()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		yield return StartCoroutine (NORVIRIX.Fade.FloatFade((t) => {
			float val = NikuEase.Lerp(0,4,t,NikuEase.EASING.Linear);

			lightTrans.localScale = new Vector3(val, val, 1);
			// Alpha shares the 0-to-4 value with scale, so it passes 1 a quarter of the way
			// through the first phase.
			lightSprite.alpha = val;
			lightTrans.localEulerAngles = Vector3.forward * NikuEase.Lerp(0, 360, t, NikuEase.EASING.Linear);
		},0.8f));

		yield return StartCoroutine (NORVIRIX.Fade.FloatFade((t) => {
			float val = NikuEase.Lerp(4,5,t,NikuEase.EASING.Linear);

			lightTrans.localScale = new Vector3(val, val, 1);
			lightSprite.alpha = NikuEase.Lerp(1,0,t,NikuEase.EASING.Linear);
			lightTrans.localEulerAngles = Vector3.forward * NikuEase.Lerp(360, 360 + 90, t, NikuEase.EASING.Linear);
		},0.4f));
	}

}
