/*
 * Runs three paired-character skill phases on a ring bounded by x from -300 to 300 and y from -260
 * to 440: a "train" step that carries an attacker and partner along one vector, hitting targets on
 * contact until speed drops or a wall is reached; a wall-clamped move that also drags caught
 * units; and a coroutine in which two characters charge each other, sweep up other characters,
 * deal damage once they meet, then jump back. State is shared through G_Ring.ChrList, G_ChrBall,
 * the ids G_SklUseID, G_TagRunID and G_SklHitID, and HitManager's per-pair hit flags. Each public
 * Phase*Start wrapper sets the phase to SKLEXECWAIT and starts a coroutine; the cross coroutine
 * ends the turn with TURNEND.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using Niku.Models.Data;

using NORVIRIX;

public partial class SeqBattle : UIBase {

	//===========================================================
	//===================================================等価交換

	/**
		*	等価交換
		*@param _atkid : [in] 攻撃側
		*@param _stunTurn : [in] スタン付与ターン(0以上で付与)
		*@param _dmage_sum : [out] 攻撃側が与えた合計ダメージ
		*@return 移動中フラグ true=移動中
	*/
	private bool _TrainMain(int _atkid, int _stunTurn, ref int _dmage_sum) {
		// The moving/stopped result is decided from the speed at entry, before the hit pass and
		// wall check, so a wall hit that zeroes speed still returns true on this call and false on
		// the next.
		var ret	= true;

		// Speed above 1.0 counts as still moving; at or below it the attacker returns to the WAIT
		// pose and both paired balls lose their Z tilt.
		var mov_spd	= G_Ring.ChrList[_atkid].getMoveSpd();
		if(mov_spd > 1.0) {
			ret	= true;
		} else {
			SetCharaPat(_atkid, NIKU_ENUMS.DISPPAT.WAIT);
			G_ChrBall[G_SklUseID].SetOffsetRotZ(0.0f, false);
			G_ChrBall[G_TagRunID].SetOffsetRotZ(0.0f, false);
			ret	= false;
		}

		// 当たりチェック
		var chara_max	= 20;
		var use_chr		= G_Ring.ChrList[_atkid];
		// Scans the 20 fixed slots; only characters passing isTargetChr are considered.
		for(int i=0; i<chara_max; i++) {
			var check_chr	= G_Ring.ChrList[i];
			if(! check_chr.isTargetChr()) {
				continue;
			}
			var dist_pos_x	= check_chr.nowpos.x - use_chr.nowpos.x;
			var dist_pos_y	= check_chr.nowpos.y - use_chr.nowpos.y;
			var dist_len	= System.Math.Sqrt(dist_pos_x*dist_pos_x + dist_pos_y*dist_pos_y);
			// Circles overlap when center distance is at most the sum of sizeH values, e.g. sizes
			// 20 and 25 hit at distance 44 but not at 46; a non-overlapping pair has its hit flag
			// cleared so it can be hit again on a later contact.
			if(dist_len > use_chr.sizeH + check_chr.sizeH) {
				// 当たってない
				HitManager.clrHit(_atkid, i);
				continue;
			}

			// Skipping pairs already flagged by setHit below means one continuous overlap deals
			// damage only once.
			if(G_ChrBall[i].GetConf() == ChrBall.CONF_STS.CONF_KNOCKBACK || HitManager.chkHit(_atkid, i)) {
				// ノックバック中 または 当たり中
				continue;
			}

			// These three displays stay hidden until _StartIconEffect turns them back on after the
			// ball returns to READY.
			G_ChrBall[i].SetStatusEffectBaseDisp(false);						// 特性エフェクト消す
			G_ChrBall[i].SetBatStatusEffectBaseDisp(false, true);				// 戦闘用特性エフェクト消す
			G_ChrBall[i].SetStatusIconEffectBaseDisp(false);					// 特性エフェクトアイコン消す

			Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_33, 1.0f);

			// The weak-point result feeds both the damage value and the hit effect, so both use
			// the same check.
			var weakChkFlg	= ChkHitWeak(i, G_SklUseID, -1, true);
			var skldmg		= GetSkillDamageWeakCheck(i, weakChkFlg);							// ダメージを求める

			// The hit effect is placed at the midpoint between the attacker and the target.
			var hitPos	= NikuMath.GetMedPoint(use_chr.nowpos2, check_chr.nowpos2);
			_SetSkillHitEffect(G_SklUseID, i, hitPos, 0.2f, true, weakChkFlg, use_chr);
			HitManager.setHit(_atkid, i, G_Ring.ChrList[_atkid].nowpos2);

			// Damage is truncated to int and added to the caller's running total through the ref
			// parameter, which accumulates across calls.
			var dmage	= (int)ACTUAL_SP_UpdateDmage(i, G_SklUseID, skldmg, -1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
			// Stun is applied only when _stunTurn is positive; zero or negative adds none.
			if(_stunTurn > 0) {
				G_ChrBall[i].SetBatStatusEffect(NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.STUN, _stunTurn);
			}
			_dmage_sum	+= dmage;

			SetHitDmagePos(i, G_SklUseID, dmage, true);

			HitStop.Instance.SetHitStop(G_SklUseID, NIKU_ENUMS.HITTYPE.HURRICANE, true);
			HitStop.Instance.SetHitStop(G_TagRunID, NIKU_ENUMS.HITTYPE.HURRICANE, true);
			// Bounce, hurricane damage and icon restore are skipped only when the target is the
			// boss slot and its death effect flag is set.
			if(i != RingCashManager.GetBossSlot() || G_ChrBall[i].G_DeadEffectFlg == false) {
				G_BoundEffect.SetBoundEx(30.0, 0.5f, true);
				G_ChrBall[i].SetHurricaneDamage();
				// The coroutine is started without being awaited, so this method still returns
				// within the same frame.
				StartCoroutine(_StartIconEffect(i));										//<! 待っちゃうと移動中停止しちゃう
			}
		}

		// 壁に当たったら終了
		if(TrainWallCheck(_atkid, (_atkid==G_SklUseID) ? G_TagRunID : G_SklUseID)) {
			// TrainWallCheck both moves the pair and reports a wall hit; the partner is whichever
			// of G_SklUseID and G_TagRunID is not _atkid. Zeroing both speeds makes the next
			// _TrainMain call take the stopped branch.
			SetBoundEffect(30.0f, 1.0f, true);
			G_Ring.ChrList[G_SklUseID].setMoveSpd(0.0);
			G_Ring.ChrList[G_TagRunID].setMoveSpd(0.0);
		}

		return ret;
	}

	/**
		*	列車での壁当たりチェック
		*@param _main_id : [in] _main_id 主に動かされるユニットのID
		*@param _sub_id : [in] _sub_id 主に連れられて動くユニットのID
		*@return 壁に当たった true
		*@note	壁当たりチェックと移動処理
	*/
	private bool TrainWallCheck(int _main_id, int _sub_id) {
		// Moves main and sub by the same vector taken from main's speed and direction, then clamps
		// main against each wall. Sub is clamped by its own size against the same wall, so the
		// pair lines up on it; only main's edges are tested.
		var ret	= false;

		var main_pr	= G_Ring.ChrList[_main_id];
		var sub_pr	= G_Ring.ChrList[_sub_id];

		bool		wall_hit_x	= false;
		bool		wall_hit_y	= false;
		var			pos_now_m	= main_pr.nowpos;
		var			pos_now_s	= sub_pr.nowpos;
		double		mov_spd		= main_pr.getMoveSpd();
		// Scales the step by frame time: at a deltaTime equal to the divisor the speed is used
		// unchanged, and at twice that the step doubles.
		mov_spd	*= UnityEngine.Time.deltaTime / 0.01656659f;
		double		mov_dir		= main_pr.getMoveDir();

		Vector2		mov_pow		= NikuMath.GetAng2Vect(mov_spd, mov_dir);
		pos_now_m.x				+= mov_pow.x;
		pos_now_s.x				+= mov_pow.x;
		// Each axis is clamped on its own, so a corner can set both flags. Example: main sizeH 30
		// reaching x -275 gives -305 ≤ -300, so main is placed at -268, 2 units clear of the wall.
		if((pos_now_m.x - main_pr.sizeH) <= -300.0f) {
			pos_now_m.x	= -300.0f + main_pr.sizeH + 2.0f;
			pos_now_s.x	= -300.0f + sub_pr.sizeH + 2.0f;
			wall_hit_x	= true;
		}
		if((pos_now_m.x + main_pr.sizeH) >= 300.0f) {
			pos_now_m.x	= 300.0f - main_pr.sizeH - 2.0f;
			pos_now_s.x	= 300.0f - sub_pr.sizeH - 2.0f;
			wall_hit_x	= true;
		}

		pos_now_m.y			+= mov_pow.y;
		pos_now_s.y			+= mov_pow.y;
		if((pos_now_m.y - main_pr.sizeH) <= -260.0f) {
			pos_now_m.y		= -260.0f + main_pr.sizeH + 2.0f;
			pos_now_s.y		= -260.0f + sub_pr.sizeH + 2.0f;
			wall_hit_y		= true;
		}
		if((pos_now_m.y + main_pr.sizeH) >= 440.0f) {
			pos_now_m.y		= 440.0f - main_pr.sizeH - 2.0f;
			pos_now_s.y		= 440.0f - sub_pr.sizeH - 2.0f;
			wall_hit_y		= true;
		}

		// SetHitRope gets the clamped position and per-axis flags only while main is moving.
		if(main_pr.getMoveSpd() != 0.0) {
			SetHitRope(pos_now_m.x, pos_now_m.y, wall_hit_x, wall_hit_y);
		}
		// Only x and y change; each character keeps its own z.
		main_pr.setNowPos(new Vector3(pos_now_m.x, pos_now_m.y, main_pr.nowpos.z));
		sub_pr.setNowPos(new Vector3(pos_now_s.x, pos_now_s.y, sub_pr.nowpos.z));

		if(wall_hit_x || wall_hit_y) {
			ret	= true;
		}

		return ret;
	}
	/// <summary>
	/// Waits at least one fixed update, then until the ball is READY again, before re-showing the
	/// three effect displays hidden on hit.
	/// </summary>
	private IEnumerator _StartIconEffect(int _id) {
		yield return YieldInstructionCache.WaitForFixedUpdate;
		while(G_ChrBall[_id].GetConf() != ChrBall.CONF_STS.CONF_READY) {
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		G_ChrBall[_id].SetStatusEffectBaseDisp(true);						// 特性エフェクト表示
		G_ChrBall[_id].SetBatStatusEffectBaseDisp(true, true);				// 戦闘用特性エフェクト表示
		G_ChrBall[_id].SetStatusIconEffectBaseDisp(true);					// 特性エフェクトアイコン表示

	}

	//===========================================================
	//===================================================捩模様

	public void PhaseNejimawashiStart() {
		_PhaseNejimawashiStart();
	}
	/// <summary>
	/// Aiming for this skill goes through _UpdateArea1 with both extra arguments set to zero.
	/// </summary>
	public void JigokuNoNejimawashiSkillArrow(bool _firstFlag) {
		_UpdateArea1(_firstFlag, 0, 0);
	}

	/// <summary>
	/// Puts the phase character in the WAIT pose with no tilt, marks the skill as executing, and
	/// hands the rest of the phase to the RunAwayRandome coroutine.
	/// </summary>
	private void _PhaseNejimawashiStart() {
		SetCharaPat(G_Ring.G_PhaseID, NIKU_ENUMS.DISPPAT.WAIT);
		G_ChrBall[G_Ring.G_PhaseID].SetOffsetRotZ(0.0f, false);

		SetPhaseSts(PHASE_STS.SKLEXECWAIT);

		StartCoroutine(RunAwayRandome());
	}

	/**
		*	捩模様での壁当たりチェック
		*@param _main_id : [in] 主に動かされるユニットのID
		*@param _sub_id : [in] 主に連れられて動くユニットのID
		*@param _hitiddic : [in] 巻き込まれて動くユニットのID
		*@return 壁に当たった true
		*@note	壁当たりチェックと移動処理
	*/
	private bool NejimawashiWallCheck(int _main_id, int _sub_id, Dictionary<int, bool> _hitiddic) {
		// Same motion and clamping as TrainWallCheck, but at a wall sub is pushed a further
		// main.sizeH + sub.sizeH inward, and each id in _hitiddic is also moved by its own speed
		// and direction. Only main's contact sets the result.
		var ret	= false;

		var main_pr	= G_Ring.ChrList[_main_id];
		var sub_pr	= G_Ring.ChrList[_sub_id];

		bool		wall_hit_x	= false;
		bool		wall_hit_y	= false;
		var			pos_now_m	= main_pr.nowpos;
		var			pos_now_s	= sub_pr.nowpos;
		double		mov_spd		= main_pr.getMoveSpd();
		mov_spd	*= UnityEngine.Time.deltaTime / 0.01656659f;
		double		mov_dir		= main_pr.getMoveDir();

		Vector2		mov_pow		= NikuMath.GetAng2Vect(mov_spd, mov_dir);
		pos_now_m.x				+= mov_pow.x;
		pos_now_s.x				+= mov_pow.x;
		if((pos_now_m.x - main_pr.sizeH) <= -300.0f) {
			pos_now_m.x	= -300.0f + main_pr.sizeH + 2.0f;
			// Example at the left wall with main sizeH 30 and sub 25: main goes to -268 and sub to
			// -300 + 25 + 2 + 55 = -218.
			pos_now_s.x	= -300.0f + sub_pr.sizeH + 2.0f + (main_pr.sizeH + sub_pr.sizeH);
			wall_hit_x	= true;
		}
		if((pos_now_m.x + main_pr.sizeH) >= 300.0f) {
			pos_now_m.x	= 300.0f - main_pr.sizeH - 2.0f;
			pos_now_s.x	= 300.0f - sub_pr.sizeH - 2.0f - (main_pr.sizeH + sub_pr.sizeH);
			wall_hit_x	= true;
		}

		pos_now_m.y			+= mov_pow.y;
		pos_now_s.y			+= mov_pow.y;
		if((pos_now_m.y - main_pr.sizeH) <= -260.0f) {
			pos_now_m.y		= -260.0f + main_pr.sizeH + 2.0f;
			pos_now_s.y		= -260.0f + sub_pr.sizeH + 2.0f + (main_pr.sizeH + sub_pr.sizeH);
			wall_hit_y		= true;
		}
		if((pos_now_m.y + main_pr.sizeH) >= 440.0f) {
			pos_now_m.y		= 440.0f - main_pr.sizeH - 2.0f;
			pos_now_s.y		= 440.0f - sub_pr.sizeH - 2.0f - (main_pr.sizeH + sub_pr.sizeH);
			wall_hit_y		= true;
		}

		if(main_pr.getMoveSpd() != 0.0) {
			SetHitRope(pos_now_m.x, pos_now_m.y, wall_hit_x, wall_hit_y);
		}
		// The sub's rope check uses the sub's own clamped position but main's wall flags.
		if(sub_pr.getMoveSpd() != 0.0) {
			SetHitRope(pos_now_s.x, pos_now_s.y, wall_hit_x, wall_hit_y);
		}
		main_pr.setNowPos(new Vector3(pos_now_m.x, pos_now_m.y, main_pr.nowpos.z));
		sub_pr.setNowPos(new Vector3(pos_now_s.x, pos_now_s.y, sub_pr.nowpos.z));

		// 巻き込まれたユニットの移動
		foreach(var hit_id in _hitiddic.Keys) {
			// Each caught unit is clamped to the same bounds, but its wall contact does not affect
			// the returned flag.
			var hit_pr		= G_Ring.ChrList[hit_id];
			var pos_now_h	= hit_pr.nowpos;
			mov_spd			= hit_pr.getMoveSpd();
			mov_spd	*= UnityEngine.Time.deltaTime / 0.01656659f;
			mov_dir			= hit_pr.getMoveDir();
			mov_pow			= NikuMath.GetAng2Vect(mov_spd, mov_dir);

			pos_now_h.x		+= mov_pow.x;
			if((pos_now_h.x - hit_pr.sizeH) <= -300.0f) {
				pos_now_h.x	= -300.0f + hit_pr.sizeH + 2.0f;
			}
			if((pos_now_h.x + hit_pr.sizeH) >= 300.0f) {
				pos_now_h.x	= 300.0f - hit_pr.sizeH - 2.0f;
			}

			pos_now_h.y		+= mov_pow.y;
			if((pos_now_h.y - hit_pr.sizeH) <= -260.0f) {
				pos_now_h.y	= -260.0f + hit_pr.sizeH + 2.0f;
			}
			if((pos_now_h.y + hit_pr.sizeH) >= 440.0f) {
				pos_now_h.y	= 440.0f - hit_pr.sizeH - 2.0f;
			}
			hit_pr.setNowPos(new Vector3(pos_now_h.x, pos_now_h.y, hit_pr.nowpos.z));
		}

		if(wall_hit_x || wall_hit_y) {
			ret	= true;
		}

		return ret;
	}


	//===========================================================
	//===================================================クロス・ボマー

	public void PhaseXrossBomberStart() {
		_PhaseXrossBomberStart();
	}
	public void CrossBomberSkillArrow(bool _firstFlag) {
		_UpdateTagergetArrow(_firstFlag);
	}

	/// <summary>
	/// G_SklUseID is set to the phase character before StartSP, so every later lookup in the
	/// coroutine uses that id.
	/// </summary>
	private void _PhaseXrossBomberStart() {
		G_SklUseID	= G_Ring.G_PhaseID;
		StartSP(NIKU_ENUMS.SP_STARTMODE.MODE2VSALL, false);

		//全体攻撃
		SetPhaseSts(PHASE_STS.SKLEXECWAIT);
		StartCoroutine(_PhaseSP_XrossBomber());
	}

	/// <summary>
	/// Jumps the user and partner to points on opposite sides of the target, charges them toward
	/// their midpoint while sweeping up other characters, applies damage to everyone swept, then
	/// jumps both back and ends the turn.
	/// </summary>
	private IEnumerator _PhaseSP_XrossBomber() {
		yield return YieldInstructionCache.WaitForFixedUpdate;

		var move_f		= true;

		var use_dist	= Vector2.zero;
		var old_pos1	= Vector2.zero;
		var old_pos2	= Vector2.zero;
		float mid_dist		= 0.0f;
		float mid_dist_old	= 0.0f;

		var tmpang	= 0.0;
		var tmpsca	= 0.0f;
		var tmplen	= 0;

		var start_pos1	= Vector2.zero;
		var start_pos2	= Vector2.zero;
		var med_pos		= Vector2.zero;

		// ターゲット位置取得
		var tgtpoint1	= Vector2.zero;
		var tgtpoint2	= Vector2.zero;

		var mainthunderobj	= (GameObject)null;
		var subthunderobj	= (GameObject)null;
		var dmage_sum		= 0;

		// Team-attack members, dead and invisible characters start as NONE; only READY slots can
		// be swept into MOVE.
		var xrosssts	= new XROSS_STS[20];
		for(int id=0; id<20; id++) {
			xrosssts[id]	= XROSS_STS.NONE;
			if(ChkTeamAtack(id)) {
				continue;
			}
			if(isChrAlive(id) == false) {
				continue;
			}
			if(G_Ring.ChrList[id].IsInvisible) {
				continue;
			}
			xrosssts[id]	= XROSS_STS.READY;
		}

		// Start positions are kept so both characters can jump back at the end; old_pos1/old_pos2
		// hold last-frame positions for the overshoot rollback.
		old_pos1	= start_pos1	= G_Ring.ChrList[G_SklUseID].nowpos2;
		old_pos2	= start_pos2	= G_Ring.ChrList[G_TagRunID].nowpos2;
		SetCharaPat(G_SklUseID, NIKU_ENUMS.DISPPAT.WAIT);
		G_ChrBall[G_SklUseID].SetOffsetRotZ(0.0f, false);
		SetCharaPat(G_TagRunID, NIKU_ENUMS.DISPPAT.WAIT);
		G_ChrBall[G_TagRunID].SetOffsetRotZ(0.0f, false);

		// The user's target point lies opposite the partner's along the user-to-target line, using
		// the angle plus 180 degrees, each offset by that side's sizeH.
		tmpang	= NikuMath.GetPoint2Ang(G_Ring.ChrList[G_SklUseID].nowpos2, G_Ring.ChrList[G_SklHitID].nowpos2);
		tgtpoint2	= NikuMath.GetWallHitPos(G_Ring.ChrList[G_SklHitID].nowpos, tmpang, G_Ring.ChrList[G_TagRunID].sizeH);
		tmpang	+= 180.0;
		tgtpoint1	= NikuMath.GetWallHitPos(G_Ring.ChrList[G_SklHitID].nowpos, tmpang, G_Ring.ChrList[G_SklHitID].sizeH);

		// 敵の場合はカメラ補整を入れる
		if(ChkCharaCom(G_SklUseID)) {
			G_VectST	= G_Ring.ChrList[G_SklHitID].nowpos2;
			G_VectED	= G_Ring.ChrList[G_SklUseID].nowpos2;
		}

		_DispSpChrEffectDefault(false);

		// The charge begins only after both jumps report READY.
		G_ChrBall[G_SklUseID].SetCommonJump(G_Ring.ChrList[G_SklUseID].nowpos2, tgtpoint1, 160.0f, 4.0f);
		G_ChrBall[G_TagRunID].SetCommonJump(G_Ring.ChrList[G_TagRunID].nowpos2, tgtpoint2, 160.0f, 4.0f);
		while(G_ChrBall[G_SklUseID].GetConf() != ChrBall.CONF_STS.CONF_READY || G_ChrBall[G_TagRunID].GetConf() != ChrBall.CONF_STS.CONF_READY) {
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}

		// 移動スピードとか諸々
		double		_angz = NikuMath.GetPoint2Ang(G_Ring.ChrList[G_SklUseID].nowpos2, G_Ring.ChrList[G_TagRunID].nowpos2);
		G_Ring.ChrList[G_SklUseID].setSklDir(_angz);
		G_Ring.ChrList[G_SklUseID].setMoveDir(_angz);
		G_Ring.ChrList[G_SklUseID].setMoveSpd(16.5);

		 _angz = NikuMath.GetPoint2Ang(G_Ring.ChrList[G_TagRunID].nowpos2, G_Ring.ChrList[G_SklUseID].nowpos2);
		G_Ring.ChrList[G_TagRunID].setSklDir(_angz);
		G_Ring.ChrList[G_TagRunID].setMoveDir(_angz);
		G_Ring.ChrList[G_TagRunID].setMoveSpd(16.5);
		
		// The midpoint is fixed here, after the jumps, and mid_dist measures the user's distance
		// to it throughout the charge.
		med_pos		= NikuMath.GetMedPoint(G_Ring.ChrList[G_SklUseID].nowpos2, G_Ring.ChrList[G_TagRunID].nowpos2);
		use_dist	= med_pos - G_Ring.ChrList[G_SklUseID].nowpos2;
		mid_dist	= 
		mid_dist_old	= use_dist.magnitude;


		// 電撃サイト
		mainthunderobj	= (GameObject)null;
		// Each beam starts at its character, rotated toward the partner, with X scale 0. tmplen is
		// measured only when the main beam exists.
		mainthunderobj	= ParticleEffect.Instance.SetEffect(G_Ring.ChrList[G_SklUseID].nowpos.x, G_Ring.ChrList[G_SklUseID].nowpos.y,
			null, ParticleEffect.EFCNO.CNT, false, 0.0f, null, 1);
		if(mainthunderobj != null) {
			tmplen		= (int)NikuMath.GetPoint2Dist(G_Ring.ChrList[G_SklUseID].nowpos2, G_Ring.ChrList[G_TagRunID].nowpos2);
			tmpang		= NikuMath.GetPoint2Ang(G_Ring.ChrList[G_SklUseID].nowpos2, G_Ring.ChrList[G_TagRunID].nowpos2);
			mainthunderobj.transform.localRotation	= Quaternion.Euler(0.0f, 0.0f, (float)tmpang);
			mainthunderobj.transform.localScale		= new Vector3(0.0f, 1.0f, 1.0f);
		}

		subthunderobj	= (GameObject)null;
		subthunderobj	= ParticleEffect.Instance.SetEffect(G_Ring.ChrList[G_TagRunID].nowpos.x, G_Ring.ChrList[G_TagRunID].nowpos.y,
			null, ParticleEffect.EFCNO.CNT, false, 0.0f, null, 1);
		if(subthunderobj != null) {
			tmpang		= NikuMath.GetPoint2Ang(G_Ring.ChrList[G_TagRunID].nowpos2, G_Ring.ChrList[G_SklUseID].nowpos2);
			subthunderobj.transform.localRotation	= Quaternion.Euler(0.0f, 0.0f, (float)tmpang);
			subthunderobj.transform.localScale		= new Vector3(0.0f, 1.0f, 1.0f);
		}

		//停止した後サイト展開
		tmpsca	= tmplen / XROSS_THUNDER_H;
		// Beams grow from 0 to the full gap over 0.5 with QuadOut easing, only when both exist.
		if(mainthunderobj != null && subthunderobj != null) {
			yield return StartCoroutine(NORVIRIX.Fade.FloatFade((float _t) =>
			{
				var scaLen	= Fade.Lerp(0, tmpsca, _t, Easing.QuadOut);
				mainthunderobj.transform.localScale	= new Vector3(scaLen, 1.0f, 1.0f);
				subthunderobj.transform.localScale	= new Vector3(scaLen, 1.0f, 1.0f);
			}, 0.5f, false));
		}

		//クロス・ボマー開始
		yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.2f);
		// Runs once per fixed update until the user's speed is no longer positive.
		while(move_f) {
			tmpsca	= (float)NikuMath.GetPoint2Dist(G_Ring.ChrList[G_SklUseID].nowpos2, G_Ring.ChrList[G_TagRunID].nowpos2) / XROSS_THUNDER_H;
			if(mainthunderobj != null && subthunderobj != null) {
				mainthunderobj.transform.localScale		= new Vector3(tmpsca, 1.0f, 1.0f);
				mainthunderobj.transform.localPosition	= G_Ring.ChrList[G_SklUseID].nowpos;
				subthunderobj.transform.localScale		= new Vector3(tmpsca, 1.0f, 1.0f);
				subthunderobj.transform.localPosition	= G_Ring.ChrList[G_TagRunID].nowpos;
			}
			// 中止+戻す判定
			{
				// The flag is read at the top of the iteration, so the iteration in which speed
				// reaches zero still runs to its end.
				if(G_Ring.ChrList[G_SklUseID].getMoveSpd() > 0) {
					move_f	= true;
				} else {
					move_f	= false;
				}
			}

			// 他キャラのあたり判定
			{
				// Both charging balls sweep; each tracks its hit flags under its own id.
				OtherBallBomberHitCheck(G_Ring.ChrList[G_SklUseID], G_SklUseID, xrosssts);
				OtherBallBomberHitCheck(G_Ring.ChrList[G_TagRunID], G_TagRunID, xrosssts);
			}

			// 移動
			XrossBomberMove(G_Ring.ChrList[G_SklUseID], G_Ring.ChrList[G_SklUseID].getMoveSpd());
			XrossBomberMove(G_Ring.ChrList[G_TagRunID], G_Ring.ChrList[G_TagRunID].getMoveSpd());
			for(int id=0; id<20; id++) {
				if(xrosssts[id] == XROSS_STS.MOVE) {
					// Swept characters move at the user's current speed and stop once the previous
					// iteration's mid_dist, recomputed only below, is within their own sizeH.
					XrossBomberMove(G_Ring.ChrList[id], G_Ring.ChrList[G_SklUseID].getMoveSpd());
					// 終了判定
					if(mid_dist <= G_Ring.ChrList[id].sizeH) {
						G_Ring.ChrList[id].setMoveSpd(0.0);
						xrosssts[id]	= XROSS_STS.WAIT;
					}
				}
			}

			// 終了判定
			use_dist	= med_pos - G_Ring.ChrList[G_SklUseID].nowpos2;
			// The charge ends when the user is within 1.5 × sizeH of the midpoint (45 for sizeH
			// 30), or rolls both back to last frame's positions if the distance grew, meaning they
			// passed each other.
			mid_dist	= use_dist.magnitude;
			var _end_flg		= false;
			if(mid_dist <= G_Ring.ChrList[G_SklUseID].sizeH * 1.5f) {
				// サイズ内に入ったのでおしまい
				_end_flg		= true;
			} else if(mid_dist > mid_dist_old) {
				// 2体間が距離を取り始めた
				G_Ring.ChrList[G_SklUseID].setNowPos(new Vector3(old_pos1.x, old_pos1.y, G_Ring.ChrList[G_SklUseID].nowpos.z));		// 元に戻す
				G_Ring.ChrList[G_TagRunID].setNowPos(new Vector3(old_pos2.x, old_pos2.y, G_Ring.ChrList[G_TagRunID].nowpos.z));		// 元に戻す
				_end_flg	= true;
			} else {
				mid_dist_old	= mid_dist;
				old_pos1		= G_Ring.ChrList[G_SklUseID].nowpos2;
				old_pos2		= G_Ring.ChrList[G_TagRunID].nowpos2;
			}
			// On ending, the character further right tilts +20 and the other -20, and a hit effect
			// and bounce play at the midpoint.
			if(_end_flg) {
				// クロス・ボマー終了
				var use_pos		= G_Ring.ChrList[G_SklUseID].nowpos2;
				if(use_pos.x >= G_Ring.ChrList[G_TagRunID].nowpos2.x) {
					G_ChrBall[G_SklUseID].SetOffsetRotZ(20.0f, false);
					G_ChrBall[G_TagRunID].SetOffsetRotZ(-20.0f, false);
				} else {
					G_ChrBall[G_TagRunID].SetOffsetRotZ(20.0f, false);
					G_ChrBall[G_SklUseID].SetOffsetRotZ(-20.0f, false);
				}
				HitEffectManager.Instance.SetHitEffectPos(HitEffectManager.HIT_TYPE_STS.HITEFFECT_SP,
					med_pos.x ,med_pos.y, 0.25f, 0.0f, 0.0f, 1.0f, 1.0f, HitEffect.HIT_REGIST_MODE.COMMON);
				G_BoundEffect.SetBoundEx(30.0, 1.0f, true);
				G_Ring.ChrList[G_SklUseID].setMoveSpd(0.0);
				G_Ring.ChrList[G_TagRunID].setMoveSpd(0.0);
				_StartSkillOnomatopoeia(G_SklUseID, 30.0f, 50.0f, false, 1.0f, 1.0f);
				Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_28, 1.0f);
			} else {
				// Speed climbs by 3.3 per iteration from 16.5 (19.8, 23.1, …) and restarts at 16.5
				// once the sum reaches 49.5; both charging characters share it.
				var tmpspd	= G_Ring.ChrList[G_SklUseID].getMoveSpd();
				tmpspd		+= 3.3;
				if(tmpspd >= 49.5) {
					tmpspd	= 16.5;
				}
				G_Ring.ChrList[G_SklUseID].setMoveSpd(tmpspd);
				G_Ring.ChrList[G_TagRunID].setMoveSpd(tmpspd);
			}

			yield return YieldInstructionCache.WaitForFixedUpdate;
		}

		// 当たり判定再チェック
		for(int id=0; id<20; id++) {
			// Every swept slot, whether still MOVE or stopped in WAIT, gets knockback and damage
			// once, all credited to the phase character.
			if(xrosssts[id] >= XROSS_STS.MOVE) {
				G_ChrBall[id].SetKnockBack();
				var weakchk	= ChkHitWeak(id, G_Ring.G_PhaseID, -1, true);
				var skldmg	= GetSkillDamageWeakCheck(id, weakchk);							// ダメージを求める
				int alldmg	= 0;

				_SetSkillHitEffect(G_SklUseID, id, G_Ring.ChrList[id].nowpos2, 0.2f, true, weakchk, G_Ring.ChrList[G_SklUseID]);
				HitManager.setHit(G_SklUseID, id, G_Ring.ChrList[G_SklUseID].nowpos2);

				// クロス・ボマー(状態異常追加も行うダメージメソッドを使うか決める)
				if(TagSpecialData.Type.OpticalCrossBomberMain == G_SkillType2.GetMainType()) {
					// The main type of G_SkillType2 decides whether the damage call also adds a
					// status.
					alldmg		= (int)ACTUAL_SP_UpdateDamageWithAddStatus(id, G_Ring.G_PhaseID, skldmg, -1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
				} else {
					alldmg		= (int)ACTUAL_SP_UpdateDmage(id, G_Ring.G_PhaseID, skldmg, -1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
				}
				SetHitDmagePos(id, G_Ring.G_PhaseID, alldmg, true);

				dmage_sum	+= alldmg;
			}
		}

		// Both beams are destroyed once damage has been dealt.
		if(mainthunderobj != null) {
			GameObject.Destroy(mainthunderobj);
			mainthunderobj	= null;
		}
		if(subthunderobj != null) {
			GameObject.Destroy(subthunderobj);
			subthunderobj	= null;
		}

		// An added status adds a MIXER_SCA_UP_MOVE wait before the follow-up that receives the
		// total damage.
		if(G_Ring.ChrList[G_SklUseID].tagSpecialData.addStatusTypeEnum != AddStatusType.None) {
			yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, MIXER_SCA_UP_MOVE);
		}

		yield return StartCoroutine(spMobAnaStart(dmage_sum));

		SetCharaPat(G_SklUseID, NIKU_ENUMS.DISPPAT.WAIT);
		SetCharaPat(G_TagRunID, NIKU_ENUMS.DISPPAT.WAIT);
		G_ChrBall[G_SklUseID].SetOffsetRotZ(0.0f, false);
		G_ChrBall[G_TagRunID].SetOffsetRotZ(0.0f, false);

		RingCamera.ZoomOUT(0.25f);
		// Both jump back to their start points, but only the user's landing is waited on.
		G_ChrBall[G_SklUseID].SetCommonJump(G_Ring.ChrList[G_SklUseID].nowpos2, start_pos1, 160.0f, 4.0f);
		G_ChrBall[G_TagRunID].SetCommonJump(G_Ring.ChrList[G_TagRunID].nowpos2, start_pos2, 160.0f, 4.0f);
		while(G_ChrBall[G_SklUseID].GetConf() != ChrBall.CONF_STS.CONF_READY) {
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		G_ChrBall[G_SklUseID].SetOffsetRotZ(0.0f, false);
		G_ChrBall[G_TagRunID].SetOffsetRotZ(0.0f, false);

		// 火炎放出OFF
		G_ChrBall[G_SklUseID].BottomFireOFF();
		G_ChrBall[G_TagRunID].BottomFireOFF();

		G_ChrBall[G_SklUseID].ShotFireOFF();
		G_ChrBall[G_TagRunID].ShotFireOFF();

		_DispSpChrEffectDefault(true);

		// Clears the speed of all 20 slots, including swept characters, before the turn ends.
		for(int i=0; i<20; i++) {
			G_Ring.ChrList[i].setMoveSpd(0d);		// キャラの移動速度をゼロに
		}
		SetPhaseSts(PHASE_STS.TURNEND);
	}

	/// <summary>
	/// Puts each READY, non-summon character that overlaps _myball into MOVE, with the mover's
	/// direction and speed 16.5. It never returns to READY in this attack, so each character is
	/// swept at most once.
	/// </summary>
	private void OtherBallBomberHitCheck(ChrStatus _myball, int _myid, XROSS_STS[] _xsts) {
		for(int i=0; i<20; i++) {
			if(_xsts[i] != XROSS_STS.READY) {
				continue;
			}
			if(G_Ring.ChrList[i].chkSummonsChara()) {
				continue;
			}
			var dist	= Vector2.Distance(G_Ring.ChrList[i].nowpos2, _myball.nowpos2);
			if(dist > (_myball.sizeH + G_Ring.ChrList[i].sizeH)) {
				HitManager.clrHit(_myid, i);
				continue;
			}
			// Knocked-back characters and pairs already flagged in HitManager are left alone.
			if(G_ChrBall[i].GetConf() == ChrBall.CONF_STS.CONF_KNOCKBACK || HitManager.chkHit(_myid, i)) {
				continue;
			}
			SetCharaPat(i, NIKU_ENUMS.DISPPAT.DMAGE);
			G_Ring.ChrList[i].setMoveDir(_myball.getMoveDir());
			G_Ring.ChrList[i].setMoveSpd(16.5);
			_xsts[i]	= XROSS_STS.MOVE;
		}
	}

	/// <summary>
	/// Adds the angle-based step directly, with no frame-time scaling and no wall clamp, unlike the
	/// wall-check helpers.
	/// </summary>
	private void XrossBomberMove(ChrStatus _myball, double _movspd) {
		var mov_dir		= _myball.getMoveDir();
		var mov_pos		= NikuMath.GetAng2Vect(_movspd, mov_dir);
		_myball.setNowPos(_myball.nowpos + (Vector3)mov_pos);
	}

	//===========================================================
	//===================================================四次元孔雀

	public void PhaseYojigenStart() {
		_PhaseYojigenStart();
	}
	/// <summary>
	/// Uses the same target arrow update as the cross skill.
	/// </summary>
	public void YojigenKousaSkillArrow(bool _firstFlag) {
		_UpdateTagergetArrow(_firstFlag);
	}


	/// <summary>
	/// Puts the phase character and partner in the WAIT pose with no tilt, marks the skill as
	/// executing, and starts the _PhaseSP_Yojigen coroutine.
	/// </summary>
	private void _PhaseYojigenStart() {
		SetCharaPat(G_Ring.G_PhaseID, NIKU_ENUMS.DISPPAT.WAIT);
		SetCharaPat(G_TagRunID, NIKU_ENUMS.DISPPAT.WAIT);
		G_ChrBall[G_Ring.G_PhaseID].SetOffsetRotZ(0.0f, false);
		G_ChrBall[G_TagRunID].SetOffsetRotZ(0.0f, false);

		SetPhaseSts(PHASE_STS.SKLEXECWAIT);

		StartCoroutine(_PhaseSP_Yojigen());
	}
}
