/*
 * On enable, hides and clears every part. A frame later it plays the charge particles for 0.65s,
 * then swaps them for the explosion animation and recover shine for 1s. Finally it hides those and
 * its own GameObject.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;


public class RecoverEffect : MonoBehaviour
{
	[SerializeField] ParticleSystem		charge = null;
	[SerializeField] GameObject			explosion = null;
	[SerializeField] ParticleSystem		recoverShine = null;

	//---------------------------------------------------------
	// componentからみのため
	void	OnEnable()
	{
		AnimationPlay();
	}

	// 再生処理
	private void AnimationPlay()
	{
		charge.gameObject.SetActive(false);
		explosion.SetActive(false);
		recoverShine.gameObject.SetActive(false);
		charge.Clear();
		recoverShine.Clear();
		StartCoroutine(coRouteAnimation());
	}

	private IEnumerator coRouteAnimation()
	{
		yield return null;
		charge.gameObject.SetActive(true);
		charge.Play();
		yield return new WaitForSeconds(0.65f);
		charge.gameObject.SetActive(false);

		explosion.SetActive(true);
		recoverShine.gameObject.SetActive(true);
		// The explosion object must carry an Animation component; Play starts its default clip.
		explosion.GetComponent<Animation>().Play();
		recoverShine.Play();
		yield return new WaitForSeconds(1f);
		explosion.SetActive(false);
		recoverShine.gameObject.SetActive(false);
		this.gameObject.SetActive(false);
	}

	//---------------------------------------------------------
}
