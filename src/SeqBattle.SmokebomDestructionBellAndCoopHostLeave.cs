/*
 * These are coroutines for a battle scene: two special-move sequences, the cleanup after leaving a
 * co-op game, and a wait for idle animations. The smoke-bomb move jumps the partner beside the
 * caster and plays a cutin during the character change. It then charges both forward one fixed
 * step at a time, adding up damage until the wall check passes, and finally returns both
 * characters and ends the turn. The destruction bell picks targets inside a radius around the main
 * attacker, runs timed wave, shake and sound-word effects, then applies damage and resets
 * survivors. The co-op leave routine collects departing players, waits for pending battle and UI
 * states, freezes time and hands control to the game page.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using System;
using System.Runtime.CompilerServices;
using System.Linq;
using UnityEngine.UI;
using static NIKU_ENUMS;
using Beltelio;


//*************************************************************************
//１バトル(リング１つ)の空間
//*************************************************************************
/// <summary>
/// 戦闘が一つの空間から成る閉じた空間を示す
/// このクラスはゲーム管理とみなせる
/// </summary>
public partial class SeqBattle : UIBase
{
    // 相方が術者の横にジャンプし、二人で壁まで突進する
    IEnumerator _CharacterChage_Smokebom_Co()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        ChrStatus sklChr = G_Ring.ChrList[G_SklUseID];
        ChrStatus tagChr = G_Ring.ChrList[G_TagRunID];
        // Start positions are saved here so that TearrainReturnJump can bring both characters back
        // to them after the charge.
        Vector2 sklStartPos = sklChr.nowpos2;
        Vector2 tagStartPos = tagChr.nowpos2;

        StartSP(SP_STARTMODE.MODE2VSALL, false);

        // Both characters get the same angle, computed from G_VectED and G_VectST, so they move in
        // parallel.
        double moveDir = NikuMath.GetPoint2Ang(G_VectED, G_VectST);
        sklChr.setSklDir(moveDir);
        tagChr.setSklDir(moveDir);
        sklChr.setSklPow(1d);
        tagChr.setSklPow(1d);

        ChrBall sklBall = G_ChrBall[G_SklUseID];
        ChrBall tagBall = G_ChrBall[G_TagRunID];

        // The charge speed is half the base speed, because the factor 1d changes nothing; a base
        // of 10 gives 5.
        double moveSpd = GetBaseSpd() * 1d * 0.5;
        sklChr.setMoveSpd(moveSpd);
        tagChr.setMoveSpd(moveSpd);
        // setMoveDir returns true only in some cases, and only then is the ball's displayed
        // direction updated.
        if (sklChr.setMoveDir(moveDir))
        {
            sklBall.ChgChrDir(sklChr.getDispDir());
        }
        if (tagChr.setMoveDir(moveDir))
        {
            tagBall.ChgChrDir(tagChr.getDispDir());
        }

        ChrLife sklLife = G_ChrLife[G_SklUseID];
        ChrLife tagLife = G_ChrLife[G_TagRunID];
        // Gauges are hidden only when ChkMyClientEnemy holds, and the same check later turns them
        // back on, so hiding and showing stay paired.
        if (ChkMyClientEnemy(G_SklUseID))
        {
            sklLife.SetGuageDispOFF();
            tagLife.SetGuageDispOFF();
        }

        _DispSpChrEffectJump(false, new int[] { G_SklUseID, G_TagRunID });

        // 相方が術者の横へジャンプ
        Vector2 jumpFrom = tagChr.nowpos2;
        // The landing point is sizeH away from the caster at the move direction minus 90 degrees,
        // which puts the partner beside the caster rather than ahead.
        Vector2 jumpTo = sklChr.nowpos2 + NikuMath.GetAng2Vect(sklChr.sizeH, sklChr.getMoveDir() - 90d);
        sklBall.ChgChrIdleOFF();
        tagBall.ChgChrIdleOFF();
        tagBall.SetCommonJump(jumpFrom, jumpTo, 160f, 4f);

        // The partner's jump must finish before sizes are compared and the charge begins.
        while (!tagBall.IsConfReady())
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        float hitSize = 0f;
        bool sklIsLarger = false;
        // hitSize takes the larger of the two sizeH values, and a tie goes to the caster; sizes of
        // 40 and 30 give 40 with sklIsLarger true.
        if (sklChr.sizeH >= tagChr.sizeH)
        {
            hitSize = sklChr.sizeH;
            sklIsLarger = true;
        }
        else
        {
            hitSize = tagChr.sizeH;
            sklIsLarger = false;
        }

        // This first call passes false and ignores the result.
        TearrainWallCheck(sklChr, tagChr, hitSize, false);
        sklBall.ChgChrIdleOFF();
        tagBall.ChgChrIdleOFF();

        GameObject changeEffect = null;
        // The cutin is started without waiting, so it runs alongside CharacterChage, and both must
        // finish before the charge.
        Coroutine cutinCo = StartCoroutine(StartToEndCutinCo(null, null, null));
        // The callback captures the effect created during the change so it can be destroyed once
        // the charge ends.
        yield return StartCoroutine(CharacterChage(sklChr, sklBall, tagChr, tagBall, hitSize, sklIsLarger, effect => changeEffect = effect));
        yield return cutinCo;

        // 壁に当たるまで突進
        int totalDamage = 0;
        List<int> hitList = new List<int>();
        // Each fixed step moves the pair, then checks ids 0 to 19. It skips anything that is not a
        // target, is being knocked back, or that HitManager already reports as hit by the caster.
        // Hit characters go into hitList so they can be set back to WAIT later.
        while (!TearrainWallCheck(sklChr, tagChr, hitSize, true))
        {
            TearrainMove(sklChr, tagChr);
            for (int i = 0; i < 20; i++)
            {
                if (!isTargetChr(i)) continue;
                if (G_ChrBall[i].IsConfKnockBack()) continue;
                if (HitManager.chkHit(G_SklUseID, i)) continue;
                totalDamage += TearrainHitDamage(i, sklChr, tagChr, hitSize, hitList);
            }
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        SetBoundEffect(30f, 0.5f, true);
        sklChr.setMoveSpd(0d);
        tagChr.setMoveSpd(0d);
        yield return this.WaitForFixedSeconds(0.5f);

        sklBall.BackFireReStart();
        sklBall.SetCharaDispON();
        sklBall._DispBossFire(true);
        tagBall.BackFireReStart();
        tagBall.SetCharaDispON();
        tagBall._DispBossFire(true);

        if (changeEffect != null)
        {
            Destroy(changeEffect);
            changeEffect = null;
        }

        // 元の位置へ戻る
        yield return StartCoroutine(TearrainReturnJump(G_SklUseID, G_TagRunID, sklStartPos, tagStartPos));

        // The damage total summed during the charge is passed on here.
        yield return StartCoroutine(spMobAnaStart(totalDamage));

        ClrCharaStatus(G_SklUseID, NIKU_ENUMS.CHRSTATUSFLAG.SKLFLAG1);
        ClrCharaStatus(G_TagRunID, NIKU_ENUMS.CHRSTATUSFLAG.SKLFLAG1);
        _DispSpChrEffectJump(true, new int[] { G_SklUseID, G_TagRunID });

        foreach (int chrid in hitList)
        {
            if (isChrAlive(chrid))
            {
                SetCharaPat(chrid, DISPPAT.WAIT);
            }
        }

        if (ChkMyClientEnemy(G_SklUseID))
        {
            sklLife.SetGuageDispON();
            tagLife.SetGuageDispON();
        }

        // Move speed is zeroed for every character in the ring, not only the two who charged.
        foreach (ChrStatus chr in G_Ring.ChrList)
        {
            chr.setMoveSpd(0d);
        }

        sklBall.ChgChrIdleON();
        tagBall.ChgChrIdleON();
        // The turn ends only after the return jump, the damage display and the resets are all
        // done.
        SetPhaseSts(PHASE_STS.TURNEND);
    }

#region DestructionBell
    private IEnumerator ExecCommon(DestructionBellInfo execInfo)
    {
        float hitAreaRadius = SpDestructionBell.rankHitAreaRadiusDict[execInfo.tagSkillRank];

        var chrListTarget = this.G_Ring.ChrList.FindAll(chr => chr.isTargetChr());
        // A target counts as hit when the distance between centres is under the radius plus its
        // sizeH. With a radius of 100 and sizeH of 30, a distance of 120 hits and 130 does not.
        var chrListHitTarget = chrListTarget.FindAll(chr =>
        {
            float distSumRadius = hitAreaRadius + chr.sizeH;

            return (execInfo.atkMainStatus.nowpos - chr.nowpos).magnitude < distSumRadius;
        });

        this.SortFlag = true;

        // set as no-bbps
        execInfo.atkMainStatus.clrStatusFlag(ChrStatus.CHR_USESTS_EXPRI);
        execInfo.atkSubStatus.clrStatusFlag(ChrStatus.CHR_USESTS_EXPRI);

        StartSP(SP_STARTMODE.MODE2VSALL, true);

        #region Destruction bell
        // Every character not hit, apart from the two attackers, has its SP_DISP_NONE flag
        // cleared.
        var enemyList = this.G_Ring.ChrList.FindAll(chr => !chrListHitTarget.Contains(chr));
        enemyList.Remove(execInfo.atkMainStatus);
        enemyList.Remove(execInfo.atkSubStatus);
        enemyList.ForEach(chr => chr.clrStatusFlag(NikuDefine.STS_FLAG.SP_DISP_NONE));

        // effect of forms
        RingCamera.ZoomINCHR(execInfo.atkMainId,execInfo.atkMainId,0.25f);

        yield return this.WaitForFixedSeconds(0.5f);

        this.G_BoundEffect.SetBoundEndless(5);

        GameObject waveObject = ParticleEffect.Instance.SetEffect(
            execInfo.atkMainStatus.nowpos.x                           // x
            , execInfo.atkMainStatus.nowpos.y + execInfo.atkMainStatus.sizeH    // y
            , execInfo.atkMainStatus.chrBall.BallWidget,                        // parent
            ParticleEffect.EFCNO.CNT,
            false,
            0.0f,
            null,
            1
        );
        // GetComponent can return null, so every later call on the wave effect is guarded.
        SingDemolitionWaveEffect demolitionEffect = waveObject.GetComponent<SingDemolitionWaveEffect>();

        if (demolitionEffect != null)
        {
            // The drawn wave is 10% wider than the hit area; a radius of 100 draws 110.
            demolitionEffect.SetRadius(hitAreaRadius * 1.1f);
            demolitionEffect.AnimationStart();
        }

        // effect of bell
        var coroutineList = new List<UnityEngine.Coroutine>();

        // A shake coroutine starts for each hit target; these are collected in the list but not
        // awaited here.
        foreach (ChrStatus chr in chrListHitTarget)
        {
            coroutineList.Add(this.StartCoroutine(_SingDemolitionWaveEnemyShake(chr)));
        }

        Sequence seq = new Sequence();

        // Six sound-word callbacks fire, separated by KUMO_SPD_WAIT, each at a random height and
        // depth.
        for (int i = 0; i < 6; i++)
        {
            seq.AppendCallback(delegate ()
            {
                float ty = UnityEngine.Random.Range(JRS_TRNS_INIT_TY, 150f);
                float tz = UnityEngine.Random.Range(60f, 140f);

                _StartSkillOnomatopoeia(execInfo.atkMainId, ty, tz, false, 1f, 1f);
            });
            seq.AppendInterval(KUMO_SPD_WAIT);
        }
        seq.Play();

        // The bound effect runs for 2.4 s and the wave stops, followed by another 2.4 s before
        // damage is applied.
        yield return this.WaitForFixedSeconds(2.4f);

        this.G_BoundEffect.SetBoundFinish();

        if (demolitionEffect != null)
        {
            demolitionEffect.AnimationStop();
        }

        yield return this.WaitForFixedSeconds(2.4f);

        // Gauges come back on for client enemies just before each hit target takes its damage.
        foreach (var chr in chrListHitTarget)
        {
            if (chr.isMyClientEnemy)
            {
                chr.chrLife.SetGuageDispON();
            }

            this.DestructionBellDamage(execInfo, chr, hitAreaRadius);
        }

        if (waveObject != null)
        {
            Destroy(waveObject);
            waveObject = null;
        }

        this.DestructionBellHideBell(execInfo);

        // execInfo.totalDamage is read here, after every hit target has gone through
        // DestructionBellDamage.
        yield return StartCoroutine(spMobAnaStart(execInfo.totalDamage));

        // live/damage effect off
        chrListHitTarget.ForEach(delegate(ChrStatus chr)
        {
            // Only targets still alive get their rotation, idle state and WAIT pattern reset.
            if (chr.isEnemyAlive)
            {
                chr.chrBall.SetOffsetRotZ(0f);
                chr.chrBall.ChgChrIdleON();

                SetCharaPat(chr.chrid, DISPPAT.WAIT);
            }
        });
        #endregion
    }
#endregion DestructionBell

    public IEnumerator COOP_HOST_OnLeaveAfter(Action onCloseComplete, bool isHostGiveUp)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // The give-up flag is set only when this client is not the co-op host.
        G_GiveupFlag = !K_IsCoopHost;
        K_LeaveCoopGame = true;

        foreach (var player in K_CoopSession.playerDeck.battlePlayers)
        {
            // Every battle player other than self is added to the withdraw list, and the playerId
            // match keeps duplicates out.
            if (!player.isSelf && !_withdrawPlayerList.Exists((CoopPlayer withdrawPlayer)=> player.playerId == withdrawPlayer.playerId))
            {
               _withdrawPlayerList.Add(player);
            }
        }

        // Players are removed in a separate loop, after the battlePlayers enumeration has
        // finished.
        foreach (var withdrawPlayer in _withdrawPlayerList)
        {
            K_CoopSession.playerDeck.RemovePlayer(withdrawPlayer);
        }

        // Leaving waits until any smash in progress is over.
        while (K_IsSmashing)
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        if (K_HostContinueState == HostContinueState.WAIT)
        {
            // A host-continue request still waiting is marked FAIL, then the routine waits until
            // the state returns to the enum's default value.
            K_HostContinueState = HostContinueState.FAIL;

            while (K_HostContinueState != default(HostContinueState))
            {
                yield return YieldInstructionCache.WaitForFixedUpdate;
            }
        }

        // If a continue window or a load is active, the routine waits for both to clear, then one
        // more second. It stops there if the phase has moved to game over or give-up in the
        // meantime.
        if (Singleton<SceneManager>.Instance.IsActive<GameContinueWindowScene>() || Singleton<SceneManager>.Instance.isLoading)
        {
            while (Singleton<SceneManager>.Instance.IsActive<GameContinueWindowScene>() || Singleton<SceneManager>.Instance.isLoading)
            {
                yield return YieldInstructionCache.WaitForFixedUpdate;
            }

            yield return this.WaitForFixedSeconds(1.0f);

            if( G_PhaseSts == PHASE_STS.GAMEOVER
                || G_PhaseSts == PHASE_STS.GAMEOVERWAIT
                || G_PhaseSts == PHASE_STS.GIVEUP
                || G_PhaseSts == PHASE_STS.GIVEUPWAIT )
            {
                yield break;
            }
        }

        HideWaitSyncPopupWindow();
        CoopGoOffline();

        while (Singleton<SceneManager>.Instance.IsActive<MessageWindowScene>() || Singleton<SceneManager>.Instance.isLoading)
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        // A timeScale of 0 freezes scaled time; the appended callback sets it back to 1 when the
        // close completes.
        UnityEngine.Time.timeScale = 0f;
        onCloseComplete += () =>{
            UnityEngine.Time.timeScale = 1f;
        };

        // The host clears four multiplayer icons, re-arms the cursor and smash input if input was
        // awaited, and reports the withdrawn players. A guest instead leaves, passing
        // isHostGiveUp.
        if (this.K_IsCoopHost == true)
        {
            for (int i=0; i<4; i++)
            {
                this.SetMultiIcon (false, i);
            }

            if (G_PhaseSts == PHASE_STS.INPUTWAIT)
            {
                SeqBattle.SetTurnCursorOn(this.G_Ring.G_PhaseID, K_IsCoopMode, K_IsMyTurn);
                InputManager.ReqSmash();
            }

            // guest off
            GamePageScene.GameWentOffline(_withdrawPlayerList, onCloseComplete);
        }
        else
        {
            GamePageScene.GameLeave(onCloseComplete, isHostGiveUp);
        }
    }

    public IEnumerator WaitIconAnimation()
    {
        List<Coroutine> coroutineForPeace = new List<Coroutine>();
        // With a multiplayer session the check is input wait plus my turn; without one, the
        // character of the current phase must be a player's.
        bool checker = SeqBattle.Instance.G_PhaseSts == PHASE_STS.INPUTWAIT && SeqBattle.Instance.K_IsMyTurn;

        if (SeqBattle.Instance.K_MultiplayerSession == null)
        {
            checker = SeqBattle.Instance.G_PhaseSts == PHASE_STS.INPUTWAIT && SeqBattle.ChkCharaPlayer(this.RingStatus.G_PhaseID);
        }
        if (checker)
        {
            foreach (var chr in this.G_Ring.ChrList)
            {
                if(chr.chrBall.canIdleMove)
                {
                    coroutineForPeace.Add(StartCoroutine(chr.chrBall.DamarankaBikultu()));
                }
            }
        }
        // When the check fails the list is empty, and the group wait is given no coroutines.
        yield return MonoBehaviourExtensions.WaitForCoroutineGroup(this, coroutineForPeace);
    }
}
