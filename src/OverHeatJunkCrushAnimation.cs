/*
 * Plays a one-shot fire burst with a light flash. The work runs from Start, not OnEnable, so it
 * plays once on first activation and not again when re-enabled. Initialisation hides both parts,
 * and one frame later the coroutine shows them. The light then grows tenfold over 0.2s while
 * fading out over 0.3s.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class OverHeatJunkCrushAnimation : MonoBehaviour
{
	[SerializeField] private ColorObject	_light;
	[SerializeField] private ParticleSystem	_fireBurst;

	void OnEnable()
	{
	}

	void Awake()
	{
	}

	void Start()
	{
		AnimationInit();
		AnimationPlay();
	}

	void AnimationInit()
	{
		_fireBurst.gameObject.SetActive( false );

		_light.gameObject.SetActive( false );
		_light.transform.localScale = Vector3.one;
		_light.alpha = 1;
	}

	public void AnimationPlay()
	{
		StartCoroutine( coRouteAnimation() );
	}
	
	IEnumerator coRouteAnimation()
	{
		yield return null;

		_fireBurst.gameObject.SetActive( true );

		_light.gameObject.SetActive( true );
		HOTween.To( _light.transform, 0.2f, new TweenParms().Prop("localScale",new Vector3(10,10,1)).Ease(EaseType.EaseOutCubic));
		_light.ChangeAlpha( 0.0f, 0.3f );
		
		// Nothing follows this 1.3s wait, so it only delays the end of the coroutine.
		yield return new WaitForSeconds( 1.3f );
	}
}
