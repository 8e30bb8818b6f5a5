/*
 * Runs three special-skill battle sequences as coroutines on this component: a single-target move
 * that spawns and animates a seesaw effect, launches the target off screen and drops it back; a
 * repeated headbutt move; and a kick move. Each public entry point starts a coroutine, and every
 * step reads the shared ids G_SklUseID (skill user) and G_SklHitID (skill target) and the
 * G_ChrBall, G_ChrLife and G_Ring.ChrList tables they index. Progress is paced by fixed-update
 * waits and by polling a ChrBall until GetConf reports CONF_READY. The seesaw and headbutt
 * sequences end by setting the phase status to TURNEND.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using NORVIRIX;

public partial class SeqBattle : UIBase {


	//***********************************************************
	// ジェットローラーシーソー
	//***********************************************************

	//==================================================
	//  ジェットローラーシーソー SPスキル
	//==================================================
	//  1体攻撃
	public void PhaseSP_JetRollerSeesaw(){
		// Returns at once; the sequence runs over later fixed updates, and the phase reaches
		// TURNEND only when the coroutine finishes.
		StartCoroutine(_PhaseSP_JetRollerSeesaw());
	}
	private IEnumerator _PhaseSP_JetRollerSeesaw(){

		// Defers every lookup below by one fixed update after the call.
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// (1)準備
		// -------------------------
		ChrBall	MyBall	= G_ChrBall[G_SklUseID];
		// All five lookups use the same two shared ids. Later steps index G_ChrLife and
		// G_Ring.ChrList by G_SklHitID again, so those ids must not change while this coroutine
		// runs.
		ChrBall	EnBall	= G_ChrBall[G_SklHitID];
		ChrStatus	MySts = G_Ring.ChrList[G_SklUseID];
		ChrStatus	EnSts = G_Ring.ChrList[G_SklHitID];
		ChrLife  EnLife = G_ChrLife[G_SklHitID];
		// Keeps the user's starting position so the return jump near the end can go back to it.
		Vector3  mystpos = MySts.nowpos;
		
		// (2)スタンバイ移動
		// -------------------------
		yield return this.WaitForFixedSeconds( 0.4f );

		StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VS1,true);

		// 敵にあタック
		bool tmpweak = ChkHitWeak(G_SklHitID,G_SklUseID,-1,true);
		// The weakness flag is computed once and used for both the damage value and the hit
		// effect, so the two always agree.
		int	skldmg	= GetSkillDamageWeakCheck(G_SklHitID,tmpweak);
		
		MyBall.SetOffsetRotZ(0.0f);
		EnBall.SetOffsetRotZ(0.0f);

		MyBall.ChgChrIdleOFF();
		EnBall.ChgChrIdleOFF();
		MyBall.SetStatusEffectBaseDisp(false);
		MyBall.SetBatStatusEffectBaseDisp(false);
		MyBall.SetStatusIconEffectBaseDisp(false);

		_SetSingleTargetAimOFF();

		// スキル攻撃される側が自分の場合は体力ゲージを消しておく
		if( ChkMyClientEnemy(EnSts.getChrid()) ){
			EnLife.SetGuageDispOFF();
		}
		
		Vector3 mypos = MySts.nowpos;
		Vector3 enpos = EnSts.nowpos;
		Vector3 tmppos;
		
		// ジャンプ移動
		tmppos	= new Vector2(JRS_ATKSTAND1_X+20*(MySts.chrScale-1.0f),+ 40.0f);
		MyBall.SetCommonJump(mypos,tmppos,96.0f,5.0f);
		MyBall.ChgChrIdleOFF();
		
		// The target's height grows with scale. For chrScale 2.0 it lands at y 70+40 = 110 on
		// JRS_RCVSTAND_X.
		tmppos	= new Vector2(JRS_RCVSTAND_X,+ 70.0f+40*(EnSts.chrScale-1.0f));
		EnBall.SetCommonJump(enpos,tmppos,96.0f,5.0f);
		EnBall.ChgChrIdleOFF();
		
		// スルー移動
		while( EnBall.GetConf()!=ChrBall.CONF_STS.CONF_READY || MyBall.GetConf()!=ChrBall.CONF_STS.CONF_READY ){
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		yield return this.WaitForFixedSeconds( 0.4f );

		MyBall.ChgChrIdleOFF();
		EnBall.ChgChrIdleOFF();

		// スキル名前表示
		while( !_StartCutin(0,true) ){
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		// スキル名前ウエイト
		while( !_WaitCutinEnd() ){
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		
		// シーソー作る
		// -------------------------
		GameObject seesawobj = null;
		// Spawning is retried every fixed update until SetEffect returns an object. Past this loop
		// seesawobj is non-null, which the IN, ANM and OUT coroutines need because they use it
		// without checks.
		while( (seesawobj = _PhaseSP_JetRollerSeesaw_Make())==null ){
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}

		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE( SeId.SE_42,1.5f );

		// (3)シーソー発生
		// -------------------------
		yield return StartCoroutine(_PhaseSP_JetRollerSeesaw_IN(seesawobj));

		yield return this.WaitForFixedSeconds( 0.5f );

		// (4)自分、子眼ジャンプ
		// -------------------------
		mypos = MySts.nowpos;
		// Second jump to x 100 and y JRS_ATKSTAND2_Y plus 40 per unit of scale above 1. The next
		// loop waits only on the user's ball.
		tmppos = new Vector2(100.0f,JRS_ATKSTAND2_Y+40*(MySts.chrScale-1.0f));
		MyBall.SetCommonJump(mypos,tmppos,1000.0f,3.0f);
		MyBall.ChgChrIdleOFF();
		
		// スルー移動
		while( MyBall.GetConf()!=ChrBall.CONF_STS.CONF_READY ){
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		MyBall.ChgChrIdleOFF();

		// ANM only starts the Animation and returns after one fixed update. The code below does
		// not wait for the clip to end.
		yield return StartCoroutine(_PhaseSP_JetRollerSeesaw_ANM(seesawobj));

		mypos = MySts.nowpos;
		enpos = EnSts.nowpos;
		// Stored positions are shifted in opposite directions: the user down 95, the target up 95.
		// This is the same 95 the panel clip offset reaches in the IN step.
		MySts.setNowPos(new Vector3(mypos.x,mypos.y- 95.0f,mypos.z));
		EnSts.setNowPos(new Vector3(enpos.x,enpos.y+ 95.0f,enpos.z));
		EnBall.SetStatusEffectBaseDisp(false);
		EnBall.SetBatStatusEffectBaseDisp(false);
		EnBall.SetStatusIconEffectBaseDisp(false);

		MyBall.ChgChrIdleOFF();
		EnBall.ChgChrIdleOFF();

		// ドボン
		yield return YieldInstructionCache.WaitForFixedUpdate;
		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE( SeId.SE_61,1.5f );

		// Moves the target's offset from zero to 1300 up, launching it off screen. Its shadow is
		// scaled out in parallel, and the loop waits until the move is done.
		tmppos = new Vector3(0.0f,1300.0f,0.0f);
		EnBall.SetOffsetMove(Vector2.zero,tmppos,3.0f);
		StartCoroutine( EnBall.ShadowScaleOut(0.15f,0,0,0,Easing.Linear) );
		while( EnBall.GetConf()!=ChrBall.CONF_STS.CONF_READY ){
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}

		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE( SeId.SE_28,1.0f );
		G_BoundEffect.SetBoundEx(40,0.5f,false);

		// スルー移動
		yield return this.WaitForFixedSeconds( 0.5f );

		// While the target is off screen, its stored position is reset to JRS_RCVSTAND_X, y 40,
		// which replaces the earlier +95 shift. The fade then brings the offset from 1300 back to
		// zero over 0.5 while rotation eases from 0 to 90 with QuadIn, so the target lands turned
		// on its side.
		enpos = EnSts.nowpos;
		EnSts.setNowPos(new Vector3(JRS_RCVSTAND_X,+ 40.0f,enpos.z));
		tmppos = new Vector3(0.0f,1300.0f,0.0f);
		Coroutine cr;
		cr = StartCoroutine(
			Fade.FloatFade(
				(t)=>{
					var ofs = Fade.Lerp(new Vector2(0.0f,+1300.0f),Vector2.zero,t,Easing.Linear);
					EnBall.SetOffsetPos(ofs);
					EnBall.SetOffsetRotZ(Fade.Lerp(0.0f,90, t, Easing.QuadIn), false);
				},
				0.5f,
				false
			)
		);
		StartCoroutine( EnBall.ShadowScaleIn(0.15f,0,0,0,Easing.Linear) );
		// Yielding the Coroutine handle waits for the fall to finish before the gauge and damage
		// steps.
		yield return cr;
		EnBall.ChgChrIdleOFF();

		if( ChkMyClientEnemy(G_SklHitID) ){
			G_ChrLife[G_SklHitID].SetGuageDispON();
		}
		
		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE( SeId.SE_29,1.0f );

		SetCharaPat(G_SklHitID,NIKU_ENUMS.DISPPAT.DMAGE);
		_SetSkillHitEffect(G_Ring.G_PhaseID, G_SklHitID, G_Ring.ChrList[G_SklHitID].nowpos, 0.25f, false,tmpweak,G_Ring.ChrList[G_Ring.G_PhaseID]);
		// The popup shows _alldmg minus the value getSklDmage returns after this update. For
		// example, 300 and 100 display 200.
		int _alldmg = (int)ACTUAL_SP_UpdateDmage( G_SklHitID, G_SklUseID, skldmg, -1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST );
		int _bkupDamage = EnSts.getSklDmage();
		SetHitDmagePos( G_SklHitID, G_Ring.G_PhaseID, _alldmg- _bkupDamage, false, false, true  );
		
		// The user jumps back to mystpos while the seesaw withdraws and spMobAnaStart plays.
		// clearer is kept so the code waits for the withdrawal before the seesaw is destroyed.
		MyBall.ChgChrIdleON();
		MyBall.SetCommonJump(MySts.nowpos,mystpos,160.0f,4.0f);

		Coroutine clearer = StartCoroutine(_PhaseSP_JetRollerSeesaw_OUT(seesawobj));

		yield return StartCoroutine(this.spMobAnaStart(_alldmg));
		
		// スルー移動
		while( MyBall.GetConf()!=ChrBall.CONF_STS.CONF_READY ){
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		yield return clearer;

		// ダメージポーズ
		if( EnSts.chkAliveChara(false) && !EnSts.chkDeadChara(false) && !EnSts.chkLeaveChara() ){
			SetCharaPat(G_SklHitID,NIKU_ENUMS.DISPPAT.WAIT);
			EnBall.SetCommonJumpTurn(EnSts.nowpos2,EnSts.nowpos2,64*RingCashManager.GetCharaSize(EnSts.getChrid()),5f,90);
			EnBall.ChgChrIdleON();
		}

		// Restores the status displays hidden earlier. The user's were hidden at the start, the
		// target's after the seesaw animation.
		MyBall.SetStatusEffectBaseDisp(true);
		EnBall.SetStatusEffectBaseDisp(true);
		MyBall.SetBatStatusEffectBaseDisp(true);
		EnBall.SetBatStatusEffectBaseDisp(true);
		MyBall.SetStatusIconEffectBaseDisp(true);
		EnBall.SetStatusIconEffectBaseDisp(true);
		if( seesawobj != null ){
			Destroy(seesawobj);
			seesawobj = null;
		}

		SetPhaseSts(PHASE_STS.TURNEND);
	}


	//	ジェットローラーシーソー初期化
	private GameObject _PhaseSP_JetRollerSeesaw_Make(){
		
		// シーソーを出す
		GameObject bing;
		// SetEffect may return null, which the caller retries. A returned object takes this
		// component's layer and is parented under LayerMove/LayerMED.
		if( (bing = ParticleEffect.Instance.SetEffect(0,0,null,ParticleEffect.EFCNO.CNT,false,0))!=null ){
			bing.layer = gameObject.layer;	
			bing.transform.parent = G_Transform.FindChild("LayerMove/LayerMED");
		}
		return bing;
	}
	//	シーソー提示
	private IEnumerator _PhaseSP_JetRollerSeesaw_IN(GameObject _seesaw){

		yield return YieldInstructionCache.WaitForFixedUpdate;

		// シーソー位置
		G_BoundEffect.SetBoundEx(40,-0.25f,true);
		// The clip offset is zeroed first, then faded linearly over 0.25 from JRS_CLIP_INIT_OY to
		// 95 while the panel's local y goes from JRS_TRNS_INIT_TY to 0, sliding the seesaw into
		// view.
		UIPanel tmppanel = _seesaw.transform.GetComponentInChildren<UIPanel>();
		tmppanel.clipOffset = new Vector2(0.0f,0.0f);
		yield return StartCoroutine(
			Fade.FloatFade(
				(t)=>{
				tmppanel.clipOffset = Fade.Lerp(new Vector2(0.0f,JRS_CLIP_INIT_OY),new Vector2(0,95.0f),t,Easing.Linear);
				tmppanel.transform.localPosition = Fade.Lerp(new Vector3(0.0f,JRS_TRNS_INIT_TY,0.0f),new Vector3(0,0.0f,0.0f),t,Easing.Linear);
				},
				0.25f,
				false
			)
		);
	}
	//	シーソー開始
	private IEnumerator _PhaseSP_JetRollerSeesaw_ANM(GameObject _seesaw){
		
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// Plays the default clip of the first Animation found on the object or its children. The
		// component must exist, because the result is used without a check.
		Animation _animation = _seesaw.GetComponentInChildren<Animation > ();
		_animation.Play();
	}
	//	シーソー撤収
	private IEnumerator _PhaseSP_JetRollerSeesaw_OUT(GameObject _seesaw){

		yield return YieldInstructionCache.WaitForFixedUpdate;

		// シーソー退避
		UIPanel tmppanel = _seesaw.transform.GetComponentInChildren<UIPanel>();
		tmppanel.clipOffset = new Vector2(0.0f,0.0f);
		yield return StartCoroutine(
			Fade.FloatFade(
				(t)=>{
				tmppanel.clipOffset = Fade.Lerp(new Vector2(0.0f,95.0f),new Vector2(0,+245.0f),t,Easing.Linear);
				tmppanel.transform.localPosition = Fade.Lerp(new Vector3(0.0f,0.0f,0.0f),new Vector3(0,JRS_TRNS_INIT_TY,0.0f),t,Easing.Linear);
				},
				0.25f,
				false
			)
		);
	}

	//==================================================
	//  二セ筋上手 SPスキル
	//==================================================
	//  全体攻撃
	public void PhaseNiseMuscleRevengerStart(){
		_PhaseSP_NiseMuscleRevenger_Start();
	}
	public void NiseMuscleRevengerSkillArrow(bool _firstFlag)
	{
		_UpdateTagergetArrow(_firstFlag);
	}

	private void _PhaseSP_NiseMuscleRevenger_Start()
	{
		// A new info object per use carries the ids, components and running damage total. It is
		// passed to every step, so the sequence keeps its state there instead of in fields.
		NiseMuscleRevengerInfo execInfo = new NiseMuscleRevengerInfo();
		_NiseMuscleRevenger_Preparation(execInfo);

		// SKLEXECWAIT is set synchronously before the coroutine's first wait.
		SetPhaseSts(PHASE_STS.SKLEXECWAIT);
		StartCoroutine(_PhaseSP_NiseMuscleRevenger(execInfo));
	}

	private IEnumerator _PhaseSP_NiseMuscleRevenger(NiseMuscleRevengerInfo execInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		// Steps run strictly in order. ApplyDamage runs synchronously after the last headbutt and
		// before the finishing jumps.
		yield return StartCoroutine(_NiseMuscleRevenger_Jump(execInfo));
		yield return StartCoroutine(_NiseMuscleRevenger_Headbutt(execInfo));
		_NiseMuscleRevenger_ApplyDamage(execInfo);
		yield return StartCoroutine(_NiseMuscleRevenger_Finishing(execInfo));
		RingCamera.ZoomOUT(0.25f);
		yield return this.WaitForFixedSeconds(0.2f);

		// totalDamage is the sum of the per-headbutt amounts added in the headbutt loop.
		yield return StartCoroutine(spMobAnaStart(execInfo.totalDamage));
		_NiseMuscleRevenger_CleanUp(execInfo);
		SetPhaseSts(PHASE_STS.TURNEND);
	}

	private void _NiseMuscleRevenger_Preparation(NiseMuscleRevengerInfo execInfo)
	{
		execInfo.Initialize(G_SklUseID, G_SklHitID);

		StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VSALL, false);
		SetCharaPat(G_SklUseID, NIKU_ENUMS.DISPPAT.WAIT);
		execInfo.atkBall.SetOffsetRotZ(0.0f);
		execInfo.atkStatus.HideLifeGaugeIfMyClientEnemy();
		_DispSpChrEffectJump(false, execInfo.atkId);
	}

	private IEnumerator _NiseMuscleRevenger_Jump(NiseMuscleRevengerInfo execInfo)
	{
		yield return this.WaitForFixedSeconds(0.2f);
		yield return CommonOffsetJumpOutOfScreen(execInfo.atkStatus);
	}


	private IEnumerator _NiseMuscleRevenger_Headbutt(NiseMuscleRevengerInfo execInfo)
	{
		RingCamera.ZoomINCHR(G_SklHitID, G_SklUseID);
		yield return this.WaitForFixedSeconds(0.5f);

		execInfo.atkBall.SetOffsetRotZ(180.0f);
		// The attacker's stored position is set to the target's, so the offset moves below play
		// relative to the target.
		execInfo.atkStatus.nowpos = execInfo.rcvStatus.nowpos;

		// Each drop starts 1000 above and stops sizeH above the target. The stop point sinks 5
		// after each non-final hit. With sizeH 100 and three headbutts, the drops stop at 100, 95
		// and 90.
		Vector2 _connectpos1 = Vector2.up * execInfo.rcvStatus.sizeH;
		Vector2 _edpos1		 = Vector2.up * 1000.0f;

		for (var headbutt = 0;
			headbutt < execInfo.NumberOfHeadbutt;
			headbutt++)
		{
			// ヘッドバット移動１
			execInfo.atkBall.SetOffsetMove(_edpos1, _connectpos1, 4.0f);
			StartCoroutine(execInfo.atkBall.ShadowScaleIn(0.1f, 0.0f, 0, 0, Easing.Linear));
			yield return StartCoroutine(execInfo.atkBall.WaitForConfReady());
			execInfo.atkBall.ChgChrIdleOFF();

			GimicManager.Instance.SetGimicPrefab(
				execInfo.rcvStatus.nowpos.x, execInfo.rcvStatus.nowpos.y,
				GimicManager.GIMIC_OBJ_ID.CRACK, 5.0f);

			// ヘッドバット受け取る側モーション
			Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_28, 1.0f);
			execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
			_SetSkillHitEffect(   execInfo.atkId, execInfo.rcvId,
								  execInfo.rcvStatus.nowpos,
								  0.25f,
								  false,
								  execInfo.isHitWeak,
								  execInfo.atkStatus);
			// The burial depth comes from the info object per headbutt index.
			execInfo.rcvBall.SetOffsetBuried(execInfo.GetBurriedDepth(headbutt));
			execInfo.rcvBall.ChgChrIdleOFF();
			
			int givenDamage = 0;

			// カメラ
			if (headbutt < (execInfo.NumberOfHeadbutt - 1))
			{
				G_BoundEffect.SetBoundEx(20, 0.25f, false);
			}
			else
			{
				G_BoundEffect.SetBoundEx(40, 0.5f, false);
			}
			// ダメージ
			_StartSkillOnomatopoeia(execInfo.atkId);
			// Each hit records oneHitDamage with MainHitNum, shows the returned amount at once and
			// adds it to totalDamage.
			givenDamage = (int)BKUP_SP_UpdateDmage(
												execInfo.rcvId,
												execInfo.atkId,
												execInfo.oneHitDamage,
												execInfo.MainHitNum,
												NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
			SetHitDmagePos(execInfo.rcvId, execInfo.atkId, givenDamage, true, false, true);
			execInfo.totalDamage += givenDamage;

			Vector3 atkPos = execInfo.AtkPos;

			// ヘッドバット受け取る側を戻すモーション
			execInfo.rcvBall.ChgChrIdleOFF();

			// ヘッドバット移動戻る
			yield return StartCoroutine(
				Fade.FloatFade(
					(t) => {
						// atkPos is captured once per hit, and the attacker's stored position
						// slides from it 5 units down over 0.35.
						var pos = atkPos + Fade.Lerp(Vector3.zero,
														Vector3.down * 5,
														t,
														Easing.Linear);
						execInfo.atkStatus.nowpos = pos;
					},
					0.35f));

			// The rise back up is skipped after the last hit, so the finishing jump starts from
			// the target.
			if (headbutt < (execInfo.NumberOfHeadbutt - 1))
			{
				execInfo.atkBall.SetOffsetMove(_connectpos1, _edpos1, 4.0f);
				StartCoroutine(execInfo.atkBall.ShadowScaleIn(0.1f, 0.0f, 0, 0, Easing.Linear));
				yield return StartCoroutine(execInfo.atkBall.WaitForConfReady());
				_connectpos1 -= new Vector2(0, 5.0f);
			}

			yield return this.WaitForFixedSeconds(0.5f);
		}
	}

	private void _NiseMuscleRevenger_ApplyDamage(NiseMuscleRevengerInfo execInfo)
	{
		// Runs once after all headbutts. Both calls pass zero damage, and the update also passes a
		// zero hit count.
		ACTUAL_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, 0, 0, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
		SetHitDmagePos(execInfo.rcvId, execInfo.atkId, 0, false, false, false);
	}

	private IEnumerator _NiseMuscleRevenger_Finishing(NiseMuscleRevengerInfo execInfo)
	{
		// 攻撃者 終了モーション
		execInfo.atkBall.SetCommonJumpTurn(
			execInfo.AtkPos,
			execInfo.atkInitialPos,
			200,
			MIXER_SCA_UP_MOVE,
			180,
			0);
		// 相手 終了モーション
		execInfo.rcvBall.SetOffsetBuried(1.0f);
		yield return this.WaitForFixedSeconds(0.1f);
		// The target's recovery jump runs only if it is alive. Both WaitForConfReady calls still
		// run either way.
		if (execInfo.rcvStatus.isEnemyAlive)
		{
			execInfo.rcvBall.SetCommonJumpTurn(
				execInfo.RcvPos,
				execInfo.RcvPos,
				125,
				3.5f,
				0,
				90,
				0);
		}

		yield return StartCoroutine(execInfo.atkBall.WaitForConfReady());
		yield return StartCoroutine(execInfo.rcvBall.WaitForConfReady());
		yield return this.WaitForFixedSeconds(0.2f);
	}

	private void _NiseMuscleRevenger_CleanUp(NiseMuscleRevengerInfo execInfo)
	{
		// The target's rotation, pose and idle are restored only if it is alive. The attacker's
		// are always restored, along with its effects and life gauge.
		execInfo.CleanExecutionInfo();

		if (execInfo.rcvStatus.isEnemyAlive)
		{
			execInfo.rcvBall.SetOffsetRotZ(0.0f);
			SetCharaPat(G_SklHitID, NIKU_ENUMS.DISPPAT.WAIT);
			execInfo.rcvBall.ChgChrIdleON();
		}

		SetCharaPat(G_SklUseID, NIKU_ENUMS.DISPPAT.WAIT);
		execInfo.atkBall.SetOffsetRotZ(0.0f);
		_DispSpChrEffectJump(true, execInfo.atkId);
		execInfo.atkStatus.ShowLifeGaugeIfMyClientEnemy();
		execInfo.atkBall.ChgChrIdleON();
	}

	//==================================================
	//	スペースシャトル2号 SPスキル
	//==================================================
	//	敵側
	public void PhaseSP_SpaceShuttle2()
	{
		// Ids are captured into the info object synchronously, before the coroutine starts.
		SpaceShuttle2HeadInfo execInfo = new SpaceShuttle2HeadInfo();
		execInfo.Initialize(G_SklUseID, G_SklHitID);

		SetPhaseSts(PHASE_STS.SKLEXECWAIT);
		StartCoroutine(_PhaseSP_SpaceShuttle2(execInfo));
	}

	public void SpaceShuttle2_SkillArrow(bool _firstFlag)
	{
		_UpdateTagergetArrow(_firstFlag);
	}

	private IEnumerator _PhaseSP_SpaceShuttle2(SpaceShuttle2HeadInfo execInfo)
	{
		// skillDmg is read for G_SklHitID before the first wait and is used as the per-kick
		// damage.
		execInfo.skillDmg = (int)GetSkillDmage(G_SklHitID);

		yield return YieldInstructionCache.WaitForFixedUpdate;
		SpaceShuttle2_Preparation(execInfo);

		yield return this.WaitForFixedSeconds(0.3f);
		yield return StartCoroutine(SpaceShuttle2_FirstKick(execInfo));

		yield return StartCoroutine(SpaceShuttle2_ContinousKick(execInfo));
		yield return base.StartCoroutine(StartToEndCutinCo());
		yield return StartCoroutine(SpaceShuttle2_FinalKick(execInfo));

		// totalDamage is overwritten with this call's return value, replacing the amount summed
		// during the kicks.
		execInfo.totalDamage = (int)ACTUAL_SP_UpdateDamageWithAddStatus(execInfo.rcvId, execInfo.atkId, 0, 0, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
		SetHitDmagePos(execInfo.rcvId, execInfo.atkId, 0, false, false, true);

		execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
		// The attacker returns to its start position while spMobAnaStart plays.
		execInfo.atkBall.SetCommonJumpTurnTo(execInfo.atkInitialPos, 150.0f, 3.0f, 0.0f);

		yield return StartCoroutine(spMobAnaStart(execInfo.totalDamage));
		SpaceShuttle2_Cleanup(execInfo);
		SetPhaseSts(PHASE_STS.TURNEND);
	}

	private void SpaceShuttle2_Preparation(SpaceShuttle2HeadInfo execInfo)
	{
		execInfo.atkBall.SetOffsetRotZ(0.0f);

		execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
		execInfo.atkBall.ChgChrIdleOFF();

		execInfo.atkStatus.HideLifeGaugeIfMyClientEnemy();
		execInfo.rcvStatus.HideLifeGaugeIfMyClientEnemy();

		execInfo.rcvBall.StopDamagedAnim();
		execInfo.rcvBall.ChgChrIdleOFF();
		execInfo.rcvLife.HideDamageAnime();

		execInfo.atkStatus.ToggleAllEffects(false);
		execInfo.rcvStatus.ToggleAllEffects(false);

		StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VSALL, true);
		CommonDropOtherToFilterBack(execInfo, new List<ChrStatus> { execInfo.atkStatus, execInfo.rcvStatus });

		// True when the attacker is right of the target. For example, attacker x 200 and target x
		// -100 give true.
		execInfo.bKickStartDirLeft = execInfo.atkStatus.nowpos2.x > execInfo.rcvStatus.nowpos2.x ? true : false;
	}

	private IEnumerator SpaceShuttle2_FirstKick(SpaceShuttle2HeadInfo execInfo)
	{
		// 振り下ろし予備動作
		// 「向きを定め」
		float startRot = execInfo.atkBall.GetOffsetRotZ();
		Vector2 dirToTarget = execInfo.rcvStatus.nowpos2 - execInfo.atkStatus.nowpos2;
		// The target rotation is the direction's angle plus 90 degrees (−90 + 180). The attacker's
		// offset rotation is then faded linearly to it over 0.1.
		float zRotTarget = dirToTarget.GetAngleZ() - 90.0f + 180.0f;
		yield return StartCoroutine(
			Fade.FloatFade(
				(t) => {
					float rotDir = NikuEase.Lerp(startRot, zRotTarget, t, NikuEase.EASING.Linear);
					execInfo.atkBall.SetOffsetRotZ(rotDir, false);
				},
				0.1f));

		yield return this.WaitForFixedSeconds(0.2f);

		// 振り下ろし
		// 蹴りの始点/終点
		Vector2 KickStartPos = execInfo.atkStatus.nowpos2;
		// The kick travels 1300 units from the attacker toward the target. The target flies 1000
		// units straight up from its own position.
		Vector2 KickEndPos = KickStartPos + (dirToTarget.normalized * 1300.0f);

		// 敵のスタート終点
		Vector2 EnemyStartPos = execInfo.rcvStatus.nowpos2;
		Vector2 EnemyEndPos = EnemyStartPos + Vector2.up * 1000.0f;

		Coroutine enemyFly = null;
		// preOP is handed to the kick coroutine and records the flight coroutine in enemyFly. If
		// it is never invoked, enemyFly stays null and the later yield waits only one frame.
		System.Action preOP = delegate()
		{
			execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
			Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_29, 1.0f);
			// Each first-kick hit records skillDmg with a hit count of 2 and adds the return value
			// to totalDamage.
			execInfo.totalDamage += (int)BKUP_SP_UpdateDmage(
					execInfo.rcvId, execInfo.atkId,
					execInfo.skillDmg, 2,
					NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
			_SetSkillHitEffect(execInfo.atkId,
								execInfo.rcvId,
								execInfo.rcvStatus.nowpos2 + execInfo.rcvBall.GetOffsetPos(),
								0.01f,
								false,
								false,
								execInfo.rcvStatus, 1, 1, true);

			//相手をぶっ飛ばす
			enemyFly = StartCoroutine(
				this.SpaceShuttle2_MoveFunc(execInfo,
								execInfo.rcvStatus,
								EnemyStartPos,
								EnemyEndPos,
								0.4f,
								NikuEase.EASING.Linear,
								true,
								1,
								0.4f,
								execInfo.rcvBall.GetOffsetRotZ(),
								execInfo.rcvBall.GetOffsetRotZ() + 720));
		};

		//おしり移動
		yield return StartCoroutine(
			this.SpaceShuttle2_KickFunc(execInfo,
										KickStartPos,
										KickEndPos,execInfo.rcvStatus.nowpos2.x,
										0.4f,
										NikuEase.EASING.Linear,
										0.0f,
										preOP));
		// Waits for the target's flight, started inside preOP, before the final 0.5 pause.
		yield return enemyFly;
		yield return this.WaitForFixedSeconds(0.5f);
	}
}
