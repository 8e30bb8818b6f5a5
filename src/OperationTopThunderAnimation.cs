/*
 * Plays a short lightning flicker on two sprites, the second after a random 0.1–0.25 s delay. Each
 * flicker steps through numbered frames, 0.03 s apiece, then hides the sprite. Play is ignored
 * while the previous start is still pending.
 */
using UnityEngine;
using System.Collections.Generic;
using Beltelio.Scene;
using System.Collections;

public class OperationTopThunderAnimation : BaseScript {

	[SerializeField]
	private List<UISprite> thunderSprites;

	private const string spriteName = "ope_effect_open_thunder_{0}";

	bool isPlaying;

	public override void Init() {
		foreach (var thunder in thunderSprites) {
			thunder.alpha = 0;
		}
	}

	public void Play() {
		if(!isPlaying) {
			isPlaying = true;
			StartCoroutine(StartAnimation());
		}
	}

	IEnumerator StartAnimation() {
		StartCoroutine(ThunderAnimation(thunderSprites[0]));
		yield return new WaitForSeconds(UnityEngine.Random.Range(0.1f,0.25f));
		StartCoroutine(ThunderAnimation(thunderSprites[1]));
		isPlaying = false;
	}

	IEnumerator ThunderAnimation(UISprite thunder) {
		thunder.alpha = 1;
		// The start frame is 1 to 5 and the loop runs through 6; for example, a start of 4 shows
		// 4, 5 and 6.
		for (int i = UnityEngine.Random.Range(1,6); i < 7; i++) {
			thunder.spriteName = string.Format(spriteName,i);
			thunder.MakePixelPerfect();
			yield return new WaitForSeconds(0.03f);
		}
		thunder.alpha = 0;
	}
}
