/*
 * Scripts two special moves as coroutines on the battle sequencer. BritishSteelEdge has a failed
 * and a main variant: the attacker leaps, catches the falling receiver in mid-air and drives them
 * down. Cleanup then restores camera, sorting and effects. NemesisDriverKai builds an info object,
 * sets the phase to SKLEXECWAIT and chains step coroutines before tallying damage and setting
 * TURNEND. Each FloatFade callback gets a 0–1 progress value over its duration and writes both the
 * status position and the ball position, so the logical and drawn positions move together.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class SeqBattle : UIBase
{
  // =======================================================
  // BritishSteelEdge
  // =======================================================

  #region BritishSteelEdge

  private IEnumerator _BritishSteelEdge_FailedAttack(BritishSteelEdgeInfo execInfo)
  {
    // A receiver above y 85 is pulled down to 85, keeping its x. Status and ball are both set so
    // that later heights measured from rcvStatus.nowpos2 start from the capped value.
    if (execInfo.rcvPos.y > 85f)
    {
      var newRcvPos = new Vector2(execInfo.rcvStatus.nowpos2.x, 85f);
      execInfo.rcvStatus.setNowPos(newRcvPos, false);
      execInfo.rcvBall.SetPos(newRcvPos);
    }

    // startPos is captured once so every frame of the fade lerps from a fixed origin. jumpPos uses
    // x = 300 × DirectionMod, so DirectionMod -1 gives x -300 at the receiver's (possibly clamped)
    // y.
    var startPos = execInfo.atkStatus.nowpos2;
    var jumpPos = new Vector2(300f * execInfo.DirectionMod, execInfo.rcvStatus.nowpos2.y);

    // 先制攻撃
    execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
    execInfo.atkBall.ChgChrIdleOFF();

    // For 0.5 s the attacker slides to jumpPos, tilts toward KUMO_ROT_DOWNPC on the facing side
    // and bobs on a 0–200 wave offset.
    yield return NORVIRIX.Fade.FloatFade(
      _t =>
      {
        var natkpos = (Vector2)NikuEase.Lerp(startPos, jumpPos, _t);
        execInfo.atkStatus.setNowPos(natkpos, false);
        execInfo.atkBall.SetPos(natkpos);

        var rotOffset = NikuEase.Lerp(0f, KUMO_ROT_DOWNPC, _t) * execInfo.DirectionMod;
        execInfo.atkBall.SetOffsetRotZ(rotOffset);

        var jumpOffsetY = NikuEase.LerpWave(0f, 200f, _t, NikuEase.EASINGWAVE.QuadOutInWave);
        execInfo.atkBall.SetOffsetPos(Vector2.up * jumpOffsetY);
      },
      0.5f
    );

    // impactPos lies one combined radius past the receiver on the DirectionMod side. With receiver
    // x 100, sizes 40 + 60 and DirectionMod 1, it gives x 200, and the camera centres at x 150,
    // raised by PHANTOM_JUMP_MOVE.
    var distance = execInfo.rcvSize + execInfo.atkSize;
    var impactPos = execInfo.rcvStatus.nowpos2 + Vector2.right * execInfo.DirectionMod * distance;
    RingCamera.ZoomInFree(
      (impactPos.x + execInfo.rcvStatus.nowpos2.x) / 2f,
      impactPos.y + PHANTOM_JUMP_MOVE,
      0.5f
    );

    // Both shadow coroutines are started without being awaited, so they shrink alongside the next
    // fade.
    StartCoroutine(
      execInfo.atkBall.ShadowScaleOut(
        0.35f,
        0.5f,
        0.5f,
        0.5f,
        NORVIRIX.Easing.QuadOut
      )
    );
    StartCoroutine(
      execInfo.rcvBall.ShadowScaleOut(
        0.35f,
        0.5f,
        0.5f,
        0.5f,
        NORVIRIX.Easing.QuadIn
      )
    );
    // Over 0.35 s the receiver drops from offset 1000 to PHANTOM_JUMP_MOVE while spinning from
    // 500° to -180°. The attacker moves to impactPos and rises to the same height, so both meet at
    // one height when the fade ends.
    yield return NORVIRIX.Fade.FloatFade(
      _t =>
      {
        var nrcvoffy = NikuEase.Lerp(1000f, PHANTOM_JUMP_MOVE, _t, NikuEase.EASING.QuadIn);
        execInfo.rcvBall.SetOffsetPos(Vector2.up * nrcvoffy);

        var nrcvrot = NikuEase.Lerp(500f, -180f, _t) * execInfo.DirectionMod;
        execInfo.rcvBall.SetOffsetRotZ(nrcvrot);

        var natkpos = (Vector2)NikuEase.Lerp(jumpPos, impactPos, _t);
        execInfo.atkStatus.setNowPos(natkpos, false);
        execInfo.atkBall.SetPos(natkpos);

        var natkoffy = NikuEase.Lerp(0f, PHANTOM_JUMP_MOVE, _t, NikuEase.EASING.QuadOut);
        execInfo.atkBall.SetOffsetPos(Vector2.up * natkoffy);

        var natkrot = NikuEase.Lerp(0f, 45f, _t) * execInfo.DirectionMod;
        execInfo.atkBall.SetOffsetRotZ(natkrot);
      },
      0.35f
    );
    SoundManagerUI.Instance.PlaySE(SeId.SE_29);
    _SetSkillHitEffect(
      execInfo.atkId,
      execInfo.rcvId,
      execInfo.rcvStatus.nowpos2 + Vector2.up * PHANTOM_JUMP_MOVE,
      0.5f,
      false,
      execInfo.isWeakHit,
      G_Ring.ChrList[execInfo.atkId],
      1f,
      1f,
      true
    );
    // Each hit's damage is cast to int and kept, not shown, so a single summed number can be
    // displayed after the last hit.
    var impactDmg = (int)BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, execInfo.skillDamage, 3, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
    yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.3f);

    // つかみ
    var grapplePos = execInfo.rcvStatus.nowpos2 + Vector2.right * execInfo.DirectionMod * execInfo.rcvSize;
    yield return NORVIRIX.Fade.FloatFade(
      _t =>
      {
        var natkpos = (Vector2)NikuEase.Lerp(impactPos, grapplePos, _t, NikuEase.EASING.SinIn);
        execInfo.atkStatus.setNowPos(natkpos, false);
        execInfo.atkBall.SetPos(natkpos);

        var natkrot = NikuEase.Lerp(45f, KMO_TURN_ROT, _t, NikuEase.EASING.SinIn) * execInfo.DirectionMod;
        execInfo.atkBall.SetOffsetRotZ(natkrot);
      },
      0.2f
    );
    SoundManagerUI.Instance.PlaySE(SeId.SE_29);
    _SetSkillHitEffect(
      execInfo.atkId,
      execInfo.rcvId,
      execInfo.rcvStatus.nowpos2 + Vector2.up * PHANTOM_JUMP_MOVE,
      0.5f,
      false,
      execInfo.isWeakHit,
      G_Ring.ChrList[execInfo.atkId],
      1f,
      1f,
      true
    );
    // The damage animation is hidden before this grab hit.
    execInfo.rcvLife.HideDamageAnime();
    var grappleDmg = (int)BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, execInfo.skillDamage, 5, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
    yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.1f);

    // 落下
    execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
    execInfo.Sweat.SetActive(true);
    yield return NORVIRIX.Fade.FloatFade(
      _t =>
      {
        var wave = NikuEase.LerpWave(-8f, 8f, _t, NikuEase.EASINGWAVE.LinearWave, 4f, 0.25f);
        execInfo.atkBall.SetOffsetPos(new Vector2(wave, PHANTOM_JUMP_MOVE));
        execInfo.rcvBall.SetOffsetPos(new Vector2(wave, PHANTOM_JUMP_MOVE));
      },
      0.8f
    );
    // The camera targets execInfo.rcvPos, the position captured in execInfo, not the clamped y set
    // above.
    RingCamera.ZoomInFree(execInfo.rcvPos.x, execInfo.rcvPos.y, 0.35f, true, 1f);
    StartCoroutine(
      execInfo.atkBall.ShadowScaleIn(
        0.15f,
        0.5f,
        0.5f,
        0.5f,
        NORVIRIX.Easing.QuadIn
      )
    );
    StartCoroutine(
      execInfo.rcvBall.ShadowScaleIn(
        0.15f,
        0.5f,
        0.5f,
        0.5f,
        NORVIRIX.Easing.QuadIn
      )
    );
    // The 0.35 s fall remaps progress with ExpoOut, then eases rotDelta toward SD_ROT_ATACKJUMP4
    // with ElasticIn. Both balls spin from that shared delta while their offsets drop from
    // PHANTOM_JUMP_MOVE to 0, so they land together.
    yield return NORVIRIX.Fade.FloatFade(
      _t =>
      {
        // クルクル
        var t = NikuEase.Lerp(0f, 1f, _t, NikuEase.EASING.ExpoOut);
        var rotDelta = NikuEase.Lerp(0f, SD_ROT_ATACKJUMP4, t, NikuEase.EASING.ElasticIn) * execInfo.DirectionMod;

        execInfo.atkBall.SetOffsetRotZ(rotDelta - 90f * execInfo.DirectionMod);
        execInfo.rcvBall.SetOffsetRotZ(180f + rotDelta);

        // 汗
        var rotAngle = 45f * execInfo.DirectionMod - rotDelta / 2;
        execInfo.Sweat.localRotation = Quaternion.Euler(Vector3.forward * rotAngle);
        execInfo.Sweat.localPosition = Vector2.up * 70f / 2 + Vector2.up.GetRotated(rotAngle) * 70f;

        // 落下位置固定
        var fallPos = execInfo.rcvStatus.nowpos2 + Vector2Extensions.GetRotated(Vector2.right, rotDelta) * execInfo.DirectionMod * execInfo.rcvSize;
        execInfo.atkStatus.setNowPos(fallPos, false);
        execInfo.atkBall.SetPos(fallPos);

        // 落下
        var startOffsetY = NikuEase.Lerp(PHANTOM_JUMP_MOVE, 0, _t, NikuEase.EASING.QuadIn);
        execInfo.atkBall.SetOffsetPos(Vector2.up * startOffsetY);
        execInfo.rcvBall.SetOffsetPos(Vector2.up * startOffsetY);
      },
      0.35f
    );
    SoundManagerUI.Instance.PlaySE(SeId.SE_28);
    G_BoundEffect.SetBoundEx(50d, 0.2f, false, 5);
    HitStop.Instance.SetHitStop(G_SklUseID, NIKU_ENUMS.HITTYPE.SKILL);
    _SetSkillHitEffect(
      execInfo.atkId,
      execInfo.rcvId,
      execInfo.rcvStatus.nowpos2,
      0.5f,
      false,
      execInfo.isWeakHit,
      G_Ring.ChrList[execInfo.atkId],
      1f,
      1f,
      false
    );
    var fallDmg = (int)BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, execInfo.skillDamage, 5, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
    // The three stored hit values are shown as one number, so hits of 120, 200 and 200 display
    // 520.
    SetHitDmagePos(execInfo.rcvId, execInfo.atkId, impactDmg + grappleDmg + fallDmg, false, false, true);
    yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.1f);

    execInfo.Sweat.SetActive(false);
    // Both jumps back to their starting positions are started first, then awaited one after the
    // other. The second wait therefore overlaps the first, and neither ball is left mid-jump when
    // the coroutine returns.
    execInfo.atkBall.SetCommonJumpTurnTo((Vector2)execInfo.atkPos, 50f, 2.5f, KMO_TURN_ROT * execInfo.DirectionMod, 0);
    execInfo.rcvBall.SetCommonJumpTurnTo((Vector2)execInfo.rcvPos, PB_1ST_JUMP_HEIGHT, 2.5f, KMO_TURN_ROT * execInfo.DirectionMod, 0);
    yield return execInfo.atkBall.WaitForConfReady();
    yield return execInfo.rcvBall.WaitForConfReady();
  }

  /// <summary>
  /// Same approach and first hit as the failed variant. It differs in a scaled camera zoom, a
  /// stronger bound on the grab, a straight 0.15 s drop, a crack gimmick and a heavier final hit,
  /// and it leaves both characters where they land.
  /// </summary>
  private IEnumerator _BritishSteelEdge_MainAttack(BritishSteelEdgeInfo execInfo)
  {
    if (execInfo.rcvPos.y > 85f)
    {
      var newRcvPos = new Vector2(execInfo.rcvStatus.nowpos2.x, 85f);
      execInfo.rcvStatus.setNowPos(newRcvPos, false);
      execInfo.rcvBall.SetPos(newRcvPos);
    }

    var startPos = execInfo.atkStatus.nowpos2;
    var jumpPos = new Vector2(300f * execInfo.DirectionMod, execInfo.rcvStatus.nowpos2.y);

    // 先制攻撃
    execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
    execInfo.atkBall.ChgChrIdleOFF();

    yield return NORVIRIX.Fade.FloatFade(
      _t =>
      {
        var natkpos = (Vector2)NikuEase.Lerp(startPos, jumpPos, _t);
        execInfo.atkStatus.setNowPos(natkpos, false);
        execInfo.atkBall.SetPos(natkpos);

        var rotOffset = NikuEase.Lerp(0f, KUMO_ROT_DOWNPC, _t) * execInfo.DirectionMod;
        execInfo.atkBall.SetOffsetRotZ(rotOffset);

        var jumpOffsetY = NikuEase.LerpWave(0f, 200f, _t, NikuEase.EASINGWAVE.QuadOutInWave);
        execInfo.atkBall.SetOffsetPos(Vector2.up * jumpOffsetY);
      },
      0.5f
    );

    var distance = execInfo.rcvSize + execInfo.atkSize;
    var impactPos = execInfo.rcvStatus.nowpos2 + Vector2.right * execInfo.DirectionMod * distance;
    // The extra zoom argument is 2.5 divided by the attacker's chrScale, so a chrScale of 2 passes
    // 1.25.
    RingCamera.ZoomInFree(
      (impactPos.x + execInfo.rcvStatus.nowpos2.x) / 2f,
      impactPos.y + PHANTOM_JUMP_MOVE,
      0.5f,
      true,
      2.5f / execInfo.atkStatus.chrScale
    );

    StartCoroutine(
      execInfo.atkBall.ShadowScaleOut(
        0.35f,
        0.5f,
        0.5f,
        0.5f,
        NORVIRIX.Easing.QuadOut
      )
    );
    StartCoroutine(
      execInfo.rcvBall.ShadowScaleOut(
        0.35f,
        0.5f,
        0.5f,
        0.5f,
        NORVIRIX.Easing.QuadIn
      )
    );
    yield return NORVIRIX.Fade.FloatFade(
      _t =>
      {
        var nrcvoffy = NikuEase.Lerp(1000f, PHANTOM_JUMP_MOVE, _t, NikuEase.EASING.QuadIn);
        execInfo.rcvBall.SetOffsetPos(Vector2.up * nrcvoffy);

        var nrcvrot = NikuEase.Lerp(500f, -180f, _t) * execInfo.DirectionMod;
        execInfo.rcvBall.SetOffsetRotZ(nrcvrot);

        var natkpos = (Vector2)NikuEase.Lerp(jumpPos, impactPos, _t);
        execInfo.atkStatus.setNowPos(natkpos, false);
        execInfo.atkBall.SetPos(natkpos);

        var natkoffy = NikuEase.Lerp(0f, PHANTOM_JUMP_MOVE, _t, NikuEase.EASING.QuadOut);
        execInfo.atkBall.SetOffsetPos(Vector2.up * natkoffy);

        var natkrot = NikuEase.Lerp(0f, 45f, _t) * execInfo.DirectionMod;
        execInfo.atkBall.SetOffsetRotZ(natkrot);
      },
      0.35f
    );

    SoundManagerUI.Instance.PlaySE(SeId.SE_29);
    _SetSkillHitEffect(
      execInfo.atkId,
      execInfo.rcvId,
      execInfo.rcvStatus.nowpos2 + Vector2.up * PHANTOM_JUMP_MOVE,
      0.5f,
      false,
      execInfo.isWeakHit,
      G_Ring.ChrList[execInfo.atkId],
      1f,
      1f,
      true
    );
    var impactDmg = (int)BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, execInfo.skillDamage, 3, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
    yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.3f);

    var grapplePos = execInfo.rcvStatus.nowpos2 + Vector2.right * execInfo.DirectionMod * execInfo.rcvSize;
    yield return NORVIRIX.Fade.FloatFade(
      _t =>
      {
        var natkpos = (Vector2)NikuEase.Lerp(impactPos, grapplePos, _t, NikuEase.EASING.SinIn);
        execInfo.atkStatus.setNowPos(natkpos, false);
        execInfo.atkBall.SetPos(natkpos);

        var natkrot = NikuEase.Lerp(45f, KMO_TURN_ROT, _t, NikuEase.EASING.SinIn) * execInfo.DirectionMod;
        execInfo.atkBall.SetOffsetRotZ(natkrot);
      },
      0.2f
    );

    // The grab hit here adds a bound of 100 lasting DEVIL_WAIT_TIME and plays SE_30.
    G_BoundEffect.SetBoundEx(100d, DEVIL_WAIT_TIME, true, 5);
    SoundManagerUI.Instance.PlaySE(SeId.SE_30);
    _SetSkillHitEffect(
      execInfo.atkId,
      execInfo.rcvId,
      execInfo.rcvStatus.nowpos2 + Vector2.up * PHANTOM_JUMP_MOVE,
      0.5f,
      false,
      execInfo.isWeakHit,
      G_Ring.ChrList[execInfo.atkId],
      1f,
      1f,
      true
    );
    var grappleDmg = (int)BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, execInfo.skillDamage, 5, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
    yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.3f);

    // 落下
    RingCamera.ZoomInFree(grapplePos.x, grapplePos.y, 0.15f, true, 1f);
    StartCoroutine(
      execInfo.atkBall.ShadowScaleIn(
        0.15f,
        0.5f,
        0.5f,
        0.5f,
        NORVIRIX.Easing.QuadIn
      )
    );
    StartCoroutine(
      execInfo.rcvBall.ShadowScaleIn(
        0.15f,
        0.5f,
        0.5f,
        0.5f,
        NORVIRIX.Easing.QuadIn
      )
    );
    // Only the height offsets fall here, with no spin, so the pair drops straight down onto
    // grapplePos's column.
    yield return NORVIRIX.Fade.FloatFade(
      _t =>
      {
        var startOffsetY = NikuEase.Lerp(PHANTOM_JUMP_MOVE, 0, _t, NikuEase.EASING.QuadIn);
        execInfo.atkBall.SetOffsetPos(Vector2.up * startOffsetY);
        execInfo.rcvBall.SetOffsetPos(Vector2.up * startOffsetY);
      },
      0.15f
    );

    SoundManagerUI.Instance.PlaySE(SeId.SE_28);
    G_BoundEffect.SetBoundEx(100d, 0.2f, false, 5);
    // The crack gimmick is placed at the receiver's nowpos, the point where the crash lands.
    GimicManager.Instance.SetGimicPrefab(execInfo.rcvStatus.nowpos.x, execInfo.rcvStatus.nowpos.y, GimicManager.GIMIC_OBJ_ID.CRACK, 5f, 1f, 1f);
    HitStop.Instance.SetHitStop(G_SklUseID, NIKU_ENUMS.HITTYPE.SKILL);
    _SetSkillHitEffect(
      execInfo.atkId,
      execInfo.rcvId,
      execInfo.rcvStatus.nowpos2,
      0.5f,
      false,
      execInfo.isWeakHit,
      G_Ring.ChrList[execInfo.atkId],
      1f,
      1f,
      false
    );
    var crashDmg = (int)BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, execInfo.skillDamage, 10, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
    // The displayed total is impact + grapple + crash. The crash passes 10 where the earlier hits
    // pass 3 and 5.
    SetHitDmagePos(execInfo.rcvId, execInfo.atkId, impactDmg + grappleDmg + crashDmg, false, false, true);
    yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.3f);
  }

  /// <summary>
  /// Releases the sweat object and zooms the camera out. It turns the attacker's effects back on
  /// with AtkParams.
  /// </summary>
  private void _BritishSteelEdge_Cleanup(BritishSteelEdgeInfo execInfo)
  {
    execInfo.Sweat.SafeDestroy();
    RingCamera.ZoomOUT(0.25f);
    SortFlag = true;
    execInfo.atkStatus.ToggleAllEffects(true, execInfo.AtkParams);
    // Receiver rotation, offset and effects are reset only while it is still alive.
    if (execInfo.rcvStatus.isEnemyAlive)
    {
      execInfo.rcvBall.SetOffsetRotZ(0f);
      execInfo.rcvBall.SetOffsetPos(Vector2.zero);
      execInfo.rcvStatus.ToggleAllEffects(true);
    }
  }

  #endregion BritishSteelEdge

  // =======================================================
  // NemesisDriverKai
  // =======================================================

  #region NemesisDriverKai

  public void PhaseNemesisDriverKaiStart()
  {
    _PhaseSP_NemesisDriverKai_Start();
  }

  private void _PhaseSP_NemesisDriverKai_Start()
  {
    // A fresh info object is made for each use. Preparation fills it before the phase changes and
    // the coroutine starts, so the steps never see an unfilled object.
    var execInfo = new NemesisDriverKaiInfo();
    _NemesisDriverKai_Preparation(execInfo);
    SetPhaseSts(PHASE_STS.SKLEXECWAIT);
    StartCoroutine(_PhaseSP_NemesisDriverKai(execInfo));
  }

  /// <summary>
  /// Runs the move's steps strictly in order, each awaited before the next. It then does the damage
  /// tally and gauge update, and only after cleanup sets TURNEND.
  /// </summary>
  private IEnumerator _PhaseSP_NemesisDriverKai(NemesisDriverKaiInfo execInfo)
  {
    // スキルの設定が完了するまで待つ
    yield return new WaitForFixedUpdate();

    yield return _NemesisDriverKai_GetInPosition(execInfo);
    yield return _NemesisDriverKai_KickToRope(execInfo);
    yield return _NemesisDriverKai_KickUp(execInfo);
    yield return StartCoroutine(StartToEndCutinCo());
    yield return _NemesisDriverKai_Execute(execInfo);
    yield return _NemesisDriverKai_JumpDown(execInfo);

    yield return RingCamera.Instance.zoomOutCoroutine(0.25f);

    // 最後に纏めてダメージ計算を行う
    var dmg = ACTUAL_SP_UpdateDamageWithAddStatus(
      execInfo.rcvId, execInfo.atkId,
      0,
      0,
      NIKU_ENUMS.HIT_COUNT_TYPE.LAST
    );
    SetHitDmagePos(execInfo.rcvId, execInfo.atkId, (int)dmg - execInfo.rcvInitialDamage, false, false, true);
    // Each character in derivedHitList gets the same final update but a displayed value of 0.
    execInfo.derivedHitList.ForEach(_cs =>
    {
      ACTUAL_SP_UpdateDamageWithAddStatus(_cs.chrid, execInfo.atkId, 0, 0, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
      SetHitDmagePos(_cs.chrid, execInfo.atkId, 0, false, false, true);
    });

    // ゲージ増加処理
    yield return StartCoroutine(spMobAnaStart(execInfo.totalDamage));

    _NemesisDriverKai_CleanUp(execInfo);
    SetPhaseSts(PHASE_STS.TURNEND);
  }

  /// <summary>
  /// Calls Initialize with the current skill user and hit IDs. Both effect objects are scaled by
  /// the receiver's chrScale, and the lightning effect is parented under the R3500 child.
  /// </summary>
  private void _NemesisDriverKai_Preparation(NemesisDriverKaiInfo execInfo)
  {
    // 変数初期化
    execInfo.Initialize(G_SklUseID, G_SklHitID);

    var lightningRoot = G_Transform.FindChild("LayerMove/LayerTOP/R3500");
    execInfo.skillEff = new SpSkillEffect<NemesisDriverKaiGround>(BulletManager.Instance.gameObject, SpSkillEffectPrefabType.Main);
    execInfo.skillEff.localScale = Vector3.one * execInfo.rcvStatus.chrScale;
    execInfo.lightningEff = new SpSkillEffect<NemesisDriverKaiLightning>(lightningRoot.gameObject, SpSkillEffectPrefabType.Other, "Lightning");
    execInfo.lightningEff.localScale = Vector3.one * execInfo.rcvStatus.chrScale;

    StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VS1);

    execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
    execInfo.atkBall.SetOffsetRotZ(0f);

    // 演出を見やすく
    execInfo.atkStatus.ToggleAllEffects(false, execInfo.skillParam);
    execInfo.rcvStatus.ToggleAllEffects(false, execInfo.skillParam);
  }

  /// <summary>
  /// Clears the receiver's damage animation, zooms onto both characters and slides the attacker
  /// beside the receiver. With receiver x 0, sizes 50 + 50 and DirectionModifier 1, the target x is
  /// 100.
  /// </summary>
  private IEnumerator _NemesisDriverKai_GetInPosition(NemesisDriverKaiInfo execInfo)
  {
    yield return YieldInstructionCache.WaitForFixedUpdate;

    execInfo.rcvBall.StopDamagedAnim();
    execInfo.rcvLife.HideDamageAnime();

    yield return RingCamera.Instance.zoomInChrCoroutine(execInfo.rcvId, execInfo.atkId, 0.25f);

    var startPos = execInfo.atkPos;
    var endPos = execInfo.rcvPos + Vector3.right * execInfo.DirectionModifier * (execInfo.atkSize + execInfo.rcvSize);
    // Only atkStatus.nowpos is set in this fade; the ball position is not written here.
    yield return NORVIRIX.Fade.FloatFade(
      _t => execInfo.atkStatus.nowpos = NikuEase.Lerp(startPos, endPos, _t),
      0.2f
    );

    yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.3f);
  }

  /// <summary>
  /// The kick is started, not awaited, so the hit can land halfway through it. The receiver's
  /// flight then runs alongside the rest of the kick and the attacker's drop.
  /// </summary>
  private IEnumerator _NemesisDriverKai_KickToRope(NemesisDriverKaiInfo execInfo)
  {
    yield return YieldInstructionCache.WaitForFixedUpdate;

    var startRot = 0f;
    var endRot = -180f * execInfo.DirectionModifier;

    // The jump is an upward offset equal to the attacker's size.
    var jumpPos = Vector3.up * execInfo.atkSize;

    var rcvStartPos = execInfo.rcvPos;
    // The receiver flies to x -300 or 300 depending on isRightOfTarget. The flight time is
    // distance over 1000, so going from x 100 to -300 takes 0.4 s.
    var rcvEndPos = new Vector3(execInfo.isRightOfTarget ? -300f : 300f, rcvStartPos.y);
    var _rcvTime = Vector2.Distance(rcvStartPos, rcvEndPos) / 1000f;

    var kickCo = StartCoroutine(
      NORVIRIX.Fade.FloatFade(
        _t =>
        {
          execInfo.atkBall.SetOffsetRotZ(NikuEase.Lerp(startRot, endRot, _t, NikuEase.EASING.Linear));
          execInfo.atkBall.SetOffsetPos(NikuEase.Lerp(Vector3.zero, jumpPos, _t, NikuEase.EASING.Linear));
        },
        0.2f
      )
    );

    // Waiting 0.1 s of the 0.2 s kick puts the hit at its midpoint.
    yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.1f);

    // The hit effect sits midway between the offset attacker and the receiver.
    var hitPos = NikuMath.GetMedPoint(execInfo.atkPos + (Vector3)execInfo.AtkOffsetPos, execInfo.rcvPos);
    _SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, hitPos, 0.25f, false, execInfo.isHitWeak, execInfo.atkStatus);
    SoundManagerUI.Instance.PlaySE(SeId.SE_20);
    execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);

    // 対象が食らうダメージ
    var dmg = (int)BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, execInfo.oneHitDamage, 2, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
    // The hit's damage is added to totalDamage, which later feeds the gauge coroutine.
    execInfo.totalDamage += dmg;

    // 対象と対象に一瞬近づいた敵陣営のキャラが揃ったときにズームアウト
    if (execInfo.isRcvOnRight == execInfo.isRightOfTarget)
    {
      RingCamera.ZoomOUT(0.25f);
    }

    var kickedCo = StartCoroutine(
      NORVIRIX.Fade.FloatFade(
        _t =>
        {
          var p = NikuEase.Lerp(rcvStartPos, rcvEndPos, _t, NikuEase.EASING.QuadOut);
          var r = NikuEase.Lerp(0f, 20f * execInfo.DirectionModifier, _t, NikuEase.EASING.Linear);
          execInfo.rcvStatus.nowpos = p;
          execInfo.rcvBall.SetPos(p);
          execInfo.rcvBall.SetOffsetRotZ(r);
        },
        _rcvTime
      )
    );

    // The kick is awaited first; the receiver's flight keeps running.
    yield return kickCo;

    // The attacker comes down to atkSize below atkPos while its jump offset returns to zero.
    var atkStartPos = execInfo.atkPos;
    var atkEndPos = execInfo.atkPos + Vector3.down * execInfo.atkSize;
    yield return NORVIRIX.Fade.FloatFade(
      _t =>
      {
        execInfo.atkBall.SetOffsetPos(NikuEase.Lerp(jumpPos, Vector3.zero, _t, NikuEase.EASING.Linear));
        var p = NikuEase.Lerp(atkStartPos, atkEndPos, _t, NikuEase.EASING.Linear);
        execInfo.atkStatus.nowpos = p;
        execInfo.atkBall.SetPos(p);
      },
      0.2f
    );

    // Waiting on the flight last ensures the receiver has reached its end point before the next
    // step begins.
    yield return kickedCo;
  }

  #endregion NemesisDriverKai
}
