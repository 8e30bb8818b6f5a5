/*
 * Runs the scripted special-skill phases of a battle: a multi-bounce strike, a collision-driven
 * dash phase, and a staged cut-in attack. All three work on the shared character tables
 * `G_Ring.ChrList`, `G_ChrBall` and `G_ChrLife`, indexed by the skill user and target IDs held in
 * `G_SklUseID` and `G_SklHitID`. The bounce strike is a coroutine chain: positions are moved
 * through `setNowPos` inside `FloatFade` lambdas, and offset moves are awaited by polling
 * `GetConf` until `CONF_READY`. The dash phase runs one collision pass per fixed update until
 * `_PhaseSmashStopCheck` returns false. The bounce strike and the dash phase zero the speed of the
 * first twenty ring entries before setting `PHASE_STS.TURNEND`, while the cut-in sequence sets
 * `TURNEND` directly after its exit step.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using NORVIRIX;

using Beltelio;
using static NIKU_ENUMS;
using Niku.Models;
using Niku.Models.Data;


public partial class SeqBattle : UIBase 
{
	/// <summary>
	/// Dashes the user into the target, launches the target spinning, then bounces the user side to
	/// side under it for the remaining hits. Each later hit runs through `NHM_BoundDamage`. It
	/// finishes by dropping the target, applying a weak-checked final hit and placing a crack
	/// gimmick, then ends the turn.
	/// </summary>
	private IEnumerator _PhaseSP_NewHurricane() {
		// Waits one fixed step before the positions are snapshotted below.
		yield return YieldInstructionCache.WaitForFixedUpdate;
		// Holds the damage handed to `spMobAnaStart` at the end; in this method only the final hit
		// adds to it.
		int dmage_sum = 0;
		// Holds the target's skill damage from before the final update, so that only the increase
		// is displayed.
		int backup_damage = 0;
//--------------------バウンド開始--------------------
		ChrStatus MySts = G_Ring.ChrList[G_SklUseID];
		ChrStatus EnSts = G_Ring.ChrList[G_SklHitID];
		ChrBall MyBall = G_ChrBall[G_SklUseID];
		ChrBall EnBall = G_ChrBall[G_SklHitID];
		ChrLife MyLife = G_ChrLife[G_SklUseID];
		ChrLife EnLife = G_ChrLife[G_SklHitID];
		// Counts the initial hit plus four loop hits: after the first hit it drops to 4, so the
		// loop below runs four times, five hits in all.
		int bound_cnt = 5;
		Vector3 _mypos = MySts.nowpos;
		Vector3 _enpos = EnSts.nowpos;

		// Hides the special-skill character effects for the whole sequence; they are turned back
		// on after `spMobAnaStart`.
		_DispSpChrEffectDefault(false);
		EnBall.SetBatStatusEffectBaseDisp(false,true);

		// Only gauges that pass `ChkMyClientEnemy` are hidden. The user's gauge comes back after
		// the bounces and the target's after the final knock.
		if(ChkMyClientEnemy(G_SklUseID))
		{
			MyLife.SetGuageDispOFF();
		}
		if(ChkMyClientEnemy(G_SklHitID))
		{
			EnLife.SetGuageDispOFF();
		}

		// Idle is switched off for both so it does not move the balls while offsets and rotations
		// are driven by hand.
		MyBall.ChgChrIdleOFF();
		EnBall.ChgChrIdleOFF();
		
		//--1つ目のバウンドまで移動
		Vector3 _stpos = _mypos;
		Vector3 _edpos = _enpos;
		// Dashes the user linearly from its own position onto the target in 0.15 seconds.
		yield return base.StartCoroutine( NORVIRIX.Fade.FloatFade( (float _t)=>{
			MySts.setNowPos( NORVIRIX.Fade.Lerp(_stpos, _edpos, _t, NORVIRIX.Easing.Linear), false );
		},0.15f ));

		G_ChrBall[G_SklUseID].ShotFireOFF();

		Vector2 _jump_stpos = new Vector2(0,0);
		Vector2 _jump_edpos = new Vector2(0,750);
		// Lifts the target's ball offset from 0 to 750.
		EnBall.SetOffsetMove(_jump_stpos,_jump_edpos,1.5f);
		// Spins the target three full turns (0 to 1080 degrees) in 0.5 seconds. The coroutine
		// handle is kept so the roar, bound and hit effect start while it runs and are joined at
		// `yield return cr`.
		Coroutine cr = base.StartCoroutine( NORVIRIX.Fade.FloatFade( (float _t)=>{
			EnBall.SetOffsetRotZ(NORVIRIX.Fade.Lerp(0,360*3,_t, NORVIRIX.Easing.Linear ),false);
		},0.5f ));
		// Shrinks the shadow while the target rises.
		base.StartCoroutine( EnBall.ShadowScaleOut( 0.15f,0,0,0 ));
		
		//咆哮表示
		_StartSkillOnomatopoeia(	G_SklUseID, 100f, 120f );
		Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_25);

		//バウンド＆ディメージ表記
		G_BoundEffect.SetBoundEx((double)40, 0.5f, false, 15, false);
		SetCharaPat(G_SklHitID, NIKU_ENUMS.DISPPAT.DMAGE);

		// The first hit is shown with the weak flag false, and no damage update is made for it
		// here.
		bool tmpweak = false;
		_SetSkillHitEffect(G_SklUseID,G_SklHitID,(Vector2)EnSts.nowpos,0.25f,false, tmpweak, MySts);
		
		yield return cr;
		// After the spin the lift can still be moving, so this waits until the ball reports ready.
		while( EnBall.GetConf() != ChrBall.CONF_STS.CONF_READY )
		{
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
//---ヒットエフェクト出現と削除完了

		bound_cnt--;

		//-----繰り返しのバウンドアクションを調整する-----
		SetCharaPat(G_SklUseID, NIKU_ENUMS.DISPPAT.WAIT);
		// Clears any rotation left on the user's ball before the repositioning glide.
		MyBall.SetOffsetRotZ(0, false);
		
		//--2つ目始動まで移動		
		_mypos = MySts.nowpos;
		_enpos = EnSts.nowpos;
		_stpos = _mypos;
		float _movedir = 0;
		
		// Picks the user's side. For example, with x = 40 the user glides to (300, 85) and faces
		// `KMO_TURN_ROT`; with x = -40 it goes to (-300, 85) facing 90.
		if( _mypos.x >= 0 )
		{
			_edpos = new Vector3( 300,85,_mypos.z );
			_movedir = KMO_TURN_ROT;
		}
		else
		{
			_edpos = new Vector3( -300,85,_mypos.z );
			_movedir = 90f;
		}
		
		yield return base.StartCoroutine( NORVIRIX.Fade.FloatFade( (float _t)=>{
			MySts.setNowPos( NORVIRIX.Fade.Lerp(_stpos, _edpos, _t, NORVIRIX.Easing.Linear), false );
		},0.3f ));
		
		// Places the target at the centre line (x = 0, y = 85) so the bounces from ±300 pass over
		// it.
		EnSts.setNowPos( new Vector3(0,85,_enpos.z),false);

		yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.2f);
		
		//--ここからバウンドを再開させる---
		_stpos = _edpos;
		// The next bounce ends on the side opposite the user's current x, read from the live
		// position rather than from `_edpos`.
		if( MySts.nowpos.x >= 0 )
		{
			_edpos.x = -300;
		}
		else
		{
			_edpos.x = 300;
		}
		SetCharaPat(G_SklUseID, NIKU_ENUMS.DISPPAT.ATACK);

		// Each pass is awaited so bounces never overlap. The facing angle is negated between
		// bounces, for example 90, -90, 90, -90.
		while( bound_cnt > 0 )
		{
			yield return base.StartCoroutine( NHM_BoundDamage( _stpos,_edpos,_movedir) );
			_movedir *= -1;
			_stpos = _edpos;
			// Reads the position reached by the bounce to choose the next opposite side.
			if( MySts.nowpos.x >= 0 )
			{
				_edpos.x = -300;
			}
			else
			{
				_edpos.x = 300;
			}

			bound_cnt--;

			yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.1f);
		}

		//-----繰り返しのバウンドアクションを調整する-----
		SetCharaPat(G_SklUseID,NIKU_ENUMS.DISPPAT.WAIT);
		// Resets the user to its neutral pose and restores idle once all bounces are done.
		MyBall.SetOffsetRotZ(0, false);
		MyBall.ChgChrIdleON();

		if(ChkMyClientEnemy(G_SklUseID))
		{
			MyLife.SetGuageDispON();
		}
		
		//--最後のバウンド敵側--
		_jump_stpos = new Vector2(0,750);
		_jump_edpos = new Vector2(0,0);
		EnBall.SetOffsetMove(_jump_stpos,_jump_edpos,NHM_2ND_BOUND_JUMP_SPEED);
		EnBall.SetOffsetRotZ(180, false);
		base.StartCoroutine( EnBall.ShadowScaleIn(0.15f,0,0,0 , NORVIRIX.Easing.Linear));
		// Waits for the landing before the impact effects.
		while( EnBall.GetConf() != ChrBall.CONF_STS.CONF_READY )
		{
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		
		// バウンド時ギミック設置
		G_BoundEffect.SetBoundEx((double)40, 0.5f, false, 15, false);
		// Places a crack gimmick at the target's landing point with a value of 5.0.
		GimicManager.Instance.SetGimicPrefab(EnSts.nowpos.x, EnSts.nowpos.y, GimicManager.GIMIC_OBJ_ID.CRACK, 5.0f);
		Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_29);
		
		//キャラクタの回転演出
		tmpweak = ChkHitWeak(G_SklHitID,G_SklUseID,-1,true,false,false);
		int skldmg = GetSkillDamageWeakCheck(G_SklHitID,tmpweak);
		_SetSkillHitEffect(G_SklUseID, G_SklHitID, (Vector2)EnSts.nowpos, 0.25f,false,tmpweak,MySts);

		// A result of 1 makes the knock rotate to -90; any other result keeps +90.
		int _randnum = (int)NikuMath.GetRandLogic(2,0,true);
		float _randrot = 90f;
		_enpos = EnSts.nowpos;
		if( _randnum == 1)
		{
			_randrot *= -1f;
		}
		
		// Over 0.2 seconds the target slides right by twice its `sizeH`, follows `LerpWave` toward
		// y + `sizeH`, and rotates from 180 to the chosen ±90. For example, with `sizeH` 50 it
		// moves 100 to the right.
		yield return base.StartCoroutine( NORVIRIX.Fade.FloatFade( (float _t)=>{
			EnSts.setNowPos(new Vector3(
				NORVIRIX.Fade.Lerp(_enpos.x , _enpos.x + EnSts.sizeH * 2f , _t, NORVIRIX.Easing.Linear),
				NikuMath.LerpWave(_enpos.y , _enpos.y + EnSts.sizeH , _t, NikuMath.EASINGWAVE.QuadWave),
				_enpos.z)
				,false );
			EnBall.SetOffsetRotZ(NORVIRIX.Fade.Lerp(180,_randrot,_t, NORVIRIX.Easing.Linear ), false);
		},0.2f ));
		if(ChkMyClientEnemy(G_SklHitID))
		{
			EnLife.SetGuageDispON();
		}

		// The shown number is `alldmg` minus this backup. For example, a backup of 120 and
		// `alldmg` of 300 display 180.
		backup_damage = EnSts.getSklDmage();
		int alldmg = (int)ACTUAL_SP_UpdateDmage(G_SklHitID, G_SklUseID, skldmg, -1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST); 
		dmage_sum += alldmg;
		SetHitDmagePos( G_SklHitID , -1 , alldmg-backup_damage, false, false, true );


		int _EnHp = EnSts.getHitpoint();
		// Only a computer-controlled target whose HP has reached zero or below and which is not
		// `isLBoss` gets status bit 10 (1 << 10 = 1024).
		if( ChkCharaCom(G_SklHitID) && _EnHp <= 0 && !EnSts.isLBoss)
		{
			EnSts.setStatusFlag(1<<10);
		}
		
		// The result sequence runs before the effects are restored and before the target is
		// righted.
		yield return base.StartCoroutine(spMobAnaStart(dmage_sum));
		//キャラ出現演出
		_DispSpChrEffectDefault(true);
		EnBall.SetBatStatusEffectBaseDisp(true,true);
		
		//瀕死時移動停止のため追加
		if( EnSts.chkAliveChara() && !EnSts.chkDeadChara() && !EnSts.chkLeaveChara() )
		{
			SetCharaPat(G_SklHitID,NIKU_ENUMS.DISPPAT.WAIT);
			yield return base.StartCoroutine( NORVIRIX.Fade.FloatFade( (float _t)=>{
				EnBall.SetOffsetRotZ(NORVIRIX.Fade.Lerp(_randrot,0,_t, NORVIRIX.Easing.Linear));
			},0.1f ));	//キャラを回転表示をもと(0°)に戻す
			//状態表示追加
			EnBall.ChgChrIdleON();
			_SetSpeedDownStatus(G_SklHitID, NIKU_ENUMS.OVERLAPSTATUSID.SKLHIT, 0.5f);
		}

		// Stops the first twenty ring entries so nothing keeps sliding after the phase hands back
		// to the turn flow.
		int ii = 0;
		while( ii < 20 )
		{
			G_Ring.ChrList[ii].setMoveSpd(0);
			ii++;
		}
		
		SetPhaseSts( PHASE_STS.TURNEND );
	}

	/// <summary>
	/// Runs one bounce. The user glides from `_stpos` to `_edpos` while the target falls from 750
	/// with a spin and takes a hit. The target is then thrown back up to 750, and the method waits
	/// until both fades and both balls have settled. Leaving the target airborne is what the
	/// caller's final drop from 750 expects.
	/// </summary>
	private IEnumerator NHM_BoundDamage( Vector3 _stpos ,Vector3 _edpos , float _dir )
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		ChrStatus _mysts = G_Ring.ChrList[G_SklUseID];
		ChrStatus _ensts = G_Ring.ChrList[G_SklHitID];
		
		ChrBall _myball = G_ChrBall[G_SklUseID];
		ChrBall _enball = G_ChrBall[G_SklHitID];

		//--自機側バウンドアクション--
		_myball.SetOffsetRotZ(_dir);
		// Not awaited here: the 0.35-second glide overlaps the target's 0.175-second fall, hit and
		// relaunch, and is joined near the end.
		Coroutine cr = base.StartCoroutine( NORVIRIX.Fade.FloatFade((float _t)=>{
			_mysts.setNowPos( NORVIRIX.Fade.Lerp(_stpos , _edpos , _t, NORVIRIX.Easing.Linear) , false );
		},0.35f )); 

		//--相手側バウンドアクション--
		Vector2 _jump_stpos = new Vector2(0,750);
		Vector2 _jump_edpos = new Vector2(0,0);

		_enball.SetOffsetMove(_jump_stpos,_jump_edpos,NHM_2ND_BOUND_JUMP_SPEED);
		Coroutine cr2 = base.StartCoroutine( NORVIRIX.Fade.FloatFade( (float _t)=>{
			_enball.SetOffsetRotZ(NORVIRIX.Fade.Lerp(0,360*3,_t, NORVIRIX.Easing.Linear ), false);
		},0.175f ));
		
		base.StartCoroutine(_enball.ShadowScaleIn(0.15f,0 , 0 , 0 , NORVIRIX.Easing.Linear));

		//--相手側着地＆エフェクト始動--
		yield return cr2;
		// After the spin, waits for the fall to finish so the hit lands on the ground.
		while( _enball.GetConf() != ChrBall.CONF_STS.CONF_READY )
		{
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}

		//咆哮表示
		_StartSkillOnomatopoeia(	G_SklUseID, 100f, 120f );
		Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_25);

		//バウンド＆ディメージ表記
		G_BoundEffect.SetBoundEx((double)40, 0.5f, false, 15, false);
		bool tmpweak = ChkHitWeak(G_SklHitID,G_SklUseID,-1,true,false,false);
		int skldmg = GetSkillDamageWeakCheck(G_SklHitID,tmpweak);
		// Loop hits go through `BKUP_SP_UpdateDmage` with the skill hit count, while the final hit
		// in the caller uses `ACTUAL_SP_UpdateDmage` with -1.
		int alldmg = (int)BKUP_SP_UpdateDmage( G_SklHitID , G_SklUseID , skldmg , (int)_GetSkillHitNum() , NIKU_ENUMS.HIT_COUNT_TYPE.LAST);

		_SetSkillHitEffect(G_SklUseID,G_SklHitID,(Vector2)_ensts.nowpos,0.25f,false,tmpweak,_mysts);
		// Displays `alldmg` as is, unlike the final hit, which subtracts the earlier skill damage.
		SetHitDmagePos( G_SklHitID , -1 , alldmg, false, false, true );
		
		
		_jump_stpos = new Vector2(0,0);
		_jump_edpos = new Vector2(0,750);
		// Relaunches the target from 0 to 750 with another three-turn spin, ready for the next
		// bounce or the caller's final drop.
		_enball.SetOffsetMove(_jump_stpos,_jump_edpos,NHM_2ND_BOUND_JUMP_SPEED);
		cr2 = base.StartCoroutine( NORVIRIX.Fade.FloatFade( (float _t)=>{
			_enball.SetOffsetRotZ(NORVIRIX.Fade.Lerp(0,360*3,_t, NORVIRIX.Easing.Linear ), false);
		},0.175f ));
		base.StartCoroutine( _enball.ShadowScaleOut( 0.15f,0,0,0 , NORVIRIX.Easing.Linear));
		yield return cr;
		yield return cr2;
		
		// Both balls must report ready before control returns, so the next bounce starts from
		// rest.
		while( _myball.GetConf() != ChrBall.CONF_STS.CONF_READY || _enball.GetConf() != ChrBall.CONF_STS.CONF_READY )
		{
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
	}


	//--------------------------.....PhaseNomal _END.....--------------------------
	public void PhaseSP_NoPainOpeStart()
	{
		_PhaseSP_NoPainOpeStart();
	}

	/// <summary>
	/// ランクに応じて使用する補正値を取得する
	/// </summary>
	/// <returns></returns>
	float GetAttrCoefRateByRank()
	{
		var rank = StageDataManager.Instance.GetCharaSkillRank1( G_Ring.G_PhaseID );
		rank = Mathf.Clamp( rank , 1 , 4 );

		var ret = rankAttrCoefRate[ rank ];
		return ret;
	}
	
	/// <summary>
	/// スタートオーバーライド用
	/// </summary>
	private void _PhaseSP_NoPainOpeStart()	
	{
		G_SklUseID = G_Ring.G_PhaseID;

		ChrBall _myball = G_ChrBall[G_SklUseID]; 
		ChrStatus _mysts = G_Ring.ChrList[G_SklUseID];
		
		// Clears cached effect objects so nothing from an earlier skill carries over.
		_Pnetmpgo = null;
		_Pnetmptrs = null;
		efcnum = string.Empty;
		efcspr = null;
		efcanm = null;

		//ゲーム設定
		StartSP(NIKU_ENUMS.SP_STARTMODE.MODETEAM);
		_myball.BottomFireON();
		
		//咆哮表示
		_StartSkillOnomatopoeia(	G_Ring.G_PhaseID, 130f, 150f );
		
		//キャラの方向を計算しセットする
		if( G_VectED - G_VectST == Vector2.zero )
		{
			// ギミック踏んだ時とかにイケメン亡者が死ぬバグ
			G_VectED -= Vector2.up;
		}

		double _ang = NikuMath.GetPoint2Ang( G_VectED , G_VectST );
		// Base speed depends on whether the character's `isBreakOn` is set.
		double _spd = RingCashManager.GetCharaBaseSpd( G_Ring.G_PhaseID , G_Ring.ChrList[G_Ring.G_PhaseID].isBreakOn);
		
		_mysts.setMoveDir(_ang);
		_mysts.setMoveSpd(_spd);
		
		//アクションの始動
		SetCharaPat(G_Ring.G_PhaseID, NIKU_ENUMS.DISPPAT.ATACK);
		// The sprite rotation is the move direction plus 90, the same offset used when collisions
		// change the direction.
		float _rotz = (float)_mysts.getMoveDir() + 90f;
		_myball.SetOffsetRotZ(_rotz);

		this._DispSpChrEffectDefault(false);

		// Checks the gimmick under the character once, before any movement steps run.
		this._chkFootGimmickHit();
		
		SetPhaseSts( PHASE_STS.SKLEXECWAIT );
		StartCoroutine( _PhaseSP_NoPainOpe() );
	}
	
	//マゴレオン専用ルーチン設置
	private IEnumerator _PhaseSP_NoPainOpe()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		//しょうがないからマゴレオンルーチン
		while(_PhaseNoPainOpeMain() == true)
		{
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}

		this._DispSpChrEffectDefault(true);
		
		int ii = 0;
		// Stops the first twenty ring entries before ending the turn.
		while( ii < 20 )
		{
			G_Ring.ChrList[ii].setMoveSpd( 0 );
			ii++;
		}

		SetPhaseSts( PHASE_STS.TURNEND );
		yield break;

	}



	//-------------------------------
	//		マゴレオン完全見切り
	//-------------------------------
	private bool _PhaseNoPainOpeMain()
	{
		//鰓以外の子もジャンプ移動は確かに制御する必要がある
			
		//まず鰓の移動を監視する
		_PhaseSmashMoveUpdate();
			
		//相互チェックで衝突を求める
		foreach( var _mysts in G_Ring.ChrList )
		{
			if( this._ChkNonTargetChara( _mysts, true ) == true ){continue;}
				
			//鰓以外はジャンプ移動アイテムほかによってくるので、都度リングインアイテムを判定する
			this._MakeBoundChkCharList( _mysts );

			//残りをバウンドチェックで求める
			this._NoPainOpeBoundCheck( _mysts );

			//---------アイテム判定--------
			this._ChkBoundItem( _mysts );
			//-----------------------------
			
			//拡張オブジェクト判定
			this._ChkBoundExObj( _mysts, false );
			//壁判定
			this._ChkBoundWall( _mysts, false );
		}
			
		// 判定の結果、行動不可になっているなら終了
		return this._PhaseSmashStopCheck();
	}
	
	/// <summary>
	/// Resolves contacts between one character and each candidate in `G_SortIdWork`. Pairs that
	/// reflect get new speeds and directions, and the phase character's first contact with an enemy
	/// or teammate triggers the special handling. A teammate contact stops the scan for this
	/// character.
	/// </summary>
	private void _NoPainOpeBoundCheck( ChrStatus myStatus )
	{
		var myId = myStatus.getChrid();

		for( var i = 0 ; i < this.G_SortIdWork.Count ; i++ )
		{
			var hisId = this.G_SortIdWork[i].BallID;
			var hisStatus = G_Ring.ChrList[hisId];

			// Skips non-targets and pairs that `_ChkCounterPass` lets pass through.
			if( this._ChkNonTargetChara( hisStatus, false ) == true || this._ChkCounterPass(myId, hisId) == true)
			{
				continue;
			}

			if( this._ChkBoundHit( myStatus, hisStatus ) == false )
			{
				// Once enemies separate, the hit records are cleared in both directions, so their
				// next contact counts as a new hit.
				if(ChkTeamEnemy(myId,hisId))
				{
					HitManager.clrHit(myId,hisId);
					HitManager.clrHit(hisId,myId);
				}
				continue;
			}	
			
			double _spd1 = myStatus.getMoveSpd();
			double _dir1 = myStatus.getMoveDir();
			double _spd2 = hisStatus.getMoveSpd();
			double _dir2 = hisStatus.getMoveDir();
			// Keeps the partner's direction from before reflection; it is passed to the enemy
			// handler.
			double _dir2_bs = _dir2;
			
			//判定用の三角座標を生成
			if( this.ChkReferect2( myId, hisId, myStatus, hisStatus, ref _spd1, ref _dir1, ref _spd2, ref _dir2) == true)
			{
				if(myId == G_Ring.G_PhaseID || hisId == G_Ring.G_PhaseID) 
				{
					G_ChrBall[G_Ring.G_PhaseID].ShotFireOFF();
				}
			}
			//----ここからが特別扱い----
			if( myId == G_Ring.G_PhaseID || hisId == G_Ring.G_PhaseID )
			{
				// `isHis` tells which side of the pair is the phase character; that side becomes
				// the attacker and the other the receiver.
				bool isHis = hisId == G_Ring.G_PhaseID;
				ChrStatus _mysts = G_instance.G_Ring.ChrList[isHis ? hisId:myId];

				// Special handling is skipped while the phase character is in knockback.
				if( !_mysts.isInKnockback )
				{
					int _atkid = isHis ? hisId:myId ;
					int _hitid = isHis ? myId:hisId ;
					if(ChkTeamEnemy(myId,hisId))
					{
						// 敵キャラであった場合
						this._NoPainOpe_ChkHit_AtkToEnemy( _atkid , _hitid , _dir2_bs, ref _dir2, ref _spd2);
						
					}
					else if(ChkTeamFriend(myId,hisId))
					{
						//味方キャラであった場合
						bool exitflag = this._NoPainOpe_ChkHit_AtkToTeamMate( _atkid , _hitid,ref _dir2 , ref _dir1, ref _spd2, ref _spd1);
						if( exitflag )
						{
							// Leaves the candidate loop at once, so this pair gets no hit record
							// or speed and direction write, and later candidates are not checked
							// this step.
							break;
						}
						
					}
				}

			}
			//-------------------------
			HitManager.setHit(myId,hisId,G_Ring.ChrList[myId].nowpos2);
			HitManager.setHit(hisId,myId,G_Ring.ChrList[hisId].nowpos2);
				
			myStatus.setMoveSpd((double)_spd1);
			hisStatus.setMoveSpd((double)_spd2);

			//90度のケアいれた方が剣と性能差ない板さん
			if( myStatus.setMoveDir(_dir1)
				&& myStatus.getDispPat() == NIKU_ENUMS.DISPPAT.ATACK
				&& !myStatus.isInCombo
				&& !G_ChrBall[myId].G_DeadEffectFlg)
			{ 
				G_ChrBall[myId].SetOffsetRotZ((float)(G_Ring.ChrList[myId].getMoveDir()+90.0f));
			}
			if( hisStatus.setMoveDir(_dir2) 
				&& hisStatus.getDispPat() == NIKU_ENUMS.DISPPAT.ATACK
				&& !hisStatus.isInCombo
				&& !G_ChrBall[hisId].G_DeadEffectFlg)
			{
				G_ChrBall[hisId].SetOffsetRotZ((float)(G_Ring.ChrList[hisId].getMoveDir()+90.0f));

			}
		}
	}
	
	/// <summary>
	/// On the first contact since the hit record was cleared, shows a hit effect on the enemy and
	/// records the hit. Pierce attackers use the second effect type; all others use the first.
	/// </summary>
	private void _NoPainOpe_ChkHit_AtkToEnemy(int _atkid , int _hitid , double _atkdirold ,ref double _atkdir , ref double _atkspd)
	{
		ChrStatus _atksts = G_Ring.ChrList[_atkid];

		// スマッシュ・ダブルテイク中だけチェック
		if( !HitManager.chkHit(_atkid,_hitid) )
		{
			HitEffectManager.HIT_TYPE_STS _ansmstick = HitEffectManager.HIT_TYPE_STS.HITEFFECT_01; 
			if( RingCashManager.GetAttackType(_atkid,_atksts.isBreakOn) == AttackType.Pierce )
			{
				_ansmstick = HitEffectManager.HIT_TYPE_STS.HITEFFECT_02; 
			}
			SetHitEffect( _hitid , _atkid , _ansmstick , 0.15f, KIZUNA_DROPITEM_ROTVAL, false,0,false,ComboData.Type.None,false );
			HitManager.setHit(_atkid,_hitid,_atksts.nowpos2);
		}
	}
	

	//_atkid : 攻撃判定が無効化される対象		_hitid : 行動状態が変更される対象
	//attackerDir		attackerSpeed = 対象の鰓方向/速度
	//receiverDir		receiverSpeed = 当たったキャラのスタング用方向/速度
	private bool _NoPainOpe_ChkHit_AtkToTeamMate( int attackerId , int receiverId , ref double attackerDir , ref double receiverDir, ref double attackerSpeed, ref double receiverSpeed)
	{
		ChrStatus attacker = this.G_Ring.ChrList[attackerId];

		// 味方に当たっているとき、まだ今回のダブルテイク中に同じ味方を反弾処理していない場合
		if( !HitManager.chkHit(attackerId,receiverId) )
		{
			float rate = GetAttrCoefRateByRank();
			// The rank rate from `GetAttrCoefRateByRank` is passed with the value 4.
			_SetAttrCoefUpStatus(receiverId, 4, rate);

			HitManager.setHit(attackerId,receiverId,attacker.nowpos2);
			Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_53);
			
			// Both hit stops are scaled by the attacker's speed value, not the receiver's.
			HitStop.Instance.SetHitStop(attackerId ,HITTYPE.COMBO_STS,true , (float)attacker.getMoveSpd2Val());
			HitStop.Instance.SetHitStop(receiverId ,HITTYPE.COMBO_STS,true , (float)attacker.getMoveSpd2Val());
			
			return true;
		}
		
		return false;
	}
	//--------------------------.....NoPainOpe _END.....--------------------------

	
	//---------------------------------------
	//	   無限の力
	//---------------------------------------
	public void PhaseSP_INIFINITYPOW()
	{
		StartCoroutine(_PhaseSP_INIFINITYPOW());
	}

	//---------------
	//コルーチン
	private IEnumerator _PhaseSP_INIFINITYPOW()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		//開始演出
		_InfinityPowStart(G_SklUseID,G_SklHitID);

		// Weakness is checked once at the start and carried into the attack step.
		bool hitweakF =  ChkHitWeak(G_SklHitID,G_SklUseID,-1,true,false,false);

		//次フェーズ演出場所
		yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.5f);

		//-------ダイナソー・フットネイル・クロウ対応-------
		if(G_SkillType1 == Niku.Models.Data.SpecialData.Type.DinosourFootNailCrow)
		{
			yield return StartCoroutine(_InfinityPowMoveSide(G_SklUseID ,G_SklHitID));
		}
		else
		{
			yield return StartCoroutine(_InfinityPowMoveBack(G_SklUseID ,G_SklHitID));
		}
		//--------ダイナソー・フットネイル・クロウ対応--------
		
		//ジャンプ
		yield return StartCoroutine(_InfinityPowJump(G_SklUseID ,G_SklHitID));

		//背景スクロール
		yield return StartCoroutine(StartToEndCutinCo(null, null, null));

		//スライドイン
		yield return StartCoroutine(_InfinityPowSlideIN(G_SklUseID ,G_SklHitID));

		// Stays 0 unless the attack coroutine calls back with its damage, and is then passed to
		// `spMobAnaStart`.
		int alldmg = 0;
		//アニメーションスタート
		yield return StartCoroutine( _InfinityPowAtack( G_SklUseID , G_SklHitID , hitweakF ,(int ret)=>{
			alldmg = ret;
		}) );

		
		//アニメーション待機時間
		yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 1.5f);
		
		//フィニッシュ
		yield return StartCoroutine(_InfinityPowStandEnd(G_SklUseID ,G_SklHitID));

		yield return StartCoroutine(spMobAnaStart(alldmg));

		//エグジット
		yield return StartCoroutine(_InfinityPowExit(G_SklUseID ,G_SklHitID));

		//これでおしまい
		SetPhaseSts( PHASE_STS.TURNEND );
	}
	//---------------
	
	private void _InfinityPowStart(int _atkid,int _defid)
	{
		//キャラ基本情報
		StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VS1, true);
		_dispInfinityPowSpChrEffect(false);
		
		G_Ring.ChrList[_atkid].setMoveSpd(0);

		G_ChrBall[_atkid].ChgChrIdleOFF();
		G_ChrBall[_defid].ChgChrIdleOFF();

		if(ChkMyClientEnemy(_atkid))
		{
			G_ChrLife[_atkid].SetGuageDispOFF();
		}
		if(ChkMyClientEnemy(_defid))
		{
			G_ChrLife[_defid].SetGuageDispOFF();
		}

		_InfinityPowInitVariation();
	}

	//-------------
	//バック
	//-------------
	private IEnumerator _InfinityPowMoveBack(int _atkid ,int _defid)
	{
		//自身
		ChrStatus atksts = G_Ring.ChrList[_atkid];
		//相手
		ChrStatus defsts = G_Ring.ChrList[_defid];
		
		ChrBall atkball = G_ChrBall[_atkid];
		ChrBall defball = G_ChrBall[_defid];
		
		//移動する位置
		Vector3 atkpos = atksts.nowpos;
		Vector3 defpos = defsts.nowpos;
		//咲か背の半径
		float atksize = atksts.sizeH*0.8f;
		float defsize = defsts.sizeH*0.8f;
		
		// The gap is the sum of both radii at 0.8 × `sizeH`; for example, sizes 50 and 40 place
		// the attacker 40 + 32 = 72 above the target.
		Vector3 backpos = new Vector3(defpos.x,defpos.y+atksize+defsize,defpos.z);
		
		atksts.setStatusFlag(ChrStatus.CHR_USESTS_EXPRI);
		yield return StartCoroutine( NORVIRIX.Fade.FloatFade((float _t)=>{
			atksts.setNowPos(NORVIRIX.Fade.Lerp(atkpos , backpos , _t), false );
		}, 0.1f	) );
		
		SortFlag = false;

		//優先順位を変える
		atkball.SetPriority(848);
		defball.SetPriority(852);
				
		yield return StartCoroutine( NORVIRIX.Fade.FloatFade(
			(float _t)=>{
				defball.SetOffsetRotZ(NORVIRIX.Fade.Lerp(0 , 180 , _t), false);
			},0.2f )
		);
		
		yield break;
	}


	//-------------
	//横
	//-------------
	private IEnumerator _InfinityPowMoveSide(int _atkid ,int _defid)
	{
		//自身
		ChrStatus atksts = G_Ring.ChrList[_atkid];
		//相手
		ChrStatus defsts = G_Ring.ChrList[_defid];
		
		ChrBall atkball = G_ChrBall[_atkid];
		ChrBall defball = G_ChrBall[_defid];

		//移動する位置
		Vector3 atkpos = atksts.nowpos;
		Vector3 defpos = defsts.nowpos;
		//咲か背の半径
		float atksize = atksts.sizeH*0.8f;
		float defsize = defsts.sizeH*0.8f;
		
		atksts.setStatusFlag(ChrStatus.CHR_USESTS_EXPRI);
		SortFlag = false;
		
		yield return YieldInstructionCache.WaitForFixedUpdate;

		//優先順位を変える
		//相手の方を見る
		atkball.SetPriority(852);
		defball.SetPriority(848);
		
		// For example, with a radius sum of 72 and the target at x = 0, an attacker at x = 100
		// lands at 72 and one at x = -100 lands at -72.
		atksts.setNowPos(new Vector3((atkpos.x > defpos.x ? defpos.x+(atksize+defsize):defpos.x-(atksize+defsize)),defpos.y,defpos.z),false);

		yield break;
	}
	
	//------
	//ジャンプ
	//------
	private IEnumerator _InfinityPowJump(int _atkid ,int _defid)
	{
		ChrStatus atksts = G_Ring.ChrList[_atkid];
		ChrStatus defsts = G_Ring.ChrList[_defid];
		ChrBall atkball = G_ChrBall[_atkid];
		ChrBall defball = G_ChrBall[_defid];
		//移動する位置
		Vector3 atkpos = atksts.nowpos;
		Vector3 defpos = defsts.nowpos;

		yield return StartCoroutine( NORVIRIX.Fade.FloatFade((float _t)=>{
			atksts.setNowPos(new Vector3(atkpos.x,atkpos.y-NORVIRIX.Fade.Lerp(0 , 20 , _t , NORVIRIX.Easing.QuadOut) , atkpos.z) , false );
			defsts.setNowPos(new Vector3(defpos.x,defpos.y-NORVIRIX.Fade.Lerp(0 , 20 , _t , NORVIRIX.Easing.QuadOut) , defpos.z) , false );
			
			atkball.SetBodyScale( new Vector2( 1 , NORVIRIX.Fade.Lerp(1 , 0.75f , _t , NORVIRIX.Easing.QuadOut) ) );
		}, 0.1f	) );

		yield return StartCoroutine( NORVIRIX.Fade.FloatFade((float _t)=>{
			atksts.setNowPos(new Vector3(atkpos.x,atkpos.y-NORVIRIX.Fade.Lerp(20 , 0 , _t , NORVIRIX.Easing.QuadIn) , atkpos.z) , false );
			defsts.setNowPos(new Vector3(defpos.x,defpos.y-NORVIRIX.Fade.Lerp(20 , 0 , _t , NORVIRIX.Easing.QuadIn) , defpos.z) , false );

			atkball.SetBodyScale( new Vector2( 1 , NORVIRIX.Fade.Lerp(0.75f , 1 , _t , NORVIRIX.Easing.QuadOut) ) );
		}, 0.1f	) );
		
		//モーション遷移
		Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_58);
		
		//ボールのジャンプモーション
		Vector2 stpos = new Vector2(0,0);
		Vector2 edpos = new Vector2(0,1000);
		atkball.SetOffsetMove(stpos , edpos,3);
		defball.SetOffsetMove(stpos , edpos,3);

		base.StartCoroutine(atkball.ShadowScaleOut(0.15f , 0 , 0 , 0));
		base.StartCoroutine(defball.ShadowScaleOut(0.15f , 0 , 0 , 0));
		
		while( atkball.GetConf() != ChrBall.CONF_STS.CONF_READY )
		{
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}

		yield break;
	}

	/// <summary>
	/// Drops both characters in from offset 800 while sliding them across the ring at y = 85. The
	/// attacker is stacked above the target, and the camera zooms toward the side they slide to.
	/// </summary>
	private IEnumerator _InfinityPowSlideIN(int _atkid ,int _defid)
	{
		ChrStatus atksts = G_Ring.ChrList[_atkid];
		ChrStatus defsts = G_Ring.ChrList[_defid];
		ChrBall atkball = G_ChrBall[_atkid];
		ChrBall defball = G_ChrBall[_defid];
		//咲か背の半径
		float atksize = atksts.sizeH*0.8f;
		float defsize = defsts.sizeH*0.8f;

		_InfinityPowSetVariation(true);
		SetCharaPat(G_SklHitID, DISPPAT.DMAGE);
		
		//横の初期値
		float iniside = 0;
		float endside = 0;
		// The attacker's base is raised by its radius and the target's lowered by its own, so they
		// appear stacked.
		atkball.SetChrBasePos(new Vector2(0,atksize));
		defball.SetChrBasePos(new Vector2(0,-defsize));
		//角度はかわらない？
		float zoom_x;
		float ed_r;
		// On the left (x ≤ 0) the slide runs from -300 to 415 − `sizeH`; for example, a target
		// with `sizeH` 40 ends at 375. On the right it runs from 300 to `CHRINFO_POS_SY` +
		// `sizeH`.
		if( atksts.nowpos.x <= 0 )
		{
			iniside = -300.0f;
			endside = 415.0f - defsts.sizeH;
			zoom_x = 300;
			ed_r = 90.0f;
			//-------ダイナソー・フットネイル・クロウ対応-------
			float angle = G_SkillType1 == SpecialData.Type.DinosourFootNailCrow ? KMO_TURN_ROT : 180f;
			defball.SetChrBaseRot(angle);
			//--------ダイナソー・フットネイル・クロウ対応--------
		}
		else
		{
			iniside = 300.0f;
			endside = CHRINFO_POS_SY + defsts.sizeH;
			zoom_x = -300;
			ed_r = KMO_TURN_ROT;
			//-------ダイナソー・フットネイル・クロウ対応-------
			float angle = G_SkillType1 == SpecialData.Type.DinosourFootNailCrow ? 90f : 180f;
			defball.SetChrBaseRot(angle);
			//--------ダイナソー・フットネイル・クロウ対応--------
		}

		//カメラのインを開始
		RingCamera.ZoomInFree(zoom_x, 85f, 0.25f, false);

		base.StartCoroutine(G_ChrBall[_atkid].ShadowScaleIn(0.15f , 0 , 0 , 0 , NORVIRIX.Easing.Linear));
		base.StartCoroutine(G_ChrBall[_defid].ShadowScaleIn(0.15f , 0 , 0 , 0 , NORVIRIX.Easing.Linear));
		
		yield return base.StartCoroutine(
			NORVIRIX.Fade.FloatFade(
				(float _t)=>{
					// The z value is re-read from the live position each frame, so only x and y
					// are driven here.
					atksts.setNowPos(new Vector3(NORVIRIX.Fade.Lerp(iniside , endside , _t , NORVIRIX.Easing.Linear), 85f , atksts.nowpos.z) , false );
					atkball.SetOffsetPos(new Vector2(0,NORVIRIX.Fade.Lerp(800.0f , 0.0f, _t , NORVIRIX.Easing.QuadOut)));
					atkball.SetOffsetRotZ(NORVIRIX.Fade.Lerp(0 , ed_r, _t , NORVIRIX.Easing.QuadOut),false);
					
					defsts.setNowPos(new Vector3(NORVIRIX.Fade.Lerp(iniside , endside , _t , NORVIRIX.Easing.Linear), 85f , defsts.nowpos.z) , false );
					defball.SetOffsetPos(new Vector2(0,NORVIRIX.Fade.Lerp(800.0f , 0.0f, _t , NORVIRIX.Easing.QuadOut)));
					defball.SetOffsetRotZ(NORVIRIX.Fade.Lerp(0 , ed_r, _t , NORVIRIX.Easing.QuadOut),false);
				}
				,INFPOW_TIM_SLIDEIN 
			)
		);

		yield break;
	}
	
}
