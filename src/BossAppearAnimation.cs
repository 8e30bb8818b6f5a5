/*
 * Runs a boss entrance sequence once, from Awake. It hides five parts, then activates each one and
 * plays its Animation component in a fixed order: the warning at 0.5s, the chain 1.2s later, the
 * boss character once the chain animation ends, the text 0.2s after that and the balloon 0.5s
 * after that. Each part needs an Animation component.
 */
using UnityEngine;
using System.Collections;

public class BossAppearAnimation : MonoBehaviour {
	[SerializeField]
	GameObject warningWindow;
	[SerializeField]
	GameObject chain;
	[SerializeField]
	GameObject textAnimation;
	[SerializeField]
	GameObject bossCharaAnimation;
	[SerializeField]
	GameObject balloonAnimation;

	public void Awake() {
		warningWindow.SetActive(false);
		chain.SetActive(false);
		textAnimation.SetActive(false);
		bossCharaAnimation.SetActive(false);
		balloonAnimation.SetActive(false);
		StartCoroutine(CoPlayAnimation());
	}

	IEnumerator CoPlayAnimation() {
		yield return new WaitForSeconds(0.5f);
		warningWindow.SetActive(true);
		warningWindow.GetComponent<Animation>().Play();

		yield return new WaitForSeconds(1.2f);

		chain.SetActive(true);
		chain.GetComponent<Animation>().Play();
		// Checks at the end of every frame until the chain's animation has stopped, so the boss
		// appears only after the chain finishes.
		while(chain.GetComponent<Animation>().isPlaying)
		{
			yield return YieldInstructionCache.WaitForEndOfFrame;
		}

		bossCharaAnimation.SetActive(true);
		bossCharaAnimation.GetComponent<Animation>().Play();

		yield return new WaitForSeconds(0.2f);

		textAnimation.SetActive(true);
		textAnimation.GetComponent<Animation>().Play();

		yield return new WaitForSeconds(0.5f);

		balloonAnimation.SetActive(true);
		balloonAnimation.GetComponent<Animation>().Play();
	}
}
