/*
 * Runs two special skills as coroutine phases on the battle sequence. In the eight-leg lock, a
 * rope object is spawned under the ring layer and all four ring ropes are hidden. The two
 * attackers jump to the centre and then to the ring sides, pull the rope ends each frame, stretch
 * them and fling the receiver upward in a spin. The damage step, the jump back and the exit then
 * restore gauges, idle, sorting and the ring ropes. Every eight-leg phase shares one
 * EightLegLockInfo and starts from the nowpos left by whatever ran before it. PhaseMaskTheEndMain
 * runs the MaskTheEnd phases in order and lets the return run alongside the damage step.
 */
using NORVIRIX;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;



public partial class SeqBattle : UIBase
{
	/////////////////////
	// 八の字固め。
	// このスキルは継ぎ口によって開始位置が違うので、そこもいれて考慮して計算している。
	/////////////////////

	// -------------- スキル開始ルーチン --------------
	private IEnumerator PhaseEightLegLockSetup( EightLegLockInfo _sklInfo )
	{
		yield return this.WaitForFixedSeconds( 0.8f );		// スキル名とかが出るのを待つ

		// hitWeak is stored on the info so the hit effect in PhaseEightLegLockTorn uses the same
		// result. It must be set before the next line, because the damage is computed from it.
		_sklInfo.hitWeak		= ChkHitWeak( G_SklHitID, G_SklUseID, -1, true, false, false );
		_sklInfo.hitDamage		= GetSkillDamageWeakCheck( G_SklHitID, _sklInfo.hitWeak );

		_DispSpChrEffectDefault( false );

		// PlayerChrの調整
		if( ChkMyClientEnemy( G_SklUseID ) )
		{
			// The user and tag partner gauges are hidden only when ChkMyClientEnemy holds for the
			// user. PhaseEightLegLockExit shows them again under the same check, so the two
			// conditions must stay in step.
			G_ChrLife[G_SklUseID].SetGuageDispOFF();
			G_ChrLife[G_TagRunID].SetGuageDispOFF();
		}

		// くもロープの作成.
		GameObject		tmpObj		= ModelManager.Instance.GetBattleGameObje( ModelManager.BATTLEOBJID.KUMOROPE );
		// Any failed step returns early, leaving ropeObject or kumoRope null. The ring ropes then
		// stay visible and StartSP is not called. Later phases check kumoRope for null, and Exit
		// destroys ropeObject only if it was set.
		if( tmpObj == null )		yield break;
		if( (_sklInfo.ropeObject = Instantiate( tmpObj, Vector3.zero, Quaternion.LookRotation( Vector3.forward ) ) as GameObject ) == null )		yield break;
		if( (_sklInfo.kumoRope = _sklInfo.ropeObject.GetComponent<KumoRope>()) == null )	yield break;

		// 座標とか合せ
		Transform		ropeParent	= G_Transform.FindChild("LayerMove/LayerTOP/R3500");
		_sklInfo.kumoRope.gameObject.SetParent( ropeParent );
		_sklInfo.kumoRope.transform.Identify();
		_sklInfo.kumoRope.gameObject.SetActive( true );
		// NGUITools.SetLayer applies the R3500 parent's layer to the whole rope hierarchy, so the
		// rope renders on the same layer as its parent.
		NGUITools.SetLayer( _sklInfo.ropeObject, ropeParent.gameObject.layer );
		_sklInfo.kumoRope.SetupKumoRope();

		// リングのロープ消去.
		RingRope.Instance.SetRopeDisp( NIKU_ENUMS.NIKUDIR.UP, false );
		// All four ring ropes stay hidden while the rope object stands in for them.
		// PhaseEightLegLockExit shows all four again.
		RingRope.Instance.SetRopeDisp( NIKU_ENUMS.NIKUDIR.DW, false );
		RingRope.Instance.SetRopeDisp( NIKU_ENUMS.NIKUDIR.LT, false );
		RingRope.Instance.SetRopeDisp( NIKU_ENUMS.NIKUDIR.RT, false );

		// 背景群.
		StartSP( NIKU_ENUMS.SP_STARTMODE.MODE2VS1, false );
	}

	// -------------- 中央に移動するルーチン --------------
	private IEnumerator PhaseEightLegLockCenter( EightLegLockInfo _sklInfo )
	{
		// The three jumps run in parallel. Yielding each coroutine in turn ends the loop once the
		// slowest has finished, and all three use 0.15 s here.
		List<Coroutine>	crList		= new List<Coroutine>();
		float			mainSize	= _sklInfo.atkMainStatus.sizeH;
		float			subSize		= _sklInfo.atkSubStatus.sizeH;
		float			rcvSize		= _sklInfo.rcvMainStatus.sizeH;

		Vector3			srcPosMain	= _sklInfo.atkMainStatus.nowpos;
		// Example: main sizeH 20 and receiver sizeH 30 give x = (20+30)*0.75 = 37.5 at y 85. The
		// sub attacker mirrors this at -37.5, the receiver goes to x 0, and each keeps its own z.
		Vector3			destPosMain	= new Vector3( 0 + (mainSize + rcvSize)*0.75f, 85f, srcPosMain.z );

		Vector3			srcPosSub	= _sklInfo.atkSubStatus.nowpos;
		Vector3			destPosSub	= new Vector3( 0 - (subSize + rcvSize)*0.75f, 85f, srcPosSub.z );

		Vector3			srcPosRcv	= _sklInfo.rcvMainStatus.nowpos;
		Vector3			destPosRcv	= new Vector3( 0, 85f, srcPosRcv.z );

		// ジャンプアニメ.
		crList.Add( StartCoroutine( EightLegLockAnimeJump( _sklInfo.atkMainStatus.getChrid(), srcPosMain, destPosMain, mainSize*2f, 0.15f ) ) );
		// Each jump peaks at twice the jumper's own sizeH.
		crList.Add( StartCoroutine( EightLegLockAnimeJump( _sklInfo.atkSubStatus.getChrid(), srcPosSub,  destPosSub,  subSize *2f, 0.15f ) ) );
		crList.Add( StartCoroutine( EightLegLockAnimeJump( _sklInfo.rcvMainStatus.getChrid(), srcPosRcv,  destPosRcv,  rcvSize *2f, 0.15f ) ) );
		foreach( Coroutine checkCr in crList )
		{
			yield return checkCr;
		}

		// idle解除.
		_sklInfo.atkMainBall.ChgChrIdleOFF();
		_sklInfo.atkSubBall.ChgChrIdleOFF();
		_sklInfo.rcvMainBall.ChgChrIdleOFF();

		// SortFlag stays false until PhaseEightLegLockExit sets it back. The fixed priorities
		// below are set one fixed update after the flag is cleared.
		SortFlag = false;
		yield return new WaitForFixedUpdate();
		// The receiver's priority of 848 sits between the main attacker's 844 and the sub
		// attacker's 852.
		_sklInfo.atkMainBall.SetPriority( 844 );
		_sklInfo.rcvMainBall.SetPriority( 848 );
		_sklInfo.atkSubBall.SetPriority( 852 );
	}

	// -------------- ロープの横に移動するルーチン --------------
	private IEnumerator PhaseEightLegLockMoveSide( EightLegLockInfo _sklInfo )
	{
		List<Coroutine>	crList		= new List<Coroutine>();
		float			mainSize	= _sklInfo.atkMainStatus.sizeH;
		float			subSize		= _sklInfo.atkSubStatus.sizeH;

		Vector3			mainPos		= _sklInfo.atkMainStatus.nowpos;
		Vector3			subPos		= _sklInfo.atkSubStatus.nowpos;

		// ジャンプアニメ.
		crList.Add( StartCoroutine( EightLegLockAnimeJump( _sklInfo.atkMainStatus.getChrid(), mainPos, new Vector3(  300f-mainSize, 85f, mainPos.z ), mainSize*2f, 0.15f ) ) );
		crList.Add( StartCoroutine( EightLegLockAnimeJump( _sklInfo.atkSubStatus.getChrid(),  subPos,  new Vector3( -300f+subSize,  85f, subPos.z  ), subSize *2f, 0.15f ) ) );
		foreach( Coroutine checkCr in crList )
		{
			yield return checkCr;
		}
	}

	// -------------- ロープを引っ張られるルーチン --------------
	private IEnumerator PhaseEightLegLockPullRope( EightLegLockInfo _sklInfo )
	{
		yield return this.WaitForFixedSeconds( 0.15f );

		// The destinations use the same formula as PhaseEightLegLockCenter, so the attackers come
		// back from the sides to the centre spacing in 0.1 s.
		float			mainSize	= _sklInfo.atkMainStatus.sizeH;
		float			subSize		= _sklInfo.atkSubStatus.sizeH;
		float			enSize		= _sklInfo.rcvMainStatus.sizeH;

		Vector3 mainSrcPos = _sklInfo.atkMainStatus.nowpos;
		Vector3 mainDstPos = new Vector3( 0 + (mainSize + enSize)*0.75f, 85f, mainSrcPos.z );

		Vector3 subSrcPos = _sklInfo.atkSubStatus.nowpos;
		Vector3 subDstPos = new Vector3( 0 - (subSize + enSize)*0.75f, 85f, subSrcPos.z );

		// ロープに引かれた感じの傾きを与える処理
		_sklInfo.atkMainBall.SetOffsetRotZ( KMO_TURN_ROT );
		_sklInfo.atkSubBall.SetOffsetRotZ( 90f );

		yield return StartCoroutine( Fade.FloatFade( (_t)=>{

			Vector3	tmpPos;

			tmpPos = Fade.Lerp( mainSrcPos, mainDstPos, _t, Easing.Linear );
			_sklInfo.atkMainStatus.setNowPos( tmpPos );
			// Each frame the main attacker drags the RT rope end and the sub drags the LT end to
			// its interpolated position. The null check covers a setup that stopped before
			// creating the rope.
			if( _sklInfo.kumoRope != null )
			{
				_sklInfo.kumoRope.PullKumoRope( NIKU_ENUMS.NIKUDIR.RT, tmpPos );
			}

			tmpPos = Fade.Lerp( subSrcPos, subDstPos, _t, Easing.Linear );
			_sklInfo.atkSubStatus.setNowPos( tmpPos );
			if( _sklInfo.kumoRope != null )
			{
				_sklInfo.kumoRope.PullKumoRope( NIKU_ENUMS.NIKUDIR.LT, tmpPos );
			}
		}, 0.1f ) );

		SoundManagerUI.Instance.PlaySE( SeId.SE_25 );	// ロープビベヨン音
		SetCharaPat( G_SklHitID, NIKU_ENUMS.DISPPAT.DMAGE );

		// 回転する.
		yield return StartCoroutine( Fade.FloatFade( (_t)=>{

			// The spin ends at KMO_TURN_ROT, the same angle PhaseEightLegLockTornBrow starts from,
			// so the rotation does not jump between phases.
			_sklInfo.rcvMainBall.SetOffsetRotZ( Fade.Lerp( 0f, KMO_TURN_ROT, _t, Easing.Linear ) );

		}, 0.07f ) );
	}

	// -------------- ロープに引っ張られて上に吹っ飛ぶルーチン --------------
	private IEnumerator PhaseEightLegLockStretch( EightLegLockInfo _sklInfo )
	{
		// This endless bound is ended by SetBoundFinish only after the stretch fade has been
		// awaited.
		G_BoundEffect.SetBoundEndless( 2.0 );

		// ロープ引かれ.
		_sklInfo.rcvMainBall.SetCharaVibe( 1f );

		Vector3 srcMainPos = _sklInfo.atkMainStatus.nowpos;
		Vector3 srcSubPos = _sklInfo.atkSubStatus.nowpos;
		// The attackers are pushed 16 units outward over 0.75 s, main to the right and sub to the
		// left.
		Vector3 dstMainPos = srcMainPos + Vector3.right * 16;
		Vector3 dstSubPos  = srcSubPos + Vector3.left * 16;

		// 引かれる.
		Coroutine retwk = StartCoroutine( Fade.FloatFade( (_t)=>{
			_sklInfo.atkMainStatus.setNowPos( Fade.Lerp( srcMainPos, dstMainPos, _t, Easing.Linear ) );
			_sklInfo.atkSubStatus.setNowPos( Fade.Lerp( srcSubPos, dstSubPos, _t, Easing.Linear ) );
		},0.75f));

		_StartSkillOnomatopoeia( G_SklHitID, 60f,90f, false, 1f, 1f );

		// 「ビ～ヨ　ビ～ョ」ってな感じになっている。音で表現。
		SoundManagerUI.Instance.PlaySE( SeId.SE_30 );				// ロープビ～ン音
		// The two 0.375 s waits add up to the fade's 0.75 s, so yielding retwk afterwards returns
		// about as soon as the stretch is done.
		yield return this.WaitForFixedSeconds( 0.375f );
		SoundManagerUI.Instance.PlaySE( SeId.SE_30 );				// ロープビ～ン音
		yield return this.WaitForFixedSeconds( 0.375f );

		// 黒枠よもどす.
		yield return retwk;
		G_BoundEffect.SetBoundFinish();

		// ロープ引かれ.
		_sklInfo.rcvMainBall.ClrCharaVibe();
	}

	// -------------- ロープに引っ張られて、回転しながら右に移動係 --------------
	private IEnumerator PhaseEightLegLockTorn( EightLegLockInfo _sklInfo )
	{
		List<Coroutine> crList		= new List<Coroutine>();

		// ロープが切れる音.
		SoundManagerUI.Instance.PlaySE( SeId.SE_29 );

		// ロープから切れる音(エフェクト中に音出したい為、スキルエフェクト間でSEを取り回さないといけない罠)
		G_BoundEffect.SetBoundEx( AS_SHOT_SPEED, 0.5f, true );
		// The hit effect is placed at the receiver's 2D position and uses the hitWeak worked out
		// in setup.
		_SetSkillHitEffect( G_SklUseID, G_SklHitID, _sklInfo.rcvMainStatus.nowpos2, 0.25f, false, _sklInfo.hitWeak, _sklInfo.atkMainStatus );

		// The attackers' pull and the receiver's flight run together, and the loop waits for both.
		crList.Add( StartCoroutine( PhaseEightLegLockTornMove( _sklInfo ) ) );
		crList.Add( StartCoroutine( PhaseEightLegLockTornBrow( _sklInfo ) ) );
		foreach( Coroutine checkCr in crList )
		{
			yield return checkCr;
		}
	}

	private IEnumerator PhaseEightLegLockTornMove( EightLegLockInfo _sklInfo )
	{
		Vector3 srcMainPos = _sklInfo.atkMainStatus.nowpos;
		Vector3 srcSubPos = _sklInfo.atkSubStatus.nowpos;

		// Only x changes, back out to 300 - sizeH and -300 + sizeH, so the attackers keep their
		// current height.
		Vector3 dstMainPos = new Vector3( 300f-_sklInfo.atkMainStatus.sizeH, srcMainPos.y, srcMainPos.z );
		Vector3 dstSubPos = new Vector3( -300f+_sklInfo.atkSubStatus.sizeH, srcSubPos.y, srcSubPos.z );

		// 右に引っ張る.
		yield return StartCoroutine( Fade.FloatFade( (_t)=>{

			Vector3	tmpPos;

			tmpPos = Fade.Lerp( srcMainPos, dstMainPos, _t, Easing.Linear );
			_sklInfo.atkMainStatus.setNowPos( tmpPos );
			if( _sklInfo.kumoRope != null )
			{
				_sklInfo.kumoRope.PullKumoRope( NIKU_ENUMS.NIKUDIR.RT, tmpPos );
			}

			tmpPos = Fade.Lerp( srcSubPos, dstSubPos, _t, Easing.Linear );
			_sklInfo.atkSubStatus.setNowPos( tmpPos );
			if( _sklInfo.kumoRope != null )
			{
				_sklInfo.kumoRope.PullKumoRope( NIKU_ENUMS.NIKUDIR.LT, tmpPos );
			}
		}, 0.1f ) );

		// The rope is bounced only after both attackers have reached the sides and their tilts are
		// cleared.
		_sklInfo.atkMainBall.SetOffsetRotZ( 0f );
		_sklInfo.atkSubBall.SetOffsetRotZ( 0f );

		if( _sklInfo.kumoRope != null )
		{
			_sklInfo.kumoRope.BoundKumoRope();
		}
	}

	private IEnumerator PhaseEightLegLockTornBrow( EightLegLockInfo _sklInfo )
	{
		List<Coroutine>	crList		= new List<Coroutine>();
		// Source and target are the same point, so the receiver rises and falls in place, with a
		// peak of four times its sizeH over 1 s.
		Vector3 nowpos = _sklInfo.rcvMainStatus.nowpos;

		// ジャンプアニメ.
		crList.Add( StartCoroutine( EightLegLockAnimeJump( G_SklHitID, nowpos,  nowpos, _sklInfo.rcvMainStatus.sizeH*4f, 1.0f ) ) );

		// 回転する.
		crList.Add( StartCoroutine( Fade.FloatFade( (_t)=>{

			// The spin lasts the same 1 s as the jump, so it ends as the receiver comes down.
			_sklInfo.rcvMainBall.SetOffsetRotZ( Fade.Lerp( KMO_TURN_ROT, -1890f, _t, Easing.Linear ) );

		}, 1.0f ) ) );
		foreach( Coroutine checkCr in crList )
		{
			yield return checkCr;
		}

		// 戻った後に、バウンドさせる処理を入れる
		yield return StartCoroutine( EightLegLockAnimeBound( _sklInfo.rcvMainBall, 3, 24f ) );

	}

	// -------------- ダメージ処理 --------------
	private int PhaseEightLegLockDamage( EightLegLockInfo _sklInfo )
	{
		// 主にHPとか、ゲージ処理.
		int tmpDmage			= (int)ACTUAL_SP_UpdateDmage( G_SklHitID, G_SklUseID, _sklInfo.hitDamage, -1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST );

		// ダウン値残量を処理.
		if(isDownDead( G_SklHitID ))
		{
			// When isDownDead reports true, the receiver gets status flag 1024 and no power-down.
			// Otherwise it gets the power-down status with arguments 3 and 0.5.
			_sklInfo.rcvMainStatus.setStatusFlag( 1024ul );
		}
		else
		{
			_SetPowerDownStatus( G_SklHitID, 3, 0.5f );
		}

		// HIT時数値波及
		int		tmpDmageTotal	= _sklInfo.rcvMainStatus.getSklDmage();
		// The value passed on is this hit's damage minus the receiver's accumulated getSklDmage.
		// Example: 120 and 80 give 40.
		SetHitDmagePos( G_SklHitID, G_SklUseID, tmpDmage - tmpDmageTotal );

		// The float from ACTUAL_SP_UpdateDmage is truncated to int before it is returned.
		return tmpDmage;
	}

	// -------------- 演出終了.リングの中央位置に戻るルーチン --------------
	private IEnumerator PhaseEightLegLockReturn( EightLegLockInfo _sklInfo )
	{
		// The attackers jump back to the starting positions stored on the info, with a peak of
		// three times their sizeH and speed 4.
		_sklInfo.atkMainBall.SetCommonJump( _sklInfo.atkMainStatus.nowpos2, _sklInfo.atkMainInitialPos, _sklInfo.atkMainStatus.sizeH*3.0f, 4.0f );
		_sklInfo.atkSubBall.SetCommonJump( _sklInfo.atkSubStatus.nowpos2,  _sklInfo.atkSubInitialPos,  _sklInfo.atkSubStatus.sizeH*3.0f,  4.0f );

		// ロープから切れた選手にはダメージモーション入れる
		if( isTargetChr(G_SklHitID))
		{
			// Only when isTargetChr holds, the receiver jumps in place while turning from
			// KMO_TURN_ROT to 0. The loop then polls every fixed update until it reports
			// CONF_READY, and only then sets the WAIT pose.
			_sklInfo.rcvMainBall.SetCommonJumpTurn( _sklInfo.rcvMainStatus.nowpos2, _sklInfo.rcvMainStatus.nowpos2, _sklInfo.rcvMainStatus.sizeH*3.0f, 5.0f, KMO_TURN_ROT, 0f,0);
			while( _sklInfo.rcvMainBall.GetConf() != ChrBall.CONF_STS.CONF_READY )
			{
				yield return new WaitForFixedUpdate();
			}
			SetCharaPat( G_SklHitID, NIKU_ENUMS.DISPPAT.WAIT );
		}

		//待ち待ち.
		while( !( _sklInfo.atkMainBall.IsConfReady() && _sklInfo.atkSubBall.IsConfReady() ) )
		{
			// This loop has no timeout. It ends only when both attackers report ready.
			yield return new WaitForFixedUpdate();
		}
	}

	// -------------- このスキルが終ったら、次のコマンドを実行するようにElseを終了させるルーチン --------------
	private void PhaseEightLegLockExit( EightLegLockInfo _sklInfo )
	{
		_DispSpChrEffectDefault(true);

		// PlayerChrの調整
		if( ChkMyClientEnemy( G_SklUseID ) )
		{
			G_ChrLife[G_SklUseID].SetGuageDispON();
			G_ChrLife[G_TagRunID].SetGuageDispON();
		}

		// Restores the sorting that PhaseEightLegLockCenter turned off.
		SortFlag = true;

		// idle復帰.
		_sklInfo.atkMainBall.ChgChrIdleON();
		_sklInfo.atkSubBall.ChgChrIdleON();
		_sklInfo.rcvMainBall.ChgChrIdleON();

		// 背景処理.
		EndSP();

		// くもロープの削除.
		_sklInfo.kumoRope = null;
		// The object is destroyed only if it exists, so this also works when setup ended before
		// creating the rope.
		if( _sklInfo.ropeObject != null )
		{
			Destroy( _sklInfo.ropeObject );
			_sklInfo.ropeObject = null;
		}

		// リングのロープを元に戻す.
		RingRope.Instance.SetRopeDisp( NIKU_ENUMS.NIKUDIR.UP, true );
		RingRope.Instance.SetRopeDisp( NIKU_ENUMS.NIKUDIR.DW, true );
		RingRope.Instance.SetRopeDisp( NIKU_ENUMS.NIKUDIR.LT, true );
		RingRope.Instance.SetRopeDisp( NIKU_ENUMS.NIKUDIR.RT, true );

		// The turn-end status is set last, after every restore step.
		SetPhaseSts( PHASE_STS.TURNEND );
	}

	// -------------- アニメーション処理ルーチン群 --------------
	public IEnumerator EightLegLockAnimeJump( int _chrId, Vector3 _srcPos, Vector3 _dstPos, float _jumpHeight, float _anmTime )
	{
		// Status and ball are looked up by the same id from G_Ring.ChrList and G_ChrBall.
		ChrStatus		chrStatus	= G_Ring.ChrList[_chrId];
		ChrBall			chrBall		= G_ChrBall[_chrId];

		yield return StartCoroutine( Fade.FloatFade( (_t)=>{

			// 位置補間.
			chrStatus.setNowPos( Fade.Lerp( _srcPos, _dstPos, _t, Easing.Linear ) );
			// The ground path goes into the status position, and the height goes only into the
			// ball's offset through NikuMath.LerpWave with SinWave.
			chrBall.SetOffsetPos( new Vector3( 0,  NikuMath.LerpWave( 0f, _jumpHeight, _t, NikuMath.EASINGWAVE.SinWave ) ) );

		}, _anmTime ) );
	}

	// -------------- アニメーション処理ルーチン群 --------------
	private IEnumerator EightLegLockAnimeBound( ChrBall _chrBall, int _boundCnt, float _boundHeight, float _anmTime = 0.12f )
	{
		// Each bounce scales both height and time by 0.6. Example: count 3 with height 24 gives
		// heights 24, 14.4 and 8.64 and times 0.12, 0.072 and 0.0432 s. A count of 0 gives no
		// bounce.
		for( int ii=0 ;ii<_boundCnt;ii++ )
		{
			yield return StartCoroutine( Fade.FloatFade( (_t)=>{
				_chrBall.SetOffsetPos( new Vector2( 0,  NikuMath.LerpWave( 0f, _boundHeight, _t, NikuMath.EASINGWAVE.LinearWave ) ) );
			}, _anmTime ) );
			_boundHeight  *= 0.6f;
			_anmTime      *= 0.6f;
		}
	}


	/////////////////////
	// マスク・ザ・エンド.
	///////////////////

	// -------------- 開始しようとした時の共通ルーチン --------------
	public void MaskTheEndStart()
	{
		// Starts the sequence and returns at once, without waiting for it.
		StartCoroutine( PhaseMaskTheEndMain() );
	}

	// -------------- スキル便利変数のセット --------------
	private IEnumerator PhaseMaskTheEndMain()
	{
		yield return this.WaitForFixedSeconds( 0.5f );

		// The info is built from the user, tag and hit ids current after the 0.5 s wait.
		MaskTheEndInfo sklInfo = new MaskTheEndInfo(G_SklUseID,G_TagRunID,G_SklHitID);
		PhaseMaskTheEndSetup( sklInfo );
		yield return StartCoroutine( PhaseMaskTheEndCreateEffect( sklInfo ) );
		yield return StartCoroutine( PhaseMaskTheEndMoveSub( sklInfo ) );
		yield return this.WaitForFixedSeconds( 0.2f );			// 択をあわせる
		yield return StartCoroutine( PhaseMaskTheEndGetReady( sklInfo ) );	// 敵に構えさせる.
		yield return StartCoroutine( StartToEndCutinCo() );		// なす
		_StartSkillOnomatopoeia( G_SklHitID, 60f,90f, false, 1f, 1f );	// 「キェキュキィギギャァァ!!!」の文字で.
		yield return StartCoroutine( PhaseMaskTheEndAttack( sklInfo ) );	// 攻撃.
		// The return is started but not awaited here, so the damage step runs while the attackers
		// head back. It is awaited below, after the analysis and zoom-out.
		Coroutine returnStatus  = StartCoroutine( PhaseMaskTheEndReturn( sklInfo ) );	// 戻る.
		PhaseMaskTheEndDamage( sklInfo );	// effectしたから処理、HP音ならし.
		yield return this.WaitForFixedSeconds( 1f );			// 少し待って.
		// allDamage is passed as left after the damage step; setup starts it at firstDamage.
		yield return StartCoroutine( spMobAnaStart( sklInfo.allDamage ) );// mobAnalyzerに送る.
		RingCamera.ZoomOUT(0.25f);								// ズームも戻し.
		yield return this.WaitForFixedSeconds( 0.25f );			// 帰ってくるのを待合わせる.
		yield return returnStatus;								// 帰り待ち.
		PhaseMaskTheEndExit( sklInfo );
	}

	// -------------- 開始共通ルーチン --------------
	private void PhaseMaskTheEndSetup( MaskTheEndInfo _sklInfo )
	{
		// 値
		_sklInfo.firstDamage	= _sklInfo.rcvMainStatus.getSklDmage();	// ほんとによく考えたらこれ以上の判定がないからだめだわ
		// allDamage starts from the receiver's accumulated damage read just above.
		_sklInfo.allDamage		= _sklInfo.firstDamage;
		_sklInfo.hitWeak		= ChkHitWeak( G_SklHitID, G_SklUseID, -1, true, false, false );
		_sklInfo.hitDamage		= GetSkillDamageWeakCheck( G_SklHitID, _sklInfo.hitWeak );
		// The search radius is 39.2 times the scale for skillRank. Example: a scale of 1.5 gives
		// 58.8 around the receiver's 2D position.
		_sklInfo.targetList		= GetMaskTheEndAreaList( _sklInfo.rcvMainStatus.nowpos2, 39.2f * MaskTheEndInfo.skillAreaScale[_sklInfo.skillRank] );

		// 状態も登録.
		_sklInfo.atkSubStatus.setStatusFlag( 134217728ul );	// 絶対状態とかじゃない.

		// 他選手影にする感じ
		_DispSpChrEffectJump( false, new int[2]{G_SklUseID, G_TagRunID} );

		// PlayerChrの調整
		if( ChkMyClientEnemy( G_SklUseID ) )
		{
			// Gauges are hidden under the same ChkMyClientEnemy check that PhaseMaskTheEndExit
			// uses to show them.
			G_ChrLife[G_SklUseID].SetGuageDispOFF();
			G_ChrLife[G_TagRunID].SetGuageDispOFF();
		}

		// 背景群
		StartSP( NIKU_ENUMS.SP_STARTMODE.MODE2VSALL, false );
	}

	// -------------- エフェクトのタマタマの作成ルーチン --------------
	private IEnumerator PhaseMaskTheEndCreateEffect( MaskTheEndInfo _sklInfo )
	{
		yield return new WaitForFixedUpdate();

		// カーソル作った.
		GameObject		tmpObj		= GetSkillEffect();
		// On an early break, uzuObject or uzuScript may stay null. PhaseMaskTheEndExit checks
		// uzuObject before destroying it.
		if( tmpObj == null )		yield break;
		if( (_sklInfo.uzuObject		= Instantiate( tmpObj, Vector3.zero, Quaternion.LookRotation( Vector3.forward ) ) as GameObject ) == null )		yield break;
		if( (_sklInfo.uzuScript		= _sklInfo.uzuObject.GetComponent<MaskTheEnd>()) == null )		yield break;

		// とりあえず選手位置の上空ぐらいに移動させる.
		Vector3 uzuPosition	= _sklInfo.rcvMainStatus.nowpos + Vector3.up * (22f * _sklInfo.rcvMainStatus.chrScale);

		// 座標とか合せ
		_sklInfo.uzuScript.transform.parent 	  = G_Transform.FindChild("LayerMove/LayerTOP/R4010/RingEffect");
		_sklInfo.uzuScript.transform.localScale		= Vector3.one;
		// The receiver's nowpos plus 22 × chrScale upward is written as a local position under
		// RingEffect. Example: chrScale 1 puts it 22 units up.
		_sklInfo.uzuScript.transform.localPosition	= uzuPosition;
		_sklInfo.uzuScript.gameObject.SetActive( true );
		// The effect takes the main attacker ball's layer.
		NGUITools.SetLayer( _sklInfo.uzuObject, _sklInfo.atkMainBall.gameObject.layer );
	}

	// -------------- このスキルが終ったら、次のコマンドを実行するようにElseを終了させるルーチン --------------
	private void PhaseMaskTheEndExit( MaskTheEndInfo _sklInfo )
	{
		// 他選手影にもどす感じ.
		_DispSpChrEffectJump( true, new int[2]{G_SklUseID, G_TagRunID} );
		// Clears the status flag that PhaseMaskTheEndSetup set on the sub attacker.
		_sklInfo.atkSubStatus.clrStatusFlag( 134217728ul );	// 絶対状態とかじゃない.

		// PlayerChrの調整
		if( ChkMyClientEnemy( G_SklUseID ) )
		{
			G_ChrLife[G_SklUseID].SetGuageDispON();
			G_ChrLife[G_TagRunID].SetGuageDispON();
		}

		// idle復帰.
		_sklInfo.atkMainBall.ChgChrIdleON();
		_sklInfo.atkSubBall.ChgChrIdleON();
		_sklInfo.rcvMainBall.ChgChrIdleON();

		// エフェクトの削除.
		_sklInfo.uzuScript = null;
		if( _sklInfo.uzuObject != null )
		{
			Destroy( _sklInfo.uzuObject );
			_sklInfo.uzuObject = null;
		}

		SetPhaseSts( PHASE_STS.TURNEND );
	}

	// -------------- ターゲット選手と目の前に移動するルーチン --------------
	private IEnumerator PhaseMaskTheEndMoveSub( MaskTheEndInfo _sklInfo )
	{
		// The camera zooms onto the hit and user characters over 0.25 s while the jumps run.
		RingCamera.ZoomINCHR( G_SklHitID, G_SklUseID, 0.25f, null );

		float	atkJumpMainHeight	= _sklInfo.atkMainStatus.sizeH * 1.0f;
		float	atkJumpSubHeight	= _sklInfo.atkSubStatus.sizeH * 3.0f;
		float	atkJumpSpeed		= 5.0f;

		float atkMainSize = _sklInfo.atkMainStatus.sizeH;
		float atkSubSize = _sklInfo.atkSubStatus.sizeH;
		float rcvSize = _sklInfo.rcvMainStatus.sizeH;
		// The main attacker lands left of the receiver and the sub attacker lands right, each 0.7
		// × (own size + receiver size) away. Example: 20 and 30 give 35.
		Vector2 atkMainPosition	= _sklInfo.rcvMainStatus.nowpos2 - Vector2.right * ((atkMainSize + rcvSize)*0.7f);
		Vector2 atkSubPosition  = _sklInfo.rcvMainStatus.nowpos2 + Vector2.right * ((atkSubSize + rcvSize)*0.7f);

		_sklInfo.atkMainBall.SetCommonJump( _sklInfo.atkMainStatus.nowpos2, atkMainPosition, atkJumpMainHeight, atkJumpSpeed );
		_sklInfo.atkSubBall.SetCommonJump(  _sklInfo.atkSubStatus.nowpos2,  atkSubPosition,  atkJumpSubHeight,  atkJumpSpeed );
		// The main jump is awaited first and the sub jump after it. Both started together, so the
		// total wait is set by the slower one.
		yield return StartCoroutine( _sklInfo.atkMainBall.WaitForConfReady() );
		yield return StartCoroutine( _sklInfo.atkSubBall.WaitForConfReady() );

		// idle解除.
		_sklInfo.atkMainBall.ChgChrIdleOFF();
		_sklInfo.atkSubBall.ChgChrIdleOFF();
		_sklInfo.rcvMainBall.ChgChrIdleOFF();
	}

	// -------------- 攻撃直前の準備体勢ルーチン --------------
	private IEnumerator PhaseMaskTheEndGetReady( MaskTheEndInfo _sklInfo )
	{
		yield return new WaitForFixedUpdate();

		//　エフェクト消す
		MaskTheEndAllEffectsOnOff(false, new int[2]{G_SklUseID, G_TagRunID} );

		// まず回転してダメージポーズになったあと、いい感じの位置にまで移動し、回転を絶対値矯正
		Vector3 faceOffset	= Vector3.up * (22f * _sklInfo.rcvMainStatus.chrScale);	// 顔があるのは選手Yから上に角度90で
		// faceOffset is 22 × the receiver's chrScale upward, and both attackers rise by that
		// amount.
		Vector3 startMainPos	= _sklInfo.atkMainStatus.nowpos;
		Vector3 endMainPos		= startMainPos + faceOffset;
		Vector3 startSubPos		= _sklInfo.atkSubStatus.nowpos;
		Vector3 endSubPos		= startSubPos + faceOffset;

		// Over 0.2 s the main attacker turns 0 to 90 and the sub turns 0 to KMO_TURN_ROT while
		// both rise.
		yield return StartCoroutine( Fade.FloatFade((_t) => {
			_sklInfo.atkMainBall.SetOffsetRotZ( Fade.Lerp( 0, 90f, _t, Easing.Linear ) );
			_sklInfo.atkSubBall.SetOffsetRotZ( Fade.Lerp( 0f, KMO_TURN_ROT, _t, Easing.Linear ) );
			_sklInfo.atkMainStatus.setNowPos( Fade.Lerp( startMainPos, endMainPos, _t, Easing.Linear ) );
			_sklInfo.atkSubStatus.setNowPos( Fade.Lerp( startSubPos, endSubPos, _t, Easing.Linear ) );
		}, 0.2f ));
		SetCharaPat( G_SklHitID, NIKU_ENUMS.DISPPAT.DMAGE );

		// 定位置設定.
		_sklInfo.mainStandPos	= _sklInfo.atkMainStatus.nowpos;
		// Records where each attacker stood after the rise, before the lines below overwrite
		// nowpos.
		_sklInfo.subStandPos	= _sklInfo.atkSubStatus.nowpos;

		// 敵と同じ位置にするための計算.
		float	mainSize	= _sklInfo.atkMainStatus.sizeH;
		float	subSize		= _sklInfo.atkSubStatus.sizeH;
		float	rcvSize		= _sklInfo.rcvMainStatus.sizeH;

		// 敵と同じ位置にする.
		Vector3 tmpPos = _sklInfo.rcvMainStatus.nowpos + faceOffset; // 顔があるのは選手Yから上に角度90で
		// Both attackers are put on one point, the receiver's position plus faceOffset. The
		// transforms are set directly as well as the status.
		_sklInfo.atkMainStatus.setNowPos( tmpPos );
		_sklInfo.atkSubStatus.setNowPos( tmpPos );
		_sklInfo.atkMainBall.GetTrans().localPosition = tmpPos;
		_sklInfo.atkSubBall.GetTrans().localPosition = tmpPos;

		// The visible spacing then comes only from the unscaled upward offset of 0.7 × (own size +
		// receiver size). Example: 20 and 30 give 35.
		_sklInfo.atkMainBall.SetNonScaleOffset( Vector2.up * ((mainSize + rcvSize)*0.7f) );
		_sklInfo.atkSubBall.SetNonScaleOffset( Vector2.up * ((subSize + rcvSize)*0.7f) );


		// RotZをSET.
		_sklInfo.atkMainBall.SetOffsetRotZ( 0 );
		_sklInfo.atkSubBall.SetOffsetRotZ( 0 );
		// The offset rotation was zeroed above, and the same angles (90 and KMO_TURN_ROT) are now
		// written as absolute transform angles. The pose from the fade is kept, but it is now held
		// by the transform rather than the offset.
		_sklInfo.atkMainBall.GetTrans().localEulerAngles = Vector3.forward*90f;
		_sklInfo.atkSubBall.GetTrans().localEulerAngles = Vector3.forward*KMO_TURN_ROT;
	}
}
