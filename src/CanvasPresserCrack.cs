/*
 * On each enable, resets a crack sprite to hidden, unit scale and transparent. On the next frame
 * it shows the crack fully opaque and tweens it over 0.2 s to a 4.2 by 1.5 stretch with overshoot
 * easing.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class CanvasPresserCrack : MonoBehaviour
{
	[SerializeField] ColorObject Crack;

	private void OnEnable()
	{
		this.AnimationPlay();
	}

	private void AnimationPlay()
	{
		this.Crack.gameObject.SetActive(false);
		this.Crack.gameObject.transform.localScale = Vector3.one;
		this.Crack.alpha = 0f;

		this.StartCoroutine(this.coRouteAnimation());
	}

	private IEnumerator coRouteAnimation()
	{
		yield return null;
		this.Crack.gameObject.SetActive(true);
		this.Crack.alpha = 1f;
		
		HOTween.To(this.Crack.transform, 0.2f,	new TweenParms().Prop("localScale", new Vector3(4.2f, 1.5f, 1f)).Ease(EaseType.EaseOutBack));

	}

}
