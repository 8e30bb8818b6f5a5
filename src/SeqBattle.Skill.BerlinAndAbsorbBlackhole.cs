/*
 * Runs three fan-shaped special skills of the battle sequence as coroutines that read and write
 * the shared battle state: a five-hit random barrage (Berlin A), a sweeping cut (Berlin B) and an
 * absorb that pulls targets into the caster (black hole). The Berlin B and black hole start
 * methods take the skill direction from the drag vector between G_VectED and G_VectST, set the
 * phase to SKLEXECWAIT and start their coroutine. The Arrow methods only size the aiming fan
 * through _InputAreaScale. Each coroutine reads the caster and targets from G_Ring.ChrList at
 * G_Ring.G_PhaseID, applies damage through ACTUAL_SP_UpdateDmage, and passes the summed damage to
 * spMobAnaStart. Each of the three skill coroutines ends by setting PHASE_STS.TURNEND.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using NORVIRIX;
using UnityEngine;
using Beltelio;
using Niku.Models.Data;
public partial class SeqBattle : UIBase
{
	/// <summary>
	/// Finds the targets inside a 90-degree fan of radius 350 around the caster's skill direction.
	/// It then deals five hits, each to a target drawn at random from that set, 0.2 seconds apart.
	/// With no target it only plays the effect and ends the turn. It reads getSklDir, so the skill
	/// direction must already be set.
	/// </summary>
	private IEnumerator _PhaseSP_BerlinA()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		float _hitarea = 0f;
		int dmage_sum = 0;
		GameObject tmpgo = null;
		RingCamera.ZoomINCHR(G_Ring.G_PhaseID, G_Ring.G_PhaseID, 0.25f);
		yield return this.WaitForFixedSeconds(0.5f);
		tmpgo = ParticleEffect.Instance.SetEffect((float)G_Ring.ChrList[G_Ring.G_PhaseID].nowpos.x, (float)G_Ring.ChrList[G_Ring.G_PhaseID].nowpos.y, G_ChrBall[G_Ring.G_PhaseID].BallWidget, ParticleEffect.EFCNO.CNT, false, 0f, null, 1);
		// The effect is rotated 90 degrees less than the skill direction, and a negative result
		// gets 360 added, so a direction of 30 gives -60 and then 300.
		float _effect_angle = (float)G_Ring.ChrList[G_Ring.G_PhaseID].getSklDir() - 90f;
		if (_effect_angle < 0f)
		{
			_effect_angle += 360f;
		}
		tmpgo.transform.localRotation = Quaternion.Euler(0f, 0f, _effect_angle);
		_StartSkillOnomatopoeia(G_SklUseID, 100f, 120f, false);
		Vector2 _st = new Vector2((float)G_Ring.ChrList[G_Ring.G_PhaseID].nowpos.x, (float)G_Ring.ChrList[G_Ring.G_PhaseID].nowpos.y);
		double _angC = G_Ring.ChrList[G_Ring.G_PhaseID].getSklDir();
		double _angL = 0.0;
		double _angR = 0.0;
		if (_angC < 0.0)
		{
			_angC += 360.0;
		}
		// The edge angles are the skill direction plus and minus 45 degrees, folded to at most
		// 180. With a direction of 200, the left edge is 245, folded to -115, and the right edge
		// is 155.
		_angL = _angC + 45.0;
		_angL %= 360.0;
		_angR = _angC - 45.0;
		_angR %= 360.0;
		if (_angL > 180.0)
		{
			_angL -= 360.0;
		}
		if (_angR > 180.0)
		{
			_angR -= 360.0;
		}
		// Each edge point lies 1000 units from the caster along its edge angle, converted from
		// degrees to radians, so the lines from _st to _edL and from _st to _edR bound the fan.
		Vector2 _edL = new Vector2((float)(1000.0 * System.Math.Cos(_angL / 180.0 * 3.1415926535897931)) + _st.x, (float)(1000.0 * System.Math.Sin(_angL / 180.0 * 3.1415926535897931)) + _st.y);
		Vector2 _edR = new Vector2((float)(1000.0 * System.Math.Cos(_angR / 180.0 * 3.1415926535897931)) + _st.x, (float)(1000.0 * System.Math.Sin(_angR / 180.0 * 3.1415926535897931)) + _st.y);
		_hitarea = 350f;
		// Three parallel lists stay aligned by index: the target id, whether a weak point was hit,
		// and the weak point used for the effect.
		List<int> hitCharaIdList = new List<int>();
		List<bool> hitCharaWeakHitList = new List<bool>();
		List<Vector2> hitCharaWeakHitPosList = new List<Vector2>();
		// Scans the 20 character slots. A slot counts only if isTargetChr accepts it, it is within
		// 350 of the caster, ChkSide puts it on the non-positive side of the left edge, and
		// ChkSide puts it on the non-negative side of the right edge.
		for (int ii = 0; ii < 20; ii++)
		{
			if (!isTargetChr(ii))
			{
				continue;
			}
			ChrStatus _chrSts = G_Ring.ChrList[ii];
			Vector3 _chrNowPos = _chrSts.nowpos;
			if (!NikuMath.ChkHitPosition((float)_st.x, (float)_st.y, (float)_chrNowPos.x, (float)_chrNowPos.y, _hitarea))
			{
				continue;
			}
			if (NikuMath.ChkSide((Vector2)_chrNowPos, _st, _edL) > 0)
			{
				continue;
			}
			if (NikuMath.ChkSide((Vector2)_chrNowPos, _st, _edR) < 0)
			{
				continue;
			}
			// Starts from the character's default weak position. That position is kept, and the
			// weak flag stays false, when no weak point qualifies.
			Vector2 _weakpos = _chrSts.GetWeakHitPos();
			bool WeakHitFlag = false;
			float _wDist = float.MaxValue;
			// Of the weak points that are in reach and inside the fan, the one nearest the caster
			// wins, and only when ChkHitWeak allows weak hits on this target. For example,
			// candidates at distances 120 and 80 leave the one at 80.
			_chrSts.AllWeakHitPos.ForEach(delegate(Vector2 _wPos)
			{
				if (ChkHitWeak(ii, G_Ring.G_PhaseID, -1) && NikuMath.ChkHitPosition((float)_st.x, (float)_st.y, (float)_wPos.x, (float)_wPos.y, _hitarea) && NikuMath.ChkSide(_wPos, _st, _edL) <= 0 && NikuMath.ChkSide(_wPos, _st, _edR) >= 0)
				{
					WeakHitFlag = true;
					float _dist = (float)NikuMath.GetPoint2Dist(_st, _wPos);
					if (_dist < _wDist)
					{
						_weakpos = _wPos;
						_wDist = _dist;
					}
				}
			});
			hitCharaIdList.Add(ii);
			hitCharaWeakHitList.Add(WeakHitFlag);
			hitCharaWeakHitPosList.Add(_weakpos);
		}
		// With no target, the effect stays for 1.5 seconds, the camera zooms out and the effect is
		// removed. The turn then ends with no damage and no spMobAnaStart call.
		if (hitCharaIdList.Count <= 0)
		{
			yield return this.WaitForFixedSeconds(1.5f);
			RingCamera.ZoomOUT(0.25f);
			yield return this.WaitForFixedSeconds(0.3f);
			if (tmpgo != null)
			{
				UnityEngine.Object.Destroy(tmpgo);
				tmpgo = null;
			}
			SetPhaseSts(PHASE_STS.TURNEND);
		}
		else
		{
			// There are five draws. The same target can be drawn more than once, since a target
			// leaves the pool only when it dies.
			const int hitNum = 5;
			for (int count = 0; count < hitNum; count++)
			{
				// Draws a random index into the current pool. The bounds check below turns an
				// index outside the list into a draw that does nothing and has no wait.
				int index = (int)NikuMath.GetRandLogic(hitCharaIdList.Count, 0);
				int charaId = -1;
				if (hitCharaIdList.Count > index)
				{
					charaId = hitCharaIdList[index];
				}
				if (charaId != -1)
				{
					bool weakHitFlag = false;
					if (hitCharaWeakHitList.Count > index)
					{
						weakHitFlag = hitCharaWeakHitList[index];
					}
					Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_33);
					Vector2 efcpos = G_Ring.ChrList[charaId].nowpos2;
					// The damage follows the weak flag recorded at scan time and is not re-checked
					// for each hit.
					int skldmg = GetSkillDamageWeakCheck(charaId, weakHitFlag);
					if (weakHitFlag)
					{
						Vector2 _weakpos = hitCharaWeakHitPosList[index];
						_SetSkillEffectWeak(G_Ring.G_PhaseID, charaId, G_Ring.ChrList[G_Ring.G_PhaseID].nowpos2, efcpos, _weakpos, 0.2f);
					}
					else
					{
						_SetSkillHitEffect(G_Ring.G_PhaseID, charaId, efcpos, 0.2f, true, false, G_Ring.ChrList[G_Ring.G_PhaseID]);
					}
					// The damage returned is shown, added to the total for spMobAnaStart, and
					// followed by a knockback.
					int damage = (int)ACTUAL_SP_UpdateDmage(charaId, G_Ring.G_PhaseID, skldmg);
					SetHitDmagePos(charaId, G_Ring.G_PhaseID, damage, false);
					dmage_sum += damage;
					G_ChrBall[charaId].SetKnockBack();
					// A dead target is removed from all three lists at the same index so they stay
					// aligned. An empty pool ends the barrage early and skips the remaining draws
					// and the wait.
					if (!isChrAlive(charaId))
					{
						hitCharaIdList.RemoveAt(index);
						hitCharaWeakHitList.RemoveAt(index);
						hitCharaWeakHitPosList.RemoveAt(index);
					}
					if (hitCharaIdList.Count <= 0)
					{
						break;
					}
					yield return this.WaitForFixedSeconds(0.2f);
				}
			}
			// After the barrage, the effect lingers for 1.5 seconds and is removed before the
			// summed damage goes to spMobAnaStart.
			yield return this.WaitForFixedSeconds(1.5f);
			if (tmpgo != null)
			{
				UnityEngine.Object.Destroy(tmpgo);
				tmpgo = null;
			}
			yield return StartCoroutine(spMobAnaStart(dmage_sum));
			RingCamera.ZoomOUT(0.25f);
			yield return this.WaitForFixedSeconds(0.5f);
			SetPhaseSts(PHASE_STS.TURNEND);
		}
	}

	public void PhaseBerlinBStart()
	{
		_PhaseBerlinBStart();
	}

	/// <summary>
	/// Aims Berlin B with a 90-degree fan. _firstFlag is passed through unchanged.
	/// </summary>
	public void BerlinBSkillArrow(bool _firstFlag)
	{
		_InputAreaScale(_firstFlag, 90f);
	}

	/// <summary>
	/// Resets the ball's rotation, shows the wait pose, makes the caster the skill user and starts
	/// the special in one-versus-all mode before computing the direction.
	/// </summary>
	private void _PhaseBerlinBStart()
	{
		G_ChrBall[G_Ring.G_PhaseID].SetOffsetRotZ(0f);
		SetCharaPat(G_Ring.G_PhaseID, NIKU_ENUMS.DISPPAT.WAIT);
		G_SklUseID = G_Ring.G_PhaseID;
		StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VSALL);
		Vector2 effCenterPos = new Vector2(G_VectED.x, G_VectED.y);
		Vector2 effStartPos = new Vector2(G_VectST.x, G_VectST.y);
		// When the drag start and end coincide, the start is moved 1 unit down in y so that
		// GetPoint2Ang gets two distinct points.
		if (effStartPos.x - effCenterPos.x == 0f && effStartPos.y - effCenterPos.y == 0f)
		{
			effStartPos = new Vector2(effStartPos.x, effStartPos.y - 1f);
		}
		// The skill direction runs from the drag end toward the drag start at full power. The move
		// direction is set 90 degrees beyond it.
		G_Ring.ChrList[G_Ring.G_PhaseID].setSklDir(NikuMath.GetPoint2Ang(effCenterPos, effStartPos));
		G_Ring.ChrList[G_Ring.G_PhaseID].setSklPow(1.0);
		G_Ring.ChrList[G_Ring.G_PhaseID].setMoveDir(G_Ring.ChrList[G_Ring.G_PhaseID].getSklDir() + 90.0);
		SetPhaseSts(PHASE_STS.SKLEXECWAIT);
		StartCoroutine(_PhaseSP_BerlinB());
	}

	/// <summary>
	/// Uses the same 90-degree, 350-radius fan as Berlin A but scans with nowpos2. Targets are hit
	/// in the order a sweeping edge reaches them, not at random.
	/// </summary>
	private IEnumerator _PhaseSP_BerlinB()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		int dmage_sum = 0;
		GameObject tmpgo = null;
		RingCamera.ZoomINCHR(G_Ring.G_PhaseID, G_Ring.G_PhaseID, 0.25f);
		yield return this.WaitForFixedSeconds(0.5f);
		Vector2 _st = new Vector2((float)G_Ring.ChrList[G_Ring.G_PhaseID].nowpos.x, (float)G_Ring.ChrList[G_Ring.G_PhaseID].nowpos.y);
		double _angC = G_Ring.ChrList[G_Ring.G_PhaseID].getSklDir();
		double _angL = 0.0;
		double _angR = 0.0;
		if (_angC < 0.0)
		{
			_angC += 360.0;
		}
		_angL = _angC + 45.0;
		_angL %= 360.0;
		_angR = _angC - 45.0;
		_angR %= 360.0;
		if (_angL > 180.0)
		{
			_angL -= 360.0;
		}
		if (_angR > 180.0)
		{
			_angR -= 360.0;
		}
		Vector2 _edL = new Vector2((float)(1000.0 * System.Math.Cos(_angL / 180.0 * 3.1415926535897931)) + _st.x, (float)(1000.0 * System.Math.Sin(_angL / 180.0 * 3.1415926535897931)) + _st.y);
		Vector2 _edR = new Vector2((float)(1000.0 * System.Math.Cos(_angR / 180.0 * 3.1415926535897931)) + _st.x, (float)(1000.0 * System.Math.Sin(_angR / 180.0 * 3.1415926535897931)) + _st.y);
		float _hitarea = 350f;
		// Each entry stores the id, the position seen at scan time, a hit flag, the weak flag and
		// the chosen weak point.
		List<BerlinBHitCheck> hit_charaList = new List<BerlinBHitCheck>();
		for (int ii = 0; ii < 20; ii++)
		{
			if (!isTargetChr(ii))
			{
				continue;
			}
			ChrStatus _chrSts = G_Ring.ChrList[ii];
			Vector2 _chrNowPos = _chrSts.nowpos2;
			if (!NikuMath.ChkHitPosition((float)_st.x, (float)_st.y, (float)_chrNowPos.x, (float)_chrNowPos.y, _hitarea))
			{
				continue;
			}
			if (NikuMath.ChkSide(_chrNowPos, _st, _edL) > 0)
			{
				continue;
			}
			if (NikuMath.ChkSide(_chrNowPos, _st, _edR) < 0)
			{
				continue;
			}
			Vector2 _weakpos = _chrSts.GetWeakHitPos();
			bool tmpweak = false;
			float _wDist = float.MaxValue;
			_chrSts.AllWeakHitPos.ForEach(delegate(Vector2 _wPos)
			{
				if (ChkHitWeak(ii, G_Ring.G_PhaseID, -1) && NikuMath.ChkHitPosition((float)_st.x, (float)_st.y, (float)_wPos.x, (float)_wPos.y, _hitarea) && NikuMath.ChkSide(_wPos, _st, _edL) <= 0 && NikuMath.ChkSide(_wPos, _st, _edR) >= 0)
				{
					tmpweak = true;
					float _dist = (float)NikuMath.GetPoint2Dist(_st, _wPos);
					if (_dist < _wDist)
					{
						_weakpos = _wPos;
						_wDist = _dist;
					}
				}
			});
			hit_charaList.Add(new BerlinBHitCheck(ii, _chrNowPos, false, tmpweak, _weakpos));
		}
		Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_116);
		tmpgo = ParticleEffect.Instance.SetEffect((float)G_Ring.ChrList[G_Ring.G_PhaseID].nowpos.x, (float)G_Ring.ChrList[G_Ring.G_PhaseID].nowpos.y, G_ChrBall[G_Ring.G_PhaseID].BallWidget, ParticleEffect.EFCNO.CNT, false, 0f, null, 1);
		float _effect_angle = (float)G_Ring.ChrList[G_Ring.G_PhaseID].getSklDir() - 90f;
		if (_effect_angle < 0f)
		{
			_effect_angle += 360f;
		}
		tmpgo.transform.localEulerAngles = new Vector3(0f, 0f, _effect_angle);
		_StartSkillOnomatopoeia(G_SklUseID, 100f, 120f, false);
		// Over 0.5 seconds, an edge line sweeps linearly from the right edge angle to the left
		// one. At each step, every unhit target that ChkSide puts on the negative side of the
		// current edge is hit. For a direction of 90, the sweep runs from 45 to 135 degrees.
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
		{
			float _angT = Fade.Lerp((float)_angR, (float)_angL, _t, Easing.Linear);
			Vector2 _edT = new Vector2((float)(1000.0 * System.Math.Cos(_angT / 180.0 * 3.1415926535897931)) + _st.x, (float)(1000.0 * System.Math.Sin(_angT / 180.0 * 3.1415926535897931)) + _st.y);
			foreach (BerlinBHitCheck chr in hit_charaList)
			{
				// Tests the position stored at scan time, so a target that moves during the sweep
				// is judged where it was found.
				if (NikuMath.ChkSide(chr.angle_pos, _st, _edT) < 0 && !chr.hit_flg)
				{
					int charaId = chr.id;
					// A dead target is skipped without setting hit_flg, so it is checked again on
					// later steps but deals no damage.
					if (!isChrAlive(charaId))
					{
						continue;
					}
					// The flag is written to the list entry itself, since BerlinBHitCheck must be
					// a reference type for this assignment inside foreach to compile. Each target
					// therefore takes at most one hit.
					chr.hit_flg = true;
					Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_33);
					Vector2 efcpos = G_Ring.ChrList[charaId].nowpos2;
					int skldmg = GetSkillDamageWeakCheck(charaId, chr.weak_flag);
					if (chr.weak_flag)
					{
						Vector2 _weakpos = chr.weak_pos;
						_SetSkillEffectWeak(G_Ring.G_PhaseID, charaId, G_Ring.ChrList[G_Ring.G_PhaseID].nowpos2, efcpos, _weakpos, 0.2f);
					}
					else
					{
						_SetSkillHitEffect(G_Ring.G_PhaseID, charaId, efcpos, 0.2f, true, false, G_Ring.ChrList[G_Ring.G_PhaseID]);
					}
					int damage = (int)ACTUAL_SP_UpdateDmage(charaId, G_Ring.G_PhaseID, skldmg);
					SetHitDmagePos(charaId, G_Ring.G_PhaseID, damage, false);
					dmage_sum += damage;
					G_ChrBall[charaId].SetKnockBack();
				}
			}
		}, 0.5f));
		// The effect is removed right after the sweep. With no target, the full sweep still runs
		// and spMobAnaStart gets a total of zero.
		if (tmpgo != null)
		{
			UnityEngine.Object.Destroy(tmpgo);
			tmpgo = null;
		}
		yield return StartCoroutine(spMobAnaStart(dmage_sum));
		RingCamera.ZoomOUT(0.25f);
		yield return this.WaitForFixedSeconds(0.5f);
		SetPhaseSts(PHASE_STS.TURNEND);
	}

	public void PhaseAbsorbBHStart()
	{
		_PhaseAbsorbBHStart();
	}

	public void BlackholeSkillArrow(bool _firstFlag)
	{
		_InputAreaScale(_firstFlag, 90f);
	}

	public void ExtremeBlackholeSkillArrow(bool _firstFlag)
	{
		_InputAreaScale(_firstFlag, 45f, 2f);
	}

	/// <summary>
	/// Does the same preparation as Berlin B, including the 1-unit nudge when the drag has zero
	/// length, but sets no move direction.
	/// </summary>
	private void _PhaseAbsorbBHStart()
	{
		G_ChrBall[G_Ring.G_PhaseID].SetOffsetRotZ(0f);
		SetCharaPat(G_Ring.G_PhaseID, NIKU_ENUMS.DISPPAT.WAIT);
		G_SklUseID = G_Ring.G_PhaseID;
		StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VSALL);
		Vector2 effCenterPos = new Vector2(G_VectED.x, G_VectED.y);
		Vector2 effStartPos = new Vector2(G_VectST.x, G_VectST.y);
		if (effStartPos.x - effCenterPos.x == 0f && effStartPos.y - effCenterPos.y == 0f)
		{
			effStartPos = new Vector2(effStartPos.x, effStartPos.y - 1f);
		}
		double _angleLook = NikuMath.GetPoint2Ang(effStartPos, effCenterPos);
		_angleLook += 90.0;
		if (_angleLook >= 360.0)
		{
			_angleLook %= 360.0;
		}
		float _sklRang = (float)_GetPoint2NormSpd(effCenterPos, effStartPos);
		float _waitTime = _sklRang - 0.5f;
		if (_waitTime < 0.05f)
		{
			_waitTime = 0.05f;
		}
		// The direction from the drag end toward the drag start becomes the skill direction that
		// _PhaseSP_AbsorbBH reads.
		G_Ring.ChrList[G_Ring.G_PhaseID].setSklDir(NikuMath.GetPoint2Ang(effCenterPos, effStartPos));
		G_Ring.ChrList[G_Ring.G_PhaseID].setSklPow(1.0);
		SetPhaseSts(PHASE_STS.SKLEXECWAIT);
		StartCoroutine(_PhaseSP_AbsorbBH());
	}

	/// <summary>
	/// Absorbs every target in the fan of the skill direction into the caster, damages them
	/// together, then drops them back where they stood. The fan is the arrow's: 90 degrees with
	/// radius _SMP_HIT_AREA, and for the extreme black hole 45 degrees with twice the radius.
	/// </summary>
	private IEnumerator _PhaseSP_AbsorbBH()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		int dmage_sum = 0;
		ChrStatus _useSts = G_Ring.ChrList[G_Ring.G_PhaseID];
		// ExtremeBlackhole narrows the fan to 45 degrees and doubles its radius. Any other skill
		// type uses 90 degrees and _SMP_HIT_AREA.
		bool _extreme = G_SkillType1 == SpecialData.Type.ExtremeBlackhole;
		Vector2 _dir = NikuMath.GetAng2Vect(1f, (float)_useSts.getSklDir());
		// Targets are fixed from their positions at cast time, before the zoom. Only the ids are
		// kept, in the order SPFanAreaHitCheck returns them, which is also the damage order.
		List<int> _absorbList = SPFanAreaHitCheck(G_Ring.G_PhaseID, _useSts.nowpos2, _dir, _extreme ? 45f : 90f, _extreme ? _SMP_HIT_AREA * 2f : _SMP_HIT_AREA).ConvertAll(_hit => _hit.HitId);
		RingCamera.ZoomINCHR(G_Ring.G_PhaseID, G_Ring.G_PhaseID, 0.25f);
		yield return this.WaitForFixedSeconds(0.5f);
		GameObject tmpgo = ParticleEffect.Instance.SetEffect(_useSts.nowpos.x, _useSts.nowpos.y, G_ChrBall[G_Ring.G_PhaseID].BallWidget, ParticleEffect.EFCNO.CNT, false, 0f, null, 1);
		_StartSkillOnomatopoeia(G_SklUseID, 100f, 120f, false);
		// All targets are drawn in together; damage waits until the slowest one is absorbed.
		yield return this.WaitForCoroutineGroup(_absorbList.ConvertAll(_chrId => StartCoroutine(_AbsorbMove(_chrId))));
		// An iterator cannot return a value or take out parameters, so the damage total comes back
		// through the callback.
		yield return StartCoroutine(_AbsorbDamage(_absorbList, _sum => dmage_sum = _sum));
		if (tmpgo != null)
		{
			UnityEngine.Object.Destroy(tmpgo);
			tmpgo = null;
		}
		// 吸い込んだ敵を元の位置へ落とす
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
		{
			// _AbsorbMove leaves each ball offset by (0,1000). This step lowers it linearly to
			// zero offset over 0.3 seconds.
			_absorbList.ForEach(_chrId => G_ChrBall[_chrId].SetOffsetPos(Fade.Lerp(new Vector2(0f, 1000f), Vector2.zero, _t, Easing.Linear)));
		}, 0.3f));
		_absorbList.ForEach(delegate(int _chrId)
		{
			// Clears the status flag that _AbsorbMove set and undoes its rotation and shadow
			// removal.
			ClrCharaStatus(_chrId, 134217728uL);
			G_ChrBall[_chrId].SetOffsetRotZ(0f);
			G_ChrBall[_chrId].SetShadowON();
		});
		yield return StartCoroutine(spMobAnaStart(dmage_sum));
		RingCamera.ZoomOUT(0.25f);
		yield return this.WaitForFixedSeconds(0.5f);
		SetPhaseSts(PHASE_STS.TURNEND);
	}

	/// <summary>
	/// Pulls one target in two stages: a 1-second linear move to the midpoint between it and the
	/// caster, then a 0.2-second ease-in into the caster while its body shrinks to zero. Afterwards
	/// its logical position and scale are restored, and only its drawn offset stays raised until
	/// the drop in _PhaseSP_AbsorbBH.
	/// </summary>
	private IEnumerator _AbsorbMove(int _chrId)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		Vector3 _ene_pos = G_Ring.ChrList[_chrId].nowpos;
		Vector2 _ene_scl = G_ChrBall[_chrId].GetBodyScale();
		// For example, a caster at (0,0) and a target at (200,100) give a midpoint of (100,50).
		// The caster's z is used for that point.
		Vector2 _centerPos2 = NikuMath.GetMedPoint((Vector2)G_Ring.ChrList[G_Ring.G_PhaseID].nowpos, (Vector2)_ene_pos);
		// Marks the target with this status flag for the whole absorb. _PhaseSP_AbsorbBH clears it
		// after the drop.
		SetCharaStatus(_chrId, 134217728uL);
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
		{
			Vector3 _pos = Fade.Lerp(_ene_pos, new Vector3(_centerPos2.x, _centerPos2.y, (float)G_Ring.ChrList[G_Ring.G_PhaseID].nowpos.z), _t, Easing.Linear);
			G_Ring.ChrList[_chrId].setNowPos(_pos);
		}, 1f));
		// Turns the ball toward the caster from the midpoint before the final pull.
		float _Angle = GetAim(G_Ring.ChrList[_chrId].nowpos, G_Ring.ChrList[G_Ring.G_PhaseID].nowpos);
		G_ChrBall[_chrId].SetOffsetRotZ(_Angle, true);
		G_ChrBall[_chrId].SetShadowOFF();
		Vector3 _nowPos = G_Ring.ChrList[_chrId].nowpos;
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
		{
			Vector2 _scl = Fade.Lerp(_ene_scl, Vector2.zero, _t, Easing.SinIn);
			G_ChrBall[_chrId].SetBodyScale(_scl);
			// The caster's position is read at each step, so the target follows the caster if it
			// moves.
			Vector3 _pos = Fade.Lerp(_nowPos, G_Ring.ChrList[G_Ring.G_PhaseID].nowpos, _t, Easing.SinIn);
			G_Ring.ChrList[_chrId].setNowPos(_pos);
		}, 0.2f));
		// Restores the saved position, so the damage effects in _AbsorbDamage appear where the
		// target originally stood.
		G_Ring.ChrList[_chrId].setNowPos(_ene_pos);
		G_ChrBall[_chrId].SetOffsetPos(new Vector2(0f, 1000f));
		G_ChrBall[_chrId].SetBodyScale(_ene_scl);
	}

	/// <summary>
	/// Damages each absorbed target in list order and reports the total through callback. An empty
	/// list reports 0.
	/// </summary>
	private IEnumerator _AbsorbDamage(List<int> _list, Action<int> callback)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		int _damage_sum = 0;
		bool _firstF = true;
		foreach (int _chrId in _list)
		{
			HitStop.Instance.SetHitStop(_chrId, NIKU_ENUMS.HITTYPE.SKILL, true);
			// Only the first target triggers the bound effect and the sound: SE_34 for Blackhole,
			// SE_29 for ExtremeBlackhole, and none for other types.
			if (_firstF)
			{
				G_BoundEffect.SetBoundEx(40.0, 0.2f, false, 15);
				if (G_SkillType1 == SpecialData.Type.Blackhole)
				{
					Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_34);
				}
				else if (G_SkillType1 == SpecialData.Type.ExtremeBlackhole)
				{
					Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_29);
				}
				_firstF = false;
			}
			// The weak check uses G_SklUseID, which the start method set to the caster.
			bool tmpweak = ChkHitWeak(_chrId, G_SklUseID, -1);
			int skldmage = GetSkillDamageWeakCheck(_chrId, tmpweak);
			_SetSkillHitEffect(G_Ring.G_PhaseID, _chrId, (Vector2)G_Ring.ChrList[_chrId].nowpos, 0.25f, false, tmpweak, G_Ring.ChrList[G_Ring.G_PhaseID]);
			// Shows the life gauge only for targets that ChkMyClientEnemy accepts.
			if (ChkMyClientEnemy(_chrId))
			{
				G_ChrLife[_chrId].SetGuageDispON();
			}
			int tmpdmage = (int)ACTUAL_SP_UpdateDmage(_chrId, G_Ring.G_PhaseID, skldmage);
			SetCharaPat(_chrId, NIKU_ENUMS.DISPPAT.DMAGE);
			SetHitDmagePos(_chrId, G_Ring.G_PhaseID, tmpdmage, false);
			_damage_sum += tmpdmage;
		}
		callback(_damage_sum);
	}

	public void PhaseSP_SneakerKick()
	{
		// Starts _PhaseSP_SneakerKick as a coroutine and returns at once.
		StartCoroutine(_PhaseSP_SneakerKick());
	}
}
