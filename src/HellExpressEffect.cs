/*
 * Plays a two-part smash streak on one sprite. In 0.1 s it drops from 400 units above the origin
 * to 400 below while it stretches to (2, 8, 1). Over the next 0.2 s it fades from alpha 1 to 0 and
 * narrows to (1, 8, 1).
 */
using UnityEngine;
using System.Collections;

public class HellExpressEffect : MonoBehaviour
{
	#pragma warning disable 0414
	[SerializeField]
	private UISprite smashSprite;
	#pragma warning restore 0414

	public IEnumerator SmashAnime()
	{
		var startPos = Vector3.up * 400;
		var endPos = Vector3.down * 400;
		var moveScale = new Vector3(2, 8, 1);
		smashSprite.transform.localPosition = startPos;
		smashSprite.enabled = true;

		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
			_t =>
			{
				smashSprite.transform.localPosition = NikuEase.Lerp(startPos, endPos, _t);
				smashSprite.transform.localScale = NikuEase.Lerp(Vector3.one, moveScale, _t);
			},
		0.1f
		));

		// The x scale shrinks back to 1 while the height stays at 8, so the streak thins as it
		// fades.
		var eraseScale = new Vector3(1, 8, 1);
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
			_t =>
			{
				smashSprite.alpha = NikuEase.Lerp(1, 0, _t);
				smashSprite.transform.localScale = NikuEase.Lerp(moveScale, eraseScale, _t);
			},
		0.2f
		));
	}
}
