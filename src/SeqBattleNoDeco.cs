/*
 * Choreographs two tag-team special attacks as chains of Unity coroutines. Each step tweens ring
 * positions (setNowPos) and ball display offsets (SetOffsetPos, SetOffsetRotZ) through
 * NORVIRIX.Fade.FloatFade over a fixed time, and callers yield on steps that must finish in order.
 * Steps share state through a per-skill info object (HurricaneBomberInfo or DoubleSpearDressInfo)
 * and through the class-wide G_Ring, G_ChrBall, G_BoundEffect and G_SortIdWork. In the
 * HurricaneBomber steps, the sub-attacker's move records hits in moveParam.HitList, and later
 * steps dash to each hit character and launch it upward. PhaseDoubleSpearDress sets the phase to
 * SKLEXECWAIT, and DoubleSpearDressMain runs its steps in sequence before DoubleSpearDressExit
 * sets TURNEND.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using Beltelio;

using Niku.Models.Data;

public partial class SeqBattle : UIBase
{
	/// <summary>
	/// ジャンプ攻撃する準備動作（ぼんばーまん・ハリケーンミキサー用）
	/// </summary>
	IEnumerator HurricaneBomberReadyMove(HurricaneBomberInfo _sklInfo)
	{
		// Waits one fixed step first, so the tween starts on the fixed-update timeline used by the
		// rest of the sequence.
		yield return YieldInstructionCache.WaitForFixedUpdate;

		var coList = new List<Coroutine>();
		// Height fed to the wave easing; it goes to the ball's display offset only, so the ring
		// position used for collisions is not lifted.
		var jumpOffsetPos = Vector2.up * 150f;

		// A vector along moveAngle whose length is the sub character's sizeH times the constant;
		// the main character is pulled back by it to make room.
		var backPos = NikuMath
			.GetAng2Vect(_sklInfo.atkSubStatus.sizeH * GOUKARIN_FIRE_FEATHER_WAIT_TIME, _sklInfo.moveAngle);

		// When isMain, the sub hops onto the main's start point while the main slides back;
		// otherwise the main hops to a point just behind the sub.
		if (_sklInfo.isMain)
		{

			var stMainPos = _sklInfo.atkMainPos;
			var edMainPos = stMainPos - (Vector3)backPos;
			var stSubPos = _sklInfo.atkSubPos;

			// The sub ends exactly where the main started, so the two swap places along the attack
			// line.
			var edSubPos = _sklInfo.atkMainPos;

			// The FloatFade callback receives the progress _t for 0.3 seconds; position is linear
			// while only the jumping ball gets the wave offset.
			coList.Add(StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
			{
				_sklInfo.atkMainStatus.setNowPos(NikuEase.Lerp(stMainPos, edMainPos, _t, NikuEase.EASING.Linear));
				_sklInfo.atkSubStatus.setNowPos(NikuEase.Lerp(stSubPos, edSubPos, _t, NikuEase.EASING.Linear));
				_sklInfo.atkSubBall.SetOffsetPos((Vector2)NikuEase
					.LerpWave(Vector2.zero, jumpOffsetPos, _t, NikuEase.EASINGWAVE.QuadOutInWave, 1f, 0f));
			}, 0.3f)));

			// The camera zoom runs alongside the tween; both handles go into coList so the wait
			// below covers both.
			coList.Add(StartCoroutine(RingCamera.Instance.zoomInChrCoroutine(_sklInfo.atkMainId,
				_sklInfo.atkMainId, 0.3f)));
		}
		else
		{
			var stMainPos = _sklInfo.atkMainPos;
			var edMainPos = _sklInfo.atkSubPos - (Vector3)backPos;

			coList.Add(StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
			{
				_sklInfo.atkMainStatus.setNowPos(NikuEase.Lerp(stMainPos, edMainPos, _t, NikuEase.EASING.Linear));
				_sklInfo.atkMainBall.SetOffsetPos((Vector2)NikuEase
					.LerpWave(Vector2.zero, jumpOffsetPos, _t, NikuEase.EASINGWAVE.QuadOutInWave, 1f, 0f));
			}, 0.3f)));

			// Here the zoom is given the sub's id as its first argument, unlike the isMain branch.
			coList.Add(StartCoroutine(RingCamera.Instance.zoomInChrCoroutine(_sklInfo.atkSubId,
				_sklInfo.atkMainId, 0.3f)));
		}

		// Returns only after every coroutine in coList has finished.
		yield return this.WaitForCoroutineGroup(coList);
	}

	/// <summary>
	/// ジャンプ攻撃のはじまり（ぼんばーまん用）
	/// </summary>
	IEnumerator HurricaneBomberStartMongolBomber(HurricaneBomberInfo _sklInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		var stPos = _sklInfo.atkMainPos;
		var edPos = _sklInfo.atkSubPos;

		// Back-off vector of main sizeH × 2.25 along moveAngle; subtracting it through the wave
		// pushes the main backward mid-flight while the Lerp carries it toward the sub.
		var edBackPos = NikuMath.GetAng2Vect(_sklInfo.atkMainStatus.sizeH * 2.25f, _sklInfo.moveAngle);

		var edJumpPos = Vector2.up * 50f;

		// Example: moveAngle 30 gives edAngle 120, inside 0–180, so the spin starts at 0;
		// moveAngle 200 gives 290, so it starts at SD_ROT_RETURNJUMP.
		var edAngle = (float) NikuMath.ModRotVal(_sklInfo.moveAngle + 90d, 1);
		var stAngle = edAngle >= 0f && edAngle <= 180f ? 0f : SD_ROT_RETURNJUMP;

		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
		{
			// QuadIn makes the main accelerate into the sub's position.
			var pos = NikuEase.Lerp(stPos, edPos, _t, NikuEase.EASING.QuadIn)
			          + NikuEase.LerpWave(Vector3.zero, -edBackPos, _t, NikuEase.EASINGWAVE.SinOutInWave, 1f, 0f);

			_sklInfo.atkMainStatus.setNowPos(pos);
			_sklInfo.atkMainBall.SetOffsetPos((Vector2)NikuEase
				.LerpWave(Vector2.zero, edJumpPos, _t, NikuEase.EASINGWAVE.SinOutInWave, 1f, 0f));
			_sklInfo.atkMainBall.SetOffsetRotZ(NikuEase.Lerp(stAngle, edAngle, _t, NikuEase.EASING.QuadOut));
		}, 0.3f));

		// The bounce, zoom-out and sound fire after the travel; the zoom-out is not awaited.
		G_BoundEffect.SetBoundEx(50d, 0.5f, false, 15);
		StartCoroutine(RingCamera.Instance.zoomOutCoroutine());

		Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_25);
	}

	/// <summary>
	/// ハリケーンミキサーのジャンプ攻撃のはじまり（ハリケーンミキサー用）
	/// </summary>
	IEnumerator HurricaneBomberMoveStartBuffalo(HurricaneBomberInfo _sklInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// All moveParam fields are set before _SPMovement starts below; the sub moves, ignoring
		// ring friction, stop abilities, items and rope damage.
		_sklInfo.moveParam.ExecInfo = _sklInfo.moveInfo;
		_sklInfo.moveParam.MovingChrStatus = _sklInfo.atkSubStatus;
		_sklInfo.moveParam.MultiTargetMaxCount = GetCurrentSpSetting().multiTargetMaxCount;
		_sklInfo.moveParam.IsAffectedByRingFriction = false;
		_sklInfo.moveParam.IsAffectedByStopAbility = false;
		_sklInfo.moveParam.CanGetItem = false;
		_sklInfo.moveParam.IsDamagedByRope = false;
		_sklInfo.moveParam.IsApplyBackupDamage = true;
		_sklInfo.moveParam.IsTargetLockON = true;

		_sklInfo.atkMainStatus.setMoveSpd(0d);
		_sklInfo.atkSubStatus.setMoveDir((float) _sklInfo.moveAngle);
		// The sub's speed is the sum of both characters' base speeds, each looked up with its own
		// isBreakOn state.
		var moveMainSpead = RingCashManager.GetCharaBaseSpd(_sklInfo.atkMainId, _sklInfo.atkMainStatus.isBreakOn);
		var moveSubSpeed = RingCashManager.GetCharaBaseSpd(_sklInfo.atkSubId, _sklInfo.atkSubStatus.isBreakOn);
		_sklInfo.atkSubStatus.setMoveSpd(moveMainSpead + moveSubSpeed); // 追加攻撃の速さに本体の速さを加える

		_sklInfo.atkSubStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.ATACK);

		// Faces the sub ball along its move direction; +90 is the same facing offset used when
		// aiming at targets later.
		_sklInfo.atkSubBall.SetOffsetRotZ((float)_sklInfo.atkSubStatus.getMoveDir() + 90f);
		_sklInfo.atkSubStatus.setStatusFlag(STATUS_FLAG.MOVE_SKILL_FIXED_DIR);

		// _SPMovement runs concurrently with the main's hop below and is awaited afterward; the
		// hits it records in moveParam.HitList are what HurricaneBomberStartHurricaneMixer
		// consumes.
		var moveCo = StartCoroutine(_SPMovement(_sklInfo.moveParam));

		// Mirror of the rule in HurricaneBomberStartMongolBomber: a start rotation within 0–180
		// spins to SD_ROT_RETURNJUMP, any other spins back to 0.
		var stAngle = NikuMath.ModRotValF(_sklInfo.atkMainBall.GetOffsetRotZ());
		var edAngle = stAngle >= 0f && stAngle <= 180f ? SD_ROT_RETURNJUMP : 0f;

		var stPos = _sklInfo.atkMainPos;
		var edPos = stPos - (Vector3)NikuMath
			.GetAng2Vect(_sklInfo.atkSubStatus.sizeH * GOUKARIN_FIRE_FEATHER_WAIT_TIME, _sklInfo.moveAngle);

		var edJumpPos = Vector2.up * SD_ROT_ATACKJUMP4;

		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
		{
			_sklInfo.atkMainStatus.setNowPos(NikuEase.Lerp(stPos, edPos, _t, NikuEase.EASING.Linear));
			_sklInfo.atkMainBall.SetOffsetRotZ(NikuEase.Lerp(stAngle, edAngle, _t, NikuEase.EASING.Linear));
			_sklInfo.atkMainBall.SetOffsetPos((Vector2)NikuEase
				.LerpWave(Vector2.zero, edJumpPos, _t, NikuEase.EASINGWAVE.SinOutInWave, 1f, 0f));
		}, 0.3f));

		yield return moveCo;

		// Runs only after the sub's movement has ended, restoring its pose and rotation.
		_sklInfo.atkSubStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
		_sklInfo.atkSubBall.ClearOffsetRotZ();

		yield return this.WaitForFixedSeconds(0.5f);
	}

	/// <summary>
	/// ジャンプ攻撃のはじまり（ハリケーンミキサー用）
	/// </summary>
	IEnumerator HurricaneBomberStartHurricaneMixer(HurricaneBomberInfo _sklInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// The attack-pose, onomatopoeia and fire visuals appear only when something was hit; the
		// loop below runs either way.
		if (_sklInfo.isHitTarget)
		{
			_sklInfo.atkSubStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.ATACK);
			_StartSkillOnomatopoeia(_sklInfo.atkSubId, 130f, 150f);
			_sklInfo.atkSubBall.ShotFireON();
		}

		var nearChrID = -1;
		var coList = new List<Coroutine>();
		// Copied into a list that the loop consumes: each HurricaneBomberGetNearChrID call removes
		// one entry, so there is one dash per hit character and none when HitList is empty.
		var hitChrStatusList = _sklInfo.moveParam.HitList.Values.ToList();

		while (hitChrStatusList.Count > 0)
		{
			// Distance is measured from the sub's current position, which each dash moves, so
			// targets are visited as a greedy nearest-next chain. Example: sub at x=0, targets at
			// 10, 25, -12 visits 10, then 25 (15 away vs 22), then -12.
			nearChrID = HurricaneBomberGetNearChrID(_sklInfo, hitChrStatusList);
			var targetChrStatus = G_Ring.ChrList[nearChrID];

			var targetAngle = NikuMath.GetPoint2AngF(_sklInfo.atkSubPos, targetChrStatus.nowpos);

			_sklInfo.atkSubBall.SetOffsetRotZ(targetAngle + 90f);
			_sklInfo.atkSubBall.ShotFireSetRot(targetAngle);

			var stPos = _sklInfo.atkSubPos;
			var edPos = targetChrStatus.nowpos;

			// The dash is awaited, but the shoot-up below is not, so launches overlap the next
			// dash.
			yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
			{
				_sklInfo.atkSubStatus.setNowPos(NikuEase.Lerp(stPos, edPos, _t, NikuEase.EASING.SinOut));
			}, 0.15f));

			coList.Add(StartCoroutine(HurricaneBomberTargetShootUp(_sklInfo, nearChrID)));
		}

		// Waits for all launches before the sub resets its pose, hops home, and the bounce is
		// finished.
		yield return this.WaitForCoroutineGroup(coList);

		_sklInfo.atkSubStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
		_sklInfo.atkSubBall.ClearOffsetRotZ();
		_sklInfo.atkSubBall.ShotFireOFF();

		yield return StartCoroutine(HurricaneBomberSubReturnJump(_sklInfo));

		G_BoundEffect.SetBoundFinish();

		yield return this.WaitForFixedSeconds(0.3f);
	}

	/// <summary>
	/// Fills the shared G_SortIdWork with (chrid, distance to the sub), sorts it and takes the
	/// first entry as the nearest. It removes that character from the caller's list and returns its
	/// id. The caller must pass a non-empty list, as index 0 is read unconditionally.
	/// </summary>
	int HurricaneBomberGetNearChrID(HurricaneBomberInfo _sklInfo, List<ChrStatus> _hitChrStatusList)
	{
		G_SortIdWork.Clear();

		foreach (var chrStatus in _hitChrStatusList)
		{
			var len = Vector2.Distance(_sklInfo.atkSubPos, chrStatus.nowpos);
			G_SortIdWork.Add(new NikuValueSort(chrStatus.chrid, len));
		}

		G_SortIdWork.Sort();
		_hitChrStatusList.Remove(G_Ring.ChrList[G_SortIdWork[0].BallID]);

		return G_SortIdWork[0].BallID;
	}

	/// <summary>
	/// ハリケーンミキサーの最後の打ち上げ攻撃（ハリケーンミキサー用）
	/// </summary>
	IEnumerator HurricaneBomberTargetShootUp(HurricaneBomberInfo _sklInfo, int _targetID)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		var targetBall = G_ChrBall[_targetID];
		var targetStatus = G_Ring.ChrList[_targetID];

		var edOffsetPos = Vector2.up * 100f;

		// Raises the target's display offset to 100 over 0.2 seconds; the damage and effects below
		// are applied right away, not after the rise.
		var shootUpCo = StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
		{
			targetBall.SetOffsetPos((Vector2)NikuEase.Lerp(Vector2.zero, edOffsetPos, _t, NikuEase.EASING.SinOut));
		}, 0.2f));

		// The spin keeps running after this method returns, until its entry in
		// hurricaneMixerRotateDic is false.
		StartCoroutine(HurricaneBomberTragetChrRot(_sklInfo, _targetID));

		// Keeps the ring bounce going while targets are airborne, unless it has already ended.
		if (!G_BoundEffect.ChkBoundEnd())
		{
			G_BoundEffect.SetBoundEndless();
		}

		_DispSpChrEffectJump(false, _targetID);
		HurricaneBomberAllEffectsOnOff(false, _targetID);

		targetStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
		targetBall.StopCursor();

		Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_33);

		var hitweak = false;

		_SetSkillHitEffect(_sklInfo.skillUseId, _targetID, targetStatus.nowpos, 0.2f, false, hitweak, _sklInfo.skillUseStatus);

		// Damage is computed as the LAST hit of the skill's hit count and then shown at the
		// target.
		var tmpDamage = (int)BKUP_SP_UpdateDmage(_targetID, _sklInfo.skillUseId, (int)GetSkillDmage(_targetID),
			(int)_GetSkillHitNum(), NIKU_ENUMS.HIT_COUNT_TYPE.LAST);

		SetHitDmagePos(_targetID, _sklInfo.skillUseId, tmpDamage);

		yield return shootUpCo;
	}

	/// <summary>
	/// キャラクターを横回転（ハリケーンミキサー用）
	/// </summary>
	IEnumerator HurricaneBomberTragetChrRot(HurricaneBomberInfo _sklInfo, int _targetID)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// Dictionary.Add throws if the id is already present, so a target cannot start a second
		// spin while its entry remains.
		_sklInfo.hurricaneMixerRotateDic.Add(_targetID, true);

		const float rotTime = 0.2f;

		var JumpAngle = KUMO_ROT_DOWNPC;
		var elapsedTime = 0f;

		var targetBall = G_ChrBall[_targetID];

		while (_sklInfo.hurricaneMixerRotateDic[_targetID])
		{
			// Angle runs linearly from 0 to KUMO_ROT_DOWNPC over rotTime, then elapsedTime wraps
			// so the spin repeats. Example: with a 0.02 step it goes 0.18, 0.20, then 0.22 wraps
			// to about 0.02.
			var tmpAngle = NikuEase.Lerp(0f, JumpAngle, elapsedTime / rotTime, NikuEase.EASING.Linear);
			targetBall.SetOffsetRotZ(tmpAngle);

			yield return YieldInstructionCache.WaitForFixedUpdate;
			elapsedTime += Time.fixedDeltaTime;

			if (elapsedTime > rotTime)
			{
				elapsedTime -= rotTime;
			}
		}
	}

	/// <summary>
	/// 子がジャンプして元の位置に戻る（ハリケーンミキサー用）
	/// </summary>
	IEnumerator HurricaneBomberSubReturnJump(HurricaneBomberInfo _sklInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		var stSubPos = _sklInfo.atkSubPos;

		var edSubOffsetPos = Vector2.up * 100f;

		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
		{
			// Heads for atkSubInitialPos with a wave hop over 0.2 seconds.
			_sklInfo.atkSubStatus.setNowPos(NikuEase.Lerp(stSubPos, _sklInfo.atkSubInitialPos, _t, NikuEase.EASING.Linear));
			_sklInfo.atkSubBall.SetOffsetPos((Vector2)NikuEase
				.LerpWave(Vector2.zero, edSubOffsetPos, _t, NikuEase.EASINGWAVE.SinOutInWave, 1f, 0f));
		}, 0.2f));
	}

	/// <summary>
	/// ターゲットをリングに落とす
	/// </summary>
	IEnumerator HurricaneBomberFallDownToRing(HurricaneBomberInfo _sklInfo, int _targetID, bool _lastFlg)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		var targetChrStatus = G_Ring.ChrList[_targetID];
		var targetChrBall = G_ChrBall[_targetID];

		// Drops from whatever offset the target has now, so it works after any launch height;
		// QuadIn makes the fall accelerate.
		var stOffsetPos = targetChrBall.GetOffsetPos();

		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
		{
			targetChrBall.SetOffsetPos((Vector2)NikuEase.Lerp(stOffsetPos, Vector2.zero, _t, NikuEase.EASING.QuadIn));
		}, 0.1f));

		// The last drop gets a bounce of KIZUNA_DROPITEM_ROTVAL repeated 20 times; others get 20
		// repeated 6 times.
		var boundValue = _lastFlg ? KIZUNA_DROPITEM_ROTVAL : 20;
		var boundNum = _lastFlg ? 20 : 6;
		G_BoundEffect.SetBoundEx(boundValue, 0.3f, false, boundNum);

		// The vibration is started without waiting, so this method ends once the fall lands.
		StartCoroutine(targetChrBall.SetCharaVibeTime(1f, 0.5f));
	}

	/// <summary>
	/// 本体がジャンプして元の位置に戻る
	/// </summary>
	IEnumerator HurricaneBomberMainReturnJump(HurricaneBomberInfo _sklInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		var stAtkPos = _sklInfo.atkMainPos;
		var edAtkJumpPos = Vector2.up * 100f;

		// The existing offset fades linearly to zero while the wave hop is added, so any offset
		// left from earlier steps is absorbed into the jump home.
		var stAtkOffsetPos = _sklInfo.atkMainBall.GetOffsetPos();

		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
		{
			_sklInfo.atkMainStatus.setNowPos(NikuEase.Lerp(stAtkPos, _sklInfo.atkMainInitialPos, _t, NikuEase.EASING.Linear));

			var pos = (Vector2) NikuEase
				.LerpWave(Vector2.zero, edAtkJumpPos,
					_t, NikuEase.EASINGWAVE.SinOutInWave,
					1f, 0f)
			          + (Vector2) NikuEase.Lerp(stAtkOffsetPos, Vector2.zero, _t, NikuEase.EASING.Linear);

			_sklInfo.atkMainBall.SetOffsetPos(pos);
		}, 0.35f));
	}

	public void DoubleSpearDressSkillArrow(bool _firstFlag)
	{
		// Thin wrapper that forwards the flag to _UpdateTagergetArrow.
		_UpdateTagergetArrow(_firstFlag);
	}

	public void PhaseDoubleSpearDress()
	{
		// Starts the special in MODE2VSALL mode, then resets pose and rotation for the skill user
		// and the tag partner.
		StartSP(NIKU_ENUMS.SP_STARTMODE.MODE2VSALL);

		SetCharaPat(G_SklUseID, NIKU_ENUMS.DISPPAT.WAIT);
		SetCharaPat(G_TagRunID, NIKU_ENUMS.DISPPAT.WAIT);

		G_ChrBall[G_SklUseID].ClearOffsetRotZ();
		G_ChrBall[G_TagRunID].ClearOffsetRotZ();

		SetPhaseSts(PHASE_STS.SKLEXECWAIT);

		// Launched without waiting; the phase stays SKLEXECWAIT until DoubleSpearDressExit sets
		// TURNEND.
		StartCoroutine(DoubleSpearDressMain());
	}

	IEnumerator DoubleSpearDressMain()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		var sklInfo = new DoubleSpearDressInfo(G_SklUseID, G_TagRunID, G_SklHitID, G_SkillType2);

		DoubleSpearDressSetup(sklInfo);

		yield return StartCoroutine(DoubleSpearDressTargetToRingCenter(sklInfo));
		// The cut-in plays between the approach and the jump-out.
		yield return StartCoroutine(StartToEndCutinCo());

		yield return StartCoroutine(DoubleSpearDressJumpToRingOutSide(sklInfo));
		yield return StartCoroutine(DoubleSpearDressRushAttack(sklInfo));
		yield return StartCoroutine(DoubleSpearDressLastAttack(sklInfo));

		// The return jump runs alongside spMobAnaStart, which receives the accumulated
		// totalDamage; exit waits for both.
		var returnJumpCo = StartCoroutine(DoubleSpearDressReturnRing(sklInfo));
		yield return StartCoroutine(spMobAnaStart(sklInfo.totalDamage));
		yield return returnJumpCo;

		DoubleSpearDressExit(sklInfo);
	}

	private void DoubleSpearDressSetup(DoubleSpearDressInfo _sklInfo)
	{
		_DispSpChrEffectJump(false, _sklInfo.atkMainId, _sklInfo.atkSubId);
		DoubleSpearDressAllEffectsOnOff(false, _sklInfo.atkMainId, _sklInfo.atkSubId);

		_sklInfo.tagRunStatus.setStatusFlag(STATUS_FLAG.MOVE_SKILL_FIXED_DIR);

		// Creates five effects on the attackers' head transforms; DoubleSpearDressExit destroys
		// exactly these five, so any effect added here needs a matching SafeDestroy there.
		_sklInfo.MainTrailEffect = new SpSkillEffect<GameObject>(_sklInfo.atkMainBall.G_BallHeadTrn.gameObject, SpSkillEffectPrefabType.Main);
		_sklInfo.SubTrailEffect = new SpSkillEffect<GameObject>(_sklInfo.atkSubBall.G_BallHeadTrn.gameObject, SpSkillEffectPrefabType.Main);
		_sklInfo.SpearDressEffect = new SpSkillEffect<GameObject>(_sklInfo.atkSubBall.G_BallHeadTrn.gameObject, SpSkillEffectPrefabType.Other, "SpearDress");
		_sklInfo.RadiateEffect = new SpSkillEffect<GameObject>(_sklInfo.atkSubBall.G_BallHeadTrn.gameObject, SpSkillEffectPrefabType.Other, "Radiate");
		_sklInfo.WhirlEffect = new SpSkillEffect<GameObject>(_sklInfo.atkMainBall.G_BallHeadTrn.gameObject, SpSkillEffectPrefabType.Other, "Whirl");

	}

	private void DoubleSpearDressExit(DoubleSpearDressInfo _sklInfo)
	{
		_sklInfo.MainTrailEffect.SafeDestroy();
		_sklInfo.SubTrailEffect.SafeDestroy();
		_sklInfo.SpearDressEffect.SafeDestroy();
		_sklInfo.RadiateEffect.SafeDestroy();
		_sklInfo.WhirlEffect.SafeDestroy();

		_DispSpChrEffectJump(true, _sklInfo.atkMainId, _sklInfo.atkSubId);
		DoubleSpearDressAllEffectsOnOff(true, _sklInfo.atkMainId, _sklInfo.atkSubId);

		_sklInfo.tagRunStatus.clrStatusFlag(STATUS_FLAG.MOVE_SKILL_FIXED_DIR);

		// Idling and the wait pose are restored for the receiver only if it is still alive.
		if (isChrAlive(_sklInfo.rcvMainId))
		{
			_sklInfo.rcvMainBall.ControlCharacterIdling(true);
			_sklInfo.rcvMainStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
		}

		SetPhaseSts(PHASE_STS.TURNEND);
	}

	private void DoubleSpearDressAllEffectsOnOff(bool _b, params int[] _ids)
	{
		// For each id, switches idling, the life gauge, and back and boss fire together, so hiding
		// and restoring use the same set.
		foreach (var id in _ids)
		{
			var chrBall = G_ChrBall[id];
			var chrStatus = G_Ring.ChrList[id];

			chrBall.ControlCharacterIdling(_b);
			
			chrStatus.ControlLifeGaugeIfMyClientEnemy(_b);
			chrBall.DispBackFire(_b);
			chrBall._DispBossFire(_b);
		}
	}

	IEnumerator DoubleSpearDressTargetToRingCenter(DoubleSpearDressInfo _sklInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// Example: sizes 50 and 40 give a gap of 72; the attacker stands to the right of the
		// target when TargetLeftFlg is set, otherwise to the left.
		var standDistance = (_sklInfo.atkMainSize + _sklInfo.rcvMainSize) * 0.8f;
		var atkSidePos = (_sklInfo.TargetLeftFlg ? Vector3.right : Vector3.left) * standDistance;

		var stAtkPos = _sklInfo.atkMainPos;
		var edAtkPos = _sklInfo.rcvMainPos + atkSidePos;
		var jumpUpPos = Vector2.up * 100f;

		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
		{
			_sklInfo.atkMainStatus.setNowPos(NikuEase.Lerp(stAtkPos, edAtkPos, _t, NikuEase.EASING.Linear));

			_sklInfo.atkMainBall.SetOffsetPos((Vector2)NikuEase
				.LerpWave(Vector2.zero, jumpUpPos, _t, NikuEase.EASINGWAVE.QuadOutInWave, 1f, 0f));
		}, 0.3f));

		yield return this.WaitForFixedSeconds(0.2f);

		// The target stops idling just before it is carried to the centre.
		_sklInfo.rcvMainBall.ControlCharacterIdling(false);

		// Positions are read again because the previous tween moved the attacker; the side offset
		// carries over so the pair keeps their spacing.
		stAtkPos = _sklInfo.atkMainPos;
		edAtkPos = NIKU.RING_CENTER_POS3 + atkSidePos;

		var stRcvPos = _sklInfo.rcvMainPos;
		var edRcvPos = NIKU.RING_CENTER_POS3;

		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
		{
			_sklInfo.atkMainStatus.setNowPos(NikuEase.Lerp(stAtkPos, edAtkPos, _t, NikuEase.EASING.Linear));
			_sklInfo.rcvMainStatus.setNowPos(NikuEase.Lerp(stRcvPos, edRcvPos, _t, NikuEase.EASING.Linear));

			var jumpOffsetPos =
				NikuEase.LerpWave(Vector2.zero, jumpUpPos, _t, NikuEase.EASINGWAVE.QuadOutInWave, 1f, 0f);
			_sklInfo.atkMainBall.SetOffsetPos((Vector2) jumpOffsetPos);
			_sklInfo.rcvMainBall.SetOffsetPos((Vector2) jumpOffsetPos);
		}, 0.3f));

		yield return this.WaitForFixedSeconds(0.2f);

		stAtkPos = _sklInfo.atkMainPos;
		// The third hop sends the attacker back alone to its initial position, leaving the target
		// at the ring centre.
		edAtkPos = _sklInfo.atkMainInitialPos;

		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
		{
			_sklInfo.atkMainStatus.setNowPos(NikuEase.Lerp(stAtkPos, edAtkPos, _t, NikuEase.EASING.Linear));

			_sklInfo.atkMainBall.SetOffsetPos((Vector2)NikuEase
				.LerpWave(Vector2.zero, jumpUpPos, _t, NikuEase.EASINGWAVE.QuadOutInWave, 1f, 0f));
		}, 0.3f));
	}

	IEnumerator DoubleSpearDressJumpToRingOutSide(DoubleSpearDressInfo _sklInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		var stAtkMainPos = _sklInfo.atkMainPos;
		var stAtkSubPos = _sklInfo.atkSubPos;

		// The two attackers jump to opposite sides at x = ±800: the main goes to -800 when
		// AtkMainRingLeftFlg is set, and the sub takes the other side. Both keep their y and z and
		// share one 0.4-second hop.
		var edAtkMainPosX = _sklInfo.AtkMainRingLeftFlg ? -800f : 800f;
		var edAtkSubPosX = _sklInfo.AtkMainRingLeftFlg ? 800f : -800f;

		var edAtkMainPos = new Vector3(edAtkMainPosX, _sklInfo.atkMainPos.y, _sklInfo.atkMainPos.z);
		var edAtkSubPos = new Vector3(edAtkSubPosX, _sklInfo.atkSubPos.y, _sklInfo.atkSubPos.z);

		var jumpUpPos = Vector2.up * 100f;

		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
		{
			_sklInfo.atkMainStatus.setNowPos(NikuEase.Lerp(stAtkMainPos, edAtkMainPos, _t, NikuEase.EASING.Linear));
			_sklInfo.atkSubStatus.setNowPos(NikuEase.Lerp(stAtkSubPos, edAtkSubPos, _t, NikuEase.EASING.Linear));

			var jumpOffsetPos =
				NikuEase.LerpWave(Vector2.zero, jumpUpPos, _t, NikuEase.EASINGWAVE.QuadOutInWave, 1f, 0f);

			_sklInfo.atkMainBall.SetOffsetPos((Vector2)jumpOffsetPos);
			_sklInfo.atkSubBall.SetOffsetPos((Vector2)jumpOffsetPos);
		}, 0.4f));
	}
}
