/*
 * Stages two scripted special-attack sequences as fixed-timestep coroutines that move characters,
 * drive effects and apply damage in a set order. The HellExecutionKai steps all read and write one
 * shared HellExecutionKaiInfo. HellExecutionKaiJump starts HellExecutionKaiRcvRot alongside itself
 * and steers it through the info's enemyRotTime and isEnemyRotating fields. The LegSuppression
 * chain builds a LegSuppressionInfo, sets the phase to SKLEXECWAIT, runs its stages one after
 * another, and sets TURNEND only after cleanup. Per-hit damage is added to execInfo.totalDamage so
 * the closing cumulative call can show only the remaining difference.
 */
using System.Collections;
using System.Collections.Generic;
using NORVIRIX;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Beltelio;
using UnityEngine;

public partial class SeqBattle : UIBase
{
	private IEnumerator HellExecutionKaiJump(SeqBattle.HellExecutionKaiInfo _sklInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		UISprite spinSprite = _sklInfo.spinEffect.transform.GetComponentInChildren<UISprite>();
		UnityEngine.Coroutine cr = base.StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
		{
			_sklInfo.enemyRotTime = NikuEase.Lerp(10f, 0.3f, _t, NikuEase.EASING.Linear);
			if (spinSprite != null)
			{
				spinSprite.alpha = NikuEase.Lerp(0f, 1f, _t, NikuEase.EASING.Linear);
			}
		}, 0.8f, false));
		// Must be set before HellExecutionKaiRcvRot starts, or its loop condition fails on the
		// first check and the spin effect is switched off at once.
		_sklInfo.isEnemyRotating = true;
		base.StartCoroutine(this.HellExecutionKaiRcvRot(_sklInfo));
		SoundManagerUI.Instance.PlaySE(SeId.SE_145, 1f);
		// The endless bounce runs until SetBoundFinish after the attacker's 0.1 s dip below.
		this.G_BoundEffect.SetBoundEndless(3.0);
		yield return cr;
		Vector3 stPos = _sklInfo.atkPos;
		Vector3 edPos = _sklInfo.atkPos - Vector3.up * _sklInfo.atkSize;
		yield return base.StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
		{
			_sklInfo.atkStatus.setNowPos(NikuEase.LerpWave(stPos, edPos, _t, NikuEase.EASINGWAVE.LinearWave, 1f, 0f), false);
		}, 0.1f, false));
		this.G_BoundEffect.SetBoundFinish();
		// The current offset is captured before the lerp, so the receiver rises from where it is
		// to JumpHeight rather than jumping there.
		Vector2 stOffsetPos = _sklInfo.rcvBall.GetOffsetPos();
		base.StartCoroutine(_sklInfo.rcvBall.ShadowScaleOut(0.3f, 0f, 0f, 0f, NORVIRIX.Easing.Linear));
		yield return base.StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
		{
			_sklInfo.rcvBall.SetOffsetPos(NikuEase.Lerp(stOffsetPos, SeqBattle.HellExecutionKaiConst.JumpHeight, _t, NikuEase.EASING.SinOut));
			// Keeps the spin effect on the receiver while the offset changes, since
			// HellExecutionKaiRcvRot sets its position only once.
			_sklInfo.spinEffect.localPosition = _sklInfo.rcvPos + (Vector3)_sklInfo.rcvBall.GetOffsetPos();
		}, 0.3f, false));
		yield return this.WaitForFixedSeconds(0.2f);
		_sklInfo.needleEffect.SetActive(false);
		yield return this.CommonOffsetJumpOutOfScreen(_sklInfo.atkStatus);
		// Clearing the flag only after the attacker has left the screen ends the
		// HellExecutionKaiRcvRot loop, which then hides the spin effect.
		_sklInfo.isEnemyRotating = false;
		yield return this.WaitForFixedSeconds(0.2f);
		yield break;
	}

	/// <summary>
	/// Spins the receiver on its offset rotation each fixed step until isEnemyRotating is cleared
	/// or enemyRotTime is not positive. It reads enemyRotTime on every pass, so the ramp in
	/// HellExecutionKaiJump changes its speed while it runs.
	/// </summary>
	private IEnumerator HellExecutionKaiRcvRot(SeqBattle.HellExecutionKaiInfo _sklInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		// One period turns the receiver -1080 degrees, which is three full turns. Example: with
		// enemyRotTime 10 and 1 s elapsed the angle is -108, and the spin effect, at half the
		// angle, shows -54.
		float JumpAngle = -1080f;
		float elapsedTime = 0f;
		_sklInfo.spinEffect.localPosition = _sklInfo.rcvPos + (Vector3)_sklInfo.rcvBall.GetOffsetPos();
		_sklInfo.spinEffect.localScale = new Vector3(_sklInfo.rcvStatus.chrScale, _sklInfo.rcvStatus.chrScale, 1f);
		_sklInfo.spinEffect.SetActive(true);
		while (_sklInfo.isEnemyRotating && _sklInfo.enemyRotTime > 0f)
		{
			float tmpAngle = NikuEase.Lerp(0f, JumpAngle, elapsedTime / _sklInfo.enemyRotTime, NikuEase.EASING.Linear);
			_sklInfo.rcvBall.SetOffsetRotZ(tmpAngle, false);
			_sklInfo.spinEffect.localEulerAngles = Vector3.forward * (tmpAngle * 0.5f);
			yield return YieldInstructionCache.WaitForFixedUpdate;
			elapsedTime += Time.fixedDeltaTime;
			// Elapsed time wraps by one period. The angle therefore restarts from 0, which equals
			// -1080 in three whole turns, so the rotation stays visually continuous.
			if (elapsedTime > _sklInfo.enemyRotTime)
			{
				elapsedTime -= _sklInfo.enemyRotTime;
			}
		}
		_sklInfo.spinEffect.SetActive(false);
		yield break;
	}

	/// <summary>
	/// Begins from the pose HellExecutionKaiJump leaves behind, with the receiver raised to
	/// JumpHeight. The attacker is placed 0.75 of the receiver's size above it, and both drop back
	/// to zero offset together.
	/// </summary>
	private IEnumerator HellExecutionFallDownAttack(SeqBattle.HellExecutionKaiInfo _sklInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		_sklInfo.atkStatus.setNowPos(_sklInfo.rcvInitialPos + Vector3.up * (_sklInfo.rcvSize * 0.75f), false);
		_sklInfo.rcvStatus.setNowPos(_sklInfo.rcvInitialPos, false);
		_sklInfo.atkStatus.clrStatusFlag(268435456uL);
		_sklInfo.rcvStatus.clrStatusFlag(134217728uL);
		// The zoom on the receiver finishes before the attack pose and fall begin.
		yield return base.StartCoroutine(RingCamera.Instance.zoomInFreeCoroutine(_sklInfo.rcvPos.x, _sklInfo.rcvPos.y, 0.25f, true, null));
		_sklInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.ATACK);
		_sklInfo.rcvBall.SetOffsetRotZ(180f, false);
		base.StartCoroutine(_sklInfo.atkBall.ShadowScaleIn(0.3f, 0f, 0f, 0f, NORVIRIX.Easing.Linear));
		base.StartCoroutine(_sklInfo.rcvBall.ShadowScaleIn(0.3f, 0f, 0f, 0f, NORVIRIX.Easing.Linear));
		yield return base.StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
		{
			// One shared offset is applied to both balls so that they land on the same frame.
			Vector2 b = NikuEase.Lerp(SeqBattle.HellExecutionKaiConst.JumpHeight, Vector2.zero, _t, NikuEase.EASING.SinOut);
			_sklInfo.atkBall.SetOffsetPos(b);
			_sklInfo.rcvBall.SetOffsetPos(b);
		}, 0.3f, false));
		SoundManagerUI.Instance.PlaySE(SeId.SE_28, 1f);
		this.G_BoundEffect.SetBoundEx(50.0, 0.1f, false, 15, false);
		this._StartSkillOnomatopoeia(_sklInfo.atkId, 150f, 130f, true, 1f, 1f);
		GimicManager.Instance.SetGimicPrefab(_sklInfo.rcvPos.x, _sklInfo.rcvPos.y, GimicManager.GIMIC_OBJ_ID.CRACK, 5f, 1f, 1f, null);
		this.ShowCommonShockWaveEffect(_sklInfo, _sklInfo.rcvPos, _sklInfo.shockWaveRadius, null, true);
		this.ShockWaveHitCheckAndDamageWithAddStatusVs1(_sklInfo, _sklInfo.rcvPos, _sklInfo.shockWaveRadius, 3, false);
		_sklInfo.rcvStatus.ShowLifeGaugeIfMyClientEnemy();
		// The receiver's skill damage is read before the cumulative update. The popup on the next
		// line then shows only this hit. Example: a prior 300 and a new total of 1000 display 700.
		int tmpDamage = _sklInfo.rcvStatus.getSklDmage();
		_sklInfo.totalDamage = (int)this.ACTUAL_SP_UpdateDamageWithAddStatus(_sklInfo.rcvId, _sklInfo.atkId, _sklInfo.hitDamage, (int)this._GetSkillHitNum(), NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
		this.SetHitDmagePos(_sklInfo.rcvId, _sklInfo.atkId, _sklInfo.totalDamage - tmpDamage, false, false, true);
		this._SetSkillHitEffect(_sklInfo.atkId, _sklInfo.rcvId, _sklInfo.rcvStatus.nowpos, 0.25f, false, _sklInfo.hitWeak, _sklInfo.atkStatus, 1f, 1f, false);
		yield break;
	}

	/// <summary>
	/// Waits 0.3 s, then hops the attacker over 0.2 s to a spot 1.5 receiver sizes beside the
	/// receiver. The hop height follows a wave curve of up to 200 units.
	/// </summary>
	private IEnumerator HellExecutionKaiAtkReturnJump(SeqBattle.HellExecutionKaiInfo _sklInfo)
	{
		yield return this.WaitForFixedSeconds(0.3f);
		Vector3 stPos = _sklInfo.atkPos;
		// The attacker lands to the right when the receiver's x is zero or less, and to the left
		// otherwise. Example: rcvPos.x -200 with rcvSize 100 gives an x of -50.
		Vector3 edPos = _sklInfo.rcvPos + ((_sklInfo.rcvPos.x <= 0f) ? (Vector3.right * _sklInfo.rcvSize * 1.5f) : (Vector3.left * _sklInfo.rcvSize * 1.5f));
		_sklInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
		yield return base.StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
		{
			_sklInfo.atkStatus.setNowPos(NikuEase.Lerp(stPos, edPos, _t, NikuEase.EASING.Linear), false);
			_sklInfo.atkBall.SetOffsetPos(Vector2.up * NikuEase.LerpWave(0f, 200f, _t, NikuEase.EASINGWAVE.SinOutInWave, 1f, 0f));
		}, 0.2f, false));
		yield break;
	}

	/// <summary>
	/// Each id indexes both G_Ring.ChrList and G_ChrBall. True restores the boss fire, life gauge,
	/// idle motion and back fire, and false hides or stops the same four.
	/// </summary>
	private void HellExecutionKaiAllEffectsOnOff(bool _b, params int[] _ids)
	{
		foreach (int i in _ids)
		{
			ChrStatus cs = this.G_Ring.ChrList[i];
			ChrBall cb = this.G_ChrBall[i];
			cb._DispBossFire(_b);
			if (_b)
			{
				cs.ShowLifeGaugeIfMyClientEnemy();
				cb.ChgChrIdleON();
				cb.BackFireReStart();
			}
			else
			{
				cs.HideLifeGaugeIfMyClientEnemy();
				cb.ChgChrIdleOFF();
				cb.BackFireStop();
			}
		}
	}

	/// <summary>
	/// Public entry point that starts the leg suppression phase.
	/// </summary>
	public void PhaseLegSuppressionStart()
	{
		this._PhaseSP_LegSuppression_Start();
	}

	/// <summary>
	/// Public entry point that passes the first-call flag through to the target arrow update.
	/// </summary>
	public void LegSuppressionSkillArrow(bool _firstFlag)
	{
		this._UpdateTagergetArrow(_firstFlag);
	}

	private void _PhaseSP_LegSuppression_Start()
	{
		SeqBattle.LegSuppressionInfo legSuppression = new SeqBattle.LegSuppressionInfo();
		this._LegSuppression_Preparation(legSuppression);
		// The phase is set to SKLEXECWAIT before the coroutine starts, and the coroutine sets
		// TURNEND when it finishes.
		this.SetPhaseSts(SeqBattle.PHASE_STS.SKLEXECWAIT);
		base.StartCoroutine(this._PhaseSP_LegSuppression(legSuppression));
	}

	private IEnumerator _PhaseSP_LegSuppression(SeqBattle.LegSuppressionInfo execInfo)
	{
		yield return new WaitForFixedUpdate();
		yield return base.StartCoroutine(this._LegSuppression_ToTarget(execInfo));
		yield return base.StartCoroutine(this._LegSuppression_GetInPosition(execInfo));
		execInfo.skillEfc.SetActive(true);
		SoundManagerUI.Instance.PlaySE(SeId.SE_58, 1f);
		// The mirror effect's coroutines are yielded directly, so the mirror appears and then
		// reflects the target before any attack begins.
		yield return execInfo.skillEfc.script.MirrorAppear();
		yield return execInfo.skillEfc.script.ReflectTarget();
		yield return base.StartCoroutine(this._LegSuppression_AttackMirror(execInfo));
		yield return base.StartCoroutine(this._LegSuppression_KaleidoscopeDriller(execInfo));
		// Receives the accumulated total, which the driller stage replaces with the final
		// cumulative damage.
		yield return base.StartCoroutine(this.spMobAnaStart(execInfo.totalDamage));
		this._LegSuppression_CleanUp(execInfo);
		this.SetPhaseSts(SeqBattle.PHASE_STS.TURNEND);
		yield break;
	}

	/// <summary>
	/// Builds every effect the later stages switch on, so it must run before
	/// _PhaseSP_LegSuppression starts.
	/// </summary>
	private void _LegSuppression_Preparation(SeqBattle.LegSuppressionInfo execInfo)
	{
		execInfo.Initialize(this.G_SklUseID, this.G_SklHitID);
		execInfo.skillEfc = new SeqBattle.SpSkillEffect<SugataKagami>(this.G_Transform.FindChild("LayerMove/LayerTOP/R3500").gameObject, SeqBattle.SpSkillEffectPrefabType.Main, null, null, null);
		// The mirror is given the receiver as its copy source, which CopyTarget uses on each
		// mirror hit.
		execInfo.skillEfc.script.SetCopyTarget(execInfo.rcvStatus);
		execInfo.drillEfc = new SeqBattle.SpSkillEffect<GameObject>(execInfo.atkBall.G_TransChrBase.gameObject, SeqBattle.SpSkillEffectPrefabType.Other, "Drill", null, null);
		execInfo.scatterEfc = new SeqBattle.SpSkillEffect<GameObject>(BulletManager.Instance.gameObject, SeqBattle.SpSkillEffectPrefabType.Other, "Scatter", null, null);
		execInfo.scatterEfc.localPosition = NIKU.RING_CENTER_POS3;
		execInfo.whiteoutEff = new SeqBattle.SpSkillEffect<ColorObject>(ParticleEffect.Instance.gameObject, SeqBattle.SpSkillEffectPrefabType.Common, "WhiteOut", null, null);
		// Alpha starts at zero so the whiteout stays invisible when activated, until ChangeAlpha
		// fades it in during the driller stage.
		execInfo.whiteoutEff.script.alpha = 0f;
		StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VS1, false);
		execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
		execInfo.atkBall.ChgChrIdleOFF();
		execInfo.atkBall.BackFireStop();
		execInfo.atkBall.SetOffsetRotZ(0f, false);
		execInfo.atkStatus.HideLifeGaugeIfMyClientEnemy();
		execInfo.rcvStatus.HideLifeGaugeIfMyClientEnemy();
		this._DispSpChrEffectDefaultChrId(false, new int[]
		{
			execInfo.atkId,
			execInfo.rcvId
		});
	}

	private IEnumerator _LegSuppression_ToTarget(SeqBattle.LegSuppressionInfo execInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		// The attacker stops on the ring-center side of the receiver, short of it by half the sum
		// of both sizeH values. Example: sizes 100 and 120 leave a gap of 110 units between
		// centers.
		Vector2 dirToTarget = ((Vector2)execInfo.RcvPos - NIKU.RING_CENTER_POS2).normalized;
		Vector3 targetPos = execInfo.RcvPos - (Vector3)dirToTarget * (execInfo.atkStatus.sizeH + execInfo.rcvStatus.sizeH) * 0.5f;
		yield return this.CommonOffsetJumpPreliminaryMove(execInfo.atkStatus);
		ChrBall atkBall = execInfo.atkBall;
		Vector3 targetPos2 = targetPos;
		float fAngle = 200f;
		float fMoveWait = 3f;
		float fLandWait = 0f;
		// The turn direction is -2 when the attacker's x is not greater than the receiver's, and 2
		// otherwise.
		int nRot = (execInfo.AtkPos.x <= execInfo.RcvPos.x) ? -2 : 2;
		atkBall.SetCommonJumpTurnTo(targetPos2, fAngle, fMoveWait, fLandWait, nRot);
		yield return base.StartCoroutine(execInfo.atkBall.WaitForConfReady());
		yield return this.WaitForFixedSeconds(0.3f);
		yield break;
	}

	private IEnumerator _LegSuppression_GetInPosition(SeqBattle.LegSuppressionInfo execInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		yield return this.CommonOffsetJumpPreliminaryMove(execInfo.atkStatus);
		SoundManagerUI.Instance.PlaySE(SeId.SE_20, 1f);
		execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
		// First of the small hits. Each one is added to totalDamage, and the final driller call
		// shows only what these hits have not already covered.
		shielded_int dmg = this.BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, execInfo.oneHitDamage, 1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
		execInfo.totalDamage += (int)dmg;
		this.SetHitDmagePos(execInfo.rcvId, execInfo.atkId, (int)dmg, false, false, true);
		this._SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, NikuMath.GetMedPoint(execInfo.AtkPos, execInfo.RcvPos), 0.25f, false, false, execInfo.atkStatus, 1f, 1f, false);
		// Jump target sits down and to the right of ring center, offset by the attacker's sizeH on
		// each axis.
		Vector3 targetPos = NIKU.RING_CENTER_POS3 + (Vector3.down + Vector3.right) * execInfo.atkStatus.sizeH;
		ChrBall atkBall = execInfo.atkBall;
		Vector3 targetPos2 = targetPos;
		float fAngle = 200f;
		float fMoveWait = 3f;
		float fLandWait = 0f;
		int nRot = (execInfo.AtkPos.x <= execInfo.atkStatus.sizeH) ? -2 : 2;
		atkBall.SetCommonJumpTurnTo(targetPos2, fAngle, fMoveWait, fLandWait, nRot);
		Vector2 dirToRing = ((Vector2)execInfo.RcvPos - NIKU.RING_CENTER_POS2).normalized;
		Vector3 rcvPos = execInfo.RcvPos;
		// The receiver is pushed 600 units outward along the line from ring center. The result
		// then goes through ClampPositionAroundRing with the negated receiver sizeH before the
		// BackOut ease runs.
		Vector3 pushPos = execInfo.RcvPos + (Vector3)dirToRing * 600f;
		pushPos = NikuMath.ClampPositionAroundRing(pushPos, dirToRing, rcvPos, -execInfo.rcvStatus.sizeH);
		yield return NORVIRIX.Fade.FloatFade(delegate(float _t)
		{
			execInfo.rcvStatus.nowpos = NikuEase.Lerp(rcvPos, pushPos, _t, NikuEase.EASING.BackOut);
		}, 0.3f, false);
		execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
		execInfo.rcvBall.ChgChrIdleOFF();
		// The push runs while the attacker's jump is in flight; this waits for that jump to
		// settle.
		yield return base.StartCoroutine(execInfo.atkBall.WaitForConfReady());
		yield return this.WaitForFixedSeconds(0.2f);
		yield break;
	}

	private IEnumerator _LegSuppression_AttackMirror(SeqBattle.LegSuppressionInfo execInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		yield return base.StartCoroutine(this._LegSuppression_JumpToAttackPosition(execInfo, false));
		yield return this.WaitForFixedSeconds(0.2f);
		int i = 0;
		// Five mirror strikes are made. Only the first skips the return move, because the jump
		// before the loop already placed the attacker.
		while (i < 5)
		{
			yield return base.StartCoroutine(this._LegSuppression_SingleAttackMirror(execInfo, i == 0));
			i++;
		}
		yield return base.StartCoroutine(this._LegSuppression_JumpToAttackPosition(execInfo, true));
		yield return this.WaitForFixedSeconds(0.2f);
		yield break;
	}

	private IEnumerator _LegSuppression_JumpToAttackPosition(SeqBattle.LegSuppressionInfo execInfo, bool _isDriller = false)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		execInfo.atkBall.SetOffsetRotZ(0f, false);
		execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
		execInfo.atkBall.ChgChrIdleOFF();
		// Mirror strikes start 50 plus sizeH below ring center, while the driller start is a fixed
		// 250 below it.
		Vector3 targetPos = NIKU.RING_CENTER_POS3 + Vector3.down * (_isDriller ? 250f : (50f + execInfo.atkStatus.sizeH));
		ChrBall atkBall = execInfo.atkBall;
		Vector3 targetPos2 = targetPos;
		float fAngle = 200f;
		float fMoveWait = 3f;
		float fLandWait = 0f;
		int nRot = (execInfo.AtkPos.x <= 0f) ? -2 : 2;
		atkBall.SetCommonJumpTurnTo(targetPos2, fAngle, fMoveWait, fLandWait, nRot);
		yield return base.StartCoroutine(execInfo.atkBall.WaitForConfReady());
		// After landing, the attacker is flipped 180 degrees into the attack pose used by the
		// strikes.
		execInfo.atkBall.SetOffsetRotZ(180f, false);
		execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.ATACK);
		yield break;
	}

	private IEnumerator _LegSuppression_SingleAttackMirror(SeqBattle.LegSuppressionInfo execInfo, bool _isFirst = false)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		Vector3 curPos = execInfo.AtkPos;
		if (!_isFirst)
		{
			Vector3 targetPos = NIKU.RING_CENTER_POS3 + Vector3.down * (50f + execInfo.atkStatus.sizeH);
			yield return base.StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
			{
				execInfo.atkStatus.nowpos = NikuEase.Lerp(curPos, targetPos, _t, NikuEase.EASING.Linear);
			}, DEVIL_WAIT_TIME, false));
		}
		// The strike point is a random offset around ring center. It uses a random angle and a
		// random length drawn with GetRandFLogic from 360 and from the receiver's sizeH.
		Vector3 attackOffset = Vector3Extensions.GetZRotated(Vector3.right, (float)NikuMath.GetRandFLogic(360f, 0f)) * (float)NikuMath.GetRandFLogic(execInfo.rcvStatus.sizeH, 0f);
		Vector3 attackTarget = NIKU.RING_CENTER_POS3 + attackOffset;
		Vector2 attackDir = ((Vector2)attackTarget - execInfo.atkStatus.nowpos2).normalized;
		// The attacker stops one sizeH short of the strike point, along the approach direction.
		// The ball is turned to that direction plus 90 degrees.
		Vector3 attackMoveTarget = attackTarget - (Vector3)attackDir * execInfo.atkStatus.sizeH;
		execInfo.atkBall.SetOffsetRotZ(90f + attackDir.GetAngleZ(), false);
		curPos = execInfo.AtkPos;
		yield return base.StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
		{
			execInfo.atkStatus.nowpos = NikuEase.Lerp(curPos, attackMoveTarget, _t, NikuEase.EASING.BounceOut);
		}, DEVIL_WAIT_TIME, false));
		SoundManagerUI.Instance.PlaySE(SeId.SE_20, 1f);
		execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
		execInfo.skillEfc.script.CopyTarget();
		shielded_int dmg = this.BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, execInfo.oneHitDamage, 1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
		execInfo.totalDamage += (int)dmg;
		this.SetHitDmagePos(execInfo.rcvId, execInfo.atkId, (int)dmg, false, false, true);
		// Two hit effects are drawn. One is at the real receiver, shifted by the same offset, and
		// one at the mirror strike point at 0.7 scale.
		this._SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, execInfo.RcvPos + attackOffset, 0.25f, false, false, execInfo.atkStatus, 1f, 1f, false);
		execInfo.skillEfc.script.ShowHitCrack(attackTarget);
		this._SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, attackTarget, 0.25f, false, false, execInfo.atkStatus, 0.7f, 0.7f, false);
		this.G_BoundEffect.SetBoundEx(15.0, 0.5f, false, 15, false);
		execInfo.atkBall.SetCharaVibe(1f);
		execInfo.skillEfc.script.StartMirrorShake(4f);
		execInfo.skillEfc.script.Scatter();
		yield return this.WaitForFixedSeconds(0.075f);
		execInfo.atkBall.ClrCharaVibe();
		// The stop is yielded so the mirror settles before the next strike.
		yield return execInfo.skillEfc.script.StopMirrorShake();
		execInfo.skillEfc.script.StopScatter();
		yield break;
	}

	private IEnumerator _LegSuppression_KaleidoscopeDriller(SeqBattle.LegSuppressionInfo execInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		execInfo.drillEfc.SetActive(true);
		this._StartSkillOnomatopoeia(execInfo.atkId, 30f, 50f, false, 1f, 1f);
		yield return this.WaitForFixedSeconds(0.5f);
		Vector3 moveTarget = NIKU.RING_CENTER_POS3 + Vector3.down * 200f;
		Vector3 curPos = execInfo.AtkPos;
		yield return base.StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
		{
			execInfo.atkStatus.nowpos = NikuEase.Lerp(curPos, moveTarget, _t, NikuEase.EASING.Linear);
		}, 0.2f, false));
		// Shake and bounce grow after each of the three rounds: shake goes 15, 20, 25, 30 and
		// bounce goes 4, 5, 6, 7. Each round adds three hits, for nine in all.
		float mirrorShake = 15f;
		execInfo.skillEfc.script.StartMirrorShake(mirrorShake);
		execInfo.atkBall.SetCharaVibe(2.5f);
		float boundValue = 4f;
		this.G_BoundEffect.SetBoundEndless((double)boundValue);
		int i = 0;
		while (i < 3)
		{
			yield return base.StartCoroutine(this._LegSuppression_KaleidoscopePhase1(execInfo, i == 2));
			boundValue += 1f;
			mirrorShake += 5f;
			this.G_BoundEffect.SetBoundValue((double)boundValue);
			execInfo.skillEfc.script.StartMirrorShake(mirrorShake);
			i++;
		}
		yield return this.WaitForFixedSeconds(0.2f);
		execInfo.whiteoutEff.SetActive(true);
		execInfo.whiteoutEff.script.ChangeAlpha(1f, 0.1f, null, EaseType.Linear);
		yield return this.WaitForFixedSeconds(0.1f);
		// The attacker is snapped 100 units up under the whiteout, then eased a further 200 units
		// up while the mirror is hidden.
		curPos = execInfo.AtkPos + Vector3.up * 100f;
		Vector3 targetPos = curPos + Vector3.up * 200f;
		execInfo.atkStatus.nowpos = curPos;
		UnityEngine.Coroutine co = base.StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
		{
			execInfo.atkStatus.nowpos = NikuEase.Lerp(curPos, targetPos, _t, NikuEase.EASING.CubicOut);
		}, 0.3f, false));
		execInfo.skillEfc.SetActive(false);
		execInfo.whiteoutEff.script.ChangeAlpha(0f, 0.2f, null, EaseType.Linear);
		this.G_BoundEffect.SetBoundFinish();
		SoundManagerUI.Instance.PlaySE(SeId.SE_159, 1f);
		execInfo.scatterEfc.SetActive(true);
		execInfo.atkBall.ClrCharaVibe();
		yield return this.WaitForFixedSeconds(0.1f);
		// Half-speed time lasts one unscaled second. The ease is then awaited before normal speed
		// is restored, so the launch plays in slow motion.
		Time.timeScale = 0.5f;
		yield return this.WaitForFixedSecondsIgnoreTimeScale(1f);
		yield return co;
		Time.timeScale = 1f;
		yield return this.WaitForFixedSeconds(0.3f);
		this.G_BoundEffect.SetBoundEx(50.0, 0.5f, true, 15, false);
		SoundManagerUI.Instance.PlaySE(SeId.SE_28, 1f);
		// Cumulative damage is computed over 6 hits, and the popup shows it minus the running
		// total. Example: a total of 1500 and a result of 2400 display 900. totalDamage then holds
		// 2400 for spMobAnaStart.
		shielded_int dmg = this.ACTUAL_SP_UpdateDamageWithAddStatus(execInfo.rcvId, execInfo.atkId, execInfo.oneHitDamage, 6, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
		this.SetHitDmagePos(execInfo.rcvId, execInfo.atkId, (int)dmg - execInfo.totalDamage, false, false, true);
		execInfo.totalDamage = (int)dmg;
		this._SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, execInfo.RcvPos, 0.25f, false, false, execInfo.atkStatus, 1f, 1f, false);
		yield return this.WaitForFixedSeconds(0.5f);
		execInfo.drillEfc.SetActive(false);
		execInfo.atkBall.SetOffsetRotZ(0f, false);
		execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
		execInfo.atkBall.ChgChrIdleOFF();
		execInfo.atkBall.SetWaitJump();
		yield return base.StartCoroutine(execInfo.atkBall.WaitForConfReady());
		yield break;
	}

	/// <summary>
	/// Each round makes three hits 0.15 s apart, then advances the mirror crack. Every round except
	/// the last also lifts the attacker 20 units, so the three rounds rise in steps.
	/// </summary>
	private IEnumerator _LegSuppression_KaleidoscopePhase1(SeqBattle.LegSuppressionInfo execInfo, bool _isLast = false)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		int i = 0;
		while (i < 3)
		{
			execInfo.skillEfc.script.Scatter();
			SoundManagerUI.Instance.PlaySE(SeId.SE_20, 1f);
			shielded_int dmg = this.BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, execInfo.oneHitDamage, 1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
			execInfo.totalDamage += (int)dmg;
			this.SetHitDmagePos(execInfo.rcvId, execInfo.atkId, (int)dmg, false, false, true);
			this._SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, execInfo.RcvPos, 0.25f, false, false, execInfo.atkStatus, 1f, 1f, false);
			yield return this.WaitForFixedSeconds(0.15f);
			execInfo.skillEfc.script.StopScatter();
			i++;
		}
		execInfo.skillEfc.script.ProgressMirrorCrack();
		yield return this.WaitForFixedSeconds(0.3f);
		if (!_isLast)
		{
			Vector3 curPos = execInfo.AtkPos;
			Vector3 targetPos = curPos + Vector3.up * 20f;
			yield return base.StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
			{
				execInfo.atkStatus.nowpos = NikuEase.Lerp(curPos, targetPos, _t, NikuEase.EASING.CubicOut);
			}, 0.1f, false));
		}
		yield break;
	}

	/// <summary>
	/// The receiver is restored only while it is alive, but the attacker's pose, fire, effects,
	/// gauge and idle are always restored.
	/// </summary>
	private void _LegSuppression_CleanUp(SeqBattle.LegSuppressionInfo execInfo)
	{
		execInfo.CleanExecutionInfo();
		if (execInfo.rcvStatus.isEnemyAlive)
		{
			execInfo.rcvBall.SetOffsetRotZ(0f, false);
			execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
			execInfo.rcvBall.ChgChrIdleON();
			execInfo.rcvStatus.ShowLifeGaugeIfMyClientEnemy();
			this._DispSpChrEffectDefaultChrId(true, new int[]
			{
				execInfo.rcvId
			});
		}
		execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
		execInfo.atkBall.SetOffsetRotZ(0f, false);
		execInfo.atkBall.BackFireReStart();
		this._DispSpChrEffectDefaultChrId(true, new int[]
		{
			execInfo.atkId
		});
		execInfo.atkStatus.ShowLifeGaugeIfMyClientEnemy();
		execInfo.atkBall.ChgChrIdleON();
	}

	/// <summary>
	/// Starts the drop sequence without setting a phase status here.
	/// </summary>
	public void PhaseSPGyokusaiDrop()
	{
		SeqBattle.GyokusaiDropInfo gyokusaiDrop = new SeqBattle.GyokusaiDropInfo();
		gyokusaiDrop.Initialize(this.G_SklUseID, this.G_SklHitID);
		base.StartCoroutine(this._PhaseSPGyokusaiDrop(gyokusaiDrop));
	}
}
