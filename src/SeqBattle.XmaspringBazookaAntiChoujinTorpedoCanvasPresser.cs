/*
 * Three coroutines of the battle sequence run special-skill effects, and each waits one fixed
 * update before it does anything. The present fade starts one fade per visible present effect and
 * waits for all of them together. The torpedo main hit runs a bailout and a bound effect in the
 * background, deals shock-wave and main-target damage into the info object's running total, and
 * then waits for both. The canvas presser moves the skill user and its partner through jumps, a
 * cut-in and a canvas-plate crush, damages a target list built once, then puts everyone back and
 * ends the turn. Characters are addressed by id in the shared ring, ball and life arrays across 20
 * slots.
 */
using Beltelio;

//
// System
//
using System.Collections;
using System.Collections.Generic;

//
// Unity
//
using UnityEngine;

public partial class SeqBattle : UIBase
{
	/// <summary>
	/// Entries whose value or object is null, or whose object is inactive, are skipped, so only
	/// visible presents from both collections are faded.
	/// </summary>
	private IEnumerator XmaspringBazookaFadeOutPresents(XmaspringBazookaInfo _spInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		List<Coroutine> fadeList = new List<Coroutine>();
		foreach (KeyValuePair<int, SpSkillEffect<XmaspringBazookaAnime>> pair in _spInfo.presentObjList)
		{
			if (pair.Value != null && pair.Value.obj != null && pair.Value.obj.activeSelf)
			{
				fadeList.Add(StartCoroutine(pair.Value.script.FadeOut()));
			}
		}
		if (_spInfo.secondsPresentObjList.Count > 0)
		{
			foreach (SpSkillEffect<XmaspringBazookaAnime> effect in _spInfo.secondsPresentObjList)
			{
				if (effect != null && effect.obj != null && effect.obj.activeSelf)
				{
					fadeList.Add(StartCoroutine(effect.script.FadeOut()));
				}
			}
		}
		// All fades run in parallel, and the caller resumes only once the whole group has
		// finished.
		yield return this.WaitForCoroutineGroup(fadeList);
	}

	private IEnumerator AntiChoujinTorpedoMainHit(AntiChoujinTorpedoInfo _spInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		foreach (ChrStatus chara in _spInfo.TargetCharaList)
		{
			chara.ShowLifeGaugeIfMyClientEnemy();
		}
		// The bailout and the endless bound coroutines run alongside the hit, and both are awaited
		// at the end so the caller sees the full effect finish.
		Coroutine bailout = StartCoroutine(AntiChoujinTorpedoMainBailout(_spInfo));
		Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_28, 1f);
		Coroutine bound = StartCoroutine(G_BoundEffect.CallBoundEndless(5.0, GOUKARIN_BOMB_WAIT_TIME));
		ShowCommonShockWaveEffect(_spInfo.rcvPos, 190f, null, true);
		_spInfo.BombEffect.localPosition = _spInfo.rcvPos;
		_spInfo.BombEffect.SetActive(true);
		// Area damage uses the same position and 190 radius as the shock-wave visual drawn just
		// above.
		ShockWaveHitCheckAndDamageWithAddStatusTagVs1(_spInfo, _spInfo.rcvPos, 190f, 3);
		_spInfo.rcvMainBall.SetKnockBack();
		// Damage flows from the base skill damage, through the status-adjusted value, to the hit
		// display, and is added to the info object's totalDamage rather than stored in a local.
		int baseDamage = (int)GetSkillDmage(_spInfo.rcvMainId);
		int damage = (int)ACTUAL_SP_UpdateDamageWithAddStatus(_spInfo.rcvMainId, _spInfo.skillUseId, baseDamage, -1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
		SetHitDmagePos(_spInfo.rcvMainId, _spInfo.skillUseId, damage, false, false, true);
		_spInfo.totalDamage += damage;
		yield return this.WaitForFixedSeconds(0.2f);

		_spInfo.TorpedoEffect.SetActive(false);
		yield return bailout;
		yield return bound;
	}

	private IEnumerator CanvasPresserMain()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		int totalDamage = 0;
		int skillDamage = 0;
		int damage = 0;
		bool weak = false;
		int mainId = G_SklUseID;
		int partnerId = G_TagRunID;
		// Ids are swapped for the Sub variant: normally G_SklUseID is the main actor and
		// G_TagRunID the partner, and with CanvasPresserSub the roles reverse.
		if (G_SkillType2 == Niku.Models.Data.TagSpecialData.Type.CanvasPresserSub)
		{
			partnerId = G_SklUseID;
			mainId = G_TagRunID;
		}
		SeqBattle.StartSP(NIKU_ENUMS.SP_STARTMODE.MODE2VSALL, false);
		SeqBattle.SetCharaPat(mainId, NIKU_ENUMS.DISPPAT.WAIT);
		G_ChrBall[mainId].SetOffsetRotZ(0f, false);
		G_ChrBall[partnerId].SetOffsetRotZ(0f, false);
		G_ChrBall[mainId].SetStatusEffectBaseDisp(false);
		G_ChrBall[partnerId].SetStatusEffectBaseDisp(false);
		G_ChrBall[mainId].SetBatStatusEffectBaseDisp(false, true);
		G_ChrBall[partnerId].SetBatStatusEffectBaseDisp(false, true);
		G_ChrBall[mainId].SetStatusIconEffectBaseDisp(false);
		G_ChrBall[partnerId].SetStatusIconEffectBaseDisp(false);
		// Positions are captured before any jump so the return jumps near the end can send both
		// characters back here.
		Vector2 mainReturnPos = G_Ring.ChrList[mainId].nowpos2;
		Vector2 partnerReturnPos = G_Ring.ChrList[partnerId].nowpos2;
		// Only the main id is checked, but both gauges are hidden.
		if (SeqBattle.ChkMyClientEnemy(mainId))
		{
			G_ChrLife[mainId].SetGuageDispOFF();
			G_ChrLife[partnerId].SetGuageDispOFF();
		}
		SeqBattle.SetCharaPat(partnerId, NIKU_ENUMS.DISPPAT.WAIT);
		// Movement speed is zeroed for all 20 slots so nobody drifts during the sequence, and this
		// is done again after the sequence ends.
		for (int i = 0; i < 20; i++)
		{
			G_Ring.ChrList[i].setMoveSpd(0.0);
		}
		G_ChrBall[mainId].SetCommonJump(G_Ring.ChrList[mainId].nowpos, new Vector2(-315f, -240f), 160f, 4f);
		// Each jump or turn is followed by polling until the ball reports CONF_READY, so the next
		// step starts only after the motion has completed.
		while (G_ChrBall[mainId].GetConf() != ChrBall.CONF_STS.CONF_READY)
		{
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}

		// The cut-in is retried each fixed update until it starts, and then its end is polled the
		// same way.
		while (!_StartCutin(0, true))
		{
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		while (!_WaitCutinEnd())
		{
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}

		G_ChrBall[mainId].SetCommonJumpTurn(G_Ring.ChrList[mainId].nowpos, new Vector2(0f, 85f + G_Ring.ChrList[mainId].sizeH), SeqBattle.SD_ROT_RETURNJUMP, 2.4f, 0f, -180f, 0);
		while (G_ChrBall[mainId].GetConf() != ChrBall.CONF_STS.CONF_READY)
		{
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}

		// The count effect is placed at the phase character, reparented under object table entry
		// 15, and destroyed after the pair is in position.
		GameObject countEffect = ParticleEffect.Instance.SetEffect(G_Ring.ChrList[G_Ring.G_PhaseID].nowpos.x, G_Ring.ChrList[G_Ring.G_PhaseID].nowpos.y, G_ChrBall[G_Ring.G_PhaseID].BallWidget, ParticleEffect.EFCNO.CNT, false, 0f, null, 1);
		countEffect.transform.parent = G_Transform.FindChild(G_SeqBattleObjInfoTbl[15].path);
		countEffect.transform.localScale = Vector3.one;
		countEffect.transform.localPosition = new Vector3(0f, 0f, -20f);
		countEffect.transform.localEulerAngles = new Vector3(0f, 0f, -2f);
		Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_25, 1f);
		yield return this.WaitForFixedSeconds(DEVIL_WAIT_TIME);

		// Start and end are the same point, so this is a small hop in place.
		G_ChrBall[mainId].SetCommonJump(G_Ring.ChrList[mainId].nowpos, G_Ring.ChrList[mainId].nowpos, 8f, 4f);
		while (G_ChrBall[mainId].GetConf() != ChrBall.CONF_STS.CONF_READY)
		{
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		yield return this.WaitForFixedSeconds(0.25f);

		// The partner jump is not awaited; the main jump starts 0.1 s later and both are awaited
		// together. The y targets mirror each other: with sizeH 30, the partner goes to -80 and
		// the main goes to 310.
		G_ChrBall[partnerId].SetCommonJump(G_Ring.ChrList[partnerId].nowpos, new Vector2(315f, -240f + G_Ring.ChrList[partnerId].sizeH * 2f + 100f), 40f, 4f);
		yield return this.WaitForFixedSeconds(0.1f);

		G_ChrBall[mainId].SetCommonJumpTurn(G_Ring.ChrList[mainId].nowpos, new Vector2(-315f, 470f - G_Ring.ChrList[mainId].sizeH * 2f - 100f), 40f, 4f, 180f, 0f, 0);
		while (G_ChrBall[mainId].GetConf() != ChrBall.CONF_STS.CONF_READY || G_ChrBall[partnerId].GetConf() != ChrBall.CONF_STS.CONF_READY)
		{
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		yield return this.WaitForFixedSeconds(0.5f);

		if (countEffect)
		{
			UnityEngine.Object.Destroy(countEffect);
			countEffect = null;
		}
		GameObject canvasObj = UnityEngine.Object.Instantiate(ModelManager.Instance.GetBattleGameObje(ModelManager.BATTLEOBJID.SP_CANVASPRESSER_47_48_1_CANVAS), Vector3.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject;
		canvasObj.transform.parent = G_Transform.FindChild(G_SeqBattleObjInfoTbl[6].path);
		canvasObj.transform.localScale = Vector3.one;
		// The same status flag is set on both actors here and cleared from both just before the
		// turn ends.
		G_Ring.ChrList[mainId].setStatusFlag(134217728uL);
		G_Ring.ChrList[partnerId].setStatusFlag(134217728uL);

		// Targets are fixed once: the user's own slot, slots ChkTeamAtack accepts, unused, dead,
		// summoned and invisible characters are left out. The same list drives damage and the
		// final pose reset.
		List<int> targetList = new List<int>();
		for (int i = 0; i < 20; i++)
		{
			if (i == G_SklUseID)
			{
				continue;
			}
			if (SeqBattle.ChkTeamAtack(i))
			{
				continue;
			}
			ChrStatus chara = G_Ring.ChrList[i];
			if (!chara.chkUseChara() || !chara.chkAliveChara(false) || chara.chkSummonsChara() || chara.IsInvisible)
			{
				continue;
			}
			targetList.Add(i);
		}
		foreach (int target in targetList)
		{
			G_ChrBall[target].SetStatusEffectBaseDisp(false);
			G_ChrBall[target].SetBatStatusEffectBaseDisp(false, true);
			G_ChrBall[target].SetStatusIconEffectBaseDisp(false);
			if (SeqBattle.ChkMyClientEnemy(target))
			{
				G_ChrLife[target].SetGuageDispOFF();
			}
		}
		// Sorting stays off while the pair is placed by hand and is turned back on after the
		// return jumps.
		SortFlag = false;
		G_ChrBall[mainId].SetOffsetRotZ(45f, false);
		G_ChrBall[partnerId].SetOffsetRotZ(225f, false);
		GameObject canvasPlate = canvasObj.transform.FindChild("canvas/base/canvas1").gameObject;
		Vector3 mainBasePos = new Vector3(-120f, 180f, 0f);
		Vector3 partnerBasePos = new Vector3(110f, KUMO_POS_MOVERT2X, 0f);
		Vector3 mainMoveDir = new Vector3(-1f, 1f, 0f);
		Vector3 partnerMoveDir = new Vector3(1f, -1f, 0f);
		float elapsed = 0f;

		// Both positions follow the plate's local y. With y = 50 the main sits at (-170, 230), and
		// the partner moves by +50 in x and -50 in y from its base. The loop ends once y falls to
		// 0.1 or below.
		while (canvasPlate.transform.localPosition.y > 0.1f)
		{
			G_Ring.ChrList[mainId].setNowPos(mainBasePos + mainMoveDir * canvasPlate.transform.localPosition.y, false);
			G_Ring.ChrList[partnerId].setNowPos(partnerBasePos + partnerMoveDir * canvasPlate.transform.localPosition.y, false);
			elapsed += Time.deltaTime;
			// If the plate has not settled within about one second of frame time, the wait
			// ends early and the attack carries on to damage and the turn end.
			if (elapsed > 1f)
			{
				break;
			}
			// Draw priorities are set again on every iteration while the pair is being moved.
			G_ChrBall[mainId].SetPriority(8872);
			G_ChrBall[partnerId].SetPriority(8852);
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_28, 1f);
		G_BoundEffect.SetBoundEx(40.0, 0.5f, false, 15, false);
		yield return this.WaitForFixedSeconds(0.75f);

		_StartSkillOnomatopoeia(G_SklUseID, 30f, 50f, false, 1f, 1f);
		yield return this.WaitForFixedSeconds(0.15f);

		// The canvas is removed before damage so the hit effects appear on a clear ring.
		if (canvasObj)
		{
			UnityEngine.Object.Destroy(canvasObj);
			canvasObj = null;
		}
		Vector2 effectOffset = Vector2.zero;
		totalDamage = 0;
		// Each target is checked for weakness against the phase character, which picks both the
		// damage value and the effect. Each target then takes knockback, adjusted damage and the
		// damage pose, and gets its status displays back; its gauge is shown only if it is the
		// client's enemy.
		foreach (int target in targetList)
		{
			Vector2 hitPos = G_Ring.ChrList[target].nowpos;
			weak = SeqBattle.ChkHitWeak(target, G_Ring.G_PhaseID, -1, true, false, false);
			skillDamage = GetSkillDamageWeakCheck(target, weak);
			if (weak)
			{
				_SetSkillEffectWeak(G_Ring.G_PhaseID, target, G_Ring.ChrList[G_Ring.G_PhaseID].nowpos2, hitPos, effectOffset, 0.2f);
			}
			else
			{
				_SetSkillHitEffect(G_Ring.G_PhaseID, target, hitPos, 0.2f, false, weak, G_Ring.ChrList[G_Ring.G_PhaseID], 1f, 1f, false);
			}
			G_ChrBall[target].SetKnockBack();
			damage = (int)ACTUAL_SP_UpdateDmage(target, G_SklUseID, skillDamage, -1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
			SetHitDmagePos(target, G_SklUseID, damage, false, false, true);
			SeqBattle.SetCharaPat(target, NIKU_ENUMS.DISPPAT.DMAGE);
			G_ChrBall[target].ChgChrIdleON();
			G_ChrBall[target].SetStatusEffectBaseDisp(true);
			G_ChrBall[target].SetBatStatusEffectBaseDisp(true, true);
			G_ChrBall[target].SetStatusIconEffectBaseDisp(true);
			if (SeqBattle.ChkMyClientEnemy(target))
			{
				G_ChrLife[target].SetGuageDispON();
			}
			totalDamage += damage;
		}
		yield return this.WaitForFixedSeconds(0.15f);
		yield return this.WaitForFixedSeconds(0.1f);

		// Both actors rotate from their tilted offsets back to 0, and the code waits until both
		// report ready.
		G_ChrBall[mainId].SetCommonRot(45f, 0f, 24f);
		G_ChrBall[partnerId].SetCommonRot(225f, 0f, 24f);
		while (G_ChrBall[mainId].GetConf() != ChrBall.CONF_STS.CONF_READY || G_ChrBall[partnerId].GetConf() != ChrBall.CONF_STS.CONF_READY)
		{
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		G_ChrBall[mainId].ResetSpShadowPos();
		G_ChrBall[partnerId].ResetSpShadowPos();
		for (int i = 0; i < 20; i++)
		{
			G_Ring.ChrList[i].setMoveSpd(0.0);
		}
		// A gauge is shown again only for an actor that is not running its dead effect.
		if (SeqBattle.ChkMyClientEnemy(mainId))
		{
			if (!G_ChrBall[mainId].G_DeadEffectFlg)
			{
				G_ChrLife[mainId].SetGuageDispON();
			}
			if (!G_ChrBall[partnerId].G_DeadEffectFlg)
			{
				G_ChrLife[partnerId].SetGuageDispON();
			}
		}
		// The summed damage of all targets is handed over, and the sequence waits for it before
		// restoring the actors.
		yield return StartCoroutine(spMobAnaStart(totalDamage));

		G_ChrBall[mainId].SetStatusEffectBaseDisp(true);
		G_ChrBall[partnerId].SetStatusEffectBaseDisp(true);
		G_ChrBall[mainId].SetBatStatusEffectBaseDisp(true, true);
		G_ChrBall[partnerId].SetBatStatusEffectBaseDisp(true, true);
		G_ChrBall[mainId].SetStatusIconEffectBaseDisp(true);
		G_ChrBall[partnerId].SetStatusIconEffectBaseDisp(true);
		G_ChrBall[mainId].ChgChrIdleON();
		G_ChrBall[partnerId].ChgChrIdleON();
		// Both actors jump back to the positions saved at the start.
		G_ChrBall[mainId].SetCommonJump(G_Ring.ChrList[mainId].nowpos, mainReturnPos, 80f, 4f);
		G_ChrBall[partnerId].SetCommonJump(G_Ring.ChrList[partnerId].nowpos, partnerReturnPos, 80f, 4f);
		while (G_ChrBall[mainId].GetConf() != ChrBall.CONF_STS.CONF_READY || G_ChrBall[partnerId].GetConf() != ChrBall.CONF_STS.CONF_READY)
		{
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}

		RingCamera.ZoomOUT(0.25f);
		SortFlag = true;
		foreach (int target in targetList)
		{
			SeqBattle.SetCharaPat(target, NIKU_ENUMS.DISPPAT.WAIT);
			G_ChrBall[target].ChgChrIdleON();
		}
		G_Ring.ChrList[mainId].clrStatusFlag(134217728uL);
		G_Ring.ChrList[partnerId].clrStatusFlag(134217728uL);
		// Targets return to the wait pose and the flag is cleared first, because setting TURNEND
		// is the last step and hands control back to the phase flow.
		SetPhaseSts(SeqBattle.PHASE_STS.TURNEND);
	}
}
