/*
 * Runs several battle special-skill sequences as Unity coroutines over the shared SeqBattle state:
 * the user and target indices G_SklUseID and G_SklHitID, the ring's character list, and the
 * per-character balls. The public entries forward to private start routines. Each start routine
 * records the user, sets the phase to SKLEXECWAIT and launches a skill coroutine, and two of them
 * also aim the skill from the G_VectST/G_VectED drag points. The IMS and JintaiKaseki coroutines
 * play motion, sound and effects with fixed-time waits, apply damage or a status, and finish by
 * setting TURNEND. The shake helpers jitter a character around a saved position and restore it at
 * the end.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Beltelio;
using NORVIRIX;

public partial class SeqBattle : UIBase
{
    /// <summary>
    /// Jitters the current target left and right by 4 units for 0.45 s of fixed time. With a
    /// fixedDeltaTime of 0.02, a single counting step already passes the 0.01 threshold, so steps
    /// alternate between counting and moving, and each move flips sides.
    /// </summary>
    private IEnumerator _gs_ShakeMove()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        float _shake_gul_move = 4f;
        float _shake_gul_time = 0.01f;
        G_ChrBall[G_SklHitID].ChgChrIdleOFF();
        Vector3 _nowpos = G_Ring.ChrList[G_SklHitID].nowpos;
        float ReadyMoveTime = 0.45f;    //予備動作
        float GulTime = 0f;
        bool _gulflg = false;
        bool _side_flg = false;
        while (ReadyMoveTime > 0f)
        {
            // On the first move _side_flg is false, so the target goes to x-4 first, then to x+4,
            // and so on.
            if (_gulflg == true) {
                if (_side_flg == true) {
                    G_Ring.ChrList[G_SklHitID].setNowPos(new Vector3(_nowpos.x + _shake_gul_move, _nowpos.y, _nowpos.z), false);
                }
                else {
                    G_Ring.ChrList[G_SklHitID].setNowPos(new Vector3(_nowpos.x - _shake_gul_move, _nowpos.y, _nowpos.z), false);
                }
                _side_flg = !_side_flg;
                _gulflg = false;
            }
            else {
                GulTime += Time.fixedDeltaTime;
                if(GulTime >= _shake_gul_time) {
                    _gulflg = true;
                    GulTime = 0;
                }
            }
            // The countdown runs on every step, whether or not a move happened, so the total
            // duration does not depend on the shake cadence.
            ReadyMoveTime -= Time.fixedDeltaTime;
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }
        G_Ring.ChrList[G_SklHitID].setNowPos(_nowpos, false);
        G_ChrBall[G_SklHitID].ChgChrIdleOFF();
    }

    public void PhaseSMPStart()
    {
        _PhaseSMPStart();
    }

    /// <summary>
    /// Passes an angle of 90 and a scale of 1 to the shared input-area helper.
    /// </summary>
    public void SaintMusclePunchSkillArrow(bool _firstFlag)
    {
        _InputAreaScale(_firstFlag, 90.0f, 1f);
    }

    /// <summary>
    /// Sets the user, direction and power, then hands the motion to spSkill_203_205_207_ns. The
    /// phase is set to SKLEXECWAIT before that coroutine starts.
    /// </summary>
    void _PhaseSMPStart()
    {
        G_SklUseID = G_Ring.G_PhaseID;
        G_ChrBall[G_SklUseID].SetOffsetRotZ(0f, false);

        SetCharaPat(G_SklUseID, NIKU_ENUMS.DISPPAT.WAIT);

        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VSALL, false);
        Vector2 vect_ed = new Vector2(G_VectED.x, G_VectED.y);
        Vector2 vect_st = new Vector2(G_VectST.x, G_VectST.y);

        // If the drag start and end are the same point, the start is moved down by 1 so
        // GetPoint2Ang gets two distinct points. For example, both at (10,20) gives a start of
        // (10,19).
        if ((vect_st.x - vect_ed.x) == 0f && (vect_st.y - vect_ed.y) == 0f) {
            vect_st = new Vector2(vect_st.x, vect_st.y - 1f);
        }

        G_Ring.ChrList[G_SklUseID].setSklDir(NikuMath.GetPoint2Ang(vect_ed, vect_st));     // 方向
        G_Ring.ChrList[G_SklUseID].setSklPow(1f);

        SetPhaseSts(PHASE_STS.SKLEXECWAIT);

        StartCoroutine(spSkill_203_205_207_ns(null));
    }

    /// <summary>
    /// Plays SE_125 ten times, 0.15 s apart, which takes about 1.5 s in all.
    /// </summary>
    IEnumerator _randHitSound(List<int> chrlist)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        for (int _ii = 0; _ii < 10; _ii++) {
            Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_125, 1f);
            yield return this.WaitForFixedSeconds(0.15f);
        }
    }

    /// <summary>
    /// After 0.15 s, runs ten rounds 0.21 s apart. Each round puts an SP hit effect on every listed
    /// character at a random offset. In the first round only, each character also switches to the
    /// damage pattern and starts _smp_ShakeMove, with one fixed step between characters.
    /// </summary>
    IEnumerator _randaHitEffect(List<int> chrlist)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        yield return this.WaitForFixedSeconds(0.15f);
        int _cnt = chrlist.Count;
        bool _firstF = true;
        for (int _ii = 0; _ii < 10; _ii++) {
            // With an empty list, `continue` also skips the 0.21 s wait, so all ten rounds pass at
            // once and the coroutine ends right after its opening wait.
            if (_cnt <= 0) {
                continue;
            }
            for (int ix = 0; ix < _cnt; ix++) {
                int _index = chrlist[ix];
                if (_firstF) {
                    SetCharaPat(_index, NIKU_ENUMS.DISPPAT.DMAGE);
                    StartCoroutine(_smp_ShakeMove(_index));
                    yield return YieldInstructionCache.WaitForFixedUpdate;
                }
                // The x and y offsets are drawn separately, each with bounds 45 and -45, around
                // the character's current position.
                float _randFX = (float)NikuMath.GetRandFloat(45f, -45f);
                float _randFY = (float)NikuMath.GetRandFloat(45f, -45f);
                HitEffectManager.Instance.SetHitEffectPos(HitEffectManager.HIT_TYPE_STS.HITEFFECT_SP, G_Ring.ChrList[_index].nowpos.x + _randFX, G_Ring.ChrList[_index].nowpos.y + _randFY, 0.2f, 0f, 0f, 1f, 1f, HitEffect.HIT_REGIST_MODE.COMMON);
            }
            _firstF = false;
            yield return this.WaitForFixedSeconds(0.21f);
        }
    }

    /// <summary>
    /// Shuffles the list in place with a Fisher–Yates pass from the last index down to 1 and
    /// returns the same list. Lists with 0 or 1 items come back unchanged.
    /// </summary>
    private List<T> _ListShuffle<T>(List<T> list, bool forLogic = true)
    {
        int n = list.Count;
        while (n > 1) {
            n--;
            // Both random sources are drawn on every step, whichever one forLogic selects, so a
            // shuffle advances both streams by the same number of draws.
            int _logicIdx = (int)NikuMath.GetRandLogic(n + 1, 0, true);
            int _viewIdx = (int)NikuMath.GetRand(n + 1, 0, true);
            int k = forLogic ? _logicIdx : _viewIdx;
            T tmp = list[k];
            list[k] = list[n];
            list[n] = tmp;
        }
        return list;
    }

    /// <summary>
    /// Like _gs_ShakeMove, but for any character, for 1.9 s and diagonally. The x and y flags flip
    /// together, so moves alternate between offsets of (-4,-2) and (+4,+2) from the saved position.
    /// </summary>
    IEnumerator _smp_ShakeMove(int _id)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        float _shake_gul_move_x = 4f;
        float _shake_gul_move_y = 2f;
        float _shake_gul_time = 0.01f;
        G_ChrBall[_id].ChgChrIdleOFF();
        Vector3 _nowpos = G_Ring.ChrList[_id].nowpos;
        float ReadyMoveTime = 1.9f;
        float GulTime = 0f;
        bool _gulflg = false;
        bool _up_side_down_flg = false;
        bool _side_flg = false;
        while (ReadyMoveTime > 0f)
        {
            if (_gulflg) {
                float _movex = _side_flg ? _shake_gul_move_x : -_shake_gul_move_x;
                float _movey = _up_side_down_flg ? _shake_gul_move_y : -_shake_gul_move_y;
                G_Ring.ChrList[_id].setNowPos(new Vector3(_nowpos.x + _movex, _nowpos.y + _movey, _nowpos.z), false);
                _side_flg = !_side_flg;
                _up_side_down_flg = !_up_side_down_flg;
                _gulflg = false;
            }
            else {
                GulTime += Time.fixedDeltaTime;
                if (GulTime >= _shake_gul_time) {
                    _gulflg = true;
                    GulTime = 0f;
                }
            }
            ReadyMoveTime -= Time.fixedDeltaTime;
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }
        G_Ring.ChrList[_id].setNowPos(_nowpos, false);
        G_ChrBall[_id].ChgChrIdleOFF();
    }

    public void PhaseSP_IMS()
    {
        StartCoroutine(_PhaseSP_IMS());
    }

    /// <summary>
    /// Moves the user up to the target and makes both crouch. It then lifts both 900 units up,
    /// plays the cut-in while a side coroutine computes hit damage, drops them back and bounces the
    /// target. Last, it applies and shows the final damage, jumps the user back, and ends the turn.
    /// </summary>
    IEnumerator _PhaseSP_IMS()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        int _ims_alldmg = 0;
        Coroutine[] retwk = new Coroutine[4];
        ChrBall EnBall = G_ChrBall[G_SklHitID];
        ChrBall MyBall = G_ChrBall[G_SklUseID];
        ChrStatus EnSts = G_Ring.ChrList[G_SklHitID];
        ChrStatus MySts = G_Ring.ChrList[G_SklUseID];

        // The weak-hit check decides which damage value skldmg holds for every hit below.
        bool isWeakHit = ChkHitWeak(G_SklHitID, G_SklUseID, -1, true, false, false);
        int skldmg = GetSkillDamageWeakCheck(G_SklHitID, isWeakHit);

        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VS1, true);

        double tmpdir = NikuMath.GetPoint2Ang(EnSts.nowpos2, MySts.nowpos2);
        Vector3 enpos = EnSts.nowpos;
        Vector3 mypos = MySts.nowpos;
        RingCamera.ZoomInFree(enpos.x, enpos.y, 0.25f, false, null);

        // 相手の目の前まで詰め寄る
        yield return StartCoroutine(Fade.FloatFade((float _t) => {
            // The gap shrinks linearly from the sum of both sizeH values to 70% of it in 0.1 s.
            // For example, sizes of 30 and 30 take the gap from 60 to 42, along the angle from
            // tmpdir measured from the target.
            float _len = Fade.Lerp(MySts.sizeH + EnSts.sizeH, (MySts.sizeH + EnSts.sizeH) * 0.7f, _t, Easing.Linear);
            Vector2 _ofs = NikuMath.GetAng2Vect(_len, tmpdir);
            MySts.setNowPos(new Vector3(enpos.x + _ofs.x, enpos.y + _ofs.y, mypos.z), false);
        }, 0.1f, false));
        yield return this.WaitForFixedSeconds(0.4f);

        // Positions are read again after the approach, because the crouch and the later motion use
        // the new positions.
        enpos = EnSts.nowpos;
        mypos = MySts.nowpos;
        AnotherEffectsDispOnOff(false, new List<int>() { G_SklHitID, G_SklUseID }, true, false);
        MyBall.ChgChrIdleOFF();
        EnBall.ChgChrIdleOFF();

        // しゃがみ込み
        Vector3 _nowEnPos = EnSts.nowpos;
        // The two fades run at the same time, and the foreach waits on each. The two unused slots
        // in retwk are null, and yielding null waits one frame each.
        retwk[0] = StartCoroutine(Fade.FloatFade((float _t) => {
            MyBall.SetBodyScale(new Vector2(1f, Fade.Lerp(1f, 0.75f, _t, Easing.QuadOut)));
        }, 0.15f, false));
        retwk[1] = StartCoroutine(Fade.FloatFade((float _t) => {
            // Both characters sink 17 units with QuadOut while the user's body squashes to 75%
            // height. The next pair of fades reverses this, rising with QuadIn.
            MySts.setNowPos(new Vector3(mypos.x, mypos.y - Fade.Lerp(0f, 17f, _t, Easing.QuadOut), mypos.z), false);
            EnSts.setNowPos(new Vector3(_nowEnPos.x, _nowEnPos.y - Fade.Lerp(0f, 17f, _t, Easing.QuadOut), _nowEnPos.z), false);
        }, 0.15f, false));
        foreach (Coroutine cr in retwk) {
            yield return cr;
        }

        retwk[0] = StartCoroutine(Fade.FloatFade((float _t) => {
            MyBall.SetBodyScale(new Vector2(1f, Fade.Lerp(0.75f, 1f, _t, Easing.QuadOut)));
        }, 0.15f, false));
        retwk[1] = StartCoroutine(Fade.FloatFade((float _t) => {
            MySts.setNowPos(new Vector3(mypos.x, mypos.y - Fade.Lerp(17f, 0f, _t, Easing.QuadIn), mypos.z), false);
            EnSts.setNowPos(new Vector3(_nowEnPos.x, _nowEnPos.y - Fade.Lerp(17f, 0f, _t, Easing.QuadIn), _nowEnPos.z), false);
        }, 0.15f, false));
        foreach (Coroutine cr in retwk) {
            yield return cr;
        }

        // 二人まとめて上空へ
        EnBall.ChgChrIdleOFF();
        // Both balls get the same offset move from 0 to 900, with 3 passed as the last argument,
        // so they rise together.
        Vector2 _stPos = new Vector2(0f, 0f);
        Vector2 _edPos = new Vector2(0f, 900f);
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_58, 1f);

        MyBall.ChgChrIdleOFF();
        MyBall.SetOffsetMove(_stPos, _edPos, 3f);
        // Life gauges are hidden only for characters that pass ChkMyClientEnemy. After landing,
        // only the target's gauge is shown again.
        if (ChkMyClientEnemy(G_SklUseID)) {
            G_ChrLife[G_SklUseID].SetGuageDispOFF();
        }
        StartCoroutine(MyBall.ShadowScaleOut(0.2f, 0f, 0f, 0f, Easing.Linear));

        EnBall.ChgChrIdleOFF();
        EnBall.SetOffsetMove(_stPos, _edPos, 3f);
        if (ChkMyClientEnemy(G_SklHitID)) {
            G_ChrLife[G_SklHitID].SetGuageDispOFF();
        }
        StartCoroutine(EnBall.ShadowScaleOut(0.2f, 0f, 0f, 0f, Easing.Linear));
        EnBall.ChgChrIdleOFF();

        // Polls once per fixed step until the cut-in reports that it has started.
        while (!_StartCutin(0, true)) {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        // The hit-count coroutine starts once the cut-in is running. Its callback adds its damage
        // into _ims_alldmg.
        Coroutine _hitCount = StartCoroutine(_IMSHitCount(skldmg, (int r) => {
            _ims_alldmg += r;
        }));
        SetCharaPat(G_SklHitID, NIKU_ENUMS.DISPPAT.DMAGE);

        while (!_WaitCutinEnd()) {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }
        yield return this.WaitForFixedSeconds(0.2f);
        // This waits for the hit count to finish. It takes about 0.7 s, so if the cut-in lasted
        // longer, it is already done and this returns at once.
        yield return _hitCount;

        // 上空から落下
        Vector2 _stpos1 = new Vector2(0f, 900f);
        Vector2 _edpos1 = new Vector2(0f, 0f);
        MyBall.SetOffsetMove(_stpos1, _edpos1, 3f);
        StartCoroutine(MyBall.ShadowScaleIn(0.1f, 0f, 0f, 0f, Easing.Linear));

        Vector2 _stpos3 = new Vector2(0f, 900f);
        Vector2 _edpos3 = new Vector2(0f, 0f);
        // The target's landing rotation depends on which side of x = 0 it is on: KMO_TURN_ROT for
        // negative x, 90 otherwise.
        if (EnSts.nowpos.x < 0f) {
            EnBall.SetOffsetRotZ(KMO_TURN_ROT, true);
        }
        else {
            EnBall.SetOffsetRotZ(90f, true);
        }
        EnBall.SetOffsetMove(_stpos3, _edpos3, 3f);
        StartCoroutine(EnBall.ShadowScaleIn(0.1f, 0f, 0f, 0f, Easing.Linear));

        // Because the condition uses &&, the loop ends as soon as either ball reports CONF_READY.
        while (MyBall.GetConf() != ChrBall.CONF_STS.CONF_READY && EnBall.GetConf() != ChrBall.CONF_STS.CONF_READY) {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        // 着地の跳ね返り
        EnBall.ChgChrIdleOFF();
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_24, 1f);
        _stpos3 = new Vector2(0f, 0f);
        // The target bounces up by 30% of the user's sizeH and back down, taking 0.1 s each way.
        _edpos3 = new Vector2(0f, MySts.sizeH * 0.3f);
        yield return StartCoroutine(Fade.FloatFade((float _t) => {
            EnBall.SetOffsetPos(Fade.Lerp(_stpos3, _edpos3, _t, Easing.QuadOut));
        }, 0.1f, false));

        EnBall.ChgChrIdleOFF();
        _stpos3 = new Vector2(0f, MySts.sizeH * 0.3f);
        _edpos3 = new Vector2(0f, 0f);
        yield return StartCoroutine(Fade.FloatFade((float _t) => {
            EnBall.SetOffsetPos(Fade.Lerp(_stpos3, _edpos3, _t, Easing.QuadIn));
        }, 0.1f, false));

        EnBall.ChgChrIdleOFF();
        if (ChkMyClientEnemy(G_SklHitID)) {
            G_ChrLife[G_SklHitID].SetGuageDispON();
        }

        // The last hit is added to the callback total, and the displayed damage is that total
        // minus getSklDmage. For example, 120 from the callback plus 80 here, with a stored value
        // of 50, shows 150.
        _ims_alldmg += (int)ACTUAL_SP_UpdateDmage(G_SklHitID, G_SklUseID, skldmg, 0, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        int _bkupDamage = G_Ring.ChrList[G_SklHitID].getSklDmage();
        SetHitDmagePos(G_SklHitID, G_SklUseID, _ims_alldmg - _bkupDamage, false, false, true);

        int _EnHp = EnSts.getHitpoint();
        // Status flag 1024 is set only for a computer-controlled target at 0 HP or less that is
        // not isLBoss.
        if (ChkCharaCom(G_SklHitID) && _EnHp <= 0 && !EnSts.isLBoss) {
            EnSts.setStatusFlag(1024ul);
        }

        MyBall.SetCommonJump((Vector2)(MySts.nowpos), G_MainSmashStartPos, 160f, 4f);
        // The user jumps back toward G_MainSmashStartPos, and this line waits for spMobAnaStart
        // with the stored damage.
        yield return StartCoroutine(spMobAnaStart(_bkupDamage));

        RingCamera.ZoomOUT(0.25f);
        while (MyBall.GetConf() != ChrBall.CONF_STS.CONF_READY) {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        // Clears the move speed in all 20 character slots.
        for (int ii = 0; ii < 20; ii++) {
            G_Ring.ChrList[ii].setMoveSpd(0d);
        }
        MyBall.ChgChrIdleON();

        // Only a target that is still alive, not dead and not leaving returns to the wait pattern
        // and does a jump-turn in place.
        if (EnSts.chkAliveChara(false) && !EnSts.chkDeadChara(false) && !EnSts.chkLeaveChara()) {
            SetCharaPat(G_SklHitID, NIKU_ENUMS.DISPPAT.WAIT);
            EnBall.SetCommonJumpTurn(EnSts.nowpos2, EnSts.nowpos2, 64f * RingCashManager.GetCharaSize(G_SklHitID), 5f, 90f, 0f, 0);
            while (EnBall.GetConf() != ChrBall.CONF_STS.CONF_READY) {
                yield return YieldInstructionCache.WaitForFixedUpdate;
            }
        }

        AnotherEffectsDispOnOff(true, new List<int>() { G_SklHitID, G_SklUseID }, true, false);

        yield return this.WaitForFixedSeconds(0.15f);
        SetPhaseSts(PHASE_STS.TURNEND);
    }

    /// <summary>
    /// Waits one step plus 0.7 s, plays SE_30, computes one damage value with the skill hit count,
    /// and passes it to the callback once.
    /// </summary>
    IEnumerator _IMSHitCount(int skldmg, Action<int> callback)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        int _damage = 0;
        yield return this.WaitForFixedSeconds(0.7f);
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_30, 1f);
        _damage += (int)BKUP_SP_UpdateDmage(G_SklHitID, G_SklUseID, skldmg, (int)_GetSkillHitNum(), NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        callback(_damage);
    }

    public void PhaseJintaiKasekiStart()
    {
        _PhaseJintaiKasekiStart();
    }

    public void JintaiKasekiSkillArrow(bool _firstFlag)
    {
        // Uses the rank-based input area with an angle of 90.
        _InputAreaRank(_firstFlag, 90f);
    }

    /// <summary>
    /// Has the same setup steps as _PhaseSMPStart but indexes with G_PhaseID throughout and sets
    /// G_SklUseID after the pattern change. It then launches the petrify coroutine.
    /// </summary>
    void _PhaseJintaiKasekiStart()
    {
        G_ChrBall[G_Ring.G_PhaseID].SetOffsetRotZ(0f, false);
        SetCharaPat(G_Ring.G_PhaseID, NIKU_ENUMS.DISPPAT.WAIT);
        G_SklUseID = G_Ring.G_PhaseID;

        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VSALL, false);
        Vector2 vect_ed = new Vector2(G_VectED.x, G_VectED.y);
        Vector2 vect_st = new Vector2(G_VectST.x, G_VectST.y);

        if ((vect_st.x - vect_ed.x) == 0f && (vect_st.y - vect_ed.y) == 0f) {
            vect_st = new Vector2(vect_st.x, vect_st.y - 1f);
        }

        G_Ring.ChrList[G_Ring.G_PhaseID].setSklDir(NikuMath.GetPoint2Ang(vect_ed, vect_st));     // 方向
        G_Ring.ChrList[G_Ring.G_PhaseID].setSklPow(1f);

        SetPhaseSts(PHASE_STS.SKLEXECWAIT);

        StartCoroutine(_PhaseSP_JintaiKaseki());
    }

    /// <summary>
    /// Collects the characters in a 90-degree fan in front of the user, shows a rank-scaled effect
    /// for 3 s, and then petrifies everyone collected.
    /// </summary>
    IEnumerator _PhaseSP_JintaiKaseki()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        float _hitarea = 0f;
        int dmage = 0;
        List<int> chrlist = new List<int>();
        ChrStatus MySts = G_Ring.ChrList[G_Ring.G_PhaseID];
        Vector2 _st = new Vector2(MySts.nowpos.x, MySts.nowpos.y);

        // 扇状の判定範囲(中心±45度)
        double _angC = MySts.getSklDir();
        // The centre angle is brought into [0,360), and the edge angles are then folded into
        // (-180,180]. C# % keeps the sign, so a centre of 10 gives a right edge of -35, which is
        // left as is. A centre of -30 becomes 330, which gives edges of 15 and -75.
        if (_angC < 0d) {
            _angC += 360d;
        }
        double _angL = (_angC + 45d) % 360d;
        double _angR = (_angC - 45d) % 360d;
        if (_angL > 180d) {
            _angL -= 360d;
        }
        if (_angR > 180d) {
            _angR -= 360d;
        }
        // Each edge point lies AS_SHOT_RANGE from the user along its edge angle, so the two lines
        // through the user bound the fan.
        Vector2 _edL = new Vector2((float)(AS_SHOT_RANGE * Math.Cos(_angL / 180d * Math.PI)) + _st.x, (float)(AS_SHOT_RANGE * Math.Sin(_angL / 180d * Math.PI)) + _st.y);
        Vector2 _edR = new Vector2((float)(AS_SHOT_RANGE * Math.Cos(_angR / 180d * Math.PI)) + _st.x, (float)(AS_SHOT_RANGE * Math.Sin(_angR / 180d * Math.PI)) + _st.y);

        int _rank = StageDataManager.Instance.GetCharaSkillRank1(G_Ring.G_PhaseID);
        // A rank missing from _kaseki_area leaves a radius of 0, so only characters whose own
        // sizeH reaches the user pass the distance test.
        if (_kaseki_area.ContainsKey(_rank)) {
            _hitarea = _kaseki_area[_rank];
        }

        chrlist.Clear();
        for (int ii = 0; ii < 20; ii++) {
            ChrStatus sts = G_Ring.ChrList[ii];
            // Characters that are unused, leaving, summoned or invisible are skipped before any
            // geometry test.
            if (!sts.chkUseChara() || sts.chkLeaveChara() || sts.chkSummonsChara() || sts.IsInvisible) {
                continue;
            }
            float _chrhitlen = sts.sizeH;
            if (!NikuMath.ChkHitPosition(MySts.nowpos.x, MySts.nowpos.y, sts.nowpos.x, sts.nowpos.y, _hitarea + _chrhitlen)) {
                continue;
            }
            Vector2 _chk = new Vector2(sts.nowpos.x, sts.nowpos.y);
            // A character is kept only if the ChkSide signs put it on the inner side of both fan
            // edges.
            if (NikuMath.ChkSide(_chk, _st, _edL) > 0 || NikuMath.ChkSide(_chk, _st, _edR) < 0) {
                continue;
            }
            // ChkTeamAtack is the last filter, so only characters that pass the range, fan and
            // team checks are collected.
            if (ChkTeamAtack(ii)) {
                continue;
            }
            chrlist.Add(ii);
        }

        RingCamera.ZoomINCHR(G_Ring.G_PhaseID, G_Ring.G_PhaseID, 0.25f, null);
        yield return this.WaitForFixedSeconds(0.5f);

        GameObject tmpgo = ParticleEffect.Instance.SetEffect(MySts.nowpos.x, MySts.nowpos.y, G_ChrBall[G_Ring.G_PhaseID].BallWidget, ParticleEffect.EFCNO.CNT, false, 0f, null, 1);
        // The effect is reparented under the object at entry 15 of G_SeqBattleObjInfoTbl and
        // rotated to the skill direction plus 90. A rank missing from _kaseki_efcscale leaves its
        // scale unchanged.
        tmpgo.transform.parent = G_Transform.FindChild(G_SeqBattleObjInfoTbl[15].path);
        tmpgo.transform.localRotation = Quaternion.Euler(0f, 0f, (float)(MySts.getSklDir() + 90d));
        if (_kaseki_efcscale.ContainsKey(_rank)) {
            tmpgo.transform.localScale = new Vector3(_kaseki_efcscale[_rank], _kaseki_efcscale[_rank], 1f);
        }

        _StartSkillOnomatopoeia(G_Ring.G_PhaseID, 0f, SD_ROT_ATACKJUMP4, false, 1f, 1f);
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_124, 1f);
        yield return this.WaitForFixedSeconds(3f);

        // 範囲内のキャラを石化
        foreach (int id in chrlist) {
            // Every collected character gets the PETRIFIED status with a value of 3 and a damage
            // of 0, credited to the phase character.
            G_ChrBall[id].SetBatStatusEffect(NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.PETRIFIED, 3, dmage, false, G_Ring.G_PhaseID, -1);
        }

        // The effect object is destroyed only after the status has been applied.
        if (tmpgo != null) {
            Destroy(tmpgo);
            tmpgo = null;
        }

        RingCamera.ZoomOUT(0.25f);
        yield return this.WaitForFixedSeconds(0.5f);
        SetPhaseSts(PHASE_STS.TURNEND);
    }

    public void PhasePhantomStart()
    {
        _PhasePhantomStart();
    }

    public void PhantomCanonSkillArrow(bool _firstFlag)
    {
        _UpdateTagergetArrow(_firstFlag);
    }

    /// <summary>
    /// Records the user and starts a 1-vs-1 SP without setting a skill direction or power here. It
    /// then sets SKLEXECWAIT and launches _PhaseSP_PHANTOMCANON.
    /// </summary>
    void _PhasePhantomStart()
    {
        G_SklUseID = G_Ring.G_PhaseID;

        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VS1, false);

        SetCharaPat(G_SklUseID, NIKU_ENUMS.DISPPAT.WAIT);
        G_ChrBall[G_SklUseID].SetOffsetRotZ(0f, false);

        SetPhaseSts(PHASE_STS.SKLEXECWAIT);

        StartCoroutine(_PhaseSP_PHANTOMCANON());
    }
}
