/*
 * Runs two team special-skill sequences in battle as Unity coroutines paced by fixed updates. The
 * first coroutine sends an attacker and the target off screen, brings a partner to the target's
 * side and plays a cut-in. It then drops the target back in a shrinking fall and a crash landing,
 * applies damage, restores display state and ends the turn. The second skill starts in
 * PhaseTempestOfSiberiaStart, which launches a master coroutine that awaits its preparation,
 * throw, jump, background, hit, cut-in, fall and resolve steps one after another. All those steps
 * share one TempestOfSiberiaInfo built at the start, which holds ids, ball and status objects,
 * positions and damage data, and both sequences end by setting the phase to TURNEND.
 */
using Niku.Models.Data;
using System;
using System.Collections;
using UnityEngine;

public partial class SeqBattle : UIBase
{
    /// <summary>
    /// Assumes G_Ring.G_PhaseID, G_TagRunID, G_SklHitID and G_SkillType2 are already set, since
    /// roles, gauges and damage all read them; the final step sets the phase to TURNEND.
    /// </summary>
    public IEnumerator _PhaseSP_Yojigen()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        int skldmg = 0;
        int alldmg = 0;
        bool weakchk = false;

        int partA;
        int partB;
        // For YojigenKousaMain the phase character is role A (rises with the target) and the tag
        // partner is role B (lands beside the target); any other type swaps them. Damage is still
        // charged from G_Ring.G_PhaseID whichever role it holds.
        if (G_SkillType2 == TagSpecialData.Type.YojigenKousaMain)
        {
            partA = G_Ring.G_PhaseID;
            partB = G_TagRunID;
        }
        else
        {
            partA = G_TagRunID;
            partB = G_Ring.G_PhaseID;
        }
        int partT = G_SklHitID;

        // Positions are captured before anything moves: A and B jump back to these at the end, and
        // the sign of the target's x decides B's landing side and turn direction.
        Vector2 startposA = G_Ring.ChrList[partA].nowpos2;
        Vector2 startposB = G_Ring.ChrList[partB].nowpos2;
        Vector2 startposT = G_Ring.ChrList[partT].nowpos2;

        // カメラズーム
        RingCamera.ZoomINCHR(partT, partA, 0.25f, null);
        // ゲージ関係消す
        if (ChkMyClientEnemy(G_Ring.G_PhaseID))
        {
            // The same branch is repeated after landing to turn the gauges back on, so both blocks
            // must change together or a gauge stays hidden.
            G_ChrLife[G_Ring.G_PhaseID].SetGuageDispOFF();
            G_ChrLife[G_TagRunID].SetGuageDispOFF();
        }
        else if (ChkMyClientEnemy(G_SklHitID))
        {
            G_ChrLife[G_SklHitID].SetGuageDispOFF();
        }
        // アイドルアニメはOFF
        G_ChrBall[partA].ChgChrIdleOFF();
        G_ChrBall[partB].ChgChrIdleOFF();
        G_ChrBall[partT].ChgChrIdleOFF();
        //ステータスエフェクト非表示（階層情報戻す）
        G_ChrBall[partA].SetStatusEffectBaseDisp(false);
        G_ChrBall[partB].SetStatusEffectBaseDisp(false);
        G_ChrBall[partT].SetStatusEffectBaseDisp(false);
        G_ChrBall[partA].SetBatStatusEffectBaseDisp(false, true);
        G_ChrBall[partB].SetBatStatusEffectBaseDisp(false, true);
        G_ChrBall[partT].SetBatStatusEffectBaseDisp(false, true);
        G_ChrBall[partA].SetStatusIconEffectBaseDisp(false);
        G_ChrBall[partB].SetStatusIconEffectBaseDisp(false);
        G_ChrBall[partT].SetStatusIconEffectBaseDisp(false);
        //キャラ移動の初期化
        for (int ii = 0; ii < 20; ii++)
        {
            // Zeroes move speed for ring slots 0 to 19, so ChrList must hold at least 20 entries;
            // the same reset runs again before spMobAnaStart.
            G_Ring.ChrList[ii].setMoveSpd(0);
        }
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_58, 1f);
        // Stays false for the whole sequence and is set back to true only after status displays
        // are restored.
        SortFlag = false;
        //ジャンプ無敵にする
        G_Ring.ChrList[partT].setStatusFlag(0x08000000);
        // The loop below polls GetConf each fixed step until CONF_READY, so A's jump finishes
        // before the rise starts.
        G_ChrBall[partA].SetReturnJump(G_SklHitID, 0);
        while (G_ChrBall[partA].GetConf() != ChrBall.CONF_STS.CONF_READY)
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }
        yield return this.WaitForFixedSeconds(0.1f);
        // A and the target move together from offset 0 to 1000 up at speed 4 while their shadows
        // shrink over 0.15 s.
        G_ChrBall[partA].SetOffsetMove(new Vector2(0f, 0f), new Vector2(0f, 1000f), 4f);
        G_ChrBall[partT].SetOffsetMove(new Vector2(0f, 0f), new Vector2(0f, 1000f), 4f);
        StartCoroutine(G_ChrBall[partA].ShadowScaleOut(0.15f));
        StartCoroutine(G_ChrBall[partT].ShadowScaleOut(0.15f));
        // B lands 32 units outside the target: a target at x = -50 puts B at -82, one at x = 50
        // puts B at 82.
        if (startposT.x < 0)
        {
            G_ChrBall[partB].SetCommonJump((Vector2)G_Ring.ChrList[partB].nowpos, new Vector2(startposT.x - 32f, startposT.y), 200f, 4f);
        }
        else
        {
            G_ChrBall[partB].SetCommonJump((Vector2)G_Ring.ChrList[partB].nowpos, new Vector2(startposT.x + 32f, startposT.y), 200f, 4f);
        }
        // A's rise and B's jump run in parallel, so these two sequential waits end when the slower
        // one is ready.
        while (G_ChrBall[partA].GetConf() != ChrBall.CONF_STS.CONF_READY)
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }
        while (G_ChrBall[partB].GetConf() != ChrBall.CONF_STS.CONF_READY)
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }
        //よじげんコウサカットイン
        while (!_StartCutin(0))
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }
        // The cut-in start is retried each fixed step until _StartCutin accepts it, then the
        // cut-in plays to its end before B turns.
        while (!_WaitCutinEnd())
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }
        // B turns from 0 to KMO_TURN_ROT or to 90 depending on the target's side; the turn back
        // after the descent uses the same branch with the angles reversed.
        if (startposT.x < 0)
        {
            G_ChrBall[partB].SetCommonRot(0f, KMO_TURN_ROT, 8f);
        }
        else
        {
            G_ChrBall[partB].SetCommonRot(0f, 90f, 8f);
        }
        while (G_ChrBall[partB].GetConf() != ChrBall.CONF_STS.CONF_READY)
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }
        //ここから移動
        G_ChrBall[partT].SetOffsetRotZ(180f, true);

        // 高速ループ処理なのでループ内でfloatを代入するのはあまり好ましくない。
        var moveY = 1000f;
        // animationFrame falls from 1 by 0.03313318 per fixed step; after 30 steps it is about
        // 0.006, so the 31st step clamps it to 0, giving 31 steps in which moveY = 1000 *
        // animationFrame brings both down from 1000.
        var animationFrame = 1f;
        var isFirstFrame = true;
        while (animationFrame > 0f)
        {
            animationFrame -= 0.03313318f;
            if (animationFrame <= 0f)
            {
                animationFrame = 0f;
                moveY = 0f;
            }
            else
            {
                moveY = 1000f * animationFrame;
                // moveY first drops below 100 on step 28 (1 - 28 * 0.03313318 ≈ 0.072, so 72), so
                // the target's shadow is switched off during the last three non-final steps.
                if (moveY <= 100f)
                {
                    G_ChrBall[partT].SetShadowOFF();
                }
                // The flag makes the two shadow scale-in coroutines start once, on the first step,
                // instead of every step.
                if (isFirstFrame)
                {
                    StartCoroutine(G_ChrBall[partA].ShadowScaleIn(0.1f));
                    StartCoroutine(G_ChrBall[partT].ShadowScaleIn(0.1f));
                    isFirstFrame = false;
                }
            }
            G_ChrBall[partA].SetOffsetPos(new Vector2(0f, moveY));
            // The target is held at 100 while A goes on to 0, leaving it hovering above A for the
            // shrinking phase that follows.
            G_ChrBall[partT].SetOffsetPos(new Vector2(0f, (moveY < 100f) ? 100f : moveY));
            yield return new WaitForFixedUpdate();
        }
        yield return this.WaitForFixedSeconds(0.12f);

        _StartSkillOnomatopoeia(partT, 60.0f, 50f, false, 1f, 1f);
        var tmpscale = 1f;
        moveY = 100f;
        animationFrame = 1f;
        // Steps twice as fast (0.06626636), about 16 steps; scale equals moveY / 100, so at
        // animationFrame 0.5 the target sits at 50 with scale 0.5 and at the end it is at 0 with
        // scale 0.
        while (animationFrame > 0f)
        {
            animationFrame -= 0.06626636f;
            if (animationFrame <= 0f)
            {
                animationFrame = 0f;
                moveY = 0f;
                tmpscale = 0f;
            }
            else
            {
                moveY = 100f * animationFrame;
                tmpscale = moveY / 100f;
            }
            G_ChrBall[partT].SetOffsetPos(new Vector2(0f, moveY));
            G_ChrBall[partT].SetBodyScale(new Vector2(tmpscale, tmpscale));
            yield return new WaitForFixedUpdate();
        }
        // The three ability effects are switched with false here while the target is shrunk and
        // with true after the landing; the three checks are the same in both places.
        if (G_Ring.ChrList[partT].ChkArmor())
        {
            DispArmorEffect(partT, false);
        }
        if (G_Ring.ChrList[partT].isStopAbility)
        {
            DispStopAbilityEffect(partT, false);
        }
        if (StageDataManager.Instance.CheckAbilityCounterWithFixedDisplay(G_Ring.ChrList[partT]))
        {
            DispCounterAbilityEffect(partT, false);
        }
        if (startposT.x < 0)
        {
            G_ChrBall[partB].SetCommonRot(KMO_TURN_ROT, 0f, 8f);
        }
        else
        {
            G_ChrBall[partB].SetCommonRot(90f, 0f, 8f);
        }
        while (G_ChrBall[partB].GetConf() != ChrBall.CONF_STS.CONF_READY)
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }
        // Both jump back to their captured start positions, but only A's arrival is awaited before
        // the extra 0.3 s.
        G_ChrBall[partA].SetCommonJump((Vector2)G_Ring.ChrList[partA].nowpos, startposA, 200f, 4f);
        G_ChrBall[partB].SetCommonJump((Vector2)G_Ring.ChrList[partB].nowpos, startposB, 200f, 4f);
        while (G_ChrBall[partA].GetConf() != ChrBall.CONF_STS.CONF_READY)
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }
        // ゲームバランス調整中のためイベントウエイト300ms追加
        yield return this.WaitForFixedSeconds(0.3f);
        //着地
        if (G_Ring.ChrList[partT].ChkArmor())
        {
            DispArmorEffect(partT, true);
        }
        if (G_Ring.ChrList[partT].isStopAbility)
        {
            DispStopAbilityEffect(partT, true);
        }
        if (StageDataManager.Instance.CheckAbilityCounterWithFixedDisplay(G_Ring.ChrList[partT]))
        {
            DispCounterAbilityEffect(partT, true);
        }
        // Resets the target to full scale with shadow on, puts it at offset 1000 in the damage
        // pose flipped 180 degrees, then drops it to 0; the loop waits for it to arrive before the
        // ground effects.
        G_ChrBall[partT].SetShadowON();
        G_ChrBall[partT].SetBodyScale(new Vector2(1f, 1f));
        G_ChrBall[partT].SetOffsetPos(new Vector2(0f, 1000f));
        SetCharaPat(partT, NIKU_ENUMS.DISPPAT.DMAGE);
        G_ChrBall[partT].SetOffsetRotZ(180f, true);
        G_ChrBall[partT].SetOffsetMove(new Vector2(0f, 1000f), new Vector2(0f, 0f), 4f);
        while (G_ChrBall[partT].GetConf() != ChrBall.CONF_STS.CONF_READY)
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }
        //飛び地面効果
        G_BoundEffect.SetBoundEx(40, 0.5f, false, 15);
        // The crack gimmick is placed at the target's ring position, then hit stop is applied to
        // the target as a skill hit.
        GimicManager.Instance.SetGimicPrefab(G_Ring.ChrList[partT].nowpos.x, G_Ring.ChrList[partT].nowpos.y, GimicManager.GIMIC_OBJ_ID.CRACK,
            5f, 1f, 1f);
        HitStop.Instance.SetHitStop(partT, NIKU_ENUMS.HITTYPE.SKILL, true);
        if (ChkMyClientEnemy(G_Ring.G_PhaseID))
        {
            G_ChrLife[G_Ring.G_PhaseID].SetGuageDispON();
            G_ChrLife[G_TagRunID].SetGuageDispON();
        }
        else if (ChkMyClientEnemy(G_SklHitID))
        {
            G_ChrLife[G_SklHitID].SetGuageDispON();
        }
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_28, 1f);
        SetCharaPat(G_SklHitID, NIKU_ENUMS.DISPPAT.DMAGE);
        //ダメージ算出
        weakchk = ChkHitWeak(G_SklHitID, G_Ring.G_PhaseID, -1, true, false);
        // The weak-hit result feeds both the damage amount and the hit effect below; the 0.1 s
        // wait sits between computing skldmg and applying it.
        skldmg = GetSkillDamageWeakCheck(G_SklHitID, weakchk);
        yield return this.WaitForFixedSeconds(0.1f);
        // The applied total is cast to int and reused for the damage display position and for
        // spMobAnaStart.
        alldmg = (int)ACTUAL_SP_UpdateDmage(G_SklHitID, G_Ring.G_PhaseID, skldmg);

        //エフェクト
        _SetSkillHitEffect(G_Ring.G_PhaseID, G_SklHitID, (Vector2)G_Ring.ChrList[G_SklHitID].nowpos, 0.25f, false, weakchk, G_Ring.ChrList[G_Ring.G_PhaseID]);
        //ダメージ処理
        //ダメージ表示座標
        SetHitDmagePos(G_SklHitID, G_Ring.G_PhaseID, alldmg, false, false, true);

        yield return this.WaitForFixedSeconds(0.5f);

        //キャラ移動の初期化
        for (int ii = 0; ii < 20; ii++)
        {
            G_Ring.ChrList[ii].setMoveSpd(0);
        }
        // Restoration waits for the damage animation to complete.
        yield return StartCoroutine(this.spMobAnaStart(alldmg));
        //元に戻る
        if (!G_ChrBall[partT].G_DeadEffectFlg)
        {
            // Rotation, pose and idle are reset only when the target has no death effect running;
            // A and B are restored regardless.
            G_ChrBall[partT].SetOffsetRotZ(0f);
            SetCharaPat(partT, NIKU_ENUMS.DISPPAT.WAIT);
            G_ChrBall[partT].ChgChrIdleON();
        }
        G_ChrBall[partA].ChgChrIdleON();
        G_ChrBall[partB].ChgChrIdleON();
        //ステータスエフェクト表示（階層情報戻す）
        G_ChrBall[partA].SetStatusEffectBaseDisp(true);
        G_ChrBall[partB].SetStatusEffectBaseDisp(true);
        G_ChrBall[partT].SetStatusEffectBaseDisp(true);
        G_ChrBall[partA].SetBatStatusEffectBaseDisp(true, true);
        G_ChrBall[partB].SetBatStatusEffectBaseDisp(true, true);
        G_ChrBall[partT].SetBatStatusEffectBaseDisp(true, true);
        G_ChrBall[partA].SetStatusIconEffectBaseDisp(true);
        G_ChrBall[partB].SetStatusIconEffectBaseDisp(true);
        G_ChrBall[partT].SetStatusIconEffectBaseDisp(true);
        SortFlag = true;
        //飛んでる状態を剥がす
        G_Ring.ChrList[partA].clrStatusFlag(0x08000000);
        // The flag set on the target alone earlier is cleared on all three characters.
        G_Ring.ChrList[partB].clrStatusFlag(0x08000000);
        G_Ring.ChrList[partT].clrStatusFlag(0x08000000);

        RingCamera.ZoomOUT(0.25f);

        SetPhaseSts(PHASE_STS.TURNEND);
    }

    /// <summary>
    /// シベリアの猛吹雪フェーズ開始
    /// </summary>
    public void PhaseTempestOfSiberiaStart()
    {
        // The phase waits in SKLEXECWAIT until the coroutine sets TURNEND at its end.
        SetPhaseSts(PHASE_STS.SKLEXECWAIT);
        var execInfo = new TempestOfSiberiaInfo();
        StartCoroutine(this._TempestOfSiberia_Start(execInfo));
    }

    /// <summary>
    /// (スキル「シベリアの猛吹雪」)スキル開始
    /// </summary>
    /// <param name="execInfo"></param>
    /// <returns></returns>
    private IEnumerator _TempestOfSiberia_Start(TempestOfSiberiaInfo execInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        // Filled from the current globals after one fixed step; the steps below read ids and
        // objects through execInfo, with only the hit effects also indexing G_Ring.ChrList by
        // skillUseId.
        execInfo.Initialize(G_SklUseID, G_TagRunID, G_SklHitID, G_SkillType2);

        /// <summary>
        /// (スキル「シベリアの猛吹雪」)スキル開始＞アニメーション開始前の準備
        /// </summary>
        /// <param name="execInfo"></param>
        _TempestOfSiberia_Preparation(execInfo);

        // カメラ演出
        RingCamera.ZoomINCHR(execInfo.rcvMainId, execInfo.skillUseId, 0.25f);
        // Camera moves toward the target and skill user, and 0.75 s passes before the throw.
        yield return this.WaitForFixedSeconds(0.75f);

        /// <summary>
        /// (スキル「シベリアの猛吹雪」)スキル開始＞攻撃キャラ投げ
        /// </summary>
        /// <param name="execInfo"></param>
        /// <returns></returns>
        yield return StartCoroutine(_TempestOfSiberia_Throw(execInfo));

        /// <summary>
        /// (スキル「シベリアの猛吹雪」)メイン攻撃キャラとサブ攻撃キャラそれぞれの移動アニメーション（上から下へ移動するアニメーション）
        /// </summary>
        /// <param name="execInfo"></param>
        /// <returns></returns>
        yield return StartCoroutine(_TempestOfSiberia_Jump(execInfo));
             
        /// <summary>
        /// (スキル「シベリアの猛吹雪」)魔王城の床を出現させる処理
        /// </summary>
        /// <param name="execInfo"></param>
        /// <returns></returns>
        yield return StartCoroutine(_TempestOfSiberia_ChangeBG(execInfo));
             
        /// <summary>
        /// (スキル「シベリアの猛吹雪」)標的の被弾アニメーション
        /// </summary>
        /// <param name="execInfo"></param>
        /// <returns></returns>
        yield return StartCoroutine(_TempestOfSiberia_JumpInNewBG(execInfo));
        // A 0.5 s pause separates the hit animation from the cut-in.
        yield return this.WaitForFixedSeconds(0.5f);

        /// <summary>
        /// (スキル「シベリアの猛吹雪」)演出カットイン
        /// </summary>
        /// <param name="execInfo"></param>
        /// <returns></returns>
        yield return StartCoroutine(StartToEndCutinCo());

        /// <summary>
        /// (スキル「シベリアの猛吹雪」)魔王城の床を取り除く処理
        /// </summary>
        /// <param name="execInfo"></param>
        /// <returns></returns>
        yield return StartCoroutine(_TempestOfSiberia_FallOutOfBG(execInfo));
        // The floor removal, background revert and fall run strictly in this order, each awaited.
        yield return StartCoroutine(_TempestOfSiberia_RevertBG(execInfo));  
        yield return StartCoroutine(_TempestOfSiberia_Fall(execInfo));
        // One second passes after the fall before the resolve step and the damage calculation.
        yield return this.WaitForFixedSeconds(1f);

        /// <summary>
        /// (スキル「シベリアの猛吹雪」)全てのアニメーションが終わった後の処理
        /// </summary>
        /// <param name="execInfo"></param>
        /// <returns></returns>
        yield return StartCoroutine(_TempestOfSiberia_Resolve(execInfo));

        // ダメージ算出と状態異常の検証
        var totalDamage = (int)ACTUAL_SP_UpdateDamageWithAddStatus(execInfo.rcvMainId, execInfo.skillUseId, 0, 0, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);

        // 敵（標的）へのダメージ処理
        yield return StartCoroutine(spMobAnaStart(totalDamage));

        /// <summary>
        /// (スキル「シベリアの猛吹雪」)スキル終了
        /// </summary>
        /// <param name="execInfo"></param>
        _TempestOfSiberiaCleanUp(execInfo);
        // Reached only after damage display and cleanup, returning control to the phase loop.
        SetPhaseSts(PHASE_STS.TURNEND);
    }

    /// <summary>
    /// (スキル「シベリアの猛吹雪」)スキル開始＞アニメーション開始前の準備
    /// </summary>
    /// <param name="execInfo"></param>
    private void _TempestOfSiberia_Preparation(TempestOfSiberiaInfo execInfo)
    {
        // The weak-hit result is kept on execInfo and reused by both hit effects in
        // _TempestOfSiberia_JumpInNewBG.
        execInfo.isWeakPoint = ChkHitWeak(execInfo.rcvMainId, execInfo.skillUseId, -1, true, false);
        execInfo.skillDmg = GetSkillDamageWeakCheck(execInfo.rcvMainId, execInfo.isWeakPoint);

        // スキル発動時に表示されるオブジェクト群をOFFにする
        this._DispSpChrEffectJump(false, execInfo.atkMainId, execInfo.atkSubId, execInfo.rcvMainId);
        execInfo.atkMainStatus.HideLifeGaugeIfMyClientEnemy();
        execInfo.atkSubStatus.HideLifeGaugeIfMyClientEnemy();
        execInfo.rcvMainStatus.HideLifeGaugeIfMyClientEnemy();
        execInfo.rcvMainLife.HideDamageAnime();

        // 攻撃キャラ下処理
        var heightSum = (execInfo.skillUseStatus.sizeH + execInfo.rcvMainStatus.sizeH) * 0.5f;
        // Places the skill user beside the target at half the summed heights: sizes 100 and 60
        // give 80 units to the left, mirrored to the right when HorizontalModifier is negative.
        execInfo.skillUseStatus.setNowPos(execInfo.rcvMainStatus.nowpos + (Vector3.left * heightSum * execInfo.HorizontalModifier), true);
        execInfo.atkMainBall.BackFireOFF();
        execInfo.atkSubBall.BackFireOFF();
        execInfo.atkMainBall.ChgChrIdleOFF();
        execInfo.atkSubBall.ChgChrIdleOFF();

        // Starts the special-skill display in the two-on-one mode.
        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE2VS1, false);

        // Stores the looked-up blood effect prefab on execInfo.
        if ((execInfo.bloodPrefab = this._GetSpCommonEffectPrefab("Particle_Blood_S")) == null)
        {
            return;
        }
    }

    /// <summary>
    /// (スキル「シベリアの猛吹雪」)スキル開始＞攻撃キャラ投げ
    /// </summary>
    /// <param name="execInfo"></param>
    /// <returns></returns>
    private IEnumerator _TempestOfSiberia_Throw(TempestOfSiberiaInfo execInfo)
    {
        // Over 0.15 s the skill user tilts to -45 degrees times HorizontalModifier with QuadOut
        // while the target sinks by SD_HIT_PHOTOSIZE with QuadIn.
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
        {
            var r_mona = NikuEase.Lerp(0f, -45f * execInfo.HorizontalModifier, _t, NikuEase.EASING.QuadOut);
            execInfo.skillUseBall.SetOffsetRotZ(r_mona);

            var diff_mebi = NikuEase.Lerp(0f, SD_HIT_PHOTOSIZE, _t, NikuEase.EASING.QuadIn);
            execInfo.rcvMainBall.SetOffsetPos(Vector2.down * diff_mebi);
        }, 0.15f, false));
        yield return this.WaitForFixedSeconds(0.1f);

        // Started without waiting so the shadow fades during the throw.
        StartCoroutine(execInfo.rcvMainBall.ShadowScaleOut(0.5f));

        // 標的（メビ）キャラを上へ投げる
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
        {
            // くもの回転
            var r_kuso = NikuEase.Lerp(-45f * execInfo.HorizontalModifier, 0f, _t * KUMO_TIM_JUMP1ST, NikuEase.EASING.QuadIn);
            // The tilt returns to 0 with _t scaled by KUMO_TIM_JUMP1ST, so it runs at a different
            // rate from the target's rise.
            execInfo.skillUseBall.SetOffsetRotZ(r_kuso);

            // メビキャラ移動
            var diff_mebi = NikuEase.Lerp(-25f, 1000f, _t, NikuEase.EASING.QuadOut);
            // Over 0.5 s the target rises from -25 to 1000 and spins 720 degrees times
            // HorizontalModifier.
            execInfo.rcvMainBall.SetOffsetPos(Vector2.up * diff_mebi);

            // メビ回転
            var r_mebi = NikuEase.Lerp(0f, 720f * execInfo.HorizontalModifier, _t, NikuEase.EASING.QuadOut);
            execInfo.rcvMainBall.SetOffsetRotZ(r_mebi);
        }, 0.5f, false));
    }

    /// <summary>
    /// (スキル「シベリアの猛吹雪」)メイン攻撃キャラとサブ攻撃キャラそれぞれの移動アニメーション（上から下へ移動するアニメーション）
    /// </summary>
    /// <param name="execInfo"></param>
    /// <returns></returns>
    private IEnumerator _TempestOfSiberia_Jump(TempestOfSiberiaInfo execInfo)
    {
        // メインキャラ基準でカメラ移動
        var atkMainStartPos = execInfo.atkMainStatus.nowpos;
        // The camera offset is the main attacker's position minus the camera's local position, so
        // ZoomInFree centres on the attacker.
        var ZoomInX = (atkMainStartPos.x - RingCamera.Instance.transform.localPosition.x);
        var ZoomInY = atkMainStartPos.y - RingCamera.Instance.transform.localPosition.y;
        RingCamera.ZoomInFree(ZoomInX, ZoomInY, 0.25f, false, null);
        yield return this.WaitForFixedSeconds(0.25f);

        // メインキャラ移動
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
        {
            // Squash over 0.1 s: y scale goes 1 to 0.7 and the sprite is lowered by the lost
            // height, so with sizeH 100 at scale 0.7 it moves 30 down.
            var atkMainDiffSqu = NORVIRIX.Fade.Lerp(1f, 0.7f, _t, NORVIRIX.Easing.QuadOut);
            execInfo.atkMainBall.SetBodyScale(new Vector2(1f, atkMainDiffSqu));
            execInfo.atkMainBall.SetOffsetPos((Vector2)(Vector2.down * ((1 - atkMainDiffSqu) * execInfo.atkMainStatus.sizeH)));
        }, 0.1f, false));
        StartCoroutine(execInfo.atkMainBall.ShadowScaleOut(0.5f));
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
        {
            // _t is multiplied by 5, so the stretch back to full height runs five times faster
            // than the 0.5 s rise to 1000.
            var atkMainDiffStr = NORVIRIX.Fade.Lerp(0.7f, 1f, _t * 5, NORVIRIX.Easing.QuadIn);
            execInfo.atkMainBall.SetBodyScale(new Vector2(1f, atkMainDiffStr));

            var atkMainDiffPos = NORVIRIX.Fade.Lerp(0f, 1000f, _t, NORVIRIX.Easing.QuadOut);
            execInfo.atkMainBall.SetOffsetPos((Vector2)(Vector2.up * atkMainDiffPos + Vector2.down * ((1 - atkMainDiffStr) * execInfo.atkMainStatus.sizeH)));
        }, 0.5f, false));

        // サブキャラ基準でカメラ移動
        Vector3 atkSubStartPos = execInfo.subRingPostPosition;
        ZoomInX = (atkSubStartPos.x - RingCamera.Instance.transform.localPosition.x);
        ZoomInY = atkSubStartPos.y - RingCamera.Instance.transform.localPosition.y;
        RingCamera.ZoomInFree(ZoomInX, ZoomInY, 0.25f, false, null);
        // The sub attacker jumps to subRingPostPosition while the camera refocuses;
        // WaitForConfReady below waits for the landing.
        execInfo.atkSubBall.SetCommonJumpTo(atkSubStartPos, 200f, 4f);
        yield return this.WaitForFixedSeconds(0.25f);     

        // サブキャラ移動
        yield return StartCoroutine(execInfo.atkSubBall.WaitForConfReady());
        yield return this.WaitForFixedSeconds(0.5f);

        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
        {
            var atkSubDiffSqu = NORVIRIX.Fade.Lerp(1f, 0.7f, _t, NORVIRIX.Easing.QuadOut);
            execInfo.atkSubBall.SetBodyScale(new Vector2(1f, atkSubDiffSqu));
            execInfo.atkSubBall.SetOffsetPos((Vector2)(Vector2.down * ((1 - atkSubDiffSqu) * execInfo.atkSubStatus.sizeH)));
        }, 0.1f, false));

        StartCoroutine(execInfo.atkSubBall.ShadowScaleOut(0.5f));

        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
        {
            var atkSubDiffStr = NORVIRIX.Fade.Lerp(0.7f, 1f, _t * 5, NORVIRIX.Easing.QuadIn);
            execInfo.atkSubBall.SetBodyScale(new Vector2(1f, atkSubDiffStr));

            // Same squash and stretch as the main attacker, but the sub rises to 1500 instead of
            // 1000.
            var atkSubDiffPos = NORVIRIX.Fade.Lerp(0f, 1500f, _t, NORVIRIX.Easing.QuadOut);
            execInfo.atkSubBall.SetOffsetPos((Vector2)(Vector2.up * atkSubDiffPos + Vector2.down * ((1 - atkSubDiffStr) * execInfo.atkSubStatus.sizeH)));
        }, 0.5f, false));

        // All three are parked 1000 below their positions, out of view, until
        // _TempestOfSiberia_ChangeBG zeroes the offsets.
        execInfo.atkMainBall.SetOffsetPos(Vector2.down * 1000f);
        execInfo.atkSubBall.SetOffsetPos(Vector2.down * 1000f);
        execInfo.rcvMainBall.SetOffsetPos(Vector2.down * 1000f);

        yield return this.WaitForFixedSeconds(0.5f);
    }

    /// <summary>
    /// (スキル「シベリアの猛吹雪」)魔王城の床を出現させる処理
    /// </summary>
    /// <param name="execInfo"></param>
    /// <returns></returns>
    private IEnumerator _TempestOfSiberia_ChangeBG(TempestOfSiberiaInfo execInfo)
    {
        // Near-instant zoom-out before the new background appears.
        RingCamera.ZoomOUT(0.01f);
        execInfo.atkMainBall.ChgChrIdleOFF();
        execInfo.atkSubBall.ChgChrIdleOFF();
        execInfo.rcvMainBall.ChgChrIdleOFF();
        // Positions move to the stored jump-start points while the offsets still hide the
        // characters.
        execInfo.atkMainStatus.setNowPos(execInfo.atkMainJumpStartPos, true);
        execInfo.atkSubStatus.setNowPos(execInfo.atkSubJumpStartPos, true);
        execInfo.rcvMainStatus.setNowPos(execInfo.rcvMainJumpStartPos, true);
        // The background object is activated, DEVIL_WAIT_TIME passes, and its ChangeBG result is
        // yielded before the down animation starts unawaited.
        execInfo.Background.obj.SetActive(true);
        yield return this.WaitForFixedSeconds(DEVIL_WAIT_TIME);
        yield return execInfo.Background.script.ChangeBG();
        execInfo.Background.script.AnimateBackgroundDown();
        // Zeroing the offsets makes the three characters reappear at their jump-start positions.
        execInfo.atkMainBall.SetOffsetPos(Vector2.zero);
        execInfo.atkSubBall.SetOffsetPos(Vector2.zero);
        execInfo.rcvMainBall.SetOffsetPos(Vector2.zero);
        yield break;
    }

    /// <summary>
    /// (スキル「シベリアの猛吹雪」)標的の被弾アニメーション
    /// </summary>
    /// <param name="execInfo"></param>
    /// <returns></returns>
    private IEnumerator _TempestOfSiberia_JumpInNewBG(TempestOfSiberiaInfo execInfo)
    {
        execInfo.rcvMainStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
        {
            // Over 0.5 s the target spins to 1140 degrees with CircuIn while moving to its landing
            // position; linear x with QuadOut y gives an arc.
            float ev_mebi_r = NORVIRIX.Fade.Lerp(0f, 1140f * execInfo.HorizontalModifier, _t, NORVIRIX.Easing.CircuIn);
            execInfo.rcvMainBall.SetOffsetRotZ(ev_mebi_r);

            float ev_mebi_x = NORVIRIX.Fade.Lerp(execInfo.rcvMainJumpStartPos.x, execInfo.rcvMainLandingPos.x, _t, NORVIRIX.Easing.Linear);
            float ev_mebi_y = NORVIRIX.Fade.Lerp(execInfo.rcvMainJumpStartPos.y, execInfo.rcvMainLandingPos.y, _t, NORVIRIX.Easing.QuadOut);

            var diff_mebi_Pos = new Vector3(ev_mebi_x, ev_mebi_y);
            execInfo.rcvMainStatus.setNowPos(diff_mebi_Pos, false);
        }, 0.5f, false));

        // Not awaited: it runs 0.5 / 0.6 ≈ 0.833 s, the same as the two awaited attacker fades
        // below (0.5 + 1/3), so the target's spin from 60 to 2340 ends as the main attacker lands.
        StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
        {
            float ev_kuso_r = NORVIRIX.Fade.Lerp(0f + (60f * execInfo.HorizontalModifier), 2340f * execInfo.HorizontalModifier, _t, NORVIRIX.Easing.Linear);
            execInfo.rcvMainBall.SetOffsetRotZ(ev_kuso_r);
        }, 0.5f / 0.6f, false));

        // 攻撃キャラの回転と移動 攻撃キャラが空中に上がって体を一回転させる
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
        {
            // The main attacker rises to its peak over 0.5 s while rotating to 90 degrees times
            // HorizontalModifier.
            float ev_atk_m_r = NORVIRIX.Fade.Lerp(0f, 90f * execInfo.HorizontalModifier, _t, NORVIRIX.Easing.CircuOut);
            execInfo.atkMainBall.SetOffsetRotZ(ev_atk_m_r);

            var ev_atk_x = NORVIRIX.Fade.Lerp(execInfo.atkMainJumpStartPos.x, execInfo.atkMainPeakPos.x, _t, NORVIRIX.Easing.Linear);
            var ev_atk_y = NORVIRIX.Fade.Lerp(execInfo.atkMainJumpStartPos.y, execInfo.atkMainPeakPos.y, _t, NORVIRIX.Easing.QuadOut);
            var diff_atk_m_Pos = new Vector3(ev_atk_x, ev_atk_y);
            execInfo.atkMainStatus.setNowPos(diff_atk_m_Pos, false);
        }, 0.5f, false));

        // 攻撃キャラが回転を終えたら、攻撃アクション開始
        execInfo.atkMainStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.ATACK);

        // 攻撃キャラの回転と移動　攻撃キャラが着地してくるくると回る、攻撃が当たる前で回転終了
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
        {
            // The descent continues the rotation from 90 to 180 times HorizontalModifier, with 180
            // added to the applied angle.
            float ev_atk_m_r = NORVIRIX.Fade.Lerp(90f * execInfo.HorizontalModifier, 180f * execInfo.HorizontalModifier, _t, NORVIRIX.Easing.QuadOut);
            execInfo.atkMainBall.SetOffsetRotZ(ev_atk_m_r + 180f);

            var ev_atk_x = NORVIRIX.Fade.Lerp(execInfo.atkMainPeakPos.x, execInfo.atkMainLandingPos.x, _t, NORVIRIX.Easing.Linear);
            var ev_atk_y = NORVIRIX.Fade.Lerp(execInfo.atkMainPeakPos.y, execInfo.atkMainLandingPos.y, _t, NORVIRIX.Easing.QuadOut);
            var diff_atk_m_Pos = new Vector3(ev_atk_x, ev_atk_y);
            execInfo.atkMainStatus.setNowPos(diff_atk_m_Pos, false);
        }, 1f / 3f, false));

        // 攻撃キャラの１回目の攻撃（SE付き）、当たったときの、メビのHitエフェクトが発生
        _SetSkillHitEffect(execInfo.skillUseId, execInfo.rcvMainId, execInfo.rcvMainStatus.nowpos2, 0.25f, false, execInfo.isWeakPoint, G_Ring.ChrList[execInfo.skillUseId]);
        // First hit: effect at the target's current position, using the stored weak-hit result,
        // plus SE_29.
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_29, 1f);

        // サブキャラの回転と移動　サブキャラが空中に上がって体を一回転させる
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
        {
            // Over 0.5 s the sub attacker spins to -810 degrees times HorizontalModifier on the
            // way to its peak, then its body is hidden.
            var ev_atk_s_r = NORVIRIX.Fade.Lerp(0f, -810f * execInfo.HorizontalModifier, _t, NORVIRIX.Easing.QuadOut);
            execInfo.atkSubBall.SetOffsetRotZ(ev_atk_s_r);

            var ev_atk_x = NORVIRIX.Fade.Lerp(execInfo.atkSubJumpStartPos.x, execInfo.atkSubPeakPos.x, _t, NORVIRIX.Easing.Linear);
            var ev_atk_y = NORVIRIX.Fade.Lerp(execInfo.atkSubJumpStartPos.y, execInfo.atkSubPeakPos.y, _t, NORVIRIX.Easing.QuadOut);
            var diff_atk_s_Pos = new Vector3(ev_atk_x, ev_atk_y);
            execInfo.atkSubStatus.setNowPos(diff_atk_s_Pos, false);
        }, 0.5f, false));
        execInfo.atkSubBall.SetCharaDispOFF();

        // サブキャラ体制開始。　サブキャラのアバターは隠れた状態で、隕石は出現。隕石が攻撃相手に降ると同時に、サブキャラはそのまま降下する。
        execInfo.Meteor.obj.SetActive(true);
        // The meteor is reset before firing so each use starts from its initial state.
        execInfo.Meteor.script.Reset();
        execInfo.Meteor.script.FireWrap(null);
        // Not awaited: the hidden sub descends over 1/3 s while the meteor falls.
        StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
        {
            var ev_atk_s_r = NORVIRIX.Fade.Lerp(90f * execInfo.HorizontalModifier, 0, _t, NORVIRIX.Easing.QuadOut);
            execInfo.atkSubBall.SetOffsetRotZ(ev_atk_s_r);

            var ev_atk_x = NORVIRIX.Fade.Lerp(execInfo.atkSubPeakPos.x, execInfo.atkSubLandingPos.x, _t, NORVIRIX.Easing.Linear);
            var ev_atk_y = NORVIRIX.Fade.Lerp(execInfo.atkSubPeakPos.y, execInfo.atkSubLandingPos.y, _t, NORVIRIX.Easing.QuadOut);
            var diff_atk_s_Pos = new Vector3(ev_atk_x, ev_atk_y);
            execInfo.atkSubStatus.setNowPos(diff_atk_s_Pos, false);
        }, 1 / 3f, false));
        // 0.23333335 plus the 0.1 s tilt below equals the 1/3 s descent, so the tilt ends as the
        // sub lands.
        yield return this.WaitForFixedSeconds(0.23333335f);

        // 標的（メビ）の右へ頭と体を傾き
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
        {
            // Body tilts to 20 degrees times HorizontalModifier and the head to the negative of
            // that, while the whole target turns from 180 to 270.
            var diff_mebi_body = NikuEase.Lerp(0f, 20f * execInfo.HorizontalModifier, _t, NikuEase.EASING.Linear);
            execInfo.rcvMainBall.SetBodyOnlyAngle(diff_mebi_body);
            execInfo.rcvMainBall.SetHeadOnlyAngle(-diff_mebi_body);

            var diff_mebi = NikuEase.Lerp(180f * execInfo.HorizontalModifier, 270f * execInfo.HorizontalModifier, _t, NikuEase.EASING.Linear);
            execInfo.rcvMainBall.SetOffsetRotZ(diff_mebi);
        }, 0.1f, false));

        // 隕石飛来前、サブキャラの着弾エフェクト
        _SetSkillHitEffect(execInfo.skillUseId, execInfo.rcvMainId, execInfo.rcvMainStatus.nowpos2, 0.25f, false, execInfo.isWeakPoint, G_Ring.ChrList[execInfo.skillUseId]);
        // Second hit uses the same effect and sound as the first.
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_29, 1f);
    }
}
