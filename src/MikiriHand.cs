/*
 * Animates two hands that slide together from opposite sides: the right hand starts 30 units below
 * its origin, the left 30 above, and both fade in and ease to zero. Playback pushes them 40 units
 * apart, past where they started, then fades them out and deactivates them. DispOnOffEffect only
 * asks for a quick alpha change on both hands.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

/// <summary>
/// ゾンビの「見切り宣言」エフェクトアニメーションクラス.
/// </summary>
public class MikiriHand : ArmorEffectBase {

	/// <summary>
	/// 右のハンド画像.
	/// </summary>
	[SerializeField]
	private ColorObject handR = null;
	/// <summary>
	/// 左のハンド画像.
	/// </summary>
	[SerializeField]
	private ColorObject handL = null;
	
	public override void AnimationPlay() {
		
		handR.gameObject.SetActive(false);
		handR.gameObject.transform.localPosition = Vector3.down * 30;
		handR.alpha = 0;
		
		handL.gameObject.SetActive(false);
		handL.gameObject.transform.localPosition = Vector3.up * 30;
		handL.alpha = 0;
		
		StartCoroutine(coRouteAnimation());
	}
	
	private IEnumerator coRouteAnimation() {
		// Waits one frame after the reset in AnimationPlay before activating the hands.
		yield return null;
		handR.gameObject.SetActive(true);
		handL.gameObject.SetActive(true);
		
		handR.ChangeAlpha(1 , 0.25f);
		handL.ChangeAlpha(1 , 0.25f);
		// The fade-in starts 0.05s before the move, so the hands are already partly visible when
		// they begin sliding.
		yield return new WaitForSeconds(0.05f);
		
		HOTween.To(handR.transform , 0.3f , new TweenParms()
			.Prop("localPosition" , Vector3.zero)
			.Ease(EaseType.EaseInOutQuint));
		HOTween.To(handL.transform , 0.3f , new TweenParms()
			.Prop("localPosition" , Vector3.zero)
			.Ease(EaseType.EaseInOutQuint));
	}
	
	public override void AnimationPlayBack() {
		StartCoroutine(coRoutePlayBackAnimation());
	}
	
	private IEnumerator coRoutePlayBackAnimation() {
		yield return null;
		HOTween.To(handR.transform , 0.3f , new TweenParms()
			.Prop("localPosition" , Vector3.down * 40f)
			.Ease(EaseType.EaseInOutQuint));
		HOTween.To(handL.transform , 0.3f , new TweenParms()
			.Prop("localPosition" , Vector3.up * 40f)
			.Ease(EaseType.EaseInOutQuint));
		
		// 0.35s outlasts the 0.3s move, so the fade begins only after the hands have reached ±40;
		// they are deactivated 0.25s later, when that fade's duration has passed.
		yield return new WaitForSeconds(0.35f);
		
		handR.ChangeAlpha(0 , 0.25f);
		handL.ChangeAlpha(0 , 0.25f);
		
		yield return new WaitForSeconds(0.25f);
		
		handR.gameObject.SetActive(false);
		handL.gameObject.SetActive(false);
	}
	
	public override void DispOnOffEffect(bool _b) {
		if(_b) {
			handR.ChangeAlpha(1 , 0.05f);
			handL.ChangeAlpha(1 , 0.05f);
		} else {
			handR.ChangeAlpha(0 , 0.05f);
			handL.ChangeAlpha(0 , 0.05f);
		}
	}
	
}
