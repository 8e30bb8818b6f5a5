/*
 * Plays the ShutterChance special skill as one chained coroutine. _PhaseSP_ShutterChance_Start
 * builds ShutterChanceExecutionData from the skill user and hit ids, enters 1-vs-all SP mode and
 * starts _PhaseSP_ShutterChance, which awaits each stage in turn. Preparation puts every target
 * character within a rank-dependent radius of the hit character into TargetEnemy and flags it. The
 * picture, absorb and falling stages then animate those same characters in TargetEnemy order,
 * while Book, bg and whiteOut play the magazine scene. Damage comes once per target during the
 * fall and again as follow-up damage; CleanUp then restores surviving targets and destroys the
 * created objects before TURNEND.
 */
using NORVIRIX;
using Beltelio;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class SeqBattle : UIBase {
    /// <summary>
    /// The phase stays in SKLEXECWAIT until the coroutine sets TURNEND as its last step.
    /// </summary>
    private void _PhaseSP_ShutterChance_Start() {
        ShutterChanceExecutionData execInfo = new ShutterChanceExecutionData();
        execInfo.Initialize(G_SklUseID, G_SklHitID);
        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VSALL, false);
        SetPhaseSts(PHASE_STS.SKLEXECWAIT);
        StartCoroutine(_PhaseSP_ShutterChance(execInfo));
    }

    private IEnumerator _PhaseSP_ShutterChance(ShutterChanceExecutionData execInfo) {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // The stage order is required. TakePicture reads the TargetEnemy that Preparation fills,
        // AbsorbPicture walks the pictureList that TakePicture fills, and EnemyFalling reads bg's
        // position as ShowMagazine left it.
        ShutterChance_Preparation(execInfo);
        yield return StartCoroutine(ShutterChance_TakePicture(execInfo));
        yield return StartCoroutine(StartToEndCutinCo());
        yield return StartCoroutine(ShutterChance_AbsorbPicture(execInfo));
        yield return StartCoroutine(ShutterChance_ShowMagazine(execInfo));
        yield return StartCoroutine(ShutterChance_EnemyFalling(execInfo));
        yield return StartCoroutine(spMobAnaStart(execInfo.totalDamage));

        // Runs after the falls, so the follow-up damage from ACTUAL_SP_UpdateDamageWithAddStatus
        // is added on top of each target's fall hit. It uses zero skill damage and zero hit count.
        foreach (ChrStatus enemyStatus in execInfo.TargetEnemy) {
            execInfo.totalDamage += (int)ACTUAL_SP_UpdateDamageWithAddStatus(
                _rcvid: enemyStatus.chrid,
                _atkid: execInfo.atkId,
                _skldmage: 0,
                _hitcnt: 0,
                _hitCntType: NIKU_ENUMS.HIT_COUNT_TYPE.LAST
            );
            SetHitDmagePos(enemyStatus.chrid, execInfo.atkId, 0);
        }

        execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
        // The return jump to atkInitialPos is not awaited; it plays while spMobAnaStart runs.
        execInfo.atkBall.SetCommonJumpTurnTo((Vector2)execInfo.atkInitialPos, 300f, 3f);
        yield return StartCoroutine(spMobAnaStart(execInfo.totalDamage));
        ShutterChance_CleanUp(execInfo);
        SetPhaseSts(PHASE_STS.TURNEND);
    }

    private void ShutterChance_Preparation(ShutterChanceExecutionData execInfo) {
        execInfo.atkBall.SetOffsetRotZ(0f);
        execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
        execInfo.atkBall.BackFireOFF();
        execInfo.atkBall.ChgChrIdleOFF();
        execInfo.atkStatus.ToggleAllEffects(false);
        // A character qualifies when its distance from rcvStatus is at most the rank radius plus
        // half its sizeH. Example: radius 100 and sizeH 60 give 130, so an enemy 125 away is taken
        // and one 131 away is skipped.
        float hitRadiusWithRank = ShutterChanceExecutionData.GetHitAreaRadiusByRank(execInfo.skillRank);

        // Walks the 20 character slots in index order, which becomes the order of TargetEnemy and
        // so of every later stage.
        for (int enIndex = 0; enIndex < 20; enIndex++) {
            if (enIndex == G_SklUseID)
                continue; //自分は弾かれる

            ChrStatus enemyStatus = G_Ring.ChrList[enIndex];

            if (!enemyStatus.isTargetChr())
                continue;

            float finalHitArea = hitRadiusWithRank + enemyStatus.sizeH * 0.5f;
            // Distance is measured from the hit character, not the attacker. The hit character
            // itself, if it passes isTargetChr and is not the user, sits at distance 0.
            float distance = Vector2.Distance(execInfo.rcvStatus.nowpos2, enemyStatus.nowpos2);

            if (distance > finalHitArea)
                continue;

            execInfo.TargetEnemy.Add(enemyStatus);
            enemyStatus.setStatusFlag(ChrStatus.STS_FLAG.FLAG_SHUTTERCHANCE_TARGET);
        }

        // Unlike the LoveSuicida filter, this list holds only the targets and not the attacker.
        CommonDropOtherToFilterBack(execInfo, execInfo.TargetEnemy);
    }

    private IEnumerator ShutterChance_TakePicture(ShutterChanceExecutionData execInfo) {
        // pictureList is rebuilt on each run; CleanUp destroys its entries.
        execInfo.pictureList = new List<SpSkillEffect<ShuttleChance_Picture>>();

        // Pictures are started 0.05s apart and not awaited. With 4 targets they start at 0, 0.05,
        // 0.10 and 0.15s, and this returns one fixed update after the last start, while the later
        // pictures' 0.3s drops are still playing.
        foreach (ChrStatus enemyStatus in execInfo.TargetEnemy) {
            StartCoroutine(ShutterChance_CreatePicture(execInfo, enemyStatus));

            yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.05f);
        }

        yield return YieldInstructionCache.WaitForFixedUpdate;
    }

    private IEnumerator ShutterChance_CreatePicture(ShutterChanceExecutionData execInfo, ChrStatus target) {
        // The picture is created at end of frame. Because the starts are staggered, pictureList
        // still ends up in TargetEnemy order.
        yield return YieldInstructionCache.WaitForEndOfFrame;

        SpSkillEffect<ShuttleChance_Picture> temp = new SpSkillEffect<ShuttleChance_Picture>(BulletManager.Instance.gameObject, SpSkillEffectPrefabType.Other, "PictureFrame");
        execInfo.pictureList.Add(temp);

        temp.localPosition = target.nowpos2;

        // The frame panel starts its render queue 3 below the clipping panel, so it is drawn
        // before the clipped picture.
        int pictDepth = 3605;
        temp.script.clippingPanel.renderQueue = UIPanel.RenderQueue.StartAt;
        temp.script.clippingPanel.startingRenderQueue = pictDepth;
        temp.script.framePanel.renderQueue = UIPanel.RenderQueue.StartAt;
        temp.script.framePanel.startingRenderQueue = pictDepth - 3;

        temp.SetActive(true);
        temp.script.setPicture(target);

        // The character's display, life gauge, effects and idle are switched off so the picture
        // stands in for it. CleanUp switches them back on only for survivors.
        target.chrBall.SetCharaDispOFF();
        target.HideLifeGaugeIfMyClientEnemy();
        target.ToggleAllEffects(false);
        target.chrBall.ChgChrIdleOFF();

        Vector2 endPos = target.nowpos2;
        Vector2 startPos = endPos + Vector2.up * 150f;

        // The final spin has a random sign and a random magnitude from GetRand between
        // SHOWROOM_TURN_TIMELIMIT and 360.
        float endAngle = (NikuMath.GetRandBool() ? 1 : -1) * (int)NikuMath.GetRand(SHOWROOM_TURN_TIMELIMIT, 360, true);

        yield return StartCoroutine(Fade.FloatFade((float _t) => {
            float angle = NikuEase.Lerp(0f, endAngle, _t, NikuEase.EASING.Linear);
            var pos = (Vector2)NikuEase.Lerp(startPos, endPos, _t, NikuEase.EASING.Linear);
            temp.localPosition = pos;
            temp.localEulerAngles = new Vector3(0f, 0f, angle);
        }, 0.3f));
    }

    private IEnumerator ShutterChance_AbsorbPicture(ShutterChanceExecutionData execInfo) {
        foreach (ChrStatus target in execInfo.TargetEnemy) {
            // Writes each target's id to the debug console.
            Debug.Log("HOLLANDE: " + target.chrid);
        }

        foreach (SpSkillEffect<ShuttleChance_Picture> picture in execInfo.pictureList) {
            ChrStatus target = picture.script.targetChr;
            ChrBall targetBall = target.chrBall;
            Vector2 initialPos = target.nowpos2;
            // The Bezier control point is the midpoint plus (250, 250). Example: a target at (100,
            // 0) and the Book at (0, 0) give a control point of (300, 250).
            Vector2 curvedPos = (initialPos + (Vector2)execInfo.Book.localPosition) * 0.5f + Vector2.one * 250f;

            // All pictures animate in parallel for 0.25s, but the method waits only 0.15s, so
            // ShowMagazine begins while they are still moving.
            StartCoroutine(Fade.FloatFade((float _t) => {
                Vector2 pos;

                // The character follows the curve while its picture moves straight with CircuOut,
                // so the two split apart mid-flight and meet again at the Book. The character
                // shrinks to a quarter and the picture to 0.15.
                pos = NikuEase.CubeBezierCurve(initialPos, curvedPos, execInfo.Book.localPosition, _t);
                target.setNowPos(pos, false);
                targetBall.SetPos(pos);
                targetBall.SetOffsetRotZ(NikuEase.Lerp(0f, 360f * 2f, _t, NikuEase.EASING.CircuOut));

                pos = NikuEase.Lerp(
                    initialPos,
                    execInfo.Book.localPosition,
                    _t,
                    NikuEase.EASING.CircuOut);
                targetBall.SetBodyScale(NikuEase.Lerp(Vector3.one, Vector3.one * 0.25f, _t, NikuEase.EASING.Linear));
                picture.localPosition = pos;
                picture.localScale = NikuEase.Lerp(Vector3.one, Vector3.one * 0.15f, _t, NikuEase.EASING.Linear);
            }, 0.25f));
        }

        yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.15f);
    }

    private IEnumerator ShutterChance_ShowMagazine(ShutterChanceExecutionData execInfo) {
        yield return YieldInstructionCache.WaitForEndOfFrame;
        SortFlag = true;
        RingCamera.ZoomInFree(execInfo.atkStatus.nowpos2.x, execInfo.atkStatus.nowpos2.y, 0.25f, _zoomScale: 1.5f);

        // Book timeline: shown closed, opened after 0.1s, then 0.5s later set animating while the
        // white-out starts over 0.5s.
        execInfo.Book.SetActive(true);
        execInfo.Book.script.closeBook();

        yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.1f);
        execInfo.Book.script.openBook();
        yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.5f);

        execInfo.Book.script.animatingBook();
        execInfo.whiteOut.SetActive(true);
        execInfo.whiteOut.script.Init();
        execInfo.whiteOut.script.WhiteOut(0.5f);

        //book rise
        yield return StartCoroutine(Fade.FloatFade((float _t) => {//SET BOOK POS
            // The Book and bg rise together by 100 over 1s, and bg becomes visible only after the
            // rise.
            Vector2 pos = (Vector2)NikuEase.Lerp(Vector2.zero, Vector2.up * 100f, _t, NikuEase.EASING.Linear);
            execInfo.Book.localPosition = pos;
            execInfo.bg.localPosition = pos;
        }, 1f));
        SoundManagerUI.Instance.PlaySE(SeId.SE_171);
        execInfo.bg.SetActive(true);
        execInfo.bg.script.StartBGAnimation(0.4f);
        yield return execInfo.whiteOut.script.WhiteFadeOut(0f);

        execInfo.Book.script.openBook();

        //keep shot for 1.5 secs
        yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 1.5f);
        // These are only hidden here; CleanUp destroys them.
        execInfo.whiteOut.SetActive(false);
        execInfo.bg.SetActive(false);

        // Only the Book is lowered, so bg keeps its raised localPosition, which EnemyFalling
        // reads.
        yield return StartCoroutine(Fade.FloatFade((float _t) => {//SET BOOK POS
            Vector2 pos = (Vector2)NikuEase.Lerp(Vector2.up * 100f, Vector2.zero, _t, NikuEase.EASING.Linear);
            execInfo.Book.localPosition = pos;
        }, 0.5f));
        yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.5f);

        execInfo.Book.script.closeBook();

        SoundManagerUI.Instance.PlaySE(SeId.SE_28);
        _SetSkillHitEffect(
            execInfo.atkId,
            execInfo.rcvId,
            execInfo.atkStatus.nowpos2,
            0.01f,
            false,
            false,
            execInfo.rcvStatus,
            0.5f,
            0.5f,
            true
        );

        G_BoundEffect.SetBoundEx(150d, 0.1f);
        yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.5f);
        RingCamera.ZoomOUT(0.25f);
        yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.25f);
    }

    /// <summary>
    /// Targets fall one after another, each taking 0.3s before the next begins, on the same arc as
    /// the LoveSuicida toss but anchored on bg. Example: bg at (0, 100) gives impactPos (0, 300)
    /// and directionMod 1, so each target leaves toward x between 300 and 450.
    /// </summary>
    private IEnumerator ShutterChance_EnemyFalling(ShutterChanceExecutionData execInfo) {
        foreach (ChrStatus target in execInfo.TargetEnemy) {
            ChrBall targetBall = target.chrBall;
            Vector2 targetStartPos = target.nowpos2;
            Vector2 impactPos = (Vector2)execInfo.bg.localPosition + Vector2.up * 200f;
            int directionMod = execInfo.bg.localPosition.x >= 0 ? 1 : -1;
            Vector2 outsidePos = new Vector2(
                (300f + (float)NikuMath.GetRandFLogic(0f, 150f)) * directionMod,
                execInfo.bg.localPosition.y + (float)NikuMath.GetRandFLogic(-75f, 75f));
            // The target spins -1 when bg's x is at or right of the target's starting x, and +1
            // otherwise.
            int initialRotationDirection = execInfo.bg.localPosition.x >= targetStartPos.x ? -1 : 1;

            StartCoroutine(targetBall.ShadowScaleOut(0.15f, 0.3f, 0.3f, 0.3f, Easing.QuadOut));
            StartCoroutine(Fade.FloatFade((float _t) => {
                Vector2 pos = (Vector2)NikuEase.Lerp(targetStartPos, impactPos, _t, NikuEase.EASING.Linear);
                target.setNowPos(pos);
                targetBall.SetPos(pos);

                float offsetY = NikuEase.LerpWave(0f, 250f, _t, NikuEase.EASINGWAVE.QuadOutInWave);
                targetBall.SetOffsetPos(Vector2.up * offsetY);

                float rotZ = NikuEase.Lerp(0f, 360f * 2.5f, _t, NikuEase.EASING.Linear) * initialRotationDirection;
                targetBall.SetOffsetRotZ(rotZ);
            }, 0.3f));

            yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.15f);

            StartCoroutine(targetBall.ShadowScaleIn(0.15f, 0.3f, 0.3f, 0.3f, Easing.QuadIn));
            StartCoroutine(Fade.FloatFade((float _t) => {
                float transformY = NikuEase.LerpWave(0f, 250f, _t, NikuEase.EASINGWAVE.QuadOutInWave);
                execInfo.bg.script.SetOffsetPos(Vector2.up * transformY);
            }, 0.3f));

            yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.15f);

            _SetSkillHitEffect(execInfo.atkId, target.chrid, target.nowpos2 + Vector2.down * target.sizeH, 0.25f, false, false, execInfo.atkStatus);
            SoundManagerUI.Instance.PlaySE(SeId.SE_29);

            // Damage is the weak-checked skill damage with a hit count of 1, truncated to int for
            // display.
            int skillDmg = (int)GetSkillDamageWeakCheck(target.chrid, false);
            int damage = (int)BKUP_SP_UpdateDmage(
                target.chrid,
                execInfo.atkId,
                skillDmg,
                1,
                NIKU_ENUMS.HIT_COUNT_TYPE.LAST);

            target.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
            targetBall.ChgChrIdleOFF();
            SetHitDmagePos(target.chrid, execInfo.atkId, damage);
            target.chrLife.HideDamageAnime();
            StartCoroutine(Fade.FloatFade((float _t) => {
                Vector2 pos = (Vector2)NikuEase.Lerp(impactPos, outsidePos, _t, NikuEase.EASING.Linear);
                target.setNowPos(pos);
                targetBall.SetPos(pos);

                float offsetY = NikuEase.LerpWave(0f, 250f, _t, NikuEase.EASINGWAVE.QuadOutInWave);
                targetBall.SetOffsetPos(Vector2.up * offsetY);

                // The exit spin goes from -180 to -900, two full turns, with its sign set by bg's
                // side.
                float rotZ = NikuEase.Lerp(-180f, -360f * 2.5f, _t, NikuEase.EASING.Linear) * directionMod;
                targetBall.SetOffsetRotZ(rotZ);
            }, 0.3f));
        }
    }

    /// <summary>
    /// The target drops from 1000 above over 0.3s while turning by SD_ROT_RETURNJUMP from
    /// KMO_TURN_ROT or 90. It then bounces with a height that shrinks from sizeH to 0, and finally
    /// takes GetSkillDmage(G_SklHitID) damage with a hit count of 3.
    /// </summary>
    private IEnumerator ShutterChance_FallMovement(ShutterChanceExecutionData execInfo, ChrStatus target) {
        float startAngle = NikuMath.GetRandBool() ? KMO_TURN_ROT : 90f;
        target.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
        yield return Fade.FloatFade((float _t) => {
            target.chrBall.SetOffsetPos((Vector2)NikuEase.Lerp(
                Vector3.up * 1000f,
                Vector3.zero,
                _t, NikuEase.EASING.Linear));
            target.chrBall.SetOffsetRotZ(NikuEase.Lerp(startAngle, startAngle + SD_ROT_RETURNJUMP, _t, NikuEase.EASING.Linear));
        }, 0.3f);
        SoundManagerUI.Instance.PlaySE(SeId.SE_57);
        yield return Fade.FloatFade((float _t) => {
            float targetSizeH = NikuEase.Lerp(target.sizeH, 0f, _t, NikuEase.EASING.Linear);
            target.chrBall.SetOffsetPos((Vector2)NikuEase.LerpWave(Vector3.zero, Vector3.up * targetSizeH, _t, NikuEase.EASINGWAVE.QuadOutInWave, 2f));
        }, 0.2f);
        int skillDmg = (int)GetSkillDmage(G_SklHitID);
        int damage = (int)BKUP_SP_UpdateDmage(
            target.chrid,
            execInfo.atkId,
            skillDmg,
            3,
            NIKU_ENUMS.HIT_COUNT_TYPE.LAST);

        SetHitDmagePos(target.chrid, execInfo.atkId, damage);
        target.chrLife.ShowDamageAnime();
    }

    /// <summary>
    /// Resets the attacker's offset, tilt and effects, then restores each surviving target.
    /// </summary>
    private void ShutterChance_CleanUp(ShutterChanceExecutionData execInfo) {
        SortFlag = true;

        RingCamera.ZoomOUT(0.25f);

        execInfo.atkBall.SetBodyDispON();
        execInfo.atkBall.SetOffsetPos(Vector3.zero);
        execInfo.atkBall.SetOffsetRotZ(0f);
        execInfo.atkStatus.ToggleAllEffects(true);

        foreach (ChrStatus eStatus in execInfo.TargetEnemy) {
            // Defeated targets are skipped and stay where and how their fall left them. Their
            // pictures are still destroyed below.
            if (!eStatus.isEnemyAlive)
                continue;

            eStatus.chrBall.SetCharaDispON();
            eStatus.chrBall.SetOffsetRotZ(0f);
            eStatus.chrBall.ChgChrIdleON();
            eStatus.chrBall.SetOffsetPos(Vector3.zero);
            eStatus.ToggleAllEffects(true);
            SetCharaPat(eStatus.chrid, NIKU_ENUMS.DISPPAT.WAIT);
        }

        foreach (SpSkillEffect<ShuttleChance_Picture> icon in execInfo.pictureList) {
            icon.Destroy();
        }

        execInfo.MiniChara.SafeDestroy();
        execInfo.Book.SafeDestroy();
        execInfo.bg.SafeDestroy();
        execInfo.whiteOut.SafeDestroy();
    }
}
