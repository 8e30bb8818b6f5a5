/*
 * Plays a background-and-stars effect when enabled and fades it on request. The background starts
 * enlarged to 1.5× and invisible. One frame later it fades in over 0.1s, eases down to normal size
 * over 2s, and the star particles turn on. FadeAnimationPlay fades the background out over 0.25s
 * and hides the stars at once.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class FourDimensionKill : MonoBehaviour
{
	[SerializeField] private ColorObject BG;
	[SerializeField] private ParticleSystem Star;

	void OnEnable()
	{
		AnimationPlay();
	}

	public void AnimationPlay()
	{
		BG.gameObject.SetActive( false );
		BG.gameObject.transform.localScale = new Vector3( 1.5f, 1.5f, 1 );
		BG.alpha = 0.0f;
		StartCoroutine( coRouteAnimation() );
	}
	
	IEnumerator coRouteAnimation()
	{
		yield return null;
		
		BG.gameObject.SetActive( true );
		BG.ChangeAlpha( 1, 0.1f );
		HOTween.To( BG.transform, 2f, new TweenParms().Prop( "localScale", new Vector3( 1, 1, 1)).Ease( EaseType.EaseOutQuint ) );
		Star.gameObject.SetActive( true );
	}

	public void FadeAnimationPlay()
	{
		BG.ChangeAlpha( 0, 0.25f );
		Star.gameObject.SetActive( false );
	}
}
