/*
 * Runs three special-move sequences as coroutines on the battle class, each carrying its
 * positions, balls and spawned objects in its own info object. The straw-hat sequence spins and
 * lifts the receiver away, swaps the background, strikes, sinks both fighters, swaps back, then
 * drops the receiver onto ring center and hits everything inside a 210-unit shockwave. The heel
 * drop sets up, dashes to a post, orbits, rushes the receiver, settles the accumulated hits and
 * jumps home. The four-arm fist picks its targets in a fan, zooms the camera and deals its
 * punches. Each heel-drop and fist run ends in its exit method, which sets the phase to TURNEND.
 */
using System;
using System.Linq;
using System.Collections;
using UnityEngine;

using Beltelio;
using NORVIRIX;

/// <summary>
/// SP必殺技指定処理部.
/// 
/// </summary>
public partial class SeqBattle : UIBase {







  #region SP197 [麦わらの回転切り]
  /// <summary>
  /// 麦わら帽子投射
  /// </summary>
  IEnumerator StrawHatRevolution_OutFromScreen(StrawHatRevolutionHeadInfo execInfo){
    // The receiver travels from where it stands to 1000 units straight up, which takes it well off
    // the top of the ring.
    var startPos = execInfo.rcvStatus.nowpos2;
    var EndPos = startPos+(Vector2.up*1000f);

    //回転開始SE
    StartCoroutine(
      Fade.FloatFade((_t) => {
        // The spin is not awaited: it goes from 180 to 720 degrees, one and a half turns, in 0.3 s
        // and is done before the 0.4 s rise ends.
        var angle = Fade.Lerp(180f, 180f * 4f, _t, Easing.Linear);
        execInfo.rcvBall.SetOffsetRotZ(angle);
      }, 0.3f)
    );

    SoundManagerUI.Instance.PlaySE(SeId.SE_25);
    yield return StartCoroutine(
      Fade.FloatFade((_t) =>{
        var ppos = Fade.Lerp(startPos, EndPos, _t, Easing.Linear);
        execInfo.rcvStatus.setNowPos(ppos);
      },0.4f) //遅い
    );
    // The hat is hidden only once its shrink animation has finished.
    yield return StartCoroutine( execInfo.strawHat.script.HatSmallerAnimation() );
    execInfo.strawHat.SetActive(false); //出てきた麦藁帽子を削除して残像に変更

    yield return this.WaitForFixedSeconds(0.5f); //麦わらがすこし見えなくなるまで待機

    // SortFlag stays false for the rest of this sequence; FinalBlow toggles it and Cleanup sets it
    // back to true.
    SortFlag = false;

    yield return YieldInstructionCache.WaitForEndOfFrame;

    //ボールコンポーネントの戻し
    execInfo.rcvBall.SetOffsetRotZ(0f);
    execInfo.Zanzou.script.RenderQueue = 3600;//残像が麦わらより前にならないための処置
    // The attacker at 505 sits just under the receiver at 510; FinalBlow sets the same pair again.
    execInfo.atkBall.SetPriority(505);
    execInfo.rcvBall.SetPriority(510);

    execInfo.Zanzou.SetActive(true); //残像有効
    execInfo.Zanzou.script.Play();
    // The attacker leaves the screen last, after the afterimage has started playing.
    yield return CommonOffsetJumpOutOfScreen(execInfo.atkStatus,NIKU_ENUMS.DISPPAT.WAIT,true);
  }


  /// <summary>
  /// 移動
  /// </summary>
  IEnumerator StrawHatRevolution_OnBackground(StrawHatRevolutionHeadInfo execInfo){

    // The shadow stays off through the background stages and is switched back on in FinalBlow.
    execInfo.rcvBall.SetShadowOFF();
    RingCamera.ZoomOUT(0.25f);
    //ここから画面に対して移動を開始
    execInfo.background.obj.SetActive(true);
    // The background change is awaited, so no movement starts until it has finished.
    yield return execInfo.background.script.ChangeBG();
    yield return this.WaitForFixedSeconds(0.5f);//背景に合わせて画面でかくす（雑）

    // The receiver rises from 100 units below ring bottom center to 100 units below ring middle
    // center.
    var rcvStartPos = NIKU.RingBottomCenter + (Vector2.down * 100f); //初期位置：下
    var rcvEndPos = NIKU.RingMiddleCenter + (Vector2.down * 100f);   //初期の反対

    var rcvRot = StartCoroutine(
        Fade.FloatFade((_t) => {
          // 0 to 1980 degrees is five and a half turns over 0.8 s, longer than the 0.5 s move;
          // since 1980 mod 360 is 180, the receiver ends upside down.
          var angle = Fade.Lerp(0f, 360*5.5f, _t, Easing.Linear);
          execInfo.rcvBall.SetOffsetRotZ(angle);
        }, 0.8f) //遅い
    );

    //ヌメリコマの画面外から移動開始
    var rcvMov = StartCoroutine(
        Fade.FloatFade((_t) =>{
          var ppos = Fade.Lerp(rcvStartPos, rcvEndPos, _t, Easing.QuadOut);
          execInfo.rcvStatus.setNowPos(ppos);
        },0.5f)
    );

    // The attacker starts 0.2 s after the receiver, from the same start point, and stops 250 units
    // above the receiver's end point.
    yield return this.WaitForFixedSeconds(0.2f);
    //麦わら帽子の画面外からの移動開始
    var atkStartPos = rcvStartPos;
    var atkEndPos = rcvEndPos + (Vector2.up * 250f); //上に250fの位置で停止

    // Status, ball position and ball offset are all set before the move, so the attacker begins
    // exactly at the start point with no offset left over.
    execInfo.atkStatus.setNowPos(atkStartPos);
    execInfo.atkBall.SetPos(atkStartPos); //場所移動の際には一応
    execInfo.atkBall.SetOffsetPos(Vector2.zero);

    var atkMov = StartCoroutine(
        Fade.FloatFade((_t) =>{ 
          var ppos = Fade.Lerp(atkStartPos, atkEndPos, _t, Easing.QuadOut);
          execInfo.atkStatus.setNowPos(ppos);
        },0.4f) 
    );

    //攻撃まえの予備動作
    yield return this.WaitForFixedSeconds(0.3f);
    // The windup is not awaited: over 0.3 s the head tilts from 0 to 45 degrees and the body turns
    // from 0 to 285.
    StartCoroutine(
        Fade.FloatFade((_t) =>{ 
          var headAngle = Fade.Lerp(0,45, _t, Easing.QuadIn);
          var angle = Fade.Lerp(0,315-30, _t, Easing.QuadOut);
          execInfo.atkBall.SetHeadOnlyAngle(headAngle);
          execInfo.atkBall.SetOffsetRotZ(angle);
        },0.3f) //遅い
    );

    // Both moves must have finished before the attacker heads for the hit position.
    yield return rcvMov;
    yield return atkMov;


    //麦わるが当たり位置に移動
    atkStartPos = execInfo.atkStatus.nowpos2;
    var sizeH = execInfo.rcvStatus.sizeH;
    // The hit position lies half a receiver height above and one height to the right of the
    // receiver; with sizeH 80 that is 80 right and 40 up of rcvEndPos.
    atkEndPos = rcvEndPos + Vector2.up*(sizeH*0.5f) + Vector2.right*sizeH;
    yield return StartCoroutine(
      Fade.FloatFade((_t) =>{
        var ppos = Fade.Lerp(atkStartPos, atkEndPos, _t, Easing.QuadIn);
        execInfo.atkStatus.setNowPos(ppos);
      },0.2f)
    );
    // The afterimage stops here and is played again at the start of OutFromBackground.
    execInfo.Zanzou.script.Stop(false);

    SoundManagerUI.Instance.PlaySE(SeId.SE_25);
    // The hit effect is placed at the receiver's drawn position, its status position plus its ball
    // offset.
    _SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, execInfo.rcvStatus.nowpos2 + execInfo.rcvBall.GetOffsetPos(), 0.5f, false, false, execInfo.atkStatus);
    G_BoundEffect.SetBoundEx(150f, 0.1f, false, 5); //エフェクトつけるかわりにココらしい。

    yield return this.WaitForFixedSeconds(KUMO_SPD_WAIT);
  }

  /// <summary>
  /// 移動
  /// </summary>
  IEnumerator StrawHatRevolution_OutFromBackground(StrawHatRevolutionHeadInfo execInfo){

    execInfo.Zanzou.script.Play();

    // Both fall 500 units in 0.45 s, and the attacker keeps the same offset to the receiver as at
    // the strike, so the pair moves as one.
    var rcvStartPos = execInfo.rcvStatus.nowpos2;
    var rcvEndPos = rcvStartPos+(Vector2.down * 500f);   

    var atkStartPos = execInfo.atkStatus.nowpos2;
    var atkEndPos = rcvEndPos + Vector2.up*(execInfo.rcvStatus.sizeH*0.5f) + Vector2.right*execInfo.rcvStatus.sizeH;

    //ヌメーリコマと麦わら帽子の画面外への移動
    yield return StartCoroutine(
        Fade.FloatFade((_t) =>{
          var rppos = NikuEase.Lerp(rcvStartPos, rcvEndPos, _t, NikuEase.EASING.QuadIn);
          var appos = NikuEase.Lerp(atkStartPos, atkEndPos, _t, NikuEase.EASING.QuadIn);
          execInfo.atkStatus.setNowPos(appos);
          execInfo.rcvStatus.setNowPos(rppos);
        },0.45f)
    );

    //ここで背景を戻す
    yield return execInfo.background.script.RevertBG();
    execInfo.background.obj.SetActive(false);
  }

  /// <summary>
  /// 最終段
  /// </summary>
  IEnumerator StrawHatRevolution_FinalBlow(StrawHatRevolutionHeadInfo execInfo){

    //ヌメを画面外から移動
    var rcvStartPos = NIKU.RingMiddleCenter + (Vector2.up * 500f);
    // The receiver falls from 500 units above ring middle center onto the center in 0.15 s.
    var rcvEndPos = NIKU.RingMiddleCenter;


    //麦わらをそのすこし右上から真反対まで移動
    var atkStartPos = rcvStartPos + (Vector2.up*(execInfo.rcvStatus.sizeH*0.5f)) + Vector2.right*execInfo.rcvStatus.sizeH;
    // The attacker starts at the receiver's upper right and ends half a height below its end
    // point, so it sweeps past the receiver to the far side.
    var atkEndPos = rcvEndPos + (Vector2.down*(execInfo.rcvStatus.sizeH*0.5f)) + Vector2.right*execInfo.rcvStatus.sizeH;

    //ヌメーリコマと麦わら帽子の画面外からの移動
    yield return StartCoroutine(
        Fade.FloatFade((_t) =>{
          var rppos = NikuEase.Lerp(rcvStartPos, rcvEndPos, _t, NikuEase.EASING.QuartOut);
          var appos = NikuEase.Lerp(atkStartPos, atkEndPos, _t, NikuEase.EASING.QuartOut);
          execInfo.atkStatus.setNowPos(appos);
          execInfo.rcvStatus.setNowPos(rppos);
        },0.15f)
    );
    execInfo.Zanzou.script.Stop(false); //普通に消えます
    execInfo.rcvBall.SetHeadOnlyOffset(Vector2.zero);//首ひっこめ
    // A 180-degree offset turns the receiver upside down, matching the end pose of the earlier
    // 1980-degree spin.
    execInfo.rcvBall.SetOffsetRotZ(180); //ひっくりかえれ

    //ヒットストップ
    HitStop.Instance.SetHitStop(G_SklUseID, NIKU_ENUMS.HITTYPE.SKILL, true, 0f);


    _SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, execInfo.rcvStatus.nowpos2 + execInfo.rcvBall.GetOffsetPos(), 0.5f, false, false, execInfo.atkStatus);
    // The last-hit damage is cast to int and the same value is shown both as a number and on the
    // life gauge.
    var damage = (int)BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, execInfo.skillDmg, 10, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
    SetHitDmagePos(execInfo.rcvId, execInfo.atkId, damage, false, false, true);//ダメージ表示
    execInfo.rcvLife.ShowDamageAnime();//ライフゲージにも
    GimicManager.Instance.SetGimicPrefab(rcvEndPos.x,rcvEndPos.y , GimicManager.GIMIC_OBJ_ID.CRACK);//つぶれたあとのエフェクト

    SoundManagerUI.Instance.PlaySE(SeId.SE_28);

    execInfo.rcvBall.SetShadowON();
    execInfo.atkBall.SetShadowON();
    SetBoundEffect(150f, 0.5f); //エフェクトつけるかわりにココらしい。
    // The target list is built at this point, with the receiver already on ring center, and this
    // is the list used by the steps below.
    StrawHatRevolution_GetTargetList(execInfo);

    //後ろの演出やら何やら
    yield return YieldInstructionCache.WaitForEndOfFrame;
    // SortFlag is true for just the frames around the status flag and the drop to the back, then
    // false again.
    SortFlag = true;

    yield return YieldInstructionCache.WaitForEndOfFrame;

    execInfo.rcvTargetList.ForEach((ChrStatus chrStatus) =>{
      if(chrStatus.isTargetChr()){
        // Bit 25 is set only on listed characters that still pass isTargetChr at this moment.
        chrStatus.setStatusFlag(1ul << 25);
      }
    });
    CommonDropOtherToFilterBack(execInfo, execInfo.rcvTargetList);

    yield return YieldInstructionCache.WaitForEndOfFrame;
    SortFlag = false;

    yield return YieldInstructionCache.WaitForEndOfFrame;

    execInfo.atkBall.SetPriority(505);
    execInfo.rcvBall.SetPriority(510);
    // Other targets get 500, below both 505 and 510, so the two fighters draw above them.
    execInfo.rcvTargetList.ForEach((ChrStatus chrStatus) =>{
      if(chrStatus.chrid!=execInfo.rcvId){
        chrStatus.chrBall.SetPriority(500);
      }
    });

    // The effect and the damage check below both use the 210-unit radius from
    // StrawHatRevolution_getShocwave.
    ShowCommonShockWaveEffect(execInfo, execInfo.rcvPos, StrawHatRevolution_getShocwave());

    //衝撃波当たり判定
    ShockWaveHitCheckAndDamageVs1(execInfo, rcvEndPos, StrawHatRevolution_getShocwave(), -1);

    //効果音用のおまけ
    _StartSkillOnomatopoeia(execInfo.atkId, 100f, 120f);

    yield return this.WaitForFixedSeconds(1f);//必要な尺だからってだけで意味のある数字ではないので要注意
    // The head angle goes back to 0 after the 45-degree tilt from the windup in OnBackground.
    execInfo.atkBall.SetHeadOnlyAngle(0);
  }


  /// <summary>
  /// A character joins the list when the distance between centers is at most 210 plus its own
  /// sizeH: with sizeH 40 it is added at 240 (240 ≤ 250) and left out at 260. Non-targets and
  /// characters with isInCounterExe set are skipped. Characters are added to whatever the list
  /// already holds.
  /// </summary>
  void StrawHatRevolution_GetTargetList(StrawHatRevolutionHeadInfo execData) {
    float hitRadius = StrawHatRevolution_getShocwave();
    Vector2 shockWaveCenter = execData.rcvStatus.nowpos2;
    G_Ring.ChrList.ForEach((ChrStatus chrStatus) =>{
      if(chrStatus.isTargetChr()==false)return;
      if(chrStatus.isInCounterExe){return;} //コンボ無敵コマンド
      float addedHitRadius = hitRadius + chrStatus.sizeH;
      float distance = Vector2.Distance(shockWaveCenter, chrStatus.nowpos2);
      if(distance>addedHitRadius){return;}
      execData.rcvTargetList.Add(chrStatus);
    });
  }
  float StrawHatRevolution_getShocwave(){
    return 210f;
  }



  /// <summary>
  /// Restores sorting, zoom and the attacker's idle state, offset, rotation, gauge and effects; the
  /// receiver gets the same reset only while isEnemyAlive, and all three spawned objects are
  /// destroyed either way.
  /// </summary>
  void StrawHatRevolution_Cleanup(StrawHatRevolutionHeadInfo execInfo){
    SortFlag = true;


    RingCamera.ZoomOUT(0.25f);

    execInfo.atkStatus.ToggleAllEffects(true);
    execInfo.atkBall.ChgChrIdleON();
    execInfo.atkBall.SetOffsetPos(Vector3.zero);
    execInfo.atkBall.SetOffsetRotZ(0f);
    execInfo.atkStatus.ShowLifeGaugeIfMyClientEnemy();
    if(execInfo.rcvStatus.isEnemyAlive){
      execInfo.rcvBall.SetOffsetRotZ(0f);
      execInfo.rcvStatus.ShowLifeGaugeIfMyClientEnemy();
      execInfo.rcvBall.ChgChrIdleON();
      execInfo.rcvBall.SetOffsetPos(Vector3.zero);
      execInfo.rcvStatus.ToggleAllEffects(true);
    }
    execInfo.strawHat.Destroy();
    execInfo.background.Destroy();
    execInfo.Zanzou.Destroy();
  }
  #endregion

  #region SP269 [仁王ヒールドロップ]
  public void TorsoHeelDropStart() {
    // The move runs as a coroutine, so this returns at once.
    StartCoroutine(TorsoHeelDropMain());
  }

  public void TorsoHeelDropSkillArrow(bool _firstFlag) {
    _UpdateTagergetArrow(_firstFlag);
  }

  IEnumerator TorsoHeelDropMain() {
    yield return YieldInstructionCache.WaitForFixedUpdate;

    // The info object is built from the current user and hit ids and is shared by every stage
    // below.
    TorsoHeelDropInfo sklInfo = new TorsoHeelDropInfo(G_SklUseID, G_SklHitID);

    // On a failed setup the exit step still runs, so the phase moves on to TURNEND.
    if (!TorsoHeelDropSetup(sklInfo)) {
      TorsoHeelDropExit(sklInfo);
      yield break;
    }

    // Each stage starts only when the one before has finished.
    yield return StartCoroutine(TorsoHeelDropFirstMove(sklInfo));
    yield return StartCoroutine(TorsoHeelDropTurnCorner(sklInfo));
    yield return StartCoroutine(TorsoHeelDropMoveCorner(sklInfo));

    TorsoHeelDropLastAttack(sklInfo);
    yield return StartCoroutine(sklInfo.attackEffectObject.script.MeatShadow());
    yield return this.WaitForFixedSeconds(0.2f);

    // The damage added up over all the hits in this move is passed on here.
    yield return StartCoroutine(spMobAnaStart(sklInfo.totalDamage));
    yield return StartCoroutine(TorsoHeelDropAttackReturn(sklInfo));

    TorsoHeelDropExit(sklInfo);
  }

  bool TorsoHeelDropSetup(TorsoHeelDropInfo _sklInfo) {
    // The phase is set before the resource check, so the failure path relies on the exit step to
    // move the phase forward.
    SetPhaseSts(PHASE_STS.SKLEXECWAIT);

    // The effect object is created before the check, so the exit step always has an object to
    // destroy.
    _sklInfo.attackEffectObject = new SpSkillEffect<TorsoHeelDropAttackEffect>(BulletManager.Instance.gameObject);

    if (_sklInfo.attackEffectObject.script == null || !_sklInfo.attackEffectObject.script.isResorceSafe()) {
      return false;
    }

    StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VSALL);
    _DispSpChrEffectJump(false, _sklInfo.atkId);

    // These effects are switched off for the whole move and switched back on with true in the exit
    // step.
    TorsoHeelDropChangeEffect(false, _sklInfo.atkBall);

    return true;
  }

  void TorsoHeelDropExit(TorsoHeelDropInfo _sklInfo) {
    _sklInfo.atkStatus.setMoveDir(0);
    _sklInfo.atkBall.ClearOffsetRotZ();
    _sklInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
    _sklInfo.attackEffectObject.SafeDestroy();
    _DispSpChrEffectJump(true, _sklInfo.atkId);

    TorsoHeelDropChangeEffect(true, _sklInfo.atkBall);

    SetPhaseSts(PHASE_STS.TURNEND);
  }

  void TorsoHeelDropChangeEffect(bool _b, ChrBall _chrball) {
    _chrball.ControlCharacterIdling(_b);
    _chrball._DispBossFire(_b);
    _chrball.DispBackFire(_b);
  }

  //キャラクター移動
  IEnumerator TorsoHeelDropFirstMove(TorsoHeelDropInfo _sklInfo) {
    yield return YieldInstructionCache.WaitForFixedUpdate;

    var postStartPos = (Vector2)_sklInfo.atkPos;
    // The attacker first dashes to the post farthest from the receiver, at a move time based on
    // the distance and 20f.
    var postEndPos = NikuMath.GetFarthestPostPos((Vector2)_sklInfo.rcvPos);
    var postMoveTime = _sklInfo.GetMoveTime(Vector2.Distance(postStartPos, postEndPos), 20f);//まずは移動中心点の移動

    _sklInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.ATACK);
    // The ball faces the direction of travel: the angle between the points plus 90.
    _sklInfo.atkBall.SetOffsetRotZ(NikuMath.GetPoint2AngF(postStartPos, postEndPos) + 90f);

    yield return StartCoroutine(
      Fade.FloatFade((_t) => {
        Vector3 nowPos = NikuEase.Lerp(postStartPos, postEndPos, _t, NikuEase.EASING.QuadOut);
        _sklInfo.atkStatus.setNowPos(nowPos);
        _sklInfo.atkBall.SetPos(nowPos);

        // Other characters are checked for contact on every frame of the dash.
        TorsoHeelDropOtherAttack(_sklInfo);
      }, postMoveTime)
    );
  }

  //何かコーナー回転
  IEnumerator TorsoHeelDropTurnCorner(TorsoHeelDropInfo _sklInfo) {
    yield return YieldInstructionCache.WaitForFixedUpdate;

    var startPos = _sklInfo.atkPos;
    var endPos = _sklInfo.rcvPos;
    var startAngle = _sklInfo.atkBall.GetOffsetRotZ();
    // The end angle is three full turns backward plus the facing toward the receiver, so the spin
    // stops aimed at the receiver with the same +90 used in FirstMove.
    var endAngle = (-360 * 3) + NikuMath.GetPoint2AngF(_sklInfo.atkPos, endPos) + 90f;

    StartCoroutine(SoundManagerUI.Instance.ContinuousPlaySE(SeId.SE_122, 3, KUMO_SPD_WAIT / 3));
    // The attacker circles the spot where this stage began, at 0.7 of its size; with atkSize 50
    // the radius is 35.
    var roleLength = _sklInfo.atkSize * 0.7f;

    yield return StartCoroutine(
      Fade.FloatFade((_t) => {
        float nowAngle = NikuEase.Lerp(startAngle, endAngle, _t, NikuEase.EASING.Linear);

        Vector3 nowPos = startPos + (Vector3)NikuMath.GetAng2Vect(roleLength, nowAngle);

        _sklInfo.atkStatus.setNowPos(nowPos);
        _sklInfo.atkBall.SetPos(nowPos);
        _sklInfo.atkBall.SetOffsetRotZ(nowAngle);

        TorsoHeelDropOtherAttack(_sklInfo);
      }, KUMO_SPD_WAIT)
    );
  }

  //何か接近移動
  IEnumerator TorsoHeelDropMoveCorner(TorsoHeelDropInfo _sklInfo) {
    yield return YieldInstructionCache.WaitForFixedUpdate;

    float targetAngle = NikuMath.GetPoint2AngF(_sklInfo.atkPos, _sklInfo.rcvPos);
    float targetLength = Vector2.Distance(_sklInfo.atkPos, _sklInfo.rcvPos);
    float standLength = _sklInfo.atkSize + _sklInfo.rcvSize;
    // The travel stops short by both sizes so the attacker ends touching the receiver: at distance
    // 300 with sizes 50 and 40 it moves 210, 168 of that linear and 42 eased.
    double moveLen = targetLength - standLength;

    var moveOffsetBase = NikuMath.GetAng2Vect(moveLen * 0.8, targetAngle);
    var moveOffsetSlow = NikuMath.GetAng2Vect(moveLen * 0.2, targetAngle);

    // A roll of KMO_TURN_ROT is used only when the attacker's y is below 85.
    float roleAngle = (_sklInfo.atkPos.y < 85) ? KMO_TURN_ROT : 0;

    var startPos = _sklInfo.atkPos;
    var endPos = startPos + (Vector3)NikuMath.GetAng2Vect(moveLen, targetAngle);
    float moveTime = _sklInfo.GetMoveTime(Vector2.Distance(startPos, endPos), 30);

    // The character is hidden while the effect object takes its place; AttackReturn shows it
    // again.
    _sklInfo.atkBall.SetCharaDispOFF();

    _sklInfo.attackEffectObject.SetActive(true);
    _sklInfo.attackEffectObject.script.Setup(startPos, roleAngle, _sklInfo.atkStatus.chrScale, _sklInfo.atkPos.x > 0);

    yield return StartCoroutine(
      Fade.FloatFade((_t) => {
        // The linear 80% and the eased 20% both reach their full value at t = 1, so the path ends
        // exactly at endPos.
        Vector2 nowPos = startPos
                            + NikuEase.Lerp(Vector2.zero, moveOffsetBase, _t, NikuEase.EASING.Linear)
                            + NikuEase.Lerp(Vector2.zero, moveOffsetSlow, _t, NikuEase.EASING.QuadOut);

        _sklInfo.attackEffectObject.script.UpdatePosition(nowPos);
        _sklInfo.atkStatus.setNowPos(nowPos);
        _sklInfo.atkBall.SetPos(nowPos);

        TorsoHeelDropOtherAttack(_sklInfo);
      }, moveTime)
    );
  }

  //攻撃してくる方向に飛んで戻ってくる
  IEnumerator TorsoHeelDropAttackReturn(TorsoHeelDropInfo _sklInfo) {
    yield return YieldInstructionCache.WaitForFixedUpdate;

    _sklInfo.atkBall.SetCharaDispON();
    _sklInfo.attackEffectObject.SetActive(false);
    // The sign of the start angle depends on which side of x = 0 the attacker ends up.
    float startAngle = _sklInfo.atkPos.x < 0 ? 180f : -180f;
    _sklInfo.atkBall.SetCommonJumpTurn(_sklInfo.atkPos, _sklInfo.atkInitialPos, 250f, 4f, startAngle, 0f, 2);

    // The stage lasts until the ball reports that the jump back to its initial position is over.
    yield return StartCoroutine(_sklInfo.atkBall.WaitForConfReady());
  }

  /// <summary>
  /// Checks slots 0 to 19 against the attacker, skipping non-targets and the main receiver.
  /// </summary>
  void TorsoHeelDropOtherAttack(TorsoHeelDropInfo _sklInfo) {
    for (int i = 0; i < 20; i++) {
      if (!isTargetChr(i)) { continue; }
      if (i == _sklInfo.rcvId) { continue; }
      var charaStatus = G_Ring.ChrList[i];

      // Contact means a center distance no larger than the two sizes added. Once out of contact
      // the hit record is cleared, so the same character can be hit again later, while chkHit
      // stops repeat hits during one contact.
      if (_sklInfo.atkSize + charaStatus.sizeH < Vector2.Distance(_sklInfo.atkPos, charaStatus.nowpos2)) {
        HitManager.clrHit(_sklInfo.atkId,i);
      } else {
        if (HitManager.chkHit(_sklInfo.atkId, i)) { continue; }

        HitManager.setHit(_sklInfo.atkId, i, _sklInfo.atkPos);
        SoundManagerUI.Instance.PlaySE(SeId.SE_33);

        _SetSkillHitEffect(_sklInfo.atkId, i, charaStatus.nowpos, 0.25f, false, false, _sklInfo.atkStatus);
        int damage = (int)BKUP_SP_UpdateDmage(i, _sklInfo.atkId, (int)GetSkillDmage(i), 2, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        SetHitDmagePos(i, _sklInfo.atkId, damage, true, false, true);
        _sklInfo.totalDamage += damage;

        charaStatus.chrBall.SetKnockBack();
        // Each character is listed only once, however many times it was hit, and each listed
        // character is settled in the last attack.
        if (!_sklInfo.hitCharaList.Contains(charaStatus)) { _sklInfo.hitCharaList.Add(charaStatus); }
      }
    }
  }

  void TorsoHeelDropLastAttack(TorsoHeelDropInfo _sklInfo) {
    foreach (ChrStatus hitChara in _sklInfo.hitCharaList) {
      // Every character hit along the way gets one more last-hit call, with zero damage.
      ACTUAL_SP_UpdateDamageWithAddStatus(hitChara.chrid, _sklInfo.atkId, 0, 0, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
    }

    SoundManagerUI.Instance.PlaySE(SeId.SE_28);
    _StartSkillOnomatopoeiaPosAssign(100f, 150f, 0, 0);

    G_BoundEffect.SetBoundEx(70, 0.5f, true, 15);
    _SetSkillHitEffect(_sklInfo.atkId, _sklInfo.rcvId, _sklInfo.rcvPos, 0.25f, false, false, _sklInfo.atkStatus);
    _sklInfo.rcvBall.SetKnockBack();
    // The main receiver takes its skill damage here, and that is added to the total.
    int defDamage = (int)ACTUAL_SP_UpdateDamageWithAddStatus(_sklInfo.rcvId, _sklInfo.atkId, (int)GetSkillDmage(_sklInfo.rcvId), -1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
    SetHitDmagePos(_sklInfo.rcvId, _sklInfo.atkId, defDamage, false, false, true);
    _sklInfo.totalDamage += defDamage;
  }
  #endregion

  #region SP213 [四刀竜突き]
  public void FourArmDragonFistSkillArrow(bool _firstFlag) {
    _InputAreaScale(_firstFlag, 90f, 1f);
  }

  /// <summary>
  /// Preparation runs before the coroutine starts, so the phase, the hit list and the drop to the
  /// back are in place at once.
  /// </summary>
  public void PhaseSP_FourArmDragonFist_Start() {
    FourArmDragonFistInfo nowSkillInfo = new FourArmDragonFistInfo(G_SklUseID);
    FourArmDragonFist_Preparation(nowSkillInfo);
    StartCoroutine(_PhaseSP_FourArmDargonFistMain(nowSkillInfo));
  }

  IEnumerator _PhaseSP_FourArmDargonFistMain(FourArmDragonFistInfo _sklInfo) {
    yield return YieldInstructionCache.WaitForFixedUpdate;

    //カメラズームとプレハブ読み込み
    FourArmDragonFist_PrefabSetup(_sklInfo);

    //カメラをズーム＆移動
    yield return StartCoroutine(RingCamera.Instance.zoomInChrCoroutine(_sklInfo.atkId, _sklInfo.atkId, 0.25f));

    //殴る
    yield return StartCoroutine(FourArmDragonFistRandomPunch(_sklInfo));

    //ライフダメージ
    yield return StartCoroutine(FourArmDragonFistUpdateDamage(_sklInfo));

    yield return StartCoroutine(spMobAnaStart(_sklInfo.totalDamage));

    //カメラ戻し
    yield return StartCoroutine(RingCamera.Instance.zoomOutCoroutine(0.4f));

    FourArmDragonFistExit(_sklInfo);
  }

  void FourArmDragonFist_Preparation(FourArmDragonFistInfo _sklInfo) {
    SetPhaseSts(PHASE_STS.SKLEXECWAIT);
    StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VSALL);
    // Targets are picked once, in a 90-degree fan along the aim arrow; the exit step goes over
    // this same list.
    _sklInfo.HitCharaList = SPFanAreaHitCheck(_sklInfo.atkId, _sklInfo.atkPos, ArrowVector.normalized, 90, _SMP_HIT_AREA);
    CommonDropOtherToFilterBack(_sklInfo, _sklInfo.HitCharaList.Select(_hi => _hi.HitStatus).ToList());

    _sklInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
    _sklInfo.atkBall.ClearOffsetRotZ();
    _sklInfo.atkBall.ChgChrIdleOFF();

    _DispSpChrEffectDefault(false);
  }

  void FourArmDragonFist_PrefabSetup(FourArmDragonFistInfo _sklInfo) {
    _sklInfo.PunchEffect = new SpSkillEffect<GameObject>(ParticleEffect.Instance.gameObject);
    _sklInfo.PunchEffect.localPosition = _sklInfo.atkPos;
    // The effect is turned to the arrow's angle plus 90, the same +90 used to face the heel-drop
    // ball along its path.
    _sklInfo.PunchEffect.localEulerAngles = Vector3.forward * (ArrowVector.GetAngleZ() + 90);
  }

  void FourArmDragonFistExit(FourArmDragonFistInfo _sklInfo) {
    _sklInfo.PunchEffect.SafeDestroy();
    _DispSpChrEffectDefault(true);

    foreach (SPHitInfo hitInfo in _sklInfo.HitCharaList) {
      // Only hit characters still alive go back to the wait pose and idling.
      if (isChrAlive(hitInfo.HitId)) {
        hitInfo.HitStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
        hitInfo.HitBall.ChgChrIdleON();
      }
    }

    SetPhaseSts(PHASE_STS.TURNEND);
  }
  #endregion
}
