/*
 * Plays a hit effect in which a hit sprite grows, holds, then shrinks and fades, after which every
 * spark drops downward while stretching and fading. The container gets a random rotation each
 * play, so the direction of the spark fall changes between plays. Awake hides the object, and
 * OnEnable calls Setup to reset the parts and start the coroutine.
 */
using System;
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class HitEffectAbilityKiller : MonoBehaviour
{
	[SerializeField]	private ColorObject	hitEffect;
	[SerializeField]	private ColorObject[]	sparks;
	[SerializeField]	private GameObject	container;
	
	public void Awake(){	gameObject.SetActive( false );	}
	public void OnEnable()
	{
		Setup();
	}
	
	public void Setup( )
	{
		hitEffect.gameObject.SetActive( false );
		hitEffect.gameObject.transform.localScale = Vector3.one * 1.6f;
		hitEffect.alpha = 1f;
		for(int i=0;i<sparks.Length;i++){
			sparks[i].gameObject.SetActive( false );
			sparks[i].gameObject.transform.localPosition = Vector3.zero;
			sparks[i].gameObject.transform.localScale = Vector3.one;
			sparks[i].alpha = 1f;
		}
		
		// Random.Range with int arguments excludes its maximum, so the angle is a whole degree
		// from 0 to 359.
		Vector3 _euler = new Vector3( 0,0,UnityEngine.Random.Range(0,360));
		container.transform.localEulerAngles = _euler;
		
		StartCoroutine( CoPlayAnimation() );
	}
	
	private IEnumerator CoPlayAnimation(){
		yield return null;
		
		hitEffect.gameObject.SetActive( true );
		// Yielding the tween's completion coroutine pauses the sequence until the 0.05 s grow to
		// 2.5 has finished.
		yield return StartCoroutine(HOTween.To( hitEffect.gameObject.transform, 0.05f,new TweenParms().Prop("localScale",Vector3.one * 2.5f).Ease(EaseType.Linear)).WaitForCompletion());
		yield return new WaitForSeconds( 0.05f );
		hitEffect.ChangeAlpha ( 0f, 0.1f );
		
		HOTween.To( hitEffect.transform, 0.1f,new TweenParms().Prop("localScale",Vector3.zero).Ease(EaseType.EaseOutQuad));
		
		for(int i=0;i<sparks.Length;i++){
			sparks[i].gameObject.SetActive( true );
			sparks[i].ChangeAlpha ( 0f, 0.4f, null, EaseType.EaseInCubic );
			// The -600 target is in the spark's local space, so the fall follows the container's
			// random rotation.
			HOTween.To( sparks[i].transform, 0.4f,new TweenParms().Prop("localPosition", new Vector3(0,-600,0) ).Ease(EaseType.EaseOutQuad));
			HOTween.To( sparks[i].transform, 0.4f,new TweenParms().Prop("localScale", new Vector3(2,4,2) ).Ease(EaseType.Linear));
		}
	}
}
