/*
 * Plays a burst effect each time the object is enabled. OnEnable resets the light to zero scale
 * and alpha 1, and one frame later a coroutine plays SE_73, grows the light, holds it, and then
 * calls ChangeAlpha toward 0.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

/// <summary>
/// アクションストップの演出クラス
/// </summary>
public class ActionStop : MonoBehaviour
{
    [SerializeField]
    private ColorObject light;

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
        light.gameObject.transform.localScale = Vector3.zero;
		light.alpha = 1f;

		StartCoroutine( coRouteAnimation() );
	}
    /// <summary>
    /// アニメーションのルート
    /// </summary>
    IEnumerator coRouteAnimation()
	{
        yield return null;

        //se_73
        SoundManagerUI.Instance.PlaySE(SeId.SE_73, 2f);

		// The coroutine waits on WaitForCompletion until the 0.1 s grow to 2.2 finishes, so the
		// 1.5 s hold counts from full size.
		yield return StartCoroutine( HOTween.To( light.gameObject.transform, 0.1f, new TweenParms().Prop( "localScale", Vector3.one * 2.2f ).Ease( EaseType.EaseOutQuad ) ).WaitForCompletion() );
		yield return new WaitForSeconds( 1.5f );
		light.ChangeAlpha( 0f, 0.5f );
	}
}
