/*
 * Animates two arms that close like a curtain. Both start at scale 1.3, and the left arm is
 * mirrored by its negative x scale. The right arm starts at x = -10 and the left at x = 10; they
 * fade in and slide 28 units each to 18 and -18, crossing past each other. Playback slides them
 * back to ±10, then fades them out and deactivates them. DispOnOffEffect only asks for a quick
 * alpha change on both arms.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

/// <summary>
/// ゾンビの「肉はカーテン」エフェクトアニメーションクラス.
/// </summary>
public class NikuNoCurtain : ArmorEffectBase {

	/// <summary>
	/// 右腕.
	/// </summary>
	[SerializeField]
	private ColorObject ArmR = null;
	/// <summary>
	/// 左腕.
	/// </summary>
	[SerializeField]
	private ColorObject ArmL = null;
	
	public override void AnimationPlay() {
		
		ArmR.gameObject.SetActive(false);
		ArmR.gameObject.transform.localScale = new Vector3(1.3f , 1.3f , 1);
		// Both arms start 10 units from the centre, each on the side it leaves.
		ArmR.gameObject.transform.localPosition = new Vector3(-10f , 0 , 0);
		ArmR.alpha = 0;
		
		ArmL.gameObject.SetActive(false);
		ArmL.gameObject.transform.localScale = new Vector3(-1.3f , 1.3f , 1);
		ArmL.gameObject.transform.localPosition = new Vector3(10f , 0 , 0);
		ArmL.alpha = 0;
		
		StartCoroutine(coRouteAnimation());
	}
	
	private IEnumerator coRouteAnimation() {
		// Waits one frame after the reset in AnimationPlay before activating the arms.
		yield return null;
		ArmR.gameObject.SetActive(true);
		ArmL.gameObject.SetActive(true);
		
		ArmR.ChangeAlpha(1 , 0.25f);
		ArmL.ChangeAlpha(1 , 0.25f);
		yield return new WaitForSeconds(0.05f);
		
		HOTween.To(ArmR.transform , 0.3f , new TweenParms()
			.Prop("localPosition" , new Vector3(18f , 0 ,0))
			.Ease(EaseType.EaseInOutQuint));
		HOTween.To(ArmL.transform , 0.3f , new TweenParms()
			.Prop("localPosition" , new Vector3(-18f , 0 ,0))
			.Ease(EaseType.EaseInOutQuint));
	}
	
	public override void AnimationPlayBack() {
		StartCoroutine(coRoutePlayBackAnimation());
	}
	
	private IEnumerator coRoutePlayBackAnimation() {
		yield return null;
		// The arms move back to the ±10 start positions used in AnimationPlay.
		HOTween.To(ArmR.transform , 0.3f , new TweenParms()
			.Prop("localPosition" , new Vector3(-10f , 0 ,0))
			.Ease(EaseType.EaseInOutQuint));
		HOTween.To(ArmL.transform , 0.3f , new TweenParms()
			.Prop("localPosition" , new Vector3(10f , 0 ,0))
			.Ease(EaseType.EaseInOutQuint));
		
		// 0.35s outlasts the 0.3s slide, so the fade begins only after the arms are back in place.
		yield return new WaitForSeconds(0.35f);
		
		ArmR.ChangeAlpha(0 , 0.25f);
		ArmL.ChangeAlpha(0 , 0.25f);
		
		yield return new WaitForSeconds(0.25f);
		
		ArmR.gameObject.SetActive(false);
		ArmL.gameObject.SetActive(false);
	}
	
	public override void DispOnOffEffect(bool _b) {
		if(_b) {
			ArmR.ChangeAlpha(1 , 0.05f);
			ArmL.ChangeAlpha(1 , 0.05f);
		} else {
			ArmR.ChangeAlpha(0 , 0.05f);
			ArmL.ChangeAlpha(0 , 0.05f);
		}
	}
	
}
