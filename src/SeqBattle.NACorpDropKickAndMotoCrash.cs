/*
 * Animates two tag-team special moves in the battle sequence as chains of coroutines. The NACorp
 * methods run the main and sub attacker–receiver pairs in parallel. Each phase starts one internal
 * coroutine per pair, on the UpOffset or DownOffset lane, and waits for both through
 * WaitForCoroutineGroup. _NACorp_ApplyDamage adds both hits into execData.totalDamage, and
 * _NACorp_CleanUp resets rotation, display pattern, gauges and move speed. The MotoCrash methods
 * are driven by _PhaseMotoCrashStart, which builds a MotoCrashParames from G_SklUseID and
 * G_TagRunID and runs the attacker steps, then the receiver steps, strictly one after another,
 * restoring gauges and effects at the end. Several steps poll ChrBall.GetConf until CONF_READY, so
 * the next step begins only once the previous ChrBall motion has reported ready.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Beltelio;

/// <summary>
/// バトルシーケンス
/// </summary>
public partial class SeqBattle : UIBase {

#region FUNCTION
//#####################################################################
//	フェーズ：ロープブロウ		（中身はdropkickに共用）
//#####################################################################
	IEnumerator _NACorp_RopeBound_RcvSide(NACorpExecutionData execData, float airTime, float ropeTime) {
		// Collects both pair coroutines so one wait covers them; unlike _NACorp_RopeBound_AtkSide,
		// the receiver side starts with no lead-in delay.
		List<Coroutine> coroutineList = new List<Coroutine>();
		
		// The main receiver uses UpOffset and the sub receiver DownOffset, so the two pairs travel
		// on separate lanes at the same time.
		coroutineList.Add(StartCoroutine(_NACorp_RopeBound_RcvSide_Internal(
			NACorpExecutionData.UpOffset, airTime, ropeTime, execData.rcvMainStatus)));
		coroutineList.Add(StartCoroutine(_NACorp_RopeBound_RcvSide_Internal(
			NACorpExecutionData.DownOffset, airTime, ropeTime, execData.rcvSubStatus)));
		
		// Returns only after both receiver animations have finished, so a caller yielding on this
		// phase sees both receivers at the rope.
		yield return this.WaitForCoroutineGroup(coroutineList);
	}

	/// <summary>
	/// Two legs: a fly to the right rope over airTime, then a 5-unit push past it over ropeTime
	/// while the rope animation plays.
	/// </summary>
	IEnumerator _NACorp_RopeBound_RcvSide_Internal(Vector2 verticalOffset, float airTime, float ropeTime, ChrStatus chrStatus) {
		// The target is x = 300 on the character's lane; for example, verticalOffset (0, 40) sends
		// the receiver toward (300, 40).
		Vector2 rightRopePos = verticalOffset + Vector2.right * 300.0f;
		// The start is captured once, so each frame interpolates from a fixed origin instead of
		// compounding from the position already moved.
		Vector2 currentRcvPos = chrStatus.nowpos2;
		Vector2 rightTravelVector = rightRopePos - currentRcvPos;
		
		// Rotation starts at 90 and adds KMO_TURN_ROT scaled by progress, so at the end of the fly
		// the body sits at 90 + KMO_TURN_ROT.
		float currentRcvRot = 90.0f;
		float rcvRotToZero = KMO_TURN_ROT;
	
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t => {
			float fadeValue = NORVIRIX.Fade.Lerp(0.0f, 1.0f, _t, NORVIRIX.Easing.Linear);
			chrStatus.setNowPos(currentRcvPos + fadeValue*rightTravelVector);
			chrStatus.chrBall.SetOffsetRotZ( currentRcvRot + fadeValue*rcvRotToZero );
		}, airTime));
		
		// The right rope animation is started without waiting; it runs alongside the bounce leg
		// below for the same ropeTime.
		RingRope.Instance.ExtraRopeAnime(NIKU_ENUMS.NIKUDIR.RT, 0.1f, ropeTime);
		
		// Re-read after the first leg so the bounce starts from wherever the fly actually ended.
		currentRcvPos = chrStatus.nowpos2;
		// For example, a fly ending at (300, 40) drifts on to (305, 40), pressing into the rope.
		Vector2 ropeBoundVector = Vector2.right * 5.0f;
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t => {
			float fadeValue = NORVIRIX.Fade.Lerp(0.0f, 1.0f, _t, NORVIRIX.Easing.Linear);
			chrStatus.setNowPos(currentRcvPos + fadeValue*ropeBoundVector);
		}, ropeTime));
	}
	
	//#####################################################################
//	フェーズ：ロープブロウ		（中身はdropkickに共用）
//#####################################################################
	IEnumerator _NACorp_RopeBound_AtkSide(NACorpExecutionData execData, float waitTime, float airTime, float ropeTime) {
		List<Coroutine> coroutineList = new List<Coroutine>();
		
		// The attackers hold for waitTime before moving, letting the receivers set off first; both
		// attackers then start together.
		yield return this.WaitForFixedSeconds(waitTime);
		
		coroutineList.Add(StartCoroutine(_NACorp_RopeBound_AtkSide_Internal(
			NACorpExecutionData.UpOffset, airTime, ropeTime, execData.atkMainStatus)));
		coroutineList.Add(StartCoroutine(_NACorp_RopeBound_AtkSide_Internal(
			NACorpExecutionData.DownOffset, airTime, ropeTime, execData.atkSubStatus)));
		
		yield return this.WaitForCoroutineGroup(coroutineList);
	}
	
	/// <summary>
	/// Mirrors the receiver routine toward the left rope at x = -300. The attack pose and
	/// KMO_TURN_ROT are set up front instead of being blended in over the fly.
	/// </summary>
	IEnumerator _NACorp_RopeBound_AtkSide_Internal(Vector2 verticalOffset, float airTime, float ropeTime, ChrStatus chrStatus) {
		SetCharaPat(chrStatus.chrid, NIKU_ENUMS.DISPPAT.ATACK);
		chrStatus.chrBall.SetOffsetRotZ(KMO_TURN_ROT);
		
		// For example, verticalOffset (0, -40) gives a target of (-300, -40).
		Vector2 leftRopePos = verticalOffset + Vector2.right * -300.0f;
		Vector2 currentAtkPos = chrStatus.nowpos2;
		Vector2 leftTravelVector = leftRopePos - currentAtkPos;
		
		// The sound plays once per call, so with both pairs running it is triggered twice at the
		// same moment.
		Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_58, 1f);

		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t => {
			float fadeValue = NORVIRIX.Fade.Lerp(0.0f, 1.0f, _t, NORVIRIX.Easing.Linear);
			chrStatus.setNowPos(currentAtkPos + fadeValue*leftTravelVector);
		}, airTime));
		
		// At rope contact the attacker switches to the wait pose, with idle off and upright
		// rotation, before the rebound leg.
		SetCharaPat(chrStatus.chrid, NIKU_ENUMS.DISPPAT.WAIT);
		chrStatus.chrBall.ChgChrIdleOFF();
		chrStatus.chrBall.SetOffsetRotZ(0.0f);
		
		// The left rope animation runs in parallel with the rebound below, matching the receiver
		// side's use of RT.
		RingRope.Instance.ExtraRopeAnime(NIKU_ENUMS.NIKUDIR.LT, 0.1f, ropeTime);
		
		currentAtkPos = chrStatus.nowpos2;
		Vector2 ropeBoundVector = Vector2.right * 5.0f;
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t => {
			float fadeValue = NORVIRIX.Fade.Lerp(0.0f, 1.0f, _t, NORVIRIX.Easing.Linear);
			// Subtracting moves the attacker 5 units left into the left rope, the mirror of the
			// receiver's +5.
			chrStatus.setNowPos(currentAtkPos - fadeValue*ropeBoundVector);
		}, ropeTime));
	}
	
	
	//#####################################################################
//	フェーズ：ドロップキック（中身はRopeBoundに共用）
//#####################################################################
	IEnumerator _NACorp_DropKick(NACorpExecutionData execData) {
		// The main and sub pairs collide on their own lanes at the same time; the phase ends when
		// both have met.
		List<Coroutine> coroutineList = new List<Coroutine>();
		coroutineList.Add(StartCoroutine(_NACorp_DropKick_Internal(
			NACorpExecutionData.UpOffset, execData.atkMainStatus, execData.rcvMainStatus)));
		coroutineList.Add(StartCoroutine(_NACorp_DropKick_Internal(
			NACorpExecutionData.DownOffset, execData.atkSubStatus, execData.rcvSubStatus)));

		yield return this.WaitForCoroutineGroup(coroutineList);
	}

	/// <summary>
	/// Attacker and receiver slide toward each other and meet around x = 0 on their lane within
	/// 0.15 seconds.
	/// </summary>
	IEnumerator _NACorp_DropKick_Internal(Vector2 verticalOffset, ChrStatus atkStatus, ChrStatus rcvStatus) {
		SetCharaPat(atkStatus.chrid, NIKU_ENUMS.DISPPAT.WAIT); 
		atkStatus.chrBall.ChgChrIdleOFF();	//凡人のアイドルをオフにする
		// Turns the attacker 90 degrees so it is horizontal for the kick.
		atkStatus.chrBall.SetOffsetRotZ(90.0f);

		// Each end point is 0.7 of the character's sizeH from the centre, attacker on the left and
		// receiver on the right. For example, sizeH 60 gives x = -42 and x = +42, and the
		// Vector2-to-Vector3 conversion sets z to 0.
		Vector3 atkEndPos = verticalOffset - Vector2.right * atkStatus.sizeH * 0.7f;
		Vector3 rcvEndPos = verticalOffset + Vector2.right * rcvStatus.sizeH * 0.7f;
		// The Vector3 nowpos is used here rather than nowpos2, so the Lerp moves z toward 0 as
		// well.
		Vector3 atkStartPos = atkStatus.nowpos;
		Vector3 rcvStartPos = rcvStatus.nowpos;
		
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t => {
			Vector3 atkTmpPos = NORVIRIX.Fade.Lerp(atkStartPos, atkEndPos, _t, NORVIRIX.Easing.Linear);
			Vector3 rcvTmpPos = NORVIRIX.Fade.Lerp(rcvStartPos, rcvEndPos, _t, NORVIRIX.Easing.Linear);
			atkStatus.setNowPos(atkTmpPos);
			rcvStatus.setNowPos(rcvTmpPos);
		}, 0.15f));
}

	/// <summary>
	/// Hits both pairs, then one hit stop keyed to the main attacker and one screen bounce cover
	/// both hits.
	/// </summary>
	void _NACorp_ApplyDamage(NACorpExecutionData execData) {
		// The += adds to whatever totalDamage already holds, so a caller starting from zero ends
		// with the sum of the two hits.
		execData.totalDamage += _NACorp_ApplyDamage_Internal(
			execData.initiatorId, execData.atkMainStatus, execData.rcvMainStatus);
		execData.totalDamage += _NACorp_ApplyDamage_Internal(
			execData.initiatorId, execData.atkSubStatus, execData.rcvSubStatus);

		HitStop.Instance.SetHitStop(execData.atkMainId, NIKU_ENUMS.HITTYPE.SKILL,true);
		G_BoundEffect.SetBoundEx(40.0, 0.5f, false);
	}

	int _NACorp_ApplyDamage_Internal(int initiatorId, ChrStatus atkStatus, ChrStatus rcvStatus) {
		// The damage target is the receiver itself. The value from GetSkillDmage goes through
		// ACTUAL_SP_UpdateDmage, and that result is what is displayed and returned.
		int sklHitID = rcvStatus.chrid;
		int dmg = (int)GetSkillDmage(sklHitID);
		// The hit effect sits midway between the two characters; for example, (-42, 40) and (42,
		// 40) give (0, 40).
		var medPos = NikuMath.GetMedPoint(atkStatus.nowpos2, rcvStatus.nowpos2);
		_SetSkillHitEffect(initiatorId, sklHitID, medPos, 0.2f, false, false,
			atkStatus);
		Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_34, 1f);	//ドロップキック
		
		int dmage = (int)ACTUAL_SP_UpdateDmage(
			sklHitID, initiatorId,
			dmg, -1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
		SetHitDmagePos(sklHitID, initiatorId, dmage, false, false);
		// The receiver switches to the damage pose after its damage number is placed.
		SetCharaPat(sklHitID, NIKU_ENUMS.DISPPAT.DMAGE);
		return dmage;
	}


	IEnumerator _NACorp_AfterDropKick(NACorpExecutionData execData) {
		List<Coroutine> coroutineList = new List<Coroutine>();
		
		// Pairs are passed as main with main and sub with sub, so each attacker recoils from its
		// own target.
		coroutineList.Add(StartCoroutine(_NACorp_AfterDropKick_Internal(
			execData.atkMainStatus, execData.rcvMainStatus)));
		coroutineList.Add(StartCoroutine(_NACorp_AfterDropKick_Internal(
			execData.atkSubStatus, execData.rcvSubStatus)));
		
		yield return this.WaitForCoroutineGroup(coroutineList);
	}
	
	/// <summary>
	/// Knocks the pair 80 units apart: the receiver to the right, the attacker by the negated
	/// vector to the left.
	/// </summary>
	IEnumerator _NACorp_AfterDropKick_Internal(ChrStatus atkStatus, ChrStatus rcvStatus) {
		Vector2 rcvRecoil = Vector2.right * 80f;
		Vector2 rcvTargetPos = rcvStatus.nowpos2 + rcvRecoil;
		Vector2 atkRecoil = -rcvRecoil;
		Vector2 atkTargetPos = atkStatus.nowpos2 + atkRecoil;

		// Both jumps are started together; the waits below only order the follow-up hop, the sound
		// and the end of the coroutine.
		atkStatus.chrBall.SetCommonJumpTurnTo(atkTargetPos, 180.0f, 1.5f, 0.0f, 2);
		rcvStatus.chrBall.SetCommonJumpTurnTo(rcvTargetPos, 30.0f, 3.0f, KMO_TURN_ROT, 0);

		// The receiver's second hop is issued only after its first jump reports ready, since a new
		// jump would otherwise overlap the running one.
		yield return StartCoroutine(rcvStatus.chrBall.WaitForConfReady());

		// For example, a receiver at (42, 40) lands first at (122, 40), then hops to (162, 40).
		rcvStatus.chrBall.SetCommonJumpTo(rcvTargetPos + Vector2.right * 40.0f, PB_1ST_JUMP_HEIGHT, 3.0f);

		// The landing sound is tied to the attacker's jump reporting ready, whether that comes
		// before or after the receiver's first jump.
		yield return StartCoroutine(atkStatus.chrBall.WaitForConfReady());
		Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_57, 1f);	//ドーン（着地）

		// Waits for the receiver's second hop, then holds 0.5 s so the pair's coroutine ends after
		// both characters have settled.
		yield return StartCoroutine(rcvStatus.chrBall.WaitForConfReady());
		
		yield return this.WaitForFixedSeconds(0.5f);
	}

	/// <summary>
	/// Sends both attackers back to positions stored in execData; receivers stay where they landed.
	/// </summary>
	IEnumerator _NACorp_ReturnToPosition(NACorpExecutionData execData) {
		execData.ApplyToAtk(chrStatus => SetCharaPat(chrStatus.chrid, NIKU_ENUMS.DISPPAT.WAIT));

		// ターン始位置に戻る
		execData.atkMainBall.SetCommonJumpTurnTo(execData.atkMainInitialPos, 180.0f, 4.0f, 0.0f, 0);
		execData.atkSubBall.SetCommonJumpTurnTo(execData.atkSubInitialPos, 180.0f, 4.0f, 0.0f, 0);

		// The waits are sequential, but both jumps were started together, so the total time is
		// about the longer of the two.
		yield return StartCoroutine(execData.atkMainBall.WaitForConfReady());
		yield return StartCoroutine(execData.atkSubBall.WaitForConfReady());
	}

	/// <summary>
	/// Order of steps: receiver rotation reset, then the wait pose for everyone, then attacker
	/// rotation reset.
	/// </summary>
	void _NACorp_CleanUp(NACorpExecutionData execData) {
		execData.ApplyToRcv(chrStatus => chrStatus.chrBall.SetOffsetRotZ(0));
		execData.ApplyToAll(chrStatus => SetCharaPat(chrStatus.chrid, NIKU_ENUMS.DISPPAT.WAIT));
		execData.ApplyToAtk(chrStatus => chrStatus.chrBall.SetOffsetRotZ(0));

		_DispSpChrEffectDefaultChrId(true, 
			execData.atkMainId, 
			execData.atkSubId);

		// Gauges are restored only when ChkMyClientEnemy holds for the main attacker; the sub
		// attacker follows the main's check.
		if (ChkMyClientEnemy(execData.atkMainId)) {
			execData.ApplyToAtk(chrStatus => chrStatus.chrLife.SetGuageDispON());
		}

		// Receiver gauges are restored only for characters still alive, and the check on the main
		// receiver's id governs both.
		if (ChkMyClientEnemy(execData.rcvMainId)) {
			if (execData.rcvMainStatus.isEnemyAlive)
				execData.rcvMainLife.SetGuageDispON();
			if (execData.rcvSubStatus.isEnemyAlive)
				execData.rcvSubLife.SetGuageDispON();
		}

		// Stops movement for every character in G_Ring.ChrList, not only the four involved.
		G_Ring.ChrList.ForEach(chrStatus => chrStatus.setMoveSpd(0));
	}
	
	/// <summary>
	/// もとくらっしゅ開始　呼出処理
	/// </summary>
	public void PhaseMotoCrashStart() {
		// Starts the sequence and returns at once; the caller gets no handle to learn when it
		// ends.
		StartCoroutine(_PhaseMotoCrashStart());
	}
	
	//====================
	//もとくらっしゅ開始
	//====================
	private IEnumerator _PhaseMotoCrashStart() {
		

		//========================================================
		//↓　全体初期化
		//========================================================
		//パラメータクラスの作成 (G_SklUseID / G_TagRunID / G_SklHitID は技の発動時に入っている)
		MotoCrashParames parames = new MotoCrashParames(G_SklUseID, G_TagRunID);

		//--------------------------------------------
		//もとくらっしゅ判定
		MotoCrashWeaknessHit(parames);

		//--------------------------------------------
		//DispSPCharaのON
		MotoCrashDispSpCharaEffect(true);

		//---------------------------------------------
		//ライフゲージの表示
		MotoCrashDispLifeGuage(false);

		// InitParams is called after MotoCrashWeaknessHit has written weakHitFlag into parames and
		// after effects and gauges were switched.
		parames.InitParams();
		//↑　全体初期化


		//--------------------------------------------
		//暫く待つ
		yield return YieldInstructionCache.WaitForFixedUpdate;


		//========================================================
		//↓　技使用側の動作
		//========================================================
		yield return StartCoroutine(MotoCrashMainStartDashJump(parames));
		// Each step starts only after the previous one finishes, so the attacker steps play one at
		// a time in this order.
		yield return StartCoroutine(MotoCrashMainStartMove(parames));
		yield return StartCoroutine(MotoCrashEnemyPushJump(parames));
		yield return StartCoroutine(MotoCrashSubPostJump(parames));
		yield return StartCoroutine(MotoCrashSubSkyHigh(parames));
		yield return StartCoroutine(MotoCrashMainRotReturn(parames));
		//↑　技使用側の動作


		//========================================================
		//↓　被害側の動作 ( 技発動ALL終わるまで)
		//========================================================
		MotoCrashPriority(parames);
		// Draw priorities are set before the receiver-side steps, which then run strictly in
		// sequence.
		yield return StartCoroutine(MotoCrashEnemyFall(parames));
		yield return StartCoroutine(MotoCrashSubFall(parames));
		yield return StartCoroutine(MotoCrashFallOutActions(parames));
		yield return StartCoroutine(MotoCrashSubLand(parames));
		yield return StartCoroutine(MotoCrashEnemyFallDown(parames));
		//↑ 被害側の動作 





		//========================================================
		//↓　全体事後処理
		//========================================================

		//---------------------------------------------
		//ライフゲージの表示
		MotoCrashDispLifeGuage(true);

		//--------------------------------------------
		//DispSPCharaのON
		MotoCrashDispSpCharaEffect(false);

		//↑　全体事後処理


	}
	
	
	/// <summary>
	/// もとくらっしゅ用の弱点にあたったかを確認
	/// </summary>
	/// <returns>弱点ダメージ</returns>
	/// <param name="_parames">_parames.</param>
	private int MotoCrashWeaknessHit(MotoCrashParames _parames)
	{
		//弱点判定の取得
		bool weakHitFlag = ChkHitWeak(G_SklHitID, G_SklUseID);
		
		//ダメージの取得
		//弱点に当たっているかを見る
		int dmage = GetSkillDamageWeakCheck(G_SklHitID, weakHitFlag);
		
		//画面の揺れの弱点探し
		_parames.weakHitFlag = weakHitFlag;

		// The damage depends on the weakness flag; the flag itself is kept on parames for the hit
		// effects later in the sequence.
		return dmage;
	}
	
	
	/// <summary>
	/// Toggles the special character effect for the user, tag runner and hit target together; it is
	/// called with true at the start and false at the end.
	/// </summary>
	private void MotoCrashDispSpCharaEffect (bool _flag)
	{
		//nullは入らない
		_DispSpChrEffectJump(_flag, G_SklUseID, G_TagRunID, G_SklHitID);
	}
	
	
	/// <summary>
	/// False hides and true shows; the sequence calls it with false at the start and true at the
	/// end.
	/// </summary>
	private void MotoCrashDispLifeGuage (bool _flag)
	{
		//使用者と飛び降り役を非表示
		if (ChkMyClientEnemy(G_SklUseID)==true) {
			// User and tag runner share the ChkMyClientEnemy check made on the user.
			G_ChrLife[G_SklUseID].SetGaugeDisp(_flag);
			G_ChrLife[G_TagRunID].SetGaugeDisp(_flag);
		}
		//被害者が生きている場合のみ非表示
		if (ChkMyClientEnemy(G_SklHitID) == true && isChrAlive(G_SklHitID) == true)
		{
			// The target's gauge is toggled only while it is alive, so a knocked-out target keeps
			// its current gauge state.
			G_ChrLife[G_SklHitID].SetGaugeDisp(_flag);
		}
	}

	
	/// <summary>
	/// もとくらっしゅのメイン化物の開始ダッシュジャンプ
	/// </summary>
	/// <returns>The motolash main start dash jump.</returns>
	private IEnumerator MotoCrashMainStartDashJump(MotoCrashParames _parames)
	{
		//-----------------------------------------------
		//攻撃者側のジャンプ開始
		yield return YieldInstructionCache.WaitForFixedUpdate;
		
		//お尻の高さを考慮したオフセット
		float offsetCorrection = _parames.atkMainStatus.sizeH * 0.8f;
		
		//ジャンプ開始
		_parames.atkMainBall.SetReturnJump(G_SklHitID, 2, offsetCorrection);

		//飛び上がるのを待つ
		while(_parames.atkMainBall.GetConf() != ChrBall.CONF_STS.CONF_READY)
		{
			
			
			// Polls every fixed update until the jump toward G_SklHitID reports CONF_READY; there
			// is no timeout, so a jump that never reports ready keeps this coroutine waiting.
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		
		// Idle is switched off once the jump reports ready, before the slide under the receiver.
		_parames.atkMainBall.ChgChrIdleOFF();
		
	}
	
	
	/// <summary>
	/// もとくらっしゅのメイン化物の移動
	/// </summary>
	/// <returns>The motolash main start move.</returns>
	/// <param name="_parames">_parames.</param>
	private IEnumerator MotoCrashMainStartMove(MotoCrashParames _parames)
	{
		//-----------------------------------------------
		//攻撃側の移動前処理
		yield return YieldInstructionCache.WaitForFixedUpdate;
		
		//アイドル動作の禁止
		_parames.atkMainBall.ChgChrIdleOFF();
		
		// Uses the same 0.8 sizeH hip offset as the jump, so the attacker ends below the receiver
		// by that amount; for example, sizeH 50 puts it 40 units under.
		float offsetCorrection = _parames.atkMainStatus.sizeH * 0.8f;
		Vector3 startPos = _parames.atkMainStatus.nowpos;
		Vector3 endPos = _parames.rcvMainStatus.nowpos - Vector3.up * offsetCorrection;
		
		        yield return StartCoroutine(
			NORVIRIX.Fade.FloatFade(_t => {
				Vector3 tmpPos = NORVIRIX.Fade.Lerp(startPos, endPos, _t, NORVIRIX.Easing.Linear);
				_parames.atkMainStatus.setNowPos(tmpPos);
				// ChrStatus and SetCharaPosi are both updated each frame so the two positions stay
				// in step.
				SetCharaPosi(_parames.atkMainId, tmpPos);
			}, 0.15f));
	}
	
	
	/// <summary>
	/// もとくらっしゅのメイン化物の移動
	/// </summary>
	/// <returns>The motolash enemy push jump.</returns>
	/// <param name="_parames">_parames.</param>
	private IEnumerator MotoCrashEnemyPushJump(MotoCrashParames _parames)
	{
		//-----------------------------------------------
		//攻撃側の押し出しジャンプのはじめ
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// Tilts the attacker from 0 to -60 degrees over 0.2 s as the wind-up, then holds 0.15 s.
		yield return StartCoroutine(
			NORVIRIX.Fade.FloatFade(_t => {
				_parames.atkMainBall.SetOffsetRotZ(NORVIRIX.Fade.Lerp(0, -60.0f, _t, NORVIRIX.Easing.Linear));
			}, 0.2f));

		yield return this.WaitForFixedSeconds(0.15f);

		//-----------------------------------------------
		//攻撃側の押し出しジャンプ 放り出す 
		float secondEndRot = 40.0f;
		
		// The fling rotation from -60 to 40 runs without being awaited, so the hit, sound and
		// launch below happen partway through it.
		Coroutine cr = StartCoroutine(
			NORVIRIX.Fade.FloatFade(_t => {
				_parames.atkMainBall.SetOffsetRotZ(NORVIRIX.Fade.Lerp(-60.0f, secondEndRot, _t, NORVIRIX.Easing.QuadOut));
			}, 0.2f));

		
		// Waits 0.1 s of the 0.2 s swing, so the hit lands about mid-swing.
		yield return this.WaitForFixedSeconds(0.1f);

		_parames.rcvMainBall.ChgChrIdleOFF();
		
		//エフェクト位置の作成
		Vector2 effectPos = _parames.atkMainStatus.nowpos + Vector3.up * _parames.atkMainStatus.sizeH * 0.5f;
		
		//技ヒットエフェクトの表示
		_SetSkillHitEffect (G_SklUseID, G_SklHitID, effectPos, 0.25f, false,  _parames.weakHitFlag, G_Ring.ChrList[G_SklUseID]);
		
		// Hit effect, damage pose, sound, screen bounce and the receiver's launch by jumpPos all
		// fire together at that moment.
		SetCharaPat(G_SklHitID, NIKU_ENUMS.DISPPAT.DMAGE);
		//バウンドの効果音
		Singleton<SoundManagerUI>.Instance.PlaySE (SeId.SE_29, 1.0f);
		
		//画面バウンド
		G_BoundEffect.SetBoundEx(25.0, 0.2f, false);
		
		//飛ばす
		_parames.rcvMainBall.SetOffsetMove(Vector2.zero, SeqBattle.MotoCrashConstant.jumpPos, 4.0f);

	    //落下中のshadow縮小
		StartCoroutine(_parames.rcvMainBall.ShadowScaleOut(0.15f, 0.0f, 0.0f, 0.0f, NORVIRIX.Easing.Linear));
		
		//飛ばしたり終わるまで待つ
		yield return cr;

		//強制的に逆転
		yield return StartCoroutine(
			NORVIRIX.Fade.FloatFade(_t => {
				// Yielding on cr first keeps the -60 to 40 swing from overlapping this settle from
				// 40 to 30; the 30 is undone later in MotoCrashMainRotReturn.
				_parames.atkMainBall.SetOffsetRotZ(NORVIRIX.Fade.Lerp(secondEndRot, 30.0f, _t, NORVIRIX.Easing.Linear));
			}, 0.15f));
	}

	
	/// <summary>
	/// もとくらっしゅのサブ君のポスト見ジャンプ
	/// </summary>
	/// <returns>The motolash sub post jump.</returns>
	/// <param name="_parames">_parames.</param>
	private IEnumerator MotoCrashSubPostJump(MotoCrashParames _parames)
	{
		//-----------------------------------------------
		//攻撃側の上昇ジャンプ
		yield return YieldInstructionCache.WaitForFixedUpdate;
		// Idle is turned off so the squat scaling below is not overridden.
		_parames.atkSubBall.ChgChrIdleOFF();
		Vector3 subPos = _parames.atkSubStatus.nowpos;
		
		//アクティブリングのポストカウンターの取得
		Vector2 cornerPostPos = NIKU_DATA.ComboPostTop[0];
		// The post id comes from the sub's position. Index 0 is the default target and stays in
		// use when postId is not below the array length.
		int postId = (int)_getChrPostId(subPos.x, subPos.y);
		if (NIKU_DATA.ComboPostTop.Length > postId)
		{
			cornerPostPos = NIKU_DATA.ComboPostTop[postId] ;
		}
		
		//----------------------------------------------
		//ポスト見に行く前のしゃがみ
		yield return StartCoroutine(
			NORVIRIX.Fade.FloatFade(_t => {
				// Squat: the y scale goes from 1 to 0.75 while the body sinks 17 units over 0.1 s;
				// the next fade reverses both back to the base.
				_parames.atkSubBall.SetBodyScale(new Vector2(1.0f, NORVIRIX.Fade.Lerp(1.0f, 0.75f, _t, NORVIRIX.Easing.QuadOut)));
				_parames.atkSubStatus.setNowPos(new Vector3(subPos.x, subPos.y - NORVIRIX.Fade.Lerp(0.0f,   17.0f, _t, NORVIRIX.Easing.QuadOut), subPos.z));
			}, 0.1f));
		
		yield return StartCoroutine(
			NORVIRIX.Fade.FloatFade(_t => {
				_parames.atkSubBall.SetBodyScale(new Vector2(1.0f, NORVIRIX.Fade.Lerp(0.75f, 1.0f, _t, NORVIRIX.Easing.QuadOut)));
				_parames.atkSubStatus.setNowPos(new Vector3(subPos.x, subPos.y - NORVIRIX.Fade.Lerp(17.0f, 0.0f, _t, NORVIRIX.Easing.QuadOut), subPos.z));
			}, 0.1f));
		
		//----------------------------------------------
		//飛び上り
		_parames.atkSubBall.SetCommonJump(_parames.atkSubStatus.nowpos, cornerPostPos, 100, 4.0f);
		
		//飛び上がるのを待つ
		while(_parames.atkSubBall.GetConf() != ChrBall.CONF_STS.CONF_READY)
		{
			// Waits until the jump to the corner post reports ready.
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
	}
	
	
	/// <summary>
	/// もとくらっしゅのサブ君の移動
	/// </summary>
	/// <returns>The motolash sub sky high.</returns>
	/// <param name="_parames">_parames.</param>
	private IEnumerator MotoCrashSubSkyHigh(MotoCrashParames _parames)
	{
		//-----------------------------------------------
		//攻撃側上昇ジャンプ
		yield return YieldInstructionCache.WaitForFixedUpdate;
		// The position is captured once, so both the squat and the recovery are measured from the
		// same base.
		Vector3 subPos = _parames.atkSubStatus.nowpos;
		
		//----------------------------------------------
		//ジャンプ開始前のしゃがみ
		yield return StartCoroutine(
			NORVIRIX.Fade.FloatFade(_t => {
				_parames.atkSubBall.SetBodyScale(new Vector2(1.0f, NORVIRIX.Fade.Lerp(1.0f, 0.75f, _t, NORVIRIX.Easing.QuadOut)));
				_parames.atkSubStatus.setNowPos(new Vector3(subPos.x, subPos.y - NORVIRIX.Fade.Lerp(0.0f,   17.0f, _t, NORVIRIX.Easing.QuadOut), subPos.z));
			}, 0.1f));
		
		yield return StartCoroutine(
			NORVIRIX.Fade.FloatFade(_t => {
				_parames.atkSubBall.SetBodyScale(new Vector2(1.0f, NORVIRIX.Fade.Lerp(0.75f, 1.0f, _t, NORVIRIX.Easing.QuadOut)));
				_parames.atkSubStatus.setNowPos(new Vector3(subPos.x, subPos.y - NORVIRIX.Fade.Lerp(17.0f, 0.0f, _t, NORVIRIX.Easing.QuadOut), subPos.z));
			}, 0.1f));

		Singleton<SoundManagerUI>.Instance.PlaySE (SeId.SE_58, 1.0f);
		
		//----------------------------------------------
		//飛び上りを開始
		_parames.atkSubBall.SetOffsetMove(Vector2.zero, SeqBattle.MotoCrashConstant.jumpPos, 4.0f);

		// The shadow shrink is started but not awaited; it runs alongside the rise.
		StartCoroutine(_parames.atkSubBall.ShadowScaleOut(0.15f, 0.0f, 0.0f, 0.0f, NORVIRIX.Easing.Linear));
		
		//飛び上がるのを待つ
		while(_parames.atkSubBall.GetConf() != ChrBall.CONF_STS.CONF_READY)
		{
			// Waits until the upward offset move reports ready before the main attacker's rotation
			// is returned.
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}		
	}

	
	/// <summary>
	/// もとくらっしゅのメイン化物の角度を戻す
	/// </summary>
	/// <returns>The motolash main rot return.</returns>
	/// <param name="_parames">_parames.</param>
	private IEnumerator MotoCrashMainRotReturn(MotoCrashParames _parames)
	{
		//-----------------------------------------------
		//攻撃側が戻りきるまで待つ
		yield return YieldInstructionCache.WaitForFixedUpdate;
		
		//-----------------------------------------------
		//暫く待つ
		yield return this.WaitForFixedSeconds(0.8f);
		
		//- - - - - - - - - - - - - - - - - - - - - - - 
		//回転を戻す
		yield return StartCoroutine(
			NORVIRIX.Fade.FloatFade(_t => {
				// Returns the 30-degree tilt left by the push jump to 0, after a 0.8 s hold.
				_parames.atkMainBall.SetOffsetRotZ(NORVIRIX.Fade.Lerp(30.0f, 0, _t, NORVIRIX.Easing.Linear));
			}, 0.2f));
	}

	
	/// <summary>
	/// もとくらっしゅの描画順を制御する
	/// </summary>
	/// <param name="_parames">_parames.</param>
	private void MotoCrashPriority(MotoCrashParames _parames)
	{
		//キャラの下にポストがあるようにが効果批准しておく
		_parames.atkSubBall.SetPriority(852);
		// Priorities are distinct and descend from sub attacker to receiver to main attacker.
		_parames.rcvMainBall.SetPriority(848);
		_parames.atkMainBall.SetPriority(844);
	}
	
	
	/// <summary>
	///	もとくらっしゅの被害者の落下
	/// </summary>
	/// <returns>The motolash enemy fall.</returns>
	/// <param name="_parames">_parames.</param>
	private IEnumerator MotoCrashEnemyFall(MotoCrashParames _parames)
	{
		//----------------------
		//攻撃側アニメ移動
		yield return YieldInstructionCache.WaitForFixedUpdate;
		// The receiver reappears upside down at 1.8 of the main attacker's sizeH above it; for
		// example, sizeH 50 places it 90 units up.
		_parames.rcvMainBall.ChgChrIdleOFF();
		
		//逆さまにしておく
		_parames.rcvMainBall.SetOffsetRotZ(180);
		
		float sizeHRate = _parames.atkMainStatus.sizeH * 1.8f;
		
		Vector3 enemyPos = _parames.atkMainStatus.nowpos + Vector3.up * sizeHRate;
		
		_parames.rcvMainBall.SetPos(enemyPos);
		// Both the ChrBall and the character position record are set so they agree before the
		// fall.
		SetCharaPosi(G_SklHitID, enemyPos);
		
		//----------------------------------------
		//被害側の落下
		_parames.rcvMainBall.SetOffsetMove(SeqBattle.MotoCrashConstant.jumpPos, Vector2.zero, 4.0f);
		
		//落下するまで待つ
		while(_parames.rcvMainBall.GetConf() != ChrBall.CONF_STS.CONF_READY)
		{

			// Waits until the fall from jumpPos back to zero offset reports ready, then plays the
			// landing.
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		
		//着地の音を鳴らす
		Singleton<SoundManagerUI>.Instance.PlaySE (SeId.SE_25, 1.0f);
		
		//画面バウンドの野郎
		G_BoundEffect.SetBoundEndless(2.0);
		
		//着地した後にしばし待つ
		yield return this.WaitForFixedSeconds(0.25f);

		// The endless bounce started at landing is stopped after 0.25 s.
		G_BoundEffect.SetBoundFinish();
	}
	
	
	/// <summary>
	/// もとくらっしゅのサブ君の着地地点へ移動
	/// </summary>
	/// <returns>The motolash sub fall.</returns>
	/// <param name="_parames">_parames.</param>
	private IEnumerator MotoCrashSubFall(MotoCrashParames _parames)
	{
		//-----------------------------------------------
		//攻撃側戻りきるまで待つ
		yield return YieldInstructionCache.WaitForFixedUpdate;
		
		//画面外にいるので上の配置
		float sizeHRate = _parames.rcvMainStatus.sizeH * 0.95f;
		// The sub is placed at 0.95 of the receiver's sizeH above the receiver's landed position,
		// then falls from the jumpPos offset down to zero.
		Vector3 subPos = _parames.rcvMainStatus.nowpos + Vector3.up * sizeHRate;
		
		_parames.atkSubBall.SetPos(subPos);
		// Both records are kept in step before the fall.
		SetCharaPosi(_parames.atkSubId, subPos);
		
		//落下開始
		_parames.atkSubBall.SetOffsetMove(SeqBattle.MotoCrashConstant.jumpPos, Vector2.zero, 4.0f);

		//落下するまで待つ
		while(_parames.atkSubBall.GetConf() != ChrBall.CONF_STS.CONF_READY)
		{
			// Waits until the sub's fall reports ready.
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		
	}
	
	
	/// <summary>
	/// もとくらっしゅの落下後のアクションモロモロ
	/// </summary>
	/// <returns>The motolash fall out actions.</returns>
	/// <param name="_parames">_parames.</param>
	private IEnumerator MotoCrashFallOutActions(MotoCrashParames _parames)
	{
		//-----------------------------------------------
		//サウンドを鳴らして演出
		yield return YieldInstructionCache.WaitForFixedUpdate;
		
		//わぁ～の表示
		_StartSkillOnomatopoeia(G_SklHitID, 30.0f);
				
		//効果音を鳴らす事
		Singleton<SoundManagerUI>.Instance.PlaySE (SeId.SE_28, 1.0f);

		//技ヒットエフェクトの表示
		Vector2 hitEffectPos = _parames.rcvMainStatus.nowpos + Vector3.up * _parames.rcvMainStatus.sizeH;
		// Same hit effect call as in the push jump, now at the receiver's head height, one sizeH
		// up.
		_SetSkillHitEffect (G_SklUseID, G_SklHitID, hitEffectPos, 0.25f, false,  _parames.weakHitFlag, G_Ring.ChrList[G_SklUseID]);

		//画面バウンドの野郎
		G_BoundEffect.SetBoundEndless(10.0);

		// The shake runs unawaited, in parallel with the 0.5 s bounce below.
		StartCoroutine(MotoCrashEnemyShakeMove(_parames));

		// The bounce runs for 0.5 s, then is finished, followed by a further 0.25 s pause.
		yield return this.WaitForFixedSeconds(0.5f);
		
		G_BoundEffect.SetBoundFinish();
		
		yield return this.WaitForFixedSeconds(0.25f);
		
	}


	private IEnumerator MotoCrashEnemyShakeMove(MotoCrashParames _parames)
	{
		
		//振動を目一杯させる
		yield return YieldInstructionCache.WaitForFixedUpdate;
		// The base offset is read once; the shake alternates around it.
		Vector2 nowPos = _parames.rcvMainBall.GetOffsetPos();
		
		// The budget drops by one fixedDeltaTime per loop, so the loop count depends on that step.
		// For example, a step of 0.02 gives 17 swings.
		float ReadyMoveTime = 0.35f;
		bool isShake = false;
		
		while ((ReadyMoveTime -= Time.fixedDeltaTime) > 0)
		{
			Vector2 tmpPos;
			
			//効果側を揺らす
			if (isShake)
			{
				// Alternates between offsets (+2, +4) and (-2, -4) from the base; the first swing
				// uses (-2, -4) because isShake starts false.
				tmpPos = nowPos + Vector2.up * 4.0f;
				tmpPos += Vector2.right * 2.0f;
			}
			else
			{
				tmpPos = nowPos - Vector2.up * 4.0f;
				tmpPos -= Vector2.right * 2.0f;
			}
			
			_parames.rcvMainBall.SetOffsetPos(tmpPos);
			
			//反転
			isShake = !isShake;
			
			yield return this.WaitForFixedSeconds(0.01f);

		}

		// Ends the shake by resetting the offset once the budget is spent.
		_parames.rcvMainBall.ResetOffsetPos();

	}

	
	/// <summary>
	/// もとくらっしゅのサブ君の着地地点へ移動
	/// </summary>
	/// <returns>The motolash sub fall.</returns>
	/// <param name="_parames">_parames.</param>
	private IEnumerator MotoCrashSubLand(MotoCrashParames _parames)
	{
		//-----------------------------------------------
		//攻撃側の降下ジャンプ
		yield return YieldInstructionCache.WaitForFixedUpdate;
		
		//降下先の計算
		float sizeHRareX = _parames.atkMainStatus.sizeH * 2.0f;
		// The sub lands 2 main sizeH toward the centre and 2.65 sub sizeH lower. For example, sub
		// at (120, 200) with both sizeH 40 lands at (40, 94).
		float sizeHRareY = _parames.atkSubStatus.sizeH * 2.65f;
		Vector2 subEndPos = _parames.atkSubStatus.nowpos;
		// Positive x moves left toward the centre; x of 0 or less moves right.
		if (subEndPos.x > 0)
		{
			subEndPos = new Vector2(subEndPos.x - sizeHRareX,  subEndPos.y - sizeHRareY);
		}
		else
		{
			subEndPos = new Vector2(subEndPos.x + sizeHRareX,  subEndPos.y - sizeHRareY);
		}

		// The jump uses IRG_1STJUMP_TIME as its duration argument, and the shadow grow starts
		// alongside it.
		_parames.atkSubBall.SetCommonJumpTurn(_parames.atkSubStatus.nowpos, subEndPos, 80, IRG_1STJUMP_TIME , 0.0f, 0.0f, 1);
		
		//落下中のshadow拡大
		StartCoroutine(_parames.atkSubBall.ShadowScaleIn(0.01f, 0.0f, 0.0f, 0.0f, NORVIRIX.Easing.Linear));//shadowを縮める
		
		while(_parames.atkSubBall.GetConf() != ChrBall.CONF_STS.CONF_READY)
		{
			// Waits until the sub's landing jump reports ready.
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
	}
	
	
	/// <summary>
	/// もとくらっしゅ被害者の落下
	/// </summary>
	/// <returns>The motolash enemy fall down.</returns>
	/// <param name="_parames">_parames.</param>
	private IEnumerator MotoCrashEnemyFallDown(MotoCrashParames _parames)
	{
		//-----------------------------------------------
		//攻撃側降下開始
		yield return YieldInstructionCache.WaitForFixedUpdate;
		
		//降下先の計算
		Vector2 endPos = _parames.atkMainStatus.nowpos;
		// Both rotations are assigned on each branch below, so they are always set before use.
		float startEnemyRot;
		float endEnemyRot;

		// The receiver is thrown 2.5 main sizeH away from the centre, and the spin direction is
		// mirrored per side: -180 to -270 on the right, 180 to 270 on the left.
		if (endPos.x > 0)
		{
			endPos += Vector2.right * (_parames.atkMainStatus.sizeH * 2.5f);
			startEnemyRot = -180;
			endEnemyRot = -270;
		}
		else
		{
			endPos -= Vector2.right * (_parames.atkMainStatus.sizeH * 2.5f);
			startEnemyRot = 180;
			endEnemyRot = 270;
		}
		
		// The receiver jumps from its current position to endPos with the side-dependent start and
		// end rotations.
		_parames.rcvMainBall.SetCommonJumpTurn(_parames.rcvMainStatus.nowpos, endPos, 100, IRG_1STJUMP_TIME, 
		                                       startEnemyRot, endEnemyRot, 0);
		
		//落下中のshadow拡大
		StartCoroutine(_parames.rcvMainBall.ShadowScaleIn(0.01f, 0.0f, 0.0f, 0.0f, NORVIRIX.Easing.Linear));
		
		while(_parames.rcvMainBall.GetConf() != ChrBall.CONF_STS.CONF_READY)
		{
			// Waits until the receiver's jump reports ready before the landing effect.
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		
		//-----------------------------------------------
		//着地したっぽい演出
		_parames.rcvMainBall.SetShadowOFF();
		
		yield return StartCoroutine(
			NORVIRIX.Fade.FloatFade(_t => {
				// Only y is offset, between 0 and -15 through LerpWave over 0.2 s, with the shadow
				// hidden during the dip and restored after.
				Vector2 tmpPos = new Vector2(0, NikuMath.LerpWave (0, -15.0f, _t, NikuMath.EASINGWAVE.LinearWave));
				_parames.rcvMainBall.SetOffsetPos(tmpPos);
			}, 0.2f));
		
		_parames.rcvMainBall.SetShadowON();
	}
}
#endregion //FUNCTION
