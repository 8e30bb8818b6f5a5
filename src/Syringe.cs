/*
 * Plays a one-sided syringe attack: the first hand on the chosen side is shown and pushed
 * sideways, SE_127 is played through SoundManagerUI, then that side's nozzle moves to
 * targetPosNozzle. G_animeExecF stays true from AnimationPlay until a long wait after the nozzle
 * move, so callers can poll it. OnEnable hides every hand and clears the flag.
 */
using UnityEngine;
using System.Collections;
using Beltelio;

public class Syringe : Beltelio.Scene.BaseScript {

	private  readonly Vector3 TARGET_MOVE_LOCAL_POS_NOZZLE = new Vector3( 0 , 95.0f , 0 ) ;
	[SerializeField] private float TimeWaitActionAfter = 8.0f ;

	[SerializeField] private ColorObject[] RightHands ;
	[SerializeField] private ColorObject[] LeftHands ;

	[SerializeField] private Transform transNozzleRight ;
	[SerializeField] private Transform transNozzleLeft ;
	[SerializeField] private Vector3	targetPosNozzle ;

	[SerializeField] private float timeMoveAttack		= 0.35f ;
	[SerializeField] private float timeMoveNozzle		= 0.45f ;	
	[SerializeField] private float timeWaitSyringeActionReady = 0.1f ;
	[SerializeField] private float timeWaitNozzleActionReady = 0.1f ;
	[SerializeField] private float targetToPosBodyX		= 20.0f ;
	[SerializeField] private float targetToPosBodyXLeft = 20.0f ;
	
	private const float TIME_NOZZLE_ACTION = 1.35f ;
	private bool _animeExecF = false ;

	public bool G_animeExecF{
		get{
			return _animeExecF ;
		}
	}

	public override void OnEnable()
	{
		base.OnEnable();
		this.AnimationSetup();
	}


	/// <summary>
	/// Hands are hidden with alpha 0 but their positions are left as they are.
	/// </summary>
	private void AnimationSetup(){
		_animeExecF = false ;

		for ( int i = 0 ; i < RightHands.Length ; i ++ ){
			RightHands[i].gameObject.SetActive(false) ;
			RightHands[i].alpha = 0.0f ;
		}
		for ( int i = 0 ; i < LeftHands.Length ; i ++ ){
			LeftHands[i].gameObject.SetActive(false) ;
			LeftHands[i].alpha = 0.0f ;
		}
	}
	public void AnimationPlay( bool _side , int _count ){
		// The flag is set before the coroutine starts, so it reads true from this call on.
		_animeExecF = true ;
		this.StartCoroutine ( _AnimationPlay(_side , _count ) ) ;
	}

	IEnumerator _AnimationPlay( bool _side , int _count ){
		yield return null ;

		float dirAttack = 1.0f ;
		ColorObject[] HandWork ;
		Transform transNozzle ;
		float taskTargetToPosBodyX ;

		// true picks the right side and pushes toward +x; false picks the left side and pushes
		// toward -x by its own offset.
		if ( _side == true ){
			HandWork = RightHands ;
			transNozzle = this.transNozzleRight ;
			dirAttack = 1.0f ;
			taskTargetToPosBodyX = targetToPosBodyX ;
		}else{
			HandWork = LeftHands ;
			transNozzle = this.transNozzleLeft ;
			dirAttack = -1.0f ;
			taskTargetToPosBodyX = targetToPosBodyXLeft ;
		}

		// Only the first hand of the chosen array is animated, so that array must not be empty.
		int anmix = 0 ;
	

		HandWork[anmix].gameObject.SetActive( true ) ;
		HandWork[anmix].alpha = 1.0f ;

		HandWork[anmix].transform.localScale = new Vector3( 0.75f , 0.75f , 1.0f );

		// The start is the hand's current local position, so a second play on the same hand pushes
		// on from where the last one stopped.
		Vector3	initTargetPosBody = HandWork[anmix].transform.localPosition;
		Vector3	targetPosBody	  = initTargetPosBody + new Vector3 ( taskTargetToPosBodyX * dirAttack , 0.0f , 0.0f ) ;

		yield return new WaitForSeconds( timeWaitSyringeActionReady ) ;
		yield return StartCoroutine ( NORVIRIX.Fade.FloatFade(_t =>
		                                                 {
			HandWork[anmix].transform.localPosition = NikuEase.Lerp(initTargetPosBody, targetPosBody, _t, NikuEase.EASING.ElasticOut);
			
		}, timeMoveAttack , false));
		
		Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_127, 1f);
		
		Vector3 tmpPosStartNozle = transNozzle.localPosition ;
		
		yield return new WaitForSeconds( timeWaitNozzleActionReady ) ;
		yield return StartCoroutine ( NORVIRIX.Fade.FloatFade(_t =>
		                                                 {
			transNozzle.localPosition = NORVIRIX.Fade.Lerp(tmpPosStartNozle, this.targetPosNozzle ,_t ,NORVIRIX.Easing.CubicOut);
		}, timeMoveNozzle , false));
		
		// With the defaults the flag stays true for one frame plus 0.1 + 0.35 + 0.1 + 0.45 + 8.0 =
		// 9.0 s.
		yield return new WaitForSeconds( TimeWaitActionAfter ) ;
		_animeExecF = false ;

	}
	
}
