/*
 * Plays a ring-breaking burst each time the object is enabled. After a short wait the main
 * container jumps to 1.8x and a light flashes to full alpha in 0.03s. After 0.1s the broken pieces
 * play and the light fades over 0.5s; 0.6s later the container fades out over 0.5s.
 */
using UnityEngine;
using System.Collections;

using Holoville.HOTween ;

public class BreakRingAnimation : MonoBehaviour {
	// Inspector
	[SerializeField]
	ColorObject mainContainer;
	[SerializeField]
	ColorObject brokenLight;
	[SerializeField]
	ParticleSystem brokenPiece;

	public void OnEnable() {
		Setup();
	}

	public void Setup() {

		mainContainer.gameObject.SetActive(true);
		mainContainer.gameObject.transform.localScale = Vector3.one;
		mainContainer.alpha = 1.0f;

		brokenLight.gameObject.SetActive(false);
		brokenLight.alpha = 0.5f;

		brokenPiece.gameObject.SetActive(false);
		brokenPiece.Clear();

		StartCoroutine(CoPlayAnimation());
	}

	IEnumerator CoPlayAnimation() {

		yield return new WaitForSeconds(0.02f); // ０フレ目だと設定適用してくれないので

		mainContainer.gameObject.transform.localScale = Vector3.one * 1.8f;

		brokenLight.gameObject.SetActive(true);
		brokenLight.ChangeAlpha(1.0f, 0.03f, null, EaseType.EaseOutCubic ) ;

		yield return new WaitForSeconds(0.1f);

		brokenPiece.gameObject.SetActive(true);	
		brokenPiece.Play();

		brokenLight.ChangeAlpha(0.0f, 0.5f) ;

		yield return new WaitForSeconds(0.6f);	

		mainContainer.ChangeAlpha(0.0f, 0.5f);	
	}
}
