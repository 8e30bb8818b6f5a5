/*
 * Crow slash. PlaySlashAnimation shows the crow one frame later and swings it to -45 degrees in
 * 0.05s. ResetCrow kills that tween and sets the +45 degree start pose, leaving the object
 * visible.
 */
using UnityEngine;
using System.Collections;
using Beltelio.Scene;
using Holoville.HOTween;
using NORVIRIX;

public class LionFingerCrowEffect : MonoBehaviour {

	[SerializeField]
	private GameObject crowObj;

	private Tweener tweener;

	/// <summary>
	/// スラッシュ開始.
	/// </summary>
	public void PlaySlashAnimation() 
	{
		this.StartCoroutine(this.coRouteAnimation());
	}

	private IEnumerator coRouteAnimation() 
	{
		// 準備
		yield return null;
		crowObj.gameObject.SetActive(true);
		tweener = HOTween.To(crowObj.transform, 0.05f, new TweenParms().Prop("localRotation", Quaternion.Euler(0f, 0f, -45f)).Ease(EaseType.Linear));
	}

	public void ResetCrow()
	{
		if (this.tweener != null)
		{
			this.tweener.Kill();
		}
		crowObj.transform.localRotation = Quaternion.Euler(0f, 0f, 45f);
	}
}
