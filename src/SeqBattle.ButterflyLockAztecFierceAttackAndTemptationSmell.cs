/*
 * Plays three special-skill sequences, ButterflyLock, AztecFierceAttack and TemptationSmell, as
 * chains of Unity coroutines that move and rotate the fighters, play effects and sounds, and apply
 * damage. Each skill keeps its state in a per-skill info object that every step reads and writes.
 * The public entry points and the Main coroutines run the steps one after another, each step
 * finishing before the next starts. Most steps first wait one fixed update, then drive
 * NORVIRIX.Fade.FloatFade callbacks with an easing progress _t to animate positions and angles.
 * Each sequence ends by restoring the characters and effects and setting the next phase status.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Beltelio;
using Random = UnityEngine.Random;
using UnityEngine.UI;

public partial class SeqBattle : UIBase
{
	#region ButterflyLock
	/// <summary>
	/// Creates the after-image effect under the BulletManager object and tints it with the
	/// attacker's hero colour. It returns false when the effect script could not be created, so the
	/// caller can stop the skill early instead of using a null script.
	/// </summary>
	bool ButterflyLockCreateEffect(ButterflyLockInfo _sklInfo)
	{
		_sklInfo.afterImage = new SpSkillEffect<CommonAfterImage>(BulletManager.Instance.gameObject, SeqBattle.SpSkillEffectPrefabType.Common, "AfterImage");
		if (_sklInfo.afterImage.script == null) { return false; }
		_sklInfo.afterImage.script.Initialize(_sklInfo.atkStatus, 0.04f, 0.2f, 0.8f);
		_sklInfo.afterImage.script.RenderQueue = 3600;
		HeroAttribute attribute = RingCashManager.GetCharaAttribute(_sklInfo.atkId, _sklInfo.atkStatus.isBreakOn);
		Color col = NIKU.HeroAttributeColorDic[attribute];
		_sklInfo.afterImage.script.AfterImageColor = col;
		return true;
	}

	/// <summary>
	/// The attacker's ball spins a three-quarter turn and kicks the receiver, then spins back while
	/// the receiver is pushed toward the wall. Damage is applied as the last hit of the skill.
	/// </summary>
	IEnumerator ButterflyLockKickToRope(ButterflyLockInfo _sklInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		float targetAngle = NikuMath.GetPoint2AngF(_sklInfo.atkPos, _sklInfo.rcvPos);
		// The end point is where a line from the receiver, pointing away from the attacker, meets
		// the wall, pulled in by half the receiver's size.
		Vector3 edRcvPos = NikuMath.GetWallHitPos(_sklInfo.rcvPos, targetAngle, _sklInfo.rcvSize * 0.5f);
		float edAngle = _sklInfo.hitLeftFlg ? -270 : 270;

		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
			(_t) => {
				_sklInfo.atkBall.SetOffsetRotZ(NikuEase.Lerp(0, edAngle, _t), false);
			}, 0.2f));

		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_22, 1.0f);
		_sklInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
		_SetSkillHitEffect(_sklInfo.atkId, _sklInfo.rcvId, _sklInfo.rcvPos, 0.25f, false, _sklInfo.isHitWeak, _sklInfo.atkStatus);
		// Passing HIT_COUNT_TYPE.LAST marks this kick as the final hit of the count returned by
		// _GetSkillHitNum.
		var kickDamage = (int)BKUP_SP_UpdateDmage(_sklInfo.rcvId, _sklInfo.atkId, _sklInfo.oneHitSkillDamage, (int)_GetSkillHitNum(), NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
		SetHitDmagePos(_sklInfo.rcvId, _sklInfo.atkId, kickDamage, false, false);

		/// ＫＯ動作
		Vector3 stRcvPos = _sklInfo.rcvPos;
		// This coroutine is started but not awaited, so the 0.25 s knockback runs at the same time
		// as the 0.2 s spin back below; the final yield waits for it to finish.
		Coroutine rcvMoveCo = StartCoroutine(NORVIRIX.Fade.FloatFade(
			(_t) => {
				_sklInfo.rcvStatus.setNowPos(NikuEase.Lerp(stRcvPos, edRcvPos, _t), false);
			}, 0.25f));

		// The spin back starts from ±270 and returns the offset rotation to 0.
		float stAngle = edAngle;
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
			(_t) => {
				_sklInfo.atkBall.SetOffsetRotZ(NikuEase.Lerp(stAngle, 0, _t), false);
			}, 0.2f));

		/// 弾き出された動作、完了待ち
		yield return rcvMoveCo;
	}

	/// <summary>
	/// The attacker leaps to the corner post on the side opposite the receiver, nearest to the
	/// receiver.
	/// </summary>
	IEnumerator ButterflyLockKickJumpToPost(ButterflyLockInfo _sklInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		List<Vector2> rcvFarSidePostList = new List<Vector2>();
		// A receiver at x <= 0, including the centre, counts as the left side, so only the two
		// right posts are candidates; otherwise only the two left posts.
		if (0 >= _sklInfo.rcvPos.x) {
			rcvFarSidePostList.Add(NIKU.PostPosTopRight);
			rcvFarSidePostList.Add(NIKU.PostPosBottomRight);
		}
		else {
			rcvFarSidePostList.Add(NIKU.PostPosTopLeft);
			rcvFarSidePostList.Add(NIKU.PostPosBottomLeft);
		}
		Vector2 nearPostPos = NikuMath.GetNearestPos(_sklInfo.rcvPos, rcvFarSidePostList);
		Vector3 stPos = _sklInfo.atkPos;
		// This is a visual height offset only; the easing wave shapes it over _t, while setNowPos
		// moves the real position.
		Vector2 jumpPos = Vector2.up * 200;

		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
			(_t) => {
				_sklInfo.atkStatus.setNowPos(NikuEase.Lerp(stPos, nearPostPos, _t), false);
				_sklInfo.atkBall.SetOffsetPos(NikuEase.LerpWave(Vector2.zero, jumpPos, _t, NikuEase.EASINGWAVE.QuadOutInWave));
			}, 0.3f));
		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_24, 1.0f);
	}

	/// <summary>
	/// The attacker jumps from its position to a point standDistance beside the receiver, spinning
	/// one and a half turns with the after-image running during the jump.
	/// </summary>
	IEnumerator ButterflyLockJumpToTarget(ButterflyLockInfo _sklInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		_sklInfo.afterImage.SetActive(true);
		_sklInfo.afterImage.script.Play();

		Vector3 stPos = _sklInfo.atkPos;
		// With rcvRingLeftFlg set, the landing spot is to the receiver's right; otherwise to its
		// left.
		Vector3 edPos = _sklInfo.rcvPos + (_sklInfo.rcvRingLeftFlg ? Vector3.right : Vector3.left) * _sklInfo.standDistance;
		Vector2 jumpPos = Vector2.up * 200;
		float edRot = _sklInfo.rcvRingLeftFlg ? -540 : 540;

		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
			(_t) => {
				_sklInfo.atkStatus.setNowPos(NikuEase.Lerp(stPos, edPos, _t), false);
				_sklInfo.atkBall.SetOffsetPos(NikuEase.LerpWave(Vector2.zero, jumpPos, _t, NikuEase.EASINGWAVE.QuadOutInWave));
				_sklInfo.atkBall.SetOffsetRotZ(NikuEase.Lerp(0, edRot, _t), false);
			}, 0.3f));
		// The after-image stops right after landing, and the 0.2 s pause that follows holds the
		// pose.
		_sklInfo.afterImage.script.Stop(false);

		yield return this.WaitForFixedSeconds(0.2f);
	}

	/// <summary>
	/// In the first phase both fighters orbit a moving midpoint, each at half of standDistance. In
	/// the second phase the receiver swings half a circle around the attacker at the full
	/// standDistance.
	/// </summary>
	IEnumerator ButterflyLockRollingAttack(ButterflyLockInfo _sklInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		// Shadows are hidden while the balls are rotated and moved off the ground, and shown again
		// once both phases end.
		_sklInfo.atkBall.SetShadowOFF(); _sklInfo.rcvBall.SetShadowOFF();

		// The orbit centre moves from the pair's midpoint to a point beside the ring centre, on
		// the same side as in the jump step.
		Vector3 stMedPos = NikuMath.GetMedPoint(_sklInfo.atkPos, _sklInfo.rcvPos);
		Vector3 edMedPos = NIKU.RING_CENTER_POS3 + (_sklInfo.rcvRingLeftFlg ? Vector3.right : Vector3.left) * (_sklInfo.atkSize * MIXER_SCA_UP_MOVE);
		float stAtkRot = 180;
		float edAtkRot = stAtkRot + (_sklInfo.rcvRingLeftFlg ? KUMO_ROT_DOWNPC : SD_ROT_RETURNJUMP);
		float edRcvRot = _sklInfo.rcvRingLeftFlg ? KUMO_ROT_DOWNPC : SD_ROT_RETURNJUMP;
		// Each fighter's start angle is measured from the midpoint. Both angles then get the same
		// added turn, so the two stay on opposite sides of the centre.
		float stAtkRevolveRot = NikuMath.GetPoint2AngF(stMedPos, _sklInfo.atkPos);
		float edAtkRevolveRot = stAtkRevolveRot + (_sklInfo.rcvRingLeftFlg ? KUMO_ROT_DOWNPC : SD_ROT_RETURNJUMP);
		float stRcvRevolveRot = NikuMath.GetPoint2AngF(stMedPos, _sklInfo.rcvPos);
		float edRcvRevolveRot = stRcvRevolveRot + (_sklInfo.rcvRingLeftFlg ? KUMO_ROT_DOWNPC : SD_ROT_RETURNJUMP);
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) => {
			_sklInfo.atkBall.SetOffsetRotZ(NikuEase.Lerp(stAtkRot, edAtkRot, _t), false);
			_sklInfo.rcvBall.SetOffsetRotZ(NikuEase.Lerp(0, edRcvRot, _t), false);
			Vector3 mPos = NikuEase.Lerp(stMedPos, edMedPos, _t);
			float aAngle = NikuEase.Lerp(stAtkRevolveRot, edAtkRevolveRot, _t);
			// With radius standDistance / 2 on each side, the two fighters stay about
			// standDistance apart; for example, standDistance 100 puts each 50 from the centre.
			Vector3 aPos = NikuMath.GetAng2Vect(_sklInfo.standDistance / 2, aAngle);
			float dAngle = NikuEase.Lerp(stRcvRevolveRot, edRcvRevolveRot, _t);
			Vector3 dPos = NikuMath.GetAng2Vect(_sklInfo.standDistance / 2, dAngle);
			_sklInfo.atkStatus.setNowPos(mPos + aPos, false);
			_sklInfo.rcvStatus.setNowPos(mPos + dPos, false);
		}, 0.3f));

		edRcvRot = _sklInfo.rcvRingLeftFlg ? 270.0f : -270.0f;
		// Positions are read again here, so the half-circle swing starts from where the first
		// phase left the pair.
		stRcvRevolveRot = NikuMath.GetPoint2AngF(_sklInfo.atkPos, _sklInfo.rcvPos);
		edRcvRevolveRot = stRcvRevolveRot + (_sklInfo.rcvRingLeftFlg ? 180 : -180);
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
			(_t) => {
				_sklInfo.rcvBall.SetOffsetRotZ(NikuEase.Lerp(0, edRcvRot, _t), false);
				float dAngle = NikuEase.Lerp(stRcvRevolveRot, edRcvRevolveRot, _t);
				Vector3 dPos = NikuMath.GetAng2Vect(_sklInfo.standDistance, dAngle);
				// atkPos is read on every callback, so the receiver orbits the attacker's position
				// at that moment.
				_sklInfo.rcvStatus.setNowPos(_sklInfo.atkPos + dPos, false);
			}, 0.2f));
		_sklInfo.atkBall.SetShadowON(); _sklInfo.rcvBall.SetShadowON();

		yield return this.WaitForFixedSeconds(0.2f);
	}

	/// <summary>
	/// The attacker climbs onto the receiver and twists with it for one second under an endless
	/// screen bounce. Then the accumulated skill damage is applied and the bounce is finished.
	/// </summary>
	IEnumerator ButterflyLockUpdateDamage(ButterflyLockInfo _sklInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		Vector3 stPos = _sklInfo.atkPos;
		// The target is half the receiver's size above its centre.
		Vector3 edPos = _sklInfo.rcvPos + Vector3.up * _sklInfo.rcvSize * 0.5f;
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
			(_t) => {
				_sklInfo.atkStatus.setNowPos(NikuEase.Lerp(stPos, edPos, _t), false);
			}, 0.2f));

		// The endless bounce started here is ended by SetBoundFinish after the damage is applied,
		// so both calls must stay paired.
		G_BoundEffect.SetBoundEndless(10);
		_sklInfo.rcvBall.SetCharaVibe(0.5f);

		stPos = _sklInfo.atkPos;
		// The attacker slides past the receiver by one and a half receiver sizes while rolling
		// from 180 by KMO_TURN_ROT or 90.
		edPos = _sklInfo.rcvPos + (_sklInfo.rcvRingLeftFlg ? Vector3.right : Vector3.left) * (_sklInfo.rcvSize * 1.5f);
		float stRot = 180;
		float edRot = stRot + (_sklInfo.rcvRingLeftFlg ? KMO_TURN_ROT : 90);
		float edHeadRot = _sklInfo.rcvRingLeftFlg ? 20 : -20;
		// The attacker's head and body turn in opposite directions by 20 degrees, and the receiver
		// gets the mirror image.
		float edBodyRot = -edHeadRot;
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
			(_t) => {
				_sklInfo.atkStatus.setNowPos(NikuEase.Lerp(stPos, edPos, _t), false);
				_sklInfo.atkBall.SetOffsetRotZ(NikuEase.Lerp(stRot, edRot, _t), false);
				_sklInfo.atkBall.SetHeadOnlyAngle(NikuEase.Lerp(0, edHeadRot, _t));
				_sklInfo.atkBall.SetBodyOnlyAngle(NikuEase.Lerp(0, edBodyRot, _t));
				_sklInfo.rcvBall.SetHeadOnlyAngle(NikuEase.Lerp(0, -edHeadRot, _t));
				_sklInfo.rcvBall.SetBodyOnlyAngle(NikuEase.Lerp(0, -edBodyRot, _t));
			}, 1.0f));

		yield return this.WaitForFixedSeconds(0.7f);
		// The receiver's vibration and head and body rotations are cleared here, while the
		// attacker's are left for the return jump to clear.
		_sklInfo.rcvBall.ClrCharaVibe();
		_sklInfo.rcvBall.ClearHeadTrnRot(); _sklInfo.rcvBall.ClearBodyTrnRot();

		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_30, 1.0f);
		_StartSkillOnomatopoeia(_sklInfo.rcvId, 30, 50);
		_SetSkillHitEffect(_sklInfo.atkId, _sklInfo.rcvId, _sklInfo.rcvPos, 0.25f, false, _sklInfo.isHitWeak, _sklInfo.atkStatus);
		_sklInfo.rcvStatus.ControlLifeGaugeIfMyClientEnemy(true);
		// The damage value stored before the update is subtracted so the popup shows only this
		// hit's increase; for example, 300 before and a total of 1000 shows 700.
		int backUpDamage = _sklInfo.rcvStatus.getSklDmage();
		_sklInfo.totalDamage = (int)ACTUAL_SP_UpdateDamageWithAddStatus(_sklInfo.rcvId, _sklInfo.atkId, _sklInfo.oneHitSkillDamage);
		SetHitDmagePos(_sklInfo.rcvId, _sklInfo.atkId, _sklInfo.totalDamage - backUpDamage, false, false);
		G_BoundEffect.SetBoundFinish();
		yield return this.WaitForFixedSeconds(0.3f);
	}

	/// <summary>
	/// The attacker hops back sideways, continuing its roll from the current rotation so it does
	/// not snap, then clears the rotation once it lands.
	/// </summary>
	IEnumerator ButterflyLockReturnJump(ButterflyLockInfo _sklInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		_sklInfo.atkBall.ClearHeadTrnRot(); _sklInfo.atkBall.ClearBodyTrnRot();
		Vector3 stPos = _sklInfo.atkPos;
		// The hop distance is standDistance scaled by MIXER_SCA_UP_MOVE, in the same direction as
		// the earlier sideways moves.
		Vector3 edPos = stPos + (_sklInfo.rcvRingLeftFlg ? Vector3.right : Vector3.left) * (_sklInfo.standDistance * MIXER_SCA_UP_MOVE);
		Vector2 jumpPos = Vector2.up * _sklInfo.atkSize * 1.5f;
		float stAngle = _sklInfo.atkBall.GetOffsetRotZ();
		float edAngle = stAngle + (_sklInfo.rcvRingLeftFlg ? KMO_TURN_ROT : 90);
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
			(_t) => {
				_sklInfo.atkStatus.setNowPos(NikuEase.Lerp(stPos, edPos, _t), false);
				_sklInfo.atkBall.SetOffsetPos(NikuEase.LerpWave(Vector2.zero, jumpPos, _t, NikuEase.EASINGWAVE.QuadOutInWave));
				_sklInfo.atkBall.SetOffsetRotZ(NikuEase.Lerp(stAngle, edAngle, _t), false);
			}, 0.2f));
		_sklInfo.atkBall.ClearOffsetRotZ();
	}
	#endregion

	#region AztecFierceAttack
	/// <summary>
	/// Starts the sequence without waiting, so the caller returns at once.
	/// </summary>
	public void AztecFierceAttackStart()
	{
		StartCoroutine(AztecFierceAttackMain());
	}
	public void AztecFierceAttackSkillArrow(bool _firstFlag)
	{
		_UpdateTagergetArrow(_firstFlag);
	}

	IEnumerator AztecFierceAttackMain()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		// The info object captures the current skill user and hit IDs and collects totalDamage and
		// the hit list from all the steps.
		AztecFierceAttackInfo spInfo = new AztecFierceAttackInfo(G_SklUseID, G_SklHitID);

		yield return StartCoroutine(AztecFierceAttackSetup(spInfo));
		yield return StartCoroutine(AztecFierceAttackMokutesuma(spInfo));
		yield return StartCoroutine(AztecFierceAttackJumpAttack(spInfo));
		// The mob reaction receives the damage summed by every area hit in the steps above.
		yield return StartCoroutine(spMobAnaStart(spInfo.totalDamage));

		AztecFierceAttackExit(spInfo);
	}

	IEnumerator AztecFierceAttackSetup(AztecFierceAttackInfo _spInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// Both effects are attached to the parent of the attacker's head transform, so they follow
		// the ball. The Mokutesuma step shows them, and Exit destroys them.
		_spInfo.auraEffect = new SpSkillEffect<ParticleSystem>(_spInfo.atkBall.G_BallHeadTrn.parent.gameObject, SpSkillEffectPrefabType.Main);
		_spInfo.explosionEffect = new SpSkillEffect<MokutesumaDefenceAnimation>(_spInfo.atkBall.G_BallHeadTrn.parent.gameObject, SpSkillEffectPrefabType.Other, "Explosion");

		StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VSALL);
		_DispSpChrEffectJump (false, _spInfo.atkId);
		AztecFierceAttackEffect(false, _spInfo.atkId);
		SetPhaseSts(PHASE_STS.SKLEXECWAIT);
	}

	void AztecFierceAttackExit(AztecFierceAttackInfo _spInfo)
	{
		_spInfo.auraEffect.SafeDestroy();
		_spInfo.explosionEffect.SafeDestroy();

		_spInfo.atkBall.ClearOffsetRotZ();
		_spInfo.atkBall.ClrOffsetPos();
		_spInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
		_DispSpChrEffectJump (true, _spInfo.atkId);
		AztecFierceAttackEffect(true, _spInfo.atkId);
		SetPhaseSts(PHASE_STS.TURNEND);
	}

	/// <summary>
	/// Shows or hides the attacker's life gauge, idling, back fire and boss fire together. Setup
	/// calls it with false and Exit with true.
	/// </summary>
	private void AztecFierceAttackEffect(bool _b, int _id)
	{
		var atkStatus = G_Ring.ChrList[_id];
		var atkBall = G_ChrBall[_id];
		atkStatus.ControlLifeGaugeIfMyClientEnemy(_b);
		atkBall.ControlCharacterIdling(_b);
		atkBall.DispBackFire(_b);
		atkBall._DispBossFire(_b);
	}

	IEnumerator AztecFierceAttackMokutesuma(AztecFierceAttackInfo _spInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// The camera zooms in on the attacker and zooms back out at the end of this step, so the
		// zoom-in and zoom-out calls stay paired.
		yield return StartCoroutine(RingCamera.Instance.zoomInChrCoroutine(_spInfo.atkId, _spInfo.atkId, 0.25f));
		yield return this.WaitForFixedSeconds(0.1f);

		_spInfo.atkBall.ClearOffsetRotZ();
		_spInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
		_spInfo.auraEffect.SetActive(true);

		yield return this.WaitForFixedSeconds(0.3f);
		_StartSkillOnomatopoeia(G_Ring.G_PhaseID, 100, 120);
		_spInfo.explosionEffect.SetActive(true);
		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_42, 1.0f);
		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_28, 1.0f);
		G_BoundEffect.SetBoundEx(50, 0.5f, false, 15);

		// The first blast uses MokutesumaHitArea as its radius and a hit count of 10.
		AztecFierceAttackAreaHit(_spInfo, _spInfo.MokutesumaHitArea, 10);

		yield return this.WaitForFixedSeconds(0.5f);

		yield return StartCoroutine(RingCamera.Instance.zoomOutCoroutine(0.25f));
	}

	/// <summary>
	/// Damages every target character within range of the attacker. The range is the radius plus
	/// the target's sizeH; for example, radius 100 and sizeH 40 reach a target 130 away. It adds
	/// each hit's damage to totalDamage and records each character once in hitChrList.
	/// </summary>
	private void AztecFierceAttackAreaHit(AztecFierceAttackInfo _spInfo, float _hitSize, int _hitCount)
	{
		// Only the first 20 entries of ChrList are checked.
		for (int i = 0; i < 20; i++) {
			ChrStatus sp_check = G_Ring.ChrList[i];
			if (!sp_check.isTargetChr()) {
				continue;
			}

			float distance = Vector2.Distance(_spInfo.atkPos, sp_check.nowpos2);
			if (distance <= _hitSize + sp_check.sizeH) {
				_SetSkillHitEffect(_spInfo.atkId, i, sp_check.nowpos, 0.25f, false, false, _spInfo.atkStatus);
				var dmg = (int)BKUP_SP_UpdateDmage(i, _spInfo.atkId, (int)GetSkillDmage(i), _hitCount);
				SetHitDmagePos(i, _spInfo.atkId, dmg, true, false);
				_spInfo.totalDamage += dmg;

				sp_check.chrBall.SetKnockBack();

				// A character hit by several blasts is still listed once, so the final LAST hit in
				// AztecFierceAttackLastHit reaches it only once.
				if (!_spInfo.hitChrList.Contains(sp_check)) {
					_spInfo.hitChrList.Add(sp_check);
				}
			}
		}
	}

	IEnumerator AztecFierceAttackJumpAttack(AztecFierceAttackInfo _spInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// UpdateJumpAttack runs at the start of each iteration, before the post and drop
		// coroutines read isLastAttack and JumpAttackPos from _spInfo.
		foreach (var _JumpInfo in _spInfo.JumpInfoList) {
			_spInfo.UpdateJumpAttack();
			yield return StartCoroutine(AztecFierceAttackJumpPost(_spInfo, _JumpInfo));
			yield return StartCoroutine(_AztecFierceAttackDropAttack(_spInfo, _JumpInfo));
		}
		G_BoundEffect.SetBoundEx(50, 0.5f, false, 15);

		// The final hit runs only after all jumps, for every character any blast has hit.
		AztecFierceAttackLastHit(_spInfo);

		yield return this.WaitForFixedSeconds(KUMO_SPD_WAIT);
	}

	IEnumerator AztecFierceAttackJumpPost(AztecFierceAttackInfo _spInfo, AztecFierceAttackInfo.JumpInfo _jumpInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_58, 1.0f);

		var jumpOffset = Vector2.up * 200;
		var startPos = (Vector2)_spInfo.atkPos;

		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
			(_t) => {
				_spInfo.atkStatus.setNowPos(NikuEase.Lerp(startPos, _jumpInfo.postPos, _t), false);
				_spInfo.atkBall.SetOffsetRotZ(NikuEase.Lerp(_jumpInfo.toPostAngleST, _jumpInfo.toPostAngleED, _t), false);
				_spInfo.atkBall.SetOffsetPos(NikuEase.LerpWave(Vector2.zero, jumpOffset, _t, NikuEase.EASINGWAVE.QuadOutInWave));
			}, 0.3f));

		// Before the last drop the attacker vibrates on the post; earlier jumps only pause for 0.2
		// s.
		if (_spInfo.isLastAttack) {
			yield return StartCoroutine(_spInfo.atkBall.SetCharaVibeTime(0.8f, 0.5f));
		}
		else {
			yield return this.WaitForFixedSeconds(0.2f);
		}
	}

	IEnumerator _AztecFierceAttackDropAttack(AztecFierceAttackInfo _spInfo, AztecFierceAttackInfo.JumpInfo _jumpInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		var jumpOffset = Vector2.up * 250;
		var startPos = (Vector2)_spInfo.atkPos;
		// The drop target comes from JumpAttackPos, which is read once at the start of each drop.
		var endPos = _spInfo.JumpAttackPos;
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
			(_t) => {
				_spInfo.atkStatus.setNowPos(NikuEase.Lerp(startPos, endPos, _t), false);
				_spInfo.atkBall.SetOffsetRotZ(NikuEase.Lerp(_jumpInfo.toRingAngleST, _jumpInfo.toRingAngleED, _t), false);
				_spInfo.atkBall.SetOffsetPos(NikuEase.LerpWave(Vector2.zero, jumpOffset, _t, NikuEase.EASINGWAVE.QuadOutInWave));
			}, 0.4f));

		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_29, 1.0f);
		ShowCommonShockWaveEffect(_spInfo, _spInfo.atkPos, _spInfo.shockWaveRadius);
		AztecFierceAttackAreaHit(_spInfo, _spInfo.shockWaveRadius, 2);
		// Only drops before the last one shake the screen and pause here. The caller shakes after
		// the loop ends.
		if (!_spInfo.isLastAttack) {
			G_BoundEffect.SetBoundEx(40, 0.3f, false, 15);
			yield return this.WaitForFixedSeconds(0.4f);
		}
	}

	/// <summary>
	/// Sends a zero-damage update with HIT_COUNT_TYPE.LAST to each hit character and shows a 0
	/// popup, which closes the skill's hit count for each character.
	/// </summary>
	private void AztecFierceAttackLastHit(AztecFierceAttackInfo _spInfo)
	{
		foreach (var target in _spInfo.hitChrList) {
			var targetid = target.chrid;
			ACTUAL_SP_UpdateDamageWithAddStatus(targetid, _spInfo.atkId, 0, 0, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
			SetHitDmagePos(targetid, _spInfo.atkId, 0, true, false);
		}
	}
	#endregion

	#region TemptationSmell
	public void TemptationSmellSkillArrow(bool _firstFlag)
	{
		_UpdateTagergetArrow(_firstFlag);
	}

	public void PhaseSP_TemptationSmell_Start()
	{
		// The info object is built from the current skill user and hit IDs before the coroutine
		// starts.
		TemptationSmellInfo sp_info = new TemptationSmellInfo(G_SklUseID, G_SklHitID);

		StartCoroutine(_PhaseSP_TemptationSmellMain(sp_info));
	}

	IEnumerator _PhaseSP_TemptationSmellMain(TemptationSmellInfo _sklInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		/// 前準備・演出・エフェクト生成
		if (!TemptationSmell_Preparation(_sklInfo))
		{
			// The exit routine also runs when preparation fails, because preparation has already
			// changed the phase, the SP mode and the effects.
			TemptationSmellExit(_sklInfo);
			yield break;
		}

		/// スタート時のエフェクト、アニメ
		yield return StartCoroutine(TemptationSmellStartEffect(_sklInfo));

		/// 玉に寄ってくる
		yield return StartCoroutine(TemptationSmellRcvToAtttract(_sklInfo));

		/// 疑問符を出す
		yield return StartCoroutine(TemptationSmellDispQuestion(_sklInfo));

		yield return StartCoroutine(StartToEndCutinCo(null, null, null));

		/// ダメージ反映・ダメモブ倒される
		_sklInfo.HatenaEffect.SetActive(false);
		TemptationSmellUpdateDamage(_sklInfo);
		yield return StartCoroutine(TemptationSmellRcvDown(_sklInfo));

		/// モブ固有演出
		yield return StartCoroutine(spMobAnaStart(_sklInfo.totalDamage));

		/// 終了処理
		TemptationSmellExit(_sklInfo);
	}

	/// <summary>
	/// Sets the phase and the one-versus-one SP mode, resets the attacker's pose and idling, and
	/// hides the character effects. It returns false only when creating the skill effect fails,
	/// after all of those changes have already been made.
	/// </summary>
	private bool TemptationSmell_Preparation(TemptationSmellInfo _sklInfo)
	{
		SetPhaseSts(PHASE_STS.SKLEXECWAIT);

		StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VS1);

		_sklInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
		_sklInfo.atkBall.ClearOffsetRotZ();
		_sklInfo.atkBall.ChgChrIdleOFF();

		_DispSpChrEffectJump(false, _sklInfo.atkId, _sklInfo.rcvId);
		TemptationSmellAllEffectsOnOff(false, _sklInfo.atkId, _sklInfo.rcvId);
		if (!TemptationSmellCreateEffect(_sklInfo)) { return false; }

		return true;
	}
	#endregion
}
