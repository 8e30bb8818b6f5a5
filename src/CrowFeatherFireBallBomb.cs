/*
 * Plays a two-layer explosion that deactivates its own object when done, so re-enabling it replays
 * it. Measured from the frame after enabling: Bomb1 grows to 2.5× over 0.25s at t=0, and Bomb2
 * does the same over 0.35s at t=0.1. Bomb1 fades over 0.1s at t=0.2, Bomb2 fades over 0.25s at
 * t=0.3, and the object turns itself off at t=1.05.
 */
using UnityEngine;
using System.Collections;
using Beltelio.Scene;
using Holoville.HOTween;

public class CrowFeatherFireBallBomb : BaseScript
{
	//ビジュアル
	[SerializeField] private ColorObject Bomb1;
	[SerializeField] private ColorObject Bomb2;
	[SerializeField] private ParticleSystem Fire;
	
	public override void OnEnable()
	{
		base.OnEnable();
		AnimationPlay();
	}
	
	private void AnimationPlay()
	{
		Bomb1.gameObject.SetActive( false );
		Bomb1.gameObject.transform.localScale = Vector3.zero;
		Bomb1.alpha = 0.0f;

		Bomb2.gameObject.SetActive( false );
		Bomb2.gameObject.transform.localScale = Vector3.zero;
		Bomb2.alpha = 0.0f;

		Fire.gameObject.SetActive( false );
		Fire.Clear();
		StartCoroutine( _AnimationPlay() );
	}
	
	private IEnumerator _AnimationPlay()
	{
		yield return null;
		Bomb1.gameObject.SetActive( true );
		Bomb2.gameObject.SetActive( true );
		// Fire particles are switched on at once here, unlike the fireball, which waits for its
		// growth to finish.
		Fire.gameObject.SetActive( true );
		
		//　火の玉挙動開始
		Bomb1.ChangeAlpha( 1, 0.05f );
		HOTween.To( Bomb1.transform, 0.25f, new TweenParms().Prop( "localScale", new Vector3( 2.5f, 2.5f, 0)).Ease( EaseType.EaseOutQuart ) );
		yield return new WaitForSeconds( 0.1f );

		Bomb2.ChangeAlpha( 1, 0.05f );
		HOTween.To( Bomb2.transform, 0.35f, new TweenParms().Prop( "localScale", new Vector3( 2.5f, 2.5f, 0)).Ease( EaseType.EaseOutQuart ) );
		yield return new WaitForSeconds( 0.1f );
		

		//　爆発挙動開始
		Bomb1.ChangeAlpha( 0, 0.1f);
		yield return new WaitForSeconds( 0.1f );
		Bomb2.ChangeAlpha( 0, 0.25f);
		yield return new WaitForSeconds( 0.75f );
		// Turning off the object also ends this coroutine; OnEnable resets and restarts everything
		// the next time it is enabled.
		gameObject.SetActive( false );
	}
}
