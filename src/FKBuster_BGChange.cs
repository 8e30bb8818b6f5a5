/*
 * Slides two side pieces of a background in and out while a list of burgers wobbles.
 * PlayEnterAnimation sets isAnimating, starts the wobble loop and eases the sides to their rest
 * positions. PlayExitAnimation eases them onward and only then clears isAnimating, which ends the
 * wobble loop on its next pass. Reset stops every coroutine and parks the sides off screen.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using NORVIRIX;

public class FKBuster_BGChange : CommonBGChange {

	[SerializeField]
	private GameObject leftSide;

	[SerializeField]
	private GameObject rightSide;

	[SerializeField]
	private List<GameObject> Burgers;

	private bool isAnimating;

	private float BurgerFlipFrequency = 0.5f;

	public void Reset() {
		StopAllCoroutines ();
		isAnimating = false;
		leftSide.transform.localPosition = Vector3.down * 1000;
		rightSide.transform.localPosition = Vector3.up * 1000;
	}

	public IEnumerator PlayEnterAnimation(float enterDuration) {
		// isAnimating stays true from entry until the exit finishes or Reset runs, so repeat calls
		// in that span do nothing.
		if(!isAnimating) {
			isAnimating = true;
			StartCoroutine(BurgerFlip());
			yield return StartCoroutine(EnterScene(enterDuration));
		}
	}
	
	private IEnumerator BurgerFlip() {
		int animationIndex = 0;

		while(isAnimating) {
			for(int i = 0;i < Burgers.Count;i++) {
				// animationIndex cycles 0 to 3: at 0 and 2 every burger is flat, at 1 they tilt
				// one way and at 3 the other, with alternate burgers tilting opposite ways by a
				// fresh random 30 to 60 degrees.
				int animationModifier = 0;
				if(animationIndex % 2 > 0)
					animationModifier = animationIndex == 1 ? 1 : -1;

				int sideModifier = i % 2 == 0 ? 1 : -1;
				float angle = Random.Range(30f, 60f);

				Burgers[i].transform.localRotation = Quaternion.Euler(Vector3.forward * angle * animationModifier * sideModifier);
			}

			animationIndex = (animationIndex + 1) % 4;
			yield return this.WaitForFixedSeconds(BurgerFlipFrequency);
		}
	}

	private IEnumerator EnterScene(float duration) {
		yield return StartCoroutine(Fade.FloatFade((_t) => {
			var A = NikuEase.Lerp(1000, 0, _t, NikuEase.EASING.ExpoOut);

			leftSide.transform.localPosition = Vector3.down * A + Vector3.left * 200;
			rightSide.transform.localPosition = Vector3.up * A + Vector3.right * 200;
		}, duration));
	}

	public IEnumerator PlayExitAnimation(float exitDuration) {
		yield return StartCoroutine(ExitScene(exitDuration));
		isAnimating = false;
	}

	private IEnumerator ExitScene(float duration) {
		yield return StartCoroutine(Fade.FloatFade((_t) => {
			// A goes from 0 toward -1000, so the left side keeps moving up and the right side
			// down, leaving at the edge opposite to the one each entered from.
			var A = NikuEase.Lerp(0, -1000, _t, NikuEase.EASING.ExpoIn);

			leftSide.transform.localPosition = Vector3.down * A + Vector3.left * 200;
			rightSide.transform.localPosition = Vector3.up * A + Vector3.right * 200;
		}, duration));
	}
}
