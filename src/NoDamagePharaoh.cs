/*
 * Shows a guardian figure that shrinks from scale 1.3 to 1.0 while fading in, and on playback
 * grows back to 1.3 while fading out before being deactivated. DispOnOffEffect only asks for a
 * quick alpha change.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

/// <summary>
/// ゾンビの「ピラフの守護霊」エフェクトアニメーションクラス.
/// </summary>
public class NoDamagePharaoh : ArmorEffectBase {

	/// <summary>
	/// ピラフ守護霊.
	/// </summary>
	[SerializeField]
	private ColorObject Pharaoh = null;
	
	public override void AnimationPlay() {
		Pharaoh.gameObject.SetActive(false);
		Pharaoh.gameObject.transform.localScale = new Vector3(1.3f , 1.3f , 1);
		Pharaoh.alpha = 0;
		StartCoroutine(coRouteAnimation());
	}
	
	private IEnumerator coRouteAnimation() {
		// Waits one frame after the reset in AnimationPlay before activating the figure.
		yield return null;
		Pharaoh.gameObject.SetActive(true);
		Pharaoh.ChangeAlpha(1 , 0.3f);
		
		HOTween.To(Pharaoh.transform , 0.6f , new TweenParms()
			.Prop("localScale" , new Vector3(1.0f , 1.0f , 1))
			.Ease(EaseType.EaseOutQuart));
		
		yield return new WaitForSeconds(2.5f);
	}
	
	public override void AnimationPlayBack() {
		StartCoroutine(coRoutePlayBackAnimation());
	}
	
	private IEnumerator coRoutePlayBackAnimation() {
		yield return null;
		HOTween.To(Pharaoh.transform , 0.6f , new TweenParms()
			.Prop("localScale" , new Vector3(1.3f , 1.3f , 1))
			.Ease(EaseType.EaseOutQuart));
		// The fade begins halfway through the 0.6s scale tween; the later 0.5s wait outlasts the
		// 0.3s fade before deactivation.
		yield return new WaitForSeconds(0.3f);
		
		Pharaoh.ChangeAlpha(0 , 0.3f);
		
		yield return new WaitForSeconds(0.5f);
		
		Pharaoh.gameObject.SetActive(false);
	}
	
	public override void DispOnOffEffect(bool _b) {
		if(_b) {
			Pharaoh.ChangeAlpha(1 , 0.05f);
		} else {
			Pharaoh.ChangeAlpha(0 , 0.05f);
		}
	}
}
