/*
 * Runs three special-attack sequences, plus a shaking strangle motion whose state is carried in a
 * ChojinStrangulateInfo. Each public PhaseSP_ entry starts a coroutine that turns off idle
 * animations, moves the camera, plays effects and sounds, applies skill damage through
 * ACTUAL_SP_UpdateDmage and ends by setting the phase status to TURNEND. The drill attack works
 * differently: it moves the user on every fixed update and checks collisions with characters,
 * items, extra objects and walls, adding up damage across hits until _PhaseSmashStopCheck returns
 * false. The shared fields G_SklUseID, G_SklHitID and G_Ring.G_PhaseID choose the attacker and the
 * target, so they must be set before these routines run.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using UnityEngine.Events;
using Niku;
using Niku.Models.Data;
using Beltelio;
using NORVIRIX;

public partial class SeqBattle : UIBase
{
    /// <summary>
    /// Jumps the attacker onto the receiver, then makes both sway in three pulses, and only after
    /// the sway hands off to ChojinStrangulateHitEffectAndDamage for the final hit.
    /// </summary>
    private IEnumerator RoyalStretchStretchMotion(ChojinStrangulateInfo _execInfo)
    {
        var startPos = _execInfo.atkStatus.nowpos2;
        // With ropeRight of 1 the landing point is 30 units right of and 5 below the receiver; a
        // negative ropeRight mirrors it to the left.
        var endPos = _execInfo.rcvStatus.nowpos2 + new Vector2(_execInfo.ropeRight * 30f, -5f);

        //ジャンプ開始
        _execInfo.atkBall.SetCommonJumpTurn(startPos, endPos, 80f, 3f, 0f, -(_execInfo.ropeRight * 200f), -1);

        // Blocks until the jump set up above reports ready, so the vibration starts only after the
        // landing.
        yield return StartCoroutine(_execInfo.atkBall.WaitForConfReady());

        //ジャンプ終了->最初の震えを開始
        _execInfo.atkBall.SetCharaVibe(1f);
        _execInfo.rcvBall.SetCharaVibe(1f);

        //すぐゆらゆらをやりたい
        {
            yield return this.WaitForFixedSeconds(0.4f);

            // Three pulses: the first two use scale 0.5, and the last uses scale 3.0 and is
            // preceded by an extra 0.5 s pause.
            var kimeCount = 3;

            var tmpEnePos = _execInfo.rcvStatus.nowpos2;
            var tmpMyPos = _execInfo.atkStatus.nowpos2;
            // Per-pulse sway angle for the receiver, mirrored by ropeRight; it is multiplied by
            // the pulse scale below.
            float offsetEneAngle = _execInfo.ropeRight * PB_1ST_JUMP_HEIGHT;
            Vector2 offsetEnePos = _execInfo.ropeRightOrLeftVector.ToVector2() * 5f;
            float offsetMyAngle = _execInfo.ropeRight * 5;
            // The x component is zero whatever ropeRight is, so the attacker only sinks by 0.1 of
            // its height times the scale.
            Vector2 offsetMyPos = new Vector2(0.0f * _execInfo.ropeRight, -0.1f) * _execInfo.atkStatus.sizeH;

            int i = 0;
            do
            {
                // Trace: i=0 and i=1 run with scale 0.5, then play SE_31 and a hit effect and wait
                // 0.5 s; i=2 waits 0.5 s first, runs with scale 3.0 and does not wait afterwards.
                var isLast = (i == kimeCount - 1);
                var scale = isLast ? 3.0f : 0.5f; //最後は倍率上げて

                if (isLast)
                {
                    //最後は揺れを大きく
                    yield return this.WaitForFixedSeconds(0.5f);
                }

                // Start values are read again on every pulse, so the offsets add up: the
                // receiver's angle drops by 0.5, 0.5 and then 3 times offsetEneAngle, 4 times in
                // total.
                var eneStartAngle = _execInfo.rcvBall.GetOffsetRotZ();
                var eneEndAngle = eneStartAngle - (offsetEneAngle * scale);
                var eneStartPos = _execInfo.rcvStatus.nowpos2;
                var eneEndPos = eneStartPos - (offsetEnePos * scale);

                var myStartAngle = _execInfo.atkBall.GetOffsetRotZ();
                var myEndAngle = myStartAngle + (offsetMyAngle * scale);
                var myStartPos = _execInfo.atkStatus.nowpos2;
                var myEndPos = myStartPos + (offsetMyPos * scale);

                // The 0.1 s tween is not awaited; the last pulse's tween is still running while
                // the post-loop hit processing begins.
                StartCoroutine(Fade.FloatFade((t) =>
                {
                    var _angle = Fade.Lerp(eneStartAngle, eneEndAngle, t);
                    var _pos = Fade.Lerp(eneStartPos, eneEndPos, t);
                    var _mangle = Fade.Lerp(myStartAngle, myEndAngle, t);
                    var _mpos = Fade.Lerp(myStartPos, myEndPos, t);
                    _execInfo.rcvBall.SetOffsetRotZ(_angle);
                    _execInfo.rcvStatus.setNowPos(_pos, true);

                    _execInfo.atkBall.SetOffsetRotZ(_mangle);
                    _execInfo.atkStatus.setNowPos(_mpos, true);

                }, 0.1f));

                // Only the non-last pulses produce a small hit here, using KUMO_SPD_WAIT timing;
                // the last pulse's hit comes from ChojinStrangulateHitEffectAndDamage.
                if (!isLast)
                {
                    Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_31);

                    //最後は別エフェクト
                    _SetSkillHitEffect(G_Ring.G_PhaseID,
                                        G_SklHitID, _execInfo.rcvStatus.nowpos,
                                        0f, false, _execInfo.isHitWeak, _execInfo.atkStatus,
                                        KUMO_SPD_WAIT, KUMO_SPD_WAIT);

                    yield return this.WaitForFixedSeconds(0.5f);
                }

                i++;
            } while (i < kimeCount);
        }

        //ゆらゆらおしまい
        _execInfo.atkBall.ClrCharaVibe();
        // Vibration is cleared only after all pulses, so both characters shake during the whole
        // sway.
        _execInfo.rcvBall.ClrCharaVibe();

        G_BoundEffect.SetBoundEx(40d, 0.5f, false, 15, false);

        //ゆらゆらおわったらHitSTOPとエフェクトに入るなど-----------
        ChojinStrangulateHitEffectAndDamage(_execInfo);
        //----------

        //フィーチャ終了待ち
        yield return this.WaitForFixedSeconds(GOUKARIN_FIRE_FEATHER_WAIT_TIME);
    }

    /// <summary>
    /// Final strangle hit: shows the onomatopoeia on the side opposite ropeRight, plays the effect
    /// and sound, applies damage and then tries to add a bad status.
    /// </summary>
    private void ChojinStrangulateHitEffectAndDamage(ChojinStrangulateInfo _execInfo)
    {
        _StartSkillOnomatopoeia(G_SklUseID, -_execInfo.ropeRight * 30f, 80f);

        Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_30);

        _SetSkillHitEffect(G_Ring.G_PhaseID,
                        G_SklHitID, _execInfo.rcvStatus.nowpos,
                        0f, false, _execInfo.isHitWeak, _execInfo.atkStatus);

        SetCharaPat(G_SklHitID, NIKU_ENUMS.DISPPAT.DMAGE);

        // The skill's total damage is stored back on _execInfo so other code using this info can
        // read it.
        _execInfo.totalDamage = (int)ACTUAL_SP_UpdateDmage(G_SklHitID,
                                                            G_SklUseID,
                                                            _execInfo.skillDamage,
                                                            -1,
                                                            NIKU_ENUMS.HIT_COUNT_TYPE.LAST);

        //とりあえず攻撃で出ているダメージ分を入れて
        int _tmpDmage = _execInfo.rcvStatus.getSklDmage();
        //ダメージ文字を表示.リセットを遅らせて溜まるようにして合計をだす
        SetHitDmagePos(G_SklHitID, G_SklUseID, _execInfo.totalDamage - _tmpDmage, false, false, true);

        ChojinStrangulateAddBadStatus(_execInfo);
    }

    private void ChojinStrangulateAddBadStatus(ChojinStrangulateInfo _execInfo)
    {
        //生きていたらついかでゲス
        if (_execInfo.rcvStatus.isEnemyAlive)
        {
            _execInfo.AddBadStatus();
        }
    }

    /// <summary>
    /// 顔猫(23弾/ビーフ)のセクバト
    /// </summary>
    public void PhaseSP_BearCrowFinish()
    {
        // Returns at once; the whole sequence runs in the coroutine.
        StartCoroutine(_PhaseSP_BearCrowFinish());
    }

    IEnumerator _PhaseSP_BearCrowFinish()
    {
        // Waits one fixed update before reading the ball and status arrays.
        yield return YieldInstructionCache.WaitForFixedUpdate;

        ChrBall myBall = G_ChrBall[G_SklUseID];
        ChrBall enemyBall = G_ChrBall[G_SklHitID];
        ChrStatus myStatus = G_Ring.ChrList[G_SklUseID];
        ChrStatus enemyStatus = G_Ring.ChrList[G_SklHitID];

        GameObject efc = null;
        int damage_sum = 0;

        // The blood prefab is fetched early and instantiated only after the slash damage.
        var bloodPrefab = _GetSpCommonEffectPrefab(_blood_effect_name);

        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VS1, true);
        // The weak-point result is computed once and reused for both the hit effect and the damage
        // value.
        var isHitWeak = ChkHitWeak(G_SklHitID, G_SklUseID, -1, true, false, false);
        var skldmg = GetSkillDamageWeakCheck(G_SklHitID, isHitWeak);

        myBall.ChgChrIdleOFF();
        enemyBall.ChgChrIdleOFF();

        _DispSpChrEffectDefault(false);

        RingCamera.ZoomINCHR(G_SklHitID, G_SklUseID);

        yield return this.WaitForFixedSeconds(0.5f);

        efc = ParticleEffect.Instance.SetEffect(
            myStatus.nowpos.x,
            myStatus.nowpos.y,
            myBall.BallWidget,
            ParticleEffect.EFCNO.CNT,
            false, 0f, null, 1
        );

        // The component can be null; in that case the crow and slash animations are skipped and
        // the timing falls back to the fixed waits.
        var bearCrow = efc.GetComponent<BearCrowFinish>();

        double angle = NikuMath.GetPoint2Ang(myStatus.nowpos2, enemyStatus.nowpos2);
        // The effect is rotated toward the target by the user-to-target angle minus 90; the same
        // rotation is reused for the blood effect.
        efc.transform.localEulerAngles = new Vector3(0f, 0f, (float)(angle - 90));

        Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_22);

        if (bearCrow != null)
        {
            // The crow animation runs to completion before the first hit effect and the cut-in.
            yield return StartCoroutine(bearCrow.CrowAnimation());
        }

        //この位置でエフェクト
        _SetSkillHitEffect(G_SklUseID,
                G_SklHitID, enemyStatus.nowpos, 0.325f, false, isHitWeak, myStatus);

        yield return this.WaitForFixedSeconds(0.2f);

        yield return StartCoroutine(StartToEndCutinCo());

        // The slash animation is started without waiting, so the sound, damage and blood appear
        // while it plays.
        Coroutine slashCoroutine = null;
        if (bearCrow != null)
        {
            slashCoroutine = StartCoroutine(bearCrow.SlashAnimation());
        }

        Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_33);

        _StartSkillOnomatopoeia(G_SklUseID, 100, 120);

        G_BoundEffect.SetBoundEx(20d, 0.5f, false, 15, false);

        SetCharaPat(G_SklHitID, NIKU_ENUMS.DISPPAT.DMAGE);

        // One damage application for the whole skill, counted as the LAST hit.
        damage_sum = (int)ACTUAL_SP_UpdateDmage(G_SklHitID, G_SklUseID, skldmg, -1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);

        //とりあえず攻撃で出ているダメージ分を入れて
        var _bkupDamage = enemyStatus.getSklDmage();
        //ダメージ文字を表示.リセットを遅らせて溜まるようにして合計をだす
        SetHitDmagePos(G_SklHitID, G_SklUseID, damage_sum - _bkupDamage, false, false, true);

        yield return this.WaitForFixedSeconds(0.1f);

        //ここで出力。
        var tmpobj = ParticleEffect.Instance.SetOhertEffect(bloodPrefab, 0);
        if (tmpobj != null)
        {
            tmpobj.transform.localPosition = enemyStatus.nowpos;
            tmpobj.transform.localEulerAngles = new Vector3(0f, 0f, (float)(angle - 90));
            tmpobj.SetActive(true);
        }

        // Waits for the slash to finish; if it was never started the value is null and this yields
        // a single frame.
        yield return slashCoroutine; // スラッシュエフェクトの完了を待つ

        // Stops movement for ChrList entries 0 to 19 before the mob animation step.
        for (var ii = 0; ii < 20; ii++)
        {
            G_Ring.ChrList[ii].setMoveSpd(0.0f);
        }

        // The summed damage is passed to spMobAnaStart, and the sequence waits for it to finish.
        yield return StartCoroutine(spMobAnaStart(damage_sum));

        myBall.ChgChrIdleON();
        // The wait pose and idle are restored for the target only if it is still alive.
        if (isChrAlive(G_SklHitID))
        {
            SetCharaPat(G_SklHitID, NIKU_ENUMS.DISPPAT.WAIT);
            enemyBall.ChgChrIdleON();
        }

        _DispSpChrEffectDefault(true);

        if (efc != null)
        {
            Destroy(efc);
            efc = null;
        }

        if (tmpobj != null)
        {
            Destroy(tmpobj);
            tmpobj = null;
        }

        RingCamera.ZoomOUT(0.25f);

        // TURNEND is set only after the effects are destroyed and the camera zoom-out has started.
        SetPhaseSts(PHASE_STS.TURNEND);
    }

    public void PhaseSP_KaleidoscopeDrillerStart()
    {
        // Runs the setup at once; the setup itself starts the drill coroutine.
        _PhaseSP_KaleidoscopeDrillerStart();
    }

    public void KaleidoscopeDrillerSkillArrow(bool _firstFlag)
    {
        // Passes the first-call flag to _UpdateArea1 with both other arguments set to zero.
        _UpdateArea1(_firstFlag, 0, 0);
    }

    /// <summary>
    /// Rank is clamped to 1..4 before the lookup, so rank 0 uses key 1 and rank 7 uses key 4;
    /// rankDrillScaleDict must hold keys 1 to 4.
    /// </summary>
    float GetDrillScaleByRank()
    {
        // 星の数に応じて倍率が変わる。最小1,最高4
        int _rank = StageDataManager.Instance.GetCharaSkillRank1(this.G_SklUseID);
        _rank = Mathf.Clamp(_rank, 1, 4);
        return rankDrillScaleDict[_rank];
    }

    /// <summary>
    /// 万華鏡ドリラーしぇーん激を開始する
    /// </summary>
    void _PhaseSP_KaleidoscopeDrillerStart()
    {
        // The skill user is always the phase character in this skill.
        G_SklUseID = G_Ring.G_PhaseID;

        ChrBall skillUserBall = G_ChrBall[G_SklUseID];
        ChrStatus skillUserStatus = G_Ring.ChrList[G_SklUseID];

        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VSALL, false);

        skillUserBall.BottomFireON();

        // Without this, the two arrow points are equal and the angle below has no direction to
        // work from.
        if (G_VectED - G_VectST == Vector2.zero)
        {   // StartVectとEndVectが同じ値の場合はマイナスY方向に突撃する
            G_VectED -= Vector2.up;
        }

        //アロー計算から移動向きを決定
        double tmpmov = NikuMath.GetPoint2Ang(G_VectED, G_VectST);
        //移動情報の向きを更新
        skillUserStatus.setMoveDir(tmpmov);

        SetCharaPat(G_Ring.G_PhaseID, NIKU_ENUMS.DISPPAT.ATACK);

        // The sprite is rotated to the move direction plus 90; the collision code uses the same
        // +90 when it places the drill tip.
        float _angle = (float)skillUserStatus.getMoveDir() + 90.0f;
        skillUserBall.SetOffsetRotZ(_angle,true);

        _DispSpChrEffectDefault(false);

        _chkFootGimmickHit();

        // The status goes to SKLEXECWAIT before the movement coroutine starts.
        SetPhaseSts(PHASE_STS.SKLEXECWAIT);

        StartCoroutine(_PhaseSP_KaleidoscopeDriller());
    }

    IEnumerator _PhaseSP_KaleidoscopeDriller()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        G_SklUseID = G_Ring.G_PhaseID;

        ChrBall skillUserBall = G_ChrBall[G_SklUseID];
        ChrStatus skillUserStatus = G_Ring.ChrList[G_SklUseID];

        // Creates the drill effect, then reparents it and resets its transform below.
        var effectObj = ParticleEffect.Instance.SetEffect(
            skillUserStatus.nowpos.x,
            -skillUserStatus.nowpos.y,
            skillUserBall.BallWidget,
            ParticleEffect.EFCNO.CNT,
            false, 0f, null, 1
        );
        if (effectObj)
        {
            // Parenting under the head's parent lets the drill follow the ball's rotation; the
            // local offset (-0.8, -1.8)*sizeH matches the tip used in the hit tests, for example
            // (-40, -90) when sizeH is 50.
            effectObj.SetParent(skillUserBall.G_BallHeadTrn.parent);
            effectObj.transform.Identify();
            effectObj.transform.localPosition = new Vector2(-0.8f, -1.8f) * skillUserStatus.sizeH;
            effectObj.transform.localRotation = Quaternion.Euler(0, 0, 180);

            effectObj.GetComponent<KaleidoscopeDrillerEffect>()
                .SetScale(Vector3.one * GetDrillScaleByRank());
        }

        // The endless bound lasts for the whole charge and is ended by SetBoundFinish after the
        // loop.
        G_BoundEffect.SetBoundEndless(1d);

        // ユーザの表示が回転を始める前に少しwait
        yield return this.WaitForFixedSeconds(1.0f);

        int totalDamage = 0;
        // Runs one step per fixed update while the main step returns true; totalDamage is added to
        // by reference across all frames.
        while (_PhaseKaleidoscopeDrillerMain(ref totalDamage))
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        G_BoundEffect.SetBoundFinish();

        _DispSpChrEffectDefault(true);

        // Every character is stopped before the mob animation so nothing drifts during it.
        G_Ring.ChrList.ForEach(aStatus =>
        {
            aStatus.setMoveSpd(0.0f);
        });

        yield return StartCoroutine(spMobAnaStart(totalDamage));

        G_BoundEffect.SetBoundFinish();

        //エフェクトの削除
        if (effectObj)
        {
            Destroy(effectObj);
        }

        //処理後の角度設定
        _PhaseSmashMoveUpdate();

        SetPhaseSts(PHASE_STS.TURNEND);
    }

    /// <summary>
    /// 万華鏡ドリラーしぇーん激のメイン処理
    /// </summary>
    /// <returns>処理を続けるか</returns>
    bool _PhaseKaleidoscopeDrillerMain(ref int totalDamage)
    {
        ChrStatus skillUserStatus = G_Ring.ChrList[G_SklUseID];

        // Speed is set to 150 on every frame; the move update right after can cap it, and a
        // contact in the bound check can zero it for that frame only.
        skillUserStatus.setMoveSpd(150.0f);

        _KaleidoscopeDriller_PhaseSmashMoveUpdate(G_SklUseID);

        // Each character not excluded by _ChkNonTargetChara is checked in turn against characters,
        // items, extra objects and walls.
        foreach (ChrStatus mystatus in G_Ring.ChrList)
        {
            if (_ChkNonTargetChara(mystatus, true))
            {
                continue;
            }

            // Builds G_SortIdWork, which _KaleidoscopeDrillerBoundCheck goes through next.
            _MakeBoundChkCharList(mystatus);

            _KaleidoscopeDrillerBoundCheck(mystatus, ref totalDamage);

            //アイテムの処理
            this._ChkBoundItem(mystatus);

            _KaleidoscopeDriller_ChkBoundExObj(mystatus, true);

            _KaleidoscopeDriller_ChkBoundWall(mystatus);
        }

        return _PhaseSmashStopCheck();
    }

    /// <summary>
    /// Always returns false; it moves the character unless the boss KO animation is playing.
    /// </summary>
    bool _KaleidoscopeDriller_PhaseSmashMoveUpdate(int chrId)
    {
        bool endflg = false;

        if (G_BossKoAnimeFlag) //魔王倒してる最中は停止するように
        {
            return endflg;
        }


        //座標更新
        _UpdateMovePosition(chrId, 0);

        if (!GimicManager.Instance.GimicActive)
        {
            //ノーマル時は速度の上限を超えないようにする
            var _chr = G_Ring.ChrList[G_Ring.G_PhaseID];
            // With no gimmick active the phase character's speed is capped at the first table
            // entry's Range, so the 150 set each frame drops to Range when Range is lower.
            if (_chr.getMoveSpd() > NIKU_DATA.G_NomalSpeed2MovTbl[0].Range)
            {
                _chr.setMoveSpd(NIKU_DATA.G_NomalSpeed2MovTbl[0].Range);
            }
        }

        return endflg;
    }

    /// <summary>
    /// 万華鏡ドリラーの衝突判定
    /// </summary>
    void _KaleidoscopeDrillerBoundCheck(ChrStatus myStatus, ref int totalDamage)
    {
        int atkId = myStatus.getChrid();

        for (int chrIndex = 0; chrIndex < G_SortIdWork.Count; chrIndex++)
        {
            int ballId = G_SortIdWork[chrIndex].BallID;
            ChrStatus ballStatus = G_Ring.ChrList[ballId];

            if (_ChkNonTargetChara(ballStatus, false))
            {
                continue;
            }

            if (_ChkCounterPass(atkId, ballId))
            {
                continue;
            }

            // 衝突判定は自分と相手の組でしか行わなくていいので
            if (atkId != G_Ring.G_PhaseID && ballId != G_Ring.G_PhaseID)
            {
                continue;
            }

            double org_my_dir = myStatus.getMoveDir();
            double old_bl_spd = ballStatus.getMoveSpd();
            double old_bl_dir = ballStatus.getMoveDir();
            double tmp_bl_dir = old_bl_dir;

            // Roles are arranged so the attacker is always the phase character: with phase 0,
            // atkId 3 and ballId 0, the attacker is 0 and the receiver is 3.
            bool isEnemy = ballId == G_Ring.G_PhaseID;
            int attackerId = isEnemy ? ballId : atkId;
            int receiverId = isEnemy ? atkId : ballId;

            var attackerStatus = G_instance.G_Ring.ChrList[attackerId];
            var receiverStatus = G_instance.G_Ring.ChrList[receiverId];

            // Drill tip offset, rotated by the attacker's move direction plus 90, the same way as
            // the sprite.
            var localOffset = new Vector3(-0.8f, -1.8f) * attackerStatus.sizeH;
            localOffset = Quaternion.Euler(0, 0, (float)(attackerStatus.getMoveDir() + 90.0f)) * localOffset;

            Vector2 hitPos = attackerStatus.nowpos.ToVector2() + localOffset.ToVector2();

            // 当たり判定：絵が大きくなると当たり判定が大きくなるように計算している
            double dist = (hitPos - receiverStatus.nowpos.ToVector2()).magnitude;
            // Hit when the distance from the tip is at most sizeH*scale plus the partner's sizeH;
            // for example 50*2+40 gives a reach of 140.
            float drillScale = attackerStatus.sizeH * GetDrillScaleByRank();
            if (dist > drillScale + ballStatus.sizeH)
            {
                continue;
            }

            // Receivers in knockback take no damage, but the pair is still marked hit and the
            // mover still stops.
            if (!receiverStatus.isInKnockback)
            {
                // 攻撃者から防御者へのアタック
                if (ChkTeamEnemy(atkId, ballId))
                {
                    totalDamage += _KaleidoscopeDriller_ChkHit_AtkToEnemy(attackerId, receiverId, tmp_bl_dir, ref old_bl_dir, ref old_bl_spd);
                }
            }

            // 当たり済みに設定
            HitManager.setHit(atkId, ballId, G_Ring.ChrList[atkId].nowpos2);
            HitManager.setHit(ballId, atkId, G_Ring.ChrList[ballId].nowpos2);

            if (!GimicManager.Instance.GimicActive)
            {
                // Zeroes the mover's speed on contact when no gimmick is active; the main step
                // sets 150 again on the next frame.
                myStatus.setMoveSpd(0.0f);
            }

            // Reapplies the original direction; if setMoveDir returns true and the attacker is in
            // ATACK pose, not in a combo and not showing its death effect, the sprite rotation is
            // synced to it.
            if (myStatus.setMoveDir(org_my_dir))
            {
                if (myStatus.getDispPat() == NIKU_ENUMS.DISPPAT.ATACK)
                {
                    if (!myStatus.isInCombo)
                    {
                        if (!G_ChrBall[atkId].G_DeadEffectFlg)
                        {
                            G_ChrBall[atkId].SetOffsetRotZ((float)(G_Ring.ChrList[atkId].getMoveDir() + 90.0f), true);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns 0 when the pair has already been hit; otherwise it applies one drill hit and returns
    /// that hit's damage.
    /// </summary>
    int _KaleidoscopeDriller_ChkHit_AtkToEnemy(int attackerId, int receiverId, double _atkdirold, ref double _atkdir, ref double _atkspd)
    {
        ChrStatus atkStatus = G_Ring.ChrList[attackerId];
        ChrStatus enemStatus = G_Ring.ChrList[receiverId];

        int dmg = 0;

        if (!HitManager.chkHit(attackerId, receiverId))
        {   // 攻撃判定発生？

            var localOffset = new Vector3(-0.8f, -1.8f) * atkStatus.sizeH;
            localOffset = Quaternion.Euler(0, 0, (float)(atkStatus.getMoveDir() + 90.0f)) * localOffset;

            Vector3 hitPos = atkStatus.nowpos + localOffset;
            // The weak-point radius is truncated to an int, so sizeH 50 with scale 1.5 gives 75.
            int unitSize = (int)(atkStatus.sizeH * GetDrillScaleByRank());

            bool isHitWeak = ChkHitWeakBullet(receiverId, attackerId, hitPos.ToVector2(), unitSize, false);
            int skldmg = GetSkillDamageWeakCheck(receiverId, isHitWeak);

            var dmgPos = Vector2.zero;

            //回転エフェクトを中心に表示する
            dmgPos = NikuMath.GetMedPoint(hitPos.ToVector2(), enemStatus.nowpos2);

            // The three-burst effect coroutine is not awaited, so the charge keeps moving while it
            // plays.
            StartCoroutine(
                _KaleidoscopeDriller_SetSkillHitEffect(
                    attackerId,
                    receiverId,
                    dmgPos,
                    0.1f,
                    true,
                    isHitWeak,
                    atkStatus
                )
            );

            G_ChrBall[receiverId].SetKnockBack();

            dmg = (int)ACTUAL_SP_UpdateDmage(receiverId, attackerId, skldmg, -1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);

            //ダメージ文字を表示.リセットを遅らせて溜まるようにして合計をだす
            SetHitDmagePos(receiverId, attackerId, dmg, true, false, true);

            // Both characters freeze for 0.3 s of hit stop.
            HitStop.Instance.SetHitStopRaw(attackerId, 0.3f);
            HitStop.Instance.SetHitStopRaw(receiverId, 0.3f);
            HitManager.setHit(attackerId, receiverId, atkStatus.nowpos2);
            // Both records use the attacker's position, unlike the bound check, which records each
            // side at its own position.
            HitManager.setHit(receiverId, attackerId, atkStatus.nowpos2);

            atkStatus.updateMoveSpd((double)0.8f);

        } // if (!HitManager.chkHit( i, chk ) ) // 攻撃判定すでに発生済み？

        return dmg;
    }

    /// <summary>
    /// 万華鏡ドリラーの経路にExオブジェクトがあったら判定を行う
    /// </summary>
    void _KaleidoscopeDriller_ChkBoundExObj(ChrStatus _mysts, bool _skillF)
    {
        //動作開始前フラグ管理
        var ChrF = _mysts.getChrid();
        // Characters that are using a combo skip extra-object checks.
        if (_mysts.chkComboUse()) return;

        if (_mysts.chkStatusFlag(0x80000000UL)) return;

        //スキル発動時に特定スキルは反応させないようにする
        if (ChkSkillExec(ChrF) && NeverHitExObjSpecialTypeSet.Contains(G_SkillType1))
        {
            return;
        }

        _KaleidoscopeDriller_ChkBoundComExObj(_mysts, _skillF);

        _ChkBoundPlayerExObj(_mysts, _skillF);
    }

    void _KaleidoscopeDriller_ChkBoundComExObj(ChrStatus _mysts, bool _skillF)
    {
        var ChrF = _mysts.getChrid();

        // This runs before the ChkCharaCom early return, so it applies even when the other object
        // checks are skipped.
        _ChkPnixObj(ChrF);

        //オブジェクト当たり判定処理 チャージ中とか攻撃中は見ないようにする
        if (ChkCharaCom(ChrF)) return;

        //各特殊オブジェクト当たり判定
        _ChkBoundExObj_SlowDown(_mysts);

        _ChkBoundExObj_Dmage(_mysts);

        _ChkBoundExObj_Stop(_mysts);

        _ChkBoundExObj_Warp(_mysts, _skillF);
    }

    /// <summary>
    /// After one fixed update, raises the bound to 5, plays three effect-and-sound bursts 0.1 s
    /// apart, then returns the bound to 1, the same value the drill's endless bound uses.
    /// </summary>
    IEnumerator _KaleidoscopeDriller_SetSkillHitEffect(int _atkid, int _recid, Vector2 _pos, float _wait, bool _peneFlag = false, bool _weakFlag = false, ChrStatus _chrSts = null)
    {
        var atkStatus = G_Ring.ChrList[_atkid];
        var recStatus = G_Ring.ChrList[_recid];

        yield return YieldInstructionCache.WaitForFixedUpdate;

        G_BoundEffect.SetBoundValue(5d);

        _StartSkillOnomatopoeia(_recid, 130.0f, 150f);

        for (int q = 0; q < 3; q++)
        {
            _KaleidoscopeDriller_HitEffect(atkStatus, recStatus, _pos, _weakFlag, _wait);

            Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_20);

            yield return this.WaitForFixedSeconds(0.1f);
        }

        G_BoundEffect.SetBoundValue(1d);
    }

    /// <summary>
    /// KaleidoscopeDrillerの経路に壁があったら判定を行う
    /// </summary>
    /// <param name="_mysts">判定チェック対象のステータス</param>
    void _KaleidoscopeDriller_ChkBoundWall(ChrStatus _mysts)
    {
        var ret = ChkWallBound(_mysts.getChrid(), false, true, NIKU_ENUMS.NIKUDIR.NONE);
        // Any nonzero wall result stops the character.
        if (ret != 0)
        {   // 当たったのでSPD0にする
            _mysts.setMoveSpd(0d);
        }
    }

    /// <summary>
    /// A killer hit adds its own effect; a weak hit shows the weak-point effect; the normal effect
    /// appears only when the hit is neither, so a weak killer hit shows two effects.
    /// </summary>
    void _KaleidoscopeDriller_HitEffect(ChrStatus atkStatus, ChrStatus rcvStatus, Vector2 hitPos, bool isHitWeak, float wait)
    {
        bool isKiller = RingCashManager.IsActiveAnyKiller(atkStatus.chrid, rcvStatus.chrid, atkStatus.isBreakOn, rcvStatus.isBreakOn);
        HitEffectHelper.ShowReductionHitEffectIfNeeded(atkStatus.chrid, rcvStatus.chrid, 0.5f);
        if (isKiller)
        {
            HitEffectManager.Instance.SetHitEffectPos(HitEffectManager.HIT_TYPE_STS.HITEFFECT_KILLER, hitPos.x, hitPos.y, 0.5f);
        }

        if (isHitWeak)
        {   // 弱点ヒットエフェクト
            // The weak-point effect is oriented at the attacker's move direction minus 90.
            float tmpdir = (float)(atkStatus.getMoveDir() - 90.0f);
            CallWeakPointHitEffect(atkStatus.chrid, rcvStatus.chrid, hitPos.x, hitPos.y, wait, tmpdir);
        }
        else if (!isKiller)
        {   // 通常ヒットエフェクト
            HitEffectManager.Instance.SetHitEffectPos(HitEffectManager.HIT_TYPE_STS.HITEFFECT_01, hitPos.x, hitPos.y, wait);
        }
    }

    public void PhaseSP_NarakuZanshukei()
    {
        // Returns at once; the steps run in sequence inside the coroutine.
        StartCoroutine(_PhaseSP_NarakuZanshukei());
    }

    /// <summary>
    /// 地獄斬羞敬戦激
    /// </summary>
    /// <returns></returns>
    IEnumerator _PhaseSP_NarakuZanshukei()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        G_SklUseID = G_Ring.G_PhaseID;

        var EnSts = G_Ring.ChrList[G_SklHitID];
        var MySts = G_Ring.ChrList[G_SklUseID];

        // Weak-point status is checked before StartSP and used only by the crush step.
        var isHitWeakPoint = ChkHitWeak(G_SklHitID, G_SklUseID, -1, true, false, false);

        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VS1, true);

        // The jump-style display is applied only to the user and the target.
        _DispSpChrEffectJump(false, new int[] { G_SklUseID, G_SklHitID });

        // Both life gauges are hidden during the sequence.
        MySts.chrLife.SetGuageDispOFF();
        EnSts.chrLife.SetGuageDispOFF();

        var mypos = MySts.nowpos;
        RingCamera.ZoomInFree(mypos.x, mypos.y, 0.25f);

        // Each step must finish before the next begins: throw, jump, cut-in, drop and crush.
        yield return StartCoroutine(_NarakuZanshukei_Throw(MySts, EnSts));

        yield return StartCoroutine(_NarakuZanshukei_Jump(MySts, EnSts));

        yield return StartCoroutine(StartToEndCutinCo());

        yield return StartCoroutine(_NarakuZanshukei_Drop(MySts, EnSts));

        yield return StartCoroutine(_NarakuZanshukei_Crush(MySts, EnSts, isHitWeakPoint));

        // Synchronous cleanup runs first, then the user's own cleanup coroutine, before TURNEND.
        _NarakuZanshukei_Cleanup(MySts, EnSts);

        yield return StartCoroutine(_NarakuZanshukei_MyChr_Cleanup(MySts, EnSts));

        SetPhaseSts(PHASE_STS.TURNEND);
    }

    /// <summary>
    /// Pulls the target onto the user, crouches, tosses the target upward and settles the user back
    /// down.
    /// </summary>
    IEnumerator _NarakuZanshukei_Throw(ChrStatus MySts, ChrStatus EnSts)
    {
        yield return this.WaitForFixedSeconds(0.3f);

        var enpos = EnSts.nowpos;
        var mypos = MySts.nowpos;

        //標的座標を設定
        float dist = (MySts.sizeH + EnSts.sizeH) * 0.5f;
        Vector3 enTargetOffset = new Vector3(0.8f, 1.0f) * dist;


        // Over 0.15 s the target slides to the offset and tilts from 0 to 30 degrees, while the
        // user tilts toward PB_1ST_JUMP_HEIGHT.
        yield return StartCoroutine(Fade.FloatFade(t =>
        {
            var pos = Fade.Lerp(enpos, mypos + enTargetOffset, t);
            EnSts.setNowPos(pos, false);

            var enang = Fade.Lerp(0, 30, t);
            EnSts.chrBall.SetOffsetRotZ(enang);

            var myang = Fade.Lerp(0, PB_1ST_JUMP_HEIGHT, t);
            MySts.chrBall.SetOffsetRotZ(myang);
        }, 0.15f));

        //徐々に迫る
        yield return this.WaitForFixedSeconds(0.4f);

        // Positions are read again after the pull so the crouch starts from where the characters
        // now are.
        mypos = MySts.nowpos;
        enpos = EnSts.nowpos;

        // Crouch: the user squashes to 0.75 height and sinks 17 units, and the target is locked to
        // the same offset so they move as one.
        yield return StartCoroutine(Fade.FloatFade(t =>
        {
            var myscale = Fade.Lerp(Vector2.one, new Vector2(1.0f, 0.75f), t, Easing.QuadOut);
            var mypos2 = Fade.Lerp(mypos.ToVector2(), mypos.ToVector2() - (Vector2.up * 17f), t, Easing.QuadOut);
            MySts.chrBall.SetBodyScale(myscale);
            MySts.setNowPos(mypos2, false);

            //自分と一体化させる
            EnSts.setNowPos(mypos2 + enTargetOffset.ToVector2(), false);

            var myang = Fade.Lerp(PB_1ST_JUMP_HEIGHT, 0, t, Easing.QuadOut);
            MySts.chrBall.SetOffsetRotZ(myang);

            var enang = Fade.Lerp(20, 0, t, Easing.QuadOut);
            EnSts.chrBall.SetOffsetRotZ(enang);
        }, 0.15f));

        EnSts.chrBall.ChgChrIdleOFF();
        // Launches the target upward by an offset of 1000 over 2.5 s, while its shadow shrinks
        // away.
        EnSts.chrBall.SetOffsetMove(Vector2.zero, Vector2.up * 1000, 2.5f);
        StartCoroutine(EnSts.chrBall.ShadowScaleOut(0.15f, 0, 0, 0));

        //投げる
        yield return StartCoroutine(Fade.FloatFade(t =>
        {
            var myscale = Fade.Lerp(new Vector2(1.0f, 0.75f), Vector2.one, t, Easing.QuadOut);

            var mypos2 = Fade.Lerp(mypos.ToVector2() - (Vector2.up * 17f), mypos.ToVector2() + (Vector2.up * 50), t, Easing.QuadOut);

            MySts.chrBall.SetBodyScale(myscale);
            MySts.setNowPos(mypos2, false);

            var enang = Fade.Lerp(0, 20, t, Easing.QuadOut);
            EnSts.chrBall.SetOffsetRotZ(enang);
        }, 0.15f));

        // Not awaited: a 0.1 s settle from 34 above back to the base position, covered by the 0.3
        // s wait that follows.
        StartCoroutine(Fade.FloatFade(t =>
        {
            var pos2 = Fade.Lerp(mypos.ToVector2() + (Vector2.up * 34), mypos.ToVector2(), t, Easing.QuadOut);
            MySts.setNowPos(pos2, false);

            var enang = Fade.Lerp(20, 0, t, Easing.QuadOut);
            EnSts.chrBall.SetOffsetRotZ(enang);
        }, 0.1f));


        yield return this.WaitForFixedSeconds(0.3f);

    }
}
