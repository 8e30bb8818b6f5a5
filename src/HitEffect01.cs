/*
 * Plays a one-shot hit burst: a circle pops out and collapses, a hit sprite grows and fades, two
 * shock waves expand and fade in turn, and a spark object is switched on at the end. Awake hides
 * the object, so the burst runs whenever something enables it. OnEnable calls Setup, which hides
 * every part and restores its starting scale and full alpha, then starts the coroutine that runs
 * the timed tween sequence.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class HitEffect01 : MonoBehaviour
{
	[SerializeField]	private ColorObject	hitEffect;
	[SerializeField]	private ColorObject[]	shockWave;
	[SerializeField]	private GameObject	spark;
	[SerializeField]	private GameObject	circle;
	
	public void Awake(){	gameObject.SetActive( false );	}
	public void OnEnable()
	{
		Setup();
	}
	
	public void Setup( )
	{
		hitEffect.gameObject.SetActive( false );
		hitEffect.gameObject.transform.localScale = Vector3.one * 2;
		hitEffect.alpha = 1f;
		for(int i=0;i<shockWave.Length;i++){
			shockWave[i].gameObject.SetActive( false );
			shockWave[i].gameObject.transform.localScale = Vector3.one;
			shockWave[i].alpha = 1f;
		}
		circle.SetActive( false );
		circle.transform.localScale = Vector3.one;
		
		spark.SetActive( false );
		
		StartCoroutine( CoPlayAnimation() );
	}
	
	private IEnumerator CoPlayAnimation(){
		// Waits one frame so the hidden, reset state from Setup is in place before any part
		// reappears.
		yield return null;
		
		circle.SetActive( true );
		HOTween.To( circle.transform, 0.05f,new TweenParms().Prop("localScale",Vector3.one * 5).Ease(EaseType.Linear));
		yield return new WaitForSeconds( 0.05f );
		HOTween.To( circle.transform, 0.1f,new TweenParms().Prop("localScale",Vector3.zero).Ease(EaseType.EaseInQuart));
		// The 0.15 s wait covers the 0.1 s collapse plus a 0.05 s gap before the hit sprite
		// appears.
		yield return new WaitForSeconds( 0.15f );
		hitEffect.gameObject.SetActive( true );
		HOTween.To( hitEffect.gameObject.transform, 0.15f,new TweenParms().Prop("localScale",Vector3.one * 2.5f).Ease(EaseType.EaseOutQuart));
		yield return new WaitForSeconds( 0.03f );
		hitEffect.ChangeAlpha ( 0f, 0.12f);
		
		// shockWave needs at least two entries, because indexes 0 and 1 are used directly.
		shockWave[0].gameObject.SetActive( true );
		HOTween.To( shockWave[0].gameObject.transform, 0.2f,new TweenParms().Prop("localScale",Vector3.one * 9f).Ease(EaseType.EaseOutSine));
		HOTween.To( shockWave[0], 0.2f,new TweenParms().Prop("alpha",0f).Ease(EaseType.EaseInExpo));
		
		yield return new WaitForSeconds( 0.05f );
		
		shockWave[1].gameObject.SetActive( true );
		HOTween.To( shockWave[1].gameObject.transform, 0.15f,new TweenParms().Prop("localScale",Vector3.one * 9f).Ease(EaseType.EaseOutSine));
		HOTween.To( shockWave[1], 0.15f,new TweenParms().Prop("alpha",0f).Ease(EaseType.EaseInExpo));
		
		spark.SetActive( true );
	}
}
