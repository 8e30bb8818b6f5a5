/*
 * Plays a layered hit effect: three fire rings expand and fade one after another, a hit sprite
 * swells to 6.5 over 0.3 s, then a spark container pops open while each spark plays its animation,
 * and an impact sprite springs outward and fades. Awake hides the root, so the effect runs each
 * time it is enabled. OnEnable calls Setup, which hides the parts and restores their starting
 * scale, alpha and spark positions before starting the timed coroutine. Sparks are never hidden
 * individually; their container controls whether they are seen.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class HitEffect03 : MonoBehaviour
{
	[SerializeField]	private ColorObject	hitEffect;
	[SerializeField]	private GameObject	sparkContainer;
	[SerializeField]	private GameObject[]	sparks;
	[SerializeField]	private ColorObject	impact;
	[SerializeField]	private ColorObject[]	fireRing;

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
		sparkContainer.SetActive( false );
		// The container starts at half scale so it can tween up to 1.3 when shown.
		sparkContainer.transform.localScale = Vector3.one * 0.5f;
		impact.gameObject.SetActive( false );
		// Impact starts at 2.5, and EaseOutBack carries it past 6.5 before it settles there.
		impact.gameObject.transform.localScale = Vector3.one * 2.5f;
		impact.alpha = 1f;
		for(int i=0;i<fireRing.Length;i++){
			fireRing[i].gameObject.SetActive( false );
			fireRing[i].alpha = 1f;
			fireRing[i].gameObject.transform.localScale = Vector3.one;
		}
		for(int i=0;i<sparks.Length;i++){
			sparks[i].transform.localScale = Vector3.one;
			sparks[i].transform.localPosition = Vector3.zero;
		}
		StartCoroutine( CoPlayAnimation() );
	}
	
	private IEnumerator CoPlayAnimation(){
		yield return null;
		
		fireRing[0].gameObject.SetActive( true );
		HOTween.To( fireRing[0].gameObject.transform, 0.15f,new TweenParms().Prop("localScale",Vector3.one * 2).Ease(EaseType.EaseOutQuad));
		fireRing[0].ChangeAlpha ( 0f, 0.15f, null, EaseType.EaseInQuart);
		
		yield return new WaitForSeconds( 0.06f );
		
		fireRing[1].gameObject.SetActive( true );
		HOTween.To( fireRing[1].gameObject.transform, 0.1f,new TweenParms().Prop("localScale",Vector3.one * 2).Ease(EaseType.EaseOutQuad));
		fireRing[1].ChangeAlpha ( 0f, 0.1f, null,EaseType.EaseInQuart );
		
		// Counting from after the first frame, the rings start at 0, 0.06 and 0.16 s, the hit
		// sprite at 0.22 s, and the sparks and impact at 0.32 s.
		yield return new WaitForSeconds( 0.1f );
		
		fireRing[2].gameObject.SetActive( true );
		HOTween.To( fireRing[2].gameObject.transform, 0.15f,new TweenParms().Prop("localScale",Vector3.one * 6).Ease(EaseType.EaseOutQuad));
		fireRing[2].ChangeAlpha ( 0f, 0.15f,null ,EaseType.EaseInQuart );
		
		yield return new WaitForSeconds( 0.06f );
		
		hitEffect.gameObject.SetActive( true );
		HOTween.To( hitEffect.gameObject.transform, 0.3f,new TweenParms().Prop("localScale",Vector3.one * 6.5f).Ease(EaseType.EaseOutQuart));
		hitEffect.ChangeAlpha ( 0f, 0.3f, null,EaseType.Linear );
		
		yield return new WaitForSeconds( 0.1f );
		
		// sparkContainer is already a GameObject, so .gameObject refers to itself.
		sparkContainer.gameObject.SetActive( true );
		HOTween.To( sparkContainer.gameObject.transform, 0.06f,new TweenParms().Prop("localScale",Vector3.one * 1.3f).Ease(EaseType.EaseOutQuad));
		
		for(int i=0;i<sparks.Length;i++)
		{
			sparks[i].GetComponent<Animation>().Play();
		}
		
		impact.gameObject.SetActive( true );
		HOTween.To( impact.gameObject.transform, 0.2f,new TweenParms().Prop("localScale",Vector3.one * 6.5f).Ease(EaseType.EaseOutBack));
		impact.ChangeAlpha ( 0f, 0.2f,null ,EaseType.EaseInQuart);
	}
}
