/*
 * Fades in a hand at -100 below its origin, holds it, then thrusts it up to 20; a separate
 * coroutine fades it out in place.
 */
using UnityEngine;
using System.Collections;

public class JudgementPenaltyHandRcvEffect : MonoBehaviour
{
	[SerializeField]
	private UISprite	handSprite = null;

	[SerializeField]
	private Transform	handTrans = null;

	public IEnumerator	HandIn()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		Vector3 startPos = Vector3.up * -100;
		// Placed before the fade so the hand appears at the low point rather than where it last
		// stopped.
		handTrans.localPosition = startPos;

		yield return StartCoroutine (NORVIRIX.Fade.FloatFade((t) => {
			handSprite.alpha = NikuEase.Lerp(0,1,t,NikuEase.EASING.Linear);
		},0.3f));

		yield return this.WaitForFixedSeconds (0.2f);

		Vector3 endPos = Vector3.up * 20;

		// Moving 120 units in 0.06 s, after the 0.3 s fade and 0.2 s hold, makes this a
		// near-instant thrust.
		yield return StartCoroutine (NORVIRIX.Fade.FloatFade((t) => {
			handTrans.localPosition = NikuEase.Lerp(startPos, endPos, t, NikuEase.EASING.Linear);
		},0.06f));
	}

	public IEnumerator	HandOut()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		yield return StartCoroutine (NORVIRIX.Fade.FloatFade((t) => {
			handSprite.alpha = NikuEase.Lerp(1,0,t,NikuEase.EASING.Linear);
		}, 0.3f));
	}
}
