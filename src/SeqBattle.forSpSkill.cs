/*
 * Plays special-skill sequences as Unity coroutines that move characters, the camera and effects
 * over time and apply damage at set moments. Each skill keeps its state in one execution-info
 * object: ids, statuses, balls, effect handles and accumulated damage. That object is passed
 * through every step. The Red Rain and Asura Buster entry methods build and initialise this
 * object, call StartSP and start a main coroutine. The main coroutine chains sub-coroutines with
 * yield return, sums damage into totalDamage, hands the sum to spMobAnaStart, cleans up and sets
 * the phase to TURNEND. The calf-branding coroutine and its cleanup receive a ready info object
 * and never change the phase.
 */
using UnityEngine;
using System.Collections.Generic;
using NORVIRIX;

public partial class SeqBattle : UIBase
{
    #region HouseOfFun_QueenOfLoveAndHateRMX

    /// <summary>
    ///「不撓不屈魂のカーフブランディング」
    ///  SeqBattle._IndomitableSoul_CalfBranding
    /// </summary>
    System.Collections.IEnumerator _IndomitableSoul_CalfBranding(IndomitableBroncoSoulInfo execInfo)
    {
        // カメラをズームイン
        RingCamera.ShiftInToChr(execInfo.rcvId, execInfo.atkId, 0.2f, _zoomScale: 2f / Mathf.Max(execInfo.atkStatus.chrScale, execInfo.rcvStatus.chrScale));

        // 主人公キャラと相手キャラの上に移動
        Vector2 rcvFacePos = Vector2.up * execInfo.rcvSize / 2;
        // Offset from the receiver's face point to the attacker's landing spot: one attacker size
        // plus half a receiver size along +x, and one attacker size up. With atkSize 40 and
        // rcvSize 60, rcvFacePos is (0,30) and this is (70,40), so the jump target is rcvPos +
        // (70,70).
        Vector2 atkPosFromRcv = new Vector2(execInfo.atkSize + (execInfo.rcvSize / 2), execInfo.atkSize);
        Vector2 atkJumpPos = (Vector2)execInfo.rcvPos + rcvFacePos + atkPosFromRcv;
        execInfo.atkBall.SetCommonJumpTurnTo(atkJumpPos, 300f, 2.5f, 0f, 0);
        // The jump only starts above; this waits until the attacker's ball reports ready before
        // the effects begin.
        yield return execInfo.atkBall.WaitForConfReady();

        // 爆発演出ON
        yield return _IndomitableSoul_ShowEffect(execInfo, true);

        // 爆発演出
        _SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, execInfo.rcvStatus.nowpos2 + Vector2.right * execInfo.rcvSize * execInfo.directionModifier, 0.25f, false, execInfo.isWeakPoint, execInfo.atkStatus);

        // ダメージ演出
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_29);
        // One hit of skillDmg with the LAST hit-count type; the result is cast to int and shown as
        // the damage number.
        var damage = (int)BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, execInfo.skillDmg, _hitcnt: 1, _hitCntType: NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        SetHitDmagePos(execInfo.rcvId, execInfo.atkId, damage);
        // The damage pattern plus idle OFF keeps the receiver in its hurt pose through the moves
        // below.
        execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE); execInfo.rcvBall.ChgChrIdleOFF();
        yield return this.WaitForFixedSeconds(0.2f);

        // ぶん殴る
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_26);
        // The camera does not reset until the arm effect's glow animation has finished.
        yield return execInfo.ArmEffect.script.GlowAnimation();

        // カメラをチャージ演出時のズームに戻す
        RingCamera.ShiftInToChr(execInfo.rcvId, execInfo.atkId, 0.2f, _zoomScale: 1f);
        yield return this.WaitForFixedSeconds(0.2f);

        // 相手キャラを横に震わせる
        yield return Fade.FloatFade(_t => {
            // Horizontal shake offset that waves between -5 and 5 over the 0.5 s fade.
            float randX = NikuEase.LerpWave(-5f, 5f, _t, NikuEase.EASINGWAVE.LinearWave, 5f, 0.25f);
            Vector2 charaMove = Vector2.right * randX;
            execInfo.rcvBall.SetOffsetPos(charaMove);
            // The attacker is placed from the receiver's nowpos2 plus the same shake offset, so it
            // rides on the receiver. The ball position and the status position are both set so
            // they stay in agreement.
            Vector2 atkMove = execInfo.rcvStatus.nowpos2 + charaMove + rcvFacePos + atkPosFromRcv;
            execInfo.atkBall.SetPos(atkMove);
            execInfo.atkStatus.setNowPos(atkMove);
        }, duration: 0.5f, ignoreTimeScale: false);

        // 相手キャラを地面の下に移動
        Vector2 rcvPivotPos = Vector2.down * execInfo.rcvSize;
        Vector2 rcvBodyCenterPos = Vector2.up * execInfo.rcvSize;
        // SortFlag is raised and a full frame is allowed to end before the shockwave centre is
        // taken and the drop starts.
        SortFlag = true;
        yield return new WaitForEndOfFrame();
        // This is where the receiver's face point ends up once it has tipped over by 90° around
        // its pivot, one size below its position. The vector rotated is 1.5 × rcvSize long. With
        // rcvSize 60, the centre lies 60 below nowpos2 and 90 to the side given by the rotation.
        Vector2 shockWaveCenter = execInfo.rcvStatus.nowpos2 + rcvPivotPos + (rcvBodyCenterPos + rcvFacePos).GetRotated(90f);
        // Uses the same centre and radius as the later shockwave display and hit check, so all
        // three line up.
        CommonDropToFilterBackOutsideOfCircle(execInfo, shockWaveCenter, execInfo.shockWaveRadius);
        yield return Fade.FloatFade(_t => {
            // 回転
            float angleZ = NikuEase.Lerp(0f, 90f, _t, NikuEase.EASING.BackIn);
            execInfo.rcvBall.SetOffsetRotZ(angleZ);
            // 移動
            Vector2 charaMove = rcvPivotPos + rcvBodyCenterPos.GetRotated(angleZ);
            execInfo.rcvBall.SetOffsetPos(charaMove);
            // 通常攻撃時の移動
            Vector2 atkMove = execInfo.rcvStatus.nowpos2 + charaMove + rcvFacePos.GetRotated(angleZ) + atkPosFromRcv;
            execInfo.atkBall.SetPos(atkMove);
            execInfo.atkStatus.setNowPos(atkMove);
        }, duration: 0.3f, ignoreTimeScale: false);

        // 再び爆発演出
        yield return _IndomitableSoul_ShowEffect(execInfo, true);

        // 衝撃波を発生させて相手キャラをぶっ飛ばす
        G_BoundEffect.SetBoundEx(120f);
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_28);
        ShowCommonShockWaveEffect(execInfo, shockWaveCenter, execInfo.shockWaveRadius);
        // All three shockwave calls share shockWaveCenter and shockWaveRadius; the hit check is
        // given hitCount 5.
        ShockWaveHitCheckAndDamageVs1(execInfo, shockWaveCenter, execInfo.shockWaveRadius, hitCount: 5);
        // 地面にひびを入れる
        GimicManager.Instance.SetGimicPrefab(shockWaveCenter.x, shockWaveCenter.y, GimicManager.GIMIC_OBJ_ID.CRACK, 5, 1, 1f, null);
        // 最終段演出
        _SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, execInfo.rcvStatus.nowpos2 + rcvPivotPos + (rcvBodyCenterPos + rcvFacePos).GetRotated(90f), 0.25f, false, execInfo.isWeakPoint, execInfo.atkStatus);
        // ダメージ演出
        var finalDamage = (int)BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, execInfo.skillDmg, _hitcnt: 10, _hitCntType: NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        SetHitDmagePos(execInfo.rcvId, execInfo.atkId, finalDamage);
        // Hides the receiver's life-gauge damage animation after the final number is set.
        execInfo.rcvLife.HideDamageAnime();
        yield return this.WaitForFixedSeconds(1f);

        // 爆発演出OFF
        yield return _IndomitableSoul_ShowEffect(execInfo, false);

        // 最終ジャンプ
        execInfo.atkBall.SetCommonJumpTurnTo(execInfo.atkInitialPos, 200f, 2.5f, 0f, 0);
        yield return execInfo.atkBall.WaitForConfReady();

        // 相手キャラをブルブル震わせる
        for (int i = 0; i < 2; i++)
        {
            yield return this.WaitForFixedSeconds(0.4f);

            yield return Fade.FloatFade(_t => {
                float tMod = NikuEase.Lerp(0f, 1f, _t, NikuEase.EASING.QuadOut);
                float move = NikuEase.LerpWave(-5f, 5f, tMod, NikuEase.EASING.QuadOut, NikuEase.EASING.QuadOut, 2f, (1f - Mathf.Sqrt(0.5f)) * 0.5f);
                // The base offset is the fully tipped pose (pivot plus body centre rotated 90°),
                // so the receiver stays on its side and only a vertical wobble is added.
                execInfo.rcvBall.SetOffsetPos((rcvPivotPos + rcvBodyCenterPos.GetRotated(90f)) + Vector2.down * move);
            }, duration: 0.3f);
        }

    }

    /// <summary>
    ///「不撓不屈魂のカーフブランディング」の後始末
    ///  SeqBattle._IndomitableBroncoSoul_CleanUp
    /// </summary>
    void _IndomitableBroncoSoul_CleanUp(IndomitableBroncoSoulInfo execInfo)
    {
        // Undoes the calf-branding state: camera zoom, skill effects, then the character effects.
        RingCamera.ZoomOUT(0.25f);
        execInfo.ClearEffects();
        execInfo.atkStatus.ToggleAllEffects(true, execInfo.AtkEffectsParam);
        // Only a living receiver gets its effects back, with a null parameter; a defeated one
        // stays as it is.
        if (execInfo.rcvStatus.isEnemyAlive) {
            execInfo.rcvStatus.ToggleAllEffects(true, null);
        }
    }

    /// <summary>
    /// 「全てか無か富み名高きベルリンのレッドレイン」
    ///  SeqBattle.PhaseAllOrNothingRedRainOfBerlinStart
    /// </summary>
    public void PhaseAllOrNothingRedRainOfBerlinStart()
    {
        // The public entry only forwards to the private start.
        _PhaseSP_AllOrNothingRedRainOfBerlin_Start();
    }
    void _PhaseSP_AllOrNothingRedRainOfBerlin_Start()
    {
        // The info is prepared and the phase set to SKLEXECWAIT before the coroutine starts; the
        // coroutine sets TURNEND when it finishes.
        var execInfo = new AllOrNothingRedRainOfBerlinInfo();
        _AllOrNothingRedRainOfBerlin_Preparation(execInfo);
        SetPhaseSts(PHASE_STS.SKLEXECWAIT);
        StartCoroutine(_PhaseSP_AllOrNothingRedRainOfBerlin(execInfo));
    }
    System.Collections.IEnumerator _PhaseSP_AllOrNothingRedRainOfBerlin(AllOrNothingRedRainOfBerlinInfo execInfo)
    {
        // Waits one fixed update and then 0.3 s before the dash.
        yield return new WaitForFixedUpdate();
        yield return this.WaitForFixedSeconds(0.3f);

        // 暗転しながらリング中心方向へ突進する
        yield return _AllOrNothingRedRainOfBerlin_Anten(execInfo);

        // 相手キャラを斬る
        execInfo.slashEff.SetActive(true);
        // RandomSlash calls the hit callback while it plays. Each call adds another damage pass
        // for every target to totalDamage, on top of the one made when the star opens.
        yield return execInfo.slashEff.script.RandomSlash(hit: () => {
            _AllOrNothingRedRainOfBerlin_SlashHit(execInfo);
        });

        // 新しい星を開く
        yield return _AllOrNothingRedRainOfBerlin_OpenScreen(execInfo);

        // リングの中心へ戻っていく
        yield return _AllOrNothingRedRainOfBerlin_ReturnToRing(execInfo);

        yield return this.WaitForFixedSeconds(0.4f);

        // 全員を斬った判定
        execInfo.bloodList.ForEach(_o => _o.SetActive(true));
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_33);
        G_BoundEffect.SetBoundEx(50f);
        // The attacker's move direction is saved because each hit effect below is given a random
        // direction; the saved value is restored after the loop.
        double saveDir = execInfo.atkStatus.getMoveDir();
        execInfo.hitChrList.ForEach(_cs => {
            // This per-target result is shown as a damage number but is not added to totalDamage;
            // only the slash passes feed the sum.
            var damage = (int)ACTUAL_SP_UpdateDamageWithAddStatus(_cs.chrid, execInfo.atkId, 0, 0, _hitCntType: NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
            SetHitDmagePos(_cs.chrid, execInfo.atkId, damage);
            execInfo.atkStatus.setMoveDir((float)NikuMath.GetRandF(SD_ROT_RETURNJUMP, 0f));
            _SetSkillHitEffect(execInfo.atkId, _cs.chrid, _cs.nowpos, 0.25f, false, false, execInfo.atkStatus);
        });
        execInfo.atkStatus.setMoveDir(saveDir);

        yield return this.WaitForFixedSeconds(0.5f);

        // 被ダメ -> KO
        yield return StartCoroutine(spMobAnaStart(execInfo.totalDamage));

        // 後始末
        _AllOrNothingRedRainOfBerlin_CleanUp(execInfo);

        SetPhaseSts(PHASE_STS.TURNEND);
    }

    /// <summary>
    /// 「全てか無か富み名高きベルリンのレッドレイン」の準備処理
    ///  SeqBattle._AllOrNothingRedRainOfBerlin_Preparation
    /// </summary>
    void _AllOrNothingRedRainOfBerlin_Preparation(AllOrNothingRedRainOfBerlinInfo execInfo)
    {
        // Initialises the info from the current skill user id; the targets are every ring
        // character for which isTargetChr is true.
        execInfo.Initialize(G_SklUseID);
        // If no character is a target, every ForEach in this skill does nothing and totalDamage
        // stays 0.
        execInfo.hitChrList = G_Ring.ChrList.FindAll(_cs => _cs.isTargetChr()); // スキル対象キャラを取得する

        // The star-shaped screen and the slash effect are both centred on the ring centre, under
        // different parent objects.
        execInfo.skillEff = new SpSkillEffect<AllOrNothingScreen>(BulletManager.Instance.gameObject, prefabType: SpSkillEffectPrefabType.Main);
        execInfo.skillEff.localPosition = NIKU.RING_CENTER_POS3;

        execInfo.slashEff = new SpSkillEffect<AllOrNothingRandomSlash>(ParticleEffect.Instance.gameObject, SpSkillEffectPrefabType.Other, "Slash");
        execInfo.slashEff.localPosition = NIKU.RING_CENTER_POS3;

        execInfo.hitChrList.ForEach(_cs => {
            // One blood particle per target, placed at that target's current position.
            var bloodObj = new SpSkillEffect<GameObject>(BulletManager.Instance.gameObject, prefabType: SpSkillEffectPrefabType.Common, prefabName: "Particle_Blood_L");
            bloodObj.localPosition = _cs.nowpos;
            // A random sign picks the direction of the spray, and its size comes from
            // GetRandF(180f, 90f).
            var rotZ = (NikuMath.GetRandBool() ? 1f : -1f) * (float)NikuMath.GetRandF(180f, 90f);
            bloodObj.localRotation = Quaternion.AngleAxis(rotZ, Vector3.forward);
            execInfo.bloodList.Add(bloodObj);
        });

        // The cover starts black and fully transparent, so nothing shows until the dash fades it
        // in.
        execInfo.whiteOutEff = new SpSkillEffect<ColorObject>(BulletManager.Instance.gameObject, prefabType: SpSkillEffectPrefabType.Common, prefabName: "WhiteOut");
        execInfo.whiteOutEff.script.color = Color.black;
        execInfo.whiteOutEff.script.alpha = 0f;

        // Starts the special in one-versus-all mode before the characters are posed.
        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VSALL);

        execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
        execInfo.atkBall.SetOffsetRotZ(0f);

        // Effects are hidden on the attacker and every target with execInfo.param; cleanup
        // re-enables them with the same param.
        execInfo.atkStatus.ToggleAllEffects(false, execInfo.param);
        execInfo.hitChrList.ForEach(_cs => {
            _cs.ToggleAllEffects(false, execInfo.param);
        });
    }

    /// <summary>
    /// 「全てか無か富み名高きベルリンのレッドレイン」の暗転演出
    ///  SeqBattle._AllOrNothingRedRainOfBerlin_Anten
    /// </summary>
    System.Collections.IEnumerator _AllOrNothingRedRainOfBerlin_Anten(AllOrNothingRedRainOfBerlinInfo execInfo)
    {
        yield return new WaitForFixedUpdate();

        // Direction from the attacker toward the ring centre. If the attacker stands on the
        // centre, the normalised vector is zero, and it falls back to up so the angle and end
        // point are defined.
        Vector2 moveDir = (Vector2)(NIKU.RING_CENTER_POS3 - execInfo.atkPos).normalized;
        if (moveDir == Vector2.zero) {
            moveDir = Vector2.up;
        }
        float moveAngle = moveDir.GetAngleZ();
        Vector3 moveStart = execInfo.atkPos;
        // The dash always covers PHANTOM_JUMP_MOVE along that direction, wherever the attacker
        // starts.
        Vector2 moveEnd = (Vector2)moveStart + (moveDir * PHANTOM_JUMP_MOVE);

        execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.ATACK);
        execInfo.atkBall.SetOffsetRotZ(moveAngle + 90f); // アタックキャラのモデルは下向きのため 90° 回転させる

        // リング中心方向へ一気に移動
        var moveCo = StartCoroutine(Fade.FloatFade(_t => {
            execInfo.atkStatus.nowpos = NikuEase.Lerp(moveStart, (Vector3)moveEnd, _t, NikuEase.EASING.QuadOut);
        }, duration: 0.5f));

        yield return this.WaitForFixedSeconds(0.25f);

        // 一瞬画面を黒色で覆う
        execInfo.whiteOutEff.SetActive(true);
        // Fades the cover to opaque in 0.1 s. After 0.2 s the star is switched on and the cover
        // removed in the same step, so the star appears behind the black flash.
        execInfo.whiteOutEff.script.ChangeAlpha(1f, 0.1f);

        yield return this.WaitForFixedSeconds(0.2f);

        // 星形の判定を表示
        execInfo.skillEff.SetActive(true);
        execInfo.whiteOutEff.SetActive(false);

        // 移動完了を待つ
        yield return moveCo;

        // 影は移動完了したら消しておく
        StartCoroutine(execInfo.atkBall.ShadowScaleOut(0.1f, 0f, 0f, 0f, Easing.Linear));
        // 影消しているだけだと影付きのオフセット分しか動かないので隠す
        execInfo.atkBall.SetOffsetPos(Vector3.up * 1000f); // at shadow
        // 座標を初期位置に戻しておく
        execInfo.atkStatus.nowpos = execInfo.atkInitialPos;

        // Short pause before the slashes begin.
        yield return this.WaitForFixedSeconds(0.3f);
    }

    /// <summary>
    /// 「全てか無か富み名高きベルリンのレッドレイン」の星開く演出
    /// SeqBattle._AllOrNothingRedRainOfBerlin_OpenScreen
    /// </summary>
    System.Collections.IEnumerator _AllOrNothingRedRainOfBerlin_OpenScreen(AllOrNothingRedRainOfBerlinInfo execInfo)
    {
        yield return new WaitForFixedUpdate();

        // 表情が切り替わる
        execInfo.hitChrList.ForEach(_cs => {
            // Targets switch to the damage pattern with idle OFF; cleanup restores only the living
            // ones.
            _cs.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
            _cs.chrBall.ChgChrIdleOFF();
        });

        yield return this.WaitForFixedSeconds(0.3f);

        // ランダムに回転しながら星が開く
        var randAngle = NikuMath.GetRandFLogic(360f, 0f); // 360° までランダムに回転
        execInfo.skillEff.localRotation = Quaternion.AngleAxis((float)randAngle, Vector3.forward);
        // OpenScreen is started without waiting, so the sound and the damage pass happen as the
        // star begins to open.
        StartCoroutine(execInfo.skillEff.script.OpenScreen());
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_33);
        // 星に触った判定
        _AllOrNothingRedRainOfBerlin_SlashHit(execInfo);

        yield return this.WaitForFixedSeconds(0.5f);
    }

    /// <summary>
    /// 「全てか無か富み名高きベルリンのレッドレイン」の星に触っている判定
    ///  SeqBattle._AllOrNothingRedRainOfBerlin_SlashHit
    /// </summary>
    void _AllOrNothingRedRainOfBerlin_SlashHit(AllOrNothingRedRainOfBerlinInfo execInfo)
    {
        execInfo.hitChrList.ForEach(_cs => {
            // Each target's damage comes from GetSkillDmage and is then applied as a single LAST
            // hit. Each result is truncated to int before it is summed.
            var damage = (int)GetSkillDmage(_cs.chrid);
            execInfo.totalDamage += (int)BKUP_SP_UpdateDmage(_cs.chrid, execInfo.atkId, damage, _hitcnt: 1, _hitCntType: NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        });
    }

    /// <summary>
    /// 「全てか無か富み名高きベルリンのレッドレイン」のリングの中心へ戻っていく演出
    ///  SeqBattle._AllOrNothingRedRainOfBerlin_ReturnToRing
    /// </summary>
    System.Collections.IEnumerator _AllOrNothingRedRainOfBerlin_ReturnToRing(AllOrNothingRedRainOfBerlinInfo execInfo)
    {
        yield return new WaitForFixedUpdate();

        execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
        // Clears the rotation applied for the dash so the attacker lands upright.
        execInfo.atkBall.ClearOffsetRotZ();

        // The shadow grows back over 0.2 s while the ball descends from the 1000 offset over 0.3
        // s.
        StartCoroutine(execInfo.atkBall.ShadowScaleIn(0.2f, 0f, 0f, 0f, Easing.Linear));
        yield return Fade.FloatFade(_t => {
            execInfo.atkBall.SetOffsetPos(NikuEase.Lerp(Vector3.up * 1000f, Vector3.zero, _t, NikuEase.EASING.Linear)); // at shadow
        }, duration: 0.3f);
    }

    /// <summary>
    /// 「全てか無か富み名高きベルリンのレッドレイン」の後始末
    ///  SeqBattle._AllOrNothingRedRainOfBerlin_CleanUp
    /// </summary>
    void _AllOrNothingRedRainOfBerlin_CleanUp(AllOrNothingRedRainOfBerlinInfo execInfo)
    {
        // Execution resources are released before the characters are restored.
        execInfo.CleanExecutionInfo();
        execInfo.hitChrList.ForEach(_cs => {
            // Defeated targets keep their current state; only living ones get their effects, wait
            // pattern and idle motion back.
            if (_cs.isEnemyAlive) {
                _cs.ToggleAllEffects(true, execInfo.param);
                _cs.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
                _cs.chrBall.ChgChrIdleON();
            }
        });
        execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
        execInfo.atkBall.SetOffsetRotZ(0f);
        execInfo.atkStatus.ToggleAllEffects(true, execInfo.param);
    }

#endregion HouseOfFun_QueenOfLoveAndHateRMX

#region HouseOfFun_BloodUnitAsuraBuster
    /// <summary>
    /// 「鮮血の使徒アスラバスター」
    ///  SeqBattle.PhaseSP_BloodUnitAsuraBuster
    /// </summary>
    public void PhaseSP_BloodUnitAsuraBuster()
    {
        // Initialises with both the user id and the hit id and starts one-versus-one mode. Unlike
        // Red Rain, no phase is set before the coroutine starts.
        var execInfo = new BloodUnitAsuraBusterInfo();
        execInfo.Initialize(G_SklUseID, G_SklHitID);
        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VS1, true);
        StartCoroutine(_PhaseSP_BloodUnitAsuraBuster(execInfo));
    }
    System.Collections.IEnumerator _PhaseSP_BloodUnitAsuraBuster(BloodUnitAsuraBusterInfo execInfo)
    {
        // =============================================
        // 前準備
        _BloodUnitAsuraBuster_Preparation(execInfo);

        //==============================================
        // 一歩目
        yield return _BloodUnitAsuraBuster_FirstMove(execInfo);

        yield return this.WaitForFixedSeconds(0.2f);
        // ==============================================
        // 背景を表示する
        yield return _BloodUnitAsuraBuster_ShowBG(execInfo);

        // ==============================================
        // 相手キャラが攻撃キャラに釣られて背景内に引き込まれる
        yield return _BloodUnitAsuraBuster_EnterBG(execInfo);

        yield return this.WaitForFixedSeconds(0.2f);

        // ==============================================
        // 攻撃キャラ達が背景内で動き回る
        yield return StartToEndCutinCo();

        yield return this.WaitForFixedSeconds(0.2f);

        // ==============================================
        // 背景から退場する
        yield return _BloodUnitAsuraBuster_ExitBG(execInfo);

        // ==============================================
        // 背景を戻す
        yield return _BloodUnitAsuraBuster_RevertBG(execInfo);

        // ==============================================
        // リング外に落ちる
        yield return _BloodUnitAsuraBuster_Fall(execInfo);

        yield return this.WaitForFixedSeconds(1f);

        // ==============================================
        // 攻撃キャラの怒り状態演出を消す
        _BloodUnitAsuraBuster_ShowBodyEffect(execInfo, false);

        // Both characters jump home, but the receiver only if alive. Both balls are then waited
        // on.
        execInfo.atkBall.SetCommonJumpTurnTo(execInfo.atkInitialPos, 200f, 2.5f, 0f, 0);
        if (execInfo.rcvStatus.isEnemyAlive) {
            execInfo.rcvBall.SetCommonJumpTurnTo(execInfo.rcvInitialPos, 200f, 2.5f, 90f, 1);
        }
        yield return execInfo.atkBall.WaitForConfReady();
        yield return execInfo.rcvBall.WaitForConfReady();

        RingCamera.ZoomOUT(0.25f);
        yield return this.WaitForFixedSeconds(0.25f);

        // ==============================================
        // 衝撃波を作って相手キャラ達をぶっ飛ばす
        yield return _BloodUnitAsuraBuster_Stagger(execInfo);

        // Every enemy within shockWaveRadius of rcvPos, except the main receiver, gets the status
        // ailment if it is still alive.
        GetAllEnemyInRange(execInfo.rcvPos, execInfo.shockWaveRadius).ForEach(checkId => {
            if (checkId == execInfo.rcvId) {
                return;
            }
            // 巻き込まれた相手キャラに状態異常を付与する
            if (G_Ring.ChrList[checkId].isEnemyAlive) {
                SpAddStatus(checkId, _atkid: execInfo.atkId);
            }
        });
        // The main receiver's status damage joins totalDamage; the number shown for it is 0.
        execInfo.totalDamage += (int)ACTUAL_SP_UpdateDamageWithAddStatus(execInfo.rcvId, execInfo.atkId, 0, 0, _hitCntType: NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        SetHitDmagePos(execInfo.rcvId, execInfo.atkId, 0);

        // ==============================================
        // 被ダメ->K.O.判定
        yield return spMobAnaStart(execInfo.totalDamage);

        // ==============================================
        // 後始末
        _BloodUnitAsuraBuster_Finish(execInfo);

        // ==============================================
        // エンドフェイズへ移行する
        SetPhaseSts(PHASE_STS.TURNEND);
    }

    /// <summary>
    /// 「鮮血の使徒アスラバスター」の準備処理
    ///  SeqBattle._BloodUnitAsuraBuster_Preparation
    /// </summary>
    void _BloodUnitAsuraBuster_Preparation(BloodUnitAsuraBusterInfo execInfo)
    {
        // The weak-point result drives both the damage value and the hit effect used in EnterBG.
        execInfo.isWeakPoint = ChkHitWeak(execInfo.rcvId, execInfo.atkId, -1, false, false, true);
        execInfo.skillDmg = GetSkillDamageWeakCheck(execInfo.rcvId, execInfo.isWeakPoint);

        // Effects are hidden with a null parameter.
        execInfo.atkStatus.ToggleAllEffects(false, null);
        execInfo.rcvStatus.ToggleAllEffects(false, null);
    }

    /// <summary>
    /// 「鮮血の使徒アスラバスター」の怒り状態演出をONOFFする
    ///  SeqBattle._BloodUnitAsuraBuster_ShowBodyEffect
    /// </summary>
    void _BloodUnitAsuraBuster_ShowBodyEffect(BloodUnitAsuraBusterInfo execInfo, bool show)
    {
        // The body and the wrath face are switched in opposite directions: showing the wrath hides
        // the body, and hiding it brings the body back.
        if (show) {
            execInfo.atkBall.SetBodyDispOFF();
        } else {
            execInfo.atkBall.SetBodyDispON();
        }
        execInfo.skillEfc.script.ShowWrathFace(show);
    }

    /// <summary>
    /// 「鮮血の使徒アスラバスター」の一歩目
    ///  SeqBattle._BloodUnitAsuraBuster_FirstMove
    /// </summary>
    System.Collections.IEnumerator _BloodUnitAsuraBuster_FirstMove(BloodUnitAsuraBusterInfo execInfo)
    {
        Vector2 atkStartPos = execInfo.atkStatus.nowpos2;
        // End point one combined size from the receiver, on the side opposite DirectionModifier.
        // With modifier 1 and sizes 40 and 60, the attacker stops 100 to the left of the receiver;
        // with -1 it stops to the right.
        Vector2 atkEndPos = execInfo.rcvStatus.nowpos2 + (Vector2.left * (float)execInfo.DirectionModifier * (execInfo.atkSize + execInfo.rcvSize));
        // The zoom is 2 divided by the attacker's chrScale, so larger attackers get less zoom.
        RingCamera.ZoomINCHR(execInfo.rcvId, execInfo.atkId, 0.3f, 2f / execInfo.atkStatus.chrScale);

        // 攻撃キャラが前へ出る
        yield return Fade.FloatFade(_t => {
            var moveCenterPos = NikuEase.Lerp((Vector3)atkStartPos, (Vector3)atkEndPos, _t, NikuEase.EASING.QuadOut);
            execInfo.atkStatus.setNowPos(moveCenterPos);
        }, duration: 0.3f);

        yield return this.WaitForFixedSeconds(0.5f);

        // 攻撃キャラが反時計回りに回って溜めを作る
        yield return Fade.FloatFade(_t => {
            float angleZ = NikuEase.Lerp(0f, -45f, _t, NikuEase.EASING.QuadOut) * execInfo.DirectionModifier;
            execInfo.atkBall.SetOffsetRotZ(angleZ);
            // Rotates around the bottom of the body: at 0° the offset is down·s + up·s = 0, so
            // there is no jump when the rotation begins.
            Vector2 move = Vector2.down * execInfo.atkSize + Vector2.up.GetRotated(angleZ) * execInfo.atkSize;
            execInfo.atkBall.SetOffsetPos(move);
        }, duration: 0.2f);

        // The life-gauge damage animation is hidden before the receiver is flung away.
        execInfo.rcvLife.HideDamageAnime();

        // 溜めてる間に相手キャラがリング外まで吹っ飛んでいくのを同時に表現する
        StartCoroutine(execInfo.rcvBall.ShadowScaleOut(0.3f, 0f, 0f, 0f, Easing.QuadOut));
        yield return Fade.FloatFade(_t => {
            // 攻撃キャラが溜めている動き
            float angleZ = NikuEase.Lerp(-45f, 0f, _t, NikuEase.EASING.BackOut) * execInfo.DirectionModifier;
            execInfo.atkBall.SetOffsetRotZ(angleZ);
            Vector2 move = Vector2.down * execInfo.atkSize + Vector2.up.GetRotated(angleZ) * execInfo.atkSize;
            execInfo.atkBall.SetOffsetPos(move);

            // 相手キャラが杭打ちされた勢いで吹っ飛んでいく動き
            float transY = NikuEase.Lerp(0f, 1000f, _t, NikuEase.EASING.QuadOut); // at shadow
            execInfo.rcvBall.SetOffsetPos(Vector2.up * transY);
            float rotZ = NikuEase.Lerp(0f, 360f * 4, _t, NikuEase.EASING.Linear) * execInfo.DirectionModifier;
            execInfo.rcvBall.SetOffsetRotZ(rotZ);
        }, duration: 0.4f);

        yield return this.WaitForFixedSeconds(0.3f);

        // 地面を杭打ちする
        yield return Fade.FloatFade(_t => {
            // Squashes the body to 70% height and shifts it down by size × (1 − ySize) so the
            // bottom stays on the ground. With atkSize 40 and ySize 0.7, that is 12 down.
            float ySize = NikuEase.Lerp(1f, 0.7f, _t, NikuEase.EASING.QuadOut);
            execInfo.atkBall.SetBodyScale(new Vector2(1f, ySize));
            execInfo.atkBall.SetOffsetPos(Vector2.down * execInfo.atkSize * (1f - ySize));
        }, duration: 0.1f);
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_58);
        StartCoroutine(execInfo.atkBall.ShadowScaleOut(0.3f, 0f, 0f, 0f, Easing.QuadOut));

        // 杭打ちが戻される時に過剰にキャラが浮かぶ
        yield return Fade.FloatFade(_t => {
            // Multiplying t by 4 makes the scale part move four times faster than the rise below.
            float ySize = NikuEase.Lerp(0.7f, 1f, _t * 4f, NikuEase.EASING.QuadOut);
            execInfo.atkBall.SetBodyScale(new Vector2(1f, ySize));
            Vector2 moveDown = Vector2.down * execInfo.atkSize * (1f - ySize);

            // The attacker rises 1000 out of view; EnterBG brings it back in from the opposite
            // side.
            float moveY = NikuEase.Lerp(0f, 1000f,  _t, NikuEase.EASING.QuadOut);
            execInfo.atkBall.SetOffsetPos(moveDown + (Vector2.up * moveY));
        }, duration: 0.4f);
    }

    /// <summary>
    /// 「鮮血の使徒アスラバスター」の背景を表示する
    ///  SeqBattle._BloodUnitAsuraBuster_ShowBG
    /// </summary>
    System.Collections.IEnumerator _BloodUnitAsuraBuster_ShowBG(BloodUnitAsuraBusterInfo execInfo)
    {                
        // The background is initialised before activation. The ChangeBG callback zooms the camera
        // out almost instantly (0.01).
        execInfo.Background.script.Init();
        execInfo.Background.obj.SetActive(true);
        yield return execInfo.Background.script.ChangeBG(() => {
            RingCamera.ZoomOUT(0.01f);
        });
    }

    /// <summary>
    /// 「鮮血の使徒アスラバスター」の背景内に引き込まれる
    ///  SeqBattle._BloodUnitAsuraBuster_EnterBG
    /// </summary>
    System.Collections.IEnumerator _BloodUnitAsuraBuster_EnterBG(BloodUnitAsuraBusterInfo execInfo)
    {
        // Both characters are placed at the ring centre, the receiver one size above and the
        // attacker one size below.
        execInfo.rcvStatus.setNowPos(NIKU.RING_CENTER_POS2 + (Vector2.up * execInfo.rcvSize));
        execInfo.atkStatus.setNowPos(NIKU.RING_CENTER_POS2 + (Vector2.down * execInfo.atkSize));
        execInfo.rcvBall.ChgChrIdleOFF();
        execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);

        // The 5.5-turn spin runs for 1 s without being waited on, overlapping both 0.4 s entries
        // and the pause between them.
        StartCoroutine(Fade.FloatFade(_t => {
            // 相手キャラがくるくる回る
            float rotZ = NikuEase.Lerp(0f, 360f * 5.5f, _t, NikuEase.EASING.Linear) * execInfo.DirectionModifier;
            execInfo.rcvBall.SetOffsetRotZ(rotZ);
        }, duration: 1f));

        yield return Fade.FloatFade(_t => {
            // The receiver comes in from 1000 below, easing out, and the attacker follows with
            // ease-in.
            float moveY = NikuEase.Lerp(-1000f, 0f, _t, NikuEase.EASING.QuadOut);
            execInfo.rcvBall.SetOffsetPos(Vector2.up * moveY);
        }, duration: 0.4f);

        yield return this.WaitForFixedSeconds(0.2f);

        yield return Fade.FloatFade(_t => {
            float moveY = NikuEase.Lerp(-1000f, 0f, _t, NikuEase.EASING.QuadIn);
            execInfo.atkBall.SetOffsetPos(Vector2.up * moveY);
        }, duration: 0.4f);

        _SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, execInfo.rcvStatus.nowpos2, 0.5f, false, execInfo.isWeakPoint, execInfo.atkStatus);
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_29);
        // The entry hit applies skillDmg as 5 hits with the LAST type, and shows the result.
        var dmg = (int)BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, execInfo.skillDmg, _hitcnt: 5, _hitCntType: NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        SetHitDmagePos(execInfo.rcvId, execInfo.atkId, dmg);

        yield return this.WaitForFixedSeconds(0.3f);

        // The skill effect's show-up animation finishes before the sequence moves on.
        yield return execInfo.skillEfc.script.ShowUpAnim();
    }

#endregion HouseOfFun_BloodUnitAsuraBuster
}
