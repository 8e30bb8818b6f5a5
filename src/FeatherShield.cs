/*
 * Armor effect that shows a feather. Play fades it in over 0.3 s while shrinking it from 1.3 to
 * normal size. Playback grows it back over 0.6 s, fades it out during the second 0.3 s and
 * deactivates it at the end. The TweenAlpha component is enabled while the feather is shown and
 * disabled when playback starts.
 */
using System.Collections;
using Holoville.HOTween;
using UnityEngine;

public class FeatherShield : ArmorEffectBase
{
	[SerializeField]
	private ColorObject Feather;

	[SerializeField]
	private TweenAlpha sprite;

	public override void AnimationPlay()
	{
		Feather.gameObject.SetActive(false);
		Feather.gameObject.transform.localScale = new Vector3(1.3f, 1.3f, 1.0f);
		Feather.alpha = 0.0f;
		StartCoroutine(_AnimationPlay());
	}
	
	private IEnumerator _AnimationPlay()
	{
		yield return null;
		
		Feather.gameObject.SetActive(true);
		sprite.enabled = true;
		Feather.ChangeAlpha(1.0f, 0.3f);
		HOTween.To(Feather.transform, 0.6f,
			new TweenParms().Prop("localScale", new Vector3(1.0f, 1.0f, 1.0f)).Ease(EaseType.EaseOutQuart));
		
		yield return new WaitForSeconds(0.6f);
	}

	public override void AnimationPlayBack()
	{
		StartCoroutine(coRoutePlayBackAnimation());
	}

	private IEnumerator coRoutePlayBackAnimation()
	{
		yield return null;
		sprite.enabled = false;
		
		HOTween.To(Feather.transform, 0.6f,
			new TweenParms().Prop("localScale", new Vector3(1.3f, 1.3f, 1.0f)).Ease(EaseType.EaseOutQuart));
		// The fade starts halfway through the 0.6 s grow, so both end together just before
		// deactivation.
		yield return new WaitForSeconds(0.3f);
		
		Feather.ChangeAlpha(0.0f, 0.3f);
		yield return new WaitForSeconds(0.3f);

		Feather.gameObject.SetActive(false);
	}

	public override void DispOnOffEffect(bool _b)
	{
		if(_b)
		{
			Feather.gameObject.SetActive(true);
		}
		else
		{
			Feather.gameObject.SetActive(false);
		}
	}
}
