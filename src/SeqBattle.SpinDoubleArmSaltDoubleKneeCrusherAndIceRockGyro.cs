/*
 * Runs battle skill animations as coroutines on fixed-step timing. A grab-and-spin throw is split
 * into swing, damage, drop, score-update and restore steps, which all read and write one shared
 * SpinDoubleArmSaltInfo: its positions, its enemyHitDict of bystander hits and its TotalDamage.
 * The swing clears enemyHitDict and the per-frame damage check fills it, and
 * SpinDoubleArmSaltUpdateDamage later reads it. A knee-crusher skill lifts, slams and launches the
 * hit character, deals damage and ends the turn; ice-skill helpers move bullets, test bullet hits
 * and pick random bullet angles.
 */
using Holoville.HOTween;
using Beltelio;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class SeqBattle : UIBase
{
    /// <summary>
    /// Spins attacker and grabbed character together over 1.5 seconds with quadratic ease-in,
    /// running the bystander damage check every frame, while a fixed-update sequence plays three
    /// sounds at 0, 0.5 and 0.9 seconds.
    /// </summary>
    private IEnumerator SpinDoubleArmSaltSwingMotion(SeqBattle.SpinDoubleArmSaltInfo _execInfo)
    {
        this.G_BoundEffect.SetBoundEndless(0.5);

        // Starts each swing with an empty hit record, so SpinDoubleArmSaltUpdateDamage only sees
        // characters struck during this swing.
        _execInfo.enemyHitDict.Clear();

        // With EnStartAngle 0 and MyHoldOffsetAngle 10, the attacker starts at 100 degrees and the
        // grabbed ball at -90.
        var myRotStart = (float)(_execInfo.EnStartAngle + 90d + _execInfo.MyHoldOffsetAngle);
        var enRotStart = (float)(_execInfo.EnStartAngle - 90d);

        // With RightOrLeft 1 this is -1080, three full turns in the negative direction; with -1 it
        // is +1080.
        var rotAngle = _execInfo.RightOrLeft * -360 * 3;
        // The fade is started but not awaited here, so the sound sequence and the bound-effect
        // switch run alongside it; it is awaited further down.
        var swingCoroutine = this.StartCoroutine(NORVIRIX.Fade.FloatFade(t =>
        {
            #region 俺
            {
                var rotZ = NORVIRIX.Fade.Lerp(myRotStart, myRotStart + rotAngle, t, NORVIRIX.Easing.QuadIn);
                _execInfo.atkBall.SetOffsetRotZ(rotZ);

                // The body offset points 90 degrees behind the rotation, so the attacker's body
                // circles its ball centre as it turns.
                var offsetPos = NikuMath.GetAng2Vect(_execInfo.MyHoldOffset, rotZ - 90);
                _execInfo.atkBall.SetOffsetPos(offsetPos);
            }
            #endregion

            #region 敵
            {
                // The grabbed character orbits the attacker's current position at 2.4 times the
                // attacker's sizeH, using the same angle delta and easing so both stay in step.
                var rotZ = NORVIRIX.Fade.Lerp(_execInfo.EnStartAngle, _execInfo.EnStartAngle + rotAngle, t, NORVIRIX.Easing.QuadIn);
                var offsetVec = (Vector3)NikuMath.GetAng2Vect(_execInfo.atkStatus.sizeH * 2.4f, rotZ);
                _execInfo.rcvStatus.setNowPos(_execInfo.atkStatus.nowpos + offsetVec);

                _execInfo.rcvBall.SetOffsetRotZ(NORVIRIX.Fade.Lerp(enRotStart, enRotStart + rotAngle, t, NORVIRIX.Easing.QuadIn));
            }
            #endregion

            // ダメージ判定
            this._SpinDoubleArmSaltDamage(_execInfo);
        }, 1.5f));

        // FixedUpdate timing keeps the sound cues aligned with the fixed-step waits used below.
        var seq = new Sequence(new SequenceParms().UpdateType(UpdateType.FixedUpdate));
        seq.AppendCallback(() =>
        {
            SoundManagerUI.Instance.PlaySE(SeId.SE_122, 1f);
        });
        seq.AppendInterval(0.5f);

        seq.AppendCallback(() =>
        {
            SoundManagerUI.Instance.PlaySE(SeId.SE_122, 1f);
        });
        seq.AppendInterval(0.4f);

        seq.AppendCallback(() =>
        {
            SoundManagerUI.Instance.PlaySE(SeId.SE_122, 1f);
        });
        seq.AppendInterval(0.4f);

        seq.Play();
        // Switches the bound effect to its wait mode 0.5 seconds in, and finishes it only after
        // the spin fade has completed.
        yield return this.WaitForFixedSeconds(0.5f);
        this.G_BoundEffect.SetBoungGulWait(true);
        yield return swingCoroutine;
        this.G_BoundEffect.SetBoundFinish();

        yield break;
    }

    /// <summary>
    /// Returns both characters to a rest pose: attacker offsets and head scale from the values
    /// stored in the info, and the grabbed character placed beside the attacker at 1.6 of its own
    /// sizeH, right (0 degrees) or left (180 degrees) by IsEnemyRight.
    /// </summary>
    private void SpinDoubleArmSaltSwingRestore(SeqBattle.SpinDoubleArmSaltInfo _execInfo)
    {
        // AtkBallを元に戻す
        _execInfo.atkBall.SetOffsetPos(Vector2.zero);
        _execInfo.atkBall.SetOffsetRotZ(_execInfo.MyHoldOffsetAngle);
        _execInfo.atkBall.G_BallHeadTrn.localScale = _execInfo.MyOriginalHeadScale;

        // RcvBallを元に戻す
        _execInfo.rcvBall.SetOffsetRotZ((float)(_execInfo.EnStartAngle + 90d));
        var offsetVec = (Vector3)NikuMath.GetAng2Vect(_execInfo.rcvStatus.sizeH * 1.6f, _execInfo.IsEnemyRight ? 0f : 180f);
        _execInfo.rcvStatus.setNowPos(_execInfo.atkStatus.nowpos + offsetVec);

        // 掴み攻撃者・被攻撃者の掴み状態を解除
        SetCharaPat(this.G_SklUseID, NIKU_ENUMS.DISPPAT.WAIT);
        SetCharaPat(this.G_SklHitID, NIKU_ENUMS.DISPPAT.WAIT);
        _execInfo.atkBall.ChgChrIdleOFF();
        _execInfo.rcvBall.ChgChrIdleOFF();
    }

    /// <summary>
    /// Crouches the attacker for 0.1 seconds (height to 0.9, sliding 5 units toward negative x)
    /// while the grabbed character stays 1.6 sizeH beside it, pauses 0.25 seconds, then swings the
    /// grabbed character through a half circle in 0.2 seconds and fires the impact effects.
    /// </summary>
    private IEnumerator SpinDoubleArmSaltDropMotion(SeqBattle.SpinDoubleArmSaltInfo _execInfo)
    {
        var myPos = _execInfo.atkStatus.nowpos;
        yield return this.StartCoroutine(NORVIRIX.Fade.FloatFade(t =>
        {
            _execInfo.atkBall.SetBodyScale(new Vector2(1f, NORVIRIX.Fade.Lerp(1f, 0.9f, t, NORVIRIX.Easing.QuadOut)));
            _execInfo.atkStatus.setNowPos(myPos + Vector3.left * NORVIRIX.Fade.Lerp(0f, 5f, t, NORVIRIX.Easing.QuadOut));
            var offsetVec = (Vector3)NikuMath.GetAng2Vect(_execInfo.atkStatus.sizeH * 1.6f, _execInfo.IsEnemyRight ? 0f : 180f);
            _execInfo.rcvStatus.setNowPos(_execInfo.atkStatus.nowpos + offsetVec);
        }, 0.1f));

        yield return this.WaitForFixedSeconds(0.25f);

        // With IsEnemyRight true and hold offset 0, the attacker rotates from 30 to 100 degrees;
        // on the left side from -30 to -100.
        var myStartAngle = (_execInfo.IsEnemyRight ? 30 : -30) + _execInfo.MyHoldOffsetAngle;
        var myEndAngle = (_execInfo.IsEnemyRight ? 90 + 10f : -90 - 10f) + _execInfo.MyHoldOffsetAngle;
        var enStartAngle = (_execInfo.IsEnemyRight ? 0f : 180f);
        var enEndAngle = (_execInfo.IsEnemyRight ? 180f : 0f);
        yield return this.StartCoroutine(NORVIRIX.Fade.FloatFade(t =>
        {
            // Body height restarts at 1.1, not the 0.9 left by the crouch, giving a sudden stretch
            // at the start of the slam.
            _execInfo.atkBall.SetBodyScale(new Vector2(1f, NORVIRIX.Fade.Lerp(1.1f, 1f, t, NORVIRIX.Easing.QuadOut)));

            var myRotZ = NORVIRIX.Fade.Lerp(myStartAngle, myEndAngle, t, NORVIRIX.Easing.QuadOut);
            _execInfo.atkBall.SetOffsetRotZ(myRotZ);

            var enRotZ = NORVIRIX.Fade.Lerp(enStartAngle, enEndAngle, t, NORVIRIX.Easing.QuadOut);
            // The grabbed character moves along a 1.8 sizeH arc around the attacker, from 0 to 180
            // degrees or 180 to 0, its ball turned 90 degrees from the arc angle.
            var offsetVec = (Vector3)NikuMath.GetAng2Vect(_execInfo.atkStatus.sizeH * 1.8f, enRotZ);
            _execInfo.rcvStatus.setNowPos(_execInfo.atkStatus.nowpos + offsetVec);
            _execInfo.rcvBall.SetOffsetRotZ(enRotZ + 90);
        }, 0.2f));

        // Impact: bound shake, sound, onomatopoeia over the hit character, and a hit effect at its
        // position that carries the weak-point flag from the info.
        this.G_BoundEffect.SetBoundEx(20d, 0.5f, true, 15, false);
        SoundManagerUI.Instance.PlaySE(SeId.SE_29, 1f);
        this._StartSkillOnomatopoeia(this.G_SklHitID, 30f, 50f, false, 1f, 1f);
        this._SetSkillHitEffect(
            _execInfo.atkId, _execInfo.rcvId, _execInfo.rcvStatus.nowpos2,
            0.2f, false, _execInfo.IsHitWeakPoint, _execInfo.atkStatus);
    }

    /// <summary>
    /// The grabbed character is the weapon here: any other targetable character among the 20 slots
    /// whose distance from it is within the sum of both sizeH values takes skill damage, gets a hit
    /// effect at the midpoint and is knocked back.
    /// </summary>
    private void _SpinDoubleArmSaltDamage(SeqBattle.SpinDoubleArmSaltInfo _execInfo)
    {
        var totalRange = 0;
        var myStatus = _execInfo.rcvStatus;
        for (int i = 0; i < 20; i++)
        {
            var chStatus = G_Ring.ChrList[i];
            // Skips the skill user and the grabbed character itself.
            if (i == G_SklUseID || i == myStatus.chrid) continue;
            if (!isTargetChr(i)) continue;

            var distance = Vector2.Distance(chStatus.nowpos, _execInfo.rcvStatus.nowpos);
            // Leaving range clears the hit record for that pair, so the same character can be hit
            // again on a later turn of the spin.
            if (distance > myStatus.sizeH + chStatus.sizeH)
            {
                HitManager.clrHit(myStatus.chrid, i);
                continue;
            }

            var enemyChrBall = chStatus.chrBall;
            // Characters already in knockback, or still overlapping since their last recorded hit,
            // are skipped, so one overlap yields one hit.
            if (enemyChrBall.IsConfKnockBack() || HitManager.chkHit(myStatus.chrid, i))
            {
                continue;
            }

            var damage = (int)GetSkillDmage(i);
            var effectPos = NikuMath.GetMedPoint(myStatus.nowpos2, chStatus.nowpos2);
            this._SetSkillHitEffect(_execInfo.atkId, i, effectPos, 0.2f, false, false, myStatus, 1f, 1f);
            HitManager.setHit(myStatus.chrid, i, myStatus.nowpos2);

            // The value returned by BKUP_SP_UpdateDmage is what gets shown and added to both
            // totals.
            totalRange = (int)BKUP_SP_UpdateDmage(i, G_SklUseID, damage, 1);
            _execInfo.TotalDamage += (int)totalRange;
            SetHitDmagePos(i, G_SklUseID, (int)totalRange, true, false, true);
            enemyChrBall.SetKnockBack();
            // Values add up per character across turns of the spin: hits of 30 and 25 leave 55 for
            // that key.
            if (!_execInfo.enemyHitDict.ContainsKey(i)) _execInfo.enemyHitDict.Add(i, 0);
            _execInfo.enemyHitDict[i] += (int)totalRange;
        }
    }

    // 掴みが終わる毎にする最終的ダメージ表記にする
    private void SpinDoubleArmSaltUpdateDamage(SeqBattle.SpinDoubleArmSaltInfo _execInfo)
    {
        // Each bystander recorded during the swing gets an ACTUAL_SP_UpdateDmage call with 0 and
        // 0; the grabbed character then takes SkillDamage with -1.
        foreach (var i in _execInfo.enemyHitDict.Keys)
        {
            ACTUAL_SP_UpdateDmage(i, G_SklUseID, 0, 0);
        }

        var updateDamage = (int)ACTUAL_SP_UpdateDmage(G_SklHitID, G_SklUseID, _execInfo.SkillDamage, -1);
        _execInfo.TotalDamage += updateDamage;

        var preDamage = _execInfo.rcvStatus.getSklDmage();
        // The popup shows the returned value minus what getSklDmage reports afterward: 300 and 120
        // display 180.
        var addDamage = updateDamage - preDamage;
        SetHitDmagePos(G_SklHitID, G_SklUseID, addDamage, false, false, true);
    }

    /// <summary>
    /// Waits 0.8 seconds, then, if the grabbed character is alive, not dead and has not left, shows
    /// its shadow and bounces it by a 0 to 20 unit wave over 0.2 seconds followed by 0.5 seconds;
    /// otherwise waits 1 second.
    /// </summary>
    private IEnumerator SpinDoubleArmSaltEnemyRestoreMotion(SeqBattle.SpinDoubleArmSaltInfo _execInfo)
    {
        yield return this.WaitForFixedSeconds(0.8f);

        // 死んでいる or 離脱の場合は行わない
        var isBouned = _execInfo.rcvStatus.chkAliveChara() &&
            !_execInfo.rcvStatus.chkDeadChara() &&
            !_execInfo.rcvStatus.chkLeaveChara();
        if (isBouned)
        {
            // 跳んでいるエフェクトを発生させる敵が死んでれば発生しない
            _execInfo.rcvBall.SetShadowON();
            var boundStartPos = _execInfo.rcvStatus.nowpos;
            yield return this.StartCoroutine(NORVIRIX.Fade.FloatFade(t =>
            {
                var offsetPos = Vector3.up * NikuMath.LerpWave(0f, 20f, t, NikuMath.EASINGWAVE.LinearWave);
                _execInfo.rcvStatus.setNowPos(boundStartPos + offsetPos);
            }, 0.2f));

            yield return this.WaitForFixedSeconds(0.5f);
        }
        else
        {
            yield return this.WaitForFixedSeconds(1f);
        }

        // Zeroes every character's move speed at the end of the bounce.
        this.G_Ring.ChrList.ForEach(aChrStatus =>
        {
            aChrStatus.setMoveSpd(0);
        });

        yield break;
    }

    /// <summary>
    /// Applies bad status, gauge display, the WAIT pattern and a jump back only when the grabbed
    /// character is still alive and present; the attacker's rotation, the camera zoom-out and the
    /// move back run in either case.
    /// </summary>
    private IEnumerator SpinDoubleArmSaltRestoreMotion(SeqBattle.SpinDoubleArmSaltInfo _execInfo)
    {
        // 相手が死んでいる or 離脱の場合は行わない
        var isBouned = _execInfo.rcvStatus.chkAliveChara() &&
            !_execInfo.rcvStatus.chkDeadChara() &&
            !_execInfo.rcvStatus.chkLeaveChara();

        if (isBouned)
        {
            // バットステータス攻撃アニメーション発動
            _execInfo.AddBadStatusToHitEnemy();

            // MyClientEnemy?独自対応
            if (ChkMyClientEnemy(G_SklHitID))
            {
                _execInfo.rcvStatus.chrLife.SetGuageDispON();
            }
            SetCharaPat(G_SklHitID, NIKU_ENUMS.DISPPAT.WAIT);

            // ジャンプで戻る
            _execInfo.rcvBall.SetCommonJumpTurnTo(
                _execInfo.rcvStatus.nowpos2,
                64 * RingCashManager.GetCharaSize(_execInfo.rcvStatus.chrid),
                5f, 0, 0);
        }

        // The attacker's rotation is reset regardless of the target's state.
        _execInfo.atkBall.SetOffsetRotZ(0);

        // カメラをズームアウト
        RingCamera.ZoomOUT(0.25f);

        // MyClientEnemy?独自対応
        if (_execInfo.atkStatus.isMyClientEnemy)
        {
            _execInfo.atkStatus.chrLife.SetGuageDispON();
        }
        _execInfo.atkBall.ChgChrIdleON();
        _execInfo.rcvBall.ChgChrIdleON();

        // 戻ってくる
        var startPos = _execInfo.rcvStatus.nowpos;
        var endPos = _execInfo.rcvStatus.nowpos;

        // 投げられた位置を中央側へ強制的に戻す
        endPos.x = Mathf.Clamp(
            endPos.x,
            -300f + _execInfo.rcvStatus.sizeH,
            300f - _execInfo.rcvStatus.sizeH);
        _execInfo.rcvBall.SetCommonMove(startPos, endPos, 4);
        // The rotation is cleared only after the move finishes and the ball reports ready.
        yield return this.StartCoroutine(_execInfo.rcvBall.WaitForConfReady());
        _execInfo.rcvBall.SetOffsetRotZ(0);

        yield break;
    }

    /// <summary>
    /// Public entry point that runs the knee-crusher sequence as a coroutine.
    /// </summary>
    public void PhaseSP_DoubleKneeCrusher()
    {
        this.StartCoroutine(this._PhaseSP_DoubleKneeCrusher());
    }

    /// <summary>
    /// The skill user is the current phase character, and the target is whatever G_SklHitID already
    /// holds; the sequence crouches, lifts the target, slams it, applies damage, launches it and
    /// ends the turn.
    /// </summary>
    private IEnumerator _PhaseSP_DoubleKneeCrusher()
    {
        this.G_SklUseID = this.G_Ring.G_PhaseID;
        var MyBall = this.G_ChrBall[this.G_SklUseID];
        var EnBall = this.G_ChrBall[this.G_SklHitID];
        var MySts = this.G_Ring.ChrList[this.G_SklUseID];
        var EnSts = this.G_Ring.ChrList[this.G_SklHitID];
        var mypos = MySts.nowpos;
        var enpos = EnSts.nowpos;

        // 自身を右か左にするか
        var isEnemyRight = mypos.x < enpos.x;
        // Places the target 35 units toward its side and 15 units up from the attacker before the
        // cut-in.
        var rightOrLeft = isEnemyRight ? 1 : -1;
        // 目的の位置に相手を設定する
        EnSts.setNowPos(mypos + new Vector3(rightOrLeft * 35f, 15f));

        MyBall.ChgChrIdleOFF();
        EnBall.ChgChrIdleOFF();
        // The same flag value is cleared on the target at the end of the sequence.
        this.G_Ring.ChrList[this.G_SklHitID].setStatusFlag(134217728ul);
        // Waits one fixed step before the effects and cut-in begin.
        yield return new WaitForFixedUpdate();

        this.AnotherEffectsDispOnOff(true, new List<int> { this.G_SklUseID, this.G_SklHitID });
        // 直線の発動前注意スフィアを削除
        this.G_ChrBall[this.G_SklHitID].ClrCounterEffect();
        this._SetSingleTargetAimOFF();

        // The cut-in is awaited in full; life gauges of client enemies are hidden only afterwards
        // and shown again after the slam.
        yield return this.StartCoroutine(this.StartToEndCutinCo(null, null, null));

        if (ChkMyClientEnemy(this.G_SklHitID))
        {
            this.G_ChrLife[this.G_SklHitID].SetGuageDispOFF();
        }
        if (ChkMyClientEnemy(this.G_SklUseID))
        {
            this.G_ChrLife[this.G_SklUseID].SetGuageDispOFF();
        }

        // Positions are read again so each phase eases from where the previous one ended.
        mypos = MySts.nowpos;
        enpos = EnSts.nowpos;
        yield return this.StartCoroutine(NORVIRIX.Fade.FloatFade(t =>
        {
            MyBall.SetBodyScale(new Vector2(1f, NORVIRIX.Fade.Lerp(1.0f, 0.9f, t, NORVIRIX.Easing.QuadOut)));
            MySts.setNowPos(new Vector3(mypos.x, mypos.y - NORVIRIX.Fade.Lerp(0f, 3f, t, NORVIRIX.Easing.QuadOut), mypos.z));
        }, 0.1f));

        mypos = MySts.nowpos;
        enpos = EnSts.nowpos;
        // Lift: the attacker stretches to 1.1 while the target rises to 30 units sideways and 90
        // up and tilts 5 degrees toward its side.
        yield return this.StartCoroutine(NORVIRIX.Fade.FloatFade(t =>
        {
            MyBall.SetBodyScale(new Vector2(1f, NORVIRIX.Fade.Lerp(0.9f, 1.1f, t, NORVIRIX.Easing.QuadOut)));
            MySts.setNowPos(new Vector3(mypos.x, mypos.y - NORVIRIX.Fade.Lerp(5f, 0f, t, NORVIRIX.Easing.QuadOut), mypos.z));

            EnSts.setNowPos(NORVIRIX.Fade.Lerp(enpos, mypos + new Vector3(rightOrLeft * 30f, 90f),
                t, NORVIRIX.Easing.QuadOut));
            EnBall.SetOffsetRotZ(NORVIRIX.Fade.Lerp(0f, rightOrLeft * 5f, t, NORVIRIX.Easing.QuadOut));
        }, 0.1f));

        SetCharaPat(this.G_SklHitID, NIKU_ENUMS.DISPPAT.DMAGE);

        yield return this.WaitForFixedSeconds(0.3f);

        // Slam: mypos still holds the position read before the lift, and the target moves linearly
        // back to 35 sideways and 15 up, squashed to 1.1 by 0.8.
        enpos = EnSts.nowpos;
        yield return this.StartCoroutine(NORVIRIX.Fade.FloatFade(t =>
        {
            MyBall.SetBodyScale(new Vector2(1f, NORVIRIX.Fade.Lerp(1, 0.9f, t, NORVIRIX.Easing.QuadOut)));
            MySts.setNowPos(new Vector3(mypos.x, mypos.y - NORVIRIX.Fade.Lerp(0f, 5f, t, NORVIRIX.Easing.QuadOut), mypos.z));
            EnSts.setNowPos(NORVIRIX.Fade.Lerp(enpos, mypos + new Vector3(rightOrLeft * 35f, 15f),
                t, NORVIRIX.Easing.Linear));
            EnBall.SetBodyScale(NORVIRIX.Fade.Lerp(Vector2.one, new Vector2(1.1f, .8f),
                t, NORVIRIX.Easing.Linear));
            EnBall.SetOffsetRotZ(NORVIRIX.Fade.Lerp(5f, 0f, t, NORVIRIX.Easing.Linear));
        }, 0.1f));

        if (ChkMyClientEnemy(this.G_SklUseID))
        {
            this.G_ChrLife[this.G_SklUseID].SetGuageDispON();
        }
        if (ChkMyClientEnemy(this.G_SklHitID))
        {
            this.G_ChrLife[this.G_SklHitID].SetGuageDispON();
        }
        this.G_BoundEffect.SetBoundEx(40d, 0.5f, false, 15, false);
        SoundManagerUI.Instance.PlaySE(SeId.SE_29, 1f);
        this._StartSkillOnomatopoeia(this.G_SklUseID, rightOrLeft * 30f, 50f, false, 1f, 1f);
        // Weak-point state chooses the skill damage, and the popup shows the total returned by
        // ACTUAL_SP_UpdateDmage minus getSklDmage: 500 and 350 display 150.
        var tmpweak = ChkHitWeak(this.G_SklHitID, this.G_Ring.G_PhaseID, -1, true);
        var skldmg = GetSkillDamageWeakCheck(this.G_SklHitID, tmpweak);
        var alldmg = (int)ACTUAL_SP_UpdateDmage(this.G_SklHitID, this.G_SklUseID, skldmg, -1);
        this._SetSkillHitEffect(
            this.G_Ring.G_PhaseID, this.G_SklHitID,
            this.G_Ring.ChrList[this.G_SklHitID].nowpos,
            0.25f, false, tmpweak, this.G_Ring.ChrList[this.G_Ring.G_PhaseID]);
        int _bkupDamage = this.G_Ring.ChrList[this.G_SklHitID].getSklDmage();
        this.SetHitDmagePos(this.G_SklHitID, this.G_SklUseID, alldmg - _bkupDamage);

        yield return this.WaitForFixedSeconds(0.7f);

        MyBall.ChgChrIdleON();
        MyBall.SetBodyScale(Vector2.one);
        EnBall.SetBodyScale(Vector2.one);

        // 飛ばす
        // 一応倒れたか見る
        if (!this.G_ChrBall[this.G_SklHitID].G_DeadEffectFlg)
        {
            // The launch only runs while the target's dead-effect flag is off, and it moves the
            // target sizeH units sideways and 20 down.
            EnBall.SetCommonJumpTurn(
                EnSts.nowpos2,
                new Vector2(
                    EnSts.nowpos2.x + rightOrLeft * EnSts.sizeH,
                    EnSts.nowpos2.y - 20f),
                30f, 6f, 0f, -rightOrLeft * 90f, 1);
            yield return this.WaitForFixedSeconds(0.7f);
        }

        // The total damage from the slam is passed to the follow-up coroutine.
        yield return this.StartCoroutine(this.spMobAnaStart(alldmg));

        // 敵が倒れてないなら足止めを行う
        if (!this.G_ChrBall[this.G_SklHitID].G_DeadEffectFlg)
        {
            // A surviving target gets the speed-down status, and the loop waits one fixed step at
            // a time until its ball reaches CONF_READY.
            _SetSpeedDownStatus(this.G_SklHitID, 3, .1f);
            this.G_ChrBall[this.G_SklHitID].SetCulfBrandingEndTurn();
            while (this.G_ChrBall[this.G_SklHitID].GetConf() != ChrBall.CONF_STS.CONF_READY)
            {
                yield return new WaitForFixedUpdate();
            }
            // 余韻
            yield return this.WaitForFixedSeconds(.5f);
        }
        // Only a target still alive and present is put back to WAIT; the flag, effects, camera and
        // speed resets run in any case.
        var isBouned = this.G_Ring.ChrList[this.G_SklHitID].chkAliveChara() &&
            !this.G_Ring.ChrList[this.G_SklHitID].chkDeadChara() &&
            !this.G_Ring.ChrList[this.G_SklHitID].chkLeaveChara();
        if (isBouned)
        {
            SetCharaPat(this.G_SklHitID, NIKU_ENUMS.DISPPAT.WAIT);
        }

        this.G_Ring.ChrList[this.G_SklHitID].clrStatusFlag(134217728ul);
        this.AnotherEffectsDispOnOff(true, new List<int> { this.G_SklUseID, this.G_SklHitID });
        RingCamera.ZoomOUT(0.25f);
        // Zeroes all 20 move speeds and then ends the turn.
        for (int i = 0; i < 20; i++)
        {
            this.G_Ring.ChrList[i].setMoveSpd(0);
        }
        this.SetPhaseSts(SeqBattle.PHASE_STS.TURNEND);
        yield break;
    }

    /// <summary>
    /// Runs the ice skill setup synchronously.
    /// </summary>
    public void PhaseIceRockGyro()
    {
        this._PhaseIceRockGyro();
    }

    public void IceRockGyroSkillArrow(bool _firstFlag)
    {
        // 矢印を更新する
        this._UpdateTagergetArrow(_firstFlag);
    }

    /// <summary>
    /// Starts a one-against-all skill from the current phase character, then waits in SKLEXECWAIT
    /// and starts JutyaSub.
    /// </summary>
    private void _PhaseIceRockGyro()
    {
        this.G_SklUseID = this.G_Ring.G_PhaseID;
        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VSALL);
        // When the aim vector's end equals its start, the end is moved 1 unit down so the
        // direction is not zero.
        if (this.G_VectED.x - this.G_VectST.x == 0f && this.G_VectED.y - this.G_VectST.y == 0f)
        {
            this.G_VectED = new Vector2(
                this.G_VectED.x,
                this.G_VectED.y - 1f);
        }
        this.G_ChrBall[this.G_SklUseID].SetOffsetRotZ(0f);
        SetCharaPat(this.G_SklUseID, NIKU_ENUMS.DISPPAT.WAIT);
        SetPhaseSts(SeqBattle.PHASE_STS.SKLEXECWAIT);
        StartCoroutine(this.JutyaSub());
    }

    /// <summary>
    /// Moves a bullet 73 units along its angle, or along the opposite angle when _ropeflg is true.
    /// </summary>
    private void IceBulletMove(int _bulletid, double _bulletang, bool _ropeflg)
    {
        var _movevect = UnityEngine.Vector2.zero;
        var _bulletpos = BulletManager.GetBulletPos(_bulletid);
        if (_ropeflg == false)
        {
            _movevect = NikuMath.GetAng2Vect(73d, _bulletang);
        }
        else
        {
            double _tmpang180 = _bulletang - 180d;
            // A result of zero or below gets 360 added: 30 gives 210, 180 gives 360, 200 gives 20.
            if (_tmpang180 <= 0d)
            {
                _tmpang180 = _tmpang180 + 360d;
            }
            _movevect = NikuMath.GetAng2Vect(73d, _tmpang180);
        }
        BulletManager.SetBulletPos(_bulletid, new Vector2(_movevect.x + _bulletpos.x, _movevect.y + _bulletpos.y));
    }

    /// <summary>
    /// Tests one bullet against the 20 slots, using the sizeH of the G_SklHitID character as the
    /// bullet radius, and returns _damage_sum plus the damage of each new hit.
    /// </summary>
    private int IceBulletHitCheck(int _bulletid, int _damage_sum)
    {
        var _hitnum = 0;
        var _chrsize = 0f;
        var _bsize = this.G_Ring.ChrList[this.G_SklHitID].sizeH;
        for (int _chrid = 0; _chrid < 20; _chrid++)
        {
            // Dead characters, summons, characters for which ChkTeamAtack is true, the G_SklHitID
            // character and invisible characters are skipped.
            if (false == this.isChrAlive(_chrid))
            {
                continue;
            }
            var chr = this.G_Ring.ChrList[_chrid];
            if (chr.chkSummonsChara())
            {
                continue;
            }
            if (ChkTeamAtack(_chrid))
            {
                continue;
            }
            if (_chrid == this.G_SklHitID)
            {
                continue;
            }
            // 無敵の場合はパス
            if (chr.IsInvisible)
            {
                continue;
            }
            _chrsize = chr.sizeH;
            var _bulletpos = BulletManager.GetBulletPos(_bulletid);
            // The hit key is 20 plus the bullet id (bullet 3 uses 23), so each bullet keeps its
            // own hit record apart from character keys 0 to 19.
            _hitnum = 20 + _bulletid;
            var _dx = chr.nowpos.x - _bulletpos.x;
            var _dy = chr.nowpos.y - _bulletpos.y;
            var _dist = System.Math.Sqrt(_dx * _dx + _dy * _dy);
            if (_dist <= _chrsize + _bsize)
            {
                // A character already recorded for this bullet and still in range takes no further
                // damage.
                if (HitManager.chkHit(_hitnum, _chrid) != false)
                {
                    continue;
                }
                int _tmpdam = (int)GetSkillDmage(_chrid);
                bool _trigger = false;
                HitManager.setHit(_hitnum, _chrid, _bulletpos);
                _tmpdam = (int)ACTUAL_SP_UpdateDmage(_chrid, this.G_SklUseID, _tmpdam, 1);
                SetCharaPat(_chrid, NIKU_ENUMS.DISPPAT.DMAGE);
                this._SetSkillHitEffect(this.G_SklUseID, _chrid, chr.nowpos, 0.25f, false, _trigger, this.G_Ring.ChrList[this.G_SklUseID]);
                SetHitDmagePos(_chrid, -1, _tmpdam);
                this.G_ChrBall[_chrid].SetKnockBack();
                _damage_sum += _tmpdam;
                SoundManagerUI.Instance.PlaySE(SeId.SE_22, 1f);

            }
            else
            {
                // Leaving range clears the record, so the bullet can hit that character again on a
                // later check.
                HitManager.clrHit(_hitnum, _chrid);
                continue;
            }
        }
        return _damage_sum;
    }

    /// <summary>
    /// Picks an angle from IRG_Ice_RandRotData using an index from GetRandLogic called with the
    /// table's length.
    /// </summary>
    private double GetIceBulletAngle()
    {
        var _number = (int)NikuMath.GetRandLogic(this.IRG_Ice_RandRotData.Length);
        return this.IRG_Ice_RandRotData[_number];
    }

    /// <summary>
    /// Public entry point that starts the _PhaseSP_MSPARK coroutine.
    /// </summary>
    public void PhaseSP_MSPARK()
    {
        StartCoroutine(this._PhaseSP_MSPARK());
    }
}
