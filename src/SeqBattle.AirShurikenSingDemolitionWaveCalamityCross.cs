/*
 * Runs several special-skill sequences of the battle phase as coroutines that step on fixed-update
 * waits. The shuriken skill first reserves, binds and parks a set of bullets in G_ASBulletIDList,
 * and the attack coroutine then fires them one by one from that list and sums the damage from
 * their hit checks. The wave skill picks its targets once at setup from a rank-based radius, plays
 * effects and shakes, deals distance-scaled damage and then restores idle state. The cross-smash
 * skill moves the user and records up to two struck foes in calamityCrossSmashHitIdList, then
 * gathers, drops and damages them. Each start method copies G_Ring.G_PhaseID into G_SklUseID, and
 * the sequences end by setting the phase status to TURNEND.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Niku.Models.Data;
using UnityEngine;


/// <summary>
/// 戦闘画面のBattleシーケンス
/// </summary>
public partial class SeqBattle : UIBase
{
    #region SPコンボ1ヒット「デスストネイルスライダー」
    /// <summary>
    /// スキルで投げる弾を作成する
    /// </summary>
    /// <param name="callback"></param>
    /// <returns></returns>
    IEnumerator _AS_CreateShuriken(Action<bool> callback)
    {
        // mysts supplies the user's scale and position, which are applied to every bullet once the
        // bullets are bound.
        ChrStatus mysts = G_Ring.ChrList[G_SklUseID];
        // The rank value is the bullet count. With 0, no bullet is created and the search loop is
        // skipped.
        int ascount = StageDataManager.Instance.GetCharaSkillRank1(G_SklUseID);

        //弾生成
        for (int ii = 0; ii < ascount; ii++)
        {
            // All ascount bullets are requested before any search, so the loop below only collects
            // the ids of free bullets.
            BulletManager.CreateBullet(BulletManager.BULLETTYPE.COMBOSHARE);
        }

        int id = -1;
        float tmpcnt = 0;
        // The 5 second budget only shrinks on failed searches. Successful searches do not yield,
        // so several ids can be collected within the same step.
        float tmpwait = 5f; // 検索〜弾取得までの猶予
        // tmpcnt counts collected ids, and the loop ends once it equals ascount.
        while (ascount > tmpcnt)
        {
            // -1 means no free bullet of this type was found for the user on this attempt.
            id = BulletManager.SerchFreeBullet(BulletManager.BULLETTYPE.COMBOSHARE, G_SklUseID);
            if (id != -1)
            {
                G_ASBulletIDList.Add(id);
                tmpcnt++;
            }
            else
            {
                // For example, with a fixedDeltaTime of 0.02, about 250 failed fixed steps pass
                // before the coroutine gives up and reports false.
                tmpwait -= Time.fixedDeltaTime;
                if (tmpwait <= 0)
                {
                    callback(false);
                    yield break;
                }
                yield return YieldInstructionCache.WaitForFixedUpdate;
            }
        }

        // A single effect object is shared and bound to every collected bullet. Without it the
        // skill reports failure.
        GameObject _BulletObj = GetSkillEffect();
        if (_BulletObj == null)
        {
            callback(false);
            yield break;
        }

        for (int ii = 0; ii < G_ASBulletIDList.Count; ii++)
        {
            // The first bullet that cannot take the object ends the setup with false. Ids
            // collected so far remain in G_ASBulletIDList.
            if (!BulletManager.SetComboGameObject(G_ASBulletIDList[ii], _BulletObj))
            {
                callback(false);
                yield break;
            }
        }

        float chrscale = mysts.chrScale;
        for (int ii = 0; ii < G_ASBulletIDList.Count; ii++)
        {
            if (BulletManager.GetBulletObj(G_ASBulletIDList[ii]) == null)
            {
                callback(false);
                yield break;
            }
            // Each bullet starts at the user's position, scaled evenly by the character scale, and
            // is stopped so that it waits to be fired.
            BulletManager.SetBulletPos(G_ASBulletIDList[ii], mysts.nowpos2);
            BulletManager.SetBulletScale(G_ASBulletIDList[ii], new Vector2(chrscale, chrscale));
            BulletManager.StopBullet(G_ASBulletIDList[ii]);
        }

        // true is reported only after every collected bullet has passed the object check and been
        // placed.
        callback(true);
    }

    /// <summary>
    /// SP攻撃「デスストネイルスラッシャー」
    /// </summary>
    /// <param name="callback"></param>
    /// <returns></returns>
    IEnumerator _PhaseSP_AttackShuriken(Action<int> callback)
    {
        ChrStatus mysts = G_Ring.ChrList[G_SklUseID];
        Vector2 shotpos = mysts.nowpos2;
        double shotang = mysts.getSklDir();
        int shotcnt = StageDataManager.Instance.GetCharaSkillRank1(G_SklUseID);
        // This is the bullet's hit radius. For example, a chrScale of 1.5 gives 45, which the hit
        // check adds to each target's sizeH.
        float shotsize = 30f * mysts.chrScale;
        int damage = 0;

        int atkcnt = 0;
        double atkangle = 0f;
        float atkwait = 0f;

        float timeout = 0f;
        // This is a hard cap. Once the accumulated Time.deltaTime reaches 15 seconds, the loop
        // ends and the damage gathered so far is reported.
        while ((timeout += Time.deltaTime) < 15f)  // 安全策
        {
            // The wait comes first, so every pass, including the first, runs after a fixed step.
            yield return YieldInstructionCache.WaitForFixedUpdate;
            // moveF is set when a bullet is fired this pass or a fired bullet is still flying. The
            // loop can only end on a pass where it stays false.
            bool moveF = false;
            if (shotcnt > atkcnt)
            {
                atkwait += Time.deltaTime;
                // Bullets leave one per 0.15 seconds. For example, 3 bullets fire at about 0.15,
                // 0.30 and 0.45 seconds.
                if (atkwait >= 0.15f)
                {
                    // 弾移動処理
                    BulletManager.Instance.SetBulletActive(G_ASBulletIDList[atkcnt]);

                    // 射出方向生成
                    if (atkcnt == 0)
                    {
                        // The first shot uses a random value from range 15 shifted by -7. Later
                        // shots use AS_ANGLE_2ND shifted by -15. Each value is truncated to int
                        // and then added to the skill direction.
                        atkangle = (int)NikuMath.GetRandLogic(15, 0, true) - 7;
                    }
                    else
                    {
                        atkangle = (int)NikuMath.GetRandLogic(AS_ANGLE_2ND, 0, true) - 15;
                    }
                    atkangle += shotang;

                    // 射出先生成
                    Vector2 endpos = shotpos + NikuMath.GetAng2Vect(AS_SHOT_RANGE, atkangle);
                    // The target point lies AS_SHOT_RANGE away along atkangle. If the move cannot
                    // be set, the whole loop ends and the damage summed so far is still reported.
                    if (!BulletManager.SetAnimeMovePos(G_ASBulletIDList[atkcnt], shotpos, endpos, AS_SHOT_SPEED, Bullet.DIRTYPE.NONE))
                    {
                        break;            // 弾取得できなかった
                    }
                    Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_132, 1f);
                    atkwait = 0f;
                    // atkcnt counts the bullets fired and is also the index of the next bullet to
                    // fire.
                    atkcnt++;
                    moveF = true;
                }
            }

            // 射出済の弾がなくなるまで判定処理を継続
            for (int ii = 0; ii < atkcnt; ii++)
            {
                // 動いていない弾は計算しない
                if (BulletManager.GetAnmStatus(G_ASBulletIDList[ii]) == Bullet.BULLETANM.READY)
                {
                    // Bullets still in the READY state are skipped.
                    continue;
                }

                // 射出済の弾の判定
                if (!_ShurikenHitCheck(G_ASBulletIDList[ii], shotsize, ref damage))
                {
                    // A fired bullet that overlapped no character on this pass counts as still
                    // flying and keeps the loop alive.
                    moveF = true;
                }
            }

            // ループから抜けるチェック
            if (shotcnt == atkcnt && !moveF)
            {
                // The loop exits when all bullets are fired and no fired, non-READY bullet missed
                // on this pass.
                break;
            }
        }

        // The reported total is the sum of the damage values shown for each hit.
        callback(damage);
    }

    /// <summary>
    /// 飛んで行く弾のヒットチェック
    /// </summary>
    /// <param name="_asid">弾のID</param>
    /// <param name="_assize">弾の当たり判定</param>
    /// <param name="_dmagesum">ダメージの積算</param>
    /// <returns>true=いずれかのキャラにヒットした</returns>
    bool _ShurikenHitCheck(int _asid, float _assize, ref int _dmagesum)
    {
        // The bullet position is read once and compared against every character.
        Vector2 bltpos = (Vector2)BulletManager.GetBulletPos(_asid);
        // Character indices 0 to 19 are scanned. Those rejected by isTargetChr are skipped, and
        // the first overlap ends the scan, so one call damages at most one character.
        for (int ii = 0; ii < 20; ii++)
        {
            if (!isTargetChr(ii))
            {
                continue;
            }

            ChrStatus myStatus = G_Ring.ChrList[ii];
            // tmppos is only used to place the hit effect. The distance is measured from nowpos x
            // and y.
            Vector2 tmppos = (Vector2)myStatus.nowpos2;
            float chrsize = myStatus.sizeH;
            float px = (myStatus.nowpos.x - bltpos.x);
            float dx = px * px;
            float py = (myStatus.nowpos.y - bltpos.y);
            float dy = py * py;

            // Euclidean distance. For example, a bullet radius of 45 against a sizeH of 40 hits at
            // a distance of 85 or less.
            double phyLen = Math.Sqrt(dx + dy);

            // ヒット判定
            if (phyLen <= _assize + chrsize)
            {
                // 怯みを付与
                G_ChrBall[ii].SetBatStatusEffect(NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.STUN, 2);

                // 弱点特効フラグ
                bool weak = ChkHitWeakBullet(ii, G_SklUseID, bltpos, (int)_assize, true);

                // ダメージ計算
                int damage = GetSkillDamageWeakCheck(ii, weak);
                // The weakness-aware base damage goes through ACTUAL_SP_UpdateDmage with hit type
                // LAST. The returned value is both the one displayed and the one added to the sum.
                damage = (int)ACTUAL_SP_UpdateDmage(ii, G_SklUseID, damage, -1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);

                // 味方キャラ・敵キャラの点滅
                SetCharaPat(ii, NIKU_ENUMS.DISPPAT.DMAGE);

                // ヒットエフェクト
                _SetSkillHitEffect(G_SklUseID, ii, tmppos, 0.25f, false, weak, G_Ring.ChrList[G_SklUseID]);

                // ダメージ表示
                SetHitDmagePos(ii, G_SklUseID, damage, false, false, true);

                // ノックバック演出
                G_ChrBall[ii].SetKnockBack();

                // ダメージ合計
                _dmagesum += damage;

                // 弾を止める
                BulletManager.StopBullet(_asid);

                // SE再生
                Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_22, 1f);
                // The bullet is stopped and the stun applied before returning, so the caller does
                // not count this bullet as flying on this pass.
                return true;
            }
        }
        // false means no target overlapped, and the attack loop treats the bullet as still moving.
        return false;
    }
    #endregion

    #region SP演出「シングデモリションウェイブ」
    /// <summary>
    /// SP演出「シングデモリションウェイブ」開始
    /// </summary>
    public void PhaseSingDemolitionWaveStart ()
    {
        _PhaseSingDemolitionWaveStart();
    }

    /// <summary>
    /// スキル 範囲表示計算
    /// <param name="_firstFlag"> 初回セットかどうか </param>
    /// </summary>
    public void SingDemolitionWaveSkillArrow(bool _firstFlag)
    {
        // スキルランク別拡大率
        int skillRank = Mathf.Clamp(StageDataManager.Instance.GetCharaSkillRank1(G_Ring.G_PhaseID), 1, 4);

        // The rank read on the line above is clamped to 1..4. For example, rank 3 gives a scale of
        // 1.32 / PHANTOM_FALL_SCALE.
        _InputAreaScale(_firstFlag, SD_ROT_RETURNJUMP, 0.44f * skillRank / PHANTOM_FALL_SCALE);
    }

    ///<summary>
    /// SP演出「シングデモリションウェイブ」セットアップ開始
    ///</summary>
    void _PhaseSingDemolitionWaveStart ()
    {
        // G_SklUseID must be set here, because the coroutine builds its SingDemolitionWaveInfo
        // from it.
        G_SklUseID = G_Ring.G_PhaseID;
        ChrStatus sklChrStatus = G_Ring.ChrList[G_SklUseID];
        ChrBall chrBall = G_ChrBall[G_SklUseID];
        // The rotation reset, wait pose, idle-off and hidden gauge on the user are undone in
        // SingDemolitionWaveExit.
        chrBall.SetOffsetRotZ(0, false);
        sklChrStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
        chrBall.ChgChrIdleOFF();
        sklChrStatus.HideLifeGaugeIfMyClientEnemy();
        // The coroutine is not awaited, and it ends the turn itself.
        StartCoroutine(_PhaseSingDemolitionWave());
    }
    
    /// <summary>
    /// SP演出「シングデモリションウェイブ」
    /// </summary>
    private IEnumerator _PhaseSingDemolitionWave()
    {
        // sklInfo carries the attacker, rank, hit list, effect objects and damage sum through
        // every later step.
        var sklInfo = new SingDemolitionWaveInfo(G_SklUseID);

        // Targets are chosen before the camera zoom and the waits, so characters moving after this
        // are not re-checked.
        SingDemolitionWaveSetUp(sklInfo);
        RingCamera.ZoomINCHR(sklInfo.atkId, sklInfo.atkId);
        yield return this.WaitForFixedSeconds(0.5f);
        // The endless bound runs until SingDemolitionWavePlayEffect calls SetBoundFinish.
        G_BoundEffect.SetBoundEndless(5);
        SingDemolitionWaveCreateEffect(sklInfo);

        // Damage is applied only after the whole effect, including the shakes and the 2.4 second
        // tail, has finished.
        yield return StartCoroutine(SingDemolitionWavePlayEffect(sklInfo));

        _SingDemolitionWaveDamage(sklInfo);

        // The damage summed by _SingDemolitionWaveDamage is passed on here.
        yield return StartCoroutine(spMobAnaStart(sklInfo.damageSum));

        SingDemolitionWaveExit(sklInfo);
        // The turn ends only after the effect object is destroyed and idle state is restored.
        SetPhaseSts(PHASE_STS.TURNEND);
    }

    /// <summary>
    /// SP演出「シングデモリションウェイブ」演出のセットアップ
    /// </summary>
    /// <param name="_sklInfo"> スキル情報 </param>
    void SingDemolitionWaveSetUp(SingDemolitionWaveInfo _sklInfo)
    {
        // The radius is looked up by rank. A rank that is not a key in the dictionary throws.
        _sklInfo.hitAreaRadius = SingDemolitionWaveConst.RankHitAreaRadiusDict[_sklInfo.skillRank];
        List<ChrStatus> enemyChrStatusList = G_Ring.ChrList.FindAll(aChrStatus => aChrStatus.isTargetChr());
        _sklInfo.hitCharaList = enemyChrStatusList.FindAll(aChrStatus => {
            float hitRadius = _sklInfo.hitAreaRadius + aChrStatus.sizeH;
            // Strictly inside the radius plus the target's size. For example, radius 200 and sizeH
            // 40 include a target at distance 239 but not at 240.
            return (_sklInfo.atkPos - aChrStatus.nowpos).magnitude < hitRadius;
        });
        
        StartSP( NIKU_ENUMS.SP_STARTMODE.MODE1VSALL, true);
        _DispSpChrEffectDefault(false);
        // Every character outside the hit list, the user included unless it was selected, gets its
        // flag cleared below.
        List<ChrStatus> notHitChrStatusList = G_Ring.ChrList.FindAll(aChrStatus => !_sklInfo.hitCharaList.Contains(aChrStatus));

        notHitChrStatusList.ForEach(aChrStatus => {
            aChrStatus.clrStatusFlag(33554432ul);
        });
    }

    /// <summary>
    /// SP演出「シングデモリションウェイブ」演出の終了処理
    /// </summary>
    /// <param name="_sklInfo"> スキル情報 </param>
    private void SingDemolitionWaveExit(SingDemolitionWaveInfo _sklInfo)
    {
        // Nulling the field after Destroy prevents a second destroy of the same object.
        if (_sklInfo.effectObject != null) {
            UnityEngine.Object.Destroy(_sklInfo.effectObject);
            _sklInfo.effectObject = null;
        }
        _sklInfo.effectScript = null;

        // This undoes the idle-off and rotation left on each hit foe by the shake.
        _sklInfo.hitCharaList.ForEach(aChrStatus => {
            aChrStatus.chrBall.SetOffsetRotZ(0f, false);            // ボールの回転を戻す
            aChrStatus.chrBall.ChgChrIdleON();                      // 待機演出ON 
            aChrStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);        // 待機画像に戻す
        });

        RingCamera.ZoomOUT();
        _sklInfo.atkBall.ChgChrIdleON();                            // 待機演出ON 
        // Shows the user's gauge again, which _PhaseSingDemolitionWaveStart hid.
        _sklInfo.atkStatus.ShowLifeGaugeIfMyClientEnemy();
        _DispSpChrEffectDefault(true);
    }

    /// <summary>
    /// SP演出「シングデモリションウェイブ」の準備したエフェクトを生成
    /// </summary>
    /// <param name="_sklInfo"> スキル情報 </param>
    private void SingDemolitionWaveCreateEffect (SingDemolitionWaveInfo _sklInfo)
    {
        // The effect is spawned at the user's position, raised by the user's sizeH on y.
        _sklInfo.effectObject = ParticleEffect.Instance.SetEffect (_sklInfo.atkPos.x, _sklInfo.atkPos.y + _sklInfo.atkStatus.sizeH,
            _sklInfo.atkBall.BallWidget, ParticleEffect.EFCNO.CNT, false, 0, null, 1);

        // If the component is missing, the radius and animation steps are skipped, but the object
        // is still destroyed on exit.
        _sklInfo.effectScript = _sklInfo.effectObject.GetComponent<SingDemolitionWaveEffect>();
        if (_sklInfo.effectScript != null) {
            // For example, a hit radius of 200 gives a drawn radius of 220.
            _sklInfo.effectScript.SetRadius(_sklInfo.hitAreaRadius * 1.1f);    // ヒットエリアの半径＋10%
            _sklInfo.effectScript.AnimationStart();
        }
    }

    /// <summary>
    /// SP演出「シングデモリションウェイブ」の演出: the hit foes shake while the sound words pop up
    /// with the loop sound, then the wave stops and the shakes are awaited.
    /// </summary>
    /// <param name="_sklInfo"> スキル情報 </param>
    private IEnumerator SingDemolitionWavePlayEffect(SingDemolitionWaveInfo _sklInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // The shakes run at the same time as the sound words and are awaited near the end.
        List<Coroutine> shakeList = new List<Coroutine>();
        foreach (ChrStatus hitChara in _sklInfo.hitCharaList) {
            shakeList.Add(StartCoroutine(_SingDemolitionWaveEnemyShake(hitChara)));
        }
        // Skill types other than the three listed keep one sound word and no loop sound.
        int onomatopoeiaCount = 1;
        // SeId.None is what PlayLoopSE receives for skill types outside the switch.
        SeId loopSe = SeId.None;
        switch (G_SkillType1) {
        case SpecialData.Type.SingDemolitionWave:
            loopSe = SeId.SE_133;
            onomatopoeiaCount = 4;
            break;
        case SpecialData.Type.TraumaVoiceDial:
            loopSe = SeId.SE_155;
            onomatopoeiaCount = 1;
            break;
        case SpecialData.Type.SparklingFlash:
            loopSe = SeId.SE_133;
            onomatopoeiaCount = 1;
            break;
        }
        SoundManagerUI.Instance.PlayLoopSE(loopSe);
        for (int onomatopoeiaIndex = 0; onomatopoeiaIndex < onomatopoeiaCount; onomatopoeiaIndex++) {
            // Each sound word gets a new random position from NikuMath.GetRandF.
            float posX = (float)NikuMath.GetRandF(100f, JRS_RCVSTAND_X);
            float posY = (float)NikuMath.GetRandF(140f, 60f);
            _StartSkillOnomatopoeia(_sklInfo.atkId, posX, posY, false, 1.0f, 1.0f);
            // Each word is followed by KUMO_SPD_WAIT, so 4 words take four waits before the wave
            // stops.
            yield return this.WaitForFixedSeconds(KUMO_SPD_WAIT);
        }
        // The bound and the wave stop as soon as the last sound word is out.
        G_BoundEffect.SetBoundFinish();
        if (_sklInfo.effectScript != null) {
            _sklInfo.effectScript.AnimationStop();
        }
        // For TraumaVoiceDial the loop sound keeps playing 1.5 s longer.
        if (G_SkillType1 == SpecialData.Type.TraumaVoiceDial) {
            yield return this.WaitForFixedSeconds(1.5f);
        }
        SoundManagerUI.Instance.StopLoopSE();
        // Each shake lasts about 1.5 seconds from its start. The wait only holds if a shake is
        // still running after the loop sound stops.
        yield return this.WaitForCoroutineGroup(shakeList);
        // A fixed 2.4 second pause follows before damage is applied.
        yield return this.WaitForFixedSeconds(2.4f);
    }

    /// <summary>
    /// 敵がプルプルする演出
    /// </summary>
    /// <param name="hitChrStatus"> 対象の敵 </param>
    private IEnumerator _SingDemolitionWaveEnemyShake (ChrStatus hitChrStatus)
    {
        // One fixed step passes before the idle animation is turned off and the gauge is hidden.
        // _SingDemolitionWaveDamage shows the gauge again.
        yield return YieldInstructionCache.WaitForFixedUpdate;
        hitChrStatus.chrBall.ChgChrIdleOFF();
        hitChrStatus.HideLifeGaugeIfMyClientEnemy();

        // The start position is kept so that every offset is taken from it and it can be restored
        // exactly.
        var tmpPos = hitChrStatus.nowpos;
        float moveTime = 1.5f;
        float shakeTime = 0f;
        bool shakeFlag = false;
        bool isRight = false;
        while (moveTime > 0f) {
            if (shakeFlag) {
                isRight = !isRight;
                shakeFlag = false;
            }
            shakeTime += Time.fixedDeltaTime;
            // The side flips on the pass after shakeTime reaches 0.02. With a fixedDeltaTime of
            // 0.02, the first step is to the left, then every step alternates, for about 75 steps.
            if (shakeTime >= 0.02f) {
                shakeFlag = true;
                shakeTime = 0f;
            }
            // The ball is drawn PB_1ST_JUMP_HEIGHT to the left or right of the saved position.
            var offset = (isRight) ? Vector3.right * PB_1ST_JUMP_HEIGHT : Vector3.left * PB_1ST_JUMP_HEIGHT;
            hitChrStatus.setNowPos(tmpPos + offset, true);
            moveTime -= Time.fixedDeltaTime;
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }
        // The final restore uses false, where the shake steps used true.
        hitChrStatus.setNowPos(tmpPos, false);
    }

    /// <summary>
    /// SP演出「シングデモリションウェイブ」の敵にダメージを与える
    /// </summary>
    /// <param name="_sklInfo"> スキル情報 </param>
    private void _SingDemolitionWaveDamage (SingDemolitionWaveInfo _sklInfo)
    {
        // Only characters chosen at setup take damage, whatever has moved since.
        foreach (var hitChr in _sklInfo.hitCharaList) {
            // The rate depends on the distance from the attack position, so targets farther out
            // take less.
            float hitDamageRate = _GetSingDemolitionWaveDamageRate(_sklInfo, hitChr);

            // ヒットストップ
            HitStop.Instance.SetHitStop(hitChr.chrid, NIKU_ENUMS.HITTYPE.SKILL, true);
            var skillDamage = (int)GetSkillDmage(hitChr.chrid);
            // The base damage is scaled and truncated before the SP update. For example, 1000 at
            // 0.75 gives 750.
            var hitDamage = (int)ACTUAL_SP_UpdateDmage(hitChr.chrid, _sklInfo.atkId,
                    (int)((float)skillDamage * hitDamageRate), -1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);

            // ダメージなどの演出
            SetCharaPat(hitChr.chrid, NIKU_ENUMS.DISPPAT.DMAGE);
            _SetSkillHitEffect(_sklInfo.atkId, hitChr.chrid, hitChr.nowpos, 0.25f, false, false, _sklInfo.atkStatus);
            // The damage display here passes -1 as the attacker id.
            SetHitDmagePos(hitChr.chrid, -1, hitDamage, false, false, true);
            _sklInfo.damageSum += hitDamage;
            Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_29, 1.0f);
            hitChr.ShowLifeGaugeIfMyClientEnemy();

            // 生存していれば弱体効果を付与
            if (isChrAlive(hitChr.chrid)) {
                // Only surviving targets of TraumaVoiceDial or SparklingFlash get a debuff.
                // SingDemolitionWave itself adds none.
                switch (G_SkillType1) {
                    case SpecialData.Type.TraumaVoiceDial:
                        _SetPowerDownStatus(hitChr.chrid, 3, 0.5f);
                        break;
                    case SpecialData.Type.SparklingFlash:
                        _SetSpeedDownStatus(hitChr.chrid, 3, 0.3f);
                        break;
                }
            }

        }
    }

    /// <summary>
    /// SP演出「シングデモリションウェイブ」のダメージベース率を返す
    /// </summary>
    /// <param name="_sklInfo"> スキル情報 </param>
    /// <param name="hitChrStatus"> 対象の敵 </param>
    /// <returns> ダメージベース倍率 </returns>
    float _GetSingDemolitionWaveDamageRate (SingDemolitionWaveInfo _sklInfo, ChrStatus hitChrStatus)
    {
        float diffPos = (_sklInfo.atkPos - hitChrStatus.nowpos).magnitude;
        float damageRate = 1;
        // The bands are measured beyond the target's size. For example, with radius 300 and sizeH
        // 30, a distance over 230 gives 0.5, over 130 gives 0.75, and otherwise 1. Setup already
        // limited targets to under 330.
        if (hitChrStatus.sizeH + _sklInfo.hitAreaRadius * 2 / 3 < diffPos) {
            damageRate = 0.5f;
        } else if (hitChrStatus.sizeH + _sklInfo.hitAreaRadius * 1 / 3 < diffPos) {
            damageRate = 0.75f;
        } else {
            damageRate = 1;
        }

        return damageRate;
    }
    #endregion

    #region SP攻撃演出「カラミティクロススマッシュ」
    /// <summary>
    /// SP攻撃演出「カラミティクロススマッシュ」開始
    /// </summary>
    public void PhaseSP_CalamityCrossStart()
    {
        _PhaseSP_CalamityCrossStart();
    }

    List<ChrStatus> calamityCrossSmashHitList
    {
        get
        {
            // Each read builds a new list from the current ids, so callers that keep it hold a
            // snapshot.
            return calamityCrossSmashHitIdList.Select(aChrId => G_Ring.ChrList[aChrId]).ToList();
        }
    }

    /// <summary>
    /// SP攻撃演出「カラミティクロススマッシュ」セットアップ開始
    /// </summary>
    void _PhaseSP_CalamityCrossStart()
    {
        // It is set again when the coroutine starts, from the same phase id.
        G_SklUseID = G_Ring.G_PhaseID;
        ChrStatus sklChrStatus = G_Ring.ChrList[G_SklUseID];

        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VSALL, false);         // SP ブレイク無効
        sklChrStatus.chrBall.BottomFireON();

        // A zero drag vector is nudged by one unit so the angle below is defined.
        if (G_VectED - G_VectST == Vector2.zero) {
            G_VectED -= Vector2.up;
        }

        // The direction is taken from G_VectED toward G_VectST.
        double angle = NikuMath.GetPoint2Ang(G_VectED, G_VectST);
        // The base speed depends on whether the user's break is on.
        double tmpspd = RingCashManager.GetCharaBaseSpd(
                G_Ring.G_PhaseID, G_Ring.ChrList[G_Ring.G_PhaseID].isBreakOn);
        sklChrStatus.setMoveDir(angle);
        sklChrStatus.setMoveSpd(tmpspd);

        SetCharaPat(G_Ring.G_PhaseID, NIKU_ENUMS.DISPPAT.ATACK);

        // The sprite rotation is the move direction plus 90, the same formula applied after each
        // bounce.
        float rot = (float)sklChrStatus.getMoveDir() + 90;
        sklChrStatus.chrBall.SetOffsetRotZ(rot, true);

        _DispSpChrEffectDefault(false);

        _chkFootGimmickHit();

        // The phase waits in SKLEXECWAIT until the coroutine sets TURNEND.
        SetPhaseSts(PHASE_STS.SKLEXECWAIT);
        StartCoroutine(_PhaseSP_CalamityCross());
    }

    /// <summary>
    /// SP攻撃演出「カラミティクロススマッシュ」
    /// </summary>
    IEnumerator _PhaseSP_CalamityCross()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        G_SklUseID = G_Ring.G_PhaseID;
        // The list is emptied before the first step so that only this run's hits count.
        calamityCrossSmashHitIdList.Clear();

        // Each pass is one movement and collision step, repeated until the step method returns
        // false.
        while (_PhaseCalamityCrossSmash()) {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        // If isEnemyAlive is false, the sequence skips straight to the zoom-out and turn end.
        if (G_Ring.ChrList[G_SklUseID].isEnemyAlive) {
            // 撃沈した敵を除外
            calamityCrossSmashHitIdList.RemoveAll(aChrId => G_Ring.ChrList[aChrId].chrBall.G_DeadEffectFlg);

            // 当たらなかった敵のフラグを解く
            List<ChrStatus> notHitChrList = G_Ring.ChrList.FindAll(aChrStatus => !calamityCrossSmashHitList.Contains(aChrStatus));
            // Foes removed above as knocked out are also outside the hit list, so their flag is
            // cleared too.
            notHitChrList.ForEach(aChrStatus => {
                aChrStatus.clrStatusFlag(33554432ul);
            });
            
            // The gathering motion needs at least one recorded foe and an active gimmick.
            // Otherwise the user only hops in place.
            if (calamityCrossSmashHitIdList.Count > 0 && GimicManager.Instance.GimicActive) {
                yield return StartCoroutine(_PhaseSP_CalamityCrossMotion());
            }else{
                // vs敵なし または ギミック非アクティブ
                ChrStatus myStatus = G_Ring.ChrList[G_SklUseID];
                myStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
                myStatus.chrBall.SetCommonJumpTurnTo(myStatus.nowpos, 40, 3, 0, 0);
            }
        }

        // The zoom-out waits for the end of the frame.
        yield return YieldInstructionCache.WaitForEndOfFrame;
        RingCamera.ZoomOUT();
        SetPhaseSts(PHASE_STS.TURNEND);
    }

    /// <summary>
    /// SP攻撃演出「カラミティクロススマッシュ」
    /// </summary>
    bool _PhaseCalamityCrossSmash()
    {
        // 移動処理
        _PhaseSmashMoveUpdate();

        foreach (ChrStatus isCheckStatus in G_Ring.ChrList) {
            // Characters excluded by _ChkNonTargetChara get no collision checks of their own.
            if (_ChkNonTargetChara(isCheckStatus, true))              // 判定計算から除外
            {
                continue;
            }
            // This runs just before the bound check, which walks G_SortIdWork.
            _MakeBoundChkCharList(isCheckStatus);

            // 衝突判定（他キャラ）
            _CalamityCrossSmashBoundCheck(isCheckStatus);

            // 衝突判定（アイテムボックス）
            _ChkBoundItem(isCheckStatus);

            // 衝突判定（ギミックボックス）
            _ChkBoundExObj(isCheckStatus, false);

            // 衝突判定（外壁）
            _ChkBoundWall(isCheckStatus, false);
        }

        // Movement continues only while _PhaseSmashStopCheck returns true and fewer than two foes
        // are recorded. The second recorded foe stops it at once.
        return _PhaseSmashStopCheck() && calamityCrossSmashHitIdList.Count < 2;
    }

    /// <summary>
    /// SP攻撃演出「カラミティクロススマッシュ」の衝突判定
    /// </summary>
    void _CalamityCrossSmashBoundCheck(ChrStatus myStatus)
    {
        int atkId = myStatus.getChrid();

        for (int ii = 0; ii < G_SortIdWork.Count; ii++)
        {
            int BallID = G_SortIdWork[ii].BallID;
            ChrStatus targetSts = G_Ring.ChrList[BallID];
            // Excluded partners and pairs for which _ChkCounterPass returns true are skipped.
            if (_ChkNonTargetChara(targetSts, false) || _ChkCounterPass(atkId, BallID)) {
                continue;
            }

            // 判定チェック
            if (!_ChkBoundHit(myStatus, targetSts))
            {
                // 判定なしの場合ヒット情報を消す
                if (ChkTeamEnemy(atkId, BallID))
                {
                    // Clearing both directions for separated enemy pairs lets a later contact
                    // count as a new hit.
                    HitManager.clrHit(atkId, BallID);
                    HitManager.clrHit(BallID, atkId);
                }
                continue;
            }

            double tmpmys = myStatus.getMoveSpd();
            double tmpmyd = myStatus.getMoveDir();
            double tmptas = targetSts.getMoveSpd();
            // Speeds and directions are copied so that the reflection can compute both results
            // before either is applied.
            double tmptad = targetSts.getMoveDir();

            // 最初に向いていた角度を保持
            double oldTargetMoveDir = tmptad;

            // 反射計算
            if (ChkReferect2(atkId, BallID, myStatus, targetSts, ref tmpmys, ref tmpmyd, ref tmptas, ref tmptad))
            {
                // エフェクト削除
                if (atkId == G_Ring.G_PhaseID || BallID == G_Ring.G_PhaseID)
                {
                    myStatus.chrBall.ShotFireOFF();
                }
            }

            // 攻撃ヒット判定
            if (atkId == G_Ring.G_PhaseID ||
                    BallID == G_Ring.G_PhaseID)
            {
                // Whichever side of the pair is the phase character becomes the attacker. No hit
                // is processed while the attacker is in knockback.
                bool isTargetIsMy = (BallID == G_Ring.G_PhaseID);
                ChrStatus inKnockTargetSts = G_instance.G_Ring.ChrList[isTargetIsMy ? BallID : atkId];
                if (!inKnockTargetSts.isInKnockback) {
                    int attackId = isTargetIsMy ? BallID : atkId;
                    int hitId = isTargetIsMy ? atkId : BallID;
                    // Only pairs from opposing teams reach the attack handler.
                    if (ChkTeamEnemy(atkId, BallID))
                    {
                        // 敵への攻撃
                        _CalamityCross_ChkHit_AtkToEnemy(attackId, hitId, oldTargetMoveDir, ref tmptad, ref tmptas);
                    }
                }
            }
            
            // ヒット情報を設定
            HitManager.setHit(atkId, BallID, myStatus.nowpos2);
            // The hit is marked both ways on every overlap, so the chkHit test in the handler
            // skips repeat frames until the pair separates.
            HitManager.setHit(BallID, atkId, targetSts.nowpos2);

            // 移動速度・方向を反映
            myStatus.setMoveSpd(tmpmys);
            targetSts.setMoveSpd(tmptas);

            // The rotation follows the new direction only if setMoveDir returns true and the ball
            // is attacking, not in a combo and not playing its dead effect.
            if (myStatus.setMoveDir(tmpmyd) &&
                    myStatus.getDispPat() == NIKU_ENUMS.DISPPAT.ATACK && !myStatus.isInCombo &&
                    !myStatus.chrBall.G_DeadEffectFlg)
            {
                myStatus.chrBall.SetOffsetRotZ((float)(myStatus.getMoveDir() + 90), true);
            }
            if (targetSts.setMoveDir(tmptad) &&
                    targetSts.getDispPat() == NIKU_ENUMS.DISPPAT.ATACK && !targetSts.isInCombo &&
                    !targetSts.chrBall.G_DeadEffectFlg)
            {
                targetSts.chrBall.SetOffsetRotZ((float)(targetSts.getMoveDir() + 90), true);
            }
        }
    }

    void _CalamityCross_ChkHit_AtkToEnemy (
            int attackId, int hitId, double attackDirOld, 
            ref double attackDir, ref double attackSpeed)
    {
        ChrStatus atkSts = G_Ring.ChrList[attackId];

        // ヒット済みチェック
        if (HitManager.chkHit(attackId, hitId)) {
            // A pair already marked as hit produces no effect again.
            return;
        }

        // ヒットエフェクト表示
        HitEffectManager.HIT_TYPE_STS effType = HitEffectManager.HIT_TYPE_STS.HITEFFECT_01;
        // Pierce attacks use the second hit effect type.
        if (RingCashManager.GetAttackType(attackId, atkSts.isBreakOn) == AttackType.Pierce) {
            effType = HitEffectManager.HIT_TYPE_STS.HITEFFECT_02;
        }
        HitManager.setHit(attackId, hitId, atkSts.nowpos2);

        // The list keeps at most two distinct foes. A third foe still gets an effect but is not
        // recorded.
        if (!calamityCrossSmashHitIdList.Contains(hitId) && calamityCrossSmashHitIdList.Count < 2) {
            calamityCrossSmashHitIdList.Add(hitId);
        }

        // Recorded foes pass 1 as the seventh argument of SetHitEffect, and others pass 0.
        if (calamityCrossSmashHitIdList.Contains(hitId)) {
            SetHitEffect(
                    hitId, attackId, effType, 0.15f, KIZUNA_DROPITEM_ROTVAL,
                    false, 1, false, ComboData.Type.None, false);
        }else{
            SetHitEffect(
                    hitId, attackId, effType, 0.15f, KIZUNA_DROPITEM_ROTVAL,
                    false, 0, false, ComboData.Type.None, false);
        }
    }

    /// <summary>
    /// ジャーンと集まってドカーン演出
    /// </summary>
    IEnumerator _PhaseSP_CalamityCrossMotion()
    {
        ChrStatus myStatus = G_Ring.ChrList[G_SklUseID];
        // The hit list is read once here. With the cap, it holds one or two foes.
        List<ChrStatus> hitChrList = calamityCrossSmashHitList;

        // 戦闘に参加しているキャラのリスト
        List<ChrStatus> chrList = new List<ChrStatus>();
        // The user is always first, followed by the hit foes.
        chrList.Add(myStatus);
        chrList.AddRange(hitChrList);

        // 戦闘に参加しているキャラのIDリスト
        List<int> chrIdList = chrList.Select(aChrStatus => aChrStatus.chrid).ToList();

        _DispSpChrEffectDefaultChrId(false, chrIdList.ToArray());

        // 敵のライフゲージを非表示
        chrList.FindAll(aChrSts => aChrSts.isMyClientEnemy).ForEach(aChrSts => {
            aChrSts.chrLife.SetGuageDispOFF();
        });

        // 待機演出OFF
        chrList.ForEach(aChrStatus => {
            aChrStatus.chrBall.ChgChrIdleOFF();
        });
        yield return this.WaitForFixedSeconds(0.5f);

        // 集まる
        yield return StartCoroutine(_PhaseSP_CalamityCrossHoldMotion(myStatus, hitChrList, chrList));

        // Idle is turned off on the foes again through the cut-in callback.
        yield return StartCoroutine(StartToEndCutinCo(null, null, () => {
            hitChrList.ForEach(aChrStatus => {
                aChrStatus.chrBall.ChgChrIdleOFF();
            });
        }));

        // 落とす
        yield return StartCoroutine(_PhaseSP_CalamityCrossDropMotion(myStatus, hitChrList, chrList));

        _DispSpChrEffectDefaultChrId(true, chrIdList.ToArray());

        // 敵のライフゲージを表示
        chrList.FindAll(aChrSts => aChrSts.isMyClientEnemy).ForEach(aChrSts => {
            aChrSts.chrLife.SetGuageDispON();
        });

        // ダメージ
        int totalDamage = _CalamityCrossDamage(myStatus, hitChrList, chrList);

        // The total comes from _CalamityCrossDamage, which nets out each foe's getSklDmage.
        yield return StartCoroutine(spMobAnaStart(totalDamage));

        // 復帰演出
        yield return StartCoroutine(_CalamityCrossRestore(myStatus, hitChrList, chrList));

        // 待機演出ON 
        chrList.ForEach(aChrStatus => {
            // Idle animation is restored for the user and the hit foes after the return jumps.
            aChrStatus.chrBall.ChgChrIdleON();
        });
    }

    /// <summary>
    /// 集まる: the caught foes are pulled up on either side of the user and held there.
    /// </summary>
    IEnumerator _PhaseSP_CalamityCrossHoldMotion(ChrStatus myStatus,
        List<ChrStatus> hitChrList, List<ChrStatus> chrList)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        myStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
        myStatus.chrBall.SetOffsetRotZ(0f, false);
        // Every character's speed is zeroed so that nothing moves during the staging.
        G_Ring.ChrList.ForEach(aChrStatus => aChrStatus.setMoveSpd(0));
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_30, 1.0f);

        // The first foe goes to the user's left and the second to its right, a little above it.
        List<Vector3> startPosList = hitChrList.Select(aChrStatus => aChrStatus.nowpos).ToList();
        // Index 0 goes to the left and any other to the right. For example, user sizeH 50 and foe
        // 40 give 72 sideways and 25 upward.
        List<Vector3> endPosList = hitChrList.Select((aChrStatus, index) =>
            myStatus.nowpos
            + ((index == 0) ? Vector3.left : Vector3.right) * ((myStatus.sizeH + aChrStatus.sizeH) * 0.8f)
            + Vector3.up * (myStatus.sizeH * 0.5f)).ToList();
        hitChrList.ForEach(aChrStatus => {
            aChrStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
            // The flag set here is cleared per foe in _CalamityCrossDamage.
            aChrStatus.setStatusFlag(134217728ul);
        });

        // Positions ease from start to end over 0.3 seconds with QuadOut.
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t => {
            for (int i = 0; i < hitChrList.Count; i++) {
                Vector3 movePos = NikuEase.Lerp(startPosList[i], endPosList[i], _t, NikuEase.EASING.QuadOut);
                hitChrList[i].setNowPos(movePos, false);
            }
        }, 0.3f));

        yield return this.WaitForFixedSeconds(0.3f);
    }

    /// <summary>
    /// 落とす: the user and the held foes leap up together and crash down onto the user's spot.
    /// </summary>
    IEnumerator _PhaseSP_CalamityCrossDropMotion(ChrStatus myStatus,
        List<ChrStatus> hitChrList, List<ChrStatus> chrList)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // The jump is a drawn offset on the balls, while the user's nowpos stays put.
        Vector2 jumpOffset = Vector2.up * 150f;
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t => {
            chrList.ForEach(aChrStatus => aChrStatus.chrBall.SetOffsetPos(NikuEase.Lerp(Vector2.zero, jumpOffset, _t, NikuEase.EASING.QuadOut)));
        }, 0.25f));

        // The foes fall onto the user's head position, crossing over it.
        Vector3 hitPos = myStatus.nowpos + Vector3.up * (myStatus.sizeH * 0.5f);
        // The start positions are read after the hold, which are the beside-the-user spots.
        List<Vector3> startPosList = hitChrList.Select(aChrStatus => aChrStatus.nowpos).ToList();
        // Over 0.15 seconds the offset falls back to zero and the foes slide onto hitPos, both
        // with QuadIn.
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t => {
            chrList.ForEach(aChrStatus => aChrStatus.chrBall.SetOffsetPos(NikuEase.Lerp(jumpOffset, Vector2.zero, _t, NikuEase.EASING.QuadIn)));
            for (int i = 0; i < hitChrList.Count; i++) {
                hitChrList[i].setNowPos(NikuEase.Lerp(startPosList[i], hitPos, _t, NikuEase.EASING.QuadIn), false);
            }
        }, 0.15f));
    }

    /// <summary>
    /// 復帰演出: surviving foes hop back up, the user returns to its waiting pose.
    /// </summary>
    IEnumerator _CalamityCrossRestore(ChrStatus myStatus,
        List<ChrStatus> hitChrList, List<ChrStatus> chrList)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        List<Coroutine> coList = new List<Coroutine>();
        // Only living foes hop away, and each side is chosen from the foe's x against the user's.
        hitChrList.FindAll(aChrStatus => aChrStatus.isEnemyAlive).ForEach(aChrStatus => {
            aChrStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
            aChrStatus.chrBall.SetOffsetRotZ(0f, false);
            // Each foe lands one combined size away from the user, on its own side.
            Vector2 side = (aChrStatus.nowpos.x < myStatus.nowpos.x) ? Vector2.left : Vector2.right;
            // For example, user sizeH 50 and foe 40 put the landing 90 units to that side.
            aChrStatus.chrBall.SetCommonJumpTurnTo(myStatus.nowpos2 + side * (myStatus.sizeH + aChrStatus.sizeH), 40, 3, 0, 0);
            // Every jumper's ready-wait is collected, and the user's wait is added below.
            coList.Add(StartCoroutine(aChrStatus.chrBall.WaitForConfReady()));
        });
        myStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
        myStatus.chrBall.SetCommonJumpTurnTo(myStatus.nowpos, 40, 3, 0, 0);
        coList.Add(StartCoroutine(myStatus.chrBall.WaitForConfReady()));

        // The restore ends only when all jumps report ready.
        yield return this.WaitForCoroutineGroup(coList);
    }

    int _CalamityCrossDamage (ChrStatus myStatus,
        List<ChrStatus> hitChrList, List<ChrStatus> chrList)
    {
        // ダメージ
        _StartSkillOnomatopoeia(myStatus.chrid, 30, 50);

        // The bound effect and the sound start together with the sound word.
        G_BoundEffect.SetBoundEx(40, 0.5f, false, 15);
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_29, 1.0f);

        int result = 0;

        hitChrList.ForEach(aHitChr => {
            // ダメージ計算
            int damage = (int)GetSkillDmage(aHitChr.chrid);
            // The base skill damage goes through the SP update with hit type LAST.
            damage = (int)ACTUAL_SP_UpdateDmage(aHitChr.chrid, 
                    G_SklUseID, damage, -1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);

            // ダメージなどの演出
            _SetSkillHitEffect(G_SklUseID, aHitChr.chrid, aHitChr.nowpos, 0.25f, false, false, myStatus);
            int chrDmage = aHitChr.getSklDmage();
            // The displayed and summed value is damage minus getSklDmage. For example, 1200 minus
            // 200 shows 1000.
            SetHitDmagePos(aHitChr.chrid, G_SklUseID, damage - chrDmage);
            result += damage - chrDmage;
            // Clears the flag set in _PhaseSP_CalamityCrossHoldMotion.
            aHitChr.clrStatusFlag(134217728ul);
        });

        // 速度ゼロ
        G_Ring.ChrList.ForEach(aChrStatus => aChrStatus.setMoveSpd(0));

        // The result is the sum of the net values shown for each foe.
        return result;
    }
    #endregion

    #region SP演出「クロウフェザーファイヤーボール」
    /// <summary>
    /// SP演出「クロウフェザーファイヤーボール」開始
    /// </summary>
    public void PhaseCrowFeatherFireBall()
    {
        _PhaseCrowFeatherFireBall();
    }

    /// <summary>
    /// スキル 矢印計算
    /// </summary>
    /// <param name="_firstFlag"> 近くに誰もいない時始めにセットする </param>
    public void CrowFeatherFireBallSkillArrow(bool _firstFlag)
    {
        _UpdateTagergetArrow(_firstFlag);
    }

    /// <summary>
    /// SP演出「クロウフェザーファイヤーボール」セットアップ開始
    /// </summary>
    void _PhaseCrowFeatherFireBall()
    {
        G_SklUseID = G_Ring.G_PhaseID;
        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VSALL, false);        // SP ブレイク無効
        // Equal drag points are nudged one unit down on y, as the cross-smash start does.
        if (G_VectED == G_VectST) {
            G_VectED = new Vector2(G_VectED.x, G_VectED.y-1f);
        }
        // ボールの回転はリセット
        G_ChrBall[G_SklUseID].SetOffsetRotZ(0, false);
        SetCharaPat(G_SklUseID, NIKU_ENUMS.DISPPAT.WAIT);

        // The phase waits in SKLEXECWAIT until the coroutine moves it on.
        SetPhaseSts(PHASE_STS.SKLEXECWAIT);
        StartCoroutine(_PhaseSP_CrowFeatherFireBall());
    }
    #endregion
}
