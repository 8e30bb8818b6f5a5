/*
 * Runs a two-attacker special move against one target, driven by the _PhaseChoujinRyouchiKeiStart
 * coroutine. It builds a ChoujinRyouchiKeiParames from the two attacker IDs and works out
 * weakness-adjusted damage. It then hides effects and gauges, places the attackers, plays the
 * cut-in and tentacle swing, and handles a down-dead target and the after-action reset before
 * ending the turn. The same params object is passed to every step and is also held in
 * wkChoujinRyouchiKeiParames, because the argument-less hit callbacks SkillHitTask and
 * SkillHitTaskFinish read and write it from there. _ChoujinRyouchiKeiExecMove runs alongside the
 * get-behind step and clears isSubMove, which the get-behind step waits on.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Niku.Models;
using Niku.Models.Data;
using NORVIRIX;

public partial class SeqBattle
{
	public void PhaseChoujinRyouchiKeiStart()
	{
		// The coroutine is started and not awaited, so this returns at once while the sequence
		// runs over later frames.
		StartCoroutine(_PhaseChoujinRyouchiKeiStart());
	}

	public void ChoujinRyouchiKeiSkillArrow(bool _firstFlag)
	{
		_UpdateTagergetArrow(_firstFlag);
	}
	private IEnumerator _PhaseChoujinRyouchiKeiStart()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// When G_SkillType2 reports main, the skill user leads and the tag runner is the sub
		// attacker; otherwise the two roles are swapped.
		var isMain = G_SkillType2.IsMain();
		var mainId = isMain ? G_SklUseID : G_TagRunID;
		var tagId = isMain ? G_TagRunID : G_SklUseID;
		var parames = new ChoujinRyouchiKeiParames(mainId, tagId);

		StartSP(NIKU_ENUMS.SP_STARTMODE.MODE2VS1, true);
		// Damage is computed and the params object is stored in wkChoujinRyouchiKeiParames before
		// the swing, because the hit callbacks read skillDamage and weakHitFlag from that stored
		// object.
		var skillDamage = ChoujinRyouchiKeiWeaknessHit(parames);
		parames.skillDamage = skillDamage;
		wkChoujinRyouchiKeiParames = parames;

		// Passing false hides the special effects and turns the receiver's weak marker off. The
		// matching call with true after the after-action step restores them.
		ChoujinRyouchiKeiDispSpCharaEffect(false, parames);
		yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.1f);
		ChoujinRyouchiKeiDispLifeGuage(false);

		// The three characters are put under special priority control here, and the same IDs are
		// released after the zoom-out.
		ControlSpCharaPriority(true, new int[] {mainId, G_SklHitID, tagId});
		InitCharaPattern(parames);
		// hitTargetDirection must be set before both movement coroutines start, since both read it
		// to choose a side.
		CheckAttackDirection(parames);

		// This runs in parallel and is deliberately not yielded. Its first 0.7 s delay overlaps
		// the get-behind step, which later waits until this coroutine clears isSubMove.
		StartCoroutine(_ChoujinRyouchiKeiExecMove(parames));

		yield return StartCoroutine(_ChoujinRyouchiKeis_GetBehind(parames));

		//演出開始
		yield return StartCoroutine(StartToEndCutinCo());

		yield return StartCoroutine(_SwingTentacle(parames));
		ChoujinRyouchiKeiPriority(parames);

		yield return StartCoroutine(ChoujinRyouchiKeiDeadEnd(parames));
		// damageSum is only written by SkillHitTaskFinish during the swing, so this reads the
		// final total.
		yield return StartCoroutine(spMobAnaStart(wkChoujinRyouchiKeiParames.damageSum));
		RingCamera.ZoomOUT();
		ControlSpCharaPriority(false, new int[] {mainId, tagId, G_SklHitID});

		yield return StartCoroutine(ChoujinRyouchiKeiAfterAction(parames));

		ChoujinRyouchiKeiDispSpCharaEffect(true, parames);

		CleanUpObject(parames);

		// A 0.3 s pause follows cleanup before the phase moves to TURNEND.
		yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.3f);
		SetPhaseSts(PHASE_STS.TURNEND);
	}

	/// <summary>
	/// Runs the weakness check for the hit target, stores the result in weakHitFlag and returns the
	/// damage. SkillHitTask calls it again on each hit, so the flag is overwritten every time.
	/// </summary>
	private int ChoujinRyouchiKeiWeaknessHit(ChoujinRyouchiKeiParames _parames)
	{
		var isWeakHit = ChkHitWeak(G_SklHitID, G_SklUseID, -1, true);
		var skillDamage = GetSkillDamageWeakCheck(G_SklHitID, isWeakHit);
		_parames.weakHitFlag = isWeakHit;
		return skillDamage;
	}

	/// <summary>
	/// A true _flag shows the jump and default effects and sets the receiver's weak marker on;
	/// false hides the effects and sets it off.
	/// </summary>
	private void ChoujinRyouchiKeiDispSpCharaEffect(bool _flag, ChoujinRyouchiKeiParames param)
	{
		_DispSpChrEffectJump(_flag, new int[] {G_SklUseID, G_TagRunID, G_SklHitID});
		_DispSpChrEffectDefault(_flag);
		if (_flag)
		{
			param.rcvMainBall.SetWeakON();
		}
		else
		{
			param.rcvMainBall.SetWeakOFF();
		}
	}

	/// <summary>
	/// The attackers' gauges are toggled only when ChkMyClientEnemy passes for the skill user. The
	/// target's gauge is toggled only when that check passes for the target and the target is still
	/// alive.
	/// </summary>
	private void ChoujinRyouchiKeiDispLifeGuage(bool _flag)
	{
		if (ChkMyClientEnemy(G_SklUseID))
		{
			G_ChrLife[G_SklUseID].SetGaugeDisp(_flag);
			G_ChrLife[G_TagRunID].SetGaugeDisp(_flag);
		}
		if (ChkMyClientEnemy(G_SklHitID) && isChrAlive(G_SklHitID))
		{
			G_ChrLife[G_SklHitID].SetGaugeDisp(_flag);
		}
	}

	/// <summary>
	/// Applies additional-status effects to the base damage and returns that total. The on-screen
	/// number is only the difference from the target's stored skill damage: for example, 1200 after
	/// effects minus a stored 1000 shows 200, while 1200 is returned into damageSum.
	/// </summary>
	private int ChoujinRyouchiKeiDamage(int _skillDamage)
	{
		var afterAddEffectDamage = (int)ACTUAL_SP_UpdateDamageWithAddStatus(G_SklHitID, G_SklUseID, _skillDamage, -1);
		var skillDamage = G_Ring.ChrList[G_SklHitID].getSklDmage();
		SetHitDmagePos(G_SklHitID, G_SklUseID, afterAddEffectDamage - skillDamage);

		return afterAddEffectDamage;
	}
	
	/// <summary>
	/// When the target is down-dead, a status flag is set on the receiver. Only a target outside
	/// the boss slot gets an extra 0.4 s pause.
	/// </summary>
	private IEnumerator ChoujinRyouchiKeiDeadEnd(ChoujinRyouchiKeiParames _parames)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		bool isDeadEnd = false;
		if (isDownDead(G_SklHitID))
		{
			_parames.rcvMainStatus.setStatusFlag(1024ul);
			isDeadEnd = true;
		}
		if (isDeadEnd && RingCashManager.GetBossSlot() != G_SklHitID)
		{
			yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.4f);
		}
	}
	
	private IEnumerator ChoujinRyouchiKeiAfterAction(ChoujinRyouchiKeiParames _parames)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// Only a surviving target jumps back. Its x is clamped so its body stays inside ±300: with
		// sizeH 50, x = 320 becomes 250, and y is kept.
		if (isChrAlive(G_SklHitID))
		{
			var enemySizeH = _parames.rcvMainStatus.sizeH;
			Vector2 startPos = _parames.rcvMainStatus.nowpos;
			var endPosX = Mathf.Clamp(startPos.x, -300f + enemySizeH, 300f - enemySizeH);
			var endPos = new Vector2(endPosX, startPos.y);
			_parames.rcvMainBall.SetCommonMove(startPos, endPos, PB_1ST_JUMP_HEIGHT);

			// Rotations are reset and idle turned back on only after the jump reports ready, so
			// the move is not interrupted.
			yield return StartCoroutine(_parames.rcvMainBall.WaitForConfReady());
			_parames.rcvMainBall.SetOffsetRotZ(0.0f);
			_parames.rcvMainBall.SetHeadOnlyAngle(0.0f);
			_parames.rcvMainBall.SetBodyOnlyAngle(0.0f);

			SetCharaPat(G_SklHitID, NIKU_ENUMS.DISPPAT.WAIT);
			_parames.rcvMainBall.ChgChrIdleON();
		}

		// The attackers' idle and tilt are reset whether or not the target survived.
		_parames.atkMainBall.ChgChrIdleON();
		_parames.atkSubBall.ChgChrIdleON();

		_parames.atkMainBall.SetOffsetRotZ(0.0f);
		_parames.atkSubBall.SetOffsetRotZ(0.0f);
	}

	/// <summary>
	/// Fixed layering for the rest of the sequence: sub attacker 852, receiver 848, main attacker
	/// 844.
	/// </summary>
	private void ChoujinRyouchiKeiPriority(ChoujinRyouchiKeiParames _parames)
	{
		_parames.atkSubBall.SetPriority(852);
		_parames.rcvMainBall.SetPriority(848);
		_parames.atkMainBall.SetPriority(844);
	}
	
	/// <summary>
	/// After one fixed update and 0.7 s (scaled time through WaitForSeconds, unlike the other waits
	/// here), the sub attacker slides 300 units to one side of the receiver. With direction 1 it
	/// goes to the receiver's left: a receiver at (200,0) sends it to (-100,0), and the camera
	/// zooms on the midpoint (50,0).
	/// </summary>
	private IEnumerator _ChoujinRyouchiKeiExecMove(ChoujinRyouchiKeiParames _parames)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		yield return new WaitForSeconds(0.7f);

		var posStartSub = _parames.atkSubStatus.nowpos;
		var posEndSub = Vector3.zero;
		var targetToDistance = 300f;
		if (_parames.hitTargetDirection == 1)
		{
			posEndSub = _parames.rcvMainStatus.nowpos + new Vector3(-targetToDistance, 0.0f, 0.0f);
		}
		else
		{
			posEndSub = _parames.rcvMainStatus.nowpos + new Vector3(+targetToDistance, 0.0f, 0.0f);
		}

		var posCameraZoom = NikuEase.Lerp(posEndSub, _parames.rcvMainStatus.nowpos, NIKU.HALF_F, NikuEase.EASING.Linear);
		RingCamera.ZoomInFree(posCameraZoom.x, posCameraZoom.y);

		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t => {
			var posLerp = NORVIRIX.Fade.Lerp(posStartSub, posEndSub, _t, NORVIRIX.Easing.QuadOut);
			_parames.atkSubStatus.nowpos = posLerp;
		}, 0.3f));

		// Clearing this flag releases the wait loop in _ChoujinRyouchiKeis_GetBehind.
		_parames.isSubMove = false;
	}

	/// <summary>
	/// Moves the main attacker to the receiver's side chosen by hitTargetDirection (right for 1,
	/// left otherwise) and tilts it. If the receiver is near the ring centre, the step then pushes
	/// both characters toward one half of the ring.
	/// </summary>
	private IEnumerator _ChoujinRyouchiKeis_GetBehind(ChoujinRyouchiKeiParames execInfo)
	{
		yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.3f);

		execInfo.IsEnemyOnRight = false;
		if (execInfo.rcvMainStatus.nowpos.x > execInfo.atkMainStatus.nowpos.x)
		{
			execInfo.IsEnemyOnRight = true;
		}
		execInfo.IsEnemyBelow = false;
		if (execInfo.atkMainStatus.nowpos.y > execInfo.rcvMainStatus.nowpos.y)
		{
			execInfo.IsEnemyBelow = true;
		}

		float peekAngle = 0;
		Vector3 moveDir;
		if (execInfo.hitTargetDirection == 1)
		{
			peekAngle = KUMO_ROT_MOVERT2Z;
			moveDir = Vector3.right;
		}
		else
		{
			peekAngle = AS_ANGLE_2ND;
			moveDir = Vector3.left;
		}
		// sidePos touches both bodies: the receiver's sizeH plus the attacker's sizeH along
		// moveDir.
		var sidePos = execInfo.rcvMainStatus.nowpos + (moveDir * (execInfo.rcvMainStatus.sizeH + execInfo.atkMainStatus.sizeH));
		var sizeScale = 1.2f;
		// targetPos overlaps closer, at 1.2 × the receiver's sizeH. With the receiver at x = 100,
		// sizeH 40 and moving right, this gives x = 148.
		var targetPos = execInfo.rcvMainStatus.nowpos + (moveDir * (execInfo.rcvMainStatus.sizeH * sizeScale));
		var atkPos = execInfo.atkMainStatus.nowpos;
		// When the attacker starts above the receiver, the layering is swapped first and the
		// attacker moves straight in. Otherwise it first arcs to sidePos and only then swaps
		// layering.
		if (execInfo.IsEnemyBelow)
		{
			yield return StartCoroutine(_ChoujinRyouchiKei_Behind_ChangePriority(false, execInfo));
			yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.15f);
			yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t => {
					var posLerp = NikuEase.Lerp(atkPos, targetPos, _t, NikuEase.EASING.QuadIn);
					execInfo.atkMainStatus.nowpos = posLerp;
				}, 0.15f));
		}
		else
		{
			yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t => {
					var wave = NikuMath.LerpWave(0f, 1f, _t, NikuMath.EASINGWAVE.LinearWave);
					var posLerp = NikuEase.Lerp(atkPos, sidePos, _t, NikuEase.EASING.QuadOut);
					// This adds an offset of up to a quarter of the attacker's sizeH along
					// moveDir, scaled by the wave value of _t, on top of the eased path.
					var posLerp2 = moveDir * NikuEase.Lerp(0f, execInfo.atkMainStatus.sizeH * 0.25f, wave, NikuEase.EASING.Linear);
					execInfo.atkMainStatus.nowpos = posLerp + posLerp2;
				}, 0.15f));
			yield return StartCoroutine(_ChoujinRyouchiKei_Behind_ChangePriority(false, execInfo));

			// atkPos is re-read because the lambdas capture the variable, and the first fade has
			// already moved the attacker.
			atkPos = execInfo.atkMainStatus.nowpos;
			yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t => {
					var posLerp = NikuEase.Lerp(atkPos, targetPos, _t, NikuEase.EASING.QuadIn);
					execInfo.atkMainStatus.nowpos = posLerp;
				}, 0.15f));
		}

		execInfo.rcvMainBall.ChgChrIdleOFF();
		execInfo.rcvMainStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);

		// A boss attacker skips the tilt but waits the same 0.15 s, so the timing stays the same.
		if (execInfo.atkMainStatus.isBoss)
		{
			yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.15f);
		}
		else
		{
			yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t => {
					var posLerp = NikuEase.Lerp(0f, peekAngle, _t, NikuEase.EASING.QuartOut);
					execInfo.atkMainBall.SetOffsetRotZ(posLerp);
				}, 0.15f));
		}

		// lx and rx are the points at fraction HALF_F from each ±300 edge toward the centre. The
		// push below only happens while the receiver is between them.
		var lx = Mathf.Lerp(-300f, 0, NIKU.HALF_F);
		var rx = Mathf.Lerp(0, 300f, NIKU.HALF_F);

		if (execInfo.rcvMainStatus.nowpos.x > lx && execInfo.rcvMainStatus.nowpos.x < rx)
		{
			// This waits for the sub attacker's slide to finish, so its final position decides the
			// push direction.
			while(execInfo.isSubMove)
			{
				yield return YieldInstructionCache.WaitForFixedUpdate;
			}
			var atkMovePosStart = execInfo.atkMainStatus.nowpos;
			var rcvMovePosStart = execInfo.rcvMainStatus.nowpos;
			var atkMovePosEnd = atkMovePosStart;
			var rcvMovePosEnd = rcvMovePosStart;
			// If the main attacker is left of or level with the sub, both go toward lx; otherwise
			// toward rx. The attacker stays 1.2 × receiver sizeH further out.
			if (execInfo.atkMainStatus.nowpos.x <= execInfo.atkSubStatus.nowpos.x)
			{
				atkMovePosEnd.x = lx + -1 * (execInfo.rcvMainStatus.sizeH * sizeScale);
				rcvMovePosEnd.x = lx;
			}
			else
			{
				atkMovePosEnd.x = rx + 1 * (execInfo.rcvMainStatus.sizeH * sizeScale);
				rcvMovePosEnd.x = rx;
			}

			const float TimeMoveReadyCruch = 0.2f;
			yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t => {
					var atkMovePos = NikuEase.Lerp(atkMovePosStart, atkMovePosEnd, _t, NikuEase.EASING.Linear);
					var rcvMovePos = NikuEase.Lerp(rcvMovePosStart, rcvMovePosEnd, _t, NikuEase.EASING.Linear);
					execInfo.atkMainStatus.nowpos = atkMovePos;
					execInfo.rcvMainStatus.nowpos = rcvMovePos;
				}, TimeMoveReadyCruch));
		}

		yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.3f);
	}
	/// <summary>
	/// SortFlag is cleared and a frame end awaited before the priorities are set. A true
	/// _isAtkInFront gives the attacker 856; false, as used here, gives the receiver 856 and the
	/// attacker 848.
	/// </summary>
	private IEnumerator _ChoujinRyouchiKei_Behind_ChangePriority(bool _isAtkInFront, ChoujinRyouchiKeiParames execInfo)
	{
		SortFlag = false;
		yield return YieldInstructionCache.WaitForEndOfFrame;
		if (_isAtkInFront)
		{
			execInfo.atkMainBall.SetPriority(856);
			execInfo.rcvMainBall.SetPriority(848);
		}
		else
		{
			execInfo.atkMainBall.SetPriority(848);
			execInfo.rcvMainBall.SetPriority(856);
		}
		yield return YieldInstructionCache.WaitForFixedUpdate;
	}

	/// <summary>
	/// Detaches and destroys the effect object, then nulls the reference so a second call does
	/// nothing.
	/// </summary>
	private void CleanUpObject(ChoujinRyouchiKeiParames execInfo)
	{
		if (execInfo.objSpSkillEffect != null)
		{
			execInfo.objSpSkillEffect.obj.transform.SetParent(null);
			GameObject.Destroy(execInfo.objSpSkillEffect.obj);
			execInfo.objSpSkillEffect = null;
		}
	}

	private IEnumerator _SwingTentacle(ChoujinRyouchiKeiParames _parames)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		_parames.rcvMainStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
		// objSpSkillEffect is dereferenced without a check, so it must already exist here.
		_parames.objSpSkillEffect.obj.SetActive(true);

		G_BoundEffect.SetBoundEndless();
		_parames.atkSubBall.SetCharaVibe(0.3f);
		// A boss sub attacker gets the effect at half scale in x and y.
		if (_parames.atkSubStatus.isBoss)
		{
			_parames.objSpSkillEffect.localScale = new Vector3(0.5f, 0.5f, 1f);
		}

		// Direction is recomputed because the get-behind push may have moved the receiver across x
		// = 0.
		CheckAttackDirection(_parames);
		yield return StartCoroutine(_parames.objSpSkillEffect.script._CoSwingTentacle(
			_parames.rcvMainStatus,
			_parames.rcvMainBall,
			G_BoundEffect,
			SkillHitTask,
			SkillHitTaskFinish,
			_parames.hitTargetDirection));

		_parames.atkSubBall.ClrCharaVibe();
		G_BoundEffect.SetBoundFinish();
	}

	/// <summary>
	/// Called for each tentacle hit. It plays the hit effect and sound, re-runs the weakness check,
	/// shows this hit's pre-effect damage and hides the life-bar damage animation.
	/// </summary>
	private void SkillHitTask()
	{
		var pos = (Vector2)wkChoujinRyouchiKeiParames.rcvMainStatus.nowpos;
		_SetSkillHitEffect(G_SklUseID, G_SklHitID, pos, 0.25f, false, wkChoujinRyouchiKeiParames.weakHitFlag, G_Ring.ChrList[G_SklUseID]);
		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_33, 1.0f );

		var skillDamage = ChoujinRyouchiKeiWeaknessHit(wkChoujinRyouchiKeiParames);
		var beforeEffectDamage = (int)BKUP_SP_UpdateDmage(G_SklHitID, G_SklUseID, skillDamage);
		SetHitDmagePos(G_SklHitID, G_SklUseID, beforeEffectDamage);

		wkChoujinRyouchiKeiParames.rcvMainStatus.chrLife.HideDamageAnime();
	}

	/// <summary>
	/// Called once at the end of the swing. It shows the gauges again and stores the
	/// effect-adjusted total in damageSum for spMobAnaStart.
	/// </summary>
	private void SkillHitTaskFinish()
	{
		var pos = (Vector2)wkChoujinRyouchiKeiParames.rcvMainStatus.nowpos;
		_SetSkillHitEffect(G_SklUseID, G_SklHitID, pos, 0.25f, false, wkChoujinRyouchiKeiParames.weakHitFlag, G_Ring.ChrList[G_SklUseID]);
		ChoujinRyouchiKeiDispLifeGuage(true);

		wkChoujinRyouchiKeiParames.damageSum = ChoujinRyouchiKeiDamage(wkChoujinRyouchiKeiParames.skillDamage);
	}

	/// <summary>
	/// The sign of the receiver's x picks the side, and x = 0 counts as the right side (1).
	/// </summary>
	private void CheckAttackDirection(ChoujinRyouchiKeiParames param)
	{
		if (param.rcvMainStatus.nowpos.x >= 0f)
		{
			param.hitTargetDirection = 1;
		}
		else
		{
			param.hitTargetDirection = -1;
		}
	}

	/// <summary>
	/// Puts both attackers in WAIT with no tilt and idle off before they start moving.
	/// </summary>
	private void InitCharaPattern(ChoujinRyouchiKeiParames param)
	{
		param.atkMainStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
		param.atkSubStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
		param.atkMainBall.SetOffsetRotZ(0.0f);
		param.atkSubBall.SetOffsetRotZ(0.0f);
		param.atkMainBall.ChgChrIdleOFF();
		param.atkSubBall.ChgChrIdleOFF();
	}
}
