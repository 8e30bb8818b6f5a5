/*
 * Shows a spider web that grows in and later fades out. Each enable resets it to hidden, tiny and
 * transparent. _AnimationEndPlay deactivates the object, so the next enable resets it again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;
public class SpiderWebBell : Beltelio.Scene.BaseScript {

	[SerializeField]
	private ColorObject web;

	public override void OnEnable()
	{
		base.OnEnable();
		AnimationPlayInit();
	}

	private void AnimationPlayInit()
	{
		web.gameObject.SetActive ( false );
		web.gameObject.transform.localScale =  new Vector3 ( 0.01f , 0.01f , 1 );
		web.alpha = 0;
	}

	public IEnumerator _AnimationStartPlay()
	{
		yield return null;
		web.gameObject.SetActive ( true );
		web.alpha = 1;
		HOTween.To ( web.gameObject.transform , 0.14f , new TweenParms().Prop( "localScale" , new Vector3 ( 1 , 1 , 1 ) ).Ease( EaseType.EaseOutQuint ) );
		// Lasts just past the 0.14 s growth, so a caller yielding on this resumes once the web is
		// full size.
		yield return new WaitForSeconds ( 0.15f );
	}

	public IEnumerator _AnimationEndPlay()
	{
		yield return null;
		web.ChangeAlpha( 0 , 0.15f );
		yield return new WaitForSeconds ( 0.3f );
		gameObject.SetActive ( false );
	}

}
