/*
 * Runs several special-skill phases as coroutines that move characters, drive effects, deal damage
 * and then restore the display. Most skills follow one path. A public entry calls a private start
 * method, which fills an info object and hides gauges and icons. The start method then sets
 * PHASE_STS.SKLEXECWAIT and starts a coroutine that chains the steps with yield. That coroutine
 * ends with cleanup and PHASE_STS.TURNEND. The steps share G_SklUseID, G_Ring and the info object,
 * whose totalDamage is summed during hits and then handed to spMobAnaStart. NozeFreezing works on
 * the character arrays and skill direction directly instead of an info object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using NORVIRIX;
using Beltelio;
using static NIKU_ENUMS;
using UnityEngine;

public partial class SeqBattle : UIBase
{
    /// <summary>
    /// Resets the punch's receiver only if it is still alive: upright rotation, wait pose, idle
    /// animation and gauge. The attacker is always reset.
    /// </summary>
    private void _SavannahPunch_CleanUp(SavannahPunchInfo execInfo)
    {
        execInfo.CleanExecutionInfo();

        // 戻り先 目標座標,!<対象は攻撃者以外>
        if (execInfo.rcvStatus.isEnemyAlive)
        {
            execInfo.rcvBall.SetOffsetRotZ(0f);
            execInfo.rcvStatus.SetCharaPat(DISPPAT.WAIT);
            execInfo.rcvBall.ChgChrIdleON();
            execInfo.rcvStatus.ShowLifeGaugeIfMyClientEnemy();
        }

        // 自身の設定処理
        execInfo.atkStatus.SetCharaPat(DISPPAT.WAIT);
        execInfo.atkBall.SetOffsetRotZ(0);

        // Both ids go into one call, so the effect display is turned back on for attacker and
        // receiver together.
        _DispSpChrEffectJump(true, new int[] { execInfo.atkId, execInfo.rcvId});

        execInfo.atkStatus.ShowLifeGaugeIfMyClientEnemy();
        execInfo.atkBall.ChgChrIdleON();
    }

    public void PhaseDasvidanyaStart()
    {
        _PhaseSP_Dasvidanya_Start();
    }

    /// <summary>
    /// The body is empty, so the flag is ignored and no input-area scale is set, unlike
    /// NozeFreezingCloseSkillArrow.
    /// </summary>
    public void DasvidanyaSkillArrow(bool _firstFlag)
    {
        // 矢印を表示させるためだけのもの
    }

    /// <summary>
    /// Preparation runs synchronously before the status change and the coroutine start, so every
    /// execInfo field the coroutine reads is filled before its first yield.
    /// </summary>
    private void _PhaseSP_Dasvidanya_Start()
    {
        // DASVIDANYA
        var execInfo = new DasvidanyaInfo();
        _Dasvidanya_Preparation(execInfo);

        SetPhaseSts(PHASE_STS.SKLEXECWAIT);
        StartCoroutine(_PhaseSP_Dasvidanya(execInfo));
    }

    /// <summary>
    /// Order: one fixed update plus 0.3s, glow, explosion, a 0.5s pause, wear-off, then damage and
    /// knockout in the same frame. After that come the crowd reaction, cleanup and TURNEND.
    /// </summary>
    private IEnumerator _PhaseSP_Dasvidanya(DasvidanyaInfo execInfo)
    {
        // スキル発動まちゅよー
        yield return YieldInstructionCache.WaitForFixedUpdate;
        yield return this.WaitForFixedSeconds(0.3f);

        yield return StartCoroutine(_Dasvidanya_Glow(execInfo));

        yield return StartCoroutine(_Dasvidanya_Explode(execInfo));

        yield return this.WaitForFixedSeconds(0.5f);

        yield return StartCoroutine(_Dasvidanya_WearOff(execInfo));

        // Fills execInfo.totalDamage, so it must run before spMobAnaStart reads that total below.
        _Dasvidanya_DamageAll(execInfo);

        _Dasvidanya_KnockedOut(execInfo);

        yield return StartCoroutine(spMobAnaStart(execInfo.totalDamage));

        // Cleanup checks IsKnockedOut, so it has to follow the knockout step or the attacker would
        // be restored to idle.
        _Dasvidanya_CleanUp(execInfo);
        SetPhaseSts(PHASE_STS.TURNEND);
    }

    private void _Dasvidanya_Preparation(DasvidanyaInfo execInfo)
    {
        // Initialize with G_SklUseID sets atkStatus, atkBall, atkId and AtkPos, which every line
        // below relies on.
        execInfo.Initialize(G_SklUseID);

        // The explosion is parented to the BulletManager object; the glow and shine effects are
        // parented to the attacker's base transform so they follow it.
        execInfo.skillEfc = new SpSkillEffect<DasvidanyaMainExplosion>(BulletManager.Instance.gameObject);
        execInfo.glowEfc = new SpSkillEffect<DasvidanyaGlow>(execInfo.atkBall.G_TransChrBase.gameObject, SpSkillEffectPrefabType.Other, "Glow");
        // The glow script gets the attacker status before it is activated.
        execInfo.glowEfc.script.UserStatus = execInfo.atkStatus;
        execInfo.glowEfc.SetActive(true);
        // The shine effect is created inactive and only switched on partway through the glow step.
        execInfo.shineEfc = new SpSkillEffect<GameObject>(execInfo.atkBall.G_TransChrBase.gameObject, SpSkillEffectPrefabType.Other, "ShineLine");

        StartSP(SP_STARTMODE.MODE1VSALL);
        execInfo.atkStatus.SetCharaPat(DISPPAT.WAIT);
        execInfo.atkBall.ChgChrIdleOFF();
        execInfo.atkBall.BackFireStop();
        // オフセットの回転角はリセットしておく
        execInfo.atkBall.SetOffsetRotZ(0f);

        execInfo.atkStatus.HideLifeGaugeIfMyClientEnemy();
        // Hides the gauge of every character that passes isTargetChr; the attacker's gauge was
        // hidden just above.
        Instance.RingStatus.ChrList.ForEach(delegate (ChrStatus _chrStatus)
        {
            if (! _chrStatus.isTargetChr())
            {
                return;
            }
            _chrStatus.HideLifeGaugeIfMyClientEnemy();
        });

        // The damage step's comment describes this filter as living characters other than the
        // attacker, so the attacker is appended to turn off its effects and icons too.
        List<int> target = G_Ring.ChrList
            .Where(_chrStatus => _chrStatus.isTargetChr())
            .Select(_chrStatus => _chrStatus.chrid)
            .ToList();
        target.Add(execInfo.atkId);
        _DispSpChrEffectDefaultChrId(false, target.ToArray());
        target.ForEach(_id =>
        {
            _DispSpMultiIcon(_id, false);
            DispSpIconOnOff(_id, false);
        });
    }

    /// <summary>
    /// Hides the attacker's body and starts a 1s glow. Shine lines appear 0.3s in, and the step
    /// finishes 0.2s after the glow ends.
    /// </summary>
    private IEnumerator _Dasvidanya_Glow(DasvidanyaInfo execInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        execInfo.atkBall.SetBodyDispOFF();
        SoundManagerUI.Instance.PlaySE(SeId.SE_26);
        // The glow's coroutine handle is kept so the 0.3s wait runs alongside the glow instead of
        // adding to it.
        Coroutine co = execInfo.glowEfc.script.Glow(1f);

        yield return this.WaitForFixedSeconds(0.3f);


        execInfo.shineEfc.SetActive(true);

        // Waits for the rest of the glow; with a 1s glow this is about 0.7s more.
        yield return co;

        SoundManagerUI.Instance.PlaySE(SeId.SE_123);
        yield return this.WaitForFixedSeconds(0.2f);

    }

    /// <summary>
    /// 爆発させる
    /// </summary>
    private IEnumerator _Dasvidanya_Explode(DasvidanyaInfo execInfo)
    {
        // The explosion is centred on the attacker's position.
        execInfo.skillEfc.localPosition = execInfo.AtkPos;
        execInfo.skillEfc.SetActive(true);
        Coroutine explodeCo = execInfo.skillEfc.script.Explode();

        // The endless bound effect started here is ended by SetBoundFinish at the end of the
        // damage step.
        G_BoundEffect.SetBoundEndless(15);
        _StartSkillOnomatopoeia(execInfo.atkId, 30f, 50f, false, 1f, 1f);
        SoundManagerUI.Instance.PlaySE(SeId.SE_28);
        yield return this.WaitForFixedSeconds(0.4f);

        // Iterations = (int)(ExplosionWaitTime * 1.5 / 0.2), one sound per 0.2s. Example: a wait
        // time of 2 gives 15 iterations (3s), with onomatopoeia at i = 0, 4, 8, 12. A wait time of
        // 1 gives 7.5, truncated to 7.
        for (int i = 0; i < (int)(execInfo.skillEfc.script.ExplosionWaitTime * 1.5f / 0.2f); i++)
        {
            SoundManagerUI.Instance.PlaySE(SeId.SE_28);
            if (i % 4 == 0)
            {
                // Picks a random point within 250 units of the origin for the extra onomatopoeia.
                Vector2 pos = UnityEngine.Random.insideUnitCircle * 250;
                _StartSkillOnomatopoeiaPosAssign(pos, 0f, 0f, 1f, 1f);
            }

            yield return this.WaitForFixedSeconds(0.2f);
        }

        // Waits only for whatever part of the explosion is still running after the sound loop.
        yield return explodeCo;
    }

    /// <summary>
    /// 消えゆくエフェクト達
    /// </summary>
    private IEnumerator _Dasvidanya_WearOff(DasvidanyaInfo execInfo)
    {
        // PartiCleが一定時間ごとにStopしなくなる問題を回避する．
        ParticleSystem particle = execInfo.shineEfc.obj.GetComponentInChildren<ParticleSystem>();
        // Stop followed by Clear also removes particles already emitted, so none remain visible
        // after the object is deactivated.
        if (particle != null)
        {
            particle.Stop();
            particle.Clear();
        }

        execInfo.shineEfc.SetActive(false);
        execInfo.glowEfc.SetActive(false);
        // Undoes SetBodyDispOFF from the glow step before the wear-off plays.
        execInfo.atkBall.SetBodyDispON();

        yield return execInfo.skillEfc.script.WearOff();

        execInfo.skillEfc.SetActive(false);
    }

    /// <summary>
    /// 全体に対してダメージ与える
    /// </summary>
    private void _Dasvidanya_DamageAll(DasvidanyaInfo execInfo)
    {
        SoundManagerUI.Instance.PlaySE(SeId.SE_28);

        // For each target: damage pose, hit effect and gauge. Damage starts from GetSkillDmage, is
        // adjusted by ACTUAL_SP_UpdateDamageWithAddStatus, then shown and added to totalDamage.
        Instance.RingStatus.ChrList.ForEach(delegate (ChrStatus _chrStatus)
        {
            // 攻撃者除く生きてる連中
            if (! _chrStatus.isTargetChr())
            {
                return;
            }
            _chrStatus.SetCharaPat(DISPPAT.DMAGE);
            _SetSkillHitEffect(execInfo.atkId, _chrStatus.chrid, (Vector2)_chrStatus.nowpos, 0.25f, false, false, execInfo.atkStatus);
            _chrStatus.ShowLifeGaugeIfMyClientEnemy();

            // Both casts truncate toward zero, so fractional damage is dropped before and after
            // the adjustment.
            int uniformDamage = (int)Instance.GetSkillDmage(_chrStatus.chrid);
            int damage = (int)ACTUAL_SP_UpdateDamageWithAddStatus(_chrStatus.chrid, execInfo.atkId, uniformDamage);
            SetHitDmagePos(_chrStatus.chrid, execInfo.atkId, damage);
            // totalDamage counts only damage to others; the self-damage below is not added.
            execInfo.totalDamage += damage;
        });

        // 自分に対するエフェクト設定
        execInfo.atkStatus.SetCharaPat(DISPPAT.DMAGE);
        HitEffectManager.Instance.SetHitEffectPos(HitEffectManager.HIT_TYPE_STS.HITEFFECT_SP,
                                                  execInfo.AtkPos.x, execInfo.AtkPos.y, 0.25f);
        execInfo.atkStatus.ShowLifeGaugeIfMyClientEnemy();

        // 体力＝自分にダメージを皆殺し以上のダメージ与えて，
        // Knockedout扱いにすることで撃破されるようにする
        int selfUniformDamage = execInfo.atkStatus.battleCharacterData.hp;

        // For PVE computer characters, armor and defence are added on top of hp. Example: hp 500,
        // armor 30, defence 20 gives 550 before adjustment.
        if (execInfo.atkStatus.isPVEComChara)
        {
            selfUniformDamage += execInfo.atkStatus.getArmor();
            selfUniformDamage += execInfo.atkStatus.getDefence();
        }

        
        // Self-damage goes through UpdateDamageWithAddStatus with the true flag, not the
        // ACTUAL_SP_ variant used for targets.
        var damageToSelf = UpdateDamageWithAddStatus(execInfo.atkId, execInfo.atkId, selfUniformDamage, true);
        SetHitDmagePos(execInfo.atkId, execInfo.atkId, (int)damageToSelf);
        // Ends the bound effect started in the explosion step.
        G_BoundEffect.SetBoundFinish();
    }

    /// <summary>
    /// KnockedOutさせる
    /// </summary>
    private void _Dasvidanya_KnockedOut(DasvidanyaInfo execInfo)
    {
        // PVE computer characters are not set knocked out here; for them only the enlarged
        // self-damage from the damage step applies.
        if (!execInfo.atkStatus.isPVEComChara)
        { 
            execInfo.atkStatus.SetKnockedOut();
        }
    }

    private void _Dasvidanya_CleanUp(DasvidanyaInfo execInfo)
    {
        // Only living targets, and the attacker if alive and not knocked out, are collected.
        // Effects and icons come back on for exactly those ids; defeated characters stay hidden.
        execInfo.CleanExecutionInfo();

        List<int> target = new List<int>();

        //飛ばされたキャラを戻 
        Instance.RingStatus.ChrList.ForEach
        (
            delegate(ChrStatus _chrStatus)
            {
                if(! _chrStatus.isTargetChr())
                {
                    return;
                }

                // Defeated targets are skipped, so they keep the pose and hidden icons they
                // already have.
                if(_chrStatus.isEnemyAlive)
                {
                    _chrStatus.chrBall.SetOffsetRotZ(0);
                    _chrStatus.SetCharaPat(DISPPAT.WAIT);
                    _chrStatus.chrBall.ChgChrIdleON();
                    _chrStatus.ShowLifeGaugeIfMyClientEnemy();
                    target.Add(_chrStatus.chrid);
                }
            }
        );

        //スキル発動したキャラも戻す
        if (execInfo.atkStatus.isEnemyAlive && !execInfo.atkStatus.IsKnockedOut)
        {
            execInfo.atkStatus.SetCharaPat(DISPPAT.WAIT);
            execInfo.atkBall.SetOffsetRotZ(0);
            execInfo.atkStatus.ShowLifeGaugeIfMyClientEnemy();
            execInfo.atkBall.ChgChrIdleON();
            target.Add(execInfo.atkId);
        }

        _DispSpChrEffectDefaultChrId(true, target.ToArray());
        target.ForEach(_id =>
        {
            _DispSpMultiIcon(_id, true);
            DispSpIconOnOff(_id, true);
        });
    }

    public void PhaseSandWallStart()
    {
        _PhaseSP_SandWall_Start();
    }

    /// <summary>
    /// SANDWALL
    /// </summary>
    private void _PhaseSP_SandWall_Start()
    {
        var execInfo = new SandWallInfo();
        _SandWall_Preparation(execInfo);

        SetPhaseSts(PHASE_STS.SKLEXECWAIT);
        StartCoroutine(_PhaseSP_SandWall(execInfo));
    }

    /// <summary>
    /// Order: one fixed update, reserve bullets, wind-up, fire, follow bullets until all finish,
    /// crowd reaction with totalDamage, cleanup, TURNEND.
    /// </summary>
    private IEnumerator _PhaseSP_SandWall(SandWallInfo execInfo)
    {
        yield return new WaitForFixedUpdate();

        yield return StartCoroutine(_SandWall_PrepareBullet(execInfo));

        yield return StartCoroutine(_SandWall_PreliminaryMove(execInfo));

        _SandWall_ShootSandWall(execInfo);

        yield return StartCoroutine(_SandWall_CheckBullet(execInfo));

        yield return StartCoroutine(spMobAnaStart(execInfo.totalDamage));

        _SandWall_CleanUp(execInfo);
        SetPhaseSts(PHASE_STS.TURNEND);
    }

    private void _SandWall_Preparation(SandWallInfo execInfo)
    {
        execInfo.Initialize(G_SklUseID);
        // Wall effect 0 keeps full scale and the rest are halved, matching the halved hit radius
        // of side bullets in the bullet check. A count of zero creates none.
        for (int i = 0; i < execInfo.NumberOfBullet; ++i)
        {
            var sandWallEfc = new SpSkillEffect<SandWall>(BulletManager.Instance.gameObject);
            if (i != 0)
            {
                sandWallEfc.localScale = Vector3.one * 0.5f;
            }

            execInfo.skillEfcs.Add(sandWallEfc);
        }

        execInfo.sandBomb = new SpSkillEffect<SandBomb>(execInfo.atkBall.G_TransChrBase.gameObject, SpSkillEffectPrefabType.Other, "SandBomb");
        // The sand-bomb pool is activated now, before any hit needs it; the sand bomb itself waits
        // until firing.
        execInfo.sandBombPool = new SpSkillEffect<SimpleObjectPool>(BulletManager.Instance.gameObject, SpSkillEffectPrefabType.Other, "SandBombPool");
        execInfo.sandBombPool.SetActive(true);

        StartSP(SP_STARTMODE.MODE1VSALL);
        execInfo.atkStatus.SetCharaPat(DISPPAT.WAIT);
        // オフセットの回転角はリセットしておく
        execInfo.atkBall.SetOffsetRotZ(0f);

        execInfo.atkStatus.HideLifeGaugeIfMyClientEnemy();
        // Only the attacker's effects are hidden; targets keep theirs, unlike the 1-vs-all
        // explosion skill.
        _DispSpChrEffectDefaultChrId(false, new int[] { execInfo.atkId });
    }

    /// <summary>
    /// Collects NumberOfBullet free bullet ids. A found id costs no frame. When none is free (-1),
    /// one bullet is created and the search retries after one fixed update.
    /// </summary>
    private IEnumerator _SandWall_PrepareBullet(SandWallInfo execInfo)
    {
        int curCreatedBullet = 0;
        while (execInfo.NumberOfBullet > curCreatedBullet)
        {
            int id;
            if ((id = BulletManager.SerchFreeBullet(BulletManager.BULLETTYPE.COMBOSHARE, this.G_SklUseID)) != -1)
            {
                execInfo.bulletIds.Add(id);
                ++curCreatedBullet;
            }
            else
            {
                BulletManager.CreateBullet(BulletManager.BULLETTYPE.COMBOSHARE);
                yield return new WaitForFixedUpdate();
            }
        }
    }

    /// <summary>
    /// 入力後に発動までの待ち時間
    /// </summary>
    private IEnumerator _SandWall_PreliminaryMove(SandWallInfo execInfo)
    {
        // Wind-up: the attacker eases back by sizeH against the arrow over 0.3s, then returns
        // linearly over 0.1s. Example: arrow (0,1), sizeH 40, start (0,0) moves to (0,-40) and
        // back.
        Vector2 mainDir = this.ArrowVector.normalized;
        // The start position is captured once, so the return ends exactly where the wind-up began.
        Vector3 curPos = execInfo.AtkPos;
        yield return StartCoroutine(Fade.FloatFade(_t =>
            {
                Vector3 tmp = NikuEase.Lerp(curPos, curPos - (Vector3)mainDir * execInfo.atkStatus.sizeH, _t, NikuEase.EASING.QuadOut);
                execInfo.atkStatus.nowpos = tmp;
            },
            0.3f)
        );

        yield return StartCoroutine(Fade.FloatFade(_t =>
            {
                Vector3 tmp = NikuEase.Lerp(curPos - (Vector3)mainDir * execInfo.atkStatus.sizeH, curPos, _t, NikuEase.EASING.Linear);
                execInfo.atkStatus.nowpos = tmp;
            },
            0.1f)
        );
    }

    /// <summary>
    /// 弾を飛ばす
    /// </summary>
    private void _SandWall_ShootSandWall(SandWallInfo execInfo)
    {
        Vector2 mainDir = this.ArrowVector.normalized;

        // Local to the attacker's base transform: placed 2.55 × sizeH along the arrow and scaled
        // 2.55 times.
        execInfo.sandBomb.localPosition = (Vector3)(mainDir * execInfo.atkStatus.sizeH * 2.55f);
        execInfo.sandBomb.localScale = Vector3.one * 2.55f;
        execInfo.sandBomb.SetActive(true);
        execInfo.sandBomb.script.Explode();// 砂煙くらいセットしとくか
        
        SoundManagerUI.Instance.PlaySE(SeId.SE_122);
        _StartSkillOnomatopoeia(execInfo.atkId, 30f, 50f, false, 1f, 1f);

        // Bullet 0 flies along the arrow; the others alternate sides at growing angles. i=1: t=1,
        // sign -1; i=2: t=1, +1; i=3: t=2, -1. With AngleBetweenShot 15 this gives 0, -15, +15,
        // -30, +30 degrees.
        for (int i = 0; i < execInfo.NumberOfBullet; i++)
        {
            // The initial Vector2.one is replaced in both branches.
            Vector3 dir = Vector2.one;
            int bulletId = execInfo.bulletIds[i];
            if (i == 0)
            {
                dir = mainDir;
            }
            else
            {
                int t = (i - 1) / 2 + 1; // 表す回転角の番号
                dir = mainDir.GetRotated(t * execInfo.AngleBetweenShot * ((i % 2 == 0) ? 1 : -1));
            }
            BulletManager.SetBulletPos(bulletId, execInfo.AtkPos);
            // Each bullet travels from the attacker to a point 1000 units along its direction.
            BulletManager.SetAnimeMovePos(bulletId, execInfo.AtkPos, execInfo.AtkPos + (Vector3)dir * 1000, 10, Bullet.DIRTYPE.NONE);
            BulletManager.SetBulletRot(bulletId, dir.GetAngleZ(), Bullet.DIRTYPE.NONE);

            // The wall effect is turned to the bullet's z angle, so the visual matches the flight
            // direction.
            execInfo.skillEfcs[i].localRotation = Quaternion.AngleAxis(dir.GetAngleZ(), Vector3.forward);
            execInfo.skillEfcs[i].SetActive(true);
            execInfo.skillEfcs[i].script.Grow();
        }
    }

    /// <summary>
    /// 弾をひとつずつやる
    /// </summary>
    private IEnumerator _SandWall_CheckBullet(SandWallInfo execInfo)
    {
        // Each fixed update, every bullet still animating has its wall moved onto it and is
        // hit-checked. The loop exits on execInfo.FinishedBullet, which this method does not
        // assign.
        while (execInfo.FinishedBullet < execInfo.NumberOfBullet)
        {
            for (int i = 0; i < execInfo.NumberOfBullet; ++i)
            {
                // A bullet whose movement has ended gets no more hit checks or effect updates.
                if (BulletManager.ChkAnmEnd(execInfo.bulletIds[i]))
                {
                    continue;
                }

                // bulletのpositionに追従させる
                execInfo.skillEfcs[i].localPosition = (Vector3)BulletManager.GetBulletPos(execInfo.bulletIds[i]);

                bool isMain = (i == 0);
                // The main bullet uses the full BulletRadius; side bullets use half.
                _SandWall_HitCheck(execInfo, 
                                   i,
                                   (execInfo.BulletRadius) * (isMain ? 1.0f : 0.5f));
            }
            yield return new WaitForFixedUpdate();
        }
    }

    /// <summary>
    /// Circle test per target: out of range clears any hit record; in range and already recorded is
    /// skipped; otherwise damage and a record. Afterwards the bullet stops if it is near the arena
    /// border.
    /// </summary>
    private void _SandWall_HitCheck(SandWallInfo execInfo, int bulletIndex, float bulletRadius)
    {
        int bulletId = execInfo.bulletIds[bulletIndex];
        Vector2 aspos = BulletManager.GetBulletPos(bulletId);

        G_Ring.ChrList.ForEach(delegate (ChrStatus chkStatus)
        {
            if (! isTargetChr(chkStatus.chrid))
            {
                return;
            }

            Vector2 ChkHitChrPos = chkStatus.nowpos2;
            float ChkHitChrSize = chkStatus.sizeH;
            float x = (chkStatus.nowpos.x - aspos.x);
            float y = (chkStatus.nowpos.y - aspos.y);
            double KYO = System.Math.Sqrt(x * x + y * y);
            // Example: bulletRadius 30 and sizeH 40 give a hit when the centres are at most 70
            // apart.
            if (KYO > bulletRadius + ChkHitChrSize)
            {
                // Clearing the record when apart means a target that leaves and re-enters the
                // circle is hit again.
                HitManager.clrHit(bulletId, chkStatus.chrid);
                return;
            }

            if (HitManager.chkHit(bulletId, chkStatus.chrid))
            {
                return;
            }

            // ダメージ処理
            bool ChkBuffFlg = ChkHitWeakBullet(chkStatus.chrid, execInfo.atkId, aspos, (int)bulletRadius, true);
            int  uniformDamage = GetSkillDamageWeakCheck(chkStatus.chrid, ChkBuffFlg);
            int damage  = (int)ACTUAL_SP_UpdateDamageWithAddStatus(chkStatus.chrid, execInfo.atkId, uniformDamage);

            /*
             * ノックバック処理
             */
            chkStatus.chrBall.SetKnockBack();

            _SetSkillHitEffect(execInfo.atkId, chkStatus.chrid, ChkHitChrPos, 0.25f, false, ChkBuffFlg, execInfo.atkStatus, 0.7f, 0.7f, false);

            execInfo.SandExplosion(ChkHitChrPos);

            // Recorded so the following fixed updates skip this bullet and target while they still
            // overlap.
            HitManager.setHit(bulletId, chkStatus.chrid, ChkHitChrPos);

            // とりあえずここで処理
            SetHitDmagePos(chkStatus.chrid, execInfo.atkId, damage);
            execInfo.totalDamage += damage;
            SoundManagerUI.Instance.PlaySE(SeId.SE_130);
        });

        // Distance to the nearest border, with x in -300..300 and y in -260..440. Example: bullet
        // at (250,0) gives 550, 50, 440, 260, so 50.
        float distanceToNearestBound = Mathf.Min( new float[]
            { aspos.x - (-300f),
              300f - aspos.x,
              440f - aspos.y,
              aspos.y - (-260f) });

        // 枠にぶち当たった
        float distToUseExplodeEff = PB_1ST_JUMP_HEIGHT;
        // Within PB_1ST_JUMP_HEIGHT of a border, the bullet stops, its wall scatters and a sand
        // explosion plays there.
        if (distanceToNearestBound < distToUseExplodeEff)
        {
            BulletManager.StopBullet(bulletId);
            execInfo.skillEfcs[bulletIndex].script.Scatter();
            execInfo.SandExplosion(aspos);
            SoundManagerUI.Instance.PlaySE(SeId.SE_130);
        }
    }

    /// <summary>
    /// Only the attacker is reset; knocked-back targets are not touched here.
    /// </summary>
    private void _SandWall_CleanUp(SandWallInfo execInfo)
    {
        execInfo.CleanExecutionInfo();

        // 自身の設定処理
        execInfo.atkStatus.SetCharaPat(DISPPAT.WAIT);
        execInfo.atkBall.SetOffsetRotZ(0);

        _DispSpChrEffectDefaultChrId(true, new int[] { execInfo.atkId });

        execInfo.atkStatus.ShowLifeGaugeIfMyClientEnemy();
        execInfo.atkBall.ChgChrIdleON();
    }

    public void PhaseNozeFreezingStart()
    {
        _PhaseNozeFreezingStart();
    }

    /// <summary>
    /// 氷凍ノズの矢印の表示範囲を設定する
    /// </summary>
    public void NozeFreezingCloseSkillArrow(bool _firstFlag)
    {
        _InputAreaScale(_firstFlag, 45f, 2f);
    }

    /// <summary>
    /// The character whose phase it is becomes the skill user. Skill direction comes from the
    /// stored drag start and end points, with power fixed at 1.
    /// </summary>
    private void _PhaseNozeFreezingStart()
    {
        //全角回転クリア
        G_ChrBall[G_Ring.G_PhaseID].SetOffsetRotZ(0);
        SetCharaPat(G_Ring.G_PhaseID, DISPPAT.WAIT);

        // Set before StartSP and before the coroutine, since later helpers read G_SklUseID.
        G_SklUseID = G_Ring.G_PhaseID;
        StartSP(SP_STARTMODE.MODE1VSALL);

        Vector2 tmpEdPos = new Vector2(G_VectED.x, G_VectED.y);
        Vector2 tmpStPos = new Vector2(G_VectST.x, G_VectST.y);
        // When start and end coincide, start moves 1 down so the angle is defined. Example: both
        // (10,20) makes start (10,19).
        if ((tmpStPos.x - tmpEdPos.x == 0) &&
            (tmpStPos.y - tmpEdPos.y == 0))
        {
            tmpStPos = new Vector2(tmpStPos.x, tmpStPos.y - 1);
        }

        G_Ring.ChrList[G_Ring.G_PhaseID].setSklDir(
            NikuMath.GetPoint2Ang(tmpEdPos, tmpStPos));
        G_Ring.ChrList[G_Ring.G_PhaseID].setSklPow(1);

        SetPhaseSts(PHASE_STS.SKLEXECWAIT);
        StartCoroutine(NozeFreezing());
    }

    /// <summary>
    /// 発動前の揺れ処理
    /// </summary>
    private IEnumerator _NozeFreezingReadyMove(int _id)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        G_ChrBall[_id].ChgChrIdleOFF();
        // The gauge is hidden only when ChkMyClientEnemy is true for this id.
        if (ChkMyClientEnemy(_id) == true)
        {
            G_ChrLife[_id].SetGuageDispOFF();
        }
        Vector3 _nowpos = G_Ring.ChrList[_id].nowpos;
        float ReadyMoveTime = 0.3f; //移動時間
        float GulTime = 0f;
        bool _gulflg = false;
        bool _side_flg = false;
        while (ReadyMoveTime > 0)
        {
            if (_gulflg == true)
            {
                if (_side_flg == true)
                {
                    G_Ring.ChrList[_id].setNowPos(
                        new Vector3(_nowpos.x + 8f,
                                     _nowpos.y,
                                     _nowpos.z),
                        false);
                }
                else
                {
                    G_Ring.ChrList[_id].setNowPos(
                      new Vector3(_nowpos.x - 8f,
                                   _nowpos.y,
                                   _nowpos.z),
                      false);
                }
                _side_flg = !_side_flg;
                _gulflg = false;
            }
            else
            {
                GulTime += Time.fixedDeltaTime; //時間加算
                if (GulTime >= 0.01f)
                {
                    _gulflg = true;
                    GulTime = 0;
                }
            }
            ReadyMoveTime -= Time.fixedDeltaTime;
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }
        G_Ring.ChrList[_id].setNowPos(_nowpos);
    }

    /// <summary>
    /// 戻りの上移動設定
    /// </summary>
    private IEnumerator _NozeFreezingUpMove(int _id)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        ChrStatus _mysts = G_Ring.ChrList[G_SklUseID];
        double _angle = _mysts.getSklDir();
        Vector3 _stpos1 = G_Ring.ChrList[_id].nowpos;
        // The end point comes only from range and angle, not from the character's start position.
        Vector3 _edpos1 = NikuMath.GetAng2Vect(AS_SHOT_RANGE, _angle);

        Coroutine cr = StartCoroutine(Fade.FloatFade(_t =>
        {
            G_ChrBall[_id].SetOffsetRotZ(Fade.Lerp(0, 1080, _t, Easing.Linear));
            G_Ring.ChrList[_id].setNowPos(Fade.Lerp(_stpos1, _edpos1, _t, Easing.QuadInOut));
        }, 0.5f));

        StartCoroutine(G_ChrBall[_id].ShadowScaleOut(0.15f));

        yield return cr;
    }

    /// <summary>
    /// 戻りの下移動設定
    /// </summary>
    private IEnumerator _NozeFreezingDownMove(int _id, Vector3 _resetpos, GameObject objFreeze)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        Vector3 _stpos1 = new Vector2(0, 1000);
        Vector3 _edpos1 = new Vector2(0, 0);
        G_ChrBall[_id].SetOffsetPos(_stpos1);
        yield return YieldInstructionCache.WaitForFixedUpdate;

        G_Ring.ChrList[_id].setNowPos(_resetpos);
        G_ChrBall[_id].SetOffsetMove(_stpos1, _edpos1, 2f);

        Coroutine cr = StartCoroutine(Fade.FloatFade(_t =>
        {
            G_ChrBall[_id].SetOffsetRotZ(Fade.Lerp(0, 180, _t, Easing.Linear));
            Vector3 _pos = Fade.Lerp(_stpos1, _edpos1, _t, Easing.Linear);
            objFreeze.transform.localPosition = _pos;
        }, 0.5f));

        StartCoroutine(G_ChrBall[_id].ShadowScaleIn(0.1f));
        yield return cr;
        // Polls each fixed update until the ball is ready; hit stop and the bound effect start
        // only after that.
        while (G_ChrBall[_id].GetConf() != ChrBall.CONF_STS.CONF_READY)
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        HitStop.Instance.SetHitStop(_id, NIKU_ENUMS.HITTYPE.SKILL, true);
        G_BoundEffect.SetBoundEx(40, 0.2f);
    }

    /// <summary>
    /// ダメージ算出
    /// </summary>
    private int _NozeFreezingUpdateDamage(List<int> _id_list, List<GameObject> listObjFreezeEffect)
    {
        int SKLDMG_WORK = 0;
        ChrStatus _mysts = G_Ring.ChrList[G_SklUseID];
        bool _snd_flg = false;

        int effIndex = 0;
        foreach (int _id in _id_list)
        {
            // 弱点チェック
            bool _buff_flg = ChkHitWeak(_id, G_Ring.G_PhaseID, -1);

            int uniformDamage = GetSkillDamageWeakCheck(_id, _buff_flg);

            int _skl_dmg = (int)ACTUAL_SP_UpdateDamageWithAddStatus(_id, G_SklUseID, uniformDamage);

            SKLDMG_WORK += _skl_dmg;
            SetCharaPat(_id, DISPPAT.DMAGE);

            _SetSkillHitEffect(G_SklUseID, _id, G_Ring.ChrList[_id].nowpos, 0.25f, false, _buff_flg, _mysts);

            // とりあえずここで処理
            SetHitDmagePos(_id, -1, _skl_dmg);

            // The hit sound plays once, for the first target only.
            if (_snd_flg == false)
            {
                SoundManagerUI.Instance.PlaySE(SeId.SE_29);
                _snd_flg = true;
            }

            // Blind解除
            if (ChkMyClientEnemy(_id) == true)
            {
                this.G_ChrLife[_id].SetGuageDispON();
            }

            ChrStatus _targetStatus = G_Ring.ChrList[_id];
            GameObject objEff = listObjFreezeEffect[effIndex];
            objEff.SetActive(true);
            GameObject IceEff = objEff.transform.FindChild("IceRopeEff").gameObject;

            // Turning the child off then on re-enables it from scratch for a living, present
            // target; for any other target it stays off.
            if (_targetStatus.chkAliveChara() && !_targetStatus.chkDeadChara() && !_targetStatus.chkLeaveChara())
            {
                IceEff.SetActive(false);
                IceEff.SetActive(true);
            }
            else
            {
                IceEff.SetActive(false);
            }

            effIndex++;
        }

        return SKLDMG_WORK;
    }

    /// <summary>
    /// カーリング，通常は被弾者を+1した値がG_SklHitIDに入る
    /// </summary>
    public void PhaseSP_CoralCrash()
    {
        StartCoroutine(_PhaseSP_CoralCrash());
    }

    /// <summary>
    /// Waits 0.5s, then runs setup, receiver fall, jump, cut-in, head-butt, damage, crowd reaction
    /// with allDamage, return jump, exit and TURNEND. No SKLEXECWAIT status is set here.
    /// </summary>
    private IEnumerator _PhaseSP_CoralCrash()
    {
        yield return this.WaitForFixedSeconds(0.5f);

        CoralCrashInfo sklInfo = new CoralCrashInfo(G_SklUseID, G_SklHitID);

        CoralCrashSetUp(sklInfo);

        yield return StartCoroutine(CoralCrashRcvFallSide(sklInfo));

        yield return StartCoroutine(CoralCrashPostJump(sklInfo));

        yield return StartCoroutine(StartToEndCutinCo());

        yield return StartCoroutine(CoralCrashJumpHeadButt(sklInfo));

        // Damage is applied after the head-butt and before allDamage is handed to the crowd
        // reaction.
        CoralCrashDamage(sklInfo);


        yield return StartCoroutine(spMobAnaStart(sklInfo.allDamage));

        yield return StartCoroutine(CoralCrashReturnJump(sklInfo));

        yield return StartCoroutine(CoralCrashExit(sklInfo));

        SetPhaseSts(PHASE_STS.TURNEND);
    }
}
