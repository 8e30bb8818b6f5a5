/*
 * Plays two stacked effects each time the object is enabled. Both start hidden at zero scale and
 * alpha 0 and are activated one frame later. They grow in turn, then both have ChangeAlpha called
 * toward 0 together.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// 人体発火の演出クラス
/// </summary>
public class JintaiKasekiFuji : MonoBehaviour
{
    [SerializeField]
	private ColorObject First;
	[SerializeField]
	private ColorObject Second;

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
        First.gameObject.SetActive(false);
        First.gameObject.transform.localScale = Vector3.zero;
        First.alpha = 0f;
        Second.gameObject.SetActive(false);
        Second.gameObject.transform.localScale = Vector3.zero;
        Second.alpha = 0f;

		StartCoroutine( coRouteAnimation() );
	}
    /// <summary>
    /// アニメーションのルート
    /// </summary>
    IEnumerator coRouteAnimation()
	{
        yield return null;

        First.gameObject.SetActive(true);
        Second.gameObject.SetActive(true);

        First.ChangeAlpha(1f, 0.1f);
        // The z target is 0, so only x and y grow to 2.5. First starts 0.1 s before Second, and
        // each runs a 2 s EaseOutQuart tween.
        HOTween.To ( First.transform, 2f, new TweenParms().Prop("localScale", new Vector3(2.5f,2.5f,0f)).Ease(EaseType.EaseOutQuart));
        yield return new WaitForSeconds(0.1f);
        Second.ChangeAlpha(1f, 0.1f);
        HOTween.To(Second.transform, 2f, new TweenParms().Prop("localScale", new Vector3(2.5f, 2.5f, 0f)).Ease(EaseType.EaseOutQuart));
        yield return new WaitForSeconds(2.5f);

        // Both fades start 2.5 s after Second appears, about 0.5 s after its scale tween ends.
        First.ChangeAlpha(0f, 0.2f);
        Second.ChangeAlpha(0f, 0.2f);

	}
}
