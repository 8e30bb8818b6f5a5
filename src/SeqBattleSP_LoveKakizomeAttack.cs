/*
 * Runs a special attack in which the attacker picks up a brush, traces calligraphy strokes across
 * the ring while damaging targets under the brush, lands, then hits every struck target again with
 * a final kanji blow. One LoveKakizomeAttackInfo is created per use and carries all shared state
 * through the coroutine: effects, the list of struck targets, stroke damage per target and the
 * final total damage. The stages run strictly in sequence (equip, write, last jump, kanji attack,
 * mob sequence, cleanup), and the phase stays in SKLEXECWAIT until cleanup sets TURNEND. Stroke
 * hits go through HitManager flags, so a target takes one hit per continuous contact with the
 * brush.
 */
using System.Collections;
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public partial class SeqBattle
{
  public void PhaseLoveKakizomeAttackStart()
  {
    _PhaseSP_LoveKakizomeAttack_Start();
  }

  /// <summary>
  /// Preparation runs synchronously before the status change and coroutine start, so every effect
  /// and flag is in place before the first yielded frame.
  /// </summary>
  private void _PhaseSP_LoveKakizomeAttack_Start()
  {
    LoveKakizomeAttackInfo execInfo = new LoveKakizomeAttackInfo();

    _LoveKakizomeAttack_Preparation(execInfo);
    SetPhaseSts(PHASE_STS.SKLEXECWAIT);
    StartCoroutine(_PhaseSP_LoveKakizomeAttack(execInfo));
  }

  /// <summary>
  /// The stage order matters: the kanji stage reads targetList and damagePerTarget, which only the
  /// write stage fills.
  /// </summary>
  private IEnumerator _PhaseSP_LoveKakizomeAttack(LoveKakizomeAttackInfo execInfo)
  {
    yield return new WaitForFixedUpdate();

    yield return _LoveKakizomeAttack_EquipBrush(execInfo);
    yield return _LoveKakizomeAttack_Write(execInfo);
    yield return _LoveKakizomeAttack_LastJump(execInfo);
    yield return _LoveKakizomeAttack_KanjiAttack(execInfo);

    // totalDamage is added to only in the final all-target hit, so the mob sequence receives the
    // kanji blow's damage and not the stroke damage.
    yield return this.WaitForFixedSeconds(0.5f);
    yield return StartCoroutine(spMobAnaStart(execInfo.totalDamage));

    _LoveKakizomeAttack_CleanUp(execInfo);
    SetPhaseSts(PHASE_STS.TURNEND);
  }

  private void _LoveKakizomeAttack_Preparation(LoveKakizomeAttackInfo execInfo)
  {
    // Initialize runs first with the skill user's id; every line below reads atkBall, atkStatus or
    // atkId from execInfo.
    execInfo.Initialize(G_SklUseID);

    execInfo.skillEff = new SpSkillEffect<Kakizome>(BulletManager.Instance.gameObject);
    execInfo.minicharEff = new SpSkillEffect<Calligrapher>(execInfo.atkBall.G_TransChrBase.gameObject, SpSkillEffectPrefabType.Other, "MiniChara");
    execInfo.brushEff = new SpSkillEffect<GameObject>(ParticleEffect.Instance.gameObject, SpSkillEffectPrefabType.Other, "Fude");
    // The brush is scaled by the attacker's chrScale so it matches the character's on-screen size.
    execInfo.brushEff.localScale = (Vector3.one) * execInfo.atkStatus.chrScale;

    StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VSALL);
    execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
    execInfo.atkBall.ChgChrIdleOFF();
    execInfo.atkBall.SetOffsetRotZ(0f);

    // This snapshot of targets only drives the gauge hiding and effect ids here; the hit checks
    // later rescan G_Ring.ChrList every frame.
    List<ChrStatus> targetEnemies = G_Ring.ChrList.Where(_chrStatus => _chrStatus.isTargetChr()).ToList();

    execInfo.atkStatus.HideLifeGaugeIfMyClientEnemy();
    targetEnemies.ForEach(_chrStatus => _chrStatus.HideLifeGaugeIfMyClientEnemy());

    execInfo.atkBall.BackFireStop();

    // The attacker's id is appended so it and all targets go through the same
    // _DispSpChrEffectDefaultChrId(false) call; cleanup undoes it with true for each of them.
    List<int> charaIds = targetEnemies.Select(_chrStatus => _chrStatus.chrid).ToList(); ;
    charaIds.Add(execInfo.atkId);

    _DispSpChrEffectDefaultChrId(false, charaIds.ToArray());
  }

  private Vector3 _LoveKakizomeAttack_ApplyPositionMultiplier(LoveKakizomeAttackInfo execInfo, Vector3 _pos)
  {
    // Scales a point's offset from the ring centre by StrokeMultiplier, so the centre stays fixed
    // and everything else spreads out or shrinks around it; with a multiplier of 2, a point 50
    // units right of centre ends up 100 units right.
    return (_pos - NIKU.RING_CENTER_POS3) * execInfo.StrokeMultiplier + NIKU.RING_CENTER_POS3;
  }

  private IEnumerator _LoveKakizomeAttack_EquipBrush(LoveKakizomeAttackInfo execInfo)
  {
    yield return YieldInstructionCache.WaitForFixedUpdate;

    // The character's body is hidden while the mini character effect plays the brush pickup, and
    // shown again once the brush is in hand.
    yield return CommonOffsetJumpPreliminaryMove(execInfo.atkStatus);

    execInfo.minicharEff.SetActive(true);
    yield return YieldInstructionCache.WaitForFixedUpdate;
    execInfo.minicharEff.script.SwitchToStay();

    execInfo.atkBall.SetBodyDispOFF();

    // brushStart (one sizeH to the right) is only the position before the effect is enabled; the
    // fade overwrites it on its first step with a position based on brushEnd (one sizeH left, half
    // a sizeH up).
    Vector3 brushStart = execInfo.AtkPos + Vector3.right * execInfo.atkStatus.sizeH,
            brushEnd = execInfo.AtkPos + Vector3.left * execInfo.atkStatus.sizeH + Vector3.up * execInfo.atkStatus.sizeH / 2;

    // 360 * 3 - 170 = 910 degrees, two full turns plus 190 degrees, spread linearly over the 0.5
    // second fade.
    float brushSpin = 360f * 3 - 170f;

    execInfo.brushEff.localPosition = brushStart;
    execInfo.brushEff.SetActive(true);

    yield return NORVIRIX.Fade.FloatFade(delegate (float _t)
    {
      // The height above brushEnd follows a wave between 0 and 200 with QuadOut then QuadIn
      // easing, so the brush is tossed and falls back while spinning.
      float height = NikuEase.LerpWave(0f, 200f, _t, NikuEase.EASING.QuadOut, NikuEase.EASING.QuadIn);
      float rotation = NikuEase.Lerp(0f, brushSpin, _t, NikuEase.EASING.Linear);
      Vector3 brushPos = brushEnd + (Vector3.up * height);

      execInfo.brushEff.localPosition = brushPos;
      execInfo.brushEff.localRotation = Quaternion.AngleAxis(rotation, Vector3.forward);
    }, 0.5f);

    execInfo.brushEff.SetActive(false);

    // The flying brush is switched off in the same step that the mini character shows its own
    // brush, which hands it over visually.
    execInfo.minicharEff.script.ShowBrush();

    yield return YieldInstructionCache.WaitForFixedUpdate;

    execInfo.minicharEff.SetActive(false);
    execInfo.atkBall.SetBodyDispON();

    yield return this.WaitForFixedSeconds(0.3f);
  }

  private IEnumerator _LoveKakizomeAttack_Write(LoveKakizomeAttackInfo execInfo)
  {
    yield return YieldInstructionCache.WaitForFixedUpdate;

    // Strokes are looked up by number from 1 to strokeDict.Count, so the keys are expected to run
    // 1, 2, ... Count, and strokes are drawn in that order.
    for (int i = 1; i <= execInfo.strokeDict.Count; i++)
    {
      yield return _LoveKakizomeAttack_WriteOneStroke(execInfo, i);
    }
  }

  private IEnumerator _LoveKakizomeAttack_WriteOneStroke(LoveKakizomeAttackInfo execInfo, int _strokeNum)
  {
    yield return YieldInstructionCache.WaitForFixedUpdate;

    // Prepare
    LoveKakizomeAttackInfo.StrokeInfo strokeInfo = execInfo.strokeDict[_strokeNum];

    // A stroke with no data or fewer than two points has no segment to trace and is skipped.
    if (strokeInfo == null || strokeInfo.strokePoints == null || strokeInfo.strokePoints.Count <= 1)
    {
      yield break;
    }

    Vector3 jumpPoint = _LoveKakizomeAttack_ApplyPositionMultiplier(execInfo, strokeInfo.strokePoints[0]),
            nextPoint = _LoveKakizomeAttack_ApplyPositionMultiplier(execInfo, strokeInfo.strokePoints[1]);

    // The direction of the first segment sets the starting angle used for the jump offset and the
    // body rotation.
    float angle = (float)NikuMath.GetPoint2Ang(jumpPoint, nextPoint);

    execInfo.minicharEff.SetActive(false);
    execInfo.atkBall.SetBodyDispON();
    execInfo.atkBall.SetOffsetRotZ(0f);

    yield return YieldInstructionCache.WaitForFixedUpdate;

    // The brush offset is rotated to the stroke direction and subtracted, so the brush tip lands
    // on the first stroke point instead of the character's centre.
    Vector3 usedJumpPoint = jumpPoint - execInfo.BrushRelativeFromMiniChara.GetZRotated(angle);

    execInfo.atkBall.SetCommonJumpTurnTo(usedJumpPoint, 200f, 3f, 0f, 1);

    // The brush pose is switched on only after the jump reports ready, so the character never
    // appears holding the brush mid-air.
    yield return execInfo.atkBall.WaitForConfReady();
    yield return this.WaitForFixedSeconds(0.1f);

    execInfo.minicharEff.SetActive(true);
    execInfo.atkBall.SetBodyDispOFF();

    yield return YieldInstructionCache.WaitForFixedUpdate;

    execInfo.minicharEff.script.SwitchToAttack();
    execInfo.atkBall.SetOffsetRotZ(angle + 90f);

    // Each pass traces the segment from point i to point i + 1; a stroke with n points has n - 1
    // segments.
    for (int i = 0; i < strokeInfo.strokePoints.Count - 1; i++)
    {
      // Stroke data
      Vector3 startPoint = _LoveKakizomeAttack_ApplyPositionMultiplier(execInfo, strokeInfo.strokePoints[i]),
              endPoint = _LoveKakizomeAttack_ApplyPositionMultiplier(execInfo, strokeInfo.strokePoints[i + 1]);
      // The radius is scaled by the same StrokeMultiplier as the positions, so the hit radius
      // matches the scaled stroke.
      float startRadius = strokeInfo.strokeRadius[i] * execInfo.StrokeMultiplier,
            endRadius = strokeInfo.strokeRadius[i + 1] * execInfo.StrokeMultiplier;

      float startAngle = angle,
            finishAngle = angle;

      // When another point follows this segment, the angle turns toward the next segment by the
      // end of this one; positive results are offset by SD_ROT_RETURNJUMP. On the last segment
      // start and finish are equal, so the character does not turn.
      if (i + 2 < strokeInfo.strokePoints.Count)
      {
        Vector3 futurePoint = _LoveKakizomeAttack_ApplyPositionMultiplier(execInfo, strokeInfo.strokePoints[i + 2]);
        finishAngle = (float)NikuMath.GetPoint2Ang(endPoint, futurePoint);
        finishAngle = (finishAngle > 0) ? finishAngle - SD_ROT_RETURNJUMP : finishAngle;
      }

      // strokeLength[i] is used directly as this segment's duration in seconds.
      float time = strokeInfo.strokeLength[i];

      // Execute stroke
      Coroutine strokeCo = 
        StartCoroutine(execInfo.skillEff.script.PlayStroke(_strokeNum, time));

      // The stroke drawing and the character movement run side by side; the move lambda reads the
      // captured variable angle every step, so the turn fade below changes its rotation while it
      // runs.
      Coroutine charaMoveCo =
        StartCoroutine(NORVIRIX.Fade.FloatFade(delegate (float _t)
        {
          Vector3 pos = NikuEase.Lerp(startPoint, endPoint, _t, NikuEase.EASING.QuadOut);
          Vector3 rotatedBrushLocalFromPlayer = execInfo.BrushRelativeFromMiniChara.GetZRotated(angle);
          float scaleByDistance = NikuEase.Lerp(startRadius, endRadius, _t, NikuEase.EASING.QuadOut);

          // The character is placed so that its rotated brush offset lands on the eased stroke
          // position, which keeps the brush tip on the line.
          execInfo.atkStatus.nowpos = pos - rotatedBrushLocalFromPlayer;
          execInfo.atkBall.SetOffsetRotZ(angle + 90f);

          execInfo.minicharEff.script.ScaleBlot(scaleByDistance);

          _LoveKakizomeAttack_HitCheck(execInfo, pos, scaleByDistance);
        }, time));

      // The turn starts after 70% of the segment time and takes the other 30%; for a 1 second
      // segment, the first 0.7 s go straight and the last 0.3 s rotate toward finishAngle.
      yield return this.WaitForFixedSeconds(0.7f * time);
      yield return NORVIRIX.Fade.FloatFade(delegate (float _t)
      {
        angle = NikuEase.Lerp(startAngle, finishAngle, _t, NikuEase.EASING.Linear);
      }, 0.3f * time);

      // Both coroutines are awaited before the next segment, and angle keeps its finishAngle value
      // as the next segment's start.
      yield return charaMoveCo;
      yield return strokeCo;
    }
  }

  /// <summary>
  /// Called on every movement step, so damage lands while the brush passes over a target and not
  /// only at segment ends.
  /// </summary>
  private void _LoveKakizomeAttack_HitCheck(LoveKakizomeAttackInfo execInfo, Vector3 pos, float writeRadius)
  {
    G_Ring.ChrList.ForEach(delegate (ChrStatus _chrStatus)
    {
      if (!_chrStatus.isTargetChr())
      {
        return;
      }

      double distance = NikuMath.GetPoint2Dist(pos, _chrStatus.nowpos);

      // A target out of reach has its hit flag cleared so it can be hit again if a later stroke
      // reaches it; with writeRadius 30 and sizeH 40, a target 75 away is cleared and one 65 away
      // is in contact.
      if (distance > writeRadius + _chrStatus.sizeH)
      {
        HitManager.clrHit(execInfo.atkId, _chrStatus.chrid);

        return;
      }

      // A target already flagged for this attacker is still in contact from an earlier step and is
      // skipped, which gives one hit per contact.
      if (HitManager.chkHit(execInfo.atkId, _chrStatus.chrid))
      {
        return;
      }

      Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_20, 1f);

      int dmageVal = (int)GetSkillDmage(_chrStatus.chrid);

      // Stroke damage goes through BKUP_SP_UpdateDmage with WriteHit, while the final blow uses
      // ACTUAL_SP_UpdateDamageWithAddStatus.
      dmageVal = (int)BKUP_SP_UpdateDmage(_chrStatus.chrid, execInfo.atkId, dmageVal, execInfo.WriteHit);

      _SetSkillHitEffect(execInfo.atkId, _chrStatus.chrid, _chrStatus.nowpos, 0.5f, false, false, execInfo.atkStatus);
      SetHitDmagePos(_chrStatus.chrid, execInfo.atkId, dmageVal);

      _chrStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);

      // The target is appended on every separate hit, so a target struck by several strokes
      // appears in targetList once per hit.
      execInfo.targetList.Add(_chrStatus);
      
      // damagePerTarget adds up the stroke damage already shown for each target so the final blow
      // can show only the remaining amount.
      if(!execInfo.damagePerTarget.ContainsKey(_chrStatus))
      {
        execInfo.damagePerTarget.Add(_chrStatus, 0);
      }
      execInfo.damagePerTarget[_chrStatus] += dmageVal;
      HitManager.setHit(execInfo.atkId, _chrStatus.chrid, _chrStatus.nowpos);
    });
  }

  /// <summary>
  /// The character jumps to LastJumpPosition, then the mini character strikes the floor with the
  /// brush, which triggers the screen bounce, sound and hit effect.
  /// </summary>
  private IEnumerator _LoveKakizomeAttack_LastJump(LoveKakizomeAttackInfo execInfo)
  {
    yield return YieldInstructionCache.WaitForFixedUpdate;

    execInfo.minicharEff.script.SwitchToStay();
    execInfo.atkBall.SetOffsetRotZ(0f);

    Vector3 targetPos = execInfo.LastJumpPosition;
    execInfo.atkBall.SetCommonJumpTurnTo(targetPos, 200f, 3f, 0f, 1);

    yield return execInfo.atkBall.WaitForConfReady();
    yield return this.WaitForFixedSeconds(0.2f);

    execInfo.minicharEff.SetActive(true);
    yield return YieldInstructionCache.WaitForFixedUpdate;
    execInfo.minicharEff.script.SwitchToStay();

    execInfo.minicharEff.script.ShowBrush();
    execInfo.atkBall.SetBodyDispOFF();

    yield return execInfo.minicharEff.script.HitFloorWithBrush();

    G_BoundEffect.SetBoundEx(20f, 0.3f, true, 5);
    Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_40, 1f);

    // The hit effect is placed three quarters of a sizeH left of the attacker and one full sizeH
    // below it, under the brush head.
    HitEffectManager.Instance.SetHitEffectPos(
      _type: HitEffectManager.HIT_TYPE_STS.HITEFFECT_MAKIBISHI,
      _dx: execInfo.AtkPos.x - (execInfo.atkStatus.sizeH * 0.75f),
      _dy: execInfo.AtkPos.y - execInfo.atkStatus.sizeH,
      _wait: 0.3f,
      _rotZ: 0f,
      _rotY: 0f,
      _scaleX: 1f,
      _scaleY: 1f, 
      _mode: HitEffect.HIT_REGIST_MODE.COMMON
    );
  }

  /// <summary>
  /// The kanji animation finishes before damage is applied, and the skill effect fades out only
  /// after every hit is registered.
  /// </summary>
  private IEnumerator _LoveKakizomeAttack_KanjiAttack(LoveKakizomeAttackInfo execInfo)
  {
    yield return YieldInstructionCache.WaitForFixedUpdate;

    yield return execInfo.skillEff.script.KanjiAttack();

    _LoveKakizomeAttack_HitAll(execInfo);

    yield return execInfo.skillEff.script.FadeOut();

    execInfo.minicharEff.SetActive(false);
    // SortFlag is raised after the full character is shown again; the frame waits after it let
    // that take effect before the stage returns.
    execInfo.atkBall.SetCharaDispON();

    this.SortFlag = true;

    yield return YieldInstructionCache.WaitForEndOfFrame;
    yield return YieldInstructionCache.WaitForFixedUpdate;
  }

  /// <summary>
  /// The shake and sound play once for the final blow, even when no target was struck during the
  /// strokes.
  /// </summary>
  private void _LoveKakizomeAttack_HitAll(LoveKakizomeAttackInfo execInfo)
  {
    Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_28, 1f);

    G_BoundEffect.SetBoundEx(75f, 0.7f, true, 10);

    execInfo.targetList.ForEach(delegate (ChrStatus _chrStatus)
    {
      // Targets recorded during the strokes are checked again, so one that no longer counts as a
      // target is skipped.
      if (!_chrStatus.isTargetChr())
      {
        return;
      }

      int dmageVal = (int)GetSkillDmage(_chrStatus.chrid);
      // The final damage value is added to totalDamage in full, but the displayed number subtracts
      // what the strokes already showed; with a final value of 500 and 120 of stroke damage, 380
      // is shown.
      dmageVal = (int)ACTUAL_SP_UpdateDamageWithAddStatus(_chrStatus.chrid, execInfo.atkId, dmageVal, execInfo.LastHit);
      execInfo.totalDamage += dmageVal;

      _SetSkillHitEffect(execInfo.atkId, _chrStatus.chrid, _chrStatus.nowpos, 0.5f, false, false, execInfo.atkStatus);
      SetHitDmagePos(_chrStatus.chrid, execInfo.atkId, dmageVal - execInfo.damagePerTarget[_chrStatus]);

      _chrStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
      _chrStatus.chrBall.SetKnockBack();
    });
  }

  /// <summary>
  /// Every current target gets its gauge, special effect display and wait pose back, then the
  /// attacker's rotation, back fire, gauge and idle motion are restored, undoing what the
  /// preparation switched off.
  /// </summary>
  private void _LoveKakizomeAttack_CleanUp(LoveKakizomeAttackInfo execInfo)
  {
    G_Ring.ChrList.ForEach(delegate (ChrStatus _chrStatus)
    {
      if(!_chrStatus.isTargetChr())
      {
        return;
      }

      _chrStatus.ShowLifeGaugeIfMyClientEnemy();
      _DispSpChrEffectDefaultChrId(true, _chrStatus.chrid);
      _chrStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
    });
    
    execInfo.CleanExecutionInfo();
    execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
    execInfo.atkBall.SetOffsetRotZ(0f);
    _DispSpChrEffectDefaultChrId(true, execInfo.atkId);
    execInfo.atkBall.BackFireReStart();
    execInfo.atkStatus.ShowLifeGaugeIfMyClientEnemy();
    execInfo.atkBall.ChgChrIdleON();
  }
}
