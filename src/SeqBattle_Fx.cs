/*
 * Runs the battle presentation for two special moves: a one-shot hit effect for the flying
 * swordfish skill, and a multi-stage coroutine for the avalanche double arm suplex. The suplex
 * path creates one AvalancheDoubleArmSuplexInfo, prepares the characters, and then runs its stages
 * strictly in order. Stages pass data only through that info object. The screw drop kick fills
 * hitIdDict and sets NearestPost, the scatter stage sets ScatterCenter, and the later stages read
 * both. Damage from every hit is added to totalDamage, which is handed to spMobAnaStart before the
 * phase moves to TURNEND.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using NORVIRIX;
using static NIKU_ENUMS;

public partial class SeqBattle : UIBase
{
    /// <summary>
    /// Creates the skill's hit effect prefab and places it under the ParticleEffect singleton on
    /// that object's layer. If the prefab cannot be instantiated, it returns with no effect. The
    /// effect is destroyed after a fixed 0.5 seconds.
    /// </summary>
    public void FlyingSwordfishAdditionalEffect(FlyingSwordfishInfo _sklInfo, Vector2 _posi)
    {
      // 演出
      GameObject mobj = null;
      // エフェクトをロード
      if ((mobj = Instantiate(_sklInfo.EffectHit.obj
                              , Vector2.zero
                              , Quaternion.LookRotation(Vector3.forward)) as GameObject
          ) == null) { return; }
      
      // エフェクトのレイヤー変更
      NGUITools.SetLayer(mobj, ParticleEffect.Instance.gameObject.layer);
      mobj.transform.parent = ParticleEffect.Instance.gameObject.transform;
      mobj.transform.Identify();
      // Local position, so _posi is read in the coordinate space of the particle root, not in
      // world space.
      mobj.transform.localPosition = _posi;
      
      mobj.SetActive(true);
      Destroy(mobj, 0.5f);
    }

    /// <summary>
    /// Public entry that starts the avalanche double arm suplex sequence.
    /// </summary>
    public void PhaseAvalancheDoubleArmSuplexStart()
    {
        _PhaseSP_AvalancheDoubleArmSuplex_Start();
    }

    /// <summary>
    /// Public passthrough that refreshes the target arrow; _firstFlag is forwarded unchanged.
    /// </summary>
    public void AvalancheDoubleArmSuplexSkillArrow(bool _firstFlag)
    {
        _UpdateTagergetArrow(_firstFlag);
    }

    /// <summary>
    /// The phase is set to SKLEXECWAIT before the coroutine starts, and the coroutine itself sets
    /// TURNEND when it finishes. The turn therefore stays blocked for the whole presentation.
    /// </summary>
    private void _PhaseSP_AvalancheDoubleArmSuplex_Start()
    {
        var execInfo = new AvalancheDoubleArmSuplexInfo();
        _AvalancheDoubleArmSuplex_Preparation(execInfo);

        SetPhaseSts(PHASE_STS.SKLEXECWAIT);
        StartCoroutine(_PhaseSP_AvalancheDoubleArmSuplex(execInfo));
    }

    /// <summary>
    /// Each stage depends on fields written by earlier stages, so the order cannot be changed.
    /// NearestPost is needed by scatter, positioning, the post jump and the throw. ScatterCenter is
    /// needed by the throw and the landing hit. The cut-in plays between reaching the post and the
    /// throw.
    /// </summary>
    private IEnumerator _PhaseSP_AvalancheDoubleArmSuplex(AvalancheDoubleArmSuplexInfo execInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        yield return this.WaitForFixedSeconds(0.3f);

        yield return _AvalancheDoubleArmSuplex_ScrewDropKick(execInfo);
        yield return _AvalancheDoubleArmSuplex_ScatterEnemy(execInfo);
        yield return _AvalancheDoubleArmSuplex_DoubleArmSuplex_GetInPosition(execInfo);
        yield return _AvalancheDoubleArmSuplex_DoubleArmSuplex_ToPost(execInfo);
        yield return StartCoroutine(StartToEndCutinCo());
        yield return _AvalancheDoubleArmSuplex_DoubleArmSuplex(execInfo);
        yield return _AvalancheDoubleArmSuplex_DoubleArmSuplex_Hit(execInfo);
        yield return _AvalancheDoubleArmSuplex_Stand(execInfo);
        // Re-enables automatic sorting that _AvalancheDoubleArmSuplex_ChangePriority switched off,
        // and clears the status flag on both characters.
        yield return _AvalancheDoubleArmSuplex_ResetPriority(execInfo);
        yield return RingCamera.Instance.zoomOutCoroutine(0.25f);
        // totalDamage is only complete here, after the kick, slam and landing hits have all been
        // added.
        yield return StartCoroutine(spMobAnaStart(execInfo.totalDamage));

        _AvalancheDoubleArmSuplex_CleanUp(execInfo);
        SetPhaseSts(PHASE_STS.TURNEND);
    }

    private void _AvalancheDoubleArmSuplex_Preparation(AvalancheDoubleArmSuplexInfo execInfo)
    {
        // Initialize must run first, because atkBall, which the spin effect is attached to, is
        // read from execInfo right after it.
        execInfo.Initialize(G_SklUseID, G_SklHitID);
        execInfo.screwEff = new SpSkillEffect<GameObject>(execInfo.atkBall.G_TransChrBase.gameObject, SpSkillEffectPrefabType.Common, "SpinEffect");

        // Puts the attacker into a neutral state for the move: one-versus-all SP mode, wait pose,
        // zero Z rotation, and hidden back, boss and jump effects.
        StartSP(SP_STARTMODE.MODE1VSALL);
        execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
        execInfo.atkBall.SetOffsetRotZ(0.0f);
        execInfo.atkStatus.HideLifeGaugeIfMyClientEnemy();
        execInfo.atkBall.DispBackFire(false);
        execInfo.atkBall._DispBossFire(false);
        _DispSpChrEffectJump(false, new int[]{execInfo.atkId});
    }

    /// <summary>
    /// Turns SortFlag off and waits one frame end so automatic sorting does not overwrite the
    /// manual order. With true, the attacker gets 860 and the receiver 856; with false, the values
    /// are swapped. Sorting stays off until _AvalancheDoubleArmSuplex_ResetPriority turns it back
    /// on.
    /// </summary>
    private IEnumerator _AvalancheDoubleArmSuplex_ChangePriority(bool _isAtkInFront, AvalancheDoubleArmSuplexInfo execInfo)
    {
        SortFlag = false;
        yield return YieldInstructionCache.WaitForEndOfFrame;
        if(_isAtkInFront)
        {
            execInfo.atkBall.SetPriority(860);
            execInfo.rcvBall.SetPriority(856);
        }
        else
        {
            execInfo.atkBall.SetPriority(856);
            execInfo.rcvBall.SetPriority(860);
        }
        yield return YieldInstructionCache.WaitForFixedUpdate;
    }

    /// <summary>
    /// Undoes _AvalancheDoubleArmSuplex_ChangePriority and clears the same status flag value on
    /// both the attacker and the receiver.
    /// </summary>
    private IEnumerator _AvalancheDoubleArmSuplex_ResetPriority(AvalancheDoubleArmSuplexInfo execInfo)
    {
        SortFlag = true;
        execInfo.atkStatus.clrStatusFlag(134217728ul);
        execInfo.rcvStatus.clrStatusFlag(134217728ul);
        yield return YieldInstructionCache.WaitForEndOfFrame;
    }

    /// <summary>
    /// Builds a line through the attacker pointing at the receiver. The start point is 1000 units
    /// behind the attacker and the end point 1000 units ahead, each clamped to the ring edge; the
    /// end is clamped with a margin of -atkSize. The attacker runs to the start, then kicks across
    /// to the end, collecting hit characters on the way.
    /// </summary>
    private IEnumerator _AvalancheDoubleArmSuplex_ScrewDropKick(AvalancheDoubleArmSuplexInfo execInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        var dirToTarget = (Vector2)(execInfo.rcvPos - execInfo.atkPos).normalized;
        var startRopePos =  (Vector2)execInfo.atkPos - dirToTarget * 1000.0f;
        startRopePos = (Vector2)NikuMath.ClampPositionAroundRing(startRopePos, -dirToTarget, execInfo.atkPos);
        var endRopePos =  (Vector2)execInfo.atkPos + dirToTarget * 1000.0f;
        endRopePos = (Vector2)NikuMath.ClampPositionAroundRing(endRopePos, dirToTarget, execInfo.atkPos, -execInfo.atkSize);
        
        // The post nearest the kick's end point is stored for use by every later stage.
        execInfo.NearestPost = execInfo.GetNearestPostPos(endRopePos);

        // ロープに向かって走る
        yield return _AvalancheDoubleArmSuplex_ScrewDropKick_ToRope(execInfo, startRopePos, endRopePos);

        // 走りながらキック
        yield return _AvalancheDoubleArmSuplex_ScrewDropKick_Kick(execInfo, endRopePos);

        // The spin effect is only shown during the kick run and is hidden again here.
        execInfo.screwEff.SetActive(false);

        // ドロップキックで跳んでいった人を戻す
        CommonDropOtherToFilterBack(execInfo, execInfo.hitIdDict.Select(_kv=>_kv.Value.Item1).ToList());
        yield return this.WaitForFixedSeconds(0.2f);
    }

    /// <summary>
    /// The camera zoom is started as a separate coroutine so it runs while the attacker moves, and
    /// it is awaited near the end. kickAngle is the direction of the run plus 90 degrees. After
    /// jumping to the start point, the attacker pulls back by atkSize, away from the kick
    /// direction, over 0.3 seconds.
    /// </summary>
    private IEnumerator _AvalancheDoubleArmSuplex_ScrewDropKick_ToRope(AvalancheDoubleArmSuplexInfo execInfo, Vector3 startRopePos, Vector3 endRopePos)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        var cameraCo = StartCoroutine(RingCamera.Instance.zoomInFreeCoroutine(startRopePos.x, startRopePos.y, 0.25f));

        var dirToTarget = (Vector2)(endRopePos - startRopePos).normalized;
        float kickAngle = (endRopePos - startRopePos).GetAngleZ() + 90;
        yield return CommonOffsetJumpPreliminaryMove(execInfo.atkStatus);

        execInfo.atkBall.SetCommonJumpTurnTo(startRopePos, 150.0f, 3.0f, kickAngle, 2);
        yield return execInfo.atkBall.WaitForConfReady();
        var curPos = execInfo.atkPos;
        // Example: with atkSize 40 and a run direction of (1,0), the pull-back point is the
        // current position minus (40,0).
        var pullPos = curPos - (Vector3)dirToTarget * execInfo.atkSize;
        
        yield return Fade.FloatFade( (_t)=> 
            {
                execInfo.atkStatus.nowpos = NikuEase.Lerp(curPos, pullPos, _t);
            }, 0.3f);

        // 踏ん張りポーズ表示
        yield return execInfo.atkBall.SetCharaVibeTime(1.0f, 0.3f);

        yield return cameraCo;
        yield return this.WaitForFixedSeconds(0.3f);
        execInfo.atkBall.ChgChrIdleOFF();
    }

    private IEnumerator _AvalancheDoubleArmSuplex_ScrewDropKick_Kick(AvalancheDoubleArmSuplexInfo execInfo, Vector3 endRopePos)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // Fixed speed of 1500 units per second; a 600-unit run gives kickTime 0.4 s. The camera
        // zoom uses the same duration so it reaches the end point with the attacker.
        var kickTime = Vector2.Distance(execInfo.atkPos, endRopePos) / 1500.0f;
        execInfo.screwEff.SetActive(true);
        var cameraCo = StartCoroutine(RingCamera.Instance.zoomInFreeCoroutine(endRopePos.x, endRopePos.y, kickTime));

        var startPos = execInfo.atkPos;
        var endPos = endRopePos;
        // On each step the attacker is moved first, then hit-tested, then every character already
        // hit is placed at the attacker's position plus the offset stored at its hit. Hit
        // characters are therefore carried along with the kick.
        yield return Fade.FloatFade( (_t)=> 
            {
                var nextPos = NikuEase.Lerp(startPos, endPos, _t);
                execInfo.atkStatus.nowpos = nextPos;
                execInfo.atkBall.SetPos(nextPos);
                _AvalancheDoubleArmSuplex_ScrewDropKick_HitCheck(execInfo);

                // 当たった人間を移動させる
                if(execInfo.hitIdDict.Count > 0)
                {
                    execInfo.hitIdDict.ForEach( (_kv)=>
                        {
                            var integr = _kv.Value;
                            var chrStatus = integr.Item1;
                            var offset = integr.Item2;
                            var pos = execInfo.atkPos + (Vector3)offset;
                            chrStatus.nowpos = pos;
                            chrStatus.chrBall.SetPos(pos);
                        });
                }
            }, kickTime);

        yield return cameraCo;
    }

    /// <summary>
    /// Circle overlap test against every character on the ring. Characters already in hitIdDict or
    /// failing isTargetChr are skipped, so each character is hit at most once per kick. Example:
    /// atkSize 40 and sizeH 30 give a hit at a distance of 70 or less.
    /// </summary>
    private void _AvalancheDoubleArmSuplex_ScrewDropKick_HitCheck(AvalancheDoubleArmSuplexInfo execInfo)
    {       
        G_Ring.ChrList.ForEach( (_cs)=> 
            {
                if(execInfo.hitIdDict.ContainsKey(_cs.chrid)) { return; }
                if(!_cs.isTargetChr()) { return; }
                var hitDist = Vector2.Distance(execInfo.atkPos, _cs.nowpos);
                var rayDist = execInfo.atkSize + _cs.sizeH;
                if(hitDist > rayDist) { return; }

                // やられ
                var isHitWeak = ChkHitWeak(_cs.chrid, execInfo.atkId, -1, true);
                var damage = GetSkillDamageWeakCheck(_cs.chrid, isHitWeak);

                // SEは一回だけ
                SoundManagerUI.Instance.PlaySE(SeId.SE_20);

                _SetSkillHitEffect(execInfo.atkId, _cs.chrid, _cs.nowpos, 0.5f, false, isHitWeak, execInfo.atkStatus);
                // Applied with a hit count of 1. The per-hit damage is stored in the tuple and
                // used again, with larger multipliers, in
                // _AvalancheDoubleArmSuplex_DoubleArmSuplex_Hit.
                var integrDmage = BKUP_SP_UpdateDmage(_cs.chrid, execInfo.atkId, damage, 1, HIT_COUNT_TYPE.LAST);
                execInfo.totalDamage += (int)integrDmage;

                // フィニッシュ表示解除
                _cs.chrBall.DispBackFire(false);
                _cs.chrBall._DispBossFire(false);

                _cs.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
                _cs.chrBall.ChgChrIdleOFF();

                // The offset from the attacker at the moment of the hit is what the kick loop uses
                // to carry this character.
                var offset = (Vector2)(_cs.nowpos - execInfo.atkPos);
                execInfo.hitIdDict.Add(_cs.chrid, SimpleTuple.Create(_cs, offset, isHitWeak, damage));
                _cs.HideLifeGaugeIfMyClientEnemy();
                _DispSpChrEffectJump(false, new int[]{_cs.chrid});
            });
    }

    /// <summary>
    /// ScatterCenter is the midpoint between the ring center and NearestPost. Each hit character
    /// except the receiver jumps to a point at a random angle and a random distance drawn with 70
    /// as the bound around that center. The stage waits until every jump has reported ready.
    /// </summary>
    private IEnumerator _AvalancheDoubleArmSuplex_ScatterEnemy(AvalancheDoubleArmSuplexInfo execInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        var scatterCenter = NikuMath.GetMedPoint(NIKU.RING_CENTER_POS2, execInfo.NearestPost);
        execInfo.ScatterCenter = scatterCenter;
        var scatterCo = new List<Coroutine>();
        execInfo.hitIdDict.ForEach( (_kv)=>
            {
                // 投げる奴は投げない
                if(_kv.Key == execInfo.rcvId) { return; }

                // 対象先をランダム化
                var targetPos = scatterCenter + Vector2.up.GetRotated((float)NikuMath.GetRandFLogic(SD_ROT_RETURNJUMP, 0)) * (float)NikuMath.GetRandFLogic(70.0f, 0);
                // 　飛ばしをよく見るためにジャンプをするようにする
                var chrStatus = _kv.Value.Item1;
                // Jump height 200. The turn rotation is chosen at random between KMO_TURN_ROT and
                // 90.
                chrStatus.chrBall.SetCommonJumpTurnTo(targetPos, 200.0f, 3.0f, NikuMath.GetRandBool() ? KMO_TURN_ROT : 90.0f, 2);
                scatterCo.Add(StartCoroutine(chrStatus.chrBall.WaitForConfReady()));
            });
        yield return MonoBehaviourExtensions.WaitForCoroutineGroup(this, scatterCo);
    }

    /// <summary>
    /// First puts the attacker in front and eases any leftover Z rotation back to 0 over 0.2 s.
    /// Landing spots are then picked by the main axis toward the ring center; when |x| and |y| are
    /// equal, the vertical branch is used.
    /// </summary>
    private IEnumerator _AvalancheDoubleArmSuplex_DoubleArmSuplex_GetInPosition(AvalancheDoubleArmSuplexInfo execInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // 飛ばしに行くとき攻撃側が後ろになるので一旦戻す
        yield return _AvalancheDoubleArmSuplex_ChangePriority(true, execInfo);
        // 	移動中に発生しているかもしれないZ軸回転をリセット
        var curRot = execInfo.atkBall.GetOffsetRotZ();
        yield return Fade.FloatFade( (_t)=> 
            {
                var angle = NikuEase.Lerp(curRot, 0, _t);
                execInfo.atkBall.SetOffsetRotZ(angle);
            }, 0.2f);

        
        // 飛ばし後の落下地点を設定しておく
        // とりあえず画面中心にとんでいくことにしておく
        var dirToCenter = (NIKU.RING_CENTER_POS2 - (Vector2)execInfo.atkPos).normalized;
        // 攻撃側が飛ぶ距離
        var atkLandPos = Vector2.zero;
        // 受け側が飛ぶ距離
        var rcvLandPos = Vector2.zero;
        var xMultiplier = 1.0f;
        var yMultiplier = 1.0f;
        var radiusBetween = execInfo.atkSize + execInfo.rcvSize; 
        if(Mathf.Abs(dirToCenter.x) > Mathf.Abs(dirToCenter.y))
        {
            // Moves toward the center on the x axis. Example: atkPos (200,0), rcvSize 30, atkSize
            // 40 put the receiver at (170,0) and the attacker 70 further in, at (100,0).
            xMultiplier = execInfo.atkPos.x > 0.0f ? -1.0f : 1.0f;
            // 受け側は半径分とび、
            rcvLandPos = execInfo.atkPos + Vector3.right * xMultiplier * execInfo.rcvSize;
            // 攻撃側は受け側よりさらに両サイズの半径分とぶ
            atkLandPos = rcvLandPos + Vector2.right * xMultiplier * radiusBetween;
        }
        else
        {
            // The pair moves up when the attacker's y is 85 or less and down when it is above 85.
            // The receiver is placed beside the attacker, radiusBetween away, on the side of
            // NearestPost.
            yMultiplier = execInfo.atkPos.y > 85.0f ? -1.0f : 1.0f;
            xMultiplier = execInfo.NearestPost.x > 0.0f ? 1.0f : -1.0f;
            // 攻撃側と受け側が重ならないように一緒に飛ぶ
            atkLandPos = execInfo.atkPos + Vector3.up * yMultiplier * Mathf.Max(execInfo.atkSize, execInfo.rcvSize);
            rcvLandPos = atkLandPos + Vector2.right * xMultiplier * radiusBetween;
            // 画面外にはみ出る場合はリング内にはみ出ない位置まで横移動する
            if(!NikuMath.IsAroundRing(rcvLandPos, -execInfo.rcvSize))
            {
                // If the receiver would leave the ring, both characters shift together so the
                // receiver's x becomes ±(300 − rcvSize). Example: rcvSize 30 and a receiver x of
                // 310 shift both by −40, to 270.
                var inRingX = xMultiplier > 0.0f ? 300.0f - execInfo.rcvSize : -300.0f + execInfo.rcvSize;
                var distFromCur = inRingX - rcvLandPos.x;
                atkLandPos += Vector2.right * distFromCur;
                rcvLandPos += Vector2.right * distFromCur;
            }
        }

        // Both jumps start together, and both are awaited before continuing.
        execInfo.atkBall.SetCommonJumpTo(atkLandPos, 100.0f, 3.0f);
        execInfo.rcvBall.SetCommonJumpTo(rcvLandPos, 100.0f, 3.0f);
        yield return execInfo.atkBall.WaitForConfReady();
        yield return execInfo.rcvBall.WaitForConfReady();
        yield return this.WaitForFixedSeconds(0.3f);

        // Side is taken from the landed positions. Each character is then tilted about a pivot at
        // its own base (position minus size downward), placed at pivot plus up rotated by the
        // angle times size, so it rocks on its base rather than spinning about its center.
        var isEnemyOnLeft = execInfo.atkPos.x > execInfo.rcvPos.x;
        var atkRot = isEnemyOnLeft ? 30f : KUMO_ROT_MOVERT2Z;
        var rcvRot = isEnemyOnLeft ? KUMO_ROT_MOVERT2Z : 30f;
        var rcvHeadRot = isEnemyOnLeft ? -20.0f : 20.0f;
        var atkPivot = execInfo.atkPos + Vector3.down * execInfo.atkSize;
        var rcvPivot = execInfo.rcvPos + Vector3.down * execInfo.rcvSize;

        yield return Fade.FloatFade( (_t)=> 
            {
                var atkRotZ = NikuEase.Lerp(0.0f, atkRot, _t);
                var rcvRotZ = NikuEase.Lerp(0.0f, rcvRot, _t);
                var rcvHeadOffsetRot = NikuEase.Lerp(0, rcvHeadRot, _t);
                var atkNewPos = atkPivot + Vector3.up.GetZRotated(atkRotZ) * execInfo.atkSize;
                var rcvNewPos = rcvPivot + Vector3.up.GetZRotated(rcvRotZ) * execInfo.rcvSize;
                execInfo.atkStatus.nowpos = atkNewPos;
                execInfo.atkBall.SetPos(atkNewPos);
                execInfo.atkBall.SetOffsetRotZ(atkRotZ);
                execInfo.rcvStatus.nowpos = rcvNewPos;
                execInfo.rcvBall.SetPos(rcvNewPos);
                execInfo.rcvBall.SetOffsetRotZ(rcvRotZ);
                execInfo.rcvBall.SetHeadOnlyAngle(rcvHeadOffsetRot);
            }, 0.2f);

        // 倒す音を出す
        SoundManagerUI.Instance.PlaySE(SeId.SE_31);

        _SetSkillHitEffect(execInfo.atkId, 
                           execInfo.rcvId, 
                           NikuMath.GetMedPoint((Vector2)execInfo.atkPos, (Vector2)execInfo.rcvPos), 
                           0.5f,
                           false,
                           execInfo.isHitWeak,
                           execInfo.atkStatus);

        // The slam applies oneHitDamage with a hit count of 5, and the result is added to the
        // running total.
        var dmg = BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, execInfo.oneHitDamage, 5, HIT_COUNT_TYPE.LAST);
        execInfo.totalDamage += (int)dmg;
        
        yield return this.WaitForFixedSeconds(0.3f);

        // Shakes both characters horizontally within ±5 for 0.5 s. The saved positions are then
        // restored exactly so no wave offset remains.
        var curAtkPos = execInfo.atkPos;
        var curRcvPos = execInfo.rcvPos;
        var amplitude = SimpleTuple.Create(Vector3.left * 5.0f, Vector3.right * 5.0f);
        yield return Fade.FloatFade( (_t)=>
            {
                var nextVibrate = NikuEase.LerpWave(amplitude.Item1, amplitude.Item2, _t, NikuEase.EASINGWAVE.LinearWave, 5, 0.25f);
                execInfo.atkStatus.nowpos = curAtkPos + nextVibrate;
                execInfo.atkBall.SetPos(curAtkPos + nextVibrate);
                execInfo.rcvStatus.nowpos = curRcvPos + nextVibrate;
                execInfo.rcvBall.SetPos(curRcvPos + nextVibrate);
            }, 0.5f);
        yield return this.WaitForFixedSeconds(0.2f);
        execInfo.atkStatus.nowpos = curAtkPos;
        execInfo.atkBall.SetPos(curAtkPos);
        execInfo.rcvStatus.nowpos = curRcvPos;
        execInfo.rcvBall.SetPos(curRcvPos);
        
        // Lift: the attacker rotates back from atkRot to 0 about its pivot. The receiver's
        // position is rotated about the attacker's pivot by up to rcvRot, using its saved relative
        // vector. The value named atkNewRot, which eases from rcvRot to rcvLiftedRot, is applied
        // to the receiver's offset rotation.
        var rcvLiftedRot = isEnemyOnLeft ? KMO_TURN_ROT : 90.0f;
        StartCoroutine(execInfo.rcvBall.ShadowScaleOut());
        var rcvRelativeVector = execInfo.rcvPos - atkPivot;

        // 持ち上げ
        yield return Fade.FloatFade( (_t)=> 
            {
                var curAtkRot = NikuEase.Lerp(atkRot, 0.0f, _t);
                var atkNewRot = NikuEase.Lerp(rcvRot, rcvLiftedRot, _t);
                var rcvNewRot = NikuEase.Lerp(0.0f, rcvRot, _t);
                var atkNewPos = atkPivot + Vector3.up.GetZRotated(curAtkRot) * execInfo.atkSize;
                var rcvNewPos = atkPivot + rcvRelativeVector.GetZRotated(rcvNewRot);
                execInfo.atkStatus.nowpos = atkNewPos;
                execInfo.atkBall.SetPos(atkNewPos);
                execInfo.atkBall.SetOffsetRotZ(curAtkRot);
                execInfo.rcvStatus.nowpos = rcvNewPos;
                execInfo.rcvBall.SetPos(rcvNewPos);
                execInfo.rcvBall.SetOffsetRotZ(atkNewRot);
            }, 0.5f);
        yield return this.WaitForFixedSeconds(0.3f);
    }

    /// <summary>
    /// The attacker moves to one atkSize above NearestPost over 0.4 s, with an arc
    /// PB_1ST_JUMP_HEIGHT × 20 high applied as an offset. The receiver keeps its relative position,
    /// but the arc height is added to its real position rather than to an offset.
    /// </summary>
    private IEnumerator _AvalancheDoubleArmSuplex_DoubleArmSuplex_ToPost(AvalancheDoubleArmSuplexInfo execInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        var jumpTarget = execInfo.NearestPost + Vector2.up * execInfo.atkSize;
        var rcvRelativeToAtk =  (Vector2)(execInfo.rcvPos - execInfo.atkPos);
        var cameraCo = StartCoroutine(RingCamera.Instance.zoomInFreeCoroutine(execInfo.NearestPost.x, execInfo.NearestPost.y, 0.25f, false));
	    
        var curAtkPos = execInfo.atkPos;
        yield return Fade.FloatFade( (_t)=> 
            {
                var newPos = NikuEase.Lerp(curAtkPos, (Vector3)jumpTarget, _t);
                var height = NikuEase.LerpWave(0, PB_1ST_JUMP_HEIGHT * 20.0f, _t, NikuEase.EASINGWAVE.QuadOutInWave, 1, 0);
                var jumpOffset = Vector3.up * height;
                var rcvPos = newPos + jumpOffset + (Vector3)rcvRelativeToAtk;
                execInfo.atkStatus.nowpos = newPos;
                execInfo.atkBall.SetPos(newPos);
                execInfo.atkBall.SetOffsetPos(jumpOffset);
                execInfo.rcvStatus.nowpos = rcvPos;
                execInfo.rcvBall.SetPos(rcvPos);
            }, 0.4f);
        yield return this.WaitForFixedSeconds(0.3f);
        yield return cameraCo;
    }

    /// <summary>
    /// The receiver falls to ScatterCenter and the attacker to the same point plus the relative
    /// vector, so the pair keeps its spacing. The attacker flips 180 degrees, turning in a
    /// direction set by which side NearestPost is on.
    /// </summary>
    private IEnumerator _AvalancheDoubleArmSuplex_DoubleArmSuplex(AvalancheDoubleArmSuplexInfo execInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        var rcvFallPos = execInfo.ScatterCenter;
        var rcvRelativeToAtk =  (Vector2)(execInfo.rcvPos - execInfo.atkPos);
        var atkFallPos = rcvFallPos + rcvRelativeToAtk;
        var isEnemyOnLeft = execInfo.atkPos.x > execInfo.rcvPos.x;
        var atkFallRot = execInfo.NearestPost.x > 0.0f ? 180.0f : -180.0f;
        var rcvLiftedRot = isEnemyOnLeft ? KMO_TURN_ROT : 90.0f;
        var rcvLiftedRotFall = isEnemyOnLeft ? KMO_TURN_ROT * 3.0f : (float)SD_ROT_RETURNJUMP - 90.0f;

        var rcvHeadRot = isEnemyOnLeft ? -20.0f : 20.0f;
        var curAtkPos = execInfo.atkPos;
        var curRcvPos = execInfo.rcvPos;

        var atkJumpHeight = 200.0f;
        // The receiver arcs higher so it stays above the attacker. Example: sizes 40 and 30 give
        // 200 + 70 × 0.75 = 252.5.
        var rcvJumpHeight = atkJumpHeight + (execInfo.atkSize + execInfo.rcvSize) * 0.75f;

        SoundManagerUI.Instance.PlaySE(SeId.SE_58);

        yield return Fade.FloatFade( (_t)=> 
            {
                var curAtkPos2 = NikuEase.Lerp(curAtkPos, (Vector3)atkFallPos, _t);
                var curRcvPos2 = NikuEase.Lerp(curRcvPos, (Vector3)rcvFallPos, _t);
                var atkJumpOffset = NikuEase.LerpWave(Vector3.zero, Vector3.up * atkJumpHeight, _t, NikuEase.EASINGWAVE.QuadOutInWave, 1, 0);
                var rcvJumpOffset = NikuEase.LerpWave(Vector3.zero, Vector3.up * rcvJumpHeight, _t, NikuEase.EASINGWAVE.QuadOutInWave, 1, 0);
                var atkRotZ = NikuEase.Lerp(0.0f, atkFallRot, _t);
                // 持ち上げ→投げるの流れなので、キレイに回転させるように調整
                var rcvRotZ = NikuEase.Lerp(rcvLiftedRot, rcvLiftedRotFall, _t);
                var rcvOffsetRotZ = NikuEase.Lerp(rcvHeadRot, 0, _t);

                execInfo.atkStatus.nowpos = curAtkPos2;
                execInfo.atkBall.SetPos(curAtkPos2);
                execInfo.atkBall.SetOffsetPos(atkJumpOffset);
                execInfo.atkBall.SetOffsetRotZ(atkRotZ);
                execInfo.rcvStatus.nowpos = curRcvPos2;
                execInfo.rcvBall.SetPos(curRcvPos2);
                execInfo.rcvBall.SetOffsetPos(rcvJumpOffset);
                execInfo.rcvBall.SetOffsetRotZ(rcvRotZ);
                execInfo.rcvBall.SetHeadOnlyAngle(rcvOffsetRotZ);
            }, 0.5f);
    }

    /// <summary>
    /// Landing impact: camera bound, sound, onomatopoeia and a crack gimmick are all placed at
    /// ScatterCenter.
    /// </summary>
    private IEnumerator _AvalancheDoubleArmSuplex_DoubleArmSuplex_Hit(AvalancheDoubleArmSuplexInfo execInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        
        // カメラバイブ
        G_BoundEffect.SetBoundEx(100, 0.5f, false, 15);
        SoundManagerUI.Instance.PlaySE(SeId.SE_28);
        _StartSkillOnomatopoeiaPosAssign(execInfo.ScatterCenter, 30.0f, 50.0f, 1.0f, 1.0f);
        GimicManager.Instance.SetGimicPrefab(execInfo.ScatterCenter.x, execInfo.ScatterCenter.y, GimicManager.GIMIC_OBJ_ID.CRACK, 10.0f, 1.0f, 1.0f, null);

        execInfo.hitIdDict.ForEach( (_kv)=>
            {
                var chrStatus = _kv.Value.Item1;
                var isHitWeak = _kv.Value.Item3;
                var damage = _kv.Value.Item4;

                _SetSkillHitEffect(execInfo.atkId, _kv.Key, chrStatus.nowpos, 0.5f, false, isHitWeak, execInfo.atkStatus, 1.0f, 1.0f, false);

                // Each entry in hitIdDict takes its stored per-hit damage again: ×15 for the
                // receiver, ×3 for anyone else. The result is shown and added to totalDamage.
                var dmgMultiplier = _kv.Key == execInfo.rcvId ? 15 : 3;
                var dmg = ACTUAL_SP_UpdateDamageWithAddStatus(_kv.Key, 
                                                              execInfo.atkId, 
                                                              damage, dmgMultiplier, 
                                                              HIT_COUNT_TYPE.LAST);
                SetHitDmagePos(_kv.Key, execInfo.atkId, (int)dmg, false);
                execInfo.totalDamage += (int)dmg;
            });
        
        // Holds the landing for 0.5 s before priorities are reset.
        yield return this.WaitForFixedSeconds(0.5f);
    }
}
