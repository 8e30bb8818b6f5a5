/*
 * Plays special-move sequences in a ring battle: cut-in, scripted ball movement, damage, then turn
 * end. The Culf and Camel coroutines take the user ID from the current phase and read the target
 * from G_SklHitID. They wait by polling ChrBall conf states each fixed update, pick a damage
 * routine from G_SkillType1, freeze 20 characters, await spMobAnaStart and set TURNEND. The
 * mountain move is split in two: a synchronous start that sets SKLEXECWAIT, and a jump coroutine
 * aimed at the corner post with the most characters near it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Niku.Models.Data;

public partial class SeqBattle : UIBase
{
	private IEnumerator _PhaseSP_Culf()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		// The user comes from the phase, while the hit ID must already be set before this
		// coroutine runs.
		G_SklUseID = G_Ring.G_PhaseID;
		yield return StartCoroutine(StartToEndCutinCo());

		// Start positions are captured before any movement so the jump can be planned from where
		// both characters stood.
		var _skluse_stpos = G_Ring.ChrList[G_SklUseID].nowpos;
		var _sklhit_stpos = G_Ring.ChrList[G_SklHitID].nowpos;

		G_Ring.ChrList[G_SklUseID].setStatusFlag(NikuDefine.STS_FLAG.SP_DISP_NONE);
		G_Ring.ChrList[G_SklHitID].setStatusFlag(NikuDefine.STS_FLAG.SP_DISP_NONE);
		G_ChrBall[G_SklHitID].ClrCounterEffect();

		G_Ring.ChrList[G_SklUseID].HideLifeGaugeIfMyClientEnemy();
		G_Ring.ChrList[G_SklHitID].HideLifeGaugeIfMyClientEnemy();
		_DispSpChrEffectDefaultChrId(false, new[] {G_SklUseID, G_SklHitID});

		// The return point is the target's position shifted down in y by JRS_ATKSTAND1_X scaled by
		// the target's chara size.
		var _back_pos = new Vector2(_sklhit_stpos.x, _sklhit_stpos.y -
				JRS_ATKSTAND1_X * RingCashManager.GetCharaSize((G_SklHitID)));

		G_ChrBall[G_SklHitID].SetCulfBrandingTurnJumpHit(200, 5.0f);
		G_ChrBall[G_SklUseID].SetCulfBrandingTurnJumpUse(_skluse_stpos, _back_pos, 200, 5.0f);

		G_Ring.ChrList[G_SklUseID].setStatusFlag(NikuDefine.STS_FLAG.TO_TOP);

		// Because both != tests are joined by &&, the loop ends as soon as either ball reaches
		// CONF_READY, not both.
		while (G_ChrBall[G_SklHitID].GetConf() != ChrBall.CONF_STS.CONF_READY
				&& G_ChrBall[G_SklUseID].GetConf() != ChrBall.CONF_STS.CONF_READY)
		{
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		yield return this.WaitForFixedSeconds(0.3f);

		// Both balls get the same offset move, but only the user ball is waited on below.
		G_ChrBall[G_SklUseID].SetOffsetMove(new Vector2(0, 200), new Vector2(0, 0), 7);
		G_ChrBall[G_SklHitID].SetOffsetMove(new Vector2(0, 200), new Vector2(0, 0), 7);
		
		while (G_ChrBall[G_SklUseID].GetConf() != ChrBall.CONF_STS.CONF_READY)
		{
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		G_Ring.ChrList[G_SklUseID].ShowLifeGaugeIfMyClientEnemy();
		G_Ring.ChrList[G_SklHitID].ShowLifeGaugeIfMyClientEnemy();

		G_BoundEffect.SetBoundEx(40.0,0.5f,false,15);
	
		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_29);
	
		_StartSkillOnomatopoeia(G_SklUseID,30.0f,50.0f);

		// Weakness is checked first because the skill damage depends on it.
		bool tmpweak = ChkHitWeak(G_SklHitID, G_Ring.G_PhaseID,-1,true);
		int skldmg = GetSkillDamageWeakCheck(G_SklHitID, tmpweak);

		// Only the Mk2 variant adds a stun icon effect to the target.
		if (G_SkillType1 == SpecialData.Type.CalfBrandingMk2)
		{
			G_Ring.ChrList[G_SklHitID].chrBall.SetBatStatusEffect(NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.STUN, 2, 0);
		}

		int alldmg = 0;
		// Both branding types use the plain damage update, and any other skill type routed here
		// also applies added status.
		if(G_SkillType1 == SpecialData.Type.CurfBranding || G_SkillType1 == SpecialData.Type.CalfBrandingMk2)
		{
			alldmg = (int)ACTUAL_SP_UpdateDmage(G_SklHitID, G_SklUseID, skldmg);
		}
		else
		{
			alldmg = (int)ACTUAL_SP_UpdateDamageWithAddStatus(G_SklHitID, G_SklUseID, skldmg);
		}

		_SetSkillHitEffect(G_Ring.G_PhaseID, G_SklHitID, G_Ring.ChrList[G_SklHitID].nowpos, 0.25f, false, tmpweak, G_Ring.ChrList[G_Ring.G_PhaseID]);

		// The shown damage is the total minus the target's stored skill damage, e.g. total 500
		// with 120 stored shows 380.
		int _bkupDamage = G_Ring.ChrList[G_SklHitID].getSklDmage();
		SetHitDmagePos(G_SklHitID, G_SklUseID, alldmg - _bkupDamage);

		G_Ring.ChrList[G_SklHitID].clrStatusFlag(NikuDefine.STS_FLAG.NEW_BORN);

		// Movement speed is zeroed for indices 0–19, so ChrList needs at least 20 entries.
		for (var ii = 0; ii < 20; ii++)
		{
			G_Ring.ChrList[ii].setMoveSpd (0);
		}
		yield return StartCoroutine(spMobAnaStart(alldmg));

		// The end-turn animation and its half-second wait are skipped while the target's death
		// effect plays.
		if (!G_ChrBall[G_SklHitID].G_DeadEffectFlg)
		{
			G_ChrBall[G_SklHitID].SetCulfBrandingEndTurn();

			while (G_ChrBall[G_SklHitID].GetConf() != ChrBall.CONF_STS.CONF_READY)
			{
				yield return YieldInstructionCache.WaitForFixedUpdate;
			}
			yield return this.WaitForFixedSeconds(0.5f);
		}

		if( isChrAlive(G_SklHitID))
		{
		    SetCharaPat(G_SklHitID, NIKU_ENUMS.DISPPAT.WAIT);
		}

		_DispSpChrEffectDefaultChrId(true, new[] {G_SklUseID, G_SklHitID});
		RingCamera.ZoomOUT((float)0.25);
		// TURNEND is set last so the turn does not advance while effects are still being restored.
		SetPhaseSts(PHASE_STS.TURNEND);
	}
	
	public void PhaseMountainStart()
	{
		_PhaseMountainStart();
	}

	public void MountainSkillArrow(bool _firstFlag)
	{
		_UpdatePostArrow(_firstFlag, true);
	}

	void _PhaseMountainStart()
	{
		// A value of -1 means no user was chosen, so the phase character is used.
		if (G_SklUseID == -1)
		{
			G_SklUseID = G_Ring.G_PhaseID;
		}
		G_ChrBall[G_SklUseID].SetOffsetRotZ(0.0f, false);
		SetCharaPat(G_SklUseID, NIKU_ENUMS.DISPPAT.WAIT);
		G_ChrBall[G_SklUseID].BottomFireON();
		G_ChrBall[G_SklUseID].ChgChrIdleOFF();
		SetPhaseSts(PHASE_STS.SKLEXECWAIT);
		// StartCoroutine runs the jump coroutine up to its first yield, so _StartCutin(0) is
		// called before StartSP.
		StartCoroutine(_PhaseMountainJumpStart());
		StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VSALL);
	}
	
	IEnumerator _PhaseMountainJumpStart()
	{
		_StartCutin(0);
		while (!_WaitCutinEnd())
		{
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		
		// The jump aims at the corner post with the most characters around it.
		var _post_ureter = GetEnemyMountainPostId();
		
		G_Ring.ChrList[G_SklUseID].setStatusFlag(NikuDefine.STS_FLAG.SP_JUMP);
		
		var _jump_pos = _GetBackJumpPosition();
		// The back position is a copy of the current position, so the ball lands where it started.
		var _back_pos = new Vector2(G_Ring.ChrList[G_SklUseID].nowpos.x, G_Ring.ChrList[G_SklUseID].nowpos.y);
		G_ChrBall[G_SklUseID].SetMountainJump(G_Ring.ChrList[G_SklUseID].nowpos, _jump_pos, _back_pos, _jump_pos, _post_ureter, 0.5f, 50);
		// Sound, shake and onomatopoeia fire once the ball is airborne, then the SP_JUMP flag is
		// held until it lands.
		while (G_ChrBall[G_SklUseID].GetConf() != ChrBall.CONF_STS.CONF_JUMPING)
		{
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		_StartSkillOnomatopoeia(G_SklHitID,-60.0f,30.0f);
		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_41);
		G_BoundEffect.SetBoundEx(40.0,0.5f,false,15);
		while (G_ChrBall[G_SklUseID].GetConf() != ChrBall.CONF_STS.CONF_READY)
		{
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		G_Ring.ChrList[G_SklUseID].clrStatusFlag(NikuDefine.STS_FLAG.SP_JUMP);
	}

	private NIKU_ENUMS.ROPEINF GetEnemyMountainPostId()
	{
		// If no character falls inside any area, all counts stay 0 and post value 0 is returned.
		var _ret_post_id = 0;
		var post_ure = new Dictionary<NIKU_ENUMS.ROPEINF, int>
		{
			{ NIKU_ENUMS.ROPEINF.POST_LU, 0 },
			{ NIKU_ENUMS.ROPEINF.POST_RU, 0 },
			{ NIKU_ENUMS.ROPEINF.POST_RD, 0 },
			{ NIKU_ENUMS.ROPEINF.POST_LD, 0 },
		};
		var _acs_stage_id = StageDataManager.Instance.GetCharaSkillRank1(G_Ring.G_PhaseID);
		
		// Only characters 0–3 are counted.
		for ( var cid = 0; cid < 4; cid++ )
		{
			var _pos_stage_x = NikuMath.PostoStageBlockX(G_Ring.ChrList[cid].nowpos2.x);
			var _pos_stage_y = NikuMath.PostoStageBlockY(G_Ring.ChrList[cid].nowpos2.y);
			
			for (var _mstage_id = 0; _mstage_id < 4; _mstage_id++)
			{
				var _block_start = NIKU_DATA.MountainPostAreaList[_acs_stage_id][_mstage_id][0];
				var _block_end = NIKU_DATA.MountainPostAreaList[_acs_stage_id][_mstage_id][1];
				
				// A character in block (10,10) is never counted.
				if (_pos_stage_x == 10 && _pos_stage_y == 10) continue;
	
				// Bounds are inclusive, and a character inside overlapping areas is counted once
				// for each area.
				if (_pos_stage_x >= _block_start.x && _pos_stage_y >= _block_start.y
					&& _pos_stage_x <= _block_end.x && _pos_stage_y <= _block_end.y)
				{
					switch (_mstage_id)
					{
						case 0: post_ure[NIKU_ENUMS.ROPEINF.POST_LU] += 1; break;
						case 1: post_ure[NIKU_ENUMS.ROPEINF.POST_RU] += 1; break;
						case 2: post_ure[NIKU_ENUMS.ROPEINF.POST_RD] += 1; break;
						case 3: post_ure[NIKU_ENUMS.ROPEINF.POST_LD] += 1; break;
					}
				}
			}
		}
		var _ret_post = 0;
		foreach(var _r in post_ure)
		{
			// The strict > comparison keeps the post found first on a tie, e.g. RU 2 and RD 2 keep
			// whichever was visited first.
			if (_r.Value > _ret_post)
			{
				_ret_post = _r.Value;
				_ret_post_id = (int)_r.Key;
			}
		}
		return (NIKU_ENUMS.ROPEINF)_ret_post_id;
	}
	
	private Vector2 _GetBackJumpPosition()
	{
		var ret = Vector2.zero;
		
		var _topos = (float)NikuMath.GetRandFLogic(100, 50);
		
		// The offset direction depends on the target ID: 0 gives +x −y, 1 −x −y, 2 −x +y, 3 +x +y.
		// Any other ID leaves Vector2.zero.
		switch(G_SklHitID)
		{
			case 0:
				ret = new Vector2(G_Ring.ChrList[G_SklUseID].nowpos.x + _topos, G_Ring.ChrList[G_SklUseID].nowpos.y - _topos);
				break;
			case 1:
				ret = new Vector2(G_Ring.ChrList[G_SklUseID].nowpos.x - _topos, G_Ring.ChrList[G_SklUseID].nowpos.y - _topos);
				break;
			case 2:
				ret = new Vector2(G_Ring.ChrList[G_SklUseID].nowpos.x - _topos, G_Ring.ChrList[G_SklUseID].nowpos.y + _topos);
				break;
			case 3:
				ret = new Vector2(G_Ring.ChrList[G_SklUseID].nowpos.x + _topos, G_Ring.ChrList[G_SklUseID].nowpos.y + _topos);
				break;
		}

		return ret;
	}

	public void PhaseSP_Camel()
	{
		StartCoroutine(_PhaseSP_Camel());
	}

	private IEnumerator _PhaseSP_Camel()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		GameObject tmpgo = null;
		StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VS1, true);
		
		G_SklUseID = G_Ring.G_PhaseID;
		// _StartCutin is retried each fixed update until it reports that the cut-in started.
		while (!_StartCutin(0, true))
		{
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		while (!_WaitCutinEnd())
		{
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		G_BoundEffect.SetBoundEx(40.0,0.5f,true,15);
		tmpgo = ParticleEffect.Instance.SetEffect(G_Ring.ChrList[G_SklUseID].nowpos.x,G_Ring.ChrList[G_SklUseID].nowpos.y,
			G_ChrBall[G_SklUseID].BallWidget,ParticleEffect.EFCNO.CNT, false);
		// The effect is turned to the skill direction minus 90 degrees, e.g. a direction of 180
		// gives a z rotation of 90.
		tmpgo.transform.localRotation = Quaternion.Euler(0.0f, 0.0f, (float)(G_Ring.ChrList[G_SklUseID].getSklDir() - 90));
		
		_StartSkillOnomatopoeia(G_SklHitID,30.0f,50.0f);
		
		bool tmpweak = ChkHitWeak(G_SklHitID, G_Ring.G_PhaseID,-1,true);
		int skldmg = GetSkillDamageWeakCheck(G_SklHitID, tmpweak);
		
		_SetSkillHitEffect(G_Ring.G_PhaseID, G_SklHitID, G_Ring.ChrList[G_SklHitID].nowpos, 0.25f, false, tmpweak, G_Ring.ChrList[G_Ring.G_PhaseID]);
        
		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_30);
		SetCharaPat(G_SklHitID, NIKU_ENUMS.DISPPAT.DMAGE);
		int alldmg = 0;
		// Only CamelClutch uses the plain damage update; other types routed here also apply added
		// status.
		if (G_SkillType1 == SpecialData.Type.CamelClutch)
		{
			alldmg = (int)ACTUAL_SP_UpdateDmage(G_SklHitID, G_SklUseID, skldmg);
		}
		else
		{
			alldmg = (int)ACTUAL_SP_UpdateDamageWithAddStatus(G_SklHitID, G_SklUseID, skldmg);
		}
		
		int _bkupDamage = G_Ring.ChrList[G_SklHitID].getSklDmage();
		SetHitDmagePos(G_SklHitID, G_SklUseID, alldmg - _bkupDamage);
		
		for (int ii=0;ii<20;ii++)
		{
			G_Ring.ChrList[ii].setMoveSpd (0);
		}
		yield return StartCoroutine(spMobAnaStart(alldmg));
		
		// The target returns to WAIT only if it is alive, not dead and has not left.
		if (G_Ring.ChrList[G_SklHitID].chkAliveChara(false)
		    && !G_Ring.ChrList[G_SklHitID].chkDeadChara(false)
		    && !G_Ring.ChrList[G_SklHitID].chkLeaveChara())
		{
			SetCharaPat(G_SklHitID, NIKU_ENUMS.DISPPAT.WAIT);
		}

		// The effect object is kept through the damage animation and destroyed only after it ends.
		if (tmpgo != null)
		{
			GameObject.Destroy(tmpgo);
			tmpgo = null;
		}
		
		RingCamera.ZoomOUT((float)0.25);
		SetPhaseSts(PHASE_STS.TURNEND);
	}

	public void PhaseSP_MM()
	{
		StartCoroutine(_PhaseSP_MM());
	}
}
