using NORVIRIX;
using Beltelio;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Niku.Models.Data;

public partial class SeqBattle
{
    /// <summary>
    /// 絶対的一撃用　タコジェット
    /// </summary>
    private IEnumerator AntiChoujinTorpedoRaidOn(AntiChoujinTorpedoInfo _spInfo, Vector3 _startPos, float _takeTime)
    {

        yield return YieldInstructionCache.WaitForFixedUpdate;//1F待ち

        //3連弾自機処理
        _spInfo.atkMainStatus.setNowPos(_startPos);
        _spInfo.atkMainBall.SetOffsetRotZ(-55f, true);
        Vector2 startOffset = new Vector2(850f, 600f);
        _spInfo.atkMainBall.SetOffsetPos(startOffset);
        float sizeRate = _spInfo.atkMainStatus.isLBoss ? _spInfo.atkMainStatus.sizeH * 0.65f : _spInfo.atkMainStatus.sizeH;
        Vector2 boundOffset = new Vector2(sizeRate ,sizeRate * 0.75f);
        Vector2 endOffset = new Vector2(sizeRate, sizeRate * 1.1f);
        _spInfo.atkMainBall.SetBodyDispON();
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
            (t) =>
            {
                _spInfo.atkMainBall.SetOffsetPos(NikuEase.Lerp(startOffset, boundOffset, t, NikuEase.EASING.QuadOut));
            }
            , _takeTime - 0.15f));
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
            (t) =>
            {
                _spInfo.atkMainBall.SetOffsetPos(NikuEase.Lerp(boundOffset, endOffset, t, NikuEase.EASING.QuadIn));
            }
            , 0.15f));
    }

    /// <summary>
    /// 絶対的一撃用　タコジェット
    /// </summary>
    private IEnumerator AntiChoujinTorpedoSubmarineFadeOut(AntiChoujinTorpedoInfo _spInfo)
    {

        yield return YieldInstructionCache.WaitForFixedUpdate;//1F待ち


        Vector3 startPos = _spInfo.UboatEffect.localPosition;
        Vector3 endPos = new Vector3(472.5f, -360f, 0f);
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
            (t) =>
            {
                _spInfo.UboatEffect.localPosition = NikuEase.Lerp(startPos, endPos, t, NikuEase.EASING.Linear);
            }
            , 0.3f));


        _spInfo.UboatEffect.SetActive(false);
    }

    /// <summary>
    /// 絶対的一撃用　タコジェット
    /// </summary>
    private IEnumerator AntiChoujinTorpedoTorpedoGuidance(AntiChoujinTorpedoInfo _spInfo)
    {

        
        yield return YieldInstructionCache.WaitForFixedUpdate;//1F待ち

        _spInfo.TorpedoTrailEffect.Stop();
        _spInfo.TorpedoTrailEffect.Clear();
        _spInfo.TorpedoTrailEffect.gameObject.SetActive(false);

        //プレイヤーが囮になって移動
        //魚雷エフェクト出現
        Vector3 startPos = new Vector3(-472.5f, 705f, 0f);
        _spInfo.atkMainStatus.setNowPos(startPos);
        _spInfo.atkSubStatus.setNowPos(startPos);
        _spInfo.TorpedoEffect.localScale = new Vector3(-1f, 1f, 1f);

        float angle = (float)NikuMath.GetPoint2Ang(startPos, _spInfo.rcvPos);//from から　toへの角度
        _spInfo.atkMainBall.SetOffsetRotZ(angle, true);
        _spInfo.TorpedoEffect.localEulerAngles = Vector3.forward * angle;

        Vector3 endPos = new Vector3(_spInfo.rcvPos.x - 75f, _spInfo.rcvPos.y + 50f, 0f);
        _spInfo.TorpedoEffect.SetActive(true);
        _spInfo.atkMainBall.SetBodyDispON();
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
            (t) =>
            {
                Vector3 nowPos = NikuEase.Lerp(startPos, endPos, t, NikuEase.EASING.Linear);
                _spInfo.atkSubStatus.setNowPos(nowPos);
                _spInfo.atkMainStatus.setNowPos(nowPos);
            }
            , 0.35f));
    }

    /// <summary>
    /// 絶対的一撃用　タコジェット
    /// </summary>
    private IEnumerator AntiChoujinTorpedoDamageAction(AntiChoujinTorpedoInfo _spInfo)
    {
        Vector3 targetChrPos = _spInfo.rcvPos;

        // The torpedo's bomb goes off on the target.
        _spInfo.BombEffect.localPosition = (Vector2)_spInfo.rcvPos;


        yield return new WaitForFixedSeconds(.2f);

        _spInfo.BombEffect.SetActive(true);

        //ヒットエフェクト
        Vector3 effPos = targetChrPos + Vector3.right * 50f;
        _SetSkillHitEffect(_spInfo.skillUseId, _spInfo.rcvMainStatus.chrid, effPos, 0.25f, false, false, _spInfo.atkMainStatus, 1f, 1f);

        GimicManager.GIMIC_OBJ_ID objId = GimicManager.GIMIC_OBJ_ID.FIRE;
        switch (G_SkillType2)
        {
            case TagSpecialData.Type.IMAGINE:
                objId = GimicManager.GIMIC_OBJ_ID.STAR;
                break;
            case TagSpecialData.Type.AIROU:
                objId = GimicManager.GIMIC_OBJ_ID.HEART;
                break;
        }

        //中央標的
        if (GimicManager.Instance.GimicActive)
            GimicManager.Instance.SetGimicPrefab(targetChrPos.x, targetChrPos.y, objId, 5f, 1f, 1f);

        SoundManagerUI.Instance.PlaySE(SeId.SE_160);//キャラアイコン出現
        SoundManagerUI.Instance.PlaySE(SeId.SE_30, 1);//もげ

        //ダメージ算出と表示
#if ROM
        _UpdateSpLastButtleAddDmg(_spInfo.skillUseId, _spInfo.rcvMainStatus.chrid);//バトル終了前に報酬アイテム増加位置を計算しておく
#endif
        int dmg = (int)ACTUAL_SP_UpdateDamageWithAddStatus(_spInfo.rcvMainStatus.chrid, _spInfo.skillUseId, 25, 0);
        SetHitDmagePos(_spInfo.rcvMainStatus.chrid, _spInfo.skillUseId, dmg);

        yield return 0;
        //死ぬ
    }

    /// <summary>
    /// 絶対的一撃用　タコジェット
    /// </summary>
    private IEnumerator AntiChoujinTorpedoMainBailout(AntiChoujinTorpedoInfo _spInfo)
    {

        yield return YieldInstructionCache.WaitForFixedUpdate;//1F待ち

       
        Vector3 startPos = _spInfo.atkMainPos;
        Vector3 endPos = _spInfo.atkMainInitialPos;
        float startAngle = _spInfo.atkMainBall.GetOffsetRotZ();
        int loopNum = 2;

        //影ＯＮ
        _spInfo.atkMainBall.SetShadowON();
        _spInfo.atkMainBall.SetCommonJumpTurn(startPos, endPos, 200f, 1.75f, startAngle, 0f, loopNum);
        yield return StartCoroutine(_spInfo.atkMainBall.WaitForConfReady());
    }

    /// <summary>
    /// 絶対的一撃用　タコジェット
    /// </summary>
    private IEnumerator AntiChoujinTorpedoSubReturn(AntiChoujinTorpedoInfo _spInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;//1F待ち

        //サブ自機処理
        _spInfo.atkSubStatus.setNowPos(_spInfo.atkSubInitialPos);
        _spInfo.atkSubBall.SetPos(_spInfo.atkSubInitialPos);
        _spInfo.atkSubBall.SetOffsetPos(Vector2.up * 1000f);
        _spInfo.atkSubBall.SetCharaDispON();
        StartCoroutine(_spInfo.atkSubBall.ShadowScaleIn(0.3f));
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
            (t) =>
            {
                _spInfo.atkSubBall.SetOffsetPos(Vector2.up * NikuEase.Lerp(1000f, 0f, t, NikuEase.EASING.QuadIn));
            }
            , 0.3f));

    }

    /// <summary>
    /// 絶対的一撃用　タコジェット
    /// </summary>
    private IEnumerator AntiChoujinTorpedoExit(AntiChoujinTorpedoInfo _spInfo)
    {

        AntiChoujinTorpedoAssetDestroy(_spInfo);

        //味方を表示する、始動演出以外のスキルエフェクトを再度表示する
        DispSpChrEffectJump(true, _spInfo.TargetCharaIds);
        AntiChoujinTorpedoAllEffectsOnOff(true, _spInfo.TargetCharaIds);
        //プライオリティを戻す
        yield return StartCoroutine(AntiChoujinTorpedoChangePriority(false, _spInfo));

        //自機の位置をもどす
        _spInfo.atkMainBall.SetOffsetRotZ(0);
        _spInfo.atkSubBall.SetOffsetRotZ(0);
    }

    /// <summary>
    /// 絶対的一撃用　タコジェット
    /// アセットの破棄
    /// </summary>
    private void AntiChoujinTorpedoAssetDestroy(AntiChoujinTorpedoInfo _spInfo)
    {
        _spInfo.BgEffect.SafeDestroy();
        _spInfo.WhiteFadeEffect.SafeDestroy();
        _spInfo.UboatEffect.SafeDestroy();
        _spInfo.TorpedoEffect.SafeDestroy();
        _spInfo.BombEffect.SafeDestroy();
        _spInfo.ShotSmokeEffect.SafeDestroy();
    }

    public void FinishingDeathCrossSkillArrow(bool _firstFlag)
    {
        var wide = 100;
        _UpdateSingleTargetArrowWithArea(_firstFlag, wide);//渡す値は中心から何ピクセルか(200pixel単位で値が変わる)
        return;
    }

    //ここから始動演出の処理　
    public void PhaseFinishingDeathCrossStart()
    {
        FinishingDeathCrossInfo execInfo = new FinishingDeathCrossInfo();
        execInfo.Initialize(G_SklUseID, G_TagRunID, G_SklHitID, G_SkillType2);

        // カットイン・背景・セリフ登録
        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE2VSALL, false);

        StartCoroutine(PhaseSPFinishingDeathCross(execInfo));
    }

    private IEnumerator PhaseSPFinishingDeathCross(FinishingDeathCrossInfo execInfo)
    {
        yield return this.WaitForFixedSeconds(0.3f);

        _FinishingDeathCross_Preparation(execInfo);
        yield return _FinishingDeathCross_GetInPosition(execInfo);
        yield return this.WaitForFixedSeconds(0.3f);
        yield return StartToEndCutinCo();
        yield return _FinishingDeathCross_LaunchBullets(execInfo);

        // ダメージ
        execInfo.OtherRcv.ForEach((chrid) =>
        {
            int dmg = (int)ACTUAL_SP_UpdateDamageWithAddStatus(chrid, execInfo.skillUseId, 0, 0 , NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
            execInfo.totalDamage += dmg;
            SetHitDmagePos(chrid, execInfo.skillUseId, dmg);
        });

        yield return this.WaitForFixedSeconds(0.3f);
        yield return _FinishingDeathCross_DeathCrossAttack(execInfo);

        int mainDmg = (int)ACTUAL_SP_UpdateDamageWithAddStatus(execInfo.rcvMainId, execInfo.skillUseId, 0, 0, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        execInfo.totalDamage += mainDmg;
        SetHitDmagePos(execInfo.rcvMainId, execInfo.skillUseId, mainDmg);

        // 総ダメージ
        yield return StartCoroutine(spMobAnaStart(execInfo.totalDamage));

        _FinishingDeathCross_Cleanup(execInfo);

        SetPhaseSts(PHASE_STS.TURNEND);
        yield break;
    }

    private void _FinishingDeathCross_Preparation(FinishingDeathCrossInfo execInfo)
    {
        execInfo.ApplyToAtk((chrSts) =>
        {
            chrSts.ToggleAllEffects(false);
            chrSts.chrBall.ChgChrIdleOFF();
        });

        List<ChrStatus> statuses = new List<ChrStatus>();
        statuses.Add(execInfo.atkMainStatus);
        statuses.Add(execInfo.atkSubStatus);
        (GetAllEnemyInRange(execInfo.rcvMainInitialPos, 175f)).ForEach(chrId =>
        {
            statuses.Add(G_Ring.ChrList[chrId]);
        });

        CommonDropOtherToFilterBack(execInfo, statuses);
    }

    private IEnumerator _FinishingDeathCross_GetInPosition(FinishingDeathCrossInfo execInfo)
    {
        execInfo.atkMainStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
        execInfo.atkSubStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
        execInfo.atkMainBall.SetOffsetRotZ(0);
        execInfo.atkSubBall.SetOffsetRotZ(0);

        yield return NORVIRIX.Fade.FloatFade(
            (t) =>
            {
                Vector2 mainPos = NikuEase.Lerp(execInfo.atkMainInitialPos, execInfo.MainPos, t, NikuEase.EASING.Linear);
                execInfo.atkMainStatus.setNowPos(mainPos);
                execInfo.atkMainBall.SetPos(mainPos);

                Vector2 subPos = NikuEase.Lerp(execInfo.atkSubInitialPos, execInfo.SubPos, t, NikuEase.EASING.Linear);
                execInfo.atkSubStatus.setNowPos(subPos);
                execInfo.atkSubBall.SetPos(subPos);

                float offsetY = NikuEase.Lerp(0f, 200f, t, NikuEase.EASING.QuadOut);
                execInfo.atkMainBall.SetOffsetPos(Vector2.up * offsetY);
                execInfo.atkSubBall.SetOffsetPos(Vector2.up * offsetY);

                float scale = NikuEase.Lerp(1f, 1.2f, t, NikuEase.EASING.QuadOut);
                execInfo.atkMainBall.SetBodyScale(Vector2.one * scale);
                execInfo.atkSubBall.SetBodyScale(Vector2.one * scale);
            },
            0.3f
            );

        SoundManagerUI.Instance.PlaySE(SeId.SE_158);

        for (var i = 0; i < execInfo.skillProjectileCount; i++)
        {
            float angle = (float)NikuMath.GetRandFLogic(160f, 120f);
            int directionMod = (i % 4 <= 1) ? 1 : -1;

            Vector2 targetPos = ((i % 2 == 0) ? (execInfo.MainPos + Vector2.right * directionMod * execInfo.atkMainStatus.sizeH) : (execInfo.SubPos + Vector2.right * directionMod * execInfo.atkSubStatus.sizeH)) + Vector2.up * 200f;

            StartCoroutine(_FinishingDeathCross_SpawnBullets(execInfo.Bullets[i], angle * directionMod, targetPos, execInfo));
            yield return this.WaitForFixedSeconds(0.01f);
        }
    }

    private IEnumerator _FinishingDeathCross_SpawnBullets(SpSkillEffect<ThunderSaberBullet> bullet, float angle, Vector2 atkPos, FinishingDeathCrossInfo execInfo)
    {
        Vector2 startPos = atkPos - Vector2.up.GetRotated(angle) * (500f + bullet.localScale.y * bullet.script.height / 2f);
        Vector2 endPos = startPos + Vector2.up.GetRotated(angle) * 500f;

        bullet.localPosition = startPos;
        bullet.SetActive(true);
        bullet.localRotation = Quaternion.Euler(Vector3.forward * angle);

        yield return NORVIRIX.Fade.FloatFade(
            (t) =>
            {
                Vector2 nowPos = NikuEase.Lerp(startPos, endPos, t, NikuEase.EASING.QuadOut);
                bullet.localPosition = nowPos;
                float scale = NikuEase.Lerp(2f, 1.2f, t, NikuEase.EASING.QuadOut);
                bullet.localScale = Vector3.one * execInfo.BulletDefaultScale * scale;
            },
            0.1f
            );
    }

    private IEnumerator _FinishingDeathCross_LaunchBullets(FinishingDeathCrossInfo execInfo)
    {
        int currentBulletIndex = 0;
        int mainDirection = (execInfo.MainPos.x > execInfo.rcvMainInitialPos.x) ? 1 : -1;
        int subDirection = (execInfo.SubPos.x > execInfo.rcvMainInitialPos.x) ? 1 : -1;

        while (execInfo.skillProjectileCount - currentBulletIndex > 0)
        {
            StartCoroutine(NORVIRIX.Fade.FloatFade(
                (t) =>
                {
                    float offsetY = NikuEase.LerpWave(200f, 250f, t, NikuEase.EASINGWAVE.QuadOutInWave, 1f, 0f);

                    if (currentBulletIndex % 2 == 0) execInfo.atkMainBall.SetOffsetPos(Vector2.up * offsetY);
                    else execInfo.atkSubBall.SetOffsetPos(Vector2.up * offsetY);
                },
                0.025f)
                );

            yield return this.WaitForFixedSeconds(0.0125f);

            StartCoroutine(_FinishingDeathCross_BulletMovement(execInfo.Bullets[currentBulletIndex], execInfo, execInfo.TargetPos[currentBulletIndex]));
            currentBulletIndex++;
        }
    }

    private IEnumerator _FinishingDeathCross_BulletMovement(SpSkillEffect<ThunderSaberBullet> bullet, FinishingDeathCrossInfo execInfo, Vector2 targetPos)
    {
        Vector2 startPos = bullet.localPosition;
        Vector2 direction = ((targetPos - startPos).normalized);
        float angle = direction.GetAngle() - 90f;
        float pivotDistanceFromTarget = (bullet.script.height * execInfo.BulletDefaultScale) * 0.7f;
        Vector2 endPos = targetPos - Vector2.up.GetRotated(angle) * pivotDistanceFromTarget;

        bullet.SetActive(true);
        bullet.localRotation = Quaternion.Euler(Vector3.forward * angle);
        bool hitCheck = false;

        float travelDistance = Vector2.Distance(startPos, endPos);
        float duration = (travelDistance / execInfo.ProjectileSpeed);
        G_BoundEffect.SetBoundEx(40f , duration, true, 10);

        yield return NORVIRIX.Fade.FloatFade(
            (t) =>
            {
                Vector2 nowPos = NikuEase.Lerp(startPos, endPos, t, NikuEase.EASING.QuadOut);
                bullet.localPosition = nowPos;
                float scale = NikuEase.Lerp(1.2f, 1f, t, NikuEase.EASING.QuadOut);
                bullet.localScale = Vector3.one * execInfo.BulletDefaultScale * scale;
                float distance = Vector2.Distance(targetPos, nowPos);
                float bulletHeight= bullet.script.height * execInfo.BulletDefaultScale * scale;

                if (bulletHeight > distance)
                {
                    bullet.script.fill = distance / bulletHeight;
                    if(hitCheck == false)
                    {
                        hitCheck = _FinishingDeathCross_HitCheck(bullet, targetPos, execInfo);
                    }
                }              
            },
            duration
            );

        yield return NORVIRIX.Fade.FloatFade(
            (t) =>
            {
                bullet.script.alpha = NikuEase.Lerp(1f, 0f, t, NikuEase.EASING.QuadIn);
            },
            0.35f
            );
    }


    private bool _FinishingDeathCross_HitCheck(SpSkillEffect<ThunderSaberBullet> bullet, Vector2 checkPos, FinishingDeathCrossInfo execInfo)
    {
        RingStatus RingStatus = Instance.RingStatus;
        bool isEnemyHit = false;
        ChrStatus closestChrStatus = null;
        float closestDistance = 1000f;

        RingStatus.ChrList.ForEach((ChrStatus checkStatus) =>
        {
            int chrId = checkStatus.chrid;
            if (!checkStatus.isTargetChr())
                return;

            float distance = Vector2.Distance(checkStatus.nowpos, checkPos);

            if (distance - checkStatus.sizeH <= bullet.script.width * execInfo.BulletDefaultScale)
            {
                isEnemyHit = true;

                if(distance - checkStatus.sizeH < closestDistance)
                {
                    closestChrStatus = checkStatus;
                    closestDistance = distance - checkStatus.sizeH;
                }
            }
        });
        if (isEnemyHit)
        {
            int chrId = closestChrStatus.chrid;

            _SetSkillHitEffect(execInfo.skillUseId, chrId, checkPos, 0.25f, false, false, closestChrStatus, 1f, 1f, true);

            SoundManagerUI.Instance.PlaySE(SeId.SE_29);

            closestChrStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
            closestChrStatus.chrBall.ChgChrIdleOFF();

            int dmg = (int)BKUP_SP_UpdateDmage(chrId, execInfo.skillUseId, (int)GetSkillDmage(chrId), 1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
            SetHitDmagePos(chrId, execInfo.skillUseId, dmg);

            execInfo.AddTargets(chrId);
        }

        return isEnemyHit;
    }

    private IEnumerator _FinishingDeathCross_DeathCrossAttack(FinishingDeathCrossInfo execInfo)
    {
        execInfo.mainSaber.SetActive(true);
        execInfo.subSaber.SetActive(true);

        yield return NORVIRIX.Fade.FloatFade(
            (t) =>
            {
                float scale = NikuEase.Lerp(0f, 1f, t, NikuEase.EASING.BackOut);
                execInfo.mainSaber.localScale = Vector3.one * scale;
                execInfo.subSaber.localScale = Vector3.one * scale;
            },
            0.5f
            );

        SortFlag = false;
        yield return YieldInstructionCache.WaitForEndOfFrame;
        execInfo.atkMainBall.SetPriority(900);
        execInfo.mainSaber.script.RenderQueue = 3900;

        execInfo.atkMainStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.ATACK);
        execInfo.atkMainBall.SetOffsetRotZ(180f);
        execInfo.atkMainBall.SetBodyScale(Vector2.one * 1.5f);
        execInfo.mainSaber.localPosition = Vector2.left * 70f;
        execInfo.mainSaber.localRotation = Quaternion.Euler(Vector3.forward * 180f);//自身の左90度０

        Vector2 mainEndPos = execInfo.rcvMainStatus.nowpos2 + Vector2.left * execInfo.rcvMainStatus.sizeH * 0.9f + Vector2.up * execInfo.atkMainStatus.sizeH * 1.5f;
        yield return NORVIRIX.Fade.FloatFade(
            (t) =>
            {
                Vector2 mainPos = NikuEase.Lerp(execInfo.MainPos, mainEndPos, t, NikuEase.EASING.Linear);
                execInfo.atkMainStatus.setNowPos(mainPos);
                execInfo.atkMainBall.SetPos(mainPos);

                float offsetY = NikuEase.LerpWave(0f, 500f, t, NikuEase.EASINGWAVE.QuadOutInWave, 0.92f, 0.08f);
                execInfo.atkMainBall.SetOffsetPos(Vector2.up * offsetY);

                float rotZ = NikuEase.Lerp(180f, 0f, t, NikuEase.EASING.QuadInOut);
                execInfo.atkMainBall.SetOffsetRotZ(rotZ);

                var scale = NikuEase.Lerp(1.2f, 1f, t, NikuEase.EASING.BackIn);
                execInfo.atkMainBall.SetBodyScale(Vector2.one * scale);

                //剣の位置
                float swordAngle = NikuEase.Lerp(0, 90f, t , NikuEase.EASING.Linear);
                execInfo.mainSaber.localPosition = Vector2.left.GetRotated(swordAngle) * 70f;
                execInfo.mainSaber.localRotation = Quaternion.Euler(Vector3.forward * (180f - 2f * swordAngle));

                if(t >= 0.8f)
                {
                    execInfo.mainSaber.script.fill = NikuEase.Lerp(1f, 0.8f, (t - 0.8f) * 5f , NikuEase.EASING.QuadIn);
                }
            },
            0.5f
            );

        G_BoundEffect.SetBoundEx(100f, 0.3f, false, 15);
        _StartSkillOnomatopoeia(execInfo.rcvMainId, 30f, 50f, false , 1f,1f);//オノマトペ
        HitStop.Instance.SetHitStop(G_SklUseID, NIKU_ENUMS.HITTYPE.SKILL, true, 0f);
        GimicManager.Instance.SetGimicPrefab((execInfo.rcvMainInitialPos.x - execInfo.rcvMainStatus.sizeH * 0.9f), execInfo.rcvMainInitialPos.y, GimicManager.GIMIC_OBJ_ID.CRACK, 5f);

        _SetSkillHitEffect(execInfo.skillUseId, execInfo.rcvMainId, execInfo.rcvMainStatus.nowpos2 + Vector2.left * execInfo.rcvMainStatus.sizeH * 0.9f, 0.5f, false, false, execInfo.skillUseStatus);

        SoundManagerUI.Instance.PlaySE(SeId.SE_28);

        int mainDmg = (int)BKUP_SP_UpdateDmage(execInfo.rcvMainId, execInfo.skillUseId, (int)GetSkillDmage(execInfo.rcvMainId), 10, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);

        SetHitDmagePos(execInfo.rcvMainId, execInfo.skillUseId, mainDmg);

        execInfo.mainSaber.obj.transform.SetParent(execInfo.rcvMainBall.G_TransChrBase.transform);
        execInfo.rcvMainBall.SetKnockBack();

        execInfo.atkMainStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
        execInfo.atkMainBall.SetOffsetRotZ(180f);
        execInfo.atkMainBall.SetCommonJumpTurnTo(execInfo.atkMainInitialPos, 300f, 2f, 0f, 1);
        yield return execInfo.atkMainBall.WaitForConfReady();



        execInfo.atkSubBall.SetPriority(900);
        execInfo.subSaber.script.RenderQueue = 3900;

        execInfo.atkSubStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.ATACK);
        execInfo.atkSubBall.SetOffsetRotZ(180f);
        execInfo.atkSubBall.SetBodyScale(Vector2.one * 1.5f);
        execInfo.subSaber.localPosition = Vector2.left * 70f;
        execInfo.subSaber.localRotation = Quaternion.Euler(Vector3.forward * 180f);//自身の左90度０

        Vector2 subEndPos = execInfo.rcvMainStatus.nowpos2 + Vector2.right * execInfo.rcvMainStatus.sizeH * 0.9f + Vector2.up * execInfo.atkSubStatus.sizeH * 1.5f;
        yield return NORVIRIX.Fade.FloatFade(
            (t) =>
            {
                Vector2 subPos = NikuEase.Lerp(execInfo.SubPos, subEndPos, t, NikuEase.EASING.Linear);
                execInfo.atkSubStatus.setNowPos(subPos);
                execInfo.atkSubBall.SetPos(subPos);

                float offsetY = NikuEase.LerpWave(0f, 500f, t, NikuEase.EASINGWAVE.QuadOutInWave, 0.92f, 0.08f);
                execInfo.atkSubBall.SetOffsetPos(Vector2.up * offsetY);

                float rotZ = NikuEase.Lerp(180f, 0f, t, NikuEase.EASING.QuadInOut);
                execInfo.atkSubBall.SetOffsetRotZ(rotZ);

                var scale = NikuEase.Lerp(1.5f, 1f, t, NikuEase.EASING.BackIn);
                execInfo.atkSubBall.SetBodyScale(Vector2.one * scale);

                //剣の位置
                float swordAngle = NikuEase.Lerp(0, 90f, t, NikuEase.EASING.Linear);
                execInfo.subSaber.localPosition = Vector2.left.GetRotated(swordAngle) * 70f;
                execInfo.subSaber.localRotation = Quaternion.Euler(Vector3.forward * (180f - 2f * swordAngle));

                if (t >= 0.8f)
                {
                    execInfo.subSaber.script.fill = NikuEase.Lerp(1f, 0.8f, (t - 0.8f) * 5f, NikuEase.EASING.QuadIn);
                }
            },
            0.5f
            );

        G_BoundEffect.SetBoundEx(100f, 0.3f, false, 15);
        _StartSkillOnomatopoeia(execInfo.rcvMainId, -30f, 50f, false, 1f, 1f);//オノマトペ
        HitStop.Instance.SetHitStop(G_SklUseID, NIKU_ENUMS.HITTYPE.SKILL, true, 0f);
        GimicManager.Instance.SetGimicPrefab((execInfo.rcvMainInitialPos.x + execInfo.rcvMainStatus.sizeH * 0.9f), execInfo.rcvMainInitialPos.y, GimicManager.GIMIC_OBJ_ID.CRACK, 5f);

        _SetSkillHitEffect(execInfo.skillUseId, execInfo.rcvMainId, execInfo.rcvMainStatus.nowpos2 + Vector2.right * execInfo.rcvMainStatus.sizeH * 0.9f, 0.5f, false, false, execInfo.skillUseStatus);

        SoundManagerUI.Instance.PlaySE(SeId.SE_28);

        int subDmg = (int)BKUP_SP_UpdateDmage(execInfo.rcvMainId, execInfo.skillUseId, (int)GetSkillDmage(execInfo.rcvMainId), 10, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);

        SetHitDmagePos(execInfo.rcvMainId, execInfo.skillUseId, subDmg);
        execInfo.subSaber.obj.transform.SetParent(execInfo.rcvMainBall.G_TransChrBase.transform);
        execInfo.rcvMainBall.SetKnockBack();

        execInfo.atkSubStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
        execInfo.atkSubBall.SetOffsetRotZ(180f);
        execInfo.atkSubBall.SetCommonJumpTurnTo(execInfo.atkSubInitialPos, 300f, 2f, 0f, 1);
        yield return execInfo.atkSubBall.WaitForConfReady();
    }

    private void _FinishingDeathCross_Cleanup(FinishingDeathCrossInfo execInfo)
    {
        SortFlag = true;
        execInfo.ClearEffect();

        execInfo.ApplyToAtk((chrSts) =>
        {
            chrSts.ToggleAllEffects(true);
        });
    }
}
