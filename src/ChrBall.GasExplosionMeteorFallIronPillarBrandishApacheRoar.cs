/*
 * Runs a character's combo skills as Unity coroutines: Gas Explosion, Meteor Fall, Iron Pillar
 * Brandish and Apache Roar, plus helpers for the Toppogi attack and the start of Garam Masala
 * Thumbing. Each skill's public SetCombo_ method builds a per-run info object, puts the character
 * into CONF_GENERALCOMBOWAIT and starts a coroutine. That coroutine waits one fixed update, then
 * either runs the skill's phases in order or, if setup failed, waits briefly and ends early. Each
 * skill has an end routine that clears the combo state in SeqBattle, resets pose, direction, speed
 * and rotation offset, turns idle back on and returns to CONF_READY. Timing uses fixed-step waits
 * and Fade.FloatFade tweens.
 */
using NORVIRIX;
using Beltelio;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public partial class ChrBall : UIPartsBase
{
    /// <summary>
    /// Plays a projectile's bounce-away animation, then destroys the projectile and its shadow. For
    /// the first 0.8 s the projectile hops 50 units along its facing with a bouncing height of up
    /// to 150 while spinning, and the shadow follows on the ground line.
    /// </summary>
    private IEnumerator _ToppogiAttack_BulletDisappear(ComboSkillEffect<GameObject> Projectile, ToppogiAttackExecutionInfo execInfo)
    {
        // The travel direction is straight up rotated by the projectile's current Z angle, so it
        // moves the way it already points.
        Vector2 direction = Vector2Extensions.GetRotated(Vector2.up, Projectile.localRotation.eulerAngles.z);
        Vector2 startPos = Projectile.localPosition;
        Vector2 endPos = startPos + direction * 50f;
        ComboSkillEffect<UIWidget> shadowObject = new ComboSkillEffect<UIWidget>(BulletManager.Instance.gameObject, execInfo.myBall, ComboSkillEffectPrefabType.Common, "CommonShadow");
        shadowObject.localPosition = Projectile.localPosition + Vector3.down * execInfo.ProjectileSize;
        shadowObject.localScale = (Vector3)Vector2.zero;
        shadowObject.SetActive(true);
        // It spins positive (counter-clockwise) when moving left and negative when moving right.
        // 1530 degrees is four and a quarter turns over the hop.
        int modifier = ((startPos.x > endPos.x) ? 1 : (-1));
        yield return StartCoroutine(Fade.FloatFade(delegate (float _t)
        {
            Vector2 groundPos = NikuEase.Lerp(startPos, endPos, _t);
            float jumpHeight = NikuEase.LerpWave(0f, 150f, _t, NikuEase.EASING.ExpoOut, NikuEase.EASING.BounceOut);
            Projectile.localPosition = groundPos + Vector2.up * jumpHeight;
            shadowObject.localPosition = groundPos + Vector2.down * execInfo.ProjectileSize;
            float rotZ = NikuEase.Lerp(0f, 1530f * (float)modifier, _t);
            Projectile.localRotation = Quaternion.Euler(Vector3.forward * rotZ);
            // The lerp argument 2*(_t-0.5) runs from -1 to 1, so it only reaches 0 at the halfway
            // point. The shadow's growth therefore happens in the second half of the hop, ending
            // at 1.2 times unit scale.
            shadowObject.localScale = Vector3.one * NikuEase.Lerp(0f, 1f, 2f * (_t - 0.5f), NikuEase.EASING.QuadIn) * 1.2f;
        }, 0.8f));
        // This alpha fade is started without being awaited, so the shadow fades out while the
        // blink loop below runs.
        StartCoroutine(Fade.FloatFade(delegate (float _t)
        {
            shadowObject.script.alpha = NikuEase.Lerp(1f, 0f, _t, NikuEase.EASING.ExpoIn);
        }, 0.8f));
        // Blinks the projectile five times with shrinking intervals of 0.10, 0.09, 0.08, 0.07 and
        // 0.06 s, each used for both the on and off halves. That totals 0.8 s, the same length as
        // the shadow fade.
        for (int i = 0; i < 5; i++)
        {
            Projectile.SetActive(true);
            yield return this.WaitForFixedSeconds(0.1f - (float)i * 0.01f);
            Projectile.SetActive(false);
            yield return this.WaitForFixedSeconds(0.1f - (float)i * 0.01f);
        }
        Projectile.Destroy();
        shadowObject.Destroy();
    }
    /// <summary>
    /// Resets the attack frame counter, undoes the Toppogi combo state, then returns the character
    /// to CONF_READY. The ready state is set last so it is not entered while combo flags are still
    /// set.
    /// </summary>
    private void _ToppogiAttack_Finish(ToppogiAttackExecutionInfo execInfo)
    {
        G_AtkComFrame = 0f;
        _ToppogiAttack_CleanUp(execInfo);
        SetConf(CONF_STS.CONF_READY);
    }
    /// <summary>
    /// Identifies the character by execInfo.myChrId. The GasExplosion cleanup does the same steps
    /// but uses G_ObjIndex.
    /// </summary>
    private void _ToppogiAttack_CleanUp(ToppogiAttackExecutionInfo execInfo)
    {
        SeqBattle.ClrComboAtack(execInfo.myChrId);
        SeqBattle.SetCharaPat(execInfo.myChrId, NIKU_ENUMS.DISPPAT.WAIT);
        SeqBattle.SetCharaDir(execInfo.myChrId, -90.0);
        SeqBattle.SetCharaSpeed(execInfo.myChrId, 0.0);
        SetOffsetRotZ(0f);
        SeqBattle.ClrComboUse(execInfo.myChrId);
        ChgChrIdleON();
        SeqBattle.ClrCharaStatus(execInfo.myChrId, 8388608uL);
    }
    /// <summary>
    /// Preparation runs before the coroutine starts, so the coroutine can read isPreparationOk on
    /// its first step.
    /// </summary>
    public void SetCombo_GasExplosion()
    {
        GasExplosionExecutionData gasExplosionExecutionData = new GasExplosionExecutionData();
        _GasExplosion_Preparation(gasExplosionExecutionData);
        SetConf(CONF_STS.CONF_GENERALCOMBOWAIT);
        StartCoroutine(_StartCombo_GasExplosion(gasExplosionExecutionData));
    }
    private IEnumerator _StartCombo_GasExplosion(GasExplosionExecutionData execData)
    {
        // Waits one fixed step before acting. The caller sets CONF_GENERALCOMBOWAIT after
        // StartCoroutine returns, and this wait means that happens before the combo logic.
        yield return YieldInstructionCache.WaitForFixedUpdate;
        // Setup failed, so the combo still pays a 0.5 s delay and then takes the normal finish
        // path, which restores the character state.
        if (!execData.isPreparationOk)
        {
            yield return this.WaitForFixedSeconds(0.5f);
            _GasExplosion_Finish(execData);
            yield break;
        }
        // Order matters: the target position and facing are set before _GasExplosion_Gas, which
        // reads DirectionToTarget.
        _GasExplosion_AttackPosition(execData);
        yield return this.WaitForFixedSeconds(0.5f);
        yield return StartCoroutine(_GasExplosion_Gas(execData));
        yield return execData.skillBase.Fade();
        _GasExplosion_Finish(execData);
    }
    private void _GasExplosion_Preparation(GasExplosionExecutionData execData)
    {
        // Besides preparing the data, this resets the shared G_ combo counters so every run starts
        // from zero.
        execData.Initialize(G_ObjIndex);
        _GasExplosion_PrepareAnimation(execData);
        G_MoveWait = 0f;
        G_AtkComCnt = 0;
        G_AtkComFrame = 0f;
        G_AtkComIndex = 1;
    }
    private void _GasExplosion_PrepareAnimation(GasExplosionExecutionData execData)
    {
        // Either null check leaves isPreparationOk false and returns early, and
        // _StartCombo_GasExplosion then takes its failure path.
        execData.skillPrefab = execData.myBall._getComboPrefab();
        if (execData.skillPrefab == null)
        {
            execData.isPreparationOk = false;
            return;
        }
        execData.skillObject = UnityEngine.Object.Instantiate(execData.skillPrefab);
        if (execData.skillObject == null)
        {
            execData.isPreparationOk = false;
            return;
        }
        NGUITools.SetLayer(execData.skillObject, execData.myBall.gameObject.layer);
        execData.skillObject.transform.parent = execData.myStatus.chrBall.G_TransChrBase;
        execData.skillObject.transform.Identify();
        // The effect is a child of the character base, so its scale is divided by
        // BodyScaleFromDefault*0.392. For example, a BodyScaleFromDefault of 1 gives a local scale
        // of about 2.55.
        float scale = 1f / (execData.BodyScaleFromDefault * 0.392f);
        execData.skillObject.transform.localScale = Vector3.one * scale;
        // Lowers the effect by 140 units times the body scale relative to its parent.
        execData.skillObject.transform.localPosition = -Vector3.up * 140f * execData.BodyScaleFromDefault;
        execData.skillBase = execData.skillObject.GetComponent<Combo_6601>();
        // The effect's size is keyed to a 280 radius: a BlowRadius of 280 gives SetScale(1), and
        // 140 gives 0.5.
        execData.skillBase.SetScale(execData.BlowRadius / 280f);
        // The effect stays hidden until _GasExplosion_Gas activates it.
        execData.skillObject.SetActive(false);
    }
    private void _GasExplosion_AttackPosition(GasExplosionExecutionData execData)
    {
        int shootAttackTarget = SeqBattle.GetShootAttackTarget(execData.myStatus.nowpos);
        // Falls back to the ring centre when GetShootAttackTarget returns -1, meaning no target.
        execData.targetPosition = NIKU.RING_CENTER_POS2;
        if (shootAttackTarget != -1)
        {
            execData.targetPosition = SeqBattle.GetChrStatus(shootAttackTarget).nowpos2;
        }
        SeqBattle.SetCharaPat(execData.myChrId, NIKU_ENUMS.DISPPAT.ATACK);
        execData.myBall.SetOffsetRotZ(execData.AngleToTarget);
    }
    private IEnumerator _GasExplosion_Gas(GasExplosionExecutionData execData)
    {
        execData.skillObject.SetActive(true);
        SoundManagerUI.Instance.PlaySE(SeId.SE_153);
        // Damage is applied only after the Blow animation coroutine completes.
        yield return execData.skillBase.Blow();
        // The fan's apex is pushed out from the body along the aim direction, by 140 times
        // BodyScaleFromDefault*0.392. At a body scale of 1 that is about 55 units.
        Vector2 onaraSourcePos = execData.myStatus.nowpos2 + execData.DirectionToTarget * 140f * (execData.BodyScaleFromDefault * 0.392f);
        // Gathers enemies inside a 30-degree fan of radius BlowRadius from that apex.
        List<SeqBattle.SimpleHitInformation> hitInfo = SeqBattle.GetAllEnemyInfoInFanShapedArea(execData.myStatus.chrid, onaraSourcePos, execData.DirectionToTarget, 30f, execData.BlowRadius, true, true, false);
        // Each hit records its distance from the caster's centre, not from the fan apex, and that
        // distance is passed to _GasExplosion_ApplyHit.
        execData.hitInfoList = Enumerable.ToList(Enumerable.Select(hitInfo, (SeqBattle.SimpleHitInformation hi) => new SeqBattle.GasExplosionHitInfo(hi.RcvStatus, Vector2.Distance(hi.RcvStatus.nowpos2, execData.myStatus.nowpos2))));
        execData.hitInfoList.ForEach(delegate (SeqBattle.GasExplosionHitInfo hi)
        {
            SeqBattle.Instance._GasExplosion_ApplyHit(execData.myStatus, hi);
        });
    }
    private void _GasExplosion_Finish(GasExplosionExecutionData execData)
    {
        G_AtkComFrame = 0f;
        _GasExplosion_CleanUp(execData);
        SetConf(CONF_STS.CONF_READY);
    }
    private void _GasExplosion_CleanUp(GasExplosionExecutionData execData)
    {
        _GasExplosion_CleanUpSelf();
        // Restores the character first, then clears the execution data.
        execData.CleanExecutionData();
    }
    private void _GasExplosion_CleanUpSelf()
    {
        SeqBattle.ClrComboAtack(G_ObjIndex);
        SeqBattle.SetCharaPat(G_ObjIndex, NIKU_ENUMS.DISPPAT.WAIT);
        SeqBattle.SetCharaDir(G_ObjIndex, -90.0);
        SeqBattle.SetCharaSpeed(G_ObjIndex, 0.0);
        SetOffsetRotZ(0f);
        SeqBattle.ClrComboUse(G_ObjIndex);
        ChgChrIdleON();
        SeqBattle.ClrCharaStatus(G_ObjIndex, 8388608uL);
    }
    public void SetCombo_MeteorFall()
    {
        MeteorFallInfo execInfo = new MeteorFallInfo();
        _MeteorFall_Preparation(execInfo);
        G_MoveWait = 0f;
        // StartComboMeteorFall first yields a fixed update, so the SetConf after this line still
        // takes effect before any skill logic.
        StartCoroutine(StartComboMeteorFall(execInfo));
        SetConf(CONF_STS.CONF_GENERALCOMBOWAIT);
    }
    private IEnumerator StartComboMeteorFall(MeteorFallInfo execInfo)
    {
        yield return new WaitForFixedUpdate();
        // Failure is read from the meteor effect's isPreparationOk, which is set when the effect
        // is constructed in _MeteorFall_Preparation.
        if (!execInfo.comboEff.isPreparationOk)
        {
            yield return StartCoroutine(ForceEndComboMeteorFall(execInfo));
            yield break;
        }
        // Moves the aim cursor to the target over 0.2 s before the impact sound and meteor appear.
        yield return CommonCursorAim(execInfo, execInfo.TargetPos, 0.2f);
        SoundManagerUI.Instance.PlaySE(SeId.SE_126);
        yield return this.WaitForFixedSeconds(0.1f);
        execInfo.comboEff.localPosition = execInfo.TargetPos;
        execInfo.comboEff.SetActive(true);
        // The bool flag is true when the target is left of x = 0. The delegate is the impact
        // callback that applies damage, and the wait ends when the meteor animation finishes.
        yield return execInfo.comboEff.script.MeteorFall(execInfo.TargetPos.x < 0f, delegate
        {
            _MeteorFall_Damage(execInfo);
        });
        HideCursor();
        EndComboMeteorFall(execInfo);
    }
    private void _MeteorFall_Preparation(MeteorFallInfo execInfo)
    {
        execInfo.Initialize(G_ObjIndex);
        execInfo.comboEff = new ComboSkillEffect<MeteorFallMeteor>(BulletManager.Instance.gameObject, execInfo.myBall, ComboSkillEffectPrefabType.Main);
        // The target comes from GetHomingAttackTarget at setup time, not when the meteor lands.
        execInfo.TargetIndex = SeqBattle.GetHomingAttackTarget();
    }
    private void _MeteorFall_Damage(MeteorFallInfo execInfo)
    {
        SoundManagerUI.Instance.PlaySE(SeId.SE_41);
        SeqBattle.Instance.InstanceG_BoundEffect.SetBoundEx(30.0, 0.5f, _sideF: false, 15);
        SeqBattle.Instance.ShowCommonShockWaveEffect(execInfo.TargetPos, execInfo.Radius);
        // The area-damage coroutine is started but not awaited, so it can keep running after the
        // combo has ended.
        StartCoroutine(SeqBattle.Instance.ComboDamageAreaWithAddStatus(execInfo.myChrId, execInfo.TargetPos, execInfo.Radius, 0.1f, SeId.SE_20));
    }
    private IEnumerator ForceEndComboMeteorFall(MeteorFallInfo execInfo)
    {
        yield return this.WaitForFixedSeconds(0.6f);
        EndComboMeteorFall(execInfo);
    }
    private void EndComboMeteorFall(MeteorFallInfo execInfo)
    {
        // End routine shared by the normal and forced paths, so both leave the character in the
        // same state.
        execInfo.CleanUp();
        SeqBattle.ClrComboAtack(G_ObjIndex);
        SeqBattle.SetCharaPat(G_ObjIndex, NIKU_ENUMS.DISPPAT.WAIT);
        SeqBattle.SetCharaDir(G_ObjIndex, -90.0);
        SeqBattle.SetCharaSpeed(G_ObjIndex, 0.0);
        SeqBattle.ClrComboUse(G_ObjIndex);
        SetOffsetRotZ(0f);
        ChgChrIdleON();
        SeqBattle.ClrCharaStatus(G_ObjIndex, 8388608uL);
        SetConf(CONF_STS.CONF_READY);
    }
    public void SetCombo_IronPillarBrandish()
    {
        // The target is chosen once, here. A result of -1 makes _IronPillarBrandish_ResourceSetup
        // report failure.
        IronPillarBrandishInfo execInfo = new IronPillarBrandishInfo(G_ObjIndex, SeqBattle.GetHomingAttackTarget());
        _IronPillarBrandish_Preparation(execInfo);
        StartCoroutine(_IronPillarBrandish_StartCombo(execInfo));
    }
    private IEnumerator _IronPillarBrandish_StartCombo(IronPillarBrandishInfo _execInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        bool result = false;
        // The setup result comes back through a callback because a coroutine cannot return a
        // value. result stays false unless the callback reports true.
        yield return StartCoroutine(_IronPillarBrandish_ResourceSetup(_execInfo, delegate (bool rr)
        {
            result = rr;
        }));
        if (!result)
        {
            yield return _IronPillarBrandish_ForceEndCombo(_execInfo);
            yield break;
        }
        // The phases run in sequence: step in next to the target, swing, then return to the
        // starting position.
        yield return StartCoroutine(_IronPillarBrandish_Ready(_execInfo));
        yield return StartCoroutine(_IronPillarBrandish_Attack(_execInfo));
        yield return StartCoroutine(_IronPillarBrandish_Return(_execInfo));
        _IronPillarBrandish_EndCombo(_execInfo);
    }
    private void _IronPillarBrandish_Preparation(IronPillarBrandishInfo _execInfo)
    {
        G_MoveWait = 0f;
        G_AtkComCnt = 0;
        G_AtkComFrame = 0f;
        G_AtkComIndex = 1;
        // Sets status flag 131072 for the whole combo. _IronPillarBrandish_EndCombo clears it on
        // both the success and failure paths.
        _execInfo.myStatus.setStatusFlag(131072uL);
        SetConf(CONF_STS.CONF_GENERALCOMBOWAIT);
    }
    private IEnumerator _IronPillarBrandish_ResourceSetup(IronPillarBrandishInfo _execInfo, Action<bool> _callBack)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        if (_execInfo.TargetId == -1)
        {
            _callBack(obj: false);
            yield break;
        }
        // Only created once a target exists. On the no-target path IronPillarObject is never
        // assigned, which is why EndCombo uses SafeDestroy.
        _execInfo.IronPillarObject = new ComboSkillEffect<GameObject>(ParticleEffect.Instance.gameObject, this, ComboSkillEffectPrefabType.Main);
        if (!_execInfo.IronPillarObject.isPreparationOk)
        {
            _callBack(obj: false);
            yield break;
        }
        // Matches the pillar to the character's scale, with Z left at 1.
        _execInfo.IronPillarObject.localScale = new Vector3(_execInfo.myStatus.chrScale, _execInfo.myStatus.chrScale, 1f);
        _callBack(obj: true);
    }
    private IEnumerator _IronPillarBrandish_ForceEndCombo(IronPillarBrandishInfo _execInfo)
    {
        // The failure path still takes 1.2 s before restoring the character.
        yield return this.WaitForFixedSeconds(1.2f);
        _IronPillarBrandish_EndCombo(_execInfo);
    }
    private void _IronPillarBrandish_EndCombo(IronPillarBrandishInfo _execInfo)
    {
        _execInfo.IronPillarObject.SafeDestroy();
        SeqBattle.ClrComboAtack(G_ObjIndex);
        SeqBattle.SetCharaPat(G_ObjIndex, NIKU_ENUMS.DISPPAT.WAIT);
        SeqBattle.SetCharaDir(G_ObjIndex, -90.0);
        SeqBattle.SetCharaSpeed(G_ObjIndex, 0.0);
        SeqBattle.ClrComboUse(G_ObjIndex);
        ChgChrIdleON();
        _execInfo.myStatus.clrStatusFlag(8388608uL);
        _execInfo.myStatus.clrStatusFlag(131072uL);
        SetConf(CONF_STS.CONF_READY);
    }
    private IEnumerator _IronPillarBrandish_Ready(IronPillarBrandishInfo _execInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        Vector3 _stpos = _execInfo.myStatus.nowpos;
        yield return StartCoroutine(Fade.FloatFade(delegate (float _t)
        {
            // Lerps from the position captured at start to the target's current position plus
            // StandOffset, re-read each frame, over 0.15 s of scaled time.
            _execInfo.myStatus.setNowPos(NikuEase.Lerp(_stpos, _execInfo.targetStatus.nowpos + _execInfo.StandOffset, _t));
        }, 0.15f, ignoreTimeScale: false));
    }
    private IEnumerator _IronPillarBrandish_Attack(IronPillarBrandishInfo _execInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        yield return StartCoroutine(_IronPillarBrandish_SwingAttack(_execInfo));
        // The finishing blow runs only if the target survived the four swings.
        if (SeqBattle.Instance.isChrAlive(_execInfo.TargetId))
        {
            yield return StartCoroutine(_IronPillarBrandish_LastAttack(_execInfo));
        }
        yield return this.WaitForFixedSeconds(0.1f);
        _execInfo.IronPillarObject.SetActive(false);
    }
    private IEnumerator _IronPillarBrandish_SwingAttack(IronPillarBrandishInfo _execInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        _execInfo.IronPillarObject.SetActive(true);
        // Each swing is a full turn, reversed when standing on the left. Four swings of 0.25 s
        // give 1 s of spinning, with the sound played on swings 0 and 2.
        float SwingAngle = ((!_execInfo.isLeftStand) ? 360f : (-360f));
        for (int ii = 0; ii < 4; ii++)
        {
            if (ii % 2 == 0)
            {
                SoundManagerUI.Instance.PlaySE(SeId.SE_145);
            }
            yield return StartCoroutine(_IronPillarBrandish_SwingChk(_execInfo, 0f, SwingAngle, 0.25f, Vector3.zero, Vector3.zero));
        }
    }
    private IEnumerator _IronPillarBrandish_LastAttack(IronPillarBrandishInfo _execInfo)
    {
        yield return this.WaitForFixedSeconds(0.4f);
        // Wind-up to ±30 degrees over 0.08 s while stepping back 16 units, then a 0.1 s swing to
        // ∓120 degrees that returns to the stand point. The signs flip with isLeftStand.
        float startAngle = ((!_execInfo.isLeftStand) ? (-30f) : 30f);
        float endAngle = ((!_execInfo.isLeftStand) ? 120f : (-120f));
        Vector3 backPos = ((!_execInfo.isLeftStand) ? Vector3.right : Vector3.left) * 16f;
        yield return StartCoroutine(_IronPillarBrandish_SwingChk(_execInfo, 0f, startAngle, 0.08f, Vector3.zero, backPos));
        yield return StartCoroutine(_IronPillarBrandish_SwingChk(_execInfo, startAngle, endAngle, 0.1f, backPos, Vector3.zero));
        // Shakes the character for 0.3 s after the last swing, then stops the shake.
        _execInfo.myBall.SetCharaVibe(0.5f);
        yield return this.WaitForFixedSeconds(0.3f);
        _execInfo.myBall.ClrCharaVibe();
    }
    /// <summary>
    /// Sweeps the pillar from _stAngle to _edAngle over _time, offset by 90 degrees, while moving
    /// the character and pillar along the _stPos to _edPos offset from TargetPos+StandOffset. Every
    /// frame it hit-tests the wedge swept since the previous frame.
    /// </summary>
    private IEnumerator _IronPillarBrandish_SwingChk(IronPillarBrandishInfo _execInfo, float _stAngle, float _edAngle, float _time, Vector3 _stPos, Vector3 _edPos)
    {
        // The attack origin is captured once at the start and does not follow the per-frame
        // movement.
        Vector2 atkPos = _execInfo.myStatus.nowpos2;
        int atkId = _execInfo.myChrId;
        float LastAngle = 90f + _stAngle;
        yield return StartCoroutine(Fade.FloatFade(delegate (float _t)
        {
            Vector3 position = _execInfo.TargetPos + _execInfo.StandOffset + NikuEase.Lerp(_stPos, _edPos, _t);
            _execInfo.myStatus.setNowPos(position);
            _execInfo.myBall.SetPos(position);
            _execInfo.IronPillarObject.localPosition = position;
            float nowAngle = 90f + NikuEase.Lerp(_stAngle, _edAngle, _t);
            _execInfo.IronPillarObject.localRotation = Quaternion.Euler(Vector3.forward * nowAngle);
            SeqBattle.Instance.RingStatus.ChrList.ForEach(delegate (ChrStatus hitCheckStatus)
            {
                int chrid = hitCheckStatus.chrid;
                Vector2 nowpos = hitCheckStatus.nowpos2;
                // The wedge is bounded by 1000-unit rays at the previous and current angles. The
                // edges are swapped when standing on the left because the sweep runs the other
                // way, which keeps the side tests consistent.
                Vector2 edgeStart = atkPos + NikuMath.GetAng2Vect(1000.0, _execInfo.isLeftStand ? LastAngle : nowAngle);
                Vector2 edgeEnd = atkPos + NikuMath.GetAng2Vect(1000.0, _execInfo.isLeftStand ? nowAngle : LastAngle);
                // A character is out of the hit area if it is not a target, is executing a
                // counter, is farther than HitLength plus its sizeH, or falls outside either wedge
                // edge.
                if (!hitCheckStatus.isTargetChr() || hitCheckStatus.isInCounterExe || Vector2.Distance(atkPos, nowpos) > _execInfo.HitLength + hitCheckStatus.sizeH || NikuMath.ChkSide(nowpos, atkPos, edgeStart) > 0 || NikuMath.ChkSide(nowpos, atkPos, edgeEnd) < 0)
                {
                    // Clearing the hit when out of range lets the same character be hit again on a
                    // later pass. While it stays inside, chkHit blocks repeat hits.
                    HitManager.clrHit(atkId, chrid);
                }
                else if (!HitManager.chkHit(atkId, chrid))
                {
                    SeqBattle.Instance._IronPillarBrandishHit(atkId, hitCheckStatus);
                }
            });
            // Saves this frame's angle so the next frame tests only newly swept space.
            LastAngle = nowAngle;
        }, _time));
    }
    private IEnumerator _IronPillarBrandish_Return(IronPillarBrandishInfo _execInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        Vector3 startPos = _execInfo.myStatus.nowpos;
        Vector3 endPos = _execInfo.initialPos;
        yield return StartCoroutine(Fade.FloatFade(delegate (float _t)
        {
            _execInfo.myStatus.setNowPos(NikuEase.Lerp(startPos, endPos, _t));
        }, 0.15f, ignoreTimeScale: false));
    }
    public void SetCombo_ApacheRoar()
    {
        ApacheRoarInfo apacheRoarInfo = new ApacheRoarInfo(G_ObjIndex);
        // Creates four shared combo bullets. ApacheRoarCreateEffect then claims them for this
        // character.
        for (int i = 0; i < 4; i++)
        {
            BulletManager.CreateBullet(BulletManager.BULLETTYPE.COMBOSHARE);
        }
        // Idle is turned off for the duration. EndCombo_ApacheRoar turns it back on.
        ChgChrIdleOFF();
        StartCoroutine(StartCombo_ApacheRoar(apacheRoarInfo));
        SetConf(CONF_STS.CONF_GENERALCOMBOWAIT);
    }
    private IEnumerator StartCombo_ApacheRoar(ApacheRoarInfo _execInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        bool createEffectFlg = false;
        yield return StartCoroutine(ApacheRoarCreateEffect(_execInfo, delegate (bool _t)
        {
            createEffectFlg = _t;
        }));
        if (!createEffectFlg)
        {
            yield return this.WaitForFixedSeconds(0.4f);
            EndCombo_ApacheRoar(_execInfo);
            yield break;
        }
        // The target is picked only after setup succeeds, right before firing.
        _execInfo.TargetId = SeqBattle.GetHomingAttackTarget();
        yield return StartCoroutine(ApacheRoarTextShoot(_execInfo));
        EndCombo_ApacheRoar(_execInfo);
    }
    private IEnumerator ApacheRoarCreateEffect(ApacheRoarInfo _execInfo, Action<bool> _callback)
    {
        _execInfo.RoarEffect = new ComboSkillEffect<ApacheRoar>(ParticleEffect.Instance.gameObject, this, ComboSkillEffectPrefabType.Main);
        if (!_execInfo.RoarEffect.isPreparationOk)
        {
            _callback(obj: false);
            yield break;
        }
        float moveWait = 100f;
        // Polls once per fixed step, for at most about 100 steps, until four free bullets owned by
        // this character are claimed. Each claimed bullet is stopped so it stays hidden until
        // shown.
        while (moveWait-- > 0f && _execInfo.BulletIDList.Count < 4)
        {
            int bulletId = BulletManager.SerchFreeBullet(BulletManager.BULLETTYPE.COMBOSHARE, _execInfo.myChrId);
            if (bulletId != -1)
            {
                _execInfo.BulletIDList.Add(bulletId);
                BulletManager.StopBullet(_execInfo.BulletIDList[_execInfo.BulletIDList.Count - 1]);
            }
            // When the poll budget runs out, an error is logged and failure is reported through
            // the callback.
            if (moveWait <= 0f)
            {
                Debug.LogError("prefabみつからないんじゃぁ～～");
                _callback(obj: false);
                yield break;
            }
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }
        _callback(obj: true);
    }
    private IEnumerator ApacheRoarTextShoot(ApacheRoarInfo _execInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        _execInfo.myStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.ATACK);
        // The effect faces the target angle, and the character's rotation offset is that angle
        // plus 90.
        float pointAngle = NikuMath.GetPoint2AngF(_execInfo.myPos, _execInfo.TargetPos);
        SetOffsetRotZ(pointAngle + 90f);
        _execInfo.RoarEffect.localEulerAngles = Vector3.forward * pointAngle;
        _execInfo.RoarEffect.localScale = new Vector3(_execInfo.myStatus.chrScale, _execInfo.myStatus.chrScale, 1f);
        _execInfo.RoarEffect.SetActive(true);
        yield return StartCoroutine(ApacheRoarTextMove(_execInfo, pointAngle));
        _execInfo.RoarEffect.SetActive(false);
    }
    private IEnumerator ApacheRoarTextMove(ApacheRoarInfo _execInfo, float _moveAngle)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        // The text effect starts bulletDispDist ahead of the caster and travels 1000 units along
        // the aim angle.
        Vector2 stPos = (Vector2)_execInfo.myPos + NikuMath.GetAng2Vect(_execInfo.bulletDispDist, _moveAngle);
        Vector2 edPos = stPos + NikuMath.GetAng2Vect(1000.0, _moveAngle);
        float finishLength = (edPos - stPos).magnitude;
        float nowDist = 0f;
        float bulletStartDist = 0f;
        int bulletDispNum = 0;
        List<float> bulletNowDistList = new List<float>();
        // textLeftFlg is true when the caster is at or left of the target's x.
        bool textLeftFlg = ((!(_execInfo.myPos.x <= _execInfo.TargetPos.x)) ? false : true);
        while (nowDist < finishLength)
        {
            // Advances 600 units per second of fixed time. With a 0.02 s step that is 12 units per
            // step, so the 1000-unit run takes about 84 steps.
            nowDist += 600f * Time.fixedDeltaTime;
            Vector2 position = NikuMath.GetAng2Vect(nowDist, _moveAngle);
            _execInfo.RoarEffect.localPosition = stPos + position;
            // Every bulletDispDist of travel reveals the next text entry and launches the next
            // bullet from stPos. The first launches on the first step, up to four in total.
            if (nowDist > bulletStartDist && bulletDispNum < 4)
            {
                _execInfo.RoarEffect.script.SelectTextDisp(bulletDispNum, textLeftFlg);
                BulletManager.Instance.SetBulletActive(_execInfo.BulletIDList[bulletDispNum]);
                bulletNowDistList.Add(0f);
                BulletManager.SetBulletPos(_execInfo.BulletIDList[bulletDispNum], stPos);
                bulletDispNum++;
                bulletStartDist += _execInfo.bulletDispDist;
            }
            // Moves and damage-checks only active bullets. Bullets not yet launched were stopped
            // during setup, so they are skipped and their missing entries in bulletNowDistList are
            // never read.
            for (int i = 0; i < 4; i++)
            {
                if (BulletManager.ChkActiveBullet(_execInfo.BulletIDList[i]))
                {
                    bulletNowDistList[i] = ApacheRoarBulletMove(_execInfo.BulletIDList[i], stPos, _moveAngle, bulletNowDistList[i]);
                    // Passes the first bullet's id alongside the current one to the damage update.
                    SeqBattle.Instance.ApacheRoarUpdateDamage(_execInfo.myChrId, _execInfo.BulletIDList[i], _execInfo.bulletHitSize, _execInfo.BulletIDList[0]);
                }
            }
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }
        // Once the text finishes its run, every claimed bullet is stopped.
        foreach (int bulletID in _execInfo.BulletIDList)
        {
            BulletManager.StopBullet(bulletID);
        }
    }
    /// <summary>
    /// Moves a bullet 600 units per second from the shared start point and returns the updated
    /// distance for the caller to store.
    /// </summary>
    private float ApacheRoarBulletMove(int _bulletID, Vector2 _stPos, float _moveAngle, float _nowDist)
    {
        _nowDist += 600f * Time.fixedDeltaTime;
        Vector2 offset = NikuMath.GetAng2Vect(_nowDist, _moveAngle);
        BulletManager.SetBulletPos(_bulletID, _stPos + offset);
        return _nowDist;
    }
    private void EndCombo_ApacheRoar(ApacheRoarInfo _execInfo)
    {
        // The effect is destroyed only if its prefab was prepared, so the early-failure path still
        // restores the character.
        if (_execInfo.RoarEffect.isPreparationOk)
        {
            _execInfo.RoarEffect.Destroy();
        }
        SeqBattle.ClrComboAtack(_execInfo.myChrId);
        _execInfo.myStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
        SeqBattle.SetCharaDir(_execInfo.myChrId, -90.0);
        SeqBattle.SetCharaSpeed(_execInfo.myChrId, 0.0);
        SetOffsetRotZ(0f);
        SeqBattle.ClrComboUse(_execInfo.myChrId);
        ChgChrIdleON();
        SeqBattle.ClrCharaStatus(_execInfo.myChrId, 8388608uL);
        SetConf(CONF_STS.CONF_READY);
    }
    public void SetCombo_GaramMasalaThumbing()
    {
        GaramMasalaThumbingInfo execInfo = new GaramMasalaThumbingInfo();
        _GaramMasalaThumbing_Preparation(execInfo);
        G_MoveWait = 0f;
        // The coroutine is started before SetConf, the same order used by SetCombo_MeteorFall.
        StartCoroutine(StartComboGaramMasalaThumbing(execInfo));
        SetConf(CONF_STS.CONF_GENERALCOMBOWAIT);
    }
}
