/*
 * Plays out several special skills in the battle sequence: a carpet-bombing effect with a circular
 * hit, a two-stroke cutting dash, a cone-shaped flash that damages foes and heals allies, and the
 * setup of a fast sword dash. The Boiling Sickle, Face Flash and Sword Bomber start methods each
 * build a fresh info object, call StartSP, set the phase to SKLEXECWAIT and start a coroutine.
 * That coroutine chains animation, movement, hit checks and damage display. The info object
 * carries positions, spawned effect objects, hit target lists and the damage total between steps.
 * The Boiling Sickle and Face Flash coroutines end by running spMobAnaStart with the summed damage
 * and setting the phase to TURNEND.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Beltelio;
using Niku.Models.Data;
using NORVIRIX;

public partial class SeqBattle : UIBase
{
	#region Effects

	#region HellRevelation
	/// <summary>
	/// ヘルリベレーション
	/// </summary>
	private IEnumerator HellRevelationCarpetBombingMotion(HellRevelationInfo _execInfo)
	{
		// The start angle is the arrow angle plus 90, the same offset the other skills add before
		// SetOffsetRotZ; an arrow at 0° gives 90.
		RingCamera.ZoomInFree(_execInfo.atkStatus.nowpos.x, _execInfo.atkStatus.nowpos.y, 0.25f, false);
		float startAngle = Vector2Extensions.GetAngle(ArrowVector) + 90f;

		// The effect only appears after this wait, so the camera zoom plays first.
		yield return this.WaitForFixedSeconds(KUMO_SPD_WAIT);
		HellRevelationShowCarpetBombingEffect(_execInfo);
		// The effect faces half a turn away from the attacker's start angle; a start angle of 90
		// gives 270.
		_execInfo.carpetBombingEffect.transform.localRotation = Quaternion.Euler(0f, 0f, startAngle + 180f);
		float duration = 3.2f;
		_execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.ATACK);
		// This fade is started but not awaited, so the attacker's spin from startAngle to
		// startAngle + SD_ROT_RETURNJUMP runs alongside the bombing animation for the same 3.2
		// seconds.
		StartCoroutine(Fade.FloatFade((t) => {
			var atkRot = startAngle + Fade.Lerp(0f, SD_ROT_RETURNJUMP, t, Easing.Linear);
			_execInfo.atkBall.SetOffsetRotZ(atkRot, true);
		}, duration));
		// The circular hit check runs only once this awaited animation has finished.
		yield return StartCoroutine(_execInfo.carpetBombingEffect.CarpetBombingAnimationPlay(_execInfo.effectScale, _execInfo.hitAreaRadius, duration));
		// 円攻撃
		ShockWaveHitCheckAndDamageVsNone(
			_execInfo,
			_execInfo.atkStatus.nowpos,
			_execInfo.hitAreaRadius,
			SpClasses.GetSpSetting(G_SkillType1).GetSkillHitNum()
			);
		// The effect object stays on screen for one second after damage, then is destroyed.
		yield return this.WaitForFixedSeconds(1f);
		Destroy(_execInfo.carpetBombingEffect.gameObject);
	}
	private void HellRevelationShowCarpetBombingEffect(HellRevelationInfo _execInfo)
	{
		// Uses the skill's effect prefab at index 1, spawned through ParticleEffect.
		GameObject _effectPref = _GetSpEffectPrefab(1);
		GameObject _effect = ParticleEffect.Instance.SetOhertEffect(_effectPref);
		// Position and activation are applied only when an object was actually spawned.
		if (_effect) {
			_effect.transform.localPosition = _execInfo.atkStatus.nowpos;
			_effect.SetActive(true);
		}
		// Stores the component so the motion coroutine can rotate it, play it and later destroy
		// its game object.
		_execInfo.carpetBombingEffect = _effect.SafeGetComponent<HellRevelationEffect>();
	}

	#endregion

	#region BoilingSickle

	public void PhaseBoilingSickleStart( )
	{
		_PhaseSP_BoilingSickle_Start();
	}


	/// <summary>
	/// The arrow input for this skill is the standard area display, driven by the first-frame flag.
	/// </summary>
	public void BoilingSickleSkillArrow(bool _firstFlag)
	{

		_UpdateArea1(_firstFlag);
	}

	/// <summary>
	/// Preparation runs synchronously, so every object in execInfo exists before the phase changes
	/// and the coroutine starts.
	/// </summary>
	private void _PhaseSP_BoilingSickle_Start ( ) {
		var execInfo = new BoilingSickleExecutionInfo();
		_BoilingSickle_Preparation(execInfo);
		SetPhaseSts(PHASE_STS.SKLEXECWAIT);

		StartCoroutine(_PhaseSP_BoilingSickle(execInfo));
	}

	/// <summary>
	/// Waits one fixed update, then runs the steps in order. The second cut skips itself if the
	/// first cut hit nothing. The pose is hidden before the return jump, and blood and damage
	/// numbers appear only after the attacker has landed.
	/// </summary>
	private IEnumerator _PhaseSP_BoilingSickle(BoilingSickleExecutionInfo execInfo) {
		yield return YieldInstructionCache.WaitForFixedUpdate;

		_BoilingSickle_ShowSkillAnimation(execInfo);
		yield return StartCoroutine(_BoilingSickle_PreliminaryMove(execInfo));
		yield return StartCoroutine(_BoilingSickle_FirstCut(execInfo));
		yield return StartCoroutine(_BoilingSickle_SecondCut(execInfo));
		_BoilingSickle_HideSkillAnimation(execInfo);
		yield return StartCoroutine(_BoilingSickle_ReturnToRing(execInfo));
		yield return StartCoroutine(_BoilingSickle_ApplyDamage(execInfo));

		//---- ダメージ実行
		yield return StartCoroutine(spMobAnaStart(execInfo.totalDamage));

		_BoilingSickle_CleanUp(execInfo);
		SetPhaseSts(PHASE_STS.TURNEND);
	}

	/// <summary>
	/// Initialize must run first, because every later step reads atkBall, atkStatus and atkId from
	/// execInfo.
	/// </summary>
	private void _BoilingSickle_Preparation(BoilingSickleExecutionInfo execInfo) {
		execInfo.Initialize(G_SklUseID);
		//---- アニメーションとか飛び出す
		_BoilingSickle_PrepareAnimation(execInfo);
		_BoilingSickle_PrepareAttackPose(execInfo);

		//---- 血のPrefabを取っておく
		execInfo.bloodPrefab = _GetSpCommonEffectPrefab("Particle_Blood_L");

		//---- フリーズ
		StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VSALL, false);

		// Resets the attacker to the wait pose with no rotation before the dash begins.
		SetCharaPat(G_SklUseID, NIKU_ENUMS.DISPPAT.WAIT);
		execInfo.atkBall.SetOffsetRotZ(0f);

		//---- ボスならHPMP隠す
		if (execInfo.atkStatus.isMyClientEnemy) {
			// The gauge is hidden only when isMyClientEnemy is set; CleanUp restores it under the
			// same condition.
			execInfo.atkLife.SetGuageDispOFF();
		}

		//---- 他キャラエフェクト非表示
		_DispSpChrEffectDefaultChrId(false, execInfo.atkId);
	}

	/// <summary>
	/// Builds the cut effect hidden, with both cuts scaled to zero so they can grow during the
	/// dashes. If there is no prefab, or instantiation fails, skillObj is left unset.
	/// </summary>
	private void _BoilingSickle_PrepareAnimation(BoilingSickleExecutionInfo execInfo) {
		var effectPrefab = GetSkillEffect();
		if (effectPrefab == null) {
			return;
		}

		execInfo.skillObj = Instantiate(effectPrefab, Vector2.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject;
		if (execInfo.skillObj == null) {
			return;
		}

		//--- レイヤー設定
		NGUITools.SetLayer(execInfo.skillObj, execInfo.atkBall.gameObject.layer);
		// Parenting to BulletManager keeps the cuts fixed on the ring while the attacker moves.
		execInfo.skillObj.transform.parent = BulletManager.Instance.transform;
		execInfo.skillEffect = execInfo.skillObj.GetComponent<BoilingSickleCut>();
		execInfo.skillObj.transform.Identify();
		execInfo.skillEffect.ScaleFirstCut(0f);
		execInfo.skillEffect.ScaleSecondCut(0f);
		execInfo.skillObj.SetActive(false);
	}

	/// <summary>
	/// Builds the attack pose hidden and parents it to the attacker's character base, so it follows
	/// the attacker's position.
	/// </summary>
	private void _BoilingSickle_PrepareAttackPose(BoilingSickleExecutionInfo execInfo) {
		var effectPrefab = Instance._GetSpOtherEffectPrefabByNameOnly(_sa_AttackPose);
		if (effectPrefab == null) {
			return;
		}
		execInfo.skillPose = Instantiate(effectPrefab, Vector2.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject;
		if (execInfo.skillPose == null) {
			return;
		}
		NGUITools.SetLayer(execInfo.skillPose, execInfo.atkBall.gameObject.layer);
		execInfo.skillPose.transform.parent = execInfo.atkBall.G_TransChrBase.transform;
		execInfo.skillPose.transform.Identify();
		execInfo.skillPose.SetActive(false);
	}

	/// <summary>
	/// Spawns one hidden blood object for each newly hit target. If bloodPrefab is missing,
	/// bloodList stays shorter than targetList.
	/// </summary>
	private void _BoilingSickle_AddBlood(BoilingSickleExecutionInfo execInfo) {
		if (execInfo.bloodPrefab == null) {
			return;
		}

		var clipBlood = Instantiate(execInfo.bloodPrefab, Vector2.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject;
		if (clipBlood == null) {
			return;
		}

		NGUITools.SetLayer(clipBlood, execInfo.atkBall.gameObject.layer);
		clipBlood.transform.parent = BulletManager.Instance.transform;
		clipBlood.transform.Identify();
		clipBlood.SetActive(false);
		execInfo.bloodList.Add(clipBlood);
	}

	/// <summary>
	/// Swaps the normal body for the attack pose; _BoilingSickle_HideSkillAnimation reverses each
	/// change.
	/// </summary>
	private void _BoilingSickle_ShowSkillAnimation(BoilingSickleExecutionInfo execInfo) {

		execInfo.atkBall.BackFireStop();
		execInfo.atkBall.ChgChrIdleOFF();
		execInfo.atkBall.SetOffsetRotZ(180f);

		execInfo.atkBall.SetBodyDispOFF();
		execInfo.skillPose.SetActive(true);
	}

	private void _BoilingSickle_HideSkillAnimation(BoilingSickleExecutionInfo execInfo) {
		execInfo.skillPose.SetActive(false);
		execInfo.atkBall.SetBodyDispON();
		SetCharaPat(execInfo.atkId, NIKU_ENUMS.DISPPAT.WAIT);
		execInfo.atkBall.SetOffsetRotZ(0f);
		execInfo.atkBall.ChgChrIdleON();
	}

	/// <summary>
	/// The attacker faces the first cut, vibrates for 0.4 seconds to charge, then a bounce and a
	/// crack at its current position mark the launch.
	/// </summary>
	private IEnumerator _BoilingSickle_PreliminaryMove(BoilingSickleExecutionInfo execInfo) {
		execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.ATACK);
		execInfo.atkBall.SetOffsetRotZ(execInfo.firstCutAngle + 90f);

		//--- 溜め
		execInfo.atkBall.SetCharaVibe(2f);
		yield return this.WaitForFixedSeconds(0.4f);
		execInfo.atkBall.ClrCharaVibe();

		//--- バウンドエフェクト
		G_BoundEffect.SetBoundEx(40f, 0.2f, false, 15);

		//--- ひび割れ
		GimicManager.Instance.SetGimicPrefab(execInfo.atkStatus.nowpos.x, execInfo.atkStatus.nowpos.y, GimicManager.GIMIC_OBJ_ID.CRACK, 2f, 0.5f, 0.5f);
		SoundManagerUI.Instance.PlaySE(SeId.SE_28);
	}

	/// <summary>
	/// The end point is the start plus MoveLength along firstCutAngle, clamped around the ring. The
	/// cut effect is centred on the midpoint and sized to the clamped length.
	/// </summary>
	private IEnumerator _BoilingSickle_FirstCut(BoilingSickleExecutionInfo execInfo) {
		var moveDir = Vector3.right.GetZRotated(execInfo.firstCutAngle);
		var cutStPos = execInfo.AtkPos;
		var cutEdPos = execInfo.ClampAroundRing(cutStPos + (moveDir * execInfo.MoveLength), cutStPos, moveDir);
		var cutLength = (float)NikuMath.GetPoint2Dist(cutStPos, cutEdPos);

		var firstCutLocation = NikuMath.GetMedPoint(cutStPos, cutEdPos);
		execInfo.skillEffect.PlaceFirstCut(firstCutLocation);
		execInfo.skillEffect.RotateFirstCut(execInfo.firstCutAngle);
		execInfo.skillEffect.SetFirstCutLength(cutLength);

		execInfo.atkStatus.setSklDir(execInfo.firstCutAngle);
		execInfo.atkStatus.setMoveDir(execInfo.firstCutAngle);
		execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.ATACK);
		execInfo.atkBall.SetOffsetRotZ(execInfo.firstCutAngle + 90f);
		execInfo.skillObj.SetActive(true);
		_StartSkillOnomatopoeiaPosAssign(firstCutLocation.x, firstCutLocation.y, 30f, 50f, 1f, 1f);
		SoundManagerUI.Instance.PlaySE(SeId.SE_58);

		// Each step moves the attacker along a QuadOut curve, grows the cut to match and runs the
		// hit check. The duration scales with the clamped length: a full MoveLength takes 0.5 s,
		// and a cut clamped to half takes 0.25 s.
		yield return StartCoroutine(Fade.FloatFade((_t) => {
			var currentLocation = Fade.Lerp(cutStPos, cutEdPos, _t, Easing.QuadOut);
			var currentLength = Fade.Lerp(0f, cutLength, _t, Easing.QuadOut);
			execInfo.atkStatus.setNowPos(currentLocation);
			execInfo.skillEffect.ScaleFirstCutByLength(currentLength);
			_BoilingSickle_HitCheck(execInfo);
		}, (0.5f * cutLength / execInfo.MoveLength)));
	}

	/// <summary>
	/// The second cut is centred on the first target hit. Each half extends MoveLength behind or
	/// ahead of that target along secondCutAngle and is clamped separately, with its direction
	/// pointing away from the target.
	/// </summary>
	private IEnumerator _BoilingSickle_SecondCut(BoilingSickleExecutionInfo execInfo) {
		//--- 一撃目がヒットしていない場合キャンセル
		if (execInfo.firstHitId == -1) {
			yield break;
		}

		yield return this.WaitForFixedSeconds(0.3f);

		var moveDir = Vector3.right.GetZRotated(execInfo.secondCutAngle);
		var mainTarget = GetChrStatus(execInfo.firstHitId);
		var cutStPos = execInfo.ClampAroundRing(mainTarget.nowpos - (moveDir * execInfo.MoveLength), mainTarget.nowpos, -moveDir);
		var cutEdPos = execInfo.ClampAroundRing(mainTarget.nowpos + (moveDir * execInfo.MoveLength), mainTarget.nowpos, moveDir);
		var cutLength = (float)NikuMath.GetPoint2Dist(cutStPos, cutEdPos);

		var secondCutLocation = NikuMath.GetMedPoint(cutStPos, cutEdPos);
		execInfo.skillEffect.PlaceSecondCut(secondCutLocation);
		execInfo.skillEffect.RotateSecondCut(execInfo.secondCutAngle);
		execInfo.skillEffect.SetSecondCutLength(cutLength);

		execInfo.atkStatus.setSklDir(execInfo.secondCutAngle);
		execInfo.atkStatus.setMoveDir(execInfo.secondCutAngle);
		// Places the attacker at the start of the second stroke before it moves.
		execInfo.atkStatus.setNowPos(cutStPos);
		execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.ATACK);
		execInfo.atkBall.SetOffsetRotZ(execInfo.secondCutAngle + 90f);
		_StartSkillOnomatopoeiaPosAssign(secondCutLocation.x, secondCutLocation.y, 30f, 50f, 1f, 1f);
		SoundManagerUI.Instance.PlaySE(SeId.SE_58);

		yield return StartCoroutine(Fade.FloatFade((_t) => {
			var currentLocation = Fade.Lerp(cutStPos, cutEdPos, _t, Easing.QuadOut);
			var currentLength = Fade.Lerp(0f, cutLength, _t, Easing.QuadOut);
			execInfo.atkStatus.setNowPos(currentLocation);
			execInfo.skillEffect.ScaleSecondCutByLength(currentLength);
			_BoilingSickle_HitCheck(execInfo);
		}, (0.5f * cutLength / execInfo.MoveLength)));
	}

	/// <summary>
	/// After a pause the shadow scales out, the pose resets and a 0.2 s scale-in starts without
	/// waiting. The attacker then jumps back to its starting position.
	/// </summary>
	private IEnumerator _BoilingSickle_ReturnToRing(BoilingSickleExecutionInfo execInfo) {
		yield return this.WaitForFixedSeconds(0.3f);

		//--- 戻る
		yield return StartCoroutine(execInfo.atkBall.ShadowScaleOut(DEVIL_WAIT_TIME, 0f, 0f, 0f));
		execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
		execInfo.atkBall.SetOffsetRotZ(0f);

		StartCoroutine(execInfo.atkBall.ShadowScaleIn(0.2f, 0f, 0f, 0f));

		var yDiff = execInfo.atkInitialPos.y - execInfo.AtkPos.y;
		// The jump height is 300, plus half the gap when the current y is greater than the start
		// y. For a start y of 0 and a current y of 200, yDiff is -200 and the height is 400.
		execInfo.atkBall.SetCommonJumpTurnTo(execInfo.atkInitialPos, ((yDiff<0f) ? (Mathf.Abs(yDiff)/2f) : 0f) + 300f, 2.5f);

		// Blocks until the attacker has landed before the landing sound plays.
		yield return StartCoroutine(execInfo.atkBall.WaitForConfReady());

		//--- 音
		SoundManagerUI.Instance.PlaySE(SeId.SE_57);
	}

	/// <summary>
	/// Blood objects are matched to targets in hit order. Once bloodList runs out, later targets
	/// get no blood. A target with sizeH 60 gets its blood at offset (-30, 30).
	/// </summary>
	private IEnumerator _BoilingSickle_ApplyDamage(BoilingSickleExecutionInfo execInfo) {
		//--- 出血エフェクト

		var bloodIndex = 0;
		execInfo.targetList.ForEach((id) => {
			if (bloodIndex >= execInfo.bloodList.Count) {
				return;
			}

			var chrStatus = GetChrStatus(id);
			var go = execInfo.bloodList[bloodIndex++];
			go.transform.localPosition = chrStatus.nowpos + new Vector3(-1f, 1f) * chrStatus.sizeH * 0.5f;
			go.transform.localRotation = Quaternion.AngleAxis(-135f, Vector3.forward);
		});

		// The cut lines fade out before the hit stop and blood appear.
		yield return execInfo.skillEffect.StartLineFading(0.3f);

		//---- ヒットストップの設定
		HitStop.Instance.SetHitStop(execInfo.atkId, NIKU_ENUMS.HITTYPE.SKILL);

		//--- 血ほとばしるエフェクトを出して、ダメージ表示
		if (! execInfo.bloodList.IsNullOrEmpty()) {
			SoundManagerUI.Instance.PlaySE(SeId.SE_29);
		}
		execInfo.bloodList.ForEach((go) => {
			go.SetActive(true);
		});

		// Each target's displayed number comes from ACTUAL_SP_UpdateDmage with zero extra
		// arguments. The totalDamage passed to spMobAnaStart was summed earlier from
		// BKUP_SP_UpdateDmage during the hit checks.
		execInfo.targetList.ForEach((id) => {
			int _damage = (int)ACTUAL_SP_UpdateDmage(id, execInfo.atkId, 0, 0);
			SetHitDmagePos(id, execInfo.atkId, _damage, true, false, true);
		});
	}

	/// <summary>
	/// Runs on every frame of both cuts. A target outside the hit rectangle has its hit flags
	/// cleared both ways, so it can be hit again if it overlaps later. The flag set below stops
	/// repeated hits while it stays inside.
	/// </summary>
	private void _BoilingSickle_HitCheck(BoilingSickleExecutionInfo execInfo) {
		G_Ring.ChrList.ForEach((chrStatus) => {

			if (! chrStatus.isTargetChr()) {
				return;
			}

			if (!NikuMath.ChkHitRect(execInfo.atkStatus.nowpos2, execInfo.HitSize, chrStatus.nowpos2, chrStatus.sizeH)) {
				HitManager.clrHit(G_SklUseID, chrStatus.chrid);
				HitManager.clrHit(chrStatus.chrid, G_SklUseID);
				return;
			}

			if (HitManager.chkHit(G_SklUseID, chrStatus.chrid)) {
				return;
			}

			// targetList holds each target only once. The first new target becomes firstHitId,
			// which decides whether the second cut happens and where it is centred.
			if (!execInfo.targetList.Contains(chrStatus.chrid)) {
				execInfo.targetList.Add(chrStatus.chrid);
				_BoilingSickle_AddBlood(execInfo);

				//一撃目の設定
				if (execInfo.firstHitId == -1) {
					execInfo.firstHitId = chrStatus.chrid;
				}
			}

			int _add_damage = 0;
			bool _isWeak = ChkHitWeak(chrStatus.chrid, execInfo.atkId, (int)execInfo.HitSize);
			int _damageByWeakCheck = GetSkillDamageWeakCheck(chrStatus.chrid, _isWeak);	// 属性計算
			Vector2 _hit_pos = NikuMath.GetMedPoint(execInfo.atkStatus.nowpos2, chrStatus.nowpos2);
			_SetSkillHitEffect(G_SklUseID, chrStatus.chrid, _hit_pos, 0.2f, true, _isWeak, execInfo.atkStatus);
			SoundManagerUI.Instance.PlaySE(SeId.SE_21);
			SetCharaPat(chrStatus.chrid, NIKU_ENUMS.DISPPAT.DMAGE);
			HitManager.setHit(execInfo.atkId, chrStatus.chrid, _hit_pos);

			// The first target hit takes MainHitNum hits and every other target takes SubHitNum.
			int damageCount = execInfo.SubHitNum;
			if (execInfo.firstHitId != -1) {
				if (chrStatus.chrid == execInfo.firstHitId) {
					damageCount = execInfo.MainHitNum;
				}
			}

			_add_damage += (int)BKUP_SP_UpdateDmage(chrStatus.chrid, execInfo.atkId, _damageByWeakCheck, damageCount);
			execInfo.totalDamage += _add_damage;
		});
	}

	/// <summary>
	/// Undoes the preparation steps: the attacker's pose and rotation, other characters' effects,
	/// the enemy gauge and idle animation.
	/// </summary>
	private void _BoilingSickle_CleanUp(BoilingSickleExecutionInfo execInfo) {
		execInfo.CleanExecutionInfo();

		SetCharaPat(G_SklUseID, NIKU_ENUMS.DISPPAT.WAIT);
		execInfo.atkBall.SetOffsetRotZ(0f);

		//---- 他キャラエフェクト表示
		_DispSpChrEffectDefaultChrId(true, execInfo.atkId);
		//---- ボスならHPMPはもどす
		if (execInfo.atkStatus.isMyClientEnemy) {
			execInfo.atkLife.SetGuageDispON();
		}
		execInfo.atkBall.ChgChrIdleON();
	}

	#endregion

	#region FaceFlash

	public void PhaseFaceFlash1Start()
	{
		_PhaseFaceFlash1Start();
	}

	/// <summary>
	/// The arrow area scales with the skill rank's radius divided by 300, so a radius of 450 gives
	/// a scale of 1.5. The 90 matches the ±45° cone used for hits.
	/// </summary>
	public void FaceFlash1SkillArrow(bool _firstFlag)
	{
		int rank = StageDataManager.Instance.GetCharaSkillRank1(G_Ring.G_PhaseID);
		var radius = FaceFlash1Info.RankAttackAreaRadiusDict[rank];
		_InputAreaScale(_firstFlag, 90f, radius/300f);
	}

	/// <summary>
	/// The skill direction is fixed from the arrow angle when the skill starts.
	/// </summary>
	private void _PhaseFaceFlash1Start()
	{
		var execInfo = new FaceFlash1Info();
		execInfo.Initialize(G_SklUseID);
		StartSP(NIKU_ENUMS.SP_STARTMODE.MODEALL, true);
		execInfo.atkStatus.setSklDir(ArrowVector.GetAngle());
		execInfo.atkStatus.setSklPow(1.0);
		SetPhaseSts(PHASE_STS.SKLEXECWAIT);
		StartCoroutine(PhaseSPFaceFlash1(execInfo));
	}

	/// <summary>
	/// The flash is shown, held for a 2.5 s charge, hidden, then followed by a 0.5 s pause before
	/// the cone is resolved.
	/// </summary>
	private IEnumerator PhaseSPFaceFlash1(FaceFlash1Info execInfo)
	{
		execInfo.atkBall.BackFireOFF();
		execInfo.atkBall.SetOffsetRotZ(ArrowVector.GetAngle() + 90f);
		execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.ATACK);
		yield return YieldInstructionCache.WaitForFixedUpdate;
		_StartSkillOnomatopoeia(execInfo.atkId, Vector3.up * 120f, false);
		SoundManagerUI.Instance.PlaySE(SeId.SE_85);
		// エフェクト
		FaceFlashShowEffect(execInfo);
		// 溜め待ち
		yield return this.WaitForFixedSeconds(2.5f);
		// エフェクト終了
		FaceFlashHideEffect(execInfo);

		yield return this.WaitForFixedSeconds(0.5f);

		Vector2 _st = execInfo.atkStatus.nowpos2;
		double _angC = execInfo.atkStatus.getSklDir();
		double _angL = 0.0;
		double _angR = 0.0;
		// Brings the centre angle into 0 to 360, takes ±45 for the edges, then folds them into
		// -180 to 180. For a centre of -170: centre 190, left 235 becomes -125, right 145.
		if (_angC < 0.0) {
			_angC += 360.0;
		}
		_angL = _angC + 45.0;
		_angL %= 360.0;
		_angR = _angC - 45.0;
		_angR %= 360.0;
		if (_angL > 180.0) {
			_angL -= 360.0;
		}
		if (_angR > 180.0) {
			_angR -= 360.0;
		}
		// Each edge becomes a far point 18300 units from the attacker, so the two edges act as
		// lines through _st for the side tests.
		Vector2 _edL = new Vector2(
			(float)(Math.Cos(_angL / 180.0 * Math.PI) * 18300.0) + _st.x,
			(float)(Math.Sin(_angL / 180.0 * Math.PI) * 18300.0) + _st.y);
		Vector2 _edR = new Vector2(
			(float)(Math.Cos(_angR / 180.0 * Math.PI) * 18300.0) + _st.x,
			(float)(Math.Sin(_angR / 180.0 * Math.PI) * 18300.0) + _st.y);

		// Checks the first 20 entries of ChrList. A character must be within the area radius plus
		// its own size, and pass both side tests: ChkSide > 0 against the left edge or < 0 against
		// the right edge puts it outside the cone.
		for (int ii = 0; ii < 20; ii++) {
			ChrStatus targetStatus = G_Ring.ChrList[ii];
			// 距離チェック
			float hitRadius = execInfo.attackAreaRadius + targetStatus.sizeH;
			if (Vector2.Distance(_st, targetStatus.nowpos2) > hitRadius)
				continue;

			if (NikuMath.ChkSide(targetStatus.nowpos, _st, _edL) > 0)
				continue;

			if (NikuMath.ChkSide(targetStatus.nowpos, _st, _edR) < 0)
				continue;

			// Inside the cone, target characters take damage; otherwise living teammates other
			// than the attacker recover recoverHp.
			if (targetStatus.isTargetChr()) {
				FaceFlashDamageEffect(execInfo, targetStatus);
			} else if (IsRecoverTarget(execInfo, targetStatus)) {
				CommonChrRecover(targetStatus, execInfo.recoverHp);
			}
		}

		//---- ダメージ実行
		yield return StartCoroutine(spMobAnaStart(execInfo.totalDamage));

		execInfo.atkBall.SetOffsetRotZ(0f);
		execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
		SetPhaseSts(PHASE_STS.TURNEND);
	}

	public bool IsRecoverTarget(SpAttackVar1vsNone execInfo, ChrStatus targetStatus) {
		return (execInfo.atkStatus.chrid != targetStatus.chrid) &&
				(execInfo.atkStatus.team == targetStatus.team) && targetStatus.chkAliveChara();
	}

	/// <summary>
	/// FaceFlash1 uses the plain damage update, while any other skill type reaching here uses the
	/// variant with extra status. Each hit adds to totalDamage and knocks the target back.
	/// </summary>
	private void FaceFlashDamageEffect(FaceFlash1Info execInfo, ChrStatus targetStatus)
	{
		SoundManagerUI.Instance.PlaySE(SeId.SE_33);
		Vector2 _target_pos = targetStatus.nowpos;
		int _damage = (int)GetSkillDmage(targetStatus.chrid);
		_SetSkillHitEffect(G_Ring.G_PhaseID, targetStatus.chrid, _target_pos, 0.2f, false, false, execInfo.atkStatus);
		int _phase_damage;
		if (G_SkillType1 == SpecialData.Type.FaceFlash1) {
			_phase_damage = (int)ACTUAL_SP_UpdateDmage(targetStatus.chrid, G_Ring.G_PhaseID, _damage, -1);
		} else {
			_phase_damage = (int)ACTUAL_SP_UpdateDamageWithAddStatus(targetStatus.chrid, G_Ring.G_PhaseID, _damage, -1);
		}

		SetHitDmagePos(targetStatus.chrid, G_Ring.G_PhaseID, _phase_damage, false, false, true);
		execInfo.totalDamage += _phase_damage;
		targetStatus.chrBall.SetKnockBack();
	}

	/// <summary>
	/// The effect is parented beside the head transform, and its scale is divided by chrScale to
	/// cancel the character's scale; a chrScale of 2 gives 0.5.
	/// </summary>
	private void FaceFlashShowEffect(FaceFlash1Info _execInfo)
	{
		GameObject _effectPref = _GetSpEffectPrefab(1);
		GameObject _effect = Instantiate(_effectPref);
		if (_effect) {
			NGUITools.SetLayer(_effect, _execInfo.atkBall.gameObject.layer);
			_effect.SetParent(_execInfo.atkBall.G_BallHeadTrn.parent);
			_effect.transform.Identify();
			_effect.transform.localScale = Vector3.one / _execInfo.atkStatus.chrScale;
			_execInfo.flashEffect = _effect.SafeGetComponent<FaceFlashEffect>();
			StartCoroutine(_execInfo.flashEffect.StartFlash(_execInfo));
		}
	}

	private void FaceFlashHideEffect(FaceFlash1Info _execInfo)
	{
		// flashEffect is checked because FaceFlashShowEffect sets it only when instantiation
		// succeeded.
		if (_execInfo.flashEffect) {
			StartCoroutine(_execInfo.flashEffect.FinishFlash());
		}
	}
	#endregion FaceFlash

	#region SwordBomber

	public void PhaseSwordBomberStart()
	{
		_PhaseSwordBomberStart();
	}

	/// <summary>
	/// The attacker moves at 1.5 times the base speed along the arrow angle, with the sprite
	/// rotated a further 90° to face that way.
	/// </summary>
	private void _PhaseSwordBomberStart()
	{
		var execInfo = new SwordBomberInfo();
		execInfo.Initialize(G_SklUseID);
		StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VSALL, false);

		float _angle = ArrowVector.GetAngle();
		execInfo.atkStatus.setSklDir(_angle);
		execInfo.atkStatus.setSklPow(1.0);

		double _speed = GetBaseSpd() * 1.5;
		execInfo.atkStatus.setMoveSpd(_speed);
		execInfo.atkStatus.setMoveDir(_angle);

		SetCharaPat(G_Ring.G_PhaseID, NIKU_ENUMS.DISPPAT.ATACK);

		float _ang = (float)execInfo.atkStatus.getMoveDir() + 90f;
		execInfo.atkBall.SetOffsetRotZ(_ang, true);

		SetPhaseSts(PHASE_STS.SKLEXECWAIT);
		StartCoroutine(_PhaseSPSwordBomber(execInfo));
	}

	#endregion SwordBomber

	#endregion Effects

}
