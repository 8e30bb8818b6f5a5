/*
 * Drives one footer button's look. SetSelected swaps the on and off label sprites and the flashing
 * sprites. When selected, the icon reaches scale 1.2, either through a short tap animation (shrink
 * to 0.95, then grow) or at once. When deselected, it is put back to scale 1. isSelectedItem keeps
 * the last state, and the panel reads it to tell a tap on the current group.
 */
using Beltelio.Scene;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FooterMenuButton : BaseScript
{
	[SerializeField]
	UISprite iconSprite;
	[SerializeField]
	UISprite flashingIconSprite;
	[SerializeField]
	UISprite labelOnSprite;
	[SerializeField]
	UISprite flashingLabelOnSprite;
	[SerializeField]
	UISprite labelOffSprite;

	/// <summary>
	/// Kept so deselecting can stop the animation before its grow tween starts.
	/// </summary>
	Coroutine tapAnimation;

	public bool isSelectedItem
	{
		get ; private set ;
	}

	public void SetSelected(bool isSelected, System.Action onComplete = null, bool animationPlay = true)
	{
		SelectItem(isSelected);

		if(!isSelected){
			isSelectedItem = false;
			// Tweens on the transform are killed before the scale is reset, so a running tween
			// cannot overwrite scale 1.
			HOTween.Kill(iconSprite.transform);
			iconSprite.transform.localScale = Vector3.one;
			if(tapAnimation != null){
				StopCoroutine(tapAnimation);
			}
			// onComplete runs right away in both branches, not after the tap animation ends.
			onComplete.Call();
		}else{
			isSelectedItem = true;
			if(animationPlay){
				TapAnimation();
			}else{
				iconSprite.transform.localScale = Vector3.one * 1.2f;
			}
			onComplete.Call();
		}
	}

	void TapAnimation(System.Action onComplete = null)
	{
		tapAnimation = StartCoroutine(_TapAnimation(onComplete));
	}

	IEnumerator _TapAnimation(System.Action onComplete = null)
	{
		HOTween.To(iconSprite.transform, 0.08f,
			new TweenParms()
			.Prop("localScale", Vector3.one * 0.95f)
			.Ease(EaseType.Linear)
			);
		// Waits 0.1s, just past the 0.08s shrink tween, before growing back.
		yield return new WaitForSeconds(0.1f);
		HOTween.To(iconSprite.transform, 0.15f,
			new TweenParms()
			.Prop("localScale", Vector3.one * 1.2f)
			.Ease(EaseType.EaseOutQuad)
			.OnComplete(()=>{
				HOTween.Kill(iconSprite.transform);
				onComplete.Call();
			})
			);
	}

	void SelectItem(bool isSelected)
	{
		// Resets the flashing sprites to their native size before they are enabled or disabled.
		flashingIconSprite.MakePixelPerfect();
		flashingIconSprite.enabled = isSelected;
		labelOnSprite.gameObject.SetActive(isSelected);
		flashingLabelOnSprite.MakePixelPerfect();
		flashingLabelOnSprite.enabled = isSelected;
		labelOffSprite.gameObject.SetActive(!isSelected);
	}
}
