/*
 * Runs two special-move sequences of the battle as Unity coroutines. In the electric-current move,
 * a collision scan gathers up to two characters touching the attacker, the run-position step
 * carries them beside it, the electrocution step shocks them alongside an attacker shake, deals
 * another hit to each and sends them sliding sideways, and cleanup restores gauges, idle motion
 * and effects. The ChoujinBall move runs its steps in a fixed order from one coroutine: close in,
 * cut-in, three alternating juggles and a launch, a fall and bounce, a hit-stop kick, then a run
 * of the receiver as a ball through the shared SP movement routine. Each move keeps its state in
 * one info object that is passed to every step, and the ChoujinBall info adds up each displayed
 * hit into a total handed to the closing mob animation. The phase status is set to skill-wait when
 * the ChoujinBall move starts and to turn end when it finishes.
 */
using UnityEngine;
using Beltelio;

using System.Collections;
using System.Collections.Generic;

using NORVIRIX;

public partial class SeqBattle : UIBase
{
    /* -----マーダーSP------ */

    //=================================================================================================
    // フィーバーSPの処理
    //=================================================================================================
    //01_voltage_plus
    void _MurdererElectricCurrent_ApplyBoundHitDamage(MurdererElectricCurrentInfo execInfo)
    {
        // For every character already in the hit list, plays the hit effect and sound, then passes
        // the skill damage through BKUP_SP_UpdateDmage and shows the returned value at the
        // receiver.
        execInfo.HitList.ForEach(hitInfo =>
        {
            ChrStatus rcvStatus = hitInfo.RcvStatus;
            int rcvId = rcvStatus.chrid;
            _SetSkillHitEffect(execInfo.atkId, rcvId, rcvStatus.nowpos2, 0.5f, false, false, G_Ring.ChrList[execInfo.atkId]);
            Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_39, 1f);
            int dispDamage = (int)BKUP_SP_UpdateDmage(rcvId, execInfo.atkId, (int)GetSkillDmage(rcvId), 1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
            SetHitDmagePos(rcvId, execInfo.atkId, dispDamage, false, false, true);
        });
    }
    /// <summary>
    /// Scans character ids 0 to 19 against the attacker's current position and grabs at most two
    /// touching characters, applying the first-contact hit and effects to each as it is added.
    /// </summary>
    void _MurdererElectricCurrent_CheckCollision(MurdererElectricCurrentInfo execInfo)
    {
        //プレイヤー以外のchrIdをチェック
        for (int checkId = 0; checkId < 20; checkId++)
        {
            if (checkId == execInfo.atkId) { continue; }
            // The cap of two matches SetRunPosition and Electrocution, which only place and knock
            // back list slots 0 and 1; the loop still runs to the end but adds nothing more.
            if(execInfo.HitList.Count >= 2) { continue; }
            //既にヒットリスト内に存在する場合はパス
            SimpleHitInformation hitInfo = execInfo.HitList.Find((a) => a.RcvId == checkId);
            // Without this check a character still touching the attacker on later scans would be
            // added and damaged again.
            if (hitInfo != null) { continue; }
            //判定用のChr取得
            ChrStatus checkStatus = G_Ring.ChrList[checkId];
            //攻撃判定アクティブ状態かチェック
            if (!checkStatus.isTargetChr()) { continue; }
            //距離を取得し、衝突状態か判定
            double distance = Vector3.Distance(checkStatus.nowpos, execInfo.atkStatus.nowpos);
            // Equivalent to distance <= attacker sizeH + target sizeH; e.g. sizes 40 and 30 hit at
            // distance 65 (65 - 30 = 35 <= 40) but not at 75 (45 > 40).
            if (distance - checkStatus.sizeH <= execInfo.atkStatus.sizeH)
            {
                //ヒットしたキャラのステータスをリストに追加
                execInfo.HitList.Add(new SimpleHitInformation(checkId, false));
                _SetSkillHitEffect(execInfo.atkId, checkId, checkStatus.nowpos2, 0.5f, true, false, G_Ring.ChrList[execInfo.atkId]);
                Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_29, 1f);
                _MurdererElectricCurrent_SetReceiver(checkStatus);
                G_BoundEffect.SetBoundEx(25, 0.2f, false);
                int dispDamage = (int)BKUP_SP_UpdateDmage(checkId, execInfo.atkId, (int)GetSkillDmage(checkId), 1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
                SetHitDmagePos(checkId, execInfo.atkId, dispDamage, false, false, true);
                // Places the sound-word effect on the edge of the target, one sizeH away from its
                // centre in the move direction turned by KMO_TURN_ROT, the same side
                // SetRunPosition uses for the first receiver.
                Vector2 fxpos = checkStatus.nowpos2 + execInfo.moveDirection.GetRotated(KMO_TURN_ROT) * checkStatus.sizeH;
                HitEffectManager.Instance.SetHitEffectPos(HitEffectManager.HIT_TYPE_STS.ONOMATOPE_10, fxpos.x, fxpos.y, 0.55f, 0f, 0f, 1);
            }
        }
    }
    /// <summary>
    /// Puts a grabbed character into its damage pose with idle motion off, hides its jump effect
    /// and life gauge; Cleanup undoes these for receivers still alive.
    /// </summary>
    void _MurdererElectricCurrent_SetReceiver(ChrStatus rcvStatus)
    {
        rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
        ChrBall rcvBall = rcvStatus.chrBall;
        rcvBall.ChgChrIdleOFF();
        _DispSpChrEffectJump(false, rcvStatus.chrid);
        rcvStatus.HideLifeGaugeIfMyClientEnemy();
    }

    /// <summary>
    /// Moves the attacker to newPos and drags each grabbed character along with it, so they stay
    /// pinned against the attacker for the whole run.
    /// </summary>
    void _MurdererElectricCurrent_SetRunPosition(MurdererElectricCurrentInfo execInfo, Vector3 newPos)
    {
        execInfo.atkStatus.setNowPos(newPos);
        if (execInfo.HitList.Count >= 1)
        {
            ChrStatus status = execInfo.HitList[0].RcvStatus;
            // Centres the receiver half the summed sizes away; e.g. sizes 40 and 30 give an offset
            // of 35 along the turned direction.
            float offset = (execInfo.atkStatus.sizeH + status.sizeH) / 2;
            Vector3 rcvPos = newPos + (Vector3)execInfo.moveDirection.GetRotated(KMO_TURN_ROT) * offset;
            status.setNowPos(rcvPos);
            // Both receivers are tilted to face back toward the attacker, 180 degrees from its
            // angle.
            status.chrBall.SetOffsetRotZ(execInfo.atkAngle - 180f);
        }

        if (execInfo.HitList.Count >= 2)
        {
            ChrStatus status = execInfo.HitList[1].RcvStatus;
            float offset = (execInfo.atkStatus.sizeH + status.sizeH) / 2;
            // The second receiver sits on a different side from the first, the move direction
            // turned by 90 instead of KMO_TURN_ROT, so the two do not overlap.
            Vector3 rcvPos = newPos + (Vector3)execInfo.moveDirection.GetRotated(90) * offset;
            status.setNowPos(rcvPos);
            status.chrBall.SetOffsetRotZ(execInfo.atkAngle - 180f);
        }
    }
    /// <summary>
    /// Shocks every grabbed character while the attacker shakes, waits until all of those
    /// coroutines finish, then applies the closing hit to each and starts the sideways knockbacks.
    /// </summary>
    IEnumerator _MurdererElectricCurrent_Electrocution(MurdererElectricCurrentInfo execInfo)
    {
        List<Coroutine> crList = new List<Coroutine>();
        execInfo.HitList.ForEach(hitInfo =>
        {
            crList.Add(StartCoroutine(_MurdererElectricCurrent_SetElectricAnim(hitInfo.RcvStatus, 2f)));
        });
        _StartSkillOnomatopoeia(execInfo.atkId);
        G_BoundEffect.SetBoundEx(80, 0.5f, true);
        crList.Add(StartCoroutine(_MurdererElectricCurrent_ShakeAnimation(execInfo.atkBall, 2f, 20, 3)));
        // Both animations get 2 seconds, so the closing hit lands once the shock and the shake
        // have both ended.
        yield return this.WaitForCoroutineGroup(crList);
        execInfo.HitList.ForEach(hitInfo =>
        {
            _SetSkillHitEffect(execInfo.atkId, hitInfo.RcvId, hitInfo.RcvStatus.nowpos2, 0.5f, false, false, G_Ring.ChrList[execInfo.atkId]);
            Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_29, 1f);
            _MurdererElectricCurrent_SetReceiver(hitInfo.RcvStatus);
            // Same damage path as the first contact, but with 15 instead of 1 as the fourth
            // argument.
            int dispDamage = (int)BKUP_SP_UpdateDmage(hitInfo.RcvId, execInfo.atkId, (int)GetSkillDmage(hitInfo.RcvId), 15, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
            SetHitDmagePos(hitInfo.RcvId, execInfo.atkId, dispDamage, false, false, true);
        });

        crList.Clear();
        G_BoundEffect.SetBoundEx(80, 0.5f, true);
        if (execInfo.HitList.Count >= 1)
        {
            // The first receiver slides 200 units right and the second 200 units left, so the two
            // fly apart.
            crList.Add(StartCoroutine(_MurdererElectricCurrent_PowerfulKnockback(execInfo.HitList[0].RcvStatus, 200, 0.5f)));
        }
        if (execInfo.HitList.Count >= 2)
        {
            crList.Add(StartCoroutine(_MurdererElectricCurrent_PowerfulKnockback(execInfo.HitList[1].RcvStatus, -200, 0.5f)));
        }
    }
    /// <summary>
    /// Holds a character in the electric pose with vibration for duration seconds, reapplying its
    /// body scale captured at the start on every tick so the pose changes do not alter its size.
    /// </summary>
    IEnumerator _MurdererElectricCurrent_SetElectricAnim(ChrStatus targetStatus, float duration)
    {
        ChrBall targetBall = targetStatus.chrBall;
        Vector2 scale = targetBall.GetBodyScale();
        // Waiting one fixed step before changing the pose lets the hit-list loop start every
        // receiver's shock in the same step.
        yield return new WaitForFixedUpdate();
        Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_51, 1f);
        targetStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.ELECTORIC);
        targetBall.SetCharaVibe(0.75f);
        targetBall.SetBodyScale(scale);

        float _time = duration;
        // Ticks in 0.1 s steps until _time falls below zero, so the shock lasts slightly longer
        // than duration; then it drops back to the damage pose.
        while (_time >= 0)
        {
            yield return this.WaitForFixedSeconds(0.1f);
            targetStatus.chrBall._UpdateChrDisp();
            targetBall.SetBodyScale(scale);
            _time -= 0.1f;
        }
        targetBall.ClrCharaVibe();
        targetStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
        targetBall.SetBodyScale(scale);
    }
    /// <summary>
    /// Shakes a ball shakeCount times, each shake lasting duration / shakeCount seconds (2 / 20 =
    /// 0.1 s for the call above), in a randomly signed diagonal.
    /// </summary>
    IEnumerator _MurdererElectricCurrent_ShakeAnimation(ChrBall myBall, float duration, int shakeCount, float power)
    {
        for (int i = 0; i < shakeCount; i++)
        {
            // The parity of a random value picks +1 or -1 for each axis independently, giving one
            // of four diagonals.
            float x = UnityEngine.Random.Range(0, KIZUNA_DROPITEM_ROTVAL) % 2 == 0 ? 1 : -1;
            float y = UnityEngine.Random.Range(0, KIZUNA_DROPITEM_ROTVAL) % 2 == 0 ? 1 : -1;
            yield return StartCoroutine(Fade.FloatFade((_t) =>
            {
                float blendVal = NikuMath.LerpWave(0, 1, _t, NikuMath.EASINGWAVE.LinearWave);
                float inpower = NikuEase.Lerp(0, power, blendVal, NikuEase.EASING.ElasticInOut);
                myBall.SetOffsetPos(new Vector2(inpower * x, inpower * y));
            }, duration / shakeCount));
            // Each shake is 5% weaker than the last; starting at 3, the 20th shake is about 3 *
            // 0.95^19, roughly 1.13.
            power *= 0.95f;
        }

        // Clears the offset so the ball ends exactly at its real position.
        myBall.SetOffsetPos(Vector2.zero);
    }

    /// <summary>
    /// Slides a character horizontalOffset units along x with QuadOut easing while spinning it,
    /// both over duration seconds.
    /// </summary>
    IEnumerator _MurdererElectricCurrent_PowerfulKnockback(ChrStatus targetStatus, float horizontalOffset, float duration)
    {
        ChrBall targetBall = targetStatus.chrBall;
        Vector3 startPos = targetStatus.nowpos;
        Vector3 endPos = startPos + Vector3.right * horizontalOffset;
        // Spins against the slide direction: a positive offset ends at -810 degrees (two turns
        // plus 90), a negative one at +810.
        float endAngle = horizontalOffset >= 0 ? -360 * 2 - 90 : 360 * 2 + 90;

        yield return StartCoroutine(Fade.FloatFade((t) =>
        {
            Vector3 newPos = Fade.Lerp(startPos, endPos, t, Easing.QuadOut);
            targetStatus.setNowPos(newPos);
            float newAngle = Fade.Lerp(0f, endAngle, t, Easing.QuadInOut);
            targetBall.SetOffsetRotZ(newAngle);
        }, duration));
    }

    /// <summary>
    /// Returns the attacker to idle and its gauge and default effects, then restores gauge, jump
    /// effect and upright rotation only for receivers that are still alive.
    /// </summary>
    void _MurdererElectricCurrent_Cleanup(MurdererElectricCurrentInfo execInfo)
    {
        execInfo.atkStatus.ShowLifeGaugeIfMyClientEnemy();
        execInfo.atkBall.ChgChrIdleON();
        _DispSpChrEffectDefault(true);
        execInfo.Cleanup();
        execInfo.HitList.ForEach(hitInfo =>
        {
            if (hitInfo.RcvStatus.isEnemyAlive)
            {
                hitInfo.RcvStatus.ShowLifeGaugeIfMyClientEnemy();
                _DispSpChrEffectJump(true, hitInfo.RcvId);
                hitInfo.RcvStatus.chrBall.SetOffsetRotZ(0);
                hitInfo.RcvStatus.ShowLifeGaugeIfMyClientEnemy();
            }
        });
    }

//強さの極み Part2
    public void PhaseChoujinBallStart()
    {
        // Public entry point for the ChoujinBall special move.
        _PhaseSP_ChoujinBall_Start();
    }

    /// <summary>
    /// Prepares the move's state before the phase status changes to skill-wait, then hands control
    /// to the coroutine that runs every step.
    /// </summary>
    void _PhaseSP_ChoujinBall_Start()
    {
        ChoujinBallInfo execInfo = new ChoujinBallInfo();
        _ChoujinBall_Preparation(execInfo);
        SetPhaseSts(PHASE_STS.SKLEXECWAIT);
        StartCoroutine(_PhaseSP_ChoujinBall(execInfo));
    }

    /// <summary>
    /// Each step is awaited before the next begins; the camera zooms out just before the kick, and
    /// the summed damage goes to spMobAnaStart before cleanup and turn end.
    /// </summary>
    IEnumerator _PhaseSP_ChoujinBall(ChoujinBallInfo execInfo)
    {
        yield return new WaitForFixedUpdate();
        yield return StartCoroutine(_ChoujinBall_GetInPosition(execInfo));
        yield return StartCoroutine(StartToEndCutinCo());
        yield return StartCoroutine(_ChoujinBall_Juggle(execInfo));
        yield return StartCoroutine(_ChoujinBall_Fall(execInfo));
        RingCamera.ZoomOUT();
        yield return StartCoroutine(_ChoujinBall_HitStopKick(execInfo));
        yield return StartCoroutine(_ChoujinBall_EarthBallRun(execInfo));
        yield return StartCoroutine(_ChoujinBall_EarthBallRunFinish(execInfo));
        yield return StartCoroutine(spMobAnaStart(execInfo.totalDamage));
        _ChoujinBall_CleanUp(execInfo);
        SetPhaseSts(PHASE_STS.TURNEND);
    }

    /// <summary>
    /// Fills the info from the current skill user and hit ids, attaches the earth-ball effect to
    /// the receiver's character base, and freezes both characters with fire effects, idle motion
    /// and life gauges off.
    /// </summary>
    void _ChoujinBall_Preparation(ChoujinBallInfo execInfo)
    {
        execInfo.Initialize(G_SklUseID, G_SklHitID);
        execInfo.skillEfc = new SpSkillEffect<ChoujinBallEarth>(execInfo.rcvBall.G_TransChrBase.gameObject, SpSkillEffectPrefabType.Main);

        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VS1);
        execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
        execInfo.atkStatus.setMoveSpd(0);
        execInfo.atkBall.ChgChrIdleOFF();
        execInfo.rcvBall.ChgChrIdleOFF();
        execInfo.atkBall.SetOffsetRotZ(0f);
        execInfo.atkBall.BackFireStop();
        execInfo.rcvBall.BackFireStop();
        execInfo.atkStatus.HideLifeGaugeIfMyClientEnemy();
        execInfo.rcvStatus.HideLifeGaugeIfMyClientEnemy();
        _DispSpChrEffectJump(false, execInfo.rcvId);
        _DispSpChrEffectDefaultChrId(false, execInfo.atkId);
        execInfo.rcvBall.BottomFireOFF();
        execInfo.rcvBall.BackFireStop();
        execInfo.rcvBall._DispBossFire(false);
    }
    /// <summary>
    /// Sets which of the two balls is drawn in front; 856 is given to the front one and 848 to the
    /// one behind.
    /// </summary>
    IEnumerator _ChoujinBall_ChangePriority(bool _isAtkInFront, ChoujinBallInfo execInfo)
    {
        // Automatic sorting is turned off first and the change waits until end of frame, so
        // sorting does not overwrite the manual priorities; ResetPriority turns it back on.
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
    /// Turns automatic sorting back on and clears the same status flag on both characters before
    /// the run begins.
    /// </summary>
    IEnumerator _ChoujinBall_ResetPriority(ChoujinBallInfo execInfo)
    {
        SortFlag = true;
        execInfo.atkStatus.clrStatusFlag(134217728ul);
        execInfo.rcvStatus.clrStatusFlag(134217728ul);
        yield return new WaitForFixedUpdate();
    }

    /// <summary>
    /// Dashes the attacker in 0.1 s to touch the receiver on the side facing it, then zooms the
    /// camera on the attacker.
    /// </summary>
    IEnumerator _ChoujinBall_GetInPosition(ChoujinBallInfo execInfo)
    {
        Vector3 startPos = execInfo.AtkPos;
        // Offset is the summed sizes; e.g. sizes 40 and 30 with the enemy on the right put the
        // attacker 70 units left of the receiver.
        Vector3 targetPos = execInfo.RcvPos + (execInfo.atkStatus.sizeH + execInfo.rcvStatus.sizeH) * (execInfo.isEnemyOnRight ? Vector3.left : Vector3.right);

        yield return StartCoroutine(Fade.FloatFade(_t =>
        {
            Vector3 execPos = NikuEase.Lerp(startPos, targetPos, _t, NikuEase.EASING.QuadOut);
            execInfo.atkStatus.nowpos = execPos;
        }, 0.1f));

        //完了フォーメーション
        RingCamera.ZoomINCHR(execInfo.atkId, execInfo.atkId, 0.25f);
        yield return this.WaitForFixedSeconds(0.3f);
    }

    /// <summary>
    /// Performs three juggles from alternating sides and then the final launch from the side after
    /// the third flip; starting from the right gives right, left, right, then left.
    /// </summary>
    IEnumerator _ChoujinBall_Juggle(ChoujinBallInfo execInfo)
    {
        bool startingSide = execInfo.isEnemyOnRight;
        int timesJuggled = 0;
        for (int i = 0; i < 3; i++)
        {
            yield return StartCoroutine(_ChoujinBall_SingleJuggle(execInfo, startingSide, timesJuggled++));
            startingSide = !startingSide;
        }

        yield return StartCoroutine(_ChoujinBall_FinalLift(execInfo, startingSide));
    }

    /// <summary>
    /// One juggle: the attacker kicks with a spin, and after 0.1 s the receiver takes a hit and
    /// arcs over the attacker to the opposite side.
    /// </summary>
    IEnumerator _ChoujinBall_SingleJuggle(ChoujinBallInfo execInfo, bool isFromRight, int timesJuggled)
    {
        List<Coroutine> coList = new List<Coroutine>();

        float kickRot = SD_ROT_RETURNJUMP * (isFromRight ? 1 : -1);
        coList.Add(StartCoroutine(Fade.FloatFade(_t =>
        {
            float val = NikuEase.Lerp(0, kickRot, _t, NikuEase.EASING.QuadOut);
            execInfo.atkBall.SetOffsetRotZ(val);
        }, 0.5f)));

        yield return this.WaitForFixedSeconds(0.1f);

        // On the third juggle (index 2) the character sprite is hidden and the earth-ball effect
        // is shown in its place for the rest of the move.
        if (timesJuggled == 2)
        {
            execInfo.rcvBall.SetOffsetRotZ(0);
            execInfo.rcvBall.SetCharaDispOFF();
            execInfo.skillEfc.SetActive(true);
        }

        Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_20, 1f);
        execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
        execInfo.rcvBall.ChgChrIdleOFF();

        int dispDamage = (int)BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, execInfo.oneHitDamage, 4, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        _SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, NikuMath.GetMedPoint(execInfo.AtkPos, execInfo.RcvPos), 0.25f, false, execInfo.isHitWeak, execInfo.atkStatus, 0.75f, 0.75f);
        SetHitDmagePos(execInfo.rcvId, execInfo.atkId, dispDamage, true);
        execInfo.totalDamage += dispDamage;
        // Each juggle is slower: 0.5, about 0.67 and about 0.83 s for indexes 0, 1 and 2; the arc
        // peak also rises as 100 * (index + 2), giving 200, 300 and 400.
        float juggleTime = 0.5f * (1 + timesJuggled / 3f);
        Vector3 startPos = execInfo.RcvPos;
        Vector3 endPos = execInfo.AtkPos + (execInfo.atkStatus.sizeH + execInfo.rcvStatus.sizeH) * (isFromRight ? Vector3.left : Vector3.right);
        // The first juggle turns 4.5 times and ends upside down at 180 degrees, so later juggles
        // start at 180 and turn a whole 4 times.
        float startAngle = timesJuggled == 0 ? 0f : 180f;
        float endAngle = startAngle + (isFromRight ? 1 : -1) * (360 * 4 + (timesJuggled == 0 ? 180 : 0));
        StartCoroutine(execInfo.rcvBall.ShadowScaleOut(juggleTime / 2));
        bool isShadowScaledIn = false;
        coList.Add(StartCoroutine(Fade.FloatFade(_t =>
        {
            Vector3 execPos = NikuEase.Lerp(startPos, endPos, _t, NikuEase.EASING.Linear);
            Vector3 offset = NikuEase.LerpWave(Vector3.zero, Vector3.up * 100 * (timesJuggled + 2), _t, NikuEase.EASINGWAVE.ExpoOutInWave);
            float newAngle = NikuEase.Lerp(startAngle, endAngle, _t, NikuEase.EASING.Linear);
            execInfo.rcvStatus.nowpos = execPos;
            execInfo.rcvBall.SetOffsetPos(offset);
            execInfo.rcvBall.SetOffsetRotZ(newAngle);
            // The shadow shrinks during the first half of the arc and starts growing back once,
            // after the midpoint, as the receiver comes down.
            if (!isShadowScaledIn && _t > 0.5f)
            {
                StartCoroutine(execInfo.rcvBall.ShadowScaleIn(juggleTime / 2));
                isShadowScaledIn = true;
            }
        }, juggleTime, false)));
        yield return this.WaitForCoroutineGroup(coList);
    }

    /// <summary>
    /// The fourth kick launches the receiver 1000 units straight up while it turns six more times,
    /// with its shadow removed.
    /// </summary>
    IEnumerator _ChoujinBall_FinalLift(ChoujinBallInfo execInfo, bool isFromRight)
    {
        List<Coroutine> coList = new List<Coroutine>();

        float kickRot = SD_ROT_RETURNJUMP * (isFromRight ? 1 : -1);
        coList.Add(StartCoroutine(Fade.FloatFade(_t =>
        {
            float val = NikuEase.Lerp(0, kickRot, _t, NikuEase.EASING.QuadIn);
            execInfo.atkBall.SetOffsetRotZ(val);
        }, 0.4f)));

        yield return this.WaitForFixedSeconds(0.1f);

        Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_20, 1f);
        execInfo.rcvBall.SetShadowOFF();
        execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
        execInfo.rcvBall.ChgChrIdleOFF();

        int dispDamage = (int)BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, execInfo.oneHitDamage, 4, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        _SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, NikuMath.GetMedPoint(execInfo.AtkPos, execInfo.RcvPos), 0.25f, false, execInfo.isHitWeak, execInfo.atkStatus, 1f, 1f);
        SetHitDmagePos(execInfo.rcvId, execInfo.atkId, dispDamage, true);
        execInfo.totalDamage += dispDamage;
        Vector3 startPos = Vector3.zero;
        Vector3 endPos = Vector3.up * 1000;
        float startAngle = 180f;
        float endAngle = startAngle + 360 * 6;

        coList.Add(StartCoroutine(execInfo.rcvBall.ShadowScaleOut(0.3f)));
        coList.Add(StartCoroutine(Fade.FloatFade(_t =>
        {
            Vector3 execPos = NikuEase.Lerp(startPos, endPos, _t, NikuEase.EASING.Linear);
            float newAngle = NikuEase.Lerp(startAngle, endAngle, _t, NikuEase.EASING.Linear);
            execInfo.rcvBall.SetOffsetPos(execPos);
            execInfo.rcvBall.SetOffsetRotZ(newAngle);
        }, 0.4f)));
        yield return this.WaitForCoroutineGroup(coList);
    }

    /// <summary>
    /// Drops the receiver from 1000 units up onto a spot along the hit vector from the attacker,
    /// then squashes it once on landing.
    /// </summary>
    IEnumerator _ChoujinBall_Fall(ChoujinBallInfo execInfo)
    {
        execInfo.rcvBall.SetOffsetRotZ(0);
        // Distance is the attacker's size plus half the receiver's, so the landed ball overlaps
        // the attacker slightly.
        Vector3 targetPos = execInfo.AtkPos + (Vector3)execInfo.HitVector.normalized * (execInfo.atkStatus.sizeH + (execInfo.rcvStatus.sizeH * .5f));
        // A lower y means the receiver lands nearer the viewer, so it is drawn in front of the
        // attacker.
        if (targetPos.y < execInfo.AtkPos.y)
        {
            yield return StartCoroutine(_ChoujinBall_ChangePriority(false, execInfo));
        }
        execInfo.rcvStatus.nowpos = targetPos;
        Vector3 startPos = Vector3.up * 1000;
        StartCoroutine(execInfo.rcvBall.ShadowScaleIn(0.2f));
        yield return StartCoroutine(Fade.FloatFade(_t =>
        {
            Vector3 offset = NikuEase.Lerp(startPos, Vector3.zero, _t, NikuEase.EASING.Linear);
            execInfo.rcvBall.SetOffsetPos(offset);
        }, 0.4f));

        Vector3 boundStart = targetPos;
        Vector3 boundEnd = targetPos + Vector3.down * 17;
        // The bounce dips 17 units and squashes y scale to 0.7, blending there and back over 0.3
        // s.
        yield return StartCoroutine(Fade.FloatFade(_t =>
        {
            Vector3 blendPos = NikuEase.LerpWave(boundStart, boundEnd, _t, NikuEase.EASINGWAVE.LinearWave);
            Vector3 scale = NikuEase.LerpWave(Vector3.one, new Vector3(1, .7f, 1), _t, NikuEase.EASINGWAVE.LinearWave);
            execInfo.rcvStatus.nowpos = blendPos;
            execInfo.skillEfc.localScale = scale;
        }, 0.3f));
        // Snaps position and scale back to exact values in case the last blend step stopped short.
        execInfo.rcvStatus.nowpos = boundStart;
        execInfo.skillEfc.localScale = Vector3.one;
    }

    /// <summary>
    /// Pauses the idle motion of every other character, winds up with the attacker pulling back one
    /// size against the hit vector while the receiver lifts to twice its size and settles, then
    /// lands the kick.
    /// </summary>
    IEnumerator _ChoujinBall_HitStopKick(ChoujinBallInfo execInfo)
    {
        G_Ring.ChrList.ForEach(_cs =>
        {
            if (_cs.chrid == execInfo.atkId || _cs.chrid == execInfo.rcvId) { return; }
            _cs.chrBall.ChgChrIdleOFF();
        });
        Vector3 atkPos = execInfo.AtkPos;
        Vector3 atkKickPos = atkPos;
        Vector3 atkKickPullPos = atkPos - (Vector3)execInfo.HitVector.normalized * execInfo.atkStatus.sizeH;
        
        Vector3 rcvMaxPos = Vector3.up * execInfo.rcvStatus.sizeH * 2;
        List<Coroutine> coList = new List<Coroutine>();
        coList.Add(StartCoroutine(Fade.FloatFade(_t =>
        {
            Vector3 blendPos = NikuEase.LerpWave(Vector3.zero, rcvMaxPos, _t, NikuEase.EASINGWAVE.ExpoOutInWave);
            execInfo.rcvBall.SetOffsetPos(blendPos);
        }, 0.5f)));

        coList.Add(StartCoroutine(Fade.FloatFade(_t =>
        {
            Vector3 execPos = NikuEase.LerpWave(atkKickPos, atkKickPullPos, _t, NikuEase.EASINGWAVE.LinearWave);
            execInfo.atkStatus.nowpos = execPos;
        }, 0.5f)));
        // The impact comes only after both 0.5 s wind-up blends have finished.
        yield return this.WaitForCoroutineGroup(coList);
        

        Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_28, 1f);
        G_BoundEffect.SetBoundEx(100, 0.5f, false);
        int dispDamage = (int)BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, execInfo.oneHitDamage, 4, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        _SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, NikuMath.GetMedPoint(execInfo.AtkPos, execInfo.RcvPos), 0.25f, false, execInfo.isHitWeak, execInfo.atkStatus, 1f, 1f);
        SetHitDmagePos(execInfo.rcvId, execInfo.atkId, dispDamage, true, false);
        _StartSkillOnomatopoeia(execInfo.atkId, 30f, 50f);
        execInfo.totalDamage += dispDamage;

        // Bystanders get their idle motion back once the kick has landed.
        G_Ring.ChrList.ForEach(_cs =>
        {
            if (_cs.chrid == execInfo.atkId || _cs.chrid == execInfo.rcvId) { return; }
            _cs.chrBall.ChgChrIdleON();
        });
    }

    /// <summary>
    /// Sends the receiver rolling along the hit angle at the attacker's base speed as the earth
    /// ball, with smoke playing for the length of the run.
    /// </summary>
    IEnumerator _ChoujinBall_EarthBallRun(ChoujinBallInfo execInfo)
    {
        // Yielding the iterator directly runs it nested inside this coroutine, so sorting is back
        // on before movement starts.
        yield return _ChoujinBall_ResetPriority(execInfo);
        double targetAngle = execInfo.HitAngle;
        execInfo.rcvStatus.setMoveDir(targetAngle);
        double startSpeed = RingCashManager.GetCharaBaseSpd(execInfo.atkId, execInfo.atkStatus.isBreakOn);
        execInfo.rcvStatus.setMoveSpd(startSpeed);
        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VSALL);

        execInfo.skillEfc.script.PlaySmoke();
        SPMovementInfo moveInfo = new SPMovementInfo();
        moveInfo.ExecInfo = execInfo;
        moveInfo.MovingChrStatus = execInfo.rcvStatus;

        // Turns off friction, items, objects, rope damage and the other interactions listed here
        // for this run, so the ball moves only by its given direction and speed.
        moveInfo.IsAffectedByRingFriction = false;
        moveInfo.IsAffectedByStopAbility = false;
        moveInfo.CanGetItem = false;
        moveInfo.CanGetSpBall = false;
        moveInfo.IsDamagedByPunishmentX = false;
        moveInfo.IsComConsidered = false;
        moveInfo.IsAffectedBySlowdownExObject = false;
        moveInfo.IsAffectedByDamageExObject = false;
        moveInfo.isAffectedByBoundExObject = false;
        moveInfo.isAffectedByStopExObject = false;
        moveInfo.isAffectedByKizunaExObject = false;
        moveInfo.isAffectedByWarpExObject = false;
        moveInfo.isAffectedByPlayerDamageExObject = false;
        moveInfo.IsDamagedByRope = false;
        moveInfo.IsImageDirectionChanged = false;
        moveInfo.UsedAttackType = AttackType.Normal;

        yield return StartCoroutine(_SPMovement(moveInfo));

        execInfo.skillEfc.script.StopSmoke();
    }
}
