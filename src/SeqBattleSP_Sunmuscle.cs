/*
 * Animates the stages of a special attack that each share one SunMuscleInfo holding the attacker
 * and receiver, their starting positions, the effect objects and the running damage total. In the
 * spin stage the attacker circles a pivot that slides toward the receiver, then rises; the shine
 * and dim stages drive the glow, white-out and background effects; the drop stage falls onto the
 * receiver's starting position and deals area damage there. The cleanup method restores the effect
 * toggles held in the info and destroys its effects.
 */
using System.Collections;
using UnityEngine;

public partial class SeqBattle
{
  private IEnumerator _SunMuscle_SpinningMovement(SunMuscleInfo execInfo)
  {
    // The spin is mirrored by the receiver's side: x of 0 or more gives 1 and negative x gives -1,
    // and the same sign flips the rotation angles below.
    int directionModifier = (execInfo.rcvInitialPos.x >= 0) ? 1 : -1;
    float radius = 120f;
    float startAngle = KUMO_ROT_DOWNPC;    // 180 * (-2)
    float endAngle = -1710f;
    // An onomatopoeia fires each time the angle passes onomatopeIndex * -200, first at -600, then
    // -800 and so on; descending to -1710 crosses thresholds down to -1600, at most one per frame.
    int onomatopeIndex = 3;
    // The pivot starts one radius below the attacker, so the circle passes through the attacker's
    // starting position.
    Vector2 startPivotPos = execInfo.atkInitialPos + (Vector3.down * radius);

    yield return this.WaitForFixedSeconds(0.4f);

    execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.ATACK);
    execInfo.SunMuscleParticle.SetActive(true);

    Beltelio.Singleton<SoundManagerUI>.Instance.PlayLoopSE(SeId.SE_170);

    RingCamera.ZoomINCHR(execInfo.rcvId, execInfo.atkId, 3f);

    Vector2 pivotPos;

    yield return NORVIRIX.Fade.FloatFade(delegate (float _t)
    {
      float angle = NikuEase.Lerp(startAngle, endAngle, _t, NikuEase.EASING.QuadIn);
      // The angle eases in (QuadIn) while the pivot moves linearly, so the spin speeds up as the
      // circle slides toward the receiver's starting position over the 3 seconds.
      pivotPos = NikuEase.Lerp(startPivotPos, execInfo.rcvInitialPos, _t, NikuEase.EASING.Linear);

      if (angle <= onomatopeIndex * -200)
      {
        onomatopeIndex++;

        _StartSkillOnomatopoeia(execInfo.atkId);
      }

      Vector2 pos = pivotPos + Vector2.up.GetRotated(angle * directionModifier) * radius;

      execInfo.atkStatus.setNowPos(pos);
      execInfo.SunMuscleParticle.localPosition = pos;

      execInfo.atkBall.SetOffsetRotZ((angle + 90) * directionModifier);

      // The particle is placed 70 * 0.75 = 52.5 units from the origin along the direction rotated
      // by the spin angle.
      execInfo.SunMuscleParticle.localPosition = (Vector3.up.GetZRotated((angle + 90) * directionModifier) * 70) * 0.75f;
    }, 3f);

    execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
    execInfo.atkBall.SetOffsetRotZ(0f);
    execInfo.atkBall.ChgChrIdleOFF();

    // After the spin the particle sits 52.5 units straight down.
    execInfo.SunMuscleParticle.localPosition = (Vector3.down * 70) * 0.75f;

    StartCoroutine(execInfo.atkBall.ShadowScaleOut(0.3f, 0.3f, 0.3f, 0.3f, NORVIRIX.Easing.QuadOut));

    // The rise ends at a height of 150, the same height the drop stage starts from.
    yield return NORVIRIX.Fade.FloatFade(delegate (float _t)
    {
      float height = NikuEase.Lerp(0f, 150f, _t, NikuEase.EASING.QuadOut);

      execInfo.atkBall.SetOffsetPos(Vector2.up * height);
    }, 0.3f);
  }

  private IEnumerator _SunMuscle_Shining(SunMuscleInfo execInfo)
  {
    execInfo.ShineLine.SetActive(true);
    execInfo.Glow.SetActive(true);
    execInfo.Glow.script.Glow(1f);

    execInfo.WhiteOut.SetActive(true);
    execInfo.WhiteOut.script.Init();

    _StartSkillOnomatopoeia(execInfo.atkId, Vector3.left * 200f, false, 2f, 2f);

    // The background is activated only after the 1 second white-out completes, behind the full
    // white screen.
    yield return execInfo.WhiteOut.script.WhiteOut(1f);

    execInfo.BG.SetActive(true);

    _StartSkillOnomatopoeia(execInfo.atkId, Vector3.right * 200f, false, 2f, 2f);

    // The loop sound started in the spin stage is stopped here.
    Beltelio.Singleton<SoundManagerUI>.Instance.StopLoopSE();
  }

  private IEnumerator _SunMuscle_Dims(SunMuscleInfo execInfo)
  {
    // Only the head is shown while the separate Body effect is active, and the remaining spin
    // effects are switched off.
    execInfo.atkBall.SetCharaDispHeadOnly();
    execInfo.Body.SetActive(true);
    execInfo.atkBall.SetOffsetRotZ(0f);
    execInfo.Glow.SetActive(false);
    execInfo.SunMuscleParticle.SetActive(false);
    execInfo.ShineLine.SetActive(false);
    execInfo.BG.script.StartBGAnimation(0.4f);

    Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_171, 1f);

    // The white fade-out is started with 0, then the background plays for one second before its
    // 0.5 second fade.
    yield return execInfo.WhiteOut.script.WhiteFadeOut(0f);
    yield return this.WaitForFixedSeconds(1f);
    yield return execInfo.BG.script.FadeOut(0.5f, NikuEase.EASING.Linear);

    execInfo.WhiteOut.SetActive(false);
    execInfo.BG.SetActive(false);
  }

  private IEnumerator _SunMuscle_DropAttack(SunMuscleInfo execInfo)
  {
    Vector2 startPos = execInfo.atkStatus.nowpos2;
    Vector2 endPos = execInfo.rcvInitialPos;
    // The drop first covers a quarter of the way; starting at (0, 0) toward (400, 0), midPos is
    // (100, 0).
    Vector2 midPos = startPos + ((endPos - startPos) / 4);
    // directionMod is 1 when the drop moves left and -1 otherwise, so the tilt leans into the
    // direction of travel.
    int directionMod = (endPos.x < startPos.x) ? 1 : -1;

    StartCoroutine(execInfo.atkBall.ShadowScaleOut(0.2f, 0.1f, 0.1f, 0.1f, NORVIRIX.Easing.QuadIn));

    yield return NORVIRIX.Fade.FloatFade(delegate (float _t)
    {
      Vector2 pos = NikuEase.Lerp(startPos, midPos, _t, NikuEase.EASING.Linear);
      execInfo.atkStatus.setNowPos(pos);

      // During the first quarter the height climbs from 150 to 250, then falls from 250 to 0 over
      // the rest of the path.
      float height = NikuEase.Lerp(150f, 250f, _t, NikuEase.EASING.QuadIn);
      execInfo.atkBall.SetOffsetPos(Vector2.up * height);

      float angle = NikuEase.Lerp(0, SD_ROT_RETURNJUMP * directionMod, _t, NikuEase.EASING.QuadIn);
      execInfo.atkBall.SetOffsetRotZ(angle);

    }, 0.2f);

    StartCoroutine(execInfo.atkBall.ShadowScaleIn(0.3f, 0.1f, 0.1f, 0.1f, NORVIRIX.Easing.QuadIn));

    yield return NORVIRIX.Fade.FloatFade(delegate (float _t)
    {
      Vector2 pos = NikuEase.Lerp(midPos, endPos, _t, NikuEase.EASING.Linear);

      execInfo.atkStatus.setNowPos(pos);

      float height = NikuEase.Lerp(250f, 0f, _t, NikuEase.EASING.QuadIn);
      execInfo.atkBall.SetOffsetPos(Vector2.up * height);

      float angle = NikuEase.Lerp(0 * directionMod, 90f * directionMod, _t, NikuEase.EASING.QuadOut);
      execInfo.atkBall.SetOffsetRotZ(angle);

    }, 0.3f);

    // Damage is applied after the landing fade completes, when the height is back to 0.
    _SunMuscle_AreaDamage(execInfo);

    yield return this.WaitForFixedSeconds(0.2f);
  }

  private void _SunMuscle_AreaDamage(SunMuscleInfo execInfo)
  {
    SetBoundEffect(150f, 0.5f);

    // The shock wave, crack and damage all use the receiver's starting position, not where it
    // stands now.
    ShowCommonShockWaveEffect(execInfo, execInfo.rcvInitialPos, execInfo.SkillRadius);

    GimicManager.Instance.SetGimicPrefab(execInfo.rcvInitialPos.x, execInfo.rcvInitialPos.y, GimicManager.GIMIC_OBJ_ID.CRACK);

    HitStop.Instance.SetHitStop(execInfo.atkId, NIKU_ENUMS.HITTYPE.SKILL);
    Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_28, 1f);

    G_Ring.ChrList.ForEach(delegate (ChrStatus chrSts)
    {
      if (!chrSts.isTargetChr())
      {
        return;
      }

      // Dead targets are skipped, so they neither take damage nor add to totalDamage.
      if(!chrSts.isEnemyAlive)
      {
        return;
      }

      // Reach is measured from the character's edge: with SkillRadius 100 and sizeH 40, any target
      // up to 140 from the centre is hit.
      float distance = Vector2.Distance(chrSts.nowpos2, execInfo.rcvInitialPos);

      // キャラクターの足がスキルの範囲にいれば
      if (distance - chrSts.sizeH <= execInfo.SkillRadius)
      {
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_29, 1f);

        _SetSkillHitEffect(execInfo.atkId, chrSts.chrid, chrSts.nowpos2, 0.5f, false, false, execInfo.atkStatus);

        chrSts.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);

        int dmageVal = (int)ACTUAL_SP_UpdateDamageWithAddStatus(chrSts.chrid, execInfo.atkId, (int)GetSkillDmage(chrSts.chrid), 10);

        SetHitDmagePos(chrSts.chrid, execInfo.atkId, dmageVal);

        execInfo.totalDamage += dmageVal;
      }
    });
  }

  /// <summary>
  /// The attacker and each living target have their effects toggled back on using the states stored
  /// in atkToggle and rcvToggle.
  /// </summary>
  private void _SunMuscle_CleanUp(SunMuscleInfo execInfo)
  {
    execInfo.atkStatus.ToggleAllEffects(true, execInfo.atkToggle);

    execInfo.DestroyEffects();

    G_Ring.ChrList.ForEach(delegate (ChrStatus chrSts)
    {
      if (chrSts.isTargetChr() && chrSts.isEnemyAlive)
      {
        chrSts.ToggleAllEffects(true, execInfo.rcvToggle);
      }
    });
  }
}
