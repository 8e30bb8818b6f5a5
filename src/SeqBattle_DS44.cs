/*
 * Plays two tag-team skill sequences as Unity coroutines inside the battle sequence. The TPAD
 * routine does four things in order: it jumps the tag partner at the hit target, plays the cut-in,
 * applies one skill hit, and jumps the partner back. The Sunshine Magnum routine reserves
 * COMBOSHARE bullets according to skill rank and places the main and sub characters. It then
 * spawns one punch flash per bullet and runs SM_BulletShot in parallel with a per-step loop that
 * calls SM_BulletHitCheck until every fired bullet has finished. Both routines share the battle ID
 * fields and the SMBulletIDList and SMPunchEfcObj lists, and their normal ending sets the phase to
 * TURNEND.
 */
using System;
using System.Collections;
using UnityEngine;
using Niku.Models.Data;

public partial class SeqBattle {
    //---------------------------------------------------------------
    // TPADスキル
    //---------------------------------------------------------------
    private IEnumerator _PhaseTPADStart() {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        // Only the tag partner's 2D position is used here, to send it back to where it started
        // once the hit is over.
        var SubSts = G_Ring.ChrList[G_TagRunID];
        GameObject tmpgo = null;
        int _dmage_sum = 0;
        int skldmg = 0;
        int alldmg = 0;
        bool weakchk = false;
        Vector2 startpos = SubSts.nowpos2;

        RingCamera.ZoomINCHR(G_SklHitID, G_SklUseID, 0.25f);
        // The else-if hides gauges on one side only: either the hit target's, or both the skill
        // user's and the tag partner's. The same gauges are shown again after the cut-in.
        if (ChkMyClientEnemy(G_SklHitID)) {
            G_ChrLife[G_SklHitID].SetGuageDispOFF();
        } else if (ChkMyClientEnemy(G_SklUseID)) {
            G_ChrLife[G_SklUseID].SetGuageDispOFF();
            G_ChrLife[G_TagRunID].SetGuageDispOFF();
        }

        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE2VS1);
        // The tag partner jumps toward the hit target. The loop below polls the ball each fixed
        // step until it reports READY, so the cut-in never starts mid-jump.
        G_ChrBall[G_TagRunID].SetReturnJump(G_SklHitID, 0, 24f);
        while (G_ChrBall[G_TagRunID].GetConf() != ChrBall.CONF_STS.CONF_READY) {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        // _StartCutin is polled until it accepts the cut-in, then _WaitCutinEnd is polled until
        // the cut-in is over. The hit below happens only after both.
        while (!_StartCutin(0)) {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }
        while (!_WaitCutinEnd()) {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        if (ChkMyClientEnemy(G_SklUseID)) {
            G_ChrLife[G_SklUseID].SetGuageDispON();
            G_ChrLife[G_TagRunID].SetGuageDispON();
        } else if (ChkMyClientEnemy(G_SklHitID)) {
            G_ChrLife[G_SklHitID].SetGuageDispON();
        }

        G_BoundEffect.SetBoundEx(40, 0.5f, true);
        // The effect object is kept in tmpgo and destroyed only after the return jump, so it stays
        // visible through the damage display.
        tmpgo = ParticleEffect.Instance.SetEffect(G_Ring.ChrList[G_SklUseID].nowpos.x, G_Ring.ChrList[G_SklUseID].nowpos.y, G_ChrBall[G_SklUseID].BallWidget, ParticleEffect.EFCNO.CNT);
        tmpgo.transform.localRotation = Quaternion.Euler(0f, 0f, (float)(G_Ring.ChrList[G_SklUseID].getSklDir() - 90));
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_28);

        _StartSkillOnomatopoeia(G_SklHitID, 30f, 50f);
        G_ChrBall[G_SklHitID].SetKnockBack();

        // Damage comes from three calls: a weak-point check against the phase character, base
        // damage adjusted for weakness, and ACTUAL_SP_UpdateDmage. The displayed number subtracts
        // getSklDmage, but the sum adds the full value. For example, alldmg 500 with getSklDmage
        // 120 shows 380, yet 500 is passed to spMobAnaStart.
        weakchk = ChkHitWeak(G_SklHitID, G_Ring.G_PhaseID);
        skldmg = GetSkillDamageWeakCheck(G_SklHitID, weakchk);
        alldmg = (int)ACTUAL_SP_UpdateDmage(G_SklHitID, G_Ring.G_PhaseID, skldmg);
        _SetSkillHitEffect(G_Ring.G_PhaseID, G_SklHitID, G_Ring.ChrList[G_SklHitID].nowpos, 0.25f, false, weakchk, G_Ring.ChrList[G_Ring.G_PhaseID]);
        int _bkupDamage = G_Ring.ChrList[G_SklHitID].getSklDmage();
        SetHitDmagePos(G_SklHitID, G_Ring.G_PhaseID, alldmg - _bkupDamage);
        _dmage_sum += alldmg;

        yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.5f);
        G_Ring.ChrList[G_SklHitID].clrStatusFlag(0x8000000ul);
        // Movement speed is zeroed for all 20 ring slots, so ChrList must hold at least 20
        // entries.
        for (int ii = 0; ii < 20; ii++) {
            G_Ring.ChrList[ii].setMoveSpd(0);
        }

        // With a single hit, the sum given to spMobAnaStart equals alldmg.
        yield return StartCoroutine(spMobAnaStart(_dmage_sum));

        //--戻りジャンプ
        G_ChrBall[G_TagRunID].SetCommonJump(G_Ring.ChrList[G_TagRunID].nowpos, startpos, 160, 4);
        while (G_ChrBall[G_TagRunID].GetConf() != ChrBall.CONF_STS.CONF_READY) {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        if (tmpgo != null) {
            Destroy(tmpgo);
            tmpgo = null;
        }
        RingCamera.ZoomOUT(0.25f);
        SetPhaseSts(PHASE_STS.TURNEND);
    }

    //---------------------------------------------------------------
    // サンライズマグナム初期配置
    //---------------------------------------------------------------
    public void PhaseSunshineMagnumStart() {
        // Public entry point that only forwards to the private setup below.
        _PhaseSunshineMagnumStart();
    }

    //---------------------------------------------------------------
    // サンライズマグナム初期配置
    //---------------------------------------------------------------
    private void _PhaseSunshineMagnumStart() {
        //--実行者
        SetCharaPat(G_Ring.G_PhaseID, NIKU_ENUMS.DISPPAT.WAIT);
        G_ChrBall[G_Ring.G_PhaseID].SetOffsetRotZ(0f);

        SetPhaseSts(PHASE_STS.SKLEXECWAIT);
        StartCoroutine(_PhaseSP_SunshineMagnum());
    }

    //---------------------------------------------------------------
    // サンライズマグナム召喚
    //---------------------------------------------------------------
    private IEnumerator _PhaseSP_SunshineMagnum() {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        var startposMain = Vector3.zero;
        var startposSub = Vector3.zero;
        double TgtAng = 0;
        int dmage_sum = 0;

        int MainID, SubID;
        // Roles depend on the skill type. For SunshineMagnumMain the skill user is Main and the
        // tag runner is Sub; for any other type the two are swapped.
        if (G_SkillType2 == TagSpecialData.Type.SunshineMagnumMain) {
            MainID = G_SklUseID;
            SubID = G_TagRunID;
        } else {
            MainID = G_TagRunID;
            SubID = G_SklUseID;
        }

        var MainBall = G_ChrBall[MainID];
        var SubBall = G_ChrBall[SubID];

        var MainSts = G_Ring.ChrList[MainID];
        var SubSts = G_Ring.ChrList[SubID];

        var MainLife = G_ChrLife[MainID];
        var SubLife = G_ChrLife[SubID];

        // スキルランクを見てバレット数をセットする
        int _rank = StageDataManager.Instance.GetCharaSkillRank2(G_SklUseID);
        // The bullet count is looked up from SM_BulletNum by the skill user's rank, and an unknown
        // rank gives 0. With 0 bullets every loop below runs zero times or exits at once, so the
        // characters still move and the cut-in still plays, but no bullet is fired.
        int BulletNum = 0;
        if (SM_BulletNum.ContainsKey(_rank)) {
            BulletNum = SM_BulletNum[_rank];
        }

        // バレット生成
        for (int i = 0; i < BulletNum; i++) {
            BulletManager.CreateBullet(BulletManager.BULLETTYPE.COMBOSHARE);
        }

        SMBulletObj = null;
        // A single effect object is fetched here and attached to every reserved bullet. If it is
        // null, the turn ends before anything moves.
        SMBulletObj = GetSkillEffect();
        if (SMBulletObj == null) {
            SetPhaseSts(PHASE_STS.TURNEND);
            yield break;
        }

        // The polling budget is 100 fixed steps. Each step claims at most one free bullet, and a
        // step only counts down while the count is still short. For example, with 5 bullets all
        // free, steps 1–4 lower the budget to 96 and step 5 breaks out. If the budget runs out, an
        // error is logged and the turn ends.
        var _G_MoveWait = 100f;
        int _bullet_count = 0;
        while (true) {
            int id = -1;
            if ((id = BulletManager.SerchFreeBullet(BulletManager.BULLETTYPE.COMBOSHARE, G_SklUseID)) != -1) {
                SMBulletIDList.Add(id);
                _bullet_count++;
            }

            // 数分取れたらここ抜ける
            if (_bullet_count >= BulletNum) {
                break;
            }

            _G_MoveWait--;
            if (_G_MoveWait <= 0) {
                Debug.LogError("prefabみつからないんじゃぁ～～");
                SetPhaseSts(PHASE_STS.TURNEND);
                yield break;
            }
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        for (int i = 0; i < BulletNum; i++) {
            // ユーザーIDを通して「バレット」に突っ込む
            BulletManager.SetComboGameObject(SMBulletIDList[i], SMBulletObj);
        }

        GameObject _checkBulletObj = null;
        // Every reserved bullet must have an object. Each one is stopped so that it stays put
        // until SM_BulletShot launches it, and a missing object ends the turn.
        for (int i = 0; i < BulletNum; i++) {
            _checkBulletObj = BulletManager.GetBulletObj(SMBulletIDList[i]);
            if (_checkBulletObj == null) {
                Debug.LogError("ちゃんとオブジェクト取得できなかったお");
                SetPhaseSts(PHASE_STS.TURNEND);
                yield break;
            } else {
                BulletManager.StopBullet(SMBulletIDList[i]);
            }
        }

        // These positions are the return targets for the closing jumps.
        startposMain = MainSts.nowpos;
        startposSub = SubSts.nowpos;

        // Idle animation and all three status-effect displays are hidden for both characters
        // during the skill, and restored just before the turn ends.
        MainBall.ChgChrIdleOFF();
        SubBall.ChgChrIdleOFF();

        MainBall.SetStatusEffectBaseDisp(false);
        SubBall.SetStatusEffectBaseDisp(false);

        MainBall.SetBatStatusEffectBaseDisp(false);
        SubBall.SetBatStatusEffectBaseDisp(false);

        MainBall.SetStatusIconEffectBaseDisp(false);
        SubBall.SetStatusIconEffectBaseDisp(false);

        if (ChkMyClientEnemy(MainID)) MainLife.SetGuageDispOFF();
        if (ChkMyClientEnemy(SubID)) SubLife.SetGuageDispOFF();

        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE2VSALL);
        // SortFlag stays false until the sequence finishes.
        SortFlag = false;

        Vector3 _main_pos = MainSts.nowpos;
        Vector3 _sub_pos = SubSts.nowpos;
        // In the Main case, TgtAng runs from Main to the hit target, or comes from G_VectED and
        // G_VectST when there is no target. Main slides linearly over DEVIL_WAIT_TIME by minus a
        // vector of length sizeH × 1.5 at that angle; for example, sizeH 40 gives 60. Sub then
        // jumps into Main's starting spot.
        if (G_SkillType2 == TagSpecialData.Type.SunshineMagnumMain) {
            if (G_SklHitID == -1) {
                TgtAng = NikuMath.GetPoint2Ang(G_VectED, G_VectST);
            } else {
                TgtAng = NikuMath.GetPoint2Ang(_main_pos, G_Ring.ChrList[G_SklHitID].nowpos2);
            }
            var tmpvect = NikuMath.GetAng2Vect(MainSts.sizeH * 1.5, TgtAng);
            var endpos = new Vector3(_main_pos.x - tmpvect.x, _main_pos.y - tmpvect.y, _main_pos.z);

            yield return StartCoroutine(NORVIRIX.Fade.FloatFade((float _t) => {
                MainSts.setNowPos(NORVIRIX.Fade.Lerp(_main_pos, endpos, _t, NORVIRIX.Easing.Linear));
            }, DEVIL_WAIT_TIME));

            SubBall.SetCommonJump(SubSts.nowpos, startposMain, 160, 4);
            while (SubBall.GetConf() != ChrBall.CONF_STS.CONF_READY) {
                yield return YieldInstructionCache.WaitForFixedUpdate;
            }
        } else {
            // In the other case TgtAng is still measured from Main's position. Main jumps to Sub's
            // position minus a sizeH-long vector at that angle. The two-argument Vector3 sets z to
            // 0.
            if (G_SklHitID == -1) {
                TgtAng = NikuMath.GetPoint2Ang(G_VectED, G_VectST);
            } else {
                TgtAng = NikuMath.GetPoint2Ang(_main_pos, G_Ring.ChrList[G_SklHitID].nowpos2);
            }
            var tmpvect = NikuMath.GetAng2Vect(SubSts.sizeH, TgtAng);

            var endpos = new Vector3(_sub_pos.x - tmpvect.x, _sub_pos.y - tmpvect.y);
            MainBall.SetCommonJump(MainSts.nowpos, endpos, 160, 4);
            while (MainBall.GetConf() != ChrBall.CONF_STS.CONF_READY) {
                yield return YieldInstructionCache.WaitForFixedUpdate;
            }
        }

        // The character whose y is greater than or equal to the other's gets priority 852 and the
        // other gets 856, so a tie gives Main 852.
        if (MainSts.nowpos.y >= SubSts.nowpos.y) {
            MainBall.SetPriority(852);
            SubBall.SetPriority(856);
        } else {
            MainBall.SetPriority(856);
            SubBall.SetPriority(852);
        }
        while (!_StartCutin(0)) {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }
        while (!_WaitCutinEnd()) {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        // One inactive punch flash is made per bullet and parented under ParticleEffect.
        // SM_BulletShot indexes SMPunchEfcObj by bullet number, so the list must be filled before
        // it starts.
        for (int i = 0; i < BulletNum; i++) {
            var _punchefc_obj = Instantiate(ModelManager.Instance.GetBattleGameObje(ModelManager.BATTLEOBJID.SMPUNCHFLASH), Vector3.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject;
            if (_punchefc_obj == null) {
                yield break;
            }

            if (_punchefc_obj != null) {
                NGUITools.SetLayer(_punchefc_obj, ParticleEffect.Instance.gameObject.layer);
                _punchefc_obj.transform.parent = ParticleEffect.Instance.transform;
                _punchefc_obj.transform.localScale = Vector3.one;
                _punchefc_obj.transform.localPosition = Vector3.zero;
                _punchefc_obj.SetActive(false);
                SMPunchEfcObj.Add(_punchefc_obj);
            }
        }

        // 撃っているバレットをここでカウント
        SMBulletFireCnt = 0;
        // バレット撃つコルーチン
        var cr = StartCoroutine(SM_BulletShot(BulletNum, (float)TgtAng, MainSts, SubSts));

        // ようするにBulletを撃ち終わったらここから抜ける
        int _endBulletAnimCnt = 0;
        // A bullet counts as finished only once every bullet has been fired and its animation has
        // ended; until then it is hit-checked each step. The loop breaks only when all BulletNum
        // bullets count as finished in the same step.
        while (true) {
            _endBulletAnimCnt = 0;
            for (int i = 0; i < BulletNum; i++) {
                if (SMBulletFireCnt >= BulletNum && BulletManager.ChkAnmEnd(SMBulletIDList[i])) {
                    BulletManager.StopBullet(SMBulletIDList[i]);
                    _endBulletAnimCnt++;
                    continue;
                } else {
                    SM_BulletHitCheck(SMBulletIDList[i], ref dmage_sum);
                    continue;
                }
            }

            if (_endBulletAnimCnt >= BulletNum) {
                break;
            }

            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        // バレットが終わったらコルーチン抜ける
        yield return cr;

        //--戻りジャンプ
        if (G_SkillType2 == TagSpecialData.Type.SunshineMagnumMain) {
            SubBall.SetCommonJump(SubSts.nowpos, startposSub, 160, 4);
            while (SubBall.GetConf() != ChrBall.CONF_STS.CONF_READY) {
                yield return YieldInstructionCache.WaitForFixedUpdate;
            }

            _main_pos = MainSts.nowpos;
            yield return StartCoroutine(NORVIRIX.Fade.FloatFade((float _t) => {
                MainSts.setNowPos(NORVIRIX.Fade.Lerp(_main_pos, startposMain, _t, NORVIRIX.Easing.Linear));
            }, DEVIL_WAIT_TIME));
        } else {
            MainBall.SetCommonJump(MainSts.nowpos, startposMain, 160, 4);
            while (MainBall.GetConf() != ChrBall.CONF_STS.CONF_READY) {
                yield return YieldInstructionCache.WaitForFixedUpdate;
            }
        }

        // dmage_sum holds the damage from every bullet hit recorded by SM_BulletHitCheck.
        yield return StartCoroutine(spMobAnaStart(dmage_sum));

        MainBall.SetStatusEffectBaseDisp(true);
        SubBall.SetStatusEffectBaseDisp(true);

        MainBall.SetBatStatusEffectBaseDisp(true);
        SubBall.SetBatStatusEffectBaseDisp(true);

        MainBall.SetStatusIconEffectBaseDisp(true);
        SubBall.SetStatusIconEffectBaseDisp(true);

        MainBall.ChgChrIdleON();
        SubBall.ChgChrIdleON();

        SortFlag = true;

        // The list is emptied so that the next cast fills it from index 0 again.
        SMPunchEfcObj.Clear();

        if (ChkMyClientEnemy(MainID)) MainLife.SetGuageDispON();
        if (ChkMyClientEnemy(SubID)) SubLife.SetGuageDispON();
        SetPhaseSts(PHASE_STS.TURNEND);
    }

    //---------------------------------------------------------------
    // サンライズマグナム弾撃ち
    //---------------------------------------------------------------
    IEnumerator SM_BulletShot(int _bulletMaxNum, float _tgtangle, ChrStatus _mainsts, ChrStatus _substs) {
        // Fires one bullet per interval. Each shot adds angle jitter, a short shake of both
        // characters, a punch flash near Sub and a random onomatopoeia, then launches the bullet
        // away from Sub along the jittered angle.
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // Both positions are saved here and put back after the last shot, undoing the accumulated
        // shakes.
        Vector3 main_nowpos = _mainsts.nowpos;
        Vector3 sub_nowpos = _substs.nowpos;

        float main_moveval = 15f;
        float sub_moveval = 2.5f;

        SM_ONOMATOPEPOS onomatope_pos = SM_ONOMATOPEPOS.LU;

        for (int i = 0; i < _bulletMaxNum; i++) {
            float _zang = _tgtangle;
            // Each shot's angle is drawn within 15 of the target angle, in both directions.
            _zang = (float)NikuMath.GetRandFLogic(_zang + 15f, _zang - 15f);

            //ユーザー位置からちょっと座標移動(x軸)
            Vector2 _mainst_pos = _mainsts.nowpos2;
            // The sign flips every shot, starting at -15. Each shake is applied from the current,
            // already-shaken position, along a direction perpendicular to that shot's angle, so
            // Main moves out and then roughly back.
            main_moveval = main_moveval * -1;

            var tmpmainvect = NikuMath.GetAng2Vect(main_moveval, _zang + 90f);
            _mainsts.setNowPos(new Vector3(_mainst_pos.x + tmpmainvect.x, _mainst_pos.y + tmpmainvect.y, _mainsts.nowpos.z));


            //突撃「を」されている側の座標を記憶(x,y軸)２倍ほど離れた座標をながれ弾の終点
            Vector2 _subst_pos = _substs.nowpos2;
            // The bullet's end point is AS_SHOT_RANGE from Sub's position, taken before Sub's own
            // shake.
            Vector2 _subed_pos = _subst_pos + NikuMath.GetAng2Vect(AS_SHOT_RANGE, _zang);

            // Sub shakes by 2.5 along the shot angle, alternating direction each shot, starting
            // negative.
            sub_moveval = sub_moveval * -1;

            var tmpsubvect = NikuMath.GetAng2Vect(sub_moveval, _zang);
            _substs.setNowPos(new Vector3(_subst_pos.x + tmpsubvect.x, _subst_pos.y + tmpsubvect.y, _substs.nowpos.z));


            //触手の殴っているときのエフェクトの位置をランダムでセットする
            //サポートキャラの位置100pであれば、+-20pは_randmaxval=20、_randminval=-20になる
            float _randX = (float)NikuMath.GetRandF(20f, -20f);
            float _randY = (float)NikuMath.GetRandF(20f, -20f);

            Vector2 punch_effec_pos = new Vector2(_randX, _randY);
            // The flash is placed at Sub's shaken position, offset randomly by up to 20 on each
            // axis.
            SMPunchEfcObj[i].transform.localPosition = new Vector3(_substs.nowpos.x + punch_effec_pos.x, _substs.nowpos.y + punch_effec_pos.y, _substs.nowpos.z);

            SMPunchEfcObj[i].SetActive(true);

            //オノマトペ位置ランダムでセットする
            float _onomatope_posX = (float)NikuMath.GetRandF(130f, 80f);
            float _onomatope_posY = (float)NikuMath.GetRandF(140f, 80f);

            // The random value picks a screen quadrant. The switch keeps or flips the sign of each
            // offset, whose size is 80–130 on X and 80–140 on Y.
            var _sm_ono_int = (int)NikuMath.GetRand(4, 0);
            onomatope_pos = (SM_ONOMATOPEPOS)_sm_ono_int;
            switch (onomatope_pos) {
            case SM_ONOMATOPEPOS.LU:
                _onomatope_posX = _onomatope_posX * 1;
                _onomatope_posY = _onomatope_posY * 1;
                break;
            case SM_ONOMATOPEPOS.RU:
                _onomatope_posX = _onomatope_posX * -1;
                _onomatope_posY = _onomatope_posY * 1;
                break;
            case SM_ONOMATOPEPOS.LD:
                _onomatope_posX = _onomatope_posX * 1;
                _onomatope_posY = _onomatope_posY * -1;
                break;
            case SM_ONOMATOPEPOS.RD:
                _onomatope_posX = _onomatope_posX * -1;
                _onomatope_posY = _onomatope_posY * -1;
                break;

            }

            _StartSkillOnomatopoeia(G_SklUseID, _onomatope_posX, _onomatope_posY);

            BulletManager.SetAnimeMovePos(SMBulletIDList[i], _subst_pos, _subed_pos, 25.5, Bullet.DIRTYPE.HEAD);
            // The counter is raised only after the launch, so the outer loop never treats an
            // unlaunched bullet as fired.
            SMBulletFireCnt++;

            // 次の弾は0.06秒待ちからうつぞおお
            yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, TESLACOIL_STRETCH_MOVE);

            // Each flash is visible for exactly one shot interval.
            SMPunchEfcObj[i].SetActive(false);
        }

        _mainsts.setNowPos(main_nowpos);
        _substs.setNowPos(sub_nowpos);
    }

    //---------------------------------------------------------------
    // サンライズマグナム当たり判定
    //---------------------------------------------------------------
    void SM_BulletHitCheck(int _bulletID, ref int dmage_sum) {
        // Tests one bullet against each of the 20 ring slots that is a target character. A hit
        // needs the distance from the bullet to be within sizeH + 20; for example, with sizeH 30,
        // a distance of 45 hits and 55 misses.
        int obj_id = 0;

        float sizeH = 0;
        for (int i = 0; i < 20; i++) {
            var sts = G_Ring.ChrList[i];
            if (!sts.isTargetChr()) {
                continue;
            }
            if (BulletManager.ChkAnmEnd(_bulletID)) {
                continue;
            }

            sizeH = sts.sizeH;
            var boll = BulletManager.GetBulletPos(_bulletID);
            // Bullet keys are offset by 20 so they sit past the 0–19 character slots in
            // HitManager. chkHit then lets each bullet-and-target pair deal damage only once.
            obj_id = 20 + _bulletID;
            float _Xsub = sts.nowpos.x - boll.x;
            float _Ysub = sts.nowpos.y - boll.y;
            double _Magnitude = Math.Sqrt(_Xsub * _Xsub + _Ysub * _Ysub);
            if (_Magnitude <= sizeH + 20f) {
                if (HitManager.chkHit(obj_id, i)) {
                    continue;
                }

                bool weak = ChkHitWeak(i, G_SklUseID);
                int d = GetSkillDamageWeakCheck(i, weak);
                HitManager.setHit(obj_id, i, boll);

                // 非共有SP
                d = (int)ACTUAL_SP_UpdateDmage(i, G_SklUseID, d);

                SetCharaPat(i, NIKU_ENUMS.DISPPAT.DMAGE);
                _SetSkillHitEffect(G_SklUseID, i, G_Ring.ChrList[i].nowpos, 0.25f, false, weak, G_Ring.ChrList[G_SklUseID]);
                SetHitDmagePos(i, -1, d);

                G_ChrBall[i].SetKnockBack();
                dmage_sum += d;

                // 効果音ポテ
                Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_21);
                // 触手を止める
                BulletManager.StopBullet(_bulletID);
            }
        }
    }

}
