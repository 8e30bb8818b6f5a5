/*
 * Runs two scripted battle skill sequences as coroutines on the battle class, passing all shared
 * state through one info object per skill. In the first sequence four characters drop onto the
 * ring and the receivers are shaken and heavily damaged, along with any other targeted character.
 * Everyone then jumps back into place and has idle display restored. In the second sequence a
 * setup step creates effects and bails out at the first missing one, and the main coroutine runs
 * the phases one after another. Damage is accumulated in the info object's total, and an exit step
 * always destroys the effects, restores the characters and ends the turn.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using NORVIRIX;
using static NIKU_ENUMS;
using Niku.Models.Data;

public partial class SeqBattle : UIBase
{
    #region スキル：筋肉革命➩ベアキング
    /// <summary>
    /// Drops all four balls from an offset of 1000 units straight up back to their resting offset
    /// over 0.4s, with shadows scaling in over 0.25s. The white-out and the crack effect are
    /// switched on just before the fall ends.
    /// </summary>
    System.Collections.IEnumerator _MuscleKingdom_FallIn(MuscleKingdomInfo execInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        Vector2 FallHeight = Vector2.up * 1000.0f; 
        Vector2 FinalPos = Vector2.zero;

        // The offsets are set before the fall coroutine starts, so the characters begin at the
        // fall height instead of showing at rest for a frame.
        execInfo.atkMainBall.SetOffsetPos(FallHeight);
        execInfo.rcvMainBall.SetOffsetPos(FallHeight);
        execInfo.atkSubBall.SetOffsetPos(FallHeight);
        execInfo.rcvSubBall.SetOffsetPos(FallHeight);

        StartCoroutine(execInfo.atkMainBall.ShadowScaleIn(0.25f, 0.0f, 0.0f, 0.0f,Easing.Linear));
        StartCoroutine(execInfo.rcvMainBall.ShadowScaleIn(0.25f, 0.0f, 0.0f, 0.0f,Easing.Linear));
        StartCoroutine(execInfo.atkSubBall.ShadowScaleIn(0.25f, 0.0f, 0.0f, 0.0f, Easing.Linear));
        StartCoroutine(execInfo.rcvSubBall.ShadowScaleIn(0.25f, 0.0f, 0.0f, 0.0f, Easing.Linear));

        // The handle is kept so the method can wait on it at the end. The offset is a linear lerp:
        // at t = 0.5 each ball sits at (0, 500).
        var fallCo
            = StartCoroutine(NORVIRIX.Fade.FloatFade((t) =>
            {
                var tFallPos = NikuEase.Lerp(FallHeight, FinalPos, t, NikuEase.EASING.Linear);
                execInfo.atkMainBall.SetOffsetPos(tFallPos);
                execInfo.rcvMainBall.SetOffsetPos(tFallPos);
                execInfo.atkSubBall.SetOffsetPos(tFallPos);
                execInfo.rcvSubBall.SetOffsetPos(tFallPos);
            }, 0.4f));
        // This is 0.02s before the 0.4s fall completes, so the white-out covers the moment of
        // landing.
        yield return this.WaitForFixedSeconds(0.38f);
        execInfo.whiteOutEff.script.alpha = 1.0f;
        execInfo.whiteOutEff.SetActive(true);

        // 演出:リング(のみ)を崩壊
        execInfo.ringCrackEff.SetActive(true);
        // The particle systems are stopped and cleared right after activation so no leftover
        // particles show; the smash step calls Play on them.
        execInfo.ringCrackEff.script.ForEach((_ps) =>
        {
            _ps.Stop(); _ps.Clear();
        });

        yield return fallCo;
    }

    /// <summary>
    /// Fades out the white-out, then shakes both receivers for 0.5s while each attacker stays
    /// attached to its receiver. Heavy damage is applied to the receivers and to every other
    /// targeted ring character, and the total is accumulated in execInfo.totalDamage. After a hold
    /// it flashes white, removes the crack, and runs the finish step inline.
    /// </summary>
    System.Collections.IEnumerator _MuscleKingdom_SmashRing(MuscleKingdomInfo execInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // ホワイトアウトを開始
        execInfo.whiteOutEff.script.ChangeAlpha(0.0f, 0.3f);

        // The resting positions are saved so the completion callback can snap everyone back
        // exactly, whatever position the wave ends on.
        var rcvMainPosSave = execInfo.rcvMainPos;
        var rcvSubPosSave = execInfo.rcvSubPos;
        // ノックバック動作
        var rcvMainPos = SimpleTuple.Create(execInfo.rcvMainPos + Vector3.up * 3.0f, execInfo.rcvMainPos + Vector3.down * 3.0f);
        // The two tuples run in opposite directions: main goes from 3 up to 3 down, and sub from 3
        // down to 3 up, so the receivers shake against each other.
        var rcvSubPos = SimpleTuple.Create(execInfo.rcvSubPos + Vector3.down * 3.0f, execInfo.rcvSubPos + Vector3.up * 3.0f);

        // 位置合わせ
        this.DoActionAfterCoroutine(StartCoroutine(NORVIRIX.Fade.FloatFade((t) =>
        {
            var rMpos = NikuEase.LerpWave(rcvMainPos.Item1, rcvMainPos.Item2, t, NikuEase.EASINGWAVE.LinearWave,5.25f,0.25f);
            var rSpos = NikuEase.LerpWave(rcvSubPos.Item1, rcvSubPos.Item2, t, NikuEase.EASINGWAVE.LinearWave, 5.25f, 0.25f);
            execInfo.rcvMainStatus.nowpos = rMpos;
            // The main attacker is placed sizeH along the up vector turned by KMO_TURN_ROT from
            // the receiver. The sub attacker is placed to the left of its receiver by the
            // receiver's sizeH.
            execInfo.atkMainStatus.nowpos = rMpos + Vector3.up.GetZRotated(KMO_TURN_ROT) * execInfo.atkMainStatus.sizeH;
            execInfo.rcvSubStatus.nowpos = rSpos;
            execInfo.atkSubStatus.nowpos = rSpos + Vector3.left * execInfo.rcvSubStatus.sizeH;
        },0.5f)), () =>{
            execInfo.rcvMainStatus.nowpos = rcvMainPosSave;
            execInfo.atkMainStatus.nowpos = rcvMainPosSave + Vector3.up.GetZRotated(KMO_TURN_ROT) * execInfo.atkMainStatus.sizeH;
            execInfo.rcvSubStatus.nowpos = rcvSubPosSave;
            execInfo.atkSubStatus.nowpos = rcvSubPosSave + Vector3.left * execInfo.rcvSubStatus.sizeH; 
        });

        // The shake keeps running in the background, so the cracks and damage below land 0.1s into
        // it.
        yield return this.WaitForFixedSeconds(0.1f);

        // リングに亀裂が入る(ターゲット側)
        execInfo.ringCrackEff.script.ForEach((_ps) =>
        {
            _ps.Play();
        });
        // ターゲットに大ダメージ
        var dmgMain = ACTUAL_SP_UpdateDamageWithAddStatus(execInfo.rcvMainId, execInfo.skillUseId, execInfo.oneHitDamageMain, -1, HIT_COUNT_TYPE.LAST);
        var dmgSub = ACTUAL_SP_UpdateDamageWithAddStatus(execInfo.rcvSubId, execInfo.skillUseId, execInfo.oneHitDamageSub, -1, HIT_COUNT_TYPE.LAST);

        SetHitDmagePos(execInfo.rcvMainId, execInfo.skillUseId, (int)dmgMain);
        execInfo.totalDamage += (int)dmgMain;
        SetHitDmagePos(execInfo.rcvSubId, execInfo.skillUseId, (int)dmgSub);
        execInfo.totalDamage += (int)dmgSub;

        G_BoundEffect.SetBoundEx(100, 0.5f);
        // 大ダメージ
        _SetSkillHitEffect(execInfo.skillUseId, execInfo.rcvMainId, execInfo.rcvMainPos, 0.5f, false, execInfo.isHitWeak, execInfo.skillUseStatus);
        _SetSkillHitEffect(execInfo.skillUseId, execInfo.rcvSubId, execInfo.rcvSubPos, 0.5f, false, execInfo.isHitWeak, execInfo.skillUseStatus);

        _StartSkillOnomatopoeiaPosAssign(NIKU.RING_CENTER_POS3);
        
        // リングの亀裂
        GimicManager.Instance.SetGimicPrefab(0,85,GimicManager.GIMIC_OBJ_ID.CRACK,PB_1ST_JUMP_HEIGHT);
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_28);
        // 他の人へのダメージ
        G_Ring.ChrList.ForEach((_cs)=>{
            if(_cs.chrid == execInfo.rcvMainId || _cs.chrid == execInfo.rcvSubId)return;
            if (!_cs.isTargetChr())return;	// ターゲットでもない人は打たれない
            int dmgpre = (int)SeqBattle.Instance.GetSkillDmage(_cs.chrid);
            var dmg = ACTUAL_SP_UpdateDamageWithAddStatus(_cs.chrid,execInfo.skillUseId,dmgpre,3,HIT_COUNT_TYPE.LAST);
            SetHitDmagePos(_cs.chrid,execInfo.skillUseId,(int)dmg);
            execInfo.totalDamage += (int)dmg;
            _SetSkillHitEffect(execInfo.skillUseId,_cs.chrid,_cs.nowpos,0.5f,false,execInfo.isHitWeak,execInfo.skillUseStatus);
            _cs.chrBall.SetKnockBack();
        });

        // 待ち時間
        yield return this.WaitForFixedSeconds(1.6f);
        
        // The screen goes back to full white in 0.1s, so the crack effect can be deactivated while
        // it is hidden, and then fades out over 0.3s.
        execInfo.whiteOutEff.script.ChangeAlpha(1.0f, 0.1f);
        yield return this.WaitForFixedSeconds(0.1f);

        execInfo.ringCrackEff.SetActive(false);

        yield return YieldInstructionCache.WaitForFixedUpdate;
        
        execInfo.whiteOutEff.script.ChangeAlpha(0.0f, 0.3f);
        
        // Finish runs inside this coroutine, so the smash step only completes after every jump has
        // settled plus 0.2s.
        yield return _MuscleKingdom_Finish(execInfo);

        yield return this.WaitForFixedSeconds(0.2f);
    }

    /// <summary>
    /// Turns off the shine effects, resets head and body angles and colours, and jumps each
    /// attacker to its start position offset by its own sizeH. The main attacker lands to the right
    /// and the sub attacker to the left. Receivers jump back to their saved positions only if still
    /// alive, and only their wait coroutines join the group. The method finishes when every
    /// collected WaitForConfReady has completed.
    /// </summary>
    System.Collections.IEnumerator _MuscleKingdom_Finish(MuscleKingdomInfo execInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        
        List<Coroutine> coList = new List<Coroutine>();
        execInfo.mainShineEff.SetActive(false);
        execInfo.atkMainBall.SetHeadOnlyAngle(0.0f);
        execInfo.atkMainBall.SetBodyOnlyAngle(0.0f);
        execInfo.atkMainBall.ClearCharacterColor();// 色を戻す
        execInfo.atkMainBall.SetCommonJumpTurnTo(execInfo.atkMainPos + Vector3.right*execInfo.atkMainStatus.sizeH, 100.0f, 3.0f, 0.0f, 1);
        coList.Add(StartCoroutine(execInfo.atkMainBall.WaitForConfReady()));

        execInfo.subShineEff.SetActive(false);
        execInfo.atkSubBall.SetHeadOnlyAngle(0.0f);
        execInfo.atkSubBall.SetBodyOnlyAngle(0.0f);
        execInfo.atkSubBall.ClearCharacterColor();// 色を戻す
        execInfo.atkSubBall.SetCommonJumpTurnTo(execInfo.atkSubPos + Vector3.left*execInfo.atkSubStatus.sizeH, 100.0f, 3.0f, 0.0f, -1);
        coList.Add(StartCoroutine(execInfo.atkSubBall.WaitForConfReady()));

        execInfo.rcvMainBall.SetHeadOnlyAngle(0.0f);
        execInfo.rcvMainBall.SetBodyOnlyAngle(0.0f);
        if (execInfo.rcvMainStatus.isEnemyAlive)
        {
            execInfo.rcvMainBall.SetCommonJumpTurnTo(execInfo.rcvMainPos, execInfo.rcvMainStatus.sizeH, 3.0f, KMO_TURN_ROT, 0);
            coList.Add(StartCoroutine(execInfo.rcvMainBall.WaitForConfReady()));
        }

        execInfo.rcvSubBall.SetHeadOnlyAngle(0.0f);
        execInfo.rcvSubBall.SetBodyOnlyAngle(0.0f);
        if (execInfo.rcvSubStatus.isEnemyAlive)
        {
            execInfo.rcvSubBall.SetCommonJumpTurnTo(execInfo.rcvSubPos, execInfo.rcvSubStatus.sizeH, 3.0f,90.0f, 0);
            coList.Add(StartCoroutine(execInfo.rcvSubBall.WaitForConfReady()));
        }

        yield return this.WaitForCoroutineGroup(coList);
    }

    /// <summary>
    /// Clears the execution info first. Living receivers and all attackers are then set to the wait
    /// pose with zero Z rotation, idle on and life gauge shown, and their ids are collected. All
    /// characters get angles reset and fire effects shown. Special character effects are re-enabled
    /// only for the collected ids, so dead receivers stay excluded.
    /// </summary>
    void _MuscleKingdom_CleanUp(MuscleKingdomInfo execInfo)
    {

        execInfo.CleanExecutionInfo();
        
        List<int> allId = new List<int>();
        execInfo.ApplyToRcv((chrStatus) =>{
            if (chrStatus.isEnemyAlive)
            {
                chrStatus.chrBall.SetOffsetRotZ(0.0f);
                chrStatus.SetCharaPat(DISPPAT.WAIT);
                chrStatus.chrBall.ChgChrIdleON();
                chrStatus.ShowLifeGaugeIfMyClientEnemy();
                allId.Add(chrStatus.chrid);
            }
        });
        execInfo.ApplyToAtk((chrStatus) =>{
            chrStatus.SetCharaPat(DISPPAT.WAIT);
            chrStatus.chrBall.SetOffsetRotZ(0.0f);
            chrStatus.ShowLifeGaugeIfMyClientEnemy();
            chrStatus.chrBall.ChgChrIdleON();
            allId.Add(chrStatus.chrid);
            //キャラクター表示パレット戻し
            chrStatus.chrBall.ClearCharacterColor();
        });

        execInfo.ApplyToAll((chrStatus)=>{
            chrStatus.chrBall.SetHeadOnlyAngle(0.0f);
            chrStatus.chrBall.SetBodyOnlyAngle(0.0f);
            chrStatus.chrBall.BackFireReStart();
            chrStatus.chrBall._DispBossFire(true);
        });
        _DispSpChrEffectJump(true, allId.ToArray());
    }

    #endregion
    #region 必殺技：海賊レッドメンX
    /// <summary>
    /// Forwards the first-time flag to the tag target aim update.
    /// </summary>
    public void TagFormationBSkillArrow(bool _firstFlag)
    {
        _UpdateTagTargetAim(_firstFlag);
    }
    /// <summary>
    /// Enters 2-vs-2 special mode, puts the skill user and tag runner in the wait pose with
    /// rotation cleared, and sets the phase to SKLEXECWAIT. The exit step later moves it to
    /// TURNEND.
    /// </summary>
    public void TagFormationBStart()
    {
        StartSP(SP_STARTMODE.MODE2VS2, false);
        SetCharaPat(G_SklUseID, DISPPAT.WAIT);
        SetCharaPat(G_TagRunID, DISPPAT.WAIT);
        this.G_ChrBall[G_SklUseID].ClearOffsetRotZ();
        this.G_ChrBall[G_TagRunID].ClearOffsetRotZ();
        SetPhaseSts(PHASE_STS.SKLEXECWAIT);
        StartCoroutine(_TagFormationBMain());
    }

    IEnumerator _TagFormationBMain()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // The info object captures the current global user, runner, hit ids and skill type once,
        // so every phase works on the same four characters.
        var sklInfo = new TagFormationBInfo(G_SklUseID, G_TagRunID, G_SklHitID, G_SklHitIDSub,G_SkillType2);

        // Exit still runs on failure so that any effects created before the failure are destroyed
        // and the phase reaches TURNEND.
        if (!_TagFormationBSetup(sklInfo))
        {
            _TagFormationBExit(sklInfo);
            yield break;
        }

        yield return StartCoroutine(_TagFormationB_OutOffScreen(sklInfo));

        yield return StartCoroutine(_TagFormationBBgSlideIn(sklInfo));

        yield return StartCoroutine(_TagFormationB_TowerBridge(sklInfo));

        yield return StartCoroutine(_TagFormationB_Falling(sklInfo));

        yield return StartCoroutine(_TagFormationB_FinalDrop(sklInfo));

        yield return StartCoroutine(_TagFormationBFinish(sklInfo));

        // The damage animation receives the total accumulated across all phases.
        yield return StartCoroutine(spMobAnaStart(sklInfo.totalDamage));

        _TagFormationBExit(sklInfo);
    }

    /// <summary>
    /// Creates the five effects in a fixed order and returns false at the first one whose script is
    /// null. Effects created before that point stay in the info object for the exit step to
    /// destroy. On success it hides special character effects for the four ids and switches off
    /// their gauge, idling, fire and weak display and idle animation.
    /// </summary>
    bool _TagFormationBSetup(TagFormationBInfo _sklInfo)
    {
        _sklInfo.bgEffectObj = new SpSkillEffect<CommonBGChange>(G_Transform.FindChild("LayerMove/LayerTOP/R3500").gameObject, SpSkillEffectPrefabType.Main);
        if (_sklInfo.bgEffectObj.script == null)
        {
            return false;
        }
        _sklInfo.crowEffectObject = new SpSkillEffect<TagFormationBEffect>(_sklInfo.atkSubBall.G_BallHeadTrn.gameObject, SpSkillEffectPrefabType.Other, "Crow");
        if (_sklInfo.crowEffectObject.script == null)
        {
            return false;
        }

        _sklInfo.dustEffect = new SpSkillEffect<ParticleSystemAdapter>(BulletManager.Instance.gameObject, SpSkillEffectPrefabType.Other, "dust");
        if (_sklInfo.dustEffect.script == null)
        {
            return false;
        }

        _sklInfo.spinEffect = new SpSkillEffect<SpinEffect>(_sklInfo.atkSubBall.G_TransChrBase.gameObject, SpSkillEffectPrefabType.Common, "SpinEffect");
        if (_sklInfo.spinEffect.script == null)
        {
            return false;
        }
        // The spin effect is turned 180 degrees about Z.
        _sklInfo.spinEffect.localEulerAngles = new Vector3(0.0f,0.0f,180.0f);

        _sklInfo.whiteOutEffect = new SpSkillEffect<ColorObject>(G_Transform.FindChild("LayerMove/LayerTOP/R4250").gameObject, SpSkillEffectPrefabType.Common, "WhiteOut");
        if (_sklInfo.whiteOutEffect.script == null)
        {
            return false;
        }
        // The white-out starts fully transparent, so it stays invisible until a later phase raises
        // its alpha.
        _sklInfo.whiteOutEffect.script.color = Color.white;
        _sklInfo.whiteOutEffect.script.alpha = 0.0f;

        _DispSpChrEffectJump(false,
            new int[]{_sklInfo.atkMainId, _sklInfo.atkSubId, _sklInfo.rcvMainId, _sklInfo.rcvSubId});
        TagFormationBChange(false, _sklInfo.atkMainId, _sklInfo.atkSubId, _sklInfo.rcvMainId, _sklInfo.rcvSubId);
        _sklInfo.atkMainBall.ChgChrIdleOFF();
        _sklInfo.rcvMainBall.ChgChrIdleOFF();
        _sklInfo.atkSubBall.ChgChrIdleOFF();
        _sklInfo.rcvSubBall.ChgChrIdleOFF();
        return true;
    }

    /// <summary>
    /// Applies the same on/off flag to five display toggles for each id. Each id indexes both
    /// G_Ring.ChrList and G_ChrBall, so it must be valid in both lists.
    /// </summary>
    void TagFormationBChange(bool _b,params int[] _ids)
    {
        foreach (int id in _ids)
        {
            ChrStatus chrStatus = G_Ring.ChrList[id];
            ChrBall chrBall = G_ChrBall[id];
            chrStatus.ControlLifeGaugeIfMyClientEnemy(_b);
            chrBall.ControlCharacterIdling(_b);
            chrBall._DispBossFire(_b);
            chrBall.DispBackFire(_b);
            chrBall.SetWeakStatus(_b);
        }
    }

    /// <summary>
    /// Destroys every effect field, restores SortFlag after the background phase turned it off, and
    /// clears the status flag set at the start of the off-screen phase. Attackers are always
    /// restored, while receivers are restored only when still alive. The method ends the turn.
    /// </summary>
    void _TagFormationBExit(TagFormationBInfo _sklInfo)
    {
        IDestroyableExtensions.SafeDestroy(_sklInfo.bgEffectObj);
        IDestroyableExtensions.SafeDestroy(_sklInfo.crowEffectObject);
        IDestroyableExtensions.SafeDestroy(_sklInfo.whiteOutEffect);
        IDestroyableExtensions.SafeDestroy(_sklInfo.spinEffect);
        IDestroyableExtensions.SafeDestroy(_sklInfo.dustEffect);
        SortFlag = true;

        _sklInfo.skillUseStatus.clrStatusFlag(0x10000000ul);
        _sklInfo.atkMainBall.ChgChrIdleON();
        _sklInfo.atkSubBall.ChgChrIdleON();
        _DispSpChrEffectJump(true, new int[] { _sklInfo.atkMainId, _sklInfo.atkSubId, _sklInfo.rcvMainId, _sklInfo.rcvSubId });
        _sklInfo.atkMainBall.ClearOffsetRotZ();
        _sklInfo.atkMainBall.ClrOffsetPos();
        _sklInfo.atkSubBall.ClearOffsetRotZ();
        _sklInfo.atkSubBall.ClrOffsetPos();
        TagFormationBChange(true, _sklInfo.atkMainId, _sklInfo.atkSubId);

        if (isChrAlive(_sklInfo.rcvMainId))
        {
            _sklInfo.rcvMainStatus.SetCharaPat(DISPPAT.WAIT);
            _sklInfo.rcvMainBall.ClearOffsetRotZ();
            _sklInfo.rcvMainBall.ClrOffsetPos();
            TagFormationBChange(true,_sklInfo.rcvMainId);
            _sklInfo.rcvMainBall.ChgChrIdleON();
        }
        if (isChrAlive(_sklInfo.rcvSubId))
        {
            _sklInfo.rcvSubStatus.SetCharaPat(DISPPAT.WAIT);
            _sklInfo.rcvSubBall.ClearOffsetRotZ();
            _sklInfo.rcvSubBall.ClrOffsetPos();
            _sklInfo.rcvSubBall.ChgChrIdleON();
            TagFormationBChange(true, _sklInfo.rcvSubId);
        }
        SetPhaseSts(PHASE_STS.TURNEND);
    }

    IEnumerator _TagFormationB_OutOffScreen(TagFormationBInfo _sklInfo)
    {
        _sklInfo.skillUseStatus.setStatusFlag(0x10000000ul);
        // The main attacker lands below the main receiver by 80 percent of MainDistance.
        Vector3 mainLandingOffset = Vector3.down * (_sklInfo.MainDistance*0.8f);
        Vector2 JumpOffset = Vector2.up*200.0f;

        // ターゲットへのアンカー位置を計算
        var mainStartPos = _sklInfo.atkMainInitialPos;
        var mainEndPos   = _sklInfo.rcvMainPos + mainLandingOffset;

        // ビジュアル的には左上片側が先で作っているので180度回しながら初期化
        Vector2 dirToSubTarget = _sklInfo.rcvSubStatus.nowpos2 - _sklInfo.atkSubStatus.nowpos2;
        // rot is the angle from the sub attacker to the sub target. The ball is turned by rot
        // minus 270 because the sprite faces the opposite way.
        float rot = dirToSubTarget.GetAngleZ();
        _sklInfo.atkSubBall.SetOffsetRotZ(rot - 90.0f - 180.0f);

        SetCharaPat(_sklInfo.atkSubStatus.chrid,DISPPAT.ATACK);
        _sklInfo.spinEffect.SetActive(true);
        _sklInfo.spinEffect.localScale = Vector3.one*1.2f;

        // 表示位置で走らせる
        Vector3 subAtkStartPos = _sklInfo.atkSubInitialPos;
        // The sub attacker runs 1500 units along rot, so with rot = 0 the end point is the start
        // plus (1500, 0).
        Vector2 subAtkEndPos   = (Vector2)subAtkStartPos + (Vector2.right.GetRotated(rot) * 1500.0f);

        // The hit triggers when the runner comes within this distance, which scales with the
        // receiver's chrScale.
        float offsetSub = SD_ROT_ATACKJUMP4 * _sklInfo.rcvSubStatus.chrScale;
        // bCrash makes the hit happen once, because the distance stays under the threshold on
        // later frames. After the hit, the receiver is instead carried offsetSub ahead of the
        // runner.
        bool bCrash = false;

        var subMove = StartCoroutine(NORVIRIX.Fade.FloatFade((t)=>{
            Vector2 v = NikuEase.Lerp(subAtkStartPos, subAtkEndPos, t, NikuEase.EASING.Linear);
            _sklInfo.atkSubStatus.setNowPos(v);
            if (!bCrash)
            {
                float dist = Vector2.Distance(v,_sklInfo.rcvSubStatus.nowpos2);
                if (dist < offsetSub)
                {
                    _SetSkillHitEffect(_sklInfo.skillUseId, _sklInfo.rcvSubId, _sklInfo.rcvSubStatus.nowpos2, 0.25f, false, false,
                        _sklInfo.skillUseStatus, 0.5f, 0.5f, true);
                    SetCharaPat(_sklInfo.rcvSubStatus.chrid, DISPPAT.DMAGE);

                    Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_20);

                    // This hit's damage goes to a popup only and is not added to totalDamage.
                    int dmg = (int)BKUP_SP_UpdateDmage(_sklInfo.rcvSubId, _sklInfo.skillUseId,
                        (int)GetSkillDmage(_sklInfo.rcvSubId), 1, HIT_COUNT_TYPE.LAST);
                    SetHitDmagePos(_sklInfo.rcvSubId, _sklInfo.atkSubId, dmg);

                    _sklInfo.rcvSubLife.ShowDamageAnime();
                    _sklInfo.rcvSubBall.SetOffsetRotZ(rot - 180.0f);
                    bCrash = true;
                }
            }
            else
            {
                // 受け側はのけぞって転げて行く
                _sklInfo.rcvSubStatus.setNowPos(v + (Vector2.right.GetRotated(rot) * offsetSub));
            }
        },1.1f));
        
        // The main attacker starts 0.7s into the sub attacker's 1.1s run.
        yield return this.WaitForFixedSeconds(0.7f);

        // Over 0.2s the main attacker slides to its landing point while a wave offset hops it up
        // to 200 units.
        var mainMove = StartCoroutine(NORVIRIX.Fade.FloatFade((t)=>{
            _sklInfo.atkMainStatus.setNowPos(NikuEase.Lerp(mainStartPos, mainEndPos, t, NikuEase.EASING.Linear));
            Vector2 jumpOffset = NikuEase.LerpWave(Vector2.zero,JumpOffset,t,NikuEase.EASINGWAVE.QuadOutInWave,1.0f,0.0f);
            _sklInfo.atkMainBall.SetOffsetPos(jumpOffset);
        },0.2f));

        yield return mainMove;
        yield return StartCoroutine(CommonOffsetJumpPreliminaryMove(_sklInfo.atkMainStatus));

        Vector2 JumpHeight = Vector2.up * 1000.0f;
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_58);
        StartCoroutine(_sklInfo.atkMainBall.ShadowScaleOut(0.3f, 0.0f, 0.0f, 0.0f, Easing.Linear));
        StartCoroutine(_sklInfo.rcvMainBall.ShadowScaleOut(0.2f, 0.0f, 0.0f, 0.0f, Easing.Linear));

        // The main attacker and main receiver are lifted together from 0 to 1000 units over 0.2s
        // while their shadows scale out.
        Coroutine mainJumpStatus = StartCoroutine(NORVIRIX.Fade.FloatFade((t) =>
        {
            var tJumpPos = NikuEase.Lerp(Vector3.zero, JumpHeight, t, NikuEase.EASING.Linear);
            _sklInfo.atkMainBall.SetOffsetPos(tJumpPos);
            _sklInfo.rcvMainBall.SetOffsetPos(tJumpPos);
        },0.2f));
        // The phase ends when the sub run finishes.
        yield return subMove;
    }

    /// <summary>
    /// Turns sorting off, which exit turns back on, then shows the background effect and waits for
    /// its change to complete.
    /// </summary>
    IEnumerator _TagFormationBBgSlideIn(TagFormationBInfo _sklInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        SortFlag = false;
        _sklInfo.bgEffectObj.SetActive(true);
        yield return _sklInfo.bgEffectObj.script.ChangeBG();
    }
    #endregion



}
