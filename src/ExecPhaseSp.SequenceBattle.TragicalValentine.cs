/*
 * Runs the Tragical Valentine attack. Every foe in the hit area jumps into a bowl, the attacker
 * stirs it with a mixer, and damage is then applied to each caught target. Preparation builds a
 * TragicalValentineInfo holding the bowl, the mixer, one chocolate per target keyed by id, and
 * extra dummy chocolates. A coroutine then runs its steps strictly in sequence. The mix steps flip
 * draw order between attacker and mixer through _TragicalValentine_ChangePriority, which clears
 * SortFlag; _TragicalValentine_ResetPriority must run before the turn ends to set it back.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public partial class SeqBattle : UIBase
{
	#region General Skills
	
	public void TragicalValentineSkillArrow(bool _firstFlag)
	{
		// The hit radius comes from the skill rank of the character whose phase it is, scaled by
		// PHANTOM_FALL_SCALE, and drives the area arrow.
		int hitAreaRank = G_Ring.ChrList[G_Ring.G_PhaseID].skillRank;
		float hitRadius = TragicalValentineInfo.GetHitAreaRadiusByRank(hitAreaRank) / PHANTOM_FALL_SCALE;
		
		_UpdateSingleTargetArrowWithArea(_firstFlag, hitRadius);
	}
	
	#endregion
	
	#region Start Phase
	
	/// <summary>
	/// Starts the tragical valentine phase.
	/// </summary>
	public void PhaseTragicalValentineStart()
	{
		_PhaseSP_TragicalValentine_Start();
	}

	private void _PhaseSP_TragicalValentine_Start()
	{
		var execInfo = new TragicalValentineInfo();
		// Preparation must finish before the phase status is set and the coroutine starts, because
		// every later step reads the effects and targets it creates.
		_TragicalValentine_Preparation(execInfo);
		
		SetPhaseSts(PHASE_STS.SKLEXECWAIT);
		
		StartCoroutine(_PhaseSP_TragicalValentine(execInfo));
	}
	
	private IEnumerator _PhaseSP_TragicalValentine(TragicalValentineInfo execInfo)
	{
		yield return new WaitForFixedUpdate();

		#region Collect To Bowl
		
		// The camera zoom is awaited before the bowl appears.
		yield return RingCamera.Instance.zoomInChrCoroutine(execInfo.rcvId, execInfo.atkId);
		
		yield return _TragicalValentine_CollectToBowl(execInfo);
		
		#endregion
		
		// After the targets are in the bowl, the camera moves to a free position for the mixing
		// steps.
		yield return RingCamera.Instance.zoomInFreeCoroutine(0f, 100f);
		
		yield return this.WaitForFixedSeconds(0.2f);
		
		#region Drop By Mixer
		
		#region Jump to left side of bowl
		
		yield return _TragicalValentine_JumpToEdge(execInfo);
		
		#endregion
		
		#region Prepare for mix
		
		yield return _TragicalValentine_PrepareMixer(execInfo);
		
		#endregion
		
		#region Throw
		
		yield return _TragicalValentine_Mix(execInfo);
		
		#endregion
		
		#region Drop
		
		yield return this.WaitForFixedSeconds(0.3f);
		
		yield return _TragicalValentine_Pops(execInfo);

		yield return this.WaitForFixedSeconds(0.4f);
		
		yield return _TragicalValentine_Explodes(execInfo);
		
		#endregion
		
		#endregion
		
		#region Damage

		// Final damage is booked once per caught target with zero damage and hits. The returned
		// values are not kept.
		execInfo.targetList.ForEach((_shi) => 
			ACTUAL_SP_UpdateDamageWithAddStatus(_shi.RcvId, execInfo.atkId, 0, 0, NIKU_ENUMS.HIT_COUNT_TYPE.LAST)
		);
		
		// One popup call is made for the main receiver with a value of 0.
		SetHitDmagePos(execInfo.rcvId, execInfo.atkId, default(int), false, false, true);
		
		#endregion
		
		// Priority is reset before zooming out so normal sorting is back while the camera moves.
		yield return _TragicalValentine_ResetPriority(execInfo);
		
		yield return RingCamera.Instance.zoomOutCoroutine();
		
		yield return StartCoroutine(spMobAnaStart(execInfo.totalDamage));
		
		_TragicalValentine_CleanUp(execInfo);
		
		SetPhaseSts(PHASE_STS.TURNEND);
	}
	
	#endregion
	
	#region Start Phase
	
	private void _TragicalValentine_Preparation(TragicalValentineInfo execInfo)
	{
		execInfo.Initialize(G_SklUseID, G_SklHitID);
		
		// Get top layer as parent.
		GameObject layerTopMask = G_Transform.FindChild("LayerMove/LayerTOP/R3500").gameObject;
		
		// The bowl goes under the top layer found above, and the mixer goes under the
		// BulletManager object.
		execInfo.skillEff = new SpSkillEffect<TragicalValentineBowl>(layerTopMask);
		execInfo.mixerEff = new SpSkillEffect<TragicalValentineMixer>(BulletManager.Instance.gameObject, SpSkillEffectPrefabType.Other, "Mixer");
		
		execInfo.targetChocolates = new Dictionary<int, SpSkillEffect<TragicalValentineChocolate>>();
		// Targets are every enemy within hitAreaRadius of rcvPos.
		execInfo.targetList = GetAllEnemyInfoInRange(execInfo.atkId, execInfo.rcvPos, execInfo.hitAreaRadius, true, true, true);
		execInfo.targetList.ForEach((_shi) =>
		{
			var choc = new SpSkillEffect<TragicalValentineChocolate>(layerTopMask, SpSkillEffectPrefabType.Other, "Chocolate");
			choc.script.Setup(_shi.RcvStatus);
			
			// Dictionary.Add throws on a repeated key, so each RcvId in targetList must be unique.
			execInfo.targetChocolates.Add(_shi.RcvId, choc);
		});
		
		int numberOfChocolates = 5;
		// At least 5 dummy chocolates are made, topped up when there are fewer than 3 targets. One
		// target gives 7 dummies, none gives 8, and three or more give 5.
		if (execInfo.targetList.Count < 3) numberOfChocolates += 3 - execInfo.targetList.Count;
		execInfo.dummyChocolates = new List<SpSkillEffect<TragicalValentineChocolate>>();
		for (int i = 0; i < numberOfChocolates; i ++)
		{
			var choc = new SpSkillEffect<TragicalValentineChocolate>(layerTopMask, SpSkillEffectPrefabType.Other, "Chocolate");
			// Dummies get null in Setup because no target stands behind them.
			choc.script.Setup(null);
			
			execInfo.dummyChocolates.Add(choc);
		}
		
		StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VSALL);
		execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
		execInfo.atkBall.SetOffsetRotZ(0f);
		execInfo.atkStatus.HideLifeGaugeIfMyClientEnemy();
		execInfo.targetList.ForEach((_shi) => _shi.RcvStatus.HideLifeGaugeIfMyClientEnemy());
		execInfo.targetList.ForEach((_shi) =>
		{
			_shi.RcvStatus.chrBall.BackFireStop();
			_shi.RcvStatus.chrBall._DispBossFire(false);
		});
		
		// The chrEffect jump display is switched off for the attacker and every target together.
		var execIds = new List<int>();
		execIds.Add(execInfo.atkId);
		execIds.AddRange(execInfo.targetList.Select((_shi) => _shi.RcvId).ToList());
		_DispSpChrEffectJump(false, execIds.ToArray());
		
		CommonDropOtherToFilterBack(execInfo, execInfo.targetList.Select((_shi) => _shi.RcvStatus).ToList());
	}
	
	#endregion

	#region Executions
	
	/// <summary>
	/// Clears SortFlag, then waits for the end of the frame before setting the order. With the
	/// attacker in front, it gets priority 856 and the mixer queue 3948. Otherwise these become 848
	/// and 3956.
	/// </summary>
	private IEnumerator _TragicalValentine_ChangePriority(bool isAtkInFront, TragicalValentineInfo execInfo)
	{
		SortFlag = false;
		
		yield return YieldInstructionCache.WaitForEndOfFrame;
		
		if (isAtkInFront)
		{
			execInfo.atkBall.SetPriority(856);
			execInfo.mixerEff.script.RenderQueue = 3948;
		}else
		{
			execInfo.atkBall.SetPriority(848);
			execInfo.mixerEff.script.RenderQueue = 3956;
		}

		yield return YieldInstructionCache.WaitForFixedUpdate;
	}
	
	/// <summary>
	/// Restores SortFlag after _TragicalValentine_ChangePriority has cleared it. It also clears the
	/// same status flag on the attacker and the main receiver.
	/// </summary>
	private IEnumerator _TragicalValentine_ResetPriority(TragicalValentineInfo execInfo)
	{
		SortFlag = true;

		execInfo.atkStatus.clrStatusFlag(134217728ul);
		execInfo.rcvStatus.clrStatusFlag(134217728ul);
		
		yield return YieldInstructionCache.WaitForEndOfFrame;
	}
	#endregion
	
	#region Collect To Bowl

	private IEnumerator _TragicalValentine_CollectToBowl(TragicalValentineInfo execInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// The bowl rises on the spot where the target stood.
		execInfo.skillEff.localPosition = execInfo.rcvInitialPos;
		execInfo.skillEff.SetActive(true);
		execInfo.skillEff.script.PlaySmoke();

		yield return NORVIRIX.Fade.FloatFade(_t =>
		{
			// BackOut makes the bowl overshoot its full size briefly as it pops up, while it fades
			// in over 0.3 s.
			execInfo.skillEff.script.BowlScale = NikuEase.Lerp(Vector3.zero, Vector3.one, _t, NikuEase.EASING.BackOut);
			execInfo.skillEff.script.BowlAlpha = NikuEase.Lerp(0f, 1f, _t, NikuEase.EASING.Linear);
		}, 0.3f);

		// Every caught foe jumps into the bowl at once.
		var crList = new List<Coroutine>();
		// All jumps start together, and the wait ends only when the last target has landed.
		execInfo.targetList.ForEach((_shi) => crList.Add(StartCoroutine(_TragicalValentine_IntoTheBowl(execInfo, _shi.RcvStatus))));
		yield return this.WaitForCoroutineGroup(crList);
	}

	private IEnumerator _TragicalValentine_IntoTheBowl(TragicalValentineInfo execInfo, ChrStatus victim)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		Vector3 jumpTarget = execInfo.skillEff.script.BowlTop;
		// Each target lands at a random horizontal spread around the bowl's top, so they do not
		// stack.
		jumpTarget += Vector3.right * (float)NikuMath.GetRandFloat(-75f, SD_ROT_ATACKJUMP4);
		// The arc peaks 200 above the bowl's height, so the jump clears the rim.
		Vector3 jumpHeight = (execInfo.skillEff.script.BowlTop - execInfo.skillEff.script.BowlBottom) + Vector3.up * 200f;
		
		victim.chrBall.SetCommonJumpTurnTo(jumpTarget, jumpHeight.y, 2f, 180f, 5);
		StartCoroutine(victim.chrBall.ShadowScaleOut(0.1f, 0f, 0f, 0f, NORVIRIX.Easing.Linear));
		// The body shrinks from full size toward KUMO_SPD_WAIT over 0.3 s. The character is hidden
		// once the jump completes.
		StartCoroutine(NORVIRIX.Fade.FloatFade(_t => victim.chrBall.SetBodyScale(NikuEase.Lerp(Vector3.one, (Vector3.one * KUMO_SPD_WAIT), _t, NikuEase.EASING.Linear)), 0.3f));

		yield return victim.chrBall.WaitForConfReady();
		victim.chrBall.SetCharaDispOFF();
	}
	#endregion
	
	#region Jump to left side of bowl
	
	private IEnumerator _TragicalValentine_JumpToEdge(TragicalValentineInfo execInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		
		// The attacker jumps to the nearer rim: the left edge when the bowl is to its right,
		// otherwise the right edge. It is lifted by atkSize.
		Vector3 jumpTarget = execInfo.skillEff.localPosition.x > execInfo.atkPos.x 
			? execInfo.skillEff.script.BowlTopLeft 
			: execInfo.skillEff.script.BowlTopRight;
		jumpTarget += Vector3.up * execInfo.atkSize;
		
		Vector3 jumpHeight = (execInfo.skillEff.script.BowlTop - execInfo.skillEff.script.BowlBottom) + Vector3.up * 200f;
		
		execInfo.atkBall.SetCommonJumpTo(jumpTarget, jumpHeight.y, 3f);
		yield return execInfo.atkBall.WaitForConfReady();
		
		execInfo.atkBall.ChgChrIdleOFF();
	}
	#endregion
	
	#region Prepare for drop
	
	private IEnumerator _TragicalValentine_PrepareMixer(TragicalValentineInfo execInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		
		// posMul is -1 when the bowl is right of the attacker and 1 otherwise. It mirrors the
		// throw path and the spin.
		float posMul = execInfo.skillEff.localPosition.x > execInfo.atkPos.x ? -1f : 1f;
		
		// The mixer flies from one side of the attacker to the other, 1.5 times sizeH each way.
		// With sizeH 100 and posMul -1, it goes from x-150 to x+150.
		Vector3 throwStart = execInfo.atkPos + Vector3.right * (execInfo.atkStatus.sizeH * 1.5f) * posMul;
		Vector3 throwEnd = execInfo.atkPos + Vector3.left * (execInfo.atkStatus.sizeH * 1.5f) * posMul;
		
		float spin = 180f * posMul;
		
		yield return CommonOffsetJumpPreliminaryMove(execInfo.atkStatus);

		// The mixer is drawn in front of the attacker while it is thrown in.
		yield return _TragicalValentine_ChangePriority(false, execInfo);

		execInfo.mixerEff.localScale = Vector3.one * execInfo.atkStatus.chrScale;
		execInfo.mixerEff.localPosition = throwStart;
		execInfo.mixerEff.SetActive(true);
		
		// The throw runs 0.4 s, arcing up to 200 and unspinning from 180° to 0. It is started but
		// not awaited yet, so the fill change below overlaps its end.
		var throwCo = StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
		{
			Vector3 throwPos = NikuEase.Lerp(throwStart, throwEnd, _t, NikuEase.EASING.Linear);
			Vector3 curWave = NikuEase.LerpWave(Vector3.zero, Vector3.up * 200f, _t, NikuEase.EASING.QuadOut, NikuEase.EASING.QuadIn);
			
			float newSpin = NikuEase.Lerp(spin, 0f, _t, NikuEase.EASING.Linear);
			
			Vector3 newPos = throwPos + curWave;
			execInfo.mixerEff.localPosition = newPos;
			execInfo.mixerEff.localRotation = Quaternion.AngleAxis(newSpin, Vector3.forward);
		}, 0.4f));
		
		yield return this.WaitForFixedSeconds(0.3f);

		// This fill drop starts 0.3 s into the throw and lasts 0.1 s, ending with the throw.
		yield return NORVIRIX.Fade.FloatFade(_t =>
		{
		 	float newFill = NikuEase.Lerp(1f, 0.75f, _t, NikuEase.EASING.Linear);
			
			execInfo.mixerEff.script.Fill = newFill;
		}, 0.1f);
		
		yield return throwCo;
		
		#region Lower Mixer

		Vector3 curPos = execInfo.mixerEff.localPosition;
		// The mixer sinks by atkSize while its fill drops from 0.75 to 0.58.
		Vector3 targetPos = curPos + Vector3.down * execInfo.atkSize;
		
		yield return NORVIRIX.Fade.FloatFade(_t =>
		{
			var newPos = NikuEase.Lerp(curPos, targetPos, _t, NikuEase.EASING.Linear);
			float newFill = NikuEase.Lerp(0.75f, 0.58f, _t, NikuEase.EASING.Linear);
			
			execInfo.mixerEff.localPosition = newPos;
			execInfo.mixerEff.script.Fill = newFill;
		}, 0.4f);

		#endregion
	}
	
	#endregion
	
	private IEnumerator _TragicalValentine_Mix(TragicalValentineInfo execInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// The side is worked out once, so all three strokes start from the same rim.
		bool fromLeft = execInfo.skillEff.localPosition.x > execInfo.atkPos.x;

		// Three strokes are played. Each plays its sound first and its onomatopoeia after the
		// stroke completes.
		for (int i = 0; i < 3; i ++)
		{
			Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_124);
			yield return _TragicalValentine_SingleMix(execInfo, fromLeft);
			_StartSkillOnomatopoeia(execInfo.atkId, 30f, 50f, false, 1f, 1f);
		}
		
		yield return this.WaitForFixedSeconds(0.5f);
	}

	private IEnumerator _TragicalValentine_SingleMix(TragicalValentineInfo execInfo, bool fromLeft)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		
		Vector3 leftPos = execInfo.skillEff.script.BowlTopLeft + Vector3.up * execInfo.atkSize;
		Vector3 rightPos = execInfo.skillEff.script.BowlTopRight + Vector3.up * execInfo.atkSize;
		
		Vector3 startPos = fromLeft ? leftPos : rightPos;
		Vector3 endPos = fromLeft ? rightPos : leftPos;
		
		// The mixer's offset from the attacker is mirrored in x. It ends the outward pass on the
		// opposite side, at the same distance.
		Vector3 relativeToMixerAtStart = execInfo.mixerEff.localPosition - execInfo.atkPos;
		Vector3 relativeToMixerAtEnd = relativeToMixerAtStart;
		relativeToMixerAtEnd.x = -relativeToMixerAtStart.x;
		
		Vector3 mixerStart = execInfo.mixerEff.localPosition;
		Vector3 mixerEnd = endPos + relativeToMixerAtEnd;

		// On the outward pass the mixer is drawn in front. The attacker hops up 30 while the mixer
		// arcs by PB_1ST_JUMP_HEIGHT.
		yield return _TragicalValentine_ChangePriority(false, execInfo);
		
		yield return NORVIRIX.Fade.FloatFade(_t =>
		{
			float curJump = NikuEase.LerpWave(0f, 1f, _t, NikuEase.EASING.QuadOut, NikuEase.EASING.QuadIn);
			
			Vector3 curPos = NikuEase.Lerp(startPos, endPos, _t, NikuEase.EASING.Linear);
			Vector3 curWave = curJump * Vector3.up * 30f;
			
			execInfo.atkStatus.nowpos = curPos + curWave;
			
			Vector3 curMixerPos = NikuEase.Lerp(mixerStart, mixerEnd, _t, NikuEase.EASING.Linear);
			Vector3 curMixerWave = curJump * Vector3.up * PB_1ST_JUMP_HEIGHT;
			
			execInfo.mixerEff.localPosition = curMixerPos + curMixerWave;
		}, 0.4f);

		// On the return pass the attacker is drawn in front. Both dip downward (30 and 15) instead
		// of hopping, and both end where the stroke began.
		yield return _TragicalValentine_ChangePriority(true, execInfo);
		
		yield return NORVIRIX.Fade.FloatFade(_t =>
		{
			float curJump = NikuEase.LerpWave(0f, 1f, _t, NikuEase.EASING.QuadOut, NikuEase.EASING.QuadIn);
			
			Vector3 curPos = NikuEase.Lerp(endPos, startPos, _t, NikuEase.EASING.Linear);
			Vector3 curWave = curJump * Vector3.down * 30f;
			
			execInfo.atkStatus.nowpos = curPos + curWave;
			
			Vector3 curMixerPos = NikuEase.Lerp(mixerEnd, mixerStart, _t, NikuEase.EASING.Linear);
			Vector3 curMixerWave = curJump * Vector3.down * 15f;
			
			execInfo.mixerEff.localPosition = curMixerPos + curMixerWave;
		}, 0.4f);
	}
}
