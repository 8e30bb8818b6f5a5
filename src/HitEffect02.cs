/*
 * Plays a hit effect in which a crow animation starts first. After 0.25 s a large hit sprite and a
 * shock wave scale up and fade together, followed by two smaller hit sprites after a 0.06 s wait
 * and then a 0.1 s wait. Awake hides the object, so the effect starts whenever it is enabled.
 * OnEnable runs Setup, which resets the visibility, scale, position and alpha of every part before
 * starting the coroutine.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class HitEffect02 : MonoBehaviour
{
	[SerializeField]	private ColorObject[]	hitEffect;
	[SerializeField]	private ColorObject		shockWave;
	[SerializeField]	private GameObject		crow;
	
	public void Awake(){	gameObject.SetActive( false );	}
	public void OnEnable()
	{
		Setup();
	}
	
	public void Setup( )
	{
		for(int i=0;i<hitEffect.Length;i++){
			hitEffect[i].gameObject.SetActive( false );
			hitEffect[i].gameObject.transform.localScale = Vector3.one;
			hitEffect[i].gameObject.transform.localPosition = Vector3.zero;
			hitEffect[i].alpha = 1f;
		}
		shockWave.gameObject.SetActive( false );
		shockWave.gameObject.transform.localScale = Vector3.one;
		shockWave.alpha = 1f;
		crow.SetActive( false );
		crow.transform.localScale = Vector3.one;
		crow.transform.localPosition = Vector3.zero;
		
		StartCoroutine( CoPlayAnimation() );
	}
	
	private IEnumerator CoPlayAnimation(){
		yield return null;
		
		crow.SetActive( true );
		// Plays the legacy Animation component on the crow with its default clip.
		crow.GetComponent<Animation>().Play();

		yield return new WaitForSeconds( 0.25f );
	
		hitEffect[0].gameObject.SetActive( true );
		shockWave.gameObject.SetActive( true );
		// Scale is snapped to 3 just before the tween, overriding the 1 set in Setup, so this
		// sprite only grows from 3 to 4.
		hitEffect[0].gameObject.transform.localScale = Vector3.one * 3;
		HOTween.To( hitEffect[0].gameObject.transform, 0.15f,new TweenParms().Prop("localScale",Vector3.one * 4).Ease(EaseType.EaseOutQuad));
		hitEffect[0].ChangeAlpha ( 0, 0.15f, null , EaseType.EaseInCubic );
		HOTween.To( shockWave.gameObject.transform, 0.25f,new TweenParms().Prop("localScale",Vector3.one * 10).Ease(EaseType.EaseOutCubic));
		shockWave.ChangeAlpha ( 0, 0.25f ,null , EaseType.EaseInCubic);
		
		yield return new WaitForSeconds( 0.06f );
		
		hitEffect[1].gameObject.SetActive( true );
		hitEffect[1].gameObject.transform.localScale = Vector3.one * 1.5f;
		HOTween.To( hitEffect[1].gameObject.transform, 0.06f,new TweenParms().Prop("localScale",Vector3.one * 2).Ease(EaseType.EaseOutQuad));
		hitEffect[1].ChangeAlpha ( 0, 0.06f, null, EaseType.EaseInCubic );
		
		yield return new WaitForSeconds( 0.1f );
		
		// hitEffect must hold at least three entries. The third is not pre-scaled, so it tweens
		// from the 1 set in Setup up to 1.5.
		hitEffect[2].gameObject.SetActive( true );
		HOTween.To( hitEffect[2].gameObject.transform, 0.05f,new TweenParms().Prop("localScale",Vector3.one * 1.5f).Ease(EaseType.EaseOutQuad));
		hitEffect[2].ChangeAlpha ( 0, 0.05f, null,EaseType.EaseInCubic );
	}
}
