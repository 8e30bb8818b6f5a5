/*
 * Two special-skill sequences for the battle sequencer, each driven by Unity coroutines. The
 * smell-temptation steps create a smell effect and a question-mark effect, then pull the receiver
 * toward the attacker. They then lift and drop the receiver with a vibration and a marker, apply
 * damage, knock the receiver down, and finish in TemptationSmellExit. The judgment-penalty
 * sequence is driven by JudgmentPenaltyKaiMain, which runs setup, several staged animations, a
 * cut-in, damage and a pose change in a fixed order, then calls JudgmentPenaltyKaiExit. Each
 * sequence keeps its ids, positions, statuses and effect objects in a per-skill info object. Each
 * exit method destroys the effects, restores ring effects, clears performance flags and sets the
 * phase to TURNEND.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using NORVIRIX;
using Beltelio;

/// <summary>
/// バトルパートの進行用 SEQ
/// 1戦が始まる前に設定等をおこない、1戦の流れをやり、終わったら片付け。
/// </summary>
public partial class SeqBattle : UIBase
{
/********** his/her specific process ***********/

	/// <summary>臭い誘惑</summary>
	private bool TemptationSmellCreateEffect( TemptationSmellInfo _sklInfo )
	{
		// エフェクトの生成
		_sklInfo.SmellEffect = new SpSkillEffect<SmellEffect>( ParticleEffect.Instance.gameObject, SpSkillEffectPrefabType.Main );
		// With no script on the main smell effect this returns false before positioning it, so
		// HatenaEffect is not created on this path.
		if( _sklInfo.SmellEffect.script == null )
		{
			return false;
		}
		_sklInfo.SmellEffect.localPosition = _sklInfo.atkPos;
		// Rotates about Z by the angle GetPoint2AngF gives for the receiver and attacker
		// positions, plus 90 degrees.
		_sklInfo.SmellEffect.localEulerAngles = Vector3.forward * ( NikuMath.GetPoint2AngF( _sklInfo.rcvPos, _sklInfo.atkPos ) + 90f );
		_sklInfo.HatenaEffect = new SpSkillEffect<GameObject>( ParticleEffect.Instance.gameObject, SpSkillEffectPrefabType.Other, "Hatena" );

		return true;
	}

	/// <summary>
	/// 臭い誘惑終了時の処理 
	/// </summary>
	private void TemptationSmellExit( TemptationSmellInfo _sklInfo )
	{
		// Teardown order: both effects are destroyed first, then the chibi jump display and the
		// attacker's ring effects are turned back on.
		_sklInfo.SmellEffect.SafeDestroy();
		_sklInfo.HatenaEffect.SafeDestroy();
		_DispSpChrEffectJump( true, _sklInfo.atkId, _sklInfo.rcvId );

		TemptationSmellAllEffectsOnOff( true, _sklInfo.atkId );

		// Clears the two performance flags that TemptationSmellRcvToAtttract sets when the pull
		// starts.
		_sklInfo.atkStatus.clrStatusFlag( ChrStatus.STATUSFLAG.ATK_SP_PERFORMANCE );
		_sklInfo.rcvStatus.clrStatusFlag( ChrStatus.STATUSFLAG.RCV_SP_PERFORMANCE );

		// 討伐対象はこの
		if( isChrAlive( _sklInfo.rcvId ) )
		{
			// Only a living receiver gets its rotation offset cleared, its wait pattern back, the
			// shadow hidden in TemptationSmellDispQuestion shown again and its ring effects
			// re-enabled; the attacker's effects were restored above unconditionally.
			_sklInfo.rcvBall.ClearOffsetRotZ();
			_sklInfo.rcvStatus.SetCharaPat( NIKU_ENUMS.DISPPAT.WAIT );
			_sklInfo.rcvBall.DispShadow( true );

			TemptationSmellAllEffectsOnOff( true, _sklInfo.rcvId );
		}


		// The status change is applied before the phase moves to TURNEND, so the turn ends last.
		SetStatusChange( _sklInfo, _sklInfo.atkId );
		SetPhaseSts( PHASE_STS.TURNEND );
	}

	/// <summary>臭い誘惑：リング上のエフェクト切り替え</summary>
	private void TemptationSmellAllEffectsOnOff( bool _b, params int[] _ids )
	{
		// Each id indexes both G_ChrBall and G_Ring.ChrList, so every id passed must be valid in
		// both collections.
		foreach( int id in _ids )
		{
			ChrBall			chrBall	= G_ChrBall[ id ];
			ChrStatus		stat	= G_Ring.ChrList[ id ];

			chrBall.ControlCharacterIdling( _b );
			stat.ControlLifeGaugeIfMyClientEnemy( _b );
			chrBall.DispBackFire( _b );
			chrBall._DispBossFire( _b );
		}
	}

	/// <summary>初めのエフェクト</summary>
	private IEnumerator TemptationSmellStartEffect( TemptationSmellInfo _sklInfo )
	{
		// 微調整用の一区切り
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// 距離を求める
		float rcvDistance = ( (Vector2)_sklInfo.rcvPos - (Vector2)_sklInfo.atkPos ).magnitude;

		// オノマトペ生成
		_StartSkillOnomatopoeia( _sklInfo.atkId, 100f, 100f );
		// The distance computed above uses only x and y through the Vector2 casts; for example an
		// attacker at (0,0) and receiver at (300,400) gives 500, which sizes the start animation.
		SoundManagerUI.Instance.PlaySE( SeId.SE_36 );
		
		// エフェクトの処理と同時に臭い処理
		_sklInfo.SmellEffect.SetActive( true );
		// Waits until the smell start animation finishes before this step ends.
		yield return StartCoroutine( _sklInfo.SmellEffect.script.SmellEffectStartAnimation( rcvDistance ) );
	}

	/// <summary>引き寄せ開始</summary>
	private IEnumerator TemptationSmellRcvToAtttract( TemptationSmellInfo _sklInfo )
	{

		// 微調整
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// ステータスの記載をスキル使用へ変更
		G_BoundEffect.SetBoundEndless(5.0);
		// The bound effect runs endless from here until SetBoundFinish at the end of this method.
		_sklInfo.atkStatus.setStatusFlag( ChrStatus.STATUSFLAG.ATK_SP_PERFORMANCE );
		_sklInfo.rcvStatus.setStatusFlag( ChrStatus.STATUSFLAG.RCV_SP_PERFORMANCE );


		// 引き寄せ開始
		Vector3 stPos = _sklInfo.rcvPos;
		// The stand point is StandDistance beside the attacker, on the left when TargetLeftFlg is
		// set; e.g. attacker at (100,0,0) with StandDistance 80 and the flag set gives (20,0,0).
		Vector3 edPos = _sklInfo.atkPos + ( _sklInfo.TargetLeftFlg ? Vector3.left : Vector3.right ) * _sklInfo.StandDistance;

		// The 0.5 s linear pull is started but not awaited, so it runs while the smell end
		// animation plays.
		Coroutine rcvMoveCo = StartCoroutine( Fade.FloatFade( ( _t ) =>
		{
			_sklInfo.rcvStatus.setNowPos( NikuEase.Lerp( stPos, edPos, _t, NikuEase.EASING.Linear ) );
		}, 0.5f ) );

		// 引き寄せ終了まで待機
		yield return StartCoroutine( _sklInfo.SmellEffect.script.SmellEffectEndAnimation() );
		// Both the end animation and the pull must finish before the smell effect is hidden and
		// the bound effect stops.
		yield return rcvMoveCo;

		// エフェクトの破棄
		_sklInfo.SmellEffect.SetActive( false );
		G_BoundEffect.SetBoundFinish();
		// Coroutine ends here; the caller continues once both waits above are done.
		yield break;
	}

	/// <summary>マーカー表示 + ダウン揺れ開始</summary>
	private IEnumerator TemptationSmellDispQuestion( TemptationSmellInfo _sklInfo )
	{
		// 微調整
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// 影消し
		_sklInfo.rcvBall.DispShadow( false );

		// 接近
		Vector3 stPos = _sklInfo.rcvPos;
		// First leg: a 0.15 s linear approach to half the attacker's size above the attacker;
		// atkSize 200 puts it 100 units above atkPos.
		Vector3 edPos = _sklInfo.atkPos + Vector3.up * _sklInfo.atkSize * 0.5f;
		yield return StartCoroutine( Fade.FloatFade( ( _t ) =>
		{
			_sklInfo.rcvStatus.setNowPos( NikuEase.Lerp( stPos, edPos, _t, NikuEase.EASING.Linear ) );
		}, 0.15f ) );

		// 打ち上げ
		stPos = _sklInfo.rcvPos;
		// rcvPos is read again before each leg; this leg rises to MIXER_SCA_UP_MOVE times atkSize
		// above the attacker with SinOut easing.
		edPos = _sklInfo.atkPos + Vector3.up * _sklInfo.atkSize * MIXER_SCA_UP_MOVE;
		yield return StartCoroutine( Fade.FloatFade( ( _t ) =>
		{
			_sklInfo.rcvStatus.setNowPos( NikuEase.Lerp( stPos, edPos, _t, NikuEase.EASING.SinOut ) );
		}, 0.3f ) );

		// ビビらせる
		yield return this.WaitForFixedSeconds( 0.3f );

		// 急降下
		stPos = _sklInfo.rcvPos;
		// Drop to 0.3 times atkSize above the attacker in 0.075 s with QuadIn easing, so it speeds
		// up toward the end.
		edPos = _sklInfo.atkPos + Vector3.up * _sklInfo.atkSize * 0.3f;
		yield return StartCoroutine( Fade.FloatFade( ( _t ) =>
		{
			_sklInfo.rcvStatus.setNowPos( NikuEase.Lerp( stPos, edPos, _t, NikuEase.EASING.QuadIn ) );
		}, 0.075f ) );

		// 体の振動アニメーションへ
		Coroutine rcvChrVibeCo = StartCoroutine( _sklInfo.rcvBall.SetCharaVibeTime( 1.2f, 0.4f ) );

		// ビビる
		yield return this.WaitForFixedSeconds( 0.4f );

		// 振り返る
		float edHeadAngle = 15f;
		yield return StartCoroutine( Fade.FloatFade( ( _t ) =>
		{
			// The head turns from 0 to 15 degrees over 0.2 s.
			_sklInfo.rcvBall.SetHeadOnlyAngle( NikuEase.Lerp( 0, edHeadAngle, _t ) );
		}, 0.2f ) );

		// 振り返った
		yield return this.WaitForFixedSeconds( 0.2f );

		// ？エフェクト表示
		_sklInfo.HatenaEffect.localPosition = _sklInfo.rcvPos + new Vector3( 50f, 50f, 0f );
		// The question mark is placed 50 units right and 50 up from the receiver's position at
		// this moment.
		_sklInfo.HatenaEffect.SetActive( true );

		// 小刻みアニメーション終了まで
		yield return rcvChrVibeCo;
		// Reached only after the vibration coroutine started above has finished.
		yield break;
	}

	/// <summary>ダメージ更新と振り向きかえったH演出</summary>
	private void TemptationSmellUpdateDamage( TemptationSmellInfo _sklInfo )
	{
		// はちきれる処理
		bool isHitWeak = ChkHitWeak( _sklInfo.rcvId, _sklInfo.atkId, -1 );
		// The weak-point result decides the single-hit damage; -1 is passed as the third argument
		// of ChkHitWeak.
		int oneHitSkillDamage = GetSkillDamageWeakCheck( _sklInfo.rcvId, isHitWeak );

		G_BoundEffect.SetBoundEx( 60d, 0.5f );
		SoundManagerUI.Instance.PlaySE( SeId.SE_20 );
		_SetSkillHitEffect( _sklInfo.atkId, _sklInfo.rcvId, _sklInfo.rcvPos, 0.25f, false, isHitWeak, _sklInfo.atkStatus );
		_sklInfo.rcvStatus.SetCharaPat( NIKU_ENUMS.DISPPAT.DMAGE );

		// 与ダメージ表示
		_sklInfo.totalDamage = (int)BKUP_SP_UpdateDmage( _sklInfo.rcvId, _sklInfo.atkId, oneHitSkillDamage, (int)_GetSkillHitNum(), NIKU_ENUMS.HIT_COUNT_TYPE.LAST );
		SetHitDmagePos( _sklInfo.rcvId, _sklInfo.atkId, _sklInfo.totalDamage );
	}

	/// <summary>ダウンダメージ処理</summary>
	private IEnumerator TemptationSmellRcvDown( TemptationSmellInfo _sklInfo )
	{
		// 微調整
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// 首を振らない
		_sklInfo.rcvBall.ClearHeadTrnRot();

		// ダウン移動
		Vector3 stPos = _sklInfo.rcvPos;
		// The down target is two attacker sizes beside the attacker, to the right when RingLeftFlg
		// is set; atkSize 100 gives atkPos + (200,0,0).
		Vector3 edPos = _sklInfo.atkPos + ( _sklInfo.RingLeftFlg ? Vector3.right : Vector3.left ) * ( _sklInfo.atkSize * 2f );
		Vector2 jumpPos = Vector2.up * 100f;
		// 450 degrees is a full turn plus a quarter, negated when RingLeftFlg is set;
		// TemptationSmellExit clears this rotation offset only for a living receiver.
		float edAngle = ( 360f + 90f ) * ( _sklInfo.RingLeftFlg ? -1f : 1f );

		yield return StartCoroutine( Fade.FloatFade( ( _t ) =>
		{
			_sklInfo.rcvStatus.setNowPos( NikuEase.Lerp( stPos, edPos, _t ) );
			// The jump offset follows a QuadOutIn wave peaking at 100 units up while the body
			// slides and spins over the same 0.35 s.
			_sklInfo.rcvBall.SetOffsetPos( (Vector2)NikuEase.LerpWave( Vector3.zero, (Vector3)jumpPos, _t, NikuEase.EASINGWAVE.QuadOutInWave ) );
			_sklInfo.rcvBall.SetOffsetRotZ( NikuEase.Lerp( 0f, edAngle, _t ), false );
		}, 0.35f ) );

		// ダメージ表示
		ACTUAL_SP_UpdateDamageWithAddStatus( _sklInfo.rcvId, _sklInfo.atkId, 0, 0, NIKU_ENUMS.HIT_COUNT_TYPE.LAST );
		SetHitDmagePos( _sklInfo.rcvId, _sklInfo.atkId, 0 );

		// ステータス更新
		if( isDownDead( _sklInfo.rcvId ) )
		{
			// Marks the receiver as down-dead only when isDownDead holds after the update.
			_sklInfo.rcvStatus.setStatusFlag( ChrStatus.CHR_USESTS_DOWNDEAD );
		}
		yield break;
	}

/********** general process ***********/
	/// <summary>審判の反則行為裁き</summary>
	public void PhaseSP_JudgmentPenaltyKai()
	{
		// Starts the whole sequence as a coroutine and returns at once.
		StartCoroutine( JudgmentPenaltyKaiMain() );
	}

	private IEnumerator JudgmentPenaltyKaiMain()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// All later steps share this one info object built from the current skill user and hit
		// ids.
		JudgmentPenaltyKaiInfo sklInfo = new JudgmentPenaltyKaiInfo( G_SklUseID, G_SklHitID );
		if( !JudgmentPenaltyKaiSetup( sklInfo ) )
		{
			// Exit still runs on a failed setup, so the phase reaches TURNEND and the ring effects
			// are turned back on.
			JudgmentPenaltyKaiExit( sklInfo );
			yield break;
		}

		// 専用演出
		yield return StartCoroutine( JudgmentPenaltyKaiMoveStart( sklInfo ) );
		yield return StartCoroutine( JudgmentPenaltyKaiBalance( sklInfo ) );
		yield return StartCoroutine( JudgmentPenaltyKaiAttackJump( sklInfo ) );
		yield return StartCoroutine( JudgmentPenaltyKaiGraspHand( sklInfo ) );
		// The skill cut-in plays between the grasp and the ring fall, with null arguments.
		yield return StartCoroutine( StartToEndCutinCo( null, null, null ) );		// スキルカットインを指定時間で表示
		yield return StartCoroutine( JudgmentPenaltyKaiFallRing( sklInfo ) );
		
		// Damage is applied before the 0.5 s pause; the pose change and the animation fed with
		// totalDamage then run together.
		JudgmentPenaltyKaiDamage( sklInfo );
		yield return this.WaitForFixedSeconds( 0.5f );

		List<Coroutine> coList = new List<Coroutine>();
		coList.Add( StartCoroutine( JudgmentPenaltyKaiPoseChange( sklInfo ) ) );
		coList.Add( StartCoroutine( spMobAnaStart( sklInfo.totalDamage ) ) );
		// Exit runs only after this wait on both coroutines in the group returns.
		yield return this.WaitForCoroutineGroup( coList );

		// 解放
		JudgmentPenaltyKaiExit( sklInfo );
	}

	/// <summary>審判の反則行為裁き：初期設定</summary>
	private bool JudgmentPenaltyKaiSetup( JudgmentPenaltyKaiInfo _spInfo )
	{
		// The phase becomes SKLEXECWAIT before resources load; on failure Exit moves it on to
		// TURNEND.
		SetPhaseSts( PHASE_STS.SKLEXECWAIT );

		if( !JudgmentPenaltyKaiResourceSetup( _spInfo ) )
		{
			// On failure none of the basic settings below are applied.
			return false;
		}

		// 基本設定
		_spInfo.atkStatus.SetCharaPat( NIKU_ENUMS.DISPPAT.WAIT );
		_spInfo.atkStatus.setMoveSpd( 0 );
		_spInfo.atkBall.ClearOffsetRotZ();
		// The weak-point check and damage are computed once here and kept in the info object.
		_spInfo.isHitWeak = ChkHitWeak( _spInfo.rcvId, _spInfo.atkId, -1 );					// 弱点判定
		_spInfo.oneHitSkillDamage = GetSkillDamageWeakCheck( _spInfo.rcvId, _spInfo.isHitWeak );

		StartSP( NIKU_ENUMS.SP_STARTMODE.MODE1VS1 );

		// リソース設定
		_spInfo.atkLife.DispDamageAnime( false );
		_spInfo.rcvLife.DispDamageAnime( false );

		// These two displays are turned off here and turned back on in JudgmentPenaltyKaiExit.
		_DispSpChrEffectJump( false, _spInfo.atkId, _spInfo.rcvId );							// 演出チビキャラジャンプは非表示
		JudgmentPenaltyKaiChangeEffect( false, _spInfo.atkId, _spInfo.rcvId );					// リング上のエフェクトOFF
		return true;
	}

	/// <summary>審判の反則行為裁き：リソース設定</summary>
	private bool JudgmentPenaltyKaiResourceSetup( JudgmentPenaltyKaiInfo _spInfo )
	{
		// Resources are created in order and the method returns false at the first missing script;
		// downForceObject and downObject are plain GameObject effects and are not checked.
		_spInfo.bgChangeEffect = GommonBgChangeObject();
		if( _spInfo.bgChangeEffect.script == null )
		{
			return false;
		}

		_spInfo.balanceInObject = new SpSkillEffect<JudgementPenaltyLightEffect>( ParticleEffect.Instance.gameObject, SpSkillEffectPrefabType.Main );
		if( _spInfo.balanceInObject.script == null )
		{
			return false;
		}
		_spInfo.balanceInObject.localPosition = Vector3.up * 200f;

		_spInfo.balanceFixObject = new SpSkillEffect<JudgementPenaltyShockEffect>( ParticleEffect.Instance.gameObject, SpSkillEffectPrefabType.Other, _circlea_sub_effect_name );
		if( _spInfo.balanceFixObject.script == null )
		{
			return false;
		}
		_spInfo.balanceFixObject.localPosition = new Vector3( JRS_RCVSTAND_X, 160f, 0f );

		_spInfo.balanceObject = new SpSkillEffect<JudgementPenaltyBalanceEffect>( ParticleEffect.Instance.gameObject, SpSkillEffectPrefabType.Other, "Balance" );
		if( _spInfo.balanceObject.script == null )
		{
			return false;
		}
		_spInfo.balanceObject.localPosition = Vector3.up * 240f;
	
		_spInfo.downForceObject = new SpSkillEffect<GameObject>( ParticleEffect.Instance.gameObject, SpSkillEffectPrefabType.Other, "line" );
		_spInfo.downForceObject.localPosition = new Vector3( -80f, 240f, 0f );

		_spInfo.downObject = new SpSkillEffect<GameObject>( ParticleEffect.Instance.gameObject, SpSkillEffectPrefabType.Other, "underline" );
		_spInfo.downObject.localPosition = new Vector3( -80f, 105f, 0f );

		// The hand effects are created under each character's head transform rather than under the
		// particle root.
		_spInfo.handAtkObject = new SpSkillEffect<JudgementPenaltyHandAtkEffect>( _spInfo.atkBall.G_BallHeadTrn.gameObject, SpSkillEffectPrefabType.Other, "HandAtk" );
		if( _spInfo.handAtkObject.script == null )
		{
			return false;
		}

		_spInfo.handRcvObject = new SpSkillEffect<JudgementPenaltyHandRcvEffect>( _spInfo.rcvBall.G_BallHeadTrn.gameObject, SpSkillEffectPrefabType.Other, "HandRcv" );
		if( _spInfo.handRcvObject.script == null )
		{
			return false;
		}
		// The receiver hand is scaled by the attacker-to-receiver scale ratio; chrScale 1.2
		// against 0.8 gives 1.5 on x and y.
		float scale = _spInfo.atkStatus.chrScale / _spInfo.rcvStatus.chrScale;
		_spInfo.handRcvObject.localScale = new Vector3( scale, scale, 1f );

		return true;
	}

	/// <summary>審判の反則行為裁き：終了処理</summary>
	private void JudgmentPenaltyKaiExit( JudgmentPenaltyKaiInfo _spInfo )
	{
		// All eight effect objects are destroyed, whichever setup step was reached.
		_spInfo.bgChangeEffect.SafeDestroy();
		_spInfo.balanceInObject.SafeDestroy();
		_spInfo.balanceFixObject.SafeDestroy();
		_spInfo.balanceObject.SafeDestroy();
		_spInfo.downForceObject.SafeDestroy();
		_spInfo.downObject.SafeDestroy();
		_spInfo.handAtkObject.SafeDestroy();
		_spInfo.handRcvObject.SafeDestroy();

		// Only the receiver flag is cleared, matching the one flag this sequence sets in
		// JudgmentPenaltyKaiAttackJump.
		_spInfo.rcvStatus.clrStatusFlag( ChrStatus.STATUSFLAG.RCV_SP_PERFORMANCE );
		if( isChrAlive( _spInfo.rcvId ) )	// 討伐対象はこちら
		{
			_spInfo.rcvBall.ClearOffsetRotZ();
			_spInfo.rcvStatus.SetCharaPat( NIKU_ENUMS.DISPPAT.WAIT );
		}
		_DispSpChrEffectJump( true, _spInfo.atkId, _spInfo.rcvId );
		JudgmentPenaltyKaiChangeEffect( true, _spInfo.atkId, _spInfo.rcvId );					// リング上のエフェクトON

		SetPhaseSts( PHASE_STS.TURNEND );
	}

	/// <summary>審判の反則行為裁き：リング上のエフェクト切り替え</summary>
	private void JudgmentPenaltyKaiChangeEffect( bool _b, params int[] _ids )
	{
		// Unlike the smell version, this loop also toggles the weak-point display.
		foreach( int id in _ids )
		{
			ChrStatus		stat	= G_Ring.ChrList[ id ];
			ChrBall			chrBall	= G_ChrBall[ id ];

			stat.ControlLifeGaugeIfMyClientEnemy( _b );

			chrBall.ControlCharacterIdling( _b );
			chrBall.DispBackFire( _b );
			chrBall._DispBossFire( _b );
			chrBall.SetWeakStatus( _b );
		}
	}

	// 立ち移動開始
	private IEnumerator JudgmentPenaltyKaiMoveStart( JudgmentPenaltyKaiInfo _spInfo )
	{
		// ダウンしていた場合待つ
		yield return StartCoroutine( _spInfo.rcvBall.WaitKnockBack() );
		// Movement starts only after any knockback finishes, then idling is turned off for the
		// receiver.
		_spInfo.rcvBall.ChgChrIdleOFF();

		// Both move over 0.3 s to 100 units below ring center, the attacker 80 left and the
		// receiver 80 right, 160 apart.
		Vector3 basePose = NIKU.RING_CENTER_POS3 + Vector3.down * 100f;
		Vector3 atkStartPos = _spInfo.atkPos;
		Vector3 atkEndPos = basePose + Vector3.left * 80f;
		Vector3 rcvStartPos = _spInfo.rcvPos;
		Vector3 rcvEndPos = basePose + Vector3.right * 80f;

		yield return StartCoroutine( Fade.FloatFade( ( _t ) =>
		{
			_spInfo.atkStatus.setNowPos( NikuEase.Lerp( atkStartPos, atkEndPos, _t ) );
			_spInfo.rcvStatus.setNowPos( NikuEase.Lerp( rcvStartPos, rcvEndPos, _t ) );
		}, 0.3f ) );
	}

	// バランス崩す系（戦士 + チビキャラ）
	private IEnumerator JudgmentPenaltyKaiBalance( JudgmentPenaltyKaiInfo _spInfo )
	{
		yield return this.WaitForFixedSeconds( 0.3f );

		// 手を広げる
		_spInfo.handAtkObject.SetActive( true );
		yield return StartCoroutine( _spInfo.handAtkObject.script.HandIn() );
		yield return this.WaitForFixedSeconds( 0.5f );

		// 広げた手を戻す
		StartCoroutine( _spInfo.handAtkObject.script.HandOut() );

		// バランス表示
		_spInfo.balanceInObject.SetActive( true );
		StartCoroutine( _spInfo.balanceInObject.script.Animation() );

		SoundManagerUI.Instance.PlaySE( SeId.SE_96 );
		_spInfo.balanceObject.SetActive( true );
		yield return StartCoroutine( _spInfo.balanceObject.script.BalanceIn() );
		yield return this.WaitForFixedSeconds( 0.7f );
	
		// 天秤揺れ開始
		yield return StartCoroutine( _spInfo.balanceObject.script.BalanceSwing() );
		yield return this.WaitForFixedSeconds( 0.2f );

		// 天秤が傾くSEとだるさだるさ星のエフェクト再生
		SoundManagerUI.Instance.PlaySE( SeId.SE_103 );
		_spInfo.downForceObject.SetActive( true );
		yield return this.WaitForFixedSeconds( 0.2f );

		// 天秤が傾く、だるさだるさ星だけ継続再生
		yield return StartCoroutine( _spInfo.balanceObject.script.BalanceLeftDown() );
		// The down-force effect shows only from just before the tilt until the tilt ends.
		_spInfo.downForceObject.SetActive( false );

		// ダウン表示
		_spInfo.rcvStatus.SetCharaPat( NIKU_ENUMS.DISPPAT.DMAGE );
		_spInfo.downObject.SetActive( true );
		yield return this.WaitForFixedSeconds( 0.1f );

		// 天秤が元にもどる
		SoundManagerUI.Instance.PlaySE( SeId.SE_171 );
		_spInfo.balanceFixObject.SetActive( true );
		StartCoroutine( _spInfo.balanceFixObject.script.Animation() );
		yield return StartCoroutine( _spInfo.balanceObject.script.BalanceVibe() );
		// The down marker stays up from the tilt until the balance vibration ends, then the
		// balance leaves.
		_spInfo.downObject.SetActive( false );
		yield return StartCoroutine( _spInfo.balanceObject.script.BalanceOut() );
	}

	// 攻撃ジャンプ（お姉様 + チビキャラ）
	private IEnumerator JudgmentPenaltyKaiAttackJump( JudgmentPenaltyKaiInfo _spInfo )
	{
		// 微調整
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// ▼相手
		// 黒鐘のメインキャラの弱点を見えなくする
		_spInfo.rcvStatus.setStatusFlag( ChrStatus.STATUSFLAG.RCV_SP_PERFORMANCE );

		// ▼自分
		Vector3 atkStartPos = _spInfo.atkPos;
		// The attacker lands standWidth above the receiver over 0.2 s, and the receiver is then
		// rotated to -180 degrees.
		Vector3 atkEndPos = _spInfo.rcvPos + Vector3.up * _spInfo.standWidth;

		yield return StartCoroutine( Fade.FloatFade( ( _t ) =>
		{
			_spInfo.atkStatus.setNowPos( NikuEase.Lerp( atkStartPos, atkEndPos, _t ) );
		}, 0.2f ) );
		yield return this.WaitForFixedSeconds( 0.2f );
		yield return StartCoroutine( Fade.FloatFade( ( _t ) =>
		{
			_spInfo.rcvBall.SetOffsetRotZ( NikuEase.Lerp( 0f, -180f, _t ), false );
		}, 0.1f ) );

		// ▼敵飛ぶ
		yield return this.WaitForFixedSeconds( 0.2f );
		SoundManagerUI.Instance.PlaySE( SeId.SE_58 );

		// Shadow表示削除 
		Vector2 JumpOffset = Vector2.up * 800f;
		StartCoroutine( _spInfo.atkBall.ShadowScaleOut(	0.15f, 0f, 0f, 0f ) );
		StartCoroutine( _spInfo.rcvBall.ShadowScaleOut(	0.15f, 0f, 0f, 0f ) );

		// Shadowを消して上に飛ばす
		yield return StartCoroutine( Fade.FloatFade( ( _t ) =>
		{
			Vector2 pos = NikuEase.Lerp( (Vector3)Vector2.zero, (Vector3)JumpOffset, _t );

			_spInfo.atkBall.SetOffsetPos( pos );
			_spInfo.rcvBall.SetOffsetPos( pos );
		}, 0.3f ) );
	}

	// 攻撃ターン（敵たたきつけ）
	private IEnumerator JudgmentPenaltyKaiGraspHand( JudgmentPenaltyKaiInfo _spInfo )
	{
		// 手を掴む行動：上昇
		yield return StartCoroutine( JudgmentPenaltyKaiGraspHandUP( _spInfo ) );

		// 手を掴む行動：攻撃
		yield return StartCoroutine( JudgmentPenaltyKaiGraspHandAttack( _spInfo ) );

		// 手を掴む行動：下降
		yield return StartCoroutine( JudgmentPenaltyKaiGraspHandDW( _spInfo ) );
	}

	private IEnumerator JudgmentPenaltyKaiGraspHandUP( JudgmentPenaltyKaiInfo _spInfo )
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// 炎羽背景
		_spInfo.bgChangeEffect.SetActive( true );
		// The background change set here is reverted in JudgmentPenaltyKaiGraspHandDW.
		_spInfo.bgChangeEffect.script.ChangeBG();

		// 炎羽萌え待機
		yield return this.WaitForFixedSeconds( GOUKARIN_FIRE_FEATHER_WAIT_TIME );

		Vector3 rcvEndPos = NIKU.RING_CENTER_POS3;
		// Both start 800 below ring center and rise to it in 0.2 s, keeping the attacker
		// standWidth above the receiver.
		Vector3 rcvStartPos = rcvEndPos + Vector3.down * 800f;

		Vector3 standOffset = Vector3.up * _spInfo.standWidth;
		Vector3 atkEndPos = rcvEndPos + standOffset;
		Vector3 atkStartPos = rcvStartPos + standOffset;

		// 初期座標設定
		_spInfo.atkBall.ClrOffsetPos();
		// Clearing the jump offsets first stops the 800-unit offset from the jump step adding to
		// these positions; status and ball are both set so they start in the same place.
		_spInfo.rcvBall.ClrOffsetPos();
		_spInfo.atkStatus.setNowPos( atkStartPos );
		_spInfo.rcvStatus.setNowPos( rcvStartPos );
		_spInfo.atkBall.SetPos( atkStartPos );
		_spInfo.rcvBall.SetPos( rcvStartPos );

		yield return StartCoroutine( Fade.FloatFade( ( _t ) =>
		{
			_spInfo.atkStatus.setNowPos( NikuEase.Lerp( atkStartPos, atkEndPos, _t ) );
			_spInfo.rcvStatus.setNowPos( NikuEase.Lerp( rcvStartPos, rcvEndPos, _t ) );
		}, 0.2f ) );
	}

	// ジャンプしても頭の上に手を置く演出
	private IEnumerator JudgmentPenaltyKaiGraspHandAttack( JudgmentPenaltyKaiInfo _spInfo )
	{
		// 微調整
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// 攻撃モーション + 頭の上
		_spInfo.atkStatus.SetCharaPat( NIKU_ENUMS.DISPPAT.ATACK );

		// The attacker is placed instantly attackWidth above the receiver, on both status and
		// ball.
		Vector3 atkPos = _spInfo.rcvPos + Vector3.up * _spInfo.attackWidth;
		_spInfo.atkStatus.setNowPos( atkPos );
		_spInfo.atkBall.SetPos( atkPos );

		// 頭の上に手を伸ばした
		_spInfo.handRcvObject.SetActive( true );
		yield return StartCoroutine( _spInfo.handRcvObject.script.HandIn() );

		// 頭の上に手を置いた
		SoundManagerUI.Instance.PlaySE( SeId.SE_29 );
		// The 0.5 s vibration is awaited, so the grasp stage ends after it.
		yield return StartCoroutine( _spInfo.rcvBall.SetCharaVibeTime( 0.5f, 0.5f ) );
	}

	// 副審の演出
	private IEnumerator JudgmentPenaltyKaiGraspHandDW( JudgmentPenaltyKaiInfo _spInfo )
	{
		// 微調整
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// Both characters drop 800 units from their current positions over 0.2 s, then the
		// background reverts.
		Vector3 downOffset = Vector3.down * 800f;

		Vector3 atkStartPos = _spInfo.atkPos;
		Vector3 atkEndPos = atkStartPos + downOffset;

		Vector3 rcvStartPos = _spInfo.rcvPos;
		Vector3 rcvEndPos = rcvStartPos + downOffset;

		yield return StartCoroutine( Fade.FloatFade( ( _t ) =>
		{
			_spInfo.atkStatus.setNowPos( NikuEase.Lerp( atkStartPos, atkEndPos, _t ) );
			_spInfo.rcvStatus.setNowPos( NikuEase.Lerp( rcvStartPos, rcvEndPos, _t ) );
		}, 0.2f ) );

		// 通常炎羽背景
		_spInfo.bgChangeEffect.script.RevertBG();

		yield return this.WaitForFixedSeconds( 0.5f );

		// 非表示
		G_Ring.ChrList.FindAll( ( ChrStatus chrStatus ) => { return chrStatus.isTargetChr(); } ).ForEach( ( ChrStatus targetChr ) =>
		{
			// Every ring character for which isTargetChr is true gets the SP_DISP_NONE flag.
			targetChr.setStatusFlag( NikuDefine.STS_FLAG.SP_DISP_NONE );
		} );
	}
}
