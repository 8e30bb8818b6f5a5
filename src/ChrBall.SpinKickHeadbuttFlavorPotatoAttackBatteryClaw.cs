/*
 * Runs a battle character's combo attacks as chains of Unity coroutines. A public SetCombo_ method
 * builds an execution-info object and prepares it (picking a target, spawning an effect object).
 * It then sets conf to CONF_GENERALCOMBOWAIT and starts a main coroutine. The main coroutines here
 * wait one fixed update and end early when preparation found no target or effect. Otherwise they
 * move execInfo.myStatus with Fade.FloatFade lerps and call SeqBattle hit or damage methods at
 * fixed times. The end routines shown reset pattern, direction, speed, combo flags and idle
 * through SeqBattle, then set CONF_READY.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using NORVIRIX;
public partial class ChrBall : UIPartsBase
{




	/// <summary>
	/// Moves the character in two steps: a 0.2 s wind-up backwards from the rope position, then a
	/// 0.35 s thrust along the line toward the target. After that it holds for 0.2 s.
	/// </summary>
	private IEnumerator _ThunderSpear_JumpToTarget(ThunderSpearInfo execInfo)
	{
		Vector3 startPos = execInfo.onRopePos;

		Vector3 dir = (execInfo.TargetPos - startPos).normalized;
		float dirAngle = dir.GetAngleZ();

		// The end point is DH_BULLETSTART_HEIGHT along dir from the start, not the target itself.
		// It is then passed through NikuMath.ClampPositionAroundRing with the start as the
		// reference.
		Vector3 targetPos = NikuMath.ClampPositionAroundRing(startPos + dir * DH_BULLETSTART_HEIGHT, dir, startPos, 0.0f);

		// The wind-up point lies behind the start, opposite dir, by 0.75 of sizeH. For example, a
		// sizeH of 40 pulls the character back 30 units.
		Vector3 pullPos = startPos + -dir * execInfo.myStatus.sizeH * 0.75f;
		yield return StartCoroutine(Fade.FloatFade(
			v =>
			{

				// v is reshaped by NikuMath.LerpWave before the QuadOut lerp, so the position
				// follows that wave rather than v directly.
				float t = NikuMath.LerpWave(0.0f, 1.0f, v, NikuMath.EASINGWAVE.LinearWave);
				Vector3 newPosition = Fade.Lerp(startPos, pullPos, t, Easing.QuadOut);
				execInfo.myStatus.setNowPos(newPosition);
			}
		, 0.2f));

		yield return StartCoroutine(Fade.FloatFade(
			v =>
			{
				// The thrust interpolates from startPos, so the character leaves the wind-up point
				// from its first frame.
				Vector3 newPosition = Fade.Lerp(startPos, targetPos, v, Easing.SinOut);
				execInfo.myStatus.setNowPos(newPosition);

				// The hit check runs on every frame of the thrust, so a target met anywhere along
				// the path is tested.
				SeqBattle.Instance._ThunderSpear_HitCheck(execInfo.myChrId);
			}
		, 0.35f));

		yield return this.WaitForFixedSeconds(0.2f);
	}
	private IEnumerator _ThunderSpear_Return(ThunderSpearInfo execInfo)
	{

		// The jump height is the vertical gap to the start plus PolaNailAttackRadius. For example,
		// y 120 against y 20 with a radius of 30 gives 130.
		float jumpHeight = Math.Abs(execInfo.myStatus.nowpos.y - execInfo.initialPos.y) + PolaNailAttackRadius;
		execInfo.myBall.SetCommonJumpTurnTo(
			execInfo.initialPos,
			jumpHeight,
			3.0f,
			0.0f,
			2
		);
		// Control returns only once the ball reports it is ready again, that is, once the jump is
		// over.
		yield return StartCoroutine(execInfo.myBall.WaitForConfReady());
	}

	/// <summary>
	/// Resets the attack frame counter and both states. Setting CONF_READY comes last, so the
	/// character is handed back only after cleanup.
	/// </summary>
	private void _ThunderSpear_Finish(ThunderSpearInfo execInfo)
	{
		G_AtkComFrame = 0.0f;

		_ThunderSpear_CleanUp(execInfo);

		SetConf(CONF_STS.CONF_READY, false);
	}

	/// <summary>
	/// Resets the character's own battle state first, then clears the execution data.
	/// </summary>
	private void _ThunderSpear_CleanUp(ThunderSpearInfo execInfo)
	{
		_ThunderSpear_CleanUpSelf();

		execInfo.CleanExecutionData();
	}

	/// <summary>
	/// Shared reset for the thunder spear. Unlike the spin-kick and headbutt end routines, it also
	/// clears CHR_USESTS_SPPRI.
	/// </summary>
	private void _ThunderSpear_CleanUpSelf()
	{
		SeqBattle.ClrComboAtack(G_ObjIndex);
		SeqBattle.SetCharaPat(G_ObjIndex, NIKU_ENUMS.DISPPAT.WAIT);
		SeqBattle.SetCharaDir(G_ObjIndex, -90);
		SeqBattle.SetCharaSpeed(G_ObjIndex, 0);
		SeqBattle.ClrComboUse(G_ObjIndex);

		ChgChrIdleON();
		SeqBattle.ClrCharaStatus(G_ObjIndex, ChrStatus.CHR_USESTS_BREAKON);
		SeqBattle.ClrCharaStatus(G_ObjIndex, ChrStatus.CHR_USESTS_SPPRI);
	}


	/// <summary>
	/// Runs the shared crow-beak flow with WingCutterExecutionData. Conf is switched before the
	/// coroutine starts.
	/// </summary>
	public void SetCombo_WingCutter()
	{
		CrowBeakExecutionData execInfo = new WingCutterExecutionData();

		_CrowBeak_Preparation(execInfo);

		SetConf(CONF_STS.CONF_GENERALCOMBOWAIT, false);

		StartCoroutine(_StartCombo_CrowBeak(execInfo));
	}

	/// <summary>
	/// Pins the character to its start position for about 0.25 s of fixed steps.
	/// </summary>
	private IEnumerator _WingCutter_Slash(CrowBeakExecutionData execData)
	{

		float waitTime = 0.25f;
		// The loop continues while the remainder is still zero or more. With a 0.02 s step that is
		// about 13 iterations.
		while (waitTime >= 0.0f)
		{
			// The position is written again every step, so nothing else can move the character
			// during the slash.
			execData.myStatus.setNowPos(execData.MyPositionBeforeTarget);
			waitTime -= Time.fixedDeltaTime;
			yield return new WaitForFixedUpdate();
		}
	}

	public void SetCombo_SpinKick()
	{
		SpinKickExecutionInfo execInfo = new SpinKickExecutionInfo();

		_SpinKick_Preparation(execInfo);

		G_MoveWait = 0.0f;
		// The coroutine's first yield is a fixed update, so the SetConf below takes effect before
		// any phase runs.
		StartCoroutine(StartComboSpinKick(execInfo));

		SetConf(CONF_STS.CONF_GENERALCOMBOWAIT, false);
	}

	/// <summary>
	/// Main sequence for the spin kick: a first kick, then a spinning kick with the crescent
	/// damage, a 0.4 s pause and the end routine.
	/// </summary>
	private IEnumerator StartComboSpinKick(SpinKickExecutionInfo execInfo)
	{
		yield return new WaitForFixedUpdate();

		// comboObject is null when the prefab is missing or instantiation failed. In that case the
		// combo ends at once, without the AURA_BASE_TIME wait.
		if (execInfo.comboObject == null)
		{
			EndComboSpinKick(execInfo);
			yield break;
		}

		yield return StartCoroutine(_SpinKick_FirstKick(execInfo));

		yield return StartCoroutine(_SpinKick_SpinningKick(execInfo));

		yield return this.WaitForFixedSeconds(0.4f);

		EndComboSpinKick(execInfo);
	}

	private void _SpinKick_Preparation(SpinKickExecutionInfo execInfo)
	{
		execInfo.Initialize(G_ObjIndex);
		_SpinKick_PrepareAnimation(execInfo);
	}

	/// <summary>
	/// Spawns the effect under BulletManager, not under the character, so it stays in place while
	/// the character moves. Its layer is copied from the ball, and it is kept inactive until the
	/// first kick.
	/// </summary>
	private void _SpinKick_PrepareAnimation(SpinKickExecutionInfo execInfo)
	{
		GameObject comboObjectOriginal = execInfo.myBall._getComboPrefab();

		if (comboObjectOriginal == null) {
			return;
		}

		execInfo.comboObject = UnityEngine.Object.Instantiate(comboObjectOriginal) as GameObject;

		if (execInfo.comboObject == null) {
			return;
		}

		NGUITools.SetLayer(execInfo.comboObject, execInfo.myBall.gameObject.layer);

		execInfo.comboObject.transform.parent = BulletManager.Instance.gameObject.transform;
		execInfo.comboObject.transform.Identify();

		execInfo.comboEffect = execInfo.comboObject.GetComponent<Combo_7701>();

		execInfo.comboObject.SetActive(false);
	}

	private IEnumerator _SpinKick_FirstKick(SpinKickExecutionInfo execInfo)
	{
		execInfo.comboEffect.SetLegRotation(0.0f);
		// This is a local position under BulletManager, placed at the character's start position.
		execInfo.comboObject.transform.localPosition = execInfo.initialPos;
		execInfo.comboEffect.SetEffectScale(execInfo.BaseHitRadius);
		execInfo.comboEffect.SetEffectAlpha(0.0f);
		execInfo.comboObject.SetActive(true);

		// Unity waits on whatever ShowLeg returns before the 0.2 s hold begins.
		yield return execInfo.comboEffect.ShowLeg();

		yield return this.WaitForFixedSeconds(0.2f);
	}

	private IEnumerator _SpinKick_SpinningKick(SpinKickExecutionInfo execInfo)
	{
		List<Coroutine> coList = new List<Coroutine>();
		coList.Add(StartCoroutine(
			Fade.FloatFade(
				v =>
				{
					// The leg turns from the start to the end kick angle with CubicInOut over 0.2
					// s.
					float legRotZ = Fade.Lerp(execInfo.StartKickAngleOffset, execInfo.EndKickAngleOffset, v, Easing.CubicInOut);
					// Alpha runs linearly from 6 to 0 and is clamped at 1, so the leg stays opaque
					// until v reaches 5/6. For example, v 0.5 gives 3, clamped to 1, and v 0.9
					// gives 0.6.
					float legColorA = Fade.Lerp(6.0f, 0.0f, v, Easing.Linear);
					legColorA = Mathf.Min(1.0f, legColorA);
					execInfo.comboEffect.SetLegRotation(legRotZ);
					execInfo.comboEffect.SetLegAlpha(legColorA);
				}
			, 0.2f)));

		// The crescent starts 0.07 s into the spin, so the two animations overlap.
		yield return this.WaitForFixedSeconds(0.07f);

		coList.Add(StartCoroutine(_SpinKick_CrescentEffect(execInfo)));

		// Waits for both the leg fade and the crescent before hiding the effect.
		yield return this.WaitForCoroutineGroup(coList);

		execInfo.comboObject.SetActive(false);
	}

	private IEnumerator _SpinKick_CrescentEffect(SpinKickExecutionInfo execInfo)
	{
		// The counter counts up through sprite thresholds. It is captured by the lambda, so it
		// persists across frames.
		int nextSpriteChangePoint = 1;
		// Each sprite covers an equal share of the total rotation. For example, 360 over 4 sprites
		// puts the thresholds at 90, 180 and 270.
		float rotBetweenChange = execInfo.FinalEffectRotation / execInfo.NumberOfEffectSprite;

		Coroutine co = StartCoroutine(
			Fade.FloatFade(
				v =>
				{
					float radius = Fade.Lerp(execInfo.BaseHitRadius, execInfo.HitRadius, v, Easing.QuadOut);
					float rotZ = Fade.Lerp(0.0f, execInfo.FinalEffectRotation, v, Easing.QuadOut);
					float opacity = Fade.Lerp(1.0f, 0.3f, v, Easing.QuadOut);

					// Absolute values make this work for negative rotations. At most one switch
					// happens per frame. The final threshold equals the full rotation and is never
					// strictly passed, so four sprites give at most three switches.
					if (Math.Abs(nextSpriteChangePoint * rotBetweenChange) < Math.Abs(rotZ))
					{
						execInfo.comboEffect.SwitchToNextSprite();
						nextSpriteChangePoint++;
					}

					execInfo.comboEffect.SetEffectScale(radius);
					execInfo.comboEffect.SetEffectRotation(rotZ);
					execInfo.comboEffect.SetEffectAlpha(opacity);
				}, 0.5f));

		// Damage lands once, 0.35 s into the 0.5 s effect, using the full HitRadius whatever
		// radius is drawn at that moment.
		yield return this.WaitForFixedSeconds(0.35f);

		SeqBattle.Instance.ComboDamageArea(execInfo.myChrId, execInfo.initialPos, execInfo.HitRadius);

		// Waits out the remaining 0.15 s of the crescent animation.
		yield return co;
	}

	/// <summary>
	/// Delayed end: it waits AURA_BASE_TIME and then runs the normal end routine.
	/// </summary>
	private IEnumerator ForceEndComboSpinKick(SpinKickExecutionInfo execInfo)
	{
		yield return this.WaitForFixedSeconds(AURA_BASE_TIME);
		EndComboSpinKick(execInfo);
	}

	/// <summary>
	/// Clears the execution data, then resets the character through SeqBattle. Unlike the
	/// thunder-spear reset, it leaves CHR_USESTS_SPPRI untouched.
	/// </summary>
	private void EndComboSpinKick(SpinKickExecutionInfo execInfo)
	{
		execInfo.CleanUp();

		SeqBattle.ClrComboAtack(G_ObjIndex);
		SeqBattle.SetCharaPat(G_ObjIndex, NIKU_ENUMS.DISPPAT.WAIT);
		SeqBattle.SetCharaDir(G_ObjIndex, -90);
		SeqBattle.SetCharaSpeed(G_ObjIndex, 0);
		SeqBattle.ClrComboUse(G_ObjIndex);

		ChgChrIdleON();
		SeqBattle.ClrCharaStatus(G_ObjIndex, ChrStatus.CHR_USESTS_BREAKON);

		SetConf(CONF_STS.CONF_READY, false);
	}

	public void SetCombo_Headbutt()
	{
		HeadbuttInfo execInfo = new HeadbuttInfo();

		_Headbutt_Preparation(execInfo);

		G_MoveWait = 0.0f;
		StartCoroutine(StartComboHeadbutt(execInfo));

		SetConf(CONF_STS.CONF_GENERALCOMBOWAIT, false);
	}

	private IEnumerator StartComboHeadbutt(HeadbuttInfo execInfo)
	{
		yield return new WaitForFixedUpdate();

		// Short-circuit evaluation means the status lookup runs only when a target id exists. A
		// missing or dead target takes the delayed end path.
		if (execInfo.targetId == -1 || !SeqBattle.GetChrStatus(execInfo.targetId).isEnemyAlive)
		{
			yield return StartCoroutine(ForceEndComboHeadbutt(execInfo));
			yield break;
		}

		yield return StartCoroutine(_Headbutt_GetClose(execInfo));

		yield return StartCoroutine(_Headbutt_Headbutt(execInfo));

		yield return StartCoroutine(_Headbutt_Return(execInfo));

		EndComboHeadbutt(execInfo);
	}

	private void _Headbutt_Preparation(HeadbuttInfo execInfo)
	{
		execInfo.Initialize(G_ObjIndex);

		// The target and combo type are fixed at preparation time. The combo type depends on
		// whether break-on was active when the combo started.
		execInfo.targetId = SeqBattle.GetHomingAttackTarget();

		execInfo.comboType = StageDataManager.Instance.GetCharaComboDataType(execInfo.myChrId, SeqBattle.GetChrStatus(execInfo.myChrId).isBreakOn);
	}

	private IEnumerator _Headbutt_GetClose(HeadbuttInfo execInfo)
	{
		Vector3 targetPosition = execInfo.MyPositionBesideTarget;

		yield return StartCoroutine(Fade.FloatFade(
			v =>
			{
				Vector3 newPosition = Fade.Lerp(execInfo.initialPos, targetPosition, v, Easing.Linear);
				execInfo.myStatus.setNowPos(newPosition);
			}
		, 0.35f));

	}

	/// <summary>
	/// Pivots the body around its foot. The position is the foot plus the up vector rotated by
	/// angle and scaled by sizeH, so an angle of 0 stands the character upright, sizeH above the
	/// foot.
	/// </summary>
	private IEnumerator _Headbutt_Headbutt(HeadbuttInfo execInfo)
	{
		Vector3 startPos = execInfo.MyPositionBesideTarget;
		Vector3 footPosition = execInfo.MyFootPosition;
		float angle = 0.0f;

		// The lambdas read startAngle, so it is captured before each fade and set again before
		// every hit.
		float startAngle = angle;
		yield return StartCoroutine(Fade.FloatFade(
			v =>
			{
				angle = Fade.Lerp(startAngle, execInfo.PullBackAngle, v, Easing.CubicOut);
				Vector3 rotatedOffsetFromFoot = Vector3Extensions.GetZRotated(Vector3.up, angle) * execInfo.myStatus.sizeH;
				execInfo.myBall.SetOffsetRotZ(angle);
				execInfo.myStatus.nowpos = footPosition + rotatedOffsetFromFoot;
			}
		, 0.1f));

		// Each hit swings to HeadbuttAngle over 0.08 s, waits 0.06 s, runs the hit check, then
		// snaps upright. Hits after the first therefore start from angle 0, not from the pull-back
		// angle.
		for (int i = 0; i < execInfo.NumberOfHit; ++i)
		{
			startAngle = angle;
			yield return StartCoroutine(Fade.FloatFade(
				v =>
				{
					angle = Fade.Lerp(startAngle, execInfo.HeadbuttAngle, v, Easing.CubicIn);
					Vector3 rotatedOffsetFromFoot = Vector3Extensions.GetZRotated(Vector3.up, angle) * execInfo.myStatus.sizeH;
					execInfo.myBall.SetOffsetRotZ(angle);
					execInfo.myStatus.nowpos = footPosition + rotatedOffsetFromFoot;
				}
			, 0.08f));

			yield return this.WaitForFixedSeconds(0.06f);

			SeqBattle.Instance._Headbutt_AttackHitCheck(execInfo.myChrId, execInfo.targetId, execInfo.comboType);

			angle = 0.0f;

			execInfo.myBall.SetOffsetRotZ(angle);
			execInfo.myStatus.nowpos = startPos;
		}

		yield return this.WaitForFixedSeconds(0.3f);
	}
	private IEnumerator _Headbutt_Return(HeadbuttInfo execInfo)
	{
		// The return starts from wherever the headbutt left the character.
		Vector3 startPos = execInfo.myStatus.nowpos;

		yield return StartCoroutine(Fade.FloatFade(
			v =>
			{
				Vector3 newPosition = Fade.Lerp(startPos, execInfo.initialPos, v, Easing.Linear);
				execInfo.myStatus.setNowPos(newPosition);
			}
		, 0.35f));
	}

	private IEnumerator ForceEndComboHeadbutt(HeadbuttInfo execInfo)
	{
		yield return this.WaitForFixedSeconds(AURA_BASE_TIME);
		EndComboHeadbutt(execInfo);
	}

	private void EndComboHeadbutt(HeadbuttInfo execInfo)
	{
		execInfo.CleanUp();

		SeqBattle.ClrComboAtack(G_ObjIndex);
		SeqBattle.SetCharaPat(G_ObjIndex, NIKU_ENUMS.DISPPAT.WAIT);
		SeqBattle.SetCharaDir(G_ObjIndex, -90);
		SeqBattle.SetCharaSpeed(G_ObjIndex, 0);
		SeqBattle.ClrComboUse(G_ObjIndex);

		ChgChrIdleON();
		SeqBattle.ClrCharaStatus(G_ObjIndex, ChrStatus.CHR_USESTS_BREAKON);

		SetConf(CONF_STS.CONF_READY, false);
	}


	/// <summary>
	/// Uses the same crow-beak flow as the wing cutter, with RexBiteExecutionInfo.
	/// </summary>
	public void SetCombo_RexBite()
	{
		CrowBeakExecutionData execInfo = new RexBiteExecutionInfo();

		_CrowBeak_Preparation(execInfo);

		SetConf(CONF_STS.CONF_GENERALCOMBOWAIT, false);

		StartCoroutine(_StartCombo_CrowBeak(execInfo));
	}

	partial class CrowBeakExecutionData
	{
		// 標的に向かう前の自分の位置 (開始位置)
		public Vector3 MyPositionBeforeTarget { get { return initialPos; } }
	}

	/// <summary>
	/// Same 0.25 s position hold as the wing cutter slash.
	/// </summary>
	private IEnumerator RexBiteBite(CrowBeakExecutionData execData)
	{

		float waitTime = 0.25f;
		while (waitTime >= 0.0f)
		{
			execData.myStatus.setNowPos(execData.MyPositionBeforeTarget);
			waitTime -= Time.fixedDeltaTime;
			yield return new WaitForFixedUpdate();
		}
	}


	public void SetCombo_FlavorPotatoAttack()
	{
		FlavorPotatoAttackInfo execInfo = new FlavorPotatoAttackInfo();

		_FlavorPotatoAttack_Preparation(execInfo);

		G_MoveWait = 0.0f;

		// CHR_USESTS_SPPRI is set here and cleared in EndComboFlavorPotatoAttack, which both the
		// normal path and the delayed-end path reach.
		SeqBattle.SetCharaStatus(execInfo.myChrId, ChrStatus.CHR_USESTS_SPPRI);

		StartCoroutine(StartComboFlavorPotatoAttack(execInfo));

		SetConf(CONF_STS.CONF_GENERALCOMBOWAIT, false);
	}

	private IEnumerator StartComboFlavorPotatoAttack(FlavorPotatoAttackInfo execInfo)
	{
		yield return new WaitForFixedUpdate();

		if (execInfo.comboObject == null)
		{
			yield return StartCoroutine(ForceEndComboFlavorPotatoAttack(execInfo));
			yield break;
		}

		execInfo.comboObject.SetActive(true);

		yield return execInfo.comboEffect.PreparePotato();

		yield return this.WaitForFixedSeconds(0.2f);

		// The looping sound effect brackets the shake. StopLoopSE runs only after Shake finishes.
		Beltelio.Singleton<SoundManagerUI>.Instance.PlayLoopSE(SeId.SE_160);
		yield return execInfo.comboEffect.Shake();
		Beltelio.Singleton<SoundManagerUI>.Instance.StopLoopSE();

		yield return this.WaitForFixedSeconds(0.2f);

		// The target is looked up after the shake, not at preparation. With no target the approach
		// and hits are skipped, but the potato is still hidden and the return still runs.
		execInfo.TargetId = SeqBattle.GetHomingAttackTarget();
		if (execInfo.TargetId != -1)
		{
			yield return StartCoroutine(_FlavorPotatoAttack_GetClose(execInfo));

			yield return this.WaitForFixedSeconds(0.2f);

			// Negating HandPos mirrors the potato to the other hand. This negates all three axes.
			if (execInfo.IsTargetOnRight)
			{
				execInfo.comboObject.transform.localPosition = -execInfo.HandPos;
			}

			yield return this.WaitForFixedSeconds(0.2f);

			Beltelio.Singleton<SoundManagerUI>.Instance.PlayLoopSE(SeId.SE_160);
			// FlavorPotatoAttack_Hit runs from inside the ShakeHit callback, which receives
			// HitNumber, so damage is tied to the shake animation.
			yield return execInfo.comboEffect.ShakeHit(execInfo.HitNumber, () =>
				{
					SeqBattle.Instance.FlavorPotatoAttack_Hit(execInfo.myChrId, execInfo.TargetId);
				});
			Beltelio.Singleton<SoundManagerUI>.Instance.StopLoopSE();
			execInfo.comboEffect.ResetPotatoRotation();

			yield return this.WaitForFixedSeconds(0.2f);
		}

		yield return execInfo.comboEffect.HidePotato();

		yield return this.WaitForFixedSeconds(0.4f);

		yield return StartCoroutine(_FlavorPotatoAttack_Return(execInfo));

		EndComboFlavorPotatoAttack(execInfo);
	}

	private void _FlavorPotatoAttack_Preparation(FlavorPotatoAttackInfo execInfo)
	{
		execInfo.Initialize(G_ObjIndex);
		_FlavorPotatoAttack_PrepareAnimation(execInfo);
	}

	private void _FlavorPotatoAttack_PrepareAnimation(FlavorPotatoAttackInfo execInfo)
	{
		GameObject comboObjectOriginal = execInfo.myBall._getComboPrefab();

		if (comboObjectOriginal == null)
		{
			return;
		}

		execInfo.comboObject = UnityEngine.Object.Instantiate(comboObjectOriginal) as GameObject;

		if (execInfo.comboObject == null)
		{
			return;
		}

		NGUITools.SetLayer(execInfo.comboObject, execInfo.myBall.gameObject.layer);

		// The potato is parented to the character's base transform, so it follows the character,
		// unlike the spin-kick effect.
		execInfo.comboObject.transform.parent = execInfo.myBall.G_TransChrBase;
		execInfo.comboObject.transform.Identify();

		execInfo.comboObject.transform.localPosition = execInfo.HandPos;

		execInfo.comboEffect = execInfo.comboObject.GetComponent<Combo_8001>();

		execInfo.comboObject.SetActive(false);
	}

	private IEnumerator _FlavorPotatoAttack_GetClose(FlavorPotatoAttackInfo execInfo)
	{
		Vector3 targetPosition = execInfo.PositionBesideTarget;

		yield return StartCoroutine(Fade.FloatFade(
			v =>
			{
				Vector3 newPosition = Fade.Lerp(execInfo.initialPos, targetPosition, v, Easing.Linear);
				execInfo.myStatus.setNowPos(newPosition);
			}
		, 0.15f));
	}

	private IEnumerator _FlavorPotatoAttack_Return(FlavorPotatoAttackInfo execInfo)
	{
		Vector3 startPos = execInfo.myStatus.nowpos;

		yield return StartCoroutine(Fade.FloatFade(
			v =>
			{
				Vector3 newPosition = Fade.Lerp(startPos, execInfo.initialPos, v, Easing.Linear);
				execInfo.myStatus.setNowPos(newPosition);
			}
		, 0.35f));
	}

	private IEnumerator ForceEndComboFlavorPotatoAttack(FlavorPotatoAttackInfo execInfo)
	{
		yield return this.WaitForFixedSeconds(AURA_BASE_TIME);
		EndComboFlavorPotatoAttack(execInfo);
	}

	private void EndComboFlavorPotatoAttack(FlavorPotatoAttackInfo execInfo)
	{
		execInfo.CleanUp();

		SeqBattle.ClrComboAtack(G_ObjIndex);
		SeqBattle.SetCharaPat(G_ObjIndex, NIKU_ENUMS.DISPPAT.WAIT);
		SeqBattle.SetCharaDir(G_ObjIndex, -90);
		SeqBattle.SetCharaSpeed(G_ObjIndex, 0);
		SeqBattle.ClrComboUse(G_ObjIndex);

		ChgChrIdleON();
		SeqBattle.ClrCharaStatus(G_ObjIndex, ChrStatus.CHR_USESTS_BREAKON);
		SeqBattle.ClrCharaStatus(execInfo.myChrId, ChrStatus.CHR_USESTS_SPPRI);

		SetConf(CONF_STS.CONF_READY, false);
	}

	public void SetCombo_DiamondCircle()
	{
		DiamondCircleInfo execInfo = new DiamondCircleInfo();

		_DiamondCircle_Preparation(execInfo);
		G_MoveWait = 0.0f;
		StartCoroutine(StartComboDiamondCircle(execInfo));

		SetConf(CONF_STS.CONF_GENERALCOMBOWAIT, false);
	}

	private IEnumerator StartComboDiamondCircle(DiamondCircleInfo execInfo)
	{
		yield return new WaitForFixedUpdate();

		// When the effect could not be prepared, the combo takes the delayed end path.
		if (!execInfo.diamondCircle.isPreparationOk)
		{
			yield return StartCoroutine(ForceEndComboDiamondCircle(execInfo));
			yield break;
		}

		// HitCount must start at 0 because the radius below grows with it.
		execInfo.HitCount = 0;
		execInfo.diamondCircle.script.Initialize(
			execInfo.myStatus.chrScale,
			execInfo.MaxAttackRadius,
			() => {
				execInfo.HitCount++;
				// Each callback widens the damage area by a third of the maximum. With a maximum
				// of 90, the first three hits give 30, 60 and 90, all centred on nowpos2.
				SeqBattle.Instance.ComboDamageAreaWithAddStatus(execInfo.myChrId, execInfo.myStatus.nowpos2, execInfo.MaxAttackRadius * execInfo.HitCount / 3f, true, SeId.SE_22, false);
				}, 
			true);
		execInfo.diamondCircle.SetActive(true);

		// Only the head is shown while the circle animates. The body is turned back on once the
		// animation finishes.
		execInfo.myBall.SetCharaDispHeadOnly();

		execInfo.diamondCircle.script.AnimateForward();
		yield return execInfo.diamondCircle.script.WaitForAnimation();

		execInfo.myBall.SetBodyDispON();

		EndComboDiamondCircle(execInfo);
	}

	/// <summary>
	/// Sets CHR_USESTS_HIGHPRI and turns idle off. EndComboDiamondCircle clears that flag and calls
	/// ChgChrIdleON.
	/// </summary>
	private void _DiamondCircle_Preparation(DiamondCircleInfo execInfo)
	{
		execInfo.Initialize(G_ObjIndex);
		execInfo.diamondCircle = new ComboSkillEffect<Combo_8101>(execInfo.myBall.G_TransChrBase.gameObject, execInfo.myBall);
		execInfo.myStatus.setStatusFlag(ChrStatus.CHR_USESTS_HIGHPRI);
		execInfo.myBall.ChgChrIdleOFF();
	}

	private IEnumerator ForceEndComboDiamondCircle(DiamondCircleInfo execInfo)
	{
		yield return this.WaitForFixedSeconds(AURA_BASE_TIME);
		EndComboDiamondCircle(execInfo);
	}

	private void EndComboDiamondCircle(DiamondCircleInfo execInfo)
	{
		execInfo.CleanUp();

		SeqBattle.ClrComboAtack(G_ObjIndex);
		SeqBattle.SetCharaPat(G_ObjIndex, NIKU_ENUMS.DISPPAT.WAIT);
		SeqBattle.SetCharaDir(G_ObjIndex, -90);
		SeqBattle.SetCharaSpeed(G_ObjIndex, 0);
		SeqBattle.ClrComboUse(G_ObjIndex);

		ChgChrIdleON();
		SeqBattle.ClrCharaStatus(G_ObjIndex, ChrStatus.CHR_USESTS_BREAKON);
		execInfo.myStatus.clrStatusFlag(ChrStatus.CHR_USESTS_HIGHPRI);

		SetConf(CONF_STS.CONF_READY, false);
	}

	public void SetCombo_BatteryClaw()
	{
		BatteryClawInfo execInfo = new BatteryClawInfo();
		// Initialize runs before preparation because preparation reads myBall and TargetBall.
		execInfo.Initialize(G_ObjIndex);

		_BatteryClaw_Preparation(execInfo);

		G_MoveWait = 0.0f;
		StartCoroutine(ComboBatteryClawMain(execInfo));

		SetConf(CONF_STS.CONF_GENERALCOMBOWAIT, false);
	}

	private IEnumerator ComboBatteryClawMain(BatteryClawInfo execInfo)
	{
		yield return new WaitForFixedUpdate();

		// With no target the combo ends at once. No priority flags have been set yet, so there is
		// nothing to clear.
		if (execInfo.TargetId == -1)
		{
			EndComboBatteryClaw(execInfo);
			yield break;
		}

		// HIGHPRI is held for the whole attack. SPPRI is held only during the approach and the
		// return.
		SeqBattle.SetCharaStatus(execInfo.myChrId, ChrStatus.CHR_USESTS_HIGHPRI);
		SeqBattle.SetCharaStatus(execInfo.myChrId, ChrStatus.CHR_USESTS_SPPRI);

		Vector3 stpos = execInfo.myStatus.nowpos;
		// The approach end point is the target's position plus FaceOffset, sampled once. The hold
		// loop below reads it again every step.
		Vector3 edpos = RingStatus.Instance.ChrList[execInfo.TargetId].nowpos + BatteryClawConst.FaceOffset;

		yield return StartCoroutine(Fade.FloatFade(
			v =>
			{
				execInfo.myStatus.setNowPos(NikuEase.Lerp(stpos, edpos, v, NikuEase.EASING.Linear));
			}
		, 0.35f));

		SeqBattle.ClrCharaStatus(execInfo.myChrId, ChrStatus.CHR_USESTS_SPPRI);

		yield return this.WaitForFixedSeconds(0.1f);

		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_51);

		if (execInfo.ComboObj != null && execInfo.ComboObj.obj != null)
		{
			execInfo.ComboObj.obj.SetActive(true);
		}

		if (execInfo.TargetBall != null)
		{
			execInfo.TargetBall.SetCharaVibe(0.5f);
		}

		// The effect scale shrinks from the preparation value to the smaller one over 0.2 s, in
		// parallel with the hold loop.
		Coroutine tmpCo = StartCoroutine(Fade.FloatFade(
			v =>
			{
				execInfo.ComboObj.localScale = NikuEase.Lerp(
					new Vector3(2.4142857f, 2.4142857f, 1f), new Vector3(1.8571428f, 1.8571428f, 1f), v, NikuEase.EASING.Linear);
			}
		, 0.2f));

		float waitTime = 1.0f;
		// The decrement happens before the test, so the hold lasts about 1 s of fixed steps.
		while ((waitTime -= Time.fixedDeltaTime) >= 0.0f)
		{
			// The position follows the target every step, so the character stays on its face while
			// it moves.
			execInfo.myStatus.setNowPos(execInfo.TargetStatus.nowpos + BatteryClawConst.FaceOffset);
			yield return new WaitForFixedUpdate();
		}

		// The scale fade lasts 0.2 s against a 1 s hold, so this normally finishes at once.
		yield return tmpCo;

		if (execInfo.TargetBall != null)
		{
			execInfo.TargetBall.ClrCharaVibe();
		}

		if (execInfo.ComboObj != null && execInfo.ComboObj.obj != null)
		{
			execInfo.ComboObj.obj.SetActive(false);
		}

		// Damage is applied once, after the hold and after the effect is hidden.
		SeqBattle.Instance.BatteryClaw_Hit(execInfo.myChrId, execInfo.TargetId);

		yield return this.WaitForFixedSeconds(0.15f);

		// SPPRI is set again for the return trip and cleared once it ends.
		SeqBattle.SetCharaStatus(execInfo.myChrId, ChrStatus.CHR_USESTS_SPPRI);
		stpos = execInfo.myStatus.nowpos;

		yield return StartCoroutine(Fade.FloatFade(
			v =>
			{
				execInfo.myStatus.setNowPos(NikuEase.Lerp(stpos, execInfo.initialPos, v, NikuEase.EASING.Linear));
			}
		, 0.35f));

		SeqBattle.ClrCharaStatus(execInfo.myChrId, ChrStatus.CHR_USESTS_SPPRI);
		SeqBattle.ClrCharaStatus(execInfo.myChrId, ChrStatus.CHR_USESTS_HIGHPRI);

		EndComboBatteryClaw(execInfo);
	}

	private void _BatteryClaw_Preparation(BatteryClawInfo execInfo)
	{
		// Picks the target with GetPowerSortID(true). The effect is attached to that target's head
		// transform.
		execInfo.TargetId = SeqBattle.GetPowerSortID(true);

		if (execInfo.TargetId != -1)
		{
			execInfo.ComboObj = new ComboSkillEffect<GameObject>(execInfo.TargetBall.G_BallHeadTrn.gameObject, execInfo.myBall);
			if (execInfo.ComboObj != null)
			{
				execInfo.ComboObj.localPosition = BatteryClawConst.FaceOffset;
				execInfo.ComboObj.localScale = new Vector3(2.4142857f, 2.4142857f, 1f);
			}
		}
	}

	private void EndComboBatteryClaw(BatteryClawInfo execInfo)
	{
		execInfo.CleanUp();

		SeqBattle.ClrComboAtack(G_ObjIndex);
		// Sets the pattern through the status object rather than through SeqBattle, as the other
		// end routines do.
		execInfo.myStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
		SeqBattle.SetCharaDir(G_ObjIndex, -90);
		SeqBattle.SetCharaSpeed(G_ObjIndex, 0);
		SeqBattle.ClrComboUse(G_ObjIndex);

		ChgChrIdleON();
		SeqBattle.ClrCharaStatus(G_ObjIndex, ChrStatus.CHR_USESTS_BREAKON);

		SetConf(CONF_STS.CONF_READY, false);
	}

	/// <summary>
	/// Sets conf and then hands a fresh MotorKickExecutionData to _StartCombo_MotorKick.
	/// </summary>
	public void SetCombo_MotorKick()
	{
		MotorKickExecutionData execInfo = new MotorKickExecutionData();

		SetConf(CONF_STS.CONF_GENERALCOMBOWAIT, false);

		StartCoroutine(_StartCombo_MotorKick(execInfo));
	}
}
