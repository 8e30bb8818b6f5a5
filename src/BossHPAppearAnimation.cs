/*
 * Flashes an HP gauge. Setup must be called directly, since OnEnable does nothing. It resets the
 * bar and starts a coroutine that widens its X scale from 1 to 45 over 0.3s and starts a fade
 * after 0.2s. The coroutine then sets _animation_flg once alpha reaches zero, so callers can poll
 * that flag.
 */
using UnityEngine;
using System.Collections;

using Holoville.HOTween;

public class BossHPAppearAnimation : MonoBehaviour {
	// Inspector
	[SerializeField]
	ColorObject gauge;

	public bool _animation_flg{ get; set; }

	void Awake()
	{
		gauge.gameObject.SetActive(false);
	}

	public void OnEnable() {
	}

	public void Setup() {
		_animation_flg = false ;

		gauge.gameObject.SetActive(false);
		gauge.gameObject.transform.localScale = new Vector3(1, 3, 1);
		gauge.alpha = 1.0f;

		StartCoroutine(CoPlayAnimation());
	}

	IEnumerator CoPlayAnimation() {
		yield return null;

		gauge.gameObject.SetActive(true);
		HOTween.To(gauge.transform, 0.3f,
			new TweenParms()
				.Prop("localScale", new Vector3(45, 3, 1))
				.Ease(EaseType.EaseOutCubic));

		yield return new WaitForSeconds(0.2f); // 溜め

		// ゲージ① 消す
		gauge.ChangeAlpha(0.0f, 0.3f);

		// The flag stays false until the fade has fully reached zero alpha.
		while(gauge.alpha > 0.0f) {
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}

		_animation_flg = true ;

	}
}
