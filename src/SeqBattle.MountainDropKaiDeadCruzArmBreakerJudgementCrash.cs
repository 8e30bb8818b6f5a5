/*
 * Runs three special moves in battle: a drop from a post that damages every eligible character in
 * range of the main target, a slam onto a post followed by an arm lock against one target, and a
 * lift that carries the attacker and target straight up. Each move builds an execution data object
 * at its start and passes it through its preparation, motion, damage and clean-up steps. The
 * coroutines chain cut-ins, jumps, tweens and fixed-time waits with yield, so each step starts
 * only after the previous one finishes. G_SklUseID and G_SklHitID are read throughout as the
 * attacker and receiver IDs. The Mountain Drop Kai and Dead Cruz coroutines, and the Judgement
 * Crash coroutine, end by setting the phase status to TURNEND.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using NORVIRIX;
using Type = Niku.Models.Data.SpecialData.Type;

public partial class SeqBattle : UIBase
{
	/// <summary>
	/// Starts up the mountain drop kai
	/// </summary>
	void _PhaseSP_MountainDropKai_Start()
	{
		// The subtype is chosen by G_SkillType1: GaonRide gets GaonRideExecutionData and anything
		// else gets the base class. Every later step takes the base type, so any difference
		// between the two moves comes only through that object's members.
		MountainDropKaiExecutionData execData;
		if( G_SkillType1 == Type.GaonRide )
		{
			execData = new GaonRideExecutionData();
		}
		else
		{
			execData = new MountainDropKaiExecutionData();
		}

		// Preparation runs before the coroutine starts, so the target list, effect object and
		// invincibility flag are set before the first fixed update.
		_MountainDropKai_Preparation(execData);

		// SKLEXECWAIT holds until the coroutine sets TURNEND as its last step.
		SetPhaseSts(PHASE_STS.SKLEXECWAIT);

		StartCoroutine( _PhaseSP_MountainDropKai(execData) );
	}

	/// <summary>
	/// Performs the mountain drop kai
	/// </summary>
	IEnumerator _PhaseSP_MountainDropKai( MountainDropKaiExecutionData execData )
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		RingCamera.ZoomInFree(execData.targetPostPosition.x, execData.targetPostPosition.y, 0.25f);
		yield return this.WaitForFixedSeconds(0.1f);

		// The cut-in plays only after the attacker has finished jumping to the post.
		yield return StartCoroutine(_MountainDropKai_JumpToPost(execData));

		yield return StartCoroutine( StartToEndCutinCo() );

		RingCamera.ShiftInToChr(G_SklHitID, G_SklUseID, 0.25f);
		yield return this.WaitForFixedSeconds(0.1f);

		// The targets hit are those found during Preparation, so hits depend on positions when the
		// move started, not on positions at landing.
		yield return StartCoroutine( _MountainDropKai_DropToTarget(execData) );

		_MountainDropKai_DropEffect(execData);
		// Damage is applied in the same frame as the landing effect, after the drop jump has
		// finished.
		_MountainDropKai_ApplyDamage(execData);

		// The wait is skipped when there is no effect prefab or it has no AbstractAnimatedObject
		// component.
		if( execData.atkSkillAnim != null ) { yield return execData.atkSkillAnim.WaitForAnimation(); }

		yield return this.WaitForFixedSeconds(0.5f);

		yield return StartCoroutine( _MountainDropKai_Finishing(execData) );

		RingCamera.ZoomOUT(0.25f);

		// Receives the damage that ApplyDamage added up over all hit targets.
		yield return StartCoroutine( spMobAnaStart(execData.totalDamage) );

		// Clean-up runs before TURNEND and removes the invincibility set in Preparation.
		_MountainDropKai_CleanUp(execData);

		SetPhaseSts(PHASE_STS.TURNEND);
	}

	private void _MountainDropKai_Preparation( MountainDropKaiExecutionData execData )
	{
		// This must run first, because the target search, the animation setup and every step after
		// them read atkStatus, rcvStatus and the range and scale values from this object.
		execData.Initialize(G_SklUseID, G_SklHitID);

		_MountainDropKai_GetTargetList(execData);
		_MountainDropKai_PrepareAnimation(execData);

		StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VSALL);

		SetCharaPat(G_SklUseID, NIKU_ENUMS.DISPPAT.WAIT);
		execData.atkStatus.chrBall.SetOffsetRotZ(0f);

		if( execData.atkStatus.isMyClientEnemy )
		{
			execData.atkStatus.chrLife.SetGuageDispOFF();
		}

		// Cleared again at the end of _MountainDropKai_CleanUp.
		execData.atkStatus.setStatusFlag((ulong)NIKU_ENUMS.CHR_STATUS.IS_INVINCIBLE);

		_DispSpChrEffectJump(false, G_SklUseID);

		// IS_OMNIDIRECTIONAL_INVALIDATION is cleared on every character in the ring that is not in
		// rcvTargetList. This flag is not restored in this file.
		var nonRcvCharaStatuses = G_Ring.ChrList.FindAll(chrStatus => !execData.rcvTargetList.Contains(chrStatus));

		nonRcvCharaStatuses.ForEach( chrStatus =>
		{
			chrStatus.clrStatusFlag((ulong)NIKU_ENUMS.CHR_STATUS.IS_OMNIDIRECTIONAL_INVALIDATION);
		});
	}

	private void _MountainDropKai_GetTargetList( MountainDropKaiExecutionData execData )
	{
		// A character is hit when its center's distance from the receiver, minus its sizeH, is at
		// most DamageRange. For example, with a distance of 100, a sizeH of 30 and a range of 80,
		// 70 ≤ 80 counts as a hit, and a value exactly equal to the range also hits. The
		// receiver's own distance is 0, so it is in range as long as it passes both filters.
		float hitRadius = execData.DamageRange;
		Vector2 shockWaveCenter = execData.rcvStatus.nowpos2;

		G_Ring.ChrList.ForEach( chrStatus =>
		{
			// Characters that fail isTargetChr, or that are running a counter, are skipped
			// whatever their distance.
			if( !chrStatus.isTargetChr() ) { return; }
			if( chrStatus.isInCounterExe ) { return; }

			float distanceFromWave = (shockWaveCenter - chrStatus.nowpos2).magnitude - chrStatus.sizeH;

			if( distanceFromWave > hitRadius ) { return; }

			execData.rcvTargetList.Add(chrStatus);
		});
	}

	private void _MountainDropKai_PrepareAnimation( MountainDropKaiExecutionData execData )
	{
		GameObject skillEffect = GetSkillEffect();

		// With no effect prefab, atkSkillObj and atkSkillAnim stay unset, and
		// _MountainDropKai_DropEffect and the wait on atkSkillAnim skip them.
		if( !skillEffect )
		{
			return;
		}

		// The prefab is instantiated at the origin facing forward. If the result is not a
		// GameObject, atkSkillObj is left null and atkSkillAnim is never set.
		if(!(execData.atkSkillObj = Instantiate(skillEffect, Vector2.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject ))
		{ 
			return;
		}

		// The effect takes the attacker ball's layer and is parented to its G_TransChrBase, so it
		// moves with the attacker.
		NGUITools.SetLayer(execData.atkSkillObj, execData.atkStatus.chrBall.gameObject.layer);

		execData.atkSkillObj.transform.parent = execData.atkStatus.chrBall.G_TransChrBase;
		execData.atkSkillObj.transform.Identify();
		// Scale is set after Identify runs on the transform.
		execData.atkSkillObj.transform.localScale = Vector3.one * execData.ScalingFactor;

		execData.atkSkillAnim = execData.atkSkillObj.GetComponent<AbstractAnimatedObject>();
		// Stays hidden until _MountainDropKai_DropEffect activates it at landing.
		execData.atkSkillObj.SetActive(false);
	}

	IEnumerator _MountainDropKai_JumpToPost( MountainDropKaiExecutionData execData )
	{
		// The coroutine resumes only when WaitForConfReady on the attacker's ball completes.
		execData.atkBall.SetCommonJumpTo(execData.targetPostPosition, 150f, 3f);
		yield return StartCoroutine(execData.atkBall.WaitForConfReady());
	}

	IEnumerator _MountainDropKai_DropToTarget( MountainDropKaiExecutionData execData )
	{
		// Post minus receiver points from the receiver to the post. Negating it points along the
		// drop from the post toward the receiver, and the body is rotated by that vector's angle
		// plus 90 degrees.
		Vector2 directionToTarget  = (execData.targetPostPosition - execData.rcvStatus.nowpos2).normalized;
		Vector2 reverseDirectionToTarget = -directionToTarget;

		execData.atkBall.SetOffsetRotZ(reverseDirectionToTarget.GetAngle() + 90f);
		SetCharaPat(G_SklUseID, NIKU_ENUMS.DISPPAT.ATACK);

		execData.atkBall.SetCommonJumpTo(execData.rcvStatus.nowpos2, 200f, 3f);

		// The body scale ramps linearly from 0 to BodyScalingFactor over 0.1 s while the jump
		// runs. For example, at _t = 0.5 it is half of BodyScalingFactor.
		// _MountainDropKai_Finishing resets it to one.
		yield return StartCoroutine( Fade.FloatFade( (_t) =>
		{
			float tempScaleFactor = Fade.Lerp(0f, 1f, _t, Easing.Linear);
			execData.atkBall.SetBodyScale(Vector2.one * tempScaleFactor * execData.BodyScalingFactor);
		}, 0.1f) );

		// The FloatFade takes 0.1 s, so this wait covers the rest of the drop jump.
		yield return StartCoroutine(execData.atkBall.WaitForConfReady());
	}

	private void _MountainDropKai_DropEffect( MountainDropKaiExecutionData execData )
	{
		if( execData.atkSkillObj ) { execData.atkSkillObj.SetActive(true); }
		if( execData.atkSkillAnim != null ) { execData.atkSkillAnim.AnimateForward(); }
		G_BoundEffect.SetBoundEx(60, 0.5f, false, 15, false);
		// The crack is placed at the main receiver's position, not at each hit target.
		GimicManager.Instance.SetGimicPrefab(execData.rcvStatus.nowpos.x, execData.rcvStatus.nowpos.y, GimicManager.GIMIC_OBJ_ID.CRACK, 5f, 1f, 1f);

		HitStop.Instance.SetHitStop(G_SklUseID, NIKU_ENUMS.HITTYPE.SKILL, true);

		SoundManagerUI.Instance.PlaySE(SeId.SE_28);
		_StartSkillOnomatopoeia(G_SklHitID);

		// Only the main receiver gets the damage pose here. Other hit targets only get knockback
		// in _MountainDropKai_ApplyDamage.
		SetCharaPat(G_SklHitID, NIKU_ENUMS.DISPPAT.DMAGE);
	}

	private void _MountainDropKai_ApplyDamage( MountainDropKaiExecutionData execData )
	{
		execData.rcvTargetList.ForEach( chrStatus =>
		{
			// Damage is computed per target. The main receiver is matched by chrid and calls
			// ACTUAL_SP_UpdateDmage without InvolvedHitNumber, while every other hit character
			// passes InvolvedHitNumber. The results are truncated to int.
			int baseSkillDamage = (int)GetSkillDmage(chrStatus.chrid);
			execData.AddBadStatusToHitEnemy(chrStatus.chrBall);

			int realDamage;
			if( chrStatus.chrid == execData.rcvStatus.chrid )
			{
				realDamage = (int)ACTUAL_SP_UpdateDmage(chrStatus.chrid, G_SklUseID, baseSkillDamage);
			}
			else
			{
				realDamage = (int)ACTUAL_SP_UpdateDmage(chrStatus.chrid, G_SklUseID, baseSkillDamage, execData.InvolvedHitNumber);
			}

			_SetSkillHitEffect( execData.atkStatus.chrid, chrStatus.chrid, chrStatus.nowpos2, 0.2f, false, false, execData.atkStatus );

			chrStatus.chrBall.SetKnockBack();

			SetHitDmagePos(chrStatus.chrid, G_SklUseID, realDamage);
			// This running total is what spMobAnaStart receives after the finishing jump.
			execData.totalDamage += realDamage;
		});
	}

	IEnumerator _MountainDropKai_Finishing( MountainDropKaiExecutionData execData )
	{
		SetCharaPat(G_SklUseID, NIKU_ENUMS.DISPPAT.WAIT);
		execData.atkBall.SetOffsetRotZ(0f);
		execData.atkBall.SetBodyScale(Vector2.one);

		// The return point is the attacker's current position plus jumpDirectionFromPost times 140
		// (2 × 70). For example, a direction of (1, 0) lands the attacker 140 units to the right.
		Vector2 returnJumpPosition = execData.atkStatus.nowpos2 + execData.jumpDirectionFromPost * 2f * 70f;
		execData.atkBall.SetCommonJumpTo(returnJumpPosition, 50f, 3f);
		yield return StartCoroutine(execData.atkBall.WaitForConfReady());
	}

	private void _MountainDropKai_CleanUp( MountainDropKaiExecutionData execData )
	{
		execData.CleanExecutionData();

		execData.rcvTargetList.ForEach( chrStatus =>
		{
			// Only targets that are alive and not dead get their rotation and pose reset, so
			// defeated characters keep their state.
			if(!chrStatus.chkDeadChara() && chrStatus.chkAliveChara())
			{
				chrStatus.chrBall.SetOffsetRotZ(0f);
				SetCharaPat(chrStatus.chrid, NIKU_ENUMS.DISPPAT.WAIT);
			}
		});

		SetCharaPat(G_SklUseID, NIKU_ENUMS.DISPPAT.WAIT);
		execData.atkBall.SetOffsetRotZ(0f);

		// Restores the jump effect that _MountainDropKai_Preparation turned off, here for both
		// attacker and receiver.
		_DispSpChrEffectJump(true, G_SklUseID, G_SklHitID);
		if( execData.atkStatus.isMyClientEnemy )
		{
			execData.atkStatus.chrLife.SetGuageDispON();
		}

		execData.atkBall.ChgChrIdleON();
		execData.rcvBall.ChgChrIdleON();
		execData.atkStatus.clrStatusFlag((ulong)NIKU_ENUMS.CHR_STATUS.IS_INVINCIBLE);
	}

	/// <summary>
	/// execute a Dead Cruz with Arm Break
	/// </summary>
	public void PhaseSP_DeadCruzArmBreaker()
	{ StartCoroutine(_PhaseSP_DeadCruzArmBreaker());}

	/// <summary>
	/// Waits one fixed update before creating and filling the execution data.
	/// </summary>
	IEnumerator _PhaseSP_DeadCruzArmBreaker()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		DeadCruzArmBreakerExecutionData execData = new DeadCruzArmBreakerExecutionData();

		_DeadCruzArmBreaker_Preparation(execData);

		yield return StartCoroutine( StartToEndCutinCo() );

		yield return StartCoroutine( _DeadCruzArmBreaker_ChangePriority(true, execData) );

		yield return StartCoroutine( _DeadCruzArmBreaker_BrainBuster(execData) );

		yield return this.WaitForFixedSeconds(0.7f);

		yield return StartCoroutine( _DeadCruzArmBreaker_ArmBreaker(execData) );

		yield return this.WaitForFixedSeconds(0.8f);

		yield return StartCoroutine( _DeadCruzArmBreaker_ReturnToRing(execData) );

		RingCamera.ZoomOUT(0.25f);

		yield return StartCoroutine( spMobAnaStart(execData.totalDamage) );

		yield return StartCoroutine( _DeadCruzArmBreaker_ChangePriority(false, execData) );

		_DeadCruzArmBreaker_CleanUp(execData);

		SetPhaseSts(PHASE_STS.TURNEND);
	}

	void _DeadCruzArmBreaker_Preparation( DeadCruzArmBreakerExecutionData execData )
	{
		// Both IDs are used directly as indices into ChrList.
		execData.initiatorStatus = G_Ring.ChrList[G_SklUseID];
		execData.receiverStatus = G_Ring.ChrList[G_SklHitID];

		execData.initiatorStartingPosition = execData.initiatorStatus.nowpos;
		execData.receiverStartingPosition = execData.receiverStatus.nowpos;
		// totalDamage starts at the receiver's getSklDmage, and _DeadCruzArmBreaker_ApplyDamage
		// later treats this as its baseline.
		execData.totalDamage += execData.receiverStatus.getSklDmage();

		// The target post must be set before _DeadCruzArmBreaker_BrainBuster zooms the camera to
		// targetPostPosition.
		execData.SetTargetPost();
		// Weakness is checked once here, and that result feeds the base damage and both hit
		// effects.
		execData.isWeaknessHit = ChkHitWeak( G_SklHitID, G_SklUseID );
		execData.baseSkillDamage = GetSkillDamageWeakCheck(G_SklHitID, execData.isWeaknessHit);

		StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VS1);

		SetCharaPat(G_SklUseID, NIKU_ENUMS.DISPPAT.WAIT);
		execData.initiatorStatus.chrBall.SetOffsetRotZ(0f);

		_DispSpChrEffectJump(false, G_SklUseID, G_SklHitID);

		execData.initiatorStatus.chrBall.BackFireOFF();

		// Hides gauges now, and _DeadCruzArmBreaker_CleanUp shows them again with the same filter.
		_DeadCruzArmBreaker_SetLifeGaugeVisibility(false, execData);
	}

	/// <summary>
	/// Both branches use the same filter, so a gauge is toggled only for an enemy of this client
	/// that is alive, not dead and has not left at the moment of the call. A character that dies
	/// between hiding and showing keeps a hidden gauge.
	/// </summary>
	private void _DeadCruzArmBreaker_SetLifeGaugeVisibility( bool isOn, DeadCruzArmBreakerExecutionData execData )
	{
		if(isOn)
		{
			execData.ManagedChrStatuses.ForEach((chrSts) =>
			{
				if(chrSts.isMyClientEnemy && chrSts.chkAliveChara() && !chrSts.chkDeadChara() && !chrSts.chkLeaveChara())
				{
					chrSts.chrLife.SetGuageDispON();
				}
			});
		}
		else
		{
			execData.ManagedChrStatuses.ForEach((chrSts) =>
			{
				if(chrSts.isMyClientEnemy && chrSts.chkAliveChara() && !chrSts.chkDeadChara() && !chrSts.chkLeaveChara())
				{
					chrSts.chrLife.SetGuageDispOFF();
				}
			});
		}
	}

	IEnumerator _DeadCruzArmBreaker_ChangePriority( bool isSetInFront, DeadCruzArmBreakerExecutionData execData )
	{
		if (isSetInFront)
		{
			// Sorting is switched off and a frame end passes before the fixed priorities are set,
			// so the initiator at 860 draws above the receiver at 844.
			SortFlag = false;
			yield return YieldInstructionCache.WaitForEndOfFrame;
			// Bring these guys to the front so that the effect is overlapping
			execData.initiatorStatus.chrBall.SetPriority(860);
			execData.receiverStatus.chrBall.SetPriority(844);
		}
		else
		{
			// Turns sorting back on and clears invincibility from both characters.
			SortFlag = true;
			execData.receiverStatus.clrStatusFlag((ulong)NIKU_ENUMS.CHR_STATUS.IS_INVINCIBLE);
			execData.initiatorStatus.clrStatusFlag((ulong)NIKU_ENUMS.CHR_STATUS.IS_INVINCIBLE);
		}

		yield return YieldInstructionCache.WaitForFixedUpdate;
	}

	IEnumerator _DeadCruzArmBreaker_BrainBuster( DeadCruzArmBreakerExecutionData execData )
	{
		// Zoom in
		RingCamera.ZoomInFree(execData.targetPostPosition.x, execData.targetPostPosition.y, 0.25f);

		yield return StartCoroutine(_DeadCruzArmBreaker_BrainBusterPreparation(execData));

		yield return this.WaitForFixedSeconds(0.3f);

		// Slam the opponent
		yield return StartCoroutine(_DeadCruzArmBreaker_BrainBusterToPost(execData));
	}

	IEnumerator _DeadCruzArmBreaker_BrainBusterPreparation( DeadCruzArmBreakerExecutionData execData )
	{
		ChrBall enball = execData.receiverStatus.chrBall;
		ChrBall myball = execData.initiatorStatus.chrBall;
		Vector3 enpos = execData.receiverStatus.nowpos;
		Vector3 mypos = execData.initiatorStatus.nowpos;

		// Start moving the initiator to a position just below the receiver.
		Vector3 initiatorJumpEndPosition = enpos - execData.BrainBusterOffset * Vector3.up * 0.2f;

		myball.SetCommonJump( mypos, initiatorJumpEndPosition, 0f, PB_1ST_JUMP_HEIGHT );
		yield return StartCoroutine( myball.WaitForConfReady() );

		yield return this.WaitForFixedSeconds(0.25f);

		//Chr_Idle_Off.  If you remove it, you will be attacked first at the moment of entering the idle.
		enball.ChgChrIdleOFF();
		Vector3 receiverJumpEndPosition = enpos + execData.BrainBusterOffset * Vector3.up;
		// The receiver turns 180 degrees while jumping up over the initiator.
		enball.SetCommonJumpTurn( enpos, receiverJumpEndPosition, 0f, 8f, 0f, 180f, 0 );

		yield return StartCoroutine( enball.WaitForConfReady() );

		// Hide the target after jumping
		StartCoroutine(enball.ShadowScaleOut(0.2f));
	}

	IEnumerator _DeadCruzArmBreaker_BrainBusterToPost( DeadCruzArmBreakerExecutionData execData )
	{
		// Have the initiator stand a little bit out of the way
		float offset = execData.receiverStatus.sizeH;
		// Moves the initiator sizeH up and sizeH toward the side the enemy faces. For example,
		// with a sizeH of 40 and the enemy facing right, the offset is (40, 40).
		Vector2 initiatorPositionOffset = new Vector2(execData.isEnemyFaceRight ? 1f : -1f, 1f) * offset;

		ChrBall myball = execData.initiatorStatus.chrBall;
		ChrBall enball = execData.receiverStatus.chrBall;

		// Then slam them down onto the target post from the top of the ring
		myball.SetCommonJumpTurnTo(execData.targetPostPosition + initiatorPositionOffset, 200, 4f, execData.isEnemyFaceRight ? 180f : -180f );
		enball.SetCommonJumpTurnTo(execData.targetPostPosition, 200, 4f, execData.isEnemyFaceRight ? -90f : 90f );

		StartCoroutine(myball.ShadowScaleOut(0.15f));

		// Both jumps are awaited before the impact, so effects begin only after the slower one
		// lands.
		yield return StartCoroutine(myball.WaitForConfReady());
		yield return StartCoroutine(enball.WaitForConfReady());

		SetCharaPat(G_SklHitID, NIKU_ENUMS.DISPPAT.DMAGE);

		_SetSkillHitEffect(G_SklUseID, G_SklHitID, execData.receiverStatus.nowpos, 0.25f, false, execData.isWeaknessHit, execData.initiatorStatus);

		Vector2 receiverPosition = execData.receiverStatus.nowpos2;
		Vector2 onomatopePosition = receiverPosition + new Vector2(30f, 50f);

		HitEffectManager.Instance.SetHitEffectPos(HitEffectManager.HIT_TYPE_STS.ONOMATOPE_05, onomatopePosition.x, onomatopePosition.y, 0.5f);

		G_BoundEffect.SetBoundEx(40f, 0.5f, false, 15);

		SoundManagerUI.Instance.PlaySE(SeId.SE_20);

		HitStop.Instance.SetHitStop(G_SklUseID, NIKU_ENUMS.HITTYPE.SKILL, true);
	}

	IEnumerator _DeadCruzArmBreaker_ArmBreaker(DeadCruzArmBreakerExecutionData execData)
	{
		SetCharaPat(G_SklHitID, NIKU_ENUMS.DISPPAT.DMAGE);

		Vector3 initiatorPos = execData.initiatorStatus.nowpos;
		Vector3 receiverPos = execData.receiverStatus.nowpos;

		Vector2 armBreakPositionAdjustment = Vector2.zero;
		// Shifts down for an upper post or up for a lower one, then right if the enemy faces right
		// or left if not. A boss gets no shift, and the result is scaled by 0.7 × sizeH. For
		// example, an upper post, facing right and a sizeH of 50 give (35, -35).
		armBreakPositionAdjustment += (execData.IsTargetUpperPost ? -Vector2.up : Vector2.up);
		armBreakPositionAdjustment += (execData.isEnemyFaceRight ? Vector2.right : -Vector2.right);

		if(execData.receiverStatus.isBoss)
			armBreakPositionAdjustment = Vector2.zero;

		armBreakPositionAdjustment *= execData.receiverStatus.sizeH * 0.7f;

		// Have the Enemy and themselves move apart slightly, making space for a short damage delay
		yield return StartCoroutine( Fade.FloatFade( (_t) =>
		{
			//	initiator
			float tempScaleFactor = Fade.Lerp(0f, 1f, _t, Easing.Linear);
			float tempRotationFactor = Fade.Lerp(0f, execData.InitiatorArmBreakRotation, _t, Easing.Linear);
			
			// On an upper post the initiator moves down. On a lower post it moves sideways, away
			// from the side the receiver moves.
			Vector2 targetOffsetDirection = -1f * Vector2.up;

			if(!execData.IsTargetUpperPost)
			{
				targetOffsetDirection = (execData.isEnemyFaceRight ? -1f : 1f) * Vector2.right;
			}

			targetOffsetDirection *= execData.receiverStatus.sizeH;

			// Positions are set from start points captured before the tween, so each frame places
			// both characters absolutely rather than adding steps. At _t = 1 each has moved its
			// full offset.
			execData.initiatorStatus.setNowPos(initiatorPos + (Vector3)(targetOffsetDirection + armBreakPositionAdjustment) * tempScaleFactor );
			execData.initiatorStatus.chrBall.SetOffsetRotZ(180f + tempRotationFactor);

			//	receiver
			float tempTurnRotationFactor = execData.isEnemyFaceRight ? KMO_TURN_ROT : 90f;
			tempScaleFactor = Fade.Lerp(0f, 1f, _t, Easing.Linear);
			tempRotationFactor = Fade.Lerp(0f, execData.ReceiverArmBreakRotation, _t, Easing.Linear);
			targetOffsetDirection = -1f * Vector2.up;

			if(!execData.IsTargetUpperPost)
			{
				targetOffsetDirection = (execData.isEnemyFaceRight ? 1f : -1f) * Vector2.right;
			}

			targetOffsetDirection *= execData.receiverStatus.sizeH;

			execData.receiverStatus.setNowPos(receiverPos + (Vector3)(targetOffsetDirection + armBreakPositionAdjustment) * tempScaleFactor );
			execData.receiverStatus.chrBall.SetOffsetRotZ(tempTurnRotationFactor + tempRotationFactor);
		}, 0.2f) );

		SetCharaPat(G_SklHitID, NIKU_ENUMS.DISPPAT.DMAGE);

		_SetSkillHitEffect(G_SklUseID, G_SklHitID, NikuMath.GetMedPoint(execData.initiatorStatus.nowpos, execData.receiverStatus.nowpos), 
			0.25f, false, execData.isWeaknessHit, execData.initiatorStatus);

		_StartSkillOnomatopoeia(G_SklHitID);

		SoundManagerUI.Instance.PlaySE(SeId.SE_30);

		HitStop.Instance.SetHitStop(G_SklUseID, NIKU_ENUMS.HITTYPE.SKILL, true);

		// Damage is applied only after the hit effect, sound and hit stop.
		_DeadCruzArmBreaker_ApplyDamage(execData);
	}

	private void _DeadCruzArmBreaker_ApplyDamage( DeadCruzArmBreakerExecutionData execData )
	{
		_SetPowerDownStatus(G_SklHitID, 2, 0.5f);

		int initialDamage = execData.totalDamage;
		// The displayed number is the new total minus the baseline from Preparation. For example,
		// if getSklDmage gave 500 and this returns 800, 300 is shown and spMobAnaStart later
		// receives 800.
		execData.totalDamage = (int)ACTUAL_SP_UpdateDmage(G_SklHitID, G_SklUseID, execData.baseSkillDamage);

		SetHitDmagePos(G_SklHitID, G_SklUseID, execData.totalDamage - initialDamage);
	}

	IEnumerator _DeadCruzArmBreaker_ReturnToRing( DeadCruzArmBreakerExecutionData execData )
	{
		Vector2 backToRingMovement = Vector2.zero;
		backToRingMovement += ((execData.IsTargetUpperPost ? -1f : 1f) * Vector2.up);
		backToRingMovement += ((execData.isEnemyFaceRight ? 1f : -1f) * Vector2.right);
		// The vector is scaled by twice the initiator's sizeH. For example, a lower post, the
		// enemy facing left and a sizeH of 50 give (-100, 100).
		backToRingMovement *= execData.initiatorStatus.sizeH * 2f;

		// The rotation starts where the arm-break tween ended and adds ReceiverReturnRotation over
		// 0.2 s.
		float receiverRotation = (execData.isEnemyFaceRight ? KMO_TURN_ROT : 90f) + execData.ReceiverArmBreakRotation;
		StartCoroutine(execData.initiatorStatus.chrBall.ShadowScaleIn(0.1f));
		StartCoroutine(execData.receiverStatus.chrBall.ShadowScaleIn(0.1f));

		// Begin lifting both players off of the post
		// Have them throw the enemy backwards
		Vector2 initiatorEndPos = execData.initiatorStatus.nowpos2 + backToRingMovement;
		// The initiator moves with a jump, while the receiver is moved by the tween below over the
		// same distance.
		execData.initiatorStatus.chrBall.SetCommonJumpTurnTo(initiatorEndPos, 180f, 3f, 0f, 2);

		SetCharaPat(G_SklHitID, NIKU_ENUMS.DISPPAT.DMAGE);

		execData.receiverStatus.chrBall.ChgChrIdleOFF();

		// Tween the movement, because there doesn't seem to be a good throw straight back function
		Vector2 receiverPos = execData.receiverStatus.nowpos2;

		yield return StartCoroutine( Fade.FloatFade( (_t) =>
		{
			// Movement
			float tempScaleFactor = Fade.Lerp(0f, 1f, _t, Easing.Linear);
			execData.receiverStatus.setNowPos(receiverPos + backToRingMovement * tempScaleFactor );

			// Rotation
			float tempRotationFactor = Fade.Lerp(0f, execData.ReceiverReturnRotation, _t, Easing.Linear);
			execData.receiverStatus.chrBall.SetOffsetRotZ(receiverRotation + tempRotationFactor);
		}, 0.2f) );

		// After the 0.2 s receiver tween, this waits for the initiator's jump to finish.
		yield return StartCoroutine(execData.initiatorStatus.chrBall.WaitForConfReady());
	}

	private void _DeadCruzArmBreaker_CleanUp(DeadCruzArmBreakerExecutionData execData)
	{
		// A defeated receiver keeps its rotation and pose.
		if(!execData.receiverStatus.chkDeadChara() && execData.receiverStatus.chkAliveChara())
		{
			execData.receiverStatus.chrBall.SetOffsetRotZ(0f);
			SetCharaPat(G_SklHitID, NIKU_ENUMS.DISPPAT.WAIT);
		}

		SetCharaPat(G_SklUseID, NIKU_ENUMS.DISPPAT.WAIT);
		execData.initiatorStatus.chrBall.SetOffsetRotZ(0f);

		_DispSpChrEffectJump(true, G_SklUseID, G_SklHitID);
		_DeadCruzArmBreaker_SetLifeGaugeVisibility(true, execData);

		execData.initiatorStatus.chrBall.ChgChrIdleON();
		execData.receiverStatus.chrBall.ChgChrIdleON();
	}

	/// <summary>
	/// execute a Judgement Crash
	/// </summary>
	public void PhaseSP_JudgementCrash()
	{ StartCoroutine(_PhaseSP_JudgementCrash());}

	IEnumerator _PhaseSP_JudgementCrash()
	{
		// Initializing execution info
		G_SklUseID = G_Ring.G_PhaseID;
		JudgementCrashInfo execInfo = new JudgementCrashInfo();
		execInfo.Initialize(G_SklUseID, G_SklHitID);
		execInfo.CheckWeakPointHit();

		// The receiver is moved to the attacker's position plus holdedEnemyOffset before the
		// cut-in plays.
		execInfo.rcvStatus.nowpos = execInfo.atkStatus.nowpos + execInfo.holdedEnemyOffset;

		execInfo.atkBall.ChgChrIdleOFF();
		execInfo.rcvBall.ChgChrIdleOFF();

		// Cut-in
		yield return StartCoroutine( StartToEndCutinCo() );

		// The zoom and SP start happen only after the cut-in ends.
		JudgementCrashStart(execInfo);

		yield return StartCoroutine( JudgementCrashJumpMotion(execInfo) );
		yield return StartCoroutine( JudgementCrashDropMotion(execInfo) );

		// Damage is applied before the mob animation, which receives execInfo.totalDamage.
		JudgementCrashDamage(execInfo);
		yield return StartCoroutine( spMobAnaStart(execInfo.totalDamage) );

		yield return StartCoroutine( JudgementCrashRecoverMotion(execInfo) );

		SetPhaseSts(PHASE_STS.TURNEND);
	}

	void JudgementCrashStart(JudgementCrashInfo _execInfo)
	{
		// Zoom Setting
		RingCamera.ZoomINCHR(G_SklUseID, G_SklUseID, 0.25f);

		// Initializing execution
		StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VS1 , true);

		// Sprite Change
		_execInfo.rcvBall.ClrCounterEffect();

		// Each side's gauge is hidden only if that character is an enemy of this client.
		if( _execInfo.atkStatus.isMyClientEnemy )
		{
			_execInfo.atkLife.SetGuageDispOFF();
		}

		if( _execInfo.rcvStatus.isMyClientEnemy )
		{
			_execInfo.rcvLife.SetGuageDispOFF();
		}
	}

	IEnumerator JudgementCrashJumpMotion(JudgementCrashInfo _execInfo)
	{
		// Shadow deletion production
		_DispSpChrEffectJump(false, _execInfo.atkId, _execInfo.rcvId);

		// To the ring jump (you will need the enemy as well)
		Vector3 atkJumpTop1Pos = Vector3.up * 250f;

		// Both balls get the same offset target 250 units up, so the receiver rises with the
		// attacker.
		_execInfo.atkBall.SetOffsetMoveTo(atkJumpTop1Pos, 5f);
		_execInfo.rcvBall.SetOffsetMoveTo(atkJumpTop1Pos, 5f);

		// Delete shadow of enemy.Enemy has shadow and processes such as dropping are strange
		_execInfo.rcvBall.SetShadowOFF();

		// The shadow fade is not awaited. The coroutine waits on the attacker's movement, then the
		// receiver's.
		StartCoroutine(_execInfo.atkBall.ShadowScaleOut(0.5f, 0.4f, 0.4f, 0.4f, Easing.Linear));
		yield return StartCoroutine(_execInfo.atkBall.WaitForConfReady());
		yield return StartCoroutine(_execInfo.rcvBall.WaitForConfReady());
	}
}
