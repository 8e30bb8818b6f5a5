/*
 * Shows an ice sprite animation with a sound when enabled. The start is delayed by one frame plus
 * 0.75 s unless the battle sequence reports that it is set up. On request it melts the ice by
 * fading and slightly enlarging it before disabling the whole object. base.OnEnable runs before
 * the play, so the base script's enable logic comes first.
 */
using UnityEngine;
using Beltelio;
using System.Collections;
using Holoville.HOTween;

public class IceRopeEff : Beltelio.Scene.BaseScript
{
    // inspector setting
    [SerializeField]    private ColorObject Ice;
	[SerializeField]	private UISpriteAnimation IceSpriteAnimation;

    override public void OnEnable()
    {
        base.OnEnable();
        AnimationPlay();
    }

    /// <summary>
    /// 冰結開始アニメ.
    /// </summary>
	private void AnimationPlay()
    {
        Ice.gameObject.SetActive(false);
        Ice.gameObject.transform.localScale = new Vector3(1,1,1);
        Ice.alpha = 0f;
		// The sprite animation is disabled and reset here, then enabled and reset again when
		// shown, so it starts from its first frame when the ice appears.
		IceSpriteAnimation.enabled = false;
		IceSpriteAnimation.Reset();
        StartCoroutine(_AnimationFreeze());
	}

    IEnumerator _AnimationFreeze()
    {
		if(false == SeqBattle.Instance.isSeqBattleSetup())
		{
	        yield return null;
			yield return new WaitForSeconds( 0.75f );
		}
		SoundManagerUI.Instance.PlaySE (SeId.SE_138);
        Ice.gameObject.SetActive(true);
        Ice.alpha = 1f;
		IceSpriteAnimation.enabled = true;
		IceSpriteAnimation.Reset();
	}

    /// <summary>
    /// 綱消去アニメ.
    /// </summary>
	public void AnimationMelt()
    {
		StartCoroutine( _AnimationMelt() );
	}

    IEnumerator _AnimationMelt()
    {
        yield return null;
        
		// The scale tween finishes after 0.1 s while the fade runs 0.2 s, the same as the wait
		// before the object turns itself off.
		Ice.ChangeAlpha ( 0, 0.2f);
		HOTween.To( Ice.transform, 0.1f,new TweenParms().Prop("localScale",new Vector3( 1.1f,1.1f,1 ) ).Ease( EaseType.EaseInQuart));
		yield return new WaitForSeconds (0.2f);
		gameObject.SetActive ( false );
	}
}
