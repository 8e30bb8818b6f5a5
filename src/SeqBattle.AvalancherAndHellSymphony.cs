/*
 * Plays two special-move sequences inside the battle sequencer as Unity coroutines that step on
 * fixed updates. In the first, the struck character is thrown up by an offset, slid onto the phase
 * character and dropped back onto the user. Damage is applied after the landing, and the struck
 * character then jumps back to the spot saved before the move while a helper coroutine bends the
 * user in parallel. The second starts from a public entry point that loads its effects into a
 * per-use info object, then chains a jump, a foot animation, a cut-in, looping and final sound
 * waves, damage and an exit step. Both read the shared skill user and hit ids, and both set
 * SP_HOLD_STATUS_FLAG on one character for part of the move. Every path through both sequences
 * ends by setting the phase to TURNEND.
 */
using Beltelio;
using NORVIRIX;
using Niku.Models.Data;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using static NIKU_ENUMS;

public partial class SeqBattle : UIBase
{

    //========================================================================
    /// <summary>
    /// 使用技
    /// ひでぶ演出
    /// </summary>
    //========================================================================

    // 必殺技演出中に立てる状態フラグ
    private const ulong SP_HOLD_STATUS_FLAG = 0x8000000ul;

    #region ダーティーコード、ひでぶ演出

	/// <summary>
	/// Runs the first move from start to finish. G_SklHitID and G_SklUseID must already name the
	/// target and the user. The weak-point check and damage are computed before any animation, but
	/// the damage is applied only after the landing hit. The branches on G_SkillType1 change only
	/// the spin and the hold flag; the throw path is the same for HurricaneHeat and the default.
	/// </summary>
	private IEnumerator _PhaseSP_Avalancher()
	{
        //1フレーム値を取る
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// Four handles let the squash and dip tweens of both characters run at once and be awaited
		// together. Slot 0 is reused later for single spin tweens.
		Coroutine[] retwk = new Coroutine[4];

		// Receives the total from ACTUAL_SP_UpdateDmage and is passed on to spMobAnaStart.
		int alldmg = 0;//全体ダメージ

		// Holds the particle object spawned at the landing so it can be destroyed at the end.
		GameObject tmpgo = null;

		// Both ball and status lookups index by the same hit and use ids, so each pair describes
		// one character.
		ChrBall EnBall = G_ChrBall[G_SklHitID];//相手方ボール
		ChrBall MyBall = G_ChrBall[G_SklUseID];//自分ボール

		ChrStatus EnSts = G_Ring.ChrList[G_SklHitID];//相手方データ
		ChrStatus MySts = G_Ring.ChrList[G_SklUseID];//自分データ

		//記録してもらう
		bool tmpweak = ChkHitWeak(G_SklHitID, G_SklUseID, -1, true, false, false);

		//キャラのダメージ計算
		int skldmg = GetSkillDamageWeakCheck(G_SklHitID, tmpweak);

		//必殺技名、SPステージから動画へ移行
		StartSP(SP_STARTMODE.MODE1VS1);

		//普通のカットイン再生（ここは共通で）
		while (!_StartCutin(0))
		{
			// _StartCutin(0) is retried every fixed update until it returns true, and the next
			// loop then waits for the cut-in to finish.
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}

		//◇■◇ここはカットインが途中で出ていたので、カットインを抜き、再開後にキャラクタ処理を始める
		while (!_WaitCutinEnd())
		{
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}

		//――【2016/6/7　敵の処理が先に入力されると、吹っ飛び位置が飛来し過ぎる事象あり。元に戻すためのもの】――
		//★【必殺技で敵キャラクタのポジションがずれる不具合修正】★
		Vector2 _EmStartPos = EnSts.nowpos2;

		//ポジションゲットシーケンス
		MyBall.ChgChrIdleOFF();
		// Both characters leave idle here so the tweens below are not overridden by the idle
		// motion.
		EnBall.ChgChrIdleOFF();

		//方向取得
		double tmpdir = NikuMath.GetPoint2Ang(EnSts.nowpos2, MySts.nowpos2);

		// These locals are captured by the approach tween below, so it measures from where both
		// characters stood before it started.
		Vector3 enpos = EnSts.nowpos;
		Vector3 mypos = MySts.nowpos;

		//カメラ位置を戻しておく
		RingCamera.ZoomInFree(enpos.x, enpos.y, 0.25f);

		yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
		{
			// The user is placed along tmpdir from the target, and the gap shrinks linearly from
			// the sum of both heights to 70% of that sum over 0.1 s. For example, heights of 40
			// and 60 give a gap that closes from 100 to 70 units.
			float len = NORVIRIX.Fade.Lerp((MySts.sizeH + EnSts.sizeH), ((MySts.sizeH + EnSts.sizeH) * 0.7f), _t, Easing.Linear);
			Vector2 pos = NikuMath.GetAng2Vect(len, tmpdir);
			MySts.setNowPos(new Vector3((enpos.x + pos.x), (enpos.y + pos.y), mypos.z));
		}, 0.1f));

		MyBall.ChgChrIdleOFF();

		//3/1追加、もやもや技
		yield return this.WaitForFixedSeconds(0.4f);

		// The positions are read again after the approach moved the user, so the dip starts from
		// the new spot.
		enpos = EnSts.nowpos;
		mypos = MySts.nowpos;

		//前かがみ＆回転
		retwk[0] = StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
		{
			// Both characters squash to 75% height while dipping 17 units, and all four tweens
			// take 0.1 s with QuadOut.
			MyBall.SetBodyScale(new Vector2(1.0f, NORVIRIX.Fade.Lerp(1.0f, 0.75f, _t, Easing.QuadOut)));
		}, 0.1f));

		retwk[1] = StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
		{
			EnBall.SetBodyScale(new Vector2(1.0f, NORVIRIX.Fade.Lerp(1.0f, 0.75f, _t, Easing.QuadOut)));
		}, 0.1f));

		retwk[2] = StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
		{
			MySts.setNowPos(new Vector3(mypos.x, mypos.y - NORVIRIX.Fade.Lerp(0.0f, 17.0f, _t, Easing.QuadOut), mypos.z));
		}, 0.1f));

		retwk[3] = StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
		{
			EnSts.setNowPos(new Vector3(enpos.x, enpos.y - NORVIRIX.Fade.Lerp(0.0f, 17.0f, _t, Easing.QuadOut), enpos.z));
		}, 0.1f));

		// Each handle is yielded in turn; because all four started together, the loop ends when
		// the slowest finishes.
		for (int ii = 0; ii < 4; ii++)
		{
			yield return retwk[ii];
		}


		//しゃがみ状態に
		MyBall.ChgChrIdleOFF();

		retwk[0] = StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
		{
			MyBall.SetBodyScale(new Vector2(1.0f, NORVIRIX.Fade.Lerp(0.75f, 1.0f, _t, Easing.QuadOut)));
		}, 0.1f));

		retwk[1] = StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
		{
			EnBall.SetBodyScale(new Vector2(1.0f, NORVIRIX.Fade.Lerp(0.75f, 1.0f, _t, Easing.QuadOut)));
		}, 0.1f));

		retwk[2] = StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
		{
			// The return tween eases back from 17 to 0 with QuadIn, mirroring the QuadOut dip.
			MySts.setNowPos(new Vector3(mypos.x, mypos.y - NORVIRIX.Fade.Lerp(17.0f, 0.0f, _t, Easing.QuadIn), mypos.z));
		}, 0.1f));

		retwk[3] = StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
		{
			EnSts.setNowPos(new Vector3(enpos.x, enpos.y - NORVIRIX.Fade.Lerp(17.0f, 0.0f, _t, Easing.QuadIn), enpos.z));
		}, 0.1f));

		for (int ii = 0; ii < 4; ii++)
		{
			yield return retwk[ii];
		}

		//待機モーション停止
		MyBall.ChgChrIdleOFF();

		// The target's status displays are hidden during the throw and shown again for both
		// characters near the end.
		G_ChrBall[G_SklHitID].SetStatusEffectBaseDisp(false);
		G_ChrBall[G_SklHitID].SetBatStatusEffectBaseDisp(false,true);
		G_ChrBall[G_SklHitID].SetStatusIconEffectBaseDisp(false);

		//画面外へ打ち上げるオフセット値
		Vector2 _stpos3 = new Vector2(0, 0);
		// The launch moves the target's offset from (0,0) to (0,1000) through SetOffsetMove with
		// argument 3.
		Vector2 _edpos3 = new Vector2(0, 1000);

		//技の種類で違う様に
		switch (G_SkillType1)
		{
			//ハリケーンキャノン
			case SpecialData.Type.HurricaneHeat:
				// HurricaneHeat spins the target 1080 degrees (three turns) over 0.3 s; the
				// default branch below spins 180 degrees over 0.1 s. Everything else in the two
				// branches is the same.
				G_ChrBall[G_SklHitID].ChgChrIdleOFF();
				G_ChrBall[G_SklHitID].SetOffsetMove(_stpos3, _edpos3, 3);

				// The target's gauge is hidden only when ChkMyClientEnemy is true for it, and the
				// same check guards re-showing it after the hit.
				if( ChkMyClientEnemy( G_SklHitID ) )
				{
					G_ChrLife[G_SklHitID].SetGuageDispOFF();
				}

				retwk[0] = StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
				{
					EnBall.SetOffsetRotZ(NORVIRIX.Fade.Lerp(0f, 1080.0f, _t, Easing.Linear), false);
				}, 0.3f));

				break;
			//コマ投げ
			default:
				G_ChrBall[G_SklHitID].ChgChrIdleOFF();
				G_ChrBall[G_SklHitID].SetOffsetMove(_stpos3, _edpos3, 3);

				if( ChkMyClientEnemy( G_SklHitID ) )
				{
					G_ChrLife[G_SklHitID].SetGuageDispOFF();
				}

				retwk[0] = StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
				{
					EnBall.SetOffsetRotZ(NORVIRIX.Fade.Lerp(0f, 180.0f, _t, Easing.Linear), false);
				}, 0.1f));

				break;
		}

		//最後は必ず前にジャンプ
		MyBall.SetCommonJump(MySts.nowpos2, MySts.nowpos2, 28.0f, 6.0f);


		// Only the spin from the switch is awaited. The user's forward jump started just above
		// runs on its own.
		yield return retwk[0];

		yield return this.WaitForFixedSeconds(0.3f);

		//エフェクト着弾まで時間要り＝より前に打つように

		//待機状態に戻して差し替えで渡す
		MyBall.ChgChrIdleOFF();

		// The target slides from its own position to the phase character's position over 0.3 s.
		Vector3 _StPos = G_ChrBall[G_SklHitID].GetPos();
		Vector3 _EdPos = G_ChrBall[G_Ring.G_PhaseID].GetPos();

		//相手方の現在位置座標をコピーする
		Coroutine cr = StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
		{
			float x1 = NORVIRIX.Fade.Lerp(_StPos.x, _EdPos.x, _t, Easing.Linear);
			float y1 = NORVIRIX.Fade.Lerp(_StPos.y, _EdPos.y, _t, Easing.Linear);
			// z is read from the ball every frame, so only x and y are tweened.
			Vector3 newPos = new Vector3(
				x1,
				y1,
				G_ChrBall[G_SklHitID].GetPos().z
			);
			G_ChrBall[G_SklHitID].SetPos(newPos);
			// The same position is written to both the ball and SetCharaPosi, so the two views of
			// the target stay in step.
			SetCharaPosi(G_SklHitID, newPos);
		}, 0.3f));

		//2/12追加、あまりに大きすぎるので修正
		StartCoroutine(G_ChrBall[G_SklHitID].ShadowScaleOut(0.15f));

		yield return cr;

		yield return this.WaitForFixedSeconds(0.2f);

		//画面外から登場する時のオフセット値
		Vector2 _stpos = new Vector2(0, 1000);

		//画面内登場開始時のオフセット値
		Vector2 _edpos = new Vector2(0, G_Ring.ChrList[G_SklUseID].sizeH * 2.3f);

		// This is cleared because the default branch below starts no tween. In that case, yielding
		// null at the later wait only waits one frame.
		retwk[0] = null;

		//グラフィック
		switch (G_SkillType1)
		{
			//ハリケーンキャノン
			case SpecialData.Type.HurricaneHeat:
				//【これが落ちてくる】
				G_ChrBall[G_SklHitID].SetOffsetMove(_stpos, _edpos, 4);

				// HurricaneHeat spins the falling target 900 degrees over 0.23 s; the default
				// branch sets it upside down at once with 180.
				retwk[0] = StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
				{
					EnBall.SetOffsetRotZ(NORVIRIX.Fade.Lerp(0.0f, 900.0f, _t, Easing.Linear), false);
				}, 0.23f));
				break;
			//コマ投げ
			default:
				//【これが落ちてくる】
				G_ChrBall[G_SklHitID].SetOffsetRotZ(180, true);
				// The fall runs from the offset (0,1000) to the user's height times 2.3 above,
				// through SetOffsetMove with argument 4.
				G_ChrBall[G_SklHitID].SetOffsetMove(_stpos, _edpos, 4);
				break;
		}

		//2/12追加、あまりに大きすぎるので修正
		StartCoroutine(G_ChrBall[G_SklHitID].ShadowScaleIn(0.1f));


		//3/1追加、自分専用エフェクト
		StartCoroutine(_bendingAction());

		// The user's bend from _bendingAction is not awaited and overlaps the fall.
		yield return retwk[0];

		//演出的に着弾確定まで待つ
		while (G_ChrBall[G_SklHitID].GetConf() != ChrBall.CONF_STS.CONF_READY)
		{
			// The landing effects below wait until the target's conf state reports CONF_READY.
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}

		G_BoundEffect.SetBoundEx(40, 0.5f, false,15 );

		// The effect is spawned at the user's position under its ball widget and kept in tmpgo.
		tmpgo = ParticleEffect.Instance.SetEffect(
			G_Ring.ChrList[G_SklUseID].nowpos.x,
			G_Ring.ChrList[G_SklUseID].nowpos.y,
			G_ChrBall[G_SklUseID].BallWidget,
			ParticleEffect.EFCNO.CNT
		);

		// The effect is turned to the user's skill direction minus 90 degrees; a direction of 180
		// gives a z rotation of 90.
		tmpgo.transform.localRotation = Quaternion.Euler(0, 0, (float)(G_Ring.ChrList[G_SklUseID].getSklDir() - 90));

		//攻撃で攻撃を止める
		HitStop.Instance.SetHitStop(G_Ring.G_PhaseID, NIKU_ENUMS.HITTYPE.SKILL);

		// This re-shows the gauges hidden during the throw, under the same client check.
		if( ChkMyClientEnemy( G_Ring.G_PhaseID ) )
		{
			G_ChrLife[G_Ring.G_PhaseID].SetGuageDispON();
		}

		if( ChkMyClientEnemy( G_SklHitID ) )
		{
			G_ChrLife[G_SklHitID].SetGuageDispON();
		}

		SoundManagerUI.Instance.PlaySE(SeId.SE_28); // SHITSURE

		//爆発音イフェクトは別々の場合あり

		_StartSkillOnomatopoeia(G_Ring.G_PhaseID, 30f, 50f, false);

		// The target switches to its damage pattern for the landing.
		SetCharaPat(G_SklHitID, NIKU_ENUMS.DISPPAT.DMAGE);

		// The hit effect is raised by _edpos.y, the user's height times 2.3. For example, a height
		// of 50 puts it 115 units above the target's position.
		Vector3 _hitEffectPos = new Vector3(
			G_Ring.ChrList[G_SklHitID].nowpos.x,
			G_Ring.ChrList[G_SklHitID].nowpos.y + _edpos.y,
			G_Ring.ChrList[G_SklHitID].nowpos.z
		);

		// The weak-point result from the start is passed so the hit effect matches the damage
		// computed then.
		_SetSkillHitEffect(G_Ring.G_PhaseID, G_SklHitID, _hitEffectPos, 0.25f, false, tmpweak, G_Ring.ChrList[G_Ring.G_PhaseID], 1f, 1f, false);

		//ダメージで仰け反り続けるとヤバい

		retwk[0] = null;

		// This is the second branch on the move type: HurricaneHeat keeps spinning the target,
		// while the default branch only pauses.
		switch (G_SkillType1)
		{
			//ハリケーンキャノン
			case SpecialData.Type.HurricaneHeat:

				// Only HurricaneHeat sets the hold flag on the target, and it is cleared only
				// inside the survival branch further down.
				EnSts.setStatusFlag(SP_HOLD_STATUS_FLAG);

				retwk[0] = StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
				{
					// The spin runs from 180 to 3780 degrees, ten full turns, over 1 s, slowing
					// with CircuOut.
					EnBall.SetOffsetRotZ(NORVIRIX.Fade.Lerp(180f, 3780f, _t, Easing.CircuOut), false);
				}, 1.0f));

				break;
			//コマ投げ
			default:
				// The default branch pauses 0.1 s and leaves retwk[0] null.
				yield return this.WaitForFixedSeconds(0.1f);
				break;
		}

		yield return retwk[0];

		//ダメージ（ヒットストップに合わせてコルーチン）
		alldmg = (int)ACTUAL_SP_UpdateDmage(G_SklHitID, G_Ring.G_PhaseID, skldmg, -1);

		// getSklDmage is read after the update, and the shown number is the difference. For
		// example, alldmg 500 with a read of 120 shows 380.
		int _bkupDamage = G_Ring.ChrList[G_SklHitID].getSklDmage();

		SetHitDmagePos(G_SklHitID, G_Ring.G_PhaseID, alldmg - _bkupDamage, false, false, true);

		// Indices 0 to 19 of ChrList get a move speed of zero, so the list must hold at least 20
		// entries.
		for (int ii = 0; ii < 20; ii++)
		{
			//全員の移動速度を0に
			G_Ring.ChrList[ii].setMoveSpd(0);
		}

		// spMobAnaStart receives the total returned by the damage update and is awaited before the
		// cleanup.
		yield return StartCoroutine(spMobAnaStart(alldmg));

		//攻撃後待機状態に戻す
		G_ChrBall[G_Ring.G_PhaseID].ChgChrIdleON();

		//敵キャラを元の位置へジャンプさせる
		if (!G_ChrBall[G_SklHitID].G_DeadEffectFlg)
		{
			// This step is skipped when the target's dead-effect flag is set. Otherwise the target
			// jumps back to _EmStartPos, the position saved before the move, with height 50.
			G_ChrBall[G_SklHitID].SetCommonJump(G_Ring.ChrList[G_SklHitID].nowpos2, _EmStartPos, 50.0f, 4.0f);

			while (G_ChrBall[G_SklHitID].GetConf() != ChrBall.CONF_STS.CONF_READY)
			{
				//1フレーム値を取る
				yield return YieldInstructionCache.WaitForFixedUpdate;
			}

			//――このタイミングで回転を止める、出っぱなしの対策
			{
				// After landing, the target squashes to 90% height and dips 0.9 units over 0.08 s,
				// then recovers.
				Vector3 _enpos = EnBall.GetPos();

				Coroutine cr2_e_1 = StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
				{
					EnBall.SetBodyScale(new Vector2(1.0f, NORVIRIX.Fade.Lerp(1.0f, 0.9f, _t, Easing.QuadOut)));
				}, 0.08f));

				Coroutine cr2_e_2 = StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
				{
					EnSts.setNowPos(new Vector3(
						_enpos.x,
						_enpos.y - NORVIRIX.Fade.Lerp(0.0f, 0.9f, _t, Easing.QuadOut),
						_enpos.z
					));
				}, 0.08f));

				// Both tweens start together, so yielding them in turn waits for the longer one.
				yield return cr2_e_1;
				yield return cr2_e_2;

				yield return YieldInstructionCache.WaitForFixedUpdate;

				//もどすぜ
				Coroutine cr3_e_1 = StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
				{
					EnBall.SetBodyScale(new Vector2(1.0f, NORVIRIX.Fade.Lerp(0.9f, 1.0f, _t, Easing.QuadOut)));
				}, 0.08f));

				Coroutine cr3_e_2 = StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
				{
					EnSts.setNowPos(new Vector3(
						enpos.x,
						enpos.y - NORVIRIX.Fade.Lerp(0.9f, 0.0f, _t, Easing.QuadIn),
						enpos.z
						));
				}, 0.08f));

				yield return cr3_e_1;
				yield return cr3_e_2;

				yield return YieldInstructionCache.WaitForFixedUpdate;

				//回転止める
				G_ChrBall[G_SklHitID].SetOffsetRotZ(0, false);

				// The spin offset is reset just above and the target returns to its wait pattern.
				SetCharaPat(G_SklHitID, NIKU_ENUMS.DISPPAT.WAIT);

				// Only HurricaneHeat set the hold flag, so only it clears it here.
				switch (G_SkillType1)
				{
					//ハリケーンキャノン
					case SpecialData.Type.HurricaneHeat:
						EnSts.clrStatusFlag(SP_HOLD_STATUS_FLAG);
						break;
				}
			}
		}

		// The status displays of both characters are restored even when the survival branch was
		// skipped.
		G_ChrBall[G_SklUseID].SetStatusEffectBaseDisp(true);
		G_ChrBall[G_SklHitID].SetStatusEffectBaseDisp(true);
		G_ChrBall[G_SklUseID].SetBatStatusEffectBaseDisp(true , true );
		G_ChrBall[G_SklHitID].SetBatStatusEffectBaseDisp(true , true );
		G_ChrBall[G_SklUseID].SetStatusIconEffectBaseDisp(true);
		G_ChrBall[G_SklHitID].SetStatusIconEffectBaseDisp(true);

		//エフェクト破棄
		if (tmpgo != null)
		{
			// The landing particle is destroyed and the reference cleared.
			GameObject.Destroy(tmpgo);
			tmpgo = null;
		}

		// The camera zooms out before the phase moves to TURNEND.
		RingCamera.ZoomOUT(0.25f);

		//ターンエンドでターンを終了する
		SetPhaseSts(PHASE_STS.TURNEND);


	}

	/// <summary>
	/// Started without being awaited while the target falls. After 0.1 s it squashes the user to
	/// 75% height, dips it 17 units, and brings it back. The user's position is captured once at
	/// the start.
	/// </summary>
	private IEnumerator _bendingAction()
	{
		//1フレーム値を取る
		yield return YieldInstructionCache.WaitForFixedUpdate;

		//待機状態ストップ
		G_ChrBall[G_SklUseID].ChgChrIdleOFF();

		Coroutine[] retwk = new Coroutine[2];

		// Both the dip and the rise tween from this one snapshot of the user's position.
		Vector3 mypos = G_Ring.ChrList[G_SklUseID].nowpos;

		//3/1追加、もやもや技
		yield return this.WaitForFixedSeconds(0.1f);

		//前かがみ
		retwk[0] = StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
		{
			G_ChrBall[G_SklUseID].SetBodyScale(new Vector2(1.0f, NORVIRIX.Fade.Lerp(1.0f, 0.75f, _t, Easing.QuadOut)));
		}, 0.1f));

		retwk[1] = StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
		{
			G_Ring.ChrList[G_SklUseID].setNowPos(new Vector3(mypos.x, mypos.y - NORVIRIX.Fade.Lerp(0.0f, 17.0f, _t, Easing.QuadOut), mypos.z));
		}, 0.1f));

		for (int ii = 0; ii < 2; ii++)
		{
			yield return retwk[ii];
		}

		//しゃがみ状態に
		G_ChrBall[G_SklUseID].ChgChrIdleOFF();

		retwk[0] = StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
		{
			G_ChrBall[G_SklUseID].SetBodyScale(new Vector2(1.0f, NORVIRIX.Fade.Lerp(0.75f, 1.0f, _t, Easing.QuadOut)));
		}, 0.1f));

		retwk[1] = StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
		{
			G_Ring.ChrList[G_SklUseID].setNowPos(new Vector3(mypos.x, mypos.y - NORVIRIX.Fade.Lerp(17.0f, 0.0f, _t, Easing.QuadIn), mypos.z));
		}, 0.1f));

		for (int ii = 0; ii < 2; ii++)
		{
			yield return retwk[ii];
		}

		//待機モーション停止
		G_ChrBall[G_SklUseID].ChgChrIdleOFF();
	}

    #endregion


    #region ヘルシンタメイン部分
    
    //新ヘルシンフォニー
    public void PhaseSP_HellSymphony()
    {
        // Returns at once; turn end is set later by the coroutine.
        StartCoroutine(HellSymphonyMain());
    }

    /// <summary>
    /// Runs the steps in order, each awaited before the next.
    /// </summary>
    private IEnumerator HellSymphonyMain()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        // Built from the current skill ids; every later step reads and writes through this object.
        HellSymphonyInfo spInfo = new HellSymphonyInfo(G_SklUseID, G_SklHitID);

        //アセットロードと必要なエフェクトの初期化に失敗したらスキルを抜ける
        if (!HellSymphonyAssetLoad(spInfo))
        {
            // If loading fails, the turn still ends, so the phase advances without camera work or
            // effects.
            SetPhaseSts(PHASE_STS.TURNEND);
            yield break;
        }

        //カメラズーム
        yield return StartCoroutine(RingCamera.Instance.zoomInChrCoroutine(spInfo.rcvId, spInfo.atkId, 0.25f));

        //相手が待機モーションに戻るまで待機
        yield return StartCoroutine(spInfo.rcvBall.WaitKnockBack());

        //初動設定
        HellSymphonySetup(spInfo);

        //相手上空にジャンプ
        yield return StartCoroutine(HellSymphonyOverheadJump(spInfo));

        //ヘッドフォン装着
        yield return StartCoroutine(HellSymphonyHeadphoneSet(spInfo));

        //カットイン演出開始待ち
        yield return StartCoroutine(StartToEndCutinCo(null , null , null));

        //ループ音波を鳴らしながら振動開始
        HellSymphonyCallLoopVibration(spInfo, true);
        // Vibration starts just before the looping wave and stops right after it, so the shaking
        // lasts exactly as long as the loop.
        yield return StartCoroutine(HellSymphonyLoopSoundWave(spInfo));

        //ループ音波停止・振動停止
        HellSymphonyCallLoopVibration(spInfo, false);

        //ループ音波終了から少し待ち
        yield return this.WaitForFixedSeconds(0.35f);

        //メイン音波を鳴らして敵を撃破
        yield return StartCoroutine(HellSymphonyFinishSoundWave(spInfo));
        // This step stores totalDamage in spInfo, which spMobAnaStart reads next.
        yield return StartCoroutine(HellSymphonyAttackDamage(spInfo));

        //ダメモ処理呼出し
        yield return spMobAnaStart(spInfo.totalDamage);

        yield return HellSymphonyExit(spInfo);

        // This is reached after the exit step on the normal path.
        SetPhaseSts( PHASE_STS.TURNEND );
    }

    #endregion




    #region ヘルシンタ初動
    /// <summary>
    /// The weak-point check and damage are computed before the show and stored in spInfo for the
    /// damage step. Effects, gauges and idle motion are then turned off for both characters before
    /// StartSP.
    /// </summary>
    private void HellSymphonySetup(HellSymphonyInfo _spInfo)
    {
        _spInfo.isHitWeakPoint = ChkHitWeak(_spInfo.rcvId, _spInfo.atkId, -1, true, false, false);
        _spInfo.hitDamage = GetSkillDamageWeakCheck(_spInfo.rcvId, _spInfo.isHitWeakPoint);

        // 要素エフェクトと炎のエフェクトを表示OFF
        _DispSpChrEffectDefault(false);
        HellSymphonyAllEffectsOnOff(false, _spInfo.atkId, _spInfo.rcvId);

        //技名演出開始
        StartSP(SP_STARTMODE.MODE1VS1);
    }
    

    /// <summary>
    /// Creates the foot, shockwave and note effects in that order, and returns false at the first
    /// one whose script is missing. The foot effect sits under the attacker's body; the other two
    /// sit under the particle effect object at the receiver's position plus the shockwave height.
    /// </summary>
    private bool HellSymphonyAssetLoad(HellSymphonyInfo _spInfo)
    {
        //足の表示
        _spInfo.FootEffect = new SpSkillEffect<HellSymphonyFootAnime>(
            _spInfo.atkBall.G_BallBodyTrn.gameObject, SpSkillEffectPrefabType.Main
        );
        // The test on script uses Unity's object truth check, which treats a missing or destroyed
        // component as false.
        if ( _spInfo.FootEffect == null || !_spInfo.FootEffect.script ) return false;

        // The foot is configured from GetSetupType before it is shown.
        _spInfo.FootEffect.script.SetupFoot(_spInfo.GetSetupType);

        // 衝撃波
        _spInfo.ShockWaveEffect = new SpSkillEffect<HellSymphonyShockWave>(
            ParticleEffect.Instance.gameObject, SpSkillEffectPrefabType.Other, "Shockwave"
        );
        if ( _spInfo.ShockWaveEffect == null || !_spInfo.ShockWaveEffect.script ) return false;

        // The shockwave and the note get the same position, the receiver's position plus
        // GetShockWaveHeight.
        _spInfo.ShockWaveEffect.localPosition = _spInfo.rcvPos + _spInfo.GetShockWaveHeight;

        // 音符
        _spInfo.NoteEffect = new SpSkillEffect<HellSymphonyNote>(
            ParticleEffect.Instance.gameObject, SpSkillEffectPrefabType.Other, "Note"
        );
        if ( _spInfo.NoteEffect == null || !_spInfo.NoteEffect.script ) return false;

        _spInfo.NoteEffect.localPosition = _spInfo.rcvPos + _spInfo.GetShockWaveHeight;

        return true;
    }

    /// 自分と敵キャラの炎エフェクト、HPゲージ、待機モーションを表示・非表示
    private void HellSymphonyAllEffectsOnOff(bool _b, params int[] _ids)
    {
        // The same on or off setting is applied to every id passed; setup passes the attacker and
        // the receiver.
        foreach (var id in _ids)
        {
            ChrStatus status = G_Ring.ChrList[id];
            ChrBall ball = G_ChrBall[id];

            //炎のエフェクト表示
            ball._DispBossFire(_b);

            //HPゲージ
            if ( _b == true )
            {
                status.ShowLifeGaugeIfMyClientEnemy();
            }
            else
            {
                status.HideLifeGaugeIfMyClientEnemy();
            }

            //待機モーションの停止・再開
            if (_b == true)
            {
                ball.ChgChrIdleON();
            }
            else
            {
                ball.ChgChrIdleOFF();
            }
        }
    }
    #endregion


    #region ヘルシンタ頭上ジャンプ
    /// 相手キャラクターの上にジャンプ
    private IEnumerator HellSymphonyOverheadJump(HellSymphonyInfo _spInfo)
    {
        // The attacker's and receiver's damage animations are turned off before the jump.
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // HPゲージ非表示
        _spInfo.atkLife.DispDamageAnime(false);
        _spInfo.rcvLife.DispDamageAnime(false);

        // 移動先位置と山なりの高さ
        float jumpHeight = _spInfo.rcvStatus.sizeH * 2f;
        // The jump lands at the receiver's position plus the headphone height, with an arc twice
        // the receiver's height.
        Vector3 endPos = _spInfo.rcvPos + _spInfo.GetHeadphoneHeight;

        // 前方にジャンプして、待機時モーションにしないように設定だけをして、到着まで待機
        _spInfo.atkBall.SetCommonJumpTurn(
            _spInfo.atkPos,
            endPos,
            jumpHeight,
            3.5f);

        // The wait until the attacker's conf state is ready ends with the attacker landing; after
        // it, idle is turned off and its shadow hidden.
        yield return StartCoroutine(_spInfo.atkBall.WaitForConfReady());

        // 移動先に着いても待機時モーションにしない
        _spInfo.atkBall.ChgChrIdleOFF();

        // キャラクターの真下に表示する影を非表示
        _spInfo.atkBall.SetShadowOFF();
    }
    #endregion


    #region ヘルシンタヘッドフォン

    // ヘッドフォン装着
    private IEnumerator HellSymphonyHeadphoneSet(HellSymphonyInfo _spInfo)
    {
        // Sets the hold flag on the attacker; the flag is cleared at the end of the return jump.
        // The foot effect is shown and its close-up animation awaited before the receiver switches
        // to its damage pattern.
        yield return YieldInstructionCache.WaitForFixedUpdate;

        //状態を変えない様に設定
        _spInfo.atkStatus.setStatusFlag(SP_HOLD_STATUS_FLAG);

        // 後ろを向かせる処理はないので足の表示のみ
        _spInfo.FootEffect.SetActive(true);

        // アニメ終了まで待機
        yield return StartCoroutine(_spInfo.FootEffect.script.CloseUpFootAnime());

        // リアクション時画像に
        _spInfo.rcvStatus.SetCharaPat(DISPPAT.DMAGE);
    }



    #endregion



    #region ヘルシンタ音響


    // カットイン演出ループ振動
    private void HellSymphonyCallLoopVibration(HellSymphonyInfo _spInfo, bool _flag)
    {
        // True stops the receiver's idle, vibrates it at 0.5 and starts an endless bound of 5.0;
        // false clears both. The calls come in pairs around the looping wave.
        if (_flag)
        {
            _spInfo.rcvBall.ChgChrIdleOFF();
            _spInfo.rcvBall.SetCharaVibe(0.5f);
            G_BoundEffect.SetBoundEndless(5.0);
        }
        else
        {
            _spInfo.rcvBall.ClrCharaVibe();
            G_BoundEffect.SetBoundFinish();
        }
    }

    // カットイン演出ループSE音波表示を呼び出し
    private IEnumerator HellSymphonyLoopSoundWave(HellSymphonyInfo _spInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        // The onomatopoeia uses the attacker's id, while the wave and note effects appear at the
        // receiver.
        _StartSkillOnomatopoeia(_spInfo.atkId, 30f, 50f, false);        // ずっとAHA
        _spInfo.ShockWaveEffect.SetActive(true);
        _spInfo.NoteEffect.SetActive(true);
        // The receiver's current scale is passed to the looping wave animation.
        Vector3 scale = _spInfo.rcvBall.G_TransChara.localScale;
        SoundManagerUI.Instance.PlaySE(SeId.SE_172);

        // Both animations start together, and the group wait ends when both have finished.
        List<Coroutine> coList = new List<Coroutine>();
        coList.Add(StartCoroutine(_spInfo.ShockWaveEffect.script.LoopWaveAnimationPlay(scale)));
        coList.Add(StartCoroutine(_spInfo.NoteEffect.script.LoopNoteAnimationPlay()));

        // 全て終わるまで待機
        yield return this.WaitForCoroutineGroup(coList);
    }

    // カットイン演出ファイナルSE音波表示を呼び出し
    private IEnumerator HellSymphonyFinishSoundWave(HellSymphonyInfo _spInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // The final wave plays SE_173 after the looping wave's SE_172.
        SoundManagerUI.Instance.PlaySE(SeId.SE_173);

        List<Coroutine> coList = new List<Coroutine>();
        coList.Add(StartCoroutine(_spInfo.ShockWaveEffect.script.OneShotWaveAnimationPlay()));
        coList.Add(StartCoroutine(_spInfo.NoteEffect.script.AllDirectionsNoteAnimationPlay()));

        // The bound starts after both animations are launched and is finished only after the group
        // wait ends.
        G_BoundEffect.SetBoundEndless(5.5);

        yield return this.WaitForCoroutineGroup(coList);

        G_BoundEffect.SetBoundFinish();
    }

    #endregion


    #region ヘルシンタ敵を撃破
    // 相手がくらってーの
    private IEnumerator HellSymphonyAttackDamage(HellSymphonyInfo _spInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // ヒットストップと着弾エフェクト
        G_BoundEffect.SetBoundEx(35, 0.3f, false , 15 );
        // The hit effect uses the weak-point result stored at setup.
        _SetSkillHitEffect(_spInfo.atkId, _spInfo.rcvId, _spInfo.rcvPos, 0.1f, false, _spInfo.isHitWeakPoint, _spInfo.atkStatus);
        SoundManagerUI.Instance.PlaySE(SeId.SE_29);

        // 振動
        _spInfo.rcvBall.SetCharaVibe(0.5f);

        // スキル演出前にここで揺らしたのでワンテンポ待つ
        yield return this.WaitForFixedSeconds(0.25f);

        // 攻撃側が初期位置へ戻る
        yield return StartCoroutine(HellSymphonyReturnJump(_spInfo));

        // 振動解除
        _spInfo.rcvBall.ClrCharaVibe();

        // 倒れこみ
        yield return StartCoroutine(HellSymphonyEnemyDown(_spInfo));

        // HPゲージ表示とダメージ計算
        _spInfo.rcvLife.DispDamageAnime(true);
        // The receiver's gauge and damage animation are shown again just before the damage is
        // applied.
        _spInfo.rcvStatus.ShowLifeGaugeIfMyClientEnemy();
        // Unlike the first move, the read here comes before the update. The shown number is the
        // total minus this read; for example, 100 before and 450 after shows 350.
        int backupDamage = _spInfo.rcvStatus.getSklDmage();
        _spInfo.totalDamage = (int)ACTUAL_SP_UpdateDamageWithAddStatus(_spInfo.rcvId, _spInfo.atkId, _spInfo.hitDamage, -1);
        SetHitDmagePos(_spInfo.rcvId, _spInfo.atkId, _spInfo.totalDamage - backupDamage, false, false, true);

        // After a short pause, the later steps run only if the receiver is still alive.
        yield return this.WaitForFixedSeconds(0.15f);

        // 生存中の敵専用の処理
        if (_spInfo.rcvStatus.isEnemyAlive)
        {
            // 振動
            _spInfo.rcvBall.SetCharaVibe(1.5f);
            // Three 0.2 s shakes at strength 1.5 are separated by pauses of 0.2 s and 0.5 s; idle
            // is turned off after each of the first two.
            yield return this.WaitForFixedSeconds(0.2f);

            // 待機中モーションにして振動を止める
            _spInfo.rcvBall.ClrCharaVibe();
            _spInfo.rcvBall.ChgChrIdleOFF();

            // 余韻の時間
            yield return this.WaitForFixedSeconds(0.2f);

            // 再度振動
            _spInfo.rcvBall.SetCharaVibe(1.5f);
            yield return this.WaitForFixedSeconds(0.2f);

            // 振動終了
            _spInfo.rcvBall.ClrCharaVibe();
            _spInfo.rcvBall.ChgChrIdleOFF();

            // 余韻の時間
            yield return this.WaitForFixedSeconds(0.5f);

            // 三度の正直
            _spInfo.rcvBall.SetCharaVibe(1.5f);
            yield return this.WaitForFixedSeconds(0.2f);

            // 振動終了
            _spInfo.rcvBall.ClrCharaVibe();
        }
    }

    // 攻撃側が初期位置へ戻るジャンプ
    private IEnumerator HellSymphonyReturnJump(HellSymphonyInfo _spInfo)
    {
        // Hides the foot, then jumps from atkPos back to atkInitialPos with an arc twice the
        // receiver's height. After landing, it restores the gauge animation and shadow and clears
        // the hold flag, so the flag lasts through the whole hover.
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // 足のエフェクト非表示
        _spInfo.FootEffect.SetActive(false);

        // 最初の位置と山なりの高さ
        float jumpHeight = _spInfo.rcvStatus.sizeH * 2f;
        // The start point is read from spInfo.atkPos.
        Vector3 startPos = _spInfo.atkPos;

        // 敵の位置から初期位置へ向けてジャンプ
        _spInfo.atkBall.SetCommonJumpTurn(
            startPos,
            _spInfo.atkInitialPos,
            jumpHeight,
            3.5f);

        // 移動完了まで待機
        yield return StartCoroutine(_spInfo.atkBall.WaitForConfReady());

        // ゲージ再表示
        _spInfo.atkLife.DispDamageAnime(true);

        // キャラの下にある影描画ON
        _spInfo.atkBall.SetShadowON();


        // 状態が変わるように設定を戻す
        _spInfo.atkStatus.clrStatusFlag(SP_HOLD_STATUS_FLAG);
    }
    #endregion

}
