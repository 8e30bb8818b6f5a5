/*
 * Shows a sprite-animation hit effect one frame after the object is enabled. Before that, Setup
 * hides the sprite and resets the animation, so each enable plays it again.
 */
using UnityEngine;
using System.Collections;

public class HitEffectSpecial : MonoBehaviour
{
	[SerializeField]	private GameObject	hitEffect;
	[SerializeField]	private UISpriteAnimation	hitEffectAnimation;
	
	public void Awake(){	gameObject.SetActive( false );	}
	public void OnEnable()
	{
		Setup();
	}
	
	public void Setup( )
	{
		hitEffect.gameObject.SetActive( false );
		hitEffectAnimation.Reset();
		
		StartCoroutine( CoPlayAnimation() );
	}
	
	private IEnumerator CoPlayAnimation(){
		yield return null;
		
		hitEffect.gameObject.SetActive( true );
	}
}
