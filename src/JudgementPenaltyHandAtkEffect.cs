/*
 * Fades a hand sprite in while sliding it up from -50 to 50 over 0.3 s, and later fades it out in
 * place after a 0.1 s pause.
 */
using UnityEngine;
using System.Collections;

public class JudgementPenaltyHandAtkEffect : MonoBehaviour
{
	[SerializeField]
	private UISprite	handSprite = null;

	[SerializeField]
	private Transform	handTrans = null;

	public IEnumerator	HandIn()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		Vector3 startPos = Vector3.up * -50;
		Vector3 endPos = Vector3.up * 50;

		yield return StartCoroutine (NORVIRIX.Fade.FloatFade((t) => {
			handSprite.alpha = NikuEase.Lerp(0,1,t,NikuEase.EASING.Linear);
			handTrans.localPosition = NikuEase.Lerp(startPos, endPos, t, NikuEase.EASING.Linear);
		},0.3f));
	}

	public IEnumerator	HandOut()
	{
		yield return this.WaitForFixedSeconds (0.1f);

		yield return StartCoroutine (NORVIRIX.Fade.FloatFade((t) => {
			// Only alpha changes here, so the hand stays at its raised position while it fades.
			handSprite.alpha = NikuEase.Lerp(1,0,t,NikuEase.EASING.Linear);
		}, 0.4f));
	}
}
