/*
 * Runs three special-skill sequences of the battle class as Unity coroutines: a spark sequence
 * whose details vary with G_SkillType1, the PaloSpecial The End sequence, and the start of the
 * NewHurricane skill. Each sequence works on the shared user (G_SklUseID) and hit (G_SklHitID)
 * character IDs. It first works out a skill damage that accounts for weak-point hits, then steps
 * through timed camera, movement, rotation, sound and effect changes, waiting on fixed-time delays
 * and on ChrBall confirmation states. Damage is applied in stages, summed, written through
 * SetHitDmagePos and handed to spMobAnaStart, and each full sequence ends by setting
 * PHASE_STS.TURNEND.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Niku;
using Niku.Models.Data;
using Beltelio;
using NORVIRIX;


public partial class SeqBattle : UIBase
{
	//--------------------------------------------------------------------------------------
	//スペシャルスキル関連
	//--------------------------------------------------------------------------------------
	#region SpecialSkillFunctions

//---------------------------------------------------------------------------------
//	筋肉スパーク＝7000
//---------------------------------------------------------------------------------

    IEnumerator _PhaseSP_MSPARK()
    {
        // Waits one fixed update before reading any battle state.
        yield return YieldInstructionCache.WaitForFixedUpdate;

        int rcvAllDamage = 0;
        GameObject tmpgo = null;

        CompleteMuscleSparkInfo execInfo;
        // Picks the info subclass from the skill type; any type not matched here falls back to the
        // base CompleteMuscleSparkInfo, so the flags read below (hasCrackEffect,
        // isShowDoubleCutin, enableAddStatus) come from whichever subclass is chosen.
        if (G_SkillType1 == SpecialData.Type.MuscleSpark7000)
        {
            execInfo = new MuscleSpark7000Info();
        }
        else if (G_SkillType1 == SpecialData.Type.ArrogantSpark)
        {
            execInfo = new ArrogantSparkInfo();
        }
        else if (G_SkillType1 == SpecialData.Type.IncompleteArrogantSpark)
        {
            execInfo = new IncompleteArrogantSparkInfo();
        }
        else
        {
            execInfo = new CompleteMuscleSparkInfo();
        }
        // Initialize receives both IDs before any of execInfo's character references are read
        // below.
        execInfo.Initialize(G_SklUseID, G_SklHitID);

        bool isHitWeakPoint = ChkHitWeak(G_SklHitID, G_SklUseID, -1, true, false, false);
        // The weak-point-aware damage is scaled by attackRate and truncated by the int cast, e.g.
        // 1000 × 1.5 = 1500, and 999 × 0.5 = 499.5 becomes 499.
        int skillDamage = GetSkillDamageWeakCheck(G_SklHitID, isHitWeakPoint);
        skillDamage = (int)(skillDamage * execInfo.attackRate);

        //演出スタート
        if (!execInfo.hasCrackEffect)
        {
            // Without the crack effect the intro uses 1-vs-1 mode; with it, 1-vs-all mode,
            // matching the ground crack that is shown later for that case.
            StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VS1);
        }
        else
        {
            StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VSALL);
        }

        if (G_SkillType1 == SpecialData.Type.MuscleSpark7000)
        {
            // Only the MuscleSpark7000 type turns off the attacker's back fire here.
            execInfo.atkBall.BackFireOFF();
        }

        yield return this.WaitForFixedSeconds(0.4f);

        _dispMuscleSparkSpChrEffect(false);

        execInfo.atkStatus.HideLifeGaugeIfMyClientEnemy();

        //演出通常スキルステートへ
        execInfo.atkBall.ChgChrIdleOFF();

        Vector3 mypos = execInfo.atkStatus.nowpos;
        // Target point sits below the hit character by 1.5 times the attacker's sizeH and keeps
        // the attacker's z, e.g. sizeH 20 puts it 30 units below.
        Vector3 enpos = new Vector3(execInfo.rcvStatus.nowpos.x, execInfo.rcvStatus.nowpos.y - execInfo.atkStatus.sizeH * 1.5f, mypos.z);
        RingCamera.ZoomINCHR(G_SklHitID, G_SklUseID, 0.25f);

        // Slides the attacker linearly to that point over 0.1 s; yield return holds the sequence
        // until the slide ends.
        yield return StartCoroutine(Fade.FloatFade((float _t) =>
        {
            Vector3 tp = Fade.Lerp(mypos, enpos, _t, Easing.Linear);
            execInfo.atkStatus.setNowPos(tp);
        }, 0.1f));
        execInfo.atkBall.ChgChrIdleOFF();

        //Ｚ押し
        yield return this.WaitForFixedSeconds(0.15f);
        // Tips the attacker from 0 to 90 degrees of Z offset rotation over 0.15 s.
        yield return StartCoroutine(Fade.FloatFade((float _t) =>
        {
            execInfo.atkBall.SetOffsetRotZ(Fade.Lerp(0.0f, 90.0f, _t, Easing.Linear));
        }, 0.15f));
        execInfo.atkBall.ChgChrIdleOFF();

        // 溜め
        yield return this.WaitForFixedSeconds(0.2f);

        //敵吹き飛ばす
        enpos = execInfo.rcvStatus.nowpos;
        // Positions are read again because the slide moved the attacker; both values serve as
        // bases for the squat and the landing below.
        mypos = execInfo.atkStatus.nowpos;
        Vector2 _stpos3 = new Vector2(0, 0);
        Vector2 _edpos3 = new Vector2(0, 1000);
        execInfo.rcvBall.ChgChrIdleOFF();
        // Launches the hit character by moving its offset from 0 to 1000 in y; the
        // WaitForConfReady below holds the sequence until this move reports ready.
        execInfo.rcvBall.SetOffsetMove(_stpos3, _edpos3, 3.0f);

        //シャドウ縮小
        StartCoroutine(execInfo.rcvBall.ShadowScaleOut(0.15f, 0, 0, 0));

        execInfo.rcvStatus.HideLifeGaugeIfMyClientEnemy();

        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_25, 1f);

        // Not yielded, so the hit character's spin runs alongside the attacker's jump rather than
        // before it.
        StartCoroutine(Fade.FloatFade((float _t) =>
        {
            execInfo.rcvBall.SetOffsetRotZ(Fade.Lerp(0.0f, SD_ROT_RETURNJUMP, _t, Easing.Linear));
        }, 0.2f));
        execInfo.atkBall.SetCommonJump(execInfo.atkStatus.nowpos2, execInfo.atkStatus.nowpos2, 28f, 6f);

        //うちあげ
        yield return StartCoroutine(execInfo.rcvBall.WaitForConfReady());
        execInfo.atkBall.SetOffsetRotZ(0);

        //屈伸
        yield return StartCoroutine(Fade.FloatFade((float _t) =>
        {
            // Squat: the y scale eases from 1 to 0.75 while the attacker drops 17 units below
            // mypos; the next fade reverses both, so the attacker ends exactly back at mypos.
            execInfo.atkBall.SetBodyScale(new Vector2(1.0f, Fade.Lerp(1.0f, 0.75f, _t, Easing.QuadOut)));
            execInfo.atkStatus.setNowPos(new Vector3(mypos.x, mypos.y - Fade.Lerp(0, 17, _t, Easing.QuadOut), mypos.z));
        }, 0.1f));
        yield return StartCoroutine(Fade.FloatFade((float _t) =>
        {
            execInfo.atkBall.SetBodyScale(new Vector2(1.0f, Fade.Lerp(0.75f, 1.0f, _t, Easing.QuadOut)));
            execInfo.atkStatus.setNowPos(new Vector3(mypos.x, mypos.y - Fade.Lerp(17, 0, _t, Easing.QuadIn), mypos.z));
        }, 0.1f));

        execInfo.atkBall.ChgChrIdleOFF();

        //自分降りてくる
        Vector2 _stpos1 = new Vector2(0, 0);
        Vector2 _edpos1 = new Vector2(0, 1000);
        // The attacker follows with the same 0→1000 offset move but a 4.0 argument, and the
        // sequence waits for it to report ready.
        execInfo.atkBall.SetOffsetMove(_stpos1, _edpos1, 4.0f);

        //シャドウ縮小
        StartCoroutine(execInfo.atkBall.ShadowScaleOut(0.15f, 0, 0, 0));
        yield return StartCoroutine(execInfo.atkBall.WaitForConfReady());

        //カットイン7000
        Action dmgUpdateAction1 = () => StartCoroutine(_MassuleSparkTen(skillDamage, (int r) => rcvAllDamage += r));
        // The double cut-in path plays a sub cut-in here and a second, plain cut-in after the
        // landing.
        if (execInfo.isShowDoubleCutin)
        {
            //カットイン7000
            yield return StartCoroutine(StartToEndSubCutinCo(
                1,
                false,
                null,
                dmgUpdateAction1,
                null));
        }
        else
        {
            yield return StartCoroutine(StartToEndCutinCo(
                null,
                dmgUpdateAction1,
                null));
        }

        //元の場所に戻る
        SortFlag = false;
        // SortFlag is off, so draw order comes from the explicit priorities set next; the attacker
        // is placed one sizeH above the hit character's position.
        execInfo.atkStatus.setNowPos(new Vector3(enpos.x, enpos.y + execInfo.atkStatus.sizeH, mypos.z));
        execInfo.atkBall.SetPriority(856);
        execInfo.rcvBall.SetPriority(848);

        execInfo.atkBall.SetOffsetRotZ(90);
        execInfo.rcvBall.SetOffsetRotZ(90);

        // Offsets now run from 1000 back to 0, so both characters fall back into view.
        _stpos1 = new Vector2(0, 1000);
        _edpos1 = new Vector2(0, 0);
        execInfo.atkBall.SetOffsetMove(_stpos1, _edpos1, 4.0f);

        //シャドウ伸長
        StartCoroutine(execInfo.atkBall.ShadowScaleIn(0.1f, 0, 0, 0));
        _stpos3 = new Vector2(0, 1000);
        _edpos3 = new Vector2(0, 0);
        execInfo.rcvBall.SetOffsetMove(_stpos3, _edpos3, 4.0f);

        //シャドウ伸長
        StartCoroutine(execInfo.rcvBall.ShadowScaleIn(0.1f, 0, 0, 0));

        // 火錬（エフェクト）
        tmpgo = _startMuscleSpark7000Fire(execInfo);

        //落下待ち
        yield return StartCoroutine(execInfo.atkBall.WaitForConfReady());
        // Both falls must finish before the impact effects start.
        yield return StartCoroutine(execInfo.rcvBall.WaitForConfReady());

        _ringVibrationValue();

        GimicManager.Instance.SetGimicPrefab(execInfo.rcvStatus.nowpos.x, execInfo.rcvStatus.nowpos.y,
            GimicManager.GIMIC_OBJ_ID.CRACK, 5, 1.0f, 1.0f);

        {
            //追加エフェクト ギミックと同タイミングで
            if (G_SkillType1 != SpecialData.Type.MuscleSpark7000)
            {
                tmpgo = ParticleEffect.Instance.SetEffect(execInfo.atkStatus.nowpos.x, execInfo.atkStatus.nowpos.y, execInfo.atkBall.BallWidget, ParticleEffect.EFCNO.CNT, false);
                // Aligns the effect with the user's skill direction minus 90 degrees.
                tmpgo.transform.localRotation = Quaternion.Euler(0, 0, (float)(G_Ring.ChrList[(int)G_SklUseID].getSklDir() - 90));
            }
        }

        HitStop.Instance.SetHitStop(G_Ring.G_PhaseID, NIKU_ENUMS.HITTYPE.SKILL, true, 0);
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(_getMuscleSparkFallSe(), 1f);

        _StartSkillOnomatopoeia(G_Ring.G_PhaseID, 30f, 50f);

        //被ダメージ
        SetCharaPat(G_SklHitID, NIKU_ENUMS.DISPPAT.DMAGE);

        _SetSkillHitEffect(G_Ring.G_PhaseID, G_SklHitID, G_Ring.ChrList[(int)G_SklHitID].nowpos, 0.25f, false, isHitWeakPoint, G_Ring.ChrList[G_Ring.G_PhaseID]);



        if (execInfo.isShowDoubleCutin)
        {
            yield return StartCoroutine(StartToEndCutinCo(null, null, null));
        }

        //１回目のダメージ
        yield return this.WaitForFixedSeconds(0.1f);
        execInfo.atkStatus.ShowLifeGaugeIfMyClientEnemy();
        execInfo.rcvStatus.ShowLifeGaugeIfMyClientEnemy();

        SortFlag = true;
        if (execInfo.enableAddStatus)
        {
            // The hit count passed is half of _GetSkillHitNum() by integer division, e.g. 5 gives
            // 2; enableAddStatus only selects which damage routine is used.
            rcvAllDamage += (int)ACTUAL_SP_UpdateDamageWithAddStatus(G_SklHitID, G_Ring.G_PhaseID, skillDamage, (int)(_GetSkillHitNum() / 2), NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        }
        else
        {
            rcvAllDamage += (int)ACTUAL_SP_UpdateDmage(G_SklHitID, G_Ring.G_PhaseID, skillDamage, (int)(_GetSkillHitNum() / 2), NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        }

        int _EnHp = execInfo.rcvStatus.getHitpoint();
        // When ChkCharaCom holds for the hit character, its HP is at or below zero and it is not
        // isLBoss, it is flagged CHR_USESTS_DOWNDEAD.
        if (ChkCharaCom(G_SklHitID) && _EnHp <= 0 && !execInfo.rcvStatus.isLBoss)
        {
            execInfo.rcvStatus.setStatusFlag(ChrStatus.CHR_USESTS_DOWNDEAD);
        }


        //ダメージ情報を書き込み
        int _bkupDamage = G_Ring.ChrList[(int)G_SklHitID].getSklDmage();
        // Passes the difference between the summed damage and the target's current getSklDmage
        // value, e.g. 1200 − 400 = 800.
        SetHitDmagePos(G_SklHitID, G_Ring.G_PhaseID, rcvAllDamage - _bkupDamage, false, false, true);

        // totalDamage is what spMobAnaStart receives after all movement is stopped.
        execInfo.totalDamage += rcvAllDamage;

        if (execInfo.hasCrackEffect)
        {

            // Crack branch: sound, ring bound, a ground crack around the hit character given a
            // list holding only rcvId, then a 1 s wait before the wrap-up.
            Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_28, 1f);

            //ひびエフェクト
            G_BoundEffect.SetBoundEx(60f, 0.5f, false);

            ShowCommonCrackInTheGroundEffect(execInfo,
                execInfo.rcvStatus.nowpos,
                150f,
                PHANTOM_JUMP_MOVE,
                5,
                new List<int>() { execInfo.rcvId }
            );

            yield return this.WaitForFixedSeconds(1f);
        }


        //____________
        //演出終了　ダメージ計算

        //動きを止める
        G_Ring.ChrList.ForEach(aChrStatus => aChrStatus.setMoveSpd(0f));

        // Runs only after every character's move speed has been set to 0.
        yield return StartCoroutine(spMobAnaStart((int)execInfo.totalDamage));

        //feedbackTrigger
        execInfo.atkBall.SetOffsetRotZ(0);
        execInfo.atkBall.ChgChrIdleON();

        // Pose reset and addBadStatusToHitChr only happen while the hit character is still alive.
        if (isChrAlive(G_SklHitID))
        {
            SetCharaPat(G_SklHitID, NIKU_ENUMS.DISPPAT.WAIT);
            execInfo.rcvBall.SetOffsetRotZ(0);
            execInfo.rcvBall.ChgChrIdleON();
            execInfo.addBadStatusToHitChr();
        }
        _dispMuscleSparkSpChrEffect(true);
        if (tmpgo != null)
        {
            // Removes whichever effect object this sequence created, if any.
            Destroy(tmpgo);
            tmpgo = null;
        }

        RingCamera.ZoomOUT(0.25f);

        SetPhaseSts(PHASE_STS.TURNEND);


        yield break;
    }

    /// <summary>
    /// Waits one fixed update plus 0.9 s, plays SE_30, computes one backup-routine damage using
    /// half the hit count, and hands that amount to the callback.
    /// </summary>
    IEnumerator _MassuleSparkTen(int skldmg, Action<int> callback)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        int _dmg = 0;

        //カットイン発動
        yield return this.WaitForFixedSeconds(0.9f);
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_30, 1f);

        _dmg += (int)BKUP_SP_UpdateDmage(G_SklHitID, G_Ring.G_PhaseID, skldmg, (int)(_GetSkillHitNum() / 2), NIKU_ENUMS.HIT_COUNT_TYPE.LAST);


        callback(_dmg);
    }

    void _dispMuscleSparkSpChrEffect(bool _b)
    {
        // Toggles the jump-effect display for both the user and the hit character together.
        _DispSpChrEffectJump(_b, new int[] { (int)G_SklUseID, (int)G_SklHitID });
    }


    /// <summary>
    /// Creates the fire effect only for MuscleSpark7000 and otherwise returns null; the caller owns
    /// the returned object and must Destroy it.
    /// </summary>
    GameObject _startMuscleSpark7000Fire(CompleteMuscleSparkInfo _execInfo)
    {
        GameObject tmpgo = null;
        if (G_SkillType1 != SpecialData.Type.MuscleSpark7000) return tmpgo;
        tmpgo = Instantiate(GetSkillEffect(), Vector3.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject;
        if (tmpgo != null)
        {
            // The object is kept inactive while it takes the attacker's layer and parent and has
            // its scale and position reset, then is switched on.
            tmpgo.SetActive(false);
            NGUITools.SetLayer(tmpgo, _execInfo.atkBall.G_TransChara.gameObject.layer);
            tmpgo.transform.parent = _execInfo.atkBall.G_TransChara.transform;
            tmpgo.transform.localScale = Vector3.one;
            tmpgo.transform.localPosition = Vector3.zero;
            tmpgo.SetActive(true);
        }
        return tmpgo;
    }

    void _ringVibrationValue()
    {

        // Ring bound strength is 36 for MuscleSpark7000 and AS_SHOT_SPEED for every other type.
        if (G_SkillType1 == SpecialData.Type.MuscleSpark7000)
        {
            G_BoundEffect.SetBoundEx(36f, 0.5f, false);
        }
        else
        {
            G_BoundEffect.SetBoundEx(SeqBattle.AS_SHOT_SPEED, 0.5f, false);
        }
    }

    SeId _getMuscleSparkFallSe()
    {
        // Landing sound is SE_28 for MuscleSpark7000 and SE_29 for every other type.
        if (G_SkillType1 == SpecialData.Type.MuscleSpark7000) return SeId.SE_28;
        else return SeId.SE_29;
    }
#endregion

//---------------------------------------------------------------------------------
//	バトルフェーズ終局奥義
//---------------------------------------------------------------------------------
#region SeqBattlePhaseSpecialPaloTheEnd
    public void PhaseSP_PaloSpecial_TheEnd()
    {
        // Public entry that starts the coroutine and returns at once.
        StartCoroutine(_PhaseSP_PaloSpecial_TheEnd());
    }

    IEnumerator _PhaseSP_PaloSpecial_TheEnd()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        //宣言
        GameObject tmpgo;

        // Balls and statuses are cached once by the shared IDs and reused throughout.
        ChrBall MyBall = G_ChrBall[G_SklUseID];
        ChrBall EnBall = G_ChrBall[G_SklHitID];

        ChrStatus MySts = G_Ring.ChrList[G_SklUseID];
        ChrStatus EnSts = G_Ring.ChrList[G_SklHitID];

        // grabOffset is twice the user's sizeH upward, e.g. sizeH 20 gives (0, 40, 0); it is
        // scaled by 1, 0.5, 0.65 and 0.2 in the steps below.
        Vector3 grabOffset = new Vector3(0, MySts.sizeH * 2);

        //ぶらさげる準備
        MyBall.BackFireOFF();

        _DispSpChrEffectDefault(false);

        //バトル情報演算
        int alldmg = 0;
        // The weak-point result is computed once and reused for the damage and for both hit
        // effects.
        bool tmpweak = ChkHitWeak(G_SklHitID, G_SklUseID, -1, true);
        int skldmg = GetSkillDamageWeakCheck(G_SklHitID, tmpweak);

        //演出座標決定
        Vector3 enpos = EnSts.nowpos;
        Vector3 mypos = MySts.nowpos;

        RingCamera.ZoomINCHR(G_SklHitID, G_SklUseID, 0.25f);
        yield return this.WaitForFixedSeconds(0.25f);
        //プライオリティ最上昇
        SortFlag = false;

        // With SortFlag off, the hit character (872) is drawn above the user (852) during the
        // rise.
        MyBall.SetPriority(852);
        EnBall.SetPriority(872);

        //無効化エフェクトSTART
        MySts.setStatusFlag(ChrStatus.CHR_USESTS_EXPRI);
        // CHR_USESTS_EXPRI stays set on both characters for the whole sequence and is cleared just
        // before the turn ends.
        EnSts.setStatusFlag(ChrStatus.CHR_USESTS_EXPRI);

        //演出通常スキルステートへ☆
        EnBall.ChgChrIdleOFF();

        //上昇
        MyBall.SetCommonJump(mypos, enpos + grabOffset, 0, PB_1ST_JUMP_HEIGHT);

        while (MyBall.GetConf() != ChrBall.CONF_STS.CONF_READY) yield return YieldInstructionCache.WaitForFixedUpdate;

        //プライオリティ戻し
        SortFlag = false;

        // Lowers the user's priority to 832 once the jump has reported ready.
        MyBall.SetPriority(832);
        EnBall.SetPriority(872);

        //上でちょっと止まるー
        yield return this.WaitForFixedSeconds(0.2f);

        MyBall.ChgChrIdleOFF();

        //カットイン
        yield return StartCoroutine(StartToEndCutinCo(null, null, null));

        //演出座標決定
        mypos = MySts.nowpos;

        SetCharaPat(G_SklHitID, NIKU_ENUMS.DISPPAT.DMAGE);
        SortFlag = false;

        MyBall.SetPriority(832);
        EnBall.SetPriority(872);

        //きりもみ降下させて
        MyBall.SetCommonJump(enpos + grabOffset, enpos + grabOffset * 0.5f, 0f, PB_1ST_JUMP_HEIGHT);

        // The user descends from the full offset to half of it while the hit character is squashed
        // from 1 to 0.65 over 0.1 s.
        yield return StartCoroutine(EnBall.SquishAnimation(1f, 0.65f, 0.1f));

        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_29, 1f);

        //追加エフェクト
        tmpgo = ParticleEffect.Instance.SetEffect(G_Ring.ChrList[(int)G_SklUseID].nowpos.x, G_Ring.ChrList[(int)G_SklUseID].nowpos.y, MyBall.BallWidget, ParticleEffect.EFCNO.CNT, false);

        //被ダメージ
        _SetSkillHitEffect((int)G_SklUseID, (int)G_SklHitID, G_Ring.ChrList[(int)G_SklHitID].nowpos, 0.25f, false, tmpweak, G_Ring.ChrList[G_SklUseID]);

        G_BoundEffect.SetBoundEx(40, 0.5f, false);

        tmpgo.transform.localRotation = Quaternion.Euler(0, 0, (float)(G_Ring.ChrList[(int)G_SklUseID].getSklDir() - 90));

        //１回目のダメージ
        alldmg = (int)BKUP_SP_UpdateDmage(G_SklHitID, G_SklUseID, skldmg, 5, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);

        yield return this.WaitForFixedSeconds(1f);

        //ふれこんみ降下させて
        MyBall.SetCommonJump(enpos + grabOffset * 0.5f, enpos + grabOffset * 0.2f, 0f, 20f);

        //着弾
        yield return StartCoroutine(EnBall.SquishAnimation(0.65f, 0.5f, DEVIL_WAIT_TIME));

        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_29, 1f);

        // The first effect is destroyed before the second replaces it, so only one is held at a
        // time.
        if (tmpgo != null) { Destroy(tmpgo); tmpgo = null; }

        //追加エフェクト
        tmpgo = ParticleEffect.Instance.SetEffect(G_Ring.ChrList[(int)G_SklUseID].nowpos.x, G_Ring.ChrList[(int)G_SklUseID].nowpos.y, MyBall.BallWidget, ParticleEffect.EFCNO.CNT, false);

        //被ダメージ
        _SetSkillHitEffect((int)G_SklUseID, (int)G_SklHitID, G_Ring.ChrList[(int)G_SklHitID].nowpos - grabOffset * 0.65f, 0.25f, false, tmpweak, G_Ring.ChrList[G_SklUseID]);

        _StartSkillOnomatopoeia(G_Ring.G_PhaseID, 30f, 50f);

        //２回目のダメージ
        G_BoundEffect.SetBoundEx(40, 0.5f, false);

        tmpgo.transform.localRotation = Quaternion.Euler(0, 0, (float)(G_Ring.ChrList[(int)G_SklUseID].getSklDir() - 90));

        yield return this.WaitForFixedSeconds(1f);
        // Restores the hit character's scale from 0.5 to 1, then waits until the user's descent
        // reports ready.
        yield return StartCoroutine(EnBall.SquishAnimation(0.5f, 1f, 0.1f));

        while (MyBall.GetConf() != ChrBall.CONF_STS.CONF_READY) yield return YieldInstructionCache.WaitForFixedUpdate;
        mypos = MySts.nowpos;

        MyBall.ChgChrIdleON();
        EnBall.ChgChrIdleON();

        charaDispUpdate();

        //３回目のダメージ
        alldmg += (int)ACTUAL_SP_UpdateDmage(G_SklHitID, G_SklUseID, skldmg, -1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);

        //ダメージ情報を書き込み
        int _bkupDamage = G_Ring.ChrList[(int)G_SklHitID].getSklDmage();
        SetHitDmagePos(G_SklHitID, G_SklUseID, alldmg - _bkupDamage, false, false, true);

        yield return this.WaitForFixedSeconds(1f);
        //____________

        //feedbackmotion
        MyBall.ChgChrIdleON();

        //演出終了　ダメージ計算
        RingCamera.ZoomOUT(0.25f);

        yield return this.WaitForFixedSeconds(0.1f);

        //動きを止める
        int ii = 0;
        // Zeroes the move speed of ChrList indices 0 through 19.
        while (ii < 20) { G_Ring.ChrList[ii].setMoveSpd(0); ii++; }

        yield return StartCoroutine(spMobAnaStart(alldmg));

        if (tmpgo != null) { Destroy(tmpgo); tmpgo = null; }

        // Power-down with arguments 3 and 0.5 is applied only if the hit character is alive, not
        // dead and has not left; its pose is restored once its ball reports ready.
        if (EnSts.chkAliveChara() && !EnSts.chkDeadChara() && !EnSts.chkLeaveChara())
        {
            _SetPowerDownStatus((int)G_SklHitID, 3, 0.5f);

            while (EnBall.GetConf() != ChrBall.CONF_STS.CONF_READY) yield return YieldInstructionCache.WaitForFixedUpdate;

            EnBall.SetOffsetRotZ(0);
            SetCharaPat(G_SklHitID, NIKU_ENUMS.DISPPAT.WAIT);

        }

        MyBall.ChgChrIdleON();
        EnBall.ChgChrIdleON();

        SortFlag = true;

        //無効化エフェクトEND
        MySts.clrStatusFlag(ChrStatus.CHR_USESTS_EXPRI);
        EnSts.clrStatusFlag(ChrStatus.CHR_USESTS_EXPRI);

        _DispSpChrEffectDefault(true);

        // The turn ends only after sorting, flags and the effect display have been restored.
        SetPhaseSts(PHASE_STS.TURNEND);
        yield break;
    }
#endregion

//---------------------------------------------------------------------------------
//	バトルフェーズ必殺技　烈眼嵐
//---------------------------------------------------------------------------------
#region SeqBattlePhaseSpecialNewHurricane
    public void PhaseNewHurricaneStart()
    {
        // Public wrapper that runs the private start routine synchronously.
        _PhaseNewHurricaneStart();
    }
    public void NewHaricaneMixerSkillArrow(bool _firstFlag)
    {
        // Forwards the first-call flag unchanged to _UpdateTagergetArrow.
        _UpdateTagergetArrow(_firstFlag);
    }

    void _PhaseNewHurricaneStart()
    {
        // The phase character becomes the skill user before the intro and the angle are computed.
        G_SklUseID = G_Ring.G_PhaseID;
        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VS1, false);

        // The angle from user to hit character plus 90 becomes the user's Z offset rotation, e.g.
        // 30 gives 120.
        double _Rad = NikuMath.GetPoint2Ang(G_Ring.ChrList[(int)G_SklUseID].nowpos2, G_Ring.ChrList[(int)G_SklHitID].nowpos2);
        SetCharaPat(G_Ring.G_PhaseID, NIKU_ENUMS.DISPPAT.ATACK);
        float _isRot = (float)_Rad + 90f;

        G_ChrBall[G_SklUseID].SetOffsetRotZ(_isRot, true);

        // The phase is set to SKLEXECWAIT and shot fire is switched on before the skill coroutine
        // starts.
        SetPhaseSts(PHASE_STS.SKLEXECWAIT);

        G_ChrBall[G_SklUseID].ShotFireON(false, 0f);
        StartCoroutine(_PhaseSP_NewHurricane());

    }
#endregion
}
