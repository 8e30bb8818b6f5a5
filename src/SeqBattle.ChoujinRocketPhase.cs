/*
 * Runs a special attack in which the using character launches itself as a rocket.
 * PhaseSP_ChoujinRocketStart switches the phase to the skill-wait state and starts
 * ChoujinRocketMain, which steps through the whole move in order. That order is setup, aiming and
 * the attack pose, cut-in, move effect, the rocket move, mob presentation with the accumulated
 * damage, exit, and finally TURNEND. All steps share one ChoujinRocketInfo built from G_SklUseID,
 * and aiming reads the battle-wide G_VectST and G_VectED.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using Beltelio;
using NORVIRIX;
using Niku.Models.Data;

public partial class SeqBattle
{
    /// <summary>
    /// リフレクト判定
    /// </summary>
    bool ChoujinRocketIsReflect(Niku.Models.Data.SpecialData.Type _spType)
    {
        // Any type other than the reflection variant falls through to the plain rocket case and
        // counts as non-reflect.
        switch (_spType)
        {
            default:
            case Niku.Models.Data.SpecialData.Type.ChoujinRocket:
                return false;
            case Niku.Models.Data.SpecialData.Type.ChoujinRocketReflection:
                return true;
        }
    }

    public void PhaseSP_ChoujinRocketStart()
    {
        ChoujinRocketStart();
    }

    void ChoujinRocketStart()
    {
        // The phase is parked in the skill-wait state here, and only the end of ChoujinRocketMain
        // moves it on to TURNEND.
        SetPhaseSts(PHASE_STS.SKLEXECWAIT);
        // Main coroutine
        StartCoroutine(ChoujinRocketMain());
    }

    IEnumerator ChoujinRocketMain()
    {
        // Waits one fixed update before building the info from G_SklUseID.
        yield return YieldInstructionCache.WaitForFixedUpdate;
        var spInfo = new ChoujinRocketInfo(G_SklUseID);

        // SP セットアップ
        ChoujinRocketSetup(spInfo);

        // 移動エフェクト & 攻撃アニメ開始
        yield return StartCoroutine(ChoujinRocketShotSetup(spInfo));

        // カットイン (CutIn Cutin)
        yield return StartCoroutine(StartToEndCutinCo());

        // 移動エフェクト開始
        if (spInfo.MoveEffect != null && spInfo.MoveEffect.script != null)
        {
            // Plays only when both the wrapper and its script exist; the 0.1 second wait lets the
            // particles start before the character moves.
            spInfo.MoveEffect.SetActive(true);
            spInfo.MoveEffect.script.ParticleEffectPlay();
            yield return this.WaitForFixedSeconds(0.1f);
        }

        // ロケット移動
        yield return StartCoroutine(ChoujinRocketAtackMoveCo(spInfo));

        // 倒した雑魚の演出・キラキラ
        yield return StartCoroutine(spMobAnaStart(spInfo.totalDamage));

        // SP 終了処理
        ChoujinRocketExit(spInfo);

        // Set only after the exit step, so the turn cannot advance while the rocket is still
        // moving.
        SetPhaseSts(PHASE_STS.TURNEND);
    }

    /*************************************************/
    #region //SPチョージンロケットSP 準備

    void ChoujinRocketSetup(ChoujinRocketInfo _spInfo)
    {
        //1VS全体
        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VSALL);


        // The move effect is parented to the character's own transform so it travels with it,
        // while the afterimage goes on that transform's parent and is not moved along with the
        // character.
        _spInfo.MoveEffect = new SpSkillEffect<ChoujinRocketEffect>(
            parent: _spInfo.atkBall.G_TransChara.gameObject,
            prefabType: SpSkillEffectPrefabType.Main);
        _spInfo.MoveEffect.localScale = ChoujinRocketInfo.MoveEffectScale;

        var parent = _spInfo.atkBall.G_TransChara.parent.gameObject;
        _spInfo.AfterImageEffect = new SpSkillEffect<ChoujinRocketAfterImage>(
                parent: parent,
                prefabType: SpSkillEffectPrefabType.Other,
                prefabName: "AfterImage");

        // 必殺演出の間は味方の演出切っておく
        ChoujinRocketAllEffectsOnOff(false);
    }

    #endregion

    /*************************************************/
    #region //SPチョージンロケット弾数,相手設定

    // 発射準備コルーチン
    IEnumerator ChoujinRocketShotSetup(ChoujinRocketInfo _spInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // 攻撃速度リセット
        G_AtkSpWait = 0f;

        // ヒット回数カウント初期化
        G_AtkSpCnt = 0;

        //タッチ位置とキャラの初期位置が同じだとxyが0になり落ちる
        if (G_VectED - G_VectST == Vector2.zero) G_VectED = new Vector2(G_VectED.x, G_VectED.y - 1);

        // The nudge above guarantees the two points differ, so this angle is always computed from
        // a nonzero offset and is used for both the facing and the move direction.
        double angleZ = NikuMath.GetPoint2Ang(G_VectED, G_VectST);

        // キャラの向き
        _spInfo.atkStatus.setSklDir(angleZ);

        // スキルの強さ
        _spInfo.atkStatus.setSklPow(1);

        //移動
        _spInfo.atkStatus.setMoveSpd(BLK_MOVE_SPEED);

        //移動方向
        if (_spInfo.atkStatus.setMoveDir(angleZ))
        {
            // The display direction is changed only when setMoveDir reports true.
            _spInfo.atkBall.ChgChrDir(_spInfo.atkStatus.getDispDir());
        }

        // The sprite is rotated to the move direction plus 90 degrees.
        var rot = (float)_spInfo.atkStatus.getMoveDir() + 90;
        _spInfo.atkBall.SetOffsetRotZ(rot, true);

        //攻撃モーションへ
        SetCharaPat(_spInfo.atkId, NIKU_ENUMS.DISPPAT.ATACK);

        // 残像用データ取得
        if(_spInfo.AfterImageEffect != null && _spInfo.MoveEffect.script != null)
        {
            // The caller yields on this coroutine, so the cut-in starts only after the afterimage
            // data has been collected.
            yield return StartCoroutine(_spInfo.AfterImageEffect.script.ChrImageSet(_spInfo.atkBall));
        }
    }
    #endregion

    /*************************************************/
    #region //SPチョージンロケット弾出現時のエフェクト矢印

    //矢印エフェクト描画用
    public void ChoujinRocketSkillArrow(bool _firstFlag)
    {
        // リフレクト専用処理
        if (ChoujinRocketIsReflect(G_SkillType1))
        {
            // The reflection variant draws an arrow guide, and the plain rocket draws an area
            // guide instead.
            _UpdateArrow(_firstFlag);
        }
        else
        {
            _UpdateArea1(_firstFlag, 0, 0);
        }
    }

    #endregion

    /// <summary>
    /// チョージンロケット中の演出をオン・オフする
    /// </summary>
    void ChoujinRocketAllEffectsOnOff(bool _b)
    {
        // The status and the ball are both looked up by the skill user's ID, so this toggles only
        // that character.
        var chrStatus = G_Ring.ChrList[G_SklUseID];
        var chrBall = G_ChrBall[G_SklUseID];

        _DispSpChrEffectDefault(_b);
        chrBall._DispBossFire(_b);
        // True restores the life gauge, the idle motion and the back fire, and false hides or
        // stops the same three.
        if (_b)
        {
            chrStatus.ShowLifeGaugeIfMyClientEnemy();
            chrBall.ChgChrIdleON();
            chrBall.BackFireReStart();
        }
        else
        {
            chrStatus.HideLifeGaugeIfMyClientEnemy();
            chrBall.ChgChrIdleOFF();
            chrBall.BackFireStop();
        }
    }
}
