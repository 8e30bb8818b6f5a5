/*
 * Runs three special-move sequences as chains of coroutines: a shared final-damage step for
 * HellExpress, the CycloneOceanKick (corner jump, shockwave landing, a slap push to the rope and a
 * rebound kick) and LastOne (a lift-and-slam followed by a hold and fall). Each public Phase
 * method builds an info object from G_SklUseID and G_SklHitID, prepares the characters and starts
 * a coroutine that yields each stage in order. The stages share state only through that info
 * object and the SortFlag field. Each sequence ends with spMobAnaStart on the accumulated
 * totalDamage, a cleanup call and PHASE_STS.TURNEND.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Serialization;
using Holoville.HOTween;
using Beltelio;
using NORVIRIX;

public partial class SeqBattle : UIBase
{
	/// <summary>
	/// Closes a HellExpress hit. Every other hit character first gets a zero-damage LAST update,
	/// then the receiver takes hitDamage with a count of 10.
	/// </summary>
	void HellExpressLastDamage(HellExpressInfo _sklInfo)
	{
		_sklInfo.rcvStatus.ShowLifeGaugeIfMyClientEnemy();
		_sklInfo.atkLife.ShowDamageAnime();
		_sklInfo.rcvLife.ShowDamageAnime();
		foreach (var otherHitChr in _sklInfo.otherHitChrList)
		{
			ACTUAL_SP_UpdateDamageWithAddStatus(otherHitChr.getChrid(), _sklInfo.atkId, 0, 0, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
		}
		int finalDmg = (int)ACTUAL_SP_UpdateDamageWithAddStatus(_sklInfo.rcvId, _sklInfo.atkId, _sklInfo.hitDamage, 10, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
		// The popup shows only the part beyond the first hit. For example, finalDmg 900 and
		// firstDamage 300 display 600, while the full 900 is added to totalDamage.
		SetHitDmagePos(_sklInfo.rcvId, _sklInfo.atkId, finalDmg - _sklInfo.firstDamage);
		_sklInfo.totalDamage += finalDmg;
	}

	/// <summary>
	/// The weak-point flag must be set before GetSkillDamageWeakCheck reads it. Preparation must
	/// run before the coroutine, because the coroutine's stages rely on the target list and the SP
	/// mode it sets up.
	/// </summary>
	public void PhaseSP_CycloneOceanKick()
	{
		CycloneOceanKickHeadInfo execInfo = new CycloneOceanKickHeadInfo();
		execInfo.Initialize(G_SklUseID, G_SklHitID);
		execInfo.isWeakPoint = ChkHitWeak(G_SklHitID, G_SklUseID);
		execInfo.skillDmg = GetSkillDamageWeakCheck(G_SklHitID, execInfo.isWeakPoint);

		_CycloneOceanKick_Preparation(execInfo);
		SetPhaseSts( PHASE_STS.SKLEXECWAIT );
		StartCoroutine( _PhaseSP_CycloneOceanKick(execInfo) );
	}

	/// <summary>
	/// Only forwards to _UpdateTagergetArrow.
	/// </summary>
	public void CycloneOceanKickSkillArrow(bool _firstFlag)
	{
		_UpdateTagergetArrow(_firstFlag);
	}

	/// <summary>
	/// Each stage is yielded, so it finishes before the next starts; the Harite stage ends only
	/// after the rebound kick has fired.
	/// </summary>
	IEnumerator _PhaseSP_CycloneOceanKick(CycloneOceanKickHeadInfo execInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		yield return this.WaitForFixedSeconds(0.3f);

		yield return StartCoroutine(_CycloneOceanKick_JumpToCorner(execInfo));
		yield return StartCoroutine(StartToEndCutinCo());

		yield return StartCoroutine(_CycloneOceanKick_JumpToTarget(execInfo));
		yield return StartCoroutine(_CycloneOceanKick_JumpHit(execInfo));

		yield return StartCoroutine(_CycloneOceanKick_Harite(execInfo));

		execInfo.atkStatus.SetCharaPat( NIKU_ENUMS.DISPPAT.WAIT );
		// Waits for the receiver's flight, started by _CycloneOceanKick_EnemyFlying during the
		// kick, to land before zooming out.
		yield return execInfo.rcvBall.WaitForConfReady();
		yield return this.WaitForFixedSeconds(1.0f);
		RingCamera.ZoomOUT(0.25f);

		yield return StartCoroutine(spMobAnaStart(execInfo.totalDamage));
		_CycloneOceanKick_Cleanup(execInfo);
		SetPhaseSts(PHASE_STS.TURNEND);
	}

	/// <summary>
	/// Hides the life gauges and starts the Zanzou effect before any movement.
	/// </summary>
	void _CycloneOceanKick_Preparation(CycloneOceanKickHeadInfo execInfo)
	{
		execInfo.atkStatus.SetCharaPat( NIKU_ENUMS.DISPPAT.WAIT);
		execInfo.atkBall.SetOffsetRotZ(0, false);
		execInfo.atkBall.BackFireOFF();
		execInfo.atkBall.ChgChrIdleOFF();
		execInfo.atkStatus.HideLifeGaugeIfMyClientEnemy();
		execInfo.rcvStatus.HideLifeGaugeIfMyClientEnemy();
		execInfo.Zanzou.SetActive(true);
		execInfo.Zanzou.script.Play();
		
		_DispSpChrEffectJump(false, execInfo.atkId);
		_DispSpChrEffectJump(false, execInfo.rcvId);
		// The target list must be filled before CommonDropOtherToFilterBack, which receives it.
		_CycloneOceanKick_GetTargetList(execInfo);
		StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VSALL);
		CommonDropOtherToFilterBack(execInfo, execInfo.rcvTargetList);
	}

	/// <summary>
	/// Collects every target character within the shockwave radius of the receiver, skipping those
	/// in a counter.
	/// </summary>
	void _CycloneOceanKick_GetTargetList(CycloneOceanKickHeadInfo execData)
	{

		float hitRadius = _CycloneOceanKick_getShocwave();
		Vector2 shockWaveCenter = execData.rcvStatus.nowpos2;
		G_Ring.ChrList.ForEach(delegate(ChrStatus chrStatus)
		{
			if (!chrStatus.isTargetChr())
			{
				return;
			}

			if (chrStatus.isInCounterExe)
			{
				return;
			}
			// Distance is measured from a point half the character's height above its position.
			// For example, with a radius of 210, a character at (100,0) with sizeH 80 is measured
			// from (100,40); from a centre at (0,0) that is about 107.7, so it is added.
			float dist = Vector2.Distance(shockWaveCenter, chrStatus.nowpos2 - (Vector2.down * (chrStatus.sizeH * 0.5f)));
			if (dist > hitRadius)
			{
				return;
			}
			execData.rcvTargetList.Add(chrStatus);
		}
		);
	}

	/// <summary>
	/// Jumps the attacker to the corner picked by the receiver's side, with height 250 and time
	/// factor 3, and waits for the jump to end.
	/// </summary>
	IEnumerator _CycloneOceanKick_JumpToCorner(CycloneOceanKickHeadInfo execInfo)
	{
		execInfo.LastChoosenCorner = _CycloneOceanKick_getCorner(execInfo);
		Vector2 corner = execInfo.Corner[execInfo.LastChoosenCorner];
		execInfo.atkBall.SetCommonJumpTo((corner), 250, 3.0f);
		yield return StartCoroutine(execInfo.atkBall.WaitForConfReady());
	}
	
	
	IEnumerator _CycloneOceanKick_JumpToTarget(CycloneOceanKickHeadInfo execInfo)
	{
		float targetY = execInfo.rcvStatus.nowpos2.y;
		RingCamera.ZoomInFree(0, targetY, 0.4f);

		// Turns the attacker to face the receiver; the +90 lines its rotation up with the jump
		// direction.
		float angle = Vector2Extensions.GetAngleZ(execInfo.rcvStatus.nowpos2 - execInfo.atkStatus.nowpos2) + 90f;
		execInfo.atkBall.SetOffsetRotZ(angle, false);
		SetCharaPat( G_SklUseID, NIKU_ENUMS.DISPPAT.ATACK );	
		// Lands 50 units short of the receiver, on the attacker's side of the line between them.
		Vector2 dropTarget = execInfo.rcvStatus.nowpos2 + (execInfo.atkStatus.nowpos2 - execInfo.rcvStatus.nowpos2).normalized * 50;
		execInfo.atkBall.SetCommonJumpTo((dropTarget), 200, 3.0f);
		yield return StartCoroutine(execInfo.atkBall.WaitForConfReady());
		// Stops the Zanzou trail once the dive has landed.
		execInfo.Zanzou.script.Stop(false);
	}
	
	/// <summary>
	/// Damages every collected target with a hit count of 3. The receiver goes through
	/// BKUP_SP_UpdateDmage with the stored skillDmg, while the others use their own GetSkillDmage
	/// value.
	/// </summary>
	IEnumerator _CycloneOceanKick_JumpHit(CycloneOceanKickHeadInfo execInfo)
	{
		G_BoundEffect.SetBoundEx(60f, 0.5f, false, 15);
		execInfo.rcvTargetList.ForEach(delegate(ChrStatus chrStatus)
		{
			int skillDmg = (int)GetSkillDmage(chrStatus.chrid);
			int finalDmg;
			if (chrStatus.chrid == execInfo.rcvStatus.chrid)
			{
				finalDmg = (int)BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, execInfo.skillDmg, 3, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
				SetHitDmagePos(chrStatus.chrid, G_SklUseID, finalDmg);
			}
			else
			{
				finalDmg = (int)ACTUAL_SP_UpdateDamageWithAddStatus(chrStatus.chrid, execInfo.atkId, skillDmg, 3, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
				SetHitDmagePos(chrStatus.chrid, G_SklUseID, finalDmg);
			}
			_SetSkillHitEffect( execInfo.atkStatus.chrid, chrStatus.chrid, chrStatus.nowpos2, 0.2f, false, false, execInfo.atkStatus);
			chrStatus.chrBall.SetKnockBack();
			chrStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
		});
		
		_StartSkillOnomatopoeia(execInfo.atkId, 100, 120);
		
		SoundManagerUI.Instance.PlaySE(SeId.SE_28);
		
		ShowCommonShockWaveEffect(execInfo, execInfo.rcvPos, _CycloneOceanKick_getShocwave());
		
		// Holds one second so the knock-backs and shockwave play out before the slap stage.
		yield return this.WaitForFixedSeconds(1.0f);
	}
	
	/// <summary>
	/// Slaps the receiver back to the rope on its far side, then lets it rebound toward the
	/// attacker; _CycloneOceanKick_EnemyGoToRope starts the kick once it comes within reach.
	/// </summary>
	IEnumerator _CycloneOceanKick_Harite(CycloneOceanKickHeadInfo execInfo)
	{
		// An attacker at the same x as the receiver counts as being on the left, which sends the
		// push to the right.
		execInfo.bPlayerIsOnLeft = execInfo.atkStatus.nowpos2.x <= execInfo.rcvStatus.nowpos2.x;
		execInfo.bStartKicking = false;
		execInfo.bStopMoving = false;
		execInfo.atkBall.SetOffsetRotZ(0, false);

		// 張り手の連打
		execInfo.HariteEffect.SetActive(true);
		execInfo.HariteEffect.script.setPlay(true, execInfo.bPlayerIsOnLeft ? CycloneOceanKickHarite.DirectionType.Right : CycloneOceanKickHarite.DirectionType.Left, execInfo.rcvBall);
		Coroutine harite = StartCoroutine(execInfo.HariteEffect.script.AnimationPlay());

		// 張り手で相手を奥のロープまで押し込む
		Vector2 rcvStartPos = execInfo.rcvStatus.nowpos2;
		Vector2 dir = execInfo.bPlayerIsOnLeft ? Vector2.right : Vector2.left;
		Vector2 rcvTargetRope = new Vector2(execInfo.bPlayerIsOnLeft ? NIKU.PostPosTopRight.x : NIKU.PostPosTopLeft.x, rcvStartPos.y);
		// Each step moves the receiver speed × fixedDeltaTime. At 300 and a 0.02 s step that is 6
		// units, repeated until the receiver is within sizeH of the far rope's x.
		while (Mathf.Abs(rcvTargetRope.x - execInfo.rcvStatus.nowpos2.x) > execInfo.rcvStatus.sizeH)
		{
			yield return StartCoroutine(_CycloneOceanKick_EnemyGoToRope(execInfo, rcvStartPos, rcvTargetRope, dir, 300f));
		}
		// Stops the slap loop, waits for its coroutine to end, then plays its last animation.
		execInfo.HariteEffect.script.setPlay(false);
		yield return harite;
		yield return StartCoroutine(execInfo.HariteEffect.script.AnimationPlayLast());
		SoundManagerUI.Instance.PlaySE(SeId.SE_28);

		// ロープの反動で戻ってくる。近づいたら蹴りが始まり、移動が止まる
		while (!execInfo.bStopMoving)
		{
			// Rebounds at 600 per second. This loop has no exit of its own: it ends only when
			// _CycloneOceanKick_Kick sets bStopMoving, which happens after EnemyGoToRope brings
			// the receiver within 150 of the attacker.
			yield return StartCoroutine(_CycloneOceanKick_EnemyGoToRope(execInfo, rcvTargetRope, rcvStartPos, -dir, 600f, true));
		}
		// The kick's spin launches the receiver 0.3 s after it starts; waiting past that lets the
		// caller's WaitForConfReady see the flight.
		yield return this.WaitForFixedSeconds(0.4f);
	}

	/// <summary>
	/// Started once by EnemyGoToRope. It runs alongside the rebound loop and stops that loop by
	/// setting bStopMoving.
	/// </summary>
	IEnumerator _CycloneOceanKick_Kick(CycloneOceanKickHeadInfo execInfo, Vector2 kickPos, float delay)
	{
		yield return this.WaitForFixedSeconds(delay);
		HitStop.Instance.SetHitStop(G_SklUseID, NIKU_ENUMS.HITTYPE.SKILL, true, 0f);
		yield return this.WaitForFixedSeconds(DEVIL_WAIT_TIME);
		
		Vector2 startPos = execInfo.atkStatus.nowpos2;
		Vector2 endPos = Vector2.zero;
		// The kickPos argument is replaced by the receiver's current position.
		kickPos = execInfo.rcvStatus.nowpos2;
		// The attacker lunges to a point sizeH + 20 from the receiver on its own side, raised 0.75
		// × sizeH. For example, a receiver at (200,0) with sizeH 80 and the attacker on the left
		// gives (100,60).
		if (execInfo.bPlayerIsOnLeft)
		{
			endPos = kickPos + Vector2.left * (execInfo.rcvStatus.sizeH + 20);
		}
		else
		{
			endPos = kickPos + Vector2.right * (execInfo.rcvStatus.sizeH + 20);
		}
		endPos += Vector2.up * (execInfo.rcvStatus.sizeH * 0.75f);
		
		StartCoroutine(global::NORVIRIX.Fade.FloatFade((_t) => {
			float x = NikuEase.Lerp(startPos.x, endPos.x, _t);
			float y = NikuEase.Lerp(startPos.y, endPos.y, _t, NikuEase.EASING.BackOut);
			
			execInfo.atkStatus.setNowPos((Vector2)(new Vector2(x, y)));
		}, 0.15f));
		
		// Set after the lunge starts, so the receiver freezes where it is while the 0.15 s lunge
		// runs.
		execInfo.bStopMoving = true;
		bool bTemp = false;
		StartCoroutine(global::NORVIRIX.Fade.FloatFade((_t) => {
			float angle = NikuEase.Lerp(0, SD_ROT_RETURNJUMP, _t);
			execInfo.atkBall.SetOffsetRotZ(angle * (execInfo.bPlayerIsOnLeft ? 1 : -1), false);
			
			// bTemp makes the hit fire once, on the first frame the spin angle passes 95°. That
			// hit starts the receiver's flight and applies damage with a hit count of 5.
			if (angle > 95f && bTemp == false)
			{
				bTemp = true;
				StartCoroutine(_CycloneOceanKick_EnemyFlying(execInfo, kickPos));
				
				int skillDmg = (int)BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, execInfo.skillDmg, 5, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);

				_SetSkillHitEffect( execInfo.atkStatus.chrid, execInfo.rcvId, execInfo.rcvStatus.nowpos2, 0.2f, false, false, execInfo.atkStatus, 1f, 1f, true);
				SetHitDmagePos(execInfo.rcvId, execInfo.atkId, skillDmg);
				SoundManagerUI.Instance.PlaySE(SeId.SE_28);
			}
		}, 0.3f));
		
		// After the wait, the attacker drops back to its starting height at the lunge's x over
		// 0.15 s.
		yield return this.WaitForFixedSeconds(DEVIL_WAIT_TIME);
		
		StartCoroutine(global::NORVIRIX.Fade.FloatFade((_t) => {
			float y = NikuEase.Lerp(endPos.y, startPos.y, _t, NikuEase.EASING.QuadOut);
			
			execInfo.atkStatus.setNowPos((Vector2)(new Vector2(endPos.x, y)));
			
		}, 0.15f));
		yield return this.WaitForFixedSeconds(0.1f);
	}
	
	/// <summary>
	/// Performs one fixed-step move of the receiver; callers loop over it. It keeps the damage pose
	/// and does nothing further once bStopMoving is set.
	/// </summary>
	IEnumerator _CycloneOceanKick_EnemyGoToRope(CycloneOceanKickHeadInfo execInfo, Vector2 rcvStartPos, Vector2 rcvTargetRope, Vector2 dir, float speed, bool bLastRun = false)
	{
		execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
		if (execInfo.bStopMoving)
		{
			yield break;
		}
		Vector2 curPos = execInfo.rcvStatus.nowpos2 + dir * (Time.fixedDeltaTime * speed);
		execInfo.rcvStatus.setNowPos(curPos);
		
		// Only the rebound run checks distance. bStartKicking makes sure the kick starts only
		// once.
		if (bLastRun)
		{
			float minDist = 150;
			float curDis = Vector2.Distance(execInfo.rcvStatus.nowpos2, execInfo.atkStatus.nowpos2);
			if(curDis <= minDist && !execInfo.bStartKicking)
			{
				execInfo.bStartKicking = true;
				StartCoroutine(_CycloneOceanKick_Kick(execInfo, execInfo.rcvStatus.nowpos2, 0));
			}
			
		}
		// Yields one fixed wait, so the caller's loop advances one step per wait.
		yield return this.WaitForFixedSeconds(0);
	}
	
	/// <summary>
	/// Launches the receiver 200 units away from the attacker with a turn, waits for the landing,
	/// then applies a zero-damage LAST update.
	/// </summary>
	IEnumerator _CycloneOceanKick_EnemyFlying(CycloneOceanKickHeadInfo execInfo, Vector2 sPos)
	{
		Vector2 rcvStartPos = sPos;
		Vector2 rcvtargetPos = execInfo.rcvStatus.nowpos2 + (execInfo.bPlayerIsOnLeft ? Vector2.right : Vector2.left) * 200.0f;
		execInfo.rcvBall.SetCommonJumpTurn(sPos, rcvtargetPos, 300, 1.5f, 0, 270, 10);
		execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
		yield return execInfo.rcvBall.WaitForConfReady();
		
		int totalDamage = (int)ACTUAL_SP_UpdateDamageWithAddStatus(execInfo.rcvId, execInfo.atkId, 0, 0, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
		SetHitDmagePos(execInfo.rcvId, execInfo.atkId, 0);
	}

	/// <summary>
	/// Picks corner 1 when the receiver is right of x = 0, otherwise corner 0. For example, x = 120
	/// gives 1, and x = 0 or below gives 0.
	/// </summary>
	int _CycloneOceanKick_getCorner(CycloneOceanKickHeadInfo execInfo)
	{
		int choosenCorner = 0;
		if (execInfo.rcvStatus.nowpos2.x > 0)
		{
			choosenCorner = 1;
		}
		return choosenCorner;
	}

	
	/// <summary>
	/// Restores the attacker's idle state and offsets and destroys both effects. The receiver's
	/// offsets and gauge are reset only if it is still alive.
	/// </summary>
	void _CycloneOceanKick_Cleanup(CycloneOceanKickHeadInfo execInfo)
	{
		execInfo.atkBall.ChgChrIdleON();
		execInfo.atkBall.SetOffsetPos(Vector3.zero);
		execInfo.atkBall.SetOffsetRotZ(0);
	
		execInfo.atkStatus.ShowLifeGaugeIfMyClientEnemy();
		_DispSpChrEffectJump(true, execInfo.atkId);
	
		if(execInfo.rcvStatus.isEnemyAlive)
		{
			execInfo.rcvBall.SetOffsetRotZ(0);
			execInfo.rcvStatus.ShowLifeGaugeIfMyClientEnemy();
			_DispSpChrEffectJump(true, execInfo.rcvId);
			execInfo.rcvBall.ChgChrIdleON();
			execInfo.rcvBall.SetOffsetPos(Vector3.zero);
		}
		execInfo.Zanzou.Destroy();
		execInfo.HariteEffect.Destroy();
	}

	/// <summary>
	/// This radius is used both for target collection and for the shockwave effect.
	/// </summary>
	float _CycloneOceanKick_getShocwave()
	{
		return 210;
	}

	// ================================================================================
	
	
	public void PhaseSPLastOne()
	{
		LastOneInfo execInfo = new LastOneInfo();
		execInfo.Initialize(G_SklUseID, G_SklHitID);
		
		// LastOne uses the 1-vs-1 SP mode, so only the attacker and receiver take part.
		StartSP( NIKU_ENUMS.SP_STARTMODE.MODE1VS1 );
		StartCoroutine( _PhaseSPLastOne(execInfo) );
	}
	
	IEnumerator _PhaseSPLastOne(LastOneInfo execInfo)
	{
		// Waits for any pending receiver movement before the weak-point check and the preparation.
		yield return execInfo.rcvBall.WaitForConfReady();

		_LastOne_Preparation(execInfo);
		yield return this.WaitForFixedSeconds(0.4f);

		yield return _LastOne_PileDriver(execInfo);
		yield return this.WaitForFixedSeconds(0.8f);
		
		yield return _LastOne_JumpToRcv(execInfo);
		yield return this.WaitForFixedSeconds(0.5f);
		
		// Hides the damage animation again before the cut-in, since the fall just before it can
		// show one.
		execInfo.rcvLife.HideDamageAnime();
		yield return StartCoroutine(StartToEndCutinCo());
		yield return this.WaitForFixedSeconds(0.4f);
		yield return _LastOne_Finisher(execInfo);
		
		// Setting SortFlag makes the next _LastOne_SortOrder call wait one frame before
		// re-sorting.
		SortFlag = true;
		execInfo.atkBall.SetBodyDispON();
		execInfo.Body.SetActive(false);
		execInfo.Arms.SetActive(false);
		execInfo.Legs.SetActive(false);
		
		// back both character to initial position
		execInfo.atkBall.SetCommonJumpTurnTo(execInfo.atkInitialPos, 200f, 2.5f, 0f, 1);
		execInfo.rcvBall.SetCommonJumpTurnTo(execInfo.rcvStatus.nowpos2, 100f, 2.5f, 450f * execInfo.directionModifier, 1);
		execInfo.rcvBall.SetHeadOnlyOffset(Vector2.zero);
		// Only the receiver's jump is awaited before the stagger.
		yield return execInfo.rcvBall.WaitForConfReady();
		yield return _LastOne_Stagger(execInfo);
		
		// A zero-damage LAST update closes the hit sequence, and its result is added to
		// totalDamage.
		execInfo.totalDamage += (int)ACTUAL_SP_UpdateDamageWithAddStatus(execInfo.rcvId, execInfo.atkId, 0, 0, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
		SetHitDmagePos(execInfo.rcvId, execInfo.atkId, 0);

		yield return StartCoroutine(spMobAnaStart(execInfo.totalDamage));

		_LastOne_Finish(execInfo);
		SetPhaseSts( PHASE_STS.TURNEND );
	}
	
	/// <summary>
	/// Computes the weak-point flag and skill damage used by the pile-driver hit, and switches off
	/// the effects and idle states that would fight the scripted motion.
	/// </summary>
	void _LastOne_Preparation(LastOneInfo execInfo)
	{
		execInfo.isWeakPoint = ChkHitWeak(G_SklHitID, G_SklUseID);
		execInfo.skillDmg = GetSkillDamageWeakCheck(G_SklHitID, execInfo.isWeakPoint);
		
		// get ready to leave the ground
		execInfo.atkStatus.ToggleAllEffects(false, execInfo.AtkEffectsParam);
		execInfo.atkBall.ChgChrIdleOFF();
		
		// get ready to fall
		execInfo.rcvStatus.ToggleAllEffects(false);
		execInfo.rcvBall.StopDamagedAnim();
	}

	/// <summary>
	/// Sets draw priorities so the receiver is in front (default) or behind. The arms' render queue
	/// follows BackChrPriority; for example, 10 gives 3111.
	/// </summary>
	IEnumerator _LastOne_SortOrder(LastOneInfo execInfo, bool isEnemyInFront = true)
	{
		if (SortFlag)
		{
			SortFlag = false;
			yield return YieldInstructionCache.WaitForEndOfFrame;
		}

		if (isEnemyInFront)
		{
			execInfo.atkBall.SetPriority(execInfo.BackChrPriority);
			execInfo.rcvBall.SetPriority(execInfo.FrontChrPriority);
			
			execInfo.Arms.script.RenderQueue = 3100 + execInfo.BackChrPriority + 1;
		}
		else
		{
			execInfo.rcvBall.SetPriority(execInfo.BackChrPriority);
			execInfo.atkBall.SetPriority(execInfo.FrontChrPriority);
		}
		yield return YieldInstructionCache.WaitForEndOfFrame;
	}
	
	IEnumerator _LastOne_PileDriver(LastOneInfo execInfo)
	{
		yield return StartCoroutine(_LastOne_SortOrder(execInfo, false));
		
		Vector2 atkStartPos = execInfo.atkStatus.nowpos2;
		// Places the attacker rcvSize + atkSize away from the receiver, on the side chosen by
		// directionModifier. For example, a modifier of 1 with sizes 40 and 50 gives 90 units to
		// the left.
		Vector2 atkEndPos = execInfo.rcvStatus.nowpos2 + Vector2.left * execInfo.directionModifier * (execInfo.rcvSize + execInfo.atkSize);

		// attacker front follow z rot
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
		                                               {
			Vector2 newPos = NikuEase.Lerp(atkStartPos, atkEndPos, _t, NikuEase.EASING.QuadOut);
			execInfo.atkStatus.setNowPos(newPos);
		},
		                                               0.2f));

		yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
		{
			// attacker rotate
			float atkAngle = NikuEase.Lerp(0f, -45f, _t, NikuEase.EASING.QuadOut) * execInfo.directionModifier;
			execInfo.atkBall.SetOffsetRotZ(atkAngle, false);
			// Rotates the attacker about a point atkSize below its centre. At 0° the two terms
			// cancel, so the offset starts at zero.
			Vector2 atkPivot = Vector2.down * execInfo.atkSize + Vector2Extensions.GetRotated(Vector2.up * execInfo.atkSize, atkAngle);
			execInfo.atkBall.SetOffsetPos(atkPivot);
		}, 0.3f));
		
		yield return StartCoroutine(_LastOne_SortOrder(execInfo));
		
		// Lifts by 300 while turning the attacker upright and flipping the receiver 180°.
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) => {
			// attacker rotate
			float atkAngle = NikuEase.Lerp(-45, 0, _t, NikuEase.EASING.QuadOut) * execInfo.directionModifier;
			execInfo.atkBall.SetOffsetRotZ(atkAngle, false);
			float height = NikuEase.Lerp(0f, 300f, _t, NikuEase.EASING.QuadOut);
			Vector2 atkPivot = Vector2.up * (height - execInfo.atkSize) + Vector2Extensions.GetRotated(Vector2.up * execInfo.atkSize, atkAngle);
			execInfo.atkBall.SetOffsetPos(atkPivot);
			
			
			// receiver rotate
			float rcvAngle = NikuEase.Lerp(0, 180, _t, NikuEase.EASING.QuadOut);
			execInfo.rcvBall.SetOffsetRotZ(rcvAngle, false);
			Vector2 rcvPivot = Vector2.up * height;
			execInfo.rcvBall.SetOffsetPos(rcvPivot);
			
			// The down × height term cancels the receiver's up × height offset. At angle 0 the
			// receiver is drawn atkSize above the attacker; for example, height 300 and atkSize 50
			// draw the attacker at +300 and the receiver at +350.
			Vector2 newPos = execInfo.atkStatus.nowpos2 + Vector2Extensions.GetRotated(Vector2.up, atkAngle) *
				execInfo.atkSize + atkPivot + Vector2.down * height;
			execInfo.rcvStatus.setNowPos(newPos);
			execInfo.rcvBall.SetPos(newPos);
		}, 0.3f));
		
		// Drops both characters together with QuadIn, so the fall speeds up. The receiver slides
		// from atkSize above the attacker to atkSize below it.
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) => {
			
			float height = NikuEase.Lerp(300f, 0f, _t, NikuEase.EASING.QuadIn);
			Vector2 pivot = Vector2.up * height;
			execInfo.atkBall.SetOffsetPos(pivot);
			execInfo.rcvBall.SetOffsetPos(pivot);
			float rcvHeight = NikuEase.Lerp(execInfo.atkSize, -execInfo.atkSize, _t, NikuEase.EASING.QuadIn);
			Vector2 newPos = execInfo.atkStatus.nowpos2 + Vector2.up * rcvHeight;
			execInfo.rcvStatus.setNowPos(newPos);
			execInfo.rcvBall.SetPos(newPos);}, 0.3f));

		SetCharaPat(execInfo.rcvId, NIKU_ENUMS.DISPPAT.DMAGE);
		execInfo.rcvBall.ChgChrIdleOFF();
		
		// Characters outside the shockwave circle are moved to the back filter before the impact
		// effects.
		CommonDropToFilterBackOutsideOfCircle(execInfo, execInfo.rcvStatus.nowpos2, execInfo.shockWaveRadius);
		
		yield return YieldInstructionCache.WaitForEndOfFrame;
		
		SoundManagerUI.Instance.PlaySE(SeId.SE_28);
		
		G_BoundEffect.SetBoundEx(120.0, 0.5f, false, 15);

		ShowCommonShockWaveEffect(execInfo, execInfo.rcvPos, execInfo.shockWaveRadius);
		// Other characters in the radius take shockwave damage with a count of 5, and the
		// receiver's direct hit uses a count of 3.
		ShockWaveHitCheckAndDamageVs1(execInfo, execInfo.rcvPos, execInfo.shockWaveRadius, 5);
		GimicManager.Instance.SetGimicPrefab(execInfo.rcvStatus.nowpos.x, execInfo.rcvStatus.nowpos.y, GimicManager.GIMIC_OBJ_ID.CRACK, 5f, 1f, 1f, null);
		_SetSkillHitEffect( execInfo.atkId, execInfo.rcvId, execInfo.rcvStatus.nowpos2, 0.25f, false, execInfo.isWeakPoint, execInfo.atkStatus);
		int skillDmg = (int)BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, execInfo.skillDmg, 3, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
		SetHitDmagePos(execInfo.rcvId, execInfo.atkId, skillDmg);
	}
	
	/// <summary>
	/// Puts the receiver back at its start position, brings the attacker to it and grips it with
	/// separate legs and arms, then drops and sways the pair.
	/// </summary>
	IEnumerator _LastOne_JumpToRcv(LastOneInfo execInfo)
	{
		execInfo.rcvLife.HideDamageAnime();
		
		// bring the receiver to front and wait for 1 frame
		CommonDropOtherToFilterBack(execInfo, new List<ChrStatus>{execInfo.atkStatus, execInfo.rcvStatus});
		yield return YieldInstructionCache.WaitForEndOfFrame;
		yield return StartCoroutine(_LastOne_SortOrder(execInfo));
		
		// rotate the receiver counter-clockwise
		StartCoroutine(NORVIRIX.Fade.FloatFade((_t) => {
			// Runs alongside the jumps without being awaited. The end value of -1080° is three
			// full turns, so it matches the 0° that the fall sets later.
			float rcvAngle = NikuEase.Lerp(180, -1080, _t) * execInfo.directionModifier;
			execInfo.rcvBall.SetOffsetRotZ(rcvAngle, false);
		}, 0.9f));
		
		// jump the receiver to original position first
		{
			// The receiver jumps first, so the attacker's target below is read from its new
			// position.
			Vector2 rcvStartPos = execInfo.rcvStatus.nowpos2;
			Vector2 rcvEndPos = execInfo.rcvInitialPos;
			yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) => {
				{
					float height = NikuEase.Lerp(0, 200f, _t, NikuEase.EASING.QuadOut);
					Vector2 rcvPivot = Vector2.up * height;
					execInfo.rcvBall.SetOffsetPos(rcvPivot);
					
					Vector2 newPos = (Vector2)NikuEase.Lerp(rcvStartPos, rcvEndPos, _t, NikuEase.EASING.Linear);
					execInfo.rcvStatus.setNowPos(newPos);
				}
			}, 0.35f));
		}
		
		// then jump the attacker to the same spot
		{
			Vector2 atkStartPos = execInfo.atkStatus.nowpos2;
			// AtkRelativePos fixes where the attacker sits relative to the receiver for the rest
			// of the hold.
			Vector2 atkEndPos = execInfo.rcvStatus.nowpos2 + execInfo.AtkRelativePos;
			yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) => {
				{
					float height = NikuEase.Lerp(0, 200f, _t, NikuEase.EASING.QuadOut);
					Vector2 atkPivot = Vector2.up * height;
					execInfo.atkBall.SetOffsetPos(atkPivot);
					
					Vector2 newPos = (Vector2)NikuEase.Lerp(atkStartPos, atkEndPos, _t, NikuEase.EASING.Linear);
					execInfo.atkStatus.setNowPos(newPos);
				}
			}, 0.35f));
		}
		
		// Attacker body disable
		execInfo.atkBall.SetBodyDispOFF();

		// Enable legs
		execInfo.Body.SetActive(true);
		execInfo.Legs.script.Init();
		// The legs and arms are placed at the receiver's drawn position, offset included, plus
		// their own relative positions.
		execInfo.Legs.localPosition = execInfo.rcvStatus.nowpos2 + execInfo.rcvBall.GetOffsetPos() + execInfo.LegsRelativePos;
		execInfo.Legs.SetActive(true);
		StartCoroutine(execInfo.Legs.script.GripAnimation(0.3f));
		
		// Enable arms
		execInfo.Arms.script.Init();
		execInfo.Arms.localPosition = execInfo.rcvStatus.nowpos2 + execInfo.rcvBall.GetOffsetPos() + execInfo.ArmsRelativePos;
		execInfo.Arms.SetActive(true);
		// The arms' grip starts 0.2 s after they appear, and the fall starts 0.2 s later.
		yield return this.WaitForFixedSeconds(0.2f);
		StartCoroutine(execInfo.Arms.script.GripAnimation(0.4f));
		yield return this.WaitForFixedSeconds(0.2f);
		
		SetCharaPat(execInfo.rcvId, NIKU_ENUMS.DISPPAT.DMAGE);
		execInfo.rcvBall.ChgChrIdleOFF();
		execInfo.atkBall.SetOffsetPos(Vector2.zero);
		
		// start fall
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) => {
			float height = NikuEase.Lerp(200f, 0f, _t, NikuEase.EASING.QuadIn);
			// Each frame moves the receiver and everything attached to it down as one group.
			_LastOne_SetupPosition(execInfo, execInfo.rcvInitialPos, height, 0);
		}, 0.2f));

		// stagger move
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
		{
			// Sways the pair sideways around rcvInitialPos using LerpWave's output over 0.2 s.
			float offset = NikuEase.LerpWave(-1f, 1f, _t, NikuEase.EASINGWAVE.LinearWave, 2f, .25f);
			_LastOne_SetupPosition(execInfo, execInfo.rcvInitialPos + Vector3.right * offset, 0f, 0f);
		},
		                                               0.2f));
	}

	/// <summary>
	/// Moves the receiver and rebuilds the attacker, legs and arms around its drawn position,
	/// rotated by the angle, so the group moves rigidly.
	/// </summary>
	void _LastOne_SetupPosition(LastOneInfo execInfo, Vector2 curPos, float height, float angle)
	{
		execInfo.rcvStatus.setNowPos(curPos);
		execInfo.rcvBall.SetPos(curPos);
		execInfo.rcvBall.SetOffsetRotZ(angle, false);
		execInfo.atkBall.SetOffsetRotZ(angle, false);
		// The receiver rotates about a point rcvSize below its centre; at 0° this offset reduces
		// to up × height.
		Vector2 rcvPivot = Vector2.down * execInfo.rcvSize;
		Vector2 rcvTargetPivot = rcvPivot + Vector2.up * height +  Vector2Extensions.GetRotated(Vector2.up, angle) *
						execInfo.rcvSize;
		execInfo.rcvBall.SetOffsetPos(rcvTargetPivot);
		// For example, with angle 0, height 100, curPos (0,0) and AtkRelativePos (0,80), the
		// receiver's offset is (0,100) and the attacker is placed at (0,180).
		Vector2 atkNewPivot = curPos + rcvTargetPivot + Vector2Extensions.GetRotated(execInfo.AtkRelativePos, angle);
		execInfo.atkStatus.setNowPos(atkNewPivot);
		execInfo.atkBall.SetPos(atkNewPivot);
		execInfo.Legs.localPosition = curPos + rcvTargetPivot + Vector2Extensions.GetRotated(execInfo.LegsRelativePos, angle);
		execInfo.Legs.localRotation = Quaternion.Euler(Vector3.forward * angle);
		execInfo.Arms.localPosition = curPos + rcvTargetPivot + Vector2Extensions.GetRotated(execInfo.ArmsRelativePos, angle);
		execInfo.Arms.localRotation = Quaternion.Euler(Vector3.forward * angle);
	}
}
