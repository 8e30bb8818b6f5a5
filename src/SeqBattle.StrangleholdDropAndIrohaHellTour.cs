/*
 * Runs two special-move sequences inside the battle flow: the hit steps of a stranglehold drop (a
 * slap hit and a throat hit) and the whole Iroha Hell Tour as a chain of coroutines.
 * PhaseSPIrohaHellTour builds one IrohaHellTourInfo from G_SklUseID and G_SklHitID, and every
 * stage reads and changes it: positions, balls, background, the stamp character and totalDamage.
 * Stages run strictly in turn: preparation, layer ordering, animation (throw, background swap, the
 * I, Ro and Ha hits, cut-in, return and fall), damage collection, spMobAnaStart, then cleanup and
 * TURNEND. SortFlag is turned off while the layers are ordered and is only turned back on in
 * cleanup.
 */
using System.Collections;
using UnityEngine;
using NORVIRIX;
using static NIKU_ENUMS;

public partial class SeqBattle : UIBase
{
    /// <summary>
    /// ストラングルホールドドロップの張り手ダメージ
    /// </summary>
    void StrangleholdDropDamageHarite(StrangleholdDropInfo _sklInfo)
    {
        // The slap plays its sound, shows the hit effect at the receiver, then applies hitDamage
        // with a hit-count argument of 1 marked LAST. Unlike the throat step, it passes two extra
        // 0.4f arguments to _SetSkillHitEffect.
        SoundManagerUI.Instance.PlaySE(SeId.SE_27);

        // 苦しいの時はデフォルトの当たりダメージを与えてやる
        _SetSkillHitEffect(
            _sklInfo.atkId,
            _sklInfo.rcvId,
            _sklInfo.rcvStatus.nowpos,
            0.25f,
            false,
            _sklInfo.hitWeak, 
            _sklInfo.atkStatus,
            0.4f,
            0.4f
        );
        // The returned damage is discarded, and this method places no damage number.
        this.BKUP_SP_UpdateDmage(
             _sklInfo.rcvId,
            _sklInfo.atkId,
            _sklInfo.hitDamage,
             1,
            HIT_COUNT_TYPE.LAST
        );
    }

    /// <summary>
    /// ストラングルホールドドロップの喉輪ダメージ
    /// </summary>
    void StrangleholdDropDamageNodowa(StrangleholdDropInfo _sklInfo)
    {
        // The order is sound, stage shake, shock wave, hit effect, crack gimmick, onomatopoeia,
        // area check, then main damage and the number shown.
        SoundManagerUI.Instance.PlaySE(SeId.SE_28);

        // 苦しいのときはステージをちょっと震わせる
        G_BoundEffect.SetBoundEx(50, 0.2f, false, 15, false);
        // Uses the same shockWaveRadius as the area hit check below, so the effect matches the
        // area that takes damage.
        ShowCommonShockWaveEffect(_sklInfo, _sklInfo.rcvStatus.nowpos, _sklInfo.shockWaveRadius, null, true);

        // 苦しいの時はデフォルトの当たりダメージを与えてやる
        _SetSkillHitEffect(
            _sklInfo.atkId,
            _sklInfo.rcvId,
            _sklInfo.rcvStatus.nowpos,
            0.25f,
            false,
            _sklInfo.hitWeak, 
            _sklInfo.atkStatus
        );

        // ひび割れ
        GimicManager.Instance.SetGimicPrefab(
            _sklInfo.rcvStatus.nowpos.x,
            _sklInfo.rcvStatus.nowpos.y,
            GimicManager.GIMIC_OBJ_ID.CRACK
        );

        // The onomatopoeia is anchored on the attacker's id, not on the receiver.
        _StartSkillOnomatopoeia(
            _sklInfo.atkId,
            30f,
            50f
        );

        // Checks the area around the receiver before the main hit is applied, so characters inside
        // the radius are hurt first.
        this.ShockWaveHitCheckAndDamageWithAddStatusVs1(
            _sklInfo,
            _sklInfo.rcvStatus.nowpos,
            _sklInfo.shockWaveRadius,
            3,
            false
        );

        // totalDamage is overwritten, not added to, with the int-truncated result of applying
        // hitDamage with a hit-count argument of 14.
        _sklInfo.totalDamage = (int)ACTUAL_SP_UpdateDamageWithAddStatus(
            _sklInfo.rcvId,
            _sklInfo.atkId,
            _sklInfo.hitDamage,
            14,
            HIT_COUNT_TYPE.LAST
        );

        // The number shown is totalDamage minus firstDamage. For example, if totalDamage is 900
        // and firstDamage is 300, this hit displays 600.
        this.SetHitDmagePos(_sklInfo.rcvId, _sklInfo.atkId, _sklInfo.totalDamage - _sklInfo.firstDamage, false, false, true);

        // ダウン死判定
        if (this.isDownDead(_sklInfo.rcvId))
        {
            // The SP_DOWNED flag is set only when isDownDead reports the receiver as down-dead
            // after this hit.
            _sklInfo.rcvStatus.setStatusFlag(STATUS_FLAG.SP_DOWNED);
        }

        if (!this.isChrAlive(_sklInfo.rcvId))
        {
            // Life is checked after the damage above, so the throat object hides as soon as this
            // hit leaves the receiver not alive.
            _sklInfo.nodowaObject.SetActive(false);
        }
    }

    /// <summary>
    ///  PhaseSPIrohaHellTour エントリ
    /// </summary>
    public void PhaseSPIrohaHellTour()
    {
        // Returns at once; the sequence runs as a coroutine on this component, and the phase only
        // moves on when that coroutine sets TURNEND.
        StartCoroutine(_PhaseSPIrohaHellTour());
    }

    /// <summary>
    ///  イロハ地獄巡りの実体
    /// </summary>
    /// <returns></returns>
    IEnumerator _PhaseSPIrohaHellTour()
    {
        // 諸々初期化
        var execInfo = new IrohaHellTourInfo();
        // G_SklUseID becomes the attacker and G_SklHitID the receiver for every stage that
        // follows.
        execInfo.Initialize(G_SklUseID, G_SklHitID);

        // 与ダメ初期化
        execInfo.isWeakHit = ChkHitWeak(G_SklHitID, G_SklUseID);
        // skillDamage is worked out once here and reused unchanged by the I, Ro, Ha and fall hits.
        execInfo.skillDamage = GetSkillDamageWeakCheck(G_SklHitID, execInfo.isWeakHit);

        // LAYER準備
        IrohaHellTour_Preparation(execInfo);

        // LAYER
        yield return StartCoroutine(IrohaHellTour_OrderLayer(execInfo));

        // アニメ部分
        yield return StartCoroutine(IrohaHellTour_Animation(execInfo));

        // ダメージを持ってくる
        var dmg = (int)ACTUAL_SP_UpdateDamageWithAddStatus(execInfo.rcvId, G_SklUseID, 0, 0, HIT_COUNT_TYPE.LAST);
        // A final update with zero damage and a zero count collects the remaining damage. In this
        // file totalDamage grows only here and in IrohaHellTour_DealAreaDamage.
        execInfo.totalDamage += dmg;
        // Places the receiver's damage display with a value of 0.
        this.SetHitDmagePos(execInfo.rcvId, execInfo.atkId, 0, false, false, true);

        // 後片付け作業
        yield return StartCoroutine(spMobAnaStart(execInfo.totalDamage));

        // Runs only after spMobAnaStart has finished with the summed totalDamage.
        IrohaHellTour_Cleanup(execInfo);

        // The turn ends only once every stage above has completed, so a stage that never finishes
        // stops the turn from advancing.
        SetPhaseSts(PHASE_STS.TURNEND);
    }

    /// <summary>
    /// 前準備
    /// </summary>
    void IrohaHellTour_Preparation(IrohaHellTourInfo execInfo)
    {
        // Turns off the attacker's back fire before the SP mode starts.
        execInfo.atkBall.BackFireOFF();

        // Starts SP in MODE1VSALL before any effects are hidden.
        StartSP(SP_STARTMODE.MODE1VSALL);

        // Hides the default SP effect, then the jump effects of the attacker and receiver.
        _DispSpChrEffectDefault(false);
        _DispSpChrEffectJump(false, execInfo.atkId, execInfo.rcvId);

        // Both combatants' life gauges are hidden; HideLifeGaugeIfMyClientEnemy decides per client
        // whether anything is hidden.
        execInfo.atkStatus.HideLifeGaugeIfMyClientEnemy();
        execInfo.rcvStatus.HideLifeGaugeIfMyClientEnemy();
    }

    /// <summary>
    /// 対象を手前にオーバーレイで並べるやつ
    /// </summary>
    IEnumerator IrohaHellTour_OrderLayer(IrohaHellTourInfo execInfo, bool showOther = false)
    {
        // Turns off automatic sorting so the fixed priorities set below stay in place.
        // IrohaHellTour_Cleanup sets it back to true.
        SortFlag = false;

        // The priorities are written only after the end of the current frame.
        yield return YieldInstructionCache.WaitForEndOfFrame;

        // Layer order is receiver 610, attacker 600, other targets 500, so the receiver is always
        // drawn on top.
        execInfo.atkBall.SetPriority(600);
        // Only characters for which isTargetChr is true are changed; all others keep their
        // priority.
        G_Ring.ChrList.ForEach(chr =>
        {
            if (chr.isTargetChr())
            {
                if (chr.chrid != execInfo.rcvId)
                {
                    chr.chrBall.SetPriority(500);
                    // At the start the bystanders' detail and gauges are hidden.
                    // IrohaHellTour_RevertBG calls this again with true to show them once more.
                    if (showOther == false)
                    {
                        chr.clrStatusFlag(STATUS_FLAG.SHOW_DETAIL);
                        chr.HideLifeGaugeIfMyClientEnemy();
                    }
                    else
                    {
                        chr.setStatusFlag(STATUS_FLAG.SHOW_DETAIL);
                        chr.ShowLifeGaugeIfMyClientEnemy();
                    }
                    // The bystander's jump effect follows the same show or hide choice.
                    _DispSpChrEffectJump(showOther, chr.chrid);
                } else {
                    chr.chrBall.SetPriority(610);
                }
            }
        });
    }

    /// <summary>
    /// メインのアニメーション部分
    /// </summary>
    IEnumerator IrohaHellTour_Animation(IrohaHellTourInfo execInfo)
    {
        // お互い近寄って準備をする
        yield return this.WaitForFixedSeconds(0.1f);
        // Each stage is awaited before the next starts, because later stages depend on positions
        // and background state left by earlier ones.
        yield return StartCoroutine(IrohaHellTour_ThrowEnemy(execInfo));

        // くり抜いたエリアに来たよってやつの前段切り替え
        yield return StartCoroutine(IrohaHellTour_ChangeBG(execInfo));

        /* MAIN処理 */
        yield return StartCoroutine(IrohaHellTour_I(execInfo));
        yield return StartCoroutine(IrohaHellTour_Ro(execInfo));
        yield return StartCoroutine(IrohaHellTour_Ha(execInfo));

        yield return this.WaitForFixedSeconds(0.1f);
        // A 0.1 s pause on each side of the cut-in, which is awaited in full.
        yield return StartCoroutine(StartToEndCutinCo());        // カットイン演出
        yield return this.WaitForFixedSeconds(0.1f);

        // くり抜いたエリアから戻ったよってやつの準備段階その1
        yield return StartCoroutine(IrohaHellTour_FallOutOfBG(execInfo));

        // くり抜いたエリアから戻ったよってやつの回帰部分
        yield return StartCoroutine(IrohaHellTour_RevertBG(execInfo));

        // くり抜いたエリアから戻ったよってやつの落下演出部分
        yield return StartCoroutine(IrohaHellTour_Fall(execInfo));

        // 帰宅演出
        yield return StartCoroutine(IrohaHellTour_Resolve(execInfo));
    }

    /// <summary>
    /// 投げ飛ばして疑似空間に入れる部分
    /// </summary>
    IEnumerator IrohaHellTour_ThrowEnemy(IrohaHellTourInfo execInfo)
    {
        // ZoomIN
        RingCamera.ZoomINCHR(execInfo.rcvId, execInfo.atkId, 0.25f);
        // Waits out the same 0.25 s used for the zoom.
        yield return this.WaitForFixedSeconds(0.25f);

        /* 相対位置をもとに飛ぶ方向を指定する */
        Vector2 atkPos = execInfo.atkStatus.nowpos2;
        Vector2 rcvPos = execInfo.rcvStatus.nowpos2;

        // directionMod is +1 when the receiver is left of the attacker, otherwise -1. For example,
        // attacker x 100 and receiver x 40 give +1, so the attacker tilts to +45 degrees.
        var directionMod = rcvPos.x < atkPos.x ? 1 : -1;

        /* Prepare */
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((t) =>
        {
            // The attacker leans from 0 to 45 degrees in the throw direction over 0.3 s.
            var angle = NikuEase.Lerp(0f, 45f * directionMod, t, NikuEase.EASING.QuadOut);
            execInfo.atkBall.SetOffsetRotZ(angle);
        }, 0.3f));

        /* Shot Prepare */
        execInfo.rcvLife.HideDamageAnime();
        // The receiver's shadow shrinks alongside the lift and is not awaited.
        StartCoroutine(execInfo.rcvBall.ShadowScaleOut(KUMO_SPD_WAIT, 0f, 0f, 0f));
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((t) =>
        {
            // The rotations are driven by t*2, twice the progress given to the height lerp, while
            // the receiver's height uses plain t.
            var ratX = NikuEase.Lerp(45f * directionMod, 0f, t * 2f, NikuEase.EASING.BackOut);
            execInfo.atkBall.SetOffsetRotZ(ratX);

            /* Npchrに抵抗の意思なし */
            var ratXX = NikuEase.Lerp(0f, KUMO_ROT_DOWNPC * directionMod, t * 2f, NikuEase.EASING.QuadOut);
            execInfo.rcvBall.SetOffsetRotZ(ratXX);
            // Lifts the receiver 1000 units straight up as an offset, so its status position stays
            // unchanged.
            var height = NikuEase.Lerp(0f, 1000f, t, NikuEase.EASING.QuadOut);
            execInfo.rcvBall.SetOffsetPos(Vector2.up * height);
        }, KUMO_SPD_WAIT));

        yield return this.WaitForFixedSeconds(0.2f);
        // The attacker then leaves the screen via the shared offset jump, which is awaited here.
        yield return this.CommonOffsetJumpOutOfScreen(execInfo.atkStatus);
    }

    /// <summary>
    /// くり抜いたエリアに来たよってやつの前段切り替え
    /// </summary>
    IEnumerator IrohaHellTour_ChangeBG(IrohaHellTourInfo execInfo)
    {
        // The background object must be active before ChangeBG runs; its callback zooms the camera
        // out over 0.01 s.
        execInfo.Background.SetActive(true);
        yield return execInfo.Background.script.ChangeBG(() =>
        {
            RingCamera.ZoomOUT(0.01f);
        });
    }

    /// <summary>
    /// イロハ地獄巡り「イ」の段
    /// </summary>
    IEnumerator IrohaHellTour_I(IrohaHellTourInfo execInfo)
    {
        /* くり抜いたエリアの移動開始 */
        execInfo.rcvStatus.setNowPos(NIKU.RING_CENTER_POS3);

        // Status (setNowPos) and visual (SetPos) positions are updated together so game logic and
        // display agree.
        execInfo.rcvBall.SetPos(NIKU.RING_CENTER_POS3);

        // The attacker is placed below the ring center by its own height plus half the receiver's
        // height. For example, heights of 100 and 80 give 140 units below.
        var atkPos =
            NIKU.RING_CENTER_POS3 + Vector3.down * (
                execInfo.atkStatus.sizeH + execInfo.rcvStatus.sizeH / 2f
        );

        execInfo.atkStatus.setNowPos(atkPos);
        execInfo.atkBall.SetPos(atkPos);

        // The receiver drops in from 1000 below its spot with BackOut while rotating to
        // KUMO_ROT_DOWNPC.
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((t) =>
        {
            var ratX =
                NikuEase.Lerp(0f, KUMO_ROT_DOWNPC, t, NikuEase.EASING.Linear);
            execInfo.rcvBall.SetOffsetRotZ(ratX);
            var height = NikuEase.Lerp(-1000f, 0f, t, NikuEase.EASING.BackOut);
            execInfo.rcvBall.SetOffsetPos(Vector2.up * height);
        },  0.4f));

        // The receiver's offset rotation restarts at 0 and turns -405 degrees (a full turn plus
        // 45) while the attacker rises from 1000 below.
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((t) =>
        {
            var ratX = NikuEase.Lerp(0f, -405f, t, NikuEase.EASING.Linear);
            execInfo.rcvBall.SetOffsetRotZ(ratX);
            var height = NikuEase.Lerp(-1000f, 0f, t, NikuEase.EASING.QuadOut);
            execInfo.atkBall.SetOffsetPos(Vector2.up * height);
        },  0.45f));

        // The hit comes after both moves: shake, effect at the receiver, then sound.
        G_BoundEffect.SetBoundEx(50, 0.005f, true, 5);
        _SetSkillHitEffect(
            execInfo.atkId,
            execInfo.rcvId,
            execInfo.rcvStatus.nowpos2,
            0.25f,
            false,
            execInfo.isWeakHit, 
            execInfo.atkStatus
        );
        SoundManagerUI.Instance.PlaySE(SeId.SE_29);

        execInfo.rcvBall.ChgChrIdleOFF();
        execInfo.rcvStatus.SetCharaPat(DISPPAT.DMAGE);
        // Applies skillDamage with a hit-count argument of 4; the returned value is cast to int
        // for the damage number.
        var iDmg = this.BKUP_SP_UpdateDmage(
            execInfo.rcvId,
            execInfo.atkId,
            execInfo.skillDamage,
            4,
            HIT_COUNT_TYPE.LAST
        );
        this.SetHitDmagePos(execInfo.rcvId, execInfo.atkId, (int)iDmg);

        // Called again after the damage is applied.
        execInfo.rcvBall.ChgChrIdleOFF();

        /* Visual */
        StartCoroutine(execInfo.Background.script.DramaticPause());

        // Stamp character index 0 belongs to this stage; Ro uses 1 and Ha uses 2.
        execInfo.Character.script.Init(0);
        execInfo.Character.localPosition = NIKU.RING_CENTER_POS3;
        execInfo.Character.SetActive(true);
        // The stamp is awaited, and only then comes the stronger shake (100) and a 0.5 s hold.
        yield return StartCoroutine(execInfo.Character.script.Stamp(0.2f, PB_1ST_JUMP_HEIGHT, 1f));
        G_BoundEffect.SetBoundEx(100, 0.01f, true, 5);
        yield return this.WaitForFixedSeconds(0.5f);
        // Dissolve is not awaited; it runs while the awaited DramaticResume plays, which was
        // started by the unawaited DramaticPause above.
        StartCoroutine(execInfo.Character.script.Dissolve(0.1f));
        yield return StartCoroutine(execInfo.Background.script.DramaticResume());
    }

    /// <summary>
    /// イロハ地獄巡り「ロ」の段
    /// </summary>
    IEnumerator IrohaHellTour_Ro(IrohaHellTourInfo execInfo)
    {
        // Orientation
        var atkSize = execInfo.atkStatus.sizeH;
        var rcvSize = execInfo.rcvStatus.sizeH;
        // minSize, the smaller of the two heights, sets the distance from the center used for both
        // diagonal positions.
        var minSize = Mathf.Min(atkSize, rcvSize);

        /* ポジショニング */
        Vector3 rcvStartPos = NIKU.RING_CENTER_POS3;
        execInfo.rcvStatus.setNowPos(NIKU.RING_CENTER_POS3);
        execInfo.rcvBall.SetPos(NIKU.RING_CENTER_POS3);
        Vector3 atkPos =
            NIKU.RING_CENTER_POS3 + Vector3.down * (
                execInfo.atkStatus.sizeH + execInfo.rcvStatus.sizeH / 2f
            );
        execInfo.atkStatus.setNowPos(atkPos);
        execInfo.atkBall.SetPos(atkPos);

        // The attacker's target is the right vector rotated by -45 degrees with GetZRotated,
        // scaled by minSize from the center.
        var atkEndPos = NIKU.RING_CENTER_POS3 + (Vector3.right.GetZRotated(-45f) * minSize);
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((t) =>
        {
            var ratX =
                NikuEase.Lerp(0f, -45f, t, NikuEase.EASING.Linear);
            execInfo.atkBall.SetOffsetRotZ(ratX);

            Vector3 npos = NikuEase.Lerp(atkPos, atkEndPos, t, NikuEase.EASING.BackOut);
            execInfo.atkStatus.setNowPos(npos);
            execInfo.atkBall.SetPos(npos);
        },  0.2f));

        // The receiver goes to the mirrored point using the rotated left vector, ending on the
        // opposite side of the center from the attacker.
        var rcvEndPos = NIKU.RING_CENTER_POS3 + (Vector3.left.GetZRotated(-45f) * minSize);
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((t) =>
        {
            var ratX =
                NikuEase.Lerp(0f, 45f, t, NikuEase.EASING.QuadOut);
            // Head and body bend in opposite directions, mirrored between attacker and receiver,
            // reaching 45 degrees.
            execInfo.atkBall.SetHeadOnlyAngle(ratX);
            execInfo.atkBall.SetBodyOnlyAngle(-ratX);
            execInfo.rcvBall.SetHeadOnlyAngle(-ratX);
            execInfo.rcvBall.SetBodyOnlyAngle(ratX);

            // The receiver moves from the ring center, where it was just placed, to its diagonal
            // spot.
            Vector3 npos = NikuEase.Lerp(rcvStartPos, rcvEndPos, t, NikuEase.EASING.BackOut);
            execInfo.rcvStatus.setNowPos(npos);
            execInfo.rcvBall.SetPos(npos);
        },  0.2f));


        G_BoundEffect.SetBoundEx(50, 0.005f, true, 5);
        _SetSkillHitEffect(
            execInfo.atkId,
            execInfo.rcvId,
            execInfo.rcvStatus.nowpos2,
            0.25f,
            false,
            execInfo.isWeakHit, 
            execInfo.atkStatus
        );
        SoundManagerUI.Instance.PlaySE(SeId.SE_29);

        execInfo.rcvBall.ChgChrIdleOFF();
        execInfo.rcvStatus.SetCharaPat(DISPPAT.DMAGE);
        // Same damage step as I: skillDamage with a hit-count argument of 4 and the int result
        // displayed.
        var iDmg = this.BKUP_SP_UpdateDmage(
            execInfo.rcvId,
            execInfo.atkId,
            execInfo.skillDamage,
            4,
            HIT_COUNT_TYPE.LAST
        );
        this.SetHitDmagePos(execInfo.rcvId, execInfo.atkId, (int)iDmg);
        execInfo.rcvBall.ChgChrIdleOFF();

        /* Visual */
        StartCoroutine(execInfo.Background.script.DramaticPause());

        // Index 1 selects this stage's stamp character, again placed at the ring center.
        execInfo.Character.script.Init(1);
        execInfo.Character.localPosition = NIKU.RING_CENTER_POS3;
        execInfo.Character.SetActive(true);
        yield return StartCoroutine(execInfo.Character.script.Stamp(0.2f, PB_1ST_JUMP_HEIGHT, 1f));
        G_BoundEffect.SetBoundEx(100, 0.01f, true, 5);
        yield return this.WaitForFixedSeconds(0.5f);
        StartCoroutine(execInfo.Character.script.Dissolve(0.1f));
        yield return StartCoroutine(execInfo.Background.script.DramaticResume());
    }

    /// <summary>
    /// イロハ地獄巡り「ハ」の段
    /// </summary>
    IEnumerator IrohaHellTour_Ha(IrohaHellTourInfo execInfo)
    {
        // Orientation
        var atkSize = execInfo.atkStatus.sizeH;
        var rcvSize = execInfo.rcvStatus.sizeH;
        var minSize = Mathf.Min(atkSize, rcvSize);

        /* ポジショニング */
        var atkStartPos = NIKU.RING_CENTER_POS3 + (Vector3.right.GetZRotated(-45f) * minSize);
        // The attacker moves from the diagonal point at minSize to the same diagonal at half that
        // distance, closing on the center.
        var atkEndPos = NIKU.RING_CENTER_POS3 + (Vector3.right.GetZRotated(-45f) * minSize / 2f);
        var rcvStartPos = NIKU.RING_CENTER_POS3 + (Vector3.left.GetZRotated(-45f) * minSize);
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((t) =>
        {
            // Undoes the 45-degree head and body bend left by Ro while the attacker moves in.
            var ratX =
                NikuEase.Lerp(45f, 0f, t, NikuEase.EASING.QuadOut);
            execInfo.atkBall.SetHeadOnlyAngle(ratX);
            execInfo.atkBall.SetBodyOnlyAngle(-ratX);

            Vector3 nAtkPos = NikuEase.Lerp(atkStartPos, atkEndPos, t, NikuEase.EASING.BackOut);
            execInfo.atkStatus.setNowPos(nAtkPos);
            execInfo.atkBall.SetPos(nAtkPos);
        },  0.2f));

        yield return this.WaitForFixedSeconds(0.1f);
        // Switches the attacker to the attack pattern before the swing.
        execInfo.atkStatus.SetCharaPat(DISPPAT.ATACK);
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((t) =>
        {
            // ratX sweeps from -45 to KMO_TURN_ROT and drives both the orbit angle and the
            // rotation offsets.
            var ratX =
                NikuEase.Lerp(-45f, KMO_TURN_ROT, t, NikuEase.EASING.QuadOut);
            execInfo.rcvBall.SetOffsetRotZ(ratX);
            // The attacker's rotation is the receiver's plus 180 degrees, so they keep facing each
            // other through the turn.
            execInfo.atkBall.SetOffsetRotZ(	180f + ratX);

            execInfo.rcvBall.SetBodyOnlyAngle(45f);

            // The receiver orbits at radius minSize on the left vector and the attacker at
            // minSize/2 on the right vector, both rotated by ratX, which keeps them on one line
            // through the center.
            Vector3 nRcvPos = NIKU.RING_CENTER_POS3 + (Vector3.left.GetZRotated(ratX) * minSize);
            execInfo.rcvStatus.setNowPos(nRcvPos);
            execInfo.rcvBall.SetPos(nRcvPos);

            Vector3 nAtkPos = NIKU.RING_CENTER_POS3 + (Vector3.right.GetZRotated(ratX) * minSize / 2f);
            execInfo.atkStatus.setNowPos(nAtkPos);
            execInfo.atkBall.SetPos(nAtkPos);
        },  0.4f));


        G_BoundEffect.SetBoundEx(50, 0.005f, true, 5);
        _SetSkillHitEffect(
            execInfo.atkId,
            execInfo.rcvId,
            execInfo.rcvStatus.nowpos2,
            0.25f,
            false,
            execInfo.isWeakHit, 
            execInfo.atkStatus
        );
        SoundManagerUI.Instance.PlaySE(SeId.SE_29);

        execInfo.rcvBall.ChgChrIdleOFF();
        execInfo.rcvStatus.SetCharaPat(DISPPAT.DMAGE);
        // The receiver's body angle is set to 45 again after the damage pattern is applied.
        execInfo.rcvBall.SetBodyOnlyAngle(45f);
        var iDmg = this.BKUP_SP_UpdateDmage(
            execInfo.rcvId,
            execInfo.atkId,
            execInfo.skillDamage,
            4,
            HIT_COUNT_TYPE.LAST
        );
        this.SetHitDmagePos(execInfo.rcvId, execInfo.atkId, (int)iDmg);
        execInfo.rcvBall.ChgChrIdleOFF();

        /* Visual */
        StartCoroutine(execInfo.Background.script.DramaticPause());

        execInfo.Character.script.Init(2);
        execInfo.Character.localPosition = execInfo.rcvStatus.nowpos;
        execInfo.Character.SetActive(true);
        yield return StartCoroutine(execInfo.Character.script.Stamp(0.2f, PB_1ST_JUMP_HEIGHT, 1f));
        G_BoundEffect.SetBoundEx(100, 0.01f, true, 5);
        yield return this.WaitForFixedSeconds(0.5f);
        StartCoroutine(execInfo.Character.script.Dissolve(0.1f));
        yield return StartCoroutine(execInfo.Background.script.DramaticResume());
    }

    /// <summary>
    /// くりぬいてた背景から戻るやーつの前準備
    /// </summary>
    IEnumerator IrohaHellTour_FallOutOfBG(IrohaHellTourInfo execInfo)
    {
        // Hides the receiver's damage animation before both characters fall away.
        execInfo.rcvLife.HideDamageAnime();
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((t) =>
        {
            // Both balls sink 1000 units with QuadIn, speeding up as they leave the cut-out area.
            var height = NikuEase.Lerp(0f, 1000f, t, NikuEase.EASING.QuadIn);
            execInfo.atkBall.SetOffsetPos(Vector2.down * height);
            execInfo.rcvBall.SetOffsetPos(Vector2.down * height);
        },  KUMO_SPD_WAIT));
    }

    /// <summary>
    /// くりぬいた地面を戻すやーつの実体
    /// </summary>
    IEnumerator IrohaHellTour_RevertBG(IrohaHellTourInfo execInfo)
    {
        // The background change back is awaited before the object is deactivated.
        yield return execInfo.Background.script.RevertBG();
        execInfo.Background.SetActive(false);
        // Layer ordering is run again with showOther true, without waiting, so bystanders' detail
        // and gauges return during the fall.
        StartCoroutine(IrohaHellTour_OrderLayer(execInfo, true));
    }

    /// <summary>
    /// おちるやーつ
    /// </summary>
    IEnumerator IrohaHellTour_Fall(IrohaHellTourInfo execInfo)
    {
        var atkSize = execInfo.atkStatus.sizeH;
        var rcvSize = execInfo.rcvStatus.sizeH;
        var minSize = Mathf.Min(atkSize, rcvSize);

        // The receiver goes back to rcvInitialPos, and the attacker is placed minSize directly
        // below it; only status positions are set here.
        Vector2 rcvPos = execInfo.rcvInitialPos;
        execInfo.rcvStatus.setNowPos(rcvPos);
        Vector2 atkPos = rcvPos + Vector2.down * minSize;
        execInfo.atkStatus.setNowPos(atkPos);

        // Waits until the end of the frame before zooming in on the pair.
        yield return YieldInstructionCache.WaitForEndOfFrame;

        RingCamera.ZoomINCHR(execInfo.rcvId, execInfo.atkId, 0.25f);
        // Both balls start 900 units above their spots and drop to zero offset with QuadIn over
        // 0.6 s.
        var startOffsetPos = Vector2.up * 900f;

        // Shadows grow back alongside the drop and are not awaited.
        StartCoroutine(execInfo.atkBall.ShadowScaleIn(0.3f, 0f, 0f, 0f));
        StartCoroutine(execInfo.rcvBall.ShadowScaleIn(0.3f, 0f, 0f, 0f));
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((t) =>
        {
            Vector2 pos = NikuEase.Lerp(startOffsetPos, Vector2.zero, t, NikuEase.EASING.QuadIn);
            execInfo.atkBall.SetOffsetPos(pos);
            execInfo.rcvBall.SetOffsetPos(pos);
        }, 0.6f));

        execInfo.rcvStatus.SetCharaPat(DISPPAT.DMAGE);
        SetBoundEffect(150, 0.5f);
        // The shock wave radius is skillScale*70*0.7, the same formula as the area damage
        // threshold. A skillScale of 1 gives 49.
        ShowCommonShockWaveEffect(execInfo, rcvPos, execInfo.skillScale * 70 * 0.7f);
        GimicManager.Instance.SetGimicPrefab(
            execInfo.rcvStatus.nowpos.x,
            execInfo.rcvStatus.nowpos.y,
            GimicManager.GIMIC_OBJ_ID.CRACK
        );
        // Bystanders are damaged before the hit stop and before the receiver's own fall damage.
        IrohaHellTour_DealAreaDamage(execInfo);
        HitStop.Instance.SetHitStop(execInfo.atkId, HITTYPE.SKILL);
        // The attacker status comes from G_Ring.ChrList by atkId here, not from
        // execInfo.atkStatus.
        _SetSkillHitEffect(
            execInfo.atkId,
            execInfo.rcvId,
            execInfo.rcvStatus.nowpos2,
            0.5f,
            false,
            execInfo.isWeakHit,
            G_Ring.ChrList[execInfo.atkId]
        );

        SoundManagerUI.Instance.PlaySE(SeId.SE_28);

        // The onomatopoeia is anchored on G_Ring.G_PhaseID.
        _StartSkillOnomatopoeia(G_Ring.G_PhaseID, 30f, 50f);
        // Fall damage reuses skillDamage with a hit-count argument of 12.
        var fallDamage = BKUP_SP_UpdateDmage(
            execInfo.rcvId,
            execInfo.atkId,
            execInfo.skillDamage,
            12,
            HIT_COUNT_TYPE.LAST
        );
        this.SetHitDmagePos(execInfo.rcvId, execInfo.atkId, (int)fallDamage);

        // A short hold after impact before IrohaHellTour_Resolve starts.
        yield return this.WaitForFixedSeconds(0.2f);
    }

    /// <summary>
    /// 落ちた部分に他のNPCchrがいたら軽くダメージを与える
    /// </summary>
    void IrohaHellTour_DealAreaDamage(IrohaHellTourInfo execInfo)
    {
        // The landing point is the receiver's position after the fall.
        var location = execInfo.rcvStatus.nowpos2;
        // Scans fixed slots 0 to 19 of ChrList and skips the attacker, the receiver and any
        // non-target character.
        for (var i = 0; i < 20; ++i)
        {
            // あたらない
            if (i == execInfo.atkId)   continue;
            if (i == execInfo.rcvId)   continue;

            ChrStatus targetStts = G_Ring.ChrList[i];
            if (!targetStts.isTargetChr())
            {
                continue;
            }

            var distance = Vector2.Distance(targetStts.nowpos, location);
            // Compares center distance minus the target's height against the radius. For example,
            // distance 120 with sizeH 80 leaves 40, which is within 49 when skillScale is 1.
            if (distance - targetStts.sizeH <= execInfo.skillScale * 70 * 0.7f)
            {
                SetCharaPat(i, DISPPAT.DMAGE);
                targetStts.chrBall.SetKnockBack();
                SoundManagerUI.Instance.PlaySE(SeId.SE_29);
                _SetSkillHitEffect(
                    execInfo.atkId,
                    i,
                    targetStts.nowpos2,
                    0.25f,
                    false,
                    false, 
                    execInfo.atkStatus
                );

                // Each bystander's damage comes from GetSkillDmage for that character, applied
                // with G_SklUseID as the source and a hit-count argument of 5.
                var dmg = (int)ACTUAL_SP_UpdateDamageWithAddStatus(
                    i,
                    G_SklUseID,
                    (int)GetSkillDmage(i),
                    5,
                    HIT_COUNT_TYPE.LAST
                );
                // Area damage adds to totalDamage, which later feeds spMobAnaStart.
                execInfo.totalDamage += dmg;

                // 500 plus the slot index gives each hit bystander its own priority above the
                // plain 500 layer.
                targetStts.chrBall.SetPriority(500 + i);
                this.SetHitDmagePos(i, execInfo.atkId, (int)dmg);
            }
        }
    }

    /// <summary>
    /// 攻撃終了部分
    /// </summary>
    IEnumerator IrohaHellTour_Resolve(IrohaHellTourInfo execInfo)
    {
        var rcvPos = execInfo.rcvStatus.nowpos2;
        // Straightens the receiver's head and body over 0.1 s without waiting.
        StartCoroutine(NORVIRIX.Fade.FloatFade((t) =>
        {
            var ratX =
                NikuEase.Lerp(45f, 0f, t, NikuEase.EASING.QuadOut);
            execInfo.rcvBall.SetHeadOnlyAngle(-ratX);
            execInfo.rcvBall.SetBodyOnlyAngle(ratX);
        }, 0.1f));

        // 攻撃側が相手の横へ戻る
        var modifier = rcvPos.x > 0f ? 1 : -1;
        var atkStartPos = execInfo.atkStatus.nowpos2;
        // modifier is 1 when the receiver's x is positive, so the attacker lands 150 units to its
        // left, otherwise 150 to its right. For example, receiver x 200 gives a target x of 50.
        var atkEndPos = rcvPos + Vector2.left * modifier * 150f;
        execInfo.atkStatus.SetCharaPat(DISPPAT.WAIT);
        // Jumps the attacker to the target and waits until WaitForConfReady completes.
        execInfo.atkBall.SetCommonJumpTurnTo(atkEndPos, 300f, 3f, 0f, 1);
        yield return StartCoroutine(execInfo.atkBall.WaitForConfReady());
    }

    /// <summary>
    /// 後片付け
    /// </summary>
    void IrohaHellTour_Cleanup(IrohaHellTourInfo execInfo)
    {
        /* Revert ZoomCamera */
        RingCamera.ZoomOUT(0.25f);

        /* Revert Sprt */
        SortFlag = true;

        /* Cleaunp Btl */
        ChrStatus rcvStatus = execInfo.rcvStatus;
        // The receiver's rotation, jump effect and gauge are restored only when isEnemyAlive is
        // true.
        if (rcvStatus.isEnemyAlive)
        {
            execInfo.rcvBall.SetOffsetRotZ(0f);
            _DispSpChrEffectJump(true, execInfo.rcvId);
            execInfo.rcvStatus.ShowLifeGaugeIfMyClientEnemy();
        }
        // Same slot scan as the area damage: living bystanders get their jump effect and gauge
        // back.
        for (var i = 0; i < 20; ++i)
        {
            if (i == execInfo.atkId)   continue;
            if (i == execInfo.rcvId)   continue;
            ChrStatus targetStts = G_Ring.ChrList[i];
            if (!targetStts.isTargetChr())
            {
                continue;
            }

            if (targetStts.isEnemyAlive)
            {
                _DispSpChrEffectJump(true, i);
                targetStts.ShowLifeGaugeIfMyClientEnemy();
            }
        }

        // The attacker's body display, jump effect and gauge come back, and the default SP effect
        // is shown again last.
        execInfo.atkBall.SetBodyDispON();
        _DispSpChrEffectJump(true, execInfo.atkId);
        execInfo.atkStatus.ShowLifeGaugeIfMyClientEnemy();
        _DispSpChrEffectDefault(true);

        // Clears the effects held by execInfo as the last cleanup step.
        execInfo.ClearEffects();
    }

    /// <summary>
    /// TortureSlash2スキルの対象矢印表示
    /// </summary>
    /// <param name="_firstFlag">false:対象表示用 / true:実行対象矢印用</param>
    public void TortureSlash2SkillArrow(bool _firstFlag)
    {
        // Passes the flag straight through to the shared target arrow update.
        _UpdateTagergetArrow(_firstFlag);
    }

    /// <summary>
    /// Exec/TortureSlash2Skill開始
    /// </summary>
    public void PhaseSP_TortureSlash2()
    {
        // The phase status is set to SKLEXECWAIT before the skill coroutine starts.
        SetPhaseSts(PHASE_STS.SKLEXECWAIT);
        StartCoroutine(_PhaseSP_TortureSlash2());
    }
}
