/*
 * Plays a level-up caption. It hides each text, places it 200 units below its final position and
 * clears its alpha. It then shows the texts one by one, 0.05 s apart, each fading in and sliding
 * up with an overshoot. After 0.5 s it lifts the whole group 20 units and fades it out. The
 * coroutine returns right after starting those last two tweens, without waiting for them.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using Holoville.HOTween;

public class LevelUpAnimation : MonoBehaviour
{
	[SerializeField] List<ColorObject> texts;
	[SerializeField] UIWidget textsAll;

	void InitAnimation() {
		foreach (var item in texts) {
			item.gameObject.SetActive (false);
			item.transform.localPosition = Vector3.down*200f;
			item.alpha = 0f;
		}
		textsAll.transform.localScale = Vector3.one;
		textsAll.alpha = 1f;
	}

	public IEnumerator PlayAnimation() {
		InitAnimation ();
		yield return YieldInstructionCache.WaitForEndOfFrame;
		foreach (var levelUpText in texts) {
			levelUpText.gameObject.SetActive (true);
			levelUpText.ChangeAlpha (1f, 0.1f);
			HOTween.To (levelUpText.transform, 0.15f, new TweenParms()
				.Prop ("localPosition", Vector3.zero)
				.Ease (EaseType.EaseOutBack)
				);

			yield return new WaitForSeconds (0.05f);
		}

		yield return new WaitForSeconds (0.5f);

		HOTween.To (textsAll.transform, 0.2f, new TweenParms()
			.Prop ("localPosition", Vector3.up * 20)
			.Ease (EaseType.Linear)
			);

		HOTween.To (textsAll, 0.2f, new TweenParms()
			.Prop ("alpha", 0f)
			.Ease (EaseType.Linear)
			);
	}
}
