/*
 * Plays a volcano special attack. After the attackers jump into place, smoke spirals while the
 * volcano appears. The cut-in, shake and eruption follow, and the eruption fires meteors one after
 * another. Each meteor landing damages every other target character and adds to
 * execInfo.totalDamage, which the damage tally reads before cleanup and turn end.
 */
using System.Collections;
using UnityEngine;
using Niku;
using Niku.Models;
using NORVIRIX;

public partial class SeqBattle
{
	private IEnumerator PhaseSPSixDisaster(SixDisasterInfo execInfo)
	{
		yield return YieldInstructionCache.WaitForEndOfFrame;

		yield return StartCoroutine(_SixDisaster_Preparation(execInfo));

		{
			// The smoke spiral is not awaited, so it runs while the volcano appears.
			StartCoroutine(_SixDisaster_MoveSmoke(execInfo, 0.5f));
			execInfo.Volcano.SetActive(true);
			yield return execInfo.Volcano.script.Appear(1f, 2, 0.2f);

			yield return StartCoroutine(StartToEndCutinCo());

			yield return execInfo.Volcano.script.Shake(2f, 5f, AS_ANGLE_2ND);
			// erruptCoroutine is set only inside the Erupt callback. Yielding it afterwards waits
			// for all meteors, and a null value only waits one frame.
			Coroutine erruptCoroutine = null;
			yield return execInfo.Volcano.script.Erupt(0.1f, 1.5f, () => {
				Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_41, 1.0f );
				G_BoundEffect.SetBoundEx(80f, 0.5f, true, 15, false);
				erruptCoroutine = StartCoroutine(_SixDisaster_Erruption(execInfo));
			});
			yield return erruptCoroutine;

			execInfo.Volcano.script.Fade(0.5f);
		}

		yield return StartCoroutine(spMobAnaStart(execInfo.totalDamage));

		_SixDisaster_Cleanup(execInfo);

		SetPhaseSts(PHASE_STS.TURNEND);
	}

	/// <summary>
	/// Resets the user's pose, turns off back fire and jumps both attackers to their set positions.
	/// Idle is turned off only once both jumps report ready.
	/// </summary>
	private IEnumerator _SixDisaster_Preparation(SixDisasterInfo execInfo)
	{
		execInfo.skillUseStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
		execInfo.skillUseBall.SetOffsetRotZ(0.0f, false);

		execInfo.atkMainBall.BackFireOFF();
		execInfo.atkSubBall.BackFireOFF();

		execInfo.atkMainBall.SetCommonJumpTo(execInfo.mainPos, SpAttackVar2vsBase.JumpHeight, SpAttackVar2vsBase.JumpSpeed);
		execInfo.atkSubBall.SetCommonJumpTo(execInfo.subPos, SpAttackVar2vsBase.JumpHeight, SpAttackVar2vsBase.JumpSpeed);

		var crList = new System.Collections.Generic.List<Coroutine>();
		crList.Add(StartCoroutine(execInfo.atkMainBall.WaitForConfReady()));
		crList.Add(StartCoroutine(execInfo.atkSubBall.WaitForConfReady()));
		yield return MonoBehaviourExtensions.WaitForCoroutineGroup(this, crList);

		execInfo.atkMainBall.ChgChrIdleOFF();
		execInfo.atkSubBall.ChgChrIdleOFF();
	}

	/// <summary>
	/// Moves the two smokes in mirrored half-circles. Each pass turns 180° around a centre placed
	/// along the current angle, and the end point becomes the next start. Radii shrink to 0.96,
	/// 0.72, 0.48 and 0.24 of the base, and the durations keep the ratio 4:3:2:1.
	/// </summary>
	private IEnumerator _SixDisaster_MoveSmoke(SixDisasterInfo execInfo, float duration)
	{
		execInfo.MainSmoke.SetActive(true);
		execInfo.SubSmoke.SetActive(true);

		float currentAngle = 0;
		Vector3 mainStartPos = execInfo.mainSmokeStartPos;
		Vector3 subStartPos = execInfo.subSmokeStartPos;
		Vector3 currentMainCenterPos = NIKU.RING_CENTER_POS3;
		Vector3 currentSubCenterPos = NIKU.RING_CENTER_POS3;

		var mainBaseRadius = Vector3.Distance(mainStartPos, currentMainCenterPos);
		var subBaseRadius = Vector3.Distance(subStartPos, currentSubCenterPos);

		// The onomatopoeia is placed at a random x within ±DEVIL_SHT_SHOT_OX and a random y from 0
		// to 630.
		float onoX = (float)NikuMath.GetRandF(DEVIL_SHT_SHOT_OX, -DEVIL_SHT_SHOT_OX);
		float onoY = (float)NikuMath.GetRandF(630f, 0);

		_StartSkillOnomatopoeia(execInfo.atkMainId, new Vector3(onoX, onoY), false);

		int i = 0;
		while (i < 4)
		{
			var currentMainRadius = mainBaseRadius * (0.96f - 0.24f * i);
			currentMainCenterPos = mainStartPos + (Vector3.right.GetZRotated(currentAngle) * currentMainRadius);
			var currentSubRadius = subBaseRadius * (0.96f - 0.24f * i);
			currentSubCenterPos = subStartPos + (Vector3.left.GetZRotated(currentAngle) * currentSubRadius);
			yield return StartCoroutine(Fade.FloatFade(_t =>
				{
					var rotateAngle = NikuEase.Lerp(currentAngle, currentAngle - 180, _t, NikuEase.EASING.Linear);
					execInfo.MainSmoke.localPosition = currentMainCenterPos + (Vector3.left.GetZRotated(rotateAngle) * currentMainRadius);
					execInfo.SubSmoke.localPosition = currentSubCenterPos + (Vector3.right.GetZRotated(rotateAngle) * currentSubRadius);
				}, duration * (4 - i) / PB_1ST_JUMP_HEIGHT));

			mainStartPos = currentMainCenterPos + (Vector3.right.GetZRotated(currentAngle) * currentMainRadius);
			subStartPos = currentSubCenterPos + (Vector3.left.GetZRotated(currentAngle) * currentSubRadius);
			currentAngle = currentAngle - 180;
			i++;
		}
	}

	/// <summary>
	/// Starts one meteor for each entry, 0.2 s apart. Each gets a random landing x in ±200, a
	/// random landing y, and a duration of 0.8–1.2 s; the peak height is 1000 × duration, so a 1.1
	/// s meteor rises 1100. The step then waits for all of them.
	/// </summary>
	private IEnumerator _SixDisaster_Erruption(SixDisasterInfo execInfo)
	{
		var crList = new System.Collections.Generic.List<Coroutine>();
		// ono
		HitEffectManager.Instance.SetHitEffectPos(HitEffectManager.HIT_TYPE_STS.ONOMATOPE_01 , -DEVIL_SHT_SHOT_OX, 85f, 0.55f);

		int i = 0;
		while(i < execInfo.Meteors.Count)
		{
			var meteor = execInfo.Meteors[i];
			var randomX = (float)NikuMath.GetRandF(-200f, 200f);
			var randomposy = (float)NikuMath.GetRandF(340f, -210f);
			var randomDuration = (float)NikuMath.GetRandF(0.8f, 1.2f);
			crList.Add(StartCoroutine(_SixDisaster_ShootMeteor(meteor, new Vector3(randomX, randomposy), 1000f * randomDuration, randomDuration, () =>
			{
                _SixDisaster_Hit(execInfo);
			})));
			yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.2f);
			i++;
		}
		yield return MonoBehaviourExtensions.WaitForCoroutineGroup(this, crList);
	}

	/// <summary>
	/// Character slots 0–19 are scanned, the two attackers are skipped and only isTargetChr
	/// characters are hit. Because this runs on every landing, each target takes one hit per meteor
	/// and totalDamage grows by the meteor count × target hits.
	/// </summary>
	private void _SixDisaster_Hit(SixDisasterInfo execInfo)
	{
		for (int i = 0; i < 20; i++)
		{
			if (i == execInfo.atkMainId || i == execInfo.atkSubId) { continue; }
			
			ChrStatus targetCharaStaus = G_Ring.ChrList[i];

			if (!targetCharaStaus.isTargetChr())
			{
				continue;
			}	
			
			SetCharaPat(i, NIKU_ENUMS.DISPPAT.DMAGE);
			targetCharaStaus.chrBall.SetKnockBack();
			Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_28, 1.0f);
			_SetSkillHitEffect(execInfo.skillUseId, i, targetCharaStaus.nowpos2, 0.25f, false, false, execInfo.skillUseStatus);
			int afterDamage = (int)ACTUAL_SP_UpdateDamageWithAddStatus(i, G_SklUseID, (int)GetSkillDmage(i), 2);
			execInfo.totalDamage += afterDamage;		
			SetHitDmagePos(i, execInfo.skillUseId, afterDamage);
		}
	}

	/// <summary>
	/// The meteor starts above the volcano at (0, 85 + heightMod) and moves linearly to the raised
	/// end point, with a height wave peaking at peakHeight. Its rotation winds from ±180° to 0; an
	/// end x of 0 or less picks -180°. On landing it deals damage, shows effects and a crack, then
	/// fades.
	/// </summary>
	private IEnumerator _SixDisaster_ShootMeteor(
		SpSkillEffect<SixDisasterFire> meteor,
		Vector3 endPos,
		float peakHeight,
		float duration,
		System.Action hitCallback
	)
	{
		var heightMod = meteor.script.heightMod;
		var startPos = new Vector3(0f, 85f + heightMod);

		var directionMod = endPos.x > startPos.x ? 1 : -1;
		var startAngle = 180f * directionMod;

		meteor.SetActive(true);
		meteor.script.FireWrap(null);
		meteor.script.FireTrailOn();

		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
			t => {
				var currentAngle = NikuEase.Lerp(startAngle, 0, t, NikuEase.EASING.Linear);
				meteor.localRotation = Quaternion.Euler(Vector3.forward * currentAngle);
				var currentRectPos = NikuEase.Lerp(startPos, endPos + Vector3.up * heightMod, t, NikuEase.EASING.Linear);
				var currentHeight = NikuEase.LerpWave(0, peakHeight, t, NikuEase.EASINGWAVE.QuadOutInWave, 1f, 0f);
				meteor.localPosition = currentRectPos + Vector3.up * currentHeight;
			},
			duration
		));

		hitCallback.Call();

		HitEffectManager.Instance.SetHitEffectPos(HitEffectManager.HIT_TYPE_STS.ONOMATOPE_05, endPos.x, endPos.y, 0.55f);
		SetBoundEffect(80f, 0.5f, false);
		GimicManager.Instance.SetGimicPrefab(endPos.x, endPos.y, GimicManager.GIMIC_OBJ_ID.CRACK);

		yield return meteor.script.Fade(0.3f);
	}

	/// <summary>
	/// The volcano is hidden here, and the rest is released through execInfo.Cleanup.
	/// </summary>
	private void _SixDisaster_Cleanup(SixDisasterInfo execInfo)
	{
		execInfo.Volcano.SetActive(false);
		execInfo.Cleanup();
	}
}
