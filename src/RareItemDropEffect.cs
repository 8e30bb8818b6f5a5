/*
 * On enable, hides both effects, resets their alpha, rotation and scale, and rewinds the rotation
 * tween. A frame later it shows them and plays the rotation forward. effect01 expands to 3x and
 * fades out together over 0.7s, while effect02 grows to 1.25x over 1s and starts its 0.4s fade at
 * 0.6s, so both have faded out by 1.0s.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;


public class RareItemDropEffect : MonoBehaviour
{
	[SerializeField] ColorObject		effect01 = null;
	[SerializeField] ColorObject		effect02 = null;
	[SerializeField] TweenRotation		effectTween = null;
	//---------------------------------------------------------
	// componentからみのため
	void	OnEnable()
	{
		AnimationPlay();
	}

	// 再生処理
	private void AnimationPlay()
	{
		effect01.gameObject.SetActive(false);
		effect02.gameObject.SetActive(false);
		effect01.alpha = 1f;
		effect02.alpha = 1f;
		effect01.gameObject.transform.localRotation = Quaternion.Euler(0,0,0);
		effect02.gameObject.transform.localRotation = Quaternion.Euler(0,0,0);
		effect01.gameObject.transform.localScale = Vector3.one;
		effect02.gameObject.transform.localScale = Vector3.one;
		
		// The rotation tween stays disabled and at its start until the coroutine plays it.
		effectTween.enabled = false;

		effectTween.ResetToBeginning();
		StartCoroutine(coRouteAnimation());
	}

	private IEnumerator coRouteAnimation()
	{
		yield return null;
		effect01.gameObject.SetActive(true);
		effect02.gameObject.SetActive(true);
		effectTween.Play(true);
		HOTween.To(effect02.gameObject.transform,1,new TweenParms().Prop("localScale",Vector3.one*1.25f).Ease(EaseType.EaseOutQuart));
		HOTween.To(effect01.gameObject.transform,0.7f,new TweenParms().Prop("localScale",Vector3.one*3f).Ease(EaseType.EaseOutQuart));
		effect01.ChangeAlpha(0f,0.7f,null,EaseType.EaseInQuad);
		yield return new WaitForSeconds(0.6f);
		effect02.ChangeAlpha(0f,0.4f,null);
	}

	//---------------------------------------------------------
}
