/*
 * Runs several combo attacks for this character as chains of Unity coroutines. Most combos start
 * from a public SetCombo method, which builds a per-run info object, clears G_MoveWait and starts
 * a master coroutine. After one fixed update, the master coroutine checks the target and effects.
 * If a check fails, it waits and then runs the end routine; otherwise it runs the move, attack and
 * return steps in order, then the end routine. The info object is the only state the steps share.
 * Positions are animated by Fade.FloatFade callbacks that receive a 0..1 progress value and call
 * setNowPos, and the end routines hand the character back to SeqBattle in a waiting, ready state.
 */
using NORVIRIX;
using Beltelio;
using System.Collections;
using UnityEngine;

public partial class ChrBall : UIPartsBase
{
    #region 各種メソッド - Other Methods

#region 連携技 - Combo Attacks

    #region 銀閃の舞

    /// <summary>
    /// ダメージ判定を行う。
    /// 初段敵の直撃判定も行う。
    /// </summary>
    /// <param name="_execInfo">実行情報構造体</param>
    private void SilverSlashUpdateDamage(SilverSlashInfo _execInfo)
    {
        // The direct target is checked first, on its own, before the area scan.
        SeqBattle.Instance._SilverSlashMainHitCheck(_execInfo.myChrId, _execInfo.TargetId);
        System.Collections.Generic.List<int> _containIDlist = new System.Collections.Generic.List<int>();
        // Scans the 20 fixed slots of RingStatus.ChrList. The direct target was already passed to
        // the main hit check, so it is kept out of the area list.
        for (int ii = 0; ii < 20; ii++)
        {
            if (ii == _execInfo.TargetId) continue;
            ChrStatus _targetStat = RingStatus.Instance.ChrList[ii];
            // Characters that are not valid targets, or are running a counter, are never added.
            if (!_targetStat.isTargetChr()) continue;
            if (_targetStat.isInCounterExe) continue;
            // The area is measured from the impact point TargetPos, not from the attacker, and is
            // widened by the target's own size. Example: AttackArea 100 and sizeH 20 give a range
            // of 120, so a distance of 119 is included and 121 is not.
            float _range = _execInfo.AttackArea + _targetStat.sizeH;
            float _distance = UnityEngine.Vector2.Distance(_execInfo.TargetPos, _targetStat.nowpos2);
            if (_distance > _range) continue;
            _containIDlist.Add(ii);
        }

        // The list may be empty. The cast truncates the area, so 100.9 is passed as 100.
        SeqBattle.Instance._SilverSlashAreaHitCheck(_execInfo.myChrId, _containIDlist, _execInfo.TargetPos, (int)_execInfo.AttackArea);
    }

    /// <summary>
    /// 元のキャラが初期位置に戻る演出
    /// </summary>
    /// <param name="_execInfo">実行情報構造体</param>
    private System.Collections.IEnumerator SilverSlashReturnPos(SilverSlashInfo _execInfo)
    {
        // The start and end points are copied into locals after one physics step, so the 0.3 s
        // linear move uses fixed endpoints.
        yield return YieldInstructionCache.WaitForFixedUpdate;
        UnityEngine.Vector3 stPos = _execInfo.myPos;
        UnityEngine.Vector3 edPos = _execInfo.initialPos;
        yield return StartCoroutine(Fade.FloatFade(_t =>
        {
            _execInfo.myStatus.setNowPos(NikuEase.Lerp(stPos, edPos, _t, NikuEase.EASING.Linear), false);
        }, 0.3f));
    }
    #endregion

    #region LongSword
    /// <summary>
    /// Preparation runs synchronously, so the counters and status bit are set in the same call that
    /// starts the coroutine.
    /// </summary>
    public void SetCombo_LongHornSword()
    {
        LongHornSwordInfo execInfo = new LongHornSwordInfo(G_ObjIndex, SeqBattle.GetHomingAttackTarget());
        _LongHornSword_Preparation(execInfo);
        this.StartCoroutine(_StartCombo_LongHornSword(execInfo));
    }

    /// <summary>
    /// Master sequence: after the resource check, move, attack and return each finish before the
    /// next one starts.
    /// </summary>
    private System.Collections.IEnumerator _StartCombo_LongHornSword(LongHornSwordInfo _execInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        // isSetupSafe becomes true only when a target exists and the horn effect has a script.
        yield return StartCoroutine(_LongHornSword_ResourceSetup(_execInfo));

        if (!_execInfo.isSetupSafe)
        {
            // The failure path still takes 1.2 s before cleanup.
            yield return ForceEndCombo_LongHornSword(_execInfo);
            yield break;
        }
        yield return StartCoroutine(_ExecCombo_LongHornSwordMove(_execInfo));
        yield return StartCoroutine(_ExecCombo_LongHornSwordAttack(_execInfo));
        yield return StartCoroutine(_ExecCombo_LongHornSwordReturn(_execInfo));

        _EndCombo_LongHornSword(_execInfo);
    }

    /// <summary>
    /// Resets move wait and attack counters. It then sets status bit 131072UL, which
    /// _EndCombo_LongHornSword clears again.
    /// </summary>
    private void _LongHornSword_Preparation(LongHornSwordInfo _execInfo)
    {
        G_MoveWait = 0f;
        G_AtkComCnt = 0;
        G_AtkComFrame = 0;
        G_AtkComIndex = 1;
        SeqBattle.SetCharaStatus(_execInfo.myChrId, 131072UL);
        this.SetConf(CONF_STS.CONF_GENERALCOMBOWAIT, false);
    }

    private System.Collections.IEnumerator _LongHornSword_ResourceSetup(LongHornSwordInfo _execInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        // With no target (-1), this returns before the effect is created and before isSetupSafe is
        // set.
        if (_execInfo.TargetId == -1) yield break;

        // The horn effect is attached to the ball's head transform, so it follows the head's
        // rotation during the attack.
        _execInfo.hornObject = new ComboSkillEffect<LongHornSwordEffect>(_execInfo.myBall.G_BallHeadTrn.gameObject, this, ComboSkillEffectPrefabType.Main);
        if (_execInfo.hornObject.script == null)
        {
            yield break;
        }

        _execInfo.isSetupSafe = true;
    }

    private System.Collections.IEnumerator ForceEndCombo_LongHornSword(LongHornSwordInfo _execInfo)
    {
        // The wait is measured in fixed-update time rather than frame time.
        yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 1.2f);
        _EndCombo_LongHornSword(_execInfo);
    }

    private void _EndCombo_LongHornSword(LongHornSwordInfo _execInfo)
    {
        // hornObject is null on the force-end path when no target was found, so it is checked
        // before Destroy.
        if (_execInfo.hornObject != null)
        {
            _execInfo.hornObject.Destroy();
        }

        // Common hand-back: clear the combo, show the wait pattern, face -90, stop, and clear the
        // combo-use flag and both status bits. The character then returns to the ready state.
        SeqBattle.ClrComboAtack(this.G_ObjIndex);
        SeqBattle.SetCharaPat(this.G_ObjIndex, NIKU_ENUMS.DISPPAT.WAIT);
        SeqBattle.SetCharaDir(this.G_ObjIndex, -90.0);
        SeqBattle.SetCharaSpeed(this.G_ObjIndex, 0.0);
        SeqBattle.ClrComboUse(this.G_ObjIndex);
        this.ChgChrIdleON();
        SeqBattle.ClrCharaStatus(this.G_ObjIndex, 8388608UL);
        SeqBattle.ClrCharaStatus(this.G_ObjIndex, 131072UL);
        this.SetConf(CONF_STS.CONF_READY, false);
    }

    private System.Collections.IEnumerator _ExecCombo_LongHornSwordMove(LongHornSwordInfo _execInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        // Only the start point is fixed. The end point is read again on every step, so over 0.35 s
        // the character tracks a moving target to its stand point.
        Vector3 _stpos = _execInfo.myStatus.nowpos;
        yield return StartCoroutine(Fade.FloatFade(_t =>
        {
            _execInfo.myStatus.setNowPos(NikuEase.Lerp(_stpos, _execInfo.targetStatus.nowpos + _execInfo.standOffset, _t), false);
        }, 0.35f));
    }

    private System.Collections.IEnumerator _ExecCombo_LongHornSwordAttack(LongHornSwordInfo _execInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        //槍の突き出しの角度と移動
        Vector3 startPos = _execInfo.myStatus.nowpos;
        // The head tilts away from the side the character stands on: -20 degrees when standing
        // left, 20 otherwise. It turns from 0 over 0.1 s while the character stays pinned to the
        // stand point.
        float endAngle = _execInfo.isLeftStand ? -20f : 20f;
        yield return StartCoroutine(Fade.FloatFade(_t =>
        {
            _execInfo.myBall.G_BallHeadTrn.localEulerAngles = UnityEngine.Vector3.forward * NikuEase.Lerp(0f, endAngle, _t);
            _execInfo.myStatus.setNowPos(_execInfo.targetStatus.nowpos + _execInfo.standOffset, false);
        }, 0.1f));

        //槍の突き出し終了後に次の位置へ移動
        yield return StartCoroutine(Fade.FloatFade(_t =>
        {
            // Lunge outward: the offset is added a second time. Example: with standOffset
            // (-80,0,0), the character moves from target-80 to target-160 in 0.05 s.
            Vector3 targetPosition = _execInfo.targetStatus.nowpos + _execInfo.standOffset;
            _execInfo.myStatus.setNowPos(targetPosition + NikuEase.Lerp(Vector3.zero, _execInfo.standOffset, _t), false);
        }, 0.05f));

        //アニメ再生
        _execInfo.hornObject.SetActive(true);
        // The effect is shown and turned to face the right side before the character comes back
        // in. The animation itself starts only after that move.
        _execInfo.hornObject.script.ChangeDirection(_execInfo.isLeftStand);
        yield return StartCoroutine(Fade.FloatFade(_t =>
        {
            Vector3 targetPosition = _execInfo.targetStatus.nowpos + _execInfo.standOffset;
            // Comes back from twice the offset to the stand point in 0.05 s.
            _execInfo.myStatus.setNowPos(targetPosition + NikuEase.Lerp(_execInfo.standOffset, Vector3.zero, _t), false);
        }, 0.05f));

        _execInfo.hornObject.script.AnimationPlay();
        //追従
        Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_133);

        // The character stays glued to the target for 0.2 s before the single hit check.
        yield return StartCoroutine(_ExecCombo_LongHornSwordHorming(_execInfo,0.2f));

        Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_25);
        // The hit check is made once, between the first and second follow phases.
        SeqBattle.Instance._LongHornSwordHitCheck(_execInfo.myChrId, _execInfo.TargetId);

        //targetまで追従
        yield return StartCoroutine(_ExecCombo_LongHornSwordHorming(_execInfo, 0.5f));

        Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_133);
        // Two more 0.5 s follow phases, separated by the second sound, keep the character on the
        // target while the animation finishes.
        yield return StartCoroutine(_ExecCombo_LongHornSwordHorming(_execInfo, 0.5f));

        // The effect is only hidden here; _EndCombo_LongHornSword destroys it.
        _execInfo.hornObject.SetActive(false);
    }

    private System.Collections.IEnumerator _ExecCombo_LongHornSwordReturn(LongHornSwordInfo _execInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        Vector3 startPos = _execInfo.myStatus.nowpos;
        Vector3 endPos = _execInfo.initialPos;
        // The head tilt from the attack is reset before the return move starts.
        _execInfo.myBall.G_BallHeadTrn.localEulerAngles = UnityEngine.Vector3.zero;
        yield return StartCoroutine(Fade.FloatFade(_t =>
        {
            // Moves linearly from wherever the follow phase left the character back to initialPos
            // in 0.2 s.
            _execInfo.myStatus.setNowPos(Fade.Lerp(startPos, endPos, _t, Easing.Linear), false);
        }, 0.2f));
    }

    private System.Collections.IEnumerator _ExecCombo_LongHornSwordHorming(LongHornSwordInfo _execInfo,float _waitTime)
    {
        // Each fixed update pins the character to the target's stand point and subtracts one
        // physics step. For example, 0.2 s with a 0.02 s step gives about ten steps. A time of
        // zero or less runs no steps.
        while (_waitTime > 0f)
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
            _execInfo.myStatus.setNowPos(_execInfo.targetStatus.nowpos + _execInfo.standOffset, false);
            _waitTime -= Time.fixedDeltaTime;
        }
    }

    #endregion

    #region 羽根提灯
    /// <summary>
    /// Preparation runs synchronously, so both effects exist and the target is chosen before the
    /// coroutine's first check.
    /// </summary>
    public void SetCombo_ShuttlecockExplosion()
    {
        ShuttlecockExplosionInfo execInfo = new ShuttlecockExplosionInfo();
        _ShuttlecockExplosion_Preparation(execInfo);
        G_MoveWait = 0f;
        this.StartCoroutine(this.StartComboShuttlecockExplosion(execInfo));
        SetConf(CONF_STS.CONF_GENERALCOMBOWAIT, false);
    }

    private IEnumerator StartComboShuttlecockExplosion(ShuttlecockExplosionInfo execInfo)
    {
        yield return new WaitForFixedUpdate();
        // Fails if the effect preparation flag is off, either effect has no script, or there is no
        // target (-1). The failure path ends the combo after AURA_BASE_TIME.
        if (!execInfo.comboEff.isPreparationOk || execInfo.comboEff.script == null ||
            execInfo.bulletEff.script == null || execInfo.TargetId == -1)
        {
            yield return StartCoroutine(ForceEndComboShuttlecockExplosion(execInfo));
            yield break;
        }

        // The cursor is aimed at the target for 0.1 s before the throw. It is hidden only after
        // landing.
        yield return StartCoroutine(CommonCursorAim(execInfo, execInfo.TargetPos, 0.1f, null));
        yield return StartCoroutine(_ShuttlecockExplosion_Shoot(execInfo));
        yield return StartCoroutine(_ShuttlecockExplosion_ToTarget(execInfo));
        HideCursor();
        EndComboShuttlecockExplosion(execInfo);
    }

    private void _ShuttlecockExplosion_Preparation(ShuttlecockExplosionInfo execInfo)
    {
        // Initialize must run first, because myBall is read right after it.
        execInfo.Initialize(this.G_ObjIndex);
        // comboEff sits on the character base and stands in for the body. bulletEff sits under
        // BulletManager so it can fly across the field.
        execInfo.comboEff = new ComboSkillEffect<ShuttlecockExplosion>(execInfo.myBall.G_TransChrBase.gameObject, execInfo.myBall);
        if (execInfo.comboEff.script != null)
            execInfo.comboEff.script.UseAsMiniCharacter();
        execInfo.bulletEff = new ComboSkillEffect<ShuttlecockExplosion>(BulletManager.Instance.gameObject, execInfo.myBall);
        if (execInfo.bulletEff.script != null)
            execInfo.bulletEff.script.UseAsShuttlecock();
        execInfo.TargetId = SeqBattle.GetHomingAttackTarget();
    }

    private IEnumerator _ShuttlecockExplosion_Shoot(ShuttlecockExplosionInfo execInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        // The body is hidden and the mini character is shown in its place.
        execInfo.myBall.SetBodyDispOFF();
        execInfo.comboEff.SetActive(true);
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // footPos is a pivot below the effect. Later swings rotate the effect around it at radius
        // footLength, so at angle 0 the effect is back at its original spot. Example: with
        // chrScale 1, the pivot is 39.2 units below.
        float footLength = 39.2f * execInfo.myStatus.chrScale;
        Vector3 footPos = execInfo.comboEff.localPosition + Vector3.down * footLength;
        Vector3 effPos = execInfo.comboEff.localPosition;
        // A short hop of up to 24 units over 0.2 s. It is not awaited here, so it runs alongside
        // the throw.
        Coroutine jumpCo = StartCoroutine(Fade.FloatFade(_t =>
        {
            float jump = NikuEase.LerpWave(0f, 24f, _t, NikuEase.EASING.QuadOut, NikuEase.EASING.QuadIn, 1, 0);
            execInfo.comboEff.localPosition = effPos + Vector3.up * jump;
        }, 0.2f));

        execInfo.bulletEff.localPosition = execInfo.ThrowStartPos;
        execInfo.bulletEff.SetActive(true);
        // The shuttlecock arc runs from ThrowStartPos to ThrowEndPos with a wave height of up to
        // 200, spinning from 90 to 270 degrees over DH_SCA_1STDOWN. It runs in the background and
        // is awaited at the impact below.
        Coroutine co = StartCoroutine(Fade.FloatFade(_t =>
        {
            Vector3 pos = NikuEase.Lerp(execInfo.ThrowStartPos, execInfo.ThrowEndPos, _t);
            float jump = NikuEase.LerpWave(0f, 200f, _t, NikuEase.EASING.QuadOut, NikuEase.EASING.QuadIn, 1, 0);
            float angle = NikuEase.Lerp(90f, 270f, _t);
            Vector3 posOffset = pos + Vector3.up * jump;
            execInfo.bulletEff.localPosition = posOffset;
            execInfo.bulletEff.localRotation = Quaternion.AngleAxis(angle, Vector3.forward);
        }, DH_SCA_1STDOWN));

        yield return jumpCo;

        // A short pause after the hop before the pull-back.
        yield return this.WaitForFixedSeconds(0.15f);

        const float PLANT_BAKU_ANGLE = 30f;
        // The throw side comes from comparing the target's x with the character's own x. When
        // hitting to the right, the pull-back uses AR_BULLET_ANGLE and the follow-through -15;
        // when hitting to the left, they are -30 and 15.
        bool isHitToRight = execInfo.TargetPos.x > execInfo.myStatus.nowpos.x;
        float pullAngle = isHitToRight ? AR_BULLET_ANGLE : -PLANT_BAKU_ANGLE;
        float finalAngle = isHitToRight ? -15f : 15f;

	    // Tilts from 0 to pullAngle around the foot pivot over 0.15 s.
	    yield return StartCoroutine(Fade.FloatFade(_t =>
	    {
	        float angle = NikuEase.Lerp(0, pullAngle, _t);
	        execInfo.comboEff.localRotation = Quaternion.AngleAxis(angle, Vector3.forward);
	        execInfo.comboEff.localPosition =
	            footPos + UnityEngine.Vector3.up.GetZRotated(angle) * footLength;
	    }, 0.15f));

        yield return this.WaitForFixedSeconds(0.2f);

	    // Swings back to upright while rising by PolaNailAttackRadius, using QuadOut over 0.1 s.
	    yield return StartCoroutine(Fade.FloatFade(_t =>
	    {
	        float angle = NikuEase.Lerp(pullAngle, 0f, _t, NikuEase.EASING.QuadOut);
	        float jump = NikuEase.Lerp(0f, PolaNailAttackRadius, _t, NikuEase.EASING.QuadOut);
	        execInfo.comboEff.localRotation = Quaternion.AngleAxis(angle, Vector3.forward);
	        execInfo.comboEff.localPosition =
	            footPos + UnityEngine.Vector3.up.GetZRotated(angle) * footLength +
	            Vector3.up * jump;
	    }, 0.1f));

        // Waits for the shuttlecock arc. If the arc has already finished, this continues at once.
        yield return co;

        // The hit effect and sound are placed at ThrowEndPos, where the first arc lands.
        HitEffectManager.Instance.SetHitEffectPos(HitEffectManager.HIT_TYPE_STS.HITEFFECT_01, execInfo.ThrowEndPos.x,
            execInfo.ThrowEndPos.y, 0.5f, DH_SCA_1STDOWN, DH_SCA_1STDOWN, 1f, 1f, HitEffect.HIT_REGIST_MODE.COMMON);

        Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_20);

        // The follow-through and BackToPos are both started without waiting. Because this method
        // returns right away, _ShuttlecockExplosion_ToTarget begins while they play.
        StartCoroutine(Fade.FloatFade(_t =>
        {
            float angle = NikuEase.Lerp(0, finalAngle, _t, NikuEase.EASING.QuadOut);
            float jump = NikuEase.Lerp(PolaNailAttackRadius, 0f, _t, NikuEase.EASING.QuadOut);
            execInfo.comboEff.localRotation = Quaternion.AngleAxis(angle, Vector3.forward);
            execInfo.comboEff.localPosition =
                footPos + Vector3.up.GetZRotated(angle) * footLength + Vector3.up * jump;
        }, 0.1f));

        StartCoroutine(_ShuttlecockExplosion_BackToPos(execInfo, footPos, footLength, finalAngle));
    }

    private IEnumerator _ShuttlecockExplosion_BackToPos(ShuttlecockExplosionInfo execInfo, Vector3 footPos,
        float footLength, float startAngle)
    {
        // The 0.3 s wait outlasts the 0.1 s follow-through started at the same time, so the two
        // rotations do not overlap.
        yield return this.WaitForFixedSeconds(0.3f);
        yield return StartCoroutine(Fade.FloatFade(_t =>
        {
            // Eases from the follow-through angle back to 0 around the same foot pivot, so the
            // mini character ends upright where it started.
            float angle = NikuEase.Lerp(startAngle, 0f, _t, NikuEase.EASING.QuadIn);
            execInfo.comboEff.localRotation = Quaternion.AngleAxis(angle, Vector3.forward);
            execInfo.comboEff.localPosition = footPos + UnityEngine.Vector3.up.GetZRotated(angle) * footLength;
        }, 0.1f));
    }

    private IEnumerator _ShuttlecockExplosion_ToTarget(ShuttlecockExplosionInfo execInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        bool isHitToRight = execInfo.TargetPos.x > execInfo.myStatus.nowpos.x;
        // The ternary binds looser than +, so the left branch is 270. Either way the shuttlecock
        // spins 180 degrees from 90: to -90 when hitting right, to 270 when hitting left.
        float landingAngle = isHitToRight ? -90 : 90 + 180f;
        yield return StartCoroutine(Fade.FloatFade(_t =>
        {
            // Second arc, from the first landing point to the target, over AURA_BASE_TIME.
            Vector3 pos = NikuEase.Lerp(execInfo.ThrowEndPos, execInfo.TargetPos, _t);
            float jump = NikuEase.LerpWave(0f, 200f, _t, NikuEase.EASING.QuadOut, NikuEase.EASING.QuadIn, 1, 0);
            float angle = NikuEase.Lerp(90f, landingAngle, _t);
            Vector3 posOffset = pos + Vector3.up * jump;
            execInfo.bulletEff.localPosition = posOffset;
            execInfo.bulletEff.localRotation = Quaternion.AngleAxis(angle, Vector3.forward);
        }, AURA_BASE_TIME));

        // Both effects are hidden and the body is shown again before the explosion and the area
        // damage.
        execInfo.bulletEff.SetActive(false);
        execInfo.comboEff.SetActive(false);
        execInfo.myBall.SetBodyDispON();
        SeqBattle.Instance.ShowCommonShockWaveEffect(null, execInfo.TargetPos, execInfo.ExplosionRadius);
        // The combo does not end until the area damage coroutine finishes.
        yield return StartCoroutine(SeqBattle.Instance.ComboDamageAreaWithAddStatus(
            execInfo.myChrId, execInfo.TargetPos, execInfo.ExplosionRadius, 0.1f, SeId.SE_40));
    }

    private IEnumerator ForceEndComboShuttlecockExplosion(ShuttlecockExplosionInfo execInfo)
    {
        yield return this.WaitForFixedSeconds(AURA_BASE_TIME);
        EndComboShuttlecockExplosion(execInfo);
    }

    private void EndComboShuttlecockExplosion(ShuttlecockExplosionInfo execInfo)
    {
        // The info object's CleanUp runs before the hand-back calls. The rotation offset is also
        // reset to 0 here.
        execInfo.CleanUp();
        SeqBattle.ClrComboAtack(this.G_ObjIndex);
        SeqBattle.SetCharaPat(this.G_ObjIndex, NIKU_ENUMS.DISPPAT.WAIT);
        SeqBattle.SetCharaDir(this.G_ObjIndex, -90);
        SeqBattle.SetCharaSpeed(this.G_ObjIndex, 0.0);
        SeqBattle.ClrComboUse(this.G_ObjIndex);
        SetOffsetRotZ(0f);
        ChgChrIdleON();
        SeqBattle.ClrCharaStatus(this.G_ObjIndex, 8388608UL);
        SetConf(CONF_STS.CONF_READY, false);
    }

    #endregion

    #region ムンバイ・メドレー - Mumbai Medley
    public void SetCombo_FuryFight()
    {
        // The target comes from SeqBattle.GetHomingAttackTarget; -1 means there is none.
        FuryFightInfo execInfo = new FuryFightInfo(this.G_ObjIndex, SeqBattle.GetHomingAttackTarget());

        G_MoveWait = 0f;

        this.StartCoroutine(this.StartComboFuryFight(execInfo));
        SetConf(CONF_STS.CONF_GENERALCOMBOWAIT, false);

    }

    private System.Collections.IEnumerator StartComboFuryFight(FuryFightInfo execInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // Short-circuit evaluation means GetChrStatus is called only when a target id exists.
        if (execInfo.targetId == -1 ||
            SeqBattle.GetChrStatus(execInfo.targetId).isEnemyAlive == false)
        {
            yield return StartCoroutine(this.ForceEndComboFuryFight(execInfo));
            yield break;
        }

        bool result = false;
        // result stays false unless setup reports success through the callback.
        yield return this.StartCoroutine(_FuryFight_Setup(execInfo, rr => { result = rr; }));

        if (result == false)
        {
            yield return this.ForceEndComboFuryFight(execInfo);
            yield break;
        }

        yield return StartCoroutine(_FuryFight_GetClose(execInfo));
        yield return StartCoroutine(_FuryFight_Attack(execInfo));

        yield return StartCoroutine(_FuryFight_Return(execInfo));

        EndComboFuryFight(execInfo);
    }

    private System.Collections.IEnumerator _FuryFight_Setup(FuryFightInfo execInfo, System.Action<bool> _callBack)
    {
        // The needle effect is attached to the head transform and must be ready before any blood
        // effects are made.
        execInfo.needleObject = new ComboSkillEffect<FuryFightEffect>(execInfo.myBall.G_BallHeadTrn.gameObject, this, ComboSkillEffectPrefabType.Main);

        if (!execInfo.needleObject.isPreparationOk || execInfo.needleObject.script == null)
        {
            _callBack(false);
            yield break;
        }
        execInfo.needleObject.script.Setup(true, 0f, 1f);
        execInfo.needleObject.SetActive(true);

        // The blood effects are parented to a child found by path under SeqBattle, so they stay in
        // the field rather than on the character.
        GameObject ringMat = SeqBattle.Instance.transform.FindChild("LayerMove/LayerBOT/R3000").gameObject;
        // Three effects set 120 degrees apart at 320, 200 and 80, scaled to the target's chrScale.
        float _angle = 320f;
        float _scale = SeqBattle.GetChrStatus(execInfo.targetId).chrScale;
        for (int ii = 0; ii < 3; ++ii)
        {
            ComboSkillEffect<FuryFightEffect> tmpObject = new ComboSkillEffect<FuryFightEffect>(ringMat, this, ComboSkillEffectPrefabType.Main);

            // Effects created in earlier passes are already in bloodObject, so EndComboFuryFight
            // destroys them on this failure path.
            if (!tmpObject.isPreparationOk || tmpObject.script == null)
            {
                _callBack(false);
                yield break;
            }
            tmpObject.script.Setup(false, _angle, _scale);
            _angle -= 120f;
            tmpObject.SetActive(true);
            execInfo.bloodObject.Add(tmpObject);
        }

        _callBack(true);
    }

    private System.Collections.IEnumerator _FuryFight_GetClose(FuryFightInfo execInfo)
    {
        // The end point is read once. The move always starts from initialPos, not from the current
        // position.
        Vector3 targetPosition = execInfo.MyPositionBesideTarget;
        yield return this.StartCoroutine(Fade.FloatFade(_t =>
        {
            execInfo.myStatus.setNowPos(NikuEase.Lerp(execInfo.initialPos, targetPosition, _t), false);
        }, 0.35f));
    }

    private System.Collections.IEnumerator _FuryFight_Return(FuryFightInfo execInfo)
    {
        Vector3 startPos = execInfo.myStatus.nowpos;
        // The needle animation is stopped directly. Each blood effect's AnimeOFF coroutine is
        // started without waiting, so they fade while the character returns.
        execInfo.needleObject.script.AnimeOFF();
        foreach (var bloodObj in execInfo.bloodObject)
        {
            StartCoroutine(bloodObj.script.AnimeOFF());
        }
        yield return this.StartCoroutine(Fade.FloatFade(_t =>
        {
            execInfo.myStatus.setNowPos(NikuEase.Lerp(startPos, execInfo.initialPos, _t), false);
        }, 0.35f));
    }

    private System.Collections.IEnumerator ForceEndComboFuryFight(FuryFightInfo execInfo)
    {
        // The failure path still takes AURA_BASE_TIME before cleanup.
        yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, AURA_BASE_TIME);
        EndComboFuryFight(execInfo);
    }

    private void EndComboFuryFight(FuryFightInfo execInfo)
    {
        // needleObject is null when the combo ends before setup. bloodObject is iterated on every
        // path, so it must already exist even then.
        if (execInfo.needleObject != null)
        {
            execInfo.needleObject.Destroy();
        }

        foreach (var bloodObj in execInfo.bloodObject)
        {
            bloodObj.Destroy();
        }

        SeqBattle.ClrComboAtack(this.G_ObjIndex);
        SeqBattle.SetCharaPat(this.G_ObjIndex, NIKU_ENUMS.DISPPAT.WAIT);
        SeqBattle.SetCharaDir(this.G_ObjIndex, -90.0);
        SeqBattle.SetCharaSpeed(this.G_ObjIndex, 0.0);
        SeqBattle.ClrComboUse(this.G_ObjIndex);
        this.ChgChrIdleON();
        SeqBattle.ClrCharaStatus(this.G_ObjIndex, 8388608UL);
        this.SetConf(CONF_STS.CONF_READY, false);
    }
    #endregion

    #region 髑髏裂き - Skull Crush
    public void SetComboSkullCrush()
    {
        // Unlike the other combos, the info object here is initialized only inside the coroutine,
        // after one fixed update.
        SkullCrushComboInfo _comboInfo = new SkullCrushComboInfo();
        G_MoveWait = 0;
        this.StartCoroutine(StartComboSkullCrush(_comboInfo));
        SetConf(CONF_STS.CONF_GENERALCOMBOWAIT, false);
    }

    /// <summary>
    /// 髑髏裂きの管理コルーチン
    /// </summary>
    /// <param name="_comboInfo">実行情報</param>
    /// <returns></returns>
    private IEnumerator StartComboSkullCrush(SkullCrushComboInfo _comboInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        // A break flag raised during setup sends the combo straight to the end.
        SkullCrushSetup(_comboInfo);

        // コンボ中に中断されていたら即帰還
        if (_comboInfo.isActionBreak)
        {
            EndComboSkullCrush(_comboInfo);
            yield break;
        }


		// 初動移動
        yield return StartCoroutine(SkullCrushSearchMove(_comboInfo));
        // A break in a step has already run the end cleanup there.
        if (_comboInfo.isEnded) yield break;

		// 近接
        yield return StartCoroutine(SkullCrushInclose(_comboInfo));
        // A break during the close-in step has already run its own exit there. No such check
        // follows the damage step.
        if (_comboInfo.isEnded) yield break;

		// 攻撃
        yield return StartCoroutine(SkullCrushDamageAction(_comboInfo));

        // 復帰
        yield return StartCoroutine(SkullCrushReturnMove(_comboInfo));

        // 終了
        EndComboSkullCrush(_comboInfo);
    }

	/// <summary>
	/// 髑髏裂きの前準備
	/// </summary>
	/// <param name="_comboInfo">実行情報</param>
    private void SkullCrushSetup(SkullCrushComboInfo _comboInfo)
    {
        // Idle is switched off before the info is filled.
        ChgChrIdleOFF();

		// 実行情報の取得
        _comboInfo.Initialize(this.G_ObjIndex);

        // The target id is set again after Initialize, from the homing target.
        _comboInfo.TargetId = SeqBattle.GetHomingAttackTarget();


		// エフェクトの生成
        _comboInfo.comEffect =
            new ComboSkillEffect<SkullCrushAnime>(this.G_BallHeadTrn.gameObject, this);
    }

    /// <summary>
    /// SkullCrushのプレイヤー移動
    /// </summary>
    /// <param name="_comboInfo">実行情報</param>
    private IEnumerator SkullCrushSearchMove(SkullCrushComboInfo _comboInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        if (_comboInfo.isActionBreak)
        {
            EndComboSkullCrush(_comboInfo);
            yield break;
        }

        // 移動
        Vector3 startPos = _comboInfo.myStatus.nowpos;
        // The end point is half the target's height above TargetPos, read once before the 0.35 s
        // move.
        float height = _comboInfo.TargetSizeH * 0.5f;
        Vector3 endPos = _comboInfo.TargetPos + Vector3.up * height;
        yield return StartCoroutine(Fade.FloatFade(_t =>
        {
            _comboInfo.myStatus.setNowPos(NikuEase.Lerp(startPos, endPos, _t), false);
        }, 0.35f));

        // The priority status is set only after arrival, so a break before this point never sets
        // it.
        SeqBattle.SetCharaStatus(_comboInfo.myChrId, SkullCrushComboInfo.UsePriority);

    }

    /// <summary>
    /// SkullCrushのボディ肉迫
    /// </summary>
    /// <param name="_comboInfo">実行情報</param>
    private IEnumerator SkullCrushInclose(SkullCrushComboInfo _comboInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // From here on, breaks exit through SkullCrushBreakEixt rather than EndComboSkullCrush.
        if (_comboInfo.isActionBreak)
        {
            yield return StartCoroutine(SkullCrushBreakEixt(_comboInfo));
            yield break;
        }

        // 移動準備
        this.SetBodyDispOFF();
        this.SetShadowOFF();
        // Head and legs start on opposite sides and close in slightly. Example: with TargetSizeH
        // 100, the head moves from x -75 to -70 and the legs from 75 to 70.
        var startHeadPos = Vector3.left * _comboInfo.TargetSizeH * 0.75f;
        var endHeadPos = Vector3.left * _comboInfo.TargetSizeH * 0.7f;
        var startLegsPos = Vector3.right * _comboInfo.TargetSizeH * 0.75f;
        var endLegsPos = Vector3.right * _comboInfo.TargetSizeH * 0.7f;

        _comboInfo.comEffect.SetActive(true);

        // 肉迫準備
        float height = _comboInfo.TargetSizeH * 0.5f;
            // A stoppable fade: on every step, a break or a missing effect stops the fade;
            // otherwise the pieces move and the character stays pinned above the target.
            yield return StartCoroutine(_comboInfo.Fade.FloatFade_Stoppable(_t =>
        {
			// 肉迫中にキャンセルされたNowを確認
            if (_comboInfo.isActionBreak || 
				_comboInfo.comEffect == null || 
				_comboInfo.comEffect.script == null)
            {
                _comboInfo.Fade.StopCurrentFade();
            }
            else
            {
                _comboInfo.comEffect.script.headTrans.localPosition = NikuEase.Lerp(startHeadPos, endHeadPos, _t);
                _comboInfo.comEffect.script.legsTrans.localPosition = NikuEase.Lerp(startLegsPos, endLegsPos, _t);
                _comboInfo.myStatus.setNowPos(_comboInfo.TargetPos + Vector3.up * height, false);
            }
        }, 0.1f));

		// 肉迫中にキャンセルされたNow
        if (_comboInfo.isActionBreak)
        {
            yield return StartCoroutine(SkullCrushBreakEixt(_comboInfo));
            yield break;
        }

		// 首絞め音
        Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_29);

		// バイブ命令
        _comboInfo.TargetBall.SetCharaVibe(0.65f);

		// 一回止める。
        yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.12f);

		// バイブを止める
        _comboInfo.TargetBall.ClrCharaVibe();
        
        yield return StartCoroutine(SkullCrushStrangles(_comboInfo));
    }
    #endregion

    #endregion
#endregion

	////////////////////////
	//怒涛の攻撃
	IEnumerator _FuryFight_Attack(FuryFightInfo execInfo) {
		// The spin pivots around the position at the start of the attack. The offset is sizeH
		// along up rotated by the angle, so at angle 0 the character sits sizeH above startPos.
		var startPos = execInfo.myPos;
		float startAngle = 0;
		float tmpAngle = 0;

		//引く
		yield return StartCoroutine(RotateFurFight(0.4f, _t =>
		{
			// The pull-back eases to PullBackAngle over 0.4 s with CubicOut, rotating the sprite
			// and moving it along the circle together.
			tmpAngle = NikuEase.Lerp(startAngle, execInfo.PullBackAngle, _t, NikuEase.EASING.CubicOut);
			var newPos = Vector3Extensions.GetZRotated(Vector3.up, tmpAngle) * execInfo.myStatus.sizeH;
			execInfo.myBall.SetOffsetRotZ(tmpAngle, false);
			execInfo.myStatus.nowpos = startPos + newPos;
		}));

		//回転処理
		yield return StartCoroutine(RotateFurFight(1.2f, _t =>
		{
			// The spin runs from 0 to FuryFightAngle over 1.2 s with CubicIn, so it speeds up
			// toward the end.
			tmpAngle = NikuEase.Lerp(startAngle, execInfo.FuryFightAngle, _t, NikuEase.EASING.CubicIn);
			var newPos = Vector3Extensions.GetZRotated(Vector3.up, tmpAngle) * execInfo.myStatus.sizeH;
			execInfo.myBall.SetOffsetRotZ(tmpAngle, false);
			execInfo.myStatus.nowpos = startPos + newPos;
		}));
	}

	// 怒涛の攻撃の回転: _duration 秒かけて _update に 0..1 を渡す
	IEnumerator RotateFurFight(float _duration, System.Action<float> _update) {
		// Returns the Fade enumerator itself, so callers must start it as a coroutine.
		return NORVIRIX.Fade.FloatFade(_update, _duration);
	}
}
