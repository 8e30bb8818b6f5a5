/*
 * Shows an air bag that pops from a tenth of its size to full scale while fading in, and on
 * playback swells to 1.5 while fading out and is then deactivated. DispOnOffEffect only requests a
 * quick alpha change (0.05) without touching scale or active state.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

/// <summary>
/// マリンの「肉はクッション」アニメーションクラス.
/// </summary>
public class MarineAirBag : ArmorEffectBase {
	/// <summary>
	/// エアバッグ画像.
	/// </summary>
	[SerializeField]
	private ColorObject AirBag = null;
	
	public override void AnimationPlay() {
		// Resetting to inactive, scale 0.1 and alpha 0 makes every play start from the same state,
		// even after an earlier playback.
		AirBag.gameObject.SetActive(false);
		AirBag.gameObject.transform.localScale = new Vector3(0.1f , 0.1f , 1.0f);
		AirBag.alpha = 0;
		StartCoroutine(_AnimationPlay());
	}
	
	private IEnumerator _AnimationPlay() {
		// Waits one frame after the reset in AnimationPlay before activating the image.
		yield return null;
		AirBag.gameObject.SetActive(true);
		AirBag.ChangeAlpha(1 , 0.3f);
		HOTween.To(AirBag.transform , 0.6f , new TweenParms()
			.Prop("localScale" , new Vector3(1.0f , 1.0f , 1.0f))
			.Ease(EaseType.EaseOutQuart));
		yield return new WaitForSeconds(0.6f);
	}
	
	public override void AnimationPlayBack() {
		StartCoroutine(coRoutePlayBackAnimation());
	}
	
	private IEnumerator coRoutePlayBackAnimation() {
		yield return null;
		HOTween.To(AirBag.transform , 0.6f , new TweenParms()
			.Prop("localScale" , new Vector3(1.5f , 1.5f , 1.0f))
			.Ease(EaseType.EaseOutQuart));
		
		// The fade starts halfway through the 0.6s scale tween; after another 0.3s the image is
		// deactivated.
		yield return new WaitForSeconds(0.3f);
		
		AirBag.ChangeAlpha(0 , 0.3f);
		
		yield return new WaitForSeconds(0.3f);
		AirBag.gameObject.SetActive(false);
	}
	
	public override void DispOnOffEffect(bool _b) {
		if(_b) {
			AirBag.ChangeAlpha(1 , 0.05f);
		} else {
			AirBag.ChangeAlpha(0 , 0.05f);
		}
	}
}
