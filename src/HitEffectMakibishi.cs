/*
 * Plays a hit effect in which a hit sprite grows to 1.8, flips horizontally at size 2 for 0.08 s,
 * then returns to an unflipped scale of 2 and grows to 2.5 while fading out. Awake hides the
 * object, and OnEnable resets it through Setup and starts the coroutine.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class HitEffectMakibishi : MonoBehaviour
{
	[SerializeField]	private ColorObject	hitEffect;
	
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
		
		StartCoroutine( CoPlayAnimation() );
	}
	
	private IEnumerator CoPlayAnimation(){
		yield return null;
		
		hitEffect.gameObject.SetActive( true );
		yield return StartCoroutine(HOTween.To( hitEffect.gameObject.transform, 0.05f,new TweenParms().Prop("localScale",Vector3.one * 1.8f).Ease(EaseType.Linear)).WaitForCompletion());
		// The negative x mirrors the sprite horizontally while snapping it to size 2.
		hitEffect.gameObject.transform.localScale = new Vector3(-2f,2f,2f);
	
		yield return new WaitForSeconds( 0.08f );
		hitEffect.gameObject.transform.localScale = Vector3.one * 2;
		hitEffect.ChangeAlpha ( 0f, 0.1f);
		HOTween.To( hitEffect.transform, 0.1f,new TweenParms().Prop("localScale",Vector3.one * 2.5f).Ease(EaseType.EaseOutQuad));
	}
}
