/*
 * Plays a repeated slapping-hand effect on one side. OnEnable hides every hand, squashes it to
 * half height and clears its alpha. AnimationPlay sets the busy flag and runs _AnimationPlay,
 * which cycles through the chosen side's hands. Each hand pops to full height and is hidden 0.1 s
 * later, and the flag is cleared when the sequence ends. Callers can poll G_animeExecF to see
 * whether a sequence is still running.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using Holoville.HOTween;

using Beltelio;
using Beltelio.Scene;

public class Harite : BaseScript
{
    //	払い手

    [SerializeField]
    private ColorObject	[]	RightHands;
    [SerializeField]
    private ColorObject	[]	LeftHands;

    private	bool			_animeExecF;
    public	bool	G_animeExecF	{ get{ return _animeExecF; } }


    //	---------------------------------------
    public Harite() {}

    //	---------------------------------------
    public override void	OnEnable()
    {
        base.OnEnable();
        // Resets every hand each time the object is enabled, so an interrupted sequence does not
        // leave hands showing.
        AnimationSetup();
    }

    //	---------------------------------------
    private void	AnimationSetup()
    {
        _animeExecF	= false;
        for( int ii=0; ii<RightHands.Length; ii++ )
        {
            RightHands[ii].gameObject.SetActive( false );
            RightHands[ii].gameObject.transform.localScale	= new Vector3( 1f, 0.5f, 1f );
            RightHands[ii].alpha	= 0f;
        }
        for( int ii=0; ii<LeftHands.Length; ii++ )
        {
            LeftHands[ii].gameObject.SetActive( false );
            // Negative X mirrors the left hands horizontally.
            LeftHands[ii].gameObject.transform.localScale	= new Vector3( -1f, 0.5f, 1f );
            LeftHands[ii].alpha	= 0f;
        }
    }

    //	---------------------------------------
    public void		AnimationPlay( bool _side, int _count )
    {
        _animeExecF	= true;
        StartCoroutine( _AnimationPlay( _side, _count ) );
    }
    private IEnumerator	_AnimationPlay( bool _side, int _count )
    {
        // Waits one frame before the first hand appears.
        yield return	null;

        //	均一化
        ColorObject[]	HandWork;
        // true selects the right hands and false the left hands; the sign of the scale X below
        // follows the same choice.
        if( _side ){		HandWork	= RightHands;
        }else{			HandWork	= LeftHands;
        }

        int anmix	= 0;
        for( int ii=0; ii<_count; ii++ )
        {
            //	手演出
            HandWork[ anmix ].gameObject.SetActive( true );
            HandWork[ anmix ].alpha	= 1f;
            // Grows the hand from half height to 1.1 over 0.07 s. The ease-out-back curve
            // overshoots before settling.
            HOTween.To(
                HandWork[ anmix ].transform,
                0.07f,		// 手の動作用
                new TweenParms()
                    .Prop( "localScale", new Vector3( ( _side ? 1f : -1f ), 1.1f, 1f ) )
                    .Ease( EaseType.EaseOutBack )
                );
            // The 0.07 s pop ends before this 0.1 s wait, so each hand is hidden only after it has
            // reached full size.
            yield return	new WaitForSeconds( 0.1f );
            HandWork[ anmix ].alpha	= 0f;
            // Restores half height so the hand is ready when the cycle comes back to it.
            HandWork[ anmix ].gameObject.transform.localScale	= new Vector3( ( _side ? 1f : -1f ), 0.5f, 1f );
            anmix++;
            // Wraps so _count can exceed the number of hands. Example: with 3 hands and _count 5,
            // the hands used are 0, 1, 2, 0, 1.
            if( anmix >= HandWork.Length ){		anmix	= 0;	}
        }

        _animeExecF	= false;
    }
}
