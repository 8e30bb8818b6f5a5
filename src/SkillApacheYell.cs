/*
 * Plays a yell effect when enabled. A sonic-wave particle burst starts first. After 0.1s the
 * shaking text appears and the text base's Animation component plays. One second later the text
 * base fades out over 0.2s. OnEnable first hides everything, re-centres each text and resets the
 * base alpha to 1, so every enable replays from the start.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class SkillApacheYell : MonoBehaviour
{
	[SerializeField] private MotionObject[] texts;
	[SerializeField] private ParticleSystem sonicWave;
	[SerializeField] private UIPanel textBase;

	void OnEnable()
	{
		AnimationPlay();
	}

	private void AnimationPlay()
	{
		for( int i = 0; i < texts.Length; i ++ )
		{
			texts[i].gameObject.SetActive( false );
			texts[i].gameObject.transform.localPosition = Vector3.zero;
		}
		textBase.gameObject.SetActive( false );
		// Restores full alpha, because the previous run ended by fading it to 0.
		textBase.alpha = 1.0f;

		sonicWave.gameObject.SetActive( false );
		sonicWave.Clear();
		StartCoroutine( coRouteAnimation() );
	}

	private IEnumerator coRouteAnimation()
	{
		yield return null;

		sonicWave.gameObject.SetActive( true );
		sonicWave.Play();
		yield return new WaitForSeconds( 0.1f );

		textBase.gameObject.SetActive( true );
		for( int i = 0; i < texts.Length; i ++ )
		{
			texts[i].gameObject.SetActive( true );
			texts[i].ShakeLoop( 5, 0.01f );
		}
		// Requires an Animation component on the text base object.
		textBase.gameObject.GetComponent<Animation>().Play();
		yield return new WaitForSeconds( 1.0f );
		
		HOTween.To( textBase, 0.2f, new TweenParms().Prop("alpha",0.0f).Ease( EaseType.Linear ) );
	}
}
