/*
 * Two special-skill cutscenes run as coroutines on the battle sequence. SubmarineModelStart builds
 * a SubmarineModelInfo and hands it to SubmarineModelMain. SubmarineModelMain runs setup and then
 * a fixed chain of stages, awaiting each in turn: cut-in, jump off screen, white-flash switch to a
 * sea background, sinking the targets, surfacing, damage, advance, switch back, return and exit.
 * The shared info object carries the effects, target lists, saved filter alpha and running damage
 * total from stage to stage. PhaseSPTripleBeefcake drives a grapple through preparation, lift,
 * back-breaker and further stages, sharing one TripleBeefcakeInfo. Both cutscenes finish by
 * setting PHASE_STS.TURNEND.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Beltelio;
using NORVIRIX;
using Object = UnityEngine.Object;

public partial class SeqBattle : UIBase {
	/*!
	 @brief サブマリン2Modelバージョン
	 */
	private void SubmarineModelStart() {
		// A value of -1 means no skill user was set, so the ring's current phase id is used as the
		// attacker.
		if( G_SklUseID == -1 ) {
			G_SklUseID	= G_Ring.G_PhaseID;
		}
		// The attacker is set to its wait pose and any Z rotation offset is cleared before the
		// cutscene starts, so it begins upright.
		var spInfo				= new SubmarineModelInfo( G_SklUseID, G_SklHitID );
		spInfo.atkStatus.SetCharaPat( NIKU_ENUMS.DISPPAT.WAIT );
		spInfo.atkBall.SetOffsetRotZ( 0f );
		// SP演出開始
		StartCoroutine( SubmarineModelMain( spInfo ) );
		// スキルの実行が行われました
		SetPhaseSts( PHASE_STS.SKLEXECWAIT );
	}

	private IEnumerator SubmarineModelMain( SubmarineModelInfo _spInfo ) {
		// Waiting one fixed update lets SubmarineModelStart set SKLEXECWAIT before any setup runs.
		yield return YieldInstructionCache.WaitForFixedUpdate;
		// If setup fails, the effects it has already assigned are destroyed and the turn ends at
		// once, skipping every later stage.
		if ( !SubmarineModelSetup( _spInfo ) ) {
			SubmarineModelAssetDestroy( _spInfo );
			SetPhaseSts( PHASE_STS.TURNEND );
			yield break;
		}
		yield return StartCoroutine( StartToEndCutinCo() );
		yield return CommonOffsetJumpOutOfScreen( _spInfo.atkStatus );
		yield return StartCoroutine( SubmarineModelSneceChange( _spInfo, true ) );
		// Only the receiver's height is kept, so the camera zooms to the horizontal centre. For
		// example, rcvPos (120, -80) gives a target of (0, -80).
		Vector3 endPos					= Vector3.up * _spInfo.rcvPos.y;
		yield return StartCoroutine( RingCamera.Instance.zoomInFreeCoroutine( endPos.x, endPos.y, .25f, true ) );
		yield return StartCoroutine( SubmarineModelDrown( _spInfo ) );
		yield return StartCoroutine( SubmarineModelRapidFloating( _spInfo ) );
		yield return StartCoroutine( SubmarineModelDamaged( _spInfo ) );
		yield return StartCoroutine( SubmarineModelAdvance( _spInfo ) );
		yield return StartCoroutine( SubmarineModelSneceChange( _spInfo, false ) );
		// モバゲーの広告SP
		var mobAna						= StartCoroutine( spMobAnaStart( _spInfo.totalDamage ) );
		yield return StartCoroutine( SubmarineModelReturn( _spInfo ) );
		yield return mobAna;
		yield return StartCoroutine( SubmarineModelExit( _spInfo ) );
		SetPhaseSts( PHASE_STS.TURNEND );
	}

	/*!
	 @brief サブマリン2Model演出事前情報セットアップ
	 @param _spInfo 演出情報
	 @return true:セットアップ完了/false:セットアップ異常（エフェクトデータ読み込み失敗など）
	 */
	private bool SubmarineModelSetup( SubmarineModelInfo _spInfo ) {
		// The helper is given the receiver position and a radius of 190. Its returned list becomes
		// the set of units that sink, take damage and are restored at exit.
		_spInfo.TargetCharaList				= CommonDropToFilterBackOutsideOfCircleAndGetList( _spInfo, _spInfo.rcvPos, 190 );
		// The id array starts with the attacker, followed by each target. For example, attacker 3
		// with targets 5 and 7 gives [3, 5, 7], so one toggle call covers everyone in the
		// cutscene.
		var ids								= new List<int>( new int[] { _spInfo.atkId } );
		_spInfo.TargetCharaList.ForEach( a => ids.Add( a.getChrid() ) );
		_spInfo.TargetCharaIds				= ids.ToArray();
		// The filter's current alpha is saved so the scene change back to the ring can restore it
		// after the sea scene set it to 0.
		_spInfo.SprSpFilterBaseAlpha		= G_instance.G_SprSpFilterMD.alpha;
		// 全ユニット演出終了まで不透明OBJの絵文字をOFFにする
		_DispSpChrEffectJump( false, _spInfo.TargetCharaIds );
		// フィールドにいる全ユニットのエフェクトをOFFにしておく
		SubmarineModelAllEffectsOnOff( false, _spInfo.TargetCharaIds );
		/* 演出エフェクト */
		var node							= G_Transform.FindChild( "LayerMove/LayerTOP/R3500" );
		// Each failed node or script lookup returns false. SubmarineModelMain then destroys what
		// was created and ends the turn.
		if ( node == null ) {
			return false;
		}
		_spInfo.BgEffect					= new SpSkillEffect<GameObject>( node.gameObject, SpSkillEffectPrefabType.Other, "BG" );
		if ( _spInfo.BgEffect == null ) {
			return false;
		}
		node								= G_Transform.FindChild( "LayerMove/LayerTOP/R4250" );
		if ( node == null ) {
			return false;
		}
		_spInfo.WhiteFadeEffect				= new SpSkillEffect<ColorObject>( node.gameObject, SpSkillEffectPrefabType.Common, "WhiteOut" );
		if ( _spInfo.WhiteFadeEffect == null || _spInfo.WhiteFadeEffect.script == null ) {
			return false;
		}
		// The white flash starts fully transparent. SubmarineModelSneceChange later raises it to 1
		// and fades it back out.
		_spInfo.WhiteFadeEffect.script.alpha	= 0f;
		// The U-boat effect is parented next to the attacker's character transform. Both it and
		// the splash are scaled 1.6 in X and Y.
		_spInfo.UboatEffect					= new SpSkillEffect<SubmarineModelUboat>( _spInfo.atkBall.G_TransChara.parent.gameObject, SpSkillEffectPrefabType.Main );
		if ( _spInfo.UboatEffect == null || _spInfo.UboatEffect.script == null ) {
			return false;
		}
		_spInfo.UboatEffect.localScale		= new Vector3( 1.6f, 1.6f, 1f );
		_spInfo.SplashEffect				= new SpSkillEffect<SubmarineModelSplash>( ParticleEffect.Instance.gameObject, SpSkillEffectPrefabType.Other, "Splash" );
		if ( _spInfo.SplashEffect == null || _spInfo.SplashEffect.script == null ) {
			return false;
		}
		_spInfo.SplashEffect.localScale		= new Vector3( 1.6f, 1.6f, 1f );
		return true;
	}

	/*!
	 @brief フィールドにいる全ユニットのエフェクトを一括でON,OFFにする(SubmarineModel)
	 @param _b ON/OFF
	 @param _ids 対象のユニットID群
	 */
	private void SubmarineModelAllEffectsOnOff( bool _b, params int[] _ids ) {
		// ChrList and G_ChrBall are both indexed directly by unit id. Turning on shows the life
		// gauge, restores the idle animation and restarts the back fire. Turning off reverses each
		// of these.
		foreach( var id in _ids ) {
			var chrStatus		= G_Ring.ChrList[id];
			var chrBall			= G_ChrBall[id];
			// 不透明オーブのEX必殺発動エフをOFF
			chrBall._DispBossFire( _b );
			// 弱点時エフect
			chrBall.SetWeakStatus( _b );
			if ( _b ) {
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

	/*!
	 @brief 巻き込まれたユニットを沈める(SubmarineModel)
	 @param _spInfo 演出情報
	 @param _chrStatus 対象ユニットのステータス
	 */
	private IEnumerator SubmarineModelSnek( SubmarineModelInfo _spInfo, ChrStatus _chrStatus ) {
		// Each target switches to its damage pose, loses its shadow and has its body sprite set to
		// a vertical fill. Over 0.15 s the fill shrinks while the sprite slides down by half its
		// height.
		yield return YieldInstructionCache.WaitForFixedUpdate;
		_chrStatus.SetCharaPat( NIKU_ENUMS.DISPPAT.DMAGE );
		var chrBall			= _chrStatus.chrBall;
		chrBall.SetShadowOFF();
		SubmarineFillSetting( chrBall, true );
		int _alphaCroppedSpriteHeight = chrBall.bodySprite.GetAtlasSprite().height;
		// The end fill crops 70 pixels off the sprite. For a sprite 200 pixels tall this gives 1 -
		// 70/200 = 0.65.
		float endFill		= 1f - 70f / _alphaCroppedSpriteHeight;
		Vector2 endOffset	= Vector2.down * _chrStatus.sizeH * .5f;
		yield return StartCoroutine( Fade.FloatFade( _t => {
			chrBall.bodySprite.fillAmount	= NikuEase.Lerp( 1f, endFill, _t, NikuEase.EASING.Linear );
			chrBall.SetOffsetPos( NikuEase.Lerp( Vector2.zero, endOffset, _t, NikuEase.EASING.Linear ) );
		}, .15f, _isUnscaledTime: false ) );
	}

	/*!
	 @brief 沈む敵にフィルを設定した場合に戻してもよいか(SubmarineModel)
	 @param _chrBall    チャラボール
	 @param _isSet      フィル設定するのか
	 */
	private void SubmarineFillSetting( ChrBall _chrBall, bool _isSet ) {
		// Setting makes the body sprite an inverted vertical fill at full amount, ready for
		// SubmarineModelSnek to shrink it. Clearing refills it and returns it to Sliced with no
		// flip.
		if ( _isSet ) {
			_chrBall.bodySprite.type			= UIBasicSprite.Type.Filled;
			_chrBall.bodySprite.fillAmount		= 1f;
			_chrBall.bodySprite.fillDirection	= UIBasicSprite.FillDirection.Vertical;
			_chrBall.bodySprite.invert			= true;
		} else {
			_chrBall.bodySprite.fillAmount		= 1f;
			_chrBall.bodySprite.type			= UIBasicSprite.Type.Sliced;
			_chrBall.bodySprite.flip			= UIBasicSprite.Flip.Nothing;
		}
	}

	/*!
	 @brief 場面転換(SubmarineModel) 白フラッシュの裏で海の背景とフィルタを切り替える
	 @param _spInfo 演出情報
	 @param _bgDispFlag true:海の背景を出す/false:リングに戻す
	 */
	private IEnumerator SubmarineModelSneceChange( SubmarineModelInfo _spInfo, bool _bgDispFlag ) {
		// The flash jumps to full white, and the filter alpha and sea background are swapped while
		// the screen is covered. After a 0.2 s hold, the white fades out over 0.15 s with QuadIn.
		yield return YieldInstructionCache.WaitForFixedUpdate;
		_spInfo.WhiteFadeEffect.SetActive( true );
		_spInfo.WhiteFadeEffect.script.alpha	= 1f;
		// Entering the sea sets the filter alpha to 0. Returning restores the alpha saved during
		// setup.
		G_instance.G_SprSpFilterMD.alpha		= _bgDispFlag ? 0f : _spInfo.SprSpFilterBaseAlpha;
		_spInfo.BgEffect.SetActive( _bgDispFlag );
		// リングに戻すときだけ、沈めたユニットのフィルとオフセットを戻す
		if ( !_bgDispFlag ) {
			foreach( var chrStatus in _spInfo.TargetCharaList ) {
				SubmarineFillSetting( chrStatus.chrBall, false );
				chrStatus.chrBall.ClrOffsetPos();
			}
		}
		yield return this.WaitForFixedSeconds( .2f );
		yield return StartCoroutine( Fade.FloatFade( _t => {
			_spInfo.WhiteFadeEffect.script.alpha	= NikuEase.Lerp( 1f, 0f, _t, NikuEase.EASING.QuadIn );
		}, .15f, _isUnscaledTime: false ) );
		_spInfo.WhiteFadeEffect.SetActive( false );
	}

	/*!
	 @brief 巻き込まれたユニットを一斉に沈める(SubmarineModel)
	 @param _spInfo 演出情報
	 */
	private IEnumerator SubmarineModelDrown( SubmarineModelInfo _spInfo ) {
		// After a 0.2 s pause, one sinking coroutine starts per target, all running in parallel.
		// The stage finishes only when every one of them has completed.
		yield return this.WaitForFixedSeconds( .2f );
		var coList				= new List<Coroutine>();
		foreach( var chrStatus in _spInfo.TargetCharaList ) {
			coList.Add( StartCoroutine( SubmarineModelSnek( _spInfo, chrStatus ) ) );
		}
		yield return this.WaitForCoroutineGroup( coList );
	}

	/*!
	 @brief 浮上(SubmarineModel)
	 @param _spInfo 演出情報
	 */
	private IEnumerator SubmarineModelRapidFloating( SubmarineModelInfo _spInfo ) {
		// The attacker's own sprite is hidden, and it is placed off screen at x = ±450 (300 × 1.5)
		// at the receiver's height. It starts on the left (-450) when isLeftIn is true.
		yield return YieldInstructionCache.WaitForFixedUpdate;
		_spInfo.atkBall.SetCharaDispOFF();
		Vector3 initPos			= new Vector3( ( _spInfo.isLeftIn ? -300 : 300 ) * 1.5f, _spInfo.rcvPos.y, 1f );
		_spInfo.atkStatus.setNowPos( initPos, false );
		_spInfo.atkBall.SetPos( initPos );
		_spInfo.UboatEffect.script.Setup( _spInfo.isLeftIn );
		SoundManagerUI.Instance.PlaySE( SeId.SE_41 );
		yield return this.WaitForFixedSeconds( .2f );
		Vector3 uboatStartEulerAngles				= Vector3.forward * ( _spInfo.isLeftIn ? SD_HIT_PHOTOSIZE : -SD_HIT_PHOTOSIZE );
		_spInfo.UboatEffect.localEulerAngles		= uboatStartEulerAngles;
		_spInfo.UboatEffect.SetActive( true );
		Vector3 _dir					= ( _spInfo.isLeftIn ? Vector3.right : Vector3.left );
		Vector3 startPos				= _spInfo.atkPos;
		Vector3 endPos					= new Vector3( 0, _spInfo.rcvPos.y, 1f );
		// Moving right always uses a positive turn angle. Moving left uses KMO_TURN_ROT with its
		// own sign.
		float rot						= ( _dir.x > 0 ) ? Mathf.Abs( KMO_TURN_ROT ) : KMO_TURN_ROT;
		var	coList						= new List<Coroutine>();
		// Over 1 s the attacker moves from atkPos to the centre line at x = 0. A wave offset of
		// length 125 is added along the rotated travel direction, and both status and ball are
		// updated each step.
		coList.Add( StartCoroutine( Fade.FloatFade( _t => {
			Vector3 startPos2			= Vector3.Lerp( startPos, endPos, _t );
			Vector3 wavePos				= NikuEase.LerpWave( Vector3.zero, _dir.GetZRotated( rot ) * 125f, _t, NikuEase.EASING.SinOut, NikuEase.EASING.SinOut, 1, 0 );
			Vector3 _trnasPos			= startPos2 + wavePos;
			_spInfo.atkStatus.setNowPos( _trnasPos, true );
			_spInfo.atkBall.SetPos( _trnasPos );
		}, 1f, _isUnscaledTime: false ) ) );
		float widthRate = ( _spInfo.isLeftIn ) ? 20f : -20f;
		_StartSkillOnomatopoeiaPosAssign( widthRate, 85f, 0f, 0f, 1f, 1f );
		_spInfo.SplashEffect.script.Setup(_spInfo.isLeftIn);
		// The splash appears at x = ±260, on the side the U-boat enters from.
		Vector3 splashPos				= new Vector3( _spInfo.isLeftIn ? -260 : 260, _spInfo.rcvPos.y, 1f );
		_spInfo.SplashEffect.localPosition		= splashPos;
		_spInfo.SplashEffect.SetActive( true );
		yield return this.WaitForFixedSeconds( .4f );
		// This tilt fade starts 0.4 s into the 1 s move and lasts 0.5 s, so it ends at about 0.9
		// s. Waiting on the group covers both fades.
		coList.Add( StartCoroutine( Fade.FloatFade( _t => {
			_spInfo.UboatEffect.localEulerAngles	= NikuEase.Lerp( uboatStartEulerAngles, Vector3.zero, _t, NikuEase.EASING.QuadIn );
		}, .5f, _isUnscaledTime: false ) ) );
		yield return this.WaitForCoroutineGroup( coList );
		_spInfo.SplashEffect.SetActive( false );
		SoundManagerUI.Instance.PlaySE( SeId.SE_28 );
	}

	/*!
	 @brief ダメージ(SubmarineModel)
	 @param _spInfo 演出情報
	 */
	private IEnumerator SubmarineModelDamaged( SubmarineModelInfo _spInfo ) {
		// All targets get their life gauge shown again before damage numbers appear.
		yield return YieldInstructionCache.WaitForFixedUpdate;
		// 巻き込まれたユニットのゲージ表示
		foreach( var targetStatus in _spInfo.TargetCharaList ) {
			targetStatus.ShowLifeGaugeIfMyClientEnemy();
		}
		_SetSkillHitEffect( _spInfo.atkId, _spInfo.rcvId, _spInfo.rcvPos, 0.25f, false, false, _spInfo.rcvStatus );
		G_BoundEffect.SetBoundEx( 45.0, 0.55f );
		// The splash fade-in runs unawaited and does not hold up the rest of the stage.
		StartCoroutine( _spInfo.UboatEffect.script.SplashFadeIn() );
		_spInfo.UboatEffect.script.CallTrailEffect();
		Vector3 startPos					= _spInfo.atkPos;
		// The push moves the attacker FA_SHOT_OFSY further in its travel direction over 0.3 s. It
		// runs alongside the damage steps below.
		Vector3 endPos						= _spInfo.atkPos + ( ( _spInfo.isLeftIn ) ? Vector3.right : Vector3.left ) * FA_SHOT_OFSY;
		Coroutine uboatMove					= StartCoroutine( Fade.FloatFade( _t => {
			Vector3 _trnasPos				= Vector3.Lerp( startPos, endPos, _t );
			_spInfo.atkStatus.setNowPos( _trnasPos, true );
			_spInfo.atkBall.SetPos( _trnasPos );
		}, .3f, _isUnscaledTime: false ) );
		_spInfo.SplashEffect.script.Setup(_spInfo.isLeftIn);
		// When entering from the right, the splash x comes from KUMO_POS_MOVERT2X instead of 40.
		Vector3 splashPos				= new Vector3( _spInfo.isLeftIn ? 40 : KUMO_POS_MOVERT2X, _spInfo.rcvPos.y, 1f );
		_spInfo.SplashEffect.localPosition		= splashPos;
		_spInfo.SplashEffect.SetActive( true );
		// The shock-wave damage call uses the receiver position, the same radius of 190 used in
		// setup, and -1.
		ShockWaveHitCheckAndDamageWithAddStatusVs1( _spInfo, _spInfo.rcvPos, 190, -1 );
		// The receiver's skill damage goes through the update call, is shown as a hit, and is
		// added to totalDamage. That total is what spMobAnaStart receives later.
		int skillDamage						= ( int ) GetSkillDmage( _spInfo.rcvId );
		int damage							= ( int ) ACTUAL_SP_UpdateDamageWithAddStatus( _spInfo.rcvId, _spInfo.atkId, skillDamage, -1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST );
		SetHitDmagePos( _spInfo.rcvId, _spInfo.atkId, damage );
		_spInfo.totalDamage					+= damage;
		// Targets that did not survive get their sprite reset to sliced here, rather than waiting
		// for the scene change back.
		foreach( var targetStatus in _spInfo.TargetCharaList ) {
			if ( !isChrAlive( targetStatus.getChrid() ) ) {
				SubmarineFillSetting( targetStatus.chrBall, false );
			}
		}
		// Yielding on the push coroutine makes this stage last at least until the 0.3 s push ends.
		yield return uboatMove;
	}

	/*!
	 @brief サブマリンが前進(SubmarineModel)
	 @param _spInfo 演出情報
	 */
	private IEnumerator SubmarineModelAdvance( SubmarineModelInfo _spInfo ) {
		// Over 0.4 s with CircuIn the attacker accelerates to x = ±750 (300 × 2.5), on the side
		// away from where it entered. After a further 0.35 s the U-boat effect is hidden.
		yield return YieldInstructionCache.WaitForFixedUpdate;
		Vector3 startPos		= _spInfo.atkPos;
		Vector3 endPos			= new Vector3( ( ( _spInfo.isLeftIn ) ? 300 : -300 ) * 2.5f, _spInfo.rcvPos.y, 1f );
		yield return StartCoroutine( Fade.FloatFade( _t => {
			Vector3 _trnasPos	= NikuEase.Lerp( startPos, endPos, _t, NikuEase.EASING.CircuIn );
			_spInfo.atkStatus.setNowPos( _trnasPos, true );
			_spInfo.atkBall.SetPos( _trnasPos );
		}, .4f, _isUnscaledTime: false ) );
		yield return this.WaitForFixedSeconds( .35f );
		_spInfo.UboatEffect.SetActive( false );
	}

	/*!
	 @brief もとの場所に戻る(SubmarineModel)
	 @param _spInfo 演出情報
	 */
	private IEnumerator SubmarineModelReturn( SubmarineModelInfo _spInfo ) {
		// The attacker reappears at its initial position, raised 1000 units by an offset. It drops
		// to zero offset over 0.3 s with QuadIn while its shadow scales in at the same time.
		yield return YieldInstructionCache.WaitForFixedUpdate;
		_spInfo.atkStatus.setNowPos( _spInfo.atkInitialPos );
		_spInfo.atkBall.SetPos( _spInfo.atkInitialPos );
		_spInfo.atkBall.SetOffsetPos( Vector2.up * 1000f );
		_spInfo.atkBall.SetCharaDispON();
		StartCoroutine( _spInfo.atkBall.ShadowScaleIn( .3f, 0 ) );
		yield return StartCoroutine( Fade.FloatFade( _t => {
			_spInfo.atkBall.SetOffsetPos( Vector2.up * NikuEase.Lerp( 1000f, 0f, _t, NikuEase.EASING.QuadIn ) );
		}, .3f, _isUnscaledTime: false ) );
	}

	/*!
	 @brief Asset破棄(SubmarineModel)
	 @param _spInfo 演出情報
	 */
	private void SubmarineModelAssetDestroy( SubmarineModelInfo _spInfo ) {
		// All four effects are destroyed. This runs both on the normal exit and when setup fails
		// partway.
		_spInfo.BgEffect.SafeDestroy();
		_spInfo.WhiteFadeEffect.SafeDestroy();
		_spInfo.UboatEffect.SafeDestroy();
		_spInfo.SplashEffect.SafeDestroy();
	}

	/*!
	 @brief サブマリン2Model演出終了(SubmarineModel)
	 @param _spInfo 演出情報
	 */
	private IEnumerator SubmarineModelExit( SubmarineModelInfo _spInfo ) {
		yield return YieldInstructionCache.WaitForFixedUpdate;
		// The zoom-out starts first and is awaited last, so all restoration happens while the
		// camera moves.
		var camera			= StartCoroutine( RingCamera.Instance.zoomOutCoroutine( .25f ) );
		SubmarineModelAssetDestroy( _spInfo );
		_DispSpChrEffectJump( true, _spInfo.TargetCharaIds );
		// The attacker's effects come back on unconditionally. A target's effects, pose and shadow
		// return only if it is still alive.
		SubmarineModelAllEffectsOnOff( true, _spInfo.atkId );
		foreach( var chrStatus in _spInfo.TargetCharaList ) {
			int id				= chrStatus.getChrid();
			if ( isChrAlive( id ) ) {
				var chrBall		= chrStatus.chrBall;
				chrStatus.SetCharaPat( NIKU_ENUMS.DISPPAT.WAIT );
				chrBall.SetShadowON();
				SubmarineModelAllEffectsOnOff( true, id );
			}
		}
		yield return camera;
	}

	/*!
	 @brief トリプルビーフケーキを実行する
	 */
	public void PhaseSPTripleBeefcake() {
		// This public entry point only starts the coroutine. The phase status is set at the end of
		// that coroutine.
		StartCoroutine( _PhaseSPTripleBeefcake() );
	}

	private IEnumerator _PhaseSPTripleBeefcake() {
		var	execInfo = new TripleBeefcakeInfo();
		execInfo.Initialize( G_SklUseID, G_SklHitID );
		// The weak-hit result and the skill damage are computed once up front. The back-breaker
		// hit uses them later.
		execInfo.isWeakHit		= ChkHitWeak(G_SklHitID, G_SklUseID);
		execInfo.skillDamage	= GetSkillDamageWeakCheck(G_SklHitID, execInfo.isWeakHit);

		StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VS1, true);
		// Every unit except the attacker and the receiver is dropped behind the filter. The code
		// then waits one frame before effects are attached.
		CommonDropOtherToFilterBack( execInfo, new List<ChrStatus> { execInfo.atkStatus, execInfo.rcvStatus } );
		yield return YieldInstructionCache.WaitForEndOfFrame;

		// A blue after-image follows the attacker at render queue 3600. It is stopped after the
		// backflip and destroyed only after the attacker has jumped home.
		var afterImage			= new SpSkillEffect<CommonAfterImage>( BulletManager.Instance.gameObject, SpSkillEffectPrefabType.Common, "AfterImage" );
		afterImage.script.Initialize( execInfo.atkStatus );
		afterImage.script.AfterImageColor	= Color.blue;
		afterImage.script.RenderQueue		= 3600;
		afterImage.SetActive( true );
		afterImage.script.Play();

		// ①構える
		yield return _TripleBeefcake_Preparation	 ( execInfo );
		// ②持ち上げ
		yield return _TripleBeefcake_LiftEnemy		( execInfo );
		// ③反らす
		yield return this.WaitForFixedSeconds( .2f );
		yield return _TripleBeefcake_BowBackBreaker	( execInfo );
		// ④・①'振り下ろし
		yield return this.WaitForFixedSeconds( .3f );
		yield return _TripleBeefcake_GoryEspecialHold( execInfo );
		// ⑤降ろす
		yield return this.WaitForFixedSeconds( .2f );
		yield return StartToEndCutinCo();
		yield return this.WaitForFixedSeconds( .2f );
		yield return _TripleBeefcake_Backflip		( execInfo );

		afterImage.script.Stop( false );
		// This final update passes 0 as the damage value. Its result is the only amount added to
		// totalDamage before the ad coroutine receives it.
		int dmg		= ( int ) ACTUAL_SP_UpdateDamageWithAddStatus( execInfo.rcvId, G_SklUseID, 0, 0, NIKU_ENUMS.HIT_COUNT_TYPE.LAST );
		execInfo.totalDamage	+= dmg;
		SetHitDmagePos( execInfo.rcvId, execInfo.atkId, 0 );

		// モバゲーの広告SP
		yield return StartCoroutine( spMobAnaStart( execInfo.totalDamage ) );

		// The attacker jumps back to its initial position. Cleanup waits until the ball reports it
		// is ready again.
		execInfo.atkBall.SetCommonJumpTurnTo( execInfo.atkInitialPos, 200, 2.5f );
		yield return execInfo.atkBall.WaitForConfReady();

		afterImage.SafeDestroy();
		_TripleBeefcake_Cleanup		 ( execInfo );

		SetPhaseSts( PHASE_STS.TURNEND );
	}

	/*!
	 @brief 1.準備・移動中
	 @param execInfo	スキル実行用の情報群
	 */
	private IEnumerator _TripleBeefcake_Preparation( TripleBeefcakeInfo execInfo ) {
		// The receiver's damage animation is stopped and sorting is turned off. The code then
		// waits a frame and for the receiver to be ready before effects are hidden.
		execInfo.rcvBall.StopDamagedAnim();
		SortFlag								= false;
		yield return YieldInstructionCache.WaitForEndOfFrame;
		yield return execInfo.rcvBall.WaitForConfReady();
		execInfo.atkStatus.ToggleAllEffects( false, execInfo.AtkParams );
		execInfo.atkBall.BackFireOFF();
		execInfo.rcvStatus.ToggleAllEffects( false );
		// The attacker draws above the receiver (700 over 600) during the approach. The lift stage
		// swaps these priorities.
		execInfo.atkBall.SetPriority( 700 );
		execInfo.rcvBall.SetPriority( 600 );
		// ズーム
		RingCamera.ZoomINCHR( execInfo.rcvId, execInfo.atkId );
		yield return this.WaitForFixedSeconds( .25f );
	}

	/*!
	 @brief 2.持ち上げ
	 @param execInfo	スキル実行用の情報群
	 */
	private IEnumerator _TripleBeefcake_LiftEnemy( TripleBeefcakeInfo execInfo ) {
		// The attacker stands beside the receiver, at a distance equal to their two sizes, on the
		// side set by DirectionMod. For example, atkSize 40, rcvSize 30, receiver at (100, 0) and
		// DirectionMod 1 put the attacker at (30, 0).
		float distance		= execInfo.atkSize + execInfo.rcvSize;
		Vector2 rcvOriginPos	= execInfo.rcvStatus.nowpos2;
		Vector2 atkOriginPos	= rcvOriginPos + Vector2.left * distance * execInfo.DirectionMod;	// 攻撃者は受け側の左にいる

		execInfo.atkBall.SetCommonJumpTo( atkOriginPos, 100, 2.5f );
		yield return execInfo.atkBall.WaitForConfReady();

		// ピボットを敵の下に来るように攻撃者を前傾させる
		yield return Fade.FloatFade( _t => {
			float angle					= NikuEase.Lerp( 0, -45, _t, NikuEase.EASING.QuadOut ) * execInfo.DirectionMod;
			execInfo.atkBall.SetOffsetRotZ( angle );
			float offsetX				= NikuEase.Lerp( 0, execInfo.atkSize, _t, NikuEase.EASING.QuadOut ) * execInfo.DirectionMod;
			execInfo.atkBall.SetOffsetPos( Vector2.right * offsetX );
		}, 0.3f, _isUnscaledTime: false );
		// 敵はピボットに載っているようになる
		Vector2 rcvLiftedPos	= atkOriginPos + Vector2.down * execInfo.atkSize / 2;
		execInfo.atkBall.SetPriority( 600 );
		execInfo.rcvBall.SetPriority( 700 );
		// In one 0.3 s fade the attacker straightens up while the receiver moves onto it, turns 90
		// degrees and is offset down by its own size.
		yield return Fade.FloatFade( _t => {
			// 攻撃者を起こす
			float angle					= NikuEase.Lerp( -45, 0, _t, NikuEase.EASING.QuadOut ) * execInfo.DirectionMod;
			execInfo.atkBall.SetOffsetRotZ( angle );
			float offsetX				= NikuEase.Lerp( execInfo.atkSize, 0, _t, NikuEase.EASING.QuadOut ) * execInfo.DirectionMod;
			execInfo.atkBall.SetOffsetPos( Vector2.right * offsetX );
			// 受け手の座標を移動させる
			Vector2 nowpos2			= NikuEase.Lerp( rcvOriginPos, rcvLiftedPos, _t, NikuEase.EASING.QuadOut );
			execInfo.rcvStatus.setNowPos( nowpos2 );
			execInfo.rcvBall.SetPos( nowpos2 );
			// 受け手を横転させる
			float rcvAngle			= NikuEase.Lerp( 0, 90, _t, NikuEase.EASING.QuadOut ) * execInfo.DirectionMod;
			execInfo.rcvBall.SetOffsetRotZ( rcvAngle );
			float offsetY			= NikuEase.Lerp( 0, -execInfo.rcvSize, _t, NikuEase.EASING.QuadOut );
			execInfo.rcvBall.SetOffsetPos( Vector2.up * offsetY );
		}, 0.3f, _isUnscaledTime: false );
	}

	/*!
	 @brief 3.反らす
	 @param execInfo	スキル実行用の情報群
	 */
	private IEnumerator _TripleBeefcake_BowBackBreaker( TripleBeefcakeInfo execInfo ) {
		// 溜める
		yield return Fade.FloatFade( _t => {
			// Y軸だけ縮める
			float scaleY			= NikuEase.Lerp( 1f, 0.5f, _t, NikuEase.EASING.QuadOut );
			// The attacker squashes vertically to half height over 0.2 s. The downward offset is
			// atkSize × (1 - scaleY), which is 20 when atkSize is 40 and scaleY is 0.5.
			execInfo.atkBall.SetBodyOnlyScale( new Vector2( 1f, scaleY ) );
			float offsetY			= execInfo.atkSize * (1 - scaleY);
			execInfo.atkBall.SetOffsetPos( Vector2.down * offsetY );
		}, 0.2f, _isUnscaledTime: false );
		// ダメージポーズ
		execInfo.rcvStatus.SetCharaPat( NIKU_ENUMS.DISPPAT.DMAGE );
		execInfo.rcvBall.ChgChrIdleOFF();
		// 溜める
		yield return Fade.FloatFade( _t => {
			// Y軸だけ縮める
			float scaleY			= NikuEase.Lerp( 0.5f, 0.75f, _t, NikuEase.EASING.Linear );
			execInfo.atkBall.SetBodyOnlyScale( new Vector2( 1f, scaleY ) );
			float offsetY			= execInfo.atkSize * (1 - scaleY);
			execInfo.atkBall.SetOffsetPos( Vector2.down * offsetY );
			// パーツのみ起こす
			float rcvAngle			= NikuEase.Lerp( 0, 15, _t, NikuEase.EASING.Linear ) * execInfo.DirectionMod;
			execInfo.rcvBall.SetHeadOnlyAngle( -rcvAngle );
			execInfo.rcvBall.SetBodyOnlyAngle( rcvAngle );
		}, 0.1f, _isUnscaledTime: false );
		// ガタガタブレイクする
		yield return Fade.FloatFade( _t => {
			// 上下に振れる
			float offsetX			= NikuEase.LerpWave( -5, 5, _t, NikuEase.EASINGWAVE.LinearWave, 40, 0.25f );
			execInfo.atkBall.SetOffsetPos( Vector2.down * execInfo.atkSize / 2 + Vector2.right * offsetX );
			execInfo.rcvBall.SetOffsetPos( Vector2.down * execInfo.rcvSize + Vector2.right * offsetX );
		}, 1.2f, _isUnscaledTime: false );
		// ヒット効果
		_StartSkillOnomatopoeia( execInfo.rcvId, 0f, -120.0f );
		HitStop.Instance.SetHitStop( G_SklUseID, NIKU_ENUMS.HITTYPE.SKILL );
		// The hit effect is placed below the receiver by its size, where the receiver's offset has
		// put it. The weak-hit flag computed at the start is passed here.
		_SetSkillHitEffect( execInfo.atkId, execInfo.rcvId, execInfo.rcvStatus.nowpos2 + Vector2.down * execInfo.rcvSize, 0.25f, false, execInfo.isWeakHit, execInfo.atkStatus );
		SoundManagerUI.Instance.PlaySE( SeId.SE_30 );
		G_BoundEffect.SetBoundEx( 80.0f , 0.2f );
		// ダメージ処理
		int iDmg = ( int ) BKUP_SP_UpdateDmage( execInfo.rcvId, execInfo.atkId, execInfo.skillDamage, 4,
			NIKU_ENUMS.HIT_COUNT_TYPE.LAST );
		SetHitDmagePos( execInfo.rcvId, execInfo.atkId, iDmg );
		execInfo.rcvBall.ChgChrIdleOFF();
		// ダメージヒット由来のスケールにモーフィング
		yield return Fade.FloatFade( _t => {
			// Y軸だけ縮める
			float scaleY			= NikuEase.Lerp( 0.75f, 1f, _t, NikuEase.EASING.BackOut );
			execInfo.atkBall.SetBodyOnlyScale( new Vector2( 1f, scaleY ) );
			float offsetY			= execInfo.atkSize * (1 - scaleY);
			execInfo.atkBall.SetOffsetPos( Vector2.down * offsetY );
			// パーツのみ元に戻す
			float rcvAngle			= NikuEase.Lerp( 15, 30, _t, NikuEase.EASING.BackOut ) * execInfo.DirectionMod;
			execInfo.rcvBall.SetHeadOnlyAngle( -rcvAngle );
			execInfo.rcvBall.SetBodyOnlyAngle( rcvAngle );
		}, 0.2f, _isUnscaledTime: false );
		// 飛んでいく
		Vector2 rcvOriginPos	= execInfo.rcvStatus.nowpos2;
		// The landing point is the attacker's position moved by both sizes against DirectionMod,
		// which is opposite the side the receiver started on. With the example numbers it is (-40,
		// 0).
		Vector2 rcvEndPos		= execInfo.atkStatus.nowpos2 + Vector2.left * execInfo.DirectionMod * (execInfo.atkSize + execInfo.rcvSize);
		yield return Fade.FloatFade( _t => {
			// パーツのみ元に戻す
			float rcvAngle			= NikuEase.Lerp( 30, 0, _t, NikuEase.EASING.BounceOut ) * execInfo.DirectionMod;
			execInfo.rcvBall.SetHeadOnlyAngle( -rcvAngle );
			execInfo.rcvBall.SetBodyOnlyAngle( rcvAngle );
			// 受け手の座標を移動させる
			Vector2 nowpos2			= NikuEase.Lerp( rcvOriginPos, rcvEndPos, _t, NikuEase.EASING.QuadOut );
			execInfo.rcvStatus.setNowPos( nowpos2 );
			execInfo.rcvBall.SetPos( nowpos2 );
			// 受け手を回転させる
			float rcvAngleZ			= NikuEase.Lerp( 90, 450, _t, NikuEase.EASING.QuadOut ) * execInfo.DirectionMod;
			execInfo.rcvBall.SetOffsetRotZ( rcvAngleZ );
			// 受け手を上に投げ飛ばす
			float offsetY			= NikuEase.LerpWave( -execInfo.rcvSize, execInfo.rcvSize * 1, _t, NikuEase.EASING.QuadOut, NikuEase.EASING.BounceOut, 1, 0 );
			execInfo.rcvBall.SetOffsetPos( Vector2.up * offsetY );
		}, KUMO_SPD_WAIT, _isUnscaledTime: false );
	}
}
