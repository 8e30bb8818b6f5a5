/*
 * Runs a set of combo skills for a character ball as Unity coroutines. The skills are follow-up
 * attacks that ride paths from SeqBattle's follow managers, a punch that fires a shared combo
 * bullet at the lowest-HP enemy in range, a scatter of heart makibishi items, a ring of lightning
 * strikes and a phoenix dash. Each public SetCombo_ method does synchronous setup, sets
 * CONF_GENERALCOMBOWAIT and starts a coroutine chain. The chain drives position, effects and
 * damage step by step, then ends in an end or clean-up method that restores the WAIT pose, clears
 * combo flags and sets CONF_READY. Per-run state lives in an info object passed down the chain,
 * except for the rotating attack, which keeps its effect in the effectObject field.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Niku.Models.Data;
using static NIKU_ENUMS;
using UnityEngine;

public partial class ChrBall : UIPartsBase {
  //--アクションフォロー攻撃のアレ----------------

  private void _EndCombo_FollowUpAttack() {
    // Puts the character back into its resting state after the follow attack: it clears the
    // combo-attack and combo-use marks, sets the WAIT pose facing -90 with zero speed, and drops
    // the SPABLON and HIGHPRI status flags.
    SeqBattle.ClrComboAtack(G_ObjIndex);
    SeqBattle.SetCharaPat(G_ObjIndex, DISPPAT.WAIT);
    SeqBattle.SetCharaDir(G_ObjIndex, -90);
    SeqBattle.SetCharaSpeed(G_ObjIndex, 0);
    SeqBattle.ClrComboUse(G_ObjIndex);
    ChgChrIdleON();
    SeqBattle.ClrCharaStatus(G_ObjIndex, ChrStatus.CHR_USESTS_SPABLON);
    SeqBattle.ClrCharaStatus(G_ObjIndex, ChrStatus.CHR_USESTS_HIGHPRI);
    // CONF_READY is set last, so the ready state is only reported after every flag above has been
    // reset.
    SetConf(CONF_STS.CONF_READY, false);
	}

  #region アクションフォロー攻撃

  //アクションフォロー攻撃のアレ----------------

  private IEnumerator _ExecCombo_FollowUpAttack() {
    // Waits one fixed step so the move starts on the physics tick after the coroutine is launched.
    yield return YieldInstructionCache.WaitForFixedUpdate;

    // Real time is sampled here so the total time spent following can be checked against the 1.2
    // second minimum below.
    float startTime = Time.realtimeSinceStartup;
    SeqBattle.SetComboAtack(G_ObjIndex);
    // From here the follow manager owns the path. Each fixed step reads a position and angle from
    // it and copies them into both the ring status entry and this object, so the two stay in sync.
    SeqBattle.Instance.G_RingFollowManager.StartFollowMove(G_ObjIndex);
    bool dispStatus = true;

    float _safeTimer = 0;
    while (SeqBattle.Instance.G_RingFollowManager.isFollowEnd(G_ObjIndex) == false) {
      // Acts as a guard against a follow that never reports its end. Fixed delta time is added on
      // each pass, so the loop gives up after about 30 seconds of fixed-step time. With a 0.02 s
      // step, that is roughly 1500 passes.
      if ( (_safeTimer += Time.fixedDeltaTime) > 30.0f) {
        break;
      } else {
        Vector3 tmpPos = SeqBattle.Instance.G_RingFollowManager.getFollowPosition(G_ObjIndex);
        RingStatus.Instance.ChrList[G_ObjIndex].setNowPos(tmpPos, false);
        SetPos(tmpPos);
        // The manager's angle is offset by 90 degrees before it is applied as the body's Z
        // rotation.
        SetOffsetRotZ((float)SeqBattle.Instance.G_RingFollowManager.getFollowAngle(G_ObjIndex) + 90, false);
        // dispStatus remembers the last visibility that was sent, so SetCharaDispAllOnOff is only
        // called when the hide state changes, not on every step.
        if (SeqBattle.Instance.G_RingFollowManager.isFollowHide()) {
          if (dispStatus) {
            SeqBattle.Instance.SetCharaDispAllOnOff(false, G_ObjIndex);
            dispStatus = false;
          }
        } else {
          if (dispStatus == false) {
            SeqBattle.Instance.SetCharaDispAllOnOff(true, G_ObjIndex);
            dispStatus = true;
          }
        }
        yield return YieldInstructionCache.WaitForFixedUpdate;
      }
    }
    float moveTime = Time.realtimeSinceStartup - startTime;
    const float minFollowTime = 1.2f;
    // Pads a short follow up to 1.2 seconds. For example, if the follow ended after 0.5 s of real
    // time, a further 0.7 s of fixed-step waiting follows.
    if (minFollowTime > moveTime) {
      yield return this.WaitForFixedSeconds(minFollowTime - moveTime);
    }

    // Restores the WAIT pose and a zero Z rotation, so the tilt applied during the follow does not
    // linger.
    SeqBattle.SetCharaPat(G_ObjIndex, DISPPAT.WAIT);
    SetOffsetRotZ(0f, false);
  }
  #endregion

  #region スピン＆スキル・チェンジで回りながら付いてくるアクションフォロー攻撃
  public void SetCombo_RotatingFollowUpAttack() {
    // Preparation must run before the coroutine starts, because it sets the HIGHPRI status and the
    // combo-wait state that the end routine later clears.
    _RotatingFollowUpAttack_Preparation();
    StartCoroutine(_StartCombo_RotatingFollowUpAttack());
  }

  private IEnumerator _StartCombo_RotatingFollowUpAttack() {
    yield return YieldInstructionCache.WaitForFixedUpdate;

    // The end routine only runs after the whole movement coroutine has finished, including its
    // minimum-time padding.
    yield return StartCoroutine(_ExecCombo_RotatingFollowUpAttack());

    _EndCombo_RotatingFollowUpAttack();
  }

  private void _RotatingFollowUpAttack_Preparation() {
    // Resets the move wait and the attack combo counters, with the combo index starting at 1.
    G_MoveWait = 0;
    G_AtkComCnt = 0;
    G_AtkComFrame = 0;
    G_AtkComIndex = 1;

    SeqBattle.SetCharaStatus(G_ObjIndex, ChrStatus.CHR_USESTS_HIGHPRI);
    SetConf(CONF_STS.CONF_GENERALCOMBOWAIT, false);
  }

  private void _EndCombo_RotatingFollowUpAttack() {
    // Destroys the spinning effect that _ExecCombo_RotatingFollowUpAttack stored in the shared
    // effectObject field.
    effectObject.SafeDestroy();
    SeqBattle.SetCharaPat(G_ObjIndex, DISPPAT.WAIT);
    SeqBattle.SetCharaDir(G_ObjIndex, -90);
    SeqBattle.SetCharaSpeed(G_ObjIndex, 0);
    SeqBattle.ClrComboUse(G_ObjIndex);
    ChgChrIdleON();
    SeqBattle.ClrCharaStatus(G_ObjIndex, ChrStatus.CHR_USESTS_SPABLON);
    SeqBattle.ClrCharaStatus(G_ObjIndex, ChrStatus.CHR_USESTS_HIGHPRI);
    SetConf(CONF_STS.CONF_READY, false);
  }

  private IEnumerator _ExecCombo_RotatingFollowUpAttack() {
    yield return YieldInstructionCache.WaitForFixedUpdate;

    float startTime = Time.realtimeSinceStartup;
    // The status entry is cached once, and each step writes the follow position back into it.
    ChrStatus myStatus = RingStatus.Instance.ChrList[G_ObjIndex];

    // The effect is parented to this ball's gameObject, so it moves with the character while its
    // own rotation is set separately each step.
    effectObject = new ComboSkillEffect<GameObject>(gameObject, this, ComboSkillEffectPrefabType.Main);
    effectObject.SetActive(true);

    var tmpSprite = effectObject.obj.GetComponentInChildren<UISprite>();
    if (tmpSprite != null) {
      // Tints the effect sprite with the colour of the character's attribute, looked up with the
      // current break state. If the effect has no UISprite child, the tint is skipped.
      tmpSprite.color=NIKU.HeroAttributeColorDic[RingCashManager.GetCharaAttribute(G_ObjIndex, myStatus.isBreakOn)];
    }

    // Registers this character with the rotate-follow manager, which then supplies a shared follow
    // angle plus a per-character position and spin angle.
    SeqBattle.Instance.G_RingRotateFollowManager.AddRotateFollowChara(G_ObjIndex);
    float _safeTimer = 0;
    while (SeqBattle.Instance.G_RingRotateFollowManager.isFollowEnd() == false) {
      // The same 30-second fixed-time guard as the plain follow attack, in case isFollowEnd never
      // returns true.
      if ( (_safeTimer += Time.fixedDeltaTime) > 30.0f) {
        break;
      } else {
        Vector3 tmpPos = SeqBattle.Instance.G_RingRotateFollowManager.getFollowPosition(G_ObjIndex);
        myStatus.setNowPos(tmpPos, false);
        SetPos(tmpPos);
        //座標・回る本体
        SetOffsetRotZ((float)SeqBattle.Instance.G_RingRotateFollowManager.getFollowAngle() + 90, false);
        //回る場所
        effectObject.localEulerAngles = Vector3.forward * (float)SeqBattle.Instance.G_RingRotateFollowManager.getRotateAngle(G_ObjIndex);
        // Runs the hit check on every fixed step while the body moves, so any character the
        // spinning effect passes over can be hit.
        _RotatingFollowUpAttackCheck();
        yield return YieldInstructionCache.WaitForFixedUpdate;
      }
    }
    float moveTime = Time.realtimeSinceStartup - startTime;
    const float minFollowTime = 1.2f;
    // Holds the skill on screen for at least 1.2 seconds of real time, as in the plain follow
    // attack.
    if (minFollowTime > moveTime) {
      yield return this.WaitForFixedSeconds(minFollowTime - moveTime);
    }

    // The effect is only hidden here. It is destroyed later in _EndCombo_RotatingFollowUpAttack.
    effectObject.SetActive(false);

    SeqBattle.SetCharaPat(G_ObjIndex, DISPPAT.WAIT);            //最後に表示を通常に戻す処理を入れておきます
    SetOffsetRotZ(0f, false);
  }

  private void _RotatingFollowUpAttackCheck() {
    // Checks slots 0 to 19 against this character and skips its own index, so it is never tested
    // against itself.
    for (int i = 0; i < 20; i++) {
      if (i == G_ObjIndex) {
        continue;
      }
      SeqBattle.Instance._RotatingFollowUpAttackHitCheck(G_ObjIndex, i);
    }
  }
  #endregion

  //一角人参突き---------------
  public void SetCombo_MagicPunch() {
    // The info object carries this run's state (bullet id, target, effect, own status) through
    // every punch coroutine.
    MagicPunchInfo execInfo = new MagicPunchInfo(G_ObjIndex);

    // Creates the shared combo bullet type, which MagicPunchCreateEffect then searches for a free
    // instance of.
    BulletManager.CreateBullet(BulletManager.BULLETTYPE.COMBOSHARE);

    ChgChrIdleOFF();

    StartCoroutine(StartCombo_MagicPunch(execInfo));

    SetConf(CONF_STS.CONF_GENERALCOMBOWAIT, false);
  }

  private IEnumerator StartCombo_MagicPunch(MagicPunchInfo _execInfo) {
    yield return YieldInstructionCache.WaitForFixedUpdate;

    bool createEffectFlg = false;
    // Coroutines cannot return values, so the effect setup reports success through a callback that
    // sets this local flag.
    yield return StartCoroutine(MagicPunchCreateEffect(_execInfo, (_t) => createEffectFlg = _t));
    if (!createEffectFlg) {
      // On failure the skill still waits 0.4 s before tidying up, so the combo does not end on the
      // same frame it began.
      yield return this.WaitForFixedSeconds(0.4f);
      EndCombo_MagicPunch(_execInfo);
      yield break;
    }

    // The target is the lowest-HP enemy within NKB_OFS_JUMPY * 0.87 of the character's position.
    _execInfo.TargetId = SeqBattle.GetEnemyInRangeLowestHP(_execInfo.myPos, NKB_OFS_JUMPY * 0.87f);
    yield return StartCoroutine(MagicPunchUpdateDamage(_execInfo));

    EndCombo_MagicPunch(_execInfo);
  }

  private IEnumerator MagicPunchCreateEffect(MagicPunchInfo _execInfo, Action<bool> _callback) {
    // The punch effect is parented to the character's base transform, which is why its scale is
    // divided by the character scale below.
    _execInfo.PunchEffect = new ComboSkillEffect<MagicPunch>(
      G_TransChrBase.gameObject, this, ComboSkillEffectPrefabType.Main);

    if (!_execInfo.PunchEffect.isPreparationOk) {
      _callback(false);
      yield break;
    }

    //--弾の座標出す
    float moveWait = 100f;
    // Searches for a free COMBOSHARE bullet once per fixed step, only while BulletID is still -1.
    // moveWait is decremented after the comparison, so the body runs at most 100 times. On the
    // 100th pass moveWait is 0 and the method reports false.
    while ((moveWait-- > 0) && (_execInfo.BulletID == -1)) {          //次の弾さがし
      int tmp;
      _execInfo.BulletID = tmp = BulletManager.SerchFreeBullet(BulletManager.BULLETTYPE.COMBOSHARE, _execInfo.myChrId);
      if (tmp != -1) {
        // A found bullet is stopped at once. It stays idle until MagicPunchMoveBullet places it
        // and turns it on.
        BulletManager.StopBullet(_execInfo.BulletID);
      }
      if (moveWait <= 0) {
        Debug.LogError("prefabみつからないんじゃぁ～～");
        _callback(false);
        yield break;
      }
      yield return YieldInstructionCache.WaitForFixedUpdate;
    }

    // Cancels out the character's scale on the parented effect. For example, a chrScale of 2 gives
    // an effect scale of 0.5, so the punch keeps its base size on screen.
    float effectScale = 1.0f / _execInfo.myStatus.chrScale;
    _execInfo.PunchEffect.localScale = new Vector3(effectScale, effectScale, 1.0f);

    _callback(true);
  }

  private IEnumerator MagicPunchUpdateDamage(MagicPunchInfo _execInfo) {
    yield return YieldInstructionCache.WaitForFixedUpdate;
    // HIGHPRI is held only while the punch is active and is cleared at the end of this method.
    _execInfo.myStatus.setStatusFlag(ChrStatus.CHR_USESTS_HIGHPRI);

    float targetAngle = NikuMath.GetPoint2AngF(_execInfo.myPos, _execInfo.TargetPos);
    _execInfo.PunchEffect.localEulerAngles = Vector3.forward * targetAngle;
    _execInfo.PunchEffect.SetActive(true);
    // The stretch animation starts without being awaited, so it runs at the same time as the
    // bullet flight. It is joined afterwards with yield return on its Coroutine handle.
    Coroutine PunchStretchAnimationCo= StartCoroutine(_execInfo.PunchEffect.script.PunchStretchAnimation());
    yield return StartCoroutine(
      MagicPunchMoveBullet(_execInfo, _execInfo.BulletID, targetAngle));

    yield return PunchStretchAnimationCo;
    yield return this.WaitForFixedSeconds(0.2f);
    yield return StartCoroutine(_execInfo.PunchEffect.script.PunchShrinkAnimation());

    // The retreat distance is NKB_OFS_JUMPY scaled by the effect's own local scale, and the effect
    // slides back along the punch angle.
    float punchDisappearMoveX = NKB_OFS_JUMPY * _execInfo.PunchEffect.localScale.x;
    Vector3 stPos = _execInfo.PunchEffect.localPosition;
    Vector3 edPos = stPos - (Vector3)NikuMath.GetAng2Vect(punchDisappearMoveX, targetAngle);
    // The disappear animation and the 0.18 s slide-back run together, and both are finished before
    // the effect is hidden.
    Coroutine PunchDisappearAnimationCo = StartCoroutine(_execInfo.PunchEffect.script.PunchDisappearAnimation());
    yield return StartCoroutine(
      NORVIRIX.Fade.FloatFade(_t => {
        _execInfo.PunchEffect.localPosition = NikuEase.Lerp(stPos, edPos, _t);
      }, 0.18f));

    yield return PunchDisappearAnimationCo;
    _execInfo.PunchEffect.SetActive(false);
    _execInfo.myStatus.clrStatusFlag(ChrStatus.CHR_USESTS_HIGHPRI);
  }

  private IEnumerator MagicPunchMoveBullet(MagicPunchInfo _execInfo, int _bulletID, double _shootAngle) {
    yield return YieldInstructionCache.WaitForFixedUpdate;
    // The bullet starts at the edge of the character, sizeH out along the shot angle, and travels
    // 435 units from there.
    Vector2 stPos = (Vector2)_execInfo.myPos + NikuMath.GetAng2Vect(_execInfo.myStatus.sizeH, _shootAngle);
    Vector2 edPos = stPos + NikuMath.GetAng2Vect(435, _shootAngle);
    BulletManager.SetBulletRot(_bulletID, (float)_shootAngle);
    BulletManager.GetBulletObj(_bulletID).SetActive(true);
    BulletManager.Instance.SetBulletActive(_bulletID);
    yield return StartCoroutine(
      NORVIRIX.Fade.FloatFade(_t => {
        // QuartOut easing makes the bullet cover most of the 435 units early in the 0.15 s flight.
        // On each step the damage check tests the segment from stPos to edPos with a value of 40.
        BulletManager.SetBulletPos(_bulletID, NikuEase.Lerp(stPos, edPos, _t, NikuEase.EASING.QuartOut));
        SeqBattle.Instance.DeathShootingArrowUpdateDamage(_execInfo.myChrId, _bulletID, 40f, stPos, edPos);
      }, 0.15f));
    // The bullet is stopped once the flight ends, so it does not keep moving after the punch.
    BulletManager.StopBullet(_bulletID);
  }

  private void EndCombo_MagicPunch(MagicPunchInfo _execInfo) {
    // The HIGHPRI flag is not touched here, because MagicPunchUpdateDamage clears it itself and
    // the failure path never sets it.
    _execInfo.PunchEffect.SafeDestroy();
    SeqBattle.ClrComboAtack(_execInfo.myChrId);
    SeqBattle.SetCharaPat(_execInfo.myChrId, DISPPAT.WAIT);
    SeqBattle.SetCharaDir(_execInfo.myChrId, -90);
    SeqBattle.SetCharaSpeed(_execInfo.myChrId, 0);
    SeqBattle.ClrComboUse(_execInfo.myChrId);
    ChgChrIdleON();
    SeqBattle.ClrCharaStatus(_execInfo.myChrId, ChrStatus.CHR_USESTS_SPABLON);
    SetConf(CONF_STS.CONF_READY, false);
  }

  ///////ハートマキビシのアレ---------

  public void SetCombo_HeartMakibishi() {
    // A fresh info object is made for each cast and initialised with this character's index before
    // the coroutine starts.
    var _execInfo = new HeartMakibishiInfo();
    _HeartMakibishi_Preparation(_execInfo);
    G_MoveWait = 0;

    StartCoroutine(StartComboHeartMakibishi(_execInfo));

    SetConf(CONF_STS.CONF_GENERALCOMBOWAIT, false);
	}

  private IEnumerator StartComboHeartMakibishi(HeartMakibishiInfo execInfo) {
    yield return new WaitForFixedUpdate();

    // The start and end positions are the same, so the character jumps in place while the
    // makibishi are thrown.
    SetCommonJump(GetPos(), GetPos(), 45f+15f, 3);
    // Yielding the IEnumerator directly makes Unity run it as a nested coroutine, so all throws
    // and their landing animations finish before the wait for CONF_READY.
    yield return _HeartMakibishi_ThrowMakibishi(execInfo);
    yield return StartCoroutine(WaitForConfReady());

    // After the jump settles, the skill lingers for AURA_BASE_TIME before cleaning up.
    yield return this.WaitForFixedSeconds(AURA_BASE_TIME);

    EndComboHeartMakibishi(execInfo);
  }

  private void _HeartMakibishi_Preparation(HeartMakibishiInfo execInfo) {
    execInfo.Initialize(G_ObjIndex);
  }

  private IEnumerator _HeartMakibishi_ThrowMakibishi(HeartMakibishiInfo execInfo) {
    yield return YieldInstructionCache.WaitForFixedUpdate;

    List<int> makibishiIdList = new List<int>();

    // The spread starts from a random base angle. Each throw then steps by SPREAD_BULLET_ANGLE /
    // ThrowNumber; for example, a 360 degree spread with 6 throws gives 60 degree steps.
    shielded_float throwAngle = NikuMath.GetRandFLogic(SPREAD_BULLET_ANGLE, 0f);
    float intervalAngle = SPREAD_BULLET_ANGLE / execInfo.ThrowNumber;

    for (int i = 0; i < execInfo.ThrowNumber; ++i) {
      // ランダムな角度を併せる
      shielded_float randomize = NikuMath.GetRandFloatLogic(-10, 10);
      // The ±10 jitter applies to this throw only. The base angle advances by the plain interval,
      // so jitter does not pile up across throws.
      float usedAngle = (float)throwAngle + (float)randomize;

      // ふっとばす位置を作り出す
      Vector3 throwPos = execInfo.myStatus.nowpos + Vector3.up.GetZRotated(usedAngle) * execInfo.ThrowRadius;
      // The landing point is ThrowRadius out from the character along the jittered angle, then
      // pulled back inside the ring if it falls outside.
      throwPos = NikuMath.BouncePositionToRing(throwPos);

      //マキビシ出す
      int itemId = RingPlayerExObjManager.SetExObjIn(
        execInfo.myStatus.chrid, EnemyTrapData.Type.HeartMakibishi,
        execInfo.myStatus.nowpos + Vector3.up * 60, throwPos, 2);
      var item = RingPlayerExObjManager.GetExObj(itemId);
      if (item != null) {
        // The item is shown as Active only for the client that owns this player; other clients get
        // it as InActive.
        var state = execInfo.myStatus.isMyClientPlayer ? RingPlayerExObj.ExObjectDisplayState.Active
          : RingPlayerExObj.ExObjectDisplayState.InActive;
        item.ChangeDisplayState(state);
      }
      makibishiIdList.Add(itemId);

      // 待つ
      yield return YieldInstructionCache.WaitForFixedUpdate;

      // 次の角度を設定する
      throwAngle = (float)throwAngle + intervalAngle;
    }

    // Waits until none of the spawned items still has its animation flag set, so the landing
    // animations finish before the method returns.
    yield return this.WaitWhileFixedUpdate( () => makibishiIdList.Exists(_id => RingPlayerExObjManager.ChkAnimeFlag(_id)));
  }

  private IEnumerator ForceEndComboHeartMakibishi(HeartMakibishiInfo execInfo) {
    // Waits the same AURA_BASE_TIME as the normal path and then runs the same clean-up.
    yield return this.WaitForFixedSeconds(AURA_BASE_TIME);

    EndComboHeartMakibishi(execInfo);
  }

  private void EndComboHeartMakibishi(HeartMakibishiInfo execInfo) {
    // Releases whatever the info object holds before the usual resets run.
    execInfo.CleanUp();
    SeqBattle.ClrComboAtack(G_ObjIndex);
    SeqBattle.SetCharaPat(G_ObjIndex, DISPPAT.WAIT);
    SeqBattle.SetCharaDir(G_ObjIndex, -90);
    SeqBattle.SetCharaSpeed(G_ObjIndex, 0);
    SeqBattle.ClrComboUse(G_ObjIndex);
    SetOffsetRotZ(0f, false);
    ChgChrIdleON();
    SeqBattle.ClrCharaStatus(G_ObjIndex, ChrStatus.CHR_USESTS_SPABLON);
    SetConf(CONF_STS.CONF_READY, false);
	}



  // ゼウスの怒りのアレ----

  public void SetCombo_ZeusWrath() {
    var data = new ZeusWrathExecutionData();

    // Combo-wait is set before the coroutine starts. The coroutine runs _ZeusWrath_Preparation
    // synchronously up to its first yield.
    SetConf(CONF_STS.CONF_GENERALCOMBOWAIT, false);

    StartCoroutine(_StartCombo_ZeusWrath(data));
  }

  private IEnumerator _StartCombo_ZeusWrath(ZeusWrathExecutionData execData) {
    _ZeusWrath_Preparation(execData);
    yield return this.WaitForFixedSeconds(0.2f);
    yield return StartCoroutine(_ZeusWrath_Animation(execData));
    _ZeusWrath_Finish(execData);
  }

  private void _ZeusWrath_Preparation(ZeusWrathExecutionData execData) {
    execData.Initialize(G_ObjIndex);
    // The character ball's idle behaviour is switched off through the info object, and the combo
    // counters are reset with the index at 1.
    execData.myBall.ChgChrIdleOFF();
    G_MoveWait = 0;
    G_AtkComCnt = 0;
    G_AtkComFrame = 0;
    G_AtkComIndex = 1;
  }

  private IEnumerator _ZeusWrath_Animation(ZeusWrathExecutionData execData) {
    // The opening sound plays, then the aura wait runs, before the body is hidden and the Zeus
    // effect appears.
    Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_157, 1f);
    yield return this.WaitForFixedSeconds(AURA_BASE_TIME);
    execData.myBall.BackFireStop();
    execData.myBall.SetBodyDispOFF();

    execData.Zeus.SetActive(true);

    //雷が落ちる座標を計算しておく
    float angleIncrement = -360f / execData.HitCount;
    float startAngle = -180+angleIncrement;
    Vector2 centerPos = execData.myStatus.nowpos2;
    // Strikes are placed sizeH + Radius from the centre, so each strike circle sits just outside
    // the character's body.
    float distance = execData.myStatus.sizeH + execData.Radius;

    // ステッキを地面に打ち付けるアニメーション
    yield return StartCoroutine(execData.Zeus.script.CaneKnock(0.15f, 0.3f));

    // 稲妻が落ちるアニメーション
    List<Coroutine> crList = new List<Coroutine>();
    for (int i = 0; i < execData.HitCount; ++i) {
      // Each lightning gets the strike radius and a 1-based index.
      execData.Lightnings[i].script.Init(execData.Radius, i + 1);
      // lightningPos is declared inside the loop, so each callback below captures its own strike
      // position rather than the last one.
      Vector2 lightningPos = centerPos + (Vector2.up.GetRotated(startAngle + i * angleIncrement) * distance);
      execData.Lightnings[i].localPosition = lightningPos;
      execData.Lightnings[i].SetActive(true);
      // The callback runs when this lightning's animation reaches its hit: it plays a sound and
      // applies combo area damage of radius Radius at the strike position.
      crList.Add(StartCoroutine(execData.Lightnings[i].script.StartAnim(() => {
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_158, 1);
        SeqBattle.Instance.ComboDamageAreaWithAddStatus(execData.myChrId, lightningPos, execData.Radius, true, SeId.SE_28, false);
      })));
      // Strikes start 0.1 s apart, and all their animations are awaited together afterwards.
      yield return this.WaitForFixedSeconds(0.1f);
    }
    yield return this.WaitForCoroutineGroup(crList);

    execData.myBall.SetBodyDispON();
    execData.Zeus.SetActive(false);
    // The lightning effects are destroyed here. The Zeus effect is destroyed later in
    // _ZeusWrath_CleanUp.
    execData.Lightnings.ForEach(efc => efc.SafeDestroy());
  }

  private void _ZeusWrath_Finish(ZeusWrathExecutionData execData) {
    G_AtkComFrame = 0;
    _ZeusWrath_CleanUp(execData);
    // CONF_READY is set only after clean-up has restored the pose and cleared the combo flags.
    SetConf(CONF_STS.CONF_READY, false);
  }

  private void _ZeusWrath_CleanUp(ZeusWrathExecutionData execData) {
    execData.Zeus.SafeDestroy();
    SeqBattle.ClrComboAtack(G_ObjIndex);
    SeqBattle.SetCharaPat(G_ObjIndex, DISPPAT.WAIT);
    SeqBattle.SetCharaDir(G_ObjIndex, -90);
    SeqBattle.SetCharaSpeed(G_ObjIndex, 0);
    SetOffsetRotZ(0f, false);
    SeqBattle.ClrComboUse(G_ObjIndex);
    ChgChrIdleON();
    SeqBattle.ClrCharaStatus(G_ObjIndex, ChrStatus.CHR_USESTS_SPABLON);
  }

  //フェニックスフレイムアサルトウェーブ---------------
  public void SetCombo_PhoenixFlameAssaultWave() {
    PhoenixFlameAssaultWaveInfo execInfo = new PhoenixFlameAssaultWaveInfo(G_ObjIndex);

    // Creates the shared combo bullet type that the phoenix dash uses as its damage carrier.
    BulletManager.CreateBullet(BulletManager.BULLETTYPE.COMBOSHARE);

    ChgChrIdleOFF();

    StartCoroutine(StartCombo_PhoenixFlameAssaultWave(execInfo));

    SetConf(CONF_STS.CONF_GENERALCOMBOWAIT, false);
  }

  private IEnumerator StartCombo_PhoenixFlameAssaultWave(PhoenixFlameAssaultWaveInfo _execInfo) {
    // A 0.4 s lead-in runs before the effect is built. On failure the skill ends at once, with no
    // extra wait.
    yield return this.WaitForFixedSeconds(0.4f);

    bool createEffectFlg = false;
    yield return StartCoroutine(PhoenixFlameAssaultWaveCreateEffect(_execInfo, (_t) => createEffectFlg = _t));
    if (!createEffectFlg) {
      EndCombo_PhoenixFlameAssaultWave(_execInfo);
      yield break;
    }

    // The target comes from SeqBattle's homing-target choice, not from a range check.
    _execInfo.TargetId = SeqBattle.GetHomingAttackTarget();

    yield return StartCoroutine(PhoenixFlameAssaultWaveTransformation(_execInfo));

    yield return StartCoroutine(PhoenixFlameAssaultWaveMoveAttack(_execInfo));

    yield return StartCoroutine(PhoenixFlameAssaultWaveReturnMove(_execInfo));

    EndCombo_PhoenixFlameAssaultWave(_execInfo);
  }

  private IEnumerator PhoenixFlameAssaultWaveCreateEffect(PhoenixFlameAssaultWaveInfo _execInfo, Action<bool> _callback) {
    _execInfo.PhoenixEffect = new ComboSkillEffect<PhonenixFlameAssaultWave>(
      BulletManager.Instance.gameObject, this, ComboSkillEffectPrefabType.Main);

    if (!_execInfo.PhoenixEffect.isPreparationOk || _execInfo.PhoenixEffect.script == null) {
      _callback(false);
      yield break;
    }

    //--弾の座標出す
    float moveWait = 100f;
    // Uses the same bounded bullet search as the punch: at most 100 fixed-step passes, and the
    // 100th pass reports false.
    while ((moveWait-- > 0) && (_execInfo.BulletID == -1)) {          //次の弾さがし
      int tmp;
      _execInfo.BulletID = tmp = BulletManager.SerchFreeBullet(BulletManager.BULLETTYPE.COMBOSHARE, _execInfo.myChrId);
      if (tmp != -1) {
        BulletManager.StopBullet(_execInfo.BulletID);
      }
      if (moveWait <= 0) {
        Debug.LogError("prefabみつからないんじゃぁ～～");
        _callback(false);
        yield break;
      }
      yield return YieldInstructionCache.WaitForFixedUpdate;
    }

    _callback(true);
  }

  private IEnumerator PhoenixFlameAssaultWaveTransformation(PhoenixFlameAssaultWaveInfo _execInfo) {
    yield return YieldInstructionCache.WaitForFixedUpdate;

    // The character rises by its own height sizeH over 0.3 s, and is then hidden while the phoenix
    // takes its place.
    Vector2 edOffsetPos = Vector2.up * _execInfo.myStatus.sizeH;
    yield return StartCoroutine(
      NORVIRIX.Fade.FloatFade(_t => {
        SetOffsetPos(NikuEase.Lerp(Vector2.zero, edOffsetPos, _t));
      }, 0.3f));

    SetCharaDispOFF();
    SeqBattle.DispSpChrEffectJump(false, _execInfo.myChrId);
    // Turns off the boss fire, the life gauge and the back fire for this character while it is
    // hidden.
    PhoenixFlameAssaultWaveAllEffectsOnOff(false, _execInfo.myChrId);

    _execInfo.PhoenixEffect.localEulerAngles = Vector3.forward * 90f;
    _execInfo.PhoenixEffect.localPosition = _execInfo.myPos;
    _execInfo.PhoenixEffect.SetActive(true);
    _execInfo.PhoenixEffect.script.StartPhoenixAnimation();
    yield return YieldInstructionCache.WaitForFixedUpdate;
    float animTime = 0f;
    // Waits for the phoenix animation to finish, with a limit of 60 seconds of accumulated
    // fixed-step time.
    while (_execInfo.PhoenixEffect.script.isPhonenixAnimationPlaying() && animTime <= 60) {
      animTime += Time.fixedDeltaTime;
      yield return YieldInstructionCache.WaitForFixedUpdate;
    }
  }

  private IEnumerator PhoenixFlameAssaultWaveMoveAttack(PhoenixFlameAssaultWaveInfo _execInfo) {
    yield return YieldInstructionCache.WaitForFixedUpdate;

    // The effect turns from its current 90 degree heading toward the target over 0.2 s before the
    // dash starts.
    Vector3 stRot = _execInfo.PhoenixEffect.localEulerAngles;
    double targetAngle = NikuMath.GetPoint2Ang(_execInfo.myPos, _execInfo.TargetPos);
    Vector3 edRot = Vector3.forward * (float)targetAngle;
    yield return StartCoroutine(
      NORVIRIX.Fade.FloatFade(_t => {
        _execInfo.PhoenixEffect.localEulerAngles = NikuEase.Lerp(stRot, edRot, _t);
      }, 0.2f));

    Vector3 stPos = _execInfo.myPos;
    // The dash runs 1000 units from the start position along the target angle.
    Vector3 edPos = stPos+(Vector3)NikuMath.GetAng2Vect(1000, targetAngle);

    BulletManager.SetBulletPos(_execInfo.BulletID, stPos);
    BulletManager.Instance.SetBulletActive(_execInfo.BulletID);

    // FRAME_MAX_DASH / 30 gives the dash length in seconds: 18 / 30 = 0.6 s.
    const float FRAME_MAX_DASH = 18;
    yield return StartCoroutine(
      NORVIRIX.Fade.FloatFade(_t => {
        // SinIn easing starts the dash slowly and speeds it up. The bullet follows the effect each
        // step and the damage check is run with 85.
        var movePos = NikuEase.Lerp(stPos, edPos, _t, NikuEase.EASING.SinIn);
        _execInfo.PhoenixEffect.localPosition = movePos;

        BulletManager.SetBulletPos(_execInfo.BulletID, movePos);
        SeqBattle.Instance.PhoenixFlameAssaultWaveUpdateDamage(_execInfo.myChrId, _execInfo.BulletID, 85.0f);
      }, FRAME_MAX_DASH / 30.0f));
    BulletManager.StopBullet(_execInfo.BulletID);
  }

  private IEnumerator PhoenixFlameAssaultWaveReturnMove(PhoenixFlameAssaultWaveInfo _execInfo) {
    yield return YieldInstructionCache.WaitForFixedUpdate;

    // Shows the character and its effects again before the offset drops back to zero, reversing
    // the hide step in the transformation.
    SetCharaDispON();
    SeqBattle.DispSpChrEffectJump(true, _execInfo.myChrId);
    PhoenixFlameAssaultWaveAllEffectsOnOff(true, _execInfo.myChrId);

    Vector2 stPos = GetOffsetPos();
    yield return StartCoroutine(
      NORVIRIX.Fade.FloatFade(_t => {
        SetOffsetPos(NikuEase.Lerp(stPos, Vector2.zero, _t, NikuEase.EASING.Linear));
      }, 0.3f));
  }

  /// <summary>
  /// Takes any number of character ids. For each one it switches the boss fire and then shows or
  /// hides the life gauge and restarts or stops the back fire to match.
  /// </summary>
  private void PhoenixFlameAssaultWaveAllEffectsOnOff(bool _b, params int[] _ids) {
    foreach (int _id in _ids) {
      var execStatus = RingStatus.Instance.ChrList[_id];
      var execBall = execStatus.chrBall;
      execBall._DispBossFire(_b);
      if (_b) {
        execStatus.ShowLifeGaugeIfMyClientEnemy();
        execBall.BackFireReStart();
      } else {
        execStatus.HideLifeGaugeIfMyClientEnemy();
        execBall.BackFireStop();
      }
    }
  }

  private void EndCombo_PhoenixFlameAssaultWave(PhoenixFlameAssaultWaveInfo _execInfo) {
    // The phoenix effect is destroyed first, then the usual pose, direction, speed, rotation and
    // combo flags are reset before CONF_READY is set.
    _execInfo.PhoenixEffect.SafeDestroy();
    SeqBattle.ClrComboAtack(_execInfo.myChrId);
    _execInfo.myStatus.SetCharaPat(DISPPAT.WAIT);
    SeqBattle.SetCharaDir(_execInfo.myChrId, -90);
    SeqBattle.SetCharaSpeed(_execInfo.myChrId, 0);
    SetOffsetRotZ(0f, false);
    SeqBattle.ClrComboUse(_execInfo.myChrId);
    ChgChrIdleON();
    SeqBattle.ClrCharaStatus(_execInfo.myChrId, ChrStatus.CHR_USESTS_SPABLON);
    SetConf(CONF_STS.CONF_READY, false);
  }
}
