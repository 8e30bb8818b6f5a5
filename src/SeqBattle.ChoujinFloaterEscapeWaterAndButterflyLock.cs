/*
 * Runs the staged animations of several special skills in the battle scene as chains of Unity
 * coroutines. Each skill builds a per-use info object from the current skill user id (and hit id
 * where one is used), then runs preparation, movement, hit and cleanup steps in a fixed order,
 * each step yielding until its tweens or waits finish. Individual hits apply damage through
 * BKUP_SP_UpdateDmage and place it with SetHitDmagePos, and a total-damage value is handed to
 * spMobAnaStart near the end. Each finished skill path ends by setting the phase to TURNEND,
 * including the early exit of the butterfly lock when its effect cannot be created.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using NORVIRIX;
using Beltelio;
using static NIKU_ENUMS;
using UnityEngine;

//---------------------------------------------------------------
/// シーケンス：戦闘画面シーン
//---------------------------------------------------------------
public partial class SeqBattle : UIBase
{
	/// <summary>
	/// Waits one fixed update, then starts a 0.2s tween that eases the attack ball's rotation from
	/// its current angle back to 0 while offsetting it on a wave toward 50 units up. The doom
	/// effect is hidden and the ball shown right after the tween starts, before it finishes; the
	/// method then waits on the tween's Coroutine.
	/// </summary>
	IEnumerator RealDoomBallAtkReturnMove(RealDoomBallInfo _sklInfo)
	{
		//	Wait...
		yield return YieldInstructionCache.WaitForFixedUpdate;

		//	Atk:Preパラメータ保存
		float startAngle  = _sklInfo.atkBall.GetOffsetRotZ();

		//	オフセットパラメータ
		Vector2 offsetPos = Vector2.up * 50f;

		//	Atk:Jump...Damage
		Coroutine jumpCo = StartCoroutine(Fade.FloatFade((_t) =>
		{
			//	Rotation...
			_sklInfo.atkBall.SetOffsetRotZ(NikuEase.Lerp(startAngle, 0, _t), false);
			_sklInfo.atkBall.SetOffsetPos(NikuEase.LerpWave(Vector2.zero, offsetPos, _t, NikuEase.EASINGWAVE.QuadOutInWave, 1f, 0));
		}, 0.2f));

		//	超魔ダメージ演出停止
		_sklInfo.DoomBallEffect.SetActive(false);
		//	Atk:Ball表示ON
		_sklInfo.atkBall.SetCharaDispON();

		//	Wait:End
		yield return jumpCo;
	}

	#region SP-37:超魔宙心流奥義
	//	UI
	public void PhaseChoujinFloaterStart() { _PhaseChoujinFloaterStart(); }
	//	UI
	public void ChoujinFloaterSkillArrow(bool _firstFlag) { _UpdateTagergetArrow(_firstFlag); }

	void _PhaseChoujinFloaterStart()
	{
		var execInfo = new ChoujinFloaterInfo();

		// Must run before the coroutine starts, because every later step reads the ids, statuses,
		// balls and positions this fills in.
		execInfo.Initialize(G_SklUseID, G_SklHitID);
		
		// The phase is set on both sides of StartSP, so it reads SKLEXECWAIT while StartSP runs
		// and after it returns.
		SetPhaseSts(PHASE_STS.SKLEXECWAIT);
		StartSP(SP_STARTMODE.MODE1VS1);
		SetPhaseSts(PHASE_STS.SKLEXECWAIT);

		StartCoroutine(PhaseChoujinFloaterStartCo(execInfo));
	}

	/// <summary>
	/// The steps run strictly in sequence: preparation, jump to post, darkness and moon backdrop,
	/// water background, cut-in, jump attack, drowning, fall, then total damage, the spMobAnaStart
	/// performance, cleanup and TURNEND.
	/// </summary>
	IEnumerator PhaseChoujinFloaterStartCo(ChoujinFloaterInfo execInfo)
	{
		ChoujinFloater_Preparation(execInfo);
		yield return ChoujinFloater_JumpToPost(execInfo);
		yield return this.WaitForFixedSeconds(0.3f);
		// The backdrop is placed at the ring camera's local position so it covers the current view
		// before Init and the show steps run.
		execInfo.BG.localPosition = MainSystem.G_RingCamera.transform.localPosition;
		execInfo.BG.script.Init();
		execInfo.BG.SetActive(true);
		yield return execInfo.BG.script.ShowDarkness();
		yield return execInfo.BG.script.ShowMoon();
		ChoujinFloater_ShowWaterBG(execInfo, true);
		yield return this.WaitForFixedSeconds(1f);
		yield return execInfo.BG.script.Hide();
		execInfo.skillEfc.script.ShowRipples(true);
		yield return StartToEndCutinCo();
		yield return this.WaitForFixedSeconds(0.5f);
		yield return ChoujinFloater_JumpAttack(execInfo);
		yield return this.WaitForFixedSeconds(0.3f);
		yield return ChoujinFloater_Drown(execInfo);
		yield return this.WaitForFixedSeconds(0.5f);
		yield return ChoujinFloater_Fall(execInfo);

		//	Update... Damage display
		execInfo.totalDamage = (int)ACTUAL_SP_UpdateDamageWithAddStatus(execInfo.rcvId, execInfo.atkId, 0, 0, HIT_COUNT_TYPE.LAST);
		// Called with 0 after the total is read, unlike the per-hit calls, which pass the damage
		// of that hit.
		SetHitDmagePos(execInfo.rcvId, execInfo.atkId, 0);

		//	Ana...
		yield return spMobAnaStart(execInfo.totalDamage);

		// Cleanup runs before TURNEND so effects, gauges and rotation are restored before the turn
		// moves on.
		ChoujinFloater_Finish(execInfo);

		SetPhaseSts(PHASE_STS.TURNEND);
	}

	/// <summary>
	/// Skill damage is computed once here with the weak-point check and reused by every later hit,
	/// with only the hit-count argument changing. Effects and the weak ball hidden here are
	/// restored in ChoujinFloater_Finish, the receiver's only if it is still alive.
	/// </summary>
	void ChoujinFloater_Preparation(ChoujinFloaterInfo execInfo)
	{
		// ダメージ計算
		execInfo.skillDmg = GetSkillDamageWeakCheck(execInfo.rcvId, ChkHitWeak(execInfo.rcvId, execInfo.atkId));
		// 必殺技演出中は状態異常のエフェクトを見せない
		execInfo.atkStatus.ToggleAllEffects(false);
		execInfo.rcvStatus.ToggleAllEffects(false);
		// 弱点ボールを消す
		execInfo.rcvBall.SetWeakOFF();
	}

	/// <summary>
	/// Toggles the water scene: with show true it hides every other living character, puts the
	/// receiver in its damage pose and hides its body and shadow, leaving the skill effect to stand
	/// in for it; with false it reverses the visibility.
	/// </summary>
	void ChoujinFloater_ShowWaterBG(ChoujinFloaterInfo execInfo, bool show)
	{
		execInfo.WaterBG.SetActive(show);

		// チャー非表示
		G_Ring.ChrList.ForEach(checkSts =>
		{
			// Skips the attacker and any character whose isEnemyAlive is false, so defeated
			// characters are never re-shown.
			if (checkSts.chrid != execInfo.atkId && checkSts.isEnemyAlive)
			{
				if (show) checkSts.chrBall.SetBodyDispOFF();
				else      checkSts.chrBall.SetBodyDispON();
			}
		});

		if (show)
		{
			// The damage pose is set before the effect's Init, which receives the receiver's
			// status.
			execInfo.rcvStatus.SetCharaPat(DISPPAT.DMAGE);
			execInfo.skillEfc.script.Init(execInfo.rcvStatus);

			execInfo.rcvBall.SetBodyDispOFF();
			execInfo.rcvBall.SetShadowOFF();
		}
		else
		{
			execInfo.rcvBall.SetBodyDispON();
			execInfo.rcvBall.SetShadowON();
		}
		
		execInfo.skillEfc.SetActive(show);
	}

	/// <summary>
	/// The camera zoom runs in parallel with the jump, and WaitForConfReady then blocks until the
	/// jump itself has finished, so the step lasts as long as the slower of the two.
	/// </summary>
	IEnumerator ChoujinFloater_JumpToPost(ChoujinFloaterInfo execInfo)
	{
		Vector2 jumpPos  = new Vector2(execInfo.postX, execInfo.postY);

		execInfo.atkStatus.SetCharaPat(DISPPAT.WAIT);
		execInfo.atkBall .SetCommonJumpTurnTo(jumpPos, 200f, 2.5f);

		yield return RingCamera.Instance.zoomInFreeCoroutine(jumpPos.x, jumpPos.y, 0.25f);
		yield return execInfo.atkBall.WaitForConfReady();
	}

	/// <summary>
	/// direction is 1 when the receiver is left of the attacker (receiver x 100, attacker x 300
	/// gives 1), otherwise -1; it mirrors every rotation below. The landing point sits above the
	/// receiver by the sum of both sizes, so the two balls just touch.
	/// </summary>
	IEnumerator ChoujinFloater_JumpAttack(ChoujinFloaterInfo execInfo)
	{
		int direction    = execInfo.rcvPos.x < execInfo.atkPos.x ? 1 : -1;
		Vector2 landingPos = execInfo.rcvStatus.nowpos2 + Vector2.up * (execInfo.atkSize + execInfo.rcvSize);

		execInfo.atkBall.SetCommonJumpTurnTo(landingPos, 300f, 2.5f, SD_ROT_RETURNJUMP * direction, 1);
		yield return RingCamera.Instance.shiftInChrCoroutine(execInfo.rcvId, execInfo.atkId, 0.25f);
		yield return execInfo.atkBall.WaitForConfReady();
		_SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, execInfo.rcvStatus.nowpos2, 0.25f, false, false, execInfo.atkStatus, 1f, 1f, false);
		Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_29, 1f);

		// The hit-count argument 3 is shared by both hits of this step; Drown continues from it.
		int damage = (int)BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, execInfo.skillDmg, 3, HIT_COUNT_TYPE.LAST);
		SetHitDmagePos(execInfo.rcvId, execInfo.atkId, damage);
		
		float hopDuration = 0.8f;
		// Started without waiting: spins the effect 540 degrees over the full 0.8s, spanning both
		// halves of the hop.
		StartCoroutine(Fade.FloatFade((_t) =>
		{
			float r = NikuEase.Lerp(0, 540f, _t) * direction;
			execInfo.skillEfc.script.SetOffsetRot(r);
		}, hopDuration));
		execInfo.skillEfc.script.PlaySplashes();
				
		StartCoroutine(execInfo.atkBall.ShadowScaleOut(hopDuration / 2f, 0, 0, 0));
		// Rising half (0.4s): lifts the ball by PHANTOM_JUMP_MOVE with QuadOut while rotating 0 to
		// 90 degrees times direction.
		yield return Fade.FloatFade((_t) =>
		{
			float r = NikuEase.Lerp(0, PHANTOM_JUMP_MOVE, _t, NikuEase.EASING.QuadOut);
			execInfo.atkBall.SetOffsetPos(Vector2.up * r);
			float r2 = NikuEase.Lerp(0, 90, _t) * direction;
			execInfo.atkBall.SetOffsetRotZ(r2, false);
		}, hopDuration / 2f);

		execInfo.atkStatus.SetCharaPat(DISPPAT.ATACK);
		bool splashEffect = true;
		// Zoom is 2 divided by the larger character scale, e.g. scales 1 and 2 give 1.
		RingCamera.ShiftInToChr(execInfo.rcvId, execInfo.atkId, hopDuration / 2f, 2f / Mathf.Max(execInfo.atkStatus.chrScale, execInfo.rcvStatus.chrScale));
		yield return Fade.FloatFade((_t) =>
		{
			// Falling half (0.4s): drops from PHANTOM_JUMP_MOVE with QuadIn while the rotation
			// eases from KMO_TURN_ROT to 0.
			float r    = NikuEase.Lerp(PHANTOM_JUMP_MOVE, 0, _t, NikuEase.EASING.QuadIn);
			execInfo.atkBall.SetOffsetPos(Vector2.up * r);
			float r2   = NikuEase.Lerp(KMO_TURN_ROT, 0, _t) * direction;
			execInfo.atkBall.SetOffsetRotZ(r2, false);

			// For example _t 0.75 gives t 0.5, so posY is half of rcvSize and the effect and
			// attacker sink that far.
			float t    = (_t - 0.5f) * 2f;   // 0.5 ~ 1.0を 0.0 ~ 1.0に直す
			float posY = NikuEase.Lerp(0, execInfo.rcvSize, t);

			// Divided by the same 0.392 * chrScale factor that Drown stores as rcvScale for every
			// effect offset.
			execInfo.skillEfc.script.SetOffsetPos(Vector2.down * posY / (0.392f * execInfo.rcvStatus.chrScale));
			// Moves the attacker's actual position rather than an offset, so the sunk position
			// persists after this step.
			execInfo.atkStatus.setNowPos(landingPos + Vector2.down * posY);

			// あと少しのところでダメージ
			if (splashEffect && _t > 0.8f)
			{
				execInfo.skillEfc.script.PlaySplashes();
				_SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, execInfo.rcvStatus.nowpos2, 0.25f, false, false, execInfo.atkStatus, 1f, 1f, false);
				Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_29, 1f);

				int hitDamage = (int)BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, execInfo.skillDmg, 3, HIT_COUNT_TYPE.LAST);
				SetHitDmagePos(execInfo.rcvId, execInfo.atkId, hitDamage);
				splashEffect = false;
			}
		}, hopDuration / 2f);
	}
	
	/// <summary>
	/// Three dunk cycles, each a 0.2s dip and a 0.8s sway, then a final deeper plunge. Dip depth
	/// grows as rcvSize times 0.5, 1.0 and 1.5 for i = 0, 1 and 2.
	/// </summary>
	IEnumerator ChoujinFloater_Drown(ChoujinFloaterInfo execInfo)
	{
		// Divisor that converts the ball offsets below into the effect's offsets.
		float rcvScale = 0.392f * execInfo.rcvStatus.chrScale;

		for (int i = 0; i < 3; ++i)
		{
			// Reset per cycle so each dip deals exactly one hit. The lambda reads i while the
			// awaited fade runs, so it sees that cycle's value.
			bool isHit = false;
			yield return Fade.FloatFade((_t) =>
			{
				float depth = NikuEase.LerpWave(0, execInfo.rcvSize * (0.5f * (1 + i)), _t, NikuEase.EASINGWAVE.QuadOutInWave, 1f, 0);
				execInfo.atkBall.SetOffsetPos(Vector2.down * depth);
				execInfo.skillEfc.script.SetOffsetPos(Vector2.down * (depth + execInfo.rcvSize) / rcvScale);

				if (_t >= 0.5f && !isHit)
				{
					execInfo.skillEfc.script.PlaySplashes();
					_SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, execInfo.rcvStatus.nowpos2, 0.25f, false, false, execInfo.atkStatus, 1f, 1f, false);
					Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_27, 1f);

					// The hit count rises 3, 4, 5 across the cycles, continuing from the two hits
					// of the jump attack.
					int hitDamage = (int)BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, execInfo.skillDmg, 3 + i, HIT_COUNT_TYPE.LAST);
					SetHitDmagePos(execInfo.rcvId, execInfo.atkId, hitDamage);

					// Darkens the red and green channels each cycle: i = 0 gives (0.8, 0.8, 1), i
					// = 2 gives (0.4, 0.4, 1).
					execInfo.skillEfc.script.SetColor(new Color(1f - 0.2f * (i + 1), 1f - 0.2f * (i + 1), 1f));
					isHit = true;
				}
			}, 0.2f);

			yield return Fade.FloatFade((_t) =>
			{
				// Sways the ball sideways along a LinearWave between -10 and PB_1ST_JUMP_HEIGHT,
				// while the effect follows one receiver size down.
				float width  = NikuEase.LerpWave(-10, PB_1ST_JUMP_HEIGHT, _t, NikuEase.EASINGWAVE.LinearWave, 8, 0.25f);

				execInfo.atkBall.SetOffsetPos(Vector2.right * width);

				Vector2 move = new Vector2(width, -execInfo.rcvSize) / rcvScale;
				execInfo.skillEfc.script.SetOffsetPos(move);
			}, 0.8f);
		}

		execInfo.skillEfc.script.ShowRipples(false);

		// Plunges to twice the receiver size in 0.1s, lands the last hit (count 5), then rises
		// back to zero offset in another 0.1s.
		yield return Fade.FloatFade((_t) =>
		{
			float depth = NikuEase.Lerp(0, execInfo.rcvSize * 2, _t, NikuEase.EASING.QuadOut);
			execInfo.atkBall.SetOffsetPos(Vector2.down * depth);
			execInfo.skillEfc.script.SetOffsetPos(Vector2.down * (depth + execInfo.rcvSize) / rcvScale);
		}, 0.1f);
		execInfo.skillEfc.script.PlaySplashes();
		_SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, execInfo.rcvStatus.nowpos2, 0.25f, false, false, execInfo.atkStatus, 1f, 1f, false);
		Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_27, 1f);

		int finalDmg = (int)BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, execInfo.skillDmg, 5, HIT_COUNT_TYPE.LAST);
		SetHitDmagePos(execInfo.rcvId, execInfo.atkId, finalDmg);

		yield return Fade.FloatFade((_t) =>
		{
			float depth = NikuEase.Lerp(execInfo.rcvSize * 2, 0, _t, NikuEase.EASING.QuadIn);
			execInfo.atkBall.SetOffsetPos(Vector2.down * depth);
		}, 0.1f);
	}

	/// <summary>
	/// The attacker jumps back to its starting position while the receiver is moved 1000 units up
	/// with its shadow shrunk, the other characters reappear and the water fades out. After the
	/// attacker lands, the receiver drops back and takes the finishing hit.
	/// </summary>
	IEnumerator ChoujinFloater_Fall(ChoujinFloaterInfo execInfo)
	{
		StartCoroutine(execInfo.atkBall.ShadowScaleIn(0.2f, 0f, 0f, 0f, Easing.Linear));
		execInfo.atkStatus.SetCharaPat(DISPPAT.WAIT);
		execInfo.atkBall.SetCommonJumpTurnTo(execInfo.atkInitialPos, 250f, 2.5f);

		execInfo.rcvLife.HideDamageAnime();

		execInfo.rcvBall.SetOffsetPos(Vector2.up * 1000f);
		StartCoroutine(execInfo.rcvBall.ShadowScaleOut(0.01f, 0, 0, 0));

		// チャー再表示
		G_Ring.ChrList.ForEach(checkSts =>
		{
			// Re-shows the characters hidden by ChoujinFloater_ShowWaterBG, using the same filter.
			if (checkSts.chrid != execInfo.atkId && checkSts.isEnemyAlive) checkSts.chrBall.SetBodyDispON();
		});
		RingCamera.ZoomOUT(0.25f);

		yield return Fade.FloatFade((_t) =>
		{
			execInfo.WaterBG.script.alpha = NikuEase.Lerp(1f, 0f, _t, NikuEase.EASING.QuadIn);
		}, 0.3f);
		// Waits for the attacker's return jump only after the 0.3s water fade has finished.
		yield return execInfo.atkBall.WaitForConfReady();
		yield return this.WaitForFixedSeconds(0.3f);

		StartCoroutine(execInfo.rcvBall.ShadowScaleIn(0.4f, 0, 0, 0));
		yield return Fade.FloatFade((_t) =>
		{
			float posY = NikuEase.Lerp(800f, 0, _t, NikuEase.EASING.QuadIn);
			execInfo.rcvBall.SetOffsetPos(Vector2.up * posY);

			// Spins 3 full turns plus 90 degrees (1170 in total), so the receiver ends turned 90
			// degrees; ChoujinFloater_Finish resets it to 0 only if the receiver is alive.
			float rot = NikuEase.Lerp(0, 360f * 3 + 90, _t);
			execInfo.rcvBall.SetOffsetRotZ(rot, false);
		}, 0.4f);

		_SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, execInfo.rcvStatus.nowpos2, 0.25f, false, false, execInfo.atkStatus, 1f, 1f, false);
		Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_28, 1f);

		int finalDmg = (int)BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, execInfo.skillDmg, 5, HIT_COUNT_TYPE.LAST);
		SetHitDmagePos(execInfo.rcvId, execInfo.atkId, finalDmg);
		yield return this.WaitForFixedSeconds(0.3f);

		// Two small vertical shakes between -5 and 5 units, each after a 0.4s pause.
		for (int i = 0; i < 2; ++i)
		{
			yield return this.WaitForFixedSeconds(0.4f);
			yield return Fade.FloatFade((_t) =>
			{
				var t0 = NikuEase.Lerp(0, 1f, _t, NikuEase.EASING.QuadOut);
				var r = NikuEase.LerpWave(-5f, 5f, t0, NikuEase.EASING.QuadOut, NikuEase.EASING.QuadOut, 2, (1f - Mathf.Sqrt(0.5f)) / 2);
				execInfo.rcvBall.SetOffsetPos(Vector2.down * r);
			}, 0.3f);
		}
	}

	/// <summary>
	/// The attacker's effects are always restored; the receiver's rotation, effects and weak ball
	/// only when it survived.
	/// </summary>
	void ChoujinFloater_Finish(ChoujinFloaterInfo execInfo)
	{
		RingCamera.ZoomOUT(0.25f);
		execInfo.ClearEffects();
		execInfo.atkStatus.ToggleAllEffects(true);
		if (execInfo.rcvStatus.isEnemyAlive)
		{
			execInfo.rcvBall.SetOffsetRotZ(0, false);
			execInfo.rcvStatus.ToggleAllEffects(true);
			execInfo.rcvBall.SetWeakON();
		}
	}
	#endregion

	// ----------------------------------------------------------
	#region SP-34:まなざしの視線
	//	UI
	public void PhaseEscapeWaterStart() { _PhaseSP_EscapeWater_Start(); }
	//	UI
	public void EscapeWaterSkillArrow( bool _firstFlag ) {
		// Clamps the rank to 1..4 so the dictionary lookup stays within those keys, e.g. 0 becomes
		// 1 and 7 becomes 4.
		var rank = Mathf.Clamp(StageDataManager.Instance.GetCharaSkillRank1(G_Ring.G_PhaseID), 1, 4);
		float a = SD_ROT_RETURNJUMP;
		// The rank's hit radius is divided by PHANTOM_FALL_SCALE before it sizes the input area.
		float b = EscapeWaterInfo.RankHitAreaRadiusDict[rank] / PHANTOM_FALL_SCALE; //	小さく
		_InputAreaRadius(_firstFlag, a, b);
	}

	//	押された瞬間
	void _PhaseSP_EscapeWater_Start() {
		EscapeWaterInfo execInfo = new EscapeWaterInfo();

		// Preparation fixes the target list and builds the effects before the phase changes and
		// the coroutine starts.
		_EscapeWater_Preparation(execInfo);

		SetPhaseSts(PHASE_STS.SKLEXECWAIT);

		StartCoroutine(_PhaseSP_EscapeWater(execInfo));
	}

	/// <summary>
	/// Runs start, disappearance and end in order, then the spMobAnaStart performance, cleanup and
	/// TURNEND.
	/// </summary>
	IEnumerator _PhaseSP_EscapeWater(EscapeWaterInfo execInfo) {
		yield return new WaitForFixedUpdate();

		yield return this.WaitForFixedSeconds(0.5f);
		yield return _EscapeWater_Start(execInfo);
		yield return _EscapeWater_Dissappear(execInfo);
		yield return _EscapeWater_End(execInfo);
		yield return StartCoroutine(spMobAnaStart(execInfo.totalDamage));

		_EscapeWater_CleanUp(execInfo);

		SetPhaseSts(PHASE_STS.TURNEND);
	}

	/// <summary>
	/// Initialize takes only the user id, because the targets are found below by distance. The
	/// spurt is built on the attacker's ball with its particles stopped until _EscapeWater_Start
	/// plays them; the mist starts invisible but already sized to the radius.
	/// </summary>
	void _EscapeWater_Preparation(EscapeWaterInfo execInfo) {

		execInfo.Initialize(G_SklUseID);

		// 演出用のスパートパーティクルを生成する
		execInfo.skillEff = new SpSkillEffect<EscapeWaterSpurt>(execInfo.atkBall.gameObject);
		// スパートパーティクルにステータスをセット
		execInfo.skillEff.script.User = execInfo.atkStatus;
		// スパートパーティクルを停止させる（演出でコントロールするため）
		execInfo.skillEff.script.StopAndClearAllParticles();
		// スパートパーティクルに範囲をセット
		execInfo.skillEff.script.SetupSpurt(execInfo.Radius);
		// 立ち込めるミストを用意
		execInfo.mistEff = new SpSkillEffect<EscapeWaterMist>(BulletManager.Instance.gameObject, SpSkillEffectPrefabType.Other, "Mist");
		// 最初は非表示
		execInfo.mistEff.script.Alpha = 0;
		// 範囲を見せておく
		execInfo.mistEff.script.Radius = execInfo.Radius;

		// 攻撃対象を取得しておく
		var targets = G_Ring.ChrList.FindAll(aChrStatus => aChrStatus.isTargetChr());
		// Keeps targets whose distance is strictly below Radius plus their sizeH; with radius 100
		// and sizeH 30, a target 129.9 units away is hit and one at 130 is not.
		execInfo.hitCharaList = targets.FindAll(aChrStatus => {
			float distance = execInfo.Radius + aChrStatus.sizeH;
			return (execInfo.atkPos - aChrStatus.nowpos).magnitude < distance;
		});

		StartSP(SP_STARTMODE.MODE1VSALL, false);
		execInfo.atkStatus.SetCharaPat(DISPPAT.WAIT);
		execInfo.atkBall.SetOffsetRotZ(0, false);
		execInfo.atkStatus.HideLifeGaugeIfMyClientEnemy();
		execInfo.atkBall.DispBackFire(false);
		execInfo.atkBall._DispBossFire(false);

		execInfo.hitCharaList.ForEach(_cs => _cs.HideLifeGaugeIfMyClientEnemy());

		// Hit characters plus the attacker; cleanup rebuilds the same list to re-enable their
		// effects.
		var chrIdArray = execInfo.hitCharaList.Select(_cs => _cs.chrid).ToList();
		chrIdArray.Add(execInfo.atkStatus.chrid);
		_DispSpChrEffectDefaultChrId(false, chrIdArray.ToArray());
		
		// Given the same radius that the hit check above uses.
		CommonDropToFilterBackOutsideOfCircle(execInfo, execInfo.Radius);
	}

	/// <summary>
	/// Activates the effects and waits one fixed update before playing the particles. After that it
	/// waits 1.2s, plays the onomatopoeia and sound, fades the mist in over 1.5s and holds for 1s.
	/// </summary>
	IEnumerator _EscapeWater_Start(EscapeWaterInfo execInfo) {
		yield return YieldInstructionCache.WaitForFixedUpdate;

		execInfo.skillEff.SetActive(true);
		execInfo.mistEff.localPosition = execInfo.atkPos;
		execInfo.mistEff.SetActive(true);

		yield return YieldInstructionCache.WaitForFixedUpdate;

		// エフェクトを開始
		execInfo.skillEff.script.PlayAllParticles();

		Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_124, 1f);

		// キャラがスパート持ち上がって、泡が出るので出現ぐらいで待つ
		yield return this.WaitForFixedSeconds(1.2f);
		
		_StartSkillOnomatopoeia( execInfo.atkId );
		Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_36, 1f);
		
		// ミストを出現させる
		yield return Fade.FloatFade((_t)=> {
			execInfo.mistEff.script.Alpha = NikuEase.Lerp(0f, 1f, _t);

		}, 1.5f);

		yield return this.WaitForFixedSeconds(1f);
	}

	/// <summary>
	/// SpAddStatus runs on the attacker first, and specialData is read after it. Cursor aims for
	/// all targets start together and are awaited as a group, while each target's status is applied
	/// in the same loop pass.
	/// </summary>
	IEnumerator _EscapeWater_Dissappear(EscapeWaterInfo execInfo) {
		yield return YieldInstructionCache.WaitForFixedUpdate;

		SpAddStatus(execInfo.atkId, execInfo.atkId);

		yield return this.WaitForFixedSeconds(0.5f);

		// 非表示エフェクト開始
		var addStatusData = execInfo.atkStatus.specialData;

		var coList = new List<Coroutine>();
		for (int i = 0; i < execInfo.hitCharaList.Count; i++) {
			coList.Add(StartCoroutine(execInfo.atkBall.CommonCursorAim(execInfo.atkId, execInfo.hitCharaList[i].nowpos, 0.3f, null)));

			// WindyGrassと違ってそれぞれターン
			int id     = execInfo.hitCharaList[i].chrid;
			// Five times the target's skill damage, e.g. 120 becomes 600.
			int damage = (int)NikuMath.MulIntFloat((int)GetSkillDmage(id), 5f);
			// Applies SmashPursuit for one turn fewer than addStatusTurn, e.g. 3 becomes 2.
			AddStatusExecuterExtensions.AddStatusExecute(AddStatusType.SmashPursuit, id, execInfo.atkId, addStatusData.addStatusTurn - 1, damage, false);
		}

		// カーソルエイムが終わるのを待つ
		yield return this.WaitForCoroutineGroup(coList);

		// 非表示エフェクトが落ち着くの待つ
		yield return this.WaitForFixedSeconds(0.5f);
		yield return YieldInstructionCache.WaitForFixedUpdate;
	}

	IEnumerator _EscapeWater_End(EscapeWaterInfo execInfo) {
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// 噴水エフェクトを止める
		execInfo.skillEff.script.StopAllParticles();

		// 必殺技全てのパーティクルが消えるのを待つ
		// WaitForAllParticlesEnd で待つと、他のスペシャルスキルのパーティクルが残ってるとずっと止まらないので使わない

		yield return this.WaitForFixedSeconds(0.5f);

		// Over 1s the mist fades out with QuadOut while its radius grows to 1.5 times the hit
		// radius.
		yield return Fade.FloatFade((_t) => {
			execInfo.mistEff.script.Alpha = NikuEase.Lerp(1f, 0f, _t, NikuEase.EASING.QuadOut);
			execInfo.mistEff.script.Radius = execInfo.Radius * NikuEase.Lerp(1, 1.5f, _t);
		}, 1f);
	}

	/// <summary>
	/// Restores each hit character's pose, rotation, life gauge and idling, then the attacker's,
	/// and re-enables the effects turned off in preparation.
	/// </summary>
	void _EscapeWater_CleanUp(EscapeWaterInfo execInfo) {
		execInfo.CleanExecutionInfo();

		execInfo.hitCharaList.ForEach(_cs => {
			_cs.SetCharaPat(DISPPAT.WAIT);
			_cs.chrBall.ClearOffsetRotZ();
			_cs.ShowLifeGaugeIfMyClientEnemy();
			_cs.chrBall.ChgChrIdleON();
		});
		execInfo.atkStatus.SetCharaPat(DISPPAT.WAIT);
		execInfo.atkBall.SetOffsetRotZ(0, false);

		var chrIdArray = execInfo.hitCharaList.Select(_cs => _cs.chrid).ToList();
		chrIdArray.Add(execInfo.atkStatus.chrid);
		_DispSpChrEffectDefaultChrId(true, chrIdArray.ToArray());
		execInfo.atkStatus.ShowLifeGaugeIfMyClientEnemy();
		execInfo.atkBall.ChgChrIdleON();
	}
	#endregion

	// ----------------------------------------------------------
	#region BUTTERFLY BODY BLOW

	/// <summary>
	/// バタフライロック発動関数
	/// </summary>
	public void PhaseSP_ButterflyLock()
	{
		// Unlike the other two skills, no phase is set here.
		StartCoroutine(_PhaseSP_ButterflyLock());
	}

	/// <summary>
	/// Setup reports success through a callback; on failure it exits at once, which still sets
	/// TURNEND. The return jump runs alongside spMobAnaStart, and both finish before the exit step.
	/// </summary>
	IEnumerator _PhaseSP_ButterflyLock()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		ButterflyLockInfo sklInfo = new ButterflyLockInfo(G_SklUseID, G_SklHitID);
		bool createEffectFlg      = false;
		// The callback carries setup's result out of the nested coroutine.
		yield return StartCoroutine(ButterflyLockSetUp(sklInfo, _t => { createEffectFlg = _t; }));
		if (createEffectFlg == false)
		{
			ButterflyLockExit(sklInfo);
			yield break;
		}

		yield return StartCoroutine(ButterflyLockKickToRope(sklInfo));
		yield return StartCoroutine(ButterflyLockKickJumpToPost(sklInfo));//	コーナーにジャンプ

		//　シーンVFX
		yield return StartCoroutine(StartToEndCutinCo());

		yield return StartCoroutine(ButterflyLockJumpToTarget(sklInfo));	//	敵にジャンプ
		yield return StartCoroutine(ButterflyLockRollingAttack(sklInfo));		//	Roll...

		//	Damage表示
		yield return StartCoroutine(ButterflyLockUpdateDamage(sklInfo));

		Coroutine returnJumpCo = StartCoroutine(ButterflyLockReturnJump(sklInfo));
		//	マゴチン処理
		yield return StartCoroutine(spMobAnaStart(sklInfo.totalDamage));
		yield return returnJumpCo;
		
		ButterflyLockExit(sklInfo);	//	終了処理
	}

	/// <summary>
	/// Waits until the receiver's knockback has fully finished before creating the effect. If
	/// creation fails, StartSP never runs; otherwise the weak check and one-hit damage are computed
	/// once for the later hits.
	/// </summary>
	IEnumerator ButterflyLockSetUp(ButterflyLockInfo _sklInfo, Action<bool> _callBack)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		//	ノックバックしているかもしれないので、処理が終了仕切るまで待つ
		yield return StartCoroutine(_sklInfo.rcvBall.WaitKnockBack());

		if (ButterflyLockCreateEffect(_sklInfo) == false)  //	エフェクト生成
		{
			_callBack(false);
			yield break;
		}

		StartSP(SP_STARTMODE.MODE1VS1, true);
		_sklInfo.isHitWeak = ChkHitWeak(_sklInfo.rcvId, _sklInfo.atkId);
		_sklInfo.oneHitSkillDamage = GetSkillDamageWeakCheck(_sklInfo.rcvId, _sklInfo.isHitWeak);

		_DispSpChrEffectJump(false, _sklInfo.atkId, _sklInfo.rcvId);
		// Turns off idling, the life gauge and both fire displays for the attacker and the
		// receiver.
		ButterflyLockAllEffectsOnOff(false, _sklInfo.atkId, _sklInfo.rcvId);
		_callBack(true);
	}

	/// <summary>
	/// The attacker's effects are always restored, and the receiver's rotation, pose and effects
	/// only if it is alive; the phase then becomes TURNEND.
	/// </summary>
	void ButterflyLockExit(ButterflyLockInfo _sklInfo)
	{
		_sklInfo.afterImage.SafeDestroy();

		_DispSpChrEffectJump(true, _sklInfo.atkId, _sklInfo.rcvId);
		ButterflyLockAllEffectsOnOff(true, _sklInfo.atkId);

		if (isChrAlive(_sklInfo.rcvId))
		{
			_sklInfo.rcvBall.ClearOffsetRotZ();
			_sklInfo.rcvStatus.SetCharaPat(DISPPAT.WAIT);
			ButterflyLockAllEffectsOnOff(true, _sklInfo.rcvId);
		}
		SetPhaseSts(PHASE_STS.TURNEND);
	}

	void ButterflyLockAllEffectsOnOff(bool _b, params int[] _ids)
	{
		foreach (var id in _ids)
		{
			// Each id indexes both G_ChrBall and G_Ring.ChrList directly, so it must be a valid
			// position in both.
			var ball = G_ChrBall[id];
			var sts = G_Ring.ChrList[id];
			ball.ControlCharacterIdling(_b);
			sts.ControlLifeGaugeIfMyClientEnemy(_b);
			ball.DispBackFire(_b);
			ball._DispBossFire(_b);
		}
	}

	#endregion BUTTERFLY BODY BLOW
}
