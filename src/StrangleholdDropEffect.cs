/*
 * Shows either a slap (harite) or throat (nodowa) hand effect. Setup picks which root is active
 * and scales it. For slaps, Setup also hides every hand and resets it to half height with zero
 * alpha. AnimationPlay then runs a coroutine that shows one side's hands one at a time, tweening
 * each to 1.1 height over HariteAnimeTime before hiding it again. Setup should come first so the
 * hands start from that reset state.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;


/// <summary>
/// ハリテかノドワか
/// </summary>
public class StrangleholdDropEffect : MonoBehaviour {

    /// <summary>
    /// Seconds for each slap tween, and also the wait before the next hand starts.
    /// </summary>
    public const float	HariteAnimeTime = 0.2f;


    [SerializeField]
    private GameObject	HariteBase	      = null;
    [SerializeField]
    private ColorObject[]	HariteRT	  = null;
    [SerializeField]
    private ColorObject[]	HariteLT	  = null;

    [SerializeField]
    private GameObject	NodoweaBase       = null;
    [SerializeField]
    private ColorObject NodowaRT          = null;
    [SerializeField]
    private ColorObject NodowaLT          = null;



    // アニメーション再生チェック用
    private	bool	AnimationF = false;



    /// <summary>
    ///　_hariteF		true: ハリテ表示	false: ノドワ表示
    ///　_rightF		true: 右の腕で攻撃	false: 左の腕で攻撃
    /// </summary>
    public void Setup( bool _hariteF, bool _rightF, float _scale) {
    
        AnimationF = false;

        if (_hariteF) {
            HariteBase.SetActive( true );
            NodoweaBase.SetActive( false );

            foreach (ColorObject haritert in HariteRT) {
                haritert.gameObject.SetActive(false);
                haritert.transform.localScale = new Vector3(1f, 0.5f, 1f);
                haritert.alpha = 0f;
            }
            foreach( ColorObject hariterl in HariteLT ) {
                hariterl.gameObject.SetActive(false);
                hariterl.transform.localScale = new Vector3(1f, 0.5f, 1f);
                hariterl.alpha = 0f;
            }
            // The scale goes on the slap root so every slap hand shows at the requested size.
            HariteBase.transform.localScale = new Vector3( _scale, _scale, 1f );

        } else{
            HariteBase.SetActive(false);
            NodoweaBase.SetActive(true);

            // Only the throat branch reads _rightF, to choose which single hand is shown.
            if ( _rightF == true) {
            NodowaRT.gameObject.SetActive(true);
            NodowaLT.gameObject.SetActive(false);
            }
            else {
                NodowaRT.gameObject.SetActive(false);
                NodowaLT.gameObject.SetActive(true);
            }

            NodoweaBase.transform.localScale = new Vector3( _scale, _scale, 1f );
        }
    }



    // アニメーション再生	true: 右側	false: 左側
	public void AnimationPlay( bool _side, int _count ) {
        		
		AnimationF = true;

		StartCoroutine(_AnimationPlay(_side, _count ) );
		
	}


    private IEnumerator _AnimationPlay( bool _side, int _count ) {
        // Waits one frame before the first hand appears.
        yield return null;

		// _count may exceed the number of hands because anmix wraps to 0; with 3 hands and _count
		// 5 the order is 0,1,2,0,1.
		ColorObject[] HandWork = _side ? HariteRT : HariteLT;
		
		int anmix = 0;

		for(var ii = 0; ii < _count; ii++ ) {
            HandWork[anmix].gameObject.SetActive(true);
			HandWork[anmix].alpha = 1f;
			
			// The left side passes a mirrored x scale of -1 to flip the swing.
			HOTween.To( HandWork[anmix].transform, HariteAnimeTime, new TweenParms()
	    		.Prop("localScale", new Vector3(_side ? 1f : -1f, 1.1f, 1f) )
	    		.Ease(EaseType.EaseOutBack));

	    	yield return new WaitForSeconds(HariteAnimeTime);

	    	HandWork[anmix].alpha = 0f;
	    	// Restoring half height after each swing lets a hand grow again from 0.5 when the
	    	// index wraps back to it.
	    	HandWork[anmix].gameObject.transform.localScale = new Vector3(_side ? 1f : -1f, 0.5f, 1f);

			anmix++;
			if ( anmix >= HandWork.Length ) {
				anmix = 0;
			}
		}

		AnimationF = false;
    }

}
