/*
 * Plays two staggered shockwave rings: both start hidden at zero scale, the first appears a frame
 * later and the second 0.05 s after it, each grows to full scale over 0.4 s, and then both fade
 * out.
 */
using Holoville.HOTween;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GroundImpactShockWave : MonoBehaviour
{
	[SerializeField]
	private ColorObject shockWaveFirst;
	[SerializeField]
	private ColorObject shockWaveSecond;


	public IEnumerator PlayAnimation()
	{
		//Init
		shockWaveFirst.gameObject.SetActive( false );
		shockWaveFirst.gameObject.transform.localScale = Vector3.zero;
		shockWaveFirst.alpha = 0;

		shockWaveSecond.gameObject.SetActive( false );
		shockWaveSecond.gameObject.transform.localScale = Vector3.zero;
		shockWaveSecond.alpha = 0;

		yield return null;
		shockWaveFirst.gameObject.SetActive(true);
		shockWaveFirst.alpha = 1;
		HOTween.To(shockWaveFirst.gameObject.transform, 0.4f, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseOutQuint));
		yield return new WaitForSeconds(0.05f);
		shockWaveSecond.gameObject.SetActive(true);
		shockWaveSecond.ChangeAlpha(1, 0.05f);
		HOTween.To(shockWaveSecond.gameObject.transform, 0.4f, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseOutQuint));
		yield return new WaitForSeconds(0.1f);

		// The fades are started but not awaited, so the coroutine ends about 0.15 s after its
		// first frame.
		shockWaveFirst.ChangeAlpha(0, 0.5f);
		shockWaveSecond.ChangeAlpha(0, 0.5f);
	}
}
