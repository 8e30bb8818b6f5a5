/*
 * Runs five combo skills for a battle character, each as a chain of Unity coroutines timed in
 * fixed physics steps. A public SetCombo_ method builds a per-run info or execution object, resets
 * combo counters and sets conf to the general-combo-wait state. It then starts a top-level
 * coroutine that steps through windup, movement, hit and return phases by yielding on nested
 * coroutines and WaitForConfReady. The per-run object carries positions, target id and effect
 * handles from phase to phase. A finishing method clears the combo flags in SeqBattle, restores
 * the wait pose, facing and speed, and sets conf back to ready.
 */
using NORVIRIX;
using Beltelio;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using Random = UnityEngine.Random;

public partial class ChrBall : UIPartsBase {
    #region ピンチコマンダー「ケビン・ラファエル」用連撃（円形움직임）
    /// <summary>
    /// Kevin Active Skill - Combo
    /// </summary>
    private IEnumerator KevinTornadoPreliminaryMovement(KevinTornadoComboInfo _comboInfo) {
        // Waits one physics step so the windup starts on a fixed-update boundary, like every other
        // phase here.
        yield return new WaitForFixedUpdate();

        // Jumps in place: the destination is the character's own current position, and the jump
        // height is 150. The next line blocks until the ball reports ready, so the orbit cannot
        // start mid-jump.
        _comboInfo.myBall.SetCommonJumpTurnTo(_comboInfo.myStatus.nowpos2, 150.0f, 5.0f, 180.0f, 0);
        yield return StartCoroutine(_comboInfo.myBall.WaitForConfReady());

        yield return this.WaitForFixedSeconds(0.3f);
        // The combo object and the vibration turned on here stay on for the whole orbit. They are
        // switched off again in KevinTornadoFinishingMovement.
        _comboInfo.ComboObject.SetActive(true);
        _comboInfo.myBall.SetCharaVibe(0.5f);

        yield return this.WaitForFixedSeconds(0.25f);
    }
    /// <summary>
    /// Kevin Active Skill - Combo
    /// </summary>
    private IEnumerator KevinTornadoCircularOrbit(KevinTornadoComboInfo _comboInfo) {
        yield return new WaitForFixedUpdate();

        int startPostId = _comboInfo.StartPostIndex;
        // Four legs, each from one post to the next, starting at StartPostIndex. Leg time shrinks
        // linearly so the orbit speeds up: i = 0, 1, 2, 3 gives 0.3, 0.25, 0.2 and 0.15 s before
        // scaling. The value 0.1 is never reached because i / 4 tops out at 0.75.
        for (int i = 0; i < 4; i++) {
            float duration = Fade.Lerp(0.3f, 0.1f, i / 4f, Easing.Linear);
            Vector2 startPos = (Vector2)KevinTornadoComboInfo.GetPostPosition(startPostId + i);
            Vector2 endPos = (Vector2)KevinTornadoComboInfo.GetPostPosition(startPostId + i + 1);
            // Each leg is awaited, so the next leg begins only after the previous one has ended.
            yield return StartCoroutine(KevinTornadoPostToPostMotion(_comboInfo, duration, startPos, endPos));
        }
    }
    /// <summary>
    /// Kevin Active Skill - Combo
    /// </summary>
    private IEnumerator KevinTornadoPostToPostMotion(KevinTornadoComboInfo _comboInfo, float _duration, Vector3 _startPos, Vector3 _endPos) {
        yield return new WaitForFixedUpdate();

        // The leg starts from where the character actually is rather than from a post position, so
        // it continues from wherever the previous leg left it.
        Vector3 tmpStartPos = _comboInfo.myStatus.nowpos;
        Vector3 tmpEndPos = _endPos;
        Vector3 startToEnd = tmpEndPos - tmpStartPos;
        yield return StartCoroutine(Fade.FloatFade((_t) => {
            Vector3 linear = Fade.Lerp(tmpStartPos, _endPos, _t, Easing.Linear);
            // Sideways bulge: the travel vector is rotated by -90 degrees, normalized and scaled
            // by sin(pi·t)·60. That gives 0 at both ends and a 60-unit peak at t = 0.5. Every leg
            // bows to the same side, so the legs chain into a loop.
            Vector3 rad = startToEnd.GetZRotated(-90.0f).normalized * Mathf.Sin(Mathf.PI * _t) * 60.0f;
            _comboInfo.myStatus.setNowPos(linear + rad, true);
            // The hit check runs on every interpolation step, so anything the arc passes through
            // can be struck. The leg time is scaled by DH_SCA_1STDOWN.
            SeqBattle.Instance.KevinTornadoHitCheck(_comboInfo.myChrId);
        }, _duration * DH_SCA_1STDOWN, false));
    }
    /// <summary>
    /// Kevin Active Skill - Combo
    /// </summary>
    private IEnumerator KevinTornadoReturnMovement(KevinTornadoComboInfo _comboInfo) {
        yield return new WaitForFixedUpdate();

        Vector3 endPos = _comboInfo.initialPos;
        Vector3 startPos = _comboInfo.myStatus.nowpos;
        Vector3 startToEnd = endPos - startPos;
        yield return StartCoroutine(Fade.FloatFade((_t) => {
            Vector3 linear = Fade.Lerp(startPos, endPos, _t, Easing.Linear);
            // The same perpendicular hump as the orbit legs, but only 30 units high and over a
            // fixed 0.25 s. No hit check runs, so the trip back is harmless.
            Vector3 hump = startToEnd.GetZRotated(-90.0f).normalized * Mathf.Sin(Mathf.PI * _t) * 30f;
            _comboInfo.myStatus.setNowPos(linear + hump, true);
        }, 0.25f, false));
    }
    /// <summary>
    /// Kevin Active Skill - Combo
    /// </summary>
    private IEnumerator KevinTornadoFinishingMovement(KevinTornadoComboInfo _comboInfo) {
        // Holds briefly after landing, then removes the combo visuals and tilt. After that it
        // waits out a wait-jump before the combo is ended.
        yield return this.WaitForFixedSeconds(0.25f);
        _comboInfo.ComboObject.SetActive(false);
        _comboInfo.myBall.ClrCharaVibe();
        _comboInfo.myBall.SetOffsetRotZ(0.0f, false);

        _comboInfo.myBall.SetWaitJump();
        yield return StartCoroutine(_comboInfo.myBall.WaitForConfReady());
    }
    /// <summary>
    /// Kevin Active Skill - Combo
    /// </summary>
    private void EndComboKevinTornado(KevinTornadoComboInfo _comboInfo) {
        SeqBattle.ClrComboAtack(G_ObjIndex);
        // The object is destroyed only when it still exists, so ending after it has been removed
        // does not fail.
        if (_comboInfo.ComboObject != null) {
            Destroy(_comboInfo.ComboObject);
        }
        SeqBattle.SetCharaPat(G_ObjIndex, NIKU_ENUMS.DISPPAT.WAIT);
        SeqBattle.SetCharaDir(G_ObjIndex, -90);
        SeqBattle.SetCharaSpeed(G_ObjIndex, 0);
        SeqBattle.ClrComboUse(G_ObjIndex);
        ChgChrIdleON();
        SeqBattle.ClrCharaStatus(G_ObjIndex, 8388608);
        // Conf goes back to ready only after every SeqBattle flag and pose has been reset.
        SetConf(CONF_STS.CONF_READY, false);
    }
    #endregion

    #region ブラックスパイダーキック技
    /// <summary>
    /// StartCoroutine runs _StartCombo_RengeUchiEx synchronously up to its first yield. So the
    /// preparation step has finished by the time this method returns, and it runs after conf is
    /// already in the wait state.
    /// </summary>
    public void SetCombo_RengeUchiEx() {
        RengeUchiExExecutionData _execData = new RengeUchiExExecutionData();

        SetConf(CONF_STS.CONF_GENERALCOMBOWAIT, false);
        StartCoroutine(_StartCombo_RengeUchiEx(_execData));
    }
    /// <summary>
    /// Black Spider Kick Technique
    /// </summary>
    private IEnumerator _StartCombo_RengeUchiEx(RengeUchiExExecutionData execData) {
        // Preparation, a 0.1 s pause, the rise-strike-land animation, then cleanup. Each step is
        // strictly sequential.
        _RengeUchiEx_Preparation(execData);
        yield return this.WaitForFixedSeconds(0.1f);
        yield return StartCoroutine(_RengeUchiEx_Animation(execData));
        _RengeUchiEx_Finish(execData);
    }
    /// <summary>
    /// Black Spider Kick Technique
    /// </summary>
    private void _RengeUchiEx_Preparation(RengeUchiExExecutionData execData) {
        // Binds the execution data to this character's object index before any of its members are
        // read.
        execData.Initialize(G_ObjIndex);
        execData.myBall.ChgChrIdleOFF();

        // Resets the shared combo counters that other combo routines on this character also use.
        // The index restarts at 1.
        G_MoveWait = 0;
        G_AtkComCnt = 0;
        G_AtkComFrame = 0.0f;
        G_AtkComIndex = 1;
    }
    /// <summary>
    /// Black Spider Kick Technique
    /// </summary>
    private IEnumerator _RengeUchiEx_Animation(RengeUchiExExecutionData execData) {
        // いったん構える
        yield return this.WaitForFixedSeconds(AURA_BASE_TIME);
        // The back-fire effect is stopped once the stance hold has ended and before the rise
        // begins.
        execData.myBall.BackFireStop();

        // この時もめり込まないように大きさはchrの大きさ
        float height = execData.Radius + execData.myStatus.sizeH;
        // Rise: the BackOut-eased value is cubed, so the lift starts slowly and surges late. An
        // eased 0.5 gives only height·0.125. Over the same AURA_BASE_TIME the tilt spins linearly
        // from 0 to -450 degrees, one and a quarter turns.
        yield return StartCoroutine(Fade.FloatFade((_t) => {
            float t = NikuEase.Lerp(0.0f, 1.0f, _t, NikuEase.EASING.BackOut);
            float moveY = height * t * t * t;
            execData.myBall.SetOffsetPos(Vector2.up * moveY);

            float rot = NikuEase.Lerp(0, -15f * 30f, _t, NikuEase.EASING.Linear); ;
            execData.myBall.SetOffsetRotZ(rot, false);
        }, AURA_BASE_TIME, false));

        // 浮き上がっているときにエフェクトを表示
        execData.AnimationEffect.localPosition = execData.myStatus.nowpos + Vector3.down * execData.myStatus.sizeH;
        // The effect is placed at the character's feet, sizeH below its centre, while the
        // character is still raised. With chrScale 1 the scale is 0.392·1.2 = 0.4704.
        execData.AnimationEffect.SetActive(true);
        float effectScale = 0.392f * execData.myStatus.chrScale * 1.2f;
        // Each time the effect invokes the callback, area damage of Radius is applied around the
        // character's current position with SE_40.
        yield return execData.AnimationEffect.script.StartAnimation(execData.HitCount, execData.Radius, effectScale, () => {
            SeqBattle.Instance.ComboDamageAreaWithAddStatus(execData.myChrId, execData.myStatus.nowpos2, 
                                                            execData.Radius, true, SeId.SE_40);
        }, 2.0f);

        // 自キャラを着地させる
        yield return StartCoroutine(Fade.FloatFade((_t) => {
            // Landing: the offset falls from height to 0 with QuadIn, so the descent accelerates
            // into the ground over 0.2 s.
            float t = NikuEase.Lerp(height, 0.0f, _t, NikuEase.EASING.QuadIn);
            execData.myBall.SetOffsetPos(Vector2.up * t);
            
            // The spin continues from 270 to 0. Since -450 degrees equals 270 degrees modulo 360,
            // the landing picks up the rise's final angle without a visible snap.
            float rot = NikuEase.Lerp(270f, 0f, _t, NikuEase.EASING.Linear);
            execData.myBall.SetOffsetRotZ(rot, false);
        }, 0.2f, false));
    }
    /// <summary>
    /// Black Spider Kick Technique
    /// </summary>
    private void _RengeUchiEx_Finish(RengeUchiExExecutionData execData) {
        G_AtkComFrame = 0.0f;
        // Cleanup runs before conf is set to ready, so the character is idle and unflagged when it
        // becomes ready.
        _RengeUchiEx_CleanUp(execData);

        SetConf(CONF_STS.CONF_READY, false);
    }
    /// <summary>
    /// Black Spider Kick Technique
    /// </summary>
    private void _RengeUchiEx_CleanUp(RengeUchiExExecutionData execData) {
        SeqBattle.ClrComboAtack(G_ObjIndex);
        SeqBattle.SetCharaPat(G_ObjIndex, NIKU_ENUMS.DISPPAT.WAIT);
        SeqBattle.SetCharaDir(G_ObjIndex, -90);
        SeqBattle.SetCharaSpeed(G_ObjIndex, 0);
        // Unlike the tornado end, this also zeroes the Z offset rotation left by the landing spin.
        SetOffsetRotZ(0.0f, false);
        SeqBattle.ClrComboUse(G_ObjIndex);
        ChgChrIdleON();
        SeqBattle.ClrCharaStatus(G_ObjIndex, 8388608);
    }
    #endregion

    #region 半神式穴打ち攻撃
    /// <summary>
    /// Poison Needle Technique — Knee Lift
    /// </summary>
    public void SetCombo_PoisonNeedleKneeLift() {
        // The info object is built for this character's index up front, so myChrId is available
        // for the status flag below.
        PoisonNeedleKneeLiftInfo _comboInfo = new PoisonNeedleKneeLiftInfo(G_ObjIndex);

        // 初期化
        G_MoveWait = 0;
        G_AtkComCnt = 0;
        G_AtkComFrame = 0.0F;
        G_AtkComIndex = 1;
        // Status 131072 is set here and cleared in PoisonNeedleKneeLiftFinish.
        SeqBattle.SetCharaStatus(_comboInfo.myChrId, 131072);
        SetConf(CONF_STS.CONF_GENERALCOMBOWAIT, false);

        StartCoroutine(StartPoisonNeedleKneeLift(_comboInfo));
    }
    /// <summary>
    /// Poison Needle Technique — Knee Lift
    /// </summary>
    private IEnumerator StartPoisonNeedleKneeLift(PoisonNeedleKneeLiftInfo _comboInfo) {
        // いったん構える
        yield return this.WaitForFixedSeconds(AURA_BASE_TIME);
        // Acquire Targets
        _comboInfo.TargetIdList = SeqBattle.GetHomingAttackTargetList(2);
        // The first of up to two homing targets. -1 means none, and that result is captured before
        // any movement.
        _comboInfo.TargetId = _comboInfo.GetTargetId(0);
        bool firstTargetExist = (_comboInfo.TargetId != -1);
        // The move to the rope and the first jump run even with no target. The second strike is
        // skipped when the first target was missing.
        yield return StartCoroutine(PoisonNeedleKneeLiftToRope(_comboInfo));

        yield return StartCoroutine(PoisonNeedleKneeLiftMoveAim(_comboInfo));
        yield return StartCoroutine(PoisonNeedleKneeLiftJumpToTarget(_comboInfo, true));
        if (firstTargetExist) {
            // The loop runs once, for i = 1. The aim cursor for the second target is started
            // without waiting, the jump runs alongside it, and then the aim coroutine is awaited
            // so both have finished before the return.
            for (int i = 1; i < 2; i++) {
                // Perform 2nd Attack On 2nd Target
                _comboInfo.TargetId = _comboInfo.GetTargetId(i);
                Coroutine cor = StartCoroutine(PoisonNeedleKneeLiftMoveAim(_comboInfo));
                yield return StartCoroutine(PoisonNeedleKneeLiftJumpToTarget(_comboInfo, false));
                yield return cor;
            }
        }

        // The return and finish run on every path, including the no-target one.
        yield return StartCoroutine(PoisonNeedleKneeLiftReturn(_comboInfo));
        PoisonNeedleKneeLiftFinish(_comboInfo);
    }
    /// <summary>
    /// Poison Needle Technique — Knee Lift
    /// </summary>
    private IEnumerator PoisonNeedleKneeLiftToRope(PoisonNeedleKneeLiftInfo _comboInfo) {
        yield return new WaitForFixedUpdate();

        Vector3 atkPos = _comboInfo.myStatus.nowpos;
        // The rope point sits on the side opposite the target: x is -300 when the target is on the
        // right, +300 otherwise, and y is 85.
        _comboInfo.onRopePos = new Vector3((_comboInfo.IsTargetOnRight ? -300f : 300f), 85.0f);
        Vector3 ropeToTarget = _comboInfo.TargetPos - _comboInfo.onRopePos;

        yield return StartCoroutine(Fade.FloatFade((_t) => {
            // Ground travel eases out toward the rope. The arc is applied separately as a visual
            // offset: radT goes 0 to 180, so sin gives 0, then PolaNailAttackRadius at radT 90,
            // then 0 again at arrival.
            Vector3 linear = Fade.Lerp(atkPos, _comboInfo.onRopePos, _t, Easing.QuadOut);
            float radT = Fade.Lerp(0, 180, _t, Easing.QuadOut);
            float offset = PolaNailAttackRadius * (float)Math.Sin((radT / 180.0f) * Math.PI);
            Vector3 hump = Vector3.up * offset;

            _comboInfo.myStatus.setNowPos(linear, false);
            SetOffsetPos(hump);
        }, 0.28f, false));
    }
    /// <summary>
    /// Poison Needle Technique — Knee Lift
    /// </summary>
    private IEnumerator PoisonNeedleKneeLiftMoveAim(PoisonNeedleKneeLiftInfo _comboInfo) {
        yield return new WaitForFixedUpdate();

        // Takes an idle aim marker for this character and starts it at the character's position.
        // G_AimTransform is a shared field, so the removal coroutine later hides whichever marker
        // it holds at that moment.
        TargetAim tmpTargetAim = TargetAimManager.GetIdleObj(_comboInfo.myChrId);
        tmpTargetAim.ManualActive();
        tmpTargetAim.transform.localPosition = G_Transform.localPosition;
        G_AimTransform = tmpTargetAim.transform;

        if (G_AimTransform != null) {
            Vector3 fromVec = G_Transform.localPosition;
            Vector3 toVec = _comboInfo.TargetPos;
            TweenPosition tmpTween = G_AimTransform.GetComponent<TweenPosition>();
            if (tmpTween != null) {
                // Z is zeroed on both tween ends so the marker slides in the 2D plane over 0.1 s.
                tmpTween.from = new Vector3(fromVec.x, fromVec.y, 0.0f);
                tmpTween.to = new Vector3(toVec.x, toVec.y, 0.0f);
                tmpTween.duration = 0.1f;
                tmpTween.ResetToBeginning();
                tmpTween.PlayForward();
            }
        }

        // The marker stays for 0.2 s, then removal is scheduled without waiting. It hides the
        // marker 0.2 s later while the combo carries on.
        yield return this.WaitForFixedSeconds(0.2f);
        StartCoroutine(PoisonNeedleKneeLiftRemoveAim());
    }
    /// <summary>
    /// Poison Needle Technique — Knee Lift
    /// </summary>
    private IEnumerator PoisonNeedleKneeLiftRemoveAim() {
        yield return this.WaitForFixedSeconds(0.2f);
        if (G_AimTransform != null) {
            G_AimTransform.gameObject.SetActive(false);
            G_AimTransform = null;
        }
    }
    /// <summary>
    /// Poison Needle Technique — Knee Lift
    /// </summary>
    private IEnumerator PoisonNeedleKneeLiftJumpToTarget(PoisonNeedleKneeLiftInfo _comboInfo, bool _isFirst) {
        yield return new WaitForFixedUpdate();

        // Only the first jump starts from the rope point. Later jumps start from wherever the
        // previous strike landed.
        Vector3 startPos = (_isFirst ? _comboInfo.onRopePos : _comboInfo.myStatus.nowpos);
        Vector3 dir = _comboInfo.TargetPos - startPos;
        float dirAngle = dir.GetAngleZ();

        // With a target, the landing point is pulled back 0.75 × own sizeH along the angle of dir
        // plus 180 degrees and raised by 0.65 × target sizeH. With sizeH 40 and a target sizeH of
        // 50, that is 30 units back and 32.5 up.
        Vector3 targetPos = (_comboInfo.TargetId == -1)
                          ? _comboInfo.TargetPos
                          : _comboInfo.TargetPos + Vector3.right.GetZRotated(NikuMath.ModRotValF(dirAngle + 180.0f, 0)) 
                          * _comboInfo.myStatus.sizeH * 0.75f + Vector3.up * _comboInfo.TargetStatus.sizeH * 0.65f;

        if (_isFirst) {
            // A 0.2 s pull-back windup toward a point behind the start, using the same reversed
            // direction and 0.75 × sizeH. It runs only before the first jump.
            Vector3 pullPos = startPos + Vector3.right.GetZRotated(NikuMath.ModRotValF(dirAngle + 180.0f, 0)) * _comboInfo.myStatus.sizeH * 0.75f;
            yield return StartCoroutine(Fade.FloatFade((_t) => {
                float ease = NikuMath.LerpWave(0.0f, 1.0f, _t, NikuMath.EASINGWAVE.LinearWave);
                Vector3 linear = Fade.Lerp(startPos, pullPos, ease, Easing.QuadOut);
                _comboInfo.myStatus.setNowPos(linear, false);
            }, 0.2f, false));
        }

        // The jump is awaited through conf ready, so the hit lands only once the character
        // arrives.
        _comboInfo.myBall.SetCommonJump(startPos, targetPos, 180.0f, 4.65f);
        yield return StartCoroutine(_comboInfo.myBall.WaitForConfReady());
        SeqBattle.Instance.PoisonNeedleKneeLiftApplyHit(_comboInfo.myStatus, _comboInfo.TargetStatus);
    }
    /// <summary>
    /// Poison Needle Technique — Knee Lift
    /// </summary>
    private IEnumerator PoisonNeedleKneeLiftReturn(PoisonNeedleKneeLiftInfo _comboInfo) {
        yield return new WaitForFixedUpdate();

        // The return arc height is the vertical gap to the start point plus PolaNailAttackRadius.
        // Ending at y 120 with a start at y -80 gives 200 + PolaNailAttackRadius.
        float jumpHeight = Math.Abs(_comboInfo.myStatus.nowpos.y - _comboInfo.initialPos.y) + PolaNailAttackRadius;
        this.SetCommonJumpTurnTo(_comboInfo.initialPos, jumpHeight, 3.0f, 0f, 2);
        yield return StartCoroutine(this.WaitForConfReady());
    }

    /// <summary>
    /// Poison Needle Technique — Knee Lift
    /// </summary>
    private void PoisonNeedleKneeLiftFinish(PoisonNeedleKneeLiftInfo _comboInfo) {
        G_AtkComFrame = 0.0f;
        SeqBattle.ClrComboAtack(_comboInfo.myChrId);
        _comboInfo.myStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
        SeqBattle.SetCharaDir(_comboInfo.myChrId, -90);
        SeqBattle.SetCharaSpeed(_comboInfo.myChrId, 0);
        SeqBattle.ClrComboUse(_comboInfo.myChrId);
        ChgChrIdleON();
        SeqBattle.ClrCharaStatus(_comboInfo.myChrId, 8388608);
        // Clears the 131072 flag set when the combo started, alongside the usual 8388608 clear.
        SeqBattle.ClrCharaStatus(_comboInfo.myChrId, 131072);
        SetConf(CONF_STS.CONF_READY, false);
    }
    #endregion

    #region ニック・マクヘイル用火の玉
    /// <summary>
    /// Active Skill — Nick
    /// </summary>
    public void SetCombo_FireBall() {
        FireBallInfo _execInfo = new FireBallInfo();
        // Preparation runs before the coroutine starts, so the effect, callback and target are
        // ready when StartComboFireBall first runs.
        _FireBall_Preparation(_execInfo);

        G_MoveWait = 0.0F;
        StartCoroutine(StartComboFireBall(_execInfo));
        // StartComboFireBall yields before doing any work, so this conf change still lands before
        // its checks.
        SetConf(CONF_STS.CONF_GENERALCOMBOWAIT, false);
    }
    /// <summary>
    /// Active Skill — Nick
    /// </summary>
    private IEnumerator StartComboFireBall(FireBallInfo execInfo) {
        yield return new WaitForFixedUpdate();

        // With no prepared effect or no target, the combo still waits out AURA_BASE_TIME before
        // ending, rather than ending at once.
        if (!execInfo.comboEff.isPreparationOk || execInfo.TargetId == -1) {
            yield return StartCoroutine(ForceEndComboFireBall(execInfo));
            yield break;
        }

        execInfo.comboEff.SetActive(true);
        // _FireBall_Shoot returns as soon as it launches the homing coroutine. The flight itself
        // is covered by the isExploded wait below.
        yield return StartCoroutine(_FireBall_Shoot(execInfo));
        yield return this.WaitUntilFixedUpdate(() => { return execInfo.isExploded; });
        yield return this.WaitForFixedSeconds(0.3f);
        EndComboFireBall(execInfo);
    }
    /// <summary>
	/// Nick's Ball Active Skill
    /// </summary>
    private void _FireBall_Preparation(FireBallInfo execInfo) {
        execInfo.Initialize(G_ObjIndex);
        execInfo.comboEff = new ComboSkillEffect<FireBallManager>(ParticleEffect.Instance.gameObject,
                                                                  execInfo.myBall, ComboSkillEffectPrefabType.Main);
        // isExploded is set only in _FireBall_Explode, which starts only from this callback.
        // StartComboFireBall therefore ends only after the effect calls it.
        execInfo.comboEff.script.explodeAction = () => {
            StartCoroutine(_FireBall_Explode(execInfo));
        };
        // Picks the attack target farthest from the character. -1 leads to the early end above.
        execInfo.TargetId = SeqBattle.GetFarthestAttackTarget(execInfo.myStatus.nowpos2);
    }
    /// <summary>
	/// Nick's Ball Active Skill
    /// </summary>
    private IEnumerator _FireBall_Shoot(FireBallInfo execInfo) {
        yield return new WaitForFixedUpdate();

        // The direction is normalized and its angle reduced by 90 degrees to orient the effect.
        // Homing uses the same offset at every step.
        Vector2 dirToTarget = ((Vector2)execInfo.TargetPos - execInfo.myStatus.nowpos2).normalized;
        float angleToTarget = dirToTarget.GetAngleZ() - 90;

        // Spawns the ball just outside the character, sizeH + 27.44 units toward the target. With
        // sizeH 40 that is 67.44 units out.
        execInfo.comboEff.localPosition = execInfo.myStatus.nowpos + (Vector3)dirToTarget * (execInfo.myStatus.sizeH + 27.44f);
        yield return execInfo.comboEff.script.Appear();
        yield return this.WaitForFixedSeconds(AURA_BASE_TIME);
        Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_111, 1f);
        execInfo.comboEff.localRotation = Quaternion.AngleAxis(angleToTarget, Vector3.forward);
        // Homing is started without waiting, so _FireBall_Shoot ends here while the ball flies on.
        StartCoroutine(_FireBall_Homing(execInfo));
    }
    /// <summary>
	/// Nick's Ball Active Skill
    /// </summary>
    private IEnumerator _FireBall_Homing(FireBallInfo execInfo) {
        // Hit Check Radius
        float radius = 20.58f;
        float targetSize = execInfo.TargetStatus.sizeH;

        float elapsedTime = 0.0f;
        float speed = 0.0f;
        // Flight ends on a hit or once the ball is within speed + 2.5 of TargetPos, so the last
        // step cannot overshoot. At speed 10, it stops once it is within 12.5 units.
        while (!SeqBattle.Instance._FireBall_HitCheck(execInfo.comboEff.localPosition, radius)
               && NikuMath.GetPoint2Dist(execInfo.comboEff.localPosition, execInfo.TargetPos) 
               > speed + 2.5f) {
            // Speed ramps from 0 to MaxSpeed with ExpoOut over TimeToMaxSpeed. Time advances by a
            // fixed constant per physics step rather than by measured time.
            speed = NikuEase.Lerp(0.0f, execInfo.MaxSpeed, elapsedTime / execInfo.TimeToMaxSpeed, NikuEase.EASING.ExpoOut);
            // The heading is recomputed from the current TargetPos on every step, so the ball
            // keeps turning toward the target.
            Vector2 moveDir = ((Vector2)(execInfo.TargetPos - execInfo.comboEff.localPosition)).normalized;
            float angleToTarget = moveDir.GetAngleZ() - 90;
            execInfo.comboEff.localPosition += (Vector3)moveDir * speed;
            execInfo.comboEff.localRotation = Quaternion.AngleAxis(angleToTarget, Vector3.forward);

            yield return new WaitForFixedUpdate();
            elapsedTime += 0.0234375f;
        }

        Vector3 pos = execInfo.comboEff.localPosition;
        // A 0.1 s side-to-side wobble of up to 3 units around the stop position, then the
        // explosion.
        yield return StartCoroutine(Fade.FloatFade((_t) => {
            float offset = NikuEase.LerpWave(3, -3, _t, NikuEase.EASINGWAVE.QuadOutInWave, 1f, 0.5f);
            execInfo.comboEff.localPosition = pos + Vector3.right * offset;
        }, 0.1f, false));

        execInfo.comboEff.script.Explode();
    }
    /// <summary>
	/// Nick's Ball Active Skill
    /// </summary>
    private IEnumerator _FireBall_Explode(FireBallInfo execInfo) {
        SeqBattle.Instance.ShowCommonShockWaveEffect(null, execInfo.comboEff.localPosition, execInfo.ShockwaveRadius);
        // The shockwave is shown first, the area damage is awaited, and only then is the flag
        // raised that lets the combo finish.
        yield return StartCoroutine(SeqBattle.Instance.ComboDamageAreaWithAddStatus(execInfo.myChrId,execInfo.comboEff.script.transform.localPosition
                              ,execInfo.ShockwaveRadius, 0.1f, SeId.SE_20));
        execInfo.isExploded = true;
    }
    /// <summary>
	/// Nick's Ball Active Skill
    /// </summary>
    private IEnumerator ForceEndComboFireBall(FireBallInfo execInfo) {
        yield return this.WaitForFixedSeconds(AURA_BASE_TIME);
        EndComboFireBall(execInfo);
    }
    /// <summary>
	/// Nick's Ball Active Skill
    /// </summary>
    private void EndComboFireBall(FireBallInfo execInfo) {
        // The effect data is cleaned up before the battle state is reset and conf returns to
        // ready.
        execInfo.CleanUp();
        // 後処理も移動
        SeqBattle.ClrComboAtack(G_ObjIndex);
        SeqBattle.SetCharaPat(G_ObjIndex, NIKU_ENUMS.DISPPAT.WAIT);
        SeqBattle.SetCharaDir(G_ObjIndex, -90D);
        SeqBattle.SetCharaSpeed(G_ObjIndex, 0D);
        SeqBattle.ClrComboUse(G_ObjIndex);
        SetOffsetRotZ(0F, false);
        ChgChrIdleON();
        SeqBattle.ClrCharaStatus(G_ObjIndex, 8388608);
        SetConf(CONF_STS.CONF_READY, false);
    }
    #endregion

    #region ライオンフィンガー
    /// <summary>
    /// Lion Finger - Skill Execution
    /// </summary>
    public void SetCombo_LionFinger() {
        LionFingerInfo _execInfo = new LionFingerInfo();
        // The same launch order as the fireball: preparation first, then the coroutine, then the
        // conf wait state.
        _LionFinger_Preparation(_execInfo);

        G_MoveWait = 0.0F;
        StartCoroutine(StartComboLionFinger(_execInfo));
        SetConf(CONF_STS.CONF_GENERALCOMBOWAIT, false);
    }
    /// <summary>
    /// Lion Finger - Active Skill
    /// </summary>
    private IEnumerator StartComboLionFinger(LionFingerInfo execInfo) {
        yield return new WaitForFixedUpdate();

        if (!execInfo.comboEff.isPreparationOk || execInfo.TargetId == -1) {
            yield return StartCoroutine(ForceEndComboLionFinger(execInfo));
            yield break;
        }

        // Aims the cursor at the target, then starts a parallel watcher that stops the cursor aim
        // if the target dies during the attack.
        yield return StartCoroutine(CommonCursorAim(execInfo, execInfo.TargetStatus, true, 0.2f));
        Coroutine healthCheckCo = StartCoroutine(_LionFinger_HealthCheck(execInfo));

        yield return this.WaitForFixedSeconds(0.2f);
        yield return StartCoroutine(_LionFinger_GetInStance(execInfo));
        yield return StartCoroutine(_LionFinger_Homing(execInfo));
        execInfo.comboEff.SetActive(false);

        // After the dash, the claw is hidden and the character jumps back to its start point with
        // height 200. The watcher is stopped only after landing.
        execInfo.myBall.SetCommonJumpTurnTo(execInfo.initialPos, 200.0f, 3.0f, 0.0f, 3);
        yield return StartCoroutine(execInfo.myBall.WaitForConfReady());
        StopCoroutine(healthCheckCo);
        EndComboLionFinger(execInfo);
    }
    /// <summary>
    /// Lion Finger - Preparation
    /// </summary>
    private void _LionFinger_Preparation(LionFingerInfo execInfo) {
        execInfo.Initialize(G_ObjIndex);
        // The claw effect is parented to the character's base object so it moves with the dash.
        // Slash effects go on the particle root instead.
        execInfo.comboEff = new ComboSkillEffect<ACLionFinger>(execInfo.myBall.G_TransChrBase.gameObject,
                                                               execInfo.myBall, ComboSkillEffectPrefabType.Main);
        // Targets the strongest attack target. -1 leads to the early end.
        execInfo.TargetId = SeqBattle.GetStrongestAttackTarget();
        // 敵と重ならないようにする
        SeqBattle.SetCharaStatus(execInfo.myChrId, 131072);
    }
    /// <summary>
    /// Lion Finger - Stand
    /// </summary>
    private IEnumerator _LionFinger_GetInStance(LionFingerInfo execInfo) {
        yield return new WaitForFixedUpdate();

        Vector2 toTargetVector = (execInfo.TargetStatus.nowpos2 - execInfo.myStatus.nowpos2).normalized;
        // The facing angle adds 90 degrees to the direction angle. Homing uses the same offset at
        // every step.
        float turnAngle = toTargetVector.GetAngleZ() + 90.0f;

        execInfo.myStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.ATACK);
        execInfo.myBall.SetOffsetRotZ(turnAngle, false);

        yield return this.WaitForFixedSeconds(0.2f);
        // One physics step passes after activation before Unsheathe is awaited.
        execInfo.comboEff.SetActive(true);
        yield return new WaitForFixedUpdate();

        yield return execInfo.comboEff.script.Unsheathe();

        yield return this.WaitForFixedSeconds(0.2f);
    }
    /// <summary>
    /// Lion Finger - Move towards Target
    /// </summary>
    private IEnumerator _LionFinger_Homing(LionFingerInfo execInfo) {
        float elapsedTime = 0.0f;
        float speed = 0.0f;

        // hitSet is created once and passed by ref on every step, so whatever the hit check
        // records carries across the whole dash. Each reported position spawns its own slash
        // coroutine.
        HashSet<int> hitSet = new HashSet<int>();
        // The dash ends once the hit check's result contains the target, or once the character is
        // within its own sizeH of TargetPos.
        while (!SeqBattle.Instance._LionFinger_HitCheck(execInfo.myStatus, ref hitSet, _pos => {
            StartCoroutine(_LionFinger_GenerateSlash(execInfo, _pos));
        }).Contains(execInfo.TargetId)
               && NikuMath.GetPoint2Dist(execInfo.myStatus.nowpos, execInfo.TargetPos) > execInfo.myStatus.sizeH) {

            Vector2 moveDir = (execInfo.TargetPos - execInfo.myStatus.nowpos).normalized;
            float angleToTarget = moveDir.GetAngleZ() + 90;

            speed = NikuEase.Lerp(0.0f, execInfo.MaxSpeed, elapsedTime / execInfo.TimeToMaxSpeed, NikuEase.EASING.ExpoOut);
            // Moves the character by writing nowpos directly. The speed ramp and heading update
            // work as in fireball homing.
            execInfo.myStatus.nowpos += (Vector3)moveDir * speed;
            execInfo.myBall.SetOffsetRotZ(angleToTarget, false);

            yield return new WaitForFixedUpdate();
            elapsedTime += 0.0234375f;
        }

        // The aim cursor is stopped and hidden as soon as the dash ends, then the pose is held for
        // 0.4 s.
        StopCursor();
        HideCursor();
        yield return this.WaitForFixedSeconds(0.4f);
    }
    /// <summary>
	/// Turn Off Slash During Animation if Target has Died
    /// </summary>
    private IEnumerator _LionFinger_HealthCheck(LionFingerInfo execInfo) {
        yield return new WaitForFixedUpdate();
        
        // With no target or no status there is nothing to watch, so the coroutine ends at once.
        if (execInfo.TargetId == -1 || execInfo.TargetStatus == null)
            yield break;

        // Polls once per physics step. If the target survives, the loop is only ended by the
        // StopCoroutine call in StartComboLionFinger.
        while (execInfo.TargetStatus.isEnemyAlive) {
            yield return new WaitForFixedUpdate();
        }

        StopCursorAim();
    }
    /// <summary>
    /// Generate Slash
    /// </summary>
    private IEnumerator _LionFinger_GenerateSlash(LionFingerInfo execInfo, Vector2 pos) {
        yield return new WaitForFixedUpdate();

        // Each slash gets its own new effect instance, marked as not being the claw.
        ComboSkillEffect<ACLionFinger> effectPrefab = 
            new ComboSkillEffect<ACLionFinger>(ParticleEffect.Instance.gameObject, execInfo.myBall, ComboSkillEffectPrefabType.Main);
        effectPrefab.script.IsUsedAsClaw = false;

        yield return new WaitForFixedUpdate();

        // Random.Range(0, 2) returns 0 or 1, so the slash tilts either way with equal chance. The
        // tilt size comes from GetRandF with AR_BULLET_ANGLE and 45.
        float slashAngleMult = Random.Range(0, 2) == 1? 1.0f : -1.0f;
        float slashAngle = execInfo.myBall.GetOffsetRotZ() + slashAngleMult * (float)NikuMath.GetRandF(AR_BULLET_ANGLE, 45);
        effectPrefab.localPosition = pos;
        effectPrefab.localRotation = Quaternion.AngleAxis(slashAngle, Vector3.forward);

        effectPrefab.SetActive(true);
        if (effectPrefab.script != null)
            yield return effectPrefab.script.Slash();

        // One more physics step after the slash finishes, then this slash's effect instance is
        // destroyed.
        yield return new WaitForFixedUpdate();
        effectPrefab.Destroy();
    }
    /// <summary>
    /// Lion Finger - Skill Force End
    /// </summary>
    private IEnumerator ForceEndComboLionFinger(LionFingerInfo execInfo) {
        // Waits AURA_BASE_TIME before ending, matching the fireball's early end.
        yield return this.WaitForFixedSeconds(AURA_BASE_TIME);
        EndComboLionFinger(execInfo);
    }
    #endregion
}
