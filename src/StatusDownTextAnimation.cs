/*
 * Each time the object is enabled, a status-down label is hidden, placed 25 units up and made
 * transparent. After 0.1 s it is shown, faded in and slid to (1,1,1) over 0.2 s. After a hold, it
 * slides to 25 units below while fading out, and is then deactivated.
 */
using UnityEngine;
using System.Collections;

public class StatusDownTextAnimation : MonoBehaviour {
	
	//--------------------------
	//  変数
	//--------------------------
	[SerializeField]
	private ColorObject		text;
	
	private void OnEnable()
	{
		this.AnimationPlay();
	}
	
	private void AnimationPlay()
	{
		this.text.gameObject.SetActive( false );
		this.text.gameObject.transform.localPosition = new Vector3( 0.0f, 25.0f, 0.0f );
		this.text.alpha = 0.0f;
		
		StartCoroutine(  this.coRouteAnimation( ) );
	}
	
	private IEnumerator coRouteAnimation()
	{
		yield return new WaitForSeconds( 0.1f );
		this.text.gameObject.SetActive(  true );
		
		this.text.ChangeAlpha( 1.0f, 0.2f );	
		Holoville.HOTween.HOTween.To( this.text.gameObject.transform, 0.2f, new Holoville.HOTween.TweenParms().Prop( "localPosition", Vector3.one ).Ease( Holoville.HOTween.EaseType.Linear ) );
		// This 1.7 s includes the 0.2 s slide-in, so the label rests for about 1.5 s.
		yield return new WaitForSeconds( 1.7f );
		
		Holoville.HOTween.HOTween.To( this.text.gameObject.transform, 0.2f, new Holoville.HOTween.TweenParms().Prop( "localPosition", new Vector3( 0.0f, -25.0f, 0.0f ) ).Ease( Holoville.HOTween.EaseType.Linear ) );
		
		this.text.ChangeAlpha( 0.0f, 0.2f );	
		// The wait matches the 0.2 s fade, so deactivation happens only after the label is
		// invisible.
		yield return new WaitForSeconds( 0.2f );
		this.text.gameObject.SetActive( false );
		
	}
}
