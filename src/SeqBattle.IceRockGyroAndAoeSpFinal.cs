/*
 * Two turn-ending battle coroutines and a cleanup helper, all on the partial SeqBattle class.
 * AOE_SP_final stops every character's movement, shows gauges and idle poses again, and, if the
 * defender is still alive and present, rotates it back upright before resetting its base pose.
 * JutyaSub runs a scripted skill between G_SklUseID and G_SklHitID in a fixed order. Both
 * characters jump and a cut-in plays; the target is hidden and three COMBOSHARE bullets are
 * claimed and spun for a number of rounds. One bullet then drops from above, damage is applied,
 * the target is knocked sideways and the turn ends. JutyaSubExitEarly is the shared undo path for
 * aborts after the target is hidden, and flag 0x08000000 stays set on both characters between
 * JutyaSub's start and either exit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

using Beltelio;

public partial class SeqBattle : UIBase
{
    /// <summary>
    /// Attacker and defender ids index G_Ring.ChrList, G_ChrBall and G_ChrLife in parallel, so each
    /// array must hold an entry at both ids.
    /// </summary>
    private IEnumerator AOE_SP_final(int _atkid, int _defid)
    {
        ChrStatus defmy = G_Ring.ChrList[_defid];
        ChrBall achashape = G_ChrBall[_atkid];
        ChrBall dchashape = G_ChrBall[_defid];
        ChrLife alife = G_ChrLife[_atkid];
        ChrLife dlife = G_ChrLife[_defid];

        RingCamera.ZoomOUT(0.25f);

        // Setting every character's move speed to zero freezes the ring before the pose resets
        // below.
        foreach (ChrStatus chr in G_Ring.ChrList)
        {
            chr.setMoveSpd(0);
        }

        _dispInfinityPowSpChrEffect(true);
        SortFlag = true;

        // The gauge is shown only where ChkMyClientEnemy is true, the same test JutyaSub uses when
        // hiding gauges.
        if (SeqBattle.ChkMyClientEnemy(_atkid))
        {
            alife.SetGuageDispON();
        }
        achashape.ChgChrIdleON();
        // The defender's tween runs only if it is alive, not dead and not left. Otherwise control
        // goes straight to the base pose reset, which runs in every case.
        if (defmy.chkAliveChara(false) && !defmy.chkDeadChara(false) && !defmy.chkLeaveChara())
        {
            if (SeqBattle.ChkMyClientEnemy(_defid))
            {
                dlife.SetGuageDispON();
            }
            dchashape.ChgChrIdleON();
            SeqBattle.SetCharaPat(_defid, NIKU_ENUMS.DISPPAT.WAIT);
            yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.5f);

            // Defender's side picks the start angle, which lerps to 0 over 0.1 s. For example, a
            // defender at x = 120 turns from 90 to 0, and one at x = 0 or below starts from
            // KMO_TURN_ROT.
            float ofsRot = defmy.nowpos.x > 0 ? 90 : KMO_TURN_ROT;
            yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
                (float _t) => {
                    dchashape.SetOffsetRotZ(NORVIRIX.Fade.Lerp(ofsRot, 0, _t, NORVIRIX.Easing.Linear), false);
                },
                0.1f, 
                false
            ));
        }
        
        dchashape.SetChrBasePos(Vector2.zero);
        dchashape.SetChrBaseRot(0f);
        _InfinityPowExitVariation();
        yield break;
    }

    /// <summary>
    /// Puts back what JutyaSub changed before it ends the turn early.
    /// </summary>
    private void JutyaSubExitEarly(ChrBall usechr, ChrBall hitchr, ChrStatus usemy, ChrStatus hitmy, ChrLife uselife, ChrLife hitlife)
    {
        hitchr.SetCharaDispON();
        hitchr.BackFireReStart();
        // Boss fire is restored only under the same condition JutyaSub uses to hide it: a boss is
        // in use and its slot is the target.
        if (RingCashManager.ChkBossUse(-1, false) && RingCashManager.GetBossSlot() == G_SklHitID)
        {
            SeqBattle.DispBossFire(G_SklHitID, true);
        }
        if (SeqBattle.ChkMyClientEnemy(G_SklUseID))
        {
            uselife.SetGuageDispON();
        }
        if (SeqBattle.ChkMyClientEnemy(G_SklHitID))
        {
            hitlife.SetGuageDispON();
        }
        usechr.ChgChrIdleON();
        hitchr.ChgChrIdleON();
        usemy.clrStatusFlag(0x08000000ul);
        hitmy.clrStatusFlag(0x08000000ul);
        AnotherEffectsDispOnOff(true, new List<int>
        {
            G_SklUseID,
            G_SklHitID
        }, true, true);
        SetPhaseSts(PHASE_STS.TURNEND);
    }

    /// <summary>
    /// Must run as a coroutine; every exit after the target is hidden restores the display, clears
    /// flag 0x08000000 and sets TURNEND.
    /// </summary>
    private IEnumerator JutyaSub()
    {
        // UCountUp_val collects the value returned by BKUP_SP_UpdateDmage. MCountUp_val is
        // threaded through IceBulletHitCheck each tick, and both are summed for spMobAnaStart.
        int UCountUp_val = 0;
        int MCountUp_val = 0;
        // Index k in both arrays describes the same bullet: its BulletManager index and its travel
        // angle in degrees.
        int[] UseBulletIdx = new int[3];
        double[] IceRotVals = new double[3];
        ChrBall usechr = G_ChrBall[G_SklUseID];
        ChrBall hitchr = G_ChrBall[G_SklHitID];
        ChrStatus usemy = G_Ring.ChrList[G_SklUseID];
        ChrStatus hitmy = G_Ring.ChrList[G_SklHitID];
        ChrLife uselife = G_ChrLife[G_SklUseID];
        ChrLife hitlife = G_ChrLife[G_SklHitID];
        // The flash prefab is fetched up front and only instantiated after the spinning phase.
        GameObject _effobj = _GetSpOtherEffectPrefab("Flash", "1");
        // One fixed update passes before the start positions are read.
        yield return YieldInstructionCache.WaitForFixedUpdate;
        Vector3 useorg = usemy.nowpos;
        Vector3 hitorg = hitmy.nowpos;

        usechr.ChgChrIdleOFF();
        hitchr.ChgChrIdleOFF();
        if (SeqBattle.ChkMyClientEnemy(G_SklUseID))
        {
            uselife.SetGuageDispOFF();
        }
        if (SeqBattle.ChkMyClientEnemy(G_SklHitID))
        {
            hitlife.SetGuageDispOFF();
        }
        AnotherEffectsDispOnOff(false, new List<int>
        {
            G_SklUseID,
            G_SklHitID
        }, true, true);
        // Flag 0x08000000 is set on both characters here and cleared again at the end or on an
        // early exit below.
        usemy.setStatusFlag(0x08000000ul);
        hitmy.setStatusFlag(0x08000000ul);
        // The first jump lands one sizeH left of the target, e.g. hitorg.x = 200 and sizeH = 40
        // give (160, hitorg.y).
        Vector2 tarPos = new Vector2(hitorg.x - usemy.sizeH, hitorg.y);
        usechr.SetCommonJump(useorg, tarPos, 64f, IRG_1STJUMP_TIME);
        // This polls every fixed update with no timeout until the jump reports CONF_READY.
        while (usechr.GetConf() != ChrBall.CONF_STS.CONF_READY)
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        useorg = usemy.nowpos;
        Vector2 tval = new Vector2(-(usemy.sizeH + hitmy.sizeH) * 0.8f, 85f);
        usechr.SetCommonJump(useorg, tval, 64f, IRG_1STJUMP_TIME);
        tval = new Vector2(0f, 85f);
        hitchr.SetCommonJump(hitorg, tval, 64f, IRG_1STJUMP_TIME);
        // The do-while waits at least one tick and continues until both jumps are ready.
        do
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }
        while (hitchr.GetConf() != ChrBall.CONF_STS.CONF_READY || usechr.GetConf() != ChrBall.CONF_STS.CONF_READY);
        
        // Positions are re-read after the jumps: useorg is the base for the squash tweens and
        // hitorg for the bullet drop.
        useorg = usemy.nowpos;
        hitorg = hitmy.nowpos;
        yield return StartCoroutine(this.StartToEndCutinCo(null, null, null));
        
        // From here the target is hidden, so each abort below must call JutyaSubExitEarly to show
        // it again.
        hitchr.SetCharaDispOFF();
        hitchr.BackFireStop();
        if (RingCashManager.ChkBossUse(-1, false) && RingCashManager.GetBossSlot() == G_SklHitID)
        {
            SeqBattle.DispBossFire(G_SklHitID, false);
        }

        for (int i = 0; i < 3; i++)
        {
            BulletManager.CreateBullet(BulletManager.BULLETTYPE.COMBOSHARE);
        }
        
        GameObject bulletObj = null;
        bulletObj = SeqBattle.GetSkillEffect();
        // A missing skill effect aborts before any bullet index is claimed.
        if (bulletObj == null)
        {
            JutyaSubExitEarly(usechr, hitchr, usemy, hitmy, uselife, hitlife);
            yield break;
        }
        int idx = 0;
        int bullCnt = 0;
        // One search runs per fixed update, keeping each result that is not -1 until three are
        // held. The count check comes before the limit check, so a third find on the last attempt
        // still succeeds, and at most KIZUNA_DROPITEM_ROTVAL searches run.
        while (idx <= KIZUNA_DROPITEM_ROTVAL)
        {
            idx++;
            int _useBullet = BulletManager.SerchFreeBullet(BulletManager.BULLETTYPE.COMBOSHARE, G_SklUseID);

            if (-1 != _useBullet)
            {
                UseBulletIdx[bullCnt] = _useBullet;
                bullCnt = bullCnt + 1;
            }
            if (bullCnt >= 3)
            {
                break;
            }
            if (idx >= KIZUNA_DROPITEM_ROTVAL)
            {
                Debug.LogError("prefabみつからないんじゃぁ～～");
                JutyaSubExitEarly(usechr, hitchr, usemy, hitmy, uselife, hitlife);
                yield break;
            }
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }
        for (int _i = 0; _i < 3; _i++)
        {
            BulletManager.SetComboGameObject(UseBulletIdx[_i], bulletObj);
        }
        GameObject _sklNowObj = null;
        // Each bullet starts stopped at the target's nowpos2, scaled like the target's sprite, and
        // a null object aborts the skill.
        for (int bi = 0; bi < 3; bi++)
        {
            _sklNowObj = BulletManager.GetBulletObj(UseBulletIdx[bi]);
            if (_sklNowObj == null)
            {
                Debug.LogError("ちゃんとオブジェクト取得できなかったお");
                JutyaSubExitEarly(usechr, hitchr, usemy, hitmy, uselife, hitlife);
                yield break;
            }
            BulletManager.SetBulletPos(UseBulletIdx[bi], hitmy.nowpos2);
            BulletManager.SetBulletScale(UseBulletIdx[bi], new Vector2(hitchr.G_TransChara.localScale.x, hitchr.G_TransChara.localScale.y));
            BulletManager.StopBullet(UseBulletIdx[bi]);
        }
        // updLv is the number of spin rounds; a skill id missing from IRG_Ice_BoundCount leaves it
        // 0, so the spin loop is skipped.
        int updLv = 0;
        int sklID = StageDataManager.Instance.GetCharaSkillRank1(G_SklUseID);
        if (IRG_Ice_BoundCount.ContainsKey(sklID))
        {
            updLv = IRG_Ice_BoundCount[sklID];
        }
        double dRot = 0.0;
        // Starting angles are GetIceBulletAngle plus row 0 offsets, wrapped once. For example, 350
        // + 30 = 380 becomes 20 and -15 becomes 345, while exactly 0 becomes 360.
        for (int k = 0; k < 3; k++)
        {
            dRot = (double)this.IRG_Ice_FirstRotData[0][k];
            IceRotVals[k] = GetIceBulletAngle() + dRot;
            if (IceRotVals[k] <= 0.0)
            {
                IceRotVals[k] += 360.0;
            }
            else if (IceRotVals[k] >= 360.0)
            {
                IceRotVals[k] -= 360.0;
            }
            BulletManager.Instance.SetBulletActive(UseBulletIdx[k]);
        }
        _StartSkillOnomatopoeia(G_SklUseID, 100f, 120f, false, 1f, 1f);
        G_BoundEffect.SetBoundEndless(5.0);
        float iTime = 0f;
        bool _firstPutWait = false;
        UCountUp_val = 0;
        // Each round has two 0.1 s phases: the first sets _firstPutWait and plays SE_25, the
        // second decrements updLv and takes new angles from row updLv % 2. With updLv = 3, the
        // rows used are 0, 1 and 0, and the last set is computed as the loop ends.
        while (updLv > 0)
        {
            for (int _i = 0; _i < 3; _i++)
            {
                IceBulletMove(UseBulletIdx[_i], IceRotVals[_i], _firstPutWait);
                MCountUp_val = IceBulletHitCheck(UseBulletIdx[_i], MCountUp_val);
            }
            // iTime is reset to 0 rather than reduced, so overshoot past 0.1 s is dropped.
            iTime += Time.fixedDeltaTime;
            if (iTime >= 0.1f)
            {
                if (!_firstPutWait)
                {
                    _firstPutWait = true;
                    Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_25, 1f);
                }
                else
                {
                    updLv--;
                    _firstPutWait = false;
                    for (int _i2 = 0; _i2 < 3; _i2++)
                    {
                        dRot = (double)this.IRG_Ice_FirstRotData[updLv % 2][_i2];
                        IceRotVals[_i2] = GetIceBulletAngle() + dRot;

                        if (IceRotVals[_i2] <= 0.0)
                        {
                            IceRotVals[_i2] += 360.0;
                        }
                        else if (IceRotVals[_i2] >= 360.0)
                        {
                            IceRotVals[_i2] -= 360.0;
                        }
                    }
                }
                iTime = 0f;
            }
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }
        this.G_BoundEffect.SetBoundFinish();

        GameObject _effobj2 = ParticleEffect.Instance.SetOhertEffect(_effobj, 0f);
        _effobj2.SetActive(true);
        // Only bullets 1 and 2 stop here; bullet 0 stays for the drop.
        for (int _l = 1; _l < 3; _l++)
        {
            BulletManager.StopBullet(UseBulletIdx[_l]);
        }
        yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.08f);

        _effobj2.SetActive(false);
        if (_effobj2 != null)
        {
            UnityEngine.Object.Destroy(_effobj2);
        }
        yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.1f);
        // Bullet 0 rises 1000 units above the target's position at speed 40.
        Vector2 _movFrom = hitorg;
        Vector2 _movTo = new Vector2(hitorg.x, hitorg.y + 1000f);
        BulletManager.SetAnimeMovePos(UseBulletIdx[0], _movFrom, _movTo, 40.0, Bullet.DIRTYPE.NONE);
        yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.15f);

        // Squash: body scale y goes 1 to 0.75 while the body sinks 17 units, both over 0.1 s in
        // parallel. Both tweens are awaited before the reverse pair restores scale and height.
        Coroutine[] _fadeTask = new Coroutine[2];
        _fadeTask[0] = StartCoroutine(NORVIRIX.Fade.FloatFade(delegate (float _t) {
            usechr.SetBodyScale(new Vector2(1f, NORVIRIX.Fade.Lerp(1f, 0.75f, _t, NORVIRIX.Easing.QuadOut)));
        }, 0.1f, false));
        _fadeTask[1] = StartCoroutine(NORVIRIX.Fade.FloatFade(delegate (float _t) {
            usemy.setNowPos(new Vector3(useorg.x, useorg.y - NORVIRIX.Fade.Lerp(0f, 17f, _t, NORVIRIX.Easing.QuadOut), useorg.z), false);
        }, 0.1f, false));

        for (int _task = 0; _task < 2; _task++)
        {
            yield return _fadeTask[_task];
        }
        _fadeTask[0] = StartCoroutine(NORVIRIX.Fade.FloatFade(delegate (float _t) {
            usechr.SetBodyScale(new Vector2(1f, NORVIRIX.Fade.Lerp(0.75f, 1f, _t, NORVIRIX.Easing.QuadOut)));
        }, 0.1f, false));
        _fadeTask[1] = StartCoroutine(NORVIRIX.Fade.FloatFade(delegate (float _t) {
            usemy.setNowPos(new Vector3(useorg.x, (useorg.y - NORVIRIX.Fade.Lerp(17f, 0f, _t, NORVIRIX.Easing.QuadIn)), useorg.z), false);
        }, 0.1f, false));
        for (int _lest = 0; _lest < 2; _lest++)
        {
            yield return _fadeTask[_lest];
        }
        Vector2 _ofsMV = new Vector2(0f, 0f);
        Vector2 _ofsMV2 = new Vector2(0f, 1000f);
        // The user lifts 1000 units off-screen as its shadow fades; the loop waits for both that
        // move and bullet 0's rise.
        usechr.SetOffsetMove(_ofsMV, _ofsMV2, 4f);
        StartCoroutine(usechr.ShadowScaleOut(0.15f, 0f, 0f, 0f, NORVIRIX.Easing.Linear));
        while (usechr.GetConf() != ChrBall.CONF_STS.CONF_READY || !BulletManager.ChkAnmEnd(UseBulletIdx[0]))
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.35f);
        // Bullet 0 falls back from the top to hitorg at speed 70, faster than its rise.
        _movFrom = _movTo;
        _movTo = hitorg;
        BulletManager.SetAnimeMovePos(UseBulletIdx[0], _movFrom, _movTo, 70.0, Bullet.DIRTYPE.NONE);
        while (!BulletManager.ChkAnmEnd(UseBulletIdx[0]))
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }
        this.G_BoundEffect.SetBoundEx(AS_SHOT_SPEED, 0.5f, false, 15, false);

        GimicManager.Instance.SetGimicPrefab(hitmy.nowpos.x, hitmy.nowpos.y, GimicManager.GIMIC_OBJ_ID.CRACK, 5f, 1f, 1f, null);
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_29, 1f);
        this._SetSkillHitEffect(G_SklUseID, G_SklHitID, hitmy.nowpos, 0.25f, false, false, usemy, 1f, 1f, false);
        // refDmg is reused for the later ACTUAL_SP_UpdateDmage call, while the value returned here
        // is what gets displayed.
        int refDmg = (int)this.GetSkillDmage(G_SklHitID);
        UCountUp_val += (int)this.BKUP_SP_UpdateDmage(G_SklHitID, G_SklUseID, refDmg, (int)this._GetSkillHitNum(), NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.1f);
        // The user returns from 1000 units up to its offset origin, and its shadow scales back in.
        _ofsMV = new Vector2(0f, 1000f);
        _ofsMV2 = new Vector2(0f, 0f);
        usechr.SetOffsetMove(_ofsMV, _ofsMV2, 4f);
        StartCoroutine(usechr.ShadowScaleIn(0.15f, 0f, 0f, 0f, NORVIRIX.Easing.Linear));
        while (usechr.GetConf() != ChrBall.CONF_STS.CONF_READY)
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }
        if (SeqBattle.ChkMyClientEnemy(G_SklUseID))
        {
            uselife.SetGuageDispON();
        }
        // Bullet 0 is retired and the target shown again with its boss fire, so the final teardown
        // does not repeat this.
        BulletManager.StopBullet(UseBulletIdx[0]);
        hitchr.SetCharaDispON();
        hitchr.BackFireReStart();
        if (RingCashManager.ChkBossUse(-1, false) && RingCashManager.GetBossSlot() == G_SklHitID)
        {
            SeqBattle.DispBossFire(G_SklHitID, true);
        }
        // A random 0 sends the target four sizeH left while rotating 180 to KMO_TURN_ROT;
        // otherwise it goes right while rotating 180 to 90. For example, sizeH = 40 gives a
        // 160-unit shift over 0.2 s.
        int blowDir = (int)NikuMath.GetRandLogic(2, 0, true);
        if (blowDir == 0)
        {
            Vector3 blowFrom = hitmy.nowpos;
            Vector3 blowTo = new Vector3(hitmy.nowpos.x - hitmy.sizeH * 4f, hitmy.nowpos.y, hitmy.nowpos.z);
            yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate (float _t) {
                hitchr.SetOffsetRotZ(NORVIRIX.Fade.Lerp(180f, KMO_TURN_ROT, _t, NORVIRIX.Easing.Linear), false);
                hitmy.setNowPos(NORVIRIX.Fade.Lerp(blowFrom, blowTo, _t, NORVIRIX.Easing.Linear), false);
            }, 0.2f, false));
        }
        else
        {
            Vector3 blowFrom = hitmy.nowpos;
            Vector3 blowTo = new Vector3(hitmy.nowpos.x + hitmy.sizeH * 4f, hitmy.nowpos.y, hitmy.nowpos.z);
            yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate (float _t) {
                hitchr.SetOffsetRotZ(NORVIRIX.Fade.Lerp(180f, 90f, _t, NORVIRIX.Easing.Linear), false);
                hitmy.setNowPos(NORVIRIX.Fade.Lerp(blowFrom, blowTo, _t, NORVIRIX.Easing.Linear), false);
            }, 0.2f, false));
        }
        if (SeqBattle.ChkMyClientEnemy(G_SklHitID))
        {
            hitlife.SetGuageDispON();
        }
        // This is called with hit count 0, and the popup shows UCountUp_val rather than refDmg.
        ACTUAL_SP_UpdateDmage(G_SklHitID, G_SklUseID, refDmg, 0, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        SetHitDmagePos(G_SklHitID, G_SklUseID, UCountUp_val, false, false, true);
        int checkHP = hitmy.getHitpoint();
        // Flag 0x400 is set only when ChkCharaCom holds, HP is 0 or below and the target is not
        // isLBoss.
        if (SeqBattle.ChkCharaCom(G_SklHitID) && checkHP <= 0 && !hitmy.isLBoss)
        {
            hitmy.setStatusFlag(0x400ul);
        }
        // This indexes a fixed 20 entries, so ChrList must hold at least 20 characters.
        for (int j = 0; j < 20; j++)
        {
            G_Ring.ChrList[j].setMoveSpd(0.0);
        }
        // spMobAnaStart receives the combined drop and spin totals.
        yield return StartCoroutine(this.spMobAnaStart(UCountUp_val + MCountUp_val));

        usechr.ChgChrIdleON();
        // The recovery turn runs only for a surviving target: x >= 0 starts at KMO_TURN_ROT,
        // otherwise at 90, easing to 0 over 0.1 s.
        if (this.isChrAlive(G_SklHitID))
        {
            SeqBattle.SetCharaPat(G_SklHitID, NIKU_ENUMS.DISPPAT.WAIT);
            float ofwRot = 0f;
            if (hitmy.nowpos.x >= 0f)
            {
                ofwRot = KMO_TURN_ROT;
            }
            else
            {
                ofwRot = 90f;
            }
            yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t) {
                hitchr.SetOffsetRotZ(NORVIRIX.Fade.Lerp(ofwRot, 0f, _t, NORVIRIX.Easing.Linear), false);
            }, 0.1f, false));
            hitchr.ChgChrIdleON();
        }
        // This teardown matches JutyaSubExitEarly, except the target's display and boss fire were
        // already restored and its idle is set only if it survived.
        usemy.clrStatusFlag(0x08000000ul);
        hitmy.clrStatusFlag(0x08000000ul);
        AnotherEffectsDispOnOff(true, new List<int>
        {
            G_SklUseID,
            G_SklHitID
        }, true, true);
        SetPhaseSts(PHASE_STS.TURNEND);
        yield break;
    }
}
