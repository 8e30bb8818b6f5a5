/*
 * Runs the shared checks and display toggles for special skills and the whole Buster-style special
 * skill sequence. The tag-movement helpers map the moving character to the skill user's id, decide
 * which extra-object collisions apply from TagMovementInfo flags, and report when a smash phase
 * has finished moving. The _Disp helpers show or hide each character's status effects, icons and
 * PVP foot circle as a matched pair around a skill. _PhaseSP_BUSTER chains the approach, squash,
 * throw, jump, drop, crush, damage and cleanup coroutines in a fixed order, sharing state through
 * G_SklUseID, G_SklHitID and G_Ring.G_PhaseID, and ends by setting PHASE_STS.TURNEND.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using NORVIRIX;
using Beltelio;
using Niku.Models.Data;
using UnityEngine;

public partial class SeqBattle :UIBase
{
	/// <summary>
	/// Returns true in three cases: a bystander whose own attack type (break-aware) matches; the
	/// skill user when info.UsedAttackType matches; or the moving character, which is checked as
	/// the skill user, when info.UsedAttackType matches.
	/// </summary>
	private bool _TagMovement_AttackTypeCheck (TagMovementInfo info, int _chkId, AttackType _isAttackType)
	{
		// The moving character is checked under the skill user's id. For example, with moving
		// character 3 and skill user 5, a _chkId of 3 gives checkId 5, and any other _chkId stays
		// as it is.
		int checkId = (_chkId == info.MovingChrStatus.getChrid ()) ? info.ExecInfo.skillUseId : _chkId;
		ChrStatus chkSts = G_Ring.ChrList [_chkId];

		if (_chkId == checkId
		    && _chkId != info.ExecInfo.skillUseId
		    && RingCashManager.GetAttackType (_chkId, chkSts.isBreakOn) == _isAttackType) {
			return true;
		}
		if (_chkId == info.ExecInfo.skillUseId && info.UsedAttackType == _isAttackType) {
			return true;
		}
		return _chkId != checkId && info.UsedAttackType == _isAttackType;
	}
	/// <summary>
	/// Returns early, skipping all extra-object checks, when a combo is in use, when that status
	/// flag is set, or when the mapped id's skill is executing and the current skill type is in
	/// NeverHitExObjSpecialTypeSet. Otherwise it runs the COM-object checks and then the
	/// player-object checks.
	/// </summary>
	private void _TagMovement_ChkBoundExObj (ChrStatus _mysts, TagMovementInfo info)
	{
		int chrid = _mysts.getChrid ();
		int checkId = (chrid == info.MovingChrStatus.getChrid ()) ? info.ExecInfo.skillUseId : chrid;
		if (_mysts.chkComboUse ()
		    || _mysts.chkStatusFlag (2147483648ul)
		    || (ChkSkillExec (checkId) && NeverHitExObjSpecialTypeSet.Contains (G_SkillType1))) {
			return;
		}
		_TagMovement_ChkBoundComExObj (_mysts, info);
		_TagMovement_ChkBoundPlayerExObj (_mysts, info);
	}
	private void _TagMovement_ChkBoundComExObj (ChrStatus _mysts, TagMovementInfo info)
	{
		int chrid = _mysts.getChrid ();
		// The punishment-object check runs before the COM early return, so COM characters still
		// get it.
		_ChkPnixObj (chrid, false, false, !info.IsDamagedByPunishmentX, info.ExecInfo.skillUseId);
		// When info.IsComConsidered is set, COM characters skip every extra-object check below
		// this line.
		if (info.IsComConsidered && ChkCharaCom (chrid)) {
			return;
		}
		if (info.IsAffectedBySlowdownExObject) {
			_ChkBoundExObj_SlowDown (_mysts);
		}
		if (info.IsAffectedByDamageExObject) {
			_ChkBoundExObj_Dmage (_mysts);
		}
		if (info.isAffectedByBoundExObject) {
			_ChkBoundExObj_Bound (_mysts);
		}
		if (info.isAffectedByStopExObject) {
			_TagMovement_ChkBoundExObj_Stop (_mysts, info);
		}
		if (info.isAffectedByKizunaExObject) {
			_ChkBoundExObj_Kizuna (_mysts);
		}
		// The rotating-gimmick and warp checks run on every call. The info flags are passed
		// negated, so a true "affected" flag becomes false for these parameters.
		_ChkBoundExObj_RoundGimmick (_mysts, !info.isAffectedByDirectionalFloorExObject, false);
		_ChkBoundExObj_Warp (_mysts, !info.isAffectedByWarpExObject);
	}
	private void _TagMovement_ChkBoundExObj_Stop (ChrStatus _mysts, TagMovementInfo info)
	{
		int chrid = _mysts.getChrid ();
		int objid = -1;
		// Rotation is set only when a stop object was found and the character shows the ATACK
		// pattern. The angle is the move direction plus 90, so a move direction of 30 gives 120.
		if (_TagMovement_ChkExObjStop (chrid, ref objid, false, false, false, info.UsedAttackType)
		    && _mysts.getDispPat () == NIKU_ENUMS.DISPPAT.ATACK) {
			G_ChrBall [chrid].SetOffsetRotZ ((float)(_mysts.getMoveDir () + 90.0), true);
		}
	}
	/// <summary>
	/// Forwards every argument unchanged to _ChkExObjStop_Inner.
	/// </summary>
	private bool _TagMovement_ChkExObjStop (int _chkchrid, ref int _retobjid, bool _stackF = false, bool _chkOnlyF = false, bool _firstFlag = false, AttackType _atkType = default(AttackType))
	{
		return _ChkExObjStop_Inner (_chkchrid, ref _retobjid, _stackF, _chkOnlyF, _firstFlag, _atkType);
	}
	private void _TagMovement_ChkBoundPlayerExObj (ChrStatus _mysts, TagMovementInfo info)
	{
		if (info.isAffectedByPlayerDamageExObject) {
			_ChkBoundPlayerExObj_Dmage (_mysts);
		}
	}
	/// <summary>
	/// Starts from ChkMoveEnd. For MongolBomber, while the phase character's skill is executing, a
	/// true result from _MongolBomberBulletMoveCheck also ends the move. A stopped ball loses its
	/// shot fire. Bottom fire is cleared only when no skill is executing for the phase character.
	/// </summary>
	private bool _TagMovement_PhaseSmashStopCheck (TagMovementInfo info)
	{
		ChrStatus movingSts = info.MovingChrStatus;
		ChrBall movingBall = movingSts.chrBall;
		bool isEnd = ChkMoveEnd ();
		if (G_SkillType1 == SpecialData.Type.MongolBomber
		    && ChkSkillExec (G_Ring.G_PhaseID)
		    && _MongolBomberBulletMoveCheck ()) {
			isEnd = true;
		}
		if (movingSts.getMoveSpd () <= 0.0 && movingBall.ChkShotFire ()) {
			movingBall.ShotFireOFF ();
		}
		if (!ChkSkillExec (G_Ring.G_PhaseID) && movingSts.getMoveSpd () <= 0.0 && movingBall.ChkBottomFire ()) {
			movingBall.BottomFireOFF ();
		}
		return isEnd;
	}
	/// <summary>
	/// Toggles the skill user and, during a tag skill with a valid runner (not -1), the tag runner
	/// too.
	/// </summary>
	private void _DispSpChrEffectDefault (bool _b)
	{
		_DispChrEffectDefault (G_SklUseID, _b);
		_DispPvpFootCircle (G_SklUseID, _b);
		if (G_SkillTagFlag && G_TagRunID != -1) {
			_DispChrEffectDefault (G_TagRunID, _b);
			_DispPvpFootCircle (G_TagRunID, _b);
		}
	}
	/// <summary>
	/// Outside PVP the icon changes only in multiplayer mode and only for player characters. In PVP
	/// it changes only for this client's own player.
	/// </summary>
	private void _DispSpMultiIcon (int _id, bool _b)
	{
		if (isNotPvpMode) {
			if (K_IsMultiplayerMode && ChkCharaPlayer (_id)) {
				G_ChrLife [_id].MultiIconDisp (_b);
			}
		} else if (ChkMyClientPlayer (_id)) {
			G_ChrLife [_id].MultiIconDisp (_b);
		}
	}
	/// <summary>
	/// Has no effect outside PVP mode.
	/// </summary>
	private void _DispPvpFootCircle (int _id, bool _b)
	{
		if (GetBattleMode () == SessionMode.PVP) {
			if (_b) {
				G_ChrBall [_id].FootCircleDispON ();
			} else {
				G_ChrBall [_id].FootCircleDispOFF ();
			}
		}
	}
	/// <summary>
	/// Re-applies the stop and petrified life icons only when their status flags are set, passing 0
	/// as the time argument.
	/// </summary>
	private void _DispSpChrLifeStatusIcons (int _id, bool _b)
	{
		if (global::RingStatus.Instance.ChrList [_id].BatStatusFlagDictionary [NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.STOP].FLAG) {
			G_ChrLife [_id].SetStopTimeOnOff (_b, 0f);
		}
		if (global::RingStatus.Instance.ChrList [_id].BatStatusFlagDictionary [NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.PETRIFIED].FLAG) {
			G_ChrLife [_id].SetPetrifiedOnOff (_b, 0f);
		}
	}
	/// <summary>
	/// Static entry point that forwards to Instance, so Instance must already exist.
	/// </summary>
	public static void DispSpChrEffectJump (bool _b, params int[] _idList)
	{
		Instance._DispSpChrEffectJump (_b, _idList);
	}
	/// <summary>
	/// For each id in turn it toggles jump effects, the multi icon, the SP icon and the foot circle
	/// with the same flag, so a later call with the opposite flag undoes it.
	/// </summary>
	private void _DispSpChrEffectJump (bool _b, params int[] _idList)
	{
		foreach (int id in _idList) {
			_DispChrEffectJump (id, _b);
			_DispSpMultiIcon (id, _b);
			DispSpIconOnOff (id, _b);
			_DispPvpFootCircle (id, _b);
		}
	}
	/// <summary>
	/// Adds the status effect base and the status icon base on top of the default effect set.
	/// </summary>
	public void _DispChrEffectJump (int _id, bool _b)
	{
		G_ChrBall [_id].SetStatusEffectBaseDisp (_b);
		G_ChrBall [_id].SetStatusIconEffectBaseDisp (_b);
		_DispChrEffectDefault (_id, _b);
	}
	public static void DispSpChrEffectDefaultChrId (bool _b, params int[] _idList)
	{
		Instance._DispSpChrEffectDefaultChrId (_b, _idList);
	}
	private void _DispSpChrEffectDefaultChrId (bool _b, params int[] _idList)
	{
		foreach (int id in _idList) {
			_DispChrEffectDefault (id, _b);
			_DispPvpFootCircle (id, _b);
		}
	}
	/// <summary>
	/// The base effect and the poison shade always toggle. Each optional effect (armor, damage-up,
	/// evasion, stop ability, initial attack buff, counter) toggles only while the character's
	/// status has it, so hiding and showing stay paired.
	/// </summary>
	public void _DispChrEffectDefault (int _id, bool _b)
	{
		G_ChrBall [_id].SetBatStatusEffectBaseDisp (_b, true);
		G_ChrBall [_id].DispPoisonShade (_b);
		if (G_Ring.ChrList [_id].ChkArmor ()) {
			DispArmorEffect (_id, _b);
		}
		if (G_Ring.ChrList [_id].getDamageAttackUp () > 0) {
			DispDamageAttackUpEffect (_id, _b);
		}
		if (G_Ring.ChrList [_id].ChkEvasionLimit ()) {
			DispEvasionEffect (_id, _b);
		}
		if (G_Ring.ChrList [_id].isStopAbility) {
			DispStopAbilityEffect (_id, _b);
		}
		if (G_Ring.ChrList [_id].ChkInitialAttackBuffLimit ()) {
			DispInitialAttackBuffEffect (_id, _b);
		}
		if (StageDataManager.Instance.CheckAbilityCounterWithFixedDisplay (G_Ring.ChrList [_id])) {
			DispCounterAbilityEffect (_id, _b);
		}
		_DispSpChrLifeStatusIcons (_id, _b);
		G_ChrBall [_id].DisplayBlackWidowCurseEffect (_b);
	}

	// バスター
	public void PhaseSP_BUSTER ()
	{
		// Each entry point differs only in the info subclass it passes. Its
		// CanAddStatusFromMasterData and IsAreaDamage values later decide the damage path and
		// whether area damage runs.
		var _execInfo = new BusterInfo ();
		StartCoroutine (_PhaseSP_BUSTER (_execInfo));
	}
	// 皆殺しの会釈
	public void PhaseSP_HellGuillotineKai ()
	{
		var _execInfo = new HellGuilotineKaiInfo ();
		StartCoroutine (_PhaseSP_BUSTER (_execInfo));
	}
	// 剛門釣鉄槌
	public void PhaseSP_GokumonTsuriTourou ()
	{
		var _execInfo = new GokumonTsuriTourouInfo ();
		StartCoroutine (_PhaseSP_BUSTER (_execInfo));
	}
	/// <summary>
	/// Waits one fixed update, initializes the info object, then awaits each stage in sequence.
	/// TURNEND is set only after the user's cleanup has finished.
	/// </summary>
	private IEnumerator _PhaseSP_BUSTER (BusterInfo _execInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		_execInfo.Initialize (G_SklUseID, G_SklHitID);

		ChrBall EnBall = G_ChrBall [G_SklHitID];
		ChrBall MyBall = G_ChrBall [G_Ring.G_PhaseID];

		ChrStatus EnSts = G_Ring.ChrList [G_SklHitID];
		ChrStatus MySts = G_Ring.ChrList [G_Ring.G_PhaseID];

		int skldmg;
		// The weak-hit flag and the skill damage are fixed here, before any animation. The crush
		// and damage stages use these values later.
		bool tmpweak = _Buster_Preparation (out skldmg);

		yield return StartCoroutine (_Buster_Approach (MySts, EnSts));
		yield return StartCoroutine (_Buster_Stretching (MySts, EnSts, MyBall, EnBall));
		yield return StartCoroutine (_Buster_Throw (MySts, MyBall, EnBall));
		yield return StartCoroutine (_Buster_Jump (MySts, MyBall));

		_Buster_UpsideDown (MySts, EnSts, MyBall);

		//カットイン
		yield return StartCoroutine (StartToEndCutinCo (null, null, null));

		GameObject tmpgo = null;

		// A coroutine cannot return a value, so the impact effect object comes back through this
		// callback and _Buster_Cleanup later destroys it.
		yield return StartCoroutine (_Buster_Drop (result => {
            tmpgo = result;
		}));

		_Buster_DropStun ();
		yield return StartCoroutine (_Buster_Crush (EnSts, EnBall, tmpweak));


		int alldmg;
		// alldmg starts as the main hit damage. The area damage stage then adds its own total
		// before the amount goes to spMobAnaStart.
		bool _BossLastF = _Buster_Damage (EnSts, skldmg, out alldmg, _execInfo);

		//X内ダメージ
		_Buster_AreaDamage (_execInfo, ref alldmg);

		// The boss-last flag decides whether the target springs back from the squash.
		yield return StartCoroutine (_Buster_Crush_Rutrun (_BossLastF, EnSts, EnBall));

		yield return StartCoroutine(spMobAnaStart(alldmg));
		_Buster_Cleanup (tmpgo);
		yield return StartCoroutine (_Buster_MyChr_Cleanup (MySts, EnSts, MyBall));

		SetPhaseSts (PHASE_STS.TURNEND);
	}
	/// <summary>
	/// Applies only to GauronsenDrop and BattleShipSync. It flips the user upside down and places
	/// it above the target at 1.65 times the target's sizeH, so a sizeH of 40 puts it 66 units
	/// higher.
	/// </summary>
	private void _Buster_UpsideDown (ChrStatus MySts, ChrStatus EnSts, ChrBall MyBall)
	{
		switch (G_SkillType1) {			
		case SpecialData.Type.GauronsenDrop:
		case SpecialData.Type.BattleShipSync:
			MyBall.SetOffsetRotZ (180f, false);
			MySts.setNowPos (EnSts.nowpos + new Vector3 (0f, (float)EnSts.sizeH * 1.65f, 0f), false);
			break;
		}
	}
	private void _Buster_DropStun ()
	{
		// Only these two skill types apply the STUN status effect to the target.
		if ((G_SkillType1 == SpecialData.Type.BattleShipSync)
		|| (G_SkillType1 == SpecialData.Type.HellGuillotine)) {
			G_ChrBall [G_SklHitID].SetBatStatusEffect (NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.STUN,
			                                            2, 0, false, -1, -1);
		}
	}
	/// <summary>
	/// For the two landing types the user jumps back toward the origin: each axis direction is the
	/// opposite sign of its position. For example, a position of (50, -20) gives jumpDirX -1 and
	/// jumpDirY 1, with the target's sizeH added to the end height.
	/// </summary>
	private IEnumerator _Buster_MyChr_Cleanup (ChrStatus MySts, ChrStatus EnSts, ChrBall MyBall)
	{
		switch (G_SkillType1) {			
		case SpecialData.Type.GauronsenDrop:
		case SpecialData.Type.BattleShipSync:
			int jumpDirX = 1;
			Vector3 _myPos = MySts.nowpos;
			if (_myPos.x > 0.0) {
				jumpDirX = -1;
			}
			int jumpDirY = 1;
			if (_myPos.y > 0.0) {
				jumpDirY = -1;
			}
			
			MyBall.SetCommonJumpTurn (_myPos, // _st
		                             _myPos
		                             + new Vector3 (jumpDirX * SD_ROT_ATACKJUMP4, // x
			                               jumpDirY * SD_ROT_ATACKJUMP4 + EnSts.sizeH, // y
			                               0f)
				, 160f, // jmph
			4f, // dmpv
			180f, // rot
			0f, // dmpr
			0);

			MyBall.ChgChrIdleON ();
			break;
		default:
			MyBall.ChgChrIdleON ();
			break;
		}

		//カメラズーム解除
		RingCamera.ZoomOUT (0.25f);

		// The caller sets TURNEND as soon as this coroutine ends, so this loop keeps the turn open
		// until the user's turn animation reports CONF_READY.
		while (MyBall.GetConf () != ChrBall.CONF_STS.CONF_READY) { 										//振り向き終わるまでまつ
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
	}
	/// <summary>
	/// 準備チェック
	/// </summary>
    private bool _Buster_Preparation (out int _skillDmg)
	{
        // Hides the indicator icons on both characters for the whole skill. _Buster_Cleanup turns
        // them back on.
        SetSpKkdIconOFF(G_Ring.G_PhaseID);
        SetSpKkdIconOFF(G_SklHitID);

        var tmpweak = ChkHitWeak(G_SklHitID, G_SklUseID, -1, true, false, false);
        var skldmg = GetSkillDamageWeakCheck(G_SklHitID, tmpweak);
        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VS1, true);
        _skillDmg = skldmg;
        return tmpweak;
	}
	/// <summary>
	/// 接近
	/// </summary>
	private IEnumerator _Buster_Approach (ChrStatus MySts, ChrStatus EnSts)
	{
        //ズーム開始
        var tmpdir = NikuMath.GetPoint2Ang (EnSts.nowpos2, MySts.nowpos2);
        var enpos = EnSts.nowpos;
        var mypos = MySts.nowpos;
        // The camera zooms on the target's position, captured before the user moves.
        RingCamera.ZoomInFree (enpos.x,
                                enpos.y,
                                0.25f, false);

        yield return StartCoroutine(Fade.FloatFade(_t =>
        {
			//移動
			var dst = Fade.Lerp ((float)(MySts.sizeH + EnSts.sizeH),
						  (float)(MySts.sizeH + EnSts.sizeH) * 0.7f,
						  _t,
						  Easing.Linear);
			// Over 0.1 s the gap to the target shrinks linearly from the sum of both sizeH values
			// to 70% of it. For example, sizes 30 and 40 go from 70 to 49. The user is placed at
			// that offset from the captured target position along tmpdir, keeping its own z.
			var mv = NikuMath.GetAng2Vect (dst, tmpdir);

		    MySts.setNowPos(new Vector3(enpos.x + mv.x,
					                             enpos.y + mv.y,
					                             mypos.z),
					    false);
        }, 0.1f));

        yield return this.WaitForFixedSeconds (0.4f);
	}
	/// <summary>
	/// 伸びる
	/// </summary>
	private IEnumerator _Buster_Stretching (ChrStatus MySts, ChrStatus EnSts, ChrBall MyBall, ChrBall EnBall)
	{
        // Both balls are squashed to 0.75 height and pushed 17 units down in parallel over 0.1 s,
        // then restored. All four coroutines are awaited before the next half starts, so the
        // halves never overlap.
        var retwk = new Coroutine[4];
        var enpos = EnSts.nowpos;
        var mypos = MySts.nowpos;

        retwk[0] = StartCoroutine(Fade.FloatFade(_t =>{
			MyBall.SetBodyScale (new Vector2 (1f, Fade.Lerp (1f, 0.75f, _t, Easing.QuadOut)));
        }, 0.1f));
        retwk[1] = StartCoroutine(Fade.FloatFade(_t =>{
			EnBall.SetBodyScale (new Vector2 (1f, Fade.Lerp (1f, 0.75f, _t, Easing.QuadOut)));
        }, 0.1f));
        retwk[2] = StartCoroutine(Fade.FloatFade(_t =>{
			MySts.setNowPos (new Vector3 (mypos.x,
			                               mypos.y - Fade.Lerp (0f, 17f, _t, Easing.QuadOut),
			                               mypos.z),
			                 false);
		}, 0.1f));
        retwk[3] = StartCoroutine(Fade.FloatFade(_t =>{
			EnSts.setNowPos (new Vector3 (enpos.x,
			                               enpos.y - Fade.Lerp (0f, 17f, _t, Easing.QuadOut),
			                               enpos.z),
			                 false);
        }, 0.1f));
        for(var ii = 0;ii < 4;++ii){
            yield return retwk[ii];
        }
        retwk[0] = StartCoroutine(Fade.FloatFade(_t =>{
		    MyBall.SetBodyScale (new Vector2 (1f, Fade.Lerp (0.75f, 1f, _t, Easing.QuadOut)));
        }, 0.1f));
        retwk[1] = StartCoroutine(Fade.FloatFade(_t =>{
		    EnBall.SetBodyScale (new Vector2 (1f, Fade.Lerp (0.75f, 1f, _t, Easing.QuadOut)));
        }, 0.1f));
        retwk[2] = StartCoroutine(Fade.FloatFade(_t =>{
			MySts.setNowPos (new Vector3 (mypos.x,
			                               mypos.y - Fade.Lerp (17f, 0f, _t, Easing.QuadIn),
			                               mypos.z),
			                 false);
		}, 0.1f));
        retwk[3] = StartCoroutine(Fade.FloatFade(_t =>{
			EnSts.setNowPos (new Vector3 (enpos.x,
			                               enpos.y - Fade.Lerp (17f, 0f, _t, Easing.QuadIn),
			                               enpos.z),
			                 false);
        }, 0.1f));
        // Positions are restored relative to the positions captured at the start, so both
        // characters end where they began.
        for(var ii = 0;ii < 4;++ii){
            yield return retwk[ii];
        }
	}
	/// <summary>
	/// 空高く放り投げる
	/// </summary>
	private IEnumerator _Buster_Throw (ChrStatus MySts, ChrBall MyBall, ChrBall EnBall)
	{
		//空高く放り投げる ----------------------------
        var _stpos3 = new Vector2(0f, 0f);
        // The target's offset moves 1000 units up, which lifts it off screen. Its gauge, effects
        // and shadow are hidden for the rest of the flight.
        var _edpos3 = new Vector2(0f, 1000f);

        EnBall.ChgChrIdleOFF();
        EnBall.SetOffsetMove(_stpos3, _edpos3, 3f);
        if (ChkMyClientEnemy(EnBall.G_ObjIndex))
        {
            G_ChrLife[EnBall.G_ObjIndex].SetGuageDispOFF();
        }

        _DispSpChrEffectJump(false, G_SklHitID);
        StartCoroutine(EnBall.ShadowScaleOut(0.15f, 0f,0f,0f, Easing.Linear));

        //回転
        StartCoroutine(Fade.FloatFade(_t=>{
			EnBall.SetOffsetRotZ (Fade.Lerp (0f, 180f, _t, Easing.Linear), false);
		}, 0.1f));
		// The start and end points are the same, so the user hops in place to a height of 28.
		MyBall.SetCommonJump (MySts.nowpos2, // _st
		                      MySts.nowpos2, // _ed
		    28f, // _hei
		    6f); // _dmp

		// The target's spin and rise keep running. Only this fixed 0.3 s wait is awaited.
		yield return this.WaitForFixedSeconds (0.3f);
	}
	/// <summary>
	/// ジャンプ
	/// </summary>
	private IEnumerator _Buster_Jump (ChrStatus MySts, ChrBall MyBall)
	{
        // The user gets the same squash-and-press as in _Buster_Stretching before it leaves.
        var retwk = new Coroutine[2];
        var mypos = MySts.nowpos;
        retwk[0] = StartCoroutine(Fade.FloatFade(_t=>{
		    MyBall.SetBodyScale (new Vector2 (1f, Fade.Lerp (1f, 0.75f, _t, Easing.QuadOut)));
		}, 0.1f));
        retwk[1] = StartCoroutine(Fade.FloatFade(_t=>{
			MySts.setNowPos (new Vector3 (mypos.x,
			                               mypos.y - Fade.Lerp (0f, 17f, _t, Easing.QuadOut),
			                               mypos.z),
			                 false);
		}, 0.1f));
        for(var ii = 0;ii < 2;++ii){
            yield return retwk[ii];
        }
        retwk[0] = StartCoroutine(Fade.FloatFade(_t=>{
		    MyBall.SetBodyScale (new Vector2 (1f, Fade.Lerp (0.75f, 1f, _t, Easing.QuadOut)));
        }, 0.1f));
        retwk[1] = StartCoroutine(Fade.FloatFade(_t=>{
			MySts.setNowPos (new Vector3 (mypos.x,
			                               mypos.y - Fade.Lerp (17f, 0f, _t, Easing.QuadIn),
			                               mypos.z),
			                 false);
		}, 0.1f));
        for(var ii = 0;ii < 2;++ii){
            yield return retwk[ii];
        }
		SoundManagerUI.Instance.PlaySE (SeId.SE_58, 1f);

		// 画面外に飛ばす
		var _stpos1 = new Vector2(0f, 0f);
		var _edpos1 = new Vector2(0f, 1000f);
		MyBall.ChgChrIdleOFF ();
		// The user flies off screen like the target did, with its effects and shadow hidden.
		MyBall.SetOffsetMove (_stpos1, _edpos1, 4f);
        if (ChkMyClientEnemy(MyBall.G_ObjIndex))
        {
            G_ChrLife[MyBall.G_ObjIndex].SetGuageDispOFF();
        }

        _DispSpChrEffectJump (false, G_SklUseID);
		StartCoroutine (MyBall.ShadowScaleOut (0.15f, //_scl
			0f, //_chgtime
			0f, //_wait
			0f, //_color
		    Easing.Linear)); //_ease

		//終了まで待つ
		while (MyBall.GetConf () != ChrBall.CONF_STS.CONF_READY) {
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
	}

	/// <summary>
	/// 挨拶から落下
	/// </summary>
	private IEnumerator _Buster_Drop (Action<GameObject> _obj)
	{
		// Both balls fall back from an offset of 1000 to 0. The target is already turned 180 so it
		// lands head first.
		var _stpos1 = new Vector2 (0f, 1000f);
		var _edpos1 = new Vector2 (0f, 0f);
		G_ChrBall [G_Ring.G_PhaseID].SetOffsetMove (_stpos1,
		                                     _edpos1,
		                                     4f);
		StartCoroutine (G_ChrBall [G_Ring.G_PhaseID].ShadowScaleIn (0.1f,
		                                                               0f,
		                                                               0f,
		                                                               0f,
		                                                               Easing.Linear));

		var _stpos3 = new Vector2 (0f, 1000f);
		var _edpos3 = new Vector2 (0f, 0f);
		G_ChrBall [G_SklHitID].SetOffsetRotZ (180f, true);
		G_ChrBall [G_SklHitID].SetOffsetMove (_stpos3,
		                                     _edpos3,
		                                     4f);
		StartCoroutine (G_ChrBall [G_SklHitID].ShadowScaleIn (0.1f,
		                                                               0f,
		                                                               0f,
		                                                               0f,
		                                                               Easing.Linear));

		// With the && in this condition, the wait ends as soon as either ball reports CONF_READY.
		while (G_ChrBall [G_Ring.G_PhaseID].GetConf () != ChrBall.CONF_STS.CONF_READY &&
		       G_ChrBall [G_SklHitID].GetConf () != ChrBall.CONF_STS.CONF_READY) {
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}

		//振動
		G_BoundEffect.SetBoundEx (40f, 0.5f, false, 15, false);
		//衝撃エフェクト
		GameObject tmpgo = ParticleEffect.Instance.SetEffect (G_Ring.ChrList [G_SklUseID].nowpos.x, 
		                                                      G_Ring.ChrList [G_SklUseID].nowpos.y, 
		                                                      G_ChrBall [G_SklUseID].BallWidget,
															  ParticleEffect.EFCNO.CNT, false, 0f, null);
			// The impact effect is turned to the skill direction minus 90, so a skill direction of
			// 180 gives 90.
			tmpgo.transform.localRotation = Quaternion.Euler (0f, 
			                                                   0f, 
			                                                   (float)(G_Ring.ChrList [G_SklUseID].getSklDir () - 90.0));

		GimicManager.Instance.SetGimicPrefab (G_Ring.ChrList [G_SklHitID].nowpos.x,
		                                      G_Ring.ChrList [G_SklHitID].nowpos.y,
		                                      GimicManager.GIMIC_OBJ_ID.CRACK,
		                                      5f, 1f, 1f, null);

		//ヒットストップ
		HitStop.Instance.SetHitStop(G_Ring.G_PhaseID, NIKU_ENUMS.HITTYPE.SKILL, true, 0f);

        //体力/有利ゲージ表示
		if (ChkMyClientEnemy(G_Ring.G_PhaseID))
		{
			// Gauges hidden during the throw and jump come back for this client's enemies.
			G_ChrLife[G_Ring.G_PhaseID].SetGuageDispON();
		}
		if (ChkMyClientEnemy(G_SklHitID))
		{
			G_ChrLife[G_SklHitID].SetGuageDispON();
		}

		//表示
		_DispSpChrEffectJump(true, G_SklUseID);

		//SE
		SoundManagerUI.Instance.PlaySE (SeId.SE_28, 1f);

		_StartSkillOnomatopoeia (G_SklHitID, //_id
			30f, //_high
			50f, //_rot
			false, //_ulflag
			1f, //_scl
			1f); //_ancscl
		//ダメージ
		SetCharaPat (G_SklHitID, NIKU_ENUMS.DISPPAT.DMAGE);

		// Hands the impact effect object to the caller for later destruction.
		_obj.Invoke (tmpgo);
	}
	private IEnumerator _Buster_Crush (ChrStatus EnSts, ChrBall EnBall, bool tmpweak)
	{
        var enpos = EnSts.nowpos;
        var retwk = new Coroutine[2];
        // The target's squash and press run while the hit effect plays, and both are awaited at
        // the end.
        retwk[0] = StartCoroutine(Fade.FloatFade(_t =>{
			EnBall.SetBodyScale (new Vector2 (1f, Fade.Lerp (1f, 0.75f, _t, Easing.QuadOut)));
        }, 0.1f));
        retwk[1] = StartCoroutine(Fade.FloatFade(_t =>{
			EnSts.setNowPos (new Vector3 (enpos.x,
			                               enpos.y - Fade.Lerp (0f, 17f, _t, Easing.QuadOut),
			                               enpos.z),
			                 false);
		}, 0.1f));

		_SetSkillHitEffect (G_Ring.G_PhaseID, //_hitfrom
                            G_SklHitID, //_hitTo
                            EnSts.nowpos, //_pos
                            0.25f, //_scl
                            false, //_dispflag
                            tmpweak, //_dispHealFlag
                            G_Ring.ChrList [G_Ring.G_PhaseID]); //_myData

        for(var ii = 0;ii < 2;++ii){
		    yield return retwk [ii];
        }
	}
	private bool _Buster_Damage (ChrStatus EnSts, int skldmg, out int _alldmg, BusterInfo _execInfo = null)
	{
		// 敵が、ズタボロから戻った瞬間 倒した扱いにしたかどうか
		bool _BossLastF = false;
        int dmg = 0;
        // The master-data add-status damage path is used only when an info object is given and
        // allows it. Otherwise the plain damage update is used.
        if ( _execInfo != null && _execInfo.CanAddStatusFromMasterData )
        {
			// データベースから、追加ステータス効果データを取得してダメージ計算
            dmg = (int)ACTUAL_SP_UpdateDamageWithAddStatus(G_SklHitID,    //_myid
                                                 G_SklUseID,    //_enemyid
                                                 skldmg,        //_atkpow
                                                 -1,            //_cal
                                                 NIKU_ENUMS.HIT_COUNT_TYPE.LAST); // _hitCountType
        }
        else
        {
            dmg = (int)ACTUAL_SP_UpdateDmage(G_SklHitID,    //_myid
                                            G_SklUseID,    //_enemyid
                                            skldmg,        //_atkpow
                                            -1,            //_cal
                                            NIKU_ENUMS.HIT_COUNT_TYPE.LAST); // _hitCountType
        }

        _alldmg = dmg;
		//倒されるかチェック
		int _nowHp = EnSts.getHitpoint ();
		// The boss-last flag is set only for a COM large boss whose HP has reached 0 or below.
		if (ChkCharaCom (G_SklHitID) && (_nowHp <= 0) && EnSts.isLBoss) {
			_BossLastF = true;
		}

		//表示
		int _skldmg = EnSts.getSklDmage ();
		// Shows alldmg minus the stored skill damage, with the add flag set. For example, alldmg
		// 1200 and a stored 200 show 1000.
		SetHitDmagePos (G_SklHitID, //_myid
			G_SklUseID, //_enemyid
			_alldmg - _skldmg, //_dmg
			false, false, //_firstflag 複数HITでのバグ
			true); //_addflag

		return _BossLastF;
	}
	private void _Buster_AreaDamage (BusterInfo _execInfo, ref int _allDmg)
	{
		// エリアダメージあり
		if (_execInfo.IsAreaDamage == false) {
			return;
		}

		// 円内に入ったキャラをエリア外まで飛ばすのと、半径アニメーション
		CommonDropToFilterBackOutsideOfCircle (_execInfo, _execInfo.rcvStatus.nowpos, _execInfo.AreaDamageRadius);
		// 範囲のエフェクトを出す
		ShowCommonShockWaveEffect (_execInfo, _execInfo.rcvStatus.nowpos, _execInfo.AreaDamageRadius);
		// 範囲内の敵にダメージを与える
		ShockWaveHitCheckAndDamageWithAddStatusVs1 (_execInfo, _execInfo.rcvStatus.nowpos,
			_execInfo.AreaDamageRadius, _execInfo.DerivedHitNumber);
		
		// The area total is added to the main damage, so 1000 plus 300 gives 1300.
		_allDmg += _execInfo.totalDamage;
	}
	private IEnumerator _Buster_Crush_Rutrun (bool _BossLastF, ChrStatus EnSts, ChrBall EnBall)
	{
        var enpos = EnSts.nowpos;
        var retwk = new Coroutine[2];

        // The pause gives the crushed pose time on screen before any spring-back.
        yield return this.WaitForFixedSeconds (0.2f);

		//まだ倒さない
		if (_BossLastF == false) {
            retwk[0] = StartCoroutine(Fade.FloatFade(_t => {
                EnBall.SetBodyScale(new Vector2(1f, Fade.Lerp(0.75f, 1f, _t, Easing.QuadOut)));
            }, 0.1f));
            retwk[1] = StartCoroutine(Fade.FloatFade(_t => {
                EnSts.setNowPos(new Vector3(enpos.x,
                                            enpos.y - Fade.Lerp(17f, 0f, _t, Easing.QuadIn),
                                            enpos.z),
                                false);
            }, 0.1f));
		}

		//すべてのチャーをとめる
		for (int ii = 0; ii < 20; ++ii) {
			G_Ring.ChrList [ii].setMoveSpd (0);
		}
	}
	private void _Buster_Cleanup (GameObject tmpgo)
	{
		// 倒さない
		if (G_Ring.ChrList [G_SklHitID].chkAliveChara (false) == true &&
			   G_Ring.ChrList [G_SklHitID].chkDeadChara (false) == false &&
			   G_Ring.ChrList [G_SklHitID].chkLeaveChara () == false) {
			G_ChrBall [G_SklHitID].SetOffsetRotZ (0f, false);
			SetCharaPat (G_SklHitID, NIKU_ENUMS.DISPPAT.WAIT);
			G_ChrBall [G_SklHitID].ChgChrIdleON ();
		}
		
		// Shows again the effects hidden during the throw and jump for both characters.
		_DispSpChrEffectJump (true, G_SklUseID, G_SklHitID);
		if (tmpgo != null) {
			Destroy (tmpgo);
			tmpgo = null;
		}
		// Restores the indicator icons that _Buster_Preparation turned off.
		Instance.SetSpKkdIconON (G_Ring.G_PhaseID);
		Instance.SetSpKkdIconON (G_SklHitID);
	}
	
	// カルフ
	public void PhaseSP_Culf ()
	{
		// Starts the Culf skill coroutine.
		StartCoroutine (_PhaseSP_Culf ());
	}
}
