/*
 * Plays skill hit animations as coroutines on the battle sequencer. Atomic drop swings the
 * receiver around a pivot at the attacker's foot, lifts and slams them, and books damage as a
 * difference from a stored running total. For a live receiver it then plays a tumble and shake,
 * and cleanup restores poses and idle. The Shinkansen skill first derives the skill direction from
 * G_VectST/G_VectED and sets SKLEXECWAIT. It then runs the train across the ring for a
 * rank-dependent number of passes, collects per-character damage in a dictionary, settles it,
 * destroys the effect and ends with TURNEND. HitManager flags are set during a pass and cleared
 * after it, so a character can be hit at most once per pass.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Beltelio;

//----------------------------------------------------------------------
// PRIVATE - テスト メソッド群
//----------------------------------------------------------------------
public partial class SeqBattle
{
    //----------------------------------------------------------------------
    // 再利用予定
    //----------------------------------------------------------------------

    // 【アトミックドロップキックの固有処理】
    private IEnumerator _AtomicDrop_Execute(AtomicDropExecutionInfo execInfo)
    {
        // 事前に取得
        Vector3 atkPos = execInfo.AtkPos;
        // Both positions are read once, so the pivot and both radii stay fixed while the fade
        // below moves the characters.
        Vector3 rcvPos = execInfo.RcvPos;

        // 回転軸->pivot
        Vector3 pivot = atkPos + execInfo.GetFootPositionOffset(execInfo.atkStatus);
        // The attacker and receiver are each held at their own distance from the foot pivot, so
        // they can swing together along one rotating axis like a lever.
        float atkRad = (float)NikuMath.GetPoint2Dist(pivot, atkPos);
        float rcvRad = (float)NikuMath.GetPoint2Dist(pivot, rcvPos);

        // 斜め下
        Vector3 dropPos = execInfo.AtkPos - (Vector3)Vector2.one * execInfo.atkStatus.sizeH * 0.4f;
        dropPos += Vector3.up * execInfo.rcvStatus.sizeH;



        // 持ち上がる準備動作
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float t) {
            // The axis angle eases from 90 to 60 degrees while the receiver's body rotates from
            // 180 to 135.
            float atkAng = NORVIRIX.Fade.Lerp(90, 60, t, NORVIRIX.Easing.QuadOut);
            float atkRot = NORVIRIX.Fade.Lerp(0, KUMO_ROT_MOVERT2Z, t, NORVIRIX.Easing.QuadOut);
            float rcvAng = NORVIRIX.Fade.Lerp(180, 180 - 45, t, NORVIRIX.Easing.QuadOut);

            // 位置
            Vector3 axis = Vector3Extensions.GetZRotated(Vector3.right, atkAng);
            // Both characters are placed on the same rotated axis at their own radius, so their
            // relative spacing along the axis never changes.
            execInfo.atkStatus.setNowPos(pivot + axis * atkRad);
            execInfo.atkBall.SetOffsetRotZ(atkRot);
            execInfo.rcvStatus.setNowPos(pivot + axis * rcvRad);
            execInfo.rcvBall.SetOffsetRotZ(rcvAng);
        }, 0.3f));
        // Holds the raised pose for 0.3 fixed seconds before the lift starts.
        yield return this.WaitForFixedSeconds(0.3f);


        // 持ち上がる（投げる支度）
        bool isPriChanged = false;
        // curAtkPos is where the swing left the attacker and is the start point of the arm-return
        // fade. rcvPos is re-read so the lift starts from the receiver's swung position.
        Vector3 curAtkPos = execInfo.AtkPos;
        rcvPos = execInfo.RcvPos;
        // The lift and the arm return run in parallel. Both are collected so the group wait can
        // block until each has finished.
        List<Coroutine> coList = new List<Coroutine>();
        coList.Add( StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float t) {
            // t is reshaped with QuadIn so the path, the rotation and the halfway check all follow
            // the accelerated curve. The height uses the LinearWave value lt instead.
            t = NORVIRIX.Fade.Lerp(0, 1, t, NORVIRIX.Easing.QuadIn); // kumo_jump_rot.
            float lt = NikuMath.LerpWave(0, 1, t, NikuMath.EASINGWAVE.LinearWave);
            Vector3 vnoweditPos = NORVIRIX.Fade.Lerp(rcvPos, dropPos, t);
            // Height goes through SetOffsetPos on the ball, separate from the ground position set
            // with setNowPos.
            Vector3 pos = Vector3.up * NORVIRIX.Fade.Lerp(0, execInfo.JumpHeight, lt, NORVIRIX.Easing.QuadOut);
            float rot = NORVIRIX.Fade.Lerp(-225, 0, t, NORVIRIX.Easing.QuadOut);

            // 優先度変更（半分を超えたら優先度フラグ）
            if (!isPriChanged && t >= 0.5f) {
                isPriChanged = true;
                StartCoroutine (_AtomicDrop_ChangePriority(false, execInfo));
            }

            execInfo.rcvBall.SetOffsetPos(pos);
            execInfo.rcvBall.SetOffsetRotZ(rot);
            execInfo.rcvStatus.setNowPos(vnoweditPos);
        }, 0.2f)) );



        // 投げる支度（腕が戻る）
        coList.Add( StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float t) {
            // kmo.pos, kumo.rot.
            Vector3 pos = NORVIRIX.Fade.Lerp(curAtkPos, atkPos, t);
            // The arm rotation returns from KUMO_ROT_MOVERT2Z to 0 while the attacker slides back
            // to the atkPos captured at the start.
            float rot = NORVIRIX.Fade.Lerp(KUMO_ROT_MOVERT2Z, 0, t);;

            // 位置設定
            execInfo.atkStatus.setNowPos(pos);
            execInfo.atkBall.SetOffsetRotZ(rot);
        }, 0.1f)) );
        // Continues only after both the lift and the arm return have finished.
        yield return this.WaitForCoroutineGroup(coList);

        // 投げる位置と目標位置を更新
        rcvPos = execInfo.RcvPos;

        // 投げる準備
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float t) {
            # region temp data.
            // Squash: the body's y scale eases from 1 to 0.8 and the body sinks up to 15 units.
            float rcvBodyScale = NORVIRIX.Fade.Lerp(1, 0.8f, t, NORVIRIX.Easing.QuadOut);
            float rcvBodyHeight = NORVIRIX.Fade.Lerp(0, 15, t, NORVIRIX.Easing.QuadOut);
            #endregion
            // Each frame offsets from the fixed rcvPos instead of the current position, so the
            // lowering does not accumulate.
            execInfo.rcvStatus.setNowPos(rcvPos - (Vector3.up * rcvBodyHeight));
            execInfo.rcvBall.SetBodyScale(new Vector2(1, rcvBodyScale));
        }, 0.1f));

        // 効果音
        Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_29);

        // ちょっとウェイト
        yield return this.WaitForFixedSeconds(0.1f);

        // ダメージ表示・表情
        _AtomicDrop_Damage(execInfo);
    }

    // 【ダメージ情報表示】
    private void _AtomicDrop_Damage(AtomicDropExecutionInfo execInfo)
    {
        // ダメージ表情
        execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);

        // Keeps the 0.8 squash during the reaction. The hit effect is placed at the receiver's
        // position plus the crotch offset.
        execInfo.rcvBall.SetBodyScale(new Vector2(1.0f, 0.8f));
        Vector3 attackPos = execInfo.RcvPos + execInfo.GetCrotchPositionOffset (execInfo.rcvStatus);
        _SetSkillHitEffect (execInfo.atkId, execInfo.rcvId, attackPos, 0.25f, false, execInfo.isHitWeak, execInfo.atkStatus);

        G_BoundEffect.SetBoundEx (40, 1, false, 15, false);

        // ダメージの数値表示
        if ((execInfo.rcvStatus.isMyClientEnemy)) {
            execInfo.rcvLife.SetGuageDispON();
        }
        
        Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_154);

        // ダメージ結果の保存
        _StartSkillOnomatopoeia (G_SklHitID);
        // The returned value is treated as this receiver's running total. Only the part above
        // execInfo.totalDamage is shown. Example: stored 0 and returned 120 shows 120 and stores
        // 120. A later return of 150 would show 30.
        int oneHitDamage = (int)ACTUAL_SP_UpdateDmage(G_SklHitID, G_SklUseID, execInfo.oneHitDamage);
        int addDamage = oneHitDamage - execInfo.totalDamage;
        SetHitDmagePos(G_SklHitID, G_SklUseID, addDamage, false, false, true);
        execInfo.totalDamage = oneHitDamage;
    }

    // 【受け側 動作後】
    private IEnumerator _AtomicDrop_RcvAfter(AtomicDropExecutionInfo execInfo)
    {
        // ピヨってる
        if (execInfo.rcvStatus.isEnemyAlive)
        {
            // 数値表示している最中
            yield return this.WaitForFixedSeconds(1.5f);

            // 準備
            Vector3 curRcvPos = execInfo.RcvPos;
            // Assigned only after the jump-prep fade, so the radius comes from where the receiver
            // stands after rising.
            float tumbleLen;

            // ジャンプ予備動作
            yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float t) {
                // The reversed t unsquashes the body from 0.8 back to 1 while it rises 0 to 15
                // above curRcvPos.
                float tResult = 1 - t; // 逆になっているので...
                float rcvBodyScale = NORVIRIX.Fade.Lerp(1, 0.8f, tResult, NORVIRIX.Easing.QuadOut);
                float rcvBodyHeight = NORVIRIX.Fade.Lerp (0, 15, t, NORVIRIX.Easing.QuadOut);
                execInfo.rcvBall.SetBodyScale(new Vector2(1, rcvBodyScale));
                execInfo.rcvStatus.setNowPos(curRcvPos + (Vector3.up * rcvBodyHeight));
            }, 0.1f));

            // atack
            Vector3 pivot = execInfo.AtkPos + execInfo.GetFootPositionOffset(execInfo.atkStatus);
            // The tumble starts at the receiver's current distance from the attacker's foot pivot.
            tumbleLen = (float)(execInfo.RcvPos - pivot).magnitude;

            // 角度
            float startAng = (float)NikuMath.GetPoint2Ang(pivot, execInfo.RcvPos);
            // An attacker at x > 0 sends the receiver to angle 180 with a body rotation of 90. Any
            // other attacker x gives angle 0 with KMO_TURN_ROT.
            float endAng = execInfo.AtkPos.x > 0 ? 180 : 0;
            float endCharRot = execInfo.AtkPos.x > 0 ? 90 : KMO_TURN_ROT;
            yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float t) {
                float rad = NORVIRIX.Fade.Lerp(startAng, endAng, t);
                // The radius shrinks with QuadIn to the sum of both sizeH values. Example:
                // tumbleLen 300 with sizes 100 and 80 ends 180 from the pivot.
                float vecLen = NORVIRIX.Fade.Lerp(tumbleLen, execInfo.atkStatus.sizeH + execInfo.rcvStatus.sizeH, t, NORVIRIX.Easing.QuadIn);
                float charRot = NORVIRIX.Fade.Lerp(0, endCharRot, t);
                Vector3 pos = NikuMath.GetAng2Vect(vecLen, rad);
                execInfo.rcvStatus.setNowPos(pivot + pos);
                execInfo.rcvBall.SetOffsetRotZ(charRot);
            }, 0.2f));

            // idle状態解除
            yield return this.WaitForFixedSeconds(0.4f);
            // After a 0.4 second pause the receiver gets a speed-down status, then three identical
            // shakes follow. Each shake vibrates for 0.2 seconds, clears and keeps idle off. The
            // pauses between them total 1.4 seconds.
            _SetSpeedDownStatus(execInfo.rcvId, 3, 0.1f);

            execInfo.rcvBall.SetCharaVibe (1.5f);
            yield return this.WaitForFixedSeconds (0.2f);
            execInfo.rcvBall.ClrCharaVibe ();
            execInfo.rcvBall.ChgChrIdleOFF ();
            yield return this.WaitForFixedSeconds (0.5f);
            execInfo.rcvBall.SetCharaVibe (1.5f);
            yield return this.WaitForFixedSeconds(0.2f);
            execInfo.rcvBall.ClrCharaVibe ();
            execInfo.rcvBall.ChgChrIdleOFF ();
            yield return this.WaitForFixedSeconds (0.5f);
            execInfo.rcvBall.SetCharaVibe (1.5f);
            yield return this.WaitForFixedSeconds(0.2f);
            execInfo.rcvBall.ClrCharaVibe ();
            execInfo.rcvBall.ChgChrIdleOFF ();
            yield return this.WaitForFixedSeconds(0.4f);
        }
        else
        {
            // A defeated receiver skips the tumble and only has the 0.8 squash set in
            // _AtomicDrop_Damage reset.
            execInfo.rcvBall.SetBodyScale(Vector2.one);
            yield return this.WaitForFixedSeconds(0.4f);
        }
    }

    // 【 clean up 】
    private void _AtomicDrop_CleanUp(AtomicDropExecutionInfo execInfo)
    {
        // The receiver is restored only if alive, but the attacker always is. Both SetCharaPat
        // calls use G_SklHitID and G_SklUseID, so those must still refer to this pair.
        execInfo.CleanExecutionInfo ();
        if (execInfo.rcvStatus.isEnemyAlive) {
            execInfo.rcvBall.SetOffsetRotZ (0);
            SetCharaPat(G_SklHitID, NIKU_ENUMS.DISPPAT.WAIT);
            execInfo.rcvBall.ChgChrIdleON ();
            if ((execInfo.rcvStatus.isMyClientEnemy)) {
                execInfo.rcvLife.SetGuageDispON ();
            }
        }
        SetCharaPat(G_SklUseID, NIKU_ENUMS.DISPPAT.WAIT);
        execInfo.atkBall.SetOffsetRotZ (0);
        // Re-enables the special character effect for both participants together.
        _DispSpChrEffectJump (true, new int[]{ execInfo.atkId, execInfo.rcvId });
        if (execInfo.atkStatus.isMyClientEnemy) {
            execInfo.atkLife.SetGuageDispON ();
        }
        execInfo.atkBall.ChgChrIdleON ();
    }


    /// ------ ------ ------ ------ ------ ------ ------ ------ ------ ------ ------ ------ ------ ------ ------ ------ ------ ------ ------ ------
    /// <summary>
    /// 新幹線飛ばしスキル演出
    /// </summary>
    public void PhaseShinkansenTobashilStart()
    {
        // Public entry point that only forwards to the private setup.
        _PhaseSPShinkansenTobashiStart ();
    }

    public void ShinkansenTobashiSkillArrow(bool _firstFlag)
    {
        // Redraws area 1 with zero for both remaining arguments.
        _UpdateArea1(_firstFlag, 0, 0);
    }

    private void _PhaseSPShinkansenTobashiStart()
    {
        // Clears the user's rotation and sets the phase character to its wait pattern before
        // starting the one-versus-all special.
        G_ChrBall[G_SklUseID].SetOffsetRotZ(0);
        SetCharaPat(G_Ring.G_PhaseID , NIKU_ENUMS.DISPPAT.WAIT);
        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VSALL);

        Vector2 trainHitEdPos = G_VectED;
        Vector2 trainHitStPos = G_VectST;
        // Equal start and end points give no direction. Moving the start one unit down makes the
        // angle calculation below well-defined.
        if (trainHitEdPos == trainHitStPos)
        {
            trainHitStPos -= Vector2.up;
        }
        double trainAng = NikuMath.GetPoint2Ang(trainHitStPos, trainHitEdPos);
        trainAng += 90.0f;
        if (trainAng >= 360)
        {
            trainAng %= 360;
        }
        // The skill direction points from G_VectED back toward G_VectST. Every train position in
        // the coroutine is laid out along this angle.
        G_Ring.ChrList[G_SklUseID].setSklDir( NikuMath.GetPoint2Ang( trainHitEdPos , trainHitStPos ));
        G_Ring.ChrList[G_SklUseID].setSklPow( 1 );

        // The phase stays in SKLEXECWAIT until the coroutine sets TURNEND at its very end.
        SetPhaseSts(PHASE_STS.SKLEXECWAIT);

        StartCoroutine(_PhaseSP_ShinkansenTobashi());
    }

    private IEnumerator _PhaseSP_ShinkansenTobashi()
    {
        // Waits one fixed update before reading the attacker's state into the parameters.
        yield return YieldInstructionCache.WaitForFixedUpdate;

        ShinkansenTobashiParames parames = new ShinkansenTobashiParames(G_SklUseID);

        parames.atkBall.ChgChrIdleOFF();

        _DispSpChrEffectDefault(false);

        // Distance per reference frame. ShinkansenMove rescales it by frame time.
        double trainSpd = GetBaseSpd() * 2;
        // Three points along the skill direction from the attacker. Example: direction 0 with the
        // attacker at (0,0) gives start (550,0), ready (-2000,0) and end (2000,0).
        Vector2 trainSTPos = (Vector2)(Quaternion.Euler(0.0f, 0.0f, (float)parames.atkStatus.getSklDir()) * Vector3.right * 550.0f) + parames.atkStatus.nowpos2;
        Vector2 trainReadySTPos = (Vector2)(Quaternion.Euler(0.0f, 0.0f, (float)parames.atkStatus.getSklDir()) * Vector3.right * -2000.0f) + parames.atkStatus.nowpos2;
        Vector2 trainEDPos = (Vector2)(Quaternion.Euler(0.0f, 0.0f, (float)parames.atkStatus.getSklDir()) * Vector3.right * 2000.0f) + parames.atkStatus.nowpos2;
        GameObject trainEffectObj = ShinkansenTobashiCreateEffect(parames, parames.atkStatus.getSklDir(), trainReadySTPos);
        Transform trainEffectTrans = null;
        UISprite trainEffectSprite = null;
        // If no effect object was created, the transform and sprite stay null.
        if(trainEffectObj != null)
        {
            trainEffectTrans = trainEffectObj.transform;
            trainEffectSprite = trainEffectObj.GetComponentInChildren<UISprite>();
        }
        // Order: the train slides in, the cut-in plays, the attacker winds up, the passes run, the
        // train fades, and then the final sequence runs with the total damage.
        yield return StartCoroutine(ShinkansenReadyMove(trainReadySTPos, trainSTPos, trainEffectTrans));

        // カットイン
        yield return base.StartCoroutine(this.StartToEndCutinCo());

        yield return base.StartCoroutine(ShinkansenTobashiReadyMove(parames));

        int allDamage = 0;

        // A coroutine cannot return a value, so the total comes back through this callback into
        // allDamage.
        yield return base.StartCoroutine(ShinkansenTobashiMoveDamage(parames, trainEffectTrans, trainSpd, trainSTPos, trainEDPos, delegate(int _result1){ allDamage = _result1; }));

        yield return StartCoroutine(ShinkansenMoveEnd(trainEffectSprite));

        yield return StartCoroutine(spMobAnaStart(allDamage));

        parames.atkBall.ChgChrIdleON();

        _DispSpChrEffectDefault(true);

        // The effect object is destroyed only after every step that moves or fades it has
        // finished.
        trainEffectTrans = null;
        if(trainEffectObj != null)
        {
            UnityEngine.Object.Destroy(trainEffectObj);
            trainEffectObj = null;
        }
        SetPhaseSts(PHASE_STS.TURNEND);
    }

    private GameObject ShinkansenTobashiCreateEffect(ShinkansenTobashiParames _parames, double _trainang, Vector2 _stpos)
    {
        // エフェクト表示
        GameObject obj = ParticleEffect.Instance.SetEffect(_stpos.x, _stpos.y, _parames.atkBall.BallWidget, ParticleEffect.EFCNO.CNT);
        if (obj != null)
        {
            // The sprite is turned to the travel angle. At 90 or more, or at -90 or less, y is
            // mirrored so the sprite stays upright. Example: 180 gives scale (1,-1,1).
            obj.transform.localEulerAngles = Vector3.forward * (float)(_trainang);
            Vector3 scale = Vector3.one;
            if (_trainang >= 90 || _trainang <= -90)
            {
                scale.y *= -1;
            }
            obj.transform.localScale = scale;
        }
        return obj;
    }

    private IEnumerator ShinkansenReadyMove(Vector2 _trainReadySTPos, Vector2 _trainSTPos, Transform _trainTrans)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        // Plays the sound, waits 0.5 seconds, then eases the train from its off-screen ready point
        // to its start point.
        Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_151);

        yield return this.WaitForFixedSeconds(0.5f);

        yield return StartCoroutine(
            NORVIRIX.Fade.FloatFade(delegate(float t)
            {
                _trainTrans.localPosition = NORVIRIX.Fade.Lerp(_trainReadySTPos, _trainSTPos, t, NORVIRIX.Easing.QuadOut);
            }, 0.3f));
    }

    private IEnumerator ShinkansenTobashiReadyMove(ShinkansenTobashiParames _params)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // 前に溜める　自機の前方１マスほど角度に合わせて前に溜める
        Vector2 stPos = _params.atkStatus.nowpos2; // 自機の現在位置（少し後方のため中心位置ではない）
        // Pulls the attacker back along the skill direction by 0.75 of sizeH. Example: sizeH 100
        // at direction 0 moves them 75 units in -x.
        Vector2 edPos = (Vector2)(Quaternion.Euler(0.0f, 0.0f, (float)_params.atkStatus.getSklDir()) * Vector3.right * (-(_params.atkStatus.sizeH * 0.75f))) + stPos;
        yield return StartCoroutine(
            NORVIRIX.Fade.FloatFade(delegate(float t)
            {
                // Each axis is interpolated separately, and z is always set to 0.
                _params.atkStatus.setNowPos(new Vector3(NikuMath.LerpWave(stPos.x, edPos.x, t, NikuMath.EASINGWAVE.LinearWave),NikuMath.LerpWave(stPos.y, edPos.y, t, NikuMath.EASINGWAVE.LinearWave),0.0f));
            }, 0.1f));

        // ボーンダンダン↓
        G_BoundEffect.SetBoundEx(40, 0.3f, true, 15, false);
    }
    private IEnumerator ShinkansenTobashiMoveDamage(
        ShinkansenTobashiParames _params, 
        Transform _trainTrans, 
        double _trainspd,
        Vector2 _trainSTPos,
        Vector2 _trainEDPos,
        Action<int> _callback)
    {

        // ◆壁当たり回数
        int crossCountMax = 0;
        // Rank is clamped to 1–4 and picks the pass count. A rank with no table entry gives 0
        // passes: the loop is skipped and only the end sound and settlement run.
        int rank = Mathf.Clamp(StageDataManager.Instance.GetCharaSkillRank1(_params.atkId), 1, 4);
        if (ShinkansenTobashiConstant.trainCrossCount.ContainsKey(rank))
        {
            crossCountMax = ShinkansenTobashiConstant.trainCrossCount[rank];
        }

        // 出現する壁カブリ防止 start
        int trainAppearBlock = GetTrainWallCrossBlock(_params);
        List<int> appearBlockList = new List<int>();
        if (trainAppearBlock != 0)
        {
            appearBlockList.Add(trainAppearBlock);
        }
        // 出現する壁カブリ防止 end

        // 保存用ダメージ合計
        int alldamage = 0;
        // Maps character id to the damage already shown during the passes. Settlement subtracts
        // this amount.
        Dictionary<int, int> hitCharaDamageList = new Dictionary<int, int>();

        // 壁出現指定
        for (int crossIndex = 0; crossIndex < crossCountMax; crossIndex++)
        {
            // 角度調整
            float trainAng = 0.0f;
            List<int> oneceHitCharaList = new List<int>();

            // The first pass keeps the train where the slide-in left it. For hit testing, its
            // start is moved 550 back to the attacker's pre-windup position. With one pass, only
            // this branch runs.
            if (crossIndex == 0)
            {
                // 最初はベースの角度
                trainAng = (float)_params.atkStatus.getSklDir();

                // 最初は新幹線演出用の位置をずらしておく(距離 550)
                Vector2 _trainHitStPos = _trainSTPos - (Vector2)(Quaternion.Euler(0.0f, 0.0f, trainAng) * Vector3.right * 550);
                oneceHitCharaList = ShinkansenTobashiHitChrList(_trainHitStPos, _trainEDPos, trainAng, 80.0f, _params);
            }
            else if (crossIndex == crossCountMax - 1)
            {
                // 最後の１回はもう出てこなくていいので停止
                trainAng = (float)_params.atkStatus.getSklDir();
                // The last pass starts 1500 behind the attacker along the skill direction and
                // stops at the first wall ahead.
                _trainSTPos = (Vector2)(Quaternion.Euler(0.0f, 0.0f, trainAng) * Vector3.right * -1500.0f) + _params.atkStatus.nowpos2;
                _trainEDPos = GetTrainWallStopPos(_params);
                oneceHitCharaList = ShinkansenTobashiHitChrList(_trainSTPos, _trainEDPos, trainAng, 80.0f, _params);
            }
            else
            {
                // 壁出現場所をランダム(カブったら引き直し)
                int appearBlock = 0;
                // Redraws until the block is unused. Each redraw waits a fixed update, so repeated
                // collisions spread over frames.
                while (true)
                {
                    appearBlock = (int)NikuMath.GetRandLogic(7, 1);

                    bool blockCheckFlg = false;
                    foreach (int block in appearBlockList)
                    {
                        if (block == appearBlock)
                        {
                            blockCheckFlg = true;
                            break;
                        }
                    }

                    if (!blockCheckFlg)
                    {
                        break;
                    }

                    yield return YieldInstructionCache.WaitForFixedUpdate;
                }

                // Blocks of 3 or less draw an angle from the (30, -30) range. Others draw from
                // (150, 210). ModRotValF then normalizes the angle.
                if (appearBlock <= 3)
                {
                    // 左
                    trainAng = (float)NikuMath.GetRandFLogic(30, -30);
                }
                else
                {
                    // 右
                    trainAng = (float)NikuMath.GetRandFLogic(210, 150);
                }

                // 角度調整
                trainAng = NikuMath.ModRotValF(trainAng);

                // Only blocks with a table position set new points and are recorded. Otherwise the
                // previous pass's points are reused.
                if (ShinkansenTobashiConstant.trainAppearPos.ContainsKey(appearBlock))
                {
                    _trainSTPos = (Vector2)(Quaternion.Euler(0.0f, 0.0f, trainAng) * Vector3.right * -1500.0f) + ShinkansenTobashiConstant.trainAppearPos[appearBlock];
                    _trainEDPos = (Vector2)(Quaternion.Euler(0.0f, 0.0f, trainAng) * Vector3.right * 1500.0f) + ShinkansenTobashiConstant.trainAppearPos[appearBlock];
                    appearBlockList.Add(appearBlock);
                }
                oneceHitCharaList = ShinkansenTobashiHitChrList(_trainSTPos, _trainEDPos, trainAng, 80.0f, _params);
            }

            // Path length for this pass. The transform is snapped to the start and oriented with
            // the same mirroring rule as the effect creation.
            double trainMoveDist = NikuMath.GetPoint2Dist(_trainSTPos, _trainEDPos);
            _trainTrans.localPosition  = _trainSTPos;
            _trainTrans.localEulerAngles = Vector3.forward * trainAng;
            Vector3 scale = Vector3.one;
            if (trainAng >= 90 || trainAng <= -90)
            {
                scale.y *= -1;
            }
            _trainTrans.localScale = scale;

            Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_61);

            // The onomatopoeia appears at the midpoint of the pass.
            Vector2 onoMedPos = NikuMath.GetMedPoint(_trainSTPos, _trainEDPos);
            _StartSkillOnomatopoeiaPosAssign(onoMedPos.x, onoMedPos.y, 130, 150, 0.5f, 0.5f);

            double trainAnimDist = 0.0f;
            // Each fixed update checks hits at the current position before advancing. The loop
            // ends once the accumulated distance reaches the path length.
            while (trainAnimDist < trainMoveDist)
            {
                ShinkansenHitCheck(oneceHitCharaList, _trainTrans, _trainEDPos, trainAng, 80.0f, _params, hitCharaDamageList);
                trainAnimDist = ShinkansenMove(_trainspd, trainAng, _params, trainAnimDist, trainMoveDist, _trainEDPos, ref _trainTrans);
                yield return YieldInstructionCache.WaitForFixedUpdate;
            }

            // ヒットリストのクリア
            foreach (int hitID in oneceHitCharaList)
            {
                // Clears this pass's hit flags so the same characters can be hit again on the next
                // pass.
                HitManager.clrHit(_params.atkId, hitID);
            }

            yield return YieldInstructionCache.WaitForFixedUpdate;
        }
        Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_28);
        G_BoundEffect.SetBoundEndless(10.0f);

        // 演出終了したら被弾側のダメージを入れる
        if (hitCharaDamageList.Count != 0)
        {
            Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_29);
        }
        // Settlement: actual damage minus what was already shown is displayed, and actual damage
        // is summed. Example: 50+50 shown and an actual 130 displays 30 and adds 130.
        foreach (KeyValuePair<int, int> hitID in hitCharaDamageList)
        {
            _SetSkillHitEffect(_params.atkId, hitID.Key, G_Ring.ChrList[hitID.Key].nowpos2,0.2f, false, false, _params.atkStatus);
            int skilldamage = (int)GetSkillDmage(hitID.Key);
            int chrdamage = (int)ACTUAL_SP_UpdateDmage(hitID.Key, _params.atkId, skilldamage);
            alldamage += chrdamage;
            SetHitDmagePos(hitID.Key, _params.atkId, chrdamage - hitID.Value, true, false, true);
        }

        _callback(alldamage);
    }

    /// <summary>
    /// Casts 2000 units backward from the attacker. The first wall in RingAreaTbl that the ray
    /// crosses sets hitpos. The block is the truncated (440 - y) / (1400/6), plus 3 when x ≥ 0.
    /// Example: (-600, 100) gives 1, and (600, -300) gives 3 + 3 = 6. With no wall hit, hitpos
    /// stays zero and gives 4.
    /// </summary>
    private int GetTrainWallCrossBlock(ShinkansenTobashiParames _params)
    {
        int appearblock = 0;
        Vector2 stPos = _params.atkStatus.nowpos2;
        Vector2 edPos = (Vector2)(Quaternion.Euler(0.0f, 0.0f, (float)_params.atkStatus.getSklDir()) * Vector3.right * -2000.0f) + _params.atkStatus.nowpos2;
        Vector2 hitpos = Vector2.zero;
        foreach(Vector4 wall in NikuMath.RingAreaTbl)
        {
            if (NikuMath.ChkLineHit(stPos, edPos, wall, ref hitpos))
            {
                break;
            }
        }
        // 横線の副交点で出現指定
        appearblock = (int)((440.0f - hitpos.y) / (1400.0f / 6));
        if (hitpos.x >= 0)
        {
            appearblock += 3;
        }
        return appearblock;
    }

    /// <summary>
    /// Returns the first wall crossing 2000 units ahead of the attacker, or Vector2.zero when no
    /// wall is crossed.
    /// </summary>
    private Vector2 GetTrainWallStopPos(ShinkansenTobashiParames _params)
    {
        Vector2 trainEdPos = Vector2.zero;
        Vector2 preApperEdPos = (Vector2)(Quaternion.Euler(0.0f, 0.0f, (float)_params.atkStatus.getSklDir()) * Vector3.right * 2000.0f) + _params.atkStatus.nowpos2;
        foreach (Vector4 wall in NikuMath.RingAreaTbl)
        {
            if (NikuMath.ChkLineHit(_params.atkStatus.nowpos2, preApperEdPos, wall, ref trainEdPos))
            {
                break;
            }
        }
        return trainEdPos;
    }

    private double ShinkansenMove(double _trainSpd, double _trainAng, ShinkansenTobashiParames _params, double _trainAnimDist, double _trainMoveDist, Vector2 _trainEdPos, ref Transform _trainTrans)
    {
        // Scales the per-frame step by frame time against a fixed reference. Example: a deltaTime
        // equal to the reference adds the full speed.
        _trainSpd *= Time.deltaTime / 0.01656659f;
        _trainAnimDist += _trainSpd;
        if (_trainTrans != null)
        {
            // An overshoot snaps the train to the end point. The returned distance still advances
            // even when the transform is null.
            if (_trainMoveDist < _trainAnimDist)
            {
                _trainTrans.localPosition = _trainEdPos;
            }
            else
            {
                _trainTrans.localPosition += (Vector3)NikuMath.GetAng2Vect(_trainSpd, _trainAng);
            }
        }
        return _trainAnimDist;
    }

    /// <summary>
    /// A character is hit when it lies between two lines perpendicular to travel. One passes
    /// through the train's current position and the other 550 behind it. Damage is shown at once
    /// and added to the dictionary.
    /// </summary>
    private void ShinkansenHitCheck(List<int> _hitChrIDList, Transform _trainTrans, Vector2 _trainEdPos, float _trainAng, float _trainHitLen, ShinkansenTobashiParames _params, Dictionary<int, int> _hitDamageList)
    {
        Vector2 trainSize = Quaternion.Euler(0.0f, 0.0f, _trainAng) * Vector3.right * (-550.0f);
        Vector2 trainPos = _trainTrans.localPosition;
        Vector2 trainSide0PosStPos = trainPos + NikuMath.GetAng2Vect(550.0f, NikuMath.GetPoint2Ang(trainPos, _trainEdPos) - 90.0f);
        Vector2 trainSide1PosStPos = (Vector2)(_trainTrans.localPosition - Quaternion.Euler(0.0f, 0.0f, _trainAng) * Vector3.right * 550.0f);
        Vector2 trainSide1PosEdPos = trainSide1PosStPos + NikuMath.GetAng2Vect(550.0f, NikuMath.GetPoint2Ang(trainSide1PosStPos, _trainEdPos) - 90.0f);

        //ヒットチェック
        foreach (int id in _hitChrIDList)
        {
            // Characters already flagged for this pass are skipped, so each one takes at most one
            // hit per pass.
            if (HitManager.chkHit(G_SklUseID, id)) continue;

            ChrStatus targetChar = G_Ring.ChrList[id];

            if (NikuMath.ChkSide(targetChar.nowpos2, trainPos, trainSide0PosStPos) > 0) continue;
            if (NikuMath.ChkSide(targetChar.nowpos2, trainSide1PosStPos, trainSide1PosEdPos) < 0) continue;

            Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_29);

            int skilldamage = (int)GetSkillDmage(id);

            //エフェクト設定
            _SetSkillObjectHitEffect(_params.atkId, id, targetChar.nowpos2, 0.2f, true, false, _trainAng, targetChar.nowpos2);
            // 一度当たったから次は当たらない判定入れる
            HitManager.setHit(_params.atkId, id , trainPos);

            //主人公適用のスキルなのでどちらでもOK //ダメージ
            int chrdamage = (int)BKUP_SP_UpdateDmage(id, _params.atkId, skilldamage, 3);
            SetHitDmagePos(id, _params.atkId, chrdamage, true, false, true);

            if (_hitDamageList.ContainsKey(id))
            {
                _hitDamageList[id] += chrdamage;
            }
            else
            {
                _hitDamageList.Add(id, chrdamage);
            }

            // The vibration is started without waiting, so the pass keeps moving.
            StartCoroutine(G_ChrBall[id]._CharaMoveVibration(.5f,PB_1ST_JUMP_SPEED,0.01f));
        }

    }

    /// <summary>
    /// Candidates are ids 0–19 that pass isTargetChr. Each one's corridor is widened by
    /// _trainHitLen and its sizeH, extended 3000 units along the angle, and tested by
    /// _checkTrumpAtackArea.
    /// </summary>
    private List<int> ShinkansenTobashiHitChrList(Vector2 _trainStPos, Vector2 _trainEdPos, double _trainAng, float _trainHitLen, ShinkansenTobashiParames _params)
    {
        List<int> hitChrIDList = new List<int>();

        for(int chrId = 0; chrId < 20; chrId ++)
        {
            if (! isTargetChr(chrId)) continue;

            ChrStatus targetChr = G_Ring.ChrList[chrId];
            Vector2 trainParallelPos = _ArrowParallelPos(_trainStPos, _trainEdPos, _trainHitLen, targetChr.sizeH);
            Vector2 trainPos0 = _trainStPos + trainParallelPos;
            Vector2 trainPos1 = _trainStPos - trainParallelPos;
            Vector2 trainPos0Xaxis = (Vector2)(Quaternion.Euler(0.0f, 0.0f, (float)_trainAng) * Vector3.right * 3000.0f) + trainPos0;
            Vector2 trainPos1Xaxis = (Vector2)(Quaternion.Euler(0.0f, 0.0f, (float)_trainAng) * Vector3.right * 3000.0f) + trainPos1;
            if ( !_checkTrumpAtackArea(chrId, _trainStPos, _trainEdPos, trainPos0, trainPos0Xaxis, trainPos1, trainPos1Xaxis)) continue;

            hitChrIDList.Add(chrId);
        }

        return hitChrIDList;
    }

    private IEnumerator ShinkansenMoveEnd(UISprite _trainSprite)
    {
        // After 1 second the bound effect finishes. After another 0.5 seconds the sprite alpha
        // fades from 1 to 0.
        yield return this.WaitForFixedSeconds(1.0f);
        G_BoundEffect.SetBoundFinish();
        yield return this.WaitForFixedSeconds(0.5f);

        yield return StartCoroutine(
            NORVIRIX.Fade.FloatFade(delegate(float t)
            {
                _trainSprite.alpha = NORVIRIX.Fade.Lerp(1, 0, t);
            }, 0.2f));

    }

    /// ------ ------ ------ ------ ------ ------ ------ ------ ------ ------ ------ ------ ------ ------ ------ ------ ------ ------ ------ ------
    /// <summary>
    /// ハリケーンミキサー演出
    /// </summary>
    public void PhaseHurricaneMixerDeathCourseStart()
    {
        // Only starts the coroutine. No phase status is set here.
        StartCoroutine(_PhaseSP_HurricaneMixerDeathCourse());
    }
}
