/*
 * Loops a ripple while the object is enabled. Each cycle resets the rings to 0.8x scale, opaque
 * and hidden. It then shows them 0.15s apart, each growing to 1.8x and fading over 0.25s, waits
 * 0.3s and starts a new cycle.
 */
using UnityEngine;
using System.Collections;

public class BossSpecialTurnEffect : MonoBehaviour {
	// Inspector
	[SerializeField]
	ColorObject[] effects;
 
	void OnEnable() {
		StartCoroutine(PlayAnimation());
	}

	void Reset() {
 		for (int i = 0 ; i < effects.Length ; ++i) {
 			effects[i].gameObject.SetActive(false);
 			effects[i].gameObject.transform.localScale = Vector3.one * 0.8f;
			effects[i].alpha = 1.0f;
		}
	}

	IEnumerator PlayAnimation() {
		//1フレ後から実行
		yield return null;

		Reset() ;


		for (int i=0 ; i < effects.Length ; ++i) {
			effects[i].gameObject.SetActive(true);
			Holoville.HOTween.HOTween.To(effects[i].gameObject.transform, 0.25f, new Holoville.HOTween.TweenParms().Prop("localScale", Vector3.one * 1.8f).Ease(Holoville.HOTween.EaseType.EaseOutQuad));

			effects[i].ChangeAlpha(0.0f, 0.25f);
			yield return new WaitForSeconds(0.15f);
		}

		yield return new WaitForSeconds(0.3f);

		// Each cycle starts a fresh coroutine; the loop ends when the object is deactivated,
		// because Unity stops its coroutines then.
		StartCoroutine(PlayAnimation());
	}
}
