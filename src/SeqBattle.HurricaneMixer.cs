//////////////////////////////////////////////////////////////
// ハリケーンミキサー(極)

using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using Beltelio;

public partial class SeqBattle : UIBase {
    /// <summary>
    /// ハリケーンミキサー（極）の演出を行う。
    /// </summary>
    public void PhaseHurricaneKaiStart() {
        _PhaseHurricaneKaiStart();
    }

    /// <summary>
    /// ハリケーンミキサー（極）スキル矢印描画
    /// </summary>
    /// <param name="_firstFlag">初回:true 2回目以降:false</param>
    public void HurricaneKaiSkillArrow(bool _firstFlag) {
        _UpdateTagergetArrow(_firstFlag);
    }

    /// <summary>
    /// ハリケーンミキサー（極）の演出を行うコルーチンを起動する。
    /// </summary>
    private void _PhaseHurricaneKaiStart() {
        // The user ID is taken from the ring's current phase ID before the coroutine starts; the
        // coroutine reads G_SklUseID together with G_SklHitID to build its HurricaneMixerKaiInfo.
        // The phase is held at SKLEXECWAIT until the coroutine sets TURNEND as its last step.
        G_SklUseID = G_Ring.G_PhaseID;
        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VS1, false);
        SetPhaseSts(PHASE_STS.SKLEXECWAIT);
        StartCoroutine(_PhaseSP_HurricaneKai());
    }

    /// <summary>
    /// ハリケーンミキサー（極）の演出を行うコルーチン本体
    /// </summary>
    private IEnumerator _PhaseSP_HurricaneKai() {
        // 開始時にまったく同じ場所に存在しているケースがあるので、１フレーム待つ
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // The attacker, the receiver and their status and ball objects all come from this one info
        // object, which every helper below receives.
        var param = new HurricaneMixerKaiInfo(G_SklUseID, G_SklHitID);

        //終了時に戻すのでINプレイヤーのモードを適応中にしておく
        SetCharaStatus(param.rcvId, ChrStatus.CHRSTS_BYTE.SPHURRIKEN);

        //実行時点でファイア表示をかける
        param.atkBall.BottomFireON();
        // The floating skill text is anchored on the attacker; 130 and 150 are passed through to
        // _StartSkillOnomatopoeia unchanged.
        _StartSkillOnomatopoeia(param.atkId, 130f, 150f, false);

        //移動開始角度
        var angZ = NikuMath.GetPoint2Ang(this.G_VectED, this.G_VectST);
        // The launch angle runs from G_VectED toward G_VectST, and the same angle is used as both
        // the skill direction and the move direction below.
        param.atkStatus.setSklDir(angZ);
        param.atkStatus.setSklPow(1.0);
        //移動速度を決める。
        var spd = GetBaseSpd() * 1.0 * 0.5;
        // The speed is half of GetBaseSpd(); for example, a base speed of 8 gives 4 per fixed step
        // before the frame-time scaling in HurricaneKaiMove.
        param.atkStatus.setMoveSpd(spd);
        //設定した移動方向と同じ方向に向きを変更する
        if (param.atkStatus.setMoveDir(angZ) == true) {
            // The sprite is turned to the display direction only when setMoveDir reports true.
            param.atkBall.ChgChrDir(param.atkStatus.getDispDir());
        }
        //回る状態はUpd内で色々やる
        SetCharaPat(param.atkId, NIKU_ENUMS.DISPPAT.ATACK);

        //ハリケーンを回転させる演出はもらうが　移動演出は極専用の演出を入れておく
        var tmprot = param.atkStatus.getMoveDir() + 90;
        // The spin sprite is drawn 90 degrees ahead of the move direction; for a move direction of
        // 30 the offset rotation is 120.
        param.atkBall.SetOffsetRotZ((float)(tmprot), true);
        //ロープのエフェクト
        param.atkBall.ShotFireON(false, 0f);

        //通常状態時の画面オブジェクトの必要のないものを一時消しこみしておく
        _DispSpChrEffectDefault(false);

        bool hitcheck = false;
        // KIZUNA_DROPITEM_ROTVAL caps how many fixed steps the attacker may travel while looking
        // for the receiver.
        int waitcnt = KIZUNA_DROPITEM_ROTVAL;

        Coroutine cr = null;
        int alldamage = 0;
        // The post-decrement means the body runs at most waitcnt times, and not at all if the
        // start value is 0 or less. The loop also stops on the step where a hit is found, because
        // hitcheck is assigned inside the condition below.
        while (!hitcheck && (waitcnt--) > 0) {
            HurricaneKaiMove(param);
            if (hitcheck = HurricaneKaiHitCheck(param)) {
                // The damage coroutine runs alongside the wall-travel loop, so the attacker keeps
                // moving while the receiver jumps. Its result reaches alldamage only through the
                // callback, at the end of that coroutine.
                cr = StartCoroutine(HurricaneKaiTurnDamege(param, (int _t) => { alldamage = _t; }));
            }
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        // After a hit, or once the step cap runs out, the attacker keeps moving until
        // HurricaneKaiMoveWallCheck clamps it inside the ring and returns true.
        while (!HurricaneKaiMoveWallCheck(param)) {
            //壁にあたるまでの移動処理
            HurricaneKaiMove(param);
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        //壁にぶつけた
        G_BoundEffect.SetBoundEx(30, 1f, true);
        // Speed is zeroed before the next move step, so HurricaneKaiMove would add no further
        // distance.
        param.atkStatus.setMoveSpd(0.0);
        SetCharaPat(param.atkId, NIKU_ENUMS.DISPPAT.WAIT);

        //アタックの回転を0にする。
        param.atkBall.SetOffsetRotZ(0f);
        //ファイアを切る
        param.atkBall.BottomFireOFF();
        param.atkBall.ShotFireOFF();
        //通常状態時の画面オブジェクトの必要のないものを一時消しこみしておく状態を戻す
        _DispSpChrEffectDefault(true);

        // This waits for the damage coroutine to finish so that alldamage holds its result. If no
        // hit happened, cr is still null, and Unity then resumes after one frame with alldamage
        // left at 0.
        yield return cr;

        //元にもどす
        ClrCharaStatus(param.rcvId, ChrStatus.CHRSTS_BYTE.SPHURRIKEN);


        // The total damage from the callback is what spMobAnaStart receives, so it must run after
        // the wait on cr above.
        yield return StartCoroutine(spMobAnaStart(alldamage));

        //的が速度を0で
        foreach (var item in G_Ring.ChrList) {
            // Every character in the ring list is stopped before the turn ends.
            item.setMoveSpd(0.0);
        }

        SetPhaseSts(PHASE_STS.TURNEND);
    }

    /// <summary>
    /// ぶつかったかどうかをチェックする。
    /// </summary>
    /// <returns>ぶつかった場合は<c>true</c>、それ以外は<c>false</c></returns>
    private bool HurricaneKaiHitCheck(HurricaneMixerKaiInfo _param) {
        // Characters that fail isTargetChr are never hit, however close they are.
        if (isTargetChr(_param.rcvId) == false) {
            return false;
        }

        var dist = (Vector2.Distance(_param.atkStatus.nowpos2, _param.rcvStatus.nowpos2));
        // This is a circle overlap test on sizeH. For example, with sizes 30 and 40 a hit needs a
        // centre distance of 70 or less.
        if (dist > (_param.atkStatus.sizeH + _param.rcvStatus.sizeH)) {
            return false;
        }

        // The receiver's jump-time effects are turned off here; HurricaneKaiTurnDamege turns them
        // back on only if the receiver survives.
        _DispSpChrEffectJump(false, new int[] { _param.rcvId });

        //当たった　ダメージは後！
        Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_33, 1f);
        //effect について　
        var hit_pos = NikuMath.GetMedPoint(_param.atkStatus.nowpos2, _param.rcvStatus.nowpos2);
        // The hit effect is placed at the midpoint between the two centres, and the damage itself
        // is applied later by HurricaneKaiTurnDamege.
        _SetSkillHitEffect(_param.atkId, _param.rcvId, hit_pos, 0.2f, true, false, _param.atkStatus);
        G_BoundEffect.SetBoundEx(30, 0.5f, true);

        // A true result ends the search loop and starts the damage coroutine in the same step.
        return true;
    }

    /// <summary>
    /// 指定の角度へ指定の速度で指定のキャラが移動する。
    /// </summary>
    /// <param name="_param">演出情報</param>
    private void HurricaneKaiMove(HurricaneMixerKaiInfo _param) {
        //移動の計算
        var spd = _param.atkStatus.getMoveSpd();

        // TimeScaleの値をさわった時にスピードを調整するのに使う
        spd *= Time.deltaTime / 0.01656659f;

        // The step is moveSpd scaled by Time.deltaTime / 0.01656659. A frame exactly that long
        // moves getMoveSpd() units, and a frame twice as long moves twice as far, so the distance
        // follows elapsed time rather than the frame count.
        var dir = _param.atkStatus.getMoveDir();
        var vect = NikuMath.GetAng2Vect(spd, dir);
        var pos = (Vector2)_param.atkStatus.nowpos;
        pos += vect;
        // Only the attacker's position changes here; direction and speed are read and never
        // written.
        _param.atkStatus.setNowPos(pos);
    }

    /// <summary>
    /// ハリケーンミキサー（極）が壁にぶつかったかどうか確認。
    /// </summary>
    /// <returns>壁にぶつかった場合は<c>true</c>、それ以外は<c>false</c></returns>
    private bool HurricaneKaiMoveWallCheck(HurricaneMixerKaiInfo _param) {
        var pos = (Vector2)_param.atkStatus.nowpos;

        var x_check = false;
        // The ring bounds are x from -300 to 300 and y from -260 to 440, tested on the edge of a
        // circle of radius sizeH. An edge touch clamps the centre 2 units inside. For example,
        // with sizeH 30 and x at -275, -305 is at or below -300, so x becomes -268.
        if (pos.x - _param.atkStatus.sizeH <= -300) {
            pos.x = -300 + _param.atkStatus.sizeH + 2;
            x_check = true;
        }
        if (pos.x + _param.atkStatus.sizeH >= 300) {
            pos.x = 300 - _param.atkStatus.sizeH - 2;
            x_check = true;
        }

        var y_check = false;
        if (pos.y - _param.atkStatus.sizeH <= -260) {
            pos.y = -260 + _param.atkStatus.sizeH + 2;
            y_check = true;
        }
        // The top bound of 440 is farther from zero than the bottom bound of -260, so the area is
        // not centred vertically.
        if (pos.y + _param.atkStatus.sizeH >= 440) {
            pos.y = 440 - _param.atkStatus.sizeH - 2;
            y_check = true;
        }

        // Rope feedback happens only while the attacker still has speed, and it is told which axes
        // were clamped.
        if (_param.atkStatus.getMoveSpd() != 0) {
            SetHitRope(pos.x, pos.y, x_check, y_check);
        }

        // The position is written back every call; if no bound was touched it is unchanged.
        _param.atkStatus.setNowPos(pos);

        if (x_check || y_check) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// ハリケーンミキサー(極)でぶつかったときにジャンプさせそのあとダメージを与える。
    /// </summary>
    /// <returns>The kai turn damege.</returns>
    private IEnumerator HurricaneKaiTurnDamege(HurricaneMixerKaiInfo _param, System.Action<int> _callback) {
        //ぶつかった瞬間に　相手のダメージが飛んでしまわないように　フレームの処理を待つ
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // The receiver's jump runs fully before any damage is computed.
        yield return StartCoroutine(HurricaneKaiJump(_param));

        //１回のダメージ
        var skldamage = (int)GetSkillDmage(_param.rcvId);
        // This uses the global hit and user IDs rather than the info object's IDs, with -1 and
        // LAST passed as the hit settings.
        var alldamage = (int)ACTUAL_SP_UpdateDmage(G_SklHitID, G_SklUseID, skldamage, -1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        // The displayed number is the full returned damage, not reduced by the stored skill damage
        // as the other skills do.
        SetHitDmagePos(_param.rcvId, _param.atkId, alldamage, true, false, true);
        SetCharaPat(_param.rcvId, NIKU_ENUMS.DISPPAT.DMAGE);

        yield return this.WaitForFixedSeconds(0.2f);

        // The rotation undo, stun icon, jump-effect restore and WAIT pose all happen only for a
        // surviving receiver.
        if (isChrAlive(_param.rcvId)) {
            //ねじられているので元に戻す。
            var startAng = KMO_TURN_ROT;
            // Over 0.25 seconds the receiver's rotation eases from KMO_TURN_ROT to 0 with QuadOut.
            var endAng = 0f;
            yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) => {
                _param.rcvBall.SetOffsetRotZ(NORVIRIX.Fade.Lerp(startAng, endAng, _t, NORVIRIX.Easing.QuadOut));
            }, 0.25f));

            // スタン表示にする
            _param.rcvBall.SetBatStatusEffect(NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.STUN, 2, 0);
            _DispSpChrEffectJump(true, new int[] { _param.rcvId });
            SetCharaPat(_param.rcvId, NIKU_ENUMS.DISPPAT.WAIT);
        }

        // The callback runs whether or not the receiver survived, so the caller always gets the
        // damage total.
        _callback(alldamage);
    }

    //////////////////////////////////////////////////////////////
    // パワーボム

    /// <summary>
    /// パワーボムの演出コルーチンを起動
    /// </summary>
    public void PhaseSP_PowerBomb() {
        // This skill sets no SKLEXECWAIT status before starting; the coroutine itself ends with
        // TURNEND.
        StartCoroutine(_PhaseSP_PowerBomb());
    }

    /// <summary>
    /// パワーボムの演出コルーチン本体
    /// </summary>
    private IEnumerator _PhaseSP_PowerBomb() {
        this.G_SklUseID = this.G_Ring.G_PhaseID;
        var execInfo = new PowerBombInfo();
        execInfo.Initialize(this.G_SklUseID, this.G_SklHitID);
        // Skill damage is checked up front because PowerBombDamage later passes
        // execInfo.skillDamage into the damage update.
        execInfo.CheckSkillDamage();

        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VS1, true);

        // 相手をつかんだ位置へ
        execInfo.rcvStatus.nowpos = execInfo.atkStatus.nowpos + execInfo.holdedEnemyOffset;
        execInfo.atkBall.ChgChrIdleOFF();
        execInfo.rcvBall.ChgChrIdleOFF();

        // The cut-in is shown before any motion begins.
        yield return StartCoroutine(StartToEndCutinCo());

        // The steps run strictly in order: hide gauges, jump, drop, damage, crowd reaction with
        // the damage total, then recovery. The damage step fills totalDamage, which spMobAnaStart
        // reads.
        PowerBombStart(execInfo);
        yield return StartCoroutine(PowerBombJumpMotion(execInfo));
        yield return StartCoroutine(PowerBombDropMotion(execInfo));
        PowerBombDamage(execInfo);
        yield return StartCoroutine(spMobAnaStart(execInfo.totalDamage));
        yield return StartCoroutine(PowerBombRecoverMotion(execInfo));

        SetPhaseSts(PHASE_STS.TURNEND);
    }

    /// <summary>
    /// パワーボムの開始処理
    /// </summary>
    private void PowerBombStart(PowerBombInfo _execInfo) {
        // The camera zooms in on the user, which is passed as both arguments.
        RingCamera.ZoomINCHR(G_SklUseID, G_SklUseID, 0.25f);
        _execInfo.rcvBall.ClrCounterEffect();
        // Gauges are hidden only for characters flagged isMyClientEnemy; PowerBombDamage shows
        // them again under the same test.
        if (_execInfo.atkStatus.isMyClientEnemy) {
            _execInfo.atkLife.SetGuageDispOFF();
        }
        if (_execInfo.rcvStatus.isMyClientEnemy) {
            _execInfo.rcvLife.SetGuageDispOFF();
        }
    }

    /// <summary>
    /// パワーボムのジャンプ演出
    /// </summary>
    private IEnumerator PowerBombJumpMotion(PowerBombInfo _execInfo) {
        // Both characters' jump-time effects are switched off until PowerBombRecoverMotion turns
        // them back on.
        _DispSpChrEffectJump(false, new int[] { _execInfo.atkId, _execInfo.rcvId });

        // 相手を回転させる
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) => {
            // rightOrLeft mirrors the flip, so the receiver turns from 0 to -170 degrees, or to
            // +170 if rightOrLeft is -1, over 0.16 seconds.
            var dir = _execInfo.rightOrLeft * NORVIRIX.Fade.Lerp(0f, -170f, _t, NORVIRIX.Easing.Linear);
            _execInfo.rcvBall.SetOffsetRotZ(dir);
        }, 0.16f));

        yield return this.WaitForFixedSeconds(0.2f);

        // 自分は一旦しゃがむ
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) => {
            _execInfo.atkBall.SetBodyScale(new Vector2(1, NORVIRIX.Fade.Lerp(1f, 0.75f, _t, NORVIRIX.Easing.QuadOut)));
        }, 0.1f));
        // The rise back from 0.75 to full height is not awaited, so it overlaps the shadow change
        // and the jump below.
        StartCoroutine(NORVIRIX.Fade.FloatFade((_t) => {
            _execInfo.atkBall.SetBodyScale(new Vector2(1, NORVIRIX.Fade.Lerp(0.75f, 1f, _t, NORVIRIX.Easing.QuadOut)));
        }, 0.1f));

        _execInfo.rcvBall.SetShadowOFF();
        StartCoroutine(_execInfo.atkBall.ShadowScaleOut(0.5f, 0.4f, 0.4f, 0.4f, NORVIRIX.Easing.Linear));

        // The jump peak is 250 units up (200 × 1.25).
        var atkJumpTop1Pos = Vector3.up * 200 * 1.25f;

        // ジャンプする演出 半分の行程
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) => {
            // Both balls get the same offset each frame, so the held receiver rises with the
            // attacker.
            var pos = NORVIRIX.Fade.Lerp(Vector2.zero, (Vector2)atkJumpTop1Pos, _t, NORVIRIX.Easing.QuadOut);
            _execInfo.atkBall.SetOffsetPos(pos);
            _execInfo.rcvBall.SetOffsetPos(pos);
        }, 0.3f));
    }

    /// <summary>
    /// パワーボムの落下演出
    /// </summary>
    private IEnumerator PowerBombDropMotion(PowerBombInfo _execInfo) {
        // The drop starts from wherever the jump left the offset, 250 up after
        // PowerBombJumpMotion, then climbs 80 more to 330.
        var atkJumpTop1Pos = (Vector3)_execInfo.atkBall.GetOffsetPos();
        var atkJumpTop2Pos = atkJumpTop1Pos + Vector3.up * 80f;
        var atkJumpDropPos = Vector3.zero;

        // 回転させる
        StartCoroutine(NORVIRIX.Fade.FloatFade((_t) => {
            // This rotation runs unawaited over 0.08 seconds, alongside the 0.08-second rise that
            // follows. The attacker goes to -75 and the receiver from -170 to JRS_TRNS_INIT_TY,
            // both mirrored by rightOrLeft.
            var dir1 = _execInfo.rightOrLeft * NORVIRIX.Fade.Lerp(0f, -75f, _t, NORVIRIX.Easing.Linear);
            var dir2 = _execInfo.rightOrLeft * NORVIRIX.Fade.Lerp(-170f, JRS_TRNS_INIT_TY, _t, NORVIRIX.Easing.Linear);
            _execInfo.atkBall.SetOffsetRotZ(dir1);
            _execInfo.rcvBall.SetOffsetRotZ(dir2);
        }, 0.08f));

        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) => {
            var pos = NORVIRIX.Fade.Lerp(atkJumpTop1Pos, atkJumpTop2Pos, _t, NORVIRIX.Easing.QuadOut);
            _execInfo.atkBall.SetOffsetPos(pos);
            _execInfo.rcvBall.SetOffsetPos(pos);
        }, 0.08f));

        StartCoroutine(_execInfo.atkBall.ShadowScaleIn(0.3f, 0f, 0f, 0f, NORVIRIX.Easing.Linear));
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) => {
            // QuadIn makes the fall speed up toward the ground, reaching offset zero after 0.3
            // seconds.
            var pos = NORVIRIX.Fade.Lerp(atkJumpTop2Pos, atkJumpDropPos, _t, NORVIRIX.Easing.QuadIn);
            _execInfo.atkBall.SetOffsetPos(pos);
            _execInfo.rcvBall.SetOffsetPos(pos);
        }, 0.3f));

        // The receiver's shadow, turned off at the start of the jump, comes back only after
        // landing.
        _execInfo.rcvBall.SetShadowON();
    }

    /// <summary>
    /// パワーボムのダメージ処理
    /// </summary>
    private void PowerBombDamage(PowerBombInfo _execInfo) {
        if (_execInfo.atkStatus.isMyClientEnemy) {
            _execInfo.atkLife.SetGuageDispON();
        }
        if (_execInfo.rcvStatus.isMyClientEnemy) {
            _execInfo.rcvLife.SetGuageDispON();
        }

        // Gauges come back first, then the screen shake, sound, text and crack mark the impact.
        G_BoundEffect.SetBoundEx(40, 0.5f);
        Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_29);
        _StartSkillOnomatopoeia(G_SklUseID, 30f, 50f, false);

        // クラック
        var pos = (Vector2)_execInfo.rcvStatus.nowpos;
        GimicManager.Instance.SetGimicPrefab(pos.x, pos.y, GimicManager.GIMIC_OBJ_ID.CRACK);

        // The final poses are fixed values rather than the end of a fade: the attacker at -95 and
        // the receiver at JRS_TRNS_INIT_TY, both mirrored.
        _execInfo.atkBall.SetOffsetRotZ(_execInfo.rightOrLeft * -95f);
        _execInfo.rcvBall.SetOffsetRotZ(_execInfo.rightOrLeft * JRS_TRNS_INIT_TY);

        // The stored total feeds spMobAnaStart in _PhaseSP_PowerBomb.
        _execInfo.totalDamage = (int)ACTUAL_SP_UpdateDmage(G_SklHitID, G_SklUseID, _execInfo.skillDamage, -1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        _SetSkillHitEffect(G_Ring.G_PhaseID, G_SklHitID, (Vector2)_execInfo.rcvStatus.nowpos, 0.25f, false, _execInfo.isHitWeakPoint, _execInfo.atkStatus);
        // ダメージ表示
        var skillDamage = _execInfo.rcvStatus.getSklDmage();
        // The shown number is the total minus the receiver's stored skill damage; for example, a
        // total of 500 with 120 stored shows 380.
        SetHitDmagePos(G_SklHitID, G_SklUseID, _execInfo.totalDamage - skillDamage);

        G_Ring.ChrList.ForEach((aChrStatus) => {
                aChrStatus.setMoveSpd(0);
            }
        );
    }

    /// <summary>
    /// パワーボムの回復処理
    /// </summary>
    private IEnumerator PowerBombRecoverMotion(PowerBombInfo _execInfo) {
        // The recovery jump and its waits are skipped when the receiver's dead effect is already
        // flagged.
        if (!_execInfo.rcvBall.G_DeadEffectFlg) {
            // The jump turn targets the receiver's current position, and 64 is scaled by the
            // character's size factor.
            _execInfo.rcvBall.SetCommonJumpTurnTo(_execInfo.rcvStatus.nowpos2, 64 * RingCashManager.GetCharaSize(_execInfo.rcvStatus.chrid), 5, 0);
            yield return StartCoroutine(_execInfo.rcvBall.WaitForConfReady());
            yield return this.WaitForFixedSeconds(0.5f);
        }
        // The WAIT pose and idle are restored only for a receiver that is alive, not dead and not
        // gone. The attacker is always restored.
        if (_execInfo.rcvStatus.chkAliveChara() && !_execInfo.rcvStatus.chkDeadChara() && !_execInfo.rcvStatus.chkLeaveChara()) {
            SetCharaPat(G_SklHitID, NIKU_ENUMS.DISPPAT.WAIT);
            _execInfo.rcvBall.ChgChrIdleON();
        }
        _execInfo.atkBall.SetOffsetRotZ(0);
        _execInfo.atkBall.ChgChrIdleON();

        _DispSpChrEffectJump(true, new int[] { _execInfo.atkId, _execInfo.rcvId });
        RingCamera.ZoomOUT(0.25f);
    }

    //////////////////////////////////////////////////////////////
    // バネ式サイクロン

    /// <summary>
    /// バネ式サイクロンの振り回し演出
    /// </summary>
    private IEnumerator SpringCycloneSwingMotion(SpringCycloneInfo _execInfo) {
        // 振り回し中の効果音
        var seSequence = new Sequence(new SequenceParms().UpdateType(UpdateType.FixedUpdate));
        // Three sound cues are queued, each followed by a TESLACOIL_STRETCH_MOVE interval on fixed
        // updates. The sequence is not awaited, so it plays while the swing runs.
        for (int i = 0; i < 3; i++) {
            seSequence.AppendCallback(() => {
                Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_122, 1f);
            });
            seSequence.AppendInterval(TESLACOIL_STRETCH_MOVE);
        }
        seSequence.Play();

        // The swing begins at the enemy's start angle plus 90 and the hold offset, and sweeps -720
        // degrees times RightOrLeft, which is two full turns.
        var rotStart = (float)(_execInfo.EnStartAngle + 90 + _execInfo.MyHoldOffsetAngle);
        var rotAngle = _execInfo.RightOrLeft * -720f;
        var initialPos = _execInfo.atkStatus.nowpos;

        // 相手を持って振り回す
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) => {
            // ang is the eased angle plus 180, and the sprites get ang plus 180, which is 360 more
            // than the eased angle and so the same orientation. The receiver's position uses ang
            // itself, and sits sizeH from the attacker's starting position.
            var ang = NORVIRIX.Fade.Lerp(rotStart, rotStart + rotAngle, _t, NORVIRIX.Easing.QuadIn) + 180f;
            _execInfo.atkBall.SetOffsetRotZ(ang + 180f);
            _execInfo.rcvBall.SetOffsetRotZ(ang + 180f);
            var offset = Vector3.down.GetZRotated(ang) * _execInfo.rcvStatus.sizeH;
            _execInfo.rcvStatus.setNowPos(initialPos + offset, true);
        }, 0.3f));

        // The swing restore runs immediately after the swing, then the pre-slam pose overrides
        // both the attacker's rotation and the receiver's position set there.
        SpringCycloneSwingRestore(_execInfo);

        // 叩きつける直前の姿勢
        var myCrashAngle = (_execInfo.IsEnemyRight ? 100f : JRS_RCVSTAND_X) + _execInfo.MyHoldOffsetAngle;
        _execInfo.atkBall.SetOffsetRotZ(myCrashAngle);
        var enCrashOffset = Vector3.down.GetZRotated(myCrashAngle) * _execInfo.rcvStatus.sizeH;
        // The receiver is placed sizeH from the attacker in the slam direction and turned to -180.
        _execInfo.rcvStatus.setNowPos(_execInfo.atkStatus.nowpos + enCrashOffset);
        _execInfo.rcvBall.SetOffsetRotZ(-180f);
    }

    /// <summary>
    /// バネ式サイクロンの振り回し後に姿勢を戻す
    /// </summary>
    private void SpringCycloneSwingRestore(SpringCycloneInfo _execInfo) {
        _execInfo.atkBall.SetOffsetPos(Vector2.zero);
        _execInfo.atkBall.SetOffsetRotZ(_execInfo.MyHoldOffsetAngle);
        _execInfo.rcvBall.SetOffsetRotZ((float)(_execInfo.EnStartAngle + 90));
        // The receiver is held 1.6 × sizeH to the side it is on, at angle 0 when on the right and
        // 180 otherwise. For example, a sizeH of 40 holds it 64 units away.
        var holdOffset = (Vector3)NikuMath.GetAng2Vect(_execInfo.rcvStatus.sizeH * 1.6f, _execInfo.IsEnemyRight ? 0f : 180f);
        _execInfo.rcvStatus.setNowPos(_execInfo.atkStatus.nowpos + holdOffset);
        SetCharaPat(G_SklUseID, NIKU_ENUMS.DISPPAT.WAIT);
        SetCharaPat(G_SklHitID, NIKU_ENUMS.DISPPAT.WAIT);
        // Idle is switched off for both so the poses set here stay until
        // SpringCycloneRestoreMotion switches it on.
        _execInfo.atkBall.ChgChrIdleOFF();
        _execInfo.rcvBall.ChgChrIdleOFF();
    }

    /// <summary>
    /// バネ式サイクロンの落下演出
    /// </summary>
    private IEnumerator SpringCycloneDropMotion(SpringCycloneInfo _execInfo) {
        var atkJumpTop1Pos = Vector3.up * 250f;
        var atkJumpTop2Pos = Vector3.up * 300f;
        var atkJumpDropPos = Vector3.zero;
        var atkBoundTopPos = Vector3.up * 120f;

        // The rise starts from a fixed 250 rather than the current offset, so the pair jumps to
        // that height on the first frame. It then eases to 300 over 0.1 seconds.
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) => {
            var pos = NORVIRIX.Fade.Lerp(atkJumpTop1Pos, atkJumpTop2Pos, _t, NORVIRIX.Easing.QuadOut);
            _execInfo.atkBall.SetOffsetPos((Vector2)pos);
            _execInfo.rcvBall.SetOffsetPos((Vector2)pos);
        }, 0.1f));

        StartCoroutine(_execInfo.atkBall.ShadowScaleIn(0.3f, 0f, 0f, 0f, NORVIRIX.Easing.Linear));
        // Both offsets fall from 300 to 0 over 0.3 seconds with QuadIn, while the attacker's
        // shadow is shown again in parallel.
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) => {
            var pos = NORVIRIX.Fade.Lerp(atkJumpTop2Pos, atkJumpDropPos, _t, NORVIRIX.Easing.QuadIn);
            _execInfo.atkBall.SetOffsetPos((Vector2)pos);
            _execInfo.rcvBall.SetOffsetPos((Vector2)pos);
        }, 0.3f));

        // Impact effects and all damage happen at the moment of landing, before the bounce.
        SpringCycloneCrashEffect(_execInfo);

        // 自分だけバウンドする
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) => {
            var pos = NORVIRIX.Fade.Lerp(atkJumpDropPos, atkBoundTopPos, _t, NORVIRIX.Easing.QuadOut);
            _execInfo.atkBall.SetOffsetPos((Vector2)pos);
        }, 0.2f));
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) => {
            var pos = NORVIRIX.Fade.Lerp(atkBoundTopPos, atkJumpDropPos, _t, NORVIRIX.Easing.QuadIn);
            _execInfo.atkBall.SetOffsetPos((Vector2)pos);
        }, 0.2f));
    }

    /// <summary>
    /// バネ式サイクロンの着地時の演出とダメージ
    /// </summary>
    private void SpringCycloneCrashEffect(SpringCycloneInfo _execInfo) {
        G_BoundEffect.SetBoundEx(20, 0.5f, true);
        Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_29, 1f);
        _StartSkillOnomatopoeia(G_SklHitID, 30f, 50f, false);
        // The shockwave visual is created before the hit check, so its scale does not depend on
        // which characters get hit.
        SpringCycloneCreateShockwaveEffect(_execInfo);
        _SetSkillHitEffect(_execInfo.atkId, _execInfo.rcvId, _execInfo.rcvStatus.nowpos2, 0.2f, false, _execInfo.IsHitWeakPoint, _execInfo.atkStatus);
        SpringCycloneShockWaveHitCheck(_execInfo);
    }

    /// <summary>
    /// 衝撃波エフェクトを生成する
    /// </summary>
    private void SpringCycloneCreateShockwaveEffect(SpringCycloneInfo _execInfo) {
        var isBreakOn = G_Ring.ChrList[G_SklUseID].isBreakOn;
        var effectName = StageDataManager.Instance.GetSkillEffectName(G_SklUseID, isBreakOn);
        // The prefab name depends on the user's break state. When no prefab is found, nothing is
        // spawned.
        var prefab = _GetSpOtherEffectPrefab(_circlea_sub_effect_name, effectName);
        if (prefab) {
            var effect = Instantiate(prefab, Vector3.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject;
            effect.transform.parent = _execInfo.rcvBall.transform;
            effect.transform.Identify();
            // スキルランクに合わせて大きさを変える
            var rank = _execInfo.GetSkillRank();
            // Scale and activation are applied only when the skill rank has an entry in
            // ShockWaveScaleDict. The instance is destroyed after 5 seconds either way.
            if (SpringCycloneInfo.ShockWaveScaleDict.ContainsKey(rank)) {
                effect.transform.localScale = SpringCycloneInfo.ShockWaveScaleDict[rank];
                effect.SetActive(true);
            }
            Destroy(effect, 5f);
        }
    }

    /// <summary>
    /// 衝撃波の当たり判定とダメージ
    /// </summary>
    private void SpringCycloneShockWaveHitCheck(SpringCycloneInfo _execInfo) {
        // The main target's damage is computed first. Its displayed number is the total minus the
        // stored skill damage, and it seeds TotalDamage before any splash damage is added.
        var totalDamage = (int)ACTUAL_SP_UpdateDmage(G_SklHitID, G_SklUseID, _execInfo.SkillDamage, -1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        var skillDamage = _execInfo.rcvStatus.getSklDmage();
        SetHitDmagePos(G_SklHitID, G_SklUseID, totalDamage - skillDamage, false, false, true);
        _execInfo.TotalDamage = totalDamage;

        // 周りのキャラへのダメージ
        var hitRadius = _execInfo.GetShockWaveHitAreaRadius();
        // IDs 0 to 19 are scanned, skipping the user, the main target and any character that is
        // not a target.
        for (int chrId = 0; chrId < 20; chrId++) {
            if (chrId == G_SklUseID || chrId == G_SklHitID) {
                continue;
            }
            var chrStatus = G_Ring.ChrList[chrId];
            if (!chrStatus.isTargetChr()) {
                continue;
            }
            // The reach is measured from the attacker and is the rank-based radius, plus the main
            // target's sizeH, plus half the other character's sizeH. For example, a radius of 100
            // with sizes 40 and 30 gives 155.
            var hitDist = hitRadius + _execInfo.rcvStatus.sizeH + chrStatus.sizeH * 0.5f;
            var dist = Vector2.Distance(_execInfo.atkStatus.nowpos2, chrStatus.nowpos2);
            if (dist > hitDist) {
                continue;
            }
            _SetSkillHitEffect(G_SklUseID, chrId, (Vector2)chrStatus.nowpos, 0.25f, false, false, _execInfo.atkStatus);
            chrStatus.chrBall.SetKnockBack();
            var skldamage = (int)GetSkillDmage(chrStatus.chrid);
            // Splash hits pass 3 where the main hit passes -1. Each hit knocks the character back
            // and adds its full damage to TotalDamage.
            var damage = (int)ACTUAL_SP_UpdateDmage(chrStatus.chrid, G_SklUseID, skldamage, 3, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
            SetHitDmagePos(chrId, G_SklUseID, damage, false, false, true);
            _execInfo.TotalDamage += damage;
        }
    }

    /// <summary>
    /// 叩きつけられた相手が跳ねる演出
    /// </summary>
    private IEnumerator SpringCycloneEnemyRestoreMotion(SpringCycloneInfo _execInfo) {
        // With a living receiver the wait totals 0.8 + 0.2 + 0.5 = 1.5 seconds; otherwise it is
        // 0.8 + 1 = 1.8 seconds.
        yield return this.WaitForFixedSeconds(0.8f);
        if (_execInfo.rcvStatus.chkAliveChara() && !_execInfo.rcvStatus.chkDeadChara() && !_execInfo.rcvStatus.chkLeaveChara()) {
            _execInfo.rcvBall.SetShadowON();
            var boundStartPos = _execInfo.rcvStatus.nowpos;
            yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) => {
                // The bounce offsets the position upward by NikuMath.LerpWave between 0 and 20
                // over 0.2 seconds, measured from the position at the start of the bounce.
                var offset = Vector3.up * NikuMath.LerpWave(0f, 20f, _t, NikuMath.EASINGWAVE.LinearWave);
                _execInfo.rcvStatus.setNowPos(boundStartPos + offset);
            }, 0.2f));
            yield return this.WaitForFixedSeconds(0.5f);
        } else {
            yield return this.WaitForFixedSeconds(1f);
        }

        // All characters are stopped after the wait, whichever branch ran.
        G_Ring.ChrList.ForEach((aChrStatus) => {
                aChrStatus.setMoveSpd(0);
            }
        );
    }

    /// <summary>
    /// バネ式サイクロンの終了時に元の状態へ戻す
    /// </summary>
    private IEnumerator SpringCycloneRestoreMotion(SpringCycloneInfo _execInfo) {
        // Gauge display, the WAIT pose and the jump turn are applied only to a receiver that is
        // alive, not dead and not gone.
        if (_execInfo.rcvStatus.chkAliveChara() && !_execInfo.rcvStatus.chkDeadChara() && !_execInfo.rcvStatus.chkLeaveChara()) {
            if (ChkMyClientEnemy(G_SklHitID)) {
                _execInfo.rcvStatus.chrLife.SetGuageDispON();
            }
            SetCharaPat(G_SklHitID, NIKU_ENUMS.DISPPAT.WAIT);
            _execInfo.rcvBall.SetCommonJumpTurnTo(_execInfo.rcvStatus.nowpos2, 64 * RingCashManager.GetCharaSize(_execInfo.rcvStatus.chrid), 5, 0);
        }
        _execInfo.atkBall.SetOffsetRotZ(0);
        RingCamera.ZoomOUT(0.25f);
        if (_execInfo.atkStatus.isMyClientEnemy) {
            _execInfo.atkStatus.chrLife.SetGuageDispON();
        }
        _DispSpChrEffectJump(true, new int[] { G_SklUseID, G_SklHitID });
        _execInfo.atkBall.ChgChrIdleON();
        _execInfo.rcvBall.ChgChrIdleON();

        // リングの外に出ないように戻す
        var startPos = _execInfo.rcvStatus.nowpos;
        var endPos = _execInfo.rcvStatus.nowpos;
        // Only x is clamped, to the range -300 + sizeH to 300 - sizeH; y is left as is. For
        // example, with sizeH 40 an x of 280 moves to 260.
        endPos.x = Mathf.Clamp(endPos.x, -300f + _execInfo.rcvStatus.sizeH, 300f - _execInfo.rcvStatus.sizeH);
        _execInfo.rcvBall.SetCommonMove((Vector2)startPos, (Vector2)endPos, 4f);
        // The receiver's rotation is reset only after the move has finished.
        yield return StartCoroutine(_execInfo.rcvBall.WaitForConfReady());
        _execInfo.rcvBall.SetOffsetRotZ(0f);
    }
}
