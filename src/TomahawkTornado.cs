/*
 * Plays a four-layer tornado effect each time the object is enabled. AnimationPlay activates every
 * ColorObject in tornado at scale 1 and alpha 0, then starts the coroutine. One frame later the
 * coroutine plays SE_45, raises the first four layers' alpha while growing them to different
 * sizes, holds, and then widens them further while taking alpha toward 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// トマホークトルネードの演出クラス
/// </summary>
public class TomahawkTornado : MonoBehaviour
{
	[SerializeField]
	private ColorObject[] tornado;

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
		for ( int index = 0; index < tornado.Length; index++ )
		{
			tornado[index].gameObject.SetActive( true );
			tornado[index].gameObject.transform.localScale = Vector3.one;
			tornado[index].alpha = 0f;
		}

		StartCoroutine( coRouteAnimation() );
	}
	/// <summary>
	/// アニメーションのルート
	/// </summary>
	IEnumerator coRouteAnimation()
	{
        yield return null;

        //se_45
        SoundManagerUI.Instance.PlaySE(SeId.SE_45, 1f);

		// Indices 0 to 3 are fixed, so tornado needs at least four entries. All layers tween
		// together over 0.5 s, with layer 0 reaching 2.85 and layer 3 reaching 1.3.
		tornado[0].ChangeAlpha( 1f, 0.5f );
		HOTween.To( tornado[0].transform, 0.5f, new TweenParms().Prop( "localScale", Vector3.one * 2.85f ).Ease( EaseType.Linear ) );
		tornado[1].ChangeAlpha( 1f, 0.5f );
		HOTween.To( tornado[1].transform, 0.5f, new TweenParms().Prop( "localScale", Vector3.one * 2.3f ).Ease( EaseType.Linear ) );
		tornado[2].ChangeAlpha( 1f, 0.5f );
		HOTween.To( tornado[2].transform, 0.5f, new TweenParms().Prop( "localScale", Vector3.one * 1.8f ).Ease( EaseType.Linear ) );
		tornado[3].ChangeAlpha( 1f, 0.5f );
		HOTween.To( tornado[3].transform, 0.5f, new TweenParms().Prop( "localScale", Vector3.one * 1.3f ).Ease( EaseType.Linear ) );

		// The wait starts as the tweens begin, so the layers hold at full size for about 1 s. The
		// 0.2 s exit then widens them to 4, 3.75, 3 and 2.5.
		yield return new WaitForSeconds( 1.5f );

		tornado[0].ChangeAlpha( 0f, 0.2f );
		HOTween.To( tornado[0].transform, 0.2f, new TweenParms().Prop( "localScale", Vector3.one * 4f ).Ease( EaseType.Linear ) );
		tornado[1].ChangeAlpha( 0f, 0.2f );
		HOTween.To( tornado[1].transform, 0.2f, new TweenParms().Prop( "localScale", Vector3.one * 3.75f ).Ease( EaseType.Linear ) );
		tornado[2].ChangeAlpha( 0f, 0.2f );
		HOTween.To( tornado[2].transform, 0.2f, new TweenParms().Prop( "localScale", Vector3.one * 3f ).Ease( EaseType.Linear ) );
		tornado[3].ChangeAlpha( 0f, 0.2f );
		HOTween.To( tornado[3].transform, 0.2f, new TweenParms().Prop( "localScale", Vector3.one * 2.5f ).Ease( EaseType.Linear ) );


	}
}
