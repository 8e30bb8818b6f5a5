/*
 * Animates two scripted special moves in a battle sequence by moving characters inside coroutines.
 * The Reverse Robin steps each take a ReverseRobinSpecialInfo that holds the attacker and receiver
 * status objects, their balls, positions, sizes and damage. Each step moves characters by calling
 * setNowPos or ball offset setters from a NORVIRIX.Fade.FloatFade progress callback, with NikuEase
 * easing. Several steps read atkPos and rcvPos when they start instead of caching them, so each
 * one begins where the previous motion left the characters. The Seiken Kowloon Wall Drop part
 * builds and prepares its own info object, sets the phase to SKLEXECWAIT, and runs a fixed chain
 * of steps. It then cleans up and sets the phase to TURNEND.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class SeqBattle : UIBase
{
	#region SKILL REVERSE ROBIN SP 兄貴スペシャル
	/// <summary>
	/// Moves the attacker backwards, opposite to smashAngle, by twice atkSize over 0.15 s, then
	/// eases it to ring center. For example, smashAngle 30 and atkSize 10 give a 20-unit move
	/// toward -150°.
	/// </summary>
	private IEnumerator ReverseRobinSpecialPullBackMove(ReverseRobinSpecialInfo _spInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		var backAngle = _spInfo.smashAngle - 180f;
		var startPos = _spInfo.atkPos;
		var backLength = _spInfo.atkSize * 2f;
		var endPos = startPos + (Vector3)NikuMath.GetAng2Vect(backLength, backAngle);

		// バックの移動
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
			(_t) =>
			{
				_spInfo.atkStatus.setNowPos(NikuEase.Lerp(startPos, endPos, _t,
					NikuEase.EASING.SinIn));
			},
			0.15f
		));
		// The return leg takes half the back-off time (0.075 s) and uses QuadOut, so the snap to
		// center is quicker than the pull back.
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
			(_t) =>
			{
				_spInfo.atkStatus.setNowPos(NikuEase.Lerp(endPos, NIKU.RING_CENTER_POS3, _t,
					NikuEase.EASING.QuadOut));
			},
			0.15f * 0.5f
		));
		// Holds at center for DEVIL_WAIT_TIME so the next step starts from a still pose.
		yield return this.WaitForFixedSeconds(DEVIL_WAIT_TIME);
	}

	/// <summary>
	/// Starts the attacker knockback without yielding so it runs alongside the receiver's rope
	/// whip. The whip alone lasts over 0.5 s, so the 0.15 s knockback has finished by the final
	/// yield.
	/// </summary>
	private IEnumerator ReverseRobinSpecialEnemyRopeBlow(ReverseRobinSpecialInfo _spInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// 相手のノックバック移動(ロープよりあとにしないと重なる)
		var knockBackStartPos = _spInfo.atkPos;
		// The knockback ends one atkStandWidth to the left of ring center.
		var knockBackEndPos = NIKU.RING_CENTER_POS3 + Vector3.left * _spInfo.atkStandWidth;
		var knockBack = StartCoroutine(NORVIRIX.Fade.FloatFade(
			(_t) =>
			{
				_spInfo.atkStatus.setNowPos(NikuEase.Lerp(knockBackStartPos, knockBackEndPos, _t,
					NikuEase.EASING.SinOut));
			},
			0.15f
		));

		yield return StartCoroutine(ReverseRobinSpecialRopeWhipMove(_spInfo));
		yield return knockBack;
	}

	/// <summary>
	/// Throws one character into the ropes and back in three legs: to the wall along whipAngle (0.2
	/// s), past it by half its height while the rope stretches (0.12 s), and back to ring center
	/// after the rope shoots (0.2 s). _isAttack picks the attacker instead of the receiver.
	/// </summary>
	private IEnumerator ReverseRobinSpecialRopeWhipMove(ReverseRobinSpecialInfo _spInfo,
		bool _isAttack = false)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		ChrStatus whipChara = _isAttack ? _spInfo.atkStatus : _spInfo.rcvStatus;
		// この角度はキャラ位置から見たリバース先の壁の角度。吹っ飛ばされる兄貴視点での角度ではない。
		float whipAngle = _isAttack ? _spInfo.smashAngle - 180f : _spInfo.smashAngle;

		// リバース
		SoundManagerUI.Instance.PlaySE(SeId.SE_25, 1f);

		Vector3 startPos = _isAttack ? _spInfo.atkPos : _spInfo.rcvPos;
		// The wall point depends on the character's sizeH, so larger characters stop at a
		// different distance.
		Vector3 RopethrowPos =
			NikuMath.GetWallHitPos(startPos, whipAngle, whipChara.sizeH);
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
			(_t) =>
			{
				whipChara.setNowPos(NikuEase.Lerp(startPos, RopethrowPos, _t,
					NikuEase.EASING.Linear));
			},
			0.2f
		));

		// The attacker uses the right rope and the receiver the left one. The same dir goes to
		// both the stretch and the shoot call, so the rope that is released is the one that was
		// stretched.
		var dir =
			_isAttack ? NIKU_ENUMS.NIKUDIR.RT : NIKU_ENUMS.NIKUDIR.LT;
		RingRope.Instance.StretchRopeAnime(dir, 0.18f);
		// The overshoot past the wall is half of sizeH; sizeH 40 pushes 20 units further along
		// whipAngle.
		var rate = whipChara.sizeH * 0.5f;
		var endRopethrowPos = RopethrowPos + (Vector3)NikuMath.GetAng2Vect(rate, whipAngle);
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
			(_t) =>
			{
				whipChara.setNowPos(NikuEase.Lerp(RopethrowPos, endRopethrowPos, _t,
					NikuEase.EASING.Linear));
			},
			0.12f
		));
		RingRope.Instance.ShootStretchRopeAnime(dir);

		var returnEndPos = NIKU.RING_CENTER_POS3;
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
			(_t) =>
			{
				whipChara.setNowPos(NikuEase.Lerp(endRopethrowPos, returnEndPos, _t,
					NikuEase.EASING.Linear));
			},
			0.2f
		));
	}

	/// <summary>
	/// Runs the attacker's whip and the receiver's slide in parallel and waits for both. The
	/// attacker then slides left of center while the receiver gets a wave motion to the right.
	/// </summary>
	private IEnumerator ReverseRobinSpecialCounterRopeBlow(ReverseRobinSpecialInfo _spInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// 相手の中央移動とロープを相手に食らわせるモーション
		var coList = new List<Coroutine>();

		coList.Add(StartCoroutine(ReverseRobinSpecialRopeWhipMove(_spInfo, true)));

		var rcvStartPos = _spInfo.rcvPos;
		// The receiver ends one rcvStandWidth to the right of center. Its 0.15 s slide finishes
		// well before the 0.52 s whip.
		var rcvEndPos = NIKU.RING_CENTER_POS3 + Vector3.right * _spInfo.rcvStandWidth;
		coList.Add(StartCoroutine(NORVIRIX.Fade.FloatFade(
			(_t) =>
			{
				_spInfo.rcvStatus.setNowPos(NikuEase.Lerp(rcvStartPos, rcvEndPos, _t,
					NikuEase.EASING.SinOut));
			},
			0.15f
		)));
		yield return this.WaitForCoroutineGroup(coList);

		// atkPos is read after the group wait, so it starts from ring center, where the whip
		// leaves the attacker.
		var atkStartPos = _spInfo.atkPos;
		var atkEndPos = NIKU.RING_CENTER_POS3 + Vector3.left * _spInfo.atkStandWidth;
		rcvStartPos = _spInfo.rcvPos; // _isAttack == false の _spInfo.rcvStatus経由で更新されている_spInfo.rcvPos
		var rate = _spInfo.rcvSize * 0.5f;
		// The wave target is half rcvSize right of the receiver's current spot; rcvSize 30 gives
		// 15 units.
		rcvEndPos = _spInfo.rcvPos + Vector3.right * rate;
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
			(_t) =>
			{
				_spInfo.atkStatus.setNowPos(NikuEase.Lerp(atkStartPos, atkEndPos, _t,
					NikuEase.EASING.SinOut));
				_spInfo.rcvStatus.setNowPos(NikuEase.LerpWave(rcvStartPos, rcvEndPos, _t,
					NikuEase.EASINGWAVE.SinInOutWave));
			},
			0.15f
		));
		// Plays the same sound the whip uses when it starts.
		SoundManagerUI.Instance.PlaySE(SeId.SE_25, 1f);
		yield break;
	}

	/// <summary>
	/// Shakes both characters and then moves them as a pair through two random 0.8 s pushes from
	/// ring center. The attacker is offset left by its stand width and the receiver right by its
	/// own, so their gap stays fixed.
	/// </summary>
	private IEnumerator ReverseRobinSpecialPushMove(ReverseRobinSpecialInfo _spInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		ReverseRobinSpecialCharaVibe(true, _spInfo.atkBall, _spInfo.rcvBall);

		// 両者のプッシュの動き
		var startPos = NIKU.RING_CENTER_POS2;
		// Each round starts from RING_CENTER_POS2 again and picks a new angle and length.
		for (int ii = 0; ii < 2; ii++)
		{
			var newPushAngle = (float)NikuMath.GetRandFLogic(SD_ROT_RETURNJUMP);
			var newPushLength = (float)NikuMath.GetRandFLogic(6f) + 15f;

			var endPos = NIKU.RING_CENTER_POS2 + NikuMath.GetAng2Vect(newPushLength, newPushAngle);
			yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
				(_t) =>
				{
					Vector2 pos =
						NikuEase.LerpWave(startPos, endPos, _t, NikuEase.EASINGWAVE.LinearWave);
					_spInfo.atkStatus.setNowPos(pos + Vector2.left * _spInfo.atkStandWidth);
					_spInfo.rcvStatus.setNowPos(pos + Vector2.right * _spInfo.rcvStandWidth);
				},
				0.8f
			));
		}

		// Stops the shake after both rounds. Leaving this out would keep both characters vibrating
		// into later steps.
		ReverseRobinSpecialCharaVibe(false, _spInfo.atkBall, _spInfo.rcvBall);
	}

	/// <summary>
	/// Applies to every ball passed in: _mode true sets vibe strength 1, false clears the vibe and
	/// turns idle off. An empty argument list does nothing.
	/// </summary>
	private void ReverseRobinSpecialCharaVibe(bool _mode, params ChrBall[] _chrballs)
	{
		foreach (var chrBall in _chrballs)
		{
			if (_mode)
			{
				chrBall.SetCharaVibe(1f);
			}
			else
			{
				chrBall.ClrCharaVibe();
				chrBall.ChgChrIdleOFF();
			}
		}
	}

	/// <summary>
	/// The attacker sinks 24 units in a damage pose while the receiver tilts to 30°, then both
	/// pause. Next the attacker is launched 1000 units up with its shadow shrinking. In parallel,
	/// the receiver straightens, wobbles, does a preliminary jump and launches the same way.
	/// Finally it waits for the attacker's launch group.
	/// </summary>
	private IEnumerator ReverseRobinSpecialWhipSky(ReverseRobinSpecialInfo _spInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		_spInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
		var atkStartPos = _spInfo.atkPos;
		var atkEndPos = atkStartPos + Vector3.down * 24f;
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
			(_t) =>
			{
				_spInfo.atkStatus.setNowPos(NikuEase.Lerp(atkStartPos, atkEndPos, _t,
					NikuEase.EASING.QuadOut));
				_spInfo.rcvBall.SetOffsetRotZ(NikuEase.Lerp(0f, 30f, _t,
					NikuEase.EASING.QuadOut));
			},
			0.25f
		));

		yield return this.WaitForFixedSeconds(DEVIL_WAIT_TIME * 2f);

		var coList = new List<Coroutine>();
		// The attacker's ground position eases back to atkStartPos while its display offset rises,
		// so only the offset carries it off screen.
		var ThrowOffset = Vector2.up * 1000f;
		coList.Add(StartCoroutine(
			_spInfo.atkBall.ShadowScaleOut(0.4f, 0f, 0f, 0f,
				NORVIRIX.Easing.Linear)));
		coList.Add(StartCoroutine(NORVIRIX.Fade.FloatFade(
			(_t) =>
			{
				_spInfo.atkStatus.setNowPos(NikuEase.Lerp(atkEndPos, atkStartPos, _t,
					NikuEase.EASING.Linear));
				_spInfo.atkBall.SetOffsetPos(NikuEase.Lerp(Vector2.zero, ThrowOffset, _t,
					NikuEase.EASING.Linear));
			},
			0.4f
		)));

		// ロビンがちょっと回復
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
			(_t) =>
			{
				_spInfo.rcvBall.SetOffsetRotZ(NikuEase.Lerp(30f, 0f, _t,
					NikuEase.EASING.Linear));
			},
			0.1f
		));

		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
			(_t) =>
			{
				_spInfo.rcvBall.SetOffsetRotZ(NikuEase.LerpWave(0f, KUMO_ROT_MOVERT2Z, _t,
					NikuEase.EASINGWAVE.LinearWave));
			},
			0.2f
		));

		yield return StartCoroutine(CommonOffsetJumpPreliminaryMove(_spInfo.rcvStatus));

		SoundManagerUI.Instance.PlaySE(SeId.SE_58, 1f); // 跳ね音
		var JumpOffset = Vector2.up * 1000f;
		// The receiver's shadow coroutine is not tracked. It runs for 0.4 s, the same length as
		// the offset fade yielded next.
		StartCoroutine(_spInfo.rcvBall.ShadowScaleOut(0.4f, 0f, 0f, 0f,
			NORVIRIX.Easing.Linear));
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
			(_t) =>
			{
				_spInfo.rcvBall.SetOffsetPos(NikuEase.Lerp(Vector2.zero, JumpOffset, _t,
					NikuEase.EASING.Linear));
			},
			0.4f
		));

		// The attacker's launch started before the receiver's steps, so this wait ensures both are
		// done before returning.
		yield return this.WaitForCoroutineGroup(coList);
	}

	/// <summary>
	/// Runs the background scene in a fixed order: enter, separate, Robin SP hit, cut-in, a 0.2 s
	/// pause, then exit and restore the background.
	/// </summary>
	private IEnumerator ReverseRobinSpecialPassingFall(ReverseRobinSpecialInfo _spInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// 背景チェンジ
		yield return StartCoroutine(ReverseRobinSpecialPassingFall_BgCharaIn(_spInfo));

		yield return StartCoroutine(ReverseRobinSpecialPassingFall_Ceparate(_spInfo));

		yield return StartCoroutine(ReverseRobinSpecialPassingFall_RobinSP(_spInfo));

		// キメ表示
		yield return StartCoroutine(StartToEndCutinCo(null, null, null));

		yield return this.WaitForFixedSeconds(0.2f);

		// 背景もとに戻す
		yield return StartCoroutine(ReverseRobinSpecialPassingFall_BgCharaOut(_spInfo));
	}

	/// <summary>
	/// Switches the background, waits 1.5 s, then drops both characters, upside down, from y 600 to
	/// DEVIL_SHT_SHOT_OY over 0.6 s (movedWait 0.4 × 1.5).
	/// </summary>
	private IEnumerator ReverseRobinSpecialPassingFall_BgCharaIn(ReverseRobinSpecialInfo _spInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// 背景に立たせるので背景チェンジ(UI演出)
		_spInfo.bgChangeEffect.SetActive(true);
		_spInfo.bgChangeEffect.script.ChangeBG(null);

		yield return this.WaitForFixedSeconds(0.75f * 2f);

		var movedWait = 0.2f * 2f;

		// X starts at 1.5 stand widths out and ends at 0.5, so the two close in. A stand width of
		// 40 moves from ±60 to ±20.
		var atkStaPos = new Vector3(-(_spInfo.atkStandWidth * 1.5f), 600f, 0f);
		var rcvStaPos = new Vector3(_spInfo.rcvStandWidth * 1.5f, 600f, 0f);

		var atkEndPos = new Vector3(-(_spInfo.atkStandWidth * 0.5f), DEVIL_SHT_SHOT_OY, 0f);
		var rcvEndPos = new Vector3(_spInfo.rcvStandWidth * 0.5f, DEVIL_SHT_SHOT_OY, 0f);

		_spInfo.rcvStatus.clrStatusFlag(134217728ul);
		_spInfo.atkBall.SetOffsetRotZ(180f, false);
		_spInfo.rcvBall.SetOffsetRotZ(180f, false);

		// The previous step leaves both ball offsets 1000 units up, so they are cleared here, or
		// the characters would stay off screen.
		_spInfo.atkBall.ClrOffsetPos();
		_spInfo.rcvBall.ClrOffsetPos();
		_spInfo.atkBall.SetPos(atkStaPos);
		_spInfo.rcvBall.SetPos(rcvStaPos);
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
			(_t) =>
			{
				_spInfo.atkStatus.setNowPos(NikuEase.Lerp(atkStaPos, atkEndPos, _t,
					NikuEase.EASING.Linear));
				_spInfo.rcvStatus.setNowPos(NikuEase.Lerp(rcvStaPos, rcvEndPos, _t,
					NikuEase.EASING.Linear));
			},
			movedWait * (0.5f + 1f)
		));
	}

	/// <summary>
	/// The attacker rises to (-120, 100) over 0.5 s. The receiver darts to (80, DEVIL_SHT_SHOT_OY)
	/// in 0.15 s, then drops 70 units over 0.35 s, so both finish together at 0.5 s.
	/// </summary>
	private IEnumerator ReverseRobinSpecialPassingFall_Ceparate(ReverseRobinSpecialInfo _spInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		var coList = new List<Coroutine>();

		SoundManagerUI.Instance.PlaySE(SeId.SE_25, 1f);
		_spInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
		_spInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
		_spInfo.atkBall.ChgChrIdleOFF();

		var atkStaPos = _spInfo.atkPos;
		var atkEndPos = new Vector3(-120f, 100f);
		var rcvStaPos = _spInfo.rcvPos;
		var rcvEndPos = new Vector3(80f, DEVIL_SHT_SHOT_OY);

		// 上昇は素早く
		coList.Add(StartCoroutine(NORVIRIX.Fade.FloatFade(
			(_t) =>
			{
				_spInfo.atkStatus.setNowPos(NikuEase.Lerp(atkStaPos, atkEndPos, _t,
					NikuEase.EASING.SinOut));
			},
			0.5f
		)));
		coList.Add(StartCoroutine(NORVIRIX.Fade.FloatFade(
			(_t) =>
			{
				_spInfo.rcvStatus.setNowPos(NikuEase.Lerp(rcvStaPos, rcvEndPos, _t,
					NikuEase.EASING.SinOut));
			},
			0.15f
		)));

		// ちょっと時間差
		yield return this.WaitForFixedSeconds(0.15f);

		// The second receiver leg starts exactly where the first ended, which avoids a jump in
		// position.
		rcvStaPos = rcvEndPos;
		rcvEndPos += Vector3.down * 70f;
		coList.Add(StartCoroutine(NORVIRIX.Fade.FloatFade(
			(_t) =>
			{
				_spInfo.rcvStatus.setNowPos(NikuEase.Lerp(rcvStaPos, rcvEndPos, _t,
					NikuEase.EASING.Linear));
			},
			0.35f
		)));

		yield return this.WaitForCoroutineGroup(coList);
	}

	/// <summary>
	/// Brings both characters together over 0.5 s, applies the hit, then shakes both for 0.3 s.
	/// </summary>
	private IEnumerator ReverseRobinSpecialPassingFall_RobinSP(ReverseRobinSpecialInfo _spInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// ロビン兄貴SP
		var rcvStaPos = _spInfo.rcvPos;
		// JRS_RCVSTAND_X is used here as a Y value, because it is multiplied by Vector3.up. The
		// attacker ends directly below by the sum of both stand widths.
		var rcvEndPos = Vector3.up * JRS_RCVSTAND_X;
		var atkStaPos = _spInfo.atkPos;
		var atkEndPos = rcvEndPos +
		                Vector3.up * -(_spInfo.atkStandWidth + _spInfo.rcvStandWidth);
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
			(_t) =>
			{
				_spInfo.atkStatus.setNowPos(NikuEase.Lerp(atkStaPos, atkEndPos, _t,
					NikuEase.EASING.SinIn));
				_spInfo.rcvStatus.setNowPos(NikuEase.Lerp(rcvStaPos, rcvEndPos, _t,
					NikuEase.EASING.SinIn));
			},
			0.5f
		));

		ReverseRobinSpecialRobinSpHit(_spInfo);

		var coList = new List<Coroutine>();
		coList.Add(StartCoroutine(_spInfo.atkBall.SetCharaVibeTime(1f, 0.3f)));
		coList.Add(StartCoroutine(_spInfo.rcvBall.SetCharaVibeTime(1f, 0.3f)));
		yield return this.WaitForCoroutineGroup(coList);
	}

	/// <summary>
	/// Plays the hit sound, updates damage as the LAST hit of the skill, and spawns the hit effect
	/// at the receiver's current position.
	/// </summary>
	private void ReverseRobinSpecialRobinSpHit(ReverseRobinSpecialInfo _spInfo)
	{
		// ロビン兄貴SP
		SoundManagerUI.Instance.PlaySE(SeId.SE_29, 1f);
		BKUP_SP_UpdateDmage(_spInfo.rcvId, _spInfo.atkId, _spInfo.skillDamage,
			(int)_GetSkillHitNum(), NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
		_SetSkillHitEffect(_spInfo.atkId, _spInfo.rcvId, _spInfo.rcvPos, 0.25f, false, false,
			_spInfo.atkStatus);
	}

	/// <summary>
	/// Slides both characters 300 units down over 0.2 s before reverting the background. It then
	/// waits 0.5 s for the revert to finish.
	/// </summary>
	private IEnumerator ReverseRobinSpecialPassingFall_BgCharaOut(ReverseRobinSpecialInfo _spInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		var atkStaPos = _spInfo.atkPos;
		var rcvStaPos = _spInfo.rcvPos;
		var slideOutOffset = Vector3.down * 300f;
		var atkEndPos = atkStaPos + slideOutOffset;
		var rcvEndPos = rcvStaPos + slideOutOffset;
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
			(_t) =>
			{
				_spInfo.atkStatus.setNowPos(NikuEase.Lerp(atkStaPos, atkEndPos, _t,
					NikuEase.EASING.Linear));
				_spInfo.rcvStatus.setNowPos(NikuEase.Lerp(rcvStaPos, rcvEndPos, _t,
					NikuEase.EASING.Linear));
			},
			0.2f
		));

		// 元の背景にもどる
		_spInfo.bgChangeEffect.script.RevertBG(null);

		// 戻り終えるまで待つ
		yield return this.WaitForFixedSeconds(0.25f * 2f);
	}

	/// <summary>
	/// Places both characters at ring center and drops their offsets from 1000 units to zero over
	/// 0.3 s while their shadows fade in. The receiver keeps an extra offset equal to both stand
	/// widths, so it lands stacked above the attacker.
	/// </summary>
	private IEnumerator ReverseRobinSpecialFallRing(ReverseRobinSpecialInfo _spInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// 落下の演出
		var fallOffset = Vector2.up * 1000f;
		var rcvOffset = Vector2.up * (_spInfo.atkStandWidth + _spInfo.rcvStandWidth);
		_spInfo.atkStatus.setNowPos(NIKU.RING_CENTER_POS3);
		_spInfo.rcvStatus.setNowPos(NIKU.RING_CENTER_POS3);
		_spInfo.atkBall.SetPos(NIKU.RING_CENTER_POS3);
		_spInfo.rcvBall.SetPos(NIKU.RING_CENTER_POS3);
		_spInfo.atkBall.SetOffsetPos(fallOffset);
		_spInfo.rcvBall.SetOffsetPos(fallOffset + rcvOffset);
		StartCoroutine(_spInfo.atkBall.ShadowScaleIn(0.15f * 2f, 0f, 0f, 0f,
			NORVIRIX.Easing.Linear));
		StartCoroutine(_spInfo.rcvBall.ShadowScaleIn(0.15f * 2f, 0f, 0f, 0f,
			NORVIRIX.Easing.Linear));
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
			(_t) =>
			{
				Vector2 nikuOffset =
					NikuEase.Lerp(fallOffset, Vector3.zero, _t, NikuEase.EASING.Linear);
				_spInfo.atkBall.SetOffsetPos(nikuOffset);
				_spInfo.rcvBall.SetOffsetPos(nikuOffset + rcvOffset);
			},
			0.15f * 2f
		));
	}

	private void ReverseRobinSpecialLastHit(ReverseRobinSpecialInfo _spInfo)
	{
		// 最後の一発
		SoundManagerUI.Instance.PlaySE(SeId.SE_28, 1f);
		_StartSkillOnomatopoeia(_spInfo.atkId);
		G_BoundEffect.SetBoundEx(70.0f, 0.5f, false, 15, false);
		// The effect target adds the same stand-width sum that the fall left on the receiver's
		// offset, so the effect appears on the stacked receiver.
		var targetPos = (Vector2)_spInfo.rcvPos + Vector2.up * (_spInfo.atkStandWidth + _spInfo.rcvStandWidth);
		_SetSkillHitEffect(_spInfo.atkId, _spInfo.rcvId, targetPos, 0.25f, false, false,
			_spInfo.atkStatus);
		// The damage result is kept in totalDamage and also shown through SetHitDmagePos.
		_spInfo.totalDamage = (int)ACTUAL_SP_UpdateDamageWithAddStatus(_spInfo.rcvId,
			_spInfo.atkId, _spInfo.skillDamage, (int)_GetSkillHitNum(), NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
		SetHitDmagePos(_spInfo.rcvId, _spInfo.atkId, _spInfo.totalDamage, false, false, true);
	}

	/// <summary>
	/// The attacker hops, spinning from 180° to 720°, and slides left by atkSize + rcvSize. At the
	/// same time the receiver rotates from 180° to 90° and its offset returns to zero. The receiver
	/// then bounces twice.
	/// </summary>
	private IEnumerator ReverseRobinSpecialDown(ReverseRobinSpecialInfo _spInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// 自分はダウン
		var atkStartPos = _spInfo.atkPos;
		var atkEndPos = atkStartPos + Vector3.left * (_spInfo.atkSize + _spInfo.rcvSize);
		var atkJumpOffset = Vector2.up * 200f;
		var coList = new List<Coroutine>();
		coList.Add(StartCoroutine(NORVIRIX.Fade.FloatFade(
			(_t) =>
			{
				_spInfo.atkBall.SetOffsetPos(NikuEase.LerpWave(Vector2.zero, atkJumpOffset, _t,
					NikuEase.EASINGWAVE.QuadOutInWave));
				_spInfo.atkBall.SetOffsetRotZ(NikuEase.Lerp(180, 720f, _t,
					NikuEase.EASING.Linear));
				_spInfo.atkStatus.setNowPos(NikuEase.Lerp(atkStartPos, atkEndPos, _t,
					NikuEase.EASING.Linear));
			},
			0.35f
		)));

		// 相手は元に戻す
		var rcvOffset = _spInfo.rcvBall.GetOffsetPos();
		coList.Add(StartCoroutine(NORVIRIX.Fade.FloatFade(
			(_t) =>
			{
				_spInfo.rcvBall.SetOffsetRotZ(NikuEase.Lerp(180f, 90f, _t,
					NikuEase.EASING.Linear));
				_spInfo.rcvBall.SetOffsetPos(NikuEase.Lerp(rcvOffset, Vector2.zero, _t,
					NikuEase.EASING.Linear));
			},
			0.2f
		)));

		yield return this.WaitForCoroutineGroup(coList);
		for (int ii = 0; ii < 2; ii++)
		{
			// The fade enumerator is yielded directly instead of through StartCoroutine, so Unity
			// runs it nested inside this coroutine.
			yield return (NORVIRIX.Fade.FloatFade(
				(_t) =>
				{
					// The progress is remapped with QuadOut before it drives the -5..5 wave.
					// Vector2.down then flips the sign of the vertical offset.
					var t = NikuEase.Lerp(0f, 1f, _t, NikuEase.EASING.QuadOut);
					var moveY = NikuEase.LerpWave(-5f, 5f, t, NikuEase.EASING.QuadOut,
						NikuEase.EASING.QuadOut, 2f,
						(1f - Mathf.Sqrt(0.5f)) / 2f
					);
					_spInfo.rcvBall.SetOffsetPos(Vector2.down * moveY);
				},
				0.3f
			));
			// Each bounce is 0.3 s of motion followed by a 0.4 s pause.
			yield return this.WaitForFixedSeconds(0.4f); // 0.4秒ないと次に間に合わない
		}
	}

	#endregion

	#region WorldChampion
	/// <summary>
	/// 聖拳尖塔ウォールドロップの開始
	/// </summary>
	public void PhaseSeikenKowloonWallDropStart()
	{
		_PhaseSP_SeikenKowloonWallDrop_Start();
	}

	/// <summary>
	/// 聖拳尖塔ウォールドロップのコルーチンスタート部
	/// </summary>
	void _PhaseSP_SeikenKowloonWallDrop_Start()
	{
		// The info object must be filled by the preparation call before the coroutine starts,
		// because the coroutine reads its fields.
		SeikenKowloonWallDropInfo execInfo = new SeikenKowloonWallDropInfo();
		_SeikenKowloonWallDrop_Preparation (execInfo);
		SetPhaseSts(PHASE_STS.SKLEXECWAIT);
		StartCoroutine(_PhaseSP_SeikenKowloonWallDrop(execInfo));
	}

	/// <summary>
	/// 聖拳尖塔ウォールドロップのコルーチン本体
	/// </summary>
	IEnumerator _PhaseSP_SeikenKowloonWallDrop(SeikenKowloonWallDropInfo execInfo)
	{
		yield return new WaitForFixedUpdate ();
		// Stops the receiver's damage animation so the scripted moves are not mixed with it.
		execInfo.rcvBall.StopDamagedAnim ();
		//一拍待つ
		yield return this.WaitForFixedSeconds (0.3f);
		//近づく
		yield return _SeikenKowloonWallDrop_GetNear(execInfo, 0.2f);
		//タックル
		yield return _SeikenKowloonWallDrop_Tackle(execInfo);
		yield return _SeikenKowloonWallDrop_PlayStance(execInfo);
		//近づく
		yield return _SeikenKowloonWallDrop_GetNear(execInfo, 0.1f);
		//キック
		yield return _SeikenKowloonWallDrop_Kick (execInfo);

		// The attacker leaves the screen before the cut-in, and the drop step follows it.
		yield return this.CommonOffsetJumpOutOfScreen(execInfo.atkStatus);

		// キメ表示
		yield return StartCoroutine(StartToEndCutinCo(null, null, null));

		//落下
		yield return _SeikenKowloonWallDrop_Drop (execInfo);
		//落ちてからの動き
		yield return _SeikenKowloonWallDrop_FinishMove (execInfo);
		//カメラアウト
		yield return RingCamera.Instance.zoomOutCoroutine(0.25f);
		//ダメージ数渡して終了
		yield return this.StartCoroutine(spMobAnaStart(execInfo.totalDamage));
		// Cleanup runs only after the damage coroutine has finished. TURNEND is then set to end
		// the SKLEXECWAIT phase entered at the start.
		_SeikenKowloonWallDrop_CleanUp (execInfo);
		SetPhaseSts(PHASE_STS.TURNEND);
	}
	#endregion WorldChampion
}
