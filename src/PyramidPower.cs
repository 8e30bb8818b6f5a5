/*
 * Runs a pyramid effect on enable and then disables its own object. The pyramid starts hidden at
 * 1.3x scale with zero alpha and appears a frame later. It fades in over 0.3s and shrinks to 1
 * over 0.6s while the sprite animation restarts. At 0.5s it starts the turn-start heal effect, at
 * 1.0s it rises to y=55, at 1.3s it fades out, and at 1.8s it deactivates.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;


public class PyramidPower : MonoBehaviour
{
	[SerializeField] ColorObject		Pyramid = null;
	[SerializeField] UISpriteAnimation	pyramidSpriteAnimation = null;
	//---------------------------------------------------------
	// componentからみのため
	void	OnEnable()
	{
		AnimationPlay();
	}

	// 再生処理
	private void AnimationPlay()
	{
		Pyramid.gameObject.SetActive(false);
		Pyramid.gameObject.transform.localScale = new Vector3(1.3f,1.3f,1f);
		Pyramid.gameObject.transform.localPosition = new Vector3(0f,0f,0f);
		Pyramid.alpha = 0f;
	
		// Disabling and resetting here keeps the sprite animation at its start until the pyramid
		// is shown.
		pyramidSpriteAnimation.enabled = false;
		pyramidSpriteAnimation.Reset();
		StartCoroutine(coRouteAnimation());
	}

	private IEnumerator coRouteAnimation()
	{
		yield return null;
		Pyramid.gameObject.SetActive(true);
		Pyramid.ChangeAlpha(1f,0.3f,null);
		HOTween.To(Pyramid.transform,0.6f,new TweenParms().Prop("localScale",new Vector3(1f,1f,1f)).Ease(EaseType.EaseOutQuart));
		pyramidSpriteAnimation.enabled = true;
		pyramidSpriteAnimation.Reset();
		yield return new WaitForSeconds(0.5f); //0.5s


		StartCoroutine(SeqBattle.Instance.ShowTurnStartHealEffect());
		yield return new WaitForSeconds(0.5f); //0.5s
		HOTween.To(Pyramid.transform,0.6f,new TweenParms().Prop("localPosition",new Vector3(0f,55f,0f)).Ease(EaseType.EaseInQuart));
		yield return new WaitForSeconds(0.3f);
		Pyramid.ChangeAlpha(0f,0.3f,null);
		yield return new WaitForSeconds(0.5f);


		this.gameObject.SetActive(false);
	}

	//---------------------------------------------------------
}
