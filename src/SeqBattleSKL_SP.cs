/*
 * Scripts two special-skill battle animations as chains of timed coroutine steps on the partial
 * SeqBattle class. The ManjiKatame steps all read and write one shared ManjiKatameInfo: a medal
 * effect, receiver and attacker moves, two light hits plus a finishing hit whose result is stored
 * in totalDamage, and a closing kick. The FirstAndLastTowerBridge group starts from
 * PhaseFirstAndLastTowerBridge, builds one FirstAndLastTowerBridgeInfo, and runs a setup that can
 * abort straight to TURNEND. Otherwise it awaits each stage in a fixed order and ends the turn.
 * Most steps drive motion through FloatFade callbacks that get a progress value _t and lerp
 * between start and end values captured before the fade begins.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class SeqBattle : UIBase
{
	#region 007_まんじ固(万字固め)
	/// <summary>
	/// Shows the medal after a 0.25 s pause, runs it through two wave passes, then plays the star
	/// effect at the attacker and hides the star when the star animation ends or a time budget runs
	/// out.
	/// </summary>
	private IEnumerator ManjiKatameMoveGoldenMedal( ManjiKatameInfo _sklInfo ){
		// 1フレーム待つ
		yield return YieldInstructionCache.WaitForFixedUpdate;

		//万字固め
		//-------------------------------------------------
		//金色メダルパカーンして移動開始
		yield return this.WaitForFixedSeconds( 0.25f );

		// The medal is placed relative to the local origin, not the attacker; for example, atkSize
		// 100 puts it at x = 150.
		_sklInfo.goldenMedalEffect.localPosition = Vector3.right * ( _sklInfo.atkSize * 1.5f );
		_sklInfo.goldenMedalEffect.SetActive( true );

		Vector3 stPos = _sklInfo.goldenMedalEffect.localPosition;
		// The wave target is 2.5 × atkSize above the start, so atkSize 100 gives a target 250
		// units higher.
		Vector3 edPos = stPos + Vector3.up * ( _sklInfo.atkSize * 2.5f );
		int moveNum = 0;

		// Each pass is its own 0.3 s FloatFade, so the two passes add up to 0.6 s of medal motion.
		while( moveNum < 2 ){
			yield return StartCoroutine( NORVIRIX.Fade.FloatFade( _t => {
				_sklInfo.goldenMedalEffect.localPosition = NikuEase.LerpWave(
					stPos, edPos, _t
					, NikuEase.EASINGWAVE.LinearWave, 1.0f
					);
			}, 0.3f ) );
			moveNum++;
		}
		//-------------------------------------------------

		//星エフェクト
		//-------------------------------------------------
		yield return this.WaitForFixedSeconds( 0.2f );

		// The star goes right of and below atkPos; atkSize 100 gives an offset of (100, -75) from
		// the attacker.
		_sklInfo.starEffect.localPosition
			= _sklInfo.atkPos
			+ Vector3.right * _sklInfo.atkSize
			+ Vector3.down  * ( _sklInfo.atkSize * 0.75f );
		// The animation is reset before the effect is shown and enabled, so a reused effect begins
		// from its reset state.
		_sklInfo.starEffectAnimation.Reset();
		_sklInfo.starEffect.SetActive( true );
		_sklInfo.starEffectAnimation.enabled = true;

		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE( SeId.SE_123 );

		// アニメーション開始のフレーム待ち用
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// The loop exits on whichever comes first: the animation stops playing, or the budget
		// drops below zero after losing fixedDeltaTime each step. The star is hidden in both
		// cases.
		float waitTime = PB_1ST_JUMP_HEIGHT;
		//星エフェクトが終了するまで待つ
		while( _sklInfo.starEffectAnimation.isPlaying ){
			if( waitTime < 0.0f ) break;

			yield return YieldInstructionCache.WaitForFixedUpdate;
			waitTime -= Time.fixedDeltaTime;
		}

		//星エフェクトを非表示にする
		_sklInfo.starEffect.SetActive( false );
		//-------------------------------------------------
	}

	/// <summary>
	/// Makes two small hops on the receiver's offset, then slides the receiver to stand beside the
	/// attacker, on the side picked by targetRingLeftFlg.
	/// </summary>
	private IEnumerator ManjiKatameRcvMove( ManjiKatameInfo _sklInfo ){
		// 1フレーム待つ
		yield return YieldInstructionCache.WaitForFixedUpdate;

		//リバウンド地点の向きが上を向いていてほしいので固定
		Vector2 edOffsetPos = Vector2.up * ( _sklInfo.atkSize * 1.5f );
		// Each hop plays the kick sound, runs a 0.2 s offset wave and pauses 0.1 s, so the two
		// hops take about 0.6 s.
		int jumpCount = 0;
		while( jumpCount < 2 ){

			//地面キックする音
			Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE( SeId.SE_141 );

			//小さいジャンプ
			yield return StartCoroutine( NORVIRIX.Fade.FloatFade( _t => {
				_sklInfo.rcvBall.SetOffsetPos( NikuEase.LerpWave(
					Vector2.zero, edOffsetPos, _t
					, NikuEase.EASINGWAVE.LinearWave, 1.0f
				) );
			}, 0.2f ) );

			yield return this.WaitForFixedSeconds( 0.1f );
			jumpCount++;
		}
		yield return this.WaitForFixedSeconds( 0.1f );

		// 補間移動
		Vector3 stPos = _sklInfo.rcvPos;
		// For example, atkSize 100 and rcvSize 80 give a standDist of 126, so the receiver stops
		// 126 units left or right of atkPos.
		float standDist = ( _sklInfo.atkSize + _sklInfo.rcvSize ) * 0.7f;
		Vector3 edPos = _sklInfo.atkPos + ( _sklInfo.targetRingLeftFlg ? Vector3.left * standDist : Vector3.right * standDist );

		// The duration comes from NikuMath.ModTimeLength, which is given the 2D straight-line
		// distance between start and end.
		float moveTime = NikuMath.ModTimeLength( 300.0f, 0.5f, Vector2.Distance(stPos, edPos) );
		yield return StartCoroutine( NORVIRIX.Fade.FloatFade( _t => {
			_sklInfo.rcvStatus.setNowPos( NikuEase.Lerp(
				stPos, edPos, _t
				, NikuEase.EASING.Linear
		), false );
		}, moveTime ) );

	}

	/// <summary>
	/// Swings the medal through a half circle around a point 300 units to the left or right while
	/// it spins, then hides it and pauses 0.1 s.
	/// </summary>
	private IEnumerator ManjiKatameThrowGoldenMedal( ManjiKatameInfo _sklInfo ){
		// 1フレーム待つ
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// The start and end angles, the spin target and the centre side are all mirrored on
		// atkRingLefFlg.
		float stRevolution = _sklInfo.atkRingLefFlg ? 0.0f : 180.0f;
		float edRevolution = _sklInfo.atkRingLefFlg ? 180.0f : 0.0f;
		float edRotation = _sklInfo.atkRingLefFlg ? SD_ROT_RETURNJUMP : KUMO_ROT_DOWNPC;
		Vector3 revoCenterPos = new Vector3( _sklInfo.atkRingLefFlg ? -300.0f : 300.0f
			, _sklInfo.goldenMedalEffect.localPosition.y
			, _sklInfo.goldenMedalEffect.localPosition.z
			);
		// The centre shares the medal's y, so the radius is the horizontal gap; a medal at x = 150
		// with centre x = -300 gives a radius of 450.
		float revoDistance = Vector2.Distance( revoCenterPos, _sklInfo.goldenMedalEffect.localPosition );

		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE( SeId.SE_145 );
		//---- 180度回転する部分
		yield return StartCoroutine( NORVIRIX.Fade.FloatFade( _t => {
			_sklInfo.goldenMedalEffect.localPosition = revoCenterPos
				+ (Vector3)NikuMath.GetAng2Vect(
					revoDistance
					, NikuEase.Lerp(
							stRevolution, edRevolution, _t
							, NikuEase.EASING.Linear
						)
				);
			_sklInfo.goldenMedalEffect.localEulerAngles = Vector3.forward * NikuEase.Lerp(
				0, edRotation, _t
				, NikuEase.EASING.Linear
				);
		}, 0.3f ) );
		//--------
		_sklInfo.goldenMedalEffect.SetActive( false );
		yield return this.WaitForFixedSeconds( 0.1f );

	}

	/// <summary>
	/// Steps the attacker toward the receiver during a camera zoom, forces the receiver's damage
	/// pose, tilts both balls and then vibrates both.
	/// </summary>
	private IEnumerator ManjiKatameRcvHoldAttack( ManjiKatameInfo _sklInfo ){
		// 1フレーム待つ
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// The zoom is started first and yielded only after the 0.1 s approach, so the two run at
		// the same time.
		Coroutine ringCameraCo = StartCoroutine( RingCamera.Instance.zoomInChrCoroutine( _sklInfo.atkId , _sklInfo.atkId ) );
		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE( SeId.SE_31 );

		Vector3 stPos = _sklInfo.atkPos;
		// The attacker moves 0.2 × the summed sizes, so 100 and 80 give a 36-unit step.
		float standDist = ( _sklInfo.atkSize + _sklInfo.rcvSize ) * 0.2f;
		Vector3 edPos = stPos + ( _sklInfo.targetRingLeftFlg ? Vector3.left : Vector3.right ) * standDist;
		yield return StartCoroutine( NORVIRIX.Fade.FloatFade( _t => {
			_sklInfo.atkStatus.setNowPos( NikuEase.Lerp(
				stPos, edPos, _t
				, NikuEase.EASING.Linear
		), false );
		}, 0.1f ) );

		// カメラをみとく
		yield return ringCameraCo;

		//強制アニメーション
		_sklInfo.rcvStatus.SetCharaPat( NIKU_ENUMS.DISPPAT.DMAGE );
		// This vibration is started but not awaited, so it overlaps the tilt fade that follows.
		Coroutine rcvVibeCo = StartCoroutine( _sklInfo.rcvBall.SetCharaVibeTime( 0.3f, 0.5f ) );

		// The end tilts are mirrored by side. The attacker's ±15 is the start rotation that
		// ManjiKatameAtkRollingKick assumes.
		float edRcvRot = _sklInfo.targetRingLeftFlg ? 90.0f : KMO_TURN_ROT;
		float edAtkRot = _sklInfo.targetRingLeftFlg ? -15.0f : 15.0f;
		Vector2 edAtkOffsetPos = Vector2.up * ( _sklInfo.rcvSize * 0.5f );
		yield return StartCoroutine( NORVIRIX.Fade.FloatFade( _t => {
			_sklInfo.atkBall.SetOffsetRotZ( NikuEase.Lerp(
				0, edAtkRot, _t
				, NikuEase.EASING.Linear
			) );
			_sklInfo.atkBall.SetOffsetPos( NikuEase.Lerp(
				Vector2.zero, edAtkOffsetPos, _t
				, NikuEase.EASING.Linear
			) );

			_sklInfo.rcvBall.SetOffsetRotZ( NikuEase.Lerp(
				0, edRcvRot, _t
				, NikuEase.EASING.Linear
			) );
		}, 0.1f ) );

		// Both vibrations start in the same frame, and WaitForCoroutineGroup holds this step until
		// the group finishes.
		List<Coroutine> coList = new List<Coroutine>();
		coList.Add( StartCoroutine( _sklInfo.atkBall.SetCharaVibeTime( 0.3f, 0.7f ) ) );
		coList.Add( StartCoroutine( _sklInfo.rcvBall.SetCharaVibeTime( 0.3f, 0.7f ) ) );
		yield return this.WaitForCoroutineGroup( coList );
	}

	/// <summary>
	/// Applies two hits through BKUP_SP_UpdateDmage, then a finishing hit whose damage is stored in
	/// _sklInfo.totalDamage and displayed.
	/// </summary>
	private IEnumerator ManjiKatameUpdateDamage( ManjiKatameInfo _sklInfo ){
		// 1フレーム待つ
		yield return YieldInstructionCache.WaitForFixedUpdate;

		List<Coroutine> coList = new List<Coroutine>();
		int   damageNum = 0;
		// Each of the two rounds vibrates both balls, plays the hit sound, places the hit effect,
		// applies damage and waits 0.2 s.
		while( damageNum < 2 ){
			coList.Add( StartCoroutine( _sklInfo.atkBall.SetCharaVibeTime( 0.3f, 0.7f ) ) );
			coList.Add( StartCoroutine( _sklInfo.rcvBall.SetCharaVibeTime( 0.3f, 0.7f ) ) );
			yield return this.WaitForCoroutineGroup( coList );

			Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE( SeId.SE_30 );
			// エフェクトの配置
			_SetSkillHitEffect(
				  _sklInfo.atkId, _sklInfo.rcvId
				, _sklInfo.rcvPos, 0.2f, false, false, _sklInfo.atkStatus
			);

			BKUP_SP_UpdateDmage( _sklInfo.rcvId, _sklInfo.atkId, ( int )GetSkillDmage( _sklInfo.rcvId ), 5, NIKU_ENUMS.HIT_COUNT_TYPE.LAST );
			yield return this.WaitForFixedSeconds( 0.2f );

			// The list is cleared so that the next round's group waits only on coroutines started
			// in that round.
			coList.Clear();
			damageNum++;
		}

		yield return this.WaitForFixedSeconds( 0.2f );
		// The finishing vibration passes different arguments (0.7, 0.15) from the per-round ones
		// (0.3, 0.7).
		coList.Add( StartCoroutine( _sklInfo.atkBall.SetCharaVibeTime( 0.7f, 0.15f ) ) );
		coList.Add( StartCoroutine( _sklInfo.rcvBall.SetCharaVibeTime( 0.7f, 0.15f ) ) );
		yield return this.WaitForCoroutineGroup( coList );

		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE( SeId.SE_33 );
		G_BoundEffect.SetBoundEx( 30.0, 0.5f, false, 10 );
		// エフェクトの配置
		_SetSkillHitEffect(
			  _sklInfo.atkId, _sklInfo.rcvId
			, _sklInfo.rcvPos, 0.2f, false, false, _sklInfo.atkStatus
		);

		// オノマトペ表示
		_StartSkillOnomatopoeia( _sklInfo.atkId, 130.0f, 150.0f );
		_sklInfo.rcvStatus.ShowLifeGaugeIfMyClientEnemy();
		_sklInfo.rcvLife.ShowDamageAnime();
		// The damage result is truncated to int and kept in the info object, then the same value
		// is passed to SetHitDmagePos for display.
		_sklInfo.totalDamage = ( int )ACTUAL_SP_UpdateDamageWithAddStatus( _sklInfo.rcvId, _sklInfo.atkId, ( int )GetSkillDmage( _sklInfo.rcvId ) );
		SetHitDmagePos( _sklInfo.rcvId, _sklInfo.atkId, _sklInfo.totalDamage, false, false, true );

		yield return this.WaitForFixedSeconds( KUMO_SPD_WAIT );
	}

	/// <summary>
	/// Zooms the camera out and returns the attacker to its initial position. If the receiver is
	/// still alive, the receiver is also spun back to its own initial position, followed by three
	/// vibrations.
	/// </summary>
	private IEnumerator ManjiKatameAtkRollingKick( ManjiKatameInfo _sklInfo ){
		// 1フレーム待つ
		yield return YieldInstructionCache.WaitForFixedUpdate;

		float stAtkRot = 0.0f;
		Vector2 stOffsetPos = Vector2.zero;
		Vector3 stAtkPos = Vector3.zero;
		Vector3 edAtkPos = Vector3.zero;
		Coroutine cameraCo = StartCoroutine( RingCamera.Instance.zoomOutCoroutine() );

		// For a dead receiver, the attacker's current tilt, offset and position ease back to
		// neutral over 0.1 s, and the step ends after the zoom-out without moving the receiver.
		if( !isChrAlive( _sklInfo.rcvId ) ){
			stAtkRot = _sklInfo.atkBall.GetOffsetRotZ();
			stOffsetPos = _sklInfo.atkBall.GetOffsetPos();
			stAtkPos = _sklInfo.atkPos;
			edAtkPos = _sklInfo.atkInitialPos;
			yield return StartCoroutine( NORVIRIX.Fade.FloatFade( _t => {
				_sklInfo.atkBall.SetOffsetRotZ( NikuEase.Lerp(
					stAtkRot, 0.0f, _t
					, NikuEase.EASING.Linear
				) );
				_sklInfo.atkBall.SetOffsetPos( NikuEase.Lerp(
					stOffsetPos, Vector2.zero, _t
					, NikuEase.EASING.Linear
				) );
				_sklInfo.atkStatus.setNowPos( NikuEase.Lerp(
					stAtkPos, edAtkPos, _t
					, NikuEase.EASING.Linear
			), false);

			}, 0.1f ) );

			// カメラのZoomOutを待つ
			yield return cameraCo;
			yield break;
		}

		// 補間移動
		stAtkRot = _sklInfo.targetRingLeftFlg ? -15.0f : 15.0f;
		float edAtkRot = _sklInfo.targetRingLeftFlg ? KUMO_ROT_DOWNPC : SD_ROT_RETURNJUMP;
		stOffsetPos = _sklInfo.atkBall.GetOffsetPos();
		stAtkPos = _sklInfo.atkPos;
		edAtkPos = _sklInfo.atkInitialPos;
		yield return StartCoroutine( NORVIRIX.Fade.FloatFade( _t => {
			_sklInfo.atkBall.SetOffsetRotZ( NikuEase.Lerp(
				stAtkRot, edAtkRot, _t
				, NikuEase.EASING.Linear
			) );
			_sklInfo.atkBall.SetOffsetPos( NikuEase.Lerp(
				stOffsetPos, Vector2.zero, _t
				, NikuEase.EASING.Linear
			) );
			_sklInfo.atkStatus.setNowPos( NikuEase.Lerp(
				stAtkPos, edAtkPos, _t
				, NikuEase.EASING.Linear
		), false);
		}, 0.17f ) );

		// カメラのZoomOutを待つ
		yield return cameraCo;

		//回転しながらポーンと飛んでく
		float stRcvRot = _sklInfo.targetRingLeftFlg ? 90.0f : KMO_TURN_ROT;
		// The receiver turns two full rotations, with the direction set by side; on the left it
		// goes from 90 to 810 degrees while easing QuadOut home over 0.4 s.
		float edRcvRot = stRcvRot + ( _sklInfo.targetRingLeftFlg ? 720.0f : -720.0f );
		Vector3 stRcvPos = _sklInfo.rcvPos;
		Vector3 edRcvPos = _sklInfo.rcvInitialPos;

		yield return StartCoroutine( NORVIRIX.Fade.FloatFade( _t => {
			_sklInfo.rcvBall.SetOffsetRotZ( NikuEase.Lerp(
				stRcvRot, edRcvRot, _t
				, NikuEase.EASING.Linear
			) );
			_sklInfo.rcvStatus.setNowPos( NikuEase.Lerp(
				stRcvPos, edRcvPos, _t
				, NikuEase.EASING.QuadOut
		), false );
		}, 0.4f ) );

		// Three vibrations separated by waits of 0.5, 0.5 and 0.4 s close the step, adding 1.4 s
		// of waiting beyond the vibration times.
		yield return StartCoroutine( _sklInfo.rcvBall.SetCharaVibeTime( 1.5f, 0.2f ) );
		yield return this.WaitForFixedSeconds( 0.5f );
		yield return StartCoroutine( _sklInfo.rcvBall.SetCharaVibeTime( 1.5f, 0.2f ) );
		yield return this.WaitForFixedSeconds( 0.5f );
		yield return StartCoroutine( _sklInfo.rcvBall.SetCharaVibeTime( 1.5f, 0.2f ) );
		yield return this.WaitForFixedSeconds( 0.4f );
	}
	// End! まんじ固
	#endregion

	public void PhaseFirstAndLastTowerBridge() {
		// Returns at once. The phase ends only when the coroutine reaches SetPhaseSts(TURNEND).
		StartCoroutine( FirstAndLastTowerBridgeMain() );
	}

	private IEnumerator FirstAndLastTowerBridgeMain() {
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// The info is built from the current skill user and target IDs, and the receiver's
		// knockback finishes before any setup starts.
		FirstAndLastTowerBridgeInfo spInfo = new FirstAndLastTowerBridgeInfo( G_SklUseID, G_SklHitID );
		yield return StartCoroutine( spInfo.rcvBall.WaitKnockBack() );

		// 初期化
		if( !FirstAndLastTowerBridgeSetup( spInfo ) ) {
			FirstAndLastTowerBridgeAssetDestroy( spInfo );
			SetPhaseSts( PHASE_STS.TURNEND );
			yield break;
		}

		// 落下及び突入からのジャンプ
		yield return StartCoroutine( FirstAndLastTowerBridgeDropMove( spInfo ) );
		yield return StartCoroutine( FirstAndLastTowerBridgeJumpInDive( spInfo ) );

		// 海の世界
		FirstAndLastTowerBridgeChangeBackground( spInfo, true );
		yield return StartCoroutine( FirstAndLastTowerBridgeuUnderwaterAction( spInfo ) );
		yield return StartCoroutine( StartToEndCutinCo() );

		// ロビン召喚
		yield return StartCoroutine( FirstAndLastTowerBridgeRobinPhantom( spInfo ) );

		// ロビンブリッジ
		yield return StartCoroutine( FirstAndLastTowerBridgeTwistToSurface( spInfo ) );
		// Synchronous steps such as this one run within the frame between the awaited stages.
		FirstAndLastTowerBridgeCutRing( spInfo );
		yield return StartCoroutine( FirstAndLastTowerBridgeShowFace( spInfo ) );
		yield return StartCoroutine( FirstAndLastTowerBridgeWhiteFlash( spInfo ) );

		// 最後
		yield return StartCoroutine( FirstAndLastTowerBridgeTowerBridgeAction( spInfo ) );
		yield return StartCoroutine( FirstAndLastTowerBridgeTowerBridgePluviate( spInfo ) );
		FirstAndLastTowerBridgeTowerBridgeFinalDamaged( spInfo );

		// 後始末
		yield return StartCoroutine( spMobAnaStart( spInfo.totalDamage ) );
		yield return StartCoroutine( FirstAndLastTowerBridgeExit( spInfo ) );
		SetPhaseSts( PHASE_STS.TURNEND );
	}

	/// <summary>
	/// Returns false as soon as a required scene child is missing or the white-out script is
	/// absent. Effects created before that point remain on the info for the caller's destroy call.
	/// </summary>
	private bool FirstAndLastTowerBridgeSetup( FirstAndLastTowerBridgeInfo _spInfo ) {
		// ダメージ表示を1対1モードに
		StartSP( NIKU_ENUMS.SP_STARTMODE.MODE1VS1, true );

		// Records the filter's alpha before any stage changes it.
		_spInfo.SprSpFilterBaseAlpha = G_instance.G_SprSpFilterMD.alpha;

		// 背景
		Transform tfBg = G_Transform.FindChild( "LayerMove/LayerTOP/R3500" );
		if( tfBg == null ) return false;
		_spInfo.BgEffect = new SpSkillEffect<GameObject>( tfBg.gameObject, SpSkillEffectPrefabType.Other, "BG" );
		if( _spInfo.BgEffect == null ) return false;

		// 渦
		Transform tfRingHole = Instance.transform.FindChild( "LayerMove/LayerBOT/R3000" );
		if( tfRingHole == null ) return false;
		_spInfo.RingHoleEffect = new SpSkillEffect<GameObject>( tfRingHole.gameObject, SpSkillEffectPrefabType.Main );
		_spInfo.RingHoleSprite = _spInfo.RingHoleEffect.transform.GetComponentInChildren<UISprite>();

		// 白抜け
		Transform tfWhiteFadeEffect = G_Transform.FindChild( "LayerMove/LayerTOP/R4250" );
		if( tfWhiteFadeEffect == null ) return false;
		_spInfo.WhiteFadeEffect = new SpSkillEffect<ColorObject>( tfWhiteFadeEffect.gameObject, SpSkillEffectPrefabType.Common, "WhiteOut" );
		// The white-out must have its script component; its alpha is zeroed so it starts
		// invisible.
		if( _spInfo.WhiteFadeEffect.script == null ) return false;
		_spInfo.WhiteFadeEffect.script.alpha = 0.0f;

		// ロビン
		_spInfo.RobinEffect = new SpSkillEffect<GameObject>( _spInfo.atkBall.G_TransChara.parent.gameObject, SpSkillEffectPrefabType.Other, "Robin" );
		_spInfo.RobinSprite = _spInfo.RobinEffect.transform.GetComponentInChildren<UISprite>();
		// The sprite is optional: its alpha is zeroed only when a sprite was found.
		if( _spInfo.RobinSprite ) _spInfo.RobinSprite.alpha = 0.0f;

		// 海への道中の泡
		_spInfo.BubbleTrailEffect = new SpSkillEffect<GameObject>( _spInfo.atkBall.G_TransChara.parent.gameObject, SpSkillEffectPrefabType.Other, "Bubble" );

		_spInfo.EnemyBubbleEffect = new SpSkillEffect<GameObject>( _spInfo.rcvBall.G_BallHeadTrn.gameObject, SpSkillEffectPrefabType.Other, "Enemy" );
		_spInfo.DropPaticleEffect = new SpSkillEffect<GameObject>( ParticleEffect.Instance.gameObject, SpSkillEffectPrefabType.Other, "DropPaticle" );

		// 最初の一発
		_spInfo.FirstDamage = _spInfo.rcvStatus.getSklDmage();

		// 弱点攻撃かどうかで威力が変わり、オノマトペも変化するので算出しておく
		_spInfo.IsHitWeakPoint = ChkHitWeak( _spInfo.rcvId, _spInfo.atkId );
		_spInfo.HitDamage = GetSkillDamageWeakCheck( _spInfo.rcvId, _spInfo.IsHitWeakPoint );

		// 起爆 all off
		DispSpChrEffectJump( false, _spInfo.atkId, _spInfo.rcvId );
		FirstAndLastTowerBridgeAllEffectsOnOff( false, _spInfo.atkId, _spInfo.rcvId );
		_spInfo.atkLife.DispDamageAnime( false );
		_spInfo.rcvLife.DispDamageAnime( false );

		return true;
	}

	/// <summary>
	/// For each ID, looks up the status and ball with the same index. True restores the life gauge,
	/// idle animation and back fire; false hides or stops them.
	/// </summary>
	void FirstAndLastTowerBridgeAllEffectsOnOff( bool _b, params int[] _ids ) {
		foreach( var i in _ids ) {
			ChrStatus chrStatus = G_Ring.ChrList[i];
			ChrBall chrBall = G_ChrBall[i];

			// このスキルを受けるリングにいるキャラクターはジメジメした演出がされない為ここでする
			chrBall._DispBossFire( _b );
			chrBall.SetWeakStatus( _b );
			if( _b ) {
				chrStatus.ShowLifeGaugeIfMyClientEnemy();
				chrBall.ChgChrIdleON();
				chrBall.BackFireReStart();
			} else {
				chrStatus.HideLifeGaugeIfMyClientEnemy();
				chrBall.ChgChrIdleOFF();
				chrBall.BackFireStop();
			}
		}
	}

	/// <summary>
	/// Computes landing spots for both characters and moves them there over 0.2 s with QuadOut,
	/// then pauses 0.1 s.
	/// </summary>
	IEnumerator FirstAndLastTowerBridgeDropMove( FirstAndLastTowerBridgeInfo _spInfo ) {
		// 1フレーム待つ
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// 投げるぞ！
		float sizeWidth     = _spInfo.rcvSize * 0.35f + _spInfo.atkSize * 0.35f;
		bool  dirRight      = _spInfo.IsInitEnemyRingRignt;
		Vector3 startAtkPos = _spInfo.atkPos;
		Vector3 startRcvPos = _spInfo.rcvPos;

		// 投げ距離
		float throwLen      = _spInfo.ThrowLen;
		float endThrowAngle = dirRight ? 0.0f : 180.0f;
		Vector2 rcvCenterPos = _spInfo.RingSemiCenter
			+ ( dirRight ? Vector2.right : Vector2.left ) * throwLen;
		Vector2 rcvCircleOffset = NikuMath.GetAng2Vect( throwLen, endThrowAngle );
		// Only the horizontal part of the circle offset is used, so the receiver lands at the y of
		// RingSemiCenter.
		Vector2 endRcvPos = rcvCenterPos
					   + Vector2.right * rcvCircleOffset.x;
		// The attacker stops sizeWidth behind the receiver, on the side away from dirRight; sizes
		// 80 and 100 give 63 units.
		Vector3 endAtkPos = (Vector3)endRcvPos
					   + ( dirRight ? Vector3.left : Vector3.right ) * sizeWidth;

		yield return StartCoroutine( NORVIRIX.Fade.FloatFade( _t => {
			_spInfo.atkStatus.setNowPos( NikuEase.Lerp( startAtkPos, endAtkPos, _t, NikuEase.EASING.QuadOut ), false );
			_spInfo.rcvStatus.setNowPos( NikuEase.Lerp( startRcvPos, endRcvPos, _t, NikuEase.EASING.QuadOut ), false );
		}, 0.2f ) );
		yield return this.WaitForFixedSeconds( 0.1f );

		yield break;
	}

	/// <summary>
	/// Runs the throw, then shakes the screen, shows the particles and grows the hole to HoleScale
	/// in 0.15 s. Both characters are then hidden, and after 0.65 s the hole and particles are
	/// turned off.
	/// </summary>
	IEnumerator FirstAndLastTowerBridgeJumpInDive( FirstAndLastTowerBridgeInfo _spInfo ) {
		// 1フレーム待つ
		yield return YieldInstructionCache.WaitForFixedUpdate;

		yield return StartCoroutine( FirstAndLastTowerBridgeThrow( _spInfo ) );
		G_BoundEffect.SetBoundEx( 20f, 0.3f, false, 15 );
		_spInfo.DropPaticleEffect.localPosition = NIKU.RING_CENTER_POS3;
		_spInfo.DropPaticleEffect.SetActive( true );
		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE( SeId.SE_25 );
		_spInfo.RingHoleEffect.SetActive( true );
		_spInfo.RingHoleEffect.localPosition = NIKU.RING_CENTER_POS3;
		yield return StartCoroutine( NORVIRIX.Fade.FloatFade( _t => {
			_spInfo.RingHoleEffect.localScale = NikuEase.Lerp( Vector3.one, FirstAndLastTowerBridgeInfo.HoleScale, _t );
		}, 0.15f ) );
		_spInfo.atkBall.SetCharaDispOFF();
		_spInfo.rcvBall.SetCharaDispOFF();
		yield return this.WaitForFixedSeconds( 0.65f );

		_spInfo.RingHoleEffect.SetActive( false );
		_spInfo.DropPaticleEffect.SetActive( false );
	}

	/// <summary>
	/// Lifts both characters, moves them along half-circle arcs toward the dirRight side while
	/// rotating them 180 degrees, then drops their offsets back to zero.
	/// </summary>
	IEnumerator FirstAndLastTowerBridgeThrow( FirstAndLastTowerBridgeInfo _spInfo ) {
		// 1フレーム待つ
		yield return YieldInstructionCache.WaitForFixedUpdate;

		bool  dirRight = _spInfo.IsInitEnemyRingRignt;
		// The 60-unit lift is not awaited; it runs during the DEVIL_WAIT_TIME wait.
		StartCoroutine( NORVIRIX.Fade.FloatFade( _t => {
			_spInfo.atkBall.SetOffsetPos( NikuEase.Lerp( Vector2.zero, Vector2.up * 60.0f, _t, NikuEase.EASING.QuadOut ) );
			_spInfo.rcvBall.SetOffsetPos( NikuEase.Lerp( Vector2.zero, Vector2.up * 60.0f, _t, NikuEase.EASING.QuadOut ) );
		}, 0.2f ) );
		yield return this.WaitForFixedSeconds( DEVIL_WAIT_TIME );

		float endOffsetAngle = dirRight ? 180.0f : -180.0f;
		float startThrowAngle = dirRight ? 0.0f : 180.0f;
		float endThrowAngle = dirRight ? 180.0f : 0.0f;
		Vector2 startPos = _spInfo.rcvPos;
		float rcvThrowLen = _spInfo.ThrowLen;
		// The attacker's radius is the receiver's radius scaled by a constant, so its arc is a
		// scaled copy around its own centre.
		float atkThrowLen = rcvThrowLen * KUMO_SPD_WAIT;
		Vector2 startOffset = Vector2.up * 60.0f;
		// Each centre lies one radius away from its character, on the side away from dirRight.
		Vector2 rcvCenterPos = (Vector2)_spInfo.rcvPos 
			+ ( dirRight ? Vector2.left : Vector2.right ) * rcvThrowLen;
		Vector2 atkCenterPos = (Vector2)_spInfo.atkPos 
			+ ( dirRight ? Vector2.left : Vector2.right )* atkThrowLen;

		yield return StartCoroutine( NORVIRIX.Fade.FloatFade( _t => {
			var offsetAngle = NikuEase.Lerp(
				0, endOffsetAngle, _t
				, NikuEase.EASING.Linear
			);
			_spInfo.atkBall.SetOffsetRotZ( offsetAngle );
			_spInfo.rcvBall.SetOffsetRotZ( offsetAngle );

			var throwAngle = NikuEase.Lerp(
				startThrowAngle, endThrowAngle, _t
				, NikuEase.EASING.Linear
			);
			// 放物線にするためにUpdate内で特殊演算
			Vector2 rcvCircleOffset = NikuMath.GetAng2Vect( rcvThrowLen, throwAngle );
            Vector2 atkCircleOffset = NikuMath.GetAng2Vect( atkThrowLen, throwAngle );
			// An extra height of up to 1.5 × the attacker's sizeH is added to both characters,
			// following SinOutInWave.
			var yamOffset = NikuEase.LerpWave( 0.0f, _spInfo.atkStatus.sizeH * 1.5f, _t
				, NikuEase.EASINGWAVE.SinOutInWave, 1f );

			// Vertical arc motion goes into the ball offsets on top of the 60-unit lift, and
			// horizontal motion goes into the positions.
			_spInfo.rcvBall.SetOffsetPos( startOffset + Vector2.up * ( rcvCircleOffset.y + yamOffset ) );
			_spInfo.atkBall.SetOffsetPos( startOffset + Vector2.up * ( atkCircleOffset.y + yamOffset ) );
			_spInfo.rcvStatus.setNowPos( rcvCenterPos + Vector2.right * rcvCircleOffset.x, false );
			_spInfo.atkStatus.setNowPos( atkCenterPos + Vector2.right * atkCircleOffset.x, false );
		}, 0.15f ) );

		// Offsets fall from 60 back to zero over 0.125 s with QuadIn, which ends the throw.
		yield return StartCoroutine( NORVIRIX.Fade.FloatFade( _t => {
			_spInfo.atkBall.SetOffsetPos( NikuEase.Lerp( Vector2.up * 60.0f, Vector2.zero, _t, NikuEase.EASING.QuadIn ) );
			_spInfo.rcvBall.SetOffsetPos( NikuEase.Lerp( Vector2.up * 60.0f, Vector2.zero, _t, NikuEase.EASING.QuadIn ) );
		}, 0.125f ) );
	}
}
