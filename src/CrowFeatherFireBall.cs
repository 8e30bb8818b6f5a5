/*
 * Makes a fireball appear each time the object is enabled. OnEnable hides the ball and clears the
 * fire particles, then starts a coroutine. After one frame the coroutine fades the ball in over
 * 0.05s and pops its scale from 0 to 1 with an overshoot. About 0.35s later, once that 0.25s
 * growth has finished, it turns the fire particles on.
 */
using UnityEngine;
using System.Collections;
using Beltelio.Scene;
using Holoville.HOTween;

public class CrowFeatherFireBall : BaseScript
{
	//ビジュアル
	[SerializeField] private ColorObject Ball;
	[SerializeField] private ParticleSystem Fire;

	public override void OnEnable()
	{
		base.OnEnable();
		AnimationPlay();
	}
	
	private void AnimationPlay()
	{
		Ball.gameObject.SetActive( false );
		Ball.gameObject.transform.localScale = Vector3.zero;
		Ball.alpha = 0.0f;

		Fire.gameObject.SetActive( false );
		Fire.Clear();
		StartCoroutine( _AnimationPlay() );
	}

	private IEnumerator _AnimationPlay()
	{
		// Waiting a frame lets the hidden, zero-scale reset state apply before anything animates.
		yield return null;
		
		//　火の玉挙動開始
		Ball.gameObject.SetActive( true );
		Ball.ChangeAlpha( 1, 0.05f );
		HOTween.To( Ball.transform, 0.25f, new TweenParms().Prop( "localScale", new Vector3( 1, 1, 0)).Ease( EaseType.EaseOutBack ) );
		yield return new WaitForSeconds( 0.35f );

		Fire.gameObject.SetActive( true );
	}
}
