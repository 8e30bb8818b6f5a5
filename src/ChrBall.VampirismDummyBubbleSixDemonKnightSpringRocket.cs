/*
 * Runs several ChrBall combo attacks as Unity coroutines on fixed-step timing, plus a routine that
 * throws three spinning boomerangs from a remote-control cap along triangular paths. Each public
 * SetCombo_ entry builds a per-run info object, puts the ball into CONF_GENERALCOMBOWAIT and
 * starts a coroutine chain. That chain prepares effects, runs timed phases that call SeqBattle hit
 * checks or damage, and waits for each phase before the next. State passes between concurrent
 * coroutines only through the info object, such as isBulletsMoving, isExploded, totalDamage and
 * targetPostPos. The Vampirism, DummyBubble, SixDemonKnight and SpringRocket combos end in a
 * cleanup that restores the wait pose, direction -90 and speed 0, clears combo flags and sets
 * CONF_READY.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using NORVIRIX;
using Beltelio;
using UnityEngine;

public partial class ChrBall : UIPartsBase
{
    /// <summary>
    /// Shows the cap, binds three effects to three bullets and throws them staggered, each on its
    /// own triangle. It then waits for every triangle, stops the bullets and spins, hides the cap
    /// and restores the body. bulletIds and capEffect need at least three entries.
    /// </summary>
    private IEnumerator _RemoteControlCap_Throw(RemoteControlCapExecutionInfo execInfo)
    {
        // リモコンキャップの準備
        execInfo.capObject.SetActive(true);

        // ブーメランの弾の位置合わせ
        execInfo.bulletIds.ForEach(id => BulletManager.Instance.SetBulletActive(id));
        // Each effect is bound to its bullet before the throw, so the sync in
        // _RemoteControlCap_Throw_Inner and the hit checks in the triangle use the matching bullet
        // id.
        for (int ii = 0; ii < 3; ii++)
        {
            execInfo.capEffect[ii].SetLocalPosition(execInfo.myStatus.nowpos);
            execInfo.capEffect[ii].BulletId = execInfo.bulletIds[ii];
        }
        // リモコンブーメランが停止するとき(リモコンキャップのアクションが終わったとき)
        // 三角形に飛ばす演出の Coroutine を待つのに必要なリストを用意しておく
        var coList = new List<Coroutine>();

        // 最後のブーメランを投げる時間
        float delayUntilLast = Mathf.Min(
            execInfo.ThrowTime,
            execInfo.ThrowTime / 6 * Mathf.Ceil(6 / 6));
        // ブーメランを3つ投げ出す処理
        // 次のブーメランを投げるまでの待機の計算のために総数を計算しておく
        float totalPortion = 3;
        // Ceil(6 / 6) is integer division giving 1, so delayUntilLast is Min(ThrowTime, ThrowTime
        // / 6), which is ThrowTime / 6 for positive ThrowTime. The waits are delay*1/3, delay*2/3,
        // then 0 because (2+1)%3 is 0; with ThrowTime 0.6 they are about 0.033s, 0.067s and 0s.
        for (int ii = 0; ii < 3; ii++)
        {
            _RemoteControlCap_Throw_Inner(execInfo, ref coList, ii);
            yield return this.WaitForFixedSeconds(
                delayUntilLast * ((ii + 1) % 3) / totalPortion);
        }
        // Waits on the triangle coroutines in index order, so the loop ends only after all three
        // finish, and each bullet is stopped only once its own path is done.
        for (int ii = 0; ii < 3; ii++)
        {
            yield return coList[ii];
            BulletManager.StopBullet(execInfo.bulletIds[ii]);
        }
        // キャップの回転が止まるのはフレーム終了後なので
        // 回転が戻ったのを確認できるのは次のフレームから
        for (int ii = 0; ii < 3; ii++)
        {
            // Clearing the flag ends that index's spin loop at its next check; the rotation is
            // reset one fixed step later so the spin loop cannot overwrite the zero.
            execInfo.isBulletsMoving[ii] = false;
            yield return YieldInstructionCache.WaitForFixedUpdate;
            execInfo.capEffect[ii].SetLocalRotation(0.0f);
        }
        // リモコンキャップを上げる処理
        // 一通り動かし終わったら見えなくさせる
        execInfo.capObject.SetActive(false);

        execInfo.bodyObject.SetActive(false);
        execInfo.myBall.SetBodyDispON();
        execInfo.myBall.SetOffsetRotZ(0.0f, false);
        SeqBattle.SetCharaPat(execInfo.myChrId, NIKU_ENUMS.DISPPAT.WAIT);
        // The extra wait happens only for short throws and reduces to DH_SCA_1STDOWN minus
        // ThrowTime; ThrowTime 0.6 gives 0.6+0.1=0.7 and waits, while ThrowTime 0.7 gives about
        // 0.817 and skips.
        if (execInfo.ThrowTime + delayUntilLast < 0.8000001f)
        {
            yield return this.WaitForFixedSeconds(
                (DH_SCA_1STDOWN + 0.4f) - execInfo.ThrowTime - 0.4f);
        }
    }

    /// <summary>
    /// Appends the moving flag, snaps the bullet to the effect, then starts the spin (untracked)
    /// and the triangle (tracked in coList). Because the flag is appended, it lands at position
    /// index only if the list already holds index entries.
    /// </summary>
    private void _RemoteControlCap_Throw_Inner(
        RemoteControlCapExecutionInfo execInfo,
        ref List<Coroutine> coList,
        int index)
    {
        execInfo.isBulletsMoving.Add(true);
        execInfo.capEffect[index].SynchronizeBulletPosition();
        StartCoroutine(_RemoteControlCap_BoomerangSpins(execInfo, index));
        coList.Add(StartCoroutine(_RemoteControlCap_MoveTriangle(execInfo, index)));
    }

    // ブーメランが回転する処理
    private IEnumerator _RemoteControlCap_BoomerangSpins(
        RemoteControlCapExecutionInfo execInfo,
        int statusIndex)
    {
        float elapsedTime = 0;
        // The spin runs until this boomerang's flag is cleared or the list is emptied; the
        // emptiness check comes first so the indexer is not reached on an empty list.
        while (!execInfo.isBulletsMoving.IsNullOrEmpty() &&
               execInfo.isBulletsMoving[statusIndex])
        {
            // elapsed time に応じて角度を求める
            // 値は大きいほど速く、ゼロがオブジェクトの初期の向き
            float angle = SPREAD_BULLET_ANGLE * elapsedTime / 0.3f;
            // Angle rises from 0 toward SPREAD_BULLET_ANGLE over 0.3s and then wraps, because
            // elapsedTime is taken modulo 0.3; at 0.15s it is half of SPREAD_BULLET_ANGLE.
            execInfo.capEffect[statusIndex].SetLocalRotation(angle);
            elapsedTime += Time.fixedDeltaTime;
            elapsedTime %= 0.3f;

            yield return YieldInstructionCache.WaitForFixedUpdate;
        }
    }
    // ブーメランを三角形に移動させるように投げる処理
    private IEnumerator _RemoteControlCap_MoveTriangle(
        RemoteControlCapExecutionInfo execInfo,
        int statusIndex)
    {
        // Starts from the owner's position at the moment of the throw; after each leg startPos
        // moves to that leg's end.
        Vector3 startPos = execInfo.myStatus.nowpos;
        double tmpAng = execInfo.capMoveAngle;
        for (int ii = 0; ii < 3; ++ii)
        {
            // The heading turns 120 after every leg, and three legs add up to 360, so the third
            // leg ends back at the start point.
            Vector3 endPos = startPos + (Vector3)NikuMath.GetAng2Vect(execInfo.capMoveLength, tmpAng);
            // Each leg lasts ThrowTime / 3 and is followed by a 0.2s pause, so one boomerang takes
            // ThrowTime + 0.6s. The hit check runs on every fade step with this boomerang's bullet
            // id and RemoteControlCapHitRadius.
            yield return Fade.FloatFade(
                _t =>
                {
                    Vector3 resultPos = NikuEase.Lerp(startPos, endPos, _t, NikuEase.EASING.Linear);
                    execInfo.capEffect[statusIndex].SetLocalPosition(resultPos);
                    SeqBattle.Instance.ComboNowBulletPosHitCheck(
                        execInfo.myChrId,
                        execInfo.bulletIds[statusIndex],
                        execInfo.RemoteControlCapHitRadius);
                },
                duration: execInfo.ThrowTime / 3);
            tmpAng += 120;
            startPos = endPos;
            yield return this.WaitForFixedSeconds(0.2f);
        }
    }

    /// <summary>
    /// Sets the combo-wait conf before starting the sequence; all per-run state lives in the new
    /// VampirismExecutionData.
    /// </summary>
    public void SetCombo_Vampirism()
    {
        var execData = new VampirismExecutionData();
        SetConf(CONF_STS.CONF_GENERALCOMBOWAIT, false);
        StartCoroutine(_StartCombo_Vampirism(execData));
    }

    /// <summary>
    /// Preparation, a 0.1s wait, the fully awaited animation, then cleanup and CONF_READY.
    /// </summary>
    private IEnumerator _StartCombo_Vampirism(VampirismExecutionData execData)
    {
        _Vampirism_Preparation(execData);
        yield return this.WaitForFixedSeconds(0.1f);
        yield return StartCoroutine(_Vampirism_Animation(execData));
        _Vampirism_Finish(execData);
    }

    /// <summary>
    /// Initialize binds the data to this ball's G_ObjIndex before myBall is used; the attack
    /// counters restart with G_AtkComIndex at 1.
    /// </summary>
    private void _Vampirism_Preparation(VampirismExecutionData execData)
    {
        execData.Initialize(G_ObjIndex);
        execData.myBall.ChgChrIdleOFF();
        G_MoveWait = 0;
        G_AtkComCnt = 0;
        G_AtkComFrame = 0;
        G_AtkComIndex = 1;
    }

    private IEnumerator _Vampirism_Animation(VampirismExecutionData execData)
    {
        yield return this.WaitForFixedSeconds(AURA_BASE_TIME);
        execData.myBall.BackFireStop();
        // The fade-out is not awaited, so it runs alongside the bats' out movement; alpha goes 1
        // to 0 over 0.4s.
        StartCoroutine(Fade.FloatFade(_t =>
            execData.myBall.alpha = NikuEase.Lerp(1.0f, 0.0f, _t, NikuEase.EASING.Linear),
            duration: 0.4f));
        execData.MainBats.localPosition = execData.myStatus.nowpos;
        execData.MainBats.SetActive(true);
        execData.MainBats.script.OutMovement(20, 0.4f, 150);

        yield return this.WaitForFixedSeconds(0.2f);

        // Returns only after every per-target bat attack has finished.
        yield return StartCoroutine(_Vampirism_Attack(execData));

        // The fade back to full alpha (0.3s) runs in parallel with the bats' return movement,
        // which is awaited.
        StartCoroutine(Fade.FloatFade(_t =>
           execData.myBall.alpha = NikuEase.Lerp(0.0f, 1.0f, _t, NikuEase.EASING.Linear),
           duration: 0.3f));

        // Counts every enemy found in range, including those skipped in _Vampirism_Attack, because
        // the list is not pruned.
        bool isEnemyHit = execData.inRangeTargetIdList.Count > 0;
        yield return execData.MainBats.script.InMovement(20, 0.3f, isEnemyHit, 150);

        // 命中した後の回復効果
        if (isEnemyHit && execData.myStatus.comboData.addStatusType == 11)
        {
            // Heals only when at least one enemy was in range and the combo's addStatusType is 11,
            // using addStatusValue; the 0.5s wait runs only in that case.
            SeqBattle.Instance.CommonChrRecover(execData.myStatus, execData.myStatus.comboData.addStatusValue);
            yield return this.WaitForFixedSeconds(0.5f);
        }
    }

    /// <summary>
    /// Parents the bat effect to the target's base transform so it follows the target; scale 1 /
    /// 0.7 is about 1.43.
    /// </summary>
    private IEnumerator _Vampirism_AttackTarget(
        ChrStatus targetStatus,
        VampirismExecutionData execData)
    {
        var targetBall = targetStatus.chrBall;
        var batAttack = new ComboSkillEffect<VampirismBatAttack>(
            targetBall.G_TransChrBase.gameObject,
            execData.myBall,
            ChrBall.ComboSkillEffectPrefabType.Common,
            "BatAttack");
        batAttack.localScale = Vector3.one / 0.7f;
        bool hasPlayedSE = false;

        batAttack.SetActive(true);
        // Five hits over 1.6s. Each hit adds the VampirismHit result to the shared totalDamage,
        // which sums across all targets' coroutines. hasPlayedSE is local to this coroutine, so
        // the sound plays once per target, not once per combo.
        yield return batAttack.script.AttackAnimation(
            hitCount: 5,
            duration: 1.6f,
            callback: hitPos =>
            {
                execData.totalDamage += SeqBattle.Instance.VampirismHit(
                    execData.myChrId,
                    targetStatus.chrid,
                    hitPos);
                if (!hasPlayedSE)
                {
                    SoundManagerUI.Instance.PlaySE(SeId.SE_168);
                    hasPlayedSE = true;
                }
            });
        // The effect is destroyed only after its animation has completed.
        batAttack.Destroy();
    }

    private void _Vampirism_Finish(VampirismExecutionData execData)
    {
        G_AtkComFrame = 0;

        // The counter is cleared before the shared cleanup, and CONF_READY is set last so the ball
        // is not released while combo flags remain.
        _Vampirism_CleanUp(execData);
        SetConf(ChrBall.CONF_STS.CONF_READY, false);
    }

    private void _Vampirism_CleanUp(VampirismExecutionData execData)
    {
        // コンボ攻撃解除
        SeqBattle.ClrComboAtack(G_ObjIndex);
        // Same restore sequence as the other combo ends: wait pose, facing -90, zero speed,
        // rotation offset cleared.
        SeqBattle.SetCharaPat(G_ObjIndex, NIKU_ENUMS.DISPPAT.WAIT);
        SeqBattle.SetCharaDir(G_ObjIndex, -90.0f);
        SeqBattle.SetCharaSpeed(G_ObjIndex, 0.0f);
        SetOffsetRotZ(0.0f, false);
        SeqBattle.ClrComboUse(G_ObjIndex);
        // 待機アニメON
        ChgChrIdleON();
        // バリアON
        SeqBattle.ClrCharaStatus(G_ObjIndex, 8388608);
    }

    /// <summary>
    /// SetConf runs after StartCoroutine but still before any combo step, because the coroutine's
    /// first statement yields.
    /// </summary>
    public void SetCombo_DummyBubble()
    {
        var execInfo = new DummyBubbleInfo();
        _DummyBubble_Preparation(execInfo);
        G_MoveWait = 0;
        StartCoroutine(StartComboDummyBubble(execInfo));
        SetConf(CONF_STS.CONF_GENERALCOMBOWAIT, false);
    }

    private IEnumerator StartComboDummyBubble(DummyBubbleInfo execInfo)
    {
        // Killer Fish と同じく、コンボエフェクトの構築やターゲットの選択が Start の前なので
        // 一瞬、コンボエフェクトが近くに出現してしまうことがある。フレームを待てば治る。
        yield return new WaitForFixedUpdate();

        // TargetId -1 means no homing target. The forced end still waits AURA_BASE_TIME before
        // cleanup.
        if (!execInfo.comboEff.isPreparationOk || execInfo.TargetId == -1)
        {
            yield return StartCoroutine(ForceEndComboDummyBubble(execInfo));
            yield break;
        }

        execInfo.comboEff.script.Target = execInfo.TargetStatus;

        // The cursor aims at the chosen target before the bubble is shown.
        yield return CommonCursorAim(execInfo, execInfo.TargetStatus, true, 0.1f);

        execInfo.comboEff.SetActive(true);

        yield return StartCoroutine(_DummyBubble_ShootBubble(execInfo));

        // isExploded is set in this code only at the end of _DummyBubble_Explode, after its damage
        // coroutine completes, so the combo cannot end before the damage is dealt.
        yield return this.WaitUntilFixedUpdate(() => execInfo.isExploded);

        yield return this.WaitForFixedSeconds(0.3f);

        EndComboDummyBubble(execInfo);
    }

    /// <summary>
    /// Parents the effect under BulletManager, not the ball. The explodeAction closure makes any
    /// explosion raised by the effect run _DummyBubble_Explode on this ball with the same execInfo.
    /// </summary>
    private void _DummyBubble_Preparation(DummyBubbleInfo execInfo)
    {
        execInfo.Initialize(G_ObjIndex);
        execInfo.comboEff = new ComboSkillEffect<DummyBubbleStickOn>(BulletManager.Instance.gameObject,
            execInfo.myBall,
            ChrBall.ComboSkillEffectPrefabType.Main);
        execInfo.comboEff.script.explodeAction = () => StartCoroutine(_DummyBubble_Explode(execInfo));
        execInfo.TargetId = SeqBattle.GetHomingAttackTarget();
    }

    private IEnumerator _DummyBubble_ShootBubble(DummyBubbleInfo execInfo)
    {
        // 一応 Start を遅らせる
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // 打出方向を求める
        Vector2 dirToTarget = (execInfo.TargetStatus.nowpos2 - execInfo.myStatus.nowpos2).normalized;

        float angleToTarget = dirToTarget.GetAngleZ() - 90;
        // Spawns sizeH + 27.44 units from the owner's center toward the target; with sizeH 40 that
        // is 67.44 units out.
        execInfo.comboEff.localPosition = execInfo.myStatus.nowpos + (Vector3)dirToTarget * (execInfo.myStatus.sizeH + 27.44f);

        yield return execInfo.comboEff.script.Appear();

        yield return this.WaitForFixedSeconds(0.2f);

        SoundManagerUI.Instance.PlaySE(SeId.SE_129);

        // 形状を球体に変える
        execInfo.comboEff.localRotation = Quaternion.AngleAxis(angleToTarget, Vector3.forward);
        execInfo.comboEff.script.StartChangeForm();
        execInfo.comboEff.script.StartTail();

        // Homing is not awaited, so this coroutine returns at once and StartComboDummyBubble moves
        // on to wait for isExploded.
        StartCoroutine(_DummyBubble_HomingBubble(execInfo));
    }

    // 前進を繰り返して相手に向かう
    private IEnumerator _DummyBubble_HomingBubble(DummyBubbleInfo execInfo)
    {
        // Advances 15 units per fixed step until the target dies or the bubble is within 0.75 of
        // the target's sizeH; sizeH 40 stops it within 30 units.
        while (execInfo.TargetStatus.isEnemyAlive &&
               NikuMath.GetPoint2Dist(execInfo.comboEff.localPosition, execInfo.TargetStatus.nowpos) > execInfo.TargetStatus.sizeH * 0.75f)
        {
            // 移動ベクトル・球体の回転角を計算する
            Vector2 moveDir = (execInfo.TargetStatus.nowpos2 - (Vector2)execInfo.comboEff.localPosition).normalized;
            float angleToTarget = moveDir.GetAngleZ() - 90;

            execInfo.comboEff.localPosition += (Vector3)moveDir * 15f;
            execInfo.comboEff.localRotation = Quaternion.AngleAxis(angleToTarget, Vector3.forward);

            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        // The aim cursor is hidden whichever way the loop ended.
        TargetAim targetCursor = G_AimTransform.gameObject.GetComponent<TargetAim>();
        if (targetCursor != null)
        {
            targetCursor.Hide();
        }

        // A live target gets the bubble stuck on with a countdown; a dead target makes it explode
        // at once.
        if (execInfo.TargetStatus.isEnemyAlive)
        {
            execInfo.comboEff.script.Follow();
            StartCoroutine(_DummyBubble_CountDown(execInfo));
        }
        else
        {
            execInfo.comboEff.script.Explode();
        }
    }

    private IEnumerator _DummyBubble_CountDown(DummyBubbleInfo execInfo)
    {
        float startTime = Time.fixedTime;
        // Timed on Time.fixedTime. Exits early if the bubble already exploded, so Explode is not
        // called a second time from here.
        while (Time.fixedTime - startTime < execInfo.CountDown)
        {
            if (execInfo.isExploded)
            {
                yield break;
            }
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }
        execInfo.comboEff.script.Explode();
    }

    private IEnumerator _DummyBubble_Explode(DummyBubbleInfo execInfo)
    {
        // 衝撃波
        SeqBattle.Instance.ShowCommonShockWaveEffect(
            null, execInfo.comboEff.localPosition, execInfo.ShockwaveRadius);
        // Damage
        yield return StartCoroutine(
            SeqBattle.Instance.ComboDamageAreaWithAddStatus(
                execInfo.myChrId,
                execInfo.comboEff.script.transform.localPosition,
                execInfo.ShockwaveRadius,
                0.1f,
                SeId.SE_20,
                false));

        // Setting the flag releases the wait in StartComboDummyBubble.
        execInfo.isExploded = true;
    }

    private IEnumerator ForceEndComboDummyBubble(DummyBubbleInfo execInfo)
    {
        yield return this.WaitForFixedSeconds(AURA_BASE_TIME);
        EndComboDummyBubble(execInfo);
    }

    private void EndComboDummyBubble(DummyBubbleInfo execInfo)
    {
        // Effect-side cleanup runs before the battle state is reset; the status clear and
        // CONF_READY mirror the other combo ends.
        execInfo.CleanUp();

        SeqBattle.ClrComboAtack(G_ObjIndex);
        SeqBattle.SetCharaPat(G_ObjIndex, NIKU_ENUMS.DISPPAT.WAIT);
        SeqBattle.SetCharaDir(G_ObjIndex, -90.0f);
        SeqBattle.SetCharaSpeed(G_ObjIndex, 0.0f);
        SeqBattle.ClrComboUse(G_ObjIndex);

        SetOffsetRotZ(0.0f, false);
        ChgChrIdleON();
        SeqBattle.ClrCharaStatus(G_ObjIndex, 8388608);
        SetConf(ChrBall.CONF_STS.CONF_READY, false);
    }

    public void SetCombo_SixDemonKnight()
    {
        var execInfo = new SixDemonKnightInfo();
        _SixDemonKnight_Preparation(execInfo);
        G_MoveWait = 0;
        StartCoroutine(StartComboSixDemonKnight(execInfo));
        SetConf(CONF_STS.CONF_GENERALCOMBOWAIT, false);
    }

    /// <summary>
    /// Gets bullets, aborts if too few, activates the manager and bullets, shows them, waits
    /// DH_SCA_1STDOWN, runs the attack with per-step hit checks, then ends.
    /// </summary>
    private IEnumerator StartComboSixDemonKnight(SixDemonKnightInfo execInfo)
    {
        // Killer Fish と同じく、コンボエフェクトの構築やターゲットの選択が Start の前なので
        // 一瞬、コンボエフェクトが近くに出現してしまうことがある。フレームを待てば治る。
        yield return new WaitForFixedUpdate();

        yield return StartCoroutine(CommonGetComboBullet(execInfo, execInfo.NumberOfBullet));

        // Forced end happens when preparation failed or too few bullets were obtained.
        if (!execInfo.comboEff.isPreparationOk || execInfo.BulletIdSet.Count() < execInfo.NumberOfBullet)
        {
            yield return StartCoroutine(ForceEndComboSixDemonKnight(execInfo));
            yield break;
        }

        // The set is copied to a list before it is handed to the manager.
        execInfo.comboEff.script.SetBulletIds(execInfo.BulletIdSet.ToList(), execInfo.myStatus);
        execInfo.comboEff.SetActive(true);

        execInfo.BulletIdSet.ForEach(id => BulletManager.Instance.SetBulletActive(id));

        yield return YieldInstructionCache.WaitForFixedUpdate;
        yield return execInfo.comboEff.script.Show(0.2f);

        yield return this.WaitForFixedSeconds(DH_SCA_1STDOWN);

        // Attack is called before the hit checks start, and its result is yielded only after they
        // end.
        var attackAnimCo = execInfo.comboEff.script.Attack();
        yield return StartCoroutine(_SixDemonKnight_HitCheck(execInfo));
        yield return attackAnimCo;

        yield return this.WaitForFixedSeconds(0.3f);

        EndComboSixDemonKnight(execInfo);
    }

    private void _SixDemonKnight_Preparation(SixDemonKnightInfo execInfo)
    {
        execInfo.Initialize(G_ObjIndex);
        execInfo.comboEff = new ComboSkillEffect<SixDemonKnightManager>(
            BulletManager.Instance.gameObject,
            execInfo.myBall,
            ChrBall.ComboSkillEffectPrefabType.Main);
    }

    /// <summary>
    /// Each fixed step hit-checks every id in the set with BulletSize; the loop stops once no
    /// bullet is active, and ends immediately if none is active at the start.
    /// </summary>
    private IEnumerator _SixDemonKnight_HitCheck(SixDemonKnightInfo execInfo)
    {
        while (execInfo.BulletIdSet.Any(
            _id => BulletManager.ChkActiveBullet(_id)))
        {
            foreach (var _bId in execInfo.BulletIdSet)
            {
                SeqBattle.Instance.ComboNowBulletPosHitCheck(
                    execInfo.myChrId, _bId, execInfo.BulletSize);
            }
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }
    }

    /// <summary>
    /// Waiting AURA_BASE_TIME keeps the aborted combo's timing close to a real start before
    /// cleanup.
    /// </summary>
    private IEnumerator ForceEndComboSixDemonKnight(SixDemonKnightInfo execInfo)
    {
        yield return this.WaitForFixedSeconds(AURA_BASE_TIME);
        EndComboSixDemonKnight(execInfo);
    }

    private void EndComboSixDemonKnight(SixDemonKnightInfo execInfo)
    {
        execInfo.CleanUp();
        SeqBattle.ClrComboAtack(G_ObjIndex);
        SeqBattle.SetCharaPat(G_ObjIndex, NIKU_ENUMS.DISPPAT.WAIT);
        SeqBattle.SetCharaDir(G_ObjIndex, -90.0f);
        SeqBattle.SetCharaSpeed(G_ObjIndex, 0.0f);
        SeqBattle.ClrComboUse(G_ObjIndex);
        SetOffsetRotZ(0.0f, false);
        ChgChrIdleON();
        SeqBattle.ClrCharaStatus(G_ObjIndex, 8388608);
        SetConf(ChrBall.CONF_STS.CONF_READY, false);
    }

    /// <summary>
    /// Initialize comes before setup because setup uses myChrId; the combo-wait conf is set inside
    /// setup.
    /// </summary>
    public void SetCombo_SpringRocket()
    {
        var execInfo = new SpringRocketInfo();
        execInfo.Initialize(G_ObjIndex);
        _SpringRocketSetup(execInfo);

        StartCoroutine(SpringRocketMain(execInfo));
    }

    /// <summary>
    /// Pull back, a forward pass to the post and back, a pause, then a reversed pass, then a jump
    /// home and cleanup. The after-image effect covers both passes.
    /// </summary>
    private IEnumerator SpringRocketMain(SpringRocketInfo execInfo)
    {
        execInfo.effect = new ComboSkillEffect<CommonAfterImage>(
            BulletManager.Instance.gameObject,
            execInfo.myBall,
            ChrBall.ComboSkillEffectPrefabType.Common,
            "AfterImage");
        execInfo.effect.script.AfterImageColor = new Color(79.0f / 255, 197.0f / 255, 1);
        yield return this.WaitForFixedSeconds(AURA_BASE_TIME);
        yield return StartCoroutine(SpringRocketTameMotion(execInfo));

        execInfo.effect.SetActive(true);
        // Five below the panel's starting render queue, so the after-images draw before the
        // panel's own items.
        execInfo.effect.script.RenderQueue = G_BasePanel.startingRenderQueue - 5;
        execInfo.effect.script.Initialize(execInfo.myStatus, 0.04f, 1, DH_SCA_1STDOWN);
        execInfo.effect.script.Play();

        // 前進・移動
        yield return StartCoroutine(SpringRocketToPost(execInfo, true));
        // 元の位置まで戻る
        yield return StartCoroutine(SpringRocketReturn(execInfo, true));

        // The after-image is paused between passes and then reversed for the second pass.
        execInfo.effect.script.Pause();

        yield return this.WaitForFixedSeconds(DH_SCA_1STDOWN);
        execInfo.effect.script.StartReverse();
        yield return this.WaitForFixedSeconds(0.04f);

        // 同上
        yield return StartCoroutine(SpringRocketToPost(execInfo, false));
        // The second pass uses isForward false, which flips the rotation offset, switches the
        // easing to Sling1 and puts the arc on the other side.
        yield return StartCoroutine(SpringRocketReturn(execInfo, false));

        // The effect is stopped and destroyed before the jump, so it does not trail the return
        // jump.
        execInfo.effect.script.Stop(false);
        execInfo.effect.SetActive(false);
        execInfo.effect.Destroy();
        yield return StartCoroutine(SpringRocketJump(execInfo));

        SpringRocketFinish(execInfo);
    }

    // コンボを初期化
    private void _SpringRocketSetup(SpringRocketInfo _execInfo)
    {
        G_MoveWait = 0;
        G_AtkComFrame = 0;
        G_AtkComIndex = 1;
        // Status 131072 is set for the whole combo and cleared in SpringRocketFinish.
        SeqBattle.SetCharaStatus(_execInfo.myChrId, 131072);
        SetConf(CONF_STS.CONF_GENERALCOMBOWAIT, false);
    }

    // コンボを終了
    private void SpringRocketFinish(SpringRocketInfo _execInfo)
    {
        G_AtkComFrame = 0;
        SeqBattle.ClrComboAtack(G_ObjIndex);
        SeqBattle.SetCharaPat(G_ObjIndex, NIKU_ENUMS.DISPPAT.WAIT);
        SeqBattle.SetCharaDir(G_ObjIndex, -90.0f);
        SeqBattle.SetCharaSpeed(G_ObjIndex, 0.0f);
        SeqBattle.ClrComboUse(G_ObjIndex);
        ChgChrIdleON();
        SeqBattle.ClrCharaStatus(G_ObjIndex, 8388608);
        // Clears the 131072 status set in _SpringRocketSetup, on top of the shared cleanup.
        SeqBattle.ClrCharaStatus(G_ObjIndex, 131072);
        SetConf(CONF_STS.CONF_READY, false);
    }

    // ゴムを引っ張ったモーション
    private IEnumerator SpringRocketTameMotion(SpringRocketInfo _execInfo)
    {
        // The chosen post is stored so both ToPost passes aim at the same point.
        _execInfo.targetPostPos = GetFarthestPostPos(_execInfo.myStatus.nowpos);
        Vector3 toPostDir = (_execInfo.targetPostPos - _execInfo.myStatus.nowpos).normalized;
        Vector3 targetPos = _execInfo.targetPostPos - toPostDir * 50f;
        _execInfo.myStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.ATACK);
        float toPostAngle = toPostDir.GetAngle() + 90;
        _execInfo.myBall.SetOffsetRotZ(toPostAngle, false);

        Vector3 startPos = _execInfo.myStatus.nowpos;
        // Over 1s the ball slides back sizeH units away from the post while its Y scale drops from
        // 1 to 0.6; at _t 0.5 it is half that distance back at scale 0.8.
        float   pullLength = _execInfo.myStatus.sizeH;

        // ゴムを引っ張ったモーション (ゴムを張り出して待機)
        yield return StartCoroutine(Fade.FloatFade(_t =>
        {
            float scaleY    = NikuEase.Lerp(1, 0.6f, _t, NikuEase.EASING.Linear);
            Vector3 resultPos = NikuEase.Lerp(startPos, startPos - toPostDir * pullLength, _t, NikuEase.EASING.Linear);
            _execInfo.myBall.SetBodyScale(new Vector2(1, scaleY));
            _execInfo.myStatus.nowpos = resultPos;
        }, duration: 1f));
    }

    private IEnumerator SpringRocketToPost(SpringRocketInfo _execInfo, bool isForward)
    {
        // The direction is recomputed from the current position, so the first pass starts from the
        // pulled-back spot and the second from initialPos.
        Vector3 toPostDir = (_execInfo.targetPostPos - _execInfo.myStatus.nowpos).normalized;
        // The target overshoots the post by PolaNailAttackRadius along the travel direction.
        Vector3 targetPos = _execInfo.targetPostPos + toPostDir * PolaNailAttackRadius;
        _execInfo.myStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.ATACK);

        float toPostAngle = toPostDir.GetAngle() + (isForward ? 90f : -90f);
        _execInfo.myBall.SetOffsetRotZ(toPostAngle, false);

        Vector3 startPos = _execInfo.myStatus.nowpos;

        // Travel speed is 2000 units per second, so 600 units takes 0.3s.
        float duration = Vector2.Distance(startPos, targetPos) / 2000f;
        SoundManagerUI.Instance.PlaySE(SeId.SE_57);
        // Undoes the squash from the pull-back before launch.
        _execInfo.myBall.SetBodyScale(Vector2.one);
        var easeType = isForward ? NikuEase.EASING.Sling0 : NikuEase.EASING.Sling1;

        yield return StartCoroutine(Fade.FloatFade(_t =>
        {
            Vector3 resultPos = NikuEase.Lerp(startPos, targetPos, _t, easeType);
            // resultY is the fraction of the path covered. The sideways offset 200*sin(pi*f)*f is
            // 0 at both ends and 100 at f=0.5, so the ball arcs off the straight line and lands
            // exactly on the target.
            float resultY = Vector2.Distance(startPos, resultPos) / Vector2.Distance(startPos, targetPos);
            Vector3 deltaPos = ((targetPos - startPos).normalized).GetZRotated(isForward ? -90 : 90);
            deltaPos *= 200.0f * Mathf.Sin(resultY * Mathf.PI) * resultY;
            _execInfo.myStatus.setNowPos(resultPos + deltaPos, true);
            // The hit check runs on every step, so anything along the arc can be hit.
            SeqBattle.Instance.SpringRocketHitCheck(_execInfo.myChrId);
        }, duration: duration));

        SoundManagerUI.Instance.PlaySE(SeId.SE_57);
    }

    /// <summary>攻撃終了後に元の位置に戻る演出</summary>
    private IEnumerator SpringRocketReturn(SpringRocketInfo _execInfo, bool isForward)
    {
        // Always returns to initialPos, whatever point the forward move reached.
        Vector3 startPos = _execInfo.myStatus.nowpos;
        Vector3 endPos = _execInfo.initialPos;
        _execInfo.myStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.ATACK);

        float attackAngle = (endPos - startPos).GetAngle() + (isForward ? 90f : -90f);
        _execInfo.myBall.SetOffsetRotZ(attackAngle, false);

        float duration = Vector2.Distance(startPos, endPos) / 2000f;
        var easeType = isForward ? NikuEase.EASING.Sling0 : NikuEase.EASING.Sling1;

        yield return StartCoroutine(Fade.FloatFade(_t =>
        {
            Vector3 resultPos = NikuEase.Lerp(startPos, endPos, _t, easeType);
            // Here resultY is the fraction still remaining, so the offset curve is mirrored
            // against the outbound arc and still returns to 0 at both ends.
            float resultY = Vector2.Distance(resultPos, endPos) / Vector2.Distance(startPos, endPos);
            Vector3 deltaPos = ((endPos - startPos).normalized).GetZRotated(isForward ? -90 : 90);
            deltaPos *= 200.0f * Mathf.Sin(resultY * Mathf.PI) * resultY;
            _execInfo.myStatus.setNowPos(resultPos + deltaPos, true);
            SeqBattle.Instance.SpringRocketHitCheck(_execInfo.myChrId);
        }, duration: duration));
    }

    /// <summary>コンボ使用後のジャンプ</summary>
    private IEnumerator SpringRocketJump(SpringRocketInfo _execInfo)
    {
        // After a pause the ball takes the wait pose and jumps back toward initialPos; the
        // coroutine resumes only once the jump brings the ball back to CONF_READY.
        yield return this.WaitForFixedSeconds(AURA_BASE_TIME);
        _execInfo.myStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
        _execInfo.myBall.SetCommonJumpTurnTo(_execInfo.initialPos, 60f, 4f, 0f, 0);
        // ジャンプの終わり待ち
        yield return StartCoroutine(_execInfo.myBall.WaitForConfReady());
    }

    /// <summary>
    /// Unlike the other entries, Initialize runs later in KevinTornadoPreparation, after one fixed
    /// step.
    /// </summary>
    public void SetCombo_KevinTornado()
    {
        var comboInfo = new KevinTornadoComboInfo();

        G_MoveWait = 0;
        StartCoroutine(StartComboKevinTornado(comboInfo));
        SetConf(ChrBall.CONF_STS.CONF_GENERALCOMBOWAIT, false);
    }

    private IEnumerator StartComboKevinTornado(KevinTornadoComboInfo _comboInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        KevinTornadoPreparation(_comboInfo);
        yield return StartCoroutine(KevinTornadoAction(_comboInfo));
        EndComboKevinTornado(_comboInfo);
    }

    private void KevinTornadoPreparation(KevinTornadoComboInfo _comboInfo)
    {
        ChgChrIdleOFF();

        _comboInfo.Initialize(G_ObjIndex);

        // The combo object is parented under the character transform, so it moves with the ball;
        // it is placed sizeH below center and kept inactive until later phases.
        _comboInfo.ComboObject = new ComboSkillEffect<GameObject>(
            G_TransChara.gameObject, _comboInfo.myBall, ComboSkillEffectPrefabType.Main).obj;
        _comboInfo.ComboObject.transform.Identify();
        _comboInfo.ComboObject.transform.localPosition = Vector3.down * _comboInfo.myStatus.sizeH;
        _comboInfo.ComboObject.SetActive(false);
    }

    /// <summary>
    /// The four phases run strictly one after another, each fully awaited.
    /// </summary>
    private IEnumerator KevinTornadoAction(KevinTornadoComboInfo _comboInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        yield return StartCoroutine(KevinTornadoPreliminaryMovement(_comboInfo));
        yield return StartCoroutine(KevinTornadoCircularOrbit(_comboInfo));
        yield return StartCoroutine(KevinTornadoReturnMovement(_comboInfo));
        yield return StartCoroutine(KevinTornadoFinishingMovement(_comboInfo));
    }

	////////////////////////
	//ヴァンパイア
	IEnumerator _Vampirism_Attack(VampirismExecutionData execData) {
		// Targets are gathered once, around the owner's position when the attack starts; enemies
		// that enter range later are not attacked.
		execData.inRangeTargetIdList = SeqBattle.GetAllEnemyInRange(execData.myStatus.nowpos2, execData.Radius);

		var coroutineGroup = new List<Coroutine>();
		foreach (var _id in execData.inRangeTargetIdList) {
			var _tchr = SeqBattle.GetChrStatus(_id);

			// A target is skipped only when all three checks hold together: ChkCharaCom is true,
			// its hitpoints are 0 or less, and isLBoss is set.
			if(SeqBattle.ChkCharaCom(_id) && _tchr.getHitpoint() <= 0 && _tchr.isLBoss) {
				continue;
			}

			coroutineGroup.Add(StartCoroutine(_Vampirism_AttackTarget(_tchr, execData)));
		}
		// Waits for every started per-target coroutine; with no targets it proceeds immediately.
		yield return this.WaitForCoroutineGroup(coroutineGroup);
	}
}
