/*
 * Plays a melee special where the attacker rams the target, flings it to the ring edge and back,
 * then leaps off screen and stomps down on the spinning target. HellSealMain runs the steps in
 * order through one HellSealInfo, whose attacker and target status and ball objects each coroutine
 * moves with eased FloatFade tweens. Some steps run side by side: HellSealLoop spins the target
 * until HellSealFootFall sets loopStopF, and the kick-up, target lift and return hop run as
 * parallel coroutines that Main joins later. Three partial hits land during the motion,
 * HellSealDamageLast applies the final hit, and HellSealExit restores the effects hidden in
 * HellSealSetup.
 */
using System.Collections;
using Beltelio;
using NORVIRIX;
using UnityEngine;

/// <summary>
/// 体当たりから投げ、踏みつけまで行うスペシャルスキル。
/// </summary>
public partial class SeqBattle : UIBase
{
    /// <summary>
    /// Sequences the whole skill. The spin loop is started without waiting and ends only when
    /// HellSealFootFall sets loopStopF, so that step must keep running before the spin stops.
    /// </summary>
    IEnumerator HellSealMain()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        HellSealInfo sklInfo = new HellSealInfo(G_SklUseID, G_SklHitID);
        HellSealSetup(sklInfo);

        yield return StartCoroutine(StartToEndCutinCo());

        //走る → ぶつける
        yield return StartCoroutine(HellSealStartTackle(sklInfo));
        yield return StartCoroutine(HellSealRopeThrow(sklInfo));
        // Not awaited: the target keeps spinning through the kick-up, jump and fall that follow,
        // until HellSealFootFall raises loopStopF.
        StartCoroutine(HellSealLoop(sklInfo));
        //ジャンプ」前準備　の　上昇～落下
        Coroutine atkCoStatus = StartCoroutine(HellSealKickUP(sklInfo));
        // The attacker's kick-up and the target's delayed lift run at once. Only the kick-up is
        // awaited before the attacker jumps; the target's rise is joined after the camera zoom.
        Coroutine rcvCoStatus = StartCoroutine(HellSealRcvJump(sklInfo));
        yield return atkCoStatus;
        yield return StartCoroutine(HellSealAtkJump(sklInfo));
        RingCamera.ZoomINCHR(sklInfo.rcvId, sklInfo.atkId, 0.2f);
        yield return this.WaitForFixedSeconds(KUMO_SPD_WAIT);
        //回転終了を待つ
        yield return rcvCoStatus;
        //足が地面につくまで下がる
        yield return StartCoroutine(HellSealFootFall(sklInfo));
        yield return StartCoroutine(HellSealFootAttack(sklInfo));
        // The shockwave and its area check run before the final single-target hit below.
        HellSealDamageArea(sklInfo);
        //ダメージ処理
        int allDamage = HellSealDamageLast(sklInfo);
        //ちょっと待つ 1 
        yield return this.WaitForFixedSeconds(1.0f);

        // The return hop starts in parallel with the camera zoom-out and the crowd animation, and
        // both are awaited before cleanup.
        Coroutine tmpStatus = StartCoroutine(HellSealReturn(sklInfo));
        RingCamera.ZoomOUT(0.25f);
        yield return StartCoroutine(spMobAnaStart(allDamage));
        yield return tmpStatus;

        //要素の破棄
        yield return StartCoroutine(HellSealExit(sklInfo));

        //終わり
        SetPhaseSts(PHASE_STS.TURNEND);
        yield break;
    }

    /// <summary>
    /// Prepares shared state before any motion. It enters one-versus-all special mode and computes
    /// the weakness flag once, then the damage from it, so every hit reuses the same hitDamage. It
    /// hides gauges, idle motion and fire effects on both fighters and wraps the attacker's head
    /// object as footObject for the stomp.
    /// </summary>
    void HellSealSetup(HellSealInfo _sklInfo)
    {
        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VSALL, false);
        _sklInfo.hitWeak = ChkHitWeak(_sklInfo.rcvId, _sklInfo.atkId);
        _sklInfo.hitDamage = GetSkillDamageWeakCheck(_sklInfo.rcvId, _sklInfo.hitWeak);
        HellSealEffectChange(false, _sklInfo.atkId, _sklInfo.rcvId);

        _sklInfo.footObject = new SpSkillEffect<GameObject>(_sklInfo.atkBall.G_BallHeadTrn.gameObject);
    }

    /// <summary>
    /// Undoes HellSealSetup: drops footObject and restores the attacker's effects. Only when the
    /// target survived does it reset the 180-degree tilt left by HellSealLoop, the target's pose
    /// and its effects; a downed target keeps its state.
    /// </summary>
    IEnumerator HellSealExit(HellSealInfo _sklInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        if(_sklInfo.footObject != null)
        {
            _sklInfo.footObject.Destroy();
            _sklInfo.footObject = null;
        }

        HellSealEffectChange(true, _sklInfo.atkId);
        if(isChrAlive(_sklInfo.rcvId))
        {
            _sklInfo.rcvBall.SetOffsetRotZ(0.0f);
            _sklInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
            HellSealEffectChange(true, _sklInfo.rcvId);
        }
    }

    /// <summary>
    /// Shows (_b true) or hides (_b false) each listed character's special effects, life gauge,
    /// idle animation, back fire and boss fire; the KKD aura is toggled only in PVP. Taking any
    /// number of ids lets setup hide both fighters in one call while exit restores them separately.
    /// </summary>
    void HellSealEffectChange(bool _b, params int[] _ids)
    {
        foreach(int id in _ids)
        {
            ChrStatus chkStatus = G_Ring.ChrList[id];
            ChrBall chkBall = G_ChrBall[id];
            _DispSpChrEffectJump(_b, id);
            if(_b)
            {
                //キャラ状態を戻す▲
                chkStatus.ShowLifeGaugeIfMyClientEnemy();
                chkBall.ChgChrIdleON();
                chkBall.BackFireReStart();
            }
            else
            {
                //キャラ状態を変える▲
                chkStatus.HideLifeGaugeIfMyClientEnemy();
                chkBall.ChgChrIdleOFF();
                chkBall.BackFireStop();
            }

            //ボス炎の表示非表示
            chkBall._DispBossFire(_b);

            //KKDの炎を表示■
            if(GetBattleMode() == SessionMode.PVP)
            {
                chkBall.SetSpKkdAuraEffect(_b);
            }
        }
    }

    /// <summary>
    /// ぶつかるまで移動
    /// </summary>
    /// <param name="_sklInfo"></param>
    IEnumerator HellSealStartTackle(HellSealInfo _sklInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        // The first leg stops 24 units inside touching distance so the bodies overlap on impact;
        // the second leg backs off to exactly touching. For example, sizes 40 and 50 give
        // standWidth 90, so the attacker ends 66 from the target, then 90. When leftSideF is set,
        // the attacker stays on the target's left.
        float attackWidth = 24;
        float standWidth = _sklInfo.atkStatus.sizeH + _sklInfo.rcvStatus.sizeH;
        Vector3 staPos = _sklInfo.atkStatus.nowpos;
        Vector3 endPos = _sklInfo.rcvStatus.nowpos + Vector3.right* (_sklInfo.leftSideF?-(standWidth-attackWidth) :  (standWidth-attackWidth));
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
                        (_t) =>
                        {
                            _sklInfo.atkStatus.setNowPos(NikuEase.Lerp(staPos, endPos, _t, NikuEase.EASING.Linear));
                        }, 0.1f
                    ));
        //ぶつかり→次の移動

        staPos = endPos;
        endPos = _sklInfo.rcvStatus.nowpos + Vector3.right * (_sklInfo.leftSideF ? -standWidth : standWidth);
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
                        (_t) =>
                        {
                            _sklInfo.atkStatus.setNowPos(NikuEase.Lerp(staPos, endPos, _t, NikuEase.EASING.Linear));
                        }, DEVIL_WAIT_TIME
                    ));

        // After the push the target shows its damage pose and stops idling, then takes the first
        // partial hit with a screen shake.
        _sklInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
        _sklInfo.rcvBall.ChgChrIdleOFF();
        HellSealDamageOther(_sklInfo, true);
    }

    /// <summary>
    /// 移動して戻る
    /// </summary>
    /// <param name="_sklInfo"></param>
    IEnumerator HellSealRopeThrow(HellSealInfo _sklInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        // The target is flung to the side away from the attacker and stops its own width short of
        // x = ±300; with leftSideF and sizeH 50 it lands at x 250. It is then brought back to its
        // start point.
        Vector3 staPos = _sklInfo.rcvStatus.nowpos;
        //リミッター入れないとカメラに映らないくらい飛んでっちゃった…
        Vector3 endPos = new Vector3(_sklInfo.leftSideF ? 300 - _sklInfo.rcvStatus.sizeH : -300 + _sklInfo.rcvStatus.sizeH, _sklInfo.rcvStatus.nowpos.y, 0);
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
                        (_t) =>
                        {
                            _sklInfo.rcvStatus.setNowPos(NikuEase.Lerp(staPos, endPos, _t, NikuEase.EASING.Linear));
                        }, 0.2f
                    ));

        // Second partial hit, at the far point, without the screen shake.
        HellSealDamageOther(_sklInfo, false);
 
        yield return this.WaitForFixedSeconds(0.2f);
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
                        (_t) =>
                        {
                            _sklInfo.rcvStatus.setNowPos(NikuEase.Lerp(endPos, staPos, _t, NikuEase.EASING.Linear));
                        }, 0.2f
                    ));
    }

    /// <summary>
    /// 回転回転回転
    /// </summary>
    /// <param name="_sklInfo"></param>
    IEnumerator HellSealLoop( HellSealInfo _sklInfo )
    {
        // Adds 32 degrees per fixed update, negative when leftSideF, so the spin direction follows
        // the side. Once stopped, it leaves the target at 180 degrees, which HellSealExit resets.
        float tmpAngle = 0.0f;
        float addAngle = ( _sklInfo.leftSideF ) ? -32.0f : 32.0f;
        while ( !_sklInfo.loopStopF )
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
            _sklInfo.rcvBall.SetOffsetRotZ(tmpAngle);
            tmpAngle += addAngle;
        }
        _sklInfo.rcvBall.SetOffsetRotZ(180.0f);
    }

    IEnumerator HellSealKickUP(HellSealInfo _sklInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        // Tilts the attacker from 0 to a side-dependent angle constant over 0.1 seconds.
        float endAngle = _sklInfo.leftSideF ? SD_ROT_RETURNJUMP : KUMO_ROT_DOWNPC;
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
                        (_t) =>
                        {
                            _sklInfo.atkBall.SetOffsetRotZ(NikuEase.Lerp(0.0f, endAngle, _t, NikuEase.EASING.Linear));
                        }, 0.1f
                    ));
    }

    IEnumerator HellSealRcvJump(HellSealInfo _sklInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        // Waits 60% of DEVIL_WAIT_TIME so the third partial hit lands after the kick-up begins. It
        // then lifts the target 250 units in 0.15 seconds; HellSealFootAttack later lowers it from
        // that same 250.
        yield return this.WaitForFixedSeconds(DEVIL_WAIT_TIME * 0.6f);
        HellSealDamageOther(_sklInfo, true);
        Vector2 endOffset = Vector2.up * 250f;
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
                        (_t) =>
                        {
                            _sklInfo.rcvBall.SetOffsetPos(NikuEase.Lerp(Vector2.zero, endOffset, _t, NikuEase.EASING.Linear));
                        }, 0.15f
                    ));
    }

    IEnumerator HellSealAtkJump(HellSealInfo _sklInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        yield return this.WaitForFixedSeconds(0.3f);

        // The attacker crosses to the edge opposite the throw. With leftSideF it stops at -300
        // plus 40% of its width (sizeH 40 gives x -284), and the sine offset makes a 32-unit hop
        // on the way.
        float tmpOffset = (_sklInfo.atkStatus.sizeH * 0.4f);
        Vector3 staPos = _sklInfo.atkStatus.nowpos;
        //リミッター入れないとカメラに映らないくらい飛んでっちゃった…
        Vector3 endPos = new Vector3(_sklInfo.leftSideF ? -300 + tmpOffset : 300 - tmpOffset, _sklInfo.atkStatus.nowpos.y, 0);
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
                        (_t) =>
                        {
                            _sklInfo.atkStatus.setNowPos(NikuEase.Lerp(staPos, endPos, _t, NikuEase.EASING.Linear));
                            _sklInfo.atkBall.SetOffsetPos(Vector2.up * NikuMath.LerpWave(0.0f, 32f, _t, NikuMath.EASINGWAVE.SinWave));
                        }, 0.2f
                    ));

        yield return StartCoroutine(  CommonOffsetJumpPreliminaryMove( _sklInfo.atkStatus )  );
        StartCoroutine(_sklInfo.atkBall.ShadowScaleOut(0.3f));

        // After the preliminary move and shadow fade, the attacker rises 1000 units, the height
        // HellSealFootFall starts from.
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
                        (_t) =>
                        {
                            _sklInfo.atkBall.SetOffsetPos(Vector2.up * NikuEase.Lerp(0.0f, 1000f, _t, NikuEase.EASING.Linear));
                        }, 0.3f
					));
    }

    IEnumerator HellSealFootFall(HellSealInfo _sklInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        // While off screen, the attacker is moved onto the target with only footObject shown. It
        // then descends from 1000 to 250, meeting the lifted target at the same height.
        _sklInfo.atkBall.SetBodyDispOFF();
        _sklInfo.footObject.SetActive(true);
        _sklInfo.atkStatus.setNowPos(_sklInfo.rcvStatus.nowpos);
        float tmpTime = 0.3f;

        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
                        (_t) =>
                        {
                            _sklInfo.atkBall.SetOffsetPos(Vector2.up * NikuEase.Lerp(1000f, 250f, _t, NikuEase.EASING.Linear));
                        }, tmpTime
                    ));

        // Raising this flag is what ends HellSealLoop.
        _sklInfo.loopStopF = true;
    }

    IEnumerator HellSealFootAttack(HellSealInfo _sklInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        //TimeLag軽減のため早くしてみる
        float tmpTime = 0.1f;

        // Not awaited: the target's drop and the shadow run together with the attacker's drop,
        // which is the one awaited. All three use tmpTime, so both fighters reach 0 together.
        StartCoroutine(NORVIRIX.Fade.FloatFade(//開始時処理
                        (_t) =>
                        {
                            _sklInfo.rcvBall.SetOffsetPos(Vector2.up * NikuEase.Lerp(250f, (0.0f), _t, NikuEase.EASING.Linear));
                        }, tmpTime
                    ));

        StartCoroutine(_sklInfo.atkBall.ShadowScaleIn(tmpTime));
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
                        (_t) =>
                        {
                            _sklInfo.atkBall.SetOffsetPos(Vector2.up * NikuEase.Lerp(250f, (0.0f), _t, NikuEase.EASING.Linear));
                        }, tmpTime
                    ));

        _StartSkillOnomatopoeia(_sklInfo.atkId, 80, 200, false, 1.0f, 1.0f);
    }

    IEnumerator HellSealReturn(HellSealInfo _sklInfo)
    {
        // Restores the body hidden in HellSealFootFall and hides the head object before hopping
        // away.
        _sklInfo.atkBall.SetBodyDispON();
        _sklInfo.footObject.SetActive(false);

        Vector3 startPos = _sklInfo.atkStatus.nowpos;
        float standLen = _sklInfo.atkStatus.sizeH + _sklInfo.rcvStatus.sizeH;
        // Moves one stand length toward x = 0, and downward when above y 85, otherwise upward;
        // start (120, 100) with standLen 90 ends at (30, 10). Over 0.3 seconds the rotation
        // unwinds from -180 to 0, and the offset goes from atkWidth to 0 plus a 200-unit quad hop.
        Vector3 endPos = new Vector3(startPos.x > 0 ? -standLen : standLen, startPos.y > 85 ? -standLen : standLen, 0) + startPos;

        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
                        (_t) =>
                        {
                            _sklInfo.atkStatus.setNowPos(NikuEase.Lerp(startPos, endPos, _t, NikuEase.EASING.Linear));
                            _sklInfo.atkBall.SetOffsetRotZ(NikuEase.Lerp(-180.0f, 0.0f, _t, NikuEase.EASING.Linear));

                            //ジャンプ見せ
                            float pos = NikuEase.Lerp(_sklInfo.atkWidth, 0.0f, _t, NikuEase.EASING.Linear);
                            pos += NikuMath.LerpWave(0.0f, 200.0f, _t, NikuMath.EASINGWAVE.QuadWave);
                            _sklInfo.atkBall.SetOffsetPos(Vector2.up * pos);
                        }, 0.3f
                    ));
    }

    /// <summary>
    /// Partial hit shared by the tackle, throw and target-lift steps. It plays an optional screen
    /// shake, a sound and a hit effect at the target, then applies damage from the common hitDamage
    /// and pops up the returned amount.
    /// </summary>
    void HellSealDamageOther(HellSealInfo _sklInfo, bool _gulEffect)
    {
        if(_gulEffect)
        {
            G_BoundEffect.SetBoundEx(30, 0.15f);
        }

        SoundManagerUI.Instance.PlaySE(SeId.SE_29);
        _SetSkillHitEffect(_sklInfo.atkId, _sklInfo.rcvId, _sklInfo.rcvStatus.nowpos, 0.25f, false, _sklInfo.hitWeak, _sklInfo.atkStatus);
        int SklDmg = (int)BKUP_SP_UpdateDmage(_sklInfo.rcvId, _sklInfo.atkId, _sklInfo.hitDamage, 3, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        SetHitDmagePos(_sklInfo.rcvId, _sklInfo.atkId, SklDmg, false);
    }

    /// <summary>
    /// Final hit: records the target's skill damage so far, applies the final damage with added
    /// status, and shows only the increase. If 300 was already recorded and the new total is 1000,
    /// the popup shows 700. Returns the full total for spMobAnaStart, and a target that goes down
    /// gets status flag 1024.
    /// </summary>
    int HellSealDamageLast(HellSealInfo _sklInfo)
    {
        SoundManagerUI.Instance.PlaySE(SeId.SE_28);
        G_BoundEffect.SetBoundEx(50, 0.2f);
        int oldDamage = _sklInfo.rcvStatus.getSklDmage();
        int SklDmg = (int)ACTUAL_SP_UpdateDamageWithAddStatus(_sklInfo.rcvId, _sklInfo.atkId, _sklInfo.hitDamage, 11, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        //EX 一撃死エフェクトフラグ追加
        if (isDownDead(_sklInfo.rcvId))
        {
            _sklInfo.rcvStatus.setStatusFlag(1024ul);
        }

        SetHitDmagePos(_sklInfo.rcvId, _sklInfo.atkId, SklDmg - oldDamage, false);
        _sklInfo.rcvStatus.ShowLifeGaugeIfMyClientEnemy();
        _SetSkillHitEffect(_sklInfo.atkId, _sklInfo.rcvId, _sklInfo.rcvStatus.nowpos, 0.25f, false, _sklInfo.hitWeak, _sklInfo.atkStatus);

        return SklDmg;
    }

    /// <summary>
    /// ダメージエリア算出
    /// </summary>
    /// <param name="_sklInfo"></param>
    void HellSealDamageArea(HellSealInfo _sklInfo)
    {
		// Shows the shockwave and a crack gimmick at the target, then checks shockWaveRadius
		// around it for further hits.
		ShowCommonShockWaveEffect(_sklInfo, _sklInfo.rcvStatus.nowpos, _sklInfo.shockWaveRadius);
		GimicManager.Instance.SetGimicPrefab(_sklInfo.rcvStatus.nowpos.x, _sklInfo.rcvStatus.nowpos.y, GimicManager.GIMIC_OBJ_ID.CRACK, 5.0f, 1.0f, 1.0f);
		ShockWaveHitCheckAndDamageWithAddStatusVs1(_sklInfo, _sklInfo.rcvStatus.nowpos, _sklInfo.shockWaveRadius, 3);
	}
}
