/*
 * Drives the staged animations and damage of three special skills as Unity coroutines. The
 * TragicalValentine steps pop chocolates out of a bowl, drop them onto the field (carrying any
 * surviving foe), fade the bowl, explode them with damage, and restore everyone. ChoujinBowling
 * runs its whole sequence: hide effects, spin the attacker, raise pins, roll into them row by row,
 * total damage, then restore effects and end the turn. Each skill threads one info object through
 * its steps, which holds shared state such as totalDamage and the isRolling flag. Parallel parts
 * are started with StartCoroutine and joined with WaitForCoroutineGroup or by awaiting a returned
 * Coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using Beltelio;
using Niku;
using NORVIRIX;

using static SeqBattle;
using static NORVIRIX.Fade;

public partial class SeqBattle : UIBase
{
    /// <summary>
    /// ハードチョコ・パチンと弾く
    /// </summary>
    /// <param name="execInfo"></param>
    /// <returns></returns>
    private IEnumerator _TragicalValentine_Pops(TragicalValentineInfo execInfo)
    {
        // 巻き込んだ敵のチョコ (targetChocolates) とダミーのチョコを全て湯呑みから弾き出す
        List<SpSkillEffect<TragicalValentineChocolate>> chocoList = execInfo.targetChocolates.Values.ToList();
        // Target chocolates come first, in dictionary order, and dummy chocolates after them, so
        // every chocolate is popped in one staggered loop.
        chocoList.AddRange(execInfo.dummyChocolates);

        // Each pop is started but not awaited; the 0.1s wait between starts staggers them. With
        // five chocolates the loop ends after 0.5s, followed by the 2s flight wait.
        for (int i = 0; i < chocoList.Count; i++)
        {
            // 初期化
            chocoList[i].script.ShadowAlpha = 0f;
            // The inner chocolate offset goes back to zero so the pop moves the whole effect
            // through localPosition. The fall later lifts this offset to 1000 and brings it back
            // down.
            chocoList[i].script.ChocolatePosition = Vector3.zero;

            // 少しずつずらしながら弾く
            StartCoroutine(_TragicalValentine_Pop(execInfo, chocoList[i]));
            yield return this.WaitForFixedSeconds(0.1f);
        }

        // 飛んでいく時間待機
        yield return this.WaitForFixedSeconds(2f);

        // 落下を同時に実行する
        List<Coroutine> fallList = new List<Coroutine>();
        // targetChocolates is keyed by character id, which indexes G_Ring.ChrList here and in the
        // fall.
        foreach (var target in execInfo.targetChocolates)
        {
            // A living foe falls with its chocolate. A chocolate of a dead foe still falls, at a
            // random spot with no one inside.
            if (G_Ring.ChrList[target.Key].isEnemyAlive)
            {
                // 生き残っている敵を入れたまま落下
                fallList.Add(StartCoroutine(_TragicalValentine_Fall(execInfo, target.Value, target.Key)));
            }
            else
            {
                // With popId left at -1, the fall picks a spot using the default -35 margin and
                // updates no character.
                fallList.Add(StartCoroutine(_TragicalValentine_Fall(execInfo, target.Value)));
            }
        }
        // ダミーはフィールド上にランダムな位置で落下
        foreach (var dummy in execInfo.dummyChocolates)
        {
            // Dummies fall the same way as a dead foe's chocolate. Each fall is collected so the
            // group wait below can join all of them.
            fallList.Add(StartCoroutine(_TragicalValentine_Fall(execInfo, dummy)));
        }
        // The explosions wait until every chocolate has landed.
        yield return this.WaitForCoroutineGroup(fallList);
    }

    /// <summary>
    /// チョコレートを弾く
    /// </summary>
    /// <param name="execInfo">スキル発動に必要な情報</param>
    /// <param name="choco">弾くチョコのエフェクト</param>
    /// <returns>なし</returns>
    private IEnumerator _TragicalValentine_Pop(TragicalValentineInfo execInfo, SpSkillEffect<TragicalValentineChocolate> choco)
    {
        // Waits one fixed update before the chocolate is placed, so every pop starts on a physics
        // step.
        yield return YieldInstructionCache.WaitForFixedUpdate;
        
        // 湯呑みから取り出し口の座標
        Vector3 initialPos = execInfo.skillEff.script.BowlTop;
        // The start point is BowlTop shifted by a random horizontal amount in the range -75 to 75.
        initialPos += Vector3.right * NikuMath.GetRandFloat(-75f, 75f);

        // 向きをランダムでずらす
        float offsetAngle = NikuMath.GetRandFloat(-30f, 30f);
        // The upward direction is tilted by up to 30 degrees either way.
        Vector3 dirVector = Vector3Extensions.GetZRotated(Vector3.up, offsetAngle);
        // The end point lies 700 units along the tilted direction; with angle 0 it is initialPos +
        // (0, 700).
        Vector3 thrownPos = initialPos + (dirVector * 700f);

        // 初期設定
        choco.localPosition = initialPos;
        choco.script.ShadowAlpha = 0f;
        choco.SetActive(true);

        // A second fixed-update wait comes between activation and PrepareChocolate.
        yield return YieldInstructionCache.WaitForFixedUpdate;
        choco.script.PrepareChocolate();

        // The scale and spin fade runs in parallel and is not awaited. It lasts 0.3s, while the
        // awaited flight below lasts 0.6s.
        base.StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
        {
            // Scale grows from 0.6 to 1 with a quadratic ease-out.
            Vector3 beginScale = NikuEase.Lerp(Vector3.one * 0.6f, Vector3.one,
                                  _t, NikuEase.EASING.QuadOut);
            // The spin is linear from 0 to 1080 degrees, three full turns during the 0.3s.
            float sclShake = NikuEase.Lerp(0f, 360f * 3, _t, NikuEase.EASING.Linear);

            choco.script.ChocolateScale = beginScale;
            choco.script.ChocolateRotation = Quaternion.AngleAxis(sclShake, Vector3.forward);
        }, 0.3f));
        // 吹き飛ぶアニメーション
        yield return FloatFade(_t =>
        {
            // The flight eases out, so the chocolate moves fastest as it leaves the bowl.
            Vector3 moverPos = NikuEase.Lerp(initialPos, thrownPos,
                                  _t, NikuEase.EASING.QuadOut);
            choco.localPosition = moverPos;
        }, 0.6f);
    }

    /// <summary>
    /// 湯呑みに落ちる
    /// </summary>
    /// <param name="execInfo">スキル発動に必要な情報</param>
    /// <param name="choco">落下させるチョコのエフェクト</param>
    /// <param name="popId">ポップアップによって弾かれた敵</param>
    /// <returns>なし</returns>
    private IEnumerator _TragicalValentine_Fall(TragicalValentineInfo execInfo, SpSkillEffect<TragicalValentineChocolate> choco, int popId = -1)
    {
        // popId -1 means no foe rides this chocolate, so popped stays null.
        yield return YieldInstructionCache.WaitForFixedUpdate;
        ChrStatus popped = null;
        if (popId != -1)
        {
            // A foe carried inside this chocolate; it receives the landing position at the end.
            popped = G_Ring.ChrList[popId];
        }

        // 落下地点をランダムにきめる
        float offsetAngle  = NikuMath.GetRandFLogic(0f, 360f);
        // The distance from BowlBottom is drawn between hitAreaRadius and 70.
        float offsetLen    = NikuMath.GetRandFLogic(execInfo.hitAreaRadius, 70f);

        Vector3 dirVector = Vector3Extensions.GetZRotated(Vector3.up, offsetAngle);
        Vector3 fallPos    = execInfo.skillEff.script.BowlBottom + (dirVector * offsetLen);
        // The landing spot is clamped around the ring with a negative margin: -35 for an empty
        // chocolate, or minus the carried foe's sizeH.
        fallPos = NikuMath.ClampPositionAroundRing(fallPos, dirVector, execInfo.skillEff.script.BowlBottom,
            (popped == null ? -35f : -popped.sizeH));

        // 初期設定
        choco.script.ChocolatePosition = Vector3.up * 1000f;
        choco.localPosition = fallPos;
        // finalRot is a random tilt taken between 90 and -90.
        float finalRot = NikuMath.GetRandFLogic(90, -90);
        choco.script.ShadowAlpha = 1f;
        // The shadow is fully visible from the start, while the chocolate is still high above the
        // spot.
        choco.SetActive(true);

        // スっと落ちる
        yield return FloatFade(_t =>
        {
            Vector3 moverPos = NikuEase.Lerp(Vector3.up * 1000f, Vector3.zero,
                                    _t, NikuEase.EASING.Linear);
            // Total spin is two full turns in the direction of finalRot plus finalRot itself. For
            // example, finalRot 30 gives 750 degrees and finalRot -45 gives -765.
            float sclShake = NikuEase.Lerp(0f, ((Mathf.Sign(finalRot) * 2f) * 360f) + finalRot,
                                    _t, NikuEase.EASING.Linear);

            choco.script.ChocolatePosition = moverPos;
            choco.script.ChocolateRotation = Quaternion.AngleAxis(sclShake, Vector3.forward);
        }, 0.5f);
        // 落下SE
        var SOUNDUI = Singleton<SoundManagerUI>.Instance;
        // The landing sound plays once the 0.5s drop has finished.
        SOUNDUI.PlaySE(SeId.SE_57, 1f);

        // 弾かれた敵の位置更新
        if (popped != null)
        {
            // Only a carried foe's logical position moves, and only after landing. The explosion
            // step reads nowpos for its hit effect and jump.
            popped.nowpos = fallPos;
        }
    }

    /// <summary>
    /// 湯呑みから退避
    /// </summary>
    /// <param name="execInfo">スキル発動に必要な情報</param>
    /// <returns>なし</returns>
    private IEnumerator _TragicalValentine_CleanUpBowl(TragicalValentineInfo execInfo)
    {
        // Waits one fixed update before the attacker jumps back to its initial position.
        yield return YieldInstructionCache.WaitForFixedUpdate;
        // 元の位置へジャンプで退避させる
        execInfo.atkBall.SetCommonJumpTurnTo(execInfo.atkInitialPos,
                                            200f, 3f, 0f);

        // Bowl and mixer fade out together over 0.3s while the jump is already running.
        yield return FloatFade(_t =>
        {
            float alpha = NikuEase.Lerp(1f, 0f, _t, NikuEase.EASING.QuadOut);
            execInfo.skillEff.script.BowlAlpha = alpha;
            execInfo.mixerEff.script.Alpha     = alpha;
        }, 0.3f);

        // Waits for the attacker's jump to finish, then holds 0.3s more.
        yield return execInfo.atkBall.WaitForConfReady();
        yield return this.WaitForFixedSeconds(0.3f);
    }

    /// <summary>
    /// 爆発する
    /// </summary>
    /// <param name="execInfo"></param>
    /// <returns></returns>
    private IEnumerator _TragicalValentine_Explodes(TragicalValentineInfo execInfo)
    {
        // 生き残っている敵のチョコはその敵に、それ以外のチョコは対象なしで、同時に爆発させる
        List<Coroutine> explodeList = new List<Coroutine>();
        foreach (var target in execInfo.targetChocolates)
        {
            // A dead foe's chocolate gets -1, so it explodes with no target and deals no damage.
            int explodeId = G_Ring.ChrList[target.Key].isEnemyAlive ? target.Key : -1;
            explodeList.Add(StartCoroutine(_TragicalValentine_Explode(execInfo, target.Value, explodeId)));
        }
        foreach (var dummy in execInfo.dummyChocolates)
        {
            explodeList.Add(StartCoroutine(_TragicalValentine_Explode(execInfo, dummy)));
        }
        // The step ends only when every explosion, including each foe's damage animation, has
        // finished.
        yield return this.WaitForCoroutineGroup(explodeList);
    }

    /// <summary>
    /// チョコを爆発させる
    /// </summary>
    /// <param name="execInfo">スキル発動に必要な情報</param>
    /// <param name="choco">爆発させるチョコのエフェクト</param>
    /// <param name="explodeId">爆発対象の敵ID</param>
    /// <returns>なし</returns>
    private IEnumerator _TragicalValentine_Explode(TragicalValentineInfo execInfo, SpSkillEffect<TragicalValentineChocolate> choco, int explodeId = -1)
    {
        // Waits one fixed update before the target is looked up.
        yield return YieldInstructionCache.WaitForFixedUpdate;
        // 爆発対象あり
        ChrStatus explode = null;
        if (explodeId != -1)
        {
            // Resolved up front so the explosion callback and the final wait share the same
            // status.
            explode = G_Ring.ChrList[explodeId];
        }

        // 爆発エフェクト
        yield return choco.script.Explode(() => {
            // The explosion sound plays inside the callback, whether or not there is a target.
            Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_28, 1f);
            if (explode != null)
            {
                // 爆発エフェクト
                _SetSkillHitEffect(execInfo.atkId, explodeId, (Vector2)explode.nowpos,
                                   0.5f, false, false, execInfo.atkStatus, 1f, 1f, false);

                // 爆発した敵はダメージ演出
                int dmg = (int)GetSkillDmage(explode.chrid);
                dmg = (int)BKUP_SP_UpdateDmage(explode.chrid, execInfo.atkId, dmg,
                    (int)_GetSkillHitNum(), NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
                execInfo.totalDamage += dmg;
                SetHitDmagePos(explode.chrid, execInfo.atkId, dmg,
                    false, false, true);

                // ダメージ状態で落下
                explode.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
                // The foe is put in its damage pose at normal body scale and made visible again
                // with its shadow.
                explode.chrBall.SetBodyScale(Vector3.one);

                explode.chrBall.SetCharaDispON();
                StartCoroutine(explode.chrBall.ShadowScaleIn(0.1f, 0f, 0f,
                    0f, NORVIRIX.Easing.Linear));

                // The foe jumps in place at the landing spot, turning 90 degrees in a random
                // direction.
                explode.chrBall.SetCommonJumpTurnTo(explode.nowpos, 70f, 3f,
                                NikuMath.GetRandBool() ? 90f : -90f);
            }
            else
            {
                // 対象がいない場合はチョコのみ爆発
                HitEffectManager.Instance.SetHitEffectPos(HitEffectManager.HIT_TYPE_STS.HITEFFECT_SP,
                    choco.localPosition.x, choco.localPosition.y,
                    0.5f, 0f, 0f, 1f, 1f, HitEffect.HIT_REGIST_MODE.COMMON);
            }
        });

        // ダメージアニメーション終了待機
        if (explode != null)
        {
            // Only a targeted explosion waits for the foe's damage jump; an empty one ends when
            // Explode returns.
            yield return explode.chrBall.WaitForConfReady();
        }
    }

    /// <summary>
    /// 演出の後片付け
    /// </summary>
    /// <param name="execInfo">スキル発動に必要な情報</param>
    /// <returns>なし</returns>
    private void _TragicalValentine_CleanUp(TragicalValentineInfo execInfo)
    {
        // 情報を削除
        execInfo.CleanExecutionInfo();

        // 演出終了
        execInfo.targetList.ForEach(_shi => {
            // Only surviving targets are restored to idle, with rotation reset, life gauge shown
            // and fire effects restarted.
            if (_shi.RcvStatus.isEnemyAlive)
            {
                _shi.RcvStatus.chrBall.SetOffsetRotZ(0f);
                _shi.RcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
                _shi.RcvStatus.chrBall.ChgChrIdleON();
                _shi.RcvStatus.ShowLifeGaugeIfMyClientEnemy();
                _shi.RcvStatus.chrBall.BackFireReStart();
                _shi.RcvStatus.chrBall._DispBossFire(true);
            }
        });

        // The attacker's pose and rotation are reset as well.
        execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
        execInfo.atkBall.SetOffsetRotZ(0f);

        // 攻撃者と対象のエフェクト表示
        var pos = new List<int>() { execInfo.atkId };
        // The attacker id comes first, followed by every target's RcvId, in one jump-effect call.
        pos.AddRange((from _shi in execInfo.targetList
                      select _shi.RcvId).ToList());
        _DispSpChrEffectJump(true, pos.ToArray());

        // ライフゲージを表示して待機状態に戻す
        execInfo.atkStatus.ShowLifeGaugeIfMyClientEnemy();
        // The attacker goes back to idle after its life gauge is shown.
        execInfo.atkBall.ChgChrIdleON();
    }


    /// <summary>
    /// 超人ボウリングを実行する
    /// </summary>
    /// <returns>なし</returns>
    public void PhaseSP_ChoujinBowling()
    {
        // The info object is built from the current skill user id and passed to every step of the
        // coroutine.
        ChoujinBowlingInfo execInfo = new();
        execInfo.Initialize(G_SklUseID);

        // StartSP and the phase status are set before the coroutine starts. The coroutine sets
        // TURNEND itself when it finishes.
        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VSALL);
        SetPhaseSts(PHASE_STS.SKLEXECWAIT);
        // Not awaited here; the battle phase waits through PHASE_STS instead.
        StartCoroutine(_PhaseSP_ChoujinBowling(execInfo));
    }

    /// <summary>
    /// 超人ボウリングを実行する
    /// </summary>
    /// <param name="execInfo">スキル発動に必要な情報</param>
    /// <returns>なし</returns>
    private IEnumerator _PhaseSP_ChoujinBowling(ChoujinBowlingInfo execInfo)
    {
        // 戦闘前処理
        _ChoujinBowling_Preparation(execInfo);

        // 移動ジャンプ
        execInfo.atkBall.SetCommonJumpTurnTo(execInfo.atkStartPos, 200f, 2.5f, 0f);
        // The attacker jumps to atkStartPos, and the effects appear only after the jump is done.
        yield return execInfo.atkBall.WaitForConfReady();

        // エフェクト有効化
        _ChoujinBowling_ShowEffect(execInfo, true);
        yield return this.WaitForFixedSeconds(0.3f);

        // ボーリング玉を回転させる
        StartCoroutine(_ChoujinBowling_StartSpinning(execInfo));
        yield return this.WaitForFixedSeconds(0.5f);
        // The onomatopoeia appears 0.5s into the spin, and the pins rise 1s after that.
        _StartSkillOnomatopoeia(execInfo.atkId, 100f, 100f);
        yield return this.WaitForFixedSeconds(1f);

        // ピンの準備
        if (execInfo.Pins.Count > 0)
        {
            yield return _ChoujinBowling_SetupPin(execInfo);
            yield return this.WaitForFixedSeconds(0.4f);

            // カットイン演出
            yield return StartToEndCutinCo();
            yield return this.WaitForFixedSeconds(0.4f);
            yield return _ChoujinBowling_Strike(execInfo);

            // ダメージ集計
            G_Ring.ChrList.ForEach(checkSts => {
                if (checkSts.isTargetChr())
                {
                    execInfo.totalDamage += (int)ACTUAL_SP_UpdateDamageWithAddStatus(
                            checkSts.chrid, execInfo.atkId, 0, 0, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
                    SetHitDmagePos(checkSts.chrid, execInfo.atkId, 0);
                }
            });
            // spMobAnaStart receives the sum of the damage collected above.
            yield return spMobAnaStart(execInfo.totalDamage);
            RingCamera.ZoomOUT(0.25f);
        }

        // 処理終了
        execInfo.isRolling = false;
        _ChoujinBowling_ShowEffect(execInfo, false);

        // 自キャラを元の位置に戻す
        execInfo.atkBall.SetCommonJumpTurnTo(execInfo.atkInitialPos, 200f, 2.5f, 0f);
        yield return execInfo.atkBall.WaitForConfReady();

        // Cleanup runs before TURNEND, so effects are back on when the turn ends.
        _ChoujinBowling_Cleanup(execInfo);
        SetPhaseSts(PHASE_STS.TURNEND);
    }

    /// <summary>
    /// 準備処理
    /// </summary>
    /// <param name="execInfo">スキル発動に必要な情報</param>
    /// <returns>なし</returns>
    private void _ChoujinBowling_Preparation(ChoujinBowlingInfo execInfo)
    {
        // エフェクト無効化
        execInfo.atkStatus.ToggleAllEffects(false, execInfo.AtkEffectsParam);
        execInfo.atkBall.BackFireOFF();
        execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);

        G_Ring.ChrList.ForEach(rcvSts =>
        {
            // Only target characters lose their effects, and bosses also lose their weak-point
            // display. The cleanup undoes both.
            if (rcvSts.isTargetChr())
            {
                rcvSts.ToggleAllEffects(false);
                if (rcvSts.isBoss)
                {
                    rcvSts.chrBall.SetWeakOFF();
                }
            }
        });
    }

    /// <summary>
    /// エフェクト表示
    /// </summary>
    /// <param name="execInfo">スキル発動に必要な情報</param>
    /// <param name="show">表示判定</param>
    /// <returns>なし</returns>
    private void _ChoujinBowling_ShowEffect(ChoujinBowlingInfo execInfo, bool show)
    {
        if (show)
        {
            // Showing and hiding swap the attacker's body with the Warsman effect.
            execInfo.atkBall.SetBodyDispOFF();
            execInfo.Warsman.SetActive(true);
        }
        else
        {
            execInfo.atkBall.SetBodyDispON();
            execInfo.Warsman.SetActive(false);
        }
    }

    /// <summary>
    /// ピン表示を変更する
    /// </summary>
    /// <param name="execInfo">スキル発動に必要な情報</param>
    /// <param name="chrId">キャラクターID</param>
    /// <param name="show">表示判定</param>
    /// <returns>なし</returns>
    private void _ChoujinBowling_ShowPin(ChoujinBowlingInfo execInfo, int chrId, bool show)
    {
        // PinIds maps a character id to an index in Pins. Characters without a pin are ignored.
        if (execInfo.PinIds.ContainsKey(chrId))
        {
            ChrBall ball = G_Ring.ChrList[chrId].chrBall;
            if (show)
            {
                // A shown pin replaces the character: body and shadow are hidden while the pin
                // object is active. Hiding the pin reverses both.
                ball.SetBodyDispOFF();
                ball.SetShadowOFF();
                execInfo.Pins[execInfo.PinIds[chrId]].SetActive(true);
            }
            else
            {
                ball.SetBodyDispON();
                ball.SetShadowON();
                execInfo.Pins[execInfo.PinIds[chrId]].SetActive(false);
            }
        }
    }

    /// <summary>
    /// スピン回転を開始する
    /// </summary>
    /// <param name="execInfo">スキル発動に必要な情報</param>
    /// <returns>なし</returns>
    private IEnumerator _ChoujinBowling_StartSpinning(ChoujinBowlingInfo execInfo)
    {
        // Setting isRolling here lets the caller stop this loop by clearing it.
        execInfo.isRolling = true;
        float anglePerSecond = 360f;
        float currentAngle = 0f;

        // 回転速度上昇演出
        StartCoroutine(FloatFade(_t => {
            // Over 2s the speed eases in from 360 to 3600 degrees per second, running alongside
            // the loop.
            anglePerSecond = NikuEase.Lerp(360f, 3600f, _t, NikuEase.EASING.QuadIn);
        }, 2f));

        // 攻撃終了まで回転
        while (execInfo.isRolling)
        {
            // Ticks every 0.01s, so each tick adds one hundredth of the per-second speed.
            yield return this.WaitForFixedSeconds(0.01f);

            // At 360 degrees per second a tick adds 3.6 degrees; at full speed it adds 36.
            currentAngle += (anglePerSecond / 100);
            execInfo.atkBall.SetOffsetRotZ(currentAngle);
        }
    }

    /// <summary>
    /// ピンのセットアップ処理
    /// </summary>
    /// <param name="execInfo">スキル発動に必要な情報</param>
    /// <returns>なし</returns>
    private IEnumerator _ChoujinBowling_SetupPin(ChoujinBowlingInfo execInfo)
    {
        // 各ピンの位置を確認
        List<Vector3> targetGoal = new();

        List<Vector3> fromPos = new List<Vector3>();
        List<Vector3> toPos = new List<Vector3>();

        // Only the pin entries at indices 0, 2, 3 and 4 rise to their PinXPos and PinYPos
        // coordinates.
        int[] arrows = new int[] { 0, 2, 3, 4 };

        NikuEase.EASING EASING = NikuEase.EASING.QuadInOut;

        for (int i = 0; i < execInfo.PinXPos.Count; i++)
        {
            // Every pin starts 1000 units below its place.
            Vector3 movePos = Vector3.down * 1000f;
            EASING = NikuEase.EASING.QuadInOut;

            // Listed indices record a start and an end point. Every other index adds its start
            // point as its goal, so those pins stay at Vector3.down * 1000 for the whole fade.
            if (arrows.Contains(i))
            {
                Vector3 posNms = new(execInfo.PinXPos[i], execInfo.PinYPos[i]);
                fromPos.Add(movePos);
                toPos.Add(posNms);

                continue;
            }

            targetGoal.Add(movePos);
        }

        yield return FloatFade(_t => {
            for (int i = 0; i < targetGoal.Count; i++)
            {
                // Goal entries fill pins from the end of Pins. With 10 pins and 6 goals they drive
                // pins 9 down to 4.
                int pinId = execInfo.Pins.Count() - (i + 1);

                Vector3 moverPos = NikuEase.Lerp(Vector3.down * 1000f, targetGoal[i],
                    _t, EASING);
                execInfo.Pins[pinId].transform.localPosition = moverPos;

                // A reverse lookup finds the character whose pin this is, so its logical position
                // and ball follow the pin.
                int rcvId = execInfo.PinIds.Keys.FirstOrDefault(key => execInfo.PinIds[key] == pinId);
                G_Ring.ChrList[rcvId].nowpos = moverPos;
                G_Ring.ChrList[rcvId].chrBall.SetPos(moverPos);
            }

            // With 6 goal entries, loop is 4.
            float loop = Mathf.Max(0, 10 - targetGoal.Count);
            for (int i = 0; i < fromPos.Count; i++)
            {
                // Each rising pin finishes at its own time. With loop 4, entry 0 divides by 8 and
                // lands at _t 0.8, while entry 3 divides by 5 and lands at _t 0.5.
                Vector3 moverPos = NikuEase.Lerp(fromPos[i], toPos[i],
                    Mathf.Min(1f, _t * 10 / (loop + (4 - i))), EASING);

                // Rising pins take the indices just below the goal pins. With 10 pins and 6 goals,
                // entries 0 to 3 drive pins 3, 2, 1 and 0.
                int pinId = execInfo.Pins.Count() - (targetGoal.Count + 1 + i);
                execInfo.Pins[pinId].transform.localPosition = moverPos;

                int rcvId = execInfo.PinIds.Keys.FirstOrDefault(key => execInfo.PinIds[key] == pinId);
                G_Ring.ChrList[rcvId].nowpos = moverPos;
                G_Ring.ChrList[rcvId].chrBall.SetPos(moverPos);
            }
        }, 1f);
        // The sound plays once all pins are in place.
        Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_35, 1f);
    }

    /// <summary>
    /// バラクーダ攻撃アニメーション
    /// </summary>
    /// <param name="execInfo">スキル発動に必要な情報</param>
    /// <param name="rcvId">受けた敵ID</param>
    /// <returns>なし</returns>
    private IEnumerator _ChoujinBowling_BaracudaAttack(ChoujinBowlingInfo execInfo, int rcvId)
    {
        ChrStatus rcvStatus = G_Ring.ChrList[rcvId];
        ChrBall rcvBall = rcvStatus.chrBall;

        // 2点間の距離
        Vector2 startPos = execInfo.Baracuda.localPosition;
        // The end point is the target's position shifted right by its sizeH plus 35.
        Vector2 endPos = rcvStatus.nowpos2 + (Vector2.right * (rcvStatus.sizeH + 35f));
        float travelDistance = Vector2.Distance(endPos, startPos);

        // 最大のY座標
        float heightPeak = travelDistance / 2f;
        float travelDuration = 0.3f; // 移動にかかる時間（必要に応じて調整）

        // 放物線移動
        yield return FloatFade(_t =>
        {
            // トラベル移動（定義したピーク位置に合わせて直線に移動）
            Vector2 autoPos = NikuEase.Lerp(startPos, endPos,
                                _t, NikuEase.EASING.Linear);

            // 目標位置までの移動距離は一定、頂点は徐々に大きくすることで、放物線運動を実現
            float distanceY = NikuEase.LerpWave(0f, heightPeak,
                _t, NikuEase.EASINGWAVE.QuadOutInWave, 1f, 0f);

            // The wave offset is added on top of the straight linear path, so the movement forms
            // an arc.
            execInfo.Baracuda.localPosition = autoPos + (distanceY * Vector2.up);
        }, travelDuration);

        // The wind-up rotation runs in parallel and peaks at 45 degrees within 0.2s.
        StartCoroutine(FloatFade(_t =>
        {
            // 振りかぶる回転
            float ration = NikuEase.LerpWave(0f, 45f,
                _t, NikuEase.EASING.QuadOut, NikuEase.EASING.BackOut, 1f, 0f);
            execInfo.Baracuda.localRotation = Quaternion.Euler(Vector3.forward * ration);
        }, 0.2f));

        // 移動開始してちょっとしてから鞭振る
        yield return this.WaitForFixedSeconds(0.1f);
        // The whip starts 0.1s after the arc, and damage follows 0.1s later.
        StartCoroutine(execInfo.Baracuda.script.WhipAnimation(0.3f));
        yield return this.WaitForFixedSeconds(0.1f);

        // ダメージ演出
        int skillDamage = (int)GetSkillDmage(rcvId);
        // Here the damage uses a hit count of 1.
        int backupDamage = (int)BKUP_SP_UpdateDmage(rcvId, execInfo.atkId, skillDamage, 1,
            NIKU_ENUMS.HIT_COUNT_TYPE.LAST);

        _SetSkillHitEffect(execInfo.atkId, rcvId, rcvStatus.nowpos2,
            0.1f, false, false, rcvStatus);
        rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
        Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_21, 1f);

        SetHitDmagePos(rcvId, execInfo.atkId, backupDamage);
        // The damage animation on the life display is hidden.
        rcvStatus.chrLife.HideDamageAnime();

        // 上に飛んで消える
        StartCoroutine(rcvBall.ShadowScaleOut(0.3f, 0f, 0f, 0f,
            NORVIRIX.Easing.QuadOut));
        // The target flies up 1000 units and spins three turns in 0.3s while its shadow shrinks.
        // Neither coroutine is awaited.
        StartCoroutine(FloatFade(_t => {
            float dist = NikuEase.Lerp(0f, 1000, _t, NikuEase.EASING.QuadOut);
            rcvBall.SetOffsetPos(Vector2.up * dist);

            float angle = NikuEase.Lerp(0f, 360f * 3, _t, NikuEase.EASING.Linear);
            rcvBall.SetOffsetRotZ(angle);
        }, 0.3f));
    }

    /// <summary>
    /// ピンが倒れる演出
    /// </summary>
    /// <param name="execInfo">スキル発動に必要な情報</param>
    /// <param name="rcvId">受けた敵ID</param>
    /// <returns>なし</returns>
    private IEnumerator _ChoujinBowling_PinFall(ChoujinBowlingInfo execInfo, int rcvId)
    {
        ChrStatus rcvStatus = G_Ring.ChrList[rcvId];
        ChrBall rcvBall = rcvStatus.chrBall;
        // Maps the character to its pin index, which selects the pin's coordinates.
        int pinId = execInfo.PinIds[rcvId];

        // ピンの位置を見せるのと移動
        Vector2 pinPos = new Vector2(execInfo.PinXPos[pinId], execInfo.PinYPos[pinId]);
        // Both the logical position and the ball are moved to the pin spot before the pin is
        // shown.
        rcvStatus.setNowPos(pinPos);
        rcvBall.SetPos(pinPos);

        // 倒れてくるアニメーション
        _ChoujinBowling_ShowPin(execInfo, rcvId, true);
        yield return FloatFade(_t => {
            // The offset drops from 1200 to 0 with an ease-in, so the pin speeds up until it
            // lands.
            float dist = NikuEase.Lerp(1200f, 0f, _t, NikuEase.EASING.QuadIn);
            rcvBall.SetOffsetPos(Vector2.up * dist);
        }, 0.3f);
        // The sound plays when the pin lands.
        Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_34, 1f);
    }

    /// <summary>
    /// ストライク
    /// </summary>
    /// <param name="execInfo">スキル発動に必要な情報</param>
    /// <returns>なし</returns>
    private IEnumerator _ChoujinBowling_Strike(ChoujinBowlingInfo execInfo)
    {
        // バラクーダの振りかぶり
        StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
        {
            // The same wind-up as in the Baracuda attack, started without waiting.
            float ration = NikuEase.LerpWave(0f, 45f,
                _t, NikuEase.EASING.QuadOut, NikuEase.EASING.BackOut, 1f, 0f);
            execInfo.Baracuda.localRotation = Quaternion.Euler(Vector3.forward * ration);
        }, 0.2f));

        // 移動開始してちょっとしてから鞭振る
        yield return this.WaitForFixedSeconds(0.1f);
        StartCoroutine(execInfo.Baracuda.script.WhipAnimation(0.3f));
        yield return this.WaitForFixedSeconds(0.1f);

        // The whip sound plays 0.2s into the wind-up, and the roll starts 0.2s later.
        Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_21, 1f);

        yield return this.WaitForFixedSeconds(0.2f);

        // 投球の始点・終点と先頭ピンの位置
        Vector2 startPos = (Vector2)execInfo.atkPos;
        // The ball rolls from the attacker to 700 units above the ring center, and the first pin
        // sits on the way.
        Vector2 endPos = NIKU.RING_CENTER_POS2 + (Vector2.up * 700f);
        Vector2 impactPos = new Vector2(execInfo.PinXPos[0], execInfo.PinYPos[0]);

        // QuadOutの移動で先頭ピンに届くタイミング
        float totalDistance = Vector2.Distance(startPos, endPos);
        float impactDistance = Vector2.Distance(startPos, impactPos);
        // Inverts the ease-out curve 1-(1-t)^2 to find when the rolled distance reaches the first
        // pin. If the pin is 75% of the way, sqrt(0.25) = 0.5, so impactT is 0.5. impactDistance
        // must not exceed totalDistance for a real result.
        float impactT = 1f - Mathf.Sqrt(1f - (impactDistance / totalDistance));

        // 左右どちらに揺れるか
        int randomVariation = (int)NikuMath.GetRandLogic(1, -1, true);
        bool hitCheck = false;
        Coroutine impactCoroutine = null;

        // 着弾地点へカメラを寄せる
        RingCamera.ZoomInFree(impactPos.x, impactPos.y + 85f, impactT * 0.7f, false, null);

        // 転がっていく
        yield return FloatFade(_t =>
        {
            Vector2 rollPos = NikuEase.Lerp(startPos, endPos,
                                _t, NikuEase.EASING.QuadOut);

            // 着弾までは左右に揺れる
            float sway = (_t <= impactT)
                ? NikuEase.LerpWave(0f, 70f, _t / impactT, NikuEase.EASINGWAVE.QuadOutInWave, 1f, 0f)
                : 0f;
            // The attacker's own position is moved, so the spinning ball is the character itself.
            execInfo.atkStatus.setNowPos(rollPos + (Vector2.right * randomVariation * sway));

            // 着弾したらピンを弾き飛ばす
            if (_t > impactT && !hitCheck)
            {
                impactCoroutine = StartCoroutine(_ChoujinBowling_Impact(execInfo));
                hitCheck = true;
            }
        }, 0.7f);

        // 着弾演出の終了待機
        if (impactCoroutine != null)
        {
            yield return impactCoroutine;
        }
    }

    /// <summary>
    /// ピンへの着弾
    /// </summary>
    /// <param name="execInfo">スキル発動に必要な情報</param>
    /// <returns>なし</returns>
    private IEnumerator _ChoujinBowling_Impact(ChoujinBowlingInfo execInfo)
    {
        // The impact sound plays before any pin is hit.
        Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_176, 1f);

        // 手前の列から順に、1列ずつ増えるピンを弾き飛ばす
        int rowNum = 1;
        List<Coroutine> crList = new List<Coroutine>(0);
        int i = 0;
        while (i < execInfo.rcvIds.Count)
        {
            // Rows grow by one: 1, 2, 3, 4 and so on. Ten ids form rows 0, 1-2, 3-5 and 6-9; seven
            // ids give rows of 1, 2, 3 and 1.
            for (int j = 0; j < rowNum && i < execInfo.rcvIds.Count; j++, i++)
            {
                crList.Add(StartCoroutine(_ChoujinBowling_TurnBackAnimation(execInfo, execInfo.rcvIds[i])));
            }
            rowNum++;
            // Each row starts 0.1s after the previous one, and every row's coroutine is collected.
            yield return this.WaitForFixedSeconds(0.1f);
        }
        // Baracuda leaves only after every knocked pin has finished its animation.
        yield return this.WaitForCoroutineGroup(crList);

        // バラクーダを場外へ
        Vector2 outStartPos = execInfo.Baracuda.localPosition;
        Vector2 outEndPos = new Vector2(500f, 85f);
        yield return FloatFade(_t =>
        {
            Vector2 outPos = NikuEase.Lerp(outStartPos, outEndPos,
                                _t, NikuEase.EASING.Linear);
            float jumpY = NikuEase.LerpWave(0f, 300f,
                _t, NikuEase.EASINGWAVE.QuadOutInWave, 1f, 0f);

            // Moves linearly to (500, 85) with a hop of up to 300 units over 0.4s.
            execInfo.Baracuda.localPosition = outPos + (jumpY * Vector2.up);
        }, 0.4f);
    }

    /// <summary>
    /// ボウリングの球に弾き飛ばされる
    /// </summary>
    /// <param name="execInfo">スキル発動に必要な情報</param>
    /// <param name="rcvId">受けた敵ID</param>
    /// <returns>なし</returns>
    private IEnumerator _ChoujinBowling_TurnBackAnimation(ChoujinBowlingInfo execInfo, int rcvId)
    {
        ChrStatus rcvStatus = G_Ring.ChrList[rcvId];
        ChrBall rcvBall = rcvStatus.chrBall;

        // ダメージ演出
        _SetSkillHitEffect(execInfo.atkId, rcvId, rcvStatus.nowpos2,
            0.1f, false, false, rcvStatus);
        rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);

        // 処理準備
        int directionModifier = rcvStatus.nowpos.x >= 0 ? 1 : -1;
        int pinId = execInfo.PinIds[rcvId];
        Vector2 rcvStartPos = rcvStatus.nowpos2;
        // The flight ends at three times the pin's x at the same y, pushing pins outward from the
        // center.
        Vector2 rcvEndPos = new Vector2(execInfo.PinXPos[pinId] * 3, execInfo.PinYPos[pinId]);

        // The 0.8s flight runs in parallel. The two 0.4s waits below line the pin swap and the
        // damage up with its middle and its end.
        StartCoroutine(FloatFade(_t =>
        {
            // 指定位置まで飛ばす
            Vector2 movePos = NikuEase.Lerp(rcvStartPos, rcvEndPos,
                                    _t, NikuEase.EASING.Linear);
            rcvStatus.setNowPos(movePos);
            rcvBall.SetPos(movePos);

            // 飛んでいる演出（フェイズっぽい感じで）
            float distance = NikuEase.LerpWave(0f, PHANTOM_JUMP_MOVE,
                _t, NikuEase.EASING.QuadOut, NikuEase.EASING.BounceOut, 1f, 0f);
            // A vertical hop of up to PHANTOM_JUMP_MOVE is added over the straight path.
            rcvBall.SetOffsetPos(Vector2.up * distance);

            // 飛んでいる演出（反転させて横回転で）
            float angle = NikuEase.Lerp(0f, 360f * 2.25f,
                                    _t, NikuEase.EASING.Linear);
            // 2.25 turns, which is 810 degrees, signed by the side of the ring.
            angle *= directionModifier;
            rcvBall.SetOffsetRotZ(angle);
        }, 0.8f));

        yield return this.WaitForFixedSeconds(0.4f);

        // ピンを非表示に
        _ChoujinBowling_ShowPin(execInfo, rcvId, false);

        yield return this.WaitForFixedSeconds(0.4f);

        // ダメージ演出
        int skillDamage = (int)GetSkillDmage(rcvId);
        // Here damage uses a hit count of 9, applied when the flight ends.
        int backupDamage = (int)BKUP_SP_UpdateDmage(rcvId, execInfo.atkId, skillDamage, 9,
            NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        SetHitDmagePos(rcvId, execInfo.atkId, backupDamage);
        Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_24, 1f);
    }

    /// <summary>
    /// 戦闘後処理
    /// </summary>
    /// <param name="execInfo">スキル発動に必要な情報</param>
    /// <returns>なし</returns>
    private void _ChoujinBowling_Cleanup(ChoujinBowlingInfo execInfo)
    {
        // 情報を削除
        execInfo.ClearEffects();

        // エフェクト有効化
        execInfo.atkStatus.ToggleAllEffects(true, execInfo.AtkEffectsParam);

        G_Ring.ChrList.ForEach(rcvSts =>
        {
            if (rcvSts.isTargetChr())
            {
                rcvSts.ToggleAllEffects(true);
                // Target rotation is reset here, and bosses get their weak point back.
                rcvSts.chrBall.SetOffsetRotZ(0f);
                if (rcvSts.isBoss)
                {
                    rcvSts.chrBall.SetWeakON();
                }
            }
        });
    }

    /// <summary>
    /// リターン・オブ・ブロッケン2を実行する
    /// </summary>
    public void PhaseSP_ReturnOfBrocken2()
    {
        // Only starts the coroutine; setup, the phases and exit all run inside it.
        StartCoroutine(ReturnOfBrocken2Main());
    }

    /// <summary>
    /// リターン・オブ・ブロッケン2のメイン処理
    /// </summary>
    /// <returns>なし</returns>
    private IEnumerator ReturnOfBrocken2Main()
    {
        // Waits one fixed update before the info is built from G_SklUseID.
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // スキル発動に必要な情報
        ReturnOfBrocken2Info sklInfo = new ReturnOfBrocken2Info(G_SklUseID);

        // セットアップ
        if (ReturnOfBrocken2Setup(sklInfo) == false)
        {
            // If setup fails, exit still runs, so both paths clean up the same way.
            ReturnOfBrocken2Exit(sklInfo);
            yield break;
        }

        // パワーアップ演出
        yield return StartCoroutine(ReturnOfBrocken2PowerUP(sklInfo));

        // 初動
        yield return StartCoroutine(ReturnOfBrocken2FirstMove(sklInfo));

        // 集合
        yield return StartCoroutine(ReturnOfBrocken2CollectMove(sklInfo));

        // 強襲
        yield return StartCoroutine(ReturnOfBrocken2DropAttack(sklInfo));

        // 集計
        yield return StartCoroutine(spMobAnaStart(sklInfo.totalDamage));

        // カメラを戻す
        yield return StartCoroutine(ReturnOfBrocken2AttackReturn(sklInfo));

        // 後片付け
        ReturnOfBrocken2Exit(sklInfo);
    }
}
