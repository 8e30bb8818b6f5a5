/*
 * Each time the object is enabled, grows a mirror from zero to full size over 0.3 s, plays a light
 * sprite animation to its end, then fades the mirror out over 0.1 s.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using Holoville.HOTween;

using Beltelio;
using Beltelio.Scene;

public class ShikyouTaisatuFuuji : BaseScript
{
    //	四境退散札封じ演出

    [SerializeField]
    private ColorObject	Mirror;
    [SerializeField]
    private UISpriteAnimation	LightSpriteAnimation;


    //	---------------------------------------
    public ShikyouTaisatuFuuji() { }

    //	---------------------------------------
    public override void	OnEnable()
    {
        AnimationPlay();
    }

    //	---------------------------------------
    private void	AnimationPlay()
    {
        // State is reset first, so a re-enable replays from a hidden, zero-scale mirror at full
        // alpha.
        Mirror.gameObject.SetActive( false );
        Mirror.gameObject.transform.localScale	= new Vector3( 0f, 0f, 1f );
        Mirror.alpha	= 1f;

        LightSpriteAnimation.enabled	= false;
        LightSpriteAnimation.Reset();

        StartCoroutine( _AnimationPlay() );
    }
    private IEnumerator	_AnimationPlay()
    {
        yield return	null;

        //	ミラー拡大
        Mirror.gameObject.SetActive( true );
        HOTween.To(
            Mirror.transform,
            0.3f,
            new TweenParms()
                .Prop( "localScale", new Vector3( 1f, 1f, 1f ) )
                .Ease( EaseType.Linear )
        );
        // Matches the 0.3 s tween, so the light starts once the mirror is full size.
        yield return	new WaitForSeconds( 0.3f );

        //	光の演出
        LightSpriteAnimation.enabled	= true;
        LightSpriteAnimation.Reset();
        // Polls every fixed update until the sprite animation reports that it has stopped; a
        // looping animation would keep this coroutine waiting.
        while ( LightSpriteAnimation.isPlaying )
        {
            yield return	YieldInstructionCache.WaitForFixedUpdate;
        }

        //	演出終了
            // ミラーを消す
        LightSpriteAnimation.enabled	= false;
        // Disabled and reset so the next play starts from the first frame.
        LightSpriteAnimation.Reset();

        Mirror.ChangeAlpha( 0f, 0.1f, null, EaseType.Linear );
        // Waits out the fade; the mirror stays active at alpha 0 until the next OnEnable hides it.
        yield return	new WaitForSeconds( 0.1f );
    }
}
