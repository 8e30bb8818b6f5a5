/*
 * Plays two special-skill animations as coroutines on the shared battle sequence, using the skill
 * user and target stored in G_SklUseID and G_SklHitID. The first skill pulls a character in and
 * throws it, then attaches an injector to the target: CoDamageRecoverStar sets draw order, moves
 * the user onto the target and spawns the effect, then runs the injection sequence that deals two
 * hits and changes HP through the recover helpers. Separate coroutines hold the throw, jump, drop
 * and crush steps and the cleanup that restores both characters, each animating through
 * Fade.FloatFade callbacks. The second skill runs setup, throw, shark attack, cut-in, fall and
 * exit in a fixed order, then forces the turn to end. Both skills clear SortFlag before setting
 * draw priorities by hand.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using NORVIRIX;
using Beltelio;

// ひきつける→ためる→ぶん投げる→はりついてHP回復
public partial class SeqBattle : UIBase
{
	#region ダメージと回復

	/// <summary>
	/// Runs the damage-and-recover part after a short pause: it puts the receiver in front, moves
	/// the user and spawns the attached effect, then plays the injection. Both callbacks fire only
	/// once every awaited coroutine has finished, so the caller gets its results after the whole
	/// animation.
	/// </summary>
	IEnumerator CoDamageRecoverStar(StarryNightShooterInfo param, Dictionary<string, GameObject> _tmpEffectObjDic, ChrStatus _mySts, ChrBall _myBall, ChrStatus _enSts, ChrBall _enBall, GameObject _chreffectObj, bool _tmpweak, int _skldmg, System.Action<List<GameObject>> _callback, System.Action<int> _callback2)
	{
		// 待機時間
		const float WaitTimeReady = 0.25f;
		yield return new WaitForSeconds(WaitTimeReady);

		List<GameObject> effectObjList = new List<GameObject>();
		int alldmg = 0;
		_enSts.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);

		// ソートを切る
		yield return StartCoroutine(_StarryNightShooter_ChangePriority(false, param));

		// ぶん投げatkidの移動
		yield return StartCoroutine(ChangeCharaStarryNightShooter(_tmpEffectObjDic, _mySts, _enSts, _enBall, (GameObject _t) =>
		{
			// ChangeCharaStarryNightShooter always calls back once with its spawned effect, so
			// element 0 exists when the injection step reads it.
			effectObjList.Add(_t);
		}));

		_enSts.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);

		// ダメージと回復演出
		yield return StartCoroutine(StarryNightShooterDamageAndRecover(param, _mySts, _myBall, _enSts, _enBall, _chreffectObj, effectObjList[0], _tmpweak, _skldmg, (int _t) =>
		{
			alldmg = _t;
		}));

		_callback(effectObjList);
		_callback2(alldmg);
	}

	// 自分に対して張り付くのでキャラ消す
	IEnumerator PackageCharaDispOffStar(ChrBall _enBall)
	{
		// Waits one fixed update and then 0.2 seconds, so the tilt begins after the user has moved
		// onto the target.
		yield return YieldInstructionCache.WaitForFixedUpdate;
		const float WaitTime = 0.2f;
		yield return new WaitForSeconds(WaitTime);

		yield return StartCoroutine(Fade.FloatFade((float _t) =>
		{
			// Tilts the ball linearly from 0 to 90 degrees over 0.075 seconds.
			_enBall.SetOffsetRotZ(Fade.Lerp(0f, 90f, _t, Easing.Linear), false);
		}, 0.075f, false));
		_enBall.BackFireStop();

		// Boss fire is hidden only when a boss is in use and the boss slot is the hit character.
		if(RingCashManager.ChkBossUse(-1, false) && RingCashManager.GetBossSlot() == G_SklHitID)
		{
			DispBossFire(G_SklHitID, false);
		}
	}

	// HP回復
	void PackageChrRecoverStar(ChrStatus _mySts)
	{
		// The HP amount is keyed by the skill user's rank. A rank missing from
		// MP_RECOVERHP_LIST_STAR changes no HP.
		int rank1 = StageDataManager.Instance.GetCharaSkillRank1(G_SklUseID);

		if (MP_RECOVERHP_LIST_STAR.ContainsKey(rank1))
		{
			// ボスがスキルをかけた場合回復ではなくダメージにする
			if (RingCashManager.GetBossSlot() == G_SklUseID)
			{
				// When the boss used the skill, the same table amount goes to the boss life update
				// rather than to a player.
				UpdateBOSSLife(MP_RECOVERHP_LIST_STAR[rank1], true);
			}
			// ひきつけたキャラが味方なら回復させる
			else if (!ChkCharaCom(G_SklUseID))
			{
				// A computer character that is not the boss falls through both branches and gets
				// no HP change.
				UpdatePlayerLife(MP_RECOVERHP_LIST_STAR[rank1], G_SklUseID, SeqBattle_LogConst.RecoverType.SpecialAttack, true);
			}
		}
	}

	// HP回復PvP
	void PackageChrRecoverStarPvP(ChrStatus _mySts)
	{
		// Same rank lookup as the non-PvP version. The two sides are told apart by team, not by
		// boss slot.
		int rank1 = StageDataManager.Instance.GetCharaSkillRank1(G_SklUseID);

		if (MP_RECOVERHP_LIST_STAR.ContainsKey(rank1))
		{
			// 相手チームがスキルをかけた場合は相手側のHPを更新する
			if (GetCharaTeam(G_SklUseID) != GetMyClientTeam())
			{
				// A user on the other client's team changes the enemy side's life; any user on
				// this client's team heals through the player path.
				UpdateEnemyLifePvP(MP_RECOVERHP_LIST_STAR[rank1], true);
			}
			// ひきつけたキャラが味方なら回復させる
			else
			{
				UpdatePlayerLife(MP_RECOVERHP_LIST_STAR[rank1], G_SklUseID, SeqBattle_LogConst.RecoverType.SpecialAttack, true);
			}
		}
	}

	#endregion ダメージと回復

	#region ぶん投げ

	// キャラぶん投げ
	// 張り付いている演出自体はステートで下ろす
	IEnumerator ChangeCharaStarryNightShooter(Dictionary<string, GameObject> _tmpEffectObjDic, ChrStatus _mySts, ChrStatus _enSts, ChrBall _enBall, System.Action<GameObject> callback)
	{
		// Stays null until the prefab is instantiated near the end, and callback receives it only
		// after that.
		GameObject effectObj = null;
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// ぶん投げatkidの移動
		_mySts.nowpos = _enSts.nowpos;

		// The user's position has just been set to the target's, so the target is tilted away and
		// its back fire stopped before the effect is attached.
		yield return StartCoroutine(PackageCharaDispOffStar(_enBall));

		// 更新を切る
		SortFlag = true;

		// Clears the same status flag bit on both characters.
		_mySts.clrStatusFlag(134217728ul);
		_enSts.clrStatusFlag(134217728ul);

		// The "StarryNightShooter" key must exist in the dictionary, or the indexer throws before
		// the callback runs.
		effectObj = Instantiate(_tmpEffectObjDic["StarryNightShooter"], Vector3.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject;
		// The effect is parented to the target's character base so it follows that character's
		// movement.
		effectObj.transform.parent = _enBall.G_TransChrBase;
		effectObj.transform.Identify();
		// NGUITools.SetLayer applies the layer to the effect and all its children, so they draw on
		// the same layer as the target.
		NGUITools.SetLayer(effectObj, _enBall.G_TransChrBase.gameObject.layer);
		effectObj.SetActive(true);

		callback(effectObj);
	}

	#endregion ぶん投げ

	#region ダメージと回復の演出

	// ダメージと回復演出
	IEnumerator StarryNightShooterDamageAndRecover(StarryNightShooterInfo param, ChrStatus _mySts, ChrBall _myBall, ChrStatus _enSts, ChrBall _enBall, GameObject _chreffectObj,  GameObject _StarryNightShootereffectObj, bool _tmpweak, int _skldmg, System.Action<int> callback)
	{
		// The user is hidden here because the injector effect now stands in for it. The boss-fire
		// check tests the user id, while the tilt coroutine tests the hit id.
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// ひきつけたキャラを消す
		_myBall.SetCharaDispOFF();
		_myBall.BackFireStop();

		if(RingCashManager.ChkBossUse(-1, false) && RingCashManager.GetBossSlot() == G_SklUseID)
		{
			DispBossFire(G_SklUseID, false);
		}

		_chreffectObj.SetActive(true);
		// Both transforms are found by name under the first child of _chreffectObj. If that
		// hierarchy changes, these lookups return null and the later position updates fail.
		Transform injectionBody = _chreffectObj.transform.GetChild(0).FindChild("PanelEffect/SpriteBody");
		Transform injectionNeedle = injectionBody.GetChild(0);

		Transform healEffect = _chreffectObj.transform.GetChild(0).FindChild("HealEffect");

		// The injector stays still for 0.5 seconds before it moves.
		yield return new WaitForSeconds(0.5f);

		// 注射
		yield return StartCoroutine(Fade.FloatFade((float _t) =>
		{
			// 注射移動
			float posY = Fade.Lerp(SD_HIT_PHOTOSIZE, -2f, _t, Easing.CubicOut);
			// Drops the injector body from SD_HIT_PHOTOSIZE to -2 over 0.1 seconds with cubic
			// ease-out. The damage pose is reapplied on every frame of the fade.
			injectionBody.SetLocalPositionY(posY);
			_enSts.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
		}, 0.1f, false));

		// 振動させる
		const float vibrateLate = 1.5f;
		// The vibration value 1.5 is passed again for the second hit.
		_enBall.SetCharaVibe(vibrateLate);

		// ダメージを与える
		int skillDamage = GetSkillDamageWeakCheck(G_SklHitID, param.HitWeakFlag);
		// The first of two hits; each recomputes the skill damage with the weak-point flag before
		// applying it.
		int allDmg = (int)BKUP_SP_UpdateDmage(param.rcvId, param.atkId, skillDamage, 5, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);

		// ダメージ表示
		SetHitDmagePos(param.rcvId, param.atkId, allDmg, false, false, true);
		// The life gauge's damage animation is hidden after each hit, so only the shown number
		// marks the hit.
		_enSts.chrLife.HideDamageAnime();

		// ヒットエフェクト
		_SetSkillHitEffectStar(G_SklUseID, G_SklHitID, _enSts.nowpos2, 0.2f, false, _tmpweak, _mySts);

		// サウンド
		SoundManagerUI.Instance.PlaySE(SeId.SE_25);

		// そのまましばらく待つ
		yield return new WaitForSeconds(0.9f);
		// The first vibration is cleared after 0.9 seconds, and 0.5 seconds later the second hit
		// starts.
		_enBall.ClrCharaVibe();

		// ちょっと待つ
		yield return new WaitForSeconds(0.5f);

		// ヒットエフェクト
		_SetSkillHitEffectStar(G_SklUseID, G_SklHitID, _enSts.nowpos2, 0.2f, false, _tmpweak, _mySts);

		// サウンド
		SoundManagerUI.Instance.PlaySE(SeId.SE_127);

		// 注射の中の液体を送り込むので振動させる
		_enBall.SetCharaVibe(vibrateLate);

		// ダメージを与える
		skillDamage = GetSkillDamageWeakCheck(G_SklHitID, param.HitWeakFlag);
		// The second hit repeats the first hit's damage, display and hidden-gauge steps.
		allDmg = (int)BKUP_SP_UpdateDmage(param.rcvId, param.atkId, skillDamage, 5, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);

		// ダメージ表示
		SetHitDmagePos(param.rcvId, param.atkId, allDmg, false, false, true);
		_enSts.chrLife.HideDamageAnime();

		// HPを回復
		if(GetBattleMode() == SessionMode.PVP)
		{
			// The HP change is applied before the liquid animation starts, so the gauge updates
			// while the plunger is still moving.
			PackageChrRecoverStarPvP(_mySts);
		}
		else
		{
			PackageChrRecoverStar(_mySts);
		}

		// The heal effect is shown only after the second hit.
		healEffect.gameObject.SetActive(true);

		// 中の液体を送り込む
		yield return StartCoroutine(Fade.FloatFade((float _t) =>
		{
			// 送り込み移動
			float posY = Fade.Lerp(41f, 95f, _t, Easing.CubicOut);
			// Pushes the needle child from 41 to 95 over 0.9 seconds, and the vibration set for
			// the second hit is cleared once this finishes.
			injectionNeedle.SetLocalPositionY(posY);
			_enSts.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
		}, 0.9f, false));

		_enBall.ClrCharaVibe();
	}

	#endregion ダメージと回復の演出

	#region 投げ・ジャンプ・落下

	// 相手を上に投げ飛ばす
	IEnumerator _StarryNightShooter_Throw(ChrStatus MySts, ChrStatus EnSts)
	{
		// Turns the target 90 degrees on its side and holds that for 0.3 seconds before lifting
		// it.
		float enemyTurnRotZ = 90f;
		EnSts.chrBall.SetOffsetRotZ(enemyTurnRotZ, false);
		yield return this.WaitForFixedSeconds(0.3f);

		Vector3 enpos = EnSts.nowpos;
		Vector3 mypos = MySts.nowpos;
		// The lift offset scales with half the summed heights. For example, heights 40 and 60 give
		// 50, so the target sits at (40, 50) from the user.
		float targetDist = (MySts.sizeH + EnSts.sizeH) * 0.5f;
		Vector3 enTargetOffset = new Vector3(0.8f, 1f) * targetDist;

		// 相手を自分の上に持ち上げる
		yield return StartCoroutine(Fade.FloatFade((float _t) =>
		{
			EnSts.setNowPos(Fade.Lerp(enpos, mypos + enTargetOffset, _t, Easing.Linear), false);
			// The user's Z offset is lerped toward PB_1ST_JUMP_HEIGHT while the target is lifted,
			// and the charge step lerps it back to 0.
			MySts.chrBall.SetOffsetRotZ(Fade.Lerp(0f, PB_1ST_JUMP_HEIGHT, _t, Easing.Linear), false);
		}, 0.1f, false));

		yield return this.WaitForFixedSeconds(0.4f);

		// Positions are read again because the lift moved the target. The charge and throw fades
		// use these new values.
		mypos = MySts.nowpos;
		enpos = EnSts.nowpos;

		// ためる
		yield return StartCoroutine(Fade.FloatFade((float _t) =>
		{
			Vector2 scale = Fade.Lerp(Vector2.one, new Vector2(1f, 0.75f), _t, Easing.QuadOut);
			// The charge squashes the user to 75% height and sinks it 17 units. The target is set
			// from the same point plus the lift offset, so it stays on top.
			Vector2 pos = Fade.Lerp(mypos.ToVector2(), mypos.ToVector2() - Vector2.up * 17f, _t, Easing.QuadOut);
			MySts.chrBall.SetBodyScale(scale);
			MySts.setNowPos(pos, false);
			EnSts.setNowPos(pos + enTargetOffset.ToVector2(), false);
			MySts.chrBall.SetOffsetRotZ(Fade.Lerp(PB_1ST_JUMP_HEIGHT, 0f, _t, Easing.QuadOut), false);
		}, 0.1f, false));

		// ぶん投げる
		EnSts.chrBall.ChgChrIdleOFF();
		// Launches the target 1000 units upward at speed 2.5 without waiting, while its shadow
		// shrinks alongside.
		EnSts.chrBall.SetOffsetMove(Vector2.zero, Vector2.up * 1000f, 2.5f);
		StartCoroutine(EnSts.chrBall.ShadowScaleOut(0.15f, 0f, 0f, 0f, Easing.Linear));

		yield return StartCoroutine(Fade.FloatFade((float _t) =>
		{
			Vector2 scale = Fade.Lerp(new Vector2(1f, 0.75f), Vector2.one, _t, Easing.QuadOut);
			// The user springs from 17 below its resting point to 50 above it and restores its
			// scale.
			Vector2 pos = Fade.Lerp(mypos.ToVector2() - Vector2.up * 17f, mypos.ToVector2() + Vector2.up * 50f, _t, Easing.QuadOut);
			MySts.chrBall.SetBodyScale(scale);
			MySts.setNowPos(pos, false);
		}, 0.1f, false));

		// 着地
		StartCoroutine(Fade.FloatFade((float _t) =>
		{
			// The landing fade starts 34 above the resting point and is not awaited. The
			// 0.3-second wait after it covers the 0.1-second fade.
			Vector2 pos = Fade.Lerp(mypos.ToVector2() + Vector2.up * 34f, mypos.ToVector2(), _t, Easing.QuadOut);
			MySts.setNowPos(pos, false);
		}, 0.1f, false));

		yield return this.WaitForFixedSeconds(0.3f);
	}

	// 自分も上にジャンプする
	IEnumerator _StarryNightShooter_Jump(ChrStatus MySts, ChrStatus EnSts)
	{
		// Clears any leftover tilt and sets the wait pose before the crouch.
		MySts.chrBall.SetOffsetRotZ(0f, false);
		MySts.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
		Vector2 mypos = MySts.nowpos2;

		// ためる
		yield return StartCoroutine(Fade.FloatFade((float _t) =>
		{
			Vector2 scale = Fade.Lerp(Vector2.one, new Vector2(1f, 0.75f), _t, Easing.QuadOut);
			// The crouch-and-spring pattern is the same as in the throw: sink 17 units while
			// squashing to 0.75, then return to mypos.
			Vector2 pos = Fade.Lerp(mypos, mypos - Vector2.up * 17f, _t, Easing.QuadOut);
			MySts.chrBall.SetBodyScale(scale);
			MySts.setNowPos(pos, false);
		}, 0.1f, false));

		yield return StartCoroutine(Fade.FloatFade((float _t) =>
		{
			Vector2 scale = Fade.Lerp(new Vector2(1f, 0.75f), Vector2.one, _t, Easing.QuadOut);
			Vector2 pos = Fade.Lerp(mypos - Vector2.up * 17f, mypos, _t, Easing.QuadOut);
			MySts.chrBall.SetBodyScale(scale);
			MySts.setNowPos(pos, false);
		}, 0.1f, false));

		// サウンド
		SoundManagerUI.Instance.PlaySE(SeId.SE_58);

		MySts.chrBall.ChgChrIdleOFF();
		// The user follows the target upward at speed 3 and waits until its ball reports ready.
		MySts.chrBall.SetOffsetMove(Vector2.zero, Vector2.up * 1000f, 3f);
		StartCoroutine(MySts.chrBall.ShadowScaleOut(0.15f, 0f, 0f, 0f, Easing.Linear));
		yield return StartCoroutine(MySts.chrBall.WaitForConfReady());
	}

	// 相手ごと落下する
	IEnumerator _StarryNightShooter_Drop(ChrStatus MySts, ChrStatus EnSts)
	{
		// Places the target half its height below the user so the two fall together.
		EnSts.setNowPos(MySts.nowpos + Vector3.down * EnSts.sizeH * 0.5f, false);

		MySts.chrBall.SetOffsetRotZ(0f, true);
		MySts.chrBall.SetOffsetMove(Vector2.up * 1000f, Vector2.zero, 4f);
		StartCoroutine(MySts.chrBall.ShadowScaleIn(0.1f, 0f, 0f, 0f, Easing.Linear));

		// The target falls upside down at 180 degrees, and both balls move from 1000 up down to
		// zero offset at speed 4.
		EnSts.chrBall.SetOffsetRotZ(180f, true);
		EnSts.chrBall.SetOffsetMove(Vector2.up * 1000f, Vector2.zero, 4f);
		StartCoroutine(EnSts.chrBall.ShadowScaleIn(0.1f, 0f, 0f, 0f, Easing.Linear));

		// Waits for both balls in turn, so the coroutine ends only after the slower one lands.
		yield return StartCoroutine(MySts.chrBall.WaitForConfReady());
		yield return StartCoroutine(EnSts.chrBall.WaitForConfReady());
	}

	// 叩きつけてダメージ
	IEnumerator _StarryNightShooter_Crush(ChrStatus MySts, ChrStatus EnSts, bool isHitWeakPoint)
	{
		// The bound effect, the crack at the target's position and the hit stop all start on the
		// same frame as the impact sound.
		G_BoundEffect.SetBoundEx(40d, 0.5f, false, 15, false);
		GimicManager.Instance.SetGimicPrefab(EnSts.nowpos.x, EnSts.nowpos.y, GimicManager.GIMIC_OBJ_ID.CRACK, 5f, 1f, 1f, null);
		HitStop.Instance.SetHitStop(G_SklUseID, NIKU_ENUMS.HITTYPE.SKILL, true, 0f);

		// サウンド
		SoundManagerUI.Instance.PlaySE(SeId.SE_28);
		_StartSkillOnomatopoeia(G_SklHitID, 30f, 50f, false, 1f, 1f);

		EnSts.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
		Vector3 enpos = EnSts.nowpos;
		// This is checked before this step's damage is applied, so it reflects HP at that moment.
		// It is true only for a computer boss on the PVE side whose HP is already zero or less.
		bool isBossFinished = EnSts.isPVEComChara && EnSts.getHitpoint() <= 0 && EnSts.isLBoss;

		// ヒットエフェクト
		_SetSkillHitEffect(G_SklUseID, G_SklHitID, EnSts.nowpos, 0.25f, false, isHitWeakPoint, MySts, 1f, 1f, false);

		// つぶれる
		yield return StartCoroutine(Fade.FloatFade((float _t) =>
		{
			EnSts.chrBall.SetBodyScale(new Vector2(1f, Fade.Lerp(1f, 0.75f, _t, Easing.QuadOut)));
			// Squashes the target to 75% height and lowers it 17 units from the position recorded
			// on impact.
			EnSts.setNowPos(new Vector3(enpos.x, enpos.y - Fade.Lerp(0f, 17f, _t, Easing.QuadOut), enpos.z), false);
		}, 0.1f, false));

		// ダメージを与える
		int skillDamage = GetSkillDamageWeakCheck(G_SklHitID, isHitWeakPoint);
		int totalDamage = (int)ACTUAL_SP_UpdateDmage(G_SklHitID, G_SklUseID, skillDamage, -1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
		// The displayed number is the total minus the skill damage the target already recorded.
		// For example, a total of 1200 with 800 recorded shows 400.
		int backupDamage = EnSts.getSklDmage();

		// ダメージ表示
		SetHitDmagePos(G_SklHitID, G_SklUseID, totalDamage - backupDamage, false, false, true);
		EnSts.ShowLifeGaugeIfMyClientEnemy();

		yield return this.WaitForFixedSeconds(0.2f);

		// ボスを倒していなければ元に戻す
		if (!isBossFinished)
		{
			// A finished boss stays squashed, and every other target springs back to full height.
			yield return StartCoroutine(Fade.FloatFade((float _t) =>
			{
				EnSts.chrBall.SetBodyScale(new Vector2(1f, Fade.Lerp(0.75f, 1f, _t, Easing.QuadOut)));
				EnSts.setNowPos(new Vector3(enpos.x, enpos.y - Fade.Lerp(17f, 0f, _t, Easing.QuadIn), enpos.z), false);
			}, 0.1f, false));
		}

		// Sets the move speed of every character in the ring to zero before the damage phase
		// starts.
		G_Ring.ChrList.ForEach((ChrStatus aChrStatus) =>
		{
			aChrStatus.setMoveSpd(0d);
		});

		yield return StartCoroutine(spMobAnaStart(totalDamage));
	}

	// 相手を元の状態に戻す
	void _StarryNightShooter_Cleanup(ChrStatus MySts, ChrStatus EnSts)
	{
		// The target's tilt, pose and idle are restored only if it is alive, not dead and has not
		// left.
		if (EnSts.chkAliveChara(false) && !EnSts.chkDeadChara(false) && !EnSts.chkLeaveChara())
		{
			EnSts.chrBall.SetOffsetRotZ(0f, false);
			EnSts.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
			EnSts.chrBall.ChgChrIdleON();
		}

		// 周囲を非暗転
		_DispSpChrEffectJump(true, new int[] { G_SklUseID, G_SklHitID });
	}

	// 自分を元の位置に戻す
	IEnumerator _StarryNightShooter_MyChr_Cleanup(ChrStatus MySts, ChrStatus EnSts)
	{
		// Jumps the user back to returnPCharaPos with height 125, speed 4 and no turns, then waits
		// for it to land before re-enabling idle and zooming out.
		MySts.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);

		int turnCount = 0;
		float jumpHeight = 125f;
		float jumpSpeed = 4f;
		MySts.chrBall.SetCommonJumpTurnTo(returnPCharaPos, jumpHeight, jumpSpeed, turnCount, 0);
		yield return StartCoroutine(MySts.chrBall.WaitForConfReady());

		MySts.chrBall.ChgChrIdleON();
		RingCamera.ZoomOUT(0.25f);
	}

	// 表示の前後を入れ替える
	IEnumerator _StarryNightShooter_ChangePriority(bool _isAtkInFront, StarryNightShooterInfo _param)
	{
		// Automatic sorting is turned off first, so the priorities set below are not overwritten.
		// ChangeCharaStarryNightShooter sets SortFlag back to true.
		SortFlag = false;
		yield return YieldInstructionCache.WaitForEndOfFrame;

		// Swaps the values 856 and 848 between the two balls. CoDamageRecoverStar passes false, so
		// the receiver gets 856.
		if (_isAtkInFront)
		{
			_param.atkBall.SetPriority(856);
			_param.rcvBall.SetPriority(848);
		}
		else
		{
			_param.atkBall.SetPriority(848);
			_param.rcvBall.SetPriority(856);
		}

		yield return YieldInstructionCache.WaitForFixedUpdate;
	}

	#endregion 投げ・ジャンプ・落下

	#region ヒットエフェクト

	// ひきつける→ためる→ぶん投げるで使うスキルヒットエフェクト
	void _StarryNightShooter_HitEffect(ChrStatus atkStatus, ChrStatus rcvStatus, Vector2 hitPos, bool isHitWeak, float wait)
	{
		// A killer effect is shown whenever a killer is active, even when a weak-point effect also
		// plays.
		bool isKillerRelated = RingCashManager.IsActiveAnyKiller(
			atkStatus.chrid,
			rcvStatus.chrid,
			atkStatus.isBreakOn,
			rcvStatus.isBreakOn);

		HitEffectHelper.ShowReductionHitEffectIfNeeded(atkStatus.chrid, rcvStatus.chrid, 0.5f);

		// キラー確定中ならキラーエフェクトを出す
		if (isKillerRelated)
		{
			HitEffectManager.Instance.SetHitEffectPos(HitEffectManager.HIT_TYPE_STS.HITEFFECT_KILLER, hitPos.x, hitPos.y, 0.5f, 0f, 0f, 1f, 1f, HitEffect.HIT_REGIST_MODE.COMMON);
		}

		// 弱点が当たったかチェック
		if (isHitWeak)
		{
			// The weak-point effect is angled to the user's move direction minus 90. For example,
			// a direction of 180 gives 90.
			float eldir = (float)(atkStatus.getMoveDir() - 90.0);
			CallWeakPointHitEffect(atkStatus.chrid, rcvStatus.chrid, hitPos.x, hitPos.y, wait, eldir);
		}
		// キラー表示中でなく、弱点が当たっていないなら通常ヒットエフェクトを出す
		else
		{
			// not killer
			if (!isKillerRelated)
			{
				// The plain hit appears only when the hit is neither on a weak point nor
				// killer-related.
				HitEffectManager.Instance.SetHitEffectPos(HitEffectManager.HIT_TYPE_STS.HITEFFECT_01, hitPos.x, hitPos.y, wait, 0f, 0f, 1f, 1f, HitEffect.HIT_REGIST_MODE.COMMON);
			}
		}
	}

	// ひきつける→ためる→ぶん投げるで使うスキルヒットエフェクト
	void _SetSkillHitEffectStar(int _atkid, int _recid, Vector2 _pos, float _wait, bool _peneFlag, bool _weakFlag, ChrStatus _chrSts, float scaleX = 1.0f, float scaleY = 1.0f)
	{
		// An id of -1 on either side returns at once, before ChrList is indexed.
		if (_atkid == -1 || _recid == -1)
			return;

		bool isSendBreakOn = G_Ring.ChrList[_atkid].isBreakOn;
		bool isRcvBreakOn = G_Ring.ChrList[_recid].isBreakOn;
		bool isRevengeOn = G_Ring.ChrList[_atkid].chkStatusFlag(2147483648ul);
		bool isBreakOn = _isUkemi(_atkid, _recid);
		bool isKillerRelated = RingCashManager.IsActiveAnyKiller(
			_atkid,
			_recid,
			isSendBreakOn,
			isRcvBreakOn);

		// effect reduction is done here
		HitEffectHelper.ShowReductionHitEffectIfNeeded(_atkid, _recid, 0.5f);

		// 弱点に当たった場合
		if (_weakFlag)
		{
			// On a weak point, any killer effect is layered under the weak-point effect. With no
			// status given, the direction stays 0.
			if (isKillerRelated)
			{
				HitEffectManager.Instance.SetHitEffectPos(HitEffectManager.HIT_TYPE_STS.HITEFFECT_KILLER, _pos.x, _pos.y, 0.5f, 0f, 0f, scaleX, scaleY, HitEffect.HIT_REGIST_MODE.COMMON);
			}

			float dir = 0f;
			if (_chrSts != null)
			{
				dir = (float)(_chrSts.getMoveDir() - 90.0);
			}
			CallWeakPointHitEffect(_atkid, _recid, _pos.x, _pos.y, _wait, dir, 0f, scaleX, scaleY);
		}
		else
		{
			// キラー確定中ならキラーエフェクトを出す
			if (isKillerRelated)
			{
				// Off a weak point, a killer effect replaces the regular hit effect entirely.
				HitEffectManager.Instance.SetHitEffectPos(HitEffectManager.HIT_TYPE_STS.HITEFFECT_KILLER, _pos.x, _pos.y, 0.5f, 0f, 0f, scaleX, scaleY, HitEffect.HIT_REGIST_MODE.COMMON);
			}
			else
			{
				if (!_peneFlag)
				{
					// A non-penetrating hit uses the SP effect without direction. A penetrating
					// hit uses HITEFFECT_02, rotated by the move direction minus 90.
					HitEffectManager.Instance.SetHitEffectPos(HitEffectManager.HIT_TYPE_STS.HITEFFECT_SP, _pos.x, _pos.y, _wait, 0f, 0f, scaleX, scaleY, HitEffect.HIT_REGIST_MODE.COMMON);
				}
				else
				{
					float dir = 0f;
					if (_chrSts != null)
					{
						dir = (float)(_chrSts.getMoveDir() - 90.0);
					}
					HitEffectManager.Instance.SetHitEffectPos(HitEffectManager.HIT_TYPE_STS.HITEFFECT_02, _pos.x, _pos.y, _wait, dir, 0f, scaleX, scaleY, HitEffect.HIT_REGIST_MODE.COMMON);
				}
			}
		}
	}

	#endregion ヒットエフェクト

	#region フィッシャーマンスープレックス
	// 必殺技「フィッシャーマン スープレックス」
	public void PhaseSP_FishermanSuplex()
	{
		// Starts the skill coroutine and returns at once, so callers do not wait for the
		// animation.
		StartCoroutine(_PhaseSP_FishermanSuplex());
	}

	// コルーチン
	IEnumerator _PhaseSP_FishermanSuplex()
	{
		yield return this.WaitForFixedSeconds(0.5f);

		// All later steps share this info object, which setup fills with the weak-point result and
		// the damage.
		FishermanSuplexInfo sklInfo = new FishermanSuplexInfo(G_SklUseID, G_SklHitID);

		// 必中/流し/ダメージ値/スピードなどを設定
		FishermanSuplexSetUp(sklInfo);

		// カメラ
		RingCamera.ZoomINCHR(sklInfo.rcvId, sklInfo.atkId, 0.25f);
		// Waits for the 0.25-second zoom before spawning the shark.
		yield return this.WaitForFixedSeconds(0.25f);

		// エフェクト生成
		FishermanSuplexCreateEffect(sklInfo);

		// シャークアニメ初期位置
		Vector2 sharkInitPos = sklInfo.sharkEffectObj.transform.localPosition;

		// 投げ
		yield return StartCoroutine(FishermanSuplexRcvThrow(sklInfo));

		// シャーク攻撃
		yield return StartCoroutine(FishermanSuplexSharkAttack(sklInfo, sharkInitPos));

		// カットイン
		yield return StartCoroutine(StartToEndCutinCo());

		// 倒れる
		yield return StartCoroutine(FishermanSuplexFallDown(sklInfo));

		// ダメージ霧/begin、finishを呼ぶ
		yield return StartCoroutine(spMobAnaStart(sklInfo.allDamage));

		// 拘束をはずすなどのリセット
		yield return StartCoroutine(FishermanSuplexExit(sklInfo));

		// 討ち漏らしなどの考慮でターン終了に移行しそびれないように強制で
		SetPhaseSts(PHASE_STS.TURNEND);
	}

	// 必殺技演出開始時の設定
	void FishermanSuplexSetUp(FishermanSuplexInfo _sklInfo)
	{
		// 命中と弱点への当たりを確認する
		_sklInfo.hitWeak = ChkHitWeak(_sklInfo.rcvId, _sklInfo.atkId, -1, true, false, false);

		// 今回与えるダメージを設定する
		_sklInfo.hitDamage = GetSkillDamageWeakCheck(_sklInfo.rcvId, _sklInfo.hitWeak);

		// 必殺技演出開始直前の処理
		StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VS1, true);

		// HP値を非表示にする
		_sklInfo.atkStatus.HideLifeGaugeIfMyClientEnemy();
		// Gauges are hidden here, but the exit shows only the attacker's again.
		_sklInfo.rcvStatus.HideLifeGaugeIfMyClientEnemy();

		// 周囲を暗転
		_DispSpChrEffectJump(false, new int[] { _sklInfo.atkId, _sklInfo.rcvId });

		// キャラを停止
		_sklInfo.atkBall.ChgChrIdleOFF();
		// Both characters stop idling so the scripted moves are not disturbed, and the exit turns
		// idling back on.
		_sklInfo.rcvBall.ChgChrIdleOFF();
	}

	// 必殺技演出終了時の処理
	// コルーチンにしてるのはキャラを戻すのを待つため
	IEnumerator FishermanSuplexExit(FishermanSuplexInfo _sklInfo)
	{
		// The shark is destroyed and its reference cleared, so running the exit twice does not
		// destroy it twice.
		yield return YieldInstructionCache.WaitForFixedUpdate;
		// 最後にシャークエフェクトを消す
		if (_sklInfo.sharkEffectObj != null)
		{
			GameObject.Destroy(_sklInfo.sharkEffectObj);
			_sklInfo.sharkEffectObj = null;
		}

		// 周囲を非暗転
		_DispSpChrEffectJump(true, new int[] { _sklInfo.atkId });

		// HP値を表示
		_sklInfo.atkStatus.ShowLifeGaugeIfMyClientEnemy();

		// 相手はその場に戻す
		if (isChrAlive(_sklInfo.rcvId))
		{
			// Only a receiver that is still alive jumps back to rcvPos, and the surroundings are
			// brightened for it after it lands.
			SetCharaPat(_sklInfo.rcvId, NIKU_ENUMS.DISPPAT.WAIT);
			_sklInfo.rcvBall.SetCommonJumpTurn(_sklInfo.rcvPos, _sklInfo.rcvPos, 80f, 5f, 180f, 0f, 0);
			yield return StartCoroutine(_sklInfo.rcvBall.WaitForConfReady());

			// 周囲を非暗転
			_DispSpChrEffectJump(true, new int[] { _sklInfo.rcvId });
		}

		// 更新を有効に戻す
		_sklInfo.atkBall.ChgChrIdleON();
		// Idle is re-enabled for both balls even when the receiver is no longer alive.
		_sklInfo.rcvBall.ChgChrIdleON();
		RingCamera.ZoomOUT(0.25f);
		yield return this.WaitForFixedSeconds(0.5f);
	}

	// 必殺技演出 シャークエフェクト生成
	void FishermanSuplexCreateEffect(FishermanSuplexInfo _sklInfo)
	{
		// Created inactive under the attacker's widget. The shark attack step uses the position
		// set here as its start.
		_sklInfo.sharkEffectObj = ParticleEffect.Instance.SetEffect(0, 0, _sklInfo.atkBall.BallWidget, ParticleEffect.EFCNO.CNT);
		_sklInfo.sharkEffectObj.SetActive(false);
		float sharkX = -1000;
		Transform sharkXForm = _sklInfo.sharkEffectObj.transform;

		// 敵が左側ならシャークが右から来るように反転
		if (_sklInfo.rcvPos.x < 0)
		{
			// For a receiver on the left, the shark starts at +1000 instead of -1000. Turning it
			// 180 degrees around Z and flipping Y mirrors it horizontally, so it still faces the
			// receiver.
			sharkX *= -1;
			sharkXForm.localEulerAngles = Vector3.forward * 180;
			sharkXForm.localScale = new Vector3(1, -1, 1);
		}
		// The height is the receiver's y plus the jump height and 50 more.
		sharkXForm.localPosition = new Vector3(sharkX, _sklInfo.rcvPos.y + SeqBattle.FishermanSuplexConst.JumpHeight.y + 50f, sharkXForm.localPosition.z);
	}
	#endregion フィッシャーマンスープレックス
}
