/*
 * Plays the battle-screen presentation for three skills as coroutines on the battle sequence: a
 * stand-phase jump step with its cleanup, a flying-head skill that hits every target it passes,
 * and a rush, kick, rope and bite combo against a single target. Each skill builds an info object
 * from G_SklUseID and G_SklHitID and runs a setup that stops idle motion, fire and gauges. It then
 * chains stages with yield return StartCoroutine, so each stage ends before the next begins.
 * Return movement or landing runs alongside the damage display and is joined before the exit. The
 * exit restores display state and sets the phase to TURNEND. G_Ring.ChrList and G_ChrBall are
 * indexed in parallel by character id, and HitManager and the info object's totalDamage carry hit
 * state between stages.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Xml.Serialization;
using System.Linq;
using System.Collections.Generic;

using NORVIRIX;
using Beltelio;

//####################################################################
public partial class SeqBattle : UIBase { // スキル演出UI処理----------------

    //=======================================================================
    // アバランシェ・DA投げスキル(立ち状態)
    IEnumerator _AvalancheDoubleArmSuplex_Stand(AvalancheDoubleArmSuplexInfo execInfo) {
		// 1フレーム待ち
		yield return YieldInstructionCache.WaitForFixedUpdate;

        // 攻撃側が後ろに下がる
        float xMultiplier = ((execInfo.NearestPost.x > 0) ? 1f : -1f);
        // The target lies two body sizes from the attacker along x, on the side given by
        // NearestPost's sign. For example, NearestPost.x = 50, atkPos.x = 0 and atkSize = 40 give
        // xMultiplier 1 and a target x of 80. NearestPost.x of exactly 0 counts as the negative
        // side.
        Vector3 targetPos = execInfo.atkPos + Vector3.right * xMultiplier * execInfo.atkSize * 2;
        // The raw target is clamped against the ring using the same direction, the attacker's
        // start point and a negative attacker size, and the clamped point replaces it.
        targetPos = NikuMath.ClampPositionAroundRing(targetPos, Vector3.right * xMultiplier, execInfo.atkPos, -execInfo.atkSize);
        // オフセットジャンプ&回転処理
        execInfo.atkBall.SetCommonJumpTurnTo(targetPos, 100f, 3f, 0f, 1);
        // The coroutine ends only once the ball reports ready, so a caller that yields on it waits
        // for the whole jump and turn.
        yield return execInfo.atkBall.WaitForConfReady();
		// 終了
		yield break;
	}

	// アバランシェ・DA投げスキル 掃除
	void _AvalancheDoubleArmSuplex_CleanUp(AvalancheDoubleArmSuplexInfo execInfo) {
		// 内部情報をクリア
		execInfo.CleanExecutionInfo();
		//-----------
		// 被スキル側処理終了
		execInfo.hitIdDict.ForEach(_kv => {
			// Item1 of each tuple value is the hit character's status, and the key is the
			// character id passed to the effect jump below.
			ChrStatus _rcvStatus = _kv.Value.Item1;
            // Dead characters keep their current display. The return leaves only this lambda call,
            // and the ForEach moves on to the next entry.
            if (_rcvStatus.isEnemyAlive == false) {
                return;
            }
			// 上げていた回転を戻す
			_rcvStatus.chrBall.SetOffsetRotZ(0);
			// 通常のパターンに戻す
			_rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
			// キャラの動きをアニメ依存に戻す
			_rcvStatus.chrBall.ChgChrIdleON();
			// 炎表示(基本)
			_rcvStatus.chrBall.DispBackFire(true);
			_rcvStatus.chrBall._DispBossFire(true);
			// キャラクタの影ON
			_rcvStatus.chrBall.SetShadowON();
			// 体力バー表示(ユーザー状態による)
            _rcvStatus.ShowLifeGaugeIfMyClientEnemy();
			// スキル等の遷移演出表示
			_DispSpChrEffectJump(true, _kv.Key);
		});
		//----------
		execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
		// The attacker is restored in the same way as the receivers, but without an alive check
		// and without turning its shadow back on.
		execInfo.atkBall.SetOffsetRotZ(0);
		_DispSpChrEffectJump(true, execInfo.atkId);
		execInfo.atkStatus.ShowLifeGaugeIfMyClientEnemy();
		execInfo.atkBall.DispBackFire(true);
		execInfo.atkBall._DispBossFire(true);
		// キャラの動きをアニメ依存に戻す
		execInfo.atkBall.ChgChrIdleON();
	}
    //=======================================================================
    // フェイロン・カースヘッド
    //=======================================================================
    // スキル開始時の摸擬デモ演出(主にBGM&パルボギル演出用)
    public void PhaseSP_PharaohCurseHead_Start() {
        // The public entry only forwards to the private starter, which sets the phase and launches
        // the sequence.
        _PhaseSP_PharaohCurseHead_Start();
    }

    // 文様スキル開始時の矢印演出
    public void PharaohCurseHeadSkillArrow(bool _firstFlag) {
        // The arrow update receives the caller's first-call flag unchanged.
        _UpdateTagergetArrow(_firstFlag);
    }

    //--------------------------------
    // ファラオカースヘッドメイン処理
    //--------PRIVATE--------
    void _PhaseSP_PharaohCurseHead_Start() {

        // The phase is set to wait before the sequence starts. Only the coroutine's end, or its
        // failed-setup branch, moves it on to TURNEND.
        SetPhaseSts(PHASE_STS.SKLEXECWAIT);
        // The info object takes the skill user and hit ids as they stand when this runs.
        PharaohCurseHeadInfo _sklInfo = new PharaohCurseHeadInfo(G_SklUseID, G_SklHitID);
        // The skill starts in one-versus-all mode, because the flying head can hit any target it
        // touches.
        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VSALL, true);
        //-------一連の流れーーーーー
        // セットアップ
        // 攻撃
        // 片付け
        StartCoroutine(_PhaseSP_PharaohCurseHead(_sklInfo));
    }

    //--------------------------------
    // ファラオカースヘッドメイン処理(1)
    //--------PRIVATE--------
    IEnumerator _PhaseSP_PharaohCurseHead(PharaohCurseHeadInfo _sklInfo) {

        // The sequence waits one fixed update before touching setup.
        yield return YieldInstructionCache.WaitForFixedUpdate;

        //------------------------------
        // 各スキルごとの小道具をセットアップする

        if (PharaohCurseHeadSetUp(_sklInfo) == false) {
            // A failed setup still runs the normal exit and sets TURNEND, so the turn ends instead
            // of waiting forever in SKLEXECWAIT.
            PharaohCurseHeadExit(_sklInfo);
            SetPhaseSts(PHASE_STS.TURNEND);
            yield break;
        }
        //------------------------------

        yield return StartCoroutine(PharaohCurseHeadFlyingHead(_sklInfo));

        //------------------------------

        yield return StartCoroutine(PharaohCurseHeadFlyingMove(_sklInfo));
        //--
        // アタッカーのみ中心に戻る動きだけマルチスレッドにして
        // メインはダメージ演出に入るようにする
        var returnCo = StartCoroutine(PharaohCurseHeadReturnMove(_sklInfo));
        //--
        yield return StartCoroutine(spMobAnaStart(_sklInfo.totalDamage));

        // The return movement was started before the damage display, and this joins it, so the
        // exit runs only after both have finished.
        yield return returnCo;
        //------------------------------
        // 後片付け
        PharaohCurseHeadExit(_sklInfo);
        //------------------------------
        SetPhaseSts(PHASE_STS.TURNEND);
    }


    //--------------------------------
    // ファラオカースヘッドのセットアップ
    bool PharaohCurseHeadSetUp(PharaohCurseHeadInfo _sklInfo) {

        // パターンを戻して置く
        _sklInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
        // The attacker's tilt is reset so the head effect starts from an upright body.
        _sklInfo.atkBall.SetOffsetRotZ(0f);

        // 文様スキルのエフェクトを使うため、アタッカー側のキャラ表示を残る
        _DispSpChrEffectJump(false, _sklInfo.atkId);
        // The receiver uses the default-character-id variant, while the attacker uses the jump
        // variant above.
        _DispSpChrEffectDefaultChrId(false, _sklInfo.rcvId);

        // 炎/影などOFFにする
        PharaohCurseHeadAllEffectsOnOff(false, _sklInfo.atkId, _sklInfo.rcvId);

        // 頭のエフェクトを設定(パラオプレハブに存在のエフェクトを使う)
        _sklInfo.HeadEffect = new SpSkillEffect<GameObject>(_sklInfo.atkBall.G_TransChrBase.gameObject, SpSkillEffectPrefabType.Main);
        // The head animation is searched for among the effect object's children.
        if (_sklInfo.HeadEffect != null) {
            // パラオプレハブの頭のアニメーションを使う
            _sklInfo.HeadEffectAnimation = _sklInfo.HeadEffect.transform.GetComponentInChildren<UISpriteAnimation>();
            // Without the sprite animation the skill cannot play. The false result makes the
            // caller exit and end the turn.
            if (_sklInfo.HeadEffectAnimation == null) {
                // パラオプレハブに存在のエフェクトが無ければ、スキルの使用を取り再び通常攻撃に戻す
                return false;
            }

            // オートスタートOFF
            _sklInfo.HeadEffectAnimation.enabled = false;
            // Disabling and resetting the animation here keeps it still until FlyingHead enables
            // it from its first frame.
            _sklInfo.HeadEffectAnimation.Reset();
        }

        return true;
    }

    //--------------------------------
    // ファラオカースヘッドの片付け
    void PharaohCurseHeadExit(PharaohCurseHeadInfo _sklInfo) {

        // 頭のエフェクトを削除
        _sklInfo.HeadEffect.SafeDestroy();

        // アタッカーのキャラ表示を元通り
        // アタッカーのみハイジャンプを見せたいので、被スキル対象状態の直接に戻す
        _DispSpChrEffectJump(true, _sklInfo.atkId);
        // 被スキル対象を元通り
        _DispSpChrEffectDefaultChrId(true, _sklInfo.rcvId);

        // 影など元に戻すには？
        PharaohCurseHeadAllEffectsOnOff(true, _sklInfo.atkId);
        // The attacker's effects are always restored, but the receiver's pattern and effects are
        // restored only if it survived.
        if (isChrAlive(_sklInfo.rcvId)) {
            _sklInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);

            // Passing only the receiver id restores its idle motion and fire.
            PharaohCurseHeadAllEffectsOnOff(true, _sklInfo.rcvId);
        }

        // ヒットしておいたキャラもパターンを変えます
        foreach (int _id in _sklInfo.HitCharaIDList) {
            // Only secondary targets that survived are set back to WAIT. Their ids were collected
            // by the hit check.
            if (isChrAlive(_id)) {
                G_Ring.ChrList[_id].SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
            }
        }
    }

    //--------------------------------
    // ファラオカースヘッドの影など元に戻すには
    void PharaohCurseHeadAllEffectsOnOff(bool _b, params int[] _ids) {

        // The params array lets callers pass one or several ids. Each id indexes both ChrList and
        // G_ChrBall.
        foreach (int id in _ids) {
            ChrStatus _status = G_Ring.ChrList[id];
            ChrBall _ball = G_ChrBall[id];

            // True restores animation-driven idle motion and fire. False freezes them so position
            // offsets can be applied without the idle animation interfering.
            if (_b) {
                // キャラクタの動きをアニメに依存するように戻す
                _ball.ChgChrIdleON();
                // 炎を戻す
                _ball.BackFireReStart();
            } else {
                // キャラクタの動きをSetOffsetPosすると再生停止になるまで変更しない
                _ball.ChgChrIdleOFF();
                // 炎を止めておく
                _ball.BackFireStop();
            }
        }
    }

    //--------------------------------
    // ファラオカースヘッドを飛ぶ摸擬演出
    IEnumerator PharaohCurseHeadFlyingHead(PharaohCurseHeadInfo _sklInfo) {

        yield return YieldInstructionCache.WaitForFixedUpdate;

        // 頭を変わり
        _sklInfo.atkBall.SetCharaDispOFF();
        // The attacker's body is hidden and the head effect is shown in its place. The animation
        // is reset again so it restarts cleanly.
        _sklInfo.HeadEffect.SetActive(true);
        _sklInfo.HeadEffectAnimation.Reset();
        _sklInfo.HeadEffectAnimation.enabled = true;

        // 頭を隠れる
        Vector3 edPos = Vector3.up * (_sklInfo.atkSize * 0.8f);
        // Over 0.3 s the head rises linearly from its local origin to 0.8 body sizes up. With
        // atkSize 50 that is 40 units.
        yield return StartCoroutine(Fade.FloatFade(_t => {
            _sklInfo.HeadEffect.localPosition = NikuEase.Lerp(Vector2.zero, edPos, _t, NikuEase.EASING.Linear);
        }, 0.3f));

        // 頭を出す
        Vector3 stPos = _sklInfo.HeadEffect.localPosition;
        // The bob range starts wherever the rise ended and extends FA_SHOT_OFSY further up.
        edPos = stPos + Vector3.up * FA_SHOT_OFSY;
        int flycount = 0;
        // Two wave passes of 0.35 s each take 0.7 s before the head starts flying.
        while (flycount < 2) {
            yield return StartCoroutine(Fade.FloatFade(_t => {
                _sklInfo.HeadEffect.localPosition = NikuEase.LerpWave(stPos, edPos, _t, NikuEase.EASINGWAVE.LinearWave, 1f);
            }, 0.35f));
            ++flycount;
        }
    }
    //--------------------------------
    // ファラオカースヘッドを飛ぶの摸擬メイン
    IEnumerator PharaohCurseHeadFlyingMove(PharaohCurseHeadInfo _sklInfo) {
        // 1フレーム待ち
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // The initial step is 60 units per fixed update toward the receiver.
        Vector3 moveVector = (_sklInfo.rcvPos - _sklInfo.atkPos).normalized * 60f;
        Vector3 rcvPos = _sklInfo.rcvPos;
        // The turn angle is drawn at random from GetRandFLogic(30, 5) and is redrawn only when
        // nextAngleSetFlg allows.
        float NextRotAngle = (float)NikuMath.GetRandFLogic(30f, 5f);
        bool nextAngleSetFlg = true;
        bool isMoving = true;
        // The camera zoom runs in parallel with the movement and is joined at the end.
        Coroutine cameraCo = StartCoroutine(RingCamera.Instance.zoomInChrCoroutine(_sklInfo.rcvId, _sklInfo.atkId, 0.25f));
        float moveTime = 0f;
        // The loop stops after five contacts with the main target or after 30 seconds of summed
        // fixedDeltaTime, whichever comes first. At a 0.02 s step, 30 seconds is 1500 iterations.
        while (isMoving == true && moveTime < 30f) {
            // The bearing is measured from atkPos to the receiver position captured before the
            // loop, not to the receiver's live position.
            float startAngle = (rcvPos - _sklInfo.atkPos).GetAngle();
            float angleDiff = moveVector.GetAngle() - startAngle;
            // The heading difference is wrapped by RoundAnglePLMI180 and taken as an absolute
            // value before it is compared with the turn threshold.
            angleDiff = Mathf.Abs(FWMath.RoundAnglePLMI180(angleDiff));
            float dist = (rcvPos - _sklInfo.atkPos).magnitude;
            // When the heading strays by at least the threshold and the distance is over 250, the
            // vector is rotated by NextRotAngle and rescaled to PB_1ST_JUMP_HEIGHT. Within 250
            // units the heading is kept unchanged.
            if (angleDiff >= NextRotAngle) {
                if (dist > 250f) {
                    // A new random angle is drawn only after the heading has come back within
                    // tolerance, which clears the flag. Each turn sequence therefore keeps a
                    // single angle.
                    if (!nextAngleSetFlg) {
                        NextRotAngle = (float)NikuMath.GetRandFLogic(30f, 5f);
                        nextAngleSetFlg = true;
                    }
                    moveVector = Vector3Extensions.GetZRotated(moveVector, NextRotAngle);
                    moveVector = moveVector.normalized * PB_1ST_JUMP_HEIGHT;
                }
            } else {
                nextAngleSetFlg = false;
                // Once back on course, a step of 55 or less is reset to a 60-unit step aimed again
                // at the receiver.
                if (moveVector.magnitude <= 55f) {
                    moveVector = (_sklInfo.rcvPos - _sklInfo.atkPos).normalized * 60f;
                }
            }
            _sklInfo.atkStatus.setMoveDir(moveVector.GetAngle());
            // The full step is added to the attacker's position each fixed update.
            _sklInfo.atkStatus.nowpos += moveVector;
            // 移動したらキャラにヒット処理
            PharaohCurseHeadHitCheck(_sklInfo);
            // 待ち合い時間制御
            // 被スキル対象にヒットしたらリターン
            if (_sklInfo.TargetHitCount >= 5) {
                isMoving = false;
            }
            // Only fixedDeltaTime is added per iteration, matching the fixed-update yield.
            moveTime += Time.fixedDeltaTime;
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        // 手前かバトルオブジェクト復帰時以外、高速で移動中
        while (moveVector.magnitude > 0f) {
            _sklInfo.atkStatus.nowpos += moveVector;
            moveVector = moveVector.normalized * Mathf.Max((moveVector.magnitude - 2f), 0f);
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }
        // The zoom coroutine is joined so the return stage does not overlap it.
        yield return cameraCo;
    }

    //--------------------------------
    // ファラオカースヘッドの飛ぶ演出ヒットチェック
    void PharaohCurseHeadHitCheck(PharaohCurseHeadInfo _sklInfo) {

        // The hit radius is 0.8 of the attacker's size, the same factor used for the head's rise.
        float atkSize = _sklInfo.atkSize * 0.8f;
        // A fixed 20 slots of ChrList are scanned. Slots failing isTargetChr are skipped.
        for (int i = 0; i < 20; i++) {
            var rcvStatus = G_Ring.ChrList[i];
            if (!rcvStatus.isTargetChr()) {
                continue;
            }
            // The distance is measured in 2D from the target to the head's world point, atkPos
            // plus the head's local offset.
            double distance = Vector2.Distance(rcvStatus.nowpos, _sklInfo.atkPos + _sklInfo.HeadEffect.localPosition);
            //--- あたり判定
            if (distance <= (rcvStatus.sizeH + atkSize)) {
                // While a recorded hit stays in contact, it is skipped. Leaving contact clears the
                // record in the else branch, so each separate pass through a target counts once.
                if (HitManager.chkHit(_sklInfo.atkId, i)) {
                    continue;
                }

                // 被スキル者にダメージ判定入れる
                if (i == _sklInfo.rcvId) {
                    // Only contacts with the main receiver advance TargetHitCount. Reaching five
                    // stops the movement loop.
                    _sklInfo.TargetHitCount++;
                }

                // 属性判定(あたり判定と兼ねる)
                bool hitWeak = ChkHitWeak(i, _sklInfo.atkId, (int)atkSize, true, false, false);
                // ダメージ計算
                int dmg = GetSkillDamageWeakCheck(i, hitWeak);
                // ヒット情報を一時的に保存
                HitManager.setHit(_sklInfo.atkId, i, _sklInfo.atkPos);

                // 被スキル者に最後はまとめて入れるので、先にカウントしておく
                int before = 0;
                // On the fifth contact with the main receiver, final LAST damage is applied, and
                // every collected secondary id is finalized with zero damage. The displayed amount
                // is only the increase. For example, before = 300 and a result of 420 show and add
                // 120.
                if (i == _sklInfo.rcvId && _sklInfo.TargetHitCount >= 5) {
                    before = _sklInfo.rcvStatus.getSklDmage();
                    dmg = (int)ACTUAL_SP_UpdateDamageWithAddStatus(i, _sklInfo.atkId, dmg, -1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
                    // 他のキャラは固定で 5 HITカウントで入れる
                    foreach (int id in _sklInfo.HitCharaIDList) {
                        ACTUAL_SP_UpdateDamageWithAddStatus(id, _sklInfo.atkId, 0, 0, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
                    }
                } else {
                    // Other contacts go through the backup damage update with the skill's hit
                    // count. Secondary ids are recorded once, excluding the main receiver, for the
                    // final pass and for cleanup.
                    dmg = (int)BKUP_SP_UpdateDmage(i, _sklInfo.atkId, dmg, (int)_GetSkillHitNum(), NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
                    if (!_sklInfo.HitCharaIDList.Contains(i) && i != _sklInfo.rcvId) {
                        _sklInfo.HitCharaIDList.Add(i);
                    }
                }

                // DMG表示のぽぽぽーん
                SetCharaPat(i, NIKU_ENUMS.DISPPAT.DMAGE);
                // 当たりエフェクト
                Vector2 hitPos = new Vector2((rcvStatus.nowpos.x + _sklInfo.atkPos.x + _sklInfo.HeadEffect.localPosition.x) / 2f,
                                               (rcvStatus.nowpos.y + _sklInfo.atkPos.y + _sklInfo.HeadEffect.localPosition.y) / 2f);
                // The hit effect appears halfway between the target and the head's world point.
                _SetSkillHitEffect(_sklInfo.atkId, i, hitPos, 0.25f, true, hitWeak, _sklInfo.atkStatus);
                if (i == _sklInfo.rcvId) {
                    // 擬音(打撃)表示
                    _StartSkillOnomatopoeia(_sklInfo.atkId, 100f, 70f, true);
                }
                // ダメージ表示
                SetHitDmagePos(i, -1, (dmg - before), true, false, true);
                // キャラ後ろに下がる
                rcvStatus.chrBall.SetKnockBack();
                // 総ダメージ計算
                _sklInfo.totalDamage += (dmg - before);

                Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_29, 1.0f);
            } else {
                // Clearing the record when a target is out of contact allows the next pass over it
                // to score again.
                HitManager.clrHit(_sklInfo.atkId, i);
            }
        }
    }

    //--------------------------------
    // ファラオカースヘッドの飛ぶ演出リターン
    IEnumerator PharaohCurseHeadReturnMove(PharaohCurseHeadInfo _sklInfo) {
        // 1フレーム待ち
        yield return YieldInstructionCache.WaitForFixedUpdate;
        //--
        Coroutine cameraCo = StartCoroutine(RingCamera.Instance.zoomOutCoroutine(0.4f));
        // The return starts from the attacker's current position.
        Vector3 stPos = _sklInfo.atkPos;
        // スキル前の座標に移動させる
        yield return StartCoroutine(Fade.FloatFade(_t => {
            // The attacker slides back to atkInitialPos over 0.4 s while the camera zooms out in
            // parallel.
            _sklInfo.atkStatus.setNowPos(NikuEase.Lerp(stPos, _sklInfo.atkInitialPos, _t, NikuEase.EASING.Linear));
        }, 0.4f));

        // 頭も戻す
        Vector3 stHeadPos = _sklInfo.HeadEffect.localPosition;
        yield return StartCoroutine(Fade.FloatFade(_t => {
            // The head returns to its local origin before the closing bob.
            _sklInfo.HeadEffect.localPosition = NikuEase.Lerp(stHeadPos, Vector3.zero, _t, NikuEase.EASING.Linear);
        }, 0.3f));


        // 頭を出す
        Vector3 edPos = Vector3.up * FA_SHOT_OFSY;
        int flycount = 0;
        while (flycount < 2) {
            yield return StartCoroutine(Fade.FloatFade(_t => {
                // The closing bob starts from the origin rather than from a raised point, as in
                // FlyingHead.
                _sklInfo.HeadEffect.localPosition = NikuEase.LerpWave(Vector2.zero, edPos, _t, NikuEase.EASINGWAVE.LinearWave, 1f);
            }, 0.35f));
            ++flycount;
        }
        // The head is hidden before the body is shown again, so the two never appear together.
        _sklInfo.HeadEffect.SetActive(false);

        // アタッカー側の表示を戻す
        _sklInfo.atkBall.SetCharaDispON();
        yield return cameraCo;
    }
    //=======================================================================
    // ドギャーン・ザ・クラッシュ！(ザ・カスタード対策)
    //=======================================================================
    //--------------------------------
    // スキル開始時の摸擬デモ演出(主にBGM&パルボギル演出用)
    public void PhaseSP_DogEarCrash() {

        // No phase is set here. The TURNEND status comes from DogEarCrashExit at the end of the
        // sequence.
        StartCoroutine(DogEarCrashMain());
    }

    //--------------------------------
    // ドギャーン・ザ・クラッシュ！メインシーケンス
    IEnumerator DogEarCrashMain() {

        // 1フレーム待ち
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // The info object is built only after one fixed-update wait, from the current use and hit
        // ids.
        DogEarCrashInfo sklInfo = new DogEarCrashInfo(G_SklUseID, G_SklHitID);

        // セットアップ
        if (DogEarCrashSetup(sklInfo) == false) {
            // A failed setup still runs the exit, which sets TURNEND.
            yield return StartCoroutine(DogEarCrashExit(sklInfo));
            yield break;
        }

        //--
        yield return StartCoroutine(RingCamera.Instance.zoomInChrCoroutine(sklInfo.rcvId, sklInfo.atkId, 0.25f));

        // The stages run strictly in order: rush, kick, rope push, cut-in, then bite.
        yield return StartCoroutine(DogEarCrashRush(sklInfo));
        yield return StartCoroutine(DogEarCrashKick(sklInfo));
        yield return StartCoroutine(DogEarCrashRopeMove(sklInfo));
        // 吠えの時、カットインを出す
        yield return StartCoroutine(StartToEndCutinCo(null, null, null));
        yield return StartCoroutine(DogEarCrashBite(sklInfo));

        // A 1 s pause separates the bite from the landing and damage display.
        yield return this.WaitForFixedSeconds(1.0f);
        // 後片付け
        // 自キャラを場外に持って落下モーションは時間に影響がない
        var landingStatus = StartCoroutine(DogEarCrashLanding(sklInfo));
        // ダメージ表示
        yield return StartCoroutine(spMobAnaStart(sklInfo.totalDamage));
        // カメラ復帰
        yield return StartCoroutine(RingCamera.Instance.zoomOutCoroutine(0.25f));

        // The landing started earlier is joined after the damage display and zoom-out, before
        // cleanup.
        yield return landingStatus;

        yield return StartCoroutine(DogEarCrashExit(sklInfo));
    }


    //--------------------------------
    // ドギャーン・ザ・クラッシュ！セットアップ
    bool DogEarCrashSetup(DogEarCrashInfo _sklInfo) {

        // エフェクトをバトルボジェクトに貼る
        _sklInfo.effectObject = new SpSkillEffect<DogEarCrashEffect>(BulletManager.Instance.gameObject, SpSkillEffectPrefabType.Main);
        // Setup fails when the effect prefab has no DogEarCrashEffect script. StartSP is not
        // reached in that case.
        if (_sklInfo.effectObject.script == null) {
            return false;
        }

        // エフェクトのセットアップ
        _sklInfo.effectObject.script.SetupEffect(_sklInfo.isLeftStand, _sklInfo.atkStatus.chrScale, (Vector3)_sklInfo.atkPos);
        // The skill starts in one-versus-one mode, because only the main receiver takes hits.
        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VS1);

        // 咬みつきはダメージもあるので、ダメージ計算しておく
        _sklInfo.firstDamage = _sklInfo.rcvStatus.getSklDmage();
        // The weakness check and hit damage are computed once and reused for every hit in the
        // rush, kick and bite.
        _sklInfo.hitWeak = ChkHitWeak(_sklInfo.rcvId, _sklInfo.atkId, -1, true, false, false);
        _sklInfo.hitDamage = GetSkillDamageWeakCheck(_sklInfo.rcvId, _sklInfo.hitWeak);

        // うごく状態フラグをセット状態にする
        _sklInfo.atkStatus.setStatusFlag(0x10000000UL);

        // 体力ゲージをOFF
        _sklInfo.atkLife.DispDamageAnime(false);
        // Both characters' damage animations are turned off before the staged hits begin.
        _sklInfo.rcvLife.DispDamageAnime(false);

        //--
        // アタッカーのみハイジャンプを見せたいので、被スキル対象状態の直接に戻す
        _DispSpChrEffectJump(false, _sklInfo.atkId, _sklInfo.rcvId);
        // 各スキルキャラは表示
        DogEarCrashChange(false, _sklInfo.atkId, _sklInfo.rcvId);

        // Setup succeeds only once the effect, damage values and display changes are all in place.
        return true;
    }

    // ドギャーン・ザ・クラッシュ！お片付け
    IEnumerator DogEarCrashExit(DogEarCrashInfo _sklInfo) {

        // 1フレーム待ち
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // エフェクトを削除
        _sklInfo.effectObject.SafeDestroy();
        // 移動中フラグを解除
        _sklInfo.atkStatus.clrStatusFlag(0x10000000UL);

        // アタッカーのみハイジャンプを見せたいので、被スキル対象状態の直接に戻す
        _DispSpChrEffectJump(true, _sklInfo.atkId, _sklInfo.rcvId);
        // 各スキルキャラは表示
        DogEarCrashChange(true, _sklInfo.atkId);
        // The receiver's tilt, pattern and effects are restored only if it survived. The
        // attacker's are restored unconditionally.
        if (isChrAlive(_sklInfo.rcvId)) {
            _sklInfo.rcvBall.SetOffsetRotZ(0f);
            _sklInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
            DogEarCrashChange(true, _sklInfo.rcvId);
        }

        // The turn ends here whether setup failed or the full sequence ran.
        SetPhaseSts(PHASE_STS.TURNEND);
    }

    // ドギャーン・ザ・クラッシュ！に使う共通処理
    void DogEarCrashChange(bool _b, params int[] _ids) {
        // Each id indexes both ChrList and G_ChrBall. Boss fire follows the same on or off flag as
        // the rest.
        foreach (int id in _ids) {
            ChrStatus _status = G_Ring.ChrList[id];
            ChrBall _ball = G_ChrBall[id];

            // True restores the gauge, idle motion and fire. False hides the gauge and freezes
            // motion and fire.
            if (_b) {
                // 体力バー表示(ユーザー状態による)
                _status.ShowLifeGaugeIfMyClientEnemy();
                // 常に揺れるように戻す
                _ball.ChgChrIdleON();
                // 炎を使う状態であれば戻す
                _ball.BackFireReStart();
            } else {
                // 体力バー非表示
                _status.HideLifeGaugeIfMyClientEnemy();
                // 動き制御
                _ball.ChgChrIdleOFF();
                // 炎を止める
                _ball.BackFireStop();
            }
            // ボス演出の炎消去
            _ball._DispBossFire(_b);
        }
    }

    //--------------------------------
    // ドギャーン・ザ・クラッシュ！前段階：突撃の演出
    IEnumerator DogEarCrashRush(DogEarCrashInfo _sklInfo) {

        // 1フレーム待ち
        yield return YieldInstructionCache.WaitForFixedUpdate;
        //--
        var startPos = _sklInfo.atkPos;
        // The rush ends one unit below the receiver and standLength to its side. For example,
        // isLeftStand, standLength 80 and rcvPos (100, 0) give (20, -1).
        var endPos = _sklInfo.rcvPos + Vector3.down + ((_sklInfo.isLeftStand) ? Vector3.left : Vector3.right) * _sklInfo.standLength;
        // The receiver tilts toward 30 degrees or KUMO_ROT_MOVERT2Z depending on the stand side.
        // The rope stage reads the same value to undo the tilt.
        var endAngle = (_sklInfo.isLeftStand) ? 30f : KUMO_ROT_MOVERT2Z;

        // 攻撃側を被攻撃側の付近に移動（回転もする）
        yield return StartCoroutine(Fade.FloatFade(_t => {
            // Over 0.3 s the attacker slides in linearly while the receiver tilts.
            _sklInfo.atkStatus.setNowPos(NikuEase.Lerp(startPos, endPos, _t, NikuEase.EASING.Linear));
            _sklInfo.rcvBall.SetOffsetRotZ(NikuEase.Lerp(0f, endAngle, _t, NikuEase.EASING.Linear));
        }, 0.3f));

        // リアインパクト演出
        yield return StartCoroutine(_sklInfo.rcvBall.WaitKnockBack());
        // The damage pattern is set only after the knock-back wait has finished.
        _sklInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
        _sklInfo.rcvBall.ChgChrIdleOFF();

        // エフェクト再生
        _sklInfo.effectObject.SetActive(true);
        _sklInfo.effectObject.script.SetPositoin = _sklInfo.atkPos;
        // The Nee animation runs in parallel with the hit loop and is joined after the fourth hit.
        Coroutine neeRushStatus = StartCoroutine(_sklInfo.effectObject.script.AnimationPaly(DogEarCrashEffect.AnimeCommand.Nee));

        // 被攻撃側をチリチリさせる
        _sklInfo.rcvBall.SetCharaVibe(0.5f);
        // One damage update with a hit count of 4 covers the four hit effects that follow.
        BKUP_SP_UpdateDmage(_sklInfo.rcvId, _sklInfo.atkId, _sklInfo.hitDamage, 4, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        // 揺らす
		G_BoundEffect.SetBoundEx(20, 1.5f, false, 15, false);

        // Four hits spaced 0.125 s apart take 0.5 s.
        for (int ii = 0; ii < 4; ++ii) {
            // Each hit lands on a circle of radius standLength / 2 around the receiver, at a
            // random angle.
            Vector2 hitPos = (Vector2)_sklInfo.rcvPos + NikuMath.GetAng2Vect(_sklInfo.standLength / 2, (float)NikuMath.GetRandF(SD_ROT_RETURNJUMP, 0f));
            _SetSkillHitEffect(_sklInfo.atkId, _sklInfo.rcvId, hitPos, 0.25f, false, _sklInfo.hitWeak, _sklInfo.atkStatus, 0.5f);
            Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_25, 1.0f);
			yield return this.WaitForFixedSeconds(0.125f);
		}
		yield return neeRushStatus;
		// The vibration is cleared only after the Nee animation has finished.
		_sklInfo.rcvBall.ClrCharaVibe();
    }


    //--------------------------------
    // ドギャーン・ザ・クラッシュ！前段階。前蹴りをさせるキャラの演出
    IEnumerator DogEarCrashKick(DogEarCrashInfo _sklInfo) {

		// 待ち時間
		yield return this.WaitForFixedSeconds(0.1f);

        // Both legs of the kick use this captured start point.
        var basePos = _sklInfo.atkPos;
        //--
        var backPos = basePos + ((_sklInfo.isLeftStand) ? Vector3.left : Vector3.right) * _sklInfo.atkSize;
        // The attacker pulls back one body size over 0.15 s. It then returns over 0.1 s with the
        // kick animation, and the ball and effect follow it.
        yield return StartCoroutine(Fade.FloatFade(_t => {
            Vector3 tmpVec3 = NikuEase.Lerp(basePos, backPos, _t, NikuEase.EASING.Linear);
            _sklInfo.atkStatus.setNowPos(tmpVec3);
        }, 0.15f));

        Coroutine kickStatus = StartCoroutine(_sklInfo.effectObject.script.AnimationPaly(DogEarCrashEffect.AnimeCommand.Kick));
        yield return StartCoroutine(Fade.FloatFade(_t => {
            Vector3 tmpVec3 = NikuEase.Lerp(backPos, basePos, _t, NikuEase.EASING.Linear);
            _sklInfo.atkStatus.setNowPos(tmpVec3);
            // The ball position is set directly during the kick so the effect and body stay
            // aligned each frame.
            _sklInfo.atkBall.SetPos(tmpVec3);
            _sklInfo.effectObject.script.SetPositoin = tmpVec3;
        }, 0.1f));

        Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_29, 1.0f);

        // The kick applies a second damage update with the same hit count of 4.
        BKUP_SP_UpdateDmage(_sklInfo.rcvId, _sklInfo.atkId, _sklInfo.hitDamage, 4, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        _SetSkillHitEffect(_sklInfo.atkId, _sklInfo.rcvId, _sklInfo.rcvPos, 0.25f, false, _sklInfo.hitWeak, _sklInfo.atkStatus);
    }

    //--------------------------------
    // ドギャーン・ザ・クラッシュ！ロープを貫通させて飛ぶ演出
    IEnumerator DogEarCrashRopeMove(DogEarCrashInfo _sklInfo) {

        // 1フレーム待ち
        yield return YieldInstructionCache.WaitForFixedUpdate;

        //--
		StartCoroutine(RingCamera.Instance.zoomInFreeCoroutine(0, _sklInfo.rcvPos.y, 0.3f, true));

		var endAngle = (_sklInfo.isLeftStand) ? 30f : KUMO_ROT_MOVERT2Z;
		// The tilt unwinds over 0.075 s without being awaited, so it runs alongside the push.
		StartCoroutine(Fade.FloatFade(_t => {
			float tmpRot = NikuEase.Lerp(endAngle, 0f, _t, NikuEase.EASING.Linear);
			_sklInfo.rcvBall.SetOffsetRotZ(tmpRot);
		}, 0.075f));

        //--
        var basePos = _sklInfo.rcvPos;
        // 被攻撃側をロープから貫通させるくらい端に持って行く
        var ropePos = new Vector3(((_sklInfo.isLeftStand) ? 300f : -300f), basePos.y, basePos.z);
        // The receiver is pushed to x = 300 or -300 with an ease-out over 0.3 s, keeping its y and
        // z.
        yield return StartCoroutine(Fade.FloatFade(_t => {
            Vector3 tmpVec3 = NikuEase.Lerp(basePos, ropePos, _t, NikuEase.EASING.QuadOut);
            _sklInfo.rcvStatus.setNowPos(tmpVec3);
        }, 0.3f));

		// The camera shake fires at the peak of the push.
		G_BoundEffect.SetBoundEx(20, 0.1f, true, 15, false);

		yield return this.WaitForFixedSeconds(0.1f);
		StartCoroutine(RingCamera.Instance.zoomInFreeCoroutine(_sklInfo.atkPos.x, _sklInfo.rcvPos.y, 0.3f, true));
		// 攻撃側を貫通状態から戻す
        yield return StartCoroutine(Fade.FloatFade(_t => {
            // The receiver comes back to its start position with an ease-in, so it speeds up into
            // the return.
            Vector3 tmpVec3 = NikuEase.Lerp(ropePos, basePos, _t, NikuEase.EASING.QuadIn);
            _sklInfo.rcvStatus.setNowPos(tmpVec3);
        }, 0.3f));

        // The jump's preliminary motion finishes before the leap begins.
        yield return StartCoroutine(CommonOffsetJumpPreliminaryMove(_sklInfo.atkStatus));

        var startPos = _sklInfo.atkPos;
        var endPos = _sklInfo.rcvPos + Vector3.up;
        var jumpOffset = Vector2.up * _sklInfo.standLength;
        // Over 0.08 s the attacker moves to one unit above the receiver while a jump offset rises
        // to standLength.
        yield return StartCoroutine(Fade.FloatFade(_t => {
            _sklInfo.atkStatus.setNowPos(NikuEase.Lerp(startPos, endPos, _t, NikuEase.EASING.Linear));
            _sklInfo.atkBall.SetOffsetPos(NikuEase.Lerp(Vector2.zero, jumpOffset, _t, NikuEase.EASING.QuadOut));
        }, 0.08f));

    }

    //--------------------------------
    // ドギャーン・ザ・クラッシュ！噛み付きの演出
    IEnumerator DogEarCrashBite(DogEarCrashInfo _sklInfo) {

        // 1フレーム待ち
        yield return YieldInstructionCache.WaitForFixedUpdate;

        //--
        _sklInfo.effectObject.script.SetPositoin = _sklInfo.rcvPos;
        // The bite animation is placed on the receiver and is started without being awaited.
        Coroutine biteStatus = StartCoroutine(_sklInfo.effectObject.script.AnimationPaly(DogEarCrashEffect.AnimeCommand.Bite));

        // 狙われなし発生するディレイ
        yield return this.WaitForFixedSeconds(DEVIL_WAIT_TIME);
        // 被攻撃側にダメージヒットエフェクト
        _sklInfo.rcvBall.SetCharaVibe(0.5f);
        Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_33, 1.0f);
        // The first bite hit appears 1.5 body sizes above the receiver.
        _SetSkillHitEffect(_sklInfo.atkId, _sklInfo.rcvId, _sklInfo.rcvPos + Vector3.up * _sklInfo.atkSize * 1.5f, 0.25f, false, _sklInfo.hitWeak, _sklInfo.atkStatus, 0.5f);
        yield return this.WaitForFixedSeconds(KUMO_SPD_WAIT);

        // オフセットポジションの計算（手の前と帽子の先あたり）
        var efcOffsetLT = new Vector3(-_sklInfo.atkSize, _sklInfo.atkSize * 0.5f, 0);
        // Two more hits appear one body size to each side and half a body size up.
        _SetSkillHitEffect(_sklInfo.atkId, _sklInfo.rcvId, _sklInfo.rcvPos + efcOffsetLT, 0.25f, false, _sklInfo.hitWeak, _sklInfo.atkStatus, 0.5f);
        var efcOffsetRT = new Vector3(_sklInfo.atkSize, _sklInfo.atkSize * 0.5f, 0);
        _SetSkillHitEffect(_sklInfo.atkId, _sklInfo.rcvId, _sklInfo.rcvPos + efcOffsetRT, 0.25f, false, _sklInfo.hitWeak, _sklInfo.atkStatus, 0.5f);

        Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_29, 1.0f);
        // 擬音(打撃)表示
        _StartSkillOnomatopoeia(_sklInfo.atkId, 30f, 50f, false);
		// 揺らす
        G_BoundEffect.SetBoundEx(50, 0.3f, true, 15, false);
		// 被攻撃側のチリチリを戻す
		_sklInfo.rcvBall.ClrCharaVibe();
        // A 0.2 s pause separates the bite effects from the final damage.
        yield return this.WaitForFixedSeconds(0.2f);

        // Final damage is applied only after all bite effects and the shake have played.
        DogEarCrashLastDamage(_sklInfo);
    }
}
