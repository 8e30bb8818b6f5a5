/*
 * Runs the battle sequences for several special skills on SeqBattle: a per-bullet hit check with
 * its cleanup, a rush-and-throw skill, a kick skill, and the start of a staged multi-step skill.
 * Each public entry builds an info object that holds the skill's state (ids, positions,
 * accumulated damage) and starts a coroutine that chains the steps with yield return, so every
 * step finishes before the next begins. Most steps hide or lower character effects first and
 * restore them in a final cleanup or exit method. The rush, kick and staged flows end by passing
 * the total damage to spMobAnaStart and then setting the phase status to TURNEND.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using NORVIRIX;

public partial class SeqBattle : UIBase
{
    /// <summary>
    /// Checks one bullet against every target character: characters outside the bullet's reach have
    /// their hit record cleared, new contacts take damage once, get effects and a shock, and add to
    /// totalDamage. The bulletIndex is an enumeration position in BulletIdSet, so an index past its
    /// end makes ElementAt throw.
    /// </summary>
    void _LongestThunderArrow_HitCheck(LongestThunderArrowInfo execInfo, int bulletIndex, float bulletRadius, float rot, int _hitNum = 5)
    {
        var bulletId = execInfo.BulletIdSet.ElementAt(bulletIndex);
        var hitPos = BulletManager.GetBulletPos(bulletId);

        G_Ring.ChrList.ForEach((ChrStatus chkStatus) =>
        {
            if (!chkStatus.isTargetChr())
            {
                return;
            }

            var targetPos = chkStatus.nowpos2;
            var targetSize = chkStatus.sizeH;

            var dis = Vector2.Distance(chkStatus.nowpos, hitPos);
            // Reach is the sum of both radii, measured from nowpos, while effects use nowpos2. For
            // example, with bulletRadius 30 and sizeH 40, a target at distance 70 is hit and one
            // at 71 is not.
            if (dis > (bulletRadius + targetSize))
            {
                // Clearing the record lets the same bullet hit this target again once it leaves
                // and re-enters the reach.
                HitManager.clrHit(bulletId, chkStatus.chrid);
                return;
            }

            // A recorded hit means this bullet already damaged this target during the current
            // overlap, so each contact deals damage only once.
            if (HitManager.chkHit(bulletId, chkStatus.chrid))
            {
                return;
            }

            // The radius is truncated for the weak-point test, so 12.7 is passed as 12.
            var isWeakPoint = ChkHitWeakBullet(chkStatus.chrid, execInfo.atkId, hitPos, (int)bulletRadius);
            var skillDamageWeakCheck = GetSkillDamageWeakCheck(chkStatus.chrid, isWeakPoint);
            var dmg = ACTUAL_SP_UpdateDamageWithAddStatus(chkStatus.chrid, execInfo.atkId, skillDamageWeakCheck, _hitNum);

            chkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
            var spfPos = _GetNearestWeakHitPos(chkStatus.chrid, hitPos, execInfo.Radius, false);
            _SetSkillObjectHitEffect(execInfo.atkId, chkStatus.chrid, targetPos, 0.25f, true, isWeakPoint, rot, spfPos);

            HitManager.setHit(bulletId, chkStatus.chrid, targetPos);
            SetHitDmagePos(chkStatus.chrid, execInfo.atkId, (int)dmg, false);

            // Each hit's damage is truncated before it is added, and the sum later feeds the
            // skill's total.
            execInfo.totalDamage += (int)dmg;
            SoundManagerUI.Instance.PlaySE(SeId.SE_21);
            StartCoroutine(_LongestThunderArrow_PlayShock(execInfo, chkStatus));
        });
    }

    /// <summary>
    /// shockIds keeps a single shock per target: a hit that lands while the target is still shocked
    /// returns at once. Removing the id afterwards lets a later hit shock again.
    /// </summary>
    IEnumerator _LongestThunderArrow_PlayShock(LongestThunderArrowInfo execInfo, ChrStatus _target)
    {
        if (execInfo.shockIds.Contains(_target.chrid))
        {
            yield break;
        }
        execInfo.shockIds.Add(_target.chrid);

        yield return _target.chrBall.SetCommonElectricStatus(0.5f);

        _target.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);

        execInfo.shockIds.Remove(_target.chrid);
    }

    /// <summary>
    /// Effects come back with the parameters saved in execInfo. Only living targets are reset to
    /// WAIT and idle, and the attacker's rotation offset goes back to 0.
    /// </summary>
    void _LongestThunderArrow_CleanUp(LongestThunderArrowInfo execInfo)
    {
        // エフェクトをクリーンする
        execInfo.CleanExecutionInfo();

        execInfo.atkStatus.ToggleAllEffects(true, execInfo.atkParam);
        var list = G_Ring.ChrList.FindAll(_cs => _cs.isTargetChr()&&_cs.isEnemyAlive);
        list.ForEach(_cs => {
            _cs.ToggleAllEffects(true, execInfo.rcvParam);
            _cs.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
            _cs.chrBall.ChgChrIdleON();
        });

        execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
        execInfo.atkBall.SetOffsetRotZ(0f);
    }

    public void PhaseSP_PowerfulNoseStart()
    {
        StartCoroutine(PowerfulNoseMain());
    }

    /// <summary>
    /// If the rush touches nobody, the exit runs at once and the cutin, throw and damage steps are
    /// skipped. Otherwise the steps run in order, and the damage collected in spInfo.totalDamage is
    /// passed to spMobAnaStart.
    /// </summary>
    IEnumerator PowerfulNoseMain()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        var spInfo = new PowerfulNoseInfo(G_SklUseID);
        PowerfulNoseSetup(spInfo);
        yield return StartCoroutine(PowerfulNoseTargetMove(spInfo));
        //対象がひとりもいなかったら、ここで終わり
        if(spInfo.touchCharaCount == 0)
        {
            PowerfulNoseExit(spInfo);
            yield break;
        }
        yield return StartCoroutine(StartToEndCutinCo(null, null, null));
        yield return StartCoroutine(PowerfulNoseThrowAir(spInfo));
        yield return StartCoroutine(__StartPowerfulNoseLogic(spInfo)); // 落下とダメージ (SeqBattle.PowerfulNoseLogicAndRopeWorkTowerBridge.cs)
        yield return this.WaitForFixedSeconds(1f);
        yield return StartCoroutine(spMobAnaStart(spInfo.totalDamage));
        PowerfulNoseExit(spInfo);
    }

    void PowerfulNoseSetup(PowerfulNoseInfo _spInfo)
    {
        // Begins a one-versus-all special, then hides the attacker's jump effect and turns off its
        // gauge, idling and fire effects before the rush.
        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VSALL, false);
        SetPhaseSts(PHASE_STS.SKLEXECWAIT);
        _DispSpChrEffectJump(false, new int[] { _spInfo.atkId });

        PowerfulNoseEffectChange(false, _spInfo.atkId);
        //自分自身を移動させるための設定
        _spInfo.atkStatus.setMoveDir((float)NikuMath.GetPoint2Ang(G_VectED, G_VectST));
        _spInfo.atkStatus.setMoveSpd(RingCashManager.GetCharaBaseSpd(_spInfo.atkId));
        _spInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.ATACK);
        _spInfo.atkBall.SetOffsetRotZ((float)_spInfo.atkStatus.getMoveDir() + 90f);
    }
    //処理終了（ここから先、処理の巻き戻し用）
    void PowerfulNoseExit(PowerfulNoseInfo _spInfo)
    {
        //自分自身を表示させる
        _DispSpChrEffectJump(true, new int[] { _spInfo.atkId });

        //アニメ系を戻す
        _spInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
        _spInfo.atkBall.ClearOffsetRotZ();
        PowerfulNoseEffectChange(true, _spInfo.atkId);
        // Every touched character is shown again, but only living ones get their pattern, rotation
        // and effects restored. The same method also serves as the early exit, so it must not
        // depend on the throw having run.
        foreach(var id in _spInfo.moveParam.touchChrIdSet)
        {
            // ChrList is indexed by chrid here and elsewhere in this flow, so list positions are
            // treated as character ids.
            var chrStatus = G_Ring.ChrList[id];
            {
                _DispSpChrEffectJump(true, new int[] { id });
                if (isChrAlive(id))
                {
                    chrStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
                    chrStatus.chrBall.ClearOffsetRotZ();
                    PowerfulNoseEffectChange(true, id);
                }
            }
        }
        SetPhaseSts(PHASE_STS.TURNEND);
    }

    /// <summary>
    /// The single flag switches all four of the character's gauge and effect displays together:
    /// false hides them during the skill and true restores them.
    /// </summary>
    void PowerfulNoseEffectChange(bool _b, int _id)
    {
        var chrStatus = G_Ring.ChrList[_id];
        var chrBall = G_ChrBall[_id];
        chrStatus.ControlLifeGaugeIfMyClientEnemy(_b);
        chrBall.ControlCharacterIdling(_b);
        chrBall.DispBackFire(_b);
        chrBall._DispBossFire(_b);
    }

    /// <summary>
    /// 突進中の処理
    /// </summary>
    IEnumerator PowerfulNoseTargetMove(PowerfulNoseInfo _spInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        //突進する人の設定
        _spInfo.moveParam.ExecInfo = _spInfo;
        _spInfo.moveParam.MovingChrStatus = _spInfo.atkStatus;
        _spInfo.moveParam.IsReturnFirstHitTarget = false;
        _spInfo.moveParam.isAffectedByKizunaExObject = false;
        _spInfo.moveParam.IsTargetLockON = true;
        _spInfo.moveParam.IsTreatAsNormalAttack = true;
        _spInfo.moveParam.IsAffectedByStopAbility = false;
        _spInfo.moveParam.IsAffectedByExObject = false;
        _spInfo.moveParam.IsDamagedByPunishmentX = false;
        _spInfo.moveParam.IsAffectedBySlowdownExObject = false;
        _spInfo.moveParam.IsAffectedByDamageExObject = false;
        _spInfo.moveParam.isAffectedByBoundExObject = false;  
        _spInfo.moveParam.isAffectedByStopExObject = false;   
        _spInfo.moveParam.isAffectedByWarpExObject = false;   
        _spInfo.moveParam.isAffectedByDirectionalFloorExObject = false;
        _spInfo.moveParam.isAffectedByPlayerDamageExObject = false;
        _spInfo.moveParam.IsDamagedByRope = false;
        //_SPMovement実行
        yield return StartCoroutine(_SPMovement(_spInfo.moveParam));
        //移動終わった後片付け
        _spInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
        // Idle is switched off so the attacker stays still through the throw that follows.
        _spInfo.atkBall.ChgChrIdleOFF();
        _spInfo.atkBall.ClearOffsetRotZ();
    }

    IEnumerator PowerfulNoseThrowAir(PowerfulNoseInfo _spInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        var throwChrList = new List<ChrStatus>();
        // The candidate list is copied from the touched ids so the loop can remove characters
        // without changing moveParam.
        _spInfo.moveParam.touchChrIdSet.ForEach(chrid => { throwChrList.Add(G_Ring.ChrList[chrid]); });
        var coList = new List<Coroutine>();
        //一人ずつ空に昇らせる
        int ii = 0;
        // The loop runs touchCharaCount times and removes one character each pass. Throws run one
        // after another, while each roof-hit runs alongside the later throws and is awaited at the
        // end.
        while (ii < _spInfo.touchCharaCount)
        {
            //現在地に近い相手を
            var throwChr = PowerfulNoseThrowAir_SearchNearChara(_spInfo.atkPos, throwChrList);
            //投げる
            yield return StartCoroutine(PowerfulNoseThrowAir_ThrowTarget(_spInfo, throwChr));
            //一方でそいつが落ちてるか監視しておく
            coList.Add(StartCoroutine(PowerfulNoseThrowAir_RoofHit(_spInfo, throwChr)));
            throwChrList.Remove(throwChr);
            ++ii;
        }
        yield return this.WaitForCoroutineGroup(coList);
    }

    /// <summary>
    /// Pairs each character's id with its distance from _atkPos, sorts the pairs, and returns the
    /// character whose id comes first. An empty list makes chkIdList[0] throw, so the caller only
    /// asks while candidates remain.
    /// </summary>
    ChrStatus PowerfulNoseThrowAir_SearchNearChara(Vector2 _atkPos, List<ChrStatus> _chrList)
    {
        var chkIdList = new List<NikuValueSort>();
        foreach (var chkCharaStatus in _chrList)
        {
            {
                var len = Vector2.Distance(_atkPos, chkCharaStatus.nowpos);
                chkIdList.Add(new NikuValueSort(chkCharaStatus.chrid, len));
            }
        }
        chkIdList.Sort();
        return _chrList.Find(chrStatus => chrStatus.chrid == chkIdList[0].BallID);
    }

    IEnumerator PowerfulNoseThrowAir_ThrowTarget(PowerfulNoseInfo _spInfo, ChrStatus _spTargetChara)
    {
        //敵の体勢が崩れてふっとんでる少しの間✋
        yield return this.WaitForFixedSeconds(0.3f);
        //ハイジャンプしながら敵の腹に着地したいので
        //跳ねる高さと着地時のX補正値を決定する
        Vector2 JumpHeight = Vector2.up * 200f;
        // The landing point sits to the left of the target by both sizes added together, so the
        // bodies touch. For example, atkSize 50 and sizeH 40 land the attacker 90 units left of
        // the target.
        float standLength = _spInfo.atkSize + _spTargetChara.sizeH;
        Vector3 startPos = _spInfo.atkPos;
        Vector3 endPos = _spTargetChara.nowpos + Vector3.left * standLength;
        //地面に接するまでの一連の動きが0.2秒
        yield return StartCoroutine(Fade.FloatFade((_t) =>
        {
            _spInfo.atkStatus.setNowPos(NikuEase.Lerp(startPos, endPos, _t, NikuEase.EASING.Linear));
            // The position moves linearly, while the jump arc lives only in the display offset,
            // which waves toward 200 units up over the 0.2 seconds.
            _spInfo.atkBall.SetOffsetPos(NikuEase.LerpWave(Vector2.zero, JumpHeight, _t,
            NikuEase.EASINGWAVE.QuadOutInWave, 1f, 0f));
        }, 0.2f));
        //ふっとばされてる感を自然に演出するためにアニメを
        //ハメージにしちゃえ☆
        _spTargetChara.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
        _spTargetChara.chrLife.DispDamageAnime(false);
        _spTargetChara.chrBall.StopCursor();
        // The target's jump effect and gauge are hidden here because it is about to fly off
        // screen.
        _DispSpChrEffectJump(false, new int[] { _spTargetChara.chrid });
        PowerfulNoseEffectChange(false, _spTargetChara.chrid);
        //ふっとばしてるすごさを再現するために0.2秒保留を入れます
        yield return this.WaitForFixedSeconds(0.2f);
        //ハメージが落ち着いたところで頭上へとふっとばす
        Vector2 PushHeight = Vector2.down * 16;
        // The base position is captured once, so the small downward press of 16 units is added to
        // a fixed point rather than building up each frame.
        Vector3 TargetPos = _spTargetChara.nowpos;
        yield return StartCoroutine(Fade.FloatFade((_t) =>
        {
            _spInfo.atkBall.SetOffsetRotZ(NikuEase.LerpWave(0f, KUMO_ROT_MOVERT2Z, _t,
            NikuEase.EASINGWAVE.QuadOutInWave, 1f, 0f));
            _spTargetChara.setNowPos(TargetPos + NikuEase.LerpWave(Vector2.zero, PushHeight, _t,
            NikuEase.EASINGWAVE.QuadOutInWave, 1f, 0f));
        }, 0.2f));
    }

    /// <summary>
    /// Launches one target upward: its shadow shrinks in parallel while it spins two full turns and
    /// its offset rises 1000 units in 0.2 seconds. Then the roof-hit sound and bound effect play,
    /// and a 0.3 second pause follows.
    /// </summary>
    IEnumerator PowerfulNoseThrowAir_RoofHit(PowerfulNoseInfo _spInfo, ChrStatus _spTargetChara)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        //ターゲットは高く舞い上がる
        Vector2 ThrowHeight = Vector2.up * 1000f;
        Vector3 TargetPos = _spTargetChara.nowpos;
        //空でくるくる回りながら急速落下する段階になると着地まで影が発動しなくなるので
        //消しちゃう☆
        StartCoroutine(_spTargetChara.chrBall.ShadowScaleOut(0.2f, 0f, 0f, 0f, Easing.Linear));
        yield return StartCoroutine(Fade.FloatFade((_t) =>
        {
            _spTargetChara.chrBall.SetOffsetRotZ(NikuEase.Lerp(0f, 720f, _t));
            _spTargetChara.chrBall.SetOffsetPos(NikuEase.Lerp(Vector2.zero, ThrowHeight, _t));
        }, 0.2f));
        //屋根にぶつかります
        SoundManagerUI.Instance.PlaySE(SeId.SE_29);
        G_BoundEffect.SetBoundEx(50, 0.15f, false, 8, false);
        yield return this.WaitForFixedSeconds(0.3f);
    }

    public void PhaseSPSekoiKeri()
    {
        var execInfo = new SekoiKeriInfo();

        // The info object must be initialised with the use and hit ids before the phase status and
        // the one-versus-one start are set.
        execInfo.Initialize(G_SklUseID, G_SklHitID);
        SetPhaseSts(PHASE_STS.SKLEXECWAIT);
        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VS1, true);

        StartCoroutine(_PhaseSPSekoiKeri(execInfo));
    }

    IEnumerator _PhaseSPSekoiKeri(SekoiKeriInfo execInfo)
    {
        // The steps run in a fixed order: preparation, approach, Iwao, cutin, kick and stagger,
        // with short pauses between them. After these come damage, the mob animation, the jump
        // back and the finish.
        yield return SekoiKeri_Preparation(execInfo);
        yield return SekoiKeri_Approach(execInfo);
        yield return this.WaitForFixedSeconds(0.2f);
        yield return SekoiKeri_Iwao(execInfo);
        yield return this.WaitForFixedSeconds(0.2f);
        yield return StartToEndCutinCo(null, null, null);
        yield return this.WaitForFixedSeconds(0.2f);
        yield return SekoiKeri_Kick(execInfo);
        yield return this.WaitForFixedSeconds(0.3f);
        yield return SekoiKeri_Stagger(execInfo);
        // Calling it with 0 and 0 produces the total sent to spMobAnaStart. The damage from the
        // kick step is shown separately through its own SetHitDmagePos.
        execInfo.totalDamage = (int)ACTUAL_SP_UpdateDamageWithAddStatus(execInfo.rcvId, execInfo.atkId, 0, 0);
        SetHitDmagePos(execInfo.rcvId, execInfo.atkId, 0, false);
        yield return spMobAnaStart(execInfo.totalDamage);
        RingCamera.ZoomOUT(0.25f);
        // The attacker jumps back to its starting position, and Finish waits until the ball
        // reports it is ready before running.
        execInfo.atkBall.SetCommonJumpTurnTo(execInfo.atkInitialPos, 250f, 2.5f, 0f, 1);
        yield return execInfo.atkBall.WaitForConfReady();
        SekoiKeri_Finish(execInfo);
        SetPhaseSts(PHASE_STS.TURNEND);
    }

    IEnumerator SekoiKeri_Preparation(SekoiKeriInfo execInfo)
    {
        yield return YieldInstructionCache.WaitForEndOfFrame;
        // The weak-point result and skill damage are computed once here and reused by the kick
        // step.
        execInfo.isWeakPoint = ChkHitWeak(execInfo.rcvId, execInfo.atkId, -1, false, false, true);
        execInfo.skillDmg = GetSkillDamageWeakCheck(execInfo.rcvId, execInfo.isWeakPoint);

        // フルエフェクトカット！
        execInfo.atkStatus.ToggleAllEffects(false, null);
        execInfo.rcvStatus.ToggleAllEffects(false, null);

        // ソートフラグ下しておけばこの後にどう弄っても大丈夫！
        SortFlag = false;
        yield return YieldInstructionCache.WaitForEndOfFrame;

        // 優先度を設定（相手は奥、自分は手前！）
        execInfo.atkBall.SetPriority(execInfo.BackChrPriority);
        execInfo.rcvBall.SetPriority(execInfo.FrontChrPriority);
        execInfo.Iwao.script.RenderQueue = execInfo.IwaoPriority;
    }

    IEnumerator SekoiKeri_Approach(SekoiKeriInfo execInfo)
    {
        // どっち方向に行くかの修正値
        int modifier = (execInfo.atkPos.x >= execInfo.rcvPos.x) ? 1 : -1;

        // ジリジリ近づく用
        Vector2 atkStartPos = execInfo.atkPos;
        // The attacker first slides to a point rcvSize away from the receiver on its own side,
        // then swings that offset through 90 degrees, with the sign set by modifier, keeping the
        // same distance from rcvPos.
        Vector2 atkRelativePos = Vector2.right * modifier * execInfo.rcvSize;
        Vector2 atkRotationStartPos = (Vector2)execInfo.rcvPos + atkRelativePos;

        yield return Fade.FloatFade((_t) =>
        {
            Vector2 atkLinearPos = NikuEase.Lerp(atkStartPos, atkRotationStartPos, _t, NikuEase.EASING.Linear);
            execInfo.atkStatus.setNowPos(atkLinearPos);
        }, 0.15f);

        // ちょっとタメ
        yield return this.WaitForFixedSeconds(0.1f);

        // ぐるっと！
        yield return Fade.FloatFade((_t) =>
        {
            float angle = NikuEase.Lerp(0, 90, _t, NikuEase.EASING.QuadOut) * modifier;
            Vector2 atkLinearPos = (Vector2)execInfo.rcvPos + atkRelativePos.GetRotated(angle);
            execInfo.atkStatus.setNowPos(atkLinearPos);
        }, 0.25f);
    }

    IEnumerator SekoiKeri_Iwao(SekoiKeriInfo execInfo)
    {
        // どっち方向からかの修正値
        Vector2 IwaoStartPos = new Vector2(-600 * execInfo.directionModifier, execInfo.rcvPos.y);
        Vector2 IwaoRelativePos = Vector2.left * execInfo.directionModifier * (execInfo.rcvSize + execInfo.atkSize * 1.2f);

        // 出現位置と反転の設定
        execInfo.Iwao.localPosition = (IwaoStartPos);
        // The x scale sign mirrors the sprite to face the receiver.
        execInfo.Iwao.localScale = new Vector3(execInfo.directionModifier * 1, 1) * execInfo.defaultIwaoScale;
        execInfo.Iwao.SetActive(true);

        RingCamera.ZoomINCHR(execInfo.rcvId, execInfo.atkId, 0.25f);

        // にゅるっと
        yield return Fade.FloatFade((_t) =>
        {
            Vector2 IwaoNowPos = NikuEase.Lerp(IwaoStartPos, execInfo.rcvStatus.nowpos2 + IwaoRelativePos, _t, NikuEase.EASING.Linear);
            execInfo.Iwao.localPosition = (IwaoNowPos);

            float offset = NikuEase.LerpWave(0, 150, _t, NikuEase.EASINGWAVE.QuadOutInWave, 1f, 0f);
            execInfo.Iwao.script.SetOffsetPos(Vector2.up * offset);
        }, 0.3f);

        // わいわいも準備！
        execInfo.Waiwai.script.Init();
        execInfo.Waiwai.SetActive(true);

        // ちょっと待つ
        yield return this.WaitForFixedSeconds(0.2f);

        // この間にさりげなくワイワイを起動
        StartCoroutine(execInfo.Waiwai.script.PlayWaiWai());
        execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
        execInfo.rcvBall.ChgChrIdleOFF();

        // 指を３回左右に揺らす
        for (int i = 0; i < 3; ++i)
        {
            // 毎回左右を反転させる
            int mod = (i % 2 == 0) ? 1 : -1;

            // 現在地を更新
            execInfo.Iwao.localPosition = execInfo.rcvStatus.nowpos2 + IwaoRelativePos * mod;
            execInfo.Iwao.localScale = new Vector3(execInfo.directionModifier * mod * 1, 1) * execInfo.defaultIwaoScale;
            execInfo.Waiwai.localScale = new Vector3(execInfo.directionModifier * mod * 1, 1);

            // ツンツンするの
            SoundManagerUI.Instance.PlaySE(SeId.SE_108);
            execInfo.Iwao.script.PlayTickleAnimation(1);

            // - ツンツンのモーションを再生
            // - 相手も指からの抵抗でちょっと引き攣る

            yield return Fade.FloatFade((_t) =>
            {
                float angle = NikuEase.Lerp(0, KUMO_ROT_MOVERT2Z, _t, NikuEase.EASING.QuadOut) * execInfo.directionModifier * mod;
                execInfo.Iwao.localRotation = Quaternion.Euler(Vector3.forward * angle);
            }, 0.2f);

            yield return StartCoroutine(Fade.FloatFade((_t) =>
            {
                float vibe = NikuEase.LerpWave(-5, 5, _t, NikuEase.EASINGWAVE.LinearWave, 7, 0.25f);
                execInfo.rcvBall.SetOffsetPos(Vector2.right * vibe);
            }, 0.8f));
        }

        // 揺らし終わったら戻る
        execInfo.Waiwai.script.StopWaiWai();

        // The rotation is reset before the exit, so the last tilt does not carry into the return
        // slide.
        execInfo.Iwao.localRotation = Quaternion.Euler(Vector3.zero);

        // すみやかに戻る
        yield return Fade.FloatFade((_t) =>
        {
            Vector2 IwaoNowPos = NikuEase.Lerp(execInfo.rcvStatus.nowpos2 + IwaoRelativePos, IwaoStartPos, _t, NikuEase.EASING.Linear);
            execInfo.Iwao.localPosition = (IwaoNowPos);

            float offset = NikuEase.LerpWave(0, 150, _t, NikuEase.EASINGWAVE.QuadOutInWave, 1f, 0f);
            execInfo.Iwao.script.SetOffsetPos(Vector2.up * offset);
        }, 0.3f);
    }

    IEnumerator SekoiKeri_Kick(SekoiKeriInfo execInfo)
    {
        // The damage animation is hidden so that the total shown later is the only damage display.
        execInfo.rcvLife.HideDamageAnime();

        // ズームしてターゲット確定
        yield return RingCamera.Instance.zoomInFreeCoroutine(execInfo.atkPos.x, execInfo.atkPos.y + execInfo.atkSize, 0.25f, true, 3f / execInfo.atkStatus.chrScale);

        // ちょっと待つ
        yield return this.WaitForFixedSeconds(0.1f);

        // 星エフェクト
        execInfo.StarEffect.SetActive(true);
        SoundManagerUI.Instance.PlaySE(SeId.SE_159);

        // ちょっと粘る
        yield return this.WaitForFixedSeconds(0.9f);

        execInfo.StarEffect.SetActive(false);

        // ズームを戻す
        yield return RingCamera.Instance.shiftInChrCoroutine(execInfo.atkId, execInfo.atkId, 0.25f, 2f / execInfo.atkStatus.chrScale);

        // ちょっと待つ
        yield return this.WaitForFixedSeconds(0.3f);

        Vector2 atkStartPos = execInfo.atkPos;
        Vector2 atkEndPos = atkStartPos + Vector2.up * execInfo.atkSize;

        // 蹴り上げの効果音
        SoundManagerUI.Instance.PlaySE(SeId.SE_29);

        // 蹴り上げるために上空へ！
        StartCoroutine(Fade.FloatFade((_t) =>
        {
            Vector2 atkKickPos = NikuEase.LerpWave(atkStartPos, atkEndPos, _t, NikuEase.EASINGWAVE.QuadOutInWave, 0.9f, 0f);
            execInfo.atkStatus.setNowPos(atkKickPos);
            execInfo.atkBall.SetPos(atkKickPos);
        }, 0.2f));

        // ちょっと間を置く
        yield return this.WaitForFixedSeconds(0.1f);

        // バウンド当たり（発射！）
        SoundManagerUI.Instance.PlaySE(SeId.SE_154);
        G_BoundEffect.SetBoundEx(40, 1.0f, false, 15, false);

        // 突っ込み蹴りのオノマトペ
        _StartSkillOnomatopoeia(execInfo.rcvId, 30, 50);

        // ヒットストップ
        HitStop.Instance.SetHitStop(execInfo.atkId, NIKU_ENUMS.HITTYPE.SKILL, true, 0f);

        // 弱点エフェクト
        _SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, (Vector2)execInfo.rcvPos + Vector2.down * execInfo.rcvSize, 0.01f, false, execInfo.isWeakPoint, execInfo.rcvStatus);

        // Damage is calculated here but shown only after the spin, at the end of this method.
        int damage = (int)BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, execInfo.skillDmg, 20);

        // 蹴り入れるりゅ！
        yield return Fade.FloatFade((_t) =>
        {
            float count = NikuEase.Lerp(0, 1, _t, NikuEase.EASING.QuadOut);
            // The eased count drives a lift up to half of rcvSize and back.
            float lift = NikuEase.LerpWave(0, execInfo.rcvSize / 2, count, NikuEase.EASINGWAVE.LinearWave, 1f, 0f);
            execInfo.rcvBall.SetOffsetPos(Vector2.up * lift);
        }, 0.2f);

        // ちょっと待つ
        yield return this.WaitForFixedSeconds(GOUKARIN_FIRE_FEATHER_WAIT_TIME);

        // くるっと！
        Vector2 pivotPos = execInfo.rcvStatus.nowpos2 + Vector2.down * execInfo.rcvSize;
        Vector2 relativePos = Vector2.up * execInfo.rcvSize;
        yield return Fade.FloatFade((_t) =>
        {
            float angle = NikuEase.Lerp(0, 90, _t, NikuEase.EASING.QuadIn);
            execInfo.rcvBall.SetOffsetRotZ(angle);

            Vector2 effectPos = pivotPos + relativePos.GetRotated(angle);
            execInfo.rcvBall.SetPos(effectPos);
            execInfo.rcvStatus.setNowPos(effectPos);
        }, 0.3f);

        SetHitDmagePos(execInfo.rcvId, execInfo.atkId, damage, false);
    }

    IEnumerator SekoiKeri_Stagger(SekoiKeriInfo execInfo)
    {
        // ボヨンボヨンする回数
        int loopCount = 2;
        for (int i = 0; i < loopCount; ++i)
        {
            // 打ち付けて、
            yield return Fade.FloatFade((_t) =>
            {
                float count = NikuEase.Lerp(0, 1, _t, NikuEase.EASING.QuadOut);
                float wave = NikuEase.LerpWave(-5, 5, count, NikuEase.EASING.QuadOut, NikuEase.EASING.QuadOut,
                    2f,
                    (1f - Mathf.Sqrt(0.5f)) / 2f);
                execInfo.rcvBall.SetOffsetPos(Vector2.down * wave);
            }, 0.3f);

            // ちょっと粘って、
            if (i < loopCount - 1)
            {
                yield return this.WaitForFixedSeconds(0.4f);
            }
        }
    }

    void SekoiKeri_Finish(SekoiKeriInfo execInfo)
    {
        // ソートフラグON!!!
        SortFlag = true;

        // クリーンアップ
        execInfo.ClearEffects();
        // Attacker effects are restored with saved parameters, and the receiver is restored only
        // if it is still alive.
        execInfo.atkStatus.ToggleAllEffects(true, execInfo.AtkEffectsParam);

        if (execInfo.rcvStatus.isEnemyAlive)
        {
            execInfo.rcvStatus.ToggleAllEffects(true, null);
            execInfo.rcvBall.ClrOffsetPos();
            execInfo.rcvBall.ClearOffsetRotZ();
        }
    }

    public void PhaseBloodOathArmyFormationStart()
    {
        _PhaseSP_BloodOathArmyFormation_Start();
    }

    void _PhaseSP_BloodOathArmyFormation_Start()
    {
        var execInfo = new BloodOathArmyFormationInfo();

        // Preparation fills execInfo before the phase status changes and the coroutine starts.
        _BloodOathArmyFormation_Preparation(execInfo);
        SetPhaseSts(PHASE_STS.SKLEXECWAIT);

        StartCoroutine(_PhaseSP_BloodOathArmyFormation(execInfo));
    }

    IEnumerator _PhaseSP_BloodOathArmyFormation(BloodOathArmyFormationInfo execInfo)
    {
        // Four steps run in sequence, and the total damage they collect is passed to spMobAnaStart
        // before cleanup and TURNEND.
        yield return new WaitForFixedUpdate(); // 同期

        yield return _BloodOathArmyFormation_GetInPosition(execInfo);
        yield return _BloodOathArmyFormation_ShowLetter(execInfo);
        yield return _BloodOathArmyFormation_SlamLetter(execInfo);
        yield return _BloodOathArmyFormation_FadeLetter(execInfo);

        yield return StartCoroutine(spMobAnaStart(execInfo.totalDamage));
        _BloodOathArmyFormation_CleanUp(execInfo);

        SetPhaseSts(PHASE_STS.TURNEND);
    }
}
