/*
 * Runs the battle sequences for three special skills as coroutines on the battle UI. The
 * ShutTheShisaJaws skill is split into ring kicks, a final kick, a finishing step and a cleanup,
 * all reading and writing one shared info object. The disaster tank and butt drive skills each
 * have a public start method that launches a main coroutine. That coroutine sets up, plays each
 * stage in order with yield return, and ends by running its exit step and setting the phase to
 * TURNEND on both the failure path and the normal path. Positions, damage totals and captured
 * characters pass between stages through the per-skill info object created at the start of each
 * main coroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using NORVIRIX;
using Beltelio;
using UnityEngine;

public partial class SeqBattle : UIBase
{
    //=========================================================================================
    // * Execute
    //=========================================================================================

    // 鮫顎
    private IEnumerator _ShutTheShisaJaws_RingKicks(ShutTheShisaJawsInfo execInfo)
    {
        // Yields one fixed update before the first step; each coroutine in this file opens the
        // same way.
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // Plays three kicks in sequence, each awaited, so a kick's return swing and 0.5 s pause
        // finish before the next one starts. With i = 0 the bite uses the full-open lowest size;
        // with i = 1 and 2 it uses the half-open one.
        for (int i = 0; i < 3; ++i)
        {
            float lowestPixelSize = (i == 0)
                ? execInfo.FullOpenLowestPixelSize
                : execInfo.HalfOpenLowestPixelSize;
            yield return _ShutTheShisaJaws_RingKick(execInfo, lowestPixelSize);
        }
    }

    /// <summary>
    /// One kick pulls the attacker and the rope toward RopeKickPos and lands the hit while the pull
    /// is still running. It then bites the jaw down to _lowestPixelSize, applies one hit of damage,
    /// reopens the jaw to the half-open size and swings the attacker back to the start point.
    /// </summary>
    private IEnumerator _ShutTheShisaJaws_RingKick(ShutTheShisaJawsInfo execInfo, float _lowestPixelSize)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // Start and end are captured once, so the lambdas below interpolate between fixed points
        // even though atkStatus.nowpos is overwritten on every step.
        Vector3 curPos = execInfo.AtkPos;
        Vector3 moveTarget = execInfo.RopeKickPos;
        // ロープを引っ張るのが終わるまでに動かす
        Coroutine kickCo = StartCoroutine(Fade.FloatFade(t =>
        {
            // QuadIn makes the pull start slowly and speed up into the kick; on every step the
            // rope is pulled downward to follow the attacker.
            Vector3 nowPos = NikuEase.Lerp(curPos, moveTarget, t, NikuEase.EASING.QuadIn);
            execInfo.atkStatus.nowpos = nowPos;
            execInfo.ropeEff.script.PullKumoRope(NIKU_ENUMS.NIKUDIR.DW, nowPos);
        }, 0.1f));

        // 0.08 s is shorter than the 0.1 s pull, so the kick sound, bound and hit effect fire just
        // before the pull reaches RopeKickPos.
        yield return this.WaitForFixedSeconds(0.08f);
        // 鋭いキック
        Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_20);
        // 跳ね返りエフェクト開始
        G_BoundEffect.SetBoundEx(30d, 0.5f, true, 15, false);

        // ヒットエフェクト
        Vector3 kickPos = execInfo.AtkPos + Vector3.up * execInfo.atkStatus.sizeH;
        HitEffectManager.Instance.SetHitEffectPos(HitEffectManager.HIT_TYPE_STS.HITEFFECT_01,
            kickPos.x, kickPos.y, 0.25f, 0.0f, 0.0f, 1.0f, 1.0f,
            HitEffect.HIT_REGIST_MODE.COMMON);

        // 鮫顎を下げる
        StartCoroutine(execInfo.rcvBall.ShisaJawsBite(0.1f, _lowestPixelSize, execInfo.MaxHiddenPixelHeight));
        // The receiver's bite runs unawaited alongside the jaw effect's 0.15 s close; only the jaw
        // close is waited on before the pull coroutine is awaited.
        yield return execInfo.skillEfc.script.MoveJaw(0.15f, 0f);

        // ロープを引っ張るのが終わるまで待つ
        yield return kickCo;

        // SKILL文字列
        _StartSkillOnomatopoeia(execInfo.rcvId, 30.0f, 50.0f, false);
        Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_31);

        // 壊すカウント
        _SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, execInfo.rcvStatus.nowpos,
            0.25f, false, execInfo.isHitWeak, execInfo.atkStatus);
        // Each ring kick applies oneHitDamage with NormalKickHit as the hit count, and the
        // returned value, cast to int, is the number shown.
        int dmg = (int)BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, execInfo.oneHitDamage,
            execInfo.NormalKickHit, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        SetHitDmagePos(execInfo.rcvId, execInfo.atkId, dmg, false, false, true);

        // 血を出す
        execInfo.bloodEff.localPosition = execInfo.FallPos;
        // The blood effect is moved to FallPos before it is activated. It stays on through the 0.3
        // s hold and the return swing and is switched off only after the rope is back.
        execInfo.bloodEff.SetActive(true);

        yield return this.WaitForFixedSeconds(0.3f);

        // 鮫顎を戻す
        Coroutine jawCo = execInfo.skillEfc.script.MoveJaw(0.3f, 0.7f);

        // 鮫顎を上げる
        StartCoroutine(execInfo.rcvBall.ShisaJawsOpen(0.3f, execInfo.HalfOpenLowestPixelSize, execInfo.MaxHiddenPixelHeight));

        // ロープを戻す
        yield return Fade.FloatFade(t =>
        {
            // 座標を位置補完
            Vector3 nowPos = NikuEase.Lerp(moveTarget, curPos, t, NikuEase.EASING.QuadOut);
            // QuadOut reverses the pull: fast away from RopeKickPos, easing into the start point,
            // with the rope following the attacker back.
            execInfo.atkStatus.nowpos = nowPos;
            execInfo.ropeEff.script.PullKumoRope(NIKU_ENUMS.NIKUDIR.DW, nowPos);
        }, 0.2f);
        execInfo.bloodEff.SetActive(false);

        // 一瞬溜めて
        yield return this.WaitForFixedSeconds(0.5f);
    }

    /// <summary>
    /// The last kick starts with a 0.5 s charge vibration and an eye flash, then a longer 0.2 s
    /// pull with a bigger bound. After the pull the rope is cut and the bound switches to endless
    /// until SetBoundFinish at the end.
    /// </summary>
    IEnumerator _ShutTheShisaJaws_FinalKick(ShutTheShisaJawsInfo execInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // The vibration started here is stopped explicitly by ClrCharaVibe after the 0.5 s wait.
        execInfo.atkBall.SetCharaVibe(0.8f);

        yield return this.WaitForFixedSeconds(0.5f);
        execInfo.atkBall.ClrCharaVibe();

        // 目をキラーン
        Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_123);
        yield return execInfo.skillEfc.script.EyeFlash();

        Vector3 curPos = execInfo.AtkPos;
        Vector3 moveTarget = execInfo.RopeKickPos;

        // ロープを引っ張るのが終わるまでに動かす
        Coroutine kickCo = StartCoroutine(Fade.FloatFade(t =>
        {
            Vector3 nowPos = NikuEase.Lerp(curPos, moveTarget, t, NikuEase.EASING.QuadIn);
            execInfo.atkStatus.nowpos = nowPos;
            execInfo.ropeEff.script.PullKumoRope(NIKU_ENUMS.NIKUDIR.DW, nowPos);
        }, 0.2f));

        // The hit lands 0.13 s into the 0.2 s pull, again before the pull ends.
        yield return this.WaitForFixedSeconds(0.13f);

        // ぶっとい蹴り
        Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_28);
        // 跳ね返り効果オーバー
        G_BoundEffect.SetBoundEx(60d, 0.5f, true, 15, false);

        // ヒットエフェクト
        Vector3 kickPos = execInfo.AtkPos + Vector3.up * execInfo.atkStatus.sizeH;
        HitEffectManager.Instance.SetHitEffectPos(HitEffectManager.HIT_TYPE_STS.HITEFFECT_SP,
            kickPos.x, kickPos.y, 0.25f, 0.0f, 0.0f, 1.0f, 1.0f,
            HitEffect.HIT_REGIST_MODE.COMMON);

        // 鮫顎を下げる
        StartCoroutine(execInfo.rcvBall.ShisaJawsBite(0.1f, execInfo.HalfOpenLowestPixelSize, execInfo.MaxHiddenPixelHeight));
        // Unlike the ring kicks, this bite always uses the half-open lowest size, the same size
        // the ring kick's reopen step passes.
        yield return execInfo.skillEfc.script.MoveJaw(0.15f, 0f);

        // ロープを引っ張るのが終わった時
        yield return kickCo;
        // ロープを切り,揺れ制御を元に戻し,跳ね返りエフェクトを終了処理へ移行させる
        execInfo.ropeEff.script.BoundOneKumoRope(NIKU_ENUMS.NIKUDIR.DW);
        // The break flag is set, one fixed update passes, and only then does the endless bound
        // start, so the two changes land in separate fixed steps.
        G_BoundEffect.G_BoundBreakFlag = true;
        yield return YieldInstructionCache.WaitForFixedUpdate;
        G_BoundEffect.SetBoundEndless(20.0d);

        yield return this.WaitForFixedSeconds(0.3f);

        // とどめを刺してるのでガード無視
        HitStop.Instance.SetHitStop(execInfo.atkId, NIKU_ENUMS.HITTYPE.SKILL, true, 0.0f);

        // SKILL文字列
        _StartSkillOnomatopoeia(execInfo.rcvId, 30.0f, 50.0f, false);
        Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_30);

        // 壊すカウント
        _SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, execInfo.rcvStatus.nowpos,
            0.25f, false, execInfo.isHitWeak, execInfo.atkStatus);
        // LastKickHit replaces NormalKickHit as the hit count for this final blow.
        int dmg = (int)BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, execInfo.oneHitDamage,
            execInfo.LastKickHit, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        SetHitDmagePos(execInfo.rcvId, execInfo.atkId, dmg, false, false, true);

        // 血を出す
        execInfo.bloodLEff.localPosition = execInfo.FallPos;
        // A separate blood object, bloodLEff, is used here, and this coroutine does not switch it
        // off.
        execInfo.bloodLEff.SetActive(true);
        yield return this.WaitForFixedSeconds(0.3f);

        // 血の雨
        execInfo.bloodRainEff.SetActive(true);
        yield return this.WaitForFixedSeconds(0.8f);

        // After 0.8 s, Stop is called on the first entry of the rain effect's script list, while
        // the object itself stays active.
        execInfo.bloodRainEff.script[0].Stop();

        // 跳ね返りエフェクト終了処理へ
        G_BoundEffect.SetBoundFinish();
    }

    /// <summary>
    /// Hides the reset behind a white screen. It fades to white, waits for the attacker's jump,
    /// swaps the receiver and the rope back to normal display while the screen is covered, then
    /// fades back and computes the final damage.
    /// </summary>
    private IEnumerator _ShutTheShisaJaws_Finishing(ShutTheShisaJawsInfo execInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // 飼い主に受信姿勢を取らせる
        execInfo.atkBall.SetCommonJumpTurnTo(execInfo.AtkPos, 200.0f, 2.0f, 0.0f, 2);

        yield return this.WaitForFixedSeconds(0.4f);
        // The damage animation is hidden before the whiteout and shown again only after the fade
        // back, so it does not play during the swap.
        execInfo.rcvLife.HideDamageAnime();

        // Alpha goes to 1 over 0.2 s, and the 0.3 s wait after it covers the fade before anything
        // changes underneath.
        execInfo.whiteoutEff.script.ChangeAlpha(1f, 0.2f, null);

        yield return this.WaitForFixedSeconds(0.3f);

        // 受信待ち
        yield return execInfo.atkBall.WaitForConfReady();

        // Everything from here up to the fade back runs while the screen is white. The jaw effect
        // is hidden, the receiver is unsunk and laid at 90 degrees, and the normal down rope
        // replaces the rope effect.
        execInfo.skillEfc.SetActive(false);
        execInfo.rcvBall.ShisaJawsResetSink();
        execInfo.rcvBall.SetOffsetRotZ(90f, false);
        StartCoroutine(execInfo.rcvBall.ShadowScaleIn(0.01f, 0f, 0f));
        RingRope.Instance.SetRopeDisp(NIKU_ENUMS.NIKUDIR.DW, true);
        execInfo.ropeEff.SetActive(false);

        yield return this.WaitForFixedSeconds(0.2f);

        execInfo.whiteoutEff.script.ChangeAlpha(0f, 0.3f, null);

        yield return this.WaitForFixedSeconds(0.3f);
        execInfo.rcvLife.ShowDamageAnime();
        execInfo.rcvStatus.ShowLifeGaugeIfMyClientEnemy();

        // ダメージ計算
        int dmg = (int)ACTUAL_SP_UpdateDamageWithAddStatus(
            execInfo.rcvId, execInfo.atkId, 0, 0, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        // The call passes 0 for damage and hit count. totalDamage becomes the returned figure
        // minus what it held before: a return of 500 with 120 already stored leaves 380.
        execInfo.totalDamage = dmg - execInfo.totalDamage;
    }

    /// <summary>
    /// Restores both characters after the sequence. The info object is cleaned first, and
    /// rcvStatus, rcvBall, atkStatus and atkBall are read from it afterwards, so they must still be
    /// usable after CleanExecutionInfo.
    /// </summary>
    private void _ShutTheShisaJaws_CleanUp(ShutTheShisaJawsInfo execInfo)
    {
        execInfo.CleanExecutionInfo();

        // かみつかれて生き残った場合の処理
        if (execInfo.rcvStatus.isEnemyAlive)
        {
            // Only a surviving receiver gets its rotation, idle motion, life gauge, back fire,
            // boss fire and weak state back.
            execInfo.rcvBall.SetOffsetRotZ(0);
            execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
            execInfo.rcvBall.ChgChrIdleON();
            _DispSpChrEffectJump(true, execInfo.rcvId);
            execInfo.rcvStatus.ShowLifeGaugeIfMyClientEnemy();
            execInfo.rcvBall.BackFireReStart();
            execInfo.rcvBall._DispBossFire(true);
            execInfo.rcvBall.SetWeakON();
        }

        // 静止モーション
        execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
        // The attacker is restored whether or not the receiver survived.
        execInfo.atkBall.SetOffsetRotZ(0);

        _DispSpChrEffectJump(true, execInfo.atkId);
        execInfo.atkStatus.ShowLifeGaugeIfMyClientEnemy();

        execInfo.atkBall.ChgChrIdleON();
        // Clears one status flag on the attacker using a fixed mask value.
        execInfo.atkStatus.clrStatusFlag(134217728ul);
    }

    //--------------------------------------------------------------------------------------
    /// <summary>
    /// ディザスタータンク　関数群
    /// </summary>
    //--------------------------------------------------------------------------------------
    public void DisasterTankStart()
    {
        // Returns at once; the whole skill runs in the started coroutine.
        StartCoroutine(DisasterTankMain());
    }

    public void DisasterTankSkillArrow(bool _firstFlag)
    {
        // Same target-arrow update as ButtDriveSkillArrow, with _firstFlag passed straight
        // through.
        _UpdateTagergetArrow(_firstFlag);
    }

    IEnumerator DisasterTankMain()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // The info object is built from the current skill user and hit ids, and it carries state
        // through every stage below.
        DisasterTankInfo sklInfo = new DisasterTankInfo(G_SklUseID, G_SklHitID);

        // セットアップ
        if (!DisasterTankSetup(sklInfo))
        {
            // On setup failure the exit step still runs to undo what setup changed, and the turn
            // ends with no animation.
            DisasterTankExit(sklInfo);
            SetPhaseSts(PHASE_STS.TURNEND);
            yield break;
        }

        // カメラズーム
        yield return StartCoroutine(RingCamera.Instance.zoomInChrCoroutine(sklInfo.atkId, sklInfo.atkId));

        // 変形演出
        yield return StartCoroutine(DisasterTankTransform(sklInfo));

        // 戻す
        yield return StartCoroutine(RingCamera.Instance.zoomOutCoroutine());

        // 初期位置へ移動
        yield return StartCoroutine(StartToEndCutinCo());

        // 敵へ交互に移動
        yield return StartCoroutine(DisasterTankBoundMove(sklInfo));

        // 2連撃でダメージ
        Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_28);
        G_BoundEffect.SetBoundEx(40d, 0.5f, false, 15, false);
        yield return this.WaitForFixedSeconds(0.5f);

        // ダメージ判定
        DisasterTankAttack(sklInfo);
        // spMobAnaStart receives totalDamage, which DisasterTankAttack filled with the receiver's
        // damage only.
        yield return this.WaitForFixedSeconds(0.5f);

        // SPモブアナ演出
        yield return StartCoroutine(spMobAnaStart(sklInfo.totalDamage));

        // 初期位置へ戻る
        yield return StartCoroutine(DisasterTankReturn(sklInfo));

        // 終了
        DisasterTankExit(sklInfo);
        SetPhaseSts(PHASE_STS.TURNEND);
    }

    /// <summary>
    /// Returns false when the tank effect has no script. By then StartSP and the hide calls have
    /// already run, which is why the caller's failure path runs DisasterTankExit.
    /// </summary>
    bool DisasterTankSetup(DisasterTankInfo _sklInfo)
    {
        // 初期化
        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VSALL);

        _sklInfo.atkBall.SetOffsetRotZ(0f);
        _sklInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
        // Switches off jump effects, life gauges, idle motion and back fire on both characters for
        // the sequence.
        _DispSpChrEffectJump(false, _sklInfo.atkId, _sklInfo.rcvId);
        DisasterTankChangeEffect(false, _sklInfo.atkId, _sklInfo.rcvId);

        // コンポーネント取得
        _sklInfo.tankObject = new SpSkillEffect<DisasterTankEffect>(_sklInfo.atkBall.G_BallHeadTrn.gameObject,
          SpSkillEffectPrefabType.Main);
        if (_sklInfo.tankObject.script == null)
        {
            return false; // スクリプトなしでは進められない
        }

        // The phase becomes SKLEXECWAIT only on success; on failure the caller sets TURNEND
        // instead.
        SetPhaseSts(PHASE_STS.SKLEXECWAIT);
        return true;
    }
    void DisasterTankExit(DisasterTankInfo _sklInfo)
    {
        // The tank effect is destroyed here on both the normal path and the failure path.
        _sklInfo.tankObject.SafeDestroy();

        _DispSpChrEffectJump(true, _sklInfo.atkId, _sklInfo.rcvId);
        DisasterTankChangeEffect(true, _sklInfo.atkId);

        // The attacker is restored unconditionally, but the receiver only if it is alive.
        if (isChrAlive(_sklInfo.rcvId))
        {
            _sklInfo.rcvBall.SetOffsetRotZ(0f);
            _sklInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
            DisasterTankChangeEffect(true, _sklInfo.rcvId);
        }
    }

    /// <summary>
    /// Applies the same switch to every id given. True shows the gauge and starts idle motion and
    /// back fire; false reverses all three. Each id indexes both G_Ring.ChrList and G_ChrBall, so
    /// it must be valid in both.
    /// </summary>
    void DisasterTankChangeEffect(bool _b, params int[] _ids)
    {
        foreach (var i in _ids)
        {
            ChrStatus stat = G_Ring.ChrList[i];
            ChrBall ball = G_ChrBall[i];

            if (_b)
            {
                stat.ShowLifeGaugeIfMyClientEnemy();
                ball.ChgChrIdleON();
                ball.BackFireReStart();
            }
            else
            {
                stat.HideLifeGaugeIfMyClientEnemy();
                ball.ChgChrIdleOFF();
                ball.BackFireStop();
            }
        }
    }


    // 変形演出
    IEnumerator DisasterTankTransform(DisasterTankInfo _sklInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // ジャンプオフセット
        Vector2 JumpOffset = Vector2.up * (_sklInfo.atkSize * PHANTOM_FALL_SCALE);
        // The first lift is atkSize scaled by PHANTOM_FALL_SCALE, and the tank then rises a
        // further 24 units above that to JumpHeightTop.
        Vector2 JumpHeightTop = JumpOffset + Vector2.up * 24.0f;

        // ふわっと
        yield return StartCoroutine(Fade.FloatFade(t =>
        {
            _sklInfo.atkBall.SetOffsetPos(NikuEase.Lerp(Vector2.zero, JumpOffset, t, NikuEase.EASING.Linear));
        }, 0.15f));

        // 移動キャラを消して
        _sklInfo.atkBall.SetCharaDispOFF();
        // The character sprite is hidden while its shadow stays, and the tank effect appears in
        // its place, facing according to isLeftStand.
        _sklInfo.atkBall.SetShadowON();
        _sklInfo.tankObject.SetActive(true);
        _sklInfo.tankObject.script.SetAnime(new DisasterTankEffect.LegAnime[] { DisasterTankEffect.LegAnime.Neutral });
        _sklInfo.tankObject.script.SetDispDir(_sklInfo.isLeftStand);
        yield return StartCoroutine(Fade.FloatFade(t =>
        {
            _sklInfo.atkBall.SetOffsetPos(NikuEase.Lerp(JumpOffset, JumpHeightTop, t, NikuEase.EASING.QuadOut));
        }, 0.4f));

        // ジャンプ落下
        yield return StartCoroutine(_sklInfo.tankObject.script.SetAnimeCoroutine(new DisasterTankEffect.LegAnime[] {
          DisasterTankEffect.LegAnime.TurnTopBack,
          DisasterTankEffect.LegAnime.TurnTopFront,
          DisasterTankEffect.LegAnime.PullMed,
          DisasterTankEffect.LegAnime.PullBottom,
        }));

        // 着地振動
        _sklInfo.atkBall.SetCharaVibeTime(1f, 0.1f);
        yield return this.WaitForFixedSeconds(0.1f);

        // 脚変形2
        yield return StartCoroutine(_sklInfo.tankObject.script.SetAnimeCoroutine(new DisasterTankEffect.LegAnime[] {
          DisasterTankEffect.LegAnime.TurnMedBack,
          DisasterTankEffect.LegAnime.TurnMedBackBound,
          DisasterTankEffect.LegAnime.TurnMedFront,
          DisasterTankEffect.LegAnime.TurnMedFrontBound,
        }));
        yield return this.WaitForFixedSeconds(0.1f);

        // 脚変形3
        yield return StartCoroutine(_sklInfo.tankObject.script.SetAnimeCoroutine(new DisasterTankEffect.LegAnime[] {
          DisasterTankEffect.LegAnime.TurnAllBack,
          DisasterTankEffect.LegAnime.TurnAllBackBound,
          DisasterTankEffect.LegAnime.TurnAllFront,
          DisasterTankEffect.LegAnime.TurnAllFrontBound,
        }));
        yield return this.WaitForFixedSeconds(0.1f);

        // 地面へ
        yield return StartCoroutine(Fade.FloatFade(t =>
        {
            // Drops straight from JumpHeightTop to zero offset in 0.1 s. A 0.08 s wave then dips
            // the body downward by up to 12 units as the landing quake.
            _sklInfo.atkBall.SetOffsetPos(NikuEase.Lerp(JumpHeightTop, Vector2.zero, t, NikuEase.EASING.Linear));
        }, 0.1f));

        // 地震
        G_BoundEffect.SetBoundEx(20.0d, 0.2f, false, 15, false);
        yield return StartCoroutine(Fade.FloatFade(t =>
        {
            _sklInfo.atkBall.SetOffsetPos(Vector2.down * NikuEase.LerpWave(0.0f, 12.0f,
                t, NikuEase.EASINGWAVE.QuadOutInWave));
        }, 0.08f));

        yield return this.WaitForFixedSeconds(0.2f);
    }

    IEnumerator DisasterTankBoundMove(DisasterTankInfo _sklInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // The side stops sit atkSize inside ±300, so the tank's edge meets the rope; with atkSize
        // 40 they are -260 and 260.
        float RopePosLT = -300.0f + _sklInfo.atkSize; // 自機が止まる位置に合わせて計算
        float RopePosRT = +300.0f - _sklInfo.atkSize;

        // The first two legs climb 20% and then 60% of the vertical gap to the receiver, so the
        // tank zigzags toward the receiver's height.
        float moveHeight = _sklInfo.rcvPos.y - _sklInfo.atkPos.y;

        // True sends the tank to the left stop and false to the right. The value flips before each
        // later leg, and SetDispDir is updated to match.
        bool moveDirection = _sklInfo.isLeftStand;

        Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_119);

        // LT側へ
        Vector2 destPos = new Vector2(moveDirection ? RopePosLT : RopePosRT, _sklInfo.atkPos.y + moveHeight * 0.2f);
        yield return StartCoroutine(_DisasterTankBoundMoveSub(_sklInfo, destPos));

        // 逆向きへ (キャラが逆の時点で向きを変える)
        moveDirection = !moveDirection;
        _sklInfo.tankObject.script.SetDispDir(moveDirection);
        destPos = new Vector2(moveDirection ? RopePosLT : RopePosRT, _sklInfo.atkPos.y + moveHeight * 0.6f);
        yield return StartCoroutine(_DisasterTankBoundMoveSub(_sklInfo, destPos));

        // もとに戻る
        moveDirection = !moveDirection;
        _sklInfo.tankObject.script.SetDispDir(moveDirection);
        // The angle runs from the position after the second leg to rcvPos and is taken before the
        // tank moves. The final leg then continues along it to the point GetWallHitPos returns.
        double lastAngle = NikuMath.GetPoint2Ang(_sklInfo.atkPos, _sklInfo.rcvPos);
        // Only this leg passes _lastCheck as true, so the receiver can be captured only here.
        yield return StartCoroutine(_DisasterTankBoundMoveSub(_sklInfo, _sklInfo.rcvPos, true));

        destPos = NikuMath.GetWallHitPos(_sklInfo.atkPos, lastAngle, _sklInfo.atkSize);
        yield return StartCoroutine(_DisasterTankBoundMoveSub(_sklInfo, destPos));
    }

    IEnumerator _DisasterTankBoundMoveSub(DisasterTankInfo _sklInfo, Vector3 destPos, bool _lastCheck = false)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // 移動距離で速度が変わるように
        float destLength = Vector2.Distance(_sklInfo.atkPos, destPos);
        // Duration grows linearly with distance, so the speed stays constant: a 320-unit leg takes
        // 320 / 16 × 0.01656659 ≈ 0.33 s, and a zero-length leg takes zero time.
        float moveTime = destLength / 16f * 0.01656659f;

        // SKILL文字列
        _StartSkillOnomatopoeia(_sklInfo.atkId, 30.0f, 50.0f, false);

        // startPos is fixed before the fade because atkPos changes inside it.
        Vector3 startPos = _sklInfo.atkPos;
        yield return StartCoroutine(Fade.FloatFade(t =>
        {
            _sklInfo.atkStatus.setNowPos(Fade.Lerp(startPos, destPos, t, Easing.Linear));

            // 捕獲チェック
            DisasterTankCaptureCheck(_sklInfo, _lastCheck);

            // 捉えたものの位置を補正する
            foreach (ChrStatus target in _sklInfo.targetChrList)
            {
                // Each captured character is pinned to the tank's current position on every step,
                // so it rides along for the rest of the movement.
                target.setNowPos(_sklInfo.atkPos);
            }
        }, moveTime));
    }

    // 初期位置へ戻る
    IEnumerator DisasterTankReturn(DisasterTankInfo _sklInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        Vector3 startPos = _sklInfo.atkPos;
        // 終了位置が左にあった場合、角度は逆になる
        float endRot = ((_sklInfo.atkPos.x > _sklInfo.atkInitialPos.x) ? 360.0f : -360.0f) * 2.0f;
        Coroutine coStatus = StartCoroutine(Fade.FloatFade(t =>
        {
            _sklInfo.atkStatus.setNowPos(NikuEase.Lerp(startPos, _sklInfo.atkInitialPos, t, NikuEase.EASING.Linear));
            _sklInfo.atkBall.SetOffsetRotZ(NikuEase.Lerp(0.0f, endRot, t, NikuEase.EASING.Linear));
            // The arc rises to 150 and back over the 0.5 s return, while position and spin are
            // interpolated linearly.
            _sklInfo.atkBall.SetOffsetPos(Vector2.up * NikuEase.LerpWave(0.0f, 150f, // 150はとても雑に見栄え合わせた値
                t, NikuEase.EASINGWAVE.QuadOutInWave, 1f));
        }, 0.5f));

        // Halfway through the 0.5 s return the character is shown again and the tank hidden; the
        // rest of the move is then awaited.
        yield return this.WaitForFixedSeconds(0.25f);
        _sklInfo.atkBall.SetCharaDispON();
        _sklInfo.tankObject.SetActive(false);

        yield return coStatus;
    }

    // キャプチャリスト捕獲確認
    void DisasterTankCaptureCheck(DisasterTankInfo _sklInfo, bool _lastCheck)
    {
        // Scans character slots 0 through 19 on every movement step.
        for (int j = 0; j < 20; j++)
        {
            // A character is captured when it is a valid target, not yet listed, and within
            // atkSize plus its sizeH of the tank; with sizes 40 and 30, that means 70 units or
            // less.
            if (!isTargetChr(j)) continue;
            if (j == _sklInfo.rcvId && !_lastCheck) continue; // 最後の動作ではない場合相手は対象から除外
            ChrStatus target = G_Ring.ChrList[j];
            if (_sklInfo.targetChrList.Contains(target)) continue; // 既に登録済み
            if (Vector2.Distance(_sklInfo.atkPos, target.nowpos2) > _sklInfo.atkSize + target.sizeH) continue; // 捕捉判定外

            // Capture switches the target to its damage pose and records one hit at once. The
            // displayed damage is applied later in DisasterTankAttack.
            _sklInfo.targetChrList.Add(target);
            target.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);

            // モブアナ用のダメージは内部で計算してしまうためここでスキルダメトータルしなくてよい
            BKUP_SP_UpdateDmage(target.chrid, _sklInfo.atkId,
              (int)GetSkillDmage(target.chrid), 1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
            _SetSkillHitEffect(_sklInfo.atkId, target.chrid,
              target.nowpos, 0.25f, false, false, _sklInfo.atkStatus);
        }
    }

    /// <summary>
    /// Damages every captured character except the receiver, first scattering each one around
    /// rcvPos. The receiver is then hit separately with a 1.5-scaled hit effect and a hit count of
    /// -1.
    /// </summary>
    void DisasterTankAttack(DisasterTankInfo _sklInfo)
    {
        foreach (ChrStatus target in _sklInfo.targetChrList)
        {
            // 相手は通常の演出を行う
            if (target.chrid == _sklInfo.rcvId) continue;

            // HACK: 演出のためワールド座標をいじる ゴリ押しだが動作は適切
            const int rang = 32;
            // Each offset is 32 minus GetRandFLogic(64, 0), then pushed a further 32 away from
            // zero. A random 10 gives 22, then 54; a random 50 gives -18, then -50; zero becomes
            // -32. Each axis therefore ends at least 32 units from the receiver.
            float disX = rang - (float)NikuMath.GetRandFLogic(rang * 2, 0);
            float disY = rang - (float)NikuMath.GetRandFLogic(rang * 2, 0);
            disX += disX > 0 ? rang : -rang;
            disY += disY > 0 ? rang : -rang;

            Vector3 dispPos = _sklInfo.rcvPos + new Vector3(disX, disY);
            // Both the status position and the ball position are set, so the logic and the drawn
            // ball agree.
            target.setNowPos(dispPos);
            target.chrBall.SetPos(dispPos);

            // ダメージ演出
            int dmg = (int)ACTUAL_SP_UpdateDamageWithAddStatus(target.chrid, _sklInfo.atkId, (int)GetSkillDmage(target.chrid),
              1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
            SetHitDmagePos(target.chrid, _sklInfo.atkId, dmg, false, false, true);
        }
        _SetSkillHitEffect(_sklInfo.atkId, _sklInfo.rcvId, _sklInfo.rcvStatus.nowpos,
          0.25f, false, false, _sklInfo.atkStatus, 1.5f, 1.5f);

        // 相手のダメージ演出
        int totalDmg = (int)ACTUAL_SP_UpdateDamageWithAddStatus(_sklInfo.rcvId, _sklInfo.atkId, (int)GetSkillDmage(_sklInfo.rcvId),
          -1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        SetHitDmagePos(_sklInfo.rcvId, _sklInfo.atkId, totalDmg, false, false, true);

        // Only the receiver's damage is added to totalDamage; the damage dealt to captured
        // characters is not.
        _sklInfo.totalDamage += totalDmg;
    }

    //--------------------------------------------------------------------------------------
    /// <summary>
    /// バッドバブル　関数群
    /// </summary>
    //--------------------------------------------------------------------------------------
    public void PhaseButtDriveStart()
    {
        _PhaseSP_ButtDrive_Start();
    }

    public void ButtDriveSkillArrow(bool _firstFlag)
    {
        _UpdateTagergetArrow(_firstFlag);
    }
	
	/// <summary>
	/// Unlike the tank, StartSP runs and SKLEXECWAIT is set before the main coroutine starts, so
	/// both apply even when setup later fails.
	/// </summary>
	private void _PhaseSP_ButtDrive_Start()
    {
        // 初期化
        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VSALL);
        SetPhaseSts(PHASE_STS.SKLEXECWAIT);

        StartCoroutine(PhaseButtDriveMain());
    }
	
	private IEnumerator PhaseButtDriveMain()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        ButtDriveInfo sklInfo = new ButtDriveInfo(G_SklUseID, G_SklHitID);
        // When setup fails, the exit step still runs and the turn ends with no animation.
        if (!ButtDriveSetUp(sklInfo))
        {
            ButtDriveExit(sklInfo);
            SetPhaseSts(PHASE_STS.TURNEND);
            yield break;
        }

        // ボール内に簡易演出用のキャラ頭CGを生成し、利用可能な状態にしておく
        yield return StartCoroutine(ButtDriveAttackPoseEffectCreate(sklInfo));

        // 攻撃側を移動させる
        yield return StartCoroutine(ButtDriveAtkMove(sklInfo));

        // キャラの色を白黒へ切り替える
        yield return StartCoroutine(ButtDriveChangeColorCharaHead(sklInfo));

        // ガス出す（ドンッ）
        yield return StartCoroutine(ButtDriveGassAttack(sklInfo));

        // バスターを飛ばす用意をする
        yield return StartCoroutine(ButtDriveAttackBusterReady(sklInfo));

        // 被告人へ向かう
        yield return StartCoroutine(StartToEndCutinCo());

        // 攻撃側の荒ぶるダメージを受けた際のダメージ量を更新
        yield return StartCoroutine(ButtDriveUpdateDamage(sklInfo));

        // SPモブアナ演出
        yield return StartCoroutine(spMobAnaStart(sklInfo.totalDamage));

        ButtDriveExit(sklInfo);
        SetPhaseSts(PHASE_STS.TURNEND);
    }
	
	bool ButtDriveSetUp(ButtDriveInfo _sklInfo)
    {
        // Visual effects and idle motion are switched off on both characters before any effect is
        // created, so a failed setup leaves them off until ButtDriveExit runs.
        ButtDriveAllEffectsOnOff(false, _sklInfo.atkId, _sklInfo.rcvId); // 視覚エフェクトなど一時的に消しておく
        _sklInfo.atkBall.ChgChrIdleOFF(); // ベース位置が変動しないよう
        _sklInfo.rcvBall.ChgChrIdleOFF(); // ダメージを受けた際のニコぐらつきも止めておかないとおかしくなる

        // コンポーネント取得
        _sklInfo.MiniCharaAttackHeadEffect = new SpSkillEffect<ButtDriveMiniCharaHead>(_sklInfo.atkBall.G_TransChrBase.gameObject,
            SpSkillEffectPrefabType.Main);
        // The three effects are created in order, and each is checked right after creation. A
        // failure returns at once, and any effects created before it stay stored in _sklInfo.
        if (_sklInfo.MiniCharaAttackHeadEffect.script == null)
        {
            // スクリプトなしでは進められない
            return false;
        }

        // A second instance of the same head component is created under the same parent, giving
        // two separate head objects.
        _sklInfo.MiniCharaHeadEffect = new SpSkillEffect<ButtDriveMiniCharaHead>(_sklInfo.atkBall.G_TransChrBase.gameObject,
            SpSkillEffectPrefabType.Main);
        if (_sklInfo.MiniCharaHeadEffect.script == null)
        {
            // スクリプトなしでは進められない
            return false;
        }

        _sklInfo.GassEffect = new SpSkillEffect<Combo_6601>(ParticleEffect.Instance.gameObject,
            SpSkillEffectPrefabType.Other, "Gass");
        if (_sklInfo.GassEffect.script == null)
        {
            // スクリプトなしでは進められない
            return false;
        }

        _sklInfo.MiniCharaAttackHeadEffect.script.BaseChrBall = _sklInfo.atkBall; // ベースの球を登録
        _sklInfo.MiniCharaHeadEffect.script.BaseChrBall = _sklInfo.atkBall; // ベースの球を登録
        _sklInfo.GassEffect.script.SetScale(1.5f); // サイズ調整
        // The skill damage against the receiver is read once here and kept in hitDamage.
        _sklInfo.hitDamage = (int)GetSkillDmage(_sklInfo.rcvId);
        return true;
    }
}
