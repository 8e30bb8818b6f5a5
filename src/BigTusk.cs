/*
 * Each time the object is enabled, plays a tusk pop: the tusk is hidden and flattened to 0.1
 * height, then one frame later shown, stretched to double height over 0.1 s with an overshooting
 * ease, held for 0.5 s and collapsed to zero height in 0.05 s.
 */
using System.Collections;
using UnityEngine;
using Holoville.HOTween;
using NORVIRIX;
	
public class BigTusk : MonoBehaviour 
{
	[SerializeField]
	private ColorObject		Tusk;


//--------- private	
	void OnEnable()
	{
		this.AnimationPlay();
	}
	
	private void AnimationPlay()
	{
		this.Tusk.gameObject.SetActive( false );

		this.Tusk.gameObject.transform.localScale = new Vector3( 1.0f, 0.1f, 1.0f );
		
		StartCoroutine( this.coRouteAnimation() );
	}
	
	private IEnumerator coRouteAnimation()
	{
		yield return null;
		
		this.Tusk.gameObject.SetActive( true );
		
		HOTween.To( this.Tusk.transform, 0.10f, 
							new TweenParms()
							.Prop( "localScale", new Vector3( 1.0f, 2.0f, 1.0f ) )
							.Ease( EaseType.EaseOutBack ));

		yield return new WaitForSeconds( 0.5f );
		
		HOTween.To( this.Tusk.transform, 0.05f, 
							new TweenParms()
							.Prop( "localScale", new Vector3( 1.0f, 0.0f, 1.0f ) )
							.Ease( EaseType.Linear ));
	}
}
