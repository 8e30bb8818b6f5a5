/*
 * Plays two special moves in the battle scene as chains of coroutines. Each step is usually a
 * yielded StartCoroutine, so steps run strictly in order; the few unyielded ones run alongside the
 * steps that follow. Fade.FloatFade calls a lambda every frame with a progress value _t over a set
 * duration, and the lambdas ease positions, offsets and rotations between values captured before
 * the fade starts. State passes between steps through the execInfo object (isMoveRight,
 * angleCrowEffect, dirThrow, hankeiR), so a field must be written before the step that reads it.
 * The first move's air-catch runs a double claw slash, knocks the receiver up, jumps after it and
 * flips both characters down toward the target corner. The second move's phase shows the cut-in,
 * runs an air slash, applies and shows damage, squashes and throws the receiver toward the corner,
 * cleans both characters up and ends the turn.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using static NIKU_ENUMS;
using NORVIRIX;
using Beltelio;

public partial class SeqBattle : UIBase {



#region ///// Inspector /////
#endregion ///// Inspector /////



#region ///// Method /////


  #region SP_100_4
  /// <summary>
  /// Air-catch step: the attacker slashes the receiver twice, the receiver is launched in a spin,
  /// the attacker slides and jumps after it, both lean, then both rotate through half a turn while
  /// their offsets ease back to zero.
  /// </summary>
  IEnumerator _AustralianSuplex_AirCatch(AustralianSuplexInfo execInfo) {

    var enpos                 = execInfo.rcvStatus.nowpos;
    var mypos                 = execInfo.atkStatus.nowpos;

    float startX              = enpos.x;
    float startY              = enpos.y;
    // Target x sits two radii inside the corner on the side given by HorizontalSideModifier; e.g.
    // corner x 400, hankeiR 30, modifier 1 gives 340.
    float targetX             = execInfo.TargetCornerPosition.x - (2f * execInfo.hankeiR) * execInfo.HorizontalSideModifier;
    float targetY             = execInfo.TargetCornerPosition.y;
    Vector3 moveStartPosAtk   = execInfo.atkStatus.nowpos;

    yield return new WaitForSeconds(0.1f);


    float startTime           = Time.fixedTime;

    float angleAirSuplexAtkStart = 0f;
    float angleAirSuplexAtkEnd   = 180f;

    float angleAirSuplexRcvStart = 0f;
    float angleAirSuplexRcvEnd   = 180f;


    execInfo.atkStatus.SetCharaPat(DISPPAT.WAIT);
    execInfo.rcvStatus.SetCharaPat(DISPPAT.DMAGE);


    execInfo.atkBall.SetOffsetRotZ(0f,false);
    yield return StartCoroutine(_AustralianSuplex_ChangePriority(false, execInfo));

    Vector3 endPosSecond      = new Vector3(targetX, 120f, enpos.y);

    // Normalizing a vector with only an x part reduces dirThrow to its sign: -120 becomes -1 and
    // 90 becomes 1.
    Vector3 vecDir            = new Vector3(execInfo.dirThrow, 0, 0);
    vecDir.Normalize();

    execInfo.dirThrow = vecDir.x;

    float jumpPowerRcv        = 26f;
    float jumpPowerAtk        = 26f;
    // Shadow target moves one radius back against the throw direction; with targetX 340, hankeiR
    // 30, modifier 1 and dirThrow 1 it is 310.
    float targetXShadow       = targetX + (execInfo.hankeiR * execInfo.HorizontalSideModifier) * (execInfo.dirThrow * -1f);
    execInfo.atkBall.SetShadowON();
    execInfo.rcvBall.SetShadowON();

    execInfo.rcvStatus.chrLife.HideDamageAnime();

    float lateOutRangeSizeRcv = 1.5f;


    Vector3 offsetSizeOutRangeAtk = new Vector3(execInfo.atkStatus.sizeH * 2f,0f,0f);
    Vector3 offsetSizeOutRangeRcv = new Vector3(execInfo.rcvStatus.sizeH * lateOutRangeSizeRcv,0f,0f);

    Vector3 enemyStartPos  = new Vector3(startX, startY) + execInfo.enTargetOffset;
    Vector3 enemyEndPos    = new Vector3(targetXShadow, 120f) + offsetSizeOutRangeRcv;

    execInfo.atkBall.ChgChrIdleOFF();


    float angleStartChar = 0f;
    float angleEndCharRight = KUMO_ROT_DOWNPC;
    float angleEndCharLeft = SD_ROT_RETURNJUMP;
    float angleEndChar = 0f;
    bool isMoveRight = false;

    Vector3 targetJumpAtk;
    Vector3 targetJumpRcv;
    // Mathf.Sign returns 1 for zero, so when start and end x are equal the right-hand branch is
    // taken.
    if(Mathf.Sign(enemyEndPos.x - enemyStartPos.x) >= 1f) {
      angleEndChar = angleEndCharRight;

      Debug.LogError("!!RightMove");
      targetJumpAtk = new Vector3(300, 85f + 0f, 0f);
      targetJumpRcv = new Vector3(300 + execInfo.rcvStatus.sizeH, 85f + 0f, 0f);
      isMoveRight = true;

      // Moving right makes both flip angles negative, so the final half turn spins the other way.
      angleAirSuplexAtkEnd     = -180f;
      angleAirSuplexRcvEnd     = -180f;
    } else {

      angleEndChar = angleEndCharLeft;

      Debug.LogError("!!LeftMove");
      targetJumpAtk = new Vector3(-300, 85f + 0f, 0f);
      targetJumpRcv = new Vector3((-300) - execInfo.rcvStatus.sizeH, 85f + 0f, 0f);
      isMoveRight = false;

      angleAirSuplexAtkEnd     = 180f;
      angleAirSuplexRcvEnd     = 180f;
    }
    // _AustralianSuplex_CrawSlash reads isMoveRight, so it must be stored before that call.
    execInfo.isMoveRight = isMoveRight;



    yield return StartCoroutine(_AustralianSuplex_CrawSlash(execInfo));


    yield return StartCoroutine(_AustralianSuplex_ChangePriority(true, execInfo));

    float attackSpace = execInfo.atkStatus.sizeH * 2f;

    var offSetPosAtk = execInfo.atkBall.GetOffsetPos();
    Vector3 posStartAttack = execInfo.atkStatus.nowpos;
    // The attacker stops three of its own widths short of the receiver, on the side it approaches
    // from.
    float offsetLateAtk = 3;
    Vector3 posStartTarget;

    if(isMoveRight) {
      posStartTarget = execInfo.rcvStatus.nowpos + new Vector3(-execInfo.atkStatus.sizeH * offsetLateAtk,0f,0f);
    } else {
      posStartTarget = execInfo.rcvStatus.nowpos + new Vector3(execInfo.atkStatus.sizeH * offsetLateAtk,0f,0f);
    }


    execInfo.atkBall.SetOffsetRotZ(0f, false);

    RingCamera.ZoomInFree(execInfo.rcvStatus.nowpos.x, execInfo.rcvStatus.nowpos.y, 0.25f);

    yield return StartCoroutine(Fade.FloatFade(
      (_t) => {

        execInfo.atkStatus.SetCharaPat(DISPPAT.WAIT);
        Vector3 spos  = NikuEase.Lerp(posStartAttack, posStartTarget, _t, NikuEase.EASING.QuadOut);
        execInfo.atkStatus.nowpos = spos;
      },0.1f));


    // knockBackTurnDir gives the sign of the receiver's spin during the launch below, opposite to
    // the attacker's body turn.
    float knockBackTurnDir = 1f;
    if(isMoveRight) {
      execInfo.atkBall.SetOffsetRotZ(90f,false);
      knockBackTurnDir = -1f;
    } else {
      execInfo.atkBall.SetOffsetRotZ(KMO_TURN_ROT,false);
      knockBackTurnDir = 1f;
    }

    execInfo.atkStatus.SetCharaPat(DISPPAT.ATACK);
    float TIME_WAIT_READY_PULLBACK = 0.1f;
    yield return new WaitForSeconds(TIME_WAIT_READY_PULLBACK);

    Vector3 posStart = execInfo.atkStatus.nowpos;
    Vector3 posEnd   = execInfo.rcvStatus.nowpos;

    if(isMoveRight) {
      posEnd   = execInfo.rcvStatus.nowpos + new Vector3(-execInfo.rcvStatus.sizeH,0f,0f);
    } else {
      posEnd   = execInfo.rcvStatus.nowpos + new Vector3(execInfo.rcvStatus.sizeH,0f,0f);
    }


    yield return StartCoroutine(Fade.FloatFade(
      (_t) => {
        execInfo.atkStatus.SetCharaPat(DISPPAT.ATACK);
        Vector3 spos  = NikuEase.Lerp(posStart, posEnd, _t, NikuEase.EASING.ElasticInOut);
        execInfo.atkStatus.nowpos = spos;
      },0.25f));


    _SetSkillHitEffect(G_SklUseID, G_SklHitID, execInfo.rcvStatus.nowpos2, 0.25f, false, execInfo.isWeakHit, G_Ring.ChrList[G_SklUseID]);


    Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_25);
    yield return StartCoroutine(_AustralianSuplex_ChangePriority(false, execInfo));
    execInfo.atkStatus.SetCharaPat(DISPPAT.WAIT);
    execInfo.atkBall.SetOffsetRotZ(0f,false);



    var taskJumpPosRcv = Vector2.zero;
    var taskJumpPosAtk = Vector2.zero;
    float AddAngleBase = 105f * knockBackTurnDir;
    float testAngle = 0f;
    // Not yielded: the receiver's 0.7 s launch runs while the attacker's slide, wait and jump
    // below play out.
    StartCoroutine(Fade.FloatFade(
      (_t) => {
        execInfo.rcvStatus.SetCharaPat(DISPPAT.DMAGE);
        float angleD = NikuEase.Lerp(angleStartChar, angleEndChar, _t, NikuEase.EASING.CircuIn);
        execInfo.rcvBall.SetOffsetRotZ(testAngle, false);

        float posXD = Fade.Lerp(startX, targetJumpRcv.x, _t, Easing.Linear);
        float posYD = Fade.Lerp(startY, 120f, _t, Easing.Linear);

        // The per-frame rise starts at 26 and drops by 50 per second, so after about 0.52 s it
        // turns negative and the receiver's offset begins to fall back.
        jumpPowerRcv += -50f * Time.deltaTime;
        taskJumpPosRcv += new Vector2(0f, jumpPowerRcv);

        posXD = Fade.Lerp(enemyStartPos.x, targetJumpRcv.x, _t, Easing.Linear);
        posYD = Fade.Lerp(enemyStartPos.y, enemyEndPos.y, _t, Easing.Linear);

        execInfo.rcvStatus.setNowPos(new Vector3(posXD, posYD, enpos.z));
        execInfo.rcvBall.SetOffsetPos(taskJumpPosRcv);
        // Spin rate is 105 degrees per second times knockBackTurnDir; the rotation is applied
        // before the increment, so the first frame uses 0.
        testAngle += AddAngleBase * Time.deltaTime;

      },0.7f));


    float moveLate = 1.5f;
    Vector3 movePosTarget;
    if(isMoveRight) {
      movePosTarget = new Vector3((300) - execInfo.atkStatus.sizeH * moveLate, 85f + 0f, 0f);
    } else {
      movePosTarget = new Vector3((-300) + execInfo.atkStatus.sizeH * moveLate, 85f + 0f, 0f);
    }
    // After 0.07 s the attacker slides toward the rope-side point, 1.5 widths inside x = ±300, in
    // parallel with the launch.
    yield return new WaitForSeconds(0.07f);
    StartCoroutine(Fade.FloatFade(
      (_t) => {
        execInfo.rcvStatus.SetCharaPat(DISPPAT.DMAGE);
        float posXD = NikuEase.Lerp(moveStartPosAtk.x, movePosTarget.x, _t, NikuEase.EASING.Linear);
        float posYD = NikuEase.Lerp(moveStartPosAtk.y, movePosTarget.y, _t, NikuEase.EASING.Linear);
        execInfo.atkStatus.setNowPos(new Vector3(posXD, posYD, enpos.z));
      },0.11f));


    // With the 0.07 s wait before it, the attacker's jump starts about 0.47 s into the 0.7 s
    // launch, so the two overlap in the air.
    float timeWaitAtkJump = 0.39999998f;
    yield return new WaitForSeconds(timeWaitAtkJump);

    startX = movePosTarget.x;
    startY = movePosTarget.y;
    RingCamera.ZoomInFree(targetX, 380f, 0.25f);
    Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_58);
    yield return StartCoroutine(Fade.FloatFade(
      (_t) => {
        execInfo.rcvStatus.SetCharaPat(DISPPAT.DMAGE);

        float posXD = Fade.Lerp(startX, targetJumpAtk.x, _t, Easing.Linear);
        float posYD = Fade.Lerp(startY, 120f, _t, Easing.Linear);

        execInfo.atkStatus.setNowPos(new Vector3(posXD, posYD, enpos.z));

        // The rise starts at 26 and drops by 66 per second; at 0.3 s it is still about 6.2, so the
        // attacker's offset climbs for the whole fade.
        jumpPowerAtk += -66f * Time.deltaTime;
        taskJumpPosAtk += new Vector2(0f, jumpPowerAtk);
        execInfo.atkBall.SetOffsetPos(taskJumpPosAtk);
      },0.3f));


    execInfo.atkBall.ChgChrIdleOFF();


    execInfo.rcvBall.SetCharaVibe(0.5f);
    yield return new WaitForSeconds(KUMO_TIM_MOVELT1);
    execInfo.rcvBall.ClrCharaVibe();

    // The current offsets and rotations become the start values so the lean continues from
    // wherever the jumps left each character.
    Vector2 posOffsetAtkStart   = execInfo.atkBall.GetOffsetPos();
    Vector2 posOffsetAtkEnd     = Vector2.zero;

    Vector2 posOffsetRcvStart   = execInfo.rcvBall.GetOffsetPos();
    Vector2 posOffsetRcvEnd     = Vector2.zero;
    float tartgetDistance       = execInfo.rcvStatus.sizeH;

    float rotStartAtk           = execInfo.atkBall.GetOffsetRotZ();
    float rotEndAtk             = 0f;
    float rotStartRcv           = execInfo.rcvBall.GetOffsetRotZ();
    float rotEndRcv             = 0f;

    if(isMoveRight) {
      rotEndAtk = 20f;
      rotEndRcv = 20f;

      // Moving right, the receiver's start angle is measured from SD_ROT_RETURNJUMP and mirrored
      // so its lean eases toward +20 without a jump in angle.
      rotStartRcv = SD_ROT_RETURNJUMP - execInfo.rcvBall.GetOffsetRotZ();
      rotStartRcv *= -1f;
    } else {
      rotEndAtk = -20f;
      rotEndRcv = -20f;
    }

    yield return StartCoroutine(Fade.FloatFade(
      (_t) => {

        float angleRet = NikuEase.Lerp(rotStartAtk, rotEndAtk, _t, NikuEase.EASING.CubicIn);
        execInfo.atkBall.SetOffsetRotZ(angleRet, false);


        float angleRetRsv = NikuEase.Lerp(rotStartRcv, rotEndRcv, _t, NikuEase.EASING.CubicIn);
        execInfo.rcvBall.SetOffsetRotZ(angleRetRsv, false);
      },0.13f));

    float TIME_WAIT_READY_FALL_DOWN = 0.1f;
    yield return new WaitForSeconds(TIME_WAIT_READY_FALL_DOWN);

    RingCamera.ZoomInFree(execInfo.TargetCornerPosition.x, execInfo.TargetCornerPosition.y, 0.25f);
    // Final slam: both rotate from 0 to ±180 while their offsets ease to zero with CubicIn, so the
    // fall speeds up toward the end and lands at the base position.
    yield return StartCoroutine(Fade.FloatFade(
      (_t) => {

        float angleAtk = NikuEase.Lerp(angleAirSuplexAtkStart, angleAirSuplexAtkEnd, _t, NikuEase.EASING.CubicIn);
        execInfo.atkBall.SetOffsetRotZ(angleAtk, false);

        float angleRcv = NikuEase.Lerp(angleAirSuplexRcvStart, angleAirSuplexRcvEnd, _t, NikuEase.EASING.CubicIn);
        execInfo.rcvBall.SetOffsetRotZ(angleRcv, false);


        Vector2 posOffsetAtk = NikuEase.Lerp(posOffsetAtkStart, posOffsetAtkEnd, _t, NikuEase.EASING.CubicIn);
        execInfo.atkBall.SetOffsetPos(posOffsetAtk);

        Vector2 posOffsetRcv = NikuEase.Lerp(posOffsetRcvStart, posOffsetRcvEnd, _t, NikuEase.EASING.CubicIn);
        float angleSin     = NikuEase.Lerp(angleAirSuplexRcvStart, angleAirSuplexRcvEnd, _t, NikuEase.EASING.CubicIn);
        var offsetPosBallRcv = NikuMath.GetAng2Vect(tartgetDistance, angleSin);
        Vector2 rcvPos     = posOffsetRcv + offsetPosBallRcv;
        execInfo.rcvBall.SetOffsetPos(posOffsetRcv);
      }, 0.15f));


    // Waits one fixed step before returning so the last pose is applied before the caller
    // continues.
    yield return YieldInstructionCache.WaitForFixedUpdate;
  }


  /// <summary>
  /// Creates a slash effect parented to the receiver's ball, reset to the parent's local origin,
  /// scaled by the attacker's chrScale and turned by execInfo.angleCrowEffect, so the caller must
  /// set that angle first.
  /// </summary>
  GameObject AustralianSuplexSlashEffect(AustralianSuplexInfo _execInfo) {

    var prefab    = _GetSpOtherEffectPrefab("Slash", "1");

    Debug.LogError("prefab : " + prefab.name);

    var createObj = Instantiate(prefab, Vector3.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject;

    if(createObj) {

      NGUITools.SetLayer(createObj, gameObject.layer);
      createObj.SetParent(_execInfo.rcvBall.gameObject.transform);
      createObj.transform.Identify();
      createObj.transform.localScale = Vector3.one * _execInfo.atkStatus.chrScale;
      createObj.transform.localRotation = Quaternion.Euler(0f, 0f, _execInfo.angleCrowEffect);
    }

    var lionFingerSlashEffect = createObj.GetComponent<LionFingerSlashEffect>();

    return createObj;
  }


  /// <summary>
  /// Double claw pass: the attacker goes to one side of the receiver, sweeps across, then sweeps
  /// back, with a slash effect, bound effect and sound at the midpoint of each sweep; with sizeH 40
  /// the sweep runs from 160 units on one side to 160 on the other.
  /// </summary>
  private IEnumerator _AustralianSuplex_CrawSlash(AustralianSuplexInfo execInfo) {

    GameObject objCraw1 = null;
    GameObject objCraw2 = null;

    float moveLate = 4f;
    Vector3 posAttackStart;
    Vector3 posAttackEnd;

    float setAngle1;
    float setAngle2;
    float angleCrowEffect1;
    float angleCrowEffect2;
    if(execInfo.isMoveRight) {

      posAttackStart  = execInfo.rcvStatus.nowpos + new Vector3(-execInfo.rcvStatus.sizeH * moveLate,0f,0f);
      posAttackEnd    = execInfo.rcvStatus.nowpos + new Vector3(execInfo.rcvStatus.sizeH * moveLate,0f,0f);

      setAngle1 = 90f;
      setAngle2 = KMO_TURN_ROT;
      angleCrowEffect1 = -45f;
      angleCrowEffect2 = 45f;
    } else {
      posAttackEnd    = execInfo.rcvStatus.nowpos + new Vector3(-execInfo.rcvStatus.sizeH * moveLate,0f,0f);
      posAttackStart  = execInfo.rcvStatus.nowpos + new Vector3(execInfo.rcvStatus.sizeH * moveLate,0f,0f);

      setAngle1 = KMO_TURN_ROT;
      setAngle2 = 90f;
      angleCrowEffect1 = 45f;
      angleCrowEffect2 = -45f;
    }

    var posMoveReadyStart = execInfo.atkStatus.nowpos;
    yield return StartCoroutine(Fade.FloatFade(
      (_t) => {
        Vector3 spos  = NikuEase.Lerp(posMoveReadyStart, posAttackStart, _t, NikuEase.EASING.CubicIn);
        execInfo.atkStatus.nowpos = spos;
      },0.07f));


    // isHitEffect lets the hit fire only on the first frame where _t reaches 0.5 in each sweep.
    bool isHitEffect = true;
    float timeEffectTiming = 0.5f;
    execInfo.atkStatus.SetCharaPat(DISPPAT.ATACK);
    execInfo.atkBall.SetOffsetRotZ(setAngle1, false);
    yield return StartCoroutine(_AustralianSuplex_ChangePriority(true, execInfo));

    GameObject objCrowHand = AustralianSuplexSetCrow(execInfo);
    LionFingerCrowEffect lionFingerCrowEffect = objCrowHand.GetComponent<LionFingerCrowEffect>();

    // Set before the sweep because AustralianSuplexSlashEffect reads it when the hit fires.
    execInfo.angleCrowEffect    = angleCrowEffect1;

    yield return StartCoroutine(Fade.FloatFade(
      (_t) => {
        execInfo.rcvStatus.SetCharaPat(DISPPAT.DMAGE);
        Vector3 spos  = NikuEase.Lerp(posAttackStart, posAttackEnd, _t, NikuEase.EASING.CubicIn);
        execInfo.atkStatus.nowpos = spos;


        if(isHitEffect && _t >= timeEffectTiming) {
          isHitEffect = false;
          lionFingerCrowEffect.PlaySlashAnimation();
          objCraw1 = AustralianSuplexSlashEffect(execInfo);
          G_BoundEffect.SetBoundEx(100, 0.5f, false, 15);
          Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_33);
        }
      },0.35f));


    // The delayed Destroy leaves each slash visible for 0.22 s after its sweep ends.
    Destroy(objCraw1, 0.22f);
    objCraw1 = null;

    // Re-armed so the return sweep fires its own hit; ResetCrow readies the claw effect for a
    // second slash animation.
    isHitEffect = true;
    execInfo.atkBall.SetOffsetRotZ(setAngle2,false);
    lionFingerCrowEffect.ResetCrow();

    execInfo.angleCrowEffect    = angleCrowEffect2;

    yield return StartCoroutine(Fade.FloatFade(
      (_t) => {
        execInfo.rcvStatus.SetCharaPat(DISPPAT.DMAGE);
        Vector3 spos  = NikuEase.Lerp(posAttackEnd, posAttackStart, _t, NikuEase.EASING.CubicIn);
        execInfo.atkStatus.nowpos = spos;

        if(isHitEffect && _t >= timeEffectTiming) {
          isHitEffect = false;
          lionFingerCrowEffect.PlaySlashAnimation();
          objCraw2 = AustralianSuplexSlashEffect(execInfo);
          G_BoundEffect.SetBoundEx(100, 0.5f, false, 15);
          Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_33);
        }
      },0.35f));

    Destroy(objCraw2, 0.22f);

    // The claw hand lives across both sweeps and is removed only after the second one.
    if(objCrowHand != null) {
      Destroy(objCrowHand);
      objCrowHand = null;
    }
  }

  /// <summary>
  /// Creates the claw effect under the parent of the attacker's head transform, so it follows the
  /// head and starts at that parent's local origin.
  /// </summary>
  GameObject AustralianSuplexSetCrow(AustralianSuplexInfo _execInfo) {

    var prefab    = _GetSpOtherEffectPrefab("Crow","1");
    var createObj = Instantiate(prefab,Vector3.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject;

    if(createObj) {

      NGUITools.SetLayer(createObj, gameObject.layer);
      createObj.SetParent(_execInfo.atkBall.G_BallHeadTrn.parent);

      createObj.transform.Identify();
    }

    return createObj;
  }
  #endregion



  #region SP_130
  /// <summary>
  /// Returns at once; the whole phase runs as a coroutine and ends by setting TURNEND.
  /// </summary>
  public void PhaseSP_FourPointsSickleImpact() {
    StartCoroutine(_PhaseSP_FourPointsSickleImpact());
  }
  /// <summary>
  /// Phase order: cut-in, priority change, idle and effects off, air slash, hit effect and shown
  /// damage, press, damage with added status, follow-up animation, cleanup, turn end.
  /// </summary>
  private IEnumerator _PhaseSP_FourPointsSickleImpact() {
    yield return YieldInstructionCache.WaitForFixedUpdate;


    FourPointsSickleImpactInfo execInfo = new FourPointsSickleImpactInfo();
    execInfo.Initialize(G_SklUseID, G_SklHitID);

    // The weak-hit result feeds both the damage amount and the hit effect, so it is stored in
    // execInfo for later steps.
    bool tmpweak = ChkHitWeak(G_SklHitID, G_SklUseID, -1, true);
    int _skillDamage = GetSkillDamageWeakCheck(G_SklHitID, tmpweak);

    execInfo.isWeakHit = tmpweak;
    execInfo.skillDamage = _skillDamage;

    StartSP(SP_STARTMODE.MODE1VS1);
    yield return StartCoroutine(StartToEndCutinCo());

    yield return StartCoroutine(_FourPointsSickleImpact_ChangePriority(false, execInfo));


    execInfo.atkBall.BackFireStop();
    execInfo.atkBall.ChgChrIdleOFF();
    execInfo.rcvBall.ChgChrIdleOFF();
    _DispSpChrEffectJump(false, new int[]{ G_SklHitID, G_SklUseID });
    execInfo.rcvStatus.HideLifeGaugeIfMyClientEnemy();


    // hankeiR is half the receiver's width; with sizeH 60, corner x 400, modifier 1 and receiver x
    // 250, tmpTargetX is 340 and dirThrow is 90.
    execInfo.hankeiR = execInfo.rcvStatus.sizeH / 2f;
    execInfo.tmpTargetX = execInfo.TargetCornerPosition.x - (2f * execInfo.hankeiR) * execInfo.HorizontalSideModifier;
    execInfo.dirThrow = execInfo.tmpTargetX - execInfo.rcvStatus.nowpos.x;


    yield return StartCoroutine(_FourPointsSickleImpact_AirSlash(execInfo));

    _SetSkillHitEffect(G_SklUseID, G_SklHitID, execInfo.rcvStatus.nowpos2, 0.25f, false, tmpweak, G_Ring.ChrList[G_SklUseID]);

    Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_28);
    _StartSkillOnomatopoeia(G_SklHitID,0f,0f);


    execInfo.rcvStatus.SetCharaPat(DISPPAT.DMAGE);

    // The amount from BKUP_SP_UpdateDmage is the one shown with the hit; the press plays after it
    // is displayed.
    int totalDamage = (int)BKUP_SP_UpdateDmage(
      G_SklHitID,
      G_SklUseID,
      _skillDamage,
      (int)_GetSkillHitNum(),
      NIKU_ENUMS.HIT_COUNT_TYPE.LAST
    );
    SetHitDmagePos(execInfo.rcvId, execInfo.atkId, totalDamage, false, false, true);


    yield return StartCoroutine(_FourPointsSickleImpact_Press(execInfo));


    yield return YieldInstructionCache.WaitForFixedUpdate;
    // Called with zero amounts after the press; this result, not the earlier total, is passed to
    // spMobAnaStart.
    totalDamage = (int)ACTUAL_SP_UpdateDamageWithAddStatus(G_SklHitID, G_SklUseID, 0, 0, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
    SetHitDmagePos(execInfo.rcvId, execInfo.atkId, 0, false, false, true);


    yield return StartCoroutine(spMobAnaStart(totalDamage));


    _DispSpChrEffectJump(true, new int[]{ G_SklHitID, G_SklUseID });

    execInfo.rcvStatus.SetCharaPat(DISPPAT.WAIT);
    // Only restores the receiver if it is still alive; the attacker is restored separately next.
    _FourPointsSickleImpact_Cleanup(execInfo.rcvStatus);

    yield return StartCoroutine(_FourPointsSickleImpact_MyChr_Cleanup(execInfo));

    // Set last so the turn ends only after both cleanups have finished.
    SetPhaseSts(PHASE_STS.TURNEND);
  }


  /// <summary>
  /// Eases the attacker onto the receiver's current position over 0.1 s, then holds for 0.2 fixed
  /// seconds.
  /// </summary>
  private IEnumerator _FourPointsSickleImpact_Approach(FourPointsSickleImpactInfo execInfo) {

    Vector3 posStartTarget  = execInfo.atkStatus.nowpos;
    Vector3 posEndTarget    = execInfo.rcvStatus.nowpos;

    yield return StartCoroutine(Fade.FloatFade(
      (_t) => {
        Vector3 spos  = NikuEase.Lerp(posStartTarget, posEndTarget, _t, NikuEase.EASING.CubicIn);
        execInfo.atkStatus.setNowPos(spos);
      }, 0.1f));

    yield return this.WaitForFixedSeconds(0.2f);
  }


  /// <summary>
  /// Squashes the receiver and throws it toward the corner: its height scale goes 1 to 0.8 and back
  /// while it sinks and returns, then a jump-turn carries it off.
  /// </summary>
  private IEnumerator _FourPointsSickleImpact_Press(FourPointsSickleImpactInfo execInfo) {

    var MyBall = execInfo.atkBall;
    var EnBall = execInfo.rcvBall;

    // enpos is captured once, so each frame's position is measured from the pre-press spot rather
    // than accumulating.
    var enpos  = execInfo.rcvStatus.nowpos;
    var mypos  = execInfo.atkStatus.nowpos;

    MyBall.ResetSpShadowPos();

    yield return StartCoroutine(Fade.FloatFade(
      (_t) => {
        EnBall.SetBodyScale(new Vector2(1f, Fade.Lerp(1f, 0.8f, _t, Easing.QuadOut)));
        // The drop is 0.4 of the receiver's width; with sizeH 60 it sinks 24 units at the bottom
        // of the squash.
        float posYD = Fade.Lerp(0, execInfo.rcvStatus.sizeH * 0.8f / 2, _t, Easing.QuadOut);

        execInfo.rcvStatus.setNowPos(new Vector3(enpos.x, enpos.y - posYD, enpos.z));
      }, 0.25f));

    yield return StartCoroutine(Fade.FloatFade(
      (_t) => {
        EnBall.SetBodyScale(new Vector2(1f, Fade.Lerp(0.8f, 1f, _t, Easing.QuadIn)));
        float posYD = Fade.Lerp(execInfo.rcvStatus.sizeH * 0.8f / 2, 0, _t, Easing.QuadIn);

        execInfo.rcvStatus.setNowPos(new Vector3(enpos.x, enpos.y - posYD, enpos.z));
      }, 0.25f));


    execInfo.atkStatus.SetCharaPat(DISPPAT.WAIT);


    float EnLandingX = execInfo.TargetCornerPosition.x - 70 * execInfo.HorizontalSideModifier;
    float EnLandingY = execInfo.TargetCornerPosition.y - 70 * execInfo.VerticalSideModifier;
    float MyLandingX = execInfo.TargetCornerPosition.x - 120 * execInfo.HorizontalSideModifier;
    float MyLandingY = execInfo.TargetCornerPosition.y - 120 * execInfo.VerticalSideModifier;

    // The y results are replaced by the current positions, so the jump moves the receiver only in
    // x, to 70 units inside the corner.
    MyLandingY = execInfo.atkStatus.nowpos.y;
    EnLandingY = execInfo.rcvStatus.nowpos.y;

    // Rotations are multiplied by HorizontalSideModifier so the turn mirrors with the corner side.
    EnBall.SetCommonJumpTurn(
      execInfo.rcvStatus.nowpos2,
      new Vector2(EnLandingX, EnLandingY),
      PB_1ST_JUMP_HEIGHT, 2.5f,
      180 * execInfo.HorizontalSideModifier,
      KMO_TURN_ROT * execInfo.HorizontalSideModifier);

    // Waits until the receiver's ball reports ready, meaning the jump-turn has finished.
    yield return StartCoroutine(EnBall.WaitForConfReady());
  }


  /// <summary>
  /// Resets the attacker's priority, head, body and offset angles, turns idle back on, zooms the
  /// camera out and waits for its ball to be ready.
  /// </summary>
  private IEnumerator _FourPointsSickleImpact_MyChr_Cleanup(FourPointsSickleImpactInfo execInfo) {
    yield return StartCoroutine(_FourPointsSickleImpact_ChangePriority(false, execInfo));

    execInfo.atkBall.SetHeadOnlyAngle(0f);
    execInfo.atkBall.SetBodyOnlyAngle(0f);
    execInfo.atkBall.SetOffsetRotZ(0f, false);

    execInfo.atkBall.ChgChrIdleON();
    RingCamera.ZoomOUT(0.25f);

    yield return StartCoroutine(execInfo.atkBall.WaitForConfReady());
  }


  /// <summary>
  /// A defeated receiver is left as the move left it; a living one gets rotation, pose, life gauge,
  /// idle motion and shadow restored.
  /// </summary>
  private void _FourPointsSickleImpact_Cleanup(ChrStatus EnSts) {
    if(EnSts.isEnemyAlive) {
      var EnBall = EnSts.chrBall;
      EnBall.SetOffsetRotZ(0f, false);
      SetCharaPat(EnSts.chrid, DISPPAT.WAIT);
      EnSts.ShowLifeGaugeIfMyClientEnemy();
      EnBall.ChgChrIdleON();
      EnSts.chrBall.SetShadowON();
    }
  }


  /// <summary>
  /// Only waits 0.1 fixed seconds.
  /// </summary>
  private IEnumerator _FourPointsSickleImpact_UpperKnockBack(FourPointsSickleImpactInfo execInfo) {
    yield return this.WaitForFixedSeconds(0.1f);
  }
  #endregion



#region ///// Phase /////
#endregion ///// Phase /////



#endregion ///// Method /////

}
