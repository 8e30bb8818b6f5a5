/*
 * Plays two special-move animations as coroutines on the battle sequence. The first four routines
 * are separate branches of one skill's miss and damage paths; each takes a shared
 * SideKinnikuBusterInfo and moves both fighters, their balls and the camera. The Savannah Punch
 * part builds one SavannahPunchInfo per use and prepares the effects and fighters. It then runs
 * fixed stages in order: jump, cut-in, rope throw, pull-in, first punch, punch combo, final punch
 * and landing. Every stage reads and writes positions, angles and totalDamage on that shared
 * object, and the phase moves from SKLEXECWAIT to TURNEND only after cleanup. Most motion comes
 * from Fade.FloatFade, whose callback gets a progress value used as the lerp parameter; durations
 * are written as frames over 60.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using NORVIRIX;
using Beltelio;

public partial class SeqBattle : UIBase
{
    #region Kinnikubustar

    #region 失敗ルート

    /// <summary>
    /// 自然落下でカウント切れを狙うルート
    /// </summary>
    /// <param name="_sklInfo"></param>
    /// <returns></returns>
    private IEnumerator SideKinnikuBusuterFallDownRope(SideKinnikuBusterInfo _sklInfo)
    {
        // Waits for the next physics step so the rope drop starts on a fixed-update boundary.
        yield return YieldInstructionCache.WaitForFixedUpdate;

        //  ロープ落下
        {
            // The attacker goes to the rope post on the side chosen by rightRopeFlg (x = ±300,
            // height 85). The receiver is stacked above at 1.5 times the attacker's sizeH, so a
            // sizeH of 40 puts it 60 units higher.
            float ropePosX = _sklInfo.rightRopeFlg ? 300f : -300f;
            _sklInfo.atkStatus.setNowPos(new Vector3(ropePosX, 85f, 0f), false);

            _sklInfo.rcvStatus.setNowPos(_sklInfo.atkPos + Vector3.up * (_sklInfo.atkStatus.sizeH * 1.5f), false);

            // 影のサイズ
            _sklInfo.atkBall.SetPos(_sklInfo.atkPos);
            // The two shadow-scale coroutines are started without waiting, so they run alongside
            // the fall below.
            _sklInfo.rcvBall.SetPos(_sklInfo.rcvPos);
            // Shadow scaling is started here and not awaited; it keeps running while the offset
            // fade below plays.
            StartCoroutine(_sklInfo.atkBall.ShadowScaleIn(0f, 1f, 1f, 1f, Easing.Linear));
            StartCoroutine(_sklInfo.rcvBall.ShadowScaleIn(0f, 1f, 1f, 1f, Easing.Linear));

            // Both balls get the same offset, eased from JumpHeight to zero with QuadIn over 0.6
            // s. The drop speeds up like a fall, and the pair stays stacked.
            yield return StartCoroutine(Fade.FloatFade(
                (Single _t) => {
                    // The cast to Vector2 keeps only x and y of the lerped offset before it is
                    // applied.
                    var temp = (Vector2)NikuEase.Lerp(
                        (Vector3)SideKinnikuBusterConst.JumpHeight,
                         Vector3.zero,
                        _t, NikuEase.EASING.QuadIn);

                    _sklInfo.atkBall.SetOffsetPos(temp);
                    _sklInfo.rcvBall.SetOffsetPos(temp);
                },
                0.6f,
                 false)
             );

            //  落下！
            Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_40, 1f);
            // Positions are captured once before the bounce, so each frame offsets from a fixed
            // base and nothing builds up frame to frame.
            Vector3 atkPos = _sklInfo.atkPos;
            Vector3 rcvPos = _sklInfo.rcvPos;
            yield return StartCoroutine(Fade.FloatFade(
                (Single _t) => {
                    // The LerpWave value (0 to 30 on QuadWave) is subtracted from both captured
                    // positions, so the pair sinks together along that curve over 0.45 s.
                    Vector3 temp = Vector3.up * NikuMath.LerpWave(0f, 30f, _t, NikuMath.EASINGWAVE.QuadWave);
                    _sklInfo.atkStatus.setNowPos(atkPos - temp, false);
                    _sklInfo.rcvStatus.setNowPos(rcvPos - temp, false);
                },
                0.45f,
                 false)
             );
        }
    }

    /// <summary>
    /// バックドロップ発動してリングイン、花道高速移動　ラスト花道付近がリング外扱いにする
    /// </summary>
    /// <param name="_sklInfo"></param>
    /// <returns></returns>
    private IEnumerator SideKinnikuBusterOutRingAttack(SideKinnikuBusterInfo _sklInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        //  バドゥーンリングイン
        {
            // Start angles come from the current offset rotation, so the turn continues from
            // whatever pose the earlier step left.
            float atkStAngle = _sklInfo.atkBall.GetOffsetRotZ();
            float rcvStAngle = _sklInfo.rcvBall.GetOffsetRotZ();
            float atkEdAngle = _sklInfo.rightRopeFlg ? KMO_TURN_ROT : 90f;
            float rcvEdAngle = _sklInfo.rightRopeFlg ? 90f : 270f;
            Vector3 atkStPos = _sklInfo.atkPos;
            // The attacker slides one sizeH away from the rope toward the ring, and the receiver
            // moves onto the attacker's captured starting spot.
            Vector3 atkEdPos = _sklInfo.rightRopeFlg ? atkStPos + Vector3.left * _sklInfo.atkStatus.sizeH : atkStPos + Vector3.right * _sklInfo.atkStatus.sizeH;
            Vector3 rcvStPos = _sklInfo.rcvPos;
            Vector3 rcvEdPos = _sklInfo.atkPos;

            Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_61, 1f);
            // This first leg lasts 4.2/60 s (0.07 s). The attacker turns linearly while the
            // receiver's turn uses CircuIn.
            yield return StartCoroutine(Fade.FloatFade(
                (Single _t) => {
                    _sklInfo.atkBall.SetOffsetRotZ(NikuEase.Lerp(atkStAngle, atkEdAngle, _t, NikuEase.EASING.Linear));
                    _sklInfo.rcvBall.SetOffsetRotZ(NikuEase.Lerp(rcvStAngle, rcvEdAngle, _t, NikuEase.EASING.CircuIn));

                    _sklInfo.atkStatus.setNowPos(NikuEase.Lerp(atkStPos, atkEdPos, _t, NikuEase.EASING.Linear), false);
                    _sklInfo.rcvStatus.setNowPos(NikuEase.Lerp(rcvStPos, rcvEdPos, _t, NikuEase.EASING.Linear), false);

                },
                4.2f / 60f,
                 false)
             );

            //  攻撃側外周リングアウト移動
            float cameraPosX = _sklInfo.rightRopeFlg ? -300f : 300f;
            // The camera frames the opposite side (x = ∓300) at the attacker's current height
            // before the ring-out run.
            RingCamera.ZoomInFree(cameraPosX, _sklInfo.atkPos.y);

            // Start positions are read again after the first fade, so the second leg begins where
            // the first ended.
            atkStPos = _sklInfo.atkPos;
            float atkEdPosX = _sklInfo.rightRopeFlg ? CHRINFO_POS_SY : 415f;
            atkEdPos = new Vector3((atkEdPosX), atkStPos.y, atkStPos.z);
            rcvStPos = _sklInfo.rcvPos;
            // The receiver ends 1.5 sizeH beyond the attacker's end point, e.g. 60 units for a
            // sizeH of 40. It is to the right when rightRopeFlg is set and to the left otherwise.
            rcvEdPos = _sklInfo.rightRopeFlg ? atkEdPos + Vector3.right * (_sklInfo.atkStatus.sizeH * 1.5f) : atkEdPos + Vector3.left * (_sklInfo.atkStatus.sizeH * 1.5f);

            // The run uses QuadIn over 12/60 s (0.2 s), so both fighters speed up toward the edge.
            yield return StartCoroutine(Fade.FloatFade(
                (Single _t) => {
                    _sklInfo.atkStatus.setNowPos(NikuEase.Lerp(atkStPos, atkEdPos, _t, NikuEase.EASING.QuadIn), false);
                    _sklInfo.rcvStatus.setNowPos(NikuEase.Lerp(rcvStPos, rcvEdPos, _t, NikuEase.EASING.QuadIn), false);

                },
                12f / 60f,
                 false)
             );
        }
    }


    /// <summary>
    /// リング中央に落下→ドタンバタンの既定ダメージエフェクト
    /// </summary>
    /// <param name="_sklInfo"></param>
    /// <returns></returns>
    private IEnumerator SideKinnikuBusterDamage(SideKinnikuBusterInfo _sklInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        //  大ダメージ
        _StartSkillOnomatopoeia(_sklInfo.atkId, 100f, 120f);

        G_BoundEffect.SetBoundEx(80d, 0.6f, true, 16, true);

        // The hit effect is placed at the midpoint between attacker and receiver.
        Vector2 medPos = NikuMath.GetMedPoint(_sklInfo.atkPos, _sklInfo.rcvPos);

        _SetSkillHitEffect(_sklInfo.atkId, _sklInfo.rcvId, medPos, 0.25f, false, _sklInfo.hitWeak, _sklInfo.atkStatus);

        Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_28, 1f);
        // Waits 0.3 s after the hit effect and sound before the damage is applied.
        yield return this.WaitForFixedSeconds(0.3f);
        // Damage is applied as the last hit of the count, and the returned value is cast to int
        // and kept as allDamage.
        _sklInfo.allDamage = (int)ACTUAL_SP_UpdateDamageWithAddStatus(_sklInfo.rcvId, _sklInfo.atkId, _sklInfo.hitDamage, -1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);

        // The rotation reset applies only to an isLBoss receiver, and only while no gimmick is
        // active.
        if (!GimicManager.Instance.GimicActive && _sklInfo.rcvStatus.isLBoss)
        {
            _sklInfo.rcvBall.SetOffsetRotZ(0f);
        }

        _sklInfo.rcvStatus.ShowLifeGaugeIfMyClientEnemy();

        // The receiver is flagged DEAD here when isDownDead reports it.
        if (isDownDead(_sklInfo.rcvId))
        {
            _sklInfo.rcvStatus.setStatusFlag(NIKU_ENUMS.COND.DEAD);
        }

        // The shown number is allDamage minus the receiver's stored skill damage. For example, 500
        // with a stored 200 shows 300.
        int _bkupDamage = _sklInfo.rcvStatus.getSklDmage();
        SetHitDmagePos(_sklInfo.rcvId, _sklInfo.atkId, _sklInfo.allDamage - _bkupDamage, false, false, true);
        _sklInfo.rcvBall.ChgChrIdleOFF();
    }



    /// <summary>
    /// 名称的にバドゥーンを見せたほうが良さそう　帰ってくるジャンプ
    /// </summary>
    /// <param name="_sklInfo"></param>
    /// <returns></returns>
    private IEnumerator SideKinnikuBusterReturnJump(SideKinnikuBusterInfo _sklInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // Both jump-backs are collected here so they run at the same time, and the method ends
        // only when every started one has finished.
        List<Coroutine> crList = new List<Coroutine>();

        // 二回転のジャンプ攻撃戻り
        { 
            float atkStAngle = _sklInfo.atkBall.GetOffsetRotZ();
            // Two full turns (±720°) while moving linearly back to atkInitialPos. A height wave
            // peaks at twice sizeH, and the move lasts 24/60 s (0.4 s).
            float atkEdAngle = _sklInfo.rightRopeFlg ? 720f : -720f;
            Vector3 atkStPos = _sklInfo.atkPos;
            Vector3 atkEdPos = _sklInfo.atkInitialPos;
            crList.Add(StartCoroutine(Fade.FloatFade(
                (Single _t) => {
                    _sklInfo.atkBall.SetOffsetRotZ(NikuEase.Lerp(atkStAngle, atkEdAngle, _t, NikuEase.EASING.Linear));
                    _sklInfo.atkStatus.setNowPos(NikuEase.Lerp(atkStPos, atkEdPos, _t, NikuEase.EASING.Linear), false);
                    _sklInfo.atkBall.SetOffsetPos(Vector3.up * NikuMath.LerpWave(0f, _sklInfo.atkStatus.sizeH * 2f, _t, NikuMath.EASINGWAVE.QuadWave));
                },
                24f / 60f,
                 false)
             ));
        }

        //  ロープに相手が巻き込まれてる場合、共に戻ってくる
        if (isChrAlive(_sklInfo.rcvId))
        {
            float rcvStAngle = _sklInfo.rcvBall.GetOffsetRotZ();
            // Two and a quarter turns (±810°). The receiver lands at height 85, 1.5 sizeH inside
            // the rope post, e.g. x = -240 for a sizeH of 40 with rightRopeFlg set.
            float rcvEdAngle = _sklInfo.rightRopeFlg ? 810f : -810f;
            Vector3 rcvStPos = _sklInfo.rcvPos;
            float rcvEdPosX = _sklInfo.rightRopeFlg ? -300f + _sklInfo.rcvStatus.sizeH * 1.5f : 300f - _sklInfo.rcvStatus.sizeH * 1.5f;
            Vector3 rcvEdPos = new Vector3(rcvEdPosX, 85f, _sklInfo.rcvPos.z);
            crList.Add(StartCoroutine(Fade.FloatFade(
                (Single _t) => {
                    _sklInfo.rcvBall.SetOffsetRotZ(NikuEase.Lerp(rcvStAngle, rcvEdAngle, _t, NikuEase.EASING.Linear));
                    _sklInfo.rcvStatus.setNowPos(NikuEase.Lerp(rcvStPos, rcvEdPos, _t, NikuEase.EASING.Linear), false);
                    _sklInfo.rcvBall.SetOffsetPos(Vector3.up * NikuMath.LerpWave(0f, _sklInfo.rcvStatus.sizeH, _t, NikuMath.EASINGWAVE.QuadWave));
                },
                24f / 60f,
                 false)
             ));
        }
        yield return this.WaitForCoroutineGroup(crList);
    }
    #endregion

    #endregion

    #region Savannah Punch

    /// <summary>
    /// Public entry for the Savannah Punch phase; it only forwards to the private start.
    /// </summary>
    public void PhaseSavannahPunchStart()
    {
        _PhaseSP_SavannahPunch_Start();
    }

    /// <summary>
    /// Forwards the first-call flag to the target arrow update.
    /// </summary>
    public void SavannahPunchSkillArrow(bool _firstFlag)
    {
        _UpdateTagergetArrow(_firstFlag);
    }

    /// <summary>
    /// 開始部
    /// </summary>
    private void _PhaseSP_SavannahPunch_Start()
    {
        // A new info object is made for each use, so no positions or damage carry over between
        // executions.
        SavannahPunchInfo execInfo = new SavannahPunchInfo();
        _SavannahPunch_Preparation(execInfo);
        // The phase is set to SKLEXECWAIT before the sequence starts, and the sequence sets
        // TURNEND only at its end.
        SetPhaseSts(PHASE_STS.SKLEXECWAIT);
        StartCoroutine(_PhaseSP_SavannahPunch(execInfo));
    }

    private IEnumerator _PhaseSP_SavannahPunch(SavannahPunchInfo execInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // Each stage is awaited before the next begins, and the cut-in plays between the jump and
        // the rope throw. Later stages rely on positions and angles the earlier ones left in
        // execInfo.
        yield return StartCoroutine(_SavannahPunch_JumpNextToRope  (execInfo));
        yield return StartCoroutine(StartToEndCutinCo());
        yield return StartCoroutine(_SavannahPunch_ThrowRope       (execInfo));
        yield return StartCoroutine(_SavannahPunch_PulledByRope    (execInfo));
        yield return StartCoroutine(_SavannahPunch_FirstPunch      (execInfo));
        yield return StartCoroutine(_SavannahPunch_ContinuousPunch (execInfo));
        yield return StartCoroutine(_SavannahPunch_GazellePunch    (execInfo));
        yield return StartCoroutine(_SavannahPunch_Landing         (execInfo));
        // The damage accumulated across all hits in totalDamage is handed to spMobAnaStart.
        yield return StartCoroutine(spMobAnaStart(execInfo.totalDamage));
        // Cleanup runs before the phase is released with TURNEND.
        _SavannahPunch_CleanUp(execInfo);

        SetPhaseSts(PHASE_STS.TURNEND);
    }

    #region Elements

    /// <summary>
    /// 実行前処理；必要な情報、準備、エフェクトを設定できる
    /// </summary>
    /// <param name="execInfo"></param>
    private void _SavannahPunch_Preparation(SavannahPunchInfo execInfo)
    {
        // The skill user and hit IDs set up the info; the statuses, balls and helpers used below
        // are read from it.
        execInfo.Initialize(G_SklUseID, G_SklHitID);

        // The main punch effect sits under the particle layer, the rope effect under the R3500
        // layer, and the body afterimage under LayerMED. Only the rope effect is activated here;
        // the stages turn the others on when needed.
        execInfo.skillEfc = new SpSkillEffect<SavannahPunchEffect>((ParticleEffect.Instance).gameObject, SpSkillEffectPrefabType.Main, null, null);
        execInfo.skillEfc.script.UserStatus = execInfo.atkStatus;
        execInfo.skillEfc.script.TargetStatus = execInfo.rcvStatus;

        execInfo.ropeEfc = new SpSkillEffect<SavannahRope>(G_Transform.FindChild("LayerMove/LayerTOP/R3500").gameObject, SeqBattle.SpSkillEffectPrefabType.Other, "RingRope");
        execInfo.ropeEfc.SetActive(true);
        execInfo.ropeEfc.script.SetupKumoRope();

        execInfo.bodyEfc = new SpSkillEffect<SavannahPunchBodyEffect>(G_Transform.FindChild("LayerMove/LayerMED").gameObject, SpSkillEffectPrefabType.Other, "Body");
        execInfo.bodyEfc.script.userStatus = execInfo.atkStatus;

        // 1-vs-1 special mode starts. The attacker is put in the wait pose with its rotation
        // reset, and both life gauges are hidden for the move.
        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VS1);
        execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);

        execInfo.atkBall.SetOffsetRotZ(0f);

        execInfo.atkStatus.HideLifeGaugeIfMyClientEnemy();
        execInfo.rcvStatus.HideLifeGaugeIfMyClientEnemy();

        // The special jump effect display is called with false for both fighter IDs.
        _DispSpChrEffectJump(false, new int[] { execInfo.atkId, execInfo.rcvId });
    }

    /// <summary>
    /// 攻撃者が起点まで移動する
    /// </summary>
    /// <param name="execInfo"></param>
    /// <returns></returns>
    private IEnumerator _SavannahPunch_JumpNextToRope(SavannahPunchInfo execInfo)
    {
        // The jump target is ring center with x set sizeH inside the post on the side away from
        // the receiver. For example, a receiver on the right with sizeH 40 gives x = -260. The
        // turn count sign follows that side.
        Vector3 jumpPos = NIKU.RING_CENTER_POS3;
        if (execInfo.IsRcvOnRightAtStart)
        {
            jumpPos.x = -300f + execInfo.atkStatus.sizeH;
        }
        else
        {
            jumpPos.x = 300f - execInfo.atkStatus.sizeH;
        }
        execInfo.atkBall.ChgChrIdleOFF();

        yield return CommonOffsetJumpPreliminaryMove(execInfo.atkStatus);
        execInfo.atkBall.SetCommonJumpTurnTo(jumpPos, 200f, 2f, 0f, (execInfo.IsRcvOnRightAtStart ? 2 : -2));
        // Waits for the ball to report ready, which ends the jump stage.
        yield return StartCoroutine(execInfo.atkBall.WaitForConfReady());
    }

    /// <summary>
    /// 起点に潜り込みながらロープを投げる
    /// </summary>
    /// <param name="execInfo"></param>
    /// <returns></returns>
    private IEnumerator _SavannahPunch_ThrowRope(SavannahPunchInfo execInfo)
    {
        // The pivot is one sizeH below the attacker. Rotating the up vector by the angle and
        // scaling it by sizeH keeps the body on a circle around the feet while the ball turns by
        // the same angle.
        Vector3 footPivot = execInfo.AtkPos + (Vector3.down * execInfo.atkStatus.sizeH);
        yield return StartCoroutine(Fade.FloatFade(
                (Single _t) =>
                {
                    //円運動は最後まで行わないのでアニメーションで補完する。
                    float angle = NikuEase.Lerp(
                        0f,
                        (execInfo.IsRcvOnRightAtStart ? 30f : KUMO_ROT_MOVERT2Z),
                        _t, NikuEase.EASING.Linear);

                    Vector3 offset = Vector3Extensions.GetZRotated(Vector3.up, angle) * execInfo.atkStatus.sizeH;
                    execInfo.atkBall.SetOffsetRotZ(angle);
                    execInfo.atkStatus.nowpos = footPivot + offset;
                },
                12f / 60f,
                 false)
             );

        // The second half of the swing is started but not awaited, so it runs during the rope
        // throw and is joined at the end.
        Coroutine throwRope = StartCoroutine(Fade.FloatFade(
            (Single _t) =>
            {
                float angle = NikuEase.Lerp(
                    KUMO_ROT_MOVERT2Z,
                    PB_1ST_JUMP_HEIGHT,
                    _t, NikuEase.EASING.Linear);

                Vector3 offset = Vector3Extensions.GetZRotated(Vector3.up, angle) * execInfo.atkStatus.sizeH;
                execInfo.atkBall.SetOffsetRotZ(angle);
                execInfo.atkStatus.nowpos = footPivot + offset;
            },
            12f / 60f,
             false)
        );

        // The rope leaves from the post on the attacker's side (x = ∓300 at ring-center height).
        Vector3 ropeStartPos   = NIKU.RING_CENTER_POS3;
              ropeStartPos.x   = execInfo.IsRcvOnRightAtStart ? -300f : 300f;
        Vector3 ropeTargetPos  = execInfo.rcvStatus.nowpos + execInfo.AtkToRcvDirOnStart * execInfo.rcvStatus.sizeH * 0.75f;

        // The ring's own rope is hidden while the effect rope stands in for it. Landing shows the
        // ring rope again.
        RingRope.Instance.SetRopeDisp(execInfo.PulledRope, false);
        execInfo.ropeEfc.script.PullKumoRope(execInfo.PulledRope, ropeStartPos);
        yield return StartCoroutine(Fade.FloatFade(
            (Single _t) =>
            {
                // The rope tip follows the receiver's current position linearly. The wave value
                // lifts it by up to 100 units with CubicOut, giving an arc over 0.2 s.
                float  wave = NikuMath.LerpWave(0f, 1f, _t, NikuMath.EASINGWAVE.LinearWave);
                Vector3 linear = NikuEase.Lerp(ropeStartPos, execInfo.rcvStatus.nowpos  , _t, NikuEase.EASING.Linear);
                Vector3 yWave  = NikuEase.Lerp(Vector3.zero, Vector3.up * 100f, wave, NikuEase.EASING.CubicOut);
                execInfo.ropeEfc.script.PullKumoRope(execInfo.PulledRope, linear + yWave);
            },
            12f / 60f,
             false)
        );

        // Joins the swing started above before the rotation is cleared.
        yield return throwRope;

        // Clears the attacker's swing rotation.
        execInfo.atkBall.SetOffsetRotZ(0f);
    }

    /// <summary>
    /// ロープに締め付けられる
    /// </summary>
    /// <param name="execInfo"></param>
    /// <returns></returns>
    private IEnumerator _SavannahPunch_PulledByRope(SavannahPunchInfo execInfo)
    {
        // The receiver takes the damage pose, and idle is turned off before it is pulled.
        execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
        execInfo.rcvBall.ChgChrIdleOFF();

        // The receiver is pulled along the starting direction to AtkRcvDist from the attacker.
        // ExpoIn makes it speed up into the punch.
        Vector3 targetPos = execInfo.AtkPos + execInfo.AtkToRcvDirOnStart * execInfo.AtkRcvDist;
        Vector3 startPos  = execInfo.RcvPos;

        yield return StartCoroutine(Fade.FloatFade(
            (Single _t) =>
            {
                var linearPos = NikuEase.Lerp(startPos, targetPos, _t, NikuEase.EASING.ExpoIn);
                execInfo.rcvStatus.nowpos = linearPos;
                // The rope end is kept 0.75 sizeH past the receiver's center along the starting
                // direction. The same offset is used again in the first punch.
                Vector3 fixRopePos = execInfo.rcvStatus.nowpos + execInfo.AtkToRcvDirOnStart * execInfo.rcvStatus.sizeH * 0.75f;
                execInfo.ropeEfc.script.PullKumoRope(execInfo.PulledRope, fixRopePos);
            },
            18f / 60f,
             false)
        );
    }

    /// <summary>
    /// 最初のパンチ
    /// </summary>
    /// <param name="execInfo"></param>
    /// <returns></returns>
    private IEnumerator _SavannahPunch_FirstPunch(SavannahPunchInfo execInfo)
    {
        // The main effect is first placed at the attacker and shown here.
        execInfo.skillEfc.localPosition = execInfo.AtkPos;
        execInfo.skillEfc.SetActive(true);

        // The hit effect and damage wait until the Punch coroutine finishes.
        yield return execInfo.skillEfc.script.Punch();
        _SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, execInfo.RcvPos, 0.25f, false, false, execInfo.atkStatus);
        {
            //  ２Ｄ推が表示処理終わんないとならない
            Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_20, 1f);

            // The returned value is used as a running total. The shown hit is the difference from
            // totalDamage, which is then overwritten; e.g. total 0 and return 120 shows 120.
            var dispDamage = (int)BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, execInfo.oneHitDamage, execInfo.FirstHit, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
            SetHitDmagePos(execInfo.rcvId, execInfo.atkId, dispDamage - execInfo.totalDamage, true, false, true);
            execInfo.totalDamage = dispDamage;
        }

        Vector3 startPos = execInfo.RcvPos;
        Vector3 targetPos = NIKU.RING_CENTER_POS3;

        // Knockback to ring center with ExpoOut is started, not awaited. The 24/60 s wait and the
        // Pull animation run meanwhile, then the knockback is joined and 0.1 s more passes.
        Coroutine ropeAnim = StartCoroutine(Fade.FloatFade(
            (Single _t) =>
            {
                var linearPos = NikuEase.Lerp(startPos, targetPos, _t, NikuEase.EASING.ExpoOut);
                execInfo.rcvStatus.nowpos = linearPos;
                Vector3 fixRopePos = execInfo.rcvStatus.nowpos + execInfo.AtkToRcvDirOnStart * execInfo.rcvStatus.sizeH * 0.75f;
                execInfo.ropeEfc.script.PullKumoRope(execInfo.PulledRope, fixRopePos);
            },
            12f / 60f,
             false)
        );

        yield return this.WaitForFixedSeconds(24f / 60f);

        yield return execInfo.skillEfc.script.Pull();

        yield return ropeAnim;
        yield return this.WaitForFixedSeconds(0.1f);
    }

    /// <summary>
    /// 連続エルボーの結果ロープがねじれる演出
    /// </summary>
    /// <param name="execInfo"></param>
    /// <returns></returns>
    private IEnumerator _SavannahPunch_ContinuousPunch(SavannahPunchInfo execInfo)
    {
        // Each pass moves from lastAngle to curAngle, then both advance by SpinAngle. With
        // SpinAngle 90 the calls are (0,0) as a straight move, then (0,90), then (90,180). With
        // zero PunchComboTimes nothing runs.
        float curAngle = 0f;
        float lastAngle = 0f;
        for (int i = 0; i < execInfo.PunchComboTimes; ++i)
        {
            yield return StartCoroutine(
                _SavannahPunch_ContinuousPunch_Inner(
                execInfo,
                lastAngle,
                curAngle,
                0 != i)
            );

            lastAngle = curAngle;
            curAngle += execInfo.SpinAngle;
        }
    }

    private IEnumerator _SavannahPunch_ContinuousPunch_Inner(SavannahPunchInfo execInfo, float _startAngle, float _targetAngle, bool _moveInCircle = true)
    {
        Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_58, 1f);

        // The afterimage is shown only while the attacker moves, and is stopped and hidden before
        // the punch.
        execInfo.bodyEfc.SetActive(true);
        execInfo.bodyEfc.script.PlayAfterImage();

        if (!_moveInCircle)
        {
            // On the first pass the attacker moves in a straight line over 0.1 s. It goes to the
            // point at AtkRcvDist from the receiver, rotated from the receiver-to-attacker start
            // direction by the target angle.
            Vector3 startPos = execInfo.AtkPos;
            Vector3 endPos = execInfo.RcvPos + (Vector3Extensions.GetZRotated(execInfo.RcvToAtkDirOnStart, _targetAngle) * execInfo.AtkRcvDist);
            yield return StartCoroutine(Fade.FloatFade(
                (Single _t) =>
                {
                    var dist = NikuEase.Lerp(startPos, endPos, _t, NikuEase.EASING.Linear);
                    execInfo.atkStatus.nowpos = dist; 
                },
                6f / 60f,
                 false)
             );

        }
        else
        {
            yield return StartCoroutine(Fade.FloatFade(
                (Single _t) =>
                {
                    float linear = NikuEase.Lerp(_startAngle, _targetAngle, _t, NikuEase.EASING.Linear);
                    // Later passes orbit the receiver over 0.2 s, keeping AtkRcvDist from it as
                    // the angle sweeps.
                    execInfo.atkStatus.nowpos = execInfo.RcvPos + (Vector3Extensions.GetZRotated(execInfo.RcvToAtkDirOnStart, linear) * execInfo.AtkRcvDist);
                    //  同じ距離をとるように
                },
                12f / 60f,
                 false)
             );
        }

        execInfo.bodyEfc.script.StopAfterImage();
        execInfo.bodyEfc.SetActive(false);

        // After a 0.2 s pause the effect is moved to where the attacker now stands.
        yield return this.WaitForFixedSeconds(12f / 60f);
        execInfo.skillEfc.localPosition = execInfo.AtkPos;


        {
            // The receiver's shake is started without waiting, so it overlaps the combo.
            StartCoroutine(CommonVibrationTransform(15, 12f, execInfo.VibTime, 1f, new[] { execInfo.rcvBall.transform }));

            // The callback runs for each combo hit with that hit's position. Each hit uses a count
            // of 1, shows the raw returned value, and adds it to totalDamage.
            yield return execInfo.skillEfc.script.PunchCombo((Vector3 _v) =>
                {
                    _SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, _v, 0.25f, false, false, execInfo.atkStatus, 0.5f, 0.5f);

                    //  ２Ｄ推が表示処理終わんないとならない
                    Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_20, 1f);
                    var dispDamage = (int)BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, execInfo.oneHitDamage, 1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
                    SetHitDmagePos(execInfo.rcvId, execInfo.atkId, dispDamage, true, false, true);
                    execInfo.totalDamage += dispDamage;
                });
        }
    }

    /// <summary>
    /// 最後のパンチ＋引き込み
    /// </summary>
    /// <param name="execInfo"></param>
    /// <returns></returns>
    private IEnumerator _SavannahPunch_GazellePunch(SavannahPunchInfo execInfo)
    {
        execInfo.bodyEfc.SetActive(true);
        execInfo.bodyEfc.script.PlayAfterImage();


        // For example, SpinAngle 90 and PunchComboTimes 4 give (90 × 3) % 360 = 270.
        float startAngle = execInfo.SpinAngle * (execInfo.PunchComboTimes - 1) % 360f; // startAngleの時点で回りきっていることにしないと、最終パンチのときに間が開く
        yield return StartCoroutine(Fade.FloatFade(
                    (Single _t) =>
                    {
                        // Orbits from that angle to SD_ROT_RETURNJUMP around the receiver at
                        // AtkRcvDist over 0.2 s.
                        float linear = NikuEase.Lerp(startAngle, SD_ROT_RETURNJUMP, _t, NikuEase.EASING.Linear);
                        execInfo.atkStatus.nowpos = execInfo.RcvPos + (Vector3Extensions.GetZRotated(execInfo.RcvToAtkDirOnStart, linear) * execInfo.AtkRcvDist);
                    },
                    12f / 60f,
                     false)
                 );

        yield return this.WaitForFixedSeconds(12f / 60f);
        execInfo.skillEfc.localPosition = execInfo.AtkPos;

        // The wind-up is started and runs while the ball leans and squashes. It is joined before
        // the shake.
        Coroutine skillCo = execInfo.skillEfc.script.GazellePunchPrep();

        yield return StartCoroutine(Fade.FloatFade(
                  (Single _t) =>
                  {
                      float angle = NikuEase.Lerp(0f, execInfo.IsRcvOnRightAtStart ? KUMO_ROT_MOVERT2Z : 30f, _t, NikuEase.EASING.Linear);
                      // The body is squashed to 0.75 height while leaning toward the side the
                      // receiver started on.
                      Vector3 scale = NikuEase.Lerp(Vector3.one, new Vector3(1f, 0.75f, 1f), _t, NikuEase.EASING.Linear);

                      execInfo.atkBall.SetOffsetRotZ(angle);
                      execInfo.atkBall.SetBodyScale(scale);

                  },
                  12f / 60f,
                   false)
               );

        yield return skillCo;
        // The attacker's shake is awaited before the final punch begins.
        yield return StartCoroutine(CommonVibrationTransform(10, 4f, execInfo.VibTime, 1f, new[] { execInfo.atkBall.transform }));

        // The final hit uses LastHit and actual damage with added status. It shows the difference
        // from totalDamage, then stores the returned value as the new total. Hit stop and a bound
        // effect fire in the same callback.
        skillCo = execInfo.skillEfc.script.GazellePunch((Vector3 _v) =>
            {
                execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
                execInfo.rcvBall.ChgChrIdleOFF();
                _SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, _v, 0.25f, false, false, execInfo.atkStatus);
                //  ２Ｄ推が表示処理終わんないとならない
                _StartSkillOnomatopoeia(execInfo.rcvId, 30f, 50f, false);
                Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_28, 1f);
                int damage = (int)ACTUAL_SP_UpdateDamageWithAddStatus(execInfo.rcvId, execInfo.atkId, execInfo.oneHitDamage, execInfo.LastHit, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
                HitStop.Instance.SetHitStop(G_SklUseID, NIKU_ENUMS.HITTYPE.SKILL, true, 0f);
                G_BoundEffect.SetBoundEx(40d, 0.5f, false, 15, false);
                SetHitDmagePos(execInfo.rcvId, execInfo.atkId, damage- execInfo.totalDamage, true, false, true);
                execInfo.totalDamage = damage;
            });

        //  今回は細長い軌跡があるので、溜めを外す
        StartCoroutine(Fade.FloatFade(
                    (Single _t) =>
                    {
                        // Restores the body scale over 0.1 s, not awaited.
                        Vector3 scale = NikuEase.Lerp(new Vector3(1f, 0.75f, 1f), Vector3.one, _t, NikuEase.EASING.Linear);

                        execInfo.atkBall.SetBodyScale(scale);
                    },
                    6f / 60f,
                     false)
                 );

        // The attacker moves 87 units toward the receiver while the ball offset rises to 150 with
        // ExpoIn. The effect follows the raised point, and nowpos gets only the ground-level path.
        Vector3 startPos = execInfo.AtkPos;
        yield return StartCoroutine(Fade.FloatFade(
               (Single _t) =>
               {
                   Vector3 offset      = Vector3.up * NikuEase.Lerp(0f, 150f, _t, NikuEase.EASING.ExpoIn);
                   Vector3 linear      = NikuEase.Lerp(startPos, (startPos + execInfo.AtkToRcvDirOnStart * 87f), _t, NikuEase.EASING.Linear);
                   execInfo.skillEfc.localPosition = linear + offset;
                   execInfo.atkStatus.nowpos = linear; // JumpOffsetはローカルの座標をずらしているだけなので、アクターとは別
                   execInfo.atkBall.SetOffsetPos(offset);
               },
               12f / 60f,
                false)
            );

        // The afterimage is stopped only after the final punch coroutine completes.
        yield return skillCo;
        execInfo.bodyEfc.script.StopAfterImage();
        execInfo.bodyEfc.SetActive(false);
    }

    /// <summary>
    /// 着地＆相手出す処理
    /// </summary>
    /// <param name="execInfo"></param>
    /// <returns></returns>
    private IEnumerator _SavannahPunch_Landing(SavannahPunchInfo execInfo)
    {
        List<Coroutine> coList = new List<Coroutine>();

        // A receiver that is still alive is thrown 150 units along the starting direction. Its
        // readiness wait joins the list joined at the end.
        if (execInfo.rcvStatus.isEnemyAlive)
        {
            // 着地
            float dropAngle = execInfo.IsRcvOnRightAtStart ? KMO_TURN_ROT : 90f;
            Vector3 targetPos = execInfo.RcvPos + (execInfo.AtkToRcvDirOnStart * 150f);
            execInfo.rcvBall.SetCommonJumpTurnTo(targetPos, 300, 4f, dropAngle, 3);
            coList.Add(StartCoroutine(execInfo.rcvBall.WaitForConfReady()));
        }

        // The effect rope bounces and the ring's own rope is shown again.
        execInfo.ropeEfc.script.BoundSavannahRope(execInfo.PulledRope);
        RingRope.Instance.SetRopeDisp(execInfo.PulledRope, true);

        List<Coroutine> vibeList = new List<Coroutine>();
        // Attacker and effect shake together, and both are awaited before the rotation is cleared.
        vibeList.Add(StartCoroutine(CommonVibrationTransform(17, 2f, execInfo.VibTime, 1f, new[] { execInfo.atkBall.transform })));
        vibeList.Add(StartCoroutine(CommonVibrationTransform(17, 2f, execInfo.VibTime, 1f, new[] { execInfo.skillEfc.obj.transform })));
        yield return this.WaitForCoroutineGroup(vibeList);

        execInfo.atkBall.SetOffsetRotZ(0);

        // The pull animation and the drop of the ball offset from 150 back to zero run in parallel
        // with any receiver throw. The skill effect is hidden once all have finished.
        coList.Add(execInfo.skillEfc.script.GazellePull());
        coList.Add(StartCoroutine(Fade.FloatFade(
            (Single _t) =>
            {
                Vector3 offset = Vector3.up * NikuEase.Lerp(150f, 0f, _t, NikuEase.EASING.Linear);

                execInfo.atkBall.SetOffsetPos(offset);
            },
            12f / 60f,
            false)
        ));

        yield return this.WaitForCoroutineGroup(coList);
        execInfo.skillEfc.SetActive(false);
    }

    #endregion

    #endregion
}
