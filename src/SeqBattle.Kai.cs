/*
 * Holds the step methods of two upgraded skills, plus one entry point for a third, on the battle
 * sequence class. For the sleeper hold, each method takes the same SleeperHoldKaiInfo. Preparation
 * creates the hold and body effects on it, and later steps read, move, show and hide them, so
 * Preparation has to run before GetInPosition and Finish. For the power extractor, the start
 * method builds a fresh PowerExtractorKaiInfo and launches a coroutine. _PhaseSPPowerExtractorKai
 * chains object creation, vacuum, cover, mixing and spit motions on that info, with fixed pauses
 * between them. Draw order is set by hand through SetPriority while SortFlag is off, and is
 * restored by setting the flag back.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Beltelio;

// スキル暴力的改造のメソッドを記述した部分クラス
public partial class SeqBattle : UIBase
{
	#region EdgeKai
    /// <summary>
    /// Initializes the info from the current skill user and hit ids. It spawns the hold effect
    /// under the particle root and a "Body" effect under the attacker's base transform, then enters
    /// 1-vs-1 mode and resets the attacker to a neutral pose with no fire effects.
    /// </summary>
    private void _SleeperHoldKai_Preparation(SleeperHoldKaiInfo execInfo)
    {
        execInfo.Initialize(G_SklUseID, G_SklHitID);

        execInfo.skillEfc = new SpSkillEffect<SleeperHoldKaiEffect>(
			ParticleEffect.Instance.gameObject, SpSkillEffectPrefabType.Main);
        execInfo.skillEfc.script.SetAttacker (execInfo.atkStatus);
        execInfo.skillEfc.script.SetTarget (execInfo.rcvStatus);
        execInfo.bodyChanger = new SpSkillEffect<GameObject>(
            execInfo.atkBall.G_TransChrBase.gameObject, SpSkillEffectPrefabType.Other, "Body");


        // ----------- 1vs1潰しスタート ------------
        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VS1, false);
        // A WAIT pose and zero Z rotation give GetBehind a known start, since its peek tilt lerps
        // up from 0.
        execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
        execInfo.atkBall.SetOffsetRotZ(0f);
        execInfo.atkStatus.HideLifeGaugeIfMyClientEnemy();
        _DispSpChrEffectDefaultChrId(false, execInfo.atkId, execInfo.rcvId);
        execInfo.atkBall.BackFireOFF();
        execInfo.rcvBall._DispBossFire(false);
    }

    /// <summary>
    /// SortFlag stays false until ResetPriority sets it again, so these hand-set priorities hold
    /// through the hold. The higher value (856) goes to whichever ball is in front. Every call in
    /// this file passes false, so the attacker gets 848 and the receiver 856.
    /// </summary>
    private IEnumerator _SleeperHoldKai_ChangePriority(bool _isAtkInFront, SleeperHoldKaiInfo execInfo)
    {
        SortFlag = false;
        yield return new WaitForEndOfFrame();

        if (_isAtkInFront)
        {
            execInfo.atkBall.SetPriority(856);
            execInfo.rcvBall.SetPriority(848);
        }
        else
        {
            execInfo.atkBall.SetPriority(848);
            execInfo.rcvBall.SetPriority(856);
        }

        yield return new WaitForFixedUpdate();
    }

    /// <summary>
    /// Turns automatic sorting back on and clears the same status bit on both fighters before
    /// waiting one fixed step.
    /// </summary>
    private IEnumerator _SleeperHoldKai_ResetPriority(SleeperHoldKaiInfo execInfo)
    {
        SortFlag = true;
        execInfo.atkStatus.clrStatusFlag(1uL << 27);
        execInfo.rcvStatus.clrStatusFlag(1uL << 27);
        yield return new WaitForFixedUpdate();
    }
    /// <summary>
    /// moveDir points back toward the attacker's side. With the receiver at x=100, rcv.sizeH=40 and
    /// atk.sizeH=20 and the enemy on the right, sidePos.x is 100-60=40 (just touching the receiver)
    /// and targetPos.x is 100-30=70 (overlapping its edge).
    /// </summary>
    private IEnumerator _SleeperHoldKai_GetBehind(SleeperHoldKaiInfo execInfo)
    {
        yield return this.WaitForFixedSeconds(0.3f);

        // -------- 半回転移動＋せり出し --------
        Vector3 moveDir = (execInfo.IsEnemyOnRight) ? Vector3.left : Vector3.right;
        float peekAngle = (execInfo.IsEnemyOnRight) ? 30f : KUMO_ROT_MOVERT2Z;
        Vector3 sidePos = execInfo.rcvStatus.nowpos
            + moveDir * (execInfo.rcvStatus.sizeH + execInfo.atkStatus.sizeH);
        Vector3 targetPos = execInfo.rcvStatus.nowpos
            + moveDir * (execInfo.rcvStatus.sizeH - execInfo.atkStatus.sizeH * 0.5f);

        Vector3 atkPos = execInfo.atkStatus.nowpos;

        // When the enemy is below, the side approach is skipped: the priority is dropped first,
        // then a short pause, then a straight QuadIn move to targetPos.
        if (execInfo.IsEnemyBelow)
        {
            yield return StartCoroutine(_SleeperHoldKai_ChangePriority(false, execInfo));
            yield return this.WaitForFixedSeconds(0.15f);
            yield return StartCoroutine(NORVIRIX.Fade.FloatFade((t) =>
            {
                Vector3 newPos = NikuEase.Lerp(atkPos, targetPos, t, NikuEase.EASING.QuadIn);
                execInfo.atkStatus.nowpos = newPos;
            }, 0.15f));
        }
        else
        {
            yield return StartCoroutine(NORVIRIX.Fade.FloatFade((t) =>
            {
                // The QuadOut move to sidePos gets an extra push along moveDir of up to a quarter
                // of the attacker's sizeH, scaled by LerpWave of t.
                float tm = NikuMath.LerpWave(0f, 1f, t, NikuMath.EASINGWAVE.LinearWave);
                Vector3 newPos = NikuEase.Lerp(atkPos, sidePos, t, NikuEase.EASING.QuadOut);
                Vector3 newPos2 = moveDir
                    * NikuEase.Lerp(0f, execInfo.atkStatus.sizeH * 0.25f, tm, NikuEase.EASING.Linear);
                execInfo.atkStatus.nowpos = newPos + newPos2;
            }, 0.15f));

            // The priority swap comes after the side move, so the attacker is drawn behind only
            // once it is beside the receiver.
            yield return StartCoroutine(_SleeperHoldKai_ChangePriority(false, execInfo));

            // atkPos must be re-read here: the first fade moved the attacker, and the second lerp
            // would otherwise start from the old position and snap back.
            atkPos = execInfo.atkStatus.nowpos;
            yield return StartCoroutine(NORVIRIX.Fade.FloatFade((t) =>
            {
                Vector3 newPos = NikuEase.Lerp(atkPos, targetPos, t, NikuEase.EASING.QuadIn);
                execInfo.atkStatus.nowpos = newPos;
            }, 0.15f));
        }
        
        // Boss attackers skip the peek tilt but wait the same 0.15 s, so the total step time is
        // the same for both.
        if(execInfo.atkStatus.isBoss)
        {
            yield return this.WaitForFixedSeconds(0.15f);
        }
        else
        {
            yield return StartCoroutine(NORVIRIX.Fade.FloatFade((t) =>
            {
                float rot = NikuEase.Lerp(0f, peekAngle, t, NikuEase.EASING.QuartOut);
                execInfo.atkBall.SetOffsetRotZ(rot, false);
            }, 0.15f));
        }
        yield return this.WaitForFixedSeconds(0.3f);
    }

    /// <summary>
    /// Stops idling and places the hold effect on the receiver at HoldStartScale, mirroring it when
    /// the enemy is on the right. It then shows both effects in place of the attacker's body, plays
    /// the hit effect at the receiver's nowpos2 and puts the receiver in its damage pose.
    /// </summary>
    private IEnumerator _SleeperHoldKai_GetInPosition(SleeperHoldKaiInfo execInfo)
    {
        execInfo.atkBall.ChgChrIdleOFF();
        execInfo.skillEfc.localPosition = execInfo.rcvStatus.nowpos;
        execInfo.skillEfc.script.SetHoldScale(execInfo.HoldStartScale);

        if (execInfo.IsEnemyOnRight)
        {
            execInfo.skillEfc.script.FlipHold();
        }

        execInfo.skillEfc.SetActive(true);
        execInfo.bodyChanger.SetActive(true);
        execInfo.atkBall.SetBodyDispOFF();
        _SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, execInfo.rcvStatus.nowpos2,
            0.25f, false, execInfo.isHitWeak, execInfo.atkStatus);
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_31); // スリーパー起動SE
        execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);

        yield return this.WaitForFixedSeconds(0.5f);
    }
    
    /// <summary>
    /// Over 0.5 s the hold grows from HoldStartScale to HoldFinishScale, and the receiver's head
    /// tint goes linearly from white to (107,194,255)/255. At t=0.5 that is about
    /// (181,224.5,255)/255, or roughly (0.71,0.88,1). The vibe and endless bound run only while
    /// this fade lasts.
    /// </summary>
    private IEnumerator _SleeperHoldKai_SleeperHold(SleeperHoldKaiInfo execInfo)
    {
        G_BoundEffect.SetBoundEndless(2d);
        execInfo.rcvBall.SetCharaVibe(1f);
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((t) =>
        {
            float holdScale = NikuEase.Lerp(execInfo.HoldStartScale, execInfo.HoldFinishScale, t, NikuEase.EASING.QuadOut);
            float cf = NikuEase.Lerp(255f, 107f, t, NikuEase.EASING.Linear) / 255f;
            float cf2 = NikuEase.Lerp(255f, 194f, t, NikuEase.EASING.Linear) / 255f;
            Color tmpColor = new Color(cf, cf2, 1f, 1f);

            execInfo.skillEfc.script.SetHoldScale(holdScale);
            execInfo.rcvBall.headSprite.color = tmpColor;
        }, 0.5f));
        execInfo.rcvBall.ClrCharaVibe();
        G_BoundEffect.SetBoundFinish();
        yield return this.WaitForFixedSeconds(0.4f);
    }

    /// <summary>
    /// Tilts the receiver's head 15 degrees away from the attacker and fires the hit, sound,
    /// hit-stop and bound effects for one squeeze.
    /// </summary>
    private void _SleeperHoldKai_ApplyDamage(SleeperHoldKaiInfo execInfo)
    {
        float rotZ = (execInfo.IsEnemyOnRight) ? -15f : 15f;
        execInfo.rcvBall.SetHeadOnlyAngle(rotZ);
        _SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, execInfo.rcvStatus.nowpos,
            0.25f, false, false, execInfo.atkStatus);
        _StartSkillOnomatopoeia(execInfo.rcvId);
        HitStop.Instance.SetHitStop(G_Ring.G_PhaseID, NIKU_ENUMS.HITTYPE.SKILL);
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_30);
        G_BoundEffect.SetBoundEx(40, 1f, false, 15);

        // Only the growth since the last call is shown. For example, with totalDamage 0 and a
        // return of 120 it shows 120; if the next call returns 200 it shows 80. Storing the new
        // total afterwards is what keeps later calls from showing the same damage twice.
        int newTotalDamage = (int)ACTUAL_SP_UpdateDamageWithAddStatus(execInfo.rcvId, execInfo.atkId,
            execInfo.oneHitDamage, -1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        SetHitDmagePos(G_SklHitID, this.G_SklUseID, newTotalDamage - execInfo.totalDamage);
        execInfo.totalDamage = newTotalDamage;
    }

    /// <summary>
    /// Both branches hide the hold and body effects, show the attacker's body again and restore the
    /// receiver's head color saved in EnemyFaceColor. They differ on rcvStatus.isEnemyAlive. When
    /// it is false, the head angle is reset and the step ends after 0.5 s. When it is true, the
    /// receiver is knocked away.
    /// </summary>
    private IEnumerator _SleeperHoldKai_Finish(SleeperHoldKaiInfo execInfo)
    {
        yield return this.WaitForFixedSeconds(0.5f);

        if (!execInfo.rcvStatus.isEnemyAlive)
        {
            execInfo.skillEfc.SetActive(false);
            execInfo.bodyChanger.SetActive(false);
            execInfo.atkBall.SetBodyDispON();

            execInfo.rcvBall.headSprite.color = execInfo.EnemyFaceColor;
            execInfo.rcvBall.SetHeadOnlyAngle(0f);

            // Non-boss attackers undo the peek tilt from GetBehind over 0.1 s, starting from the
            // same angle choice.
            if (!(execInfo.atkStatus.isBoss))
            {
                float peekAngle = (execInfo.IsEnemyOnRight) ? 30f : KUMO_ROT_MOVERT2Z;
                yield return StartCoroutine(NORVIRIX.Fade.FloatFade((t) =>
                {
                    float rot = NikuEase.Lerp(peekAngle, 0f, t, NikuEase.EASING.QuartOut);
                    execInfo.atkBall.SetOffsetRotZ(rot, false);
                }, 0.1f));
            }
            yield return this.WaitForFixedSeconds(0.5f);
        }
        else
        {
            execInfo.skillEfc.SetActive(false);
            execInfo.bodyChanger.SetActive(false);
            execInfo.atkBall.SetBodyDispON();
            execInfo.rcvBall.headSprite.color = execInfo.EnemyFaceColor;

            // pushPos goes two sizeH away from the attacker and one sizeH down, then x is clamped
            // to ±(300-sizeH). For example, with sizeH=40 and the enemy on the right at (250,0),
            // the raw point is (330,-40), which clamps to x=260.
            Vector3 pushDir = (execInfo.IsEnemyOnRight) ? Vector3.right : Vector3.left;
            float fallAng = (execInfo.IsEnemyOnRight) ? KMO_TURN_ROT : 90f;
            Vector3 pushPos = execInfo.rcvStatus.nowpos
                + (pushDir * 2f + Vector3.down) * execInfo.rcvStatus.sizeH;

            pushPos.x = Mathf.Clamp(pushPos.x,
                -300 + execInfo.rcvStatus.sizeH, 300 - execInfo.rcvStatus.sizeH);

            execInfo.rcvBall.SetHeadOnlyAngle(0f);
            execInfo.rcvBall.SetCommonJumpTurnTo(pushPos,
                execInfo.rcvStatus.sizeH, 4f, fallAng, 0);

            if (!(execInfo.atkStatus.isBoss))
            {
                float peekAngle = (execInfo.IsEnemyOnRight) ? 30f : KUMO_ROT_MOVERT2Z;
                yield return StartCoroutine(NORVIRIX.Fade.FloatFade((t) =>
                {
                    float rot = NikuEase.Lerp(peekAngle, 0f, t, NikuEase.EASING.QuartOut);
                    execInfo.atkBall.SetOffsetRotZ(rot, false);
                }, 0.1f));
            }
            // Waits for the receiver's jump-turn to finish before the closing pause, so CleanUp
            // does not reset a ball that is still moving.
            yield return StartCoroutine(execInfo.rcvBall.WaitForConfReady());
            yield return this.WaitForFixedSeconds(0.3f);
        }
    }

    /// <summary>
    /// CleanExecutionInfo runs first, then the poses are restored. The receiver is reset only when
    /// isEnemyAlive is true, and this includes re-enabling the boss fire that Preparation turned
    /// off. The attacker restores undo Preparation and GetInPosition: pose, rotation, effect
    /// display, life gauge and idle.
    /// </summary>
    private void _SleeperHoldKai_CleanUp(SleeperHoldKaiInfo execInfo)
    {
        execInfo.CleanExecutionInfo();

        if (execInfo.rcvStatus.isEnemyAlive)
        {
            execInfo.rcvBall.SetOffsetRotZ(0f);
            execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
            execInfo.rcvBall.ChgChrIdleON();
            execInfo.rcvBall._DispBossFire(true);
        }
        
        execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
        execInfo.atkBall.SetOffsetRotZ(0f);
        _DispSpChrEffectDefaultChrId(true, execInfo.atkId, execInfo.rcvId);
        execInfo.atkStatus.ShowLifeGaugeIfMyClientEnemy();
        execInfo.atkBall.ChgChrIdleON();
    }
    #endregion

    #region PowerExtractorKai
    public void PhaseSPPowerExtractorKaiStart()
    {
        _PhaseSPPowerExtractorKaiStart();
    }

    /// <summary>
    /// Reads the skill rank of the character at G_PhaseID, turns it into a radius with
    /// PowerExtractorKaiInfo.GetHitAreaRadiusByRank and divides it by PHANTOM_FALL_SCALE before
    /// passing it to _InputAreaRadius.
    /// </summary>
    public void PowerExtractorKaiStartSkillArrow(bool _firstFlag)
    {
        int skillRank = G_Ring.ChrList[G_Ring.G_PhaseID].skillRank;
        float hitRadius = PowerExtractorKaiInfo.GetHitAreaRadiusByRank(skillRank) / PHANTOM_FALL_SCALE;
        _InputAreaRadius(_firstFlag, SD_ROT_RETURNJUMP, hitRadius);
    }

    /// <summary>
    /// A new info object is built on each use, so nothing carries over between casts. The execution
    /// coroutine is started without being awaited, so this returns right after entering 1-vs-all
    /// mode and setting SKLEXECWAIT.
    /// </summary>
    private void _PhaseSPPowerExtractorKaiStart()
    {
        PowerExtractorKaiInfo execInfo = new PowerExtractorKaiInfo();
        execInfo.Initialize(G_SklUseID);

        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VSALL, false);
        SetPhaseSts(PHASE_STS.SKLEXECWAIT);
        execInfo.atkBall.ChgChrIdleOFF();

        StartCoroutine(_PowerExtractorKaiExec(execInfo));
    }

    private IEnumerator _PhaseSPPowerExtractorKai(PowerExtractorKaiInfo execInfo)
    {
        PowerExtractorKaiCreateObject(execInfo);

        execInfo.atkBall.SetPriority(2496);
        // The vacuum is not awaited. The 2 s wait covers its 1.5 s power-object fade and the
        // character pulls, which take at most 1.8 s.
        StartCoroutine(PowerExtractorKaiVacuumMotion(execInfo));
        yield return this.WaitForFixedSeconds(2);

        yield return StartCoroutine(PowerExtractorKaiOpenCoverMotion(execInfo));
        yield return this.WaitForFixedSeconds(0.5f);

        yield return StartCoroutine(PowerExtractorKaiMixingMotion(execInfo));
        yield return this.WaitForFixedSeconds(1f);

        yield return StartCoroutine(PowerExtractorKaiSpitMotion(execInfo));
        yield return this.WaitForFixedSeconds(0.6f);

        yield return StartCoroutine(PowerExtractorKaiCloseCoverMotion(execInfo));
        yield return this.WaitForFixedSeconds(0.8f);

        // After the cover closes, the effects are cleared, the attacker is made targetable and
        // non-attacking again, and the area arrows are turned off.
        execInfo.CleanUpEffectObj();
        execInfo.atkStatus.isTarget = true;
        execInfo.atkStatus.isAttack = false;
        execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
        execInfo.atkBall.ChgChrIdleON();

        _SetArrowAllOFF();
    }

    /// <summary>
    /// The main effect is created only when GetSkillEffect returns an object. It sits under the
    /// parent of the attacker's head transform on the attacker's layer and stays inactive until
    /// OpenCoverMotion activates it.
    /// </summary>
    private void PowerExtractorKaiCreateObject(PowerExtractorKaiInfo execInfo)
    {
        Vector3 atkSidePos = execInfo.atkStatus.nowpos;

        GameObject powExEfcPrefab = GetSkillEffect();

        if (powExEfcPrefab != null)
        {
            GameObject powExFhEfc = Instantiate(powExEfcPrefab,
                atkSidePos, Quaternion.LookRotation(Vector3.forward)) as GameObject;
            NGUITools.SetLayer(powExFhEfc, execInfo.atkBall.gameObject.layer);
            powExFhEfc.transform.parent = execInfo.atkBall.G_BallHeadTrn.parent;
            powExFhEfc.transform.Identify();
            powExFhEfc.SetActive(false);
            execInfo.effectObj = powExFhEfc;
        }

        // meleeAttackObjectをシーンに描画
        for (int i = 0; i < 10; ++i)
        {
            Transform meleeAttackCreatePoint = ParticleEffect.Instance.transform;
            GameObject meleeAttackObj = Instantiate(
                ModelManager.Instance.GetBattleGameObje(ModelManager.BATTLEOBJID.SMPUNCHFLASH),
                Vector3.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject;

            if (meleeAttackObj != null)
            {
                // Each of the ten punch flashes is placed within ±40 in x and ±20 in y of the
                // attacker and left inactive. MixingMotion turns them on one by one.
                float randX = (float)NikuMath.GetRandFloat(40f, -40f);
                float setX = execInfo.atkStatus.nowpos.x + randX;

                float randY = (float)NikuMath.GetRandFloat(20f, -20f);
                float setY = execInfo.atkStatus.nowpos.y + randY;

                NGUITools.SetLayer(meleeAttackObj, ParticleEffect.Instance.gameObject.layer);
                meleeAttackObj.transform.parent = meleeAttackCreatePoint;
                meleeAttackObj.transform.localScale = Vector3.one;
                meleeAttackObj.transform.localPosition = new Vector3(setX, setY, execInfo.atkStatus.nowpos.z);
                meleeAttackObj.SetActive(false);

                execInfo.punchEffectObjList.Add(meleeAttackObj);
            }
        }
    }

    private IEnumerator PowerExtractorKaiVacuumMotion(PowerExtractorKaiInfo execInfo)
    {
        // HitTime is the enemy distance divided by 6/7 of the power distance. For example, with
        // the power 70 away and the enemy 120 away, that is 120/(6*10)=2. Only hitChrList[0] gets
        // the shake, so the list must have at least one entry.
        Vector2 heightAttToPow = execInfo.powStatus.nowpos - execInfo.attHeadPos;
        Vector2 heightAttToEnemy = execInfo.enemyStatus.nowpos - execInfo.attHeadPos;
        execInfo.enemyHitTimer = new HitTiming(heightAttToEnemy.magnitude / (6 * (heightAttToPow.magnitude / 7)), 0f);
        StartCoroutine(PowerExtractorKaiEnemyShake(execInfo, execInfo.hitChrList[0], execInfo.enemyHitTimer.HitTime));

        foreach (ChrStatus hitChr in execInfo.hitChrList)
        {
            StartCoroutine(NORVIRIX.Fade.FloatFade((t) =>
            {
                Vector2 tmpPos = NikuEase.Lerp(hitChr.nowpos2, execInfo.attHeadPos, t, NikuEase.EASING.CubicIn);
                hitChr.chrBall.SetOffsetPos(tmpPos - hitChr.nowpos2);

            }, 1.8f - (0.3f * (execInfo.hitChrList.IndexOf(hitChr) % 5))));
        }

        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((t) =>
        {
            Vector3 tmpPos = NikuEase.Lerp(execInfo.powStatus.nowpos,
                new Vector3(0, execInfo.powStatus.nowpos.y + 20), t, NikuEase.EASING.QuadInOut);
            // The angle runs from -SD_ROT_RETURNJUMP at t=0 to KMO_TURN_ROT at t=1, while the
            // power object moves to x=0 and 20 units higher.
            Quaternion rotZAxis = Quaternion.AngleAxis(KMO_TURN_ROT * t + SD_ROT_RETURNJUMP * -(1f - t), Vector3.back);

            execInfo.powerEffectList[0].localRotation = rotZAxis;
            execInfo.powStatus.nowpos = tmpPos;
        }

        , 1.5f));
    }

    private IEnumerator PowerExtractorKaiEnemyShake(PowerExtractorKaiInfo execInfo, ChrStatus hitChrStatus, float delay)
    {
        yield return new WaitForFixedUpdate();

        // The shake lasts 1.5 s plus the delay. A flip is flagged once 0.02 s has built up and is
        // applied on the next step. With fixedDeltaTime of 0.02 or more, the ±5 offset changes
        // side on every step after the first.
        float remainTime = 1.5f + delay;
        float shakeTime = 0f;
        bool shakeFlag = false;
        bool isRight = false;
        while (remainTime > 0f)
        {
            if (shakeFlag)
            {
                isRight = !isRight;
                shakeFlag = false;
            }
            shakeTime += Time.fixedDeltaTime;

            if (shakeTime >= 0.02f)
            {
                shakeFlag = true;
                shakeTime = 0;
            }

            Vector3 offset = ((isRight) ? Vector3.right : Vector3.left) * 5;
            hitChrStatus.chrBall.SetOffsetPos(offset);
            remainTime -= Time.fixedDeltaTime;

            PowerExtractorKaiUpdateSortOrder(execInfo);
            yield return new WaitForFixedUpdate();
        }
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_89);
        hitChrStatus.chrBall.SetOffsetPos(Vector3.zero);

        // After the shake, the offset is cleared so the jump starts from the real position. The
        // character then jumps to one sizeH above the attacker while its body scales from 1 to
        // KUMO_SPD_WAIT over 0.15 s.
        hitChrStatus.chrBall.SetCommonJumpTurnTo(execInfo.atkStatus.nowpos + Vector3.up * execInfo.atkStatus.sizeH,
            300f, 3f, 180f, 5);
        StartCoroutine(NORVIRIX.Fade.FloatFade((t) =>
        {
            hitChrStatus.chrBall.SetBodyScale(NikuEase.Lerp(Vector2.one, Vector2.one
                * KUMO_SPD_WAIT, t, NikuEase.EASING.CubicIn));
        }, 0.15f));

        // The character is hidden only after the jump finishes. SpitMotion shows it again.
        yield return StartCoroutine(hitChrStatus.chrBall.WaitForConfReady());
        PowerExtractorKaiUpdateSortOrder(execInfo);
        hitChrStatus.chrBall.SetCharaDispOFF();
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_129);
    }

    private IEnumerator PowerExtractorKaiOpenCoverMotion(PowerExtractorKaiInfo execInfo)
    {
        yield return StartCoroutine(execInfo.atkBall.DoBendAndStretchMotion(() =>
        {
            execInfo.atkBall.SetCharaDispBodyOnly();

            // The effect may still be inactive if nothing activated it after CreateObject, so it
            // is switched on before OpenCover is called on it.
            if (!(execInfo.effectObj.activeSelf))
            {
                execInfo.effectObj.SetActive(true);
            }
            execInfo.effectObj.SafeGetComponent<PowerExtractorKaiEffect>().OpenCover();
            Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_90, 2f);
        }));
    }

    private IEnumerator PowerExtractorKaiCloseCoverMotion(PowerExtractorKaiInfo execInfo)
    {
        yield return StartCoroutine(execInfo.atkBall.DoBendAndStretchMotion(() =>
        {
            execInfo.atkBall.SetCharaDispBodyOnly();
            execInfo.effectObj.SafeGetComponent<PowerExtractorKaiEffect>().CloseCover();
            Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_90, 1.8f);
        }));
    }

    private IEnumerator PowerExtractorKaiMixingMotion(PowerExtractorKaiInfo execInfo)
    {
        _StartSkillOnomatopoeia(G_Ring.G_PhaseID);
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_119, 1.8f);

        // MixerShake is not awaited, so the damage and the punch flashes run during the shake.
        StartCoroutine(execInfo.atkBall.MixerShake(24, 5));
        yield return new WaitForFixedUpdate();

        // Damage is applied to every hit character here, and each returned value is added to
        // totalDamage.
        execInfo.hitChrList.ForEach((aChrStatus) =>
        {
            int damage = (int)GetSkillDmage(aChrStatus.chrid);
            execInfo.totalDamage += (int)BKUP_SP_UpdateDmage(aChrStatus.chrid, execInfo.atkId,
                damage, (int)_GetSkillHitNum(), NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        });

        // Indexes 0 to 9 match the ten flashes added in CreateObject. Each flash shows for
        // KUMO_TIM_MOVELT1 and is hidden before the next one.
        for (int i = 0; i < 10; ++i)
        {
            execInfo.punchEffectObjList[i].SetActive(true);
            yield return this.WaitForFixedSeconds(KUMO_TIM_MOVELT1);
            execInfo.punchEffectObjList[i].SetActive(false);
        }
    }

    private IEnumerator PowerExtractorKaiSpitMotion(PowerExtractorKaiInfo execInfo)
    {
        // The landing points keep each character's x and set y to -300 plus sizeH. They are stored
        // in hitChrList order, so IndexOf below reads the matching entry.
        List<Vector3> oldEnemyPosList = new List<Vector3>();
        execInfo.hitChrList.ForEach((aChrStatus) =>
        {
            Vector2 tmpPos = new Vector2(aChrStatus.nowpos.x, -300 + aChrStatus.sizeH);
            oldEnemyPosList.Add(tmpPos);
        });

        execInfo.hitChrList.ForEach((aChrStatus) =>
        {
            int hitIndex = execInfo.hitChrList.IndexOf(aChrStatus);
            // Launches are staggered by 0.02 s per index on top of a 0.3 s base.
            aChrStatus.chrBall.SetAbove(Vector2.up * 300, 1, 0.3f + 0.02f * hitIndex);
            aChrStatus.chrBall.StartVibe(0.1f, 2, 0.2f);

            StartCoroutine(NORVIRIX.Fade.FloatFade((t) =>
            {
                aChrStatus.chrBall.SetOffsetRotZ(360 * t);

                // The path starts at x=0, 90 above the power object, and eases out to the landing
                // point with a full spin. It is applied as an offset from nowpos, so the logical
                // position never changes.
                Vector2 tmpPos = NikuEase.Lerp(new Vector2(0, execInfo.powStatus.nowpos.y + 90),
                    oldEnemyPosList[hitIndex], t, NikuEase.EASING.ExpoOut);

                aChrStatus.chrBall.SetOffsetPos(tmpPos - (Vector2)aChrStatus.nowpos);
            }, 0.8f));
        });

        yield return new WaitForFixedUpdate();

        // The sort order is re-applied every step for 0.3 s while the characters fly out.
        StartCoroutine(NORVIRIX.Fade.FloatFade((t) =>
        {
            PowerExtractorKaiUpdateSortOrder(execInfo);
        }, 0.3f));

        yield return new WaitForFixedUpdate();
        execInfo.hitChrList.ForEach((aChrStatus) =>
        {
            aChrStatus.chrBall.SetCharaDispON();
        });

        StartCoroutine(execInfo.atkBall.DoBendAndStretchMotion(() =>
        {
            PowerExtractorKaiUpdateSortOrder(execInfo);
            Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_39);
        }));
    }

    /// <summary>
    /// Hit character i gets 500+4*(88+2i), which is 852+8i: 852, 860, 868 and so on. Every hit
    /// character is therefore drawn above the attacker at 844.
    /// </summary>
    private void PowerExtractorKaiUpdateSortOrder(PowerExtractorKaiInfo execInfo)
    {
        SortFlag = false;
        execInfo.atkBall.SetPriority(844);

        for (int i = 0; i < execInfo.hitChrList.Count; ++i)
        {
            execInfo.hitChrList[i].chrBall.SetPriority(500 + 4 * (88 + i * 2));
        }
    }

    /// <summary>
    /// Unlike the sleeper hold version, this shows the whole returned value for each character, not
    /// the difference from a stored total.
    /// </summary>
    private void PowerExtractorKaiApplyDamage(PowerExtractorKaiInfo execInfo)
    {
        execInfo.hitChrList.ForEach((aChrStatus) =>
        {
            int newTotalDamage = (int)ACTUAL_SP_UpdateDamageWithAddStatus(aChrStatus.chrid,
                execInfo.atkId, 0, 0, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
            SetHitDmagePos(aChrStatus.chrid, execInfo.atkId, newTotalDamage);
        });
    }
    #endregion

    #region NAPALSTRETCH_KAI
    /// <summary>
    /// Starts the NAPALSTRETCH_KAI coroutine and returns at once.
    /// </summary>
    public void PhaseSP_NAPALSTRETCH_KAI()
    {
        StartCoroutine(_PhaseSP_NAPALSTRETCH_KAI());
    }
    #endregion
}
