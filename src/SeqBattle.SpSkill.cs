/*
 * Runs special-skill battle sequences as coroutines on this partial battle class: a two-stage
 * hammer-head swing helper, a grab-and-smash skill and a bouncing run-and-electrocute skill. Each
 * public entry starts a main coroutine that sets the phase to SKLEXECWAIT, runs its stages one
 * after another with yield return StartCoroutine so each stage ends before the next begins, and
 * sets TURNEND last. Per-run state (ids, status, ball, effect objects, precomputed damage) lives
 * in an info object passed to every stage. Most motion comes from NORVIRIX.Fade.FloatFade
 * callbacks that lerp angles and positions each step.
 */
using Beltelio;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


// SP専用フェイズの処理
public partial class SeqBattle : UIBase
{
    /// <summary>
    /// Pulls the attacker back for 0.1s, swings over DEVIL_WAIT_TIME, fires the hit stop, sounds,
    /// hit effect and bound, waits 0.8s, then zeroes every angle it set. Throughout, the canvas
    /// object circles the attacker: its position is the attacker's nowpos plus the ball offset plus
    /// an offset built from distanceCanvas and the orbit angle, while its own Z rotation is eased
    /// separately.
    /// </summary>
    System.Collections.IEnumerator _ShobelHammerHeadAttack(ShobelHammerInfo execInfo)
    {
        //==============================================
        // 下準備
        //==============================================
        float rotCanvas = 0.0f;
        // Angle is captured by both fade lambdas, so whatever value the last callback wrote
        // survives the fade and seeds the next stage through startAngle.
        float rotCanvasOffSet = 0.0f;
        float Angle = 0;  // 角度
        float startAngle = Angle;
        // The canvas is placed on the attacker before the first fade frame, so it does not appear
        // at a stale position for one step.
        execInfo.CanvasObject.obj.SetActive(true);
        execInfo.CanvasObject.localPosition = execInfo.atkStatus.nowpos;
        //==============================================
        // 目標キャラへ振りかざし動作
        //==============================================
        {
            // Pull-back stage: canvas rotation eases from KMO_TURN_ROT to -110 and the orbit angle
            // from 90 to 70, both QuadOut, while the body tilts toward -20 with CubicOut.
            float rotStartCanvasPullBack = KMO_TURN_ROT;
            float rotEndCanvasPullBack = -110.0f;
            float rotStartCanvasOffSetPullBack = 90.0f;
            float rotEndCanvasOffSetPullBack = 70.0f;    // 引き絞りの終端角度

            yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
            {
                Angle = NORVIRIX.Fade.Lerp(startAngle, -20, _t, NORVIRIX.Easing.CubicOut);

                {
                    execInfo.atkBall.SetOffsetRotZ(Angle);
                    rotCanvas = NikuEase.Lerp(rotStartCanvasPullBack, rotEndCanvasPullBack, _t, NikuEase.EASING.QuadOut);
                    rotCanvasOffSet = NikuEase.Lerp(rotStartCanvasOffSetPullBack, rotEndCanvasOffSetPullBack, _t, NikuEase.EASING.QuadOut);
                    execInfo.CanvasObject.localRotation = Quaternion.Euler(0, 0, rotCanvas);
                    // Turns the orbit angle and distanceCanvas into a 2D offset, so the canvas
                    // moves around the attacker as rotCanvasOffSet changes.
                    Vector2 Offset = NikuMath.GetAng2Vect(execInfo.distanceCanvas, rotCanvasOffSet);
                    Vector2 PlayerOfs = execInfo.atkBall.GetOffsetPos();
                    // Adding the ball's own offset keeps the canvas on the body while that body is
                    // tilted or shaken.
                    execInfo.CanvasObject.localPosition = execInfo.atkStatus.nowpos + new Vector3(PlayerOfs.x, PlayerOfs.y) + new Vector3(Offset.x, Offset.y);
                }

            }, 0.1f));

            // Carrying the final pull-back angle into startAngle makes the swing start from the
            // pose the pull-back ended in, with no jump.
            startAngle = Angle;
        }

        // The vibration lasts through the swing and the hit, and is cleared only in the reset
        // block after the 0.8s wait.
        execInfo.atkBall.SetCharaVibe(0.9f);     // 振動の開始
        //==============================================
        {
            // Swing stage: canvas rotation eases from -110 to 0 and the orbit angle from 70 to
            // 180, while the body angle accelerates (CubicIn) toward 40 and the head gets half of
            // it, e.g. body 40 gives head 20.
            float rotStartCanvasAttack = -110.0f;
            float rotEndCanvasAttack = 0.0f;
            float rotStartCanvasOffSetAttack = 70.0f;
            float rotEndCanvasOffSetAttack = 180.0f;    // 引き絞りの終端角度

            yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
            {
                Angle = NORVIRIX.Fade.Lerp(startAngle, 40, _t, NORVIRIX.Easing.CubicIn);
                Vector3 OfsOrg = Vector3Extensions.GetZRotated(Vector3.up, Angle) * execInfo.atkStatus.sizeH;

                {
                    execInfo.atkBall.SetOffsetRotZ(Angle);
                    execInfo.atkBall.SetHeadOnlyAngle(Angle * 0.5f);
                    rotCanvas = NikuEase.Lerp(rotStartCanvasAttack, rotEndCanvasAttack, _t, NikuEase.EASING.QuadOut);
                    rotCanvasOffSet = NikuEase.Lerp(rotStartCanvasOffSetAttack, rotEndCanvasOffSetAttack, _t, NikuEase.EASING.QuadOut);
                    execInfo.CanvasObject.localRotation = Quaternion.Euler(0, 0, rotCanvas);
                    Vector2 Offset = NikuMath.GetAng2Vect(execInfo.distanceCanvas, rotCanvasOffSet);
                    Vector2 PlayerOfs = execInfo.atkBall.GetOffsetPos();
                    execInfo.CanvasObject.localPosition = execInfo.atkStatus.nowpos + new Vector3(PlayerOfs.x, PlayerOfs.y) + new Vector3(Offset.x, Offset.y);
                }
            }, DEVIL_WAIT_TIME));
        }

        //==============================================
        // 標的にヒットした時
        //==============================================
        // ヒットストップ開始
        // 攻撃している奴に対して
        HitStop.Instance.SetHitStopRaw(execInfo.atkId, 0.3f);
        Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_28, 1.0f); // 轟く雷鳴

        Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_25, 1.0f);   // 大ダメージヒット

        // ヒットエフェクト
        Vector2 posHitEffect = execInfo.rcvStatus.nowpos2 + execInfo.rcvBall.GetOffsetPos();
        // The effect is placed at the receiver's nowpos2 plus its ball offset, so it lands on the
        // drawn body and not just the base position.
        _SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, posHitEffect, 0.5f, false, execInfo.isWeakPoint, G_Ring.ChrList[execInfo.atkId], 1.0f, 1.0f);

        // バウンド
        Instance.InstanceG_BoundEffect.SetBoundEx(25, 0.3f);

        // The 0.8s wait lets the hit stop, bound and effects play out before the pose is reset.
        yield return this.WaitForFixedSeconds(0.8f);

        // 元のパラメータに戻す
        {
            // Head and body angles were set on their own, so all three angles must be zeroed here;
            // resetting only the offset rotation would leave the head turned.
            execInfo.atkBall.ClrCharaVibe();         // 振動を停止
            Angle = 0;  // 角度
            execInfo.atkBall.SetOffsetRotZ(Angle);
            execInfo.atkBall.SetHeadOnlyAngle(0);
            execInfo.atkBall.SetBodyOnlyAngle(0);
        }
    }


    //-----------------------------------------------------------------
    //  SPスキル：超重鉄槌ツイストバスター
    //-----------------------------------------------------------------

    // パートM専用技：超重鉄槌ツイストバスター
    public void PhaseSP_ThreeTonneShovelTwist()
    {
        // Starts the sequence without waiting; the battle flow learns of its progress only through
        // SetPhaseSts, which the coroutine sets to SKLEXECWAIT and later TURNEND.
        StartCoroutine(ThreeTonneShovelTwistMain());
    }

    // スキル実行メイン処理
    IEnumerator ThreeTonneShovelTwistMain()
    {
        // Setup is deferred by one fixed step before the info object is built.
        yield return YieldInstructionCache.WaitForFixedUpdate;
        ThreeTonneShovelTwistInfo sklInfo = new ThreeTonneShovelTwistInfo(G_SklUseID, G_SklHitID);
        ThreeTonneShovelTwistSetup(sklInfo);

        // 吹っ飛ばしを行う
        yield return StartCoroutine(ThreeTonneShovelTwistThrowUP(sklInfo));

        // キャッチ
        yield return StartCoroutine(ThreeTonneShovelTwistCatch(sklInfo));

        // The cut-in plays between the catch and the smash, once the target is already held by the
        // arm effect.
        yield return StartCoroutine(StartToEndCutinCo());

        // ぶん回し→叩きつけ
        yield return StartCoroutine(ThreeTonneShovelTwistSmash(sklInfo));

        // とどめ
        int allDamage = ThreeTonneShovelTwistDamageLast(sklInfo, 8);

        // ロスコ
        Coroutine coStatus = StartCoroutine(ThreeTonneShovelTwistLanding(sklInfo));
        // Landing is started but not awaited; after 1.0s the damage count begins while the landing
        // may still run.
        yield return this.WaitForFixedSeconds(1.0f);

        // ダメージ計算開始
        yield return StartCoroutine(spMobAnaStart(allDamage));

        // Waiting on the stored landing coroutine ensures the arm effect is hidden and the
        // attacker shown again before Exit destroys the effect.
        yield return coStatus;

        // 後処理
        ThreeTonneShovelTwistExit(sklInfo);
        // TURNEND is set only after Exit has restored both characters' display.
        SetPhaseSts(PHASE_STS.TURNEND);
    }

    // スキル全体の準備
    void ThreeTonneShovelTwistSetup(ThreeTonneShovelTwistInfo _sklInfo)
    {
        // Reads the target's skill damage before any hit lands; DamageLast later subtracts this
        // firstDamage to get the damage shown for the whole skill.
        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VS1);
        _sklInfo.firstDamage = _sklInfo.rcvStatus.getSklDmage();
        // Weak-point status is decided once here and reused for every hit effect and damage update
        // of this skill.
        _sklInfo.hitWeak = ChkHitWeak(_sklInfo.rcvId, _sklInfo.atkId);
        _sklInfo.hitDamage = GetSkillDamageWeakCheck(_sklInfo.rcvId, _sklInfo.hitWeak);

        _sklInfo.atkBall.SetOffsetRotZ(0);
        _sklInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
        // Hides gauges, idle motion and back fire on both attacker and target for the duration of
        // the skill.
        ThreeTonneShovelTwistChange(false, _sklInfo.atkId, _sklInfo.rcvId);

        // Catch, Smash and Landing use armChara without a null check, so it must be created here
        // before they run.
        _sklInfo.armChara = new SpSkillEffect<ThreeTonneShovelTwist_ArmCtrl>(_sklInfo.atkBall.gameObject, SpSkillEffectPrefabType.Main);

        // スキル処理待ち
        SetPhaseSts(PHASE_STS.SKLEXECWAIT);
    }

    // スキル全体の終了処理
    void ThreeTonneShovelTwistExit(ThreeTonneShovelTwistInfo _sklInfo)
    {
        // Clears the flag Catch set when it moved the target away.
        _sklInfo.rcvStatus.clrStatusFlag(ChrStatus.CHR_USESTS_EXPRI);

        // armChara is set to null after Destroy, so a second Exit call skips this block.
        if (_sklInfo.armChara != null)
        {
            _sklInfo.armChara.Destroy();
            _sklInfo.armChara = null;
        }

        // The attacker is always restored; the target is restored only if still alive, so a
        // defeated target keeps its skill pose.
        ThreeTonneShovelTwistChange(true, _sklInfo.atkId);

        if (_sklInfo.rcvStatus.isEnemyAlive == true)
        {
            _sklInfo.rcvBall.SetOffsetRotZ(0);
            _sklInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);

            ThreeTonneShovelTwistChange(true, _sklInfo.rcvId);
        }
    }

    // 演出で必要な見た目の切り替え処理
    void ThreeTonneShovelTwistChange(bool _b, params int[] _ids)
    {
        // Applies one on/off switch to every id given: true restores life gauge, idle motion and
        // back fire, false hides or stops them, and on both paths the SP jump effect and boss fire
        // follow the flag.
        foreach (int _id in _ids)
        {
            ChrStatus _st = G_Ring.ChrList[_id];
            ChrBall _ball = G_ChrBall[_id];

            _DispSpChrEffectJump(_b, _id);
            _ball._DispBossFire(_b);

            if (_b == true)
            {
                _st.ShowLifeGaugeIfMyClientEnemy();
                _ball.ChgChrIdleON();
                _ball.BackFireReStart();
            }
            else
            {
                _st.HideLifeGaugeIfMyClientEnemy();
                _ball.ChgChrIdleOFF();
                _ball.BackFireStop();
            }

            // The SP aura follows the same switch only in PVP battles.
            if (GetBattleMode() == SessionMode.PVP)
            {
                _ball.SetSpKkdAuraEffect(_b);
            }

        }

    }


    // 吹っ飛ばしを行う
    IEnumerator ThreeTonneShovelTwistThrowUP(ThreeTonneShovelTwistInfo _sklInfo)
    {
        // After 0.8s and the attacker's side-to-side move, the target rises 800 units while
        // spinning 1080 degrees (three full turns) in 0.30s, its shadow shrinking over the same
        // 0.30s in parallel.
        yield return this.WaitForFixedSeconds(0.8f);

        Vector3 JumpOffset = Vector3.up * 800;

        // 左右に動く
        yield return StartCoroutine(CommonOffsetJumpPreliminaryMove(_sklInfo.atkStatus));
        StartCoroutine(_sklInfo.rcvBall.ShadowScaleOut(0.30f, 0, 0, 0));

        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_ratio) =>
        {
            Vector3 ofs = NikuEase.Lerp(Vector3.zero, JumpOffset, _ratio);
            _sklInfo.rcvBall.SetOffsetPos(ofs);

            float ang = NikuEase.Lerp(0.0f, 1080.0f, _ratio);
            _sklInfo.rcvBall.SetOffsetRotZ(ang);
        },
        0.30f
        ));

        // The start position is fixed before the fade; reading nowpos inside the callback would
        // lerp from a point that moves each step.
        Vector3 startPos = _sklInfo.atkStatus.nowpos;
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_ratio) =>
        {
            Vector3 pos = NikuEase.Lerp(startPos, NIKU.RING_CENTER_POS3, _ratio);
            _sklInfo.atkStatus.setNowPos(pos);
        },
        0.20f
        ));
    }

    // キャッチ
    IEnumerator ThreeTonneShovelTwistCatch(ThreeTonneShovelTwistInfo _sklInfo)
    {
        // 相手は落下待ち
        yield return this.WaitForFixedSeconds(0.1f);

        // 敵の表示をずらす
        _sklInfo.rcvStatus.setStatusFlag(ChrStatus.CHR_USESTS_EXPRI);
        // Parks the target's stored position at (0,1000) while the flag is set, then waits one
        // fixed step before the display swap.
        _sklInfo.rcvStatus.setNowPos(Vector3.up * 1000);

        // 切り替える前にインターバルを入れる
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // The attacker body is hidden and the arm effect shown in its place, keeping the
        // attacker's shadow visible.
        _sklInfo.atkBall.SetCharaDispOFF();
        _sklInfo.atkBall.SetShadowON();
        _sklInfo.armChara.obj.SetActive(true);
        _sklInfo.armChara.script.AtkCharaScale = _sklInfo.atkStatus.chrScale;   // サイズもここで合わせておく
        _sklInfo.armChara.script.StartAnime(ThreeTonneShovelTwist_ArmCtrl.ARM_ANIME.CAPTURE);

        _sklInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
        _sklInfo.rcvStatus.chrLife.HideDamageAnime();  // ぶちかまし時のライフ減りを非表示にする
        _sklInfo.rcvBall.SetOffsetRotZ(90);
        _sklInfo.rcvBall.SetOffsetPos(Vector3.zero);
        _sklInfo.rcvBall.ChgChrIdleOFF();

        // While the capture animation plays, the target is pinned each fixed step to ring center
        // plus the arm's TargetOffsetPos, so it follows the grabbing arm.
        while (_sklInfo.armChara.script.isAnimation == true)
        {
            _sklInfo.rcvStatus.setNowPos(NIKU.RING_CENTER_POS3 + _sklInfo.armChara.script.TargetOffsetPos);
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }
        // One more write after the loop applies the offset from the animation's final frame.
        _sklInfo.rcvStatus.setNowPos(NIKU.RING_CENTER_POS3 + _sklInfo.armChara.script.TargetOffsetPos);

        // ダメージ
        ThreeTonneShovelTwistDamageOther(_sklInfo, 3, SeId.SE_29);

        // バウンド
        G_BoundEffect.SetBoundEx(40, 0.3f);

        yield return this.WaitForFixedSeconds(0.3f);
    }

    // ぶん回し→叩きつけ
    IEnumerator ThreeTonneShovelTwistSmash(ThreeTonneShovelTwistInfo _sklInfo)
    {
        // オノマトペ
        _StartSkillOnomatopoeia(_sklInfo.atkId);

        // Each of the three strike animations drives the target's head and body in opposite
        // directions, ±25 degrees over the animation's length; every fade starts at the angles the
        // previous one ended on, so the pose never jumps.
        float anmTime = _sklInfo.armChara.script.GetAnimeTime(ThreeTonneShovelTwist_ArmCtrl.ARM_ANIME.BROKE1);
        _sklInfo.armChara.script.StartAnime(ThreeTonneShovelTwist_ArmCtrl.ARM_ANIME.BROKE1);
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_ratio) =>
        {
            _sklInfo.rcvBall.SetHeadOnlyAngle(NikuEase.Lerp(0.0f, -25f, _ratio));
            _sklInfo.rcvBall.SetBodyOnlyAngle(NikuEase.Lerp(0.0f, 25f, _ratio));
        },
        anmTime
        ));

        // 1打目
        ThreeTonneShovelTwistDamageOther(_sklInfo, 3, SeId.SE_30);
        G_BoundEffect.SetBoundEx(40, 0.1f);

        yield return this.WaitForFixedSeconds(0.2f);

        anmTime = _sklInfo.armChara.script.GetAnimeTime(ThreeTonneShovelTwist_ArmCtrl.ARM_ANIME.BROKE2);
        _sklInfo.armChara.script.StartAnime(ThreeTonneShovelTwist_ArmCtrl.ARM_ANIME.BROKE2);
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_ratio) =>
        {
            _sklInfo.rcvBall.SetHeadOnlyAngle(NikuEase.Lerp(-25f, 25f, _ratio));
            _sklInfo.rcvBall.SetBodyOnlyAngle(NikuEase.Lerp(25f, -25f, _ratio));
        },
        anmTime
        ));

        // 2打目
        ThreeTonneShovelTwistDamageOther(_sklInfo, 3, SeId.SE_30);
        G_BoundEffect.SetBoundEx(40, 0.1f);

        yield return this.WaitForFixedSeconds(0.2f);

        anmTime = _sklInfo.armChara.script.GetAnimeTime(ThreeTonneShovelTwist_ArmCtrl.ARM_ANIME.BROKE3);
        _sklInfo.armChara.script.StartAnime(ThreeTonneShovelTwist_ArmCtrl.ARM_ANIME.BROKE3);
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_ratio) =>
        {
            _sklInfo.rcvBall.SetHeadOnlyAngle(NikuEase.Lerp(25f, -25f, _ratio));
            _sklInfo.rcvBall.SetBodyOnlyAngle(NikuEase.Lerp(-25f, 25f, _ratio));
        },
        anmTime
        ));

        // 3打目
        ThreeTonneShovelTwistDamageOther(_sklInfo, 3, SeId.SE_30);
        G_BoundEffect.SetBoundEx(40, 0.1f);

        yield return this.WaitForFixedSeconds(0.3f);

        // ぶん投げ開始
        anmTime = _sklInfo.armChara.script.GetAnimeTime(ThreeTonneShovelTwist_ArmCtrl.ARM_ANIME.HOLD);
        _sklInfo.armChara.script.StartAnime(ThreeTonneShovelTwist_ArmCtrl.ARM_ANIME.HOLD);
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            _sklInfo.rcvBall.SetHeadOnlyAngle(NikuEase.Lerp(-25f, 0f, _t));
            _sklInfo.rcvBall.SetBodyOnlyAngle(NikuEase.Lerp(25f, 0f, _t));

            Vector3 _rcvpos = NIKU.RING_CENTER_POS3 + _sklInfo.armChara.script.TargetOffsetPos;
            _sklInfo.rcvStatus.setNowPos(_rcvpos);
        }, anmTime));

        // Lift stage: the arm effect and the target rise together by 220 units over 0.2s from a
        // base fixed before the lift.
        Vector3 JumpOffset = Vector3.up * 220;
        Vector3 RcvBase = NIKU.RING_CENTER_POS3 + _sklInfo.armChara.script.TargetOffsetPos;

        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_ratio) =>
        {
            Vector3 ofs = NikuEase.Lerp(Vector3.zero, JumpOffset, _ratio);
            _sklInfo.armChara.localPosition = ofs;
            _sklInfo.rcvStatus.setNowPos(RcvBase + ofs);
            _sklInfo.rcvBall.SetPos(RcvBase + ofs);
        },
        0.20f
        ));

        yield return this.WaitForFixedSeconds(0.15f);

        // 上に動く
        anmTime = _sklInfo.armChara.script.GetAnimeTime(ThreeTonneShovelTwist_ArmCtrl.ARM_ANIME.THROWUP);
        _sklInfo.armChara.script.StartAnime(ThreeTonneShovelTwist_ArmCtrl.ARM_ANIME.THROWUP);
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            // During THROWUP the target keeps the 220 lift and follows the arm's current offset.
            Vector3 _rcvpos = NIKU.RING_CENTER_POS3 + JumpOffset + _sklInfo.armChara.script.TargetOffsetPos;
            _sklInfo.rcvStatus.setNowPos(_rcvpos);
            _sklInfo.rcvBall.SetPos(_rcvpos);
        }, anmTime));

        // 下に動く
        Vector3 jumpTmp = JumpOffset + _sklInfo.armChara.script.TargetOffsetPos;
        anmTime = _sklInfo.armChara.script.GetAnimeTime(ThreeTonneShovelTwist_ArmCtrl.ARM_ANIME.THROWDW);
        _sklInfo.armChara.script.StartAnime(ThreeTonneShovelTwist_ArmCtrl.ARM_ANIME.THROWDW);
        // 腕側の動きを子機から見えないようにひっくり返す
        _sklInfo.armChara.script.ArmDownFlip(true);

        // The target's base moves to ring center minus standOffset and the rest goes into its ball
        // offset: base plus offset is ring center plus jumpTmp, the same point as before, so the
        // drawn target does not jump.
        Vector3 startPos = NIKU.RING_CENTER_POS3 - Vector3.up * _sklInfo.standOffset;
        Vector3 startOfs = jumpTmp + Vector3.up * _sklInfo.standOffset;
        _sklInfo.rcvStatus.setNowPos(startPos);
        _sklInfo.rcvBall.SetPos(startPos);
        _sklInfo.rcvBall.SetOffsetPos(startOfs);

        // The offset eases to zero over 90% of the drop animation, so the target touches down
        // before the arm animation ends; the shadow grows over the same time.
        StartCoroutine(_sklInfo.rcvBall.ShadowScaleIn(anmTime * 0.9f, 0, 0, 0));

        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            _sklInfo.rcvBall.SetOffsetPos(NikuEase.Lerp(startOfs, Vector3.zero, _t));
        }, anmTime * 0.9f));

        // 返ってくるモーションの終了を待つ
        while (_sklInfo.armChara.script.isAnimation == true)
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        // FORROW starts only after the drop animation has finished.
        _sklInfo.armChara.script.StartAnime(ThreeTonneShovelTwist_ArmCtrl.ARM_ANIME.FORROW);
    }

    /// <summary>
    /// Waits 0.5s, hides the arm and shows the attacker again 220 units up, the same height the arm
    /// was lifted in the smash, then drops it to zero offset in 0.2s.
    /// </summary>
    IEnumerator ThreeTonneShovelTwistLanding(ThreeTonneShovelTwistInfo _sklInfo)
    {
        // 着地する直前でイレギュラーな動きをキャンセルして通常にもどす
        yield return this.WaitForFixedSeconds(0.5f);

        Vector3 JumpOffset = Vector2.up * 220;

        _sklInfo.armChara.SetActive(false);
        _sklInfo.atkBall.SetCharaDispON();
        _sklInfo.atkBall.SetOffsetPos(JumpOffset);
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_ratio) =>
        {
            _sklInfo.atkBall.SetOffsetPos(NikuEase.Lerp(JumpOffset, Vector3.zero, _ratio));
        },
        0.20f
        ));
    }


    // 他イイエネミーへのダメージ
    void ThreeTonneShovelTwistDamageOther(ThreeTonneShovelTwistInfo _sklInfo, int _count, SeId _seno)
    {
        // One intermediate hit: plays the given sound, shows the effect at the target's nowpos and
        // updates damage with hitDamage and the given count, using the BKUP update, not the ACTUAL
        // one DamageLast calls.
        Singleton<SoundManagerUI>.Instance.PlaySE(_seno, 1.0f);      // 甲高いシャベルヒット

        // ヒットエフェクト
        _SetSkillHitEffect(_sklInfo.atkId, _sklInfo.rcvId, _sklInfo.rcvStatus.nowpos, 0.25f, false, _sklInfo.hitWeak, _sklInfo.atkStatus, 1.0f, 1.0f);

        // ダメージ更新
        BKUP_SP_UpdateDmage(_sklInfo.rcvId, _sklInfo.atkId, _sklInfo.hitDamage, _count, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
    }


    // とどめ
    int ThreeTonneShovelTwistDamageLast(ThreeTonneShovelTwistInfo _sklInfo, int _count)
    {
        Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_28, 1.0f);        // 轟く雷鳴
        G_BoundEffect.SetBoundEx(50, 0.2f);

        // The returned value feeds both the shown damage and the main routine's damage count.
        int rcvHP = (int)ACTUAL_SP_UpdateDamageWithAddStatus(_sklInfo.rcvId, _sklInfo.atkId, _sklInfo.hitDamage, _count, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        if (isDownDead(_sklInfo.rcvId) == true)
        {
            _sklInfo.rcvStatus.setStatusFlag(ChrStatus.CHR_USESTS_DOWNDEAD);
        }


        // Shows the returned value minus firstDamage, e.g. firstDamage 100 and a returned 460 show
        // 360.
        SetHitDmagePos(_sklInfo.rcvId, _sklInfo.atkId, rcvHP - _sklInfo.firstDamage);
        _sklInfo.rcvStatus.ShowLifeGaugeIfMyClientEnemy();

        _SetSkillHitEffect(_sklInfo.atkId, _sklInfo.rcvId, _sklInfo.rcvStatus.nowpos, 0.25f, false, _sklInfo.hitWeak, _sklInfo.atkStatus, 1.0f, 1.0f);

        return rcvHP;
    }

    //-----------------------------------------------------------------
    //  SPスキル：人殺しシバき込み
    //-----------------------------------------------------------------

    public void PhaseSP_MurdererElectricCurrent()
    {
        // Info is initialised from G_SklUseID only; targets are collected later into HitList
        // during the run.
        MurdererElectricCurrentInfo skill = new MurdererElectricCurrentInfo();
        skill.Initialize(G_SklUseID);
        StartCoroutine(_PhaseSP_MurdererElectricCurrent(skill));
    }

    IEnumerator _PhaseSP_MurdererElectricCurrent(MurdererElectricCurrentInfo execInfo)
    {
        // The phase is set to waiting before preparation so the battle flow holds while the
        // coroutine runs.
        SetPhaseSts(PHASE_STS.SKLEXECWAIT);

        _MurdererElectricCurrent_Preparation(execInfo);

        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VSALL, true);

        yield return StartCoroutine(_MurdererElectricCurrent_RunAndGrab(execInfo));

        // With no target hit during the run, every effect, damage and cleanup step is skipped and
        // the turn ends at once.
        if (execInfo.HitList.Count >= 1)
        {
            _MurdererElectricCurrent_ShowEffect(execInfo);

            yield return this.WaitForFixedSeconds(0.5f);

            // The towers appear, the cut-in plays, then the effect is switched on before the
            // electrocution stage.
            yield return execInfo.Omegaman.script.ShowTowers(0.15f);

            yield return this.WaitForFixedSeconds(0.3f);

            // カットイン
            yield return StartCoroutine(StartToEndCutinCo());

            yield return this.WaitForFixedSeconds(0.3f);

            yield return execInfo.Omegaman.script.TurnOn(0.2f);

            yield return StartCoroutine(_MurdererElectricCurrent_Electrocution(execInfo));

            _MurdererElectricCurrent_HideEffect(execInfo);

            int totalDamage = 0;
            // The lambda assigns rather than adds, so totalDamage holds the value returned for the
            // last entry of HitList.
            execInfo.HitList.ForEach(hitInfo => totalDamage = (int)ACTUAL_SP_UpdateDamageWithAddStatus(hitInfo.RcvId, execInfo.atkId, 0, 0, NIKU_ENUMS.HIT_COUNT_TYPE.LAST));

            yield return StartCoroutine(spMobAnaStart(totalDamage));

            _MurdererElectricCurrent_Cleanup(execInfo);
        }

        SetPhaseSts(PHASE_STS.TURNEND);
    }

    private void _MurdererElectricCurrent_ShowEffect(MurdererElectricCurrentInfo execInfo)
    {
        // Hides the attacker's body but keeps its shadow while the effect object stands in.
        execInfo.atkBall.SetBodyDispOFF();
        execInfo.atkBall.SetShadowON();
        
        execInfo.Omegaman.script.Reset();
        execInfo.Omegaman.SetActive(true);
    }

    private void _MurdererElectricCurrent_HideEffect(MurdererElectricCurrentInfo execInfo)
    {
        execInfo.atkBall.SetBodyDispON();
        execInfo.Omegaman.SetActive(false);
    }

    private void _MurdererElectricCurrent_Preparation(MurdererElectricCurrentInfo execInfo)
    {
        execInfo.atkBall.BackFireOFF();
        execInfo.atkLife.SetGuageDispOFF();
        _DispSpChrEffectDefault(false);

        execInfo.Omegaman.script.Reset();
        // Unity draws higher render queues later, so the body (3900) is drawn over the electric
        // parts (3600).
        execInfo.Omegaman.script.BodyRenderQueue = 3900;
        execInfo.Omegaman.script.ElectricRenderQueue = 3600;

        // Angle runs from G_VectED to G_VectST; moveDirection is its unit vector, e.g. 0 degrees
        // gives (1,0) and an atkAngle of 90.
        float angle = (float)NikuMath.GetPoint2Ang(G_VectED, G_VectST);
        execInfo.atkAngle     = angle + 90.0f;
        execInfo.moveDirection = new Vector2(Mathf.Cos(angle * Mathf.Deg2Rad), Mathf.Sin(angle * Mathf.Deg2Rad));

        SetCharaPat(G_SklUseID, NIKU_ENUMS.DISPPAT.ATACK);
    }

    /// <summary>
    /// Runs five wall-to-wall segments at a fixed 1200 units per second, then runs to (0,85), then
    /// turns to face up; collision is checked every step of the two run stages.
    /// </summary>
    private IEnumerator _MurdererElectricCurrent_RunAndGrab(MurdererElectricCurrentInfo execInfo)
    {
        const float RUN_SPEED = 1200.0f;

        int boundNum = 5;
        var atkStatus = execInfo.atkStatus;

        execInfo.atkBall.NormalShotTrail();

        while(boundNum > 0)
        {
            var initialPos     = atkStatus.nowpos;
            bool isSideBoundHit = false;
            var finishPos      = _MurdererElectricCurrent_GetBoundPosition(execInfo, out isSideBoundHit);

            float finalDistance = Vector3.Distance(initialPos, finishPos);
            // Constant speed: a 600-unit segment lasts 600 / 1200 = 0.5s.
            float duration = finalDistance / RUN_SPEED;

            yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
            {
                var pos = NikuEase.Lerp(initialPos, finishPos, _t);
                _MurdererElectricCurrent_SetRunPosition(execInfo, pos);
                _MurdererElectricCurrent_CheckCollision(execInfo);
            },
            duration));

            // Bound damage is applied after the segment reaches the wall, before BoundHit is given
            // the wall type.
            _MurdererElectricCurrent_ApplyBoundHitDamage(execInfo);

            execInfo.BoundHit(isSideBoundHit);
            boundNum--;
        }

        {
            var startPos       = atkStatus.nowpos;
            var endPos         = new Vector3(0, 85);
            execInfo.SetDirection((endPos - startPos).normalized);

            float distance = Vector3.Distance(startPos, endPos);
            float travelDuration = distance / RUN_SPEED;

            yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
            {
                var pos = NikuEase.Lerp(startPos, endPos, _t);
                _MurdererElectricCurrent_SetRunPosition(execInfo, pos);
                _MurdererElectricCurrent_CheckCollision(execInfo);
            },
            travelDuration));
        }

        {
            // Picks whichever of atkAngle -180 or +180 has the smaller absolute value, e.g.
            // atkAngle -30 gives 150 rather than -210, then eases it to 0 with BackOut in 0.1s so
            // the attacker ends facing Vector2.up.
            float startAngle = execInfo.atkAngle - 180.0f;
            if(Mathf.Abs(execInfo.atkAngle + 180.0f) < Mathf.Abs(startAngle))
                startAngle = execInfo.atkAngle + 180.0f;

            yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
            {
                var angle = NikuEase.Lerp(startAngle, 0, _t, NikuEase.EASING.BackOut);
                execInfo.SetDirection(Vector2.up.GetRotated(angle));
                _MurdererElectricCurrent_SetRunPosition(execInfo, NIKU.RING_CENTER_POS3);
            },
            0.1f));
        }

        atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
        execInfo.atkBall.SetOffsetRotZ(0);
        execInfo.atkBall.ChgChrIdleOFF();
        execInfo.atkBall.BottomFireOFF();
    }

    /// <summary>
    /// Finds where the current direction first meets the arena edge: x within ±300 narrowed by
    /// sizeH on each side, y from -260 to 440 with no size margin.
    /// </summary>
    private Vector3 _MurdererElectricCurrent_GetBoundPosition(MurdererElectricCurrentInfo execInfo, out bool isSideBound)
    {
        var atkStatus = execInfo.atkStatus;
        float maxSide = atkStatus.sizeH;
        // 10000 stands in for an axis with zero movement; dividing by a zero component gives float
        // infinity there, so that axis can never be chosen.
        float sideDistance   = 10000.0f;
        float bottomDistance = 10000.0f;

        if(execInfo.moveDirection.x > 0)
        {
            sideDistance = 300.0f - maxSide - atkStatus.nowpos2.x;
        }
        else if(execInfo.moveDirection.x < 0)
        {
            sideDistance = atkStatus.nowpos2.x - (-300.0f + maxSide);
        }

        if(execInfo.moveDirection.y > 0)
        {
            bottomDistance  = 440.0f - atkStatus.nowpos2.y;
        }
        else if(execInfo.moveDirection.y < 0)
        {
            bottomDistance = atkStatus.nowpos2.y - (-260.0f);
        }

        // Divides each wall gap by the direction component to get the travel length along the
        // direction, e.g. from (0,0) with direction (0.6,0.8) and sizeH 50 the side gap 250 gives
        // 416.7 and the top gap 440 gives 550.
        float sideFinishLength   = Mathf.Abs(sideDistance / execInfo.moveDirection.x);
        float bottomFinishLength = Mathf.Abs(bottomDistance / execInfo.moveDirection.y);

        // The shorter length wins; in the example the side wall is reached first at (250, 333.3).
        if(sideFinishLength < bottomFinishLength)
        {
            isSideBound = true;
            return atkStatus.nowpos + (Vector3)(execInfo.moveDirection * sideFinishLength);
        }

        isSideBound = false;
        return atkStatus.nowpos + (Vector3)(execInfo.moveDirection * bottomFinishLength);
    }
}
