/*
 * Plays the Rain Tail tag skill as a chain of coroutines run in fixed order: startup, attack jump,
 * cut-in, attack hit, damage, and exit. The fire effect object and the damage total pass between
 * steps through callbacks. Main rises by an offset while the tag partner makes a corner jump, and
 * Main is then placed on the hit target. The fire travels from the partner up to Main, and Main
 * drops onto the target for the impact. A public wrapper also forwards target-arrow updates to
 * _UpdateTagergetArrow.
 */
using System;
using System.Collections;
using UnityEngine;

public partial class SeqBattle {
    //----------------------------------------------------
    // レインテイルスキルのワークエリア初期化
    //----------------------------------------------------
    public void PhaseRainTailStart() {
        _PhaseRainTailStart();
    }

    //---------------------------------------------------------------
    // のっぽくんスキル用に矢印の更新かける処理
    //--------------------------------------------------------------
    public void RedRainTailSkillArrow(bool _firstFlag) {
        _UpdateTagergetArrow(_firstFlag);
    }

    //----------------------------------------------------
    // レインテイルスキルのワークエリア初期化
    //----------------------------------------------------
    private void _PhaseRainTailStart() {
        // After this line G_SklUseID and G_Ring.G_PhaseID hold the same ID, and the steps below
        // use them interchangeably.
        G_SklUseID = G_Ring.G_PhaseID;

        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE2VS1);

        SetCharaPat(G_SklUseID, NIKU_ENUMS.DISPPAT.WAIT);
        SetCharaPat(G_TagRunID, NIKU_ENUMS.DISPPAT.WAIT);
        G_ChrBall[G_SklUseID].SetOffsetRotZ(0f);

        SetPhaseSts(PHASE_STS.SKLEXECWAIT);
        StartCoroutine(_PhaseSP_RainTail());
    }

    //----------------------------------------------------
    // レインテイルスキル
    //----------------------------------------------------
    public IEnumerator _PhaseSP_RainTail() {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        //-------------メインがどっちかとってくるよ
        bool isMain = G_SkillType2.IsMain();

        int MainID, TagID;
        // isMain decides whether the skill user or the tag runner plays the Main role.
        MainID = isMain ? G_SklUseID : G_TagRunID;
        TagID = isMain ? G_TagRunID : G_SklUseID;

        // Both starting positions are captured before anything moves. mainStartpos is the target
        // of the final exit, and tagStartpos is where the partner jumps back during the attack-hit
        // step.
        Vector2 mainStartpos = G_Ring.ChrList[MainID].nowpos2;
        Vector2 tagStartpos = G_Ring.ChrList[TagID].nowpos2;
        /////////////////////////////////////////////////////
        //----------------準備動作
        _RainTailStartup();

        GameObject fireobj = null;
        // Coroutines cannot return values, so the fire effect comes back through the callback.
        // fireobj stays null unless the jump step reaches its end.
        yield return StartCoroutine(_RainTailAttackJump(MainID, TagID, (GameObject ret) => { fireobj = ret; }));

        //----------------スキルカットイン
        yield return StartCoroutine(this.StartToEndCutinCo());

        //----------------攻撃ジャンプ
        yield return StartCoroutine(_RainTailAttackHit(MainID, TagID, fireobj, tagStartpos));

        //----------------ダメージ
        int alldmg = 0;
        yield return StartCoroutine(_RainTailDamage(MainID, TagID, (int ret) => { alldmg = ret; }));

        //----------------戻りジャンプ
        yield return StartCoroutine(_RainTailExit(MainID, mainStartpos, alldmg));
    }

    //----------------------------------------------------
    // レインテイルスキル
    // 初動
    //----------------------------------------------------
    void _RainTailStartup() {
        //----------------メインとサポートのHPを非表示にします.
        if (ChkMyClientEnemy(G_SklUseID)) {
            G_ChrLife[G_SklUseID].SetGuageDispOFF();
            G_ChrLife[G_TagRunID].SetGuageDispOFF();
        }

        //----------------メインのIDL演出を殺します.
        G_ChrBall[G_SklUseID].ChgChrIdleOFF();
        G_ChrBall[G_TagRunID].ChgChrIdleOFF();

        _DispSpChrEffectJump(false, new int[] { G_Ring.G_PhaseID, G_TagRunID });

        // Movement speed is zeroed for all 20 ring slots, and SortFlag stays off through the
        // sequence.
        for (int ii = 0; ii < 20; ii++) {
            G_Ring.ChrList[ii].setMoveSpd(0);
        }

        SortFlag = false;
    }

    //----------------------------------------------------
    // レインテイルスキル
    // 攻撃ジャンプ
    //----------------------------------------------------
    private IEnumerator _RainTailAttackJump(int _MainID, int _TagID, Action<GameObject> callback) {
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_58);

        var _stpos1 = new Vector2(0, 0);
        var _edpos1 = new Vector2(0, 1000);
        // Main's offset rises from 0 to 1000 in y while its shadow scales out. The later drop
        // reverses this from 1000 back to 0.
        G_ChrBall[_MainID].SetOffsetMove(_stpos1, _edpos1, 4);
        StartCoroutine(G_ChrBall[_MainID].ShadowScaleOut(0.15f, 0, 0, 0, NORVIRIX.Easing.Linear));

        //----------------TAGキャラにいーじんぐかける.
        var tmppos = G_Ring.ChrList[_TagID].nowpos;
        // The post ID taken from the partner's position chooses the partner's corner jump.
        var _tmpPostId = _getChrPostId(tmppos.x, tmppos.y);
        G_ChrBall[_TagID].SetRainTailCornerJump(_tmpPostId, 2);

        RingCamera.ZoomINCHR(_TagID, _TagID, 0.25f);

        // Waits until both balls report READY.
        while (G_ChrBall[_MainID].GetConf() != ChrBall.CONF_STS.CONF_READY
            || G_ChrBall[_TagID].GetConf() != ChrBall.CONF_STS.CONF_READY) {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        var _nowpos = G_Ring.ChrList[G_SklHitID].nowpos;
        // Main is moved onto the hit target while still raised, so the later drop lands on the
        // target.
        SetCharaPosi(_MainID, _nowpos);

        tmppos = G_Ring.ChrList[_TagID].nowpos;
        // The fire effect starts at the partner's new position and is handed to the caller.
        GameObject tmpgo = ParticleEffect.Instance.SetEffect(tmppos.x, tmppos.y, G_ChrBall[_TagID].BallWidget, ParticleEffect.EFCNO.RAINTAILFIRE);
        callback(tmpgo);
    }

    //----------------------------------------------------
    // レインテイルスキル
    // 攻撃ヒット
    //----------------------------------------------------
    private IEnumerator _RainTailAttackHit(int _MainID, int _TagID, GameObject _fireobj, Vector2 _tagStartpos) {
        var posst = G_Ring.ChrList[_TagID].nowpos;
        // The end point includes Main's y offset, so over 0.5 seconds the fire travels to Main's
        // raised display position.
        var posed = new Vector3(G_Ring.ChrList[_MainID].nowpos.x, G_Ring.ChrList[_MainID].nowpos.y + G_ChrBall[_MainID].GetOffsetPos().y, G_Ring.ChrList[_MainID].nowpos.z);
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((float _t) => {
            _fireobj.transform.localPosition = NORVIRIX.Fade.Lerp(posst, posed, _t, NORVIRIX.Easing.Linear);
        }, 0.5f));
        _fireobj.transform.localPosition = posed;
        // The partner's jump home is started but not awaited; it plays alongside Main's drop.
        G_ChrBall[_TagID].SetCommonJump(G_Ring.ChrList[_TagID].nowpos, _tagStartpos, 160, 4);

        RingCamera.ZoomInFree(G_Ring.ChrList[G_SklHitID].nowpos.x, G_Ring.ChrList[G_SklHitID].nowpos.y, 0.25f);
        yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.3f);
        G_ChrBall[_MainID].SetOffsetMove(new Vector2(0, 1000), new Vector2(0, 0), 4);
        StartCoroutine(G_ChrBall[_MainID].ShadowScaleIn(0.1f, 0, 0, 0, NORVIRIX.Easing.Linear));

        // While Main falls, the fire effect is re-pinned to Main's offset position every step.
        while (G_ChrBall[_MainID].GetConf() != ChrBall.CONF_STS.CONF_READY) {
            _fireobj.transform.localPosition = new Vector3(G_Ring.ChrList[_MainID].nowpos.x, G_Ring.ChrList[_MainID].nowpos.y + G_ChrBall[_MainID].GetOffsetPos().y, G_Ring.ChrList[_MainID].nowpos.z);
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        // At impact the bound effect, a crack lasting 5.0, and a hit stop are triggered. Main is
        // snapped to the target again, and the fire effect is destroyed.
        G_BoundEffect.SetBoundEx(40, 0.5f);
        GimicManager.Instance.SetGimicPrefab(G_Ring.ChrList[G_SklHitID].nowpos.x, G_Ring.ChrList[G_SklHitID].nowpos.y, GimicManager.GIMIC_OBJ_ID.CRACK, 5.0f);
        HitStop.Instance.SetHitStop(_MainID);
        SetCharaPosi(_MainID, G_Ring.ChrList[G_SklHitID].nowpos);
        charaDispUpdate();
        Destroy(_fireobj); _fireobj = null;

        if (ChkMyClientEnemy(_MainID)) {
            G_ChrLife[_MainID].SetGuageDispON();
            G_ChrLife[_TagID].SetGuageDispON();
        }

        G_ChrBall[_MainID].ChgChrIdleON();
        G_ChrBall[_TagID].ChgChrIdleON();
        G_ChrBall[_MainID].SetOffsetRotZ(0f);
        G_ChrBall[_TagID].SetOffsetRotZ(0f);

        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_28);
    }

    //----------------------------------------------------
    // レインテイルスキル
    // ダメージ
    //----------------------------------------------------
    private IEnumerator _RainTailDamage(int _MainID, int _TagID, Action<int> callback) {
        // Damage follows the same pipeline as TPAD, with a 0.1-second pause before
        // ACTUAL_SP_UpdateDmage, but here the full amount is shown.
        int alldmg = 0;
        SetCharaPat(G_SklHitID, NIKU_ENUMS.DISPPAT.DMAGE);
        bool weakchk = ChkHitWeak(G_SklHitID, G_Ring.G_PhaseID);
        int skldmg = GetSkillDamageWeakCheck(G_SklHitID, weakchk);
        yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.1f);

        alldmg = (int)ACTUAL_SP_UpdateDmage(G_SklHitID, G_Ring.G_PhaseID, skldmg);


        _StartSkillOnomatopoeia(_TagID, 30f, 50f);
        _SetSkillHitEffect(_MainID, G_SklHitID, G_Ring.ChrList[G_SklHitID].nowpos, 0.25f, false, weakchk, G_Ring.ChrList[_MainID]);
        SetHitDmagePos(G_SklHitID, G_Ring.G_PhaseID, alldmg);
        for (int ii = 0; ii < 20; ii++) {
            G_Ring.ChrList[ii].setMoveSpd(0);
        }

        // The target returns to its wait pose only if its dead-effect flag is not set.
        if (!G_ChrBall[G_SklHitID].G_DeadEffectFlg) {
            SetCharaPat(G_SklHitID, NIKU_ENUMS.DISPPAT.WAIT);
        }

        yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.5f);
        // The total is reported only after a further 0.5-second pause.
        callback(alldmg);
    }
}
