/*
 * Runs two kinds of hit stop. Hit types at or above BOSS slow the whole game by lowering
 * Time.timeScale for a set time. Lower types freeze single characters by setting their
 * HIT_STOP_NOASIS status and a countdown in a 20-slot table. FixedUpdate ends the global slowdown
 * and counts each character's time down, clearing the status when it reaches zero.
 */
using UnityEngine;

public  class HitStop : MonoBehaviour {

	private float					G_SlowTime;
	private float					G_SlowWork;
	private NIKU_ENUMS.HITTYPE		G_HitType;
	private float[]					G_HitStopTbl;
	private bool					G_LastHitF;
	/// <summary>
	/// Added to G_SlowWork on each fixed step in place of the real step time. Because
	/// fixedDeltaTime is scaled with timeScale, fixed steps stay at one per 0.0234375 real seconds,
	/// so a G_SlowTime of 0.5 lasts 30 steps, about 0.70 real seconds.
	/// </summary>
	private float					HIT_STOP_WAIT = 1.0f / 60.0f;

	private static		HitStop		G_instance = null;

	public 	static	HitStop 		Instance { 
		get { 
			return G_instance; 
		} 
	}

	private void Awake()
	{
		if( G_instance != null ){
			Destroy( this.gameObject );
			return;
		}
		G_instance = this;
		
		G_SlowTime = 0.0f;
		G_SlowWork = 0.0f;
		G_HitType =  NIKU_ENUMS.HITTYPE.NONE;
		G_LastHitF = false;
		G_HitStopTbl = new float[20];

		for ( int ii = 0; ii < 20; ii++ ){
			G_HitStopTbl[ii] = 0.0f;
		}
	}

	private void OnDestroy()
	{
	}

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void FixedUpdate () {
	
		if( G_HitType != NIKU_ENUMS.HITTYPE.NONE ){
			G_SlowWork += HIT_STOP_WAIT;
		
			if( G_SlowWork >= G_SlowTime ){
				G_HitType = NIKU_ENUMS.HITTYPE.NONE;
				Time.timeScale = 1.0f;
				Time.fixedDeltaTime = 0.0234375f;
			}
		}

		for( int ii = 0; ii < 20; ii++ ){
			// The countdown uses the scaled fixedDeltaTime, so it runs in game time and slows down
			// during a global slowdown.
			if( SeqBattle.ChkCharaStatus( ii,(uint)NIKU_ENUMS.CHARACTER_STATUS.HIT_STOP_NOASIS )){
				G_HitStopTbl[ii] -= Time.fixedDeltaTime;
				if( G_HitStopTbl[ii] <= 0.0f ){
					G_HitStopTbl[ii] = 0.0f;
					SeqBattle.ClrCharaStatus( ii,(uint)NIKU_ENUMS.CHARACTER_STATUS.HIT_STOP_NOASIS );
				}
			}
		}
	}

	public NIKU_ENUMS.HITTYPE	GetHitStopSts(){
		return G_HitType;
	}

	public void ResetHitStop(){
		G_HitType = NIKU_ENUMS.HITTYPE.NONE;
		G_SlowWork = 0.0f;
		G_SlowTime = 0.0f;
		G_LastHitF = false;
		Time.timeScale = 1.0f;
		Time.fixedDeltaTime = 0.0234375f;
	}

//******************************************************************************
//　主人公マイサに対して、ヒットストップを発生させる
//　_id:-1は主人公全員
//******************************************************************************
	public void SetHitStop( int _id , NIKU_ENUMS.HITTYPE _hittype = NIKU_ENUMS.HITTYPE.ATACK ,bool _first = true, float _spd = 0.0f ){
		float tmp;
		float timetmp;

		// Global slowdown: timeScale comes from column 0 of the type's HitStopParaTbl row and the
		// duration from column 1. BOSS fires only once until ResetHitStop clears G_LastHitF; types
		// above BOSS restart it on every call.
		if( _hittype >= NIKU_ENUMS.HITTYPE.BOSS ){
			if( _hittype == NIKU_ENUMS.HITTYPE.BOSS ){
				if( G_LastHitF == true ){
					return;
				}
				G_LastHitF = true;
			}

			G_HitType = _hittype;
			G_SlowTime = NIKU_DATA.HitStopParaTbl[(int)_hittype][1];
			G_SlowWork = 0.0f;

			Time.timeScale = NIKU_DATA.HitStopParaTbl[(int)_hittype][0];
			Time.fixedDeltaTime = 0.0234375f * Time.timeScale;
			return;
		}

		// With _id -1 and a type below BOSS, nothing is set.
		if( _id == -1 ){
			//******************************************************************************
			//　全員ブレーキが必要
			//******************************************************************************
		}else{
			//******************************************************************************
			//　１体のみブレーキをかける
			//******************************************************************************
			int nSpd;

			if( (_hittype == NIKU_ENUMS.HITTYPE.HURRICANE)||
				(_hittype == NIKU_ENUMS.HITTYPE.COMBO_STS)){
				// 強制時間指定のもの（暫定）
				timetmp = NIKU_DATA.HitStopParaTbl[(int)_hittype][1];
				G_HitStopTbl[_id] = timetmp;
				SeqBattle.SetCharaStatus( _id,(uint)NIKU_ENUMS.CHARACTER_STATUS.HIT_STOP_NOASIS );
				return;
			}

			// Speed picks the column of HitStopParaTbl, 1 to 5; the table runs fastest first, so
			// at or below the slot 4 speed takes column 5 and above the slot 1 speed column 1.
			if( _spd <= NIKU_DATA.G_NomalSpeed2MovTbl[4].Speed ){
				nSpd = 5;
			}else if( _spd <= NIKU_DATA.G_NomalSpeed2MovTbl[3].Speed ){
				nSpd = 4;
			}else if( _spd <= NIKU_DATA.G_NomalSpeed2MovTbl[2].Speed ){
				nSpd = 3;
			}else if( _spd <= NIKU_DATA.G_NomalSpeed2MovTbl[1].Speed ){
				nSpd = 2;
			}else{
				nSpd = 1;
			}

			tmp = NIKU_DATA.HitStopParaTbl[(int)_hittype][nSpd];
			G_HitStopTbl[_id] = tmp;
			SeqBattle.SetCharaStatus( _id,(uint)NIKU_ENUMS.CHARACTER_STATUS.HIT_STOP_NOASIS );
		}
	}

	/// <summary>
	/// Sets a character's countdown directly, with no table lookup; _id must be 0 to 19, the size
	/// of G_HitStopTbl.
	/// </summary>
	public void SetHitStopRaw( int _id , float time ){
		G_HitStopTbl[_id] = time;
		SeqBattle.SetCharaStatus( _id,(uint)NIKU_ENUMS.CHARACTER_STATUS.HIT_STOP_NOASIS );
	}
}
