/*
 * Runs two multi-bullet special skills and one one-on-one special skill as coroutines for the
 * battle sequence. Each skill hides its user, plays a cut-in, drives its effect frame by frame,
 * sums the damage dealt, then starts the mob animation with that total and ends the turn with
 * TURNEND. The two bullet skills share one loop shape: a kick method launches bullets whose
 * scheduled times have passed, a hit-check method damages targets, and an end-check method decides
 * when to stop. Bullet IDs are stored in shared arrays between these calls, and the count of
 * launched bullets is passed from call to call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;
using NORVIRIX;

// スキル関係
public partial class SeqBattle : UIBase
{



	//-------------------------------------------------------------------------
	// 出現位置があらかじめ決められてる
	//-------------------------------------------------------------------------

	public IEnumerator _PhaseSP_DevilShark()
	{
		// Defers the skill's setup by one physics step before any state is read.
		yield return new WaitForFixedUpdate();

		// Caches the skill user's ball, life gauge and status by G_SklUseID, which must already be
		// set.
		ChrBall PnBall = G_ChrBall[G_SklUseID];
		ChrLife PnLife = G_ChrLife[G_SklUseID];
		ChrStatus PnSts = G_Ring.ChrList[G_SklUseID];

		int shotcnt = 0;

		// ダメージ
		int dmage_sum = 0;

		// Resets the user's rotation before the pose change so the animation starts from a level
		// angle.
		PnBall.SetOffsetRotZ(0F);	// ランプの角度リセット
		// ポーズチェンジ
		SetCharaPat(G_SklUseID, NIKU_ENUMS.DISPPAT.WAIT);

		// Pre-creates DEVIL_SHT_SHOT_CNT bullets and marks every stored ID as -1 until the launch
		// loop below claims real IDs.
		for (int ii = 0; ii < (int)DEVIL_SHT_SHOT_CNT; ii++)
		{
			BulletManager.CreateBullet (BulletManager.BULLETTYPE.DEVILSHARK);	// 弾作成 前もって移動方法の設定はしてある

			// ID 初期化
			ShtDevilSharkBulletID [ii] = -1;
		}

		//イフェクト命令(溜め動作)
		StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VSALL);
		//ライフゲージ非表示

		PnBall.BackFireOFF();//▼ アイコンを非表示

		// The gauge is hidden only when ChkMyClientEnemy is true for the user; other gauges are
		// left alone.
		if (ChkMyClientEnemy(PnSts.getChrid())) {
			PnLife.SetGuageDispOFF ();
		}

		// Hides the other characters' effects, excluding only the skill user.
		AnotherEffectsDispOnOff(false, new List<int>{G_SklUseID}, true);

		yield return this.WaitForFixedSeconds(0.2F);
		// Starts the user's sneak move; the loop below waits until the ball reports CONF_READY
		// before hiding it.
		PnBall.SetOffsetSneakMove(0.5F);

		while (PnBall.GetConf() != ChrBall.CONF_STS.CONF_READY) {
			yield return new WaitForFixedUpdate();
		}

		// キャラ非表示
		PnBall.SetCharaDispOFF();
		// Repeats the icon and gauge hiding after the move, so nothing shown during the move stays
		// visible.
		PnBall.BackFireOFF();//▼ アイコンを非表示

		if (ChkMyClientEnemy(PnSts.getChrid())) {
			PnLife.SetGuageDispOFF ();
		}

		yield return this.WaitForFixedSeconds(0.2F);

		// _StartCutin is retried every fixed step until it accepts, then _WaitCutinEnd is polled
		// until the cut-in is finished.
		while (!_StartCutin(0)) {
			yield return new WaitForFixedUpdate ();
		}
		while (!_WaitCutinEnd()) {
			yield return new WaitForFixedUpdate ();
		}

		//発射
		while (shotcnt < (int)DEVIL_SHT_SHOT_CNT) {
			int id;
			// Claims a free DEVILSHARK bullet for each slot, yielding one fixed step whenever none
			// is free, so this loop blocks until all DEVIL_SHT_SHOT_CNT IDs are filled.
			if ((id = BulletManager.SerchFreeBullet(BulletManager.BULLETTYPE.DEVILSHARK, G_SklUseID)) != -1) {

				ShtDevilSharkBulletID [shotcnt] = id;
				shotcnt++;
			} else {
				yield return new WaitForFixedUpdate();
			}
		}

		// shotcnt is reused from here on as the number of bullets already launched, which is fed
		// back into the kick method each frame.
		bool end_f = false;
		shotcnt = 0;
		float anmframe = 0F;

		while (!end_f) {

			// Elapsed seconds are compared against DevilSharkShotTmTbl inside the kick method to
			// decide which bullets are due.
			anmframe += Time.deltaTime; // 誤差が少ないため経過時間を使う
			// 弾移動処理
			shotcnt += (int)_DevilSharkBulletKick(anmframe,shotcnt);

			// キャラと弾のヒット判定(空振りもあるので ここでチェック)
			_DevilSharkHitChk(shotcnt, ref dmage_sum);

			// Hit checks run every frame before this test, so hits on the final frame still count
			// toward dmage_sum.
			end_f = _DevilSharkEndChk(shotcnt);//全て終了したら処理終了

			yield return new WaitForFixedUpdate();
		}

		// A short pause after the last bullet finishes, before the bullets are stopped and damage
		// is applied.
		yield return this.WaitForFixedSeconds(0.2F);


		// 弾の破棄
		BulletManager.StopTypeBullet(BulletManager.BULLETTYPE.DEVILSHARK);

		// ダメージ計算 SPモブ用アニメ発生
		yield return StartCoroutine(spMobAnaStart (dmage_sum));

		//キャラ表示
		PnBall.SetCharaDispON();

		// Brings the user back with the surface move and waits for CONF_READY before the gauge is
		// shown again.
		PnBall.SetOffsetSurfaceMove(0.5F);

		while (PnBall.GetConf () != ChrBall.CONF_STS.CONF_READY) {
			yield return new WaitForFixedUpdate();
		}

		if (ChkMyClientEnemy(PnSts.getChrid())) {
			PnLife.SetGuageDispON ();
		}

		// Restores the other characters' effects that were hidden at the start.
		AnotherEffectsDispOnOff(true, new List<int>{G_SklUseID}, true);

		//全キャラ動作停止すること
		for (int ii = 0; ii < 20; ii++)
			G_Ring.ChrList[ii].setMoveSpd(0);

		// All 20 character slots have their move speed zeroed before the half-second pause and the
		// TURNEND phase.
		yield return this.WaitForFixedSeconds(0.5F);

		SetPhaseSts(PHASE_STS.TURNEND);

		yield break;
	}
		
	// 弾移動の方向設定
	// @param _anmframe 	経過フレーム
	// @param _bulletid 	弾のID番号
	//-------------------------------------------

	private shielded_int _DevilSharkBulletKick(float _anmframe ,int _bulletid){

		// Counts how many bullets this call launches; the caller adds the count to its running
		// total.
		int shotcnt = 0;
		Vector2 devicMovePat_1 = new Vector2(0, 0);
		Vector2 devicMovePat_2 = new Vector2(0, 0);
		float addangle = 0F;
		int index;
		DEVIL_MOVEPAT DevilmvPt;

		GameObject AnimeObj = BulletManager.GetBulletObj (_bulletid);

		Bullet.DIRTYPE dType =  Bullet.DIRTYPE.NONE;
		// Starts from _bulletid, the first unlaunched bullet, and launches in index order.
		for (int ii = _bulletid; ii < (int)DEVIL_SHT_SHOT_CNT; ii++) {
			// Stops at the first bullet that is not yet due, so a later bullet can never fire
			// before an earlier one. For example, with times {0, 0.2, 0.4}, elapsed 0.25 and
			// _bulletid 0, bullets 0 and 1 launch and the method returns 2.
			if (DevilSharkShotTmTbl [ii] <= _anmframe) {

				//アニメーション順序ランダム計算(添字)を取得
				index = arrayIndex [ii];
				// The pattern comes from arrayIndex at the bullet's slot, cast straight to
				// DEVIL_MOVEPAT.
				DevilmvPt = (DEVIL_MOVEPAT)index;


				// 移動方向を設定
				switch (DevilmvPt) {

				case DEVIL_MOVEPAT.RULC:
					devicMovePat_1 = DevilMovePatVec ["RU"];
					devicMovePat_2 = DevilMovePatVec ["LC"];
					dType = Bullet.DIRTYPE.FOOT;
					addangle = -180;
					break;

				case DEVIL_MOVEPAT.LCRD:
					devicMovePat_1 = DevilMovePatVec ["LC"];
					devicMovePat_2 = DevilMovePatVec ["RD"];
					dType = Bullet.DIRTYPE.NONE;
					addangle = 0;
					break;

				case DEVIL_MOVEPAT.RDCU:
					devicMovePat_1 = DevilMovePatVec ["RD"];
					devicMovePat_2 = DevilMovePatVec ["CU"];
					dType = Bullet.DIRTYPE.HEAD45;
					addangle = -180;
					break;

				case DEVIL_MOVEPAT.CULD:
					devicMovePat_1 = DevilMovePatVec ["CU"];
					devicMovePat_2 = DevilMovePatVec ["LD"];
					dType = Bullet.DIRTYPE.FOOT45;
					addangle = -180;
					break;

				case DEVIL_MOVEPAT.LDRC:
					devicMovePat_1 = DevilMovePatVec ["LD"];
					devicMovePat_2 = DevilMovePatVec ["RC"];
					dType = Bullet.DIRTYPE.NONE;
					addangle = 0;
					break;

				case DEVIL_MOVEPAT.RCLU:
					devicMovePat_1 = DevilMovePatVec ["RC"];
					devicMovePat_2 = DevilMovePatVec ["LU"];
					dType = Bullet.DIRTYPE.HEAD;
					addangle = -180;
					break;

				case DEVIL_MOVEPAT.LUCD:
					devicMovePat_1 = DevilMovePatVec ["LU"];
					devicMovePat_2 = DevilMovePatVec ["CD"];
					dType = Bullet.DIRTYPE.NONE;
					addangle = 0;
					break;

				case DEVIL_MOVEPAT.CDRU:
					devicMovePat_1 = DevilMovePatVec ["CD"];
					devicMovePat_2 = DevilMovePatVec ["RU"];
					dType = Bullet.DIRTYPE.NONE;
					addangle = 0;
					break;

				case DEVIL_MOVEPAT.CUCD:
					devicMovePat_1 = DevilMovePatVec ["CU"];
					devicMovePat_2 = DevilMovePatVec ["CD"];
					dType = Bullet.DIRTYPE.NONE;
					addangle = -180;
					break;

				case DEVIL_MOVEPAT.LCRC:
					devicMovePat_1 = DevilMovePatVec ["LC"];
					devicMovePat_2 = DevilMovePatVec ["RC"];
					dType = Bullet.DIRTYPE.NONE;
					addangle = 0;
					break;
				};

				// Sends the bullet from the first named point to the second one. The direction
				// type and the added angle come from the case chosen above.
				BulletManager.SetDsAnimeMovePos (ShtDevilSharkBulletID [ii], devicMovePat_1, devicMovePat_2, 50.0F , dType,addangle);	// 移動オフセット値を出す

				// 弾数＋１
				shotcnt++;

				//SE_35 弾・発射音
				SoundManagerUI.Instance.PlaySE (SeId.SE_35);

				// オノマトペ効果発生-------------------------------------------------
				_StartSkillOnomatopoeiaPosAssign (devicMovePat_1.x, devicMovePat_1.y, 30, 50, 1f, 1f);

			} else {
				break;
			}
		}

		// Returns only the number launched in this call, not the overall total.
		return (shielded_int)shotcnt;
	}

	private void _DevilSharkHitChk 
		(int shotcnt, ref int dmage_sum){	// ダメージ計算結果

		Vector2 mid;

		int bulletId = 0;
		float r_zoom = 1.85F;
		// The hit radius adds the target's sizeH to the phase character's sizeH scaled by 1.85.
		float sizeH = G_Ring.ChrList[G_Ring.G_PhaseID].sizeH * r_zoom;

		// Checks all 20 character slots and skips those that isTargetChr rejects.
		for (int ef = 0; ef < 20; ef++) {
			ChrStatus enSts = G_Ring.ChrList [ef];

			if (!enSts.isTargetChr ()) {
				continue;
			}

			for (int ii = 0; ii < shotcnt; ii++) {

				// Bullets whose animation has ended take no further part in hit checks.
				if (BulletManager.ChkAnmEnd (ShtDevilSharkBulletID [ii])) {
					continue;
				}

				Vector2 bPos2 = BulletManager.GetBulletPos (ShtDevilSharkBulletID [ii]);	// 弾の座標

				// The hit key adds 20 to the bullet ID, which keeps it apart from the 0–19 slot
				// indexes used as the second key.
				bulletId = 20 + ShtDevilSharkBulletID [ii];

				float dx = enSts.nowpos.x - bPos2.x;
				float dy = enSts.nowpos.y - bPos2.y;
				double tmp_len = System.Math.Sqrt (dx * dx + dy * dy);	// 当たり判定円の半径は大きさに関係するのでその分を足す

				// Circle test on centre distance: if the bullet is out of range, its record for
				// this target is cleared. If it is in range and HitManager already has a record,
				// it is skipped. Otherwise damage is applied and setHit records it, so a bullet
				// cannot damage the same target on consecutive frames while they overlap.
				if (tmp_len > enSts.sizeH + sizeH) {	//円形当たり判定0416
					HitManager.clrHit (bulletId, ef);
					continue;
				}

				// ダメージフレーム判定
				if (HitManager.chkHit (bulletId, ef)) {
					continue;
				}

				//ヒット音0416
				SoundManagerUI.Instance.PlaySE (SeId.SE_33);

				// 弱点チェック
				bool tmpweak = ChkHitWeak(ef, G_SklUseID, -1);

				// Base skill damage depends on whether the weak-point check succeeded.
				int skldmg = GetSkillDamageWeakCheck (ef, tmpweak);

				//エフェクト発生
				mid = NikuMath.GetMedPoint (enSts.nowpos2 /* 半円じゃないのでnowpos2である必用なし*/, bPos2);

				// The hit effect is placed at the midpoint between the target and the bullet,
				// angled by this bullet's animation angle.
				_SetSkillObjectHitEffect (G_Ring.G_PhaseID, ef, mid, 0.2F,true, tmpweak, (float)BulletManager.GetBulletAnimeAngle (ShtDevilSharkBulletID [ii]), mid);

				// ヒット判定
				HitManager.setHit (bulletId, ef, bPos2);

				//ダメージ計算処理
				int dmage = (int)ACTUAL_SP_UpdateDmage (ef, G_Ring.G_PhaseID, skldmg,-1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);

				//ダメージ表示
				SetHitDmagePos (ef, G_Ring.G_PhaseID, dmage,true, false, true);

				// Each hit knocks the target back. In this skill, knocked-back targets are not
				// skipped in later frames.
				G_ChrBall [ef].SetKnockBack ();

				// dmage_sum is passed by reference and adds up every hit across all frames for
				// spMobAnaStart.
				dmage_sum += dmage;

			}
	
		}
	}

	private bool _DevilSharkEndChk(int shotcnt){

		//全ての弾を発射した後、全ての弾の移動が終了したら終了

		//全ての弾を撃ったか
		bool rt_f = true;

		// Stays false until every bullet has been launched. After that it returns true only once
		// every bullet's animation has ended. For example, with 5 bullets and 3 launched it
		// returns false.
		if (shotcnt < (int)DEVIL_SHT_SHOT_CNT) {
			rt_f = false;

		} else {
			for (int ii = 0; ii < (int)DEVIL_SHT_SHOT_CNT; ii++) {
				if (BulletManager.ChkAnmEnd (ShtDevilSharkBulletID [ii]) == false) {
					rt_f = false;
				}
			}
		}


		return rt_f;
	}
		

	public void PhaseShattleStart(){
		_PhaseShattleStart();
	}

	private void _PhaseShattleStart(){

		// 自分に使う
		if (G_SklUseID == -1) {
			// A user ID of -1 means the skill targets its own user, so the current phase character
			// is used.
			G_SklUseID = G_Ring.G_PhaseID;
		}

		int skillRank = StageDataManager.Instance.GetCharaSkillRank1 (G_SklUseID);
		// Skill rank is treated as 1-based: rank 1 reads SS_ShotCount[0]. The bullet ID array is
		// reallocated to that size for each use.
		SHT_SHOT_CNT = SS_ShotCount [skillRank - 1];
		ShtBulletID = new int[SHT_SHOT_CNT];


		// Puts the phase into SKLEXECWAIT before the coroutine starts; the coroutine sets TURNEND
		// when it is done.
		SetPhaseSts(PHASE_STS.SKLEXECWAIT);

		StartCoroutine(_PhaseSP_Shattle());
	}

	public IEnumerator _PhaseSP_Shattle()
	{
		yield return new WaitForFixedUpdate();

		ChrBall PnBall = G_ChrBall[G_SklUseID];
		ChrLife PnLife = G_ChrLife[G_SklUseID];
		ChrStatus PnSts = G_Ring.ChrList[G_SklUseID];

		// ダメージ
		int dmage_sum = 0;

		// The bullet type is set once here, so creation, claiming and stopping all use the same
		// type.
		BulletManager.BULLETTYPE _bulletType = BulletManager.BULLETTYPE.PENTAGON;

		PnBall.SetOffsetRotZ(0);	// ランプの角度リセット
		// ポーズチェンジ
		SetCharaPat(G_SklUseID, NIKU_ENUMS.DISPPAT.WAIT);

		for (int ii = 0; ii < SHT_SHOT_CNT; ii++) {
			BulletManager.CreateBullet (_bulletType);				// 弾作成 前もって移動方法の設定はしてある

			ShtBulletID [ii] = -1;
		}

		//イフェクト命令(溜め動作)
		StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VSALL);

		SoundManagerUI.Instance.PlaySE(SeId.SE_58);

		// Moves the user 1000 units upward over 4 time units while shrinking its shadow; the
		// descent near the end reverses both.
		PnBall.SetOffsetMove(new Vector2(0,0),new Vector2(0,1000), 4F);

		StartCoroutine( PnBall.ShadowScaleOut(0.2F, _easing: Easing.Linear));

		// Status effect displays are turned off here and turned back on only after the return move
		// and the final pause.
		PnBall.SetStatusEffectBaseDisp (false);
		PnBall.SetBatStatusEffectBaseDisp (false);
		PnBall.SetStatusIconEffectBaseDisp (false);

		// Waits until the upward move has finished before hiding the character.
		while (PnBall.GetConf() != ChrBall.CONF_STS.CONF_READY) {
			yield return new WaitForFixedUpdate();
		}

		PnBall.BackFireOFF();//▼ アイコンを非表示

		// キャラ非表示
		PnBall.SetCharaDispOFF();

		if (ChkMyClientEnemy(PnSts.getChrid())) {
			PnLife.SetGuageDispOFF ();
		}

		yield return this.WaitForFixedSeconds(0.5F);

		while (!_StartCutin(0)) {
			yield return new WaitForFixedUpdate ();
		}
		while (!_WaitCutinEnd()) {
			yield return new WaitForFixedUpdate ();
		}

		//発射
		int shotcnt = 0;

		// Same claiming loop as the other skill: it waits a fixed step whenever no free PENTAGON
		// bullet is available.
		while (shotcnt < SHT_SHOT_CNT) {
			int id;
			if ((id = BulletManager.SerchFreeBullet (_bulletType, G_SklUseID)) != -1) {

				ShtBulletID [shotcnt] = id;
				shotcnt++;

			} else {
				yield return new WaitForFixedUpdate();
			}
		}
		yield return new WaitForFixedUpdate();

		bool end_f = false;
		shotcnt = 0;
		float anmframe = 0F;

		// One onomatopoeia effect is shown at the user for the whole volley, not one per bullet.
		_StartSkillOnomatopoeia (G_SklUseID,100f,120f);

		while (!end_f) {
			// Each frame launches the bullets that are due, checks hits, then tests whether every
			// bullet has finished.
			anmframe += Time.deltaTime; // 誤差が少ないため経過時間を使う

			// 弾移動処理
			shotcnt += _ShattleBulletKick(anmframe,shotcnt);

			// キャラと弾のヒット判定(空振りもあるので ここでチェック)
			_ShattleHitChk(shotcnt, ref dmage_sum);

			end_f = _ShattleEndChk(shotcnt);//全て終了したら処理終了

			yield return new WaitForFixedUpdate();
		}


		// 弾の破棄
		BulletManager.StopTypeBullet (_bulletType);

		// ダメージ計算 SPモブ用アニメ発生
		yield return StartCoroutine(spMobAnaStart (dmage_sum));


		//キャラ表示
		PnBall.SetCharaDispON();
		// Moves the user back down from 1000 units above to its own spot and waits until the move
		// is done.
		PnBall.SetOffsetMove(new Vector2(0,1000),new Vector2(0,0), 4F);
		StartCoroutine( PnBall.ShadowScaleIn(0.1F, _easing: Easing.Linear));

		while (PnBall.GetConf() != ChrBall.CONF_STS.CONF_READY) {
			yield return new WaitForFixedUpdate();
		}

		if (ChkMyClientEnemy (PnSts.getChrid ())) {
			PnLife.SetGuageDispON ();
		}

		//全キャラ動作停止すること
		for (int ii = 0; ii < 20; ii++)
			G_Ring.ChrList [ii].setMoveSpd (0);

		// The half-second pause comes before the status displays return and the phase moves to
		// TURNEND.
		yield return this.WaitForFixedSeconds(0.5F);

		PnBall.SetStatusEffectBaseDisp(true);
		PnBall.SetBatStatusEffectBaseDisp(true);
		PnBall.SetStatusIconEffectBaseDisp(true);

		SetPhaseSts(PHASE_STS.TURNEND);
		yield break;
	}

	private int _ShattleBulletKick(float _anmframe ,int _bulletid){

		int shotcnt = 0;
		Vector2 p1 = new Vector2(0,0);
		Vector2 p2 = new Vector2(0,0);

		FLYPAT FlyPt;
		GameObject AnimeObj = null;

		// A single skill effect object is fetched per call and attached to every bullet launched
		// in that call.
		AnimeObj = GetSkillEffect ();

		// Launches bullets in index order from the first unlaunched one, like the other skill's
		// kick method.
		for (int ii = _bulletid; ii < SHT_SHOT_CNT; ii++) {

			if (ShuttleShotTmTbl [ii] <= _anmframe) {

				//位置確定
				int index = (int)NikuMath.GetRandLogic (LINK_LINE_SIZEH, 0, true);
				// The flight pattern is a random index drawn with LINK_LINE_SIZEH as its range and
				// then cast to FLYPAT.
				FlyPt = (FLYPAT)index;

				//移動先計算
				switch (FlyPt) {
				// Each case picks a start edge and an end edge. The top is at y 685 and the bottom
				// at y -515, the sides use x values of ±400 or PHANTOM_JUMP_MOVE, and random
				// offsets spread the points along the chosen edge.
				case FLYPAT.NNE2SSW:
					p1 = new Vector2 ((int)NikuMath.GetRandLogic (400, 0, true), 685f);
					p2 = new Vector2 (-(int)NikuMath.GetRandLogic (400, 0, true), -515f);
					break;

				case FLYPAT.NNE2WSW:
					p1 = new Vector2 ((int)NikuMath.GetRandLogic (400, 0, true), 685f);
					p2 = new Vector2 (-400, 85 - (int)NikuMath.GetRandLogic (600, 0, true));
					break;

				case FLYPAT.ENE2SSW:
					p1 = new Vector2 (PHANTOM_JUMP_MOVE, 85 + (int)NikuMath.GetRandLogic (600, 0, true));
					p2 = new Vector2 (-(int)NikuMath.GetRandLogic (400, 0, true), -515f);
					break;

				case FLYPAT.ENE2WSW:
					p1 = new Vector2 (PHANTOM_JUMP_MOVE, 85 + (int)NikuMath.GetRandLogic (600, 0, true));
					p2 = new Vector2 (-400, 85 - (int)NikuMath.GetRandLogic (600, 0, true));
					break;

				case FLYPAT.SSE2NNW:
					p1 = new Vector2 ((int)NikuMath.GetRandLogic (400, 0, true), -515f);
					p2 = new Vector2 (-(int)NikuMath.GetRandLogic (400, 0, true), 685f);
					break;

				case FLYPAT.SSE2WNW:
					p1 = new Vector2 ((int)NikuMath.GetRandLogic (400, 0, true), -515f);
					p2 = new Vector2 (-400, 85 + (int)NikuMath.GetRandLogic (600, 0, true));
					break;

				case FLYPAT.ESE2NNW:
					p1 = new Vector2 (PHANTOM_JUMP_MOVE, 85 - (int)NikuMath.GetRandLogic (600, 0, true));
					p2 = new Vector2 (-(int)NikuMath.GetRandLogic (400, 0, true), 685f);
					break;

				case FLYPAT.ESE2WNW:
					p1 = new Vector2 (PHANTOM_JUMP_MOVE, 85 - (int)NikuMath.GetRandLogic (600, 0, true));
					p2 = new Vector2 (-400, 85 + (int)NikuMath.GetRandLogic (600, 0, true));
					break;



				case FLYPAT.NNW2SSE:
					p1 = new Vector2 (-(int)NikuMath.GetRandLogic (400, 0, true), 685f);
					p2 = new Vector2 ((int)NikuMath.GetRandLogic (400, 0, true), -515f);
					break;

				case FLYPAT.NNW2ESE:
					p1 = new Vector2 (-(int)NikuMath.GetRandLogic (400, 0, true), 685f);
					p2 = new Vector2 (PHANTOM_JUMP_MOVE, 85 - (int)NikuMath.GetRandLogic (600, 0, true));
					break;

				case FLYPAT.WNW2SSE:
					p1 = new Vector2 (-400, 85 + (int)NikuMath.GetRandLogic (600, 0, true));
					p2 = new Vector2 ((int)NikuMath.GetRandLogic (400, 0, true), -515f);
					break;

				case FLYPAT.WNW2ESE:
					p1 = new Vector2 (-400, 85 + (int)NikuMath.GetRandLogic (600, 0, true));
					p2 = new Vector2 (PHANTOM_JUMP_MOVE, 85 - (int)NikuMath.GetRandLogic (600, 0, true));
					break;

				case FLYPAT.SSW2NNE:
					p1 = new Vector2 (-(int)NikuMath.GetRandLogic (400, 0, true), -515f);
					p2 = new Vector2 ((int)NikuMath.GetRandLogic (400, 0, true), 685f);
					break;

				case FLYPAT.SSW2ENE:
					p1 = new Vector2 (-(int)NikuMath.GetRandLogic (400, 0, true), -515f);
					p2 = new Vector2 (PHANTOM_JUMP_MOVE, 85 + (int)NikuMath.GetRandLogic (600, 0, true));
					break;

				case FLYPAT.WSW2NNE:
					p1 = new Vector2 (-400, 85 - (int)NikuMath.GetRandLogic (600, 0, true));
					p2 = new Vector2 ((int)NikuMath.GetRandLogic (400, 0, true), 685f);
					break;

				case FLYPAT.WSW2ENE:
					p1 = new Vector2 (-400, 85 - (int)NikuMath.GetRandLogic (600, 0, true));
					p2 = new Vector2 (PHANTOM_JUMP_MOVE, 85 + (int)NikuMath.GetRandLogic (600, 0, true));
					break;
				}


				BulletManager.SetComboGameObject (ShtBulletID [ii], AnimeObj);
				// The fourth argument grows with the bullet's overall index. For example, with 4
				// bullets, index 0 gets 55 and index 2 gets 55 + 55 × 2 / 4 = 82.5. It stays below
				// 110.
				BulletManager.SetAnimeMovePos (ShtBulletID [ii], p1, p2, 55.0F + 55.0F * (_bulletid + shotcnt) / SHT_SHOT_CNT, Bullet.DIRTYPE.FOOT);	// 移動オフセット値を出す

				shotcnt++;				// 次の弾を見る

			} else {
				// The first bullet that is not yet due ends the scan until a later frame.
				break;
			}
		}

		return shotcnt;
	}

	private void _ShattleHitChk 
		(int shotcnt, ref int dmage_sum){	// ダメージ計算結果

		Vector2 mid;

		int bulletId = 0;
		// Unlike the other skill, the attacker's sizeH is used here without scaling.
		float sizeH = G_Ring.ChrList[G_Ring.G_PhaseID].sizeH;

		for (int ef = 0; ef < 20; ef++) {

			ChrStatus enSts = G_Ring.ChrList[ef];

			if (enSts.isTargetChr () == false) {
				continue;
			}

			// 跳ね上がり中の場合はスルー
			if (G_ChrBall [ef].GetConf () == ChrBall.CONF_STS.CONF_KNOCKBACK) {
				// Targets currently in CONF_KNOCKBACK are skipped completely, so a target cannot
				// take another hit while it is being knocked back.
				continue;
			}

			for (int ii = 0; ii < shotcnt; ii++) {



				if (BulletManager.ChkAnmEnd (ShtBulletID [ii])) {
					continue;
				}

				Vector2 bPos2 = BulletManager.GetBulletPos (ShtBulletID [ii]);	// 弾の座標

				// The key is offset by 20, the same scheme used by the other skill's hit check.
				bulletId = 20 + ShtBulletID [ii];

				float dx = enSts.nowpos.x - bPos2.x;
				float dy = enSts.nowpos.y - bPos2.y;
				double tmp_len = System.Math.Sqrt (dx * dx + dy * dy);	// 当たり判定円の半径は大きさに関係するのでその分を足す

				if (tmp_len > enSts.sizeH + sizeH) {	//円形当たり判定0416
					HitManager.clrHit (bulletId, ef);
					continue;
				}

				// ダメージフレーム判定
				if (HitManager.chkHit (bulletId, ef)) {
					continue;
				}

				//ヒット音0416
				SoundManagerUI.Instance.PlaySE (SeId.SE_33);

				// 弱点チェック
				bool tmpweak = ChkHitWeak(ef, G_SklUseID, -1);

				int skldmg = GetSkillDamageWeakCheck (ef, tmpweak);

				//エフェクト発生
				mid = NikuMath.GetMedPoint (enSts.nowpos2 /* 半円じゃないのでnowpos2である必用なし*/, bPos2);

				_SetSkillObjectHitEffect (G_Ring.G_PhaseID, ef, mid, 0.2F,true, tmpweak, (float)BulletManager.GetBulletAnimeAngle (ii), mid);

				// ヒット判定
				HitManager.setHit (bulletId, ef, bPos2);

				//ダメージ計算処理
				int dmage = (int)ACTUAL_SP_UpdateDmage (ef, G_Ring.G_PhaseID, skldmg,-1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
				// Each hit is added to the running damage total that spMobAnaStart receives.
				dmage_sum += dmage;

				//ダメージ表示
				SetHitDmagePos (ef, G_Ring.G_PhaseID, dmage,true, false, true);

				G_ChrBall [ef].SetKnockBack ();
			}
		}
	}

	private bool _ShattleEndChk(int shotcnt){
		//全ての弾を発射した後、全ての弾の移動が終了したら終了

		//全ての弾を撃ったか
		bool rt_f = true;

		// Same rule as the other end check, except the bullet count comes from SHT_SHOT_CNT.
		if (shotcnt < SHT_SHOT_CNT) {
			rt_f = false;

		} else {
			for (int ii = 0; ii < SHT_SHOT_CNT; ii++) {
				if (BulletManager.ChkAnmEnd (ShtBulletID [ii]) == false) {
					rt_f = false;
				}
			}
		}

		return rt_f;
	}

	public void PhaseSP_StarryNightShooter()
	{
		// Public entry point that only starts the coroutine; it does not set a phase status first.
		StartCoroutine(_PhaseSP_StarryNightShooter());
	}

	private IEnumerator _PhaseSP_StarryNightShooter()
	{
		var MySts = G_Ring.ChrList[G_SklUseID];
		var EnSts = G_Ring.ChrList[G_SklHitID];
		var MyBall = G_ChrBall[G_SklUseID];
		var EnBall = G_ChrBall[G_SklHitID];
		var MyLife = G_ChrLife[G_SklUseID];
		var EnLife = G_ChrLife[G_SklHitID];
		
		// Saves the user's position before the user is moved onto the target, so later steps can
		// return the user there.
		returnPCharaPos = MySts.nowpos;

		// The weak-point result is stored in param and passed to the crush step. A separate check
		// below supplies the base damage.
		bool isHitWeakPoint = ChkHitWeak(G_SklHitID, G_SklUseID, -1);
		var param = new StarryNightShooterInfo();
		param.Initialize(G_SklUseID, G_SklHitID);
		param.HitWeakFlag = isHitWeakPoint;

		yield return new WaitForFixedUpdate();

		Dictionary<string, GameObject> tmpEffectObj = GetStarryNightShooterOtherEffect();

		bool tmpweak = ChkHitWeak(G_SklHitID, G_SklUseID, -1);
		int skldmg = GetSkillDamageWeakCheck (G_SklHitID, tmpweak);

		StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VS1, true);

		// The camera zooms in on the user and the target for a one-versus-one scene.
		RingCamera.ZoomINCHR(G_SklHitID, G_SklUseID, 0.25F);

		_DispSpChrEffectDefault (false);
		_DispSpChrEffectJump (false, new int[]{ G_SklUseID, G_SklHitID });

		MySts.HideLifeGaugeIfMyClientEnemy ();
		EnSts.HideLifeGaugeIfMyClientEnemy ();

		MyBall.ChgChrIdleOFF ();
		EnBall.ChgChrIdleOFF ();

		// Sets the same status flag on both characters for the length of the sequence.
		MySts.setStatusFlag (0x08000000);
		EnSts.setStatusFlag (0x08000000);

		// Automatic sorting is disabled so that these fixed priorities hold; the target gets the
		// higher value.
		SortFlag = false;
		MyBall.SetPriority (836);
		EnBall.SetPriority (868);

		//発動キャラを相手の目線にする
		Vector3 mypos = MySts.nowpos;
		// Over 0.1 seconds, moves the user linearly onto the target, raised by the user's own
		// height.
		yield return StartCoroutine(Fade.FloatFade((_t) =>
		    {
		        MySts.setNowPos(Fade.Lerp(mypos, EnSts.nowpos + Vector3.up * MySts.sizeH, _t, Easing.Linear));
		    }
		    ,0.1F));

		//わら人形生成
		tmpChrObj = _GetStarryNightShooterStrawEffect (MyBall);

		List<GameObject> effectObjList = new List<GameObject>();
		int alldmg = 0;

		// The damage coroutine hands back its effect objects and its total damage through the two
		// callbacks. Both are used after it finishes.
		yield return StartCoroutine(
			CoDamageRecoverStar(param,tmpEffectObj,MySts, MyBall, EnSts, EnBall, tmpChrObj, _tmpweak : tmpweak, _skldmg: skldmg,
			                    _callback: (_t) => { effectObjList = _t; },
			                    _callback2 : (_t2) => { alldmg = _t2; }
			                    )
		);
		// This wait uses WaitForSeconds rather than the fixed-step helper used elsewhere in this
		// file.
		yield return new WaitForSeconds(0.5F);

		//キャラ表示
		MyBall.SetCharaDispON();
		yield return StartCoroutine(_StarryNightShooter_ChangePriority(false, param));

		// The straw object is destroyed and the field is cleared, so the next use starts from
		// null.
		if (tmpChrObj != null) {
			Destroy (tmpChrObj);
			tmpChrObj = null;
		}

		MyBall.BackFireReStart ();
		// Boss fire is shown again only when boss use is active and the boss slot matches this
		// character.
		if (RingCashManager.ChkBossUse ()) {
			if (RingCashManager.GetBossSlot () == G_SklUseID) {
				DispBossFire (G_SklUseID, true);
			}
		}

		// Destroys every effect object returned by the damage coroutine.
		if (effectObjList.Count > 0) {
			foreach (GameObject effect in  effectObjList) {
				Destroy (effect);
			}
			effectObjList.Clear ();
		}



		EnBall.BackFireReStart ();
		if (RingCashManager.ChkBossUse ()) {
			if (RingCashManager.GetBossSlot () == G_SklHitID) {
				DispBossFire (G_SklHitID, true);
			}
		}

		//敵キャラ生還
		EnBall.SetCharaDispON();


		// The remaining steps run strictly one after another; each one waits for the previous
		// coroutine to finish.
		yield return StartCoroutine(_StarryNightShooter_Throw(MySts, EnSts)); // 敵が自分を背負う
		yield return StartCoroutine(_StarryNightShooter_Jump(MySts, EnSts));  // 背負いながらジャンプ
		yield return StartCoroutine(this.StartToEndCutinCo(null,null,null));
		yield return StartCoroutine(_StarryNightShooter_ChangePriority(true, param));
		yield return StartCoroutine(_StarryNightShooter_Drop(MySts, EnSts));
		yield return StartCoroutine(_StarryNightShooter_Crush(MySts, EnSts, isHitWeakPoint));


		// A synchronous cleanup is followed by a coroutine cleanup for the user before the mob
		// animation starts.
		_StarryNightShooter_Cleanup(MySts, EnSts);

		yield return StartCoroutine(_StarryNightShooter_MyChr_Cleanup(MySts, EnSts));

	
		// ダメージ計算 SPモブ用アニメ発生
		yield return StartCoroutine(spMobAnaStart (alldmg));

		_DispSpChrEffectDefault (true);

		//全キャラ動作停止すること
		for (int ii = 0; ii < 20; ii++)
			G_Ring.ChrList[ii].setMoveSpd(0);

		// Zooms the camera back out and ends the turn.
		RingCamera.ZoomOUT(0.25F);
		SetPhaseSts(PHASE_STS.TURNEND);
	}



	private GameObject _GetStarryNightShooterStrawEffect(ChrBall _myball)
	{
		GameObject tmp = null;

		// Creates a copy of the skill effect with an identity-like forward rotation at the origin.
		tmp = Instantiate(	GetSkillEffect(), Vector3.zero, Quaternion.LookRotation(Vector3.forward) ) as GameObject;

		// The object is returned inactive, so the caller must activate it before it becomes
		// visible.
		tmp.SetActive (false);

		// NGUITools.SetLayer moves the object onto the character base's layer, so it renders with
		// the character's camera.
		NGUITools.SetLayer(tmp,_myball.G_TransChrBase.gameObject.layer);
		tmp.transform.parent = _myball.G_TransChrBase;
		tmp.transform.localScale = new Vector3(1F, 1F, 1F);

		// Placed at a fixed local offset from the character base after it is parented there.
		var outvec = new Vector3 (90F,110F,0F); 
		tmp.transform.localPosition = outvec ;

		return tmp;
	}

	private Dictionary<string,GameObject> GetStarryNightShooterOtherEffect()
	{
		// Holds exactly one entry, keyed "StarryNightShooter".
		return new Dictionary<string, GameObject>{
			{"StarryNightShooter", _GetSpOtherEffectPrefab ("StarryNightShooter", "1")}
		};
	}
}
