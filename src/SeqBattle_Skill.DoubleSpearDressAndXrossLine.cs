/*
 * Runs two battle skills as fixed-update coroutines on SeqBattle. The double spear dress part
 * sends two attackers on straight sweeps through the ring center. On every step of a sweep it
 * tests the 20 character slots with a swept overlap check and records hits per attacker in
 * HitManager. It then ends with a converging strike on the receiving character and a jump back to
 * the starting spots. The cross line part sets a partner beside the skill user and turns the first
 * character they touch into a projectile that chains into others, up to a rank-based cap. Launched
 * characters move each frame until they meet the ring wall, and the phase then becomes TURNEND.
 */
using System.Collections;
using UnityEngine;

public partial class SeqBattle : UIBase
{
    #region //--[ダブルスピアードレス]--
    /// <summary>
    /// Runs the two opening sweeps in order: the first attack, a 0.2 second pause, then the second
    /// attack, each awaited to completion. The last attack and the ring return are separate
    /// coroutines that this method does not start.
    /// </summary>
    private IEnumerator DoubleSpearDressRushAttack(DoubleSpearDressInfo _sklInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // Trail scale is the inverse of the character size, so a size of 2 gives a scale of 0.5 on
        // x and y while z stays 1.
        float atkMainEffectScale = 1.0f / RingCashManager.GetCharaSize(_sklInfo.atkMainId);
        float atkSubEffectScale = 1.0f / RingCashManager.GetCharaSize(_sklInfo.atkSubId);
        _sklInfo.MainTrailEffect.localScale = new Vector3(atkMainEffectScale, atkMainEffectScale, 1.0f);
        _sklInfo.SubTrailEffect.localScale = new Vector3(atkSubEffectScale, atkSubEffectScale, 1.0f);

        // Shadows stay hidden through the sweeps and are shown again in
        // DoubleSpearDressReturnRing.
        _sklInfo.atkMainBall.DispShadow(false);
        _sklInfo.atkSubBall.DispShadow(false);

        yield return this.StartCoroutine(DoubleSpearDressFirstAttack(_sklInfo));
        yield return this.WaitForFixedSeconds(0.2f);
        yield return this.StartCoroutine(DoubleSpearDressSecondAttack(_sklInfo));
    }

    /// <summary>
    /// First sweep: the main attacker crosses vertically from below the center to above it while
    /// the sub attacker crosses horizontally from right to left, both over 0.7 seconds, dealing
    /// sweep damage on every step.
    /// </summary>
    private IEnumerator DoubleSpearDressFirstAttack(DoubleSpearDressInfo _sklInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // Both attackers are placed 1000 units off the center before the start positions are read
        // from atkMainPos and atkSubPos below.
        _sklInfo.atkMainStatus.setNowPos(NIKU.RING_CENTER_POS3 + (Vector3.down * 1000.0f), false);
        _sklInfo.atkSubStatus.setNowPos(NIKU.RING_CENTER_POS3 + (Vector3.right * 1000.0f), false);

        _sklInfo.atkMainBall.SetPos(_sklInfo.atkMainPos);
        _sklInfo.atkSubBall.SetPos(_sklInfo.atkSubPos);

        _sklInfo.atkMainBall.SetOffsetRotZ(180.0f);
        _sklInfo.atkSubBall.SetOffsetRotZ(KMO_TURN_ROT);

        _sklInfo.MainTrailEffect.SetActive(true);
        _sklInfo.SubTrailEffect.SetActive(true);
        _sklInfo.WhirlEffect.SetActive(true);
        // The sub character is hidden here and shown again in DoubleSpearDressReturnRing.
        _sklInfo.atkSubBall.SetCharaDispOFF();

        _sklInfo.SpearDressEffect.SetActive(true);

        Vector3 stAtkMainPos = _sklInfo.atkMainPos;
        Vector3 stAtkSubPos = _sklInfo.atkSubPos;
        Vector3 edAtkMainPos = NIKU.RING_CENTER_POS3 + (Vector3.up * 1500.0f);
        Vector3 edAtkSubPos = NIKU.RING_CENTER_POS3 + (Vector3.left * 1500.0f);

        // MoveCount becomes 1 after a single run of this method. DoubleSpearDressUpdateDamage only
        // switches the receiving character to its damage face while it is 1.
        _sklInfo.MoveCount++;

        // Every fade step moves both attackers linearly by t and then runs the hit test, always
        // against the fixed start points of this sweep.
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((t) =>
        {
            _sklInfo.atkMainStatus.setNowPos(NikuEase.Lerp(stAtkMainPos, edAtkMainPos, t, NikuEase.EASING.Linear), false);
            _sklInfo.atkSubStatus.setNowPos(NikuEase.Lerp(stAtkSubPos, edAtkSubPos, t, NikuEase.EASING.Linear), false);
            DoubleSpearDressSubDamage(_sklInfo, stAtkMainPos, stAtkSubPos);
        }, 0.7f));

        _sklInfo.MainTrailEffect.SetActive(false);
        _sklInfo.SubTrailEffect.SetActive(false);
        // Clearing each attacker's hit record lets the next sweep strike the same characters
        // again. Without it, HitManager.chkHit would skip them.
        HitManager.resetHit(_sklInfo.atkMainId);
        HitManager.resetHit(_sklInfo.atkSubId);
    }

    /// <summary>
    /// Second sweep on the diagonals. The main attacker goes from upper right to lower left, and
    /// the sub attacker from upper left to lower right, over 0.7 seconds.
    /// </summary>
    private IEnumerator DoubleSpearDressSecondAttack(DoubleSpearDressInfo _sklInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        _sklInfo.atkMainStatus.setNowPos(NIKU.RING_CENTER_POS3 + new Vector3(1000.0f, 1000.0f), false);
        _sklInfo.atkSubStatus.setNowPos(NIKU.RING_CENTER_POS3 + new Vector3(-1000.0f, 1000.0f), false);

        _sklInfo.atkMainBall.SetPos(_sklInfo.atkMainPos);
        _sklInfo.atkSubBall.SetPos(_sklInfo.atkSubPos);

        _sklInfo.atkMainBall.SetOffsetRotZ(-45.0f);
        _sklInfo.atkSubBall.SetOffsetRotZ(45.0f);

        _sklInfo.MainTrailEffect.SetActive(true);
        _sklInfo.SubTrailEffect.SetActive(true);

        Vector3 stAtkMainPos = _sklInfo.atkMainPos;
        Vector3 stAtkSubPos = _sklInfo.atkSubPos;
        Vector3 edAtkMainPos = NIKU.RING_CENTER_POS3 + new Vector3(-1000.0f, -1000.0f);
        Vector3 edAtkSubPos = NIKU.RING_CENTER_POS3 + new Vector3(1000.0f, -1000.0f);

        // After the first sweep this makes MoveCount 2, so hits on the receiving character no
        // longer change its face.
        _sklInfo.MoveCount++;

        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((t) =>
        {
            _sklInfo.atkMainStatus.setNowPos(NikuEase.Lerp(stAtkMainPos, edAtkMainPos, t, NikuEase.EASING.Linear), false);
            _sklInfo.atkSubStatus.setNowPos(NikuEase.Lerp(stAtkSubPos, edAtkSubPos, t, NikuEase.EASING.Linear), false);
            DoubleSpearDressSubDamage(_sklInfo, stAtkMainPos, stAtkSubPos);
        }, 0.7f));

        _sklInfo.MainTrailEffect.SetActive(false);
        _sklInfo.SubTrailEffect.SetActive(false);
        HitManager.resetHit(_sklInfo.atkMainId);
        HitManager.resetHit(_sklInfo.atkSubId);
    }

    /// <summary>
    /// Runs one hit pass per attacker over the 20 slots. Hit records are kept per attacker id, so
    /// one character can be struck by both the main and the sub attacker in the same step. The
    /// start positions arrive as Vector2, which drops z.
    /// </summary>
    private void DoubleSpearDressSubDamage(DoubleSpearDressInfo _sklInfo, Vector2 _moveStartMainPos, Vector2 _moveStartSubPos, bool _lastHitFlg = false)
    {
        for (int id = 0; id < 20; id++)
        {
            ChrStatus chkChrStatus = G_Ring.ChrList[id];

            // In the last attack the receiving character is left out of sweep hits, because its
            // damage is dealt separately after the bound effect.
            if (_lastHitFlg && id == _sklInfo.rcvMainId) continue;
            if (!chkChrStatus.isTargetChr()) continue;
            if (HitManager.chkHit(_sklInfo.atkMainId, id)) continue;
            if (!DoubleSpearDressSubHitCheck(_sklInfo.atkMainStatus, id, _moveStartMainPos)) continue;

            // The hit is recorded before damage is applied, so later steps of the same sweep skip
            // this target for this attacker.
            HitManager.setHit(_sklInfo.atkMainId, id, chkChrStatus.nowpos);

            DoubleSpearDressUpdateDamage(_sklInfo, id);
        }

        for (int id = 0; id < 20; id++)
        {
            ChrStatus chkChrStatus = G_Ring.ChrList[id];

            if (_lastHitFlg && id == _sklInfo.rcvMainId) continue;
            if (!chkChrStatus.isTargetChr()) continue;
            if (HitManager.chkHit(_sklInfo.atkSubId, id)) continue;
            if (!DoubleSpearDressSubHitCheck(_sklInfo.atkSubStatus, id, _moveStartSubPos)) continue;

            HitManager.setHit(_sklInfo.atkSubId, id, chkChrStatus.nowpos);

            DoubleSpearDressUpdateDamage(_sklInfo, id);
        }
    }

    /// <summary>
    /// Gives a hit if the two circles overlap now. It also gives a hit if the attacker has already
    /// travelled past the target and the point on its path at the target's distance from the start
    /// overlaps the target. That second case catches targets the attacker jumped over between
    /// steps.
    /// </summary>
    private bool DoubleSpearDressSubHitCheck(ChrStatus _atkStatus, int _checkId, Vector2 _startPos)
    {
        ChrStatus chkChrStatus = G_Ring.ChrList[_checkId];

        float dist = Vector2.Distance(chkChrStatus.nowpos2, _atkStatus.nowpos2);

        double ang = NikuMath.GetPoint2Ang(_startPos, _atkStatus.nowpos2);
        // Example: start (0,0), attacker now at (0,300), target at (10,150), combined size 40. The
        // direct distance of about 150 is more than 40, so the path test runs.
        if (dist > (chkChrStatus.sizeH + _atkStatus.sizeH))
        {
            // In that example distBase is about 150.3, below distNow of 300, so the target lies
            // behind the attacker's travelled span. A target at or beyond distNow is not reached
            // yet and returns false.
            double distBase = NikuMath.GetPoint2Dist(_startPos, chkChrStatus.nowpos2);
            double distNow = NikuMath.GetPoint2Dist(_startPos, _atkStatus.nowpos2);
            if (distBase >= distNow) return false;

            // The point distBase along direction ang from the start lies near (0,150.3) in the
            // example. Its distance of about 10 to the target is within 40, so the check returns
            // true.
            Vector2 workpos = NikuMath.GetAng2Vect(distBase, ang) + _startPos;
            dist = Vector2.Distance(chkChrStatus.nowpos2, workpos);
            if (dist > (chkChrStatus.sizeH + _atkStatus.sizeH)) return false;
        }

        return true;
    }

    /// <summary>
    /// Applies one sweep hit: it plays the sound, shows the hit effect, applies damage and adds it
    /// to totalDamage. Other characters are knocked back and listed in HitIdList without
    /// duplicates.
    /// </summary>
    private void DoubleSpearDressUpdateDamage(DoubleSpearDressInfo _sklInfo, int _hitId)
    {
        ChrStatus tgtChrStatus = G_Ring.ChrList[_hitId];

        SoundManagerUI.Instance.PlaySE(SeId.SE_33, 1.0f);
        bool isHitWeak = ChkHitWeak(_hitId, _sklInfo.skillUseId, -1, true, false);
        _SetSkillHitEffect(_sklInfo.skillUseId, _hitId, tgtChrStatus.nowpos2, 0.2f, false, isHitWeak, _sklInfo.skillUseStatus, 1.0f, 1.0f, false);

        //ダメージ
        int dieSkillDamage = (int)BKUP_SP_UpdateDmage(_hitId, _sklInfo.skillUseId, GetSkillDamageWeakCheck(_hitId, isHitWeak), 2, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        _sklInfo.totalDamage += dieSkillDamage;
        SetHitDmagePos(_hitId, _sklInfo.skillUseId, dieSkillDamage);

        // The receiving character gets no knockback and is never added to HitIdList, so the
        // follow-up loop in the last attack touches only the other characters.
        if (_sklInfo.rcvMainId != _hitId)
        {
            //ノックバック
            G_ChrBall[_hitId].SetKnockBack();

            //ヒットしたキャラIDを保存
            if (!_sklInfo.HitIdList.Contains(_hitId)) _sklInfo.HitIdList.Add(_hitId);
        }
        else
        {
            //親キャラが攻撃を受けた表情
            if (_sklInfo.MoveCount == 1) _sklInfo.rcvMainStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
        }
    }

    /// <summary>
    /// Final strike. The attackers close in from left and right on the center for 0.3 seconds, hold
    /// there during the bound effect, deal the main damage to the receiving character and then fly
    /// out to the opposite sides.
    /// </summary>
    private IEnumerator DoubleSpearDressLastAttack(DoubleSpearDressInfo _sklInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        _sklInfo.atkMainStatus.setNowPos(NIKU.RING_CENTER_POS3 + (Vector3.left * 1000.0f), false);
        _sklInfo.atkSubStatus.setNowPos(NIKU.RING_CENTER_POS3 + (Vector3.right * 1000.0f), false);

        _sklInfo.atkMainBall.SetPos(_sklInfo.atkMainPos);
        _sklInfo.atkSubBall.SetPos(_sklInfo.atkSubPos);

        _sklInfo.atkMainBall.SetOffsetRotZ(90.0f);
        _sklInfo.atkSubBall.SetOffsetRotZ(KMO_TURN_ROT);

        _sklInfo.MainTrailEffect.SetActive(true);
        _sklInfo.SubTrailEffect.SetActive(true);

        Vector3 stAtkMainPos = _sklInfo.atkMainPos;
        Vector3 stAtkSubPos = _sklInfo.atkSubPos;

        // The attackers stop short of the center by 80 percent of their combined size with the
        // receiver. For example, sizes 50 and 50 give 80 units.
        float mainDistance = (_sklInfo.atkMainSize + _sklInfo.rcvMainSize) * 0.8f;
        float subDistance = (_sklInfo.atkSubSize + _sklInfo.rcvMainSize) * 0.8f;
        Vector3 edAtkMainPos = NIKU.RING_CENTER_POS3 + (Vector3.left * mainDistance);
        Vector3 edAtkSubPos = NIKU.RING_CENTER_POS3 + (Vector3.right * subDistance);

        _sklInfo.MoveCount++;

        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((t) =>
        {
            _sklInfo.atkMainStatus.setNowPos(NikuEase.Lerp(stAtkMainPos, edAtkMainPos, t, NikuEase.EASING.Linear), false);
            _sklInfo.atkSubStatus.setNowPos(NikuEase.Lerp(stAtkSubPos, edAtkSubPos, t, NikuEase.EASING.Linear), false);
            // The last argument is true so the sweep skips rcvMainId.
            DoubleSpearDressSubDamage(_sklInfo, stAtkMainPos, stAtkSubPos, true);
        }, 0.3f));

        _sklInfo.MainTrailEffect.SetActive(false);
        _sklInfo.SubTrailEffect.SetActive(false);
        _sklInfo.RadiateEffect.SetActive(true);

        _StartSkillOnomatopoeia(_sklInfo.atkMainId, 100, 150, false, 0.7f, 0.7f);

        // The looping sound runs for as long as the bound effect coroutine is awaited and is
        // stopped right after it.
        SoundManagerUI.Instance.PlayLoopSE(SeId.SE_22);
        yield return StartCoroutine(G_BoundEffect.CallBoundEndless(15.0f, 2.0f));
        SoundManagerUI.Instance.StopLoopSE();
        SoundManagerUI.Instance.PlaySE(SeId.SE_33, 1.0f);

        bool hitweak = ChkHitWeak(_sklInfo.rcvMainId, _sklInfo.skillUseId, -1, true, false);
        _SetSkillHitEffect(_sklInfo.skillUseId, _sklInfo.rcvMainId, _sklInfo.rcvMainPos, 0.2f, false, hitweak, _sklInfo.skillUseStatus, 1.0f, 1.0f, false);

        //ダメージ
        int mainBackUpDamage = _sklInfo.rcvMainStatus.getSklDmage();
        // The damage shown and added to totalDamage is the rise over the skill damage stored
        // before this call. For example, a stored 300 and a returned 1200 add 900.
        int mainTotalDamage = (int)ACTUAL_SP_UpdateDamageWithAddStatus(_sklInfo.rcvMainId, _sklInfo.skillUseId, GetSkillDamageWeakCheck(_sklInfo.rcvMainId, hitweak), 15, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        _sklInfo.totalDamage += mainTotalDamage - mainBackUpDamage;
        SetHitDmagePos(_sklInfo.rcvMainId, _sklInfo.skillUseId, mainTotalDamage - mainBackUpDamage);

        // The boss slot is looked up once, but isChrAlive is checked again for each listed
        // character. Entries run when there is no boss slot (-1) or while the boss is alive.
        int bossId = GetBossSlot();
        foreach (int hitId in _sklInfo.HitIdList)
        {
            if (bossId == -1 || isChrAlive(bossId))
            {
                // Called with zero damage and a zero count for each character hit by the sweeps,
                // paired with a zero damage display.
                ACTUAL_SP_UpdateDamageWithAddStatus(hitId, _sklInfo.skillUseId, 0, 0, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
                SetHitDmagePos(hitId, _sklInfo.skillUseId, 0);
            }
        }

        _sklInfo.MainTrailEffect.SetActive(true);
        _sklInfo.SubTrailEffect.SetActive(true);
        _sklInfo.RadiateEffect.SetActive(false);

        stAtkMainPos = _sklInfo.atkMainPos;
        stAtkSubPos = _sklInfo.atkSubPos;
        // The exit crosses over: the main attacker, which came from the left, leaves 1500 units to
        // the right, and the sub attacker leaves to the left, with no hit tests on the way out.
        edAtkMainPos = NIKU.RING_CENTER_POS3 + (Vector3.right * 1500.0f);
        edAtkSubPos = NIKU.RING_CENTER_POS3 + (Vector3.left * 1500.0f);

        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((t) =>
        {
            _sklInfo.atkMainStatus.setNowPos(NikuEase.Lerp(stAtkMainPos, edAtkMainPos, t, NikuEase.EASING.Linear), false);
            _sklInfo.atkSubStatus.setNowPos(NikuEase.Lerp(stAtkSubPos, edAtkSubPos, t, NikuEase.EASING.Linear), false);
        }, 0.3f));

        _sklInfo.MainTrailEffect.SetActive(false);
        _sklInfo.SubTrailEffect.SetActive(false);
        _sklInfo.WhirlEffect.SetActive(false);
    }

    /// <summary>
    /// Undoes the sweep setup and brings both attackers back to their initial positions over 0.4
    /// seconds with a small jump.
    /// </summary>
    private IEnumerator DoubleSpearDressReturnRing(DoubleSpearDressInfo _sklInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        _sklInfo.atkMainBall.ClearOffsetRotZ();
        _sklInfo.atkSubBall.ClearOffsetRotZ();
        _sklInfo.atkSubBall.SetCharaDispON();
        _sklInfo.SpearDressEffect.SetActive(false);

        _sklInfo.atkMainBall.DispShadow(true);
        _sklInfo.atkSubBall.DispShadow(true);

        // When AtkMainRingLeftFlg is true, the main attacker enters from x = -800 and the sub from
        // x = 800. Otherwise the sides swap. y and z come from the initial positions.
        float stAtkMainPosX = (_sklInfo.AtkMainRingLeftFlg) ? -800.0f : 800.0f;
        float stAtkSubPosX = (_sklInfo.AtkMainRingLeftFlg) ? 800.0f : -800.0f;
        Vector3 stAtkMainPos = new Vector3(stAtkMainPosX, _sklInfo.atkMainInitialPos.y, _sklInfo.atkMainInitialPos.z);
        Vector3 stAtkSubPos = new Vector3(stAtkSubPosX, _sklInfo.atkSubInitialPos.y, _sklInfo.atkSubInitialPos.z);

        Vector3 edAtkMainPos = _sklInfo.atkMainInitialPos;
        Vector3 edAtkSubPos = _sklInfo.atkSubInitialPos;
        Vector2 jumpUpPos = Vector2.up * 100.0f;

        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((t) =>
        {
            _sklInfo.atkMainStatus.setNowPos(NikuEase.Lerp(stAtkMainPos, edAtkMainPos, t, NikuEase.EASING.Linear), false);
            _sklInfo.atkSubStatus.setNowPos(NikuEase.Lerp(stAtkSubPos, edAtkSubPos, t, NikuEase.EASING.Linear), false);

            // The same wave offset, between zero and 100 units up, is applied to both balls on top
            // of their linear move.
            Vector2 sjumpupoffs = NikuEase.LerpWave(Vector2.zero, jumpUpPos, t, NikuEase.EASINGWAVE.QuadOutInWave, 1.0f);

            _sklInfo.atkMainBall.SetOffsetPos(sjumpupoffs);
            _sklInfo.atkSubBall.SetOffsetPos(sjumpupoffs);
        }, 0.4f));
    }
    #endregion

    #region //--[クロスライン]--
    /// <summary>
    /// Public entry point for the cross line phase.
    /// </summary>
    public void PhaseXrossLineStart()
    {
        _PhaseXrossLineStart();
    }

    private void _PhaseXrossLineStart()
    {
        // The phase waits in SKLEXECWAIT while the coroutine runs, and the coroutine sets TURNEND
        // at its end.
        SetPhaseSts(PHASE_STS.SKLEXECWAIT);
        this.StartCoroutine(_PhaseXrossLine());
    }

    /// <summary>
    /// Runs the whole cross line skill. It moves the partner into place, plays the cut-in, and then
    /// loops each fixed frame through hit tests and movement until no launched character is still
    /// moving. After that it hands dmage_sum to spMobAnaStart and jumps both partners home.
    /// </summary>
    private IEnumerator _PhaseXrossLine()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;	// フレーム待ち

        bool move_f = true;
        int skldmg = 0;
        int alldmg = 0;
        int dmage_sum = 0;
        float hitwait = 0.0f;
        int hitctmax = 0;
        int hitct = 0;
        int[] hitidlist = null;
        bool tmpweak = false;
        float dx, dy;
        double dist;
        int firstCHK = 0;
        // partA is the skill user and partB its partner. partS stays -1 until the first character
        // is struck.
        int partA = G_SklUseID;
        int partB = G_TagRunID;
        int partS = -1;
        Vector2 startposA = G_Ring.ChrList[partA].nowpos2;
        Vector2 startposB = G_Ring.ChrList[partB].nowpos2;
        // ShotAng, taken from the G_VectED and G_VectST points, is the direction in which the
        // partners and every struck character are launched.
        double ShotAng = NikuMath.GetPoint2Ang(G_VectED, G_VectST);

        SoundManagerUI.Instance.PlaySE(SeId.SE_58, 1.0f);

        dist = (G_Ring.ChrList[partA].sizeH + G_Ring.ChrList[partB].sizeH) * 0.8f;
        // The partner lands beside the user, 90 degrees off the shot direction, at 80 percent of
        // their combined size.
        Vector2 tmpofs = NikuMath.GetAng2Vect(dist, ShotAng - 90.0f);
        Vector2 workpos = new Vector2(G_Ring.ChrList[partA].nowpos2.x + tmpofs.x, G_Ring.ChrList[partA].nowpos2.y + tmpofs.y);
        G_ChrBall[partB].SetCommonJump(startposB, workpos, 200.0f, 4.0f);
        // Waits until the partner's jump has finished before the launch is set up.
        while (G_ChrBall[partB].GetConf() != ChrBall.CONF_STS.CONF_READY)
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;	// フレーム待ち
        }
        SetCharaPat(partB, NIKU_ENUMS.DISPPAT.ATACK);

        G_Ring.ChrList[partA].setMoveDir(ShotAng);
        G_Ring.ChrList[partB].setMoveDir(ShotAng);
        G_Ring.ChrList[partA].setMoveSpd(NIKU_DATA.G_NomalSpeed2MovTbl[0].Range);
        G_Ring.ChrList[partB].setMoveSpd(NIKU_DATA.G_NomalSpeed2MovTbl[0].Range);

        G_ChrBall[partA].SetOffsetRotZ(((float)ShotAng + 90), true);
        G_ChrBall[partB].SetOffsetRotZ(((float)ShotAng + 90), true);

        int _rank = StageDataManager.Instance.GetCharaSkillRank2(partA);
        // The skill rank is used 1-based, so rank 1 reads element 0. This caps how many chained
        // hits are recorded in hitidlist.
        hitctmax = QuarrelBombAtackCnt[_rank - 1];

        hitidlist = new int[20];
        for (int ii = 0; ii < 20; ii++)
        {
            hitidlist[ii] = - 1;
        }

        // The cut-in is started, retrying each frame until it is accepted, and then awaited to its
        // end before anything moves.
        while (!_StartCutin(0, true))
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;	// フレーム待ち
        }
        while (!_WaitCutinEnd())
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;	// フレーム待ち
        }

        ChrStatus _myball1 = G_Ring.ChrList[partA];
        ChrStatus _myball2 = G_Ring.ChrList[partB];
        ChrStatus _atkball = null;
        while (move_f == true)
        {
            // While hitwait is positive, the frame skips both the hit tests and the movement, so
            // everything freezes briefly after each hit.
            if (hitwait > 0.0f)
            {
                hitwait -= Time.fixedDeltaTime;
            }
            else
            {
                // Hit pass. Until firstCHK is set, targets are tested against both partners. After
                // that they are tested against the struck character partS, which acts as the
                // projectile.
                for (int id = 0; id < 20; id++)
                {
                    ChrStatus _othball = G_Ring.ChrList[id];
                    if (id == partA || id == partB) continue;
                    if (firstCHK != 0 && id == partS) continue;
                    if (_othball.isTargetChr() == false) continue;
                    // Once hitct reaches hitctmax, no further chained hits are taken.
                    if (hitct >= hitctmax) continue;
                    if (_QuarrelChkMoveID(id, hitct, hitidlist)) continue;

                    if (firstCHK == 0)
                    {
                        dx = _othball.nowpos.x - _myball1.nowpos.x;
                        dy = _othball.nowpos.y - _myball1.nowpos.y;
                        dist = System.Math.Sqrt((dx * dx) + (dy * dy));
                        // firstCHK is 1 when the user made the first contact and 2 when the
                        // partner did. The effect position below uses that partner.
                        if (dist <= (_othball.sizeH + _myball1.sizeH))
                        {
                            firstCHK = 1;
                        }
                        else
                        {
                            dx = _othball.nowpos.x - _myball2.nowpos.x;
                            dy = _othball.nowpos.y - _myball2.nowpos.y;
                            dist = System.Math.Sqrt((dx * dx) + (dy * dy));
                            if (dist <= (_othball.sizeH + _myball2.sizeH))
                            {
                                firstCHK = 2;
                            }
                        }
                        if (firstCHK != 0)
                        {
                            // The partners stop and the struck character is launched along ShotAng
                            // instead. Because firstCHK is now set, the remaining slots in this
                            // same pass are already tested against it.
                            G_Ring.ChrList[partA].setMoveSpd(0);
                            G_Ring.ChrList[partB].setMoveSpd(0);
                            partS = id;
                            _atkball = G_Ring.ChrList[partS];
                            SetCharaPat(partS, NIKU_ENUMS.DISPPAT.DMAGE);
                            G_Ring.ChrList[partS].setMoveDir(ShotAng);
                            G_Ring.ChrList[partS].setMoveSpd(NIKU_DATA.G_NomalSpeed2MovTbl[0].Range);
                            tmpweak = ChkHitWeak(partS, partA, -1, true, false);
                            skldmg = GetSkillDamageWeakCheck(id, tmpweak);
                            // The first struck character is not added to hitidlist and does not
                            // count toward hitct. It is still moved, because partS is allowed in
                            // the movement pass.
                            alldmg = (int)BKUP_SP_UpdateDmage(partS, partA, skldmg, 1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);

                            SetHitDmagePos(partS, partA, alldmg, false);

                            Vector2 medpos;
                            if (firstCHK == 1) medpos = NikuMath.GetMedPoint(_myball1.nowpos2, _othball.nowpos2);
                            else medpos = NikuMath.GetMedPoint(_myball2.nowpos2, _othball.nowpos2);
                            _SetSkillHitEffect(partA, id, medpos, 0.2f, true, tmpweak, G_Ring.ChrList[partA], 1.0f, 1.0f);
                            hitwait = 0.06626636f;

                            _StartSkillOnomatopoeia(partS, 60, 60, false, 1.0f, 1.0f);
                        }
                    }
                    else
                    {
                        if (id == partS) continue;
                        dx = _othball.nowpos.x - _atkball.nowpos.x;
                        dy = _othball.nowpos.y - _atkball.nowpos.y;
                        dist = System.Math.Sqrt((dx * dx) + (dy * dy));
                        if (dist > (_atkball.sizeH + _othball.sizeH)) continue;

                        SoundManagerUI.Instance.PlaySE(SeId.SE_20, 1.0f);

                        G_Ring.ChrList[id].setMoveDir(ShotAng);
                        G_Ring.ChrList[id].setMoveSpd(NIKU_DATA.G_NomalSpeed2MovTbl[0].Range);
                        tmpweak = ChkHitWeak(id, partA, -1, true, false);
                        skldmg = GetSkillDamageWeakCheck(id, tmpweak);
                        alldmg = (int)BKUP_SP_UpdateDmage(id, partA, skldmg, 1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);

                        SetHitDmagePos(id, partA, alldmg, false);

                        Vector2 medpos = NikuMath.GetMedPoint(_atkball.nowpos2, _othball.nowpos2);

                        _SetSkillHitEffect(partA, id, medpos, 0.2f, true, tmpweak, G_Ring.ChrList[partA], 1.0f, 1.0f);
                        G_ChrBall[id].ChgChrFace(NIKU_ENUMS.DISPPAT.DMAGE);
                        hitwait = 0.06626636f;

                        // The chained character is stored so it is skipped in later hit passes and
                        // allowed into the movement pass.
                        hitidlist[hitct] = id;
                        hitct++;
                    }
                }
                // move_f is set back to true by any moving character that does not hit a wall this
                // frame. The loop ends after a pass in which none did.
                move_f = false;

                for (int id = 0; id < 20; id++)
                {
                    ChrStatus _othball = G_Ring.ChrList[id];
                    if (_othball.chkUseChara() == false) continue;
                    if (_othball.chkDeadChara() == true) continue;
                    if (_othball.chkAliveChara() == false) continue;
                    if (_othball.chkLeaveChara() == true) continue;
                    // Only the two partners, partS and characters in hitidlist are moved.
                    if (id != partA && id != partB && id != partS && !_QuarrelChkMoveID(id, hitct, hitidlist)) continue;
                    if (_othball.getMoveSpd() == 0) continue;

                    // The next position is clamped to x in -300..300 and y in -260..440 with a 2
                    // unit gap. For example, sizeH 40 moving to x = -270 gives -310, which is past
                    // the wall, so x becomes -258 and hit_x is set.
                    float px = _othball.nowpos.x;
                    float py = _othball.nowpos.y;
                    double tmpspd = _othball.getMoveSpd2Val(0, 0);
                    double tmpdir = _othball.getMoveDir();
                    Vector2 tmpmov = NikuMath.GetAng2Vect(tmpspd, tmpdir);
                    float mx = tmpmov.x;
                    float my = tmpmov.y;
                    bool hit_x = false;
                    bool hit_y = false;

                    px += mx;
                    if ((px - _othball.sizeH) <= -300.0f)
                    {
                        px = -300.0f + _othball.sizeH + 2.0f;
                        hit_x = true;
                    }
                    if ((px + _othball.sizeH) >= 300.0f)
                    {
                        px = 300.0f - _othball.sizeH - 2.0f;
                        hit_x = true;
                    }
                    py += my;
                    if ((py - _othball.sizeH) <= -260.0f)
                    {
                        py = -260.0f + _othball.sizeH + 2.0f;
                        hit_y = true;
                    }
                    if ((py + _othball.sizeH) >= 440.0f)
                    {
                        py = 440.0f - _othball.sizeH - 2.0f;
                        hit_y = true;
                    }

                    if (_othball.getMoveSpd() != 0) SetHitRope(px, py, hit_x, hit_y);
                    _othball.setNowPos(new Vector3(px, py, _othball.nowpos.z), false);

                    if (hit_y == true || hit_x == true)
                    {
                        // A launched character that reaches the wall takes its damage, stops and
                        // is knocked back. Its damage is added to dmage_sum for spMobAnaStart.
                        if (id != partA && id != partB)
                        {
                            tmpweak = ChkHitWeak(id, partA, -1, true, false);
                            skldmg = GetSkillDamageWeakCheck(id, tmpweak);
                            _SetSkillHitEffect(partA, id, _othball.nowpos, 0.5f, false, tmpweak, _othball, 1.0f, 1.0f);

                            alldmg = (int)ACTUAL_SP_UpdateDmage(id, partA, skldmg, -1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
                            int _bkupDamage = G_Ring.ChrList[id].getSklDmage();

                            SetHitDmagePos(id, partA, (int)alldmg - _bkupDamage, false);

                            G_Ring.ChrList[id].setMoveSpd(0);
                            SoundManagerUI.Instance.PlaySE(SeId.SE_34, 1.0f);
                            G_ChrBall[id].SetKnockBack();
                            dmage_sum += alldmg;
                        }
                        else
                        {
                            if (id == partA)
                            {
                                G_Ring.ChrList[partA].setMoveSpd(0);
                                G_Ring.ChrList[partB].setMoveSpd(0);
                                // If the user reaches the wall before touching anyone, both
                                // partners stop and the rest of this movement pass is skipped.
                                if (firstCHK == 0) break;
                            }
                        }
                    }
                    else
                    {
                        move_f = true;
                    }
                }
            }

            yield return YieldInstructionCache.WaitForFixedUpdate;	// フレーム待ち
        }

        // After all movement ends, the code waits half a second and then stops every slot's
        // movement before the follow-up.
        yield return this.WaitForFixedSeconds(0.5f);

        for (int ii = 0; ii < 20; ii++)
        {
            G_Ring.ChrList[ii].setMoveSpd(0);
        }

        yield return StartCoroutine(spMobAnaStart(dmage_sum));
        SetCharaPat(partA, NIKU_ENUMS.DISPPAT.WAIT);
        SetCharaPat(partB, NIKU_ENUMS.DISPPAT.WAIT);
        G_ChrBall[partA].SetOffsetRotZ(0.0f, false);
        G_ChrBall[partB].SetOffsetRotZ(0.0f, false);

        // Both partners jump back to the positions they had at the start of the skill, and the
        // turn ends only when both jumps report ready.
        G_ChrBall[partA].SetCommonJump(G_Ring.ChrList[partA].nowpos, startposA, 200.0f, 4.0f);
        G_ChrBall[partB].SetCommonJump(G_Ring.ChrList[partB].nowpos, startposB, 200.0f, 4.0f);
        while (G_ChrBall[partA].GetConf() != ChrBall.CONF_STS.CONF_READY || G_ChrBall[partB].GetConf() != ChrBall.CONF_STS.CONF_READY)
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;	// フレーム待ち
        }

        SetPhaseSts(PHASE_STS.TURNEND);
    }

    /// <summary>
    /// Starts the _PhaseTPADStart coroutine without changing the phase status first.
    /// </summary>
    public void PhaseTPADStart()
    {
        this.StartCoroutine(_PhaseTPADStart());
    }
    #endregion
}
