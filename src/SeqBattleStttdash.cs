/*
 * Adds special-skill sequences to the battle scene, each driven as a coroutine that moves
 * characters, plays sound and effects, applies damage and finally sets the phase to TURNEND.
 * Public Phase...Start methods read the swipe vector G_VectST/G_VectED into a skill direction on
 * the acting character (G_Ring.G_PhaseID, copied into G_SklUseID) and then start the matching
 * coroutine. The phantom canon sequence also reads the struck target from G_SklHitID. The
 * eyeball-skill methods share md_damage_sum: the start resets it, the per-hit method adds to it,
 * and the end phase passes it to spMobAnaStart. The fire-feather skill finds its targets by
 * geometry rather than by a preselected target.
 */
using Beltelio;
using NORVIRIX;
using System.Collections;
using System.Collections.Generic;
using System;

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 特技シーン
/// </summary>
public partial class SeqBattle : UIBase
{
	/// <summary>
	/// Single-target sequence. The attacker jumps onto the target, both crouch, then both rise.
	/// After a cut-in they rise higher, and the target falls back flipped and takes the hit. The
	/// attacker then lands, and the target is stood up again if it survived.
	/// </summary>
	private IEnumerator _PhaseSP_PHANTOMCANON()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		Coroutine[] retwk = new Coroutine[2];
		ChrBall		EnBall			= G_ChrBall[G_SklHitID];
		ChrBall		MyBall			= G_ChrBall[G_Ring.G_PhaseID];
		ChrStatus	EnSts			= G_Ring.ChrList[G_SklHitID];
		ChrStatus	MySts			= G_Ring.ChrList[G_Ring.G_PhaseID];
		// The weak-hit result is taken once, before any motion, and reused both for the damage
		// value here and for the hit effect later, so the two always agree.
		bool		tmpweak			= ChkHitWeak(G_SklHitID, G_SklUseID, -1, true);
		int			skldmg			= GetSkillDamageWeakCheck(G_SklHitID, tmpweak);
		//対象選択の矢印非表示
		_SetSingleTargetAimOFF();
		// These characters are excluded when the other effects are hidden; the same list is passed
		// with true again near the end to show them.
		AnotherEffectsDispOnOff(false, new List<int>() { G_SklHitID, G_SklUseID }, true);
		Vector3		enpos			= EnSts.nowpos;
		Vector3		mypos			= MySts.nowpos;

		//前ズレ処理
		Vector3 _sklhit_frontpos = new Vector3(enpos.x, enpos.y - 45.0f, EnSts.nowpos.z);
		// Over 0.1s the target slides 45 units down from its captured position, running alongside
		// the attacker's jump; it is awaited only after the jump finishes.
		Coroutine cr = StartCoroutine(Fade.FloatFade((_t) =>
		{
			EnSts.setNowPos(Fade.Lerp(enpos, _sklhit_frontpos, _t, Easing.Linear), false);   //足跡ずらしちゃだめよ
		}, 0.1f));

		// The loop below polls each fixed update until the ball reports CONF_READY, which is how
		// the end of the jump is detected.
		MyBall.SetCommonJump(mypos, enpos, 160.0f, 4.0f);										//攻撃側移動
		while(MyBall.GetConf() != ChrBall.CONF_STS.CONF_READY)
		{
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}

		yield return cr;

		MySts.setStatusFlag(ChrStatus.CHR_USESTS_EXPRI);
		
		//敵位置・自分位置 更新
		enpos = EnSts.nowpos;
		// Positions are re-read because the slide and the jump have changed them since they were
		// first captured.
		mypos = MySts.nowpos;

		//保持しているアイドルをOFFしておく
		MyBall.ChgChrIdleOFF();
		EnBall.ChgChrIdleOFF();

		//カメラの移動状態保持（沈みこんでも戻らないように）
		Vector3 _nowEnPos = EnSts.nowpos;

		//攻撃側の沈みこみ
		retwk[0] = StartCoroutine(Fade.FloatFade((_t) =>
		{
			MyBall.SetBodyScale(new Vector2(1.0f, Fade.Lerp(1.0f, 0.75f, _t, Easing.QuadOut)));
		}, 0.15f));

		//カメラの追従用に沈みこみで移動
		retwk[1] = StartCoroutine(Fade.FloatFade((_t) =>
		{
			// Both characters are lowered together by up to 17 units from fixed snapshots (mypos,
			// _nowEnPos). The rise below subtracts 17 back to 0 from the same snapshots, so each
			// ends exactly where it started.
			MySts.setNowPos(new Vector3(mypos.x, mypos.y - Fade.Lerp(0.0f, 17.0f, _t, Easing.QuadOut), mypos.z), false);
			EnSts.setNowPos(new Vector3(_nowEnPos.x, _nowEnPos.y - Fade.Lerp(0.0f, 17.0f, _t, Easing.QuadOut), _nowEnPos.z), false);   //足跡ずらしちゃだめよ
		}, 0.15f));

		// Waits for both the squash and the crouch move; they run in parallel and either may
		// finish first.
		foreach (Coroutine cr2 in retwk)
		{
			yield return cr2;
		}

		//攻撃側沈みこみ戻し
		retwk[0] = StartCoroutine(Fade.FloatFade((_t) =>
		{
			MyBall.SetBodyScale(new Vector2(1.0f, Fade.Lerp(0.75f, 1.0f, _t, Easing.QuadOut)));
		}, 0.15f));

		//カメラの追従用に沈みこみで移動
		//攻撃側戻り
		retwk[1] = StartCoroutine(Fade.FloatFade((_t) =>
		{
			MySts.setNowPos(new Vector3(mypos.x, mypos.y - Fade.Lerp(17.0f, 0.0f, _t, Easing.QuadIn), mypos.z), false);
			EnSts.setNowPos(new Vector3(_nowEnPos.x, _nowEnPos.y - Fade.Lerp(17.0f, 0.0f, _t, Easing.QuadIn), _nowEnPos.z), false);   //足跡ずらしちゃだめよ
		}, 0.15f));

		foreach (Coroutine cr2 in retwk)
		{
			yield return cr2;
		}

		//保持しているアイドルをOFFしておく
		EnBall.ChgChrIdleOFF();

		const float S_JUMPHIGH = 50.0f;

		// Jump offset measured from the target's current y, so the peak lands at the same absolute
		// height, 85 plus PHANTOM_JUMP_MOVE, whatever the start. Example: a target at y = 20 gives
		// 65 + PHANTOM_JUMP_MOVE. S_JUMPHIGH adds 50 more for the second rise.
		float	md_jump_add_Y	= 85.0f - _nowEnPos.y + PHANTOM_JUMP_MOVE;

		Vector2 _stpos1			= new Vector2(0, 0);
		Vector2 _edpos1			= new Vector2(0, md_jump_add_Y);

		SoundManagerUI.Instance.PlaySE(SeId.SE_58, 1.0f);

		//行動キャラ怪盗ジャンプワーク
		MyBall.ChgChrIdleOFF();
		// Attacker and target are given the same offset path, so they rise side by side.
		MyBall.SetOffsetMove(_stpos1, _edpos1, 4.0f);
		if (ChkMyClientEnemy(G_SklUseID) == true)
		{
			G_ChrLife[G_SklUseID].SetGuageDispOFF();
		}
		StartCoroutine(MyBall.ShadowScaleOut(0.1f));

		//泉キャラ回避ジャンプワーク
		EnBall.ChgChrIdleOFF();
		EnBall.SetOffsetMove(_stpos1, _edpos1, 4.0f);
		if (ChkMyClientEnemy(G_SklHitID) == true)
		{
			G_ChrLife[G_SklHitID].SetGuageDispOFF();
		}

		StartCoroutine(EnBall.ShadowScaleOut(0.1f));

		EnBall.ChgChrIdleOFF();

		//追従対象
		float _camera_pos_x = mypos.x;
		// Camera x is clamped to the range JRS_TRNS_INIT_TY to 150; for example, an attacker at x
		// = 180 puts the camera at 150.
		if (_camera_pos_x > 150.0f)
		{
			_camera_pos_x = 150.0f;
		}
		else if (_camera_pos_x < JRS_TRNS_INIT_TY)
		{
			_camera_pos_x = JRS_TRNS_INIT_TY;
		}

		RingCamera.ZoomInFree(_camera_pos_x, 150.0f, 0.15f);

		while(MyBall.GetConf() != ChrBall.CONF_STS.CONF_READY
			  && EnBall.GetConf() != ChrBall.CONF_STS.CONF_READY)
		{
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}

		// The target is turned upside down before the cut-in; this pose is held through the fall
		// and unwound when the target stands up again.
		EnBall.SetOffsetRotZ(180.0f, true);

		// _StartCutin is retried each fixed update until it returns true, and only then is the end
		// of the cut-in awaited.
		while(!_StartCutin(0, true))
		{
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}

		while(!_WaitCutinEnd())
		{
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}

		_stpos1			= new Vector2(0, md_jump_add_Y);
		_edpos1			= new Vector2(0, md_jump_add_Y + S_JUMPHIGH);

		MyBall.SetOffsetMove(_stpos1, _edpos1, 6.0f);
		EnBall.SetOffsetMove(_stpos1, _edpos1, 6.0f);

		while(MyBall.GetConf() != ChrBall.CONF_STS.CONF_READY
			  && EnBall.GetConf() != ChrBall.CONF_STS.CONF_READY)
		{
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}

		// The fall runs from the peak back to zero offset. _stpos1 and _edpos1 keep these values,
		// and the attacker's own descent further down reuses them, so it falls from the same peak.
		_stpos1			= new Vector2(0, md_jump_add_Y + S_JUMPHIGH);
		_edpos1			= new Vector2(0, 0.0f);

		//泉キャラ回避ジャンプ下降
		retwk[0] = StartCoroutine(Fade.FloatFade((_t) =>
		{
			// While falling, the target's height is scaled by a LerpWave between 1.0 and
			// PHANTOM_FALL_SCALE over 0.1s.
			EnBall.SetBodyScale(new Vector2(1.0f, NikuMath.LerpWave(1.0f, PHANTOM_FALL_SCALE, _t, NikuMath.EASINGWAVE.LinearWave)));
		}
		, 0.1f));

		EnBall.SetOffsetMove(_stpos1, _edpos1, 5.0f);
		StartCoroutine(EnBall.ShadowScaleIn(0.1f));
		RingCamera.ZoomOUT(0.25f);

		while(EnBall.GetConf() != ChrBall.CONF_STS.CONF_READY)
		{
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}

		//落下激突エフェクト
		yield return retwk[0];
		EnBall.ChgChrIdleOFF();
		// A 0.15s pause after landing, before the screen bounce and the crack prop are placed at
		// the target's landed position.
		yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.15f);
		G_BoundEffect.SetBoundEx(40.0f, 0.5f, false, 15);
		GimicManager.Instance.SetGimicPrefab(EnSts.nowpos.x, EnSts.nowpos.y, GimicManager.GIMIC_OBJ_ID.CRACK, 5.0f);

		SoundManagerUI.Instance.PlaySE(SeId.SE_29, 1.0f);
		//必中オノマトペ
		_StartSkillOnomatopoeia(G_SklHitID, JRS_ATKSTAND1_X, JRS_RCVSTAND_X, true);

		// The damage pose is set here; it is replaced by WAIT further down only if the target is
		// still alive and present.
		SetCharaPat(G_SklHitID, NIKU_ENUMS.DISPPAT.DMAGE);

		//攻撃で動く分 先に動かしときます
		retwk[0] = StartCoroutine(Fade.FloatFade((_t) =>
		{
			EnBall.SetBodyScale(new Vector2(1.0f, Fade.Lerp(1.0f, 0.75f, _t, Easing.QuadOut)));
		}
		, 0.1f));

		// The impact drop is applied before damage is shown; it is measured from enpos, which was
		// last captured after the first jump.
		retwk[1] = StartCoroutine(Fade.FloatFade((_t) =>
		{
			EnSts.setNowPos(new Vector3(enpos.x, enpos.y - Fade.Lerp(0.0f, 17.0f, _t, Easing.QuadOut), enpos.z), false);   //足跡ずらしちゃだめよ
		}
		, 0.1f));

		foreach (Coroutine cr2 in retwk)
		{
			yield return cr2;
		}

		_SetSkillHitEffect(G_Ring.G_PhaseID, G_SklHitID
						   , (Vector2)EnSts.nowpos
						   , 0.25f
						   , false
						   , tmpweak
						   , G_Ring.ChrList[G_Ring.G_PhaseID]);

		//対象がキャラクター族であるなら
		if (ChkMyClientEnemy(G_SklHitID) == true)
		{
			G_ChrLife[G_SklHitID].SetGuageDispON();
		}

		int	 _damage	= (int)ACTUAL_SP_UpdateDmage(G_SklHitID, G_SklUseID, skldmg);	//ステージダメージと全体ダメージバフのみ計算

		// The damage is shown using the value already returned by ACTUAL_SP_UpdateDmage, so the
		// number displayed matches what was applied.
		SetHitDmagePos(G_SklHitID, G_SklUseID, _damage);

		int _EnHp		= EnSts.getHitpoint();
		// enpos is re-read after the impact drop, so the recovery wave below is measured from the
		// lowered position.
		enpos			= EnSts.nowpos;

		//体力が残っている場合
		if (_EnHp > 0)
		{
			//揺らして立たせる
			yield return StartCoroutine(Fade.FloatFade((_t) =>
			{
				EnBall.SetBodyScale(new Vector2(1.0f, Fade.Lerp(0.75f, 1.0f, _t, Easing.Linear)));
				EnSts.setNowPos(new Vector3(EnSts.nowpos.x, NikuMath.LerpWave(enpos.y - 17.0f, enpos.y + 15.0f, _t, NikuMath.EASINGWAVE.LinearWave)), false);
                
				//泉スタダ返り
                if (EnSts.nowpos.x <= 0.0f)
                {
					// The target's rotation unwinds from 180° to KMO_TURN_ROT when it stands at x
					// ≤ 0, and to 90° otherwise.
					EnBall.SetOffsetRotZ(Fade.Lerp(180.0f, KMO_TURN_ROT, _t, Easing.Linear), false);
                }
                else
                {
					EnBall.SetOffsetRotZ(Fade.Lerp(180.0f, 90.0f, _t, Easing.Linear), false);
                }
			}, 0.3f));
		}

		//攻撃側立ち戻り
		MyBall.SetOffsetMove(_stpos1, _edpos1, 4.0f);
		StartCoroutine(MyBall.ShadowScaleIn(0.1f));
		// The attacker's idle animation is switched back on only after its landing reports
		// CONF_READY.
		while (MyBall.GetConf() != ChrBall.CONF_STS.CONF_READY)
		{
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		MyBall.ChgChrIdleON();

		// The target's pose and idle are reset only when all three checks pass; otherwise the
		// damage pose and upside-down rotation stay as they are.
		if ((EnSts.chkAliveChara(false))
			&& (!EnSts.chkDeadChara(false))
			&& (!EnSts.chkLeaveChara())
			)
		{
			//防御側は戻ってくる。
			EnBall.SetOffsetRotZ(0.0f, false);
			SetCharaPat(G_SklHitID, NIKU_ENUMS.DISPPAT.WAIT);

			EnBall.ChgChrIdleON();
		}

		yield return StartCoroutine(spMobAnaStart(_damage));

        for (int ii = 0; ii < 20; ii++)
        {
			// The move speed of the first 20 ring characters is set to zero before the turn ends.
			G_Ring.ChrList[ii].setMoveSpd(0);
        }

		AnotherEffectsDispOnOff(true, new List<int>() { G_SklHitID, G_SklUseID }, true);

		yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.15f);
		
		// Reached only after the 0.15s wait, so the restored effects are visible before the turn
		// changes.
		SetPhaseSts(SeqBattle.PHASE_STS.TURNEND);
	}


	/// <summary>
	/// 釘宮パルス、ベルリンライニング 必中用のフェーズ開始
	/// </summary>
	public void PhaseWBerlinStart()
	{
		_PhaseWBerlinStart();
	}

	public void WBerlinSkillArrow(bool _firstFlag)
	{
		// The fixed value 120 is passed as the second argument to _InputAreaRank, together with
		// the caller's first-input flag.
		_InputAreaRank(_firstFlag, 120.0f);
	}

	/// <summary>
	/// 釘宮パルス、ベルリンライニング 必中用のフェーズ開始
	/// </summary>
	private void _PhaseWBerlinStart()
	{
		// The acting character's rotation and pose are reset before the skill state is built.
		G_ChrBall[G_Ring.G_PhaseID].SetOffsetRotZ(0.0f, false);
		SetCharaPat(G_Ring.G_PhaseID, NIKU_ENUMS.DISPPAT.WAIT);

		G_SklUseID = G_Ring.G_PhaseID;
		StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VSALL);

		Vector2	tmppos1		= new Vector2(G_VectED.x, G_VectED.y);
		// The direction runs from G_VectED to G_VectST. If both points are equal, the angle would
		// be undefined, so y is nudged by −1 to give a defined direction.
		Vector2	tmppos2		= new Vector2(G_VectST.x, G_VectST.y);
		// 同じ位置にタッチしていないか 同じ位置のとき 方向を強制的に前方向に変える
		if ((tmppos2.x - tmppos1.x) == 0.0f 
			&& (tmppos2.y - tmppos1.y) == 0.0f )
		{
			tmppos2.y -= 1.0f;
		}
        ChrStatus _MyChrSts			= G_Ring.ChrList[G_Ring.G_PhaseID];
		_MyChrSts.setSklDir(NikuMath.GetPoint2Ang(tmppos1, tmppos2));
		_MyChrSts.setSklPow(1.0);

		// The move direction is set 90° off the skill direction and read from the value just
		// stored.
		_MyChrSts.setMoveDir(_MyChrSts.getSklDir() + 90.0f);

		// The phase is set to SKLEXECWAIT before the skill coroutine starts, so the coroutine
		// begins in the execute-wait phase.
		SetPhaseSts(SeqBattle.PHASE_STS.SKLEXECWAIT);

		StartCoroutine(spSkill_204_208_216_ns(null));
	}

	#region 目玉さま

	/// <summary>
	/// "目玉様の"　の処理開始
	/// </summary>
	public void PhaseMokutesumaStart()
	{
		_PhaseMokutesumaStart();
	}

	/// <summary>
	/// "目玉様の"　の処理開始
	/// </summary>
	private void _PhaseMokutesumaStart()
	{
		G_SklUseID						= G_Ring.G_PhaseID;
		ChrStatus	MySts				= G_Ring.ChrList[G_SklUseID];
		ChrLife		MyLif				= G_ChrLife[G_SklUseID];

		// Resets the total that each call to _MokutesumarHitDamage adds to; _MokutesumaEndPhase
		// passes it to spMobAnaStart.
		md_damage_sum					= 0;

		Vector2	tmppos1					= new Vector2(G_VectED.x, G_VectED.y);
		// Same handling of equal points as in the other start methods: a zero-length swipe is
		// nudged to a downward offset of 1.
		Vector2	tmppos2					= new Vector2(G_VectST.x, G_VectST.y);
		// 同じ位置にタッチしていないか 同じ位置のとき 方向を強制的に前方向に変える
		if ((tmppos2.x - tmppos1.x) == 0.0f 
			&& (tmppos2.y - tmppos1.y) == 0.0f )
		{
			tmppos2.y -= 1.0f;
		}
		MySts.setSklDir(NikuMath.GetPoint2Ang(tmppos1, tmppos2));
		MySts.setSklPow(1.0);

		if (ChkMyClientEnemy(G_SklUseID) == true)
		{
			MyLif.SetGuageDispOFF();
		}

		// Unlike the other start methods here, this one sets no phase itself before starting its
		// coroutine.
		StartCoroutine(__FireRayBoss_SuperFire());
	}

	private IEnumerator _MokutesumaEndPhase()
	{
		//処理終了待ち
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// Other effects are shown again for the acting character only.
		AnotherEffectsDispOnOff(true, new List<int>() { G_Ring.G_PhaseID }, false);

		//再生中のSEを止める
		Beltelio.Singleton<SoundManagerUI>.Instance.StopLoopSE();

		//爆弾画像削除
		if (_bomb_efec != null)
		{
			// Each effect object is destroyed only if it is still present, and the field is
			// cleared so a later pass does not destroy it again.
			Destroy(_bomb_efec);
			_bomb_efec = null;
		}
		if (_firetail_efec != null)
		{
			Destroy(_firetail_efec);
			_firetail_efec = null;
		}

		yield return StartCoroutine(spMobAnaStart(md_damage_sum));

		//死亡演出を待つ
        bool tmpdead_f = false;
        // Each fixed update, all 20 balls are scanned. The scan stops at the first ball in a
        // blink, fade or bound death state, and the loop exits only when a full scan finds none.
        while(tmpdead_f == false)
		{
			for(int ii = 0; ii < 20; ii++)
			{
				if(G_ChrBall[ii].GetConf() == ChrBall.CONF_STS.CONF_DEADBLINK
				   || G_ChrBall[ii].GetConf() == ChrBall.CONF_STS.CONF_DEADFADE
				   || G_ChrBall[ii].GetConf() == ChrBall.CONF_STS.CONF_DEADBOUND)
                {
                    tmpdead_f           = false;
                    break;
                }
                else
                {
                    tmpdead_f           = true;
                }
			}
            yield return YieldInstructionCache.WaitForFixedUpdate;
		}

		int wait_time = 0;
		// Waits for the boss KO animation flag to clear, but for at most about 500 fixed updates,
		// so the turn still ends if the flag stays set.
		while(G_BossKoAnimeFlag)
		{
			++wait_time;
			if(wait_time > 500)
			{
				break;
			}
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}

		SetPhaseSts(SeqBattle.PHASE_STS.TURNEND);
	}

	private void _MokutesumarHitDamage(int _myid, int _hitid, bool _IgnoreKnockBack = false)
	{
		ChrStatus   MyChrSts	= G_Ring.ChrList[_myid];
		ChrStatus   HitChrSts	= G_Ring.ChrList[_hitid];

		bool _pierce_flag = false;
		//武器種類がキリなら
		if(RingCashManager.GetAttackType(_myid, MyChrSts.isBreakOn) == AttackType.Pierce)
		{
			_pierce_flag	= true;
			SoundManagerUI.Instance.PlaySE(SeId.SE_21, 1.0f);
		}
		else
		{
			_pierce_flag	= false;
			SoundManagerUI.Instance.PlaySE(SeId.SE_20, 1.0f);
		}

		int		_dmage			= MyChrSts.getAtkPow();

		//ダメージ判定
		bool _weaktype_flag = false;
		//弱点チェック
		if(ChkHitWeak(_hitid, _myid, -1, true) == true)
		{
			//弱点エフェクト
			_weaktype_flag		= true;
			// On a weak hit the attack power is multiplied by the attacker's weak-hit rate. For
			// example, power 1000 with a rate of 1.5 gives 1500.
			_dmage				= (int)NikuMath.MulIntFloat(_dmage, GetWeakHitDamageRate(_myid));
		}

		//有利不利ダメージ
		bool	_myplayerbreak_f	= MyChrSts.isBreakOn;
		bool	_enemyplayerbreak_f	= HitChrSts.isBreakOn;

		float	power				= StageDataManager.Instance.GetAttributeRate(_myid, _hitid, _myplayerbreak_f, _enemyplayerbreak_f);
		// Any attribute rate above 1.0 doubles the damage, whatever the exact rate; rates of 1.0
		// or less leave it unchanged. Continuing the example, 1500 becomes 3000.
		if(power > 1.0f)
		{
			_dmage			= _dmage * 2;
		}

		// The hit effect appears at the midpoint between attacker and target.
		Vector2	efcpos		= NikuMath.GetMedPoint(MyChrSts.nowpos2, HitChrSts.nowpos2);   //エフェクトの出現座標（Ball座標）

		//ダメージエフェクト
		_SetSkillHitEffect(_myid, _hitid, efcpos, 0.2f, _pierce_flag, _weaktype_flag, MyChrSts);
			
		//対象がキャラクター族であるなら
		//ダメージ位置等
		int	 _realdmg  = (int)ACTUAL_SP_UpdateDmage(_hitid, _myid, _dmage, 1);	//ステージダメージと全体ダメージバフのみ計算

		md_damage_sum += _realdmg;

		SetHitDmagePos(_hitid, _myid, _realdmg);

		//ノックバック
		if(_IgnoreKnockBack == false)
		{
			// Knockback is skipped when the caller passes _IgnoreKnockBack = true; damage is still
			// applied and added to the total.
			G_ChrBall[_hitid].SetKnockBack();
		}
	}
	#endregion


	#region 怪盗ファントム


	/// <summary>
	/// 新怪盗ファントム　の決め処理開始
	/// </summary>
	public void PhaseGoukaurinStart()
	{
		_PhaseGoukaurinStart();
	}

	/// <summary>
	/// 新怪盗ファントム　の決め処理開始
	/// </summary>
	private void _PhaseGoukaurinStart()
	{
		G_ChrBall[G_Ring.G_PhaseID].SetOffsetRotZ(0.0f, false);
		SetCharaPat(G_Ring.G_PhaseID, NIKU_ENUMS.DISPPAT.WAIT);
		
        G_SklUseID	= G_Ring.G_PhaseID;
        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VSALL);
        
        //スキル使用方向を登録
        Vector2		tmppos1		= new Vector2(G_VectED.x, G_VectED.y);
        Vector2		tmppos2		= new Vector2(G_VectST.x, G_VectST.y);
        // 同じ位置にタッチしていないか 同じ位置のとき 方向を強制的に前方向に変える
        if ((tmppos2.x - tmppos1.x) == 0.0f && (tmppos2.y - tmppos1.y) == 0.0f )
        {
            tmppos2.y -= 1.0f;
        }
		// The swipe direction is stored on the acting character; the coroutine reads it back
		// through G_SklUseID, which is set to the same ID above.
		G_Ring.ChrList[G_Ring.G_PhaseID].setSklDir(NikuMath.GetPoint2Ang(tmppos1, tmppos2));
		G_Ring.ChrList[G_Ring.G_PhaseID].setSklPow(1.0);
		
		SetPhaseSts(SeqBattle.PHASE_STS.SKLEXECWAIT);
		
		StartCoroutine(_PhaseSP_Goukaurin());
	}

    /// <summary>
    /// 新怪盗ファントム　の処理
    /// </summary>
    private IEnumerator _PhaseSP_Goukaurin()
    {
		//特撃攻撃範囲
		float		_hitarea			= 0.0f;
		int			alldmg				= 0;
		ChrStatus   MySts				= G_Ring.ChrList[G_SklUseID];
		ChrBall		MyBall				= G_ChrBall[G_SklUseID];

		yield return YieldInstructionCache.WaitForFixedUpdate;

		MyBall.ChgChrIdleOFF();

		// The effect sprite is rotated 90° from the skill direction; a negative angle has
		// SD_ROT_RETURNJUMP added to it.
		float _effect_angle = (float)MySts.getSklDir() + 90.0f;
		if(_effect_angle < 0.0f) _effect_angle += SD_ROT_RETURNJUMP;

		GameObject tmpgo = null;
		tmpgo = ParticleEffect.Instance.SetEffect(MySts.nowpos.x, MySts.nowpos.y, MyBall.BallWidget, ParticleEffect.EFCNO.CNT, false, 0.0f, null, 1);
		tmpgo.transform.localRotation = Quaternion.Euler(0.0f, 0.0f, _effect_angle);
		GoukaurinAnimation _anim_efc = tmpgo.GetComponent<GoukaurinAnimation>();
		int _rank = StageDataManager.Instance.GetCharaSkillRank1(G_SklUseID);
		// The rank animation plays only if the spawned object has a GoukaurinAnimation and the
		// rank is a key in _goukarin_attack_area.
		if (_anim_efc && _goukarin_attack_area.ContainsKey(_rank))
		{
			_anim_efc.AnimationPlay(_rank);
		}

		SoundManagerUI.Instance.PlaySE(SeId.SE_45, 1f);
		SoundManagerUI.Instance.PlaySE(SeId.SE_45, 1f);

		// The two fixed waits separate the feather and bomb sound cues before the impact sound and
		// shake.
		yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, GOUKARIN_FIRE_FEATHER_WAIT_TIME);

		SoundManagerUI.Instance.PlaySE(SeId.SE_44, 1f);
		SoundManagerUI.Instance.PlaySE(SeId.SE_44, 1f);
		yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, GOUKARIN_BOMB_WAIT_TIME);

		SoundManagerUI.Instance.PlaySE(SeId.SE_28, 1.0f);

		//必中オノマトペ
		_StartSkillOnomatopoeia(G_SklUseID, 100.0f, 120.0f);

		//ちょっと画面が揺れる
		G_BoundEffect.SetBoundEx(40.0f, 0.2f, false, 15);

		yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.5f);

		if (tmpgo != null)
		{
			Destroy(tmpgo);
			tmpgo = null;
		}

		//大型AS開始

		//キャラクター位置
		Vector2	_st				= new Vector2(G_Ring.ChrList[G_Ring.G_PhaseID].nowpos.x,
											  G_Ring.ChrList[G_Ring.G_PhaseID].nowpos.y);
		// The skill angle is normalised to 0–360, then the left and right edges are set at ±15°
		// and mapped into the range −180 to 180. Example: −170 becomes 190, so the left edge is
		// 205, giving −155, and the right edge is 175.
		double	_angC			= G_Ring.ChrList[G_Ring.G_PhaseID].getSklDir();
		double	_angL			= 0.0;
		double	_angR			= 0.0;

		//特撃方向角度補正（０～３６０にしとく位置補正）
		if(_angC < 0.0)
		{
			_angC			+= 360.0;
		}

		//判定左の角度
		_angL				= _angC + 15.0;
		_angL				%= 360.0;

		//判定右の角度
		_angR				= _angC - 15.0;
		_angR				%= 360.0;

		//180°より大きかったら、マイナスに捻る（タッチ位置判定は、-180掛る～180°の範囲で判定しているため）
		if(_angL > 180.0)
		{
			_angL			-= 360.0;
		}
		if(_angR > 180.0)
		{
			_angR			-= 360.0;
		}

		//判定座標用座標（左角度指定、右角度指定、センター角度指定）
		Vector2		_edL		= new Vector2((float)(AS_SHOT_RANGE * Math.Cos(_angL * Math.PI / 180.0)) + _st.x,
												(float)(AS_SHOT_RANGE * Math.Sin(_angL * Math.PI / 180.0)) + _st.y);
		Vector2		_edR		= new Vector2((float)(AS_SHOT_RANGE * Math.Cos(_angR * Math.PI / 180.0)) + _st.x,
												(float)(AS_SHOT_RANGE * Math.Sin(_angR * Math.PI / 180.0)) + _st.y);

		Vector2		_stV		= _st;
		// The centre line is turned 90° clockwise into a line through the caster that crosses the
		// skill direction. Its start is moved back and its end moved forward, each by
		// AS_SHOT_RANGE along that line.
		Vector2		_edV		= new Vector2((float)(AS_SHOT_RANGE * Math.Cos(_angC * Math.PI / 180.0)) + _stV.x,
											 (float)(AS_SHOT_RANGE * Math.Sin(_angC * Math.PI / 180.0)) + _stV.y);

		//特撃攻撃範囲を時計回りに９０度回転させて、矢印位置始点終点を再設定
		_edV				= _stV + NikuMath.GetAng2Vect(AS_SHOT_RANGE, NikuMath.GetPoint2Ang(_stV, _edV) - 90.0);

		//特撃攻撃範囲を時計回りに９０度回転させて、矢印位置始点終点を再設定
		double	_angV		= NikuMath.GetPoint2Ang(_stV, _edV);

		//移動分、始点を下げます(下というか 角度を反して進めます)
		_stV				= new Vector2((float)(-1.0 * AS_SHOT_RANGE * Math.Cos(_angV * Math.PI / 180.0)) + _stV.x,
										  (float)(-1.0 * AS_SHOT_RANGE * Math.Sin(_angV * Math.PI / 180.0)) + _stV.y);
		_edV				= new Vector2((float)(AS_SHOT_RANGE * Math.Cos(_angV * Math.PI / 180.0)) + _edV.x,
										  (float)(AS_SHOT_RANGE * Math.Sin(_angV * Math.PI / 180.0)) + _edV.y);


		//対象全ての調査をする
		if (_goukarin_attack_area.ContainsKey(_rank))
		{
			// If the rank has no entry, _hitarea stays 0, so the radius check below uses only the
			// target's own size.
			_hitarea = _goukarin_attack_area[_rank];
		}

		for(int ii = 0; ii < 20; ii++)
		{
			ChrStatus	EnSts		= G_Ring.ChrList[ii];
			if(EnSts.isTargetChr() == true)
			{
				//当たり判定用チェック(敵位置～自分位置で範囲内だったら)
				if(NikuMath.ChkHitPosition(MySts.nowpos.x, MySts.nowpos.y
											, EnSts.nowpos.x, EnSts.nowpos.y
											, _hitarea + EnSts.sizeH) == true)
				{
					Vector2	_chk				= new Vector2(EnSts.nowpos.x, EnSts.nowpos.y);

					//範囲外なら
					if (NikuMath.ChkSide(_chk, _stV, _edV) < 0)
					{
						continue;
					}

					// The left and right edge lines are moved outward by the target's sizeH before
					// the side tests, so a target only partly inside the 30° wedge still counts.
					Vector2		offsetR			= _ArrowParallelPos(_st, _edR, 0.0f, EnSts.sizeH);
					Vector2		offsetL			= _ArrowParallelPos(_st, _edL, 0.0f, EnSts.sizeH);
					Vector2		_stR			= _st + offsetR;
					Vector2		_stL			= _st - offsetL;
					
					_edL	= new Vector2((float)(AS_SHOT_RANGE * Math.Cos(_angL * Math.PI / 180.0)) + _stL.x,
											(float)(AS_SHOT_RANGE * Math.Sin(_angL * Math.PI / 180.0)) + _stL.y);
					
					_edR	= new Vector2((float)(AS_SHOT_RANGE * Math.Cos(_angR * Math.PI / 180.0)) + _stR.x,
											(float)(AS_SHOT_RANGE * Math.Sin(_angR * Math.PI / 180.0)) + _stR.y);

					if (NikuMath.ChkSide(_chk, _stL, _edL) > 0)
					{
						continue;
					}
					if (NikuMath.ChkSide(_chk, _stR, _edR) < 0)
					{
						continue;
					}

                    SoundManagerUI.Instance.PlaySE(SeId.SE_33, 1.0f);

					Vector2		efcpos				= G_Ring.ChrList[ii].nowpos2;
					// Each target's skill damage is looked up by its own index, so the damage can
					// differ from one target to the next.
					int			skldmg				= (int)GetSkillDmage(ii);

					//ダメージエフェクト
					_SetSkillHitEffect(G_Ring.G_PhaseID, ii, efcpos, 0.2f, false, false, MySts);

					//対象がキャラクター族であるなら
					int		dmage			= (int)ACTUAL_SP_UpdateDmage(ii, G_SklUseID, skldmg);

					SetHitDmagePos(ii, G_SklUseID, dmage);

					// The total of all hits is passed to spMobAnaStart after the scan.
					alldmg		+= dmage;

					//ノックバック
					G_ChrBall[ii].SetKnockBack();
				}
			}
		}
		
		//死亡演出を待つ
		yield return StartCoroutine(spMobAnaStart(alldmg));

		MyBall.ChgChrIdleON();

		SetPhaseSts(SeqBattle.PHASE_STS.TURNEND);
    }

	#endregion
	
	#region ハンバーグのu

	/// <summary>
	/// ハンバーグ、コンゴウくん 必中用のフェーズ開始
	/// </summary>
	public void PhaseSP_HAMBURG()
	{
		// Runs the hamburg skill sequence as a coroutine on this component.
		StartCoroutine(_PhaseSP_HAMBURG());
	}
	#endregion
}
