/*
 * Plays a double shockwave each time the object is enabled. Both rings reset to scale 1 and alpha
 * 0. On the next frame the first ring appears at once, and the second follows 0.05 s later. Each
 * ring grows to 1.9 before both fade.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// パワースクリュードライバーの演出クラス
/// </summary>
public class PowerScrewDriver : MonoBehaviour
{
	[SerializeField]
	private ColorObject ShockWaveFirst;
	[SerializeField]
	private ColorObject ShockWaveSecond;
    

	private void OnEnable()
	{
		AnimationPlay();
	}

	/// <summary>
	/// アニメーション設定
	/// </summary>
	void AnimationPlay()
	{
		//初期化
        ShockWaveFirst.gameObject.SetActive(false);
        ShockWaveFirst.gameObject.transform.localScale = Vector3.one;
        ShockWaveFirst.alpha = 0f;
       	ShockWaveFirst.gameObject.SetActive(false);
        ShockWaveSecond.gameObject.transform.localScale = Vector3.one;
        ShockWaveSecond.alpha = 0f;

		StartCoroutine( coRouteAnimation() );
	}
	/// <summary>
	/// アニメーションのルート
	/// </summary>
	IEnumerator coRouteAnimation()
	{
        yield return null;

        ShockWaveFirst.gameObject.SetActive(true);
        // The first ring's alpha is set straight to 1. The second ring instead uses ChangeAlpha
        // over 0.05 s.
        ShockWaveFirst.alpha = 1f;
        HOTween.To(ShockWaveFirst.transform, 0.3f, new TweenParms().Prop("localScale", Vector3.one * 1.9f).Ease(EaseType.EaseInOutQuint));
        yield return new WaitForSeconds(0.05f);
        ShockWaveSecond.gameObject.SetActive(true);
        ShockWaveSecond.ChangeAlpha(1f, 0.05f);
        HOTween.To(ShockWaveSecond.transform, 0.3f, new TweenParms().Prop("localScale", Vector3.one * 1.9f).Ease(EaseType.EaseInOutQuint));
        yield return new WaitForSeconds(0.1f);
        // Fading starts 0.15 s after the first ring appears, while both 0.3 s scale tweens are
        // still running, so the rings keep widening as they fade.
        ShockWaveFirst.ChangeAlpha(0f, 0.5f);
		ShockWaveSecond.ChangeAlpha( 0f, 0.5f );
	}
}
