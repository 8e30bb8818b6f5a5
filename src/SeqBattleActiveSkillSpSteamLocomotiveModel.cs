/*
 * Runs a train special along the skill direction taken from G_VectED and G_VectST. The user leaps
 * out of view, and a rank-sized train effect travels 2000 units at twice the base speed. The
 * targets in its strip are gathered once before the run and damaged as the train reaches them.
 * Damage is summed each fixed step and passed to spMobAnaStart. The train's hit records are
 * cleared and the effect is destroyed before the user lands.
 */
using Beltelio;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class SeqBattle
{
	public void PhaseSteamLocomotiveModelStart()
	{
		_PhaseSPSteamLocomotiveModelStart();
	}

	public void SteamLocomotiveModelSkillArrow(bool _firstFlag)
	{
		_UpdateArea1(_firstFlag, 0, 0);
	}

	private void _PhaseSPSteamLocomotiveModelStart()
	{
		G_ChrBall[G_SklUseID].SetOffsetRotZ(0f, false);
		SetCharaPat(G_Ring.G_PhaseID, NIKU_ENUMS.DISPPAT.WAIT);
		StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VSALL, false);
		Vector2 vectEnd = G_VectED;
		Vector2 vectStart = G_VectST;
		// If the two points coincide, the start is moved one unit down so the points differ and an
		// angle can be taken.
		if (vectEnd == vectStart)
		{
			vectStart -= Vector2.up;
		}
		G_Ring.ChrList[G_SklUseID].setSklDir(NikuMath.GetPoint2Ang(vectEnd, vectStart));
		G_Ring.ChrList[G_SklUseID].setSklPow(1.0);
		SetPhaseSts(PHASE_STS.SKLEXECWAIT);
		StartCoroutine(_PhaseSP_SteamLocomotiveModel());
	}

	/// <summary>
	/// The user leaps out of view, the train runs from its spot along the skill direction and hits
	/// each target in its strip once, then the user lands back and the turn ends.
	/// </summary>
	private IEnumerator _PhaseSP_SteamLocomotiveModel()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		SteamLocomotiveModelParames parames = new SteamLocomotiveModelParames();
		parames.myBall.ChgChrIdleOFF();
		_DispSpChrEffectJump(false, new int[1] { G_SklUseID });
		if (ChkMyClientEnemy(G_SklUseID))
		{
			parames.myLife.SetGuageDispOFF();
		}
		yield return StartCoroutine(StartToEndCutinCo());
		yield return StartCoroutine(SteamLocomotiveAttackJump(parames));
		double trainAng = parames.myStatus.getSklDir();
		Vector2 trainStPos = parames.myStatus.nowpos2;
		// The end is 2000 units from the start along trainAng; an angle of 90 from (0,0) gives
		// (0,2000).
		Vector2 trainEdPos = (Vector2)(Quaternion.Euler(0f, 0f, (float)trainAng) * Vector3.right * 2000f) + trainStPos;
		double trainSpd = GetBaseSpd() * 2;
		// The rank is clamped to 1..4, so rank 0 reads entry 1 and rank 6 reads entry 4.
		int skillRank = Mathf.Clamp(StageDataManager.Instance.GetCharaSkillRank1(G_SklUseID), 1, 4);
		float trainHitLen = SteamLovomotiveModelConstant.trainHitArea[skillRank];
		GameObject trainEffectObj = SteamLocomotiveSkillEffect(parames, trainAng, trainStPos);
		Transform trainTrans = (trainEffectObj != null) ? trainEffectObj.transform : null;
		// Targets are fixed before the train moves; characters entering the strip later are never
		// hit.
		List<int> hitChrIdList = SteamLocomotiveHitChrList(trainStPos, trainEdPos, trainAng, trainHitLen, parames);
		Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_151, 1f);
		double trainMoveDist = NikuMath.GetPoint2Dist(trainStPos, trainEdPos);
		double trainAnimDist = 0.0;
		int damageSum = 0;
		while (trainAnimDist < trainMoveDist)
		{
			// Without a train transform no hit checks run, but distance still accumulates, so the
			// loop ends.
			if (trainTrans != null)
			{
				damageSum += SteamLocomotiveHitCheck(hitChrIdList, trainTrans, trainEdPos, trainAng, trainHitLen, parames);
			}
			trainAnimDist = SteamLocomotiveMove(trainSpd, trainAng, parames, trainAnimDist, ref trainTrans);
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		// Clears the user's hit records against every listed target so they can be hit again in
		// later turns.
		foreach (int hitChrId in hitChrIdList)
		{
			HitManager.clrHit(G_SklUseID, hitChrId);
		}
		if (trainEffectObj != null)
		{
			UnityEngine.Object.Destroy(trainEffectObj);
		}
		yield return StartCoroutine(SteamLocomotiveRingLanding(parames));
		yield return StartCoroutine(spMobAnaStart(damageSum));
		SetPhaseSts(PHASE_STS.TURNEND);
	}

	/// <summary>
	/// Squashes the body to 75% height while dipping 17 units in 0.1 s. It then springs back in
	/// parallel with the offset jump to jumpHeight, and waits for both the jump and the spring to
	/// finish.
	/// </summary>
	private IEnumerator SteamLocomotiveAttackJump(SteamLocomotiveModelParames _parames)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		Vector3 myPos = _parames.myStatus.nowpos;
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
		{
			_parames.myBall.SetBodyScale(new Vector2(1f, NORVIRIX.Fade.Lerp(1f, 0.75f, _t, NORVIRIX.Easing.QuadOut)));
			_parames.myStatus.setNowPos(NORVIRIX.Fade.Lerp(myPos, myPos - Vector3.up * 17f, _t, NORVIRIX.Easing.QuadOut), false);
		}, 0.1f, false));
		Coroutine cor = StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
		{
			_parames.myBall.SetBodyScale(new Vector2(1f, NORVIRIX.Fade.Lerp(0.75f, 1f, _t, NORVIRIX.Easing.QuadOut)));
			_parames.myStatus.setNowPos(NORVIRIX.Fade.Lerp(myPos - Vector3.up * 17f, myPos, _t, NORVIRIX.Easing.QuadOut), false);
		}, 0.1f, false));
		_parames.myBall.SetOffsetMove(Vector2.zero, SteamLovomotiveModelConstant.jumpHeight, 4f);
		StartCoroutine(_parames.myBall.ShadowScaleOut(0.15f, 0f, 0f, 0f, NORVIRIX.Easing.Linear));
		yield return _parames.myBall.WaitForConfReady();
		yield return cor;
	}

	/// <summary>
	/// A rank missing from trainScale keeps scale one. Angles at or beyond plus or minus 90 flip y,
	/// so the train is not drawn upside down when heading left: 120 degrees is flipped, 45 is not.
	/// </summary>
	private GameObject SteamLocomotiveSkillEffect(SteamLocomotiveModelParames _parames, double _trainang, Vector2 _stpos)
	{
		GameObject effectObj = ParticleEffect.Instance.SetEffect(_stpos.x, _stpos.y, _parames.myBall.BallWidget, ParticleEffect.EFCNO.CNT, false, 0f, null, 1);
		if (effectObj != null)
		{
			effectObj.transform.localEulerAngles = Vector3.forward * (float)_trainang;
			int skillRank = Mathf.Clamp(StageDataManager.Instance.GetCharaSkillRank1(G_SklUseID), 1, 4);
			Vector2 scale = Vector2.one;
			if (SteamLovomotiveModelConstant.trainScale.ContainsKey(skillRank))
			{
				scale = SteamLovomotiveModelConstant.trainScale[skillRank];
			}
			if (_trainang >= 90.0 || _trainang <= -90.0)
			{
				scale.y *= -1f;
			}
			effectObj.transform.localScale = scale;
		}
		return effectObj;
	}

	/// <summary>
	/// Speed is given per 0.01656659 s of frame time and scaled by the real deltaTime, so a frame
	/// twice that long moves twice as far. Returns the total distance run so far.
	/// </summary>
	private double SteamLocomotiveMove(double _trainSpd, double _trainAng, SteamLocomotiveModelParames _parames, double _trainAnimDist, ref Transform _trainTrans)
	{
		_trainSpd *= Time.deltaTime / 0.01656659f;
		_trainAnimDist += _trainSpd;
		if (_trainTrans != null)
		{
			_trainTrans.localPosition += (Vector3)NikuMath.GetAng2Vect(_trainSpd, _trainAng);
		}
		return _trainAnimDist;
	}
}
