/*
 * Runs three special-skill sequences inside the SeqBattle partial class: damage helpers for Rook's
 * Sky Twister, the Stealth Gene radar and flyover, and the Iguasu Lock tackle-and-throw. Each
 * Start method builds an info object, runs a synchronous preparation, sets the phase to
 * SKLEXECWAIT and starts one coroutine. That coroutine yields each step in order, then syncs HP
 * with the accumulated totalDamage, cleans up and sets TURNEND. Steps share state only through the
 * info object, so positions written by one step (nowpos, offsets) are what the next step reads
 * back through AtkPos/RcvPos.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Beltelio;
using UnityEngine;
using NORVIRIX;

public partial class SeqBattle : UIBase
{
    // ルーク専用 トップ部分でダメージを加算する
    private void RookSkyTwisterTopDamage(RookSkyTwisterInfo _sklInfo)
    {
        // 上に攻撃の文字
        _StartSkillOnomatopoeia(_sklInfo.atkId, 100.0f, 120.0f, false, 1.0f, 1.0f);

        // SE
        SoundManagerUI.Instance.PlaySE(SeId.SE_28, 1.0f);

        // Shake
        G_BoundEffect.SetBoundEx(50.0, 0.2f, false, 15, false);

        // Hit Effect
        _SetSkillHitEffect(_sklInfo.atkId, _sklInfo.rcvId, (Vector2)_sklInfo.rcvStatus.nowpos, 0.25f, false, false, _sklInfo.atkStatus, 1.0f, 1.0f);

        // ダメージ反映
        BKUP_SP_UpdateDmage(_sklInfo.rcvId, _sklInfo.atkId, _sklInfo.targetDamage, 10, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
    }

    // ルーク専用 ボトム部分でダメージを加算する
    private void RookSkyTwisterBottomDamage(RookSkyTwisterInfo _sklInfo)
    {
        // Hit Effect
        _SetSkillHitEffect(_sklInfo.atkId, _sklInfo.rcvId, (Vector2)_sklInfo.rcvStatus.nowpos, 0.25f, false, false, _sklInfo.atkStatus, 1.0f, 1.0f);

        // 敵味方ダメージ反映
        foreach (var chrHitInfo in _sklInfo.otherHitChrList)
        {
            // Each extra hit character gets a call with zero damage and zero for the fourth
            // argument, and its return value is discarded; only the main target below receives
            // targetDamage.
            ACTUAL_SP_UpdateDamageWithAddStatus(chrHitInfo.getChrid(), _sklInfo.atkId, 0, 0, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        }

        // 相手のダメージ反映
        int dmg = (int)ACTUAL_SP_UpdateDamageWithAddStatus(_sklInfo.rcvId, _sklInfo.atkId, _sklInfo.targetDamage, 10, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);

        // The popup uses the value returned by the update call, not the requested targetDamage, so
        // it shows what the update call returned.
        SetHitDmagePos(_sklInfo.rcvId, _sklInfo.atkId, dmg, false, false, true);

        // Adds onto the shared info object rather than assigning, so repeated bottom hits on the
        // same info sum up in totalDamage.
        _sklInfo.totalDamage += dmg;
    }

    #region SP：螺旋の技 バトルフェーズ
    // トップ
    public void PhaseStealthGeneStart()
    {
        // Public entry for the battle phase; all setup and timing live in the private start
        // method.
        _PhaseSP_StealthGene_Start();
    }

    // SP螺旋の技：ロックオン時矢印エフェクト
    public void StealthGeneSkillArrow(bool _firstFlag)
    {
        // Fixed reach passed to the single-target arrow; only this call consumes it.
        float far = 100.0f;

        // The first flag is passed through unchanged.
        _UpdateSingleTargetArrowWithArea(_firstFlag, far);
    }
    #endregion

    #region SP：螺旋の技 実処理
    /// <summary>
    /// Synchronous part of Stealth Gene: preparation must finish before the coroutine starts,
    /// because every coroutine step reads atkStatus, atkBall and the effects from the info object.
    /// </summary>
    void _PhaseSP_StealthGene_Start()
    {
        // A fresh info object per activation, so no state carries over between uses of the skill.
        StealthGeneInfo execInfo = new StealthGeneInfo();
        _StealthGene_Preparation(execInfo);

        // The phase stays SKLEXECWAIT until the coroutine's last line sets TURNEND.
        SetPhaseSts(PHASE_STS.SKLEXECWAIT);
        StartCoroutine(_PhaseSP_StealthGene(execInfo));
    }

    /// <summary>
    /// Every step is yielded, so radar, flyover, landing and status application run strictly one
    /// after another; only the fighter fade inside the flyover runs in parallel.
    /// </summary>
    IEnumerator _PhaseSP_StealthGene(StealthGeneInfo execInfo)
    {
        // フレーム待ち
        yield return new WaitForFixedUpdate();

        // 攻撃側を画面外へ
        yield return CommonOffsetJumpOutOfScreen(execInfo.atkStatus);

        // レーダーを展開
        execInfo.skillEfc.SetActive(true);
        // The radar must be fully activated before the fighter starts, because the flyover moves
        // the radar's main marker.
        yield return execInfo.skillEfc.script.ActivateRadar();

        // ステルス機の通過
        yield return this.WaitForFixedSeconds(1.2f);
        // Returns only after the fighter finishes its third leg; its fade-out coroutine was
        // started inside and runs alongside.
        yield return _StealthGene_StealthFighter(execInfo);

        // 消えてから少し間をあける
        yield return this.WaitForFixedSeconds(1f);

        // レーダー非表示
        yield return execInfo.skillEfc.script.HideRadar();

        // リングに着地
        yield return _StealthGene_Landing(execInfo);

        // 相手に状態異常を付与
        yield return _StealthGene_ApplyInvincibility(execInfo);

        // HP同期
        yield return StartCoroutine(spMobAnaStart(execInfo.totalDamage));

        // 片付け
        _StealthGene_CleanUp(execInfo);

        // フェーズ終了
        SetPhaseSts(PHASE_STS.TURNEND);
    }

    /// <summary>
    /// Builds the info object, the two effect objects and the radar markers, then puts both
    /// fighters into a 1vs1 display state.
    /// </summary>
    void _StealthGene_Preparation(StealthGeneInfo execInfo)
    {
        // Fills the ids and status/ball references from the two skill ids; everything below reads
        // them, so this call comes first.
        execInfo.Initialize(G_SklUseID, G_SklHitID);

        // レーダー用のエフェクトを生成
        execInfo.skillEfc = new SpSkillEffect<StealthGeneRadar>(
            parent: ParticleEffect.Instance.gameObject,
            prefabType: SpSkillEffectPrefabType.Main);

        // ステルス機用のエフェクトを生成
        execInfo.stealthEff = new SpSkillEffect<StealthGeneFighter>(
            parent: ParticleEffect.Instance.gameObject,
            prefabType: SpSkillEffectPrefabType.Other,
            prefabName: "Stealth");

        // レーダー用のマーカーを追加する
        if (execInfo.skillEfc != null)
        {
            // 味方キャラを指定
            var _enemyChrList = RingStatus.Instance.ChrList.Where(_cs => isTeamChr(_cs.chrid, execInfo.atkStatus.team));

            // Adds one radar point per character that isTeamChr reports as on the attacker's team,
            // placed at that character's current nowpos.
            _enemyChrList.ForEach(_cs =>
            {
                // The attacker's own point is added with the flag true; every other matching
                // character gets false.
                if (_cs.chrid == execInfo.atkId)
                {
                    execInfo.skillEfc.script.AddPoint(_cs.nowpos, true);
                }
                else
                {
                    execInfo.skillEfc.script.AddPoint(_cs.nowpos, false);
                }
            });
        }

        // 1vs1モードに入る
        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VS1, false);

        // 攻撃側構えリセット
        execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
        // Rotation, back fire and boss fire are reset so the jump-out starts from an upright,
        // quiet pose; cleanup turns the boss fire back on.
        execInfo.atkBall.SetOffsetRotZ(0f);
        execInfo.atkBall.BackFireStop();
        execInfo.atkBall._DispBossFire(false);

        // 敵味方共にライフゲージを隠す
        execInfo.atkStatus.HideLifeGaugeIfMyClientEnemy();
        // Both gauges are hidden here; cleanup shows them again with the matching Show call.
        execInfo.rcvStatus.HideLifeGaugeIfMyClientEnemy();

        // 隅っこのエフェクトを消す
        _DispSpChrEffectJump(false, new int[] { execInfo.atkId, execInfo.rcvId });
    }

    /// <summary>
    /// Moves the fighter along a straight line through a point 150 above the ring center and
    /// mirrors that motion on the radar's main marker, in three legs: 0.3s in, 1.1s across the
    /// middle, 0.3s out.
    /// </summary>
    IEnumerator _StealthGene_StealthFighter(StealthGeneInfo execInfo)
    {
        // One fixed-update wait before positions are computed.
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // Distance of the start and end points from the line's center.
        float far    = ARROW_LX3;
        // Distance of the slow middle section's ends from the center; the middle leg covers twice
        // this.
        float near	 = 50.0f;

        // Unit direction rotated 15 about Z; the path runs along +offset to -offset, so it is
        // tilted rather than horizontal.
        Vector3 offset  = Vector3.right.GetZRotated(15.0f);

        // Path center sits 150 above the ring center.
        Vector3 stealthCenter = NIKU.RING_CENTER_POS3 + Vector3.up * 150.0f;

        // startPos and endPos are mirror images through stealthCenter, as are midEndPos and
        // midStartPos.
        Vector3 startPos = stealthCenter + offset * far;
        Vector3 midEndPos = stealthCenter + offset * near;
        Vector3 midStartPos = stealthCenter - offset * near;
        Vector3 endPos = stealthCenter - offset * far;

        // マーカーの移動量を計算
        float radarRadius = execInfo.skillEfc.script.RadarDiameter / 2.0f;
        // Scales world distances so far maps to the radar's radius: for instance, radius 100 and
        // far 400 give rate 0.25, so near 50 lands 12.5 from the radar center.
        float posToRadarRate = (radarRadius / far);

        // ↑のマーカーポジション
        Vector3 radarStartPos = offset * far * posToRadarRate;
        // Radar points omit stealthCenter, so they are relative to the radar's own origin; no end
        // position is needed because the marker is hidden before the last leg.
        Vector3 radarMidEndPos = offset * near * posToRadarRate;
        Vector3 radarMidStartPos = -offset * near * posToRadarRate;

        // Placed before SetActive so the fighter never appears at a stale position.
        execInfo.stealthEff.localPosition = startPos;

        // The fighter becomes visible only now, after the radar is up and the start position is
        // set.
        execInfo.stealthEff.SetActive(true);

        // SE
        SoundManagerUI.Instance.PlaySE(SeId.SE_126, 1.0f);

        // レーダーマーカー初期設定
        execInfo.skillEfc.script.MainPointTr.localPosition = radarStartPos;
        // The marker is shown after its start position is set, matching the fighter's first frame.
        execInfo.skillEfc.script.ShowMain();

        // 始点から中央手前へ
        yield return Fade.FloatFade(_t =>
        {
            // First leg covers far minus near in 0.3s, much faster than the middle leg.
            execInfo.stealthEff.localPosition       = NikuEase.Lerp(startPos, midEndPos, _t, NikuEase.EASING.Linear);
            execInfo.skillEfc.script.MainPointTr.localPosition = NikuEase.Lerp(radarStartPos, radarMidEndPos, _t, NikuEase.EASING.Linear);
        }, 0.3f);

        // Not yielded: the fade waits 0.3s, plays its animation and fades out while the 1.1s
        // middle leg is still moving.
        StartCoroutine(_StealthGene_FighterDissappear(execInfo));

        // 中央を通過
        yield return Fade.FloatFade(_t =>
        {
            // Middle leg covers 2 × near = 100 units in 1.1s; the marker crosses the radar center
            // at the same rate.
            execInfo.stealthEff.localPosition       = NikuEase.Lerp(midEndPos, midStartPos, _t, NikuEase.EASING.Linear);
            execInfo.skillEfc.script.MainPointTr.localPosition = NikuEase.Lerp(radarMidEndPos, radarMidStartPos, _t, NikuEase.EASING.Linear);
        }, 1.1f);

        // マーカーを消す
        execInfo.skillEfc.script.HideMain();

        // Last leg moves only the fighter, since the marker is hidden; by then the parallel fade
        // has usually dropped its alpha.
        yield return Fade.FloatFade(_t =>
        {
            execInfo.stealthEff.localPosition       = NikuEase.Lerp(midStartPos, endPos, _t, NikuEase.EASING.Linear);
        }, 0.3f);
    }

    /// <summary>
    /// Runs alongside the flyover and controls only the fighter's visibility, never its position.
    /// </summary>
    IEnumerator _StealthGene_FighterDissappear(StealthGeneInfo execInfo)
    {
        // 少し待つ
        yield return this.WaitForFixedSeconds(0.3f);

        // フェードアニメーション
        yield return execInfo.stealthEff.script.PlayAnimation();

        // 徐々に薄くする
        yield return Fade.FloatFade(_t =>
        {
            // ExpoIn keeps alpha near 1 for most of the 0.3s and drops it sharply at the end.
            execInfo.stealthEff.script.alpha = NikuEase.Lerp(1.0f, 0.0f, _t, NikuEase.EASING.ExpoIn);
        }, 0.3f);
    }

    /// <summary>
    /// Brings the attacker back from above using offsets only: 1000 → 100 over 0.4s with ExpoOut, a
    /// 0.4s hover, then 100 → 0 over 0.2s with QuadIn.
    /// </summary>
    IEnumerator _StealthGene_Landing(StealthGeneInfo execInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // ジャンプセット
        Vector3 pos1 = Vector3.up * 1000.0f;
        // Hover height between the fast descent and the touchdown.
        Vector3 pos2 = Vector3.up * 100.0f;
        // Zero offset means standing on the ring at its logical position.
        Vector3 pos3 = Vector3.zero;

        // 影の縮小
        StartCoroutine(execInfo.atkBall.ShadowScaleIn(0.3f, 0, 0, 0, Easing.Linear));

        // 上空から降下
        yield return Fade.FloatFade(_t =>
        {
            // ExpoOut covers most of the 900-unit drop early, then slows into the hover.
            Vector3 pos = NikuEase.Lerp(pos1, pos2, _t, NikuEase.EASING.ExpoOut);
            // Only the display offset changes; the logical nowpos is never moved during landing.
            execInfo.atkBall.SetOffsetPos(pos);

        }, 0.4f);

        // 滑走煙 
        execInfo.atkBall.G_BossBottomSmoke.SetActive(true);

        // ちょっと待つ
        yield return this.WaitForFixedSeconds(0.4f);

        // 着地
        yield return Fade.FloatFade(_t =>
        {
            // QuadIn speeds up toward the ground, so the touchdown lands with speed.
            Vector3 pos = NikuEase.Lerp(pos2, pos3, _t, NikuEase.EASING.QuadIn);
            execInfo.atkBall.SetOffsetPos(pos);

        }, 0.2f);

        // 滑走煙 
        execInfo.atkBall.G_BottomSmoke.SetActive(true);
    }

    /// <summary>
    /// Applies a status to the receiver using the attacker's specialData, then runs one zero-damage
    /// update.
    /// </summary>
    IEnumerator _StealthGene_ApplyInvincibility(StealthGeneInfo execInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // 攻撃側のスキルデータを取る
        var addStatusData = execInfo.atkStatus.specialData;

        // ダメージの補正値
        int damage = (int)NikuMath.MulIntFloat(execInfo.oneHitDamage, 5.0f);

        // 相手に状態異常を付与
        AddStatusType.SlashFixedAreaPursuit.AddStatusExecute(execInfo.rcvId, execInfo.atkId, addStatusData.addStatusTurn - 1, damage, false);

        // Gives the status a moment before the zero-damage update runs.
        yield return this.WaitForFixedSeconds(0.5f);

        // Aligns the following update with a physics frame.
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // Zero damage and zero for the fourth argument; the return value is ignored and
        // totalDamage is not changed here.
        ACTUAL_SP_UpdateDamageWithAddStatus(execInfo.rcvId, execInfo.atkId, 0, 0, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
    }

    /// <summary>
    /// Reverses the preparation; must run after the HP sync and before TURNEND.
    /// </summary>
    void _StealthGene_CleanUp(StealthGeneInfo execInfo)
    {
        // 掃除
        execInfo.CleanExecutionInfo();

        // 攻撃側構えリセット
        execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
        // Restores the rotation the flyover and landing may have left.
        execInfo.atkBall.SetOffsetRotZ(0f);

        // 隅っこ展開
        _DispSpChrEffectJump(true, new int[] { execInfo.rcvId });

        // ホバーガス復活
        execInfo.atkBall._DispBossFire(true);
        // Both smoke objects the landing switched on are turned off here.
        execInfo.atkBall.G_BottomSmoke.SetActive(false);
        execInfo.atkBall.G_BossBottomSmoke.SetActive(false);

        // 味方だったらライフゲージを表示する
        execInfo.atkStatus.ShowLifeGaugeIfMyClientEnemy();
        // Mirrors the two Hide calls in preparation, so gauges are visible again for the next
        // turn.
        execInfo.rcvStatus.ShowLifeGaugeIfMyClientEnemy();

        // 待機モーション再開
        execInfo.atkBall.ChgChrIdleON();
    }
    #endregion

    #region バトルフェーズ：イグアスロック
    // トップ
    public void PhaseIguasuLockStart()
    {
        // Public phase entry; the private method does setup and starts the coroutine.
        _PhaseSP_IguasuLock_Start();
    }
    #endregion
    #region SP：イグアスロック 実処理
    /// <summary>
    /// Same pattern as Stealth Gene: synchronous preparation, SKLEXECWAIT, then a coroutine that
    /// ends in TURNEND.
    /// </summary>
    void _PhaseSP_IguasuLock_Start()
    {
        // Fresh info per activation; totalDamage starts from what Initialize sets.
        IguasuLockInfo execInfo = new IguasuLockInfo();
        // Must run before the coroutine because it fills the ids and references every step reads.
        _IguasuLock_Preparation(execInfo);

        // Marks the skill as running until the coroutine finishes.
        SetPhaseSts(PHASE_STS.SKLEXECWAIT);
        // The coroutine owns the info object from here.
        StartCoroutine(_PhaseSP_IguasuLock(execInfo));
    }

    /// <summary>
    /// Each step is awaited through StartCoroutine, so positions left by one step are the start of
    /// the next; three hits add to totalDamage before the HP sync.
    /// </summary>
    IEnumerator _PhaseSP_IguasuLock(IguasuLockInfo execInfo)
    {
        // フレーム待ち
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // 肉薄（Shift移動）
        yield return StartCoroutine(_IguasuLock_GetInPosition(execInfo));

        // 突っ込んで、敵にぶつかる
        yield return StartCoroutine(_IguasuLock_Tackle(execInfo));

        // タックルを受けた敵を取って、下にもぐって、背負い投げる
        yield return StartCoroutine(_IguasuLock_DuckUnderSupplex(execInfo));

        // カットイン描画
        yield return StartCoroutine(StartToEndCutinCo(null));

        // 相手の上に回って引き剥がす
        // HPの反映
        yield return StartCoroutine(_IguasuLock_Execute(execInfo));

        // 加算ダメージ描画
        _IguasuLock_ApplyDamage(execInfo);

        // ジャンプして離れる
        yield return StartCoroutine(_IguasuLock_Finishing(execInfo));

        // HP同期
        yield return StartCoroutine(spMobAnaStart(execInfo.totalDamage));

        // 片付け
        _IguasuLock_CleanUp(execInfo);

        // フェーズ終了
        SetPhaseSts(PHASE_STS.TURNEND);
    }

    /// <summary>
    /// Puts both fighters into a neutral 1vs1 state: idle off, back and boss fire off on both, a
    /// status bit set on the attacker, and gauges hidden.
    /// </summary>
    void _IguasuLock_Preparation(IguasuLockInfo execInfo)
    {
        // Fills ids and references; nothing below works before this.
        execInfo.Initialize(G_SklUseID, G_SklHitID);

        // 1vs1モードに入る
        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VS1, false);

        // 攻撃側構えリセット
        execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
        // Rotation reset so later SetOffsetRotZ calls start from zero.
        execInfo.atkBall.SetOffsetRotZ(0f);
        // Idle motion is stopped so it does not fight the scripted poses.
        execInfo.atkBall.ChgChrIdleOFF();
        execInfo.atkBall.BackFireStop();
        execInfo.atkBall._DispBossFire(false);
        execInfo.rcvBall.BackFireStop();
        // The receiver's fire is stopped as well, because it is swung and carried later.
        execInfo.rcvBall._DispBossFire(false);

        // ステータスフラグを付与
        execInfo.atkStatus.setStatusFlag(1UL << 27);

        // ライフゲージを隠す
        execInfo.atkStatus.HideLifeGaugeIfMyClientEnemy();
        // Hidden here; the receiver's gauge returns in ApplyDamage, and both are restored in
        // cleanup.
        execInfo.rcvStatus.HideLifeGaugeIfMyClientEnemy();

        // エフェクトを消す
        _DispSpChrEffectDefaultChrId(false, new int[] { execInfo.atkId, execInfo.rcvId });
    }

    /// <summary>
    /// Zooms onto the receiver, then jumps the attacker to a point 200 short of the receiver on the
    /// attacker's side, ending in a horizontal attack pose.
    /// </summary>
    IEnumerator _IguasuLock_GetInPosition(IguasuLockInfo execInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // 相手にカメラをズームしてから演出を開始する
        yield return StartCoroutine(RingCamera.Instance.zoomInChrCoroutine(execInfo.rcvId, execInfo.atkId, 0.25f));

        // 突っ込むポジション
        var jumpDir = execInfo.IsEnemyOnRight ? Vector3.left : Vector3.right;
        // With the enemy on the right, jumpDir is left: a receiver at x=100 gives a target at
        // x=-100.
        var jumpTargetPos = execInfo.RcvPos + jumpDir * 200.0f;

        // The preliminary move finishes before the jump is set.
        yield return StartCoroutine(CommonOffsetJumpPreliminaryMove(execInfo.atkStatus));
        // The last argument picks the turn direction: -1 when the enemy is on the right, otherwise
        // 1.
        execInfo.atkBall.SetCommonJumpTurnTo(jumpTargetPos,
                                    150.0f,
                                    3f,
                                    0.0f,
                                    execInfo.IsEnemyOnRight ? -1 : 1);

        // Waits until the ball reports the jump is done before posing.
        yield return StartCoroutine(execInfo.atkBall.WaitForConfReady());
        // The attack pose and rotation are applied once the jump has landed.
        execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.ATACK);
        // The rotation depends on the side: 90 when the enemy is on the right, otherwise
        // KMO_TURN_ROT.
        execInfo.atkBall.SetOffsetRotZ(execInfo.IsEnemyOnRight ? 90f : KMO_TURN_ROT);

        yield return this.WaitForFixedSeconds(0.3f);
    }

    /// <summary>
    /// Dashes into the receiver, lands the first hit, then pushes both fighters 50 further while
    /// keeping their gap.
    /// </summary>
    IEnumerator _IguasuLock_Tackle(IguasuLockInfo execInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // 攻撃側水平姿勢へ
        execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.ATACK);
        execInfo.atkBall.SetOffsetRotZ(execInfo.IsEnemyOnRight ? 90f : KMO_TURN_ROT);

        // 突進
        Vector3 tackleDir = execInfo.IsEnemyOnRight ? Vector3.right : Vector3.left;
        // AtkPos and RcvPos are read at this moment, after the jump.
        Vector3 tackleStartPos = execInfo.AtkPos;
        // Stops AtkRcvDist short of the receiver on the near side: receiver x=100, dist 60, enemy
        // on right gives x=40.
        Vector3 tackleTargetPos = execInfo.RcvPos - tackleDir * execInfo.AtkRcvDist;

        // nowpos and the ball's position are set together every frame so the logical and displayed
        // positions agree.
        yield return StartCoroutine(Fade.FloatFade(_t =>
        {
            Vector3 pos = NikuEase.Lerp(tackleStartPos, tackleTargetPos, _t, NikuEase.EASING.Linear);
            execInfo.atkStatus.nowpos = pos;
            execInfo.atkBall.SetPos(pos);

        }, 0.1f));

        // 被弾姿勢
        execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
        // Idle is stopped so the damage pose sticks.
        execInfo.rcvBall.ChgChrIdleOFF();

        // 被弾SE&ゆれ
        SoundManagerUI.Instance.PlaySE(SeId.SE_20, 1.0f);
        // Shake on impact; the stronger version of this call comes with the third hit.
        G_BoundEffect.SetBoundEx(50.0, 0.3f, false, 15, false);

        // ダメージ反映
        shielded_int dmg = BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, execInfo.oneHitDamage, 5, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);

        // The value returned by the update call, not oneHitDamage, is added to the running total
        // used by the HP sync.
        execInfo.totalDamage += (int)dmg;
        // The popup shows the same returned value.
        SetHitDmagePos(execInfo.rcvId, execInfo.atkId, (int)dmg, false, false, true);

        // ヒットエフェクト
        Vector2 hitEffPos = NikuMath.GetMedPoint((Vector2)execInfo.RcvPos, (Vector2)execInfo.AtkPos);
        // The effect is placed midway between the two fighters.
        _SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, hitEffPos, 0.25f, false, execInfo.isHitWeak, execInfo.atkStatus, 1.0f, 1.0f);

        // 少し押し戻す
        tackleStartPos = execInfo.AtkPos;
        // Pushback starts from where the dash actually ended and goes 50 further in the dash
        // direction.
        tackleTargetPos = tackleStartPos + tackleDir * 50f;

        // 向こう端までに収める
        float enemyBuffer = execInfo.rcvStatus.sizeH + execInfo.AtkRcvDist;
        // Keeps the carried receiver inside the ring: sizeH 40 and dist 60 give buffer 100, so
        // attacker x stays within -200..200.
        tackleTargetPos.x = Mathf.Clamp(tackleTargetPos.x, -300.0f + enemyBuffer, 300.0f - enemyBuffer);

        // QuadOut pushback over 0.1s.
        yield return StartCoroutine(Fade.FloatFade(_t =>
        {
            Vector3 pos = NikuEase.Lerp(tackleStartPos, tackleTargetPos, _t, NikuEase.EASING.QuadOut);
            execInfo.atkStatus.nowpos = pos;
            execInfo.atkBall.SetPos(pos);
            // The receiver is placed AtkRcvDist ahead every frame, so the pair moves as one.
            Vector3 enemyPos = pos + tackleDir * execInfo.AtkRcvDist;
            execInfo.rcvStatus.nowpos = enemyPos;
            execInfo.rcvBall.SetPos(enemyPos);

        }, 0.1f));

        // 攻撃側にカメラをシフトさせる
        RingCamera.ShiftInToChr(execInfo.atkId, execInfo.atkId, 0.2f);

        // Short pause after the camera shift before the throw starts.
        yield return this.WaitForFixedSeconds(0.5f);
    }

    /// <summary>
    /// Over KUMO_SPD_WAIT, the attacker hops up to 200 and back down while swinging the receiver
    /// around an axis at the attacker's ground position, then lands the second hit.
    /// </summary>
    IEnumerator _IguasuLock_DuckUnderSupplex(IguasuLockInfo execInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // 攻撃側構えリセット
        execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
        // Idle off for both so the scripted rotation is not overwritten.
        execInfo.atkBall.ChgChrIdleOFF();
        // 一応被弾姿勢にしておく
        execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
        // Receiver forced into the damage pose before it is swung.
        execInfo.rcvBall.ChgChrIdleOFF();

        float jumpHeight = 200f;
        // With the enemy on the right, the swing runs 0 → 180: the receiver starts AtkRcvDist to
        // the right and ends AtkRcvDist to the left, passing overhead at 90.
        float dropSpinStart = execInfo.IsEnemyOnRight ? 0f : 180.0f;
        float dropSpinFinal =    execInfo.IsEnemyOnRight ? 180.0f : 0f;
        float atkRotStart = execInfo.IsEnemyOnRight ? KMO_TURN_ROT : 90.0f;
        float atkRotFinal =    execInfo.IsEnemyOnRight ? 50.0f : -50.0f;
        float rcvRotStart = 0f;
        // The receiver turns 270 in the direction that matches the swing.
        float rcvRotFinal =   execInfo.IsEnemyOnRight ? 270.0f : -270.0f;

        // 体力ゲージ隠し
        execInfo.rcvLife.HideDamageAnime();

        // Captured once; the loop moves the attacker only by offset, so this base does not drift.
        Vector3 rcvPosBase = execInfo.AtkPos;
        yield return StartCoroutine(Fade.FloatFade(_t =>
        {
            // 高さ・個別の回転角を取得
            float height = NikuEase.LerpWave(0f, jumpHeight, _t, NikuEase.EASING.CubicOut, NikuEase.EASING.CubicIn, 1.0f, 0f);
            // All three angles use the same _t, so the swing and both spins stay in step.
            float dropSpinAngle = NikuEase.Lerp(dropSpinStart, dropSpinFinal, _t, NikuEase.EASING.Linear);
            float atkRotAngle = NikuEase.Lerp(atkRotStart, atkRotFinal, _t, NikuEase.EASING.Linear);
            float rcvRotAngle = NikuEase.Lerp(rcvRotStart, rcvRotFinal, _t, NikuEase.EASING.Linear);

            // キャラの高さ
            Vector2 jumpPubPos = Vector2.up * height;
            // 放り投げ機構：振り回し軸を中心とした振り回し
            Vector3 spinOffset = Vector3.right.GetZRotated(dropSpinAngle) * execInfo.AtkRcvDist;
            // The vertical part of the swing goes into the receiver's offset, on top of the
            // attacker's current hop height.
            Vector2 spinAxisOffset = jumpPubPos + Vector2.up * spinOffset.y;
            // The horizontal part moves the receiver's logical position along the ground.
            Vector3 spinRotaryOffset = Vector3.right * spinOffset.x;

            // 反映
            execInfo.atkBall.SetOffsetPos(jumpPubPos);
            // The attacker changes only offset and rotation; its logical position stays fixed for
            // the whole throw.
            execInfo.atkBall.SetOffsetRotZ(atkRotAngle);
            execInfo.rcvStatus.nowpos = rcvPosBase + spinRotaryOffset;
            execInfo.rcvBall.SetPos(rcvPosBase + spinRotaryOffset);
            execInfo.rcvBall.SetOffsetPos(spinAxisOffset);
            // The receiver's position, offset and rotation are all rewritten every frame.
            execInfo.rcvBall.SetOffsetRotZ(rcvRotAngle);

        }, KUMO_SPD_WAIT));

        // 被弾姿勢
        execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
        // Reasserted after the throw so the landing frame shows damage.
        execInfo.rcvBall.ChgChrIdleOFF();

        // 被弾SE&ゆれ&エフェクト
        SoundManagerUI.Instance.PlaySE(SeId.SE_29, 1.0f);
        // The shake comes with SE_29 and a crack effect for the slam.
        G_BoundEffect.SetBoundEx(50.0, 0.3f, false, 15, false);
        // Crack is placed at the receiver's logical position after the throw, which is on the far
        // side from where it started.
        GimicManager.Instance.SetGimicPrefab(execInfo.RcvPos.x, execInfo.RcvPos.y, GimicManager.GIMIC_OBJ_ID.CRACK, 2.5f);

        // ダメージ反映
        shielded_int dmg = BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, execInfo.oneHitDamage, 5, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);

        // Second hit added to the total.
        execInfo.totalDamage += (int)dmg;
        // The popup shows the value returned by the update call.
        SetHitDmagePos(execInfo.rcvId, execInfo.atkId, (int)dmg, false, false, true);

        // ヒットエフェクト
        Vector2 hitEffPos = NikuMath.GetMedPoint((Vector2)execInfo.RcvPos, (Vector2)execInfo.AtkPos);
        // Same midpoint placement as the tackle hit.
        _SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, hitEffPos, 0.25f, false, execInfo.isHitWeak, execInfo.atkStatus, 1.0f, 1.0f);

        // Pause before the cut-in runs in the caller.
        yield return this.WaitForFixedSeconds(0.5f);
    }

    /// <summary>
    /// Moves the attacker on top of the receiver, bends it around a pivot, shakes both, then pulls
    /// away while the third hit lands.
    /// </summary>
    IEnumerator _IguasuLock_Execute(IguasuLockInfo execInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // 攻撃側構えリセット
        execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
        // Idle off again because the cut-in ran in between.
        execInfo.atkBall.ChgChrIdleOFF();
        // 一応被弾姿勢にしておく
        execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
        // Damage pose reapplied to the receiver.
        execInfo.rcvBall.ChgChrIdleOFF();

        // Arc peak for the climb is half the attacker's height.
        float atkUpperOffset = execInfo.atkStatus.sizeH * 0.5f;
        float atkRotStart = execInfo.IsEnemyOnRight ? 50f : -50.0f;
        float atkRotFinal = execInfo.IsEnemyOnRight ? SD_ROT_RETURNJUMP : KUMO_ROT_DOWNPC;
        Vector3 atkPosStart = execInfo.AtkPos;
        // Target: 0.75 of the receiver's size toward the attacker's side, and one attacker height
        // up.
        Vector3 atkPosFinal =   execInfo.RcvPos
            + (execInfo.IsEnemyOnRight ? Vector3.left : Vector3.right) * execInfo.rcvStatus.sizeH * 0.75f
            + Vector3.up * execInfo.atkStatus.sizeH;   // 上部に囲い込み

        // Shadow scaling runs unawaited, alongside the climb.
        StartCoroutine(execInfo.atkBall.ShadowScaleOut(0.1f, 0f, 0.0f, 0.0f, Easing.Linear));
        // The logical position moves in a straight line while the offset adds an arc that returns
        // to 0 at the end.
        yield return StartCoroutine(Fade.FloatFade(_t =>
        {
            // 高さ・個別の回転角を取得
            float atkRot = NikuEase.Lerp(atkRotStart, atkRotFinal, _t, NikuEase.EASING.Linear);
            Vector3 atkPos = NikuEase.Lerp(atkPosStart, atkPosFinal, _t, NikuEase.EASING.Linear);
            float atkHeight = NikuEase.LerpWave(0f, atkUpperOffset, _t, NikuEase.EASING.QuadOut, NikuEase.EASING.QuadIn, 1.0f, 0f);
            Vector2 atkOffset = Vector2.up * atkHeight;

            // ポジション登録（物理座標）
            execInfo.atkStatus.nowpos = atkPos;
            execInfo.atkBall.SetPos(atkPos);
            // オフセット更新
            execInfo.atkBall.SetOffsetPos(atkOffset);
            execInfo.atkBall.SetOffsetRotZ(atkRot);

        }, 0.4f));

        // Short hold on top before bending.
        yield return this.WaitForFixedSeconds(0.2f);

        // 曲げポーズ
        float pullAngle = execInfo.IsEnemyOnRight ? JRS_ATKSTAND1_X : 70.0f;
        // Starts from 0, which matches the rotation used at the end of the bend.
        float curAngle = 0f;                                                        // 初期角度
        // The pivot is one attacker height below its current logical position; at angle 0 the
        // formula returns exactly AtkPos.
        Vector3 rotPivot = execInfo.AtkPos + Vector3.down * execInfo.atkStatus.sizeH;   // 回転の中心
        yield return StartCoroutine(Fade.FloatFade(_t =>
        {
            // 回転を取る(0 → pullAngle)
            float angle = NikuEase.Lerp(curAngle, pullAngle, _t, NikuEase.EASING.CubicOut);
            // 回転後の上向きベクトルを取る。
            Vector3 rotRightVec = Vector3.up.GetZRotated(angle) * execInfo.atkStatus.sizeH;
            // セット
            execInfo.atkBall.SetOffsetRotZ(angle);
            execInfo.atkStatus.nowpos = rotPivot + rotRightVec;
            // Position and rotation use the same angle, so the body swings like a rod about the
            // pivot.
            execInfo.atkBall.SetPos(rotPivot + rotRightVec);

        }, 0.3f));

        // Hold the bent pose before the shake.
        yield return this.WaitForFixedSeconds(0.3f);

        // 振動
        execInfo.atkBall.SetCharaVibe(0.8f);
        // Both fighters shake together for 0.5s, then both are cleared.
        execInfo.rcvBall.SetCharaVibe(0.8f);
        // Shake duration.
        yield return this.WaitForFixedSeconds(0.5f);
        execInfo.atkBall.ClrCharaVibe();
        // Both shakes are cleared before the pull.
        execInfo.rcvBall.ClrCharaVibe();

        // Short hold between the shake and the pull.
        yield return this.WaitForFixedSeconds(0.2f);

        // 引き剥がす
        Vector3 breakDir = execInfo.IsEnemyOnRight ? Vector3.left : Vector3.right;
        // The pull starts from wherever the bend left the attacker.
        Vector3 atkStartPos = execInfo.AtkPos;
        // Moves half the receiver's size away from the receiver's side.
        Vector3 atkFinalPos = atkStartPos + breakDir * execInfo.rcvStatus.sizeH * 0.5f;
        // Kept as a handle rather than awaited, so the hit below lands while the pull is still
        // moving; it is awaited further down.
        var breakCo = StartCoroutine(Fade.FloatFade(_t =>
        {
            Vector3 atkPos = NikuEase.Lerp(atkStartPos, atkFinalPos, _t, NikuEase.EASING.CubicOut);

            // ポジション登録（物理座標）
            execInfo.atkStatus.nowpos = atkPos;
            execInfo.atkBall.SetPos(atkPos);

        }, 0.1f));

        // 被弾姿勢
        execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
        // Damage pose reapplied for the final hit.
        execInfo.rcvBall.ChgChrIdleOFF();

        // 被弾SE&ゆれ
        SoundManagerUI.Instance.PlaySE(SeId.SE_30, 1.0f);
        // Strongest shake of the skill: 100 over 1.0s, against 50 over 0.3s earlier.
        G_BoundEffect.SetBoundEx(100.0, 1.0f, false, 15, false);

        // ダメージ反映
        shielded_int dmg = BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, execInfo.oneHitDamage, 10, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);

        // Third hit added; totalDamage now holds the sum of three returned values.
        execInfo.totalDamage += (int)dmg;
        // The popup shows the returned value.
        SetHitDmagePos(execInfo.rcvId, execInfo.atkId, (int)dmg, false, false, true);

        // The sound-effect text is anchored on the receiver, with offsets 30 and 50.
        _StartSkillOnomatopoeia(execInfo.rcvId, 30.0f, 50.0f, false, 1.0f, 1.0f);

        // ヒットエフェクト
        Vector3 hitEffPos = execInfo.RcvPos + (execInfo.IsEnemyOnRight ? Vector3.left : Vector3.right) * execInfo.rcvStatus.sizeH;
        // The effect sits on the attacker's side edge of the receiver, one receiver size away from
        // its center.
        _SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, hitEffPos, 0.25f, false, execInfo.isHitWeak, execInfo.atkStatus, 1.0f, 1.0f);

        // 投げ飛ばしが完了するまで待つ
        yield return breakCo;

        // Extra pause after the pull completes.
        yield return this.WaitForFixedSeconds(0.4f);
    }

    /// <summary>
    /// Shows the receiver's gauge, then runs a zero-damage update and a zero popup; the three hits
    /// were applied earlier.
    /// </summary>
    void _IguasuLock_ApplyDamage(IguasuLockInfo execInfo)
    {
        // ライフゲージを表示する
        execInfo.rcvStatus.ShowLifeGaugeIfMyClientEnemy();

        // The return value is ignored; totalDamage is not changed here.
        ACTUAL_SP_UpdateDamageWithAddStatus(execInfo.rcvId, execInfo.atkId, 0, 0, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        // Popup of 0 on the receiver.
        SetHitDmagePos(execInfo.rcvId, execInfo.atkId, 0, false, false, true);
    }

    /// <summary>
    /// Zooms out and jumps the attacker 150 beyond the receiver in the tackle direction, clamped to
    /// the ring.
    /// </summary>
    IEnumerator _IguasuLock_Finishing(IguasuLockInfo execInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        // Not awaited; the zoom runs while the jump is being set.
        RingCamera.ZoomOUT(0.25f);

        // ジャンプさせる
        Vector3 jumpDir = execInfo.IsEnemyOnRight ? Vector3.right : Vector3.left;
        // With the enemy on the right, receiver x=200 gives 350, clamped to 300 below.
        Vector3 jumpPos = execInfo.RcvPos + jumpDir * 150f;
        // Limits only x to -300..300; y stays as computed.
        jumpPos.x = Mathf.Clamp(jumpPos.x, -300f, 300f);
        // Higher arc than the approach (200 against 150), with turn direction chosen the same way.
        execInfo.atkBall.SetCommonJumpTurnTo(jumpPos,
                                   200.0f,
                                   3f,
                                   0.0f,
                                   execInfo.IsEnemyOnRight ? -1 : 1);

        // Shadow scale-in runs in parallel with the jump.
        StartCoroutine(execInfo.atkBall.ShadowScaleIn(0.1f, 0f, 0.0f, 0.0f, Easing.Linear));
        // Waits for the jump to finish before the HP sync in the caller.
        yield return StartCoroutine(execInfo.atkBall.WaitForConfReady());
        // Short settle time after landing.
        yield return this.WaitForFixedSeconds(0.2f);
    }
    #endregion
}
