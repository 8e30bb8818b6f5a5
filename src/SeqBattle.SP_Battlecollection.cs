/*
 *
 * 必殺技で使用する機能を定義します
 *
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using static NIKU_ENUMS;
using NORVIRIX;

public partial class SeqBattle : UIBase
{
    /// <summary>
    /// Resolves the blizzard hit on every character gathered by AbsoluteZeroAreaHitCheck: each one
    /// gets a hit effect, a sound, the damage pose and a damage number, and that number is summed
    /// into _spInfo.totalDamage. The screen bound runs once, after the whole loop, so it plays once
    /// no matter how many characters were hit.
    /// </summary>
    private void AbsoluteZeroHit(AbsoluteZeroInfo _spInfo)
    {
        // OrderBy on a bool is a stable sort with false before true, so non-bosses are processed
        // first and bosses last, and each group keeps the nearest-first order from
        // AbsoluteZeroAreaHitCheck; for example [bossA (near), mobB, mobC] becomes [mobB, mobC,
        // bossA].
        foreach (ChrStatus enemyStatus in _spInfo.hitChrArray.OrderBy( chr => (chr.isBoss == true) ))
        {
            _SetSkillHitEffect(
                _spInfo.atkStatus.chrid,  enemyStatus.chrid,
                enemyStatus.nowpos2,  0.5f,  false,  false,
                _spInfo.atkStatus,  1f,  1f,  false);
            SoundManagerUI.Instance.PlaySE(SeId.SE_29, 1f);

            enemyStatus.SetCharaPat(DISPPAT.DMAGE);
            // The skill damage is cast to int before it is adjusted, and the adjusted result is
            // truncated to int again, so the value shown and the value added to totalDamage are
            // the same whole number.
            int damageValue = (int)ACTUAL_SP_UpdateDamageWithAddStatus(enemyStatus.chrid,  _spInfo.atkId,  (int)GetSkillDmage(enemyStatus.chrid),  _GetSkillHitNum(), HIT_COUNT_TYPE.LAST);
            SetHitDmagePos(enemyStatus.chrid,  _spInfo.atkId, damageValue,  true,  false, true);
            _spInfo.totalDamage += damageValue;
            // isEnemyAlive is read after the damage has been applied, so this branch sees
            // characters that this hit just knocked out.
            if (enemyStatus.isEnemyAlive == false)
            {
                // First needs a spear whose script.chrId equals this character's id; if there is
                // none, LINQ throws, so snowSpearList must hold a spear for every character that
                // can be knocked out here.
                SpSkillEffect<AbsoluteZeroSnowSpear> deadSnowSpear = _spInfo.snowSpearList.First(ss => ss.script.chrId == enemyStatus.chrid);
                deadSnowSpear.SetActive(false);
            }
        }
        float blowTime = 0.3f;
        G_BoundEffect.SetBoundEx(200.0, blowTime, false, 15, false);
    }

    private void AbsoluteZeroAreaHitCheck(AbsoluteZeroInfo _spInfo)
    {
        // The radius depends only on the skill rank, and the circle is centred on _spInfo.rcvPos.
        float attackRadius = AbsoluteZeroInfo.BlizzardHitArea(_spInfo.skillRank);

        //その範囲にいる敵を起点に距離が近い順に並び変え
        Vector2 cercleCenter = _spInfo.rcvPos;
        // Replaces hitChrArray with the statuses of the enemies in range, sorted from nearest to
        // farthest from the circle centre; AbsoluteZeroHit and AbsoluteZeroExit both read this
        // array later.
        _spInfo.hitChrArray = GetAllEnemyInfoInRange(_spInfo.atkId, _spInfo.rcvPos, attackRadius, false, false, true)
            .Select(chrInfo => chrInfo.RcvStatus)
            .OrderBy(chrStatus => NikuMath.GetPoint2Dist(cercleCenter, chrStatus.nowpos2))
            .ToArray();
    }

    /// <summary>
    /// The camera zoom-out is started before the cleanup and awaited only at the end, so it runs
    /// alongside the effect teardown; TURNEND is set only after the zoom-out finishes.
    /// </summary>
    private IEnumerator AbsoluteZeroExit(AbsoluteZeroInfo _spInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        Coroutine zoomOut = StartCoroutine(RingCamera.Instance.zoomOutCoroutine(0.25f));

        _spInfo.blizzardEffect.SafeDestroy();
        _spInfo.rotationEffect.SafeDestroy();
        // Every spear is destroyed here, including the ones already hidden in AbsoluteZeroHit for
        // knocked-out characters.
        _spInfo.snowSpearList.ForEach(snowSpear => snowSpear.SafeDestroy());

        _spInfo.atkBall.ClearOffsetRotZ();
        _spInfo.atkBall.ClrOffsetPos();
        _spInfo.atkStatus.SetCharaPat(DISPPAT.WAIT);
        _DispSpChrEffectJump(true, _spInfo.atkId);
        _spInfo.EffectChange(true, _spInfo.atkStatus);
        // Effects are turned back on for the attacker and for every character in hitChrArray, so
        // this must run after AbsoluteZeroAreaHitCheck has filled the array.
        _spInfo.EffectChange(true, _spInfo.hitChrArray);

        yield return zoomOut;
        SetPhaseSts(PHASE_STS.TURNEND);
    }

    public void SkullClearSkillArrow(bool _firstFlag)
    {
        // The 45f is the same value _SkullClear_Preparation passes as the fan angle to
        // SPFanAreaHitCheck.
        _InputAreaScale(_firstFlag, 45f, 2f);
    }


    public void PhaseSP_SkullClear_Start()
    {
        // The info is built from G_SklUseID at start. _SkullClear_Preparation runs synchronously
        // before the coroutine so that targetList and expEffects are filled before any animation
        // step reads them.
        SkullClearInfo execInfo = new SkullClearInfo(G_SklUseID);

        _SkullClear_Preparation(execInfo);
        StartCoroutine(_PhaseSP_SkullClearMain(execInfo));
    }


    #region _PhaseSP_SkullClear Phases
    private void _SkullClear_Preparation(SkullClearInfo execInfo)
    {
        SetPhaseSts(PHASE_STS.SKLEXECWAIT);
        StartSP(SP_STARTMODE.MODE1VSALL, false);
        // Targets come from a 45-degree fan along the normalized aiming arrow, reaching to
        // execInfo.AtkRadius from the attacker's position.
        execInfo.targetList = SPFanAreaHitCheck(execInfo.atkId, execInfo.atkPos, ArrowVector.normalized, 45f, execInfo.AtkRadius);
        execInfo.targetList.ForEach(targetInfo => 
        {
            // One expression effect is added per target and parented to that target's character
            // base, so expEffects stays in the same order as targetList.
            execInfo.expEffects.Add(new SpSkillEffect<SkullClearExpression>(
                targetInfo.HitBall.G_TransChrBase.gameObject, 
                SpSkillEffectPrefabType.Other, 
                "Expression"));
            targetInfo.HitBall.ChgChrIdleOFF();
        });
        execInfo.expEffects.ForEach(fx =>
        {
            // The effects are initialised and shown only after all of them exist; until then the
            // targets' idle motion has already been switched off.
            fx.script.Init();
            fx.SetActive(true);
        });
        CommonDropOtherToFilterBack(execInfo, execInfo.targetList.Select(_hi => _hi.HitStatus).ToList());
        // The attacker's effects stay hidden for the whole skill and are restored with the same
        // AtkEffectsParam in SkullClear_Finish.
        execInfo.atkStatus.ToggleAllEffects(false, execInfo.AtkEffectsParam);
        execInfo.atkBall.ChgChrIdleOFF();
    }

    // SPの動きを全部説明する感じの処理
    private IEnumerator _PhaseSP_SkullClearMain(SkullClearInfo execInfo)
    {
        // Each step is awaited in turn, with fixed-time pauses between them: aim, confusion, the
        // entrance, the cut-in, then the fade-out and fade-in.
        yield return SkullClear_TakeAim(execInfo);
        yield return this.WaitForFixedSeconds(1f);

        yield return SkullClear_Confusion(execInfo);
        yield return this.WaitForFixedSeconds(0.3f);

        yield return SkullClear_Iwao(execInfo);
        yield return this.WaitForFixedSeconds(0.3f);

        yield return StartToEndCutinCo();
        yield return this.WaitForFixedSeconds(0.3f);

        yield return SkullClear_ToumeiGun(execInfo);

        yield return RingCamera.Instance.zoomOutCoroutine(0.25f);

        // Each target gets a DingPursuit status lasting one turn less than
        // specialData.addStatusTurn, carrying five times its skill damage through
        // NikuMath.MulIntFloat.
        var addStatusData = execInfo.atkStatus.specialData;
        var coList = new List<Coroutine>();
        for (int i = 0; i < execInfo.targetList.Count; i++)
        {
            // ターゲットに照準合わせる
            coList.Add( StartCoroutine( execInfo.atkBall.CommonCursorAim(
                execInfo.atkId, execInfo.targetList[i].HitStatus.nowpos, 
                0.3f, null) ) );

            int id = execInfo.targetList[i].HitId;
            int damage = (int)NikuMath.MulIntFloat( (int)GetSkillDmage(id), 5f );
            AddStatusExecuterExtensions.AddStatusExecute(
                AddStatusType.DingPursuit, id, execInfo.atkId, addStatusData.addStatusTurn -1, damage, false);
        }

        SoundManagerUI.Instance.PlaySE(SeId.SE_35, 1f);

        // 礒城さん退場
        yield return SkullClear_IwaoOut(execInfo);
        // The skill is finished only after both the exit and every aim coroutine have ended, so
        // effects are cleared after all cursors have settled.
        yield return this.WaitForCoroutineGroup(coList);

        SkullClear_Finish(execInfo);
        SetPhaseSts(PHASE_STS.TURNEND);
    }

    private IEnumerator SkullClear_TakeAim(SkullClearInfo execInfo)
    {
        var aimCo = new List<Coroutine>();
        // Starts one aim coroutine per target, 0.2 s apart, then waits for all of them; with three
        // targets the last one starts 0.4 s after the first.
        for (int i = 0 ; i < execInfo.targetList.Count ; ++i)
        {
            aimCo.Add(StartCoroutine(SkullClear_AimTarget(
                execInfo, execInfo.targetList[i].HitStatus, 0.3f)));
            yield return this.WaitForFixedSeconds(0.2f);
        }
        yield return this.WaitForCoroutineGroup(aimCo);
        yield return this.WaitForFixedSeconds(0.5f);

        // execInfo.targets is filled inside SkullClear_AimTarget before that coroutine's first
        // yield, so every cursor is already registered when they are stopped here.
        execInfo.targets.ForEach(tgt => tgt.Stop());

        var coList = new List<Coroutine>();

        yield return NORVIRIX.Fade.FloatFade(
            (_t) =>
            {
                // The attacker is pushed backward along the reversed arrow direction by up to
                // atkSize, easing out over 0.2 s.
                var pushedDist = NikuEase.Lerp(0f, execInfo.atkSize, _t, NikuEase.EASING.QuadOut);
                execInfo.atkBall.SetOffsetPos(ArrowVector.normalized * -1 * pushedDist);
            }, 0.2f);

        yield return YieldInstructionCache.WaitForEndOfFrame;

        execInfo.expEffects.ForEach(fx => coList.Add(StartCoroutine(fx.script.PlayExclamation())));

        yield return this.WaitForCoroutineGroup(coList);

        // The return push is started without being awaited, so it overlaps the sound and the
        // targets' pull that follow.
        StartCoroutine(NORVIRIX.Fade.FloatFade(
            (_t) =>
            {
                var pushedDist = NikuEase.Lerp(execInfo.atkSize, 0f, _t, NikuEase.EASING.BackOut);
                execInfo.atkBall.SetOffsetPos(ArrowVector.normalized * -1 * pushedDist);
            }, 0.3f));

        yield return this.WaitForFixedSeconds(0.1f);
        SoundManagerUI.Instance.PlaySE(SeId.SE_73, 1f);

        yield return NORVIRIX.Fade.FloatFade(
            (_t) =>
            {
                // Each target is offset along the arrow direction by a LerpWave value between 0
                // and PB_1ST_JUMP_HEIGHT over 0.2 s; every target gets the same offset.
                var pullDist = NikuEase.LerpWave(0f, PB_1ST_JUMP_HEIGHT, _t, NikuEase.EASINGWAVE.QuadOutInWave, 1.0f, 0.0f);
                execInfo.targetList.ForEach(tInfo => tInfo.HitBall.SetOffsetPos(ArrowVector.normalized * pullDist));
            }, 0.2f);
    }

    private IEnumerator SkullClear_AimTarget(SkullClearInfo execInfo, ChrStatus targetStatus, float duration)
    {
        // Takes an idle cursor for this character from TargetAimManager, makes it follow the
        // ball's transform, places it at the current position and shows it.
        var target = TargetAimManager.GetIdleObj(targetStatus.chrid);
        target.Homing(targetStatus.chrBall.transform);
        execInfo.targets.Add(target);
        target.transform.localPosition = targetStatus.nowpos;
        target.Show();
        
        yield return NORVIRIX.Fade.FloatFade(
            (_t) =>
            {
                // The cursor scales from PB_1ST_JUMP_HEIGHT down to 1 over the given duration,
                // easing in; the sound plays only once the scaling has finished.
                var scale = NikuEase.Lerp(PB_1ST_JUMP_HEIGHT, 1.0f, _t, NikuEase.EASING.QuadIn);
                target.transform.localScale = Vector3.one * scale;
            }, duration);
        SoundManagerUI.Instance.PlaySE(SeId.SE_70, 1f);
    }

    private IEnumerator SkullClear_Confusion(SkullClearInfo execInfo)
    {
        execInfo.atkStatus.SetCharaPat(DISPPAT.DMAGE);
        // 向きがとりあえずホームのままだから、大本の責任者に動いてもらおう
        execInfo.atkBall.SetCommonJumpTurnTo(execInfo.atkInitialPos, execInfo.atkSize, 2.5f, 0.0f);
        yield return execInfo.atkBall.WaitForConfReady();

        execInfo.Sweat.SetActive(true);
        // Every target's head tilts from 0 to 15 degrees over 0.2 s. Then all question-mark
        // effects play together and are awaited, and the heads return to 0 over another 0.2 s.
        var edHeadAngle = 15f;

        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
            (_t) =>
            {
                var angle = NikuEase.Lerp(0f, edHeadAngle, _t, NikuEase.EASING.Linear);
                execInfo.targetList.ForEach(hitInfo => hitInfo.HitBall.SetHeadOnlyAngle(angle));
            }, 0.2f));

        var fxCo = new List<Coroutine>();
        execInfo.expEffects.ForEach(fx => fxCo.Add(StartCoroutine(fx.script.PlayHatena())));
        yield return this.WaitForCoroutineGroup(fxCo);

        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
            (_t) =>
            {
                var angle = NikuEase.Lerp(edHeadAngle, 0f, _t, NikuEase.EASING.Linear);
                execInfo.targetList.ForEach(hitInfo => hitInfo.HitBall.SetHeadOnlyAngle(angle));
            }, 0.2f));
    }

    private IEnumerator SkullClear_Iwao(SkullClearInfo execInfo)
    {
        // mod is 1 when the arrow points left or straight up or down (x <= 0), and -1 otherwise,
        // so the walker comes in from the side opposite the arrow. rotAngle is SPEAR_BOUND_ANGLE ×
        // (1 + mod): twice the constant for mod 1, and 0 for mod -1.
        var mod = (ArrowVector.x <= 0f ? 1 : -1);
        var rotAngle = SPEAR_BOUND_ANGLE + SPEAR_BOUND_ANGLE * mod;
        // For an arrow with x = -0.5, mod = 1: the walker starts 800 units right of the attacker
        // and stops (100 + atkSize) units to its right.
        var IwaoStartPos = (Vector2)execInfo.atkPos + Vector2.right * 800f * mod;
        var IwaoEndPos = (Vector2)execInfo.atkPos + Vector2.right * (100f + execInfo.atkSize) * mod;

        execInfo.Iwao.localPosition = IwaoStartPos;
        execInfo.Iwao.localRotation = Quaternion.Euler(Vector3.up * rotAngle);
        execInfo.Iwao.SetActive(true);

        RingCamera.ZoomINCHR(execInfo.atkId, execInfo.atkId, 0.25f);

        yield return NORVIRIX.Fade.FloatFade(
            (_t) =>
            {
                // The horizontal movement is linear, and LerpWave adds a vertical offset between 0
                // and 150 as a hop along the way.
                Vector2 curPos = NikuEase.Lerp(IwaoStartPos, IwaoEndPos, _t, NikuEase.EASING.Linear);
                var height = NikuEase.LerpWave(0f, 150f, _t, NikuEase.EASINGWAVE.QuadOutInWave, 1.0f, 0.0f);
                execInfo.Iwao.localPosition = curPos + Vector2.up * height;
            }, 0.3f);

        // After arriving, the sweat is hidden, the attacker goes back to the wait pose with idle
        // off, and it jumps to face forward before the step ends.
        execInfo.Sweat.SetActive(false);
        execInfo.atkStatus.SetCharaPat(DISPPAT.WAIT);
        execInfo.atkBall.ChgChrIdleOFF();
        SoundManagerUI.Instance.PlaySE(SeId.SE_163, 1f);
        // 正面向かせる(あっちむいてほ)
        execInfo.atkBall.SetCommonJump(execInfo.atkSize, 2.5f);
        yield return execInfo.atkBall.WaitForConfReady();
    }

    /// <summary>
    /// The attacker fades out over 0.8 s while the particles and the looping sound play.
    /// SpAddStatus is applied to itself while it is invisible, and then it fades back in over 0.2
    /// s. The looping sound is stopped only after the fade-in.
    /// </summary>
    private IEnumerator SkullClear_ToumeiGun(SkullClearInfo execInfo)
    {
        execInfo.Iwao.script.PlayParticles();
        SoundManagerUI.Instance.PlayLoopSE(SeId.SE_123);

        yield return NORVIRIX.Fade.FloatFade(
            (_t) =>
            {
                var alpha = NikuEase.Lerp(1f, 0f, _t, NikuEase.EASING.QuadIn);
                execInfo.atkBall.alpha = alpha;
            }, 0.8f);

        SpAddStatus(execInfo.atkId, execInfo.atkId);
        execInfo.Iwao.script.StopParticles();

        yield return NORVIRIX.Fade.FloatFade(
            (_t) =>
            {
                var alpha = NikuEase.Lerp(0f, 1f, _t, NikuEase.EASING.QuadOut);
                execInfo.atkBall.alpha = alpha;
            }, 0.2f);

        SoundManagerUI.Instance.StopLoopSE();
    }

    private IEnumerator SkullClear_IwaoOut(SkullClearInfo execInfo)
    {
        // Uses the same mod rule as SkullClear_Iwao, so the walker leaves toward the side it came
        // from. It starts from wherever it currently stands.
        var mod = (ArrowVector.x <= 0f ? 1 : -1);
        var IwaoEndPos = (Vector2)execInfo.atkPos + Vector2.right * 800f * mod;
        var IwaoStartPos = (Vector2)execInfo.Iwao.localPosition;

        yield return NORVIRIX.Fade.FloatFade(
            (_t) =>
            {
                Vector2 curPos = NikuEase.Lerp(IwaoStartPos, IwaoEndPos, _t, NikuEase.EASING.Linear);
                var height = NikuEase.LerpWave(0f, 150f, _t, NikuEase.EASINGWAVE.QuadOutInWave, 1.0f, 0.0f);
                execInfo.Iwao.localPosition = curPos + Vector2.up * height;
            }, 0.3f);
    }

    private void SkullClear_Finish(SkullClearInfo execInfo)
    {
        // Restores the attacker effects that _SkullClear_Preparation hid.
        execInfo.ClearEffects();
        execInfo.atkStatus.ToggleAllEffects(true, execInfo.AtkEffectsParam);
    }

    #endregion // _PhaseSP_SkullClear Phases
    
   
    public void JudgementLockUpSkillArrow(bool _firstFlag)
    {
        _UpdateTagergetArrow(_firstFlag);
    }

    public void PhaseSP_JudgementLockUp_Start()
    {
        StartCoroutine(_PhaseSP_JudgementLockUpMain());
    }

    /// <summary>
    /// Waits one fixed update before reading G_SklUseID and G_SklHitID into the info. Each stage is
    /// then awaited in order, and the healing animation uses the totalDamage gathered during the
    /// stages.
    /// </summary>
    private IEnumerator _PhaseSP_JudgementLockUpMain()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        JudgementLockUpInfo sklInfo = new JudgementLockUpInfo(G_SklUseID, G_SklHitID);

        JudgementLockUp_Preparation(sklInfo);

        // 中央で鍔迫り合い
        yield return StartCoroutine(JudgementLockUpClashAtRingCenter(sklInfo));

        //お互い姿の見えない力に弾かれる
        yield return StartCoroutine(JudgementLockUpPushOneAnother(sklInfo));

        yield return StartCoroutine(JudgementLockUpCheckAtkUp(sklInfo));
        
        //クォーラーボンバー威力アップの演出
        yield return StartCoroutine(JudgementLockUpQuarrelBomberReadyMove(sklInfo));

        //クォーラーボンバー
        yield return StartCoroutine(JudgementLockUpQuarrelBomber(sklInfo));

        JudementLockUpMoveFinish(sklInfo);

        //与えたダメージ分、自分が回復
        yield return StartCoroutine( spMobAnaStart(sklInfo.totalDamage) );

        //終了時処理
        JudgementLockUpExit(sklInfo);
    }

    private void JudgementLockUp_Preparation(JudgementLockUpInfo _sklInfo)
    {
        // Sets the phase status and the 1-vs-all start mode, then puts the attacker into its wait
        // pose with rotation cleared and idle off. Effects are hidden for the attacker and the
        // receiver before the skill's own effects are created.
        SetPhaseSts(PHASE_STS.SKLEXECWAIT);
        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VSALL, false);
        _sklInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
        _sklInfo.atkBall.ClearOffsetRotZ();
        _sklInfo.atkBall.ChgChrIdleOFF();
        _DispSpChrEffectJump(false, _sklInfo.atkId, _sklInfo.rcvId);
        JudgementLockUpAllEffectsOnOff(false, _sklInfo.atkStatus, _sklInfo.rcvStatus);
        JudgementLockUpCreateEffect(_sklInfo);
    }
    private void JudgementLockUpCreateEffect(JudgementLockUpInfo _sklInfo)
    {
        // The star effect is built on the ParticleEffect instance's object, and its
        // UISpriteAnimation child is cached for later stages.
        _sklInfo.StarEffect = new SeqBattle.SpSkillEffect<GameObject>(
            ParticleEffect.Instance.gameObject, 
            SeqBattle.SpSkillEffectPrefabType.Main
        );
        _sklInfo.StartEffectAnimation = _sklInfo.StarEffect.obj.GetComponentInChildren<UISpriteAnimation>();

        // A red aura is attached to the attacker's head and a green aura to the receiver's head;
        // both are scaled up from zero in JudgementLockUpClashAtRingCenter.
        _sklInfo.AtkAuraEffect = new SeqBattle.SpSkillEffect<GameObject>(
            _sklInfo.atkBall.G_BallHeadTrn.gameObject,
            SeqBattle.SpSkillEffectPrefabType.Other,
            "RedAura"
        );

        _sklInfo.RcvAuraEffect = new SeqBattle.SpSkillEffect<GameObject>(
            _sklInfo.rcvBall.G_BallHeadTrn.gameObject,
            SeqBattle.SpSkillEffectPrefabType.Other,
            "GreenAura"
        );
    }
    private void JudgementLockUpExit(JudgementLockUpInfo _sklInfo)
    {
        // The attacker aura is deactivated before it is destroyed only when AttackUpFlg is set.
        if(_sklInfo.AttackUpFlg) _sklInfo.AtkAuraEffect.SetActive(false);
        _sklInfo.StarEffect.SafeDestroy();
        _sklInfo.AtkAuraEffect.SafeDestroy();
        _sklInfo.RcvAuraEffect.SafeDestroy();

        _DispSpChrEffectJump(true, _sklInfo.atkId, _sklInfo.rcvId);
        // Only the attacker's effects are restored directly; others are restored only if they are
        // in hitIDList and still alive.
        JudgementLockUpAllEffectsOnOff(true, _sklInfo.atkStatus);
        _sklInfo.rcvStatus.clrStatusFlag(131072ul);

        // Characters in hitIDList that are no longer alive are skipped, so their rotation, pose
        // and effects are left as they are.
        foreach(int enemyID in _sklInfo.hitIDList)
        {
            if(isChrAlive(enemyID))
            {
                ChrStatus hitStatus = this.G_Ring.ChrList[enemyID];
                this.G_ChrBall[enemyID].ClearOffsetRotZ();
                hitStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
                JudgementLockUpAllEffectsOnOff(true, hitStatus);
            }
        }
        SetPhaseSts(PHASE_STS.TURNEND);
    }
    private void JudgementLockUpAllEffectsOnOff(bool _b,params ChrStatus[] _statuses)
    {
        // One parameter object, with JumpEffect and DefaultEffect set to false, is shared by every
        // status passed in; params lets callers pass one or several statuses.
        ChrStatus.ToggleEffectsParam param = new ChrStatus.ToggleEffectsParam();
        param.JumpEffect = false;
        param.DefaultEffect = false;
        foreach(ChrStatus status in _statuses)
        {
            status.ToggleAllEffects(_b,param);
        }
    }
    //中央に向かって走る奴ら
    private IEnumerator JudgementLockUpClashAtRingCenter(JudgementLockUpInfo _sklInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        _sklInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.ATACK);
        _sklInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.ATACK);

        Vector3 stAtkPos = _sklInfo.atkPos;
        Vector3 stRcvPos = _sklInfo.rcvPos;
        // Both characters end StandDistance from the ring centre, on opposite sides. With
        // TargetLeftFlg true and StandDistance 100, the attacker ends at centre + (100,0,0) and
        // the receiver at centre - (100,0,0).
        Vector3 edAtkPos = NIKU.RING_CENTER_POS3 + (_sklInfo.TargetLeftFlg ? Vector3.right : Vector3.left) * _sklInfo.StandDistance;
        Vector3 edRcvPos = NIKU.RING_CENTER_POS3 + (_sklInfo.TargetLeftFlg ? Vector3.left : Vector3.right) * _sklInfo.StandDistance;

        // Each ball is rotated to its travel direction, the point-to-point angle plus 90 degrees,
        // before both run linearly to their spots over 0.25 s.
        _sklInfo.atkBall.SetOffsetRotZ( NikuMath.GetPoint2AngF( stAtkPos, edAtkPos ) + 90f );
        _sklInfo.rcvBall.SetOffsetRotZ( NikuMath.GetPoint2AngF( stRcvPos, edRcvPos ) + 90f );

        yield return StartCoroutine(
        NORVIRIX.Fade.FloatFade(_t => 
        {
            _sklInfo.atkStatus.setNowPos(NikuEase.Lerp(stAtkPos, edAtkPos, _t, NikuEase.EASING.Linear));
            _sklInfo.rcvStatus.setNowPos(NikuEase.Lerp(stRcvPos, edRcvPos, _t, NikuEase.EASING.Linear));
        },0.25f)
        );

        G_BoundEffect.SetBoundEx( 40.0, 0.3f, false, 7, false);

        // After the impact bound, the two balls are set to face each other: 270 and 90 degrees,
        // swapped according to TargetLeftFlg.
        _sklInfo.atkBall.SetOffsetRotZ( _sklInfo.TargetLeftFlg ? 270f : 90f );
        _sklInfo.rcvBall.SetOffsetRotZ( _sklInfo.TargetLeftFlg ? 90f : 270f );

        // The auras are set to zero scale before they are shown, so they appear to grow from
        // nothing to their control scales over 0.4 s. Z stays at 1.
        _sklInfo.AtkAuraEffect.localScale = Vector3.zero;
        _sklInfo.RcvAuraEffect.localScale = Vector3.zero;

        _sklInfo.AtkAuraEffect.SetActive(true);
        _sklInfo.RcvAuraEffect.SetActive(true);

        Vector3 edAtkAuraScale = new Vector3( _sklInfo.AtkAuraControlScale,  _sklInfo.AtkAuraControlScale, 1f);
        Vector3 edRcvAuraScale = new Vector3( _sklInfo.RcvAuraControlScale,  _sklInfo.RcvAuraControlScale, 1f);

        yield return StartCoroutine(
        NORVIRIX.Fade.FloatFade(_t => 
        {
            _sklInfo.AtkAuraEffect.localScale = NikuEase.Lerp(Vector3.zero, edAtkAuraScale, _t, NikuEase.EASING.Linear);
            _sklInfo.RcvAuraEffect.localScale = NikuEase.Lerp(Vector3.zero, edRcvAuraScale, _t, NikuEase.EASING.Linear);
        },0.4f)
        );

        yield return this.WaitForFixedSeconds(0.3f);
    }
}
