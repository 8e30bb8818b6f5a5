/*
 * Runs a special skill as a chain of staged coroutines that share one LoveKumoRopeInfo.
 * LoveKumoRopeStart picks the skill user, builds the info, resets the attacker's pose and starts
 * LoveKumoRopeMain. LoveKumoRopeMain calls LoveKumoRopeSetup, which creates every effect and
 * computes skillDamage; if setup fails it destroys the assets and ends the turn. Otherwise it
 * awaits each stage in a fixed order: heart throw, pull-in, rope, jump, cut-in, strike, enemy
 * down, heart break and damage display. LoveKumoRopeAttackAction stores totalDamage, which
 * spMobAnaStart later reads, so the strike must come before that display.
 */
using UnityEngine;
using System.Collections;
using NORVIRIX;
using System.Collections.Generic;

public partial class SeqBattle {
	public void PhaseLoveKumoRopeStart()
	{
		LoveKumoRopeStart();
	}

	public void LoveKumoRopeSkillArrow(bool _firstFlag)
	{
		_UpdateTagergetArrow(_firstFlag);
	}
	
	private void LoveKumoRopeStart()
	{
		// A value of -1 means no skill user has been chosen yet, so the current phase ID is used
		// as the user.
		if (G_SklUseID == -1) 
		{
			G_SklUseID = G_Ring.G_PhaseID;
		}
		LoveKumoRopeInfo SpInfo = new LoveKumoRopeInfo(G_SklUseID, G_SklHitID);
		
		// The attacker starts in the WAIT pose with zero tilt, because the jump and strike stages
		// later ease its tilt from 0 to 30 and then to 70 degrees.
		SpInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
		SpInfo.atkBall.SetOffsetRotZ(0.0f);
		
		// StartCoroutine runs LoveKumoRopeMain only up to its first WaitForFixedUpdate, so
		// SKLEXECWAIT is set on the next line before setup or any stage runs.
		StartCoroutine(LoveKumoRopeMain(SpInfo));
		
		SetPhaseSts(PHASE_STS.SKLEXECWAIT);
	}
	
	private IEnumerator LoveKumoRopeMain(LoveKumoRopeInfo _spInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// Setup returns false at the first transform or effect script it cannot find; the turn
		// then ends with no damage applied.
		if (!LoveKumoRopeSetup(_spInfo))
		{
			LoveKumoRopeAssetDestroy (_spInfo);
			SetPhaseSts(PHASE_STS.TURNEND);
			yield break;
		}

		// Each stage is awaited, so the stages never overlap and each one begins from the poses
		// the previous stage left behind.
		yield return StartCoroutine(LoveKumoRopeThrowHeart(_spInfo));
		yield return StartCoroutine(LoveKumoRopeFascinateMove(_spInfo));
		yield return StartCoroutine(ExecKJ1Rope(_spInfo));
		yield return StartCoroutine(LoveKumoRopeAttackStandby(_spInfo));
		yield return StartCoroutine(StartToEndCutinCo ());
		yield return StartCoroutine(LoveKumoRopeAttackAction(_spInfo));
		yield return StartCoroutine(LoveKumoRopeEnemyDown(_spInfo));
		yield return StartCoroutine(LoveKumoRopeHeartBreak(_spInfo));
		yield return StartCoroutine(spMobAnaStart(_spInfo.totalDamage));
		LoveKumoRopeExit(_spInfo);

		SetPhaseSts(PHASE_STS.TURNEND);
	}
	
	/// <summary>
	/// Enters 1-vs-1 special mode, then creates the effects in order and stops at the first missing
	/// piece. On success, the spider-net effect, both fighters' life gauges and both idle
	/// animations are switched off, and the skill damage is computed once.
	/// </summary>
	private bool LoveKumoRopeSetup(LoveKumoRopeInfo _spInfo)
	{
		StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VS1, true);
		
		/* なでなで演出 */
		_spInfo.HeatTemptEffect = new SpSkillEffect<LoveKumoRopeTempt>(ParticleEffect.Instance.gameObject, SpSkillEffectPrefabType.Main);
		if (_spInfo.HeatTemptEffect.script == null)
		{ return false; }
		
		/* 蜘蛛エフェクト */
		Transform spiderTrace = G_Transform.FindChild("LayerMove/LayerTOP/R3500"); 
		if (spiderTrace == null) { return false; }
		
		_spInfo.ropeEffect = new SpSkillEffect<KumoRope>(spiderTrace.gameObject, SpSkillEffectPrefabType.BattleObject, null, null, ModelManager.BATTLEOBJID.KUMOROPE);
		if (_spInfo.ropeEffect.script == null)
		{ return false; }
		_spInfo.ropeEffect.script.SetupKumoRope();
		
		/* 魅惑エフェクト */
		_spInfo.FascinateEffect = new SpSkillEffect<LoveKumoRopeFascinate>(_spInfo.rcvBall.G_TransChrBase.gameObject, SpSkillEffectPrefabType.Other, "Fascinate");

		const string resName = "R4250"; 
		Transform fadeAnimSrc = G_Transform.FindChild("LayerMove/LayerTOP/" + resName); 
		if (fadeAnimSrc == null) { return false; }
		
		// The prefab named "WhiteOut" is reused as a black overlay, and alpha is set to 0 so that
		// it starts invisible.
		_spInfo.BlackOutEffect = new SpSkillEffect<ColorObject>(fadeAnimSrc.gameObject, SpSkillEffectPrefabType.Common, "WhiteOut");
		if (_spInfo.BlackOutEffect.script == null)
		{ 
			return false;
		}
		_spInfo.BlackOutEffect.script.color = Color.black;
		_spInfo.BlackOutEffect.script.alpha = 0.0f;

		/* ヒットエフェクト */
		_spInfo.HitEffect = new SpSkillEffect<LoveKumoRopeHitEffect>(fadeAnimSrc.gameObject, SpSkillEffectPrefabType.Other, "HitEffect");
		if (_spInfo.HitEffect.script == null)
		{ 
			return false;
		}
		
		/* ハートが壊れるエフェクト */
		_spInfo.HeartBreakEffect = new SpSkillEffect<LoveKumoRopeHeartBreak>(ParticleEffect.Instance.gameObject, SpSkillEffectPrefabType.Other, "HeartBreak");
		if (_spInfo.HeartBreakEffect.script == null)
		{ 
			return false;
		}
		
		_dispSpiderNetSpChrEffect(false);
		LoveKumoRopeAllEffectsOnOff(false, _spInfo.atkId, _spInfo.rcvId);
		
		/* ダメージ計算 */
		_spInfo.skillDamage = (int)GetSkillDmage(_spInfo.rcvId);

		return true;
	}

	/// <summary>
	/// When _b is true, each id's life gauge and idle animation are shown and turned on; when
	/// false, they are hidden and turned off. Each id indexes both G_Ring.ChrList and G_ChrBall, so
	/// it must be valid in both.
	/// </summary>
	private void LoveKumoRopeAllEffectsOnOff(bool _b, params int[] _ids) {
		foreach (int id in _ids) {
			var stat = G_Ring.ChrList[id];
			var ball = G_ChrBall[id];
			if (_b) {
				stat.ShowLifeGaugeIfMyClientEnemy();
				ball.ChgChrIdleON();
			} else {
				stat.HideLifeGaugeIfMyClientEnemy();
				ball.ChgChrIdleOFF();
			}
		}
	}
	
	/// <summary>
	/// Flies the heart effect from the attacker to the receiver in two halves of MoveTakeTime / 2
	/// each, adding a wave offset at right angles to the path, then awaits the effect's scale-up
	/// fade-out.
	/// </summary>
	private IEnumerator LoveKumoRopeThrowHeart(LoveKumoRopeInfo _spInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		float takeTime = _spInfo.HeatTemptEffect.script.MoveTakeTime;
		Vector3 startPos = _spInfo.atkPos;
		Vector3 endPos   = _spInfo.rcvPos;
		
		// For example, with the attacker at (0,0) and the receiver at (200,0), the midpoint is
		// (100,0).
		Vector3 midPos   = Vector3.Lerp(startPos, endPos, 0.5f);
				
		_spInfo.HeatTemptEffect.localPosition = startPos;
		
		// _dir points from the receiver back to the attacker and is rotated 90 degrees to give the
		// wave's sideways axis. In the example above, _dir is (-1,0); since x is not above 0, rot
		// is -90.
		Vector3 _dir = (startPos - endPos).normalized;
		float rot = (_dir.x > 0.0f) ? 90.0f : -90.0f;
		
		float sinWaveValue = _spInfo.HeatTemptEffect.script.SinWaveValue;
		NikuEase.EASINGWAVE waveType = _spInfo.HeatTemptEffect.script.WaveType;
		
		_spInfo.HeatTemptEffect.SetActive(true);

		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_139, 1.0f);

		yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
		{
			Vector3 easePos = NikuEase.Lerp(startPos, midPos, _t, NikuEase.EASING.Linear);
			Vector3 addPos  = NikuEase.LerpWave(Vector3.zero, Vector3Extensions.GetZRotated (_dir, rot) * sinWaveValue, _t, waveType);
			_spInfo.HeatTemptEffect.localPosition = easePos + addPos;
		}, takeTime / 2.0f));

		
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
		{
			Vector3 easePos = NikuEase.Lerp(midPos, endPos, _t, NikuEase.EASING.Linear);
			Vector3 addPos  = NikuEase.LerpWave(Vector3.zero, Vector3Extensions.GetZRotated (_dir, rot) * sinWaveValue, _t, waveType);
			// The wave offset is added in the first half and subtracted here in the second, so its
			// side flips at the midpoint.
			_spInfo.HeatTemptEffect.localPosition = easePos - addPos;
		}, takeTime / 2.0f));
		
		yield return StartCoroutine(_spInfo.HeatTemptEffect.script.PlayScaleUpFadeOut());
	}
	
	/// <summary>
	/// Shows the fascinate effect, waits 0.75 s, then drags the receiver in a straight line from
	/// its position to the attacker's over 0.95 s. The three-shot sound coroutine is not awaited,
	/// so it plays while the receiver moves.
	/// </summary>
	private IEnumerator LoveKumoRopeFascinateMove(LoveKumoRopeInfo _spInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		/* 魅惑の演出 */
		_spInfo.FascinateEffect.SetActive(true);
		yield return this.WaitForFixedSeconds(0.75f);
		/* 引き寄せる */
		StartCoroutine(Beltelio.Singleton<SoundManagerUI>.Instance.ContinuousPlaySE(SeId.SE_163, 3, 0.25f, 1.0f));
		Vector3 startPos = _spInfo.rcvPos;
		Vector3 endPos   = _spInfo.atkPos;
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
		{
			_spInfo.rcvStatus.setNowPos(NikuEase.Lerp(startPos, endPos, _t, NikuEase.EASING.Linear));
		}, 0.95f));

		_spInfo.FascinateEffect.SetActive(false);
	}
	
	/// <summary>
	/// Awaits a camera shake, puts the receiver in its damage pose, then jumps the attacker: over
	/// KUMO_TIM_JUMP2 seconds it slides 40 units left, its offset rises to 200 with QuadOut easing,
	/// and its tilt reaches 30 degrees.
	/// </summary>
	private IEnumerator LoveKumoRopeAttackStandby(LoveKumoRopeInfo _spInfo)
	{
		const float KUMO_TIM_JUMP2 = 0.16f;
		yield return YieldInstructionCache.WaitForFixedUpdate;
		
		yield return StartCoroutine(G_BoundEffect.CallBoundEndless(5.0d, 0.8f));
		
		_spInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE); 
		
		yield return StartCoroutine(CommonOffsetJumpPreliminaryMove(_spInfo.atkStatus));
		
		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_58, 1.0f);
		
		Vector3 startPos = _spInfo.atkPos;
		Vector3 endPos   = _spInfo.atkPos + Vector3.left * 40.0f;
		Vector2 endOffsetPos  = Vector2.up * 200.0f;
		
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
		{
			_spInfo.atkStatus.setNowPos(NikuEase.Lerp(startPos, endPos, _t, NikuEase.EASING.Linear), true);

			_spInfo.atkBall.SetOffsetPos(NikuEase.Lerp(Vector2.zero, endOffsetPos, _t, NikuEase.EASING.QuadOut));
			_spInfo.atkBall.SetOffsetRotZ(NikuEase.Lerp(0.0f, 30.0f, _t, NikuEase.EASING.Linear));
			
		}, KUMO_TIM_JUMP2));
	}
	
	private IEnumerator LoveKumoRopeAttackAction(LoveKumoRopeInfo _spInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		
		// This continues from the pose the standby stage left: offset 200 and tilt 30. Over 0.08 s
		// the attacker moves a further 20 units left and tilts to 70 degrees.
		Vector3 startPos = _spInfo.atkPos;
		Vector3 endPos   = startPos + Vector3.left * 20.0f;
		
		Vector2 startOffsetPos  = Vector2.up * 200.0f;
		// The landing height depends on both fighters' sizes; for example, atkSize 50 and rcvSize
		// 70 give (50+70)*0.8 = 96.
		float heightRate = (_spInfo.atkSize + _spInfo.rcvSize) * 0.8f;
		Vector2 endOffsetPos  = Vector2.up * heightRate;
		
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
		{
			_spInfo.atkStatus.setNowPos(NikuEase.Lerp(startPos, endPos, _t, NikuEase.EASING.Linear), true);
			_spInfo.atkBall.SetOffsetPos(NikuEase.Lerp(startOffsetPos, endOffsetPos, _t, NikuEase.EASING.Linear));
			_spInfo.atkBall.SetOffsetRotZ(NikuEase.Lerp(30.0f, 70.0f, _t, NikuEase.EASING.Linear));
			
		}, 0.08f));

		_spInfo.rcvStatus.ShowLifeGaugeIfMyClientEnemy();
		/* !!! 叩く */
		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_38, 1.0f);
		/* !!! カメラ震動  */
		G_BoundEffect.SetBoundEx(40.0d, 0.5f, false, 15); 

		_StartSkillOnomatopoeia(_spInfo.rcvId, 30.0f, 50.0f);
		// The hit effect is placed rcvSize above the receiver's position.
		Vector2 effectPos = (Vector2)_spInfo.rcvPos + Vector2.up * _spInfo.rcvSize;
		_SetSkillHitEffect(G_SklUseID, G_SklHitID, effectPos, 0.25f, false, false, _spInfo.rcvStatus);
		
		/* ダメージ反映 */
		_spInfo.totalDamage = (int)ACTUAL_SP_UpdateDamageWithAddStatus(_spInfo.rcvId, _spInfo.atkId, _spInfo.skillDamage, -1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
		// The status-error flag is set only when this hit is not the boss's last hit.
		if (!_spInfo.isBossLastHit) {
			_spInfo.rcvStatus.setStatusFlag((ulong)NIKU_ENUMS.STATUSFLAG.STATUSERR);
		}
		SetHitDmagePos(_spInfo.rcvId, _spInfo.atkId, _spInfo.totalDamage, false, false, true);
		
		// The rope bounce starts 0.2 s after the hit.
		yield return this.WaitForFixedSeconds(0.2f);
		
		_spInfo.ropeEffect.script.BoundKumoRope();
	}
}
