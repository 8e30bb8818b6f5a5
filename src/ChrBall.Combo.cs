/*
 * Runs several combo skills on a ball character as timed coroutine sequences. Each public
 * SetCombo_ entry builds a per-run info object and usually prepares its effects up front. It then
 * starts a coroutine and sets CONF_GENERALCOMBOWAIT. The coroutine waits for a fixed update,
 * checks whether preparation succeeded, and plays motion, effects and hit checks on fixed-time
 * waits. A matching End or Finish method then clears the combo flags and statuses, leaves the
 * character at direction -90 with speed 0, and sets CONF_READY. Shared fields such as G_MoveWait,
 * the G_AtkCom counters, G_AimTransform and the Z offset rotation are written by several of these
 * sequences.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class ChrBall {

	// 必殺（オーラの一種）
	#region 両手の指で爪を立てながら襲いかかる攻撃
	/// <summary>
	/// 両手の指で爪を立てながら襲いかかる攻撃
	/// </summary>
	private void EndComboLionFinger( LionFingerInfo execInfo ) {

		// The info object's own cleanup runs before any shared battle state is reset.
		execInfo.CleanUp();

		// スキルのキャンセルを受け付ける
		SeqBattle.ClrComboAtack( G_ObjIndex );

		// 待ちポーズ
		SeqBattle.SetCharaPat( G_ObjIndex, NIKU_ENUMS.DISPPAT.WAIT );

		// 向きの設定
		SeqBattle.SetCharaDir( G_ObjIndex, -90 );
		// Direction -90 and speed 0 together leave the character standing still in a fixed facing
		// once the skill ends.
		SeqBattle.SetCharaSpeed( G_ObjIndex, 0 );

		// 移動停止
		SeqBattle.ClrComboUse( G_ObjIndex );
		// Resets any skill tilt and turns idle motion back on before the ready state is restored.
		SetOffsetRotZ( 0.0f );
		ChgChrIdleON();

		// Both SPABLON and HIGHPRI are cleared here, and they are cleared through execInfo.myChrId
		// rather than G_ObjIndex.
		SeqBattle.ClrCharaStatus( execInfo.myChrId, ChrStatus.CHR_USESTS_SPABLON );
		SeqBattle.ClrCharaStatus( execInfo.myChrId, ChrStatus.CHR_USESTS_HIGHPRI );

		// CONF_READY is set last, so the ready state is only reached after every flag and pose
		// above has been reset.
		SetConf( CONF_STS.CONF_READY, false );
	}
	#endregion

	#region 大吹雪乱舞
	/// <summary>
	/// StartCoroutine runs only up to the coroutine's first WaitForFixedUpdate, so
	/// CONF_GENERALCOMBOWAIT below is already set before any of the skill's work happens.
	/// </summary>
	public void SetCombo_LargeSnowflakeBloom() {

		LargeSnowflakeBloomInfo execInfo = new LargeSnowflakeBloomInfo();

		// 吹雪を起こすための「必須演出」、失敗したら演出なしで終了する
		_LargeSnowflakeBloom_Preparation( execInfo );

		// This combo has no countdown of its own, so G_MoveWait is zeroed.
		G_MoveWait = 0.0f;

		StartCoroutine( StartComboLargeSnowflakeBloom( execInfo ) );

		SetConf( CONF_STS.CONF_GENERALCOMBOWAIT, false );
	}

	private IEnumerator StartComboLargeSnowflakeBloom( LargeSnowflakeBloomInfo execInfo ) {

		yield return new WaitForFixedUpdate();

		// Only the caster-side effect's preparation flag is checked. On failure the character
		// still spends AURA_BASE_TIME before ending, but no effect is shown.
		if( ! execInfo.comboEff.isPreparationOk ) {
			yield return StartCoroutine( ForceEndComboLargeSnowflakeBloom( execInfo ) );
			yield break;
		}

		// The target is picked from initialPos after the first fixed update. A result of -1 means
		// no target, and the hit check below is then skipped.
		execInfo.TargetId = SeqBattle.GetHumanizationRayTarget( execInfo.initialPos );
		yield return StartCoroutine( _LargeSnowflakeBloom_Execute( execInfo ) );

		EndComboLargeSnowflakeBloom( execInfo );
	}

	void _LargeSnowflakeBloom_Preparation( LargeSnowflakeBloomInfo execInfo ) {

		// Initialize must run first because the effect constructors below read execInfo.myBall.
		execInfo.Initialize( G_ObjIndex );

		// Two effects are made: one plays at the caster and one at the target on a hit.
		execInfo.comboEff = new ComboSkillEffect<SnowflakeBloom>( ParticleEffect.Instance.gameObject, execInfo.myBall );
		execInfo.enemyEff = new ComboSkillEffect<SnowflakeBloom>( ParticleEffect.Instance.gameObject, execInfo.myBall );
	}
	IEnumerator _LargeSnowflakeBloom_Execute( LargeSnowflakeBloomInfo execInfo ) {

		yield return YieldInstructionCache.WaitForFixedUpdate;

		// 攻撃モーション
		execInfo.myBall.ChgChrIdleOFF();

		// Example: with the target straight along +x and MaxFootPos 200, snowFlakeTargetPos is
		// (200, 39.2, 0), because the upward offset is 70 × 0.56 = 39.2.
		Vector3 dirToTarget = ( execInfo.TargetPos - execInfo.myStatus.nowpos );
		dirToTarget.Normalize();
		Vector3 snowFlakeTargetPos = ( dirToTarget * execInfo.MaxFootPos ) + ( Vector3.up * 70.0f * 0.56f );

		float angleToTarget  = NikuMath.GetPoint2AngF( execInfo.myStatus.nowpos, execInfo.TargetPos );
		// This Z angle of the raised aim vector is what rotates the effect below.
		float snowflakeAngle = snowFlakeTargetPos.GetAngleZ();

		// 吹雪が画面に表示される
		yield return MonoBehaviourExtensions.WaitForFixedSeconds( this, 0.2f );
		// The effect starts at the caster and is rotated toward the raised aim point. The hit
		// check waits until whatever Scatter returns has been yielded through.
		execInfo.comboEff.localPosition = execInfo.myStatus.nowpos;
		execInfo.comboEff.localRotation = Quaternion.AngleAxis( snowflakeAngle, Vector3.forward );
		execInfo.comboEff.SetActive(true);
		yield return execInfo.comboEff.script.Scatter();

		// 当たり判定
		if( execInfo.TargetId != -1 && SeqBattle.Instance._LargeSnowflakeBloom_HitCheck( execInfo.myChrId, execInfo.TargetId, execInfo.MaxFootPos ) ) {
			// The target-side effect plays only when a target exists and the hit check reports a
			// hit.
			execInfo.enemyEff.localPosition = execInfo.TargetPos;
			execInfo.enemyEff.SetActive(true);
			yield return execInfo.enemyEff.script.Snow();
		}
	}
	/// <summary>
	/// This is the no-effect path: it waits the aura time and then runs the normal end, so the
	/// caller sees the same closing state either way.
	/// </summary>
	IEnumerator ForceEndComboLargeSnowflakeBloom( LargeSnowflakeBloomInfo execInfo ) {

		yield return MonoBehaviourExtensions.WaitForFixedSeconds( this, AURA_BASE_TIME );

		EndComboLargeSnowflakeBloom( execInfo );
	}
	void EndComboLargeSnowflakeBloom( LargeSnowflakeBloomInfo execInfo ) {

		execInfo.CleanUp();

		// スキルのキャンセルを受け付ける
		SeqBattle.ClrComboAtack( G_ObjIndex );

		// 待ちポーズ
		SeqBattle.SetCharaPat( G_ObjIndex, NIKU_ENUMS.DISPPAT.WAIT );

		// 向きの設定
		SeqBattle.SetCharaDir( G_ObjIndex, -90 );
		SeqBattle.SetCharaSpeed( G_ObjIndex, 0 );

		// 移動停止
		SeqBattle.ClrComboUse( G_ObjIndex );
		SetOffsetRotZ( 0.0f );
		ChgChrIdleON();

		// Unlike the Lion Finger end, only SPABLON is cleared here.
		SeqBattle.ClrCharaStatus( G_ObjIndex, ChrStatus.CHR_USESTS_SPABLON );

		SetConf( CONF_STS.CONF_READY, false );
	}
	#endregion

	/// <summary>
	/// Idle motion is switched off and G_MoveWait is set to AURA_BASE_TIME, which
	/// StartCombo_RapidFire counts down. SHOOT_MAX_CNT COMBOSHARE bullets are created here so that
	/// they can be looked up after that wait.
	/// </summary>
	public void SetCombo_RapidFire() {

		RapidFireInfo execInfo = new RapidFireInfo( G_ObjIndex );

		// ステータ確認で泣く泣くアニメーションなし（
		ChgChrIdleOFF();

		G_MoveWait = AURA_BASE_TIME;

		for( int i=0;i < SHOOT_MAX_CNT;i++ ) {
			BulletManager.CreateBullet( BulletManager.BULLETTYPE.COMBOSHARE );
		}

		StartCoroutine( StartCombo_RapidFire( execInfo ) );

		SetConf( CONF_STS.CONF_GENERALCOMBOWAIT, false );
	}

	IEnumerator StartCombo_RapidFire( RapidFireInfo _execInfo ) {

		yield return YieldInstructionCache.WaitForFixedUpdate;

		// G_MoveWait drops by Time.deltaTime on each fixed update until it reaches zero. It is the
		// aura pause before any effects are built.
		while( G_MoveWait > 0.0f ) {
			G_MoveWait -= Time.deltaTime;
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}

		// This flag is set through the callback. When it is true, the bullet lookup failed, and
		// the combo ends after 0.4 s without firing.
		bool endComboFlg = false;

		yield return StartCoroutine( RapidFireCreateEffect( _execInfo, ( _flg ) => {

			endComboFlg = _flg;
		} ) );

		if( endComboFlg ) {
			yield return MonoBehaviourExtensions.WaitForFixedSeconds( this, 0.4f );
			EndCombo_RapidFire( _execInfo );
			yield break;
		}

		yield return StartCoroutine( RapidFireShootBullet( _execInfo ) );

		EndCombo_RapidFire( _execInfo );
	}

	//マズルフラッシュ、薬莢、弾丸の３種類分（回転を考慮して）createする。
	IEnumerator RapidFireCreateEffect( RapidFireInfo _execInfo, System.Action<bool> _callback ) {

		// Builds one muzzle flash and one crack effect per shot, all hidden. It then collects
		// SHOOT_MAX_CNT bullet ids, attaches the combo prefab to them, and reports failure or
		// success through _callback.
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// FirEffect作成
		for( int i=0;i < SHOOT_MAX_CNT;i++ ) {

			var muzzleFlash = new ComboSkillEffect<RapidFire>( ParticleEffect.Instance.gameObject, this );

			muzzleFlash.SetActive( false );

			_execInfo.MuzzleFlashEffect.Add( muzzleFlash );
		}

		//クラックエフェクト作成
		for( int i=0;i < SHOOT_MAX_CNT;i++ ) {

			// Crack effects are parented under a child found by path beneath the battle
			// sequencer's transform, not under the particle layer.
			var clackFlash = new ComboSkillEffect<RapidFire>( SeqBattle.Instance.transform.FindChild( "LayerMove/LayerBOT/R3000" ).gameObject, this );

			clackFlash.SetActive( false );

			_execInfo.CrackEffect.Add( clackFlash );
		}

		// This float is post-decremented on each pass, so the search gets at most 100 passes, each
		// one fixed update apart. On the pass where it goes from 1 to 0, the check below gives up.
		float moveWait = 100.0f;

		// Bulletのステータ確認
		while( moveWait-- > 0.0f && _execInfo.BulletID.Count < SHOOT_MAX_CNT ) {

			// Each pass asks for up to SHOOT_MAX_CNT free bullets owned by this character. Every
			// id found is stopped so it stays parked until fired.
			for( int i=0;i < SHOOT_MAX_CNT;i++ ) {

				int bullet_id = BulletManager.SerchFreeBullet( BulletManager.BULLETTYPE.COMBOSHARE, _execInfo.myChrId );

				if( bullet_id != -1 ) {
					_execInfo.BulletID.Add( bullet_id );

					BulletManager.StopBullet( bullet_id );
				}
			}

			if( moveWait <= 0.0f ) {
				Debug.LogError( "prefabみつからないんじゃぁ～～" );

				// Reports failure and exits early, so none of the lists below are filled.
				_callback.Invoke( true );
				yield break;
			}

			yield return YieldInstructionCache.WaitForFixedUpdate;
		}

		// One prefab object is handed to every bullet. Each bullet's RapidFire component is stored
		// in the same order as its id, so index i in BulletID, BulletEffectScript,
		// MuzzleFlashEffect and CrackEffect all describe shot i.
		GameObject bulletEffect = _getComboPrefab( false );

		foreach( var bulletID in _execInfo.BulletID ) {
			BulletManager.SetComboGameObject( bulletID, bulletEffect );

			_execInfo.BulletEffectScript.Add( BulletManager.GetBulletObj( bulletID ).GetComponentInChildren<RapidFire>() );

			// Bullets stay hidden until RapidFireMoveBullet activates them one by one.
			BulletManager.GetBulletObj( bulletID ).SetActive( false );
		}

		_callback.Invoke( false );
	}

	//全方位に弾丸を発射
	IEnumerator RapidFireShootBullet( RapidFireInfo _execInfo ) {

		yield return YieldInstructionCache.WaitForFixedUpdate;

		// 一筆書きで弾丸を発射するので、角度管理は「コンボ発動中に発射した弾の角度」を基準にする。
		double shootAngle = 0.0f;

		List<Coroutine> crList = new List<Coroutine>();

		// Shot i fires at -30·i degrees, 0.075 s after the previous shot. Example: i = 2 uses -60,
		// so its muzzle flash is rotated -150 about Z.
		for( int i=0;i < SHOOT_MAX_CNT;i++ ) {

			_execInfo.MuzzleFlashEffect[ i ].localPosition = _execInfo.myPos;
			_execInfo.MuzzleFlashEffect[ i ].localRotation = Quaternion.Euler( Vector3.forward * ( (float)shootAngle - 90.0f ) );
			_execInfo.MuzzleFlashEffect[ i ].SetActive(true);
			_execInfo.MuzzleFlashEffect[ i ].script.SetFireAnime();

			//発射音。
			SoundManagerUI.Instance.PlaySE( SeId.SE_24 );

			// Each bullet's flight is started without waiting for it, so several bullets are in
			// flight at once. The handles are kept so all of them can be awaited below.
			crList.Add( StartCoroutine( RapidFireMoveBullet( _execInfo, i, shootAngle ) ) );

			shootAngle -= 30.0f;

			yield return MonoBehaviourExtensions.WaitForFixedSeconds( this, 0.075f );
		}

		// After every flight has finished and 0.5 s has passed, the same list is reused to run all
		// crack finish animations in parallel.
		yield return MonoBehaviourExtensions.WaitForCoroutineGroup( this, crList );

		yield return MonoBehaviourExtensions.WaitForFixedSeconds( this, 0.5f );

		crList.Clear();

		for( int i=0;i < SHOOT_MAX_CNT;i++ ) {
			crList.Add( StartCoroutine( _execInfo.CrackEffect[ i ].script.FinishCrackAnime() ) );
		}

		yield return MonoBehaviourExtensions.WaitForCoroutineGroup( this, crList );
	}

	//一筆描きで移動させます
	IEnumerator RapidFireMoveBullet( RapidFireInfo _execInfo, int _bulletListID, double _shootAngle ) {

		// Moves one bullet 165 units from myPos over 0.15 s with a hit check at each step, then
		// parks it and shows its crack effect near the end point.
		yield return YieldInstructionCache.WaitForFixedUpdate;

		int bulletID = _execInfo.BulletID[ _bulletListID ];

		Vector2 stPos = _execInfo.myPos;
		// The travel direction is shootAngle + 90. Example: shootAngle -30 gives a direction angle
		// of 60 for the 165-unit offset.
		Vector2 edPos = stPos + NikuMath.GetAng2Vect( 165.0, _shootAngle + 90.0f );

		BulletManager.SetBulletRot(
			bulletID,
			(float)_shootAngle,
			Bullet.DIRTYPE.NONE,
			0.0f
		);

		BulletManager.GetBulletObj( bulletID ).SetActive( true );
		// The bullet is enabled both as a GameObject and in BulletManager before it moves.
		BulletManager.Instance.SetBulletActive( bulletID );

		_execInfo.BulletEffectScript[ _bulletListID ].SetBulletAnime();

		yield return StartCoroutine( NORVIRIX.Fade.FloatFade( ( _t ) => {
			// _t is the interpolation factor fed by FloatFade. Position is linear from stPos to
			// edPos, and ComboRapidFireBulletHitCheck runs with radius 20 at every step.
			BulletManager.SetBulletPos( bulletID, NikuEase.Lerp( stPos, edPos, _t, NikuEase.EASING.Linear ) );
			SeqBattle.Instance.ComboRapidFireBulletHitCheck( _execInfo.myChrId, bulletID, 20.0f );
		}, 0.15f ) );

		BulletManager.GetBulletObj( bulletID ).SetActive( false );
		BulletManager.StopBullet( bulletID );

		// The crack lands past or short of the end point by a random distance drawn with bounds 10
		// and -10, along the same direction as the shot.
		double randDist = NikuMath.GetRandFLogic( 10.0f, -10.0f );

		_execInfo.CrackEffect[ _bulletListID ].localPosition = edPos + NikuMath.GetAng2Vect( randDist, _shootAngle + 90.0f );
		_execInfo.CrackEffect[ _bulletListID ].SetActive(true);
		_execInfo.CrackEffect[ _bulletListID ].script.SetCrackAnime();
	}

	void EndCombo_RapidFire( RapidFireInfo _execInfo ) {

		// The null checks let this run whether or not the lists were filled. Effects are
		// destroyed, but bullets are only dropped from the id list.
		if( _execInfo.MuzzleFlashEffect != null ) {

			foreach( var muzzleFlash in _execInfo.MuzzleFlashEffect ) {
				muzzleFlash.Destroy();
			}

			_execInfo.MuzzleFlashEffect.Clear();
		}

		if( _execInfo.CrackEffect != null ) {

			foreach( var clackFlash in _execInfo.CrackEffect ) {
				clackFlash.Destroy();
			}

			_execInfo.CrackEffect.Clear();
		}

		if( _execInfo.BulletID != null ) {

			_execInfo.BulletID.Clear();
		}

		if( _execInfo.BulletEffectScript != null ) {

			_execInfo.BulletEffectScript.Clear();
		}

		// スキルのキャンセルを受け付ける
		SeqBattle.ClrComboAtack( _execInfo.myChrId );

		// 待ちポーズ
		SeqBattle.SetCharaPat( _execInfo.myChrId, NIKU_ENUMS.DISPPAT.WAIT );

		// 向きの設定
		SeqBattle.SetCharaDir( _execInfo.myChrId, -90 );
		SeqBattle.SetCharaSpeed( _execInfo.myChrId, 0 );

		// 移動停止
		SeqBattle.ClrComboUse( _execInfo.myChrId );

		// Offset rotation is not reset here, because this combo never changes it.
		ChgChrIdleON();

		SeqBattle.ClrCharaStatus( _execInfo.myChrId, ChrStatus.CHR_USESTS_SPABLON );

		SetConf( CONF_STS.CONF_READY, false );
	}

	#region 地獄のギロチンドロップ
	public void SetCombo_HellGuillotineDrop() {

		// Preparation builds the shockwave and raises HIGHPRI before the coroutine starts. A
		// failure there is carried in isPreparationOk and checked only after the aura wait.
		HellGuillotineDropInfo execInfo = new HellGuillotineDropInfo( G_ObjIndex );

		_HellGuillotineDropInfo_Preparation( execInfo );

		SetConf( CONF_STS.CONF_GENERALCOMBOWAIT, false );

		StartCoroutine( _StartCombo_HellGuillotineDrop( execInfo ) );
	}

	IEnumerator _StartCombo_HellGuillotineDrop( HellGuillotineDropInfo _execInfo ) {

		// オーラ演出のみの待ち（オーラはキャンセル不可）
		yield return MonoBehaviourExtensions.WaitForFixedSeconds( this, AURA_BASE_TIME );

		// 準備失敗などの緊急事態、コンボモーションを使わずに制御を返す
		if( ! _execInfo.isPreparationOk ) {
			// The failure path waits a further 0.7 s after the aura. It then uses the same Finish
			// as success, so HIGHPRI is still cleared.
			yield return MonoBehaviourExtensions.WaitForFixedSeconds( this, 0.7f );
			_HellGuillotineDrop_Finish( _execInfo );
			yield break;
		}

		// 暗転した後、処理を開始する

		_execInfo.TargetId = SeqBattle.GetHomingAttackTarget();
		// The order is: flip pose, jump to the rope point, show the aim, leap at the target,
		// unflip, jump back home, finish.
		_HellGuillotineDrop_ShowSkillAnimation( _execInfo );

		yield return StartCoroutine( _HellGuillotineDrop_ToRope( _execInfo ) );

		yield return StartCoroutine( _HellGuillotineDrop_MoveAim( _execInfo ) );

		yield return StartCoroutine( _HellGuillotineDrop_JumpToTarget( _execInfo ) );

		_HellGuillotineDrop_HideSkillAnimation( _execInfo );

		yield return StartCoroutine( _HellGuillotineDrop_Return( _execInfo ) );

		_HellGuillotineDrop_Finish( _execInfo );
	}
	void _HellGuillotineDropInfo_Preparation( HellGuillotineDropInfo _execInfo ) {

		// Shockwave preparation only ever sets isPreparationOk to false. The counter resets and
		// HIGHPRI below happen even after a failure.
		_HellGuillotineDrop_PrepareShockWave( _execInfo );

		G_MoveWait  = 0.0f;
		G_AtkComCnt = 0;
		G_AtkComFrame = 0.0f;
		// G_AtkComIndex starts at 1 while the other counters start at zero, as in the Tornado
		// Screwdriver preparation.
		G_AtkComIndex = 1;

		SeqBattle.SetCharaStatus( _execInfo.myChrId, ChrStatus.CHR_USESTS_HIGHPRI );
	}

	void _HellGuillotineDrop_PrepareShockWave( HellGuillotineDropInfo _execInfo ) {

		var shockwavePrefab = SeqBattle.Instance._GetSpCommonEffectPrefab( "Shockwave_White" );

		// Either a missing prefab or a failed Instantiate stops preparation here, leaving
		// shockwaveObject and shockwaveEffect unset.
		if( shockwavePrefab == null ) {
			_execInfo.isPreparationOk = false;
			return;
		}

		_execInfo.shockwaveObject = Instantiate( shockwavePrefab ) as GameObject;

		if( _execInfo.shockwaveObject == null ) {
			_execInfo.isPreparationOk = false;
			return;
		}

		// The layer is set before reparenting under the particle layer. Identify then resets the
		// local transform so later localPosition writes are relative to that parent.
		NGUITools.SetLayer( _execInfo.shockwaveObject, ParticleEffect.Instance.gameObject.layer );
		_execInfo.shockwaveObject.transform.parent = ParticleEffect.Instance.gameObject.transform;
		_execInfo.shockwaveObject.transform.Identify();

		_execInfo.shockwaveEffect = _execInfo.shockwaveObject.GetComponent<Common_Shockwave>();

		// The same ShockwaveRadius is later passed as the damage-area radius, so the visual
		// matches the hit area.
		_execInfo.shockwaveEffect.SetRadius( _execInfo.ShockwaveRadius );
		_execInfo.shockwaveObject.SetActive( false );
	}

	void _HellGuillotineDrop_ShowSkillAnimation( HellGuillotineDropInfo _execInfo ) {
		ChgChrIdleOFF();
		// A 180-degree offset flips the sprite for the attack.
		// _HellGuillotineDrop_HideSkillAnimation undoes it before the return jump.
		SetOffsetRotZ( 180.0f );
		_execInfo.myStatus.SetCharaPat( NIKU_ENUMS.DISPPAT.ATACK );
	}

	void _HellGuillotineDrop_HideSkillAnimation( HellGuillotineDropInfo _execInfo ) {
		SetOffsetRotZ( 0.0f );
		ChgChrIdleON();
	}

	IEnumerator _HellGuillotineDrop_ToRope( HellGuillotineDropInfo _execInfo ) {

		yield return YieldInstructionCache.WaitForFixedUpdate;

		Vector3 atkPos = _execInfo.myStatus.nowpos;
		      // The rope point is on the side opposite the target: x = -300 when the target is on
		      // the right, otherwise 300, with y at 85.
		      _execInfo.onRopePos = new Vector3( _execInfo.IsTargetOnRight ? -300.0f : 300.0f, 85.0f, 0.0f );

		// 籠に向けて小ジャンプ
		Vector3 ropeToTarget = ( _execInfo.TargetPos - _execInfo.onRopePos );

		// The tilt faces from the rope point toward the target, minus 90 and wrapped by
		// ModRotValF.
		SetOffsetRotZ( NikuMath.ModRotValF( ropeToTarget.GetAngleZ() - 90.0f, 0 ) );

		yield return StartCoroutine( NORVIRIX.Fade.FloatFade( ( _t ) => {
			// The logical position eases along the ground line while the arc goes only into the
			// visual offset. Height is 100·sin(angle): 100 when the eased angle reaches 90, and 0
			// at 180, so the offset lands back on zero.
			Vector3 ropePos = NORVIRIX.Fade.Lerp( atkPos     , _execInfo.onRopePos, _t, NORVIRIX.Easing.QuadOut );
			float jumpAngle = NORVIRIX.Fade.Lerp( 0.0f       , 180.0f, _t, NORVIRIX.Easing.QuadOut );
			float jumpHeight = 100.0f * (float)System.Math.Sin( jumpAngle / 180.0f * System.Math.PI );
			Vector3 height   = Vector3.up * jumpHeight;

			_execInfo.myStatus.setNowPos( ropePos );
			SetOffsetPos( height );
		}, 0.28f ) );
	}

	IEnumerator _HellGuillotineDrop_MoveAim( HellGuillotineDropInfo _execInfo ) {

		yield return YieldInstructionCache.WaitForFixedUpdate;

		// Borrows an idle aim marker, places it on the character, and tweens it to the target in
		// 0.1 s with z forced to 0.
		TargetAim tmpTargetAim = TargetAimManager.GetIdleObj( _execInfo.myChrId );
		tmpTargetAim.ManualActive();

		tmpTargetAim.transform.localPosition = G_Transform.localPosition;
		G_AimTransform = tmpTargetAim.transform;

		// Tween WorldToLocalの決め打ち
		if( G_AimTransform != null ) {

			Vector3 fromVec = G_Transform.localPosition;
			Vector3 toVec   = _execInfo.TargetPos;

			TweenPosition tmpTween = G_AimTransform.GetComponent<TweenPosition>();
			if( tmpTween != null ) {

				tmpTween.from = new Vector3( fromVec.x, fromVec.y, 0 );
				tmpTween.to   = new Vector3( toVec.x  , toVec.y  , 0 );

				tmpTween.duration = 0.1f;

				tmpTween.ResetToBeginning();
				tmpTween.PlayForward();
			}
		}

		yield return MonoBehaviourExtensions.WaitForFixedSeconds( this, 0.2f );

		// Removal is started without waiting for it, so the marker hides 0.2 s later while the
		// leap is already running.
		StartCoroutine( _HellGuillotineDrop_RemoveAim() );
	}

	IEnumerator _HellGuillotineDrop_RemoveAim() {

		yield return MonoBehaviourExtensions.WaitForFixedSeconds( this, 0.2f );

		// G_AimTransform is a shared field, so it is cleared as well as hidden so nothing else
		// reuses the stale marker.
		if( G_AimTransform != null ) {

			G_AimTransform.gameObject.SetActive( false );
			G_AimTransform = null;
		}
	}

	IEnumerator _HellGuillotineDrop_JumpToTarget( HellGuillotineDropInfo _execInfo ) {

		yield return YieldInstructionCache.WaitForFixedUpdate;

		Vector3 startPos = _execInfo.onRopePos;

		// ターゲットに向けて大ジャンプ
		Vector3 dir = _execInfo.TargetPos - startPos;
		float dirAngle = dir.GetAngleZ();

		_execInfo.myStatus.SetCharaPat( NIKU_ENUMS.DISPPAT.WAIT );
		SetOffsetRotZ( NikuMath.ModRotValF( dir.GetAngleZ() + 90.0f, 0 ) );

		// The landing point is pulled back from the target toward the rope by sizeH × 2.25.
		// Example: sizeH 40 stops 90 units short along the line.
		Vector3 targetPos = _execInfo.TargetPos + Vector3.right.GetZRotated( NikuMath.ModRotValF( dirAngle + 180.0f, 0 ) ) * _execInfo.myStatus.sizeH * 2.25f;
		float   jumpTime  = 0.1f * ( targetPos - startPos ).magnitude / 300.0f;

		// This wind-up point lies 0.75 × sizeH behind the rope point, away from the target.
		// Example: sizeH 40 gives 30 units.
		Vector3 pullPos = startPos + Vector3.right.GetZRotated( NikuMath.ModRotValF( dirAngle + 180.0f, 0 ) ) * _execInfo.myStatus.sizeH * 0.75f;

		yield return StartCoroutine( NORVIRIX.Fade.FloatFade( ( _t ) => {

			// LerpWave's rate blends between the rope point and the wind-up point over 0.2 s
			// before the leap.
			float rate = NikuMath.LerpWave( 0.0f, 1.0f, _t, NikuMath.EASINGWAVE.LinearWave );
			Vector3 ropePos = NORVIRIX.Fade.Lerp( startPos, pullPos, rate, NORVIRIX.Easing.QuadOut );
			_execInfo.myStatus.setNowPos( ropePos );
		}, 0.2f ) );

		yield return StartCoroutine( NORVIRIX.Fade.FloatFade( ( _t ) => {

			// The leap starts again from startPos, eases with SinOut over 0.15 s, and uses the
			// same 100-unit sine arc on myBall's offset.
			Vector3 ropePos = NORVIRIX.Fade.Lerp( startPos, targetPos, _t, NORVIRIX.Easing.SinOut );
			float jumpAngle = NORVIRIX.Fade.Lerp( 0.0f       , 180.0f, _t, NORVIRIX.Easing.SinOut );
			float jumpHeight =  100.0f * (float)System.Math.Sin( jumpAngle / 180.0f * System.Math.PI );
			Vector3 height  = Vector3.up * jumpHeight;

			_execInfo.myStatus.setNowPos( ropePos );
			_execInfo.myBall.SetOffsetPos( height );
		}, 0.15f) );

		// ダメージ付与
		Coroutine applyDamage = StartCoroutine( _HellGuillotineDrop_ApplyDamage( _execInfo ) );

		// ダメージ付与直前で次の処理に移る
		yield return MonoBehaviourExtensions.WaitForFixedSeconds( this, 0.17f );
		// Damage runs in parallel while this waits a fixed 0.17 s. Yielding the handle afterwards
		// makes sure the damage coroutine has finished before the leap is treated as done.
		yield return applyDamage;
	}

	IEnumerator _HellGuillotineDrop_ApplyDamage( HellGuillotineDropInfo _execInfo ) {

		yield return YieldInstructionCache.WaitForFixedUpdate;

		// ダメージエリア

		// 演出開始
		_execInfo.shockwaveObject.transform.localPosition = _execInfo.LastTargetPos;
		// The shockwave is shown at LastTargetPos, and the damage area uses the same point and
		// radius with 0.1 and SE_20.
		_execInfo.shockwaveObject.SetActive( true );

		yield return StartCoroutine( SeqBattle.Instance.ComboDamageAreaWithAddStatus( _execInfo.myChrId, _execInfo.LastTargetPos, _execInfo.ShockwaveRadius, 0.1f, SeId.SE_20 ) );

		yield return YieldInstructionCache.WaitForFixedUpdate;
	}

	IEnumerator _HellGuillotineDrop_Return( HellGuillotineDropInfo _execInfo ) {

		yield return YieldInstructionCache.WaitForFixedUpdate;

		// 元の位置に戻るジャンプ。
		float jumpHeight = System.Math.Abs( _execInfo.myStatus.nowpos.y - _execInfo.initialPos.y ) + 100.0f;

		// The arc height is the vertical gap plus 100. Example: nowpos.y 85 and initialPos.y -120
		// give 305.
		SetCommonJumpTurnTo( _execInfo.initialPos, jumpHeight, 3.0f, 0.0f, 2 );

		// Finish runs only after WaitForConfReady completes, which is after the common jump back.
		yield return StartCoroutine( WaitForConfReady() );
	}

	void _HellGuillotineDrop_Finish( HellGuillotineDropInfo _execInfo ) {
		
		// Reached from both the failure path and the full sequence, so everything here must hold
		// even if the shockwave was never made.
		G_AtkComFrame = 0.0f;

		_execInfo.CleanExecutionData();
		_HellGuillotineDrop_CleanUpSelf( _execInfo );

		SetConf( CONF_STS.CONF_READY, false );
	}

	void _HellGuillotineDrop_CleanUpSelf( HellGuillotineDropInfo _execInfo ) {
		
		// スキルのキャンセルを受け付ける
		SeqBattle.ClrComboAtack( _execInfo.myChrId );

		// 待ちポーズ
		_execInfo.myStatus.SetCharaPat( NIKU_ENUMS.DISPPAT.WAIT );

		// 向きの設定
		SeqBattle.SetCharaDir( _execInfo.myChrId, -90 );
		// Pose is set through myStatus here, while the other end methods go through SeqBattle.
		SeqBattle.SetCharaSpeed( _execInfo.myChrId, 0.0 );

		// 移動停止
		SeqBattle.ClrComboUse( _execInfo.myChrId );
		ChgChrIdleON();

		// ステータ関係解除
		SeqBattle.ClrCharaStatus( _execInfo.myChrId, ChrStatus.CHR_USESTS_SPABLON );
		// HIGHPRI is cleared to match the status raised in _HellGuillotineDropInfo_Preparation.
		SeqBattle.ClrCharaStatus( _execInfo.myChrId, ChrStatus.CHR_USESTS_HIGHPRI );
	}
	#endregion

	#region 連撃　鬼
	public void SetCombo_RengeUchiExAshura() {

		var execInfo = new RengeUchiExAshuraInfo();

		// Initialize and the effect must exist before the coroutine reads
		// comboEff.isPreparationOk.
		_RengeUchiExAshura_Preparation( execInfo );
		G_MoveWait = 0.0f;

		StartCoroutine( StartComboRengeUchiExAshura( execInfo ) );

		SetConf( CONF_STS.CONF_GENERALCOMBOWAIT, false );
	}

	private IEnumerator StartComboRengeUchiExAshura( RengeUchiExAshuraInfo execInfo ) {

		yield return new WaitForFixedUpdate();

		// コンボ失敗する場合は演出なし
		if( ! execInfo.comboEff.isPreparationOk ) {
			yield return StartCoroutine( ForceEndComboRengeUchiExAshura( execInfo ) );
			yield break;
		}

		execInfo.comboEff.SetActive(true);

		List< Coroutine > coList = new List< Coroutine >();

		// Each wave starts an around punch, waits 0.5 s, starts a straight punch, then waits
		// AURA_BASE_TIME. Example: WaveNumber 3 takes 3 × (0.5 + AURA_BASE_TIME) before the group
		// wait.
		for( int execCnt = 0;execCnt < execInfo.WaveNumber;execCnt++ ) {
			coList.Add( execInfo.comboEff.script.AroundPunch(
				( Vector2 _v ) => {	

				// Each point the around punch reports is passed to the battle hit check together
				// with HitRange and PunchWidth.
				SeqBattle.Instance._RengeUchiExAshura_AroundPunchHit( execInfo.myStatus, _v, execInfo.HitRange, execInfo.PunchWidth );
			} ) );

			yield return MonoBehaviourExtensions.WaitForFixedSeconds( this, 0.5f );

			coList.Add( execInfo.comboEff.script.StraightPunch(
				() => {

				// The straight-punch hit coroutine is started on this component but is not added
				// to coList, so the group wait below does not cover it.
				StartCoroutine( SeqBattle.Instance._RengeUchiExAshura_StraightPunchHit( execInfo.myStatus, execInfo.HitRange ) );
			} ) );

			yield return MonoBehaviourExtensions.WaitForFixedSeconds( this, AURA_BASE_TIME );
		}

		// Waits for every punch animation, then 0.3 s more, before ending.
		yield return MonoBehaviourExtensions.WaitForCoroutineGroup( this, coList );

		// 連撃鬼が終了するまで待つ
		yield return MonoBehaviourExtensions.WaitForFixedSeconds( this, 0.3f );

		EndComboRengeUchiExAshura( execInfo );
	}

	void _RengeUchiExAshura_Preparation( RengeUchiExAshuraInfo execInfo ) {

		execInfo.Initialize( G_ObjIndex );

		// 連撃鬼
		// 作成できない場合は準備失敗フラグを立てておき、コンボ演出なしのコードに移る。
		execInfo.comboEff = new ComboSkillEffect<RengeUchiExAshura>( execInfo.myBall.G_TransChrBase.gameObject, execInfo.myBall );
		// The effect sits under the character base, so its scale is divided by chrScale to cancel
		// the character's scale. Example: chrScale 2 gives 0.5.
		execInfo.comboEff.localScale = Vector3.one / execInfo.myStatus.chrScale;
	}

	IEnumerator ForceEndComboRengeUchiExAshura( RengeUchiExAshuraInfo execInfo ) {

		yield return MonoBehaviourExtensions.WaitForFixedSeconds( this, AURA_BASE_TIME );

		EndComboRengeUchiExAshura( execInfo );
	}

	void EndComboRengeUchiExAshura( RengeUchiExAshuraInfo execInfo ) {

		execInfo.CleanUp();

		// スキルのキャンセルを受け付ける
		SeqBattle.ClrComboAtack( G_ObjIndex );

		// 待ちポーズ
		SeqBattle.SetCharaPat( G_ObjIndex, NIKU_ENUMS.DISPPAT.WAIT );

		// 向きの設定
		SeqBattle.SetCharaDir( G_ObjIndex, -90 );
		SeqBattle.SetCharaSpeed( G_ObjIndex, 0.0 );

		// 移動停止
		SeqBattle.ClrComboUse( G_ObjIndex );
		SetOffsetRotZ( 0.0f );
		ChgChrIdleON();

		SeqBattle.ClrCharaStatus( G_ObjIndex, ChrStatus.CHR_USESTS_SPABLON );

		SetConf( CONF_STS.CONF_READY, false );
	}
	#endregion

	#region 竜巻ドライバー
	public void SetCombo_TornadoScrewdriver() {

		// SetConf comes before the coroutine here, and preparation is deferred until after the
		// first fixed update.
		TornadoScrewdriverExecutionData execData = new TornadoScrewdriverExecutionData();

		SetConf( CONF_STS.CONF_GENERALCOMBOWAIT, false );

		StartCoroutine( _StartCombo_TornadoScrewdriver( execData ) );
	}

	IEnumerator _StartCombo_TornadoScrewdriver( TornadoScrewdriverExecutionData execData ) {

		yield return YieldInstructionCache.WaitForFixedUpdate;

		_TornadoScrewdriver_Preparation( execData );

		yield return StartCoroutine( _TornadoScrewdriver_Animation( execData ) );

		_TornadoScrewdriver_Finish( execData );
	}

	void _TornadoScrewdriver_Preparation( TornadoScrewdriverExecutionData execData ) {

		execData.Initialize( G_ObjIndex );

		G_MoveWait  = 0.0f;
		G_AtkComCnt = 0;
		G_AtkComFrame = 0.0f;
		// The counters reset the same way as Hell Guillotine preparation, but no HIGHPRI status is
		// set.
		G_AtkComIndex = 1;
	}

	IEnumerator _TornadoScrewdriver_BackfireStop( ChrBall myBall ) {

		// Waits the aura time, then calls BackFireStop on the ball passed in, which need not be
		// this component's own ball.
		yield return MonoBehaviourExtensions.WaitForFixedSeconds( this, AURA_BASE_TIME );

		myBall.BackFireStop();
	}

	#endregion
}
