/*
 * On each enable the slash animation object is turned off, then back on one frame later, so every
 * enable gives it a fresh activation.
 */
using UnityEngine;
using System.Collections;
using Beltelio.Scene;

public class LionFingerSlashEffect : MonoBehaviour
{

	[SerializeField]
	private UISpriteAnimation slashAnimation;

	private void OnEnable()
	{
		AnimationPlay();
	}

	private void AnimationPlay()
	{
		slashAnimation.gameObject.SetActive(false);

		this.StartCoroutine(this.coRouteAnimation());
	}

	private IEnumerator coRouteAnimation() 
	{
		// 準備
		yield return null;
		slashAnimation.gameObject.SetActive(true);
	}
	
}
