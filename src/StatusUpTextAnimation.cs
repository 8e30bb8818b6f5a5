/*
 * On enable, a label pops from 0.2 scale to full size in 0.07 s. A second copy then appears at
 * full opacity, grows to 1.5 scale and fades out over 0.3 s, and after 2 s both objects are
 * hidden.
 */
using UnityEngine;
using System.Collections;

public class StatusUpTextAnimation : MonoBehaviour {
	
	//--------------------------
	//  変数
	//--------------------------
	[SerializeField]
	private GameObject		text;
	[SerializeField]
	private ColorObject		textAlpha;
	
	private void OnEnable()
	{
		this.AnimationPlay();
	}

	
	private void AnimationPlay()
	{
		this.text.SetActive( false );
		// The label starts small so the tween can pop it up to 1.
		this.text.transform.localScale = Vector3.one * 0.2f;
		
		this.textAlpha.gameObject.SetActive( false );
		this.textAlpha.gameObject.transform.localScale = Vector3.one;
		// Alpha is restored to 1 because the previous run faded it to 0.
		this.textAlpha.alpha = 1.0f;
		
		StartCoroutine(  this.coRouteAnimation( ) );
	}
	
	private IEnumerator coRouteAnimation()
	{
		yield return new WaitForSeconds( 0.1f );
		this.text.SetActive(  true );
		Holoville.HOTween.HOTween.To( this.text.transform, 0.07f, new Holoville.HOTween.TweenParms().Prop( "localScale", Vector3.one ).Ease( Holoville.HOTween.EaseType.Linear ) );	
		
		yield return new WaitForSeconds( 0.07f );
		
		this.textAlpha.gameObject.SetActive(  true );
		Holoville.HOTween.HOTween.To( this.textAlpha.gameObject.transform, 0.3f, new Holoville.HOTween.TweenParms().Prop( "localScale", Vector3.one*1.5f ).Ease( Holoville.HOTween.EaseType.EaseOutQuad ) );	
		
		this.textAlpha.ChangeAlpha( 0.0f, 0.3f );
		// These 2 s cover the 0.3 s fade; the plain label remains visible for the rest of that
		// time.
		yield return new WaitForSeconds( 2.0f );
		
		this.text.SetActive( false );
		this.textAlpha.gameObject.SetActive( false );
	}
}
