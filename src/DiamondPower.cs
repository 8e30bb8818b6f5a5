/*
 * Armor effect that shows a diamond shrinking into place. It can reverse this, and it can be
 * dimmed or shown instantly.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class DiamondPower : ArmorEffectBase {
	
	[SerializeField]
	private ColorObject Diamond;

	/// <summary>
	/// The diamond starts at 1.3x scale, hidden and transparent. After one frame it fades in over
	/// 0.3 s while shrinking to 1x over 0.6 s.
	/// </summary>
	public override void AnimationPlay() {
		Diamond.gameObject.SetActive(false);
		Diamond.gameObject.transform.localScale = new Vector3(1.3f,1.3f,1);
		Diamond.alpha = 0.0f;
		StartCoroutine(coRouteAnimation());
	}
	
	private IEnumerator coRouteAnimation()
	{
		yield return null;
		Diamond.gameObject.SetActive(true);
		Diamond.ChangeAlpha(1.0f, 0.3f);
		HOTween.To(Diamond.transform, 0.6f, new TweenParms().Prop("localScale", new Vector3(1,1,1)).Ease(Holoville.HOTween.EaseType.EaseOutQuart));
		yield return new WaitForSeconds(2.5f);
	}
	
	public override void AnimationPlayBack() {
		StartCoroutine(coRoutePlayBackAnimation());
	}
	
	/// <summary>
	/// Reverse: the diamond grows back to 1.3x over 0.6 s. Its fade starts 0.3 s in, and it is
	/// hidden 0.8 s after the start.
	/// </summary>
	private IEnumerator coRoutePlayBackAnimation() {
		yield return null;
		HOTween.To(Diamond.transform, 0.6f, new TweenParms().Prop("localScale", new Vector3(1.3f,1.3f,1)).Ease(Holoville.HOTween.EaseType.EaseOutQuart));
		yield return new WaitForSeconds(0.3f);
		Diamond.ChangeAlpha(0.0f, 0.3f);
		yield return new WaitForSeconds(0.5f);
		Diamond.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// A quick 0.05 s fade that leaves the diamond's active state and scale unchanged.
	/// </summary>
	public override void DispOnOffEffect(bool _b) {
		if (_b) {
			Diamond.ChangeAlpha(1.0f, 0.05f);
		} else {
			Diamond.ChangeAlpha(0.0f, 0.05f);
		}
	}
}
