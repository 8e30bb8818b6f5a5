/*
 * Holds helpers for Lion Finger and the full sequence for Spinning Toe Hold. The Lion Finger
 * methods use a LionFingerInfo object: they apply and show damage to a target, attach and destroy
 * a crow effect on the attacker, and add slash effects on targets that a single call later
 * destroys. Spinning Toe Hold starts with synchronous preparation and a SKLEXECWAIT phase. A
 * coroutine then zooms in, moves the attacker beside the receiver, slides under them, gets into
 * the hold, plays the cut-in, spins three times, shows the total damage, restores both characters
 * and ends the turn. All of these steps read and write one SpinningToeHoldExecutionData object.
 */
using UnityEngine;
using System;
using System.Collections;
using Niku;
using Niku.Models.Data;
using NORVIRIX;

/// <summary>
/// ライオンフィンガー
/// </summary>
public partial class SeqBattle : UIBase
{
	//================================================================
	//ライオンフィンガー
	//================================================================
	void LionFingerDamageAndBlood(LionFingerInfo _execInfo, int targetId)
	{
		var target = GetChrStatus(targetId);

		GameObject efc = ParticleEffect.Instance.SetEffect(target.nowpos.x, target.nowpos.y, target.chrBall.BallWidget, ParticleEffect.EFCNO.CNT);

		// The raw skill damage is passed through ACTUAL_SP_UpdateDmage. Only what the target has
		// not already had shown (actualDamage minus getSklDmage) is displayed, while the full
		// actual value is added to totalDamage for the final summary.
		var damage = (int)GetSkillDmage(targetId);
		var actualDamage = (int)ACTUAL_SP_UpdateDmage(targetId, _execInfo.atkId, damage);

		_SetSkillHitEffect(_execInfo.atkId, targetId, target.nowpos, 0.25f, false, false, _execInfo.atkStatus);

		var hitShownDamage = target.getSklDmage();
		SetHitDmagePos(targetId, _execInfo.atkId, actualDamage - hitShownDamage);
		_execInfo.totalDamage += actualDamage;
	}

	void LionFingerAttachCrow(LionFingerInfo _execInfo)
	{
		GameObject tmpSkillObj = _GetSpOtherEffectPrefab("Crow", "1");

		GameObject tmpGo =  Instantiate(tmpSkillObj,Vector3.zero,Quaternion.LookRotation(Vector3.forward)) as GameObject;

		if (tmpGo)
		{

			NGUITools.SetLayer(tmpGo, this.gameObject.layer);
			// The crow is parented next to the attacker's head transform so it moves with the
			// ball. The component is stored in crowEffect, which LionFingerHideCrow later
			// destroys, so attach must run before hide.
			tmpGo.SetParent(_execInfo.atkBall.G_BallHeadTrn.parent);
			tmpGo.transform.Identify();
		}

		_execInfo.crowEffect = tmpGo.GetComponent<LionFingerCrowEffect>();
		_execInfo.atkBall.BackFireOFF();
	}

	void LionFingerHideCrow(LionFingerInfo _execInfo)
	{
		Destroy(_execInfo.crowEffect.gameObject);
	}

	void LionFingerShowSlashEffect(LionFingerInfo _execInfo, ChrStatus chrStatus)
	{
		GameObject tmpSkillObj = _GetSpOtherEffectPrefab("Slash", "1");

		GameObject tmpGo =  Instantiate(tmpSkillObj,Vector3.zero,Quaternion.LookRotation(Vector3.forward)) as GameObject;

		if (tmpGo)
		{

			NGUITools.SetLayer(tmpGo, this.gameObject.layer);
			// The slash is attached to the target's ball but scaled by the attacker's chrScale and
			// rotated to the attacker's current Z offset, so it lines up with the strike
			// direction.
			tmpGo.SetParent(chrStatus.chrBall.gameObject.transform);
			tmpGo.transform.Identify();
			tmpGo.transform.localScale = Vector3.one * _execInfo.atkStatus.chrScale;
			tmpGo.transform.localRotation = UnityEngine.Quaternion.Euler(0.0f, 0.0f, _execInfo.atkBall.GetOffsetRotZ());
		}

		var slashEffect = tmpGo.GetComponent<LionFingerSlashEffect>();
		// Every slash created is kept in slashEffectList. LionFingerHideSlashEffects destroys them
		// all and clears the list, so the next round starts empty.
		_execInfo.slashEffectList.Add(slashEffect);
	}

	void LionFingerHideSlashEffects(LionFingerInfo _execInfo)
	{
		_execInfo.slashEffectList.ForEach(aEffect =>{
			Destroy(aEffect.gameObject);
		});
		_execInfo.slashEffectList.Clear();
	}
	//================================================================
	//スピニングトゥホールド
	//================================================================
	/// <summary>
	/// スピニングトゥホールドの開始
	/// </summary>
	public void PhaseSpinningToeHoldStart()
	{
		_PhaseSP_SpinningToeHold_Start();
	}

	private void _PhaseSP_SpinningToeHold_Start()
	{
		// Preparation runs synchronously before the phase becomes SKLEXECWAIT, so the ids, the
		// 1-vs-1 mode and the poses are set before the coroutine's first frame.
		SpinningToeHoldExecutionData execData = new SpinningToeHoldExecutionData();
		_SpinningToeHold_Preparation(execData);

		SetPhaseSts(PHASE_STS.SKLEXECWAIT);

		StartCoroutine(_PhaseSP_SpinningToeHold(execData));
	}

	private IEnumerator _PhaseSP_SpinningToeHold(SpinningToeHoldExecutionData execData)
	{
		// 1フレーム遅らせてズームする
		yield return YieldInstructionCache.WaitForFixedUpdate;
		RingCamera.ZoomINCHR (execData.rcvId, execData.atkId, 0.25f);
		yield return this.WaitForFixedSeconds(0.3f);

		// Each stage is awaited in turn. The spin stage relies on the attacker being placed by the
		// earlier stages, so their order matters.
		yield return StartCoroutine (_SpinningToeHold_SetPosition (execData));
		yield return StartCoroutine (_SpinningToeHold_SlidingTackle (execData));
		yield return this.WaitForFixedSeconds(0.2f);
		yield return StartCoroutine (_SpinningToeHold_GetInHoldPosition (execData));
		// カットイン演出
		yield return StartCoroutine(StartToEndCutinCo());
		yield return StartCoroutine (_SpinningToeHold_Spin (execData));

		yield return StartCoroutine(spMobAnaStart(execData.totalDamage));
		RingCamera.ZoomOUT (0.25f);
		// Cleanup runs after the damage summary and camera zoom-out, and before TURNEND, so
		// characters are restored before the next turn starts.
		_SpinningToeHold_CleanUp (execData);

		SetPhaseSts(PHASE_STS.TURNEND);
	}

	private IEnumerator _SpinningToeHold_ChrVibe(SpinningToeHoldExecutionData execData, float vibeTime)
	{
		execData.rcvBall.SetCharaVibe (0.7f);
		execData.atkBall.SetCharaVibe (0.7f);
		yield return this.WaitForFixedSeconds(vibeTime);
		execData.rcvBall.ClrCharaVibe();
		execData.atkBall.ClrCharaVibe();
	}

	private void _SpinningToeHold_Preparation(SpinningToeHoldExecutionData execData)
	{
		// Loads the attacker and receiver from the current skill-user and skill-hit ids.
		execData.Initialize (G_SklUseID, G_SklHitID);

		StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VS1, false);

		SetCharaPat (execData.atkId, NIKU_ENUMS.DISPPAT.WAIT);
		execData.atkBall.SetOffsetRotZ (0f, false);
		// The attacker's life gauge is hidden only for an enemy on this client. Cleanup shows it
		// again under the same condition.
		if(execData.atkStatus.isMyClientEnemy)
		{
			execData.atkLife.SetGuageDispOFF();
		}
		// Called here with false for the attacker. Cleanup makes the same call with true.
		_DispSpChrEffectDefaultChrId(false, new int[]{execData.atkId});
	}

	private IEnumerator _SpinningToeHold_SetPosition(SpinningToeHoldExecutionData execData)
	{
		SetCharaPat (execData.atkId, NIKU_ENUMS.DISPPAT.ATACK);

		// The target sits beside the receiver, on the side away from the enemy, at a distance of
		// the two sizeH values added together. It is lowered by the receiver's sizeH and raised by
		// the attacker's. Example: enemy on the right, atk sizeH 20, rcv sizeH 30 gives an offset
		// of (−50, −10, 0).
		float startingOffsetValue = execData.atkStatus.sizeH + execData.rcvStatus.sizeH;
		Vector3 startingPosOffset = (execData.IsEnemyOnRight ? Vector3.left : Vector3.right) * startingOffsetValue;
		startingPosOffset += (Vector3.down * execData.rcvStatus.sizeH) + (Vector3.up * execData.atkStatus.sizeH);
		Vector3 startPos = execData.AtkPos;
		Vector3 targetPos = execData.RcvPos + startingPosOffset;
		float angleAtkToTarget = (float)NikuMath.GetPoint2Ang (execData.AtkPos, targetPos);
		// The attacker faces its target during the 0.1-second eased move, then returns to rotation
		// 0 and a non-idle wait pose.
		execData.atkBall.SetOffsetRotZ (angleAtkToTarget + 90f);

		yield return StartCoroutine (
			Fade.FloatFade (
				(_t) => {
					var pos = Fade.Lerp (startPos, targetPos, _t, Easing.QuadOut);
					execData.atkStatus.setNowPos (pos);
				}, 0.1f
			)
		);

		SetCharaPat (execData.atkId, NIKU_ENUMS.DISPPAT.WAIT);
		execData.atkBall.ChgChrIdleOFF ();
		execData.atkBall.SetOffsetRotZ (0f);
	}

	private IEnumerator _SpinningToeHold_SlidingTackle(SpinningToeHoldExecutionData execData)
	{
		System.Collections.Generic.List<Coroutine> coList = new System.Collections.Generic.List<Coroutine>();
		// First a small jump in place, and the tackle waits until the ball reports ready.
		execData.atkBall.SetCommonJumpTo (execData.AtkPos, 70f, 4f);
		yield return StartCoroutine(execData.atkBall.WaitForConfReady());

		Vector3 atkPos = execData.AtkPos;
		Vector3 lowerPosOffset = Vector3.down * execData.atkStatus.sizeH * 0.5f;
		// The slide covers the horizontal gap plus the attacker's sizeH and half the receiver's
		// sizeH, so the attacker ends up past the receiver's center.
		Vector3 tackleHorizontalOffset = (execData.IsEnemyOnRight ? Vector3.right : Vector3.left) * (System.Math.Abs((execData.RcvPos - execData.AtkPos).x) + execData.atkStatus.sizeH + (execData.rcvStatus.sizeH * 0.5f));
		float getDownToWholeMagnification = 4f;

		coList.Add (
			StartCoroutine (
				Fade.FloatFade (
					(_t) => {
						// Lowering runs four times faster than the slide: _t is multiplied by 4,
						// so the drop and the tilt to the lying angle happen early in the
						// 0.2-second move.
						var lowerRatio = Fade.Lerp (0.0f, 1.0f, _t * getDownToWholeMagnification, Easing.QuadIn);
						var currentOffset = (lowerPosOffset * lowerRatio) + (tackleHorizontalOffset * _t);
						execData.atkStatus.setNowPos (atkPos + currentOffset);
						execData.atkBall.SetOffsetRotZ ((execData.IsEnemyOnRight ? 90f : KMO_TURN_ROT) * lowerRatio);
					}, 0.2f
				)
			)
		);

		// After DEVIL_WAIT_TIME the receiver is knocked into the same lying angle while the tackle
		// fade may still be running. Both coroutines are collected in coList and awaited together.
		yield return this.WaitForFixedSeconds(DEVIL_WAIT_TIME);

		SetCharaPat (execData.rcvId, NIKU_ENUMS.DISPPAT.DMAGE);
		execData.rcvBall.ChgChrIdleOFF ();
		execData.rcvBall.SetCommonJumpTurnTo (execData.RcvPos, 70f, 4f, execData.IsEnemyOnRight ? 90f : KMO_TURN_ROT);
		coList.Add (StartCoroutine(execData.rcvBall.WaitForConfReady()));

		yield return this.WaitForCoroutineGroup (coList);
	}

	private IEnumerator _SpinningToeHold_GetInHoldPosition(SpinningToeHoldExecutionData execData)
	{
		Vector3 posOffsetDir = execData.IsEnemyOnRight ? Vector3.right : Vector3.left;
		// The hold position is on the far side of the receiver, beside its center at rcv sizeH
		// plus half the attacker's sizeH. The attacker turns to the opposite lying angle from the
		// tackle.
		Vector3 pos = execData.RcvPos + posOffsetDir * (execData.rcvStatus.sizeH + (execData.atkStatus.sizeH * 0.5f));
		float atkDir = execData.IsEnemyOnRight ? KMO_TURN_ROT : 90f;

		execData.atkBall.SetCommonJumpTurnTo (pos, 70f, 4f, atkDir);
		yield return StartCoroutine(execData.atkBall.WaitForConfReady());

		SetCharaPat (execData.atkId, NIKU_ENUMS.DISPPAT.ATACK);
		execData.atkBall.SetOffsetRotZ (execData.IsEnemyOnRight ? KMO_TURN_ROT : 90f);
		execData.atkStatus.setNowPos (pos);

		SetCharaPat (execData.rcvId, NIKU_ENUMS.DISPPAT.DMAGE);
		execData.rcvBall.ChgChrIdleOFF ();
	}

	private IEnumerator _SpinningToeHold_Spin(SpinningToeHoldExecutionData execData)
	{
		// Runs three spins, each followed by a 0.2-second pause. The finish spin differs from the
		// others only through IsLastSpin.
		for (int i = 0; i < 3; ++i) {
			yield return StartCoroutine (_SpinningToeHold_Spin_Inner(execData));
			yield return this.WaitForFixedSeconds(0.2f);
		}
	}

	private IEnumerator _SpinningToeHold_Spin_Inner(SpinningToeHoldExecutionData execData)
	{
		float currentAngle = execData.IsEnemyOnRight ? KMO_TURN_ROT : 90f;
		// Rotates a full 360 degrees over 0.5 seconds with QuadIn. Each frame the position is set
		// from the point half a sizeH below the center, rotated by the current local rotation, so
		// the attacker turns around that point rather than its own center.
		Vector3 atkOffset = (execData.IsEnemyOnRight ? Vector3.left : Vector3.right) * execData.atkStatus.sizeH * 0.5f;
		Vector3 atkPos = execData.AtkPos;
		yield return StartCoroutine (
			Fade.FloatFade (
				(_t) => {
					var value = Fade.Lerp(0.0f, 360f, _t, Easing.QuadIn);
					execData.atkBall.SetOffsetRotZ(currentAngle + value);
					Vector3 atkLowerOffset = Vector3.down * execData.atkStatus.sizeH * 0.5f;
					atkLowerOffset = execData.atkBall.G_TransChara.localRotation * atkLowerOffset;
					execData.atkStatus.setNowPos(atkPos - atkLowerOffset + atkOffset);
				},0.5f
			)
		);

		if (execData.IsLastSpin) {
			yield return StartCoroutine (_SpinningToeHold_Spin_ApplyFinishDamage (execData));
		} else {
			yield return StartCoroutine (_SpinningToeHold_Spin_ApplyMidDamage (execData));
		}

		// Incremented only after that spin's damage step, so IsLastSpin is evaluated before the
		// count changes.
		++execData.numberOfSpin;
	}

	private IEnumerator _SpinningToeHold_Spin_ApplyMidDamage(SpinningToeHoldExecutionData execData)
	{
		yield return StartCoroutine (_SpinningToeHold_ChrVibe (execData, 0.2f));

		// The hit effect appears at the receiver's foot: 0.8 sizeH below nowpos2, turned by the
		// receiver's rotation. Mid spins only vibrate, show effects and play sound; no damage is
		// applied here.
		Vector2 footOffset = (Vector3.down * execData.rcvStatus.sizeH * 0.8f);
		footOffset = execData.rcvBall.G_TransChara.localRotation * footOffset;
		_SetSkillHitEffect (execData.atkId, execData.rcvId, execData.rcvStatus.nowpos2 + footOffset, 0.2f, false, execData.isHitWeak, execData.atkStatus, 0.3f, 0.3f);

		SoundManagerUI.Instance.PlaySE(SeId.SE_31, 1.0f);
		G_BoundEffect.SetBoundEx(10.0d, 0.2f, false, 15, false);
	}

	private IEnumerator _SpinningToeHold_Spin_ApplyFinishDamage(SpinningToeHoldExecutionData execData)
	{
		yield return this.WaitForFixedSeconds(0.3f);

		System.Collections.Generic.List<Coroutine> coList = new System.Collections.Generic.List<Coroutine>();

		// The 0.5-second vibration and a 20-degree tilt run together. Then a further 30-degree
		// tilt over 0.1 seconds and a 0.2-second pause come before the damage lands.
		coList.Add (StartCoroutine (_SpinningToeHold_ChrVibe (execData, 0.5f)));

		float currentAngle = execData.IsEnemyOnRight ? KMO_TURN_ROT : 90f;
		Vector3 atkOffset = (execData.IsEnemyOnRight ? Vector3.left : Vector3.right) * execData.atkStatus.sizeH * 0.5f;
		Vector3 atkPos = execData.AtkPos;
		coList.Add (StartCoroutine (
				Fade.FloatFade (
					(_t) => {
						var value = Fade.Lerp(0.0f, 20f, _t, Easing.QuadIn);
						execData.atkBall.SetOffsetRotZ(currentAngle + value);
						Vector3 atkLowerOffset = Vector3.down * execData.atkStatus.sizeH * 0.5f;
						atkLowerOffset = execData.atkBall.G_TransChara.localRotation * atkLowerOffset;
						execData.atkStatus.setNowPos(atkPos - atkLowerOffset + atkOffset);
					},0.5f
				)
			)
		);

		yield return this.WaitForCoroutineGroup (coList);

		currentAngle += 20f;
		yield return StartCoroutine (
			Fade.FloatFade (
				(_t) => {
					var value = Fade.Lerp(0.0f, 30f, _t, Easing.QuadIn);
					execData.atkBall.SetOffsetRotZ(currentAngle + value);
					Vector3 atkLowerOffset = Vector3.down * execData.atkStatus.sizeH * 0.5f;
					atkLowerOffset = execData.atkBall.G_TransChara.localRotation * atkLowerOffset;
					execData.atkStatus.setNowPos(atkPos - atkLowerOffset + atkOffset);
				},0.1f
			)
		);
		yield return this.WaitForFixedSeconds(0.2f);

		int damage = 0;
		// Only the SpinningToeHold skill type also applies a speed-down status to the receiver.
		// Other types go through the add-status damage path instead.
		if (this.G_SkillType1 == Niku.Models.Data.SpecialData.Type.SpinningToeHold) {
			_SetSpeedDownStatus (execData.rcvId, 3, 0.1f);
			damage = (int)ACTUAL_SP_UpdateDmage (execData.rcvId, execData.atkId, execData.oneHitDamage);
		} else {
			damage = (int)ACTUAL_SP_UpdateDamageWithAddStatus (execData.rcvId, execData.atkId, execData.oneHitDamage);
		}

		Vector2 footOffset = (Vector3.down * execData.rcvStatus.sizeH * 0.8f);
		footOffset = execData.rcvBall.G_TransChara.localRotation * footOffset;
		_SetSkillHitEffect (execData.atkId, execData.rcvId, execData.rcvStatus.nowpos2 + footOffset, 0.2f, false, execData.isHitWeak, execData.atkStatus, 1f, 1f);

		_StartSkillOnomatopoeia (execData.rcvId, 30f, 50f);
		G_BoundEffect.SetBoundEx(40.0d, 0.4f, false, 15, false);
		SoundManagerUI.Instance.PlaySE(SeId.SE_30, 1.0f);
		HitStop.Instance.SetHitStop(execData.rcvId, NIKU_ENUMS.HITTYPE.SKILL, true);

		// Shows the new damage minus what totalDamage already holds, then stores the new value.
		// Example: a return of 500 with a stored 0 shows 500.
		SetHitDmagePos (execData.rcvId, execData.atkId, damage - execData.totalDamage, true);
		execData.totalDamage = damage;
	}

	private void _SpinningToeHold_CleanUp(SpinningToeHoldExecutionData execData)
	{
		// The receiver's rotation, pose and idle are restored only if it is still alive. These
		// calls use G_SklHitID and G_SklUseID rather than the ids in execData.
		if (execData.rcvStatus.isEnemyAlive) {
			execData.rcvBall.SetOffsetRotZ (0f);
			SetCharaPat (G_SklHitID, NIKU_ENUMS.DISPPAT.WAIT);
			execData.rcvBall.ChgChrIdleON ();
		}

		SetCharaPat (G_SklUseID, NIKU_ENUMS.DISPPAT.WAIT);
		execData.atkBall.SetOffsetRotZ (0f);

		_DispSpChrEffectDefaultChrId(true, new int[]{execData.atkId});
		if (execData.atkStatus.isMyClientEnemy) {
			execData.atkLife.SetGuageDispON();
		}

		execData.atkBall.ChgChrIdleON ();
	}
}
