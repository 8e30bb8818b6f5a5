/*
 * Plays a short hit effect: a hit sprite grows to scale 2 over 0.1 s, then shrinks to 0.2 while
 * its alpha tweens to zero, and a spark object is switched on at that moment. Awake hides the
 * object, and OnEnable resets the parts through Setup and starts the coroutine.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class HitEffectFA : MonoBehaviour
{
	[SerializeField]	private ColorObject	hitEffect;
	[SerializeField]	private GameObject	spark;

	public void Awake(){	gameObject.SetActive( false );	}
	public void OnEnable()
	{
		Setup();
	}
	
	public void Setup( )
	{
		hitEffect.gameObject.SetActive( false );
		hitEffect.gameObject.transform.localScale = Vector3.one;
		hitEffect.alpha = 1f;
		spark.SetActive( false );
		
		StartCoroutine( CoPlayAnimation() );
	}
	
	private IEnumerator CoPlayAnimation(){
		yield return null;
		
		hitEffect.gameObject.SetActive( true );
		HOTween.To( hitEffect.gameObject.transform, 0.1f,new TweenParms().Prop("localScale",Vector3.one * 2).Ease(EaseType.EaseOutCubic));
		yield return new WaitForSeconds( 0.1f );
		HOTween.To( hitEffect.gameObject.transform, 0.1f,new TweenParms().Prop("localScale",Vector3.one * 0.2f).Ease(EaseType.Linear));
		// Alpha is tweened directly as a property on ColorObject rather than through ChangeAlpha.
		HOTween.To( hitEffect, 0.1f,new TweenParms().Prop("alpha",0f).Ease(EaseType.Linear));
		spark.SetActive( true );
	}
}
