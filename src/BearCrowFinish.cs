/*
 * Sets up a claw-then-slash finishing effect in two coroutines that a caller yields on. OnEnable
 * hides every part and zeroes alpha and scale. CrowAnimation shows the claw and stretches it open.
 * SlashAnimation hides that claw, plays the slash sprite animation, bursts a light, and returns
 * only once the sprite animation stops.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class BearCrowFinish : MonoBehaviour {

	[SerializeField] private ColorObject	slash;
	[SerializeField] private ColorObject	clow;
	[SerializeField] private UISpriteAnimation slashSpriteAnimation;
	[SerializeField] private ColorObject	light;

	void OnEnable()
	{
		Initialize();
	}

	void Initialize()
	{
		slash.gameObject.SetActive( false );
		slash.alpha = 0;
		slashSpriteAnimation.enabled = false;
		slashSpriteAnimation.Reset();

		clow.gameObject.SetActive( false );
		// The claw starts squashed to 10% height so CrowAnimation can stretch it vertically.
		clow.gameObject.transform.localScale = new Vector3( 1, 0.1f, 1 );
		clow.alpha = 0.0f;

		light.gameObject.SetActive( false );
		light.transform.localScale = Vector3.zero;
	}

	public IEnumerator CrowAnimation()
	{
		yield return null;
		
		clow.gameObject.SetActive( true );
		clow.ChangeAlpha( 1, 0.1f );
		// Stretches Y from 0.1 to 1 over 0.15s with an overshoot; the extra 0.05s wait below lets
		// the overshoot settle.
		HOTween.To( clow.transform, 0.15f, new TweenParms().Prop( "localScale", new Vector3( 1, 1, 0)).Ease( EaseType.EaseOutBack ) );
		yield return new WaitForSeconds( 0.2f );
	}

	public IEnumerator SlashAnimation()
	{
		yield return null;
		
		clow.gameObject.SetActive( false );
		slash.gameObject.SetActive(true);
		slash.alpha = 1.0f;
		slashSpriteAnimation.enabled = true;
		slashSpriteAnimation.Reset();

		light.gameObject.SetActive( true );
		yield return HOTween.To(light.transform, 0.2f, new TweenParms().Prop("localScale",new Vector3(10,10,1)).Ease(EaseType.EaseOutCubic));
		// The fade starts after the yield above; the light scales up to ten times its size and
		// then fades out over 0.3s.
		light.ChangeAlpha( 0.0f, 0.3f );


		// スラッシュアニメーション終了を待つ
		while (slashSpriteAnimation != null)
		{
			// Polls every fixed update and exits as soon as the slash sprite animation reports it
			// is no longer playing.
			if( slashSpriteAnimation.isPlaying )
				yield return YieldInstructionCache.WaitForFixedUpdate;
			else
				break;
		}
	}
	
}
