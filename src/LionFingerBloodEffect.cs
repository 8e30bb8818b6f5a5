/*
 * On each enable the blood particle object is hidden and cleared, then reactivated one frame later
 * so that the effect starts with no particles.
 */
using UnityEngine;
using System.Collections;
using Beltelio.Scene;
using Holoville.HOTween;
using NORVIRIX;

public class LionFingerBloodEffect : MonoBehaviour {

	[SerializeField]
	private ParticleSystem blood;

	private void OnEnable()
	{
		AnimationPlay();
	}

	private void AnimationPlay()
	{
		this.blood.gameObject.SetActive(false);
		this.blood.Clear();

		this.StartCoroutine(this.coRouteAnimation());
	}

	private IEnumerator coRouteAnimation() 
	{
		// 準備
		yield return null;
		this.blood.gameObject.SetActive(true);
	}
}
