/*
 * Replays a flame cut effect each time the object is enabled. AnimationPlay stops the Animation on
 * mainAnim, hides the cut line and both particle systems, and clears their particles. The
 * coroutine then plays the animation and shows the cut line and the fire on a following frame.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

/// <summary>
/// 焔のベルリンの演出クラス
/// </summary>
public class WBerlin_rotation : MonoBehaviour
{
	[SerializeField]
	private GameObject mainAnim;
	[SerializeField]
	private GameObject cutLine;
	[SerializeField]
	private ParticleSystem fireBase;
	[SerializeField]
	private ParticleSystem fireCore;

	private void OnEnable()
	{
		AnimationPlay();
	}

	/// <summary>
	///アニメーション設定
	/// </summary>
	void AnimationPlay()
	{
		//初期化
		mainAnim.GetComponent<Animation>().Stop();
        cutLine.gameObject.SetActive(false);
        fireBase.gameObject.SetActive(false);
        fireBase.Clear();
        fireCore.gameObject.SetActive(false);
        fireCore.Clear();
		
		StartCoroutine( coRouteAnimation() );
	}
	/// <summary>
	/// アニメーションのルート
	/// </summary>
	IEnumerator coRouteAnimation()
	{
		yield return null;
		// mainAnim needs an Animation component, which is fetched again on each call.
		mainAnim.GetComponent<Animation>().Play();
        yield return new WaitForSeconds(0.001f);
        cutLine.gameObject.SetActive(true);
        mainAnim.GetComponent<Animation>().Play();
        fireBase.gameObject.SetActive(true);
        fireCore.gameObject.SetActive(true);
	}
}
