/*
 * Runs the pentagon-shot special from one public entry: a coroutine launches the attacker upward,
 * plays a cut-in, fires PENTAGON bullets at the enemies, then runs the fall, the damage-rate
 * display and the exit before setting the phase to TURNEND. A BatSpaceShuttleInfo built for each
 * run carries the attacker, the bullet effect object, the shot count and the bullet id array from
 * step to step. Setup has to run before the coroutine: it creates one PENTAGON bullet per shot and
 * fills the id array with -1. The shoot step later replaces those entries with ids handed out by
 * BulletManager.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using NORVIRIX;
using static NIKU_ENUMS;
using Holoville.HOTween;
/// <summary>
/// SP「五芒星型宇宙船（ペンタゴニックスペースシャトル）」のルーティンをまとめたクラス
/// </summary>
public partial class SeqBattle : UIBase
{
	//============================================================
	// 内部実装
	//============================================================
	#region SP:ペンタゴニックスペースシャトル
	
	/// <summary>
	/// 「五芒星型宇宙船（ペンタゴニックスペースシャトル）」ルーティン
	/// </summary>
	public void PhaseBatSpaceShuttleStart()
	{
		_PhaseBatSpaceShuttleStart();
	}

	/// <summary>
	/// ペンタゴニックスペースシャトルスキルエフェクトの矢印表示
	/// </summary>
	public void BatSpaceShuttleSkillArrow(bool _firstFlag)
	{
		// Passes _firstFlag unchanged to _UpdateTagergetArrow.
		_UpdateTagergetArrow(_firstFlag);
	}

	/// <summary>
	/// 「五芒星型宇宙船（ペンタゴニックスペースシャトル）」ルーティン本体
	/// </summary>
	void _PhaseBatSpaceShuttleStart()
	{
        // DEFENCE防御
        if ( G_SklUseID == -1 ) {
            // If no skill user is set (-1), the ring's current phase id is used instead, so the
            // info object and the bullet search in the shoot step get a real id.
            G_SklUseID = G_Ring.G_PhaseID;
        }

		// 情報格納クラスの作成とSPユーザーIDの登録
		BatSpaceShuttleInfo _spInfo = new BatSpaceShuttleInfo( G_SklUseID, G_SklHitID );
		// 処理前の初期化
		BatSpaceShuttleSetup(_spInfo);
		// SP実行ルーティン
		this.StartCoroutine(PhaseBatSpaceShuttleStartCo(_spInfo));
	}

	
	/// <summary>
	/// Each step is awaited before the next one starts. totalDamage is read only after the fall
	/// motion, so any damage added during shooting or falling is included in the rate display.
	/// </summary>
	IEnumerator PhaseBatSpaceShuttleStartCo(BatSpaceShuttleInfo _spInfo)
	{
		yield return new WaitForFixedUpdate();
		// 攻撃者を天高く打上
		yield return this.StartCoroutine(BatSpaceShuttlePentagonSkyHigh(_spInfo));
		// カットイン発動
		yield return this.StartCoroutine(StartToEndCutinCo( null, null, null));

		// 五芒星を一つずつ敵目掛けて発射
		yield return this.StartCoroutine(BatSpaceShuttlePentagonShoot(_spInfo));

	
		// 落下発生・ポッドのように帰還
		yield return this.StartCoroutine(BatSpaceShuttleFallMotion(_spInfo));

		// ダメージレート表示
		yield return this.StartCoroutine( spMobAnaStart(_spInfo.totalDamage) );

		// 後処理：自分の位置に戻す
		yield return this.StartCoroutine(BatSpaceShuttleExit(_spInfo));

		// 終了処理
		SetPhaseSts(PHASE_STS.TURNEND);
	}

	void BatSpaceShuttleSetup(BatSpaceShuttleInfo _spInfo )
	{

		// The bullet effect is kept on the info so that the kick step can hand it to every bullet
		// it fires.
		_spInfo.BatSpaceShuttleBulletObject = _GetSkillEffect();

		_spInfo.BatSpaceShuttleAttackObject = _GetSpOtherEffectPrefabByNameOnly(_sa_AttackPose);

		// There is one slot per shot, so the id array and the bullets created below always have
		// the same length.
		_spInfo.spaceShuttleBulletIds = new int[_spInfo.SpaceShuttleShootNume];

		StartSP(SP_STARTMODE.MODE1VSALL);

		// Creates one PENTAGON bullet per shot. Each slot starts at -1, meaning no free bullet has
		// been assigned to it yet; the shoot step fills the slots.
		for ( int spcshtCnt = 0 ;spcshtCnt<_spInfo.SpaceShuttleShootNume; spcshtCnt++) {
			BulletManager.CreateBullet(BulletManager.BULLETTYPE.PENTAGON);
			_spInfo.spaceShuttleBulletIds[spcshtCnt] = -1;
		}

		//攻撃者情報初期化
		_spInfo.atkStatus.SetCharaPat( DISPPAT.WAIT );
		// Clears any leftover Z rotation so that the launch starts from an upright pose.
		_spInfo.atkBall.SetOffsetRotZ( 0f, _centerF: false);
		// Passing false hides the attacker's life gauge, stops the idle motion and the back fire,
		// and hides the character's effects. The same helper with true restores all of them.
		BatSpaceShuttleAllEffectsOnOff( false, _spInfo.atkId );

		// SKLEXECWAIT is set only after setup has finished, while the coroutine started next is
		// still pending.
		SetPhaseSts(PHASE_STS.SKLEXECWAIT);

	}


	/// <summary>
	/// Acts on a single character id, looked up in both the status list and the ball list. Each
	/// call either shows or hides everything as a set.
	/// </summary>
	void BatSpaceShuttleAllEffectsOnOff( bool _b , int _id )
	{
		ChrStatus _chrstatus    = G_Ring.ChrList[_id];
		ChrBall _chrBall        = G_ChrBall[_id];

		_DispSpChrEffectJump( _b, new int[]{ _id } );

		if(_b==true){
			_chrstatus.ShowLifeGaugeIfMyClientEnemy();
			_chrBall.ChgChrIdleON();
			_chrBall.BackFireReStart();
		}else{
			_chrstatus.HideLifeGaugeIfMyClientEnemy();
			_chrBall.ChgChrIdleOFF();	// JUMPしない
			_chrBall.BackFireStop();
		}


	}

	/// <summary>
	/// 攻撃者を天高く打上げるパート
	/// </summary>
	IEnumerator BatSpaceShuttlePentagonSkyHigh( BatSpaceShuttleInfo _spInfo )
	{
		yield return new WaitForFixedUpdate();
		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_58);
		// Moves the attacker's offset 1000 units straight up over 4; the shadow shrinks while it
		// rises.
		_spInfo.atkBall.SetOffsetMove(Vector2.zero, Vector2.up*1000f, 4f);
		
		this.StartCoroutine(_spInfo.atkBall.ShadowScaleOut(0.2f));
		// The character is hidden only after the ball reports ready, so it disappears once the
		// rise has been shown.
		yield return this.StartCoroutine(_spInfo.atkBall.WaitForConfReady());

		_spInfo.atkBall.SetCharaDispOFF();
		
		yield return this.WaitForFixedSeconds(0.5f);
	}

	/// <summary>
	/// 五芒星を一つずつ発射
	/// </summary>
	IEnumerator BatSpaceShuttlePentagonShoot(BatSpaceShuttleInfo _spInfo)
	{
		yield return new WaitForFixedUpdate();
		
		int shotcnt = 0;
		// Collects one free PENTAGON bullet id per shot. When SerchFreeBullet returns -1, the loop
		// waits a fixed step and retries the same slot, so shotcnt advances only on success.
		while ( shotcnt < _spInfo.SpaceShuttleShootNume ) {
			int ret,id;
			{
				id=BulletManager.SerchFreeBullet(BulletManager.BULLETTYPE.PENTAGON, G_SklUseID); ret=id;
			}
			if ( ret != -1) {
				_spInfo.spaceShuttleBulletIds[shotcnt]=id;
				shotcnt++;
			}
			else{
				yield return new WaitForFixedUpdate();
			}
		}
		yield return new WaitForFixedUpdate();
		
		bool end_f = false;
		// shotcnt is reused: it now counts bullets actually fired, not ids found.
		shotcnt = 0;
		float anmframe = 0.0f;
		_StartSkillOnomatopoeia( _spInfo.atkId, 100f, 120f );
		// Runs once per fixed step. anmframe accumulates elapsed time, the kick adds the number of
		// bullets fired this step to shotcnt, and the hit and end checks read the updated count.
		// The loop stops when the end check returns true.
		while(end_f == false )
		{
			anmframe += Time.deltaTime;
			shotcnt += BatSpaceShuttleBulletKick( anmframe, shotcnt, _spInfo.BatSpaceShuttleBulletObject, _spInfo);
			BatSpaceShuttleHitChk( shotcnt,  _spInfo);
			end_f = BatSpaceShuttleEndChk( shotcnt,  _spInfo);
			yield return new WaitForFixedUpdate();
		}
	
		// 最後がHitしていればその表示を待つ
		yield return this.WaitForFixedSeconds(0.2f);
	
		// Stops every PENTAGON bullet at once, including any that are still in flight when the
		// loop ends.
		BulletManager.StopTypeBullet(BulletManager.BULLETTYPE.PENTAGON);
	
	}

	#endregion
}
