/*
 * Runs a character's scripted motions: the ring-in jump and landing, the bounce kick, the mountain
 * drop attack, the hurricane damage spin, the culf branding jumps, and burying or surfacing the
 * face through vertical fill masks on G_SprList[1] and [2]. The public setters load shared G_
 * fields (start/end position, speed, progress, turn angles, arc height) and switch state with
 * SetConf. The matching _ChrBallSub_ handler then adds Time.deltaTime * G_MoveSPD to G_MoveFRM on
 * each call, interpolates, and snaps to end values and changes state once progress reaches 1. A
 * setter must therefore run before its handler, and any setter overwrites a motion already in
 * progress. Squish, bounce and sink effects run as coroutines through FloatFade callbacks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class ChrBall : UIPartsBase
{
	/// <summary>
	/// リングインジャンプ
	/// </summary>
	void _ChrBallSub_RINGINJUMP()
	{
		// Progress runs from 0 to 1 at G_MoveSPD per second, so the jump lasts 1/G_MoveSPD
		// seconds. On the finishing call it snaps to the end values and loads the fields that the
		// landing state reads.
		Vector2	pos;
		float	pos_x;
		float	pos_y;

		// 経過フレーム確認処理
		if ((G_MoveFRM += Time.deltaTime * G_MoveSPD) >= 1.0f)
		{
			//設定終了
			pos_x = G_MoveED.x;
			// Snapping to G_MoveED means an overshoot of progress past 1 never places the ball
			// beyond its target.
			pos_y = G_MoveED.y;

			pos = new Vector2(0.0f, 0.0f);
			SetOffsetRotZ(G_TurnED, true);

			//着地処理へ移行
			G_MoveST = new Vector2(0.0f, (-20.0f));
			// The landing state reuses the move fields: G_MoveST (0,-20) is the sunk body offset,
			// G_MoveED zero is the rest offset, and progress restarts at 0.
			G_MoveED = Vector2.zero;
			G_MoveSPD = 7;
			G_MoveFRM = 0;

			// The sunk offset and squashed scale are applied now, so the landing's first frame
			// starts from the same pose.
			G_JumpBody.SetRingInOffset(G_MoveST);
			SetBodyScale(new Vector2(G_Transform.localScale.x, DH_SCA_1STDOWN));	//潰れた状態に調整
			// Idle following is switched off here and switched back on by ChgChrIdleON when the
			// landing completes.
			ChgChrIdleOFF();
			SetConf(CONF_STS.CONF_RINGINLANDING, false);
		}
		else
		{
			//計算
			float rad = (180.0f * G_MoveFRM);
			// A half sine over 180 degrees gives 0 at both ends and G_MoveVAL at the middle. For
			// example, progress 0.5 gives sin 90° = 1, the full height, and 0.25 gives about 0.707
			// of it.
			float x = G_MoveVAL * (float)System.Math.Sin(rad * System.Math.PI / 180);
			pos = new Vector2(0.0f, x);	//落下中なので回転する
			// Linear interpolation: with ST.x 0, ED.x 100 and progress 0.3, pos_x is 30.
			pos_x = G_MoveST.x + (G_MoveED.x - G_MoveST.x) * G_MoveFRM;
			pos_y = G_MoveST.y + (G_MoveED.y - G_MoveST.y) * G_MoveFRM;

			//回転処理
			float rot_val = G_TurnAng * G_MoveFRM;
			// Rotation grows linearly from G_TurnST, adding G_TurnAng in total by the end.
			SetOffsetRotZ(G_TurnST + rot_val, true);
		}

		SetOffsetPos(pos);
		// The arc goes only into the display offset. The ring position is stored through SeqBattle
		// with the transform's current Z.
		SeqBattle.SetCharaPosi(G_ObjIndex, new Vector3(pos_x, pos_y, G_Transform.localPosition.z));
	}

	/// <summary>
	/// リングインジャンチ着地処理
	/// </summary>
	void _ChrBallSub_RINGINLANDING()
	{
		// The body offset eases from G_MoveST toward G_MoveED while the Y scale rises from
		// DH_SCA_1STDOWN. Progress gains (G_MoveSPD - 3) per second.
		float	scy;
		Vector2	pos;
		scy = 1.0f;
		pos = Vector2.zero;

		// Reducing the speed by 3 per second (0.05 per frame at 60 fps) slows the recovery, so landing
		// takes longer than 1/G_MoveSPD seconds; at 60 fps with speed 7 it gains about 0.067 per frame.
		G_MoveFRM = G_MoveFRM + Time.deltaTime * (G_MoveSPD - 3.0f);	//徐々に戻す演出加減

		// 経過フレーム確認処理
		if (G_MoveFRM >= 1.0f)
		{
			//元の大きさに戻して状態遷移
			G_JumpBody.SetRingInOffset(G_MoveED);
			// Scale is forced to exactly 1, whatever value the 0.2 ramp had reached.
			SetBodyScale(new Vector2(G_Transform.localScale.x, 1.0f));
			// Only the boss slot with the large-boss property plays SE_28. Every other character
			// plays SE_57, at full volume for this client's own player and at 0.7 otherwise.
			if (RingCashManager.GetBossSlot() == G_ObjIndex && StageDataManager.Instance.GetCharaProperty(G_ObjIndex, -1) == (ulong)ChrStatus.CHR_USESTS_LBOSS)
			{
				Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_28, 1.0f);
			}
			else
			{
				if (SeqBattle.ChkMyClientPlayer(G_ObjIndex))
				{
					Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_57, 1.0f);
				}
				else
				{
					Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_57, 0.7f);
				}
			}
			//リング裏の砂煙処理
			if (RingCashManager.GetBossSlot() != -1)
			{
				// With a boss slot set and a nonzero mid-boss count, each character gets normal
				// smoke. With no mid-bosses, the boss slot alone gets the boss smoke plus a bound
				// effect. Without a boss slot, normal smoke is always used.
				if (SeqBattle.GetMBossCount() != 0)
				{
					G_BottomSmoke.SetActive(true);
				}
				else if (RingCashManager.GetBossSlot() == G_ObjIndex)
				{
					SeqBattle.SetBoundEffect(10, 1.0f, false);
					G_BossBottomSmoke.SetActive(true);
				}
				else
				{
					G_BottomSmoke.SetActive(true);
				}
			}
			else
			{
				G_BottomSmoke.SetActive(true);
			}

			//サークル追随を開始させる
			ChgChrIdleON();

			//接地した時に当たり判定が残っているかもしれないので、接地したタイミングで解除する
			SeqBattle.ClrCharaStatus(G_ObjIndex, (ulong)ChrStatus.CHR_USESTS_KNOCK);

			// READY ends the ring-in sequence.
			SetConf(CONF_STS.CONF_READY, false);
		}
		else
		{
			//縮んでいるのを少し戻して行く
			if (G_MoveFRM > 0.1f && G_MoveFRM < 0.2f) SetShadowON();

			//計算
			pos.y = G_MoveST.y + (G_MoveED.y - G_MoveST.y) * G_MoveFRM;
			// The scale climbs from DH_SCA_1STDOWN by up to 0.2; progress 0.5 adds 0.1.
			scy = DH_SCA_1STDOWN + (0.2f) * G_MoveFRM;

			// The offset Y goes from -20 to 0; progress 0.5 gives -10.
			G_JumpBody.SetRingInOffset(pos);
			SetBodyScale(new Vector2(G_Transform.localScale.x, scy));
		}
	}

	/// <summary>
	/// バウンドアニメーション
	/// </summary>
	/// <param name="_boundCnt">バウンド回数</param>
	/// <param name="_boundHeight">バウンド開始の高さ</param>
	public IEnumerator _ChrBallSub_BoundAnime(int _boundCnt, float _boundHeight)
	{
		// Each bounce is a 0.08 s fade up to tmpHeight. The height then drops by
		// _boundHeight/_boundCnt, so three bounces from 30 reach 30, 20 and 10. A count of 0 skips
		// the loop, so the division never runs.
		float tmpHeight = _boundHeight;
		for (int ii = 0; ii < _boundCnt; ++ii)
		{
			// 上下バウンド
			yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
			{
				// The callback reads tmpHeight on each step, and the decrement comes only after
				// the awaited fade. Each bounce therefore keeps one height throughout.
				SetOffsetPos(new Vector2(0, NikuMath.LerpWave(0.0f, tmpHeight, _t, NikuMath.EASINGWAVE.LinearWave)));
			}, 0.08f));

			// 高さ調整
			tmpHeight -= (_boundHeight / _boundCnt);
		}
	}

	/// <summary>
	/// バウンド蹴り開始
	/// </summary>
	public void SetBoundKick()
	{
		// Only the state changes here; _ChrBallSub_BDATKST does the setup on its next run.
		SetConf(CONF_STS.CONF_BDATKST, false);
	}

	/// <summary>
	/// バウンド蹴りクリア
	/// </summary>
	public void ClrBoundKick()
	{
		// ジャンプのキャンセル
		G_JumpBody.CancelJump();

		// The body jump is cancelled before READY so no jump keeps running in the ready state.
		SetConf(CONF_STS.CONF_READY, false);
	}

	/// <summary>
	/// 山アタックドロップ開始
	/// </summary>
	public void SetMountainDrop(int comboid, NIKU_ENUMS.ROPEINF _postid, int _rank)
	{
		// The current position becomes both the aiming start and G_StartPOS. The target is the
		// combo post top for the rope post, and speed 2 makes the aiming move last 0.5 s.
		G_MoveST = new Vector2(G_Transform.localPosition.x, G_Transform.localPosition.y);
		G_StartPOS = G_MoveST;
		G_MoveED = NIKU_DATA.ComboPostTop[(int)_postid];
		G_ShadowMoveED = NIKU_DATA.MountainPostShadowArea[(int)_postid];
		G_MoveSPD = 2.0f;
		G_MoveFRM = 0.0f;
		G_MoveRopePost = _postid;
		// The rank is kept for the dive-area lookup in _ChrBallSub_MOUNTDROPWAIT.
		G_SkillRank = (shielded_int)_rank;

		// The offset runs from 50 to 200 during the attack dive in _ChrBallSub_MOUNTDROPATACK.
		G_MoveOffsetST = new Vector2(0, 50);
		G_MoveOffsetED = new Vector2(0, 200);
		// The jump state counts G_MoveWait down first, then jumps and moves on to aiming.
		SetConf(CONF_STS.CONF_MOUNTDROPJUMP, false);
	}

	/// <summary>
	/// 嵐ダメージ風ジャンプ開始
	/// </summary>
	public void SetHurricaneDamage()
	{
		// Start and end are the same point, so this handler adds no track movement. Speed 5 makes
		// the hit-stop phase last 0.2 s.
		G_MoveST = new Vector2(G_Transform.localPosition.x, G_Transform.localPosition.y);
		G_MoveED = new Vector2(G_Transform.localPosition.x, G_Transform.localPosition.y);
		G_MoveSPD = 5.0f;
		G_MoveFRM = 0.0f;
		// The spin arc reaches a height of 400.
		G_MoveVAL = 400;
		G_TurnST = 0;
		G_TurnED = 90.0f;
		G_TurnAng = SPREAD_BULLET_ANGLE;
		G_HurricaneTurnCnt = 5;
		// The spin direction is 1 when the random value is at least 500, otherwise -1.
		G_HurricaneTurnDir = (int)NikuMath.GetRandLogic(1000, 0, true) >= 500 ? 1 : -1;
		// While this flag is set, the handler only holds still for the hit-stop phase.
		G_HurricaneHitStopFlg = true;

		//影を消しておく
		SetShadowOFF();
		SeqBattle.SetCharaPat(G_ObjIndex, NIKU_ENUMS.DISPPAT.DMAGE);
		// The knock status set here is cleared when _ChrBallSub_HURRICANEDAMAGEEND completes.
		SeqBattle.SetCharaStatus(G_ObjIndex, (ulong)ChrStatus.CHR_USESTS_KNOCK);

		SetConf(CONF_STS.CONF_HURRICANEDAMAGEJUMP, false);
	}

	/// <summary>
	/// カルフブランディングぶっ飛びジャンプ開始
	/// </summary>
	/// <param name="_jumpheight">ジャンプ高さ</param>
	/// <param name="_jumpspd">ジャンプ速度</param>
	public void SetCulfBrandingTurnJumpHit(float _jumpheight, float _jumpspd)
	{
		// The track position is left alone because _ChrBallSub_CULFJUMPHIT moves only the display
		// offset. The turn runs from 0 to 90 by the amount GetRot2RotVal returns.
		G_MoveSPD = _jumpspd;
		G_MoveFRM = 0.0f;
		G_TurnST = 0;
		G_TurnED = 90.0f;
		G_TurnAng = (float)NikuMath.GetRot2RotVal(G_TurnST, G_TurnED);
		G_MoveVAL = _jumpheight;

		SeqBattle.SetCharaPat(G_ObjIndex, NIKU_ENUMS.DISPPAT.DMAGE);
		SetConf(CONF_STS.CONF_CULFJUMPHIT, false);
	}

	/// <summary>
	/// カルフブランディングぶっ飛びジャンプ使用開始
	/// </summary>
	/// <param name="_st_pos">開始時の位置</param>
	/// <param name="_ed_pos">終了時の位置</param>
	/// <param name="_offsetheight">上下ブレ参照値</param>
	/// <param name="_speed">速度</param>
	public void SetCulfBrandingTurnJumpUse(Vector2 _st_pos, Vector2 _ed_pos, float _offsetheight, float _speed)
	{
		// _offsetheight is the lift reached by a quarter sine, and the lift stays at full height
		// when the move ends.
		G_MoveST = _st_pos;
		G_MoveED = _ed_pos;
		G_MoveSPD = _speed;
		G_MoveFRM = 0.0f;
		G_MoveVAL = _offsetheight;

		SetConf(CONF_STS.CONF_CULFJUMPUSE, false);
	}

	/// <summary>
	/// カルフブランディングったーん待機
	/// </summary>
	public void SetCulfBrandingEndTurn()
	{
		// Start and end are the current point. G_TurnST takes the previous G_TurnED, for example
		// 90 after the hit jump, so the turn heads back to 0. Speed 5 gives 0.2 s with an arc of
		// 50.
		G_MoveST = new Vector2(G_Transform.localPosition.x, G_Transform.localPosition.y);
		G_MoveED = new Vector2(G_Transform.localPosition.x, G_Transform.localPosition.y);
		G_MoveSPD = 5.0f;
		G_MoveFRM = 0.0f;
		// G_TurnST must read G_TurnED before G_TurnED is overwritten on the next line.
		G_TurnST = G_TurnED;
		G_TurnED = 0.0f;
		G_TurnAng = (float)NikuMath.GetRot2RotVal(G_TurnST, G_TurnED);
		G_MoveVAL = 50.0f;

		SetConf(CONF_STS.CONF_CULFENDWAIT, false);
	}

	/// <summary>
	/// キック状態前の処理
	/// </summary>
	void _ChrBallSub_BDATKST()
	{
		// This runs once: it sets speed 6, lifts the force stop, starts the body jump and sets
		// knock status, then moves straight on to BDATKJP.
		G_MoveSPD = 6.0f;
		G_MoveFRM = 0.0f;
		SeqBattle.ClrChrForceStop(G_ObjIndex);

		// ジャンプする
		G_JumpBody.SetJump(200, G_MoveSPD, 1);
		SeqBattle.SetCharaStatus(G_ObjIndex, (ulong)ChrStatus.CHR_USESTS_KNOCK);
		SetConf(CONF_STS.CONF_BDATKJP, false);
	}

	/// <summary>
	/// キック状態のジャンプ中
	/// </summary>
	void _ChrBallSub_BDATKJP()
	{
		// Polls until the body jump ends. On landing it clears knock, plays the bound and hit
		// effects at the current position, fires the skill attack and force-stops again.
		if (G_JumpBody.ChkJumpEnd() == true)
		{
			SeqBattle.ClrCharaStatus(G_ObjIndex, (ulong)ChrStatus.CHR_USESTS_KNOCK);
			SeqBattle.SetBoundEffect(16, 0.1f, true);
			HitEffectManager.Instance.SetHitEffectPos(
				HitEffectManager.HIT_TYPE_STS.ATKRINGEN,
				G_Transform.localPosition.x,
				G_Transform.localPosition.y,
				0.5f, 0, 0, 1.0f, 1.0f, HitEffect.HIT_REGIST_MODE.COMMON);
			SeqBattle.SetSkillAtackEX(G_ObjIndex);
			SeqBattle.SetChrForceStop(G_ObjIndex);
			SetConf(CONF_STS.CONF_BDATKHIT, false);
		}
	}

	/// <summary>
	/// 山タックドロップー溜め前のジャンプ
	/// </summary>
	void _ChrBallSub_MOUNTDROPJUMP()
	{
		//待機カウント
		G_MoveWait -= Time.deltaTime;
		// Jumps once, at the G_MoveSPD from SetMountainDrop, as soon as the wait has run out.
		if (G_MoveWait <= 0f)
		{
			G_JumpBody.SetJump(160, G_MoveSPD, 1);
			SetConf(CONF_STS.CONF_MOUNTDROPAIMING, false);
		}
	}

	/// <summary>
	/// 山タックドロップー溜めっている最中
	/// </summary>
	void _ChrBallSub_MOUNTDROPAIMING()
	{
		//経過フレーム確認処理
		float pos_x = 0.0f;
		float pos_y = 0.0f;

		// Moves linearly to the post top over 1/G_MoveSPD seconds. On finishing it plays SE_24 and
		// clears the wait before STOP.
		if ((G_MoveFRM += Time.deltaTime * G_MoveSPD) >= 1.0f)
		{
			Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_24, 1.0f);
			G_MoveWait = 0f;
			SetConf(CONF_STS.CONF_MOUNTDROPSTOP, false);
		}
		else
		{
			pos_x = G_MoveST.x + (G_MoveED.x - G_MoveST.x) * G_MoveFRM;
			pos_y = G_MoveST.y + (G_MoveED.y - G_MoveST.y) * G_MoveFRM;
			Vector3 vec = new Vector3(pos_x, pos_y, G_Transform.localPosition.z);
			SeqBattle.SetCharaPosi(G_ObjIndex, vec);
		}
	}

	/// <summary>
	/// 山タックドロップー溜めっている途中でっ待つ動き
	/// </summary>
	void _ChrBallSub_MOUNTDROPWAIT()
	{
		// Returns each call until the wait expires. After that the dive setup below runs once.
		G_MoveWait -= Time.deltaTime;
		if (G_MoveWait > 0)
		{
			// 待機終了まで何もしない
			return;
		}
		
		G_MoveST = new Vector2(G_Transform.localPosition.x, G_Transform.localPosition.y);
		int id = (int)G_SkillRank;
		Vector3 origin = Vector3.zero;
		int cId = (int)G_MoveRopePost;
		// The dive target comes from the area table by rank and rope post. An unlisted rank leaves
		// the target at (0,0).
		if (NIKU_DATA.MountainDiveAreaList.ContainsKey(id))
		{
			origin = new Vector3(NIKU_DATA.MountainDiveAreaList[id][cId].x, NIKU_DATA.MountainDiveAreaList[id][cId].y, 0);
		}
		G_MoveED = new Vector2(origin.x, origin.y);

		G_MoveSPD = 2;
		// Progress starts at 0.01656659 × 2 ≈ 0.033, so the dive begins about 3% along.
		G_MoveFRM = 0.01656659f * G_MoveSPD;
		// The offset starts at 50, matching G_MoveOffsetST, so the offset lerp in the attack state
		// begins without a jump.
		SetOffsetPos(new Vector2(0, 50));
		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_58, 1.0f);
		SetConf(CONF_STS.CONF_MOUNTDROPATACK, false);
	}

	/// <summary>
	/// 山タックドロップーアタック中
	/// </summary>
	void _ChrBallSub_MOUNTDROPATACK()
	{
		// On every call the attack pattern, shadow image position and post-specific rotation are
		// set again. The dive lasts 1/G_MoveSPD seconds, less the head start.
		float size = RingCashManager.GetCharaSize(G_ObjIndex);
		float pos_x = 0.0f;
		float pos_y = 0.0f;
		SeqBattle.SetCharaPat(G_ObjIndex, NIKU_ENUMS.DISPPAT.ATACK);
		G_TransShadowImg.localPosition = new Vector3(0, -56, 0);
		G_TransChara.localRotation = Quaternion.Euler(0, 0, NIKU_DATA.MountainPostRotation[(int)G_MoveRopePost]);

		// 経過フレーム確認
		if ((G_MoveFRM += Time.deltaTime * G_MoveSPD) >= 1.0f)
		{
			// 終了
			pos_x = G_MoveED.x;
			pos_y = G_MoveED.y;
			// G_MoveWait takes KNOCKBACK_FRAME, which _ChrBallSub_MOUNTDROPEND counts down.
			G_MoveWait = KNOCKBACK_FRAME;
			SetOffsetPos(G_MoveOffsetED);
			// Final scale is three times the base size, the end of the size-to-3×size ramp.
			G_TransChara.localScale = new Vector3(size * 3, size * 3, G_TransChara.localScale.z);
			G_TransShadow.localScale = new Vector3(size * 3, size * 3, G_TransChara.localScale.z);
			BackFireScaleChg(2f);
			SetConf(CONF_STS.CONF_MOUNTDROPSTOP, false);
		}
		else
		{
			// 中
			pos_x = G_MoveST.x + (G_MoveED.x - G_MoveST.x) * G_MoveFRM;
			pos_y = G_MoveST.y + (G_MoveED.y - G_MoveST.y) * G_MoveFRM;

			float dst_x = G_MoveOffsetST.x + (G_MoveOffsetED.x - G_MoveOffsetST.x) * G_MoveFRM;
			float dst_y = G_MoveOffsetST.y + (G_MoveOffsetED.y - G_MoveOffsetST.y) * G_MoveFRM;
			SetOffsetPos(new Vector2(dst_x, dst_y));
			
			// したにおりている最中に、徐々に大きく・・・
			G_TransChara.localScale = new Vector3(size + (size * 3 - size) * G_MoveFRM, size + (size * 3 - size) * G_MoveFRM, G_TransChara.localScale.z);	// ゆっくりDBキャラが段々大きくなる（一応倍率調整中）
			G_TransShadow.localScale = new Vector3(size + (size * 3 - size) * G_MoveFRM, size + (size * 3 - size) * G_MoveFRM, G_TransShadow.localScale.z);	// ゆっくりDBキャラが段々大きくなる（一応倍率調整中）
		}
		Vector3 vec = new Vector3(pos_x, pos_y, G_Transform.localPosition.z);
		SeqBattle.SetCharaPosi(G_ObjIndex, vec);
		// This runs on both branches. On the finishing call it follows BackFireScaleChg(2f) with 1
		// + G_MoveFRM, which is at least 2.
		BackFireScaleChg(1f + (1.0f * G_MoveFRM));

		// The velocity points along the angle from the dive start to its end, at the base speed.
		SeqBattle.SetCharaVect(G_ObjIndex, SeqBattle.GetBaseSpd(), NikuMath.GetPoint2Ang(G_MoveST, G_MoveED));
	}

	/// <summary>
	/// 山タックドロップ終了
	/// </summary>
	void _ChrBallSub_MOUNTDROPEND()
	{
		//状態をアイドリングへ変更
		SeqBattle.SetCharaPat(G_ObjIndex, NIKU_ENUMS.DISPPAT.WAIT);

		//サイズとかやっときましょうねー
		float size = RingCashManager.GetCharaSize(G_ObjIndex);
		// On every call it restores rotation and scale, places the ball at the post's default area
		// and resets the shadow image. Only the countdown decides when it moves on.
		G_TransChara.localRotation = Quaternion.Euler(0, 0, 0);
		G_TransChara.localScale = new Vector3(size, size, G_TransChara.localScale.z);
		G_TransShadow.localScale = new Vector3(size, size, G_TransChara.localScale.z);

		//座標変更
		Vector3 defpos = new Vector3(NIKU_DATA.MountainPostDefaultArea[(int)G_MoveRopePost].x,
			NIKU_DATA.MountainPostDefaultArea[(int)G_MoveRopePost].y,
			G_Transform.localPosition.z);
		SeqBattle.SetCharaPosi(G_ObjIndex, defpos);

		//効果音鳴らしたり影だしたりしましょう
		G_TransShadowImg.localPosition = new Vector3(0, -70, 0);

		if ((G_MoveWait = G_MoveWait - Time.deltaTime) <= 0f)
		{
			// It then arms a 0.3 s wait for ENDWAIT, zeroes the velocity at -90 degrees and clears
			// knock.
			G_MoveWait = 0.3f;
			SetConf(CONF_STS.CONF_MOUNTDROPENDWAIT, false);
			SeqBattle.SetCharaVect(G_ObjIndex, 0, -90);
			SeqBattle.ClrCharaStatus(G_ObjIndex, (ulong)ChrStatus.CHR_USESTS_KNOCK);
		}
	}

	/// <summary>
	/// 嵐風ダメージジャンプ
	/// ※嵐風ダメージジャンプ中も移動できるので、移動処理はSetCharaPos_Skillで行っています。
	/// </summary>
	void _ChrBallSub_HURRICANEDAMAGEJUMP()
	{
		// Phase 1 is the hit-stop: 1/5 s with no movement. Speed then becomes 1.5 and the flag
		// drops, and that call returns without moving.
		if (G_HurricaneHitStopFlg)
		{
			//一定フレームは止める（ここでやると位置同期の関係で補間になるので、サーバ側でやらせた方がベター) とりあえずこ↑こ↓にしておく
			if ((G_MoveFRM += Time.deltaTime * G_MoveSPD) >= 1.0f)
			{
				G_MoveFRM = 0f;
				G_MoveSPD = 1.5f;
				G_HurricaneHitStopFlg = false;
			}

			return;
		}

		// Phase 2 lasts 1/1.5 ≈ 0.67 s, with a half-sine arc of G_MoveVAL while the ring position
		// stays at G_MoveST.
		Vector2 pos;
		float pos_x;
		float pos_y;

		//経過フレーム確認処理
		if ((G_MoveFRM += Time.deltaTime * G_MoveSPD) >= 1.0f)
		{
			//設定終了
			pos_x = G_MoveED.x;
			pos_y = G_MoveED.y;

			pos = new Vector2(0.0f, 0.0f);
			// Final rotation is G_TurnED signed by direction, that is +90 or -90.
			SetOffsetRotZ(G_TurnED * G_HurricaneTurnDir, true);

			//着地処理へ移行
			G_MoveVAL = PolaNailAttackRadius;
			// The wait handler does not read G_MoveVAL, so this radius carries through to
			// _ChrBallSub_HURRICANEDAMAGEEND's arc. Speed 5 makes the wait 0.2 s.
			G_MoveSPD = 5;
			G_MoveFRM = 0;

			SetConf(CONF_STS.CONF_HURRICANEDAMAGEWAIT, false);
		}
		else
		{
			//計算
			float rad = (180.0f * G_MoveFRM);
			float x = G_MoveVAL * (float)System.Math.Sin(rad * System.Math.PI / 180);
			pos = new Vector2(0.0f, x);		//落下中なので回転する
			pos_x = G_MoveST.x + (G_MoveED.x - G_MoveST.x) * G_MoveFRM;
			pos_y = G_MoveST.y + (G_MoveED.y - G_MoveST.y) * G_MoveFRM;

			//回転処理
			float rot_val = (G_TurnAng * G_HurricaneTurnCnt + G_TurnED) * G_MoveFRM % SPREAD_BULLET_ANGLE;
			// The total turn, G_TurnAng × G_HurricaneTurnCnt + G_TurnED, is scaled by progress and
			// wrapped by SPREAD_BULLET_ANGLE. The direction sign is applied after the wrap.
			rot_val *= G_HurricaneTurnDir;
			SetOffsetRotZ(rot_val, true);
		}

		SetOffsetPos(pos);
		SeqBattle.SetCharaPosi(G_ObjIndex, new Vector3(pos_x, pos_y, G_Transform.localPosition.z));
	}

	/// <summary>
	/// 嵐風ダメージジャンプ待機
	/// </summary>
	void _ChrBallSub_HURRICANEDAMGEWAIT()
	{
		//経過フレーム確認処理
		if ((G_MoveFRM += Time.deltaTime * G_MoveSPD) >= 1.0f)
		{
			//回している方向を戻す
			G_MoveFRM = 0f;
			// G_TurnST takes the unsigned G_TurnED (90), and G_TurnED becomes 0. GetRot2RotVal
			// gets its arguments in reverse of the culf setter, and END subtracts the result from
			// G_TurnST.
			G_TurnST = G_TurnED;
			G_TurnED = 0.0f;
			G_TurnAng = (float)NikuMath.GetRot2RotVal(G_TurnED, G_TurnST);

			SetConf(CONF_STS.CONF_HURRICANEDAMAGEEND, false);
		}
	}

	/// <summary>
	/// 嵐風ダメージジャンプ終了
	/// </summary>
	void _ChrBallSub_HURRICANEDAMAGEEND()
	{
		//しかし、0度に戻そうとするとぐるぐる回って疲れるので時計回りに戻す

		Vector2 pos;
		// The arc height is the radius loaded at the end of the spin, and speed 5 gives 0.2 s.
		// Rotation falls from G_TurnST by G_TurnAng × progress.
		float pos_x;
		float pos_y;

		//経過フレーム確認処理
		if ((G_MoveFRM += Time.deltaTime * G_MoveSPD) >= 1.0f)
		{
			//設定終了
			pos_x = G_MoveED.x;
			pos_y = G_MoveED.y;

			pos = new Vector2(0.0f, 0.0f);
			SetOffsetRotZ(G_TurnED, true);
			// At the end the pose returns to WAIT with the shadow shown, knock cleared and state
			// READY.
			SeqBattle.SetCharaPat(G_ObjIndex, NIKU_ENUMS.DISPPAT.WAIT);
			SetShadowON();

			SeqBattle.ClrCharaStatus(G_ObjIndex, (ulong)ChrStatus.CHR_USESTS_KNOCK);

			SetConf(CONF_STS.CONF_READY, false);
		}
		else
		{
			//計算
			float rad = (180.0f * G_MoveFRM);
			float x = G_MoveVAL * (float)System.Math.Sin(rad * System.Math.PI / 180);
			pos = new Vector2(0.0f, x);		//落下中なので回転する
			pos_x = G_MoveST.x + (G_MoveED.x - G_MoveST.x) * G_MoveFRM;
			pos_y = G_MoveST.y + (G_MoveED.y - G_MoveST.y) * G_MoveFRM;

			//回転処理
			float rot_val = G_TurnAng * G_MoveFRM;
			SetOffsetRotZ(G_TurnST - rot_val, true);
		}

		SetOffsetPos(pos);
		SeqBattle.SetCharaPosi(G_ObjIndex, new Vector3(pos_x, pos_y, G_Transform.localPosition.z));
	}

	/// <summary>
    /// スクイッシュアニメーション
    /// 数値はシェイク具合。値が高くなるほど眉毛やヒゲに潰れ感がなくなっていく
    /// </summary>
    /// <param name="startScale">スクイッシュさせる最初の量</param>
    /// <param name="endScale">スクイッシュさせる最後の量</param>
    /// <param name="speed">スクイッシュさせる速度</param>
    public IEnumerator SquishAnimation(float startScale, float endScale, float speed)
    {
        float bodyOffsetStart = 0;
        // The squashed body offset is -(sizeH / chrScale) plus the current body offset Y. When the
        // scale grows (start < end), the offset instead runs from that value back to 0.
        float bodyOffsetFinish = (-SeqBattle.GetChrStatus(G_ObjIndex).sizeH / SeqBattle.GetChrStatus(G_ObjIndex).chrScale) + GetBodyOffset().y;

        if(startScale < endScale)
        {
            bodyOffsetStart = bodyOffsetFinish;
            bodyOffsetFinish = 0;
        }

		// 素早く押しつぶして、ゆっくり戻す
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
		{
			// X scale is held at 1 while Y eases with QuadOut. speed is passed in the place where
			// other calls here pass a length.
			SetBodyScale(new Vector2(1.0f, NORVIRIX.Fade.Lerp(startScale, endScale, _t, NORVIRIX.Easing.QuadOut)));
			SetBodyOffset(new Vector2(0, NORVIRIX.Fade.Lerp(bodyOffsetStart, bodyOffsetFinish, _t, NORVIRIX.Easing.QuadOut)));
		}, speed));
    }

	/// <summary>
	/// カルフブランディングぶっ飛びジャンプ
	/// </summary>
	void _ChrBallSub_CULFJUMPHIT()
	{
		// A quarter sine, sin(90° × progress), rises without coming back: progress 0.5 gives about
		// 0.707 × G_MoveVAL. At the end the offset stays at full height and no ring position is
		// set.
		Vector2 pos;

		//経過フレーム確認処理
		if ((G_MoveFRM += Time.deltaTime * G_MoveSPD) >= 1.0f)
		{
			//設定終了
			pos = new Vector2(0.0f, G_MoveVAL);
			SetOffsetRotZ(G_TurnED, true);

			SetConf(CONF_STS.CONF_READY, false);
		}
		else
		{
			//計算
			float rad = (90.0f * G_MoveFRM);
			float y = G_MoveVAL * (float)System.Math.Sin(rad * System.Math.PI / 180);
			pos = new Vector2(0.0f, y);		//落下中なので回転する

			//回転処理
			float rot_val = G_TurnAng * G_MoveFRM;
			SetOffsetRotZ(G_TurnST + rot_val, true);
		}

		SetOffsetPos(pos);
	}

	/// <summary>
	/// カルフブランディング移動ジャンプ
	/// </summary>
	void _ChrBallSub_CULFJUMPUSE()
	{
		// The same quarter-sine lift as the hit jump, while the ring position moves linearly from
		// G_MoveST to G_MoveED.
		Vector2 pos;
		float pos_x;
		float pos_y;

		//経過フレーム確認処理
		if ((G_MoveFRM += Time.deltaTime * G_MoveSPD) >= 1.0f)
		{
			//設定終了
			pos_x = G_MoveED.x;
			pos_y = G_MoveED.y;
			pos = new Vector2(0.0f, G_MoveVAL);

			SetConf(CONF_STS.CONF_READY, false);
		}
		else
		{
			//計算
			float rad = (90.0f * G_MoveFRM);
			float y = G_MoveVAL * (float)System.Math.Sin(rad * System.Math.PI / 180);
			pos = new Vector2(0.0f, y);
			pos_x = G_MoveST.x + (G_MoveED.x - G_MoveST.x) * G_MoveFRM;
			pos_y = G_MoveST.y + (G_MoveED.y - G_MoveST.y) * G_MoveFRM;
		}

		SetOffsetPos(pos);
		SeqBattle.SetCharaPosi(G_ObjIndex, new Vector3(pos_x, pos_y, G_Transform.localPosition.z));
	}

	/// <summary>
	/// カルフブランディングったーん終了待機
	/// </summary>
	void _ChrBallSub_CULFENDWAIT()
	{
		// A half-sine hop of 50 over 0.2 s while the rotation returns from G_TurnST toward 0. At
		// the end the pose goes back to WAIT with the shadow shown, knock cleared and state READY.
		Vector2 pos;
		float pos_x;
		float pos_y;

		//経過フレーム確認処理
		if ((G_MoveFRM += Time.deltaTime * G_MoveSPD) >= 1.0f)
		{
			//設定終了
			pos_x = G_MoveED.x;
			pos_y = G_MoveED.y;

			pos = new Vector2(0.0f, 0.0f);
			SetOffsetRotZ(G_TurnED, true);
			SeqBattle.SetCharaPat(G_ObjIndex, NIKU_ENUMS.DISPPAT.WAIT);
			SetShadowON();

			SeqBattle.ClrCharaStatus(G_ObjIndex, (ulong)ChrStatus.CHR_USESTS_KNOCK);
			SetConf(CONF_STS.CONF_READY, false);
		}
		else
		{
			//計算
			float rad = (180.0f * G_MoveFRM);
			float y = G_MoveVAL * (float)System.Math.Sin(rad * System.Math.PI / 180);
			pos = new Vector2(0.0f, y);		//落下中なので回転する
			pos_x = G_MoveST.x + (G_MoveED.x - G_MoveST.x) * G_MoveFRM;
			pos_y = G_MoveST.y + (G_MoveED.y - G_MoveST.y) * G_MoveFRM;

			//回転処理
			float rot_val = G_TurnAng * G_MoveFRM;
			SetOffsetRotZ(G_TurnST + rot_val, true);
		}

		SetOffsetPos(pos);
		SeqBattle.SetCharaPosi(G_ObjIndex, new Vector3(pos_x, pos_y, G_Transform.localPosition.z));
	}

	/// <summary>
	/// oVERDRIVE待機
	/// </summary>
	public void SetOffsetBuried(float _amount = 1f,bool isInstant = false)
	{
		// 範囲マスク用とグラフィック用の2つのフィル量を変更（数が今全然足りてないので一応処理を対応させてアリマス）
		G_SprList[1].type = (UIBasicSprite.Type)UIBasicSprite.Type.Filled;
		// Sprite 1 always stays fully filled, and only sprite 2 is cut to _amount. Both fill
		// vertically with invert on.
		G_SprList[1].fillAmount = 1f;
		G_SprList[1].fillDirection = UIBasicSprite.FillDirection.Vertical;
		G_SprList[1].invert = true;
		G_SprList[2].type = (UIBasicSprite.Type)UIBasicSprite.Type.Filled;
		G_SprList[2].fillAmount = _amount;
		G_SprList[2].fillDirection = UIBasicSprite.FillDirection.Vertical;
		G_SprList[2].invert = true;

		// 極力ケタ送りしないように底辺から切るようにオフセットを調整
		float targetpos = Mathf.Abs(G_SprList[2].drawingDimensions.y);
		// Both sprites shift down by 95% of |drawingDimensions.y| × (1 - _amount). For example,
		// dims.y -100 with _amount 0.6 gives a shift of -38.
		G_SprList[1].transform.localPosition = Vector3.zero + new Vector3(0, -targetpos * 0.95f * (1 - _amount), 0);
		G_SprList[2].transform.localPosition = Vector3.zero + new Vector3(0, -targetpos * 0.95f * (1 - _amount), 0);

		// マスクかかってない時は通常フラグに戻しておかないと保存で顔が消える
		if(_amount == 1f)
		{
			// This is an exact float comparison. Only _amount 1 returns the sprites to Sliced with
			// flip cleared; 0.999 stays Filled.
			G_SprList[1].type = UIBasicSprite.Type.Sliced;
			G_SprList[1].flip = UIBasicSprite.Flip.Nothing;
			G_SprList[2].type = UIBasicSprite.Type.Sliced;
			G_SprList[2].flip = UIBasicSprite.Flip.Nothing;
		}
	}

	/// <summary>
	/// フェイス表示 埋まる動作 水没崖ステージ用
	/// </summary>
	public IEnumerator SetOffsetSinkMoveSandHell(float duration = 0.7f)
	{
		// G_MoveSPD holds a duration in seconds here, not a rate, and the sink coroutine reads it
		// as the fade length. The offset ends at -sizeH.
		G_MoveST = Vector2.zero;
		G_MoveED = new Vector2(0, -SeqBattle.GetChrStatus(G_ObjIndex).sizeH);
		G_MoveSPD = duration;
		G_MoveFRM = 0.0f;
		// 画像を切った状態でスタート
		G_SprList[1].type = (UIBasicSprite.Type)UIBasicSprite.Type.Filled;
		G_SprList[1].fillAmount = 1f;
		G_SprList[1].fillDirection = UIBasicSprite.FillDirection.Vertical;
		G_SprList[1].invert = true;
		G_SprList[2].type = (UIBasicSprite.Type)UIBasicSprite.Type.Filled;
		G_SprList[2].fillAmount = 1f;
		G_SprList[2].fillDirection = UIBasicSprite.FillDirection.Vertical;
		G_SprList[2].invert = true;
		yield return StartCoroutine(_StartSinkMoveOffsetSandHell());
	}

	/// <summary>
	/// フェイス表示 埋まる動作 水没崖ステージ用
	/// 
	/// </summary>
	IEnumerator _StartSinkMoveOffsetSandHell()
	{
		NORVIRIX.Fade tmpfade = new NORVIRIX.Fade();
		// The fill of sprite 2 goes from 1 to 0 while the offset moves with it. At t = 0.5 the
		// fill is 0.5 and the offset is -sizeH/2.
		float _f = G_MoveSPD;
		Coroutine cr2 = StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
		{
			G_SprList[2].fillAmount = NORVIRIX.Fade.Lerp(1f, 0f, _t, NORVIRIX.Easing.Linear);
			SetOffsetPos(NORVIRIX.Fade.Lerp(G_MoveST, G_MoveED, _t, NORVIRIX.Easing.Linear));
		}, _f));

		yield return cr2;

	}

	/// <summary>
	/// フェイス表示 浮き上がる動作 水没崖ステージ用
	/// 水上なのでseactl = -10; あたりを参考に・・・　nMotionTimeが適正
	/// ※時間にちょっとルーズだったので、wait_tmを追加した。
	/// </summary>
	public IEnumerator SetOffsetSurfaceMoveSandHell(float duration = 0.7f)
	{
		// This reverses the sand sink: the offset goes from -sizeH to 0 while the fill returns.
		G_MoveST = new Vector2(0, -SeqBattle.GetChrStatus(G_ObjIndex).sizeH);
		G_MoveED = new Vector2(0, 0);
		G_MoveSPD = duration;
		G_MoveFRM = 0.0f;

		// 区切りたくないので2重ループしない。
		yield return StartCoroutine(_StartSurfaceMoveOffsetSandHell());
		//島サーフェスの方が高くなる育の防止、露出させきっていない子供部分を隠すための・・・子供さんです
		G_SprList[1].type = UIBasicSprite.Type.Sliced;
		G_SprList[1].flip = UIBasicSprite.Flip.Nothing;
		G_SprList[2].type = UIBasicSprite.Type.Sliced;
		G_SprList[2].flip = UIBasicSprite.Flip.Nothing;
		yield return YieldInstructionCache.WaitForFixedUpdate;
	}

	/// <summary>
	/// フェイス表示 浮き上がる動作 水没崖ステージ用
	/// </summary>
	/// <returns></returns>
	IEnumerator _StartSurfaceMoveOffsetSandHell()
	{
		NORVIRIX.Fade tmpfade = new NORVIRIX.Fade();
		float _f = G_MoveSPD;
		Coroutine cr2 = StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
		{
			// Fill 0→1 and offset -sizeH→0 advance together over G_MoveSPD seconds.
			G_SprList[2].fillAmount = NORVIRIX.Fade.Lerp(0f, 1f, _t, NORVIRIX.Easing.Linear);
			SetOffsetPos(NORVIRIX.Fade.Lerp(G_MoveST, G_MoveED, _t, NORVIRIX.Easing.Linear));
		}, _f));
		yield return cr2;
	}

	/// <summary>
	/// フェイス表示 浮き上がる動作 水没崖ステージ用
	/// </summary>
	public IEnumerator SetOffsetSinkMoveHellSwamp(float duration = 1.0f)
	{
		G_MoveST = Vector2.zero;
		// The depth is twice sizeH, double the sand version.
		G_MoveED = new Vector2(0, -(SeqBattle.GetChrStatus(G_ObjIndex).sizeH * 2));
		G_MoveSPD = duration;
		G_MoveFRM = 0.0f;
		// 画像を切った状態でスタート
		G_SprList[1].type = (UIBasicSprite.Type)UIBasicSprite.Type.Filled;
		G_SprList[1].fillAmount = 1f;
		G_SprList[1].fillDirection = UIBasicSprite.FillDirection.Vertical;
		G_SprList[1].invert = true;
		G_SprList[2].type = (UIBasicSprite.Type)UIBasicSprite.Type.Filled;
		G_SprList[2].fillAmount = 1f;
		G_SprList[2].fillDirection = UIBasicSprite.FillDirection.Vertical;
		G_SprList[2].invert = true;
		yield return StartCoroutine(_StartSinkMoveOffsetHellSwamp());
	}

	/// <summary>
	/// フェイス表示 浮き上がる動作 水没崖ステージ用
	/// </summary>
	/// <returns></returns>
	IEnumerator _StartSinkMoveOffsetHellSwamp()
	{
		// The offset fade of 1.52 s starts without being awaited, while sprite 2 fills from 1 to
		// 0.52 over 0.52 s.
		float duration = 1.0f;
		// 子供は潜りが速い→沈みが停止
		StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
		{
			SetOffsetPos(NORVIRIX.Fade.Lerp(G_MoveST, G_MoveED, _t, NORVIRIX.Easing.Linear));
		}, duration + 0.52f));

		yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
		{
			G_SprList[2].fillAmount = NORVIRIX.Fade.Lerp(1f, 0.52f, _t, NORVIRIX.Easing.Linear);
		}, 0.52f));

		// 埋設部を消して、大人を隠す→子供が消える→沈み停止→沈むエフェクトのみ停止
		G_SprList[2].fillAmount = 0;

		Coroutine cr2 = StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
		{
			G_SprList[1].fillAmount = NORVIRIX.Fade.Lerp(1f, 0f, _t, NORVIRIX.Easing.Linear);
		}, duration));

		// The loop waits in fixed-update steps until sprite 1's fill is at or below
		// DH_SCA_1STDOWN. Sprite 2 is then zeroed again before the fade finishes.
		while (G_SprList[1].fillAmount > DH_SCA_1STDOWN)
		{
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		G_SprList[2].fillAmount = 0;
		yield return cr2;
	}

	/// <summary>
	/// Restores at once: both fills full, offset zero, sprites Sliced with flip cleared.
	/// </summary>
	public void SetOffsetSurfaceMoveHellSwamp()
	{
		G_SprList[1].fillAmount = 1f;
		G_SprList[2].fillAmount = 1f;
		SetOffsetPos(Vector3.zero);
		//島サーフェスの方が高くなる育の防止、露出させきっていない子供部分を隠すための・・・子供さんです
		G_SprList[1].type = UIBasicSprite.Type.Sliced;
		G_SprList[1].flip = UIBasicSprite.Flip.Nothing;
		G_SprList[2].type = UIBasicSprite.Type.Sliced;
		G_SprList[2].flip = UIBasicSprite.Flip.Nothing;
	}

	/// <summary>
	/// サンダービートヘッド埋没状態
	/// </summary>
	public void ThunderBeatHeadSinkOn()
	{
		// Sprite 1 is filled to 0.2 and sprite 2 to DH_SCA_1STDOWN, vertical and not inverted.
		// Among the shown methods, only the Sliced resets undo this.
		G_SprList[1].type = (UIBasicSprite.Type)UIBasicSprite.Type.Filled;
		G_SprList[1].fillAmount = 0.2f;
		G_SprList[1].fillDirection = UIBasicSprite.FillDirection.Vertical;
		G_SprList[1].invert = false;

		G_SprList[2].type = (UIBasicSprite.Type)UIBasicSprite.Type.Filled;
		G_SprList[2].fillAmount = DH_SCA_1STDOWN;
		G_SprList[2].fillDirection = UIBasicSprite.FillDirection.Vertical;
		G_SprList[2].invert = false;
	}
}
