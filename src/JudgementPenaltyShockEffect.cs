/*
 * Flashes a shock sprite at three times scale: its sprite animation restarts, holds for 0.08 s,
 * then the fade sets alpha from 1 down to 0 over 0.2 s.
 */
using UnityEngine;
using System.Collections;

public class JudgementPenaltyShockEffect : MonoBehaviour
{
	[SerializeField]
	private UISprite	lightSprite = null;

	[SerializeField]
	private UISpriteAnimation	lightAnime = null;

	[SerializeField]
	private Transform	lightTrans = null;

	public IEnumerator Animation()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		lightTrans.localScale = new Vector3(3, 3,1);

		lightAnime.enabled = true;
		lightAnime.Reset ();

		yield return this.WaitForFixedSeconds (0.08f);

		yield return StartCoroutine (NORVIRIX.Fade.FloatFade((t) => {
			lightSprite.alpha = NikuEase.Lerp(1,0,t,NikuEase.EASING.Linear);
		},0.2f));
	}

}
