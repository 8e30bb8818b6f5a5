/*
 * Runs the timed presentations of two tag skills as chained coroutines on the battle sequence. The
 * band skill moves the main attacker through eased lerps to grab, pull and release a band effect,
 * then launches the sub attacker and fits the band back onto it. The torpedo skill builds its
 * effects, flashes to a submarine scene, fires, and hands off to damage and exit steps. Every step
 * reads and writes the one info object it is given, so each step relies on the state left by the
 * one before it: effects already active, bodies hidden, positions placed. The torpedo chain sets
 * the phase to SKLEXECWAIT on start and to TURNEND when it finishes or when setup fails.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using NORVIRIX;
using Niku;
using UnityEngine;

public partial class SeqBattle : UIBase
{
    private IEnumerator _MuscleBandRolling_PrepareToPull(MuscleBandRollingInfo execInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        yield return _MuscleBandRolling_ChangePriority(false, execInfo);
        // curPos is captured before any motion so the return leg puts the main attacker back
        // exactly where it started.
        var curPos = execInfo.atkMainStatus.nowpos;
        var grabPos = NikuMath.GetMedPoint(execInfo.atkMainStatus.nowpos, execInfo.atkSubStatus.nowpos);
        yield return Fade.FloatFade(_t =>
        {
            execInfo.atkMainStatus.nowpos = NikuEase.Lerp(curPos, (Vector3)grabPos, _t, NikuEase.EASING.QuadOut);
        }, 0.5f);
        yield return this.WaitForFixedSeconds(0.3f);
        // The band effect sits below the starting point by half the shorter attacker's height. For
        // example, heights 100 and 80 place it 40 units down.
        execInfo.odaikanEff.localPosition = curPos + Vector3.down * Mathf.Min(execInfo.atkMainStatus.sizeH, execInfo.atkSubStatus.sizeH) * 0.5f;
        execInfo.odaikanEff.SetActive(true);
        execInfo.skillEff.SetActive(true);
        yield return YieldInstructionCache.WaitForFixedUpdate;
        // The sub attacker's body stays hidden from here until WearObi turns it back on.
        execInfo.atkSubBall.SetBodyDispOFF();
        execInfo.skillEff.script.Stay();
        yield return YieldInstructionCache.WaitForFixedUpdate;
        var pullPos = curPos + (ArrowVector.x > 0f ? Vector3.left : Vector3.right) * execInfo.atkMainStatus.sizeH;
        yield return Fade.FloatFade(_t =>
        {
            execInfo.atkMainStatus.nowpos = NikuEase.Lerp((Vector3)grabPos, curPos, _t, NikuEase.EASING.QuadOut);
            // The distance is recomputed every tick so PullObi stretches the band to match the
            // main attacker's position as it eases back.
            var dist = (float)NikuMath.GetPoint2Dist(execInfo.atkMainStatus.nowpos, execInfo.atkSubStatus.nowpos);
            execInfo.odaikanEff.script.PullObi(dist);
        }, 0.2f);
        yield return this.WaitForFixedSeconds(0.5f);
    }

    /// <summary>
    /// Performs three pulls with indices 0, 1 and 2, each followed by a 0.2 s pause. It then winds
    /// the main attacker back away from the sub and thrusts it forward past its starting point.
    /// </summary>
    private IEnumerator _MuscleBandRolling_YoiDehanaika(MuscleBandRollingInfo execInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        for (var i = 0; i < 3; i++)
        {
            yield return _MuscleBandRolling_OnePull(execInfo, i);
            yield return this.WaitForFixedSeconds(0.2f);
        }
        yield return this.WaitForFixedSeconds(0.2f);
        var curPos = execInfo.atkMainStatus.nowpos;
        // The direction from main to sub comes from the nowpos2 values and is normalized. If both
        // points coincide, Unity returns a zero vector, so pushPos and pullPos both collapse onto
        // curPos.
        var pushDir = (execInfo.atkSubStatus.nowpos2 - execInfo.atkMainStatus.nowpos2).normalized;
        // With sizeH 100, the push target lies 150 units toward the sub and the pull target 75
        // units away from it.
        var pushPos = curPos + (Vector3)pushDir * execInfo.atkMainStatus.sizeH * 1.5f;
        var pullPos = curPos - (Vector3)pushDir * execInfo.atkMainStatus.sizeH * 0.75f;
        // The wind-up away from the sub runs first, then a 0.4 s hold, then the thrust from
        // pullPos to pushPos.
        yield return Fade.FloatFade(_t =>
        {
            var nextPos = NikuEase.Lerp(curPos, pullPos, _t, NikuEase.EASING.QuadOut);
            execInfo.atkMainStatus.nowpos = nextPos;
        }, 0.2f);
        yield return this.WaitForFixedSeconds(0.4f);

        yield return Fade.FloatFade(_t =>
        {
            var nextPos = NikuEase.Lerp(pullPos, pushPos, _t, NikuEase.EASING.QuadOut);
            execInfo.atkMainStatus.nowpos = nextPos;
        }, 0.2f);
    }

    private IEnumerator _MuscleBandRolling_OnePull(MuscleBandRollingInfo execInfo, int pullIndex)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        // Each pull gets shorter. Index 0, 1 and 2 give scale 1, 2/3 and 1/3, so the grab lasts
        // 0.5, 0.333 and 0.167 s and the release 0.2, 0.133 and 0.067 s.
        var scale = (3 - pullIndex) / 3.0f;
        var curPos = execInfo.atkMainStatus.nowpos;
        // The grab point is the midpoint of the two nowpos2 values, taken fresh for each pull, so
        // it follows any drift left by the previous pull.
        var grabPos = NikuMath.GetMedPoint(execInfo.atkSubStatus.nowpos2, execInfo.atkMainStatus.nowpos2);
        yield return Fade.FloatFade(_t =>
        {
            var nextPos = NikuEase.Lerp(curPos, (Vector3)grabPos, _t, NikuEase.EASING.QuadOut);
            execInfo.atkMainStatus.nowpos = nextPos;
            // Only the first pull carries the band effect along with the main attacker and updates
            // its stretch during the grab.
            if (pullIndex == 0)
            {
                var dist = (float)NikuMath.GetPoint2Dist(nextPos, execInfo.atkSubStatus.nowpos);
                execInfo.odaikanEff.localPosition = nextPos + Vector3.down * Mathf.Min(execInfo.atkMainStatus.sizeH, execInfo.atkSubStatus.sizeH) * 0.5f;
                execInfo.odaikanEff.script.PullObi(dist);
            }
        }, 0.5f * scale);
        // The last pull vibrates the main attacker for KUMO_SPD_WAIT seconds. The other pulls only
        // wait 0.1 s.
        if (pullIndex == 2)
        {
            execInfo.atkMainBall.SetCharaVibe(0.5f);
            yield return this.WaitForFixedSeconds(KUMO_SPD_WAIT);
            execInfo.atkMainBall.ClrCharaVibe();
        }
        else
        {
            yield return this.WaitForFixedSeconds(0.1f);
        }
        // The bound effect, skill spin and sound fire at the moment of release on every pull.
        G_BoundEffect.SetBoundEx(10.0f, 0.5f, false, 15, false);
        execInfo.skillEff.script.Spin();
        SoundManagerUI.Instance.PlaySE(SeId.SE_132);

        yield return Fade.FloatFade(_t =>
        {
            // The release eases from the grab point back to curPos. The band is re-stretched each
            // tick from the new distance.
            var nextPos = NikuEase.Lerp((Vector3)grabPos, curPos, _t, NikuEase.EASING.QuadOut);
            execInfo.atkMainStatus.nowpos = nextPos;
            var dist = (float)NikuMath.GetPoint2Dist(nextPos, execInfo.atkSubStatus.nowpos);
            execInfo.odaikanEff.script.PullObi(dist);
            if (pullIndex == 0)
            {
                execInfo.odaikanEff.localPosition = nextPos + Vector3.down * Mathf.Min(execInfo.atkMainStatus.sizeH, execInfo.atkSubStatus.sizeH) * 0.5f;
            }
        }, 0.2f * scale);
        // PileObi runs after each release.
        execInfo.odaikanEff.script.PileObi();
        // The first two pulls wait for the spin to slow over 0.5 s and then switch to Stay. The
        // final pull leaves the spin running.
        if (pullIndex != 2)
        {
            yield return execInfo.skillEff.script.SlowdownSpin(0.5f);
            execInfo.skillEff.script.Stay();
        }
    }

    private IEnumerator _MuscleBandRolling_Aaree(MuscleBandRollingInfo execInfo)
    {
        // Sets the break flag and zooms the camera out before the endless bound effect starts.
        G_BoundEffect.G_BoundBreakFlag = true;
        yield return YieldInstructionCache.WaitForFixedUpdate;
        yield return RingCamera.Instance.zoomOutCoroutine(0.1f);

        G_BoundEffect.SetBoundEndless(2);

        // The sub attacker is launched along the aim arrow's angle, while the main attacker gets
        // direction 0 and speed 0 so it stays put.
        var targetAngle = ArrowVector.GetAngleZ();
        execInfo.atkMainStatus.setMoveDir(0);
        execInfo.atkSubStatus.setMoveDir(targetAngle);

        // The launch speed is the base speed looked up from the skill user's id and its break
        // state.
        var startSpeed = RingCashManager.GetCharaBaseSpd(execInfo.skillUseId, execInfo.skillUseStatus.isBreakOn);
        execInfo.atkMainStatus.setMoveSpd(0.0d);
        execInfo.atkSubStatus.setMoveSpd(startSpeed);

        var tagMoveInfo = new TagMovementInfo();
        tagMoveInfo.ExecInfo = execInfo;
        // The sub attacker is the one _TagMovement drives.
        tagMoveInfo.MovingChrStatus = execInfo.atkSubStatus; //included in execInfo
        // These flags keep the launched attacker from picking up special balls, reacting to extra
        // objects, taking rope damage or flipping its image while it moves.
        tagMoveInfo.CanGetSpBall = false;

        tagMoveInfo.UsedAttackType = AttackType.Normal;
        tagMoveInfo.IsAffectedByExObject = false;
        tagMoveInfo.IsDamagedByRope = false;
        tagMoveInfo.IsImageDirectionChanged = false;

        yield return StartCoroutine(_TagMovement(tagMoveInfo, 0.5f));

        // Confetti and the bound effect stop only after the tag movement coroutine has finished.
        execInfo.skillEff.script.StopKamifubuki();
        G_BoundEffect.SetBoundFinish();
    }

    /// <summary>
    /// 着帯
    /// </summary>
    private IEnumerator _MuscleBandRolling_WearObi(MuscleBandRollingInfo execInfo)
    {
        // Raises draw priority first, then walks the main attacker beside the piled band. It rides
        // with the band to the sub, then drops the band onto the sub.
        yield return YieldInstructionCache.WaitForFixedUpdate;
        yield return _MuscleBandRolling_ChangePriority(true, execInfo);

        var pileOffset = execInfo.odaikanEff.script.ObiPileLocalPosition;
        // The pile offset's x is mirrored by the sign of the band's x scale. For example, offset x
        // 30 with scale x -1 becomes -30.
        pileOffset.x = Mathf.Sign(execInfo.odaikanEff.localScale.x) * pileOffset.x;
        // The main attacker stops 1.5 of its heights past the pile, on the side the arrow points
        // to.
        var distFromObi = (ArrowVector.x > 0f ? Vector3.right : Vector3.left) * execInfo.atkMainStatus.sizeH * 1.5f;
        var curPos = execInfo.atkMainStatus.nowpos;
        var targetPos = execInfo.odaikanEff.localPosition + pileOffset + distFromObi;

        yield return Fade.FloatFade(_t =>
        {
            execInfo.atkMainStatus.nowpos = NikuEase.Lerp(curPos, targetPos, _t, NikuEase.EASING.Linear);
        }, 0.3f);
        yield return this.WaitForFixedSeconds(0.3f);
        // The spin slowdown is started without being waited on, so it runs during the next move.
        StartCoroutine(execInfo.skillEff.script.SlowdownSpin(0.9f));

        curPos = execInfo.atkMainStatus.nowpos;
        targetPos = execInfo.atkSubStatus.nowpos;
        // The band's offset from the main attacker is captured once, so the band keeps that offset
        // while the main attacker moves.
        var relativeToObi = execInfo.odaikanEff.localPosition - execInfo.atkMainStatus.nowpos;
        yield return Fade.FloatFade(_t =>
        {
            var nextPos = NikuEase.Lerp(curPos, targetPos, _t, NikuEase.EASING.Linear);
            // LerpWave rises to 200 units up and falls back over the move. The result is added as
            // a position offset to both the attacker's display and the band.
            var deltaRotZ = NikuEase.LerpWave(Vector3.zero, Vector3.up * 200.0f, _t, NikuEase.EASING.QuadOut, NikuEase.EASING.QuadIn);
            var obiPos = nextPos + deltaRotZ + relativeToObi;

            execInfo.atkMainStatus.nowpos = nextPos;
            execInfo.atkMainBall.SetOffsetPos(deltaRotZ);
            execInfo.odaikanEff.localPosition = obiPos;
        }, 0.4f);
        yield return this.WaitForFixedSeconds(0.2f);
        // The band restarts from where it last sat relative to the main attacker. It eases onto
        // the sub's position minus the pile offset, which lines the pile up with the sub.
        curPos = execInfo.atkMainStatus.nowpos + relativeToObi;
        targetPos = execInfo.atkSubStatus.nowpos - pileOffset;
        yield return Fade.FloatFade(_t =>
        {
            execInfo.odaikanEff.localPosition = NikuEase.Lerp(curPos, targetPos, _t, NikuEase.EASING.CubicOut);
        }, 0.3f);
        execInfo.odaikanEff.SetActive(false);

        execInfo.skillEff.script.Stay();
        // The change effect uses the sub's character scale. The sub's body is shown again 0.5 s
        // later, and the skill effect is hidden at the same time.
        execInfo.skillEff.script.StartChange(execInfo.atkSubStatus.chrScale);
        yield return this.WaitForFixedSeconds(0.5f);
        execInfo.atkSubBall.SetBodyDispON();
        execInfo.skillEff.SetActive(false);
        yield return this.WaitForFixedSeconds(0.5f);
        execInfo.skillEff.script.StopChange();
        // The main attacker steps toward x = 0 by the sum of both heights. For example, at x 50
        // with heights 100 and 80, it moves 180 units left.
        var moveDir = execInfo.atkMainStatus.nowpos.x > 0f ? Vector3.left : Vector3.right;
        curPos = execInfo.atkMainStatus.nowpos;
        targetPos = curPos + moveDir * (execInfo.atkMainStatus.sizeH + execInfo.atkSubStatus.sizeH);
        yield return Fade.FloatFade(_t =>
        {
            execInfo.atkMainStatus.nowpos = NikuEase.Lerp(curPos, targetPos, _t, NikuEase.EASING.Linear);
        }, 0.3f);
        yield return this.WaitForFixedSeconds(0.5f);
    }

    /// <summary>
    /// Clears the execution info, then returns each attacker to its wait pose, rotation 0, life
    /// gauge, idle animation, back fire and boss fire, and re-enables the special-character effect
    /// for both.
    /// </summary>
    private void _MuscleBandRolling_CleanUp(MuscleBandRollingInfo execInfo)
    {
        execInfo.CleanExecutionInfo();
        execInfo.ApplyToAtk(chrStatus => 
        {
            chrStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
            chrStatus.chrBall.SetOffsetRotZ(0.0f);
            chrStatus.ShowLifeGaugeIfMyClientEnemy();
            chrStatus.chrBall.ChgChrIdleON();
            chrStatus.chrBall.BackFireReStart();
            chrStatus.chrBall._DispBossFire(true);
        });

        _DispSpChrEffectDefaultChrId(true, execInfo.atkMainId, execInfo.atkSubId);
    }

    /// <summary>
    /// Builds the torpedo info from the current skill-use, tag-run and hit ids and the skill type.
    /// It resets the user's pose and rotation before starting the main coroutine.
    /// </summary>
    public void PhaseAntiChoujinTorpedoStart()
    {
        AntiChoujinTorpedoInfo spInfo = new AntiChoujinTorpedoInfo(G_SklUseID, G_TagRunID, G_SklHitID, G_SkillType2);
        spInfo.skillUseStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);

        spInfo.skillUseBall.SetOffsetRotZ(0f);
        SetPhaseSts(SeqBattle.PHASE_STS.SKLEXECWAIT);     //特殊攻撃中

        StartCoroutine(AntiChoujinTorpedoMain(spInfo));
    }

    public void AntiChoujinTorpedoSkillArrow(bool _firstFlag)
    {
        // The target arrow is drawn with this fixed area size.
        float skySize = 111.2f;
        _UpdateSingleTargetArrowWithArea(_firstFlag, skySize);
    }

    private IEnumerator AntiChoujinTorpedoMain(AntiChoujinTorpedoInfo _spInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // If any setup asset is missing, the assets built so far are destroyed and the turn ends
        // without playing the skill.
        if (!AntiChoujinTorpedoSetUp(_spInfo))
        {
            AntiChoujinTorpedoAssetDestroy(_spInfo);
            SetPhaseSts(PHASE_STS.TURNEND);
            yield break;
        }

        // Each step below is awaited in turn, so each one starts only after the previous one has
        // fully finished.
        yield return StartCoroutine(
            StartToEndCutinCo()
        );

    #region 特殊攻撃
        yield return StartCoroutine(
            AntiChoujinTorpedoChangePriority(true, _spInfo)
        ); //優先度変更(前に持ってくる)

        yield return StartCoroutine(
            AntiChoujinTorpedoJumpOutOfScreen(_spInfo)
        ); //共通画面外まで飛ぶ

        yield return StartCoroutine(
            AntiChoujinTorpedoSneceChange(_spInfo, true)
        ); //残像チェンジ

        yield return StartCoroutine(
            AntiChoujinTorpedoSubmarine(_spInfo)
        ); //上から潜行艇がよろ～ってくる

        yield return StartCoroutine(
            AntiChoujinTorpedoFireStandby(_spInfo)
        ); //潜行艇が魚雷発射位置に移動

        yield return StartCoroutine(
            AntiChoujinTorpedoTorpedoFire(_spInfo)
        ); //魚雷発射

        yield return StartCoroutine(
            AntiChoujinTorpedoSubmarineFadeOut(_spInfo)
        ); //発射が終わったら潜水艇をフェードアウト

        yield return StartCoroutine(
            AntiChoujinTorpedoSneceChange(_spInfo, false)
        ); //残像チェンジ

        yield return StartCoroutine(
            AntiChoujinTorpedoTorpedoGuidance(_spInfo)
        ); //魚雷が誘導

        yield return StartCoroutine(
            AntiChoujinTorpedoDamageAction(_spInfo)
        ); //ダメージ処理群

        yield return StartCoroutine(
           AntiChoujinTorpedoSubReturn(_spInfo)
        );

        //トータルダメージアナウンス
        yield return StartCoroutine(
            spMobAnaStart(_spInfo.totalDamage)
        );

        yield return StartCoroutine(
            AntiChoujinTorpedoExit(_spInfo)
        );

        SetPhaseSts(SeqBattle.PHASE_STS.TURNEND);
    #endregion
    }

    /// <summary>
    /// データのセットアップ
    /// </summary>
    /// <param name="_spInfo"></param>
    private bool AntiChoujinTorpedoSetUp(AntiChoujinTorpedoInfo _spInfo)
    {
        //対象キャラ
        _spInfo.TargetCharaList = CommonDropToFilterBackOutsideOfCircleAndGetList(_spInfo, _spInfo.rcvPos, 190f);

        // The id list starts with the two attackers, followed by every target. That same array is
        // used to hide and restore effects for everyone involved.
        List<int> ids = new List<int> { _spInfo.atkMainId, _spInfo.atkSubId };
        _spInfo.TargetCharaList.ForEach(a => ids.Add(a.getChrid()));
        _spInfo.TargetCharaIds = ids.ToArray();

        //フィルター
        _spInfo.SprSpFilterBaseAlpha = G_instance.G_SprSpFilterMD.alpha;

        DispSpChrEffectJump(false, _spInfo.TargetCharaIds);

        AntiChoujinTorpedoAllEffectsOnOff(false, _spInfo.TargetCharaIds);

        // Setup stops at the first missing object and returns false, leaving cleanup to the
        // caller.
        Transform srtBattleBgTf = G_Transform.FindChild("LayerMove/LayerTOP/R3500");
        if (srtBattleBgTf == null) { return false; }
        _spInfo.BgEffect = new SpSkillEffect<GameObject>(srtBattleBgTf.gameObject, SpSkillEffectPrefabType.Other, "BG");
        if (_spInfo.BgEffect == null) { return false; }

        // The bubble particles come from the background effect and are kept off until the first
        // scene change finishes its flash.
        _spInfo.BubbleEffect = _spInfo.BgEffect.transform.GetComponentInChildren<ParticleSystem>();
        _spInfo.BubbleEffect.gameObject.SetActive(false);

        var whiteBg = G_Transform.FindChild("LayerMove/LayerTOP/R4250");
        if (whiteBg == null) { return false; }
        _spInfo.WhiteFadeEffect = new SpSkillEffect<ColorObject>(whiteBg.gameObject, SpSkillEffectPrefabType.Common, "WhiteOut");
        if (_spInfo.WhiteFadeEffect == null || _spInfo.WhiteFadeEffect.script == null) { return false; }
        // The white overlay starts fully transparent. The scene changes raise it to 1 and fade it
        // out.
        _spInfo.WhiteFadeEffect.script.alpha = 0.0f;

        _spInfo.UboatEffect = new SpSkillEffect<AntiChoujinTorpedoUboat>(srtBattleBgTf.gameObject, SpSkillEffectPrefabType.Main);
        if (_spInfo.UboatEffect == null || _spInfo.UboatEffect.script == null) { return false; }

        // The torpedo effect is parented under the sub attacker's character parent.
        _spInfo.TorpedoEffect = new SpSkillEffect<GameObject>(_spInfo.atkSubBall.G_TransChara.parent.gameObject, SpSkillEffectPrefabType.Other, "Torpedo");
        if (_spInfo.TorpedoEffect == null) { return false; }
        _spInfo.TorpedoTrailEffect = _spInfo.TorpedoEffect.transform.GetComponentInChildren<ParticleSystem>();
        if (_spInfo.TorpedoTrailEffect == null) { return false; }

        _spInfo.BombEffect = new SpSkillEffect<GameObject>(ParticleEffect.Instance.gameObject, SpSkillEffectPrefabType.Other, "Bomb");
        if (_spInfo.BombEffect == null) { return false; }

        _spInfo.ShotSmokeEffect = new SpSkillEffect<GameObject>(ParticleEffect.Instance.gameObject, SpSkillEffectPrefabType.Other, "Shot_Smoke");
        if (_spInfo.ShotSmokeEffect == null) { return false; }

        return true;
    }

    /// <summary>
    /// With _isSet true, it turns sorting off and waits for the end of the frame, then gives the
    /// main and sub attackers fixed priorities. With _isSet false, it clears a status flag on both
    /// and turns sorting back on.
    /// </summary>
    private IEnumerator AntiChoujinTorpedoChangePriority(bool _isSet, AntiChoujinTorpedoInfo _spInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        if (_isSet)
        {
            //実行に入る前に描画順を前に持ってくる、実行後に元に戻す
            SortFlag = false;
            yield return YieldInstructionCache.WaitForEndOfFrame;
            _spInfo.atkMainBall.SetPriority(856);
            _spInfo.atkSubBall.SetPriority(852);
        }
        else
        {
            _spInfo.atkMainStatus.clrStatusFlag(134217728ul);
            _spInfo.atkSubStatus.clrStatusFlag(134217728ul);
            SortFlag = true;
            yield return YieldInstructionCache.WaitForEndOfFrame;
        }
    }

    /// <summary>
    /// Looks up each id in both the ring's character list and the ball table, so every id must
    /// exist in both. True restores life gauge, idle and back fire; false hides or stops them. Boss
    /// fire follows the flag either way.
    /// </summary>
    private void AntiChoujinTorpedoAllEffectsOnOff(bool _b, params int[] _ids)
    {
        foreach (var id in _ids)
        {
            var status = G_Ring.ChrList[id];
            var chrBall = G_ChrBall[id];

            chrBall._DispBossFire(_b);

            if (_b)
            {
                status.ShowLifeGaugeIfMyClientEnemy();
                chrBall.ChgChrIdleON();
                chrBall.BackFireReStart();
            }
            else
            {
                status.HideLifeGaugeIfMyClientEnemy();
                chrBall.ChgChrIdleOFF();
                chrBall.BackFireStop();
            }
        }
    }

    private IEnumerator AntiChoujinTorpedoJumpOutOfScreen(AntiChoujinTorpedoInfo _spInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // Both attackers run their preliminary move in parallel, and the jump begins only once
        // both finish.
        List<Coroutine> coList = new List<Coroutine>();
        coList.Add(StartCoroutine(CommonOffsetJumpPreliminaryMove(_spInfo.atkMainStatus)));
        coList.Add(StartCoroutine(CommonOffsetJumpPreliminaryMove(_spInfo.atkSubStatus)));
        yield return this.WaitForCoroutineGroup(coList);

        SoundManagerUI.Instance.PlaySE(SeId.SE_58, 1.0f);

        // Both attackers fly 1000 units upward over 4.0 while their shadows shrink. The wait for
        // readiness then runs for main and sub in sequence.
        _spInfo.atkMainBall.SetOffsetMove(Vector2.zero, Vector2.up * 1000, 4.0f); //上に移動
        _spInfo.atkSubBall.SetOffsetMove(Vector2.zero, Vector2.up * 1000, 4.0f); //上に移動
        StartCoroutine(_spInfo.atkMainBall.ShadowScaleOut()); //影
        StartCoroutine(_spInfo.atkSubBall.ShadowScaleOut()); //影
        yield return StartCoroutine(_spInfo.atkMainBall.WaitForConfReady());
        yield return StartCoroutine(_spInfo.atkSubBall.WaitForConfReady());
    }

    /// <summary>
    /// 残像チェンジ
    /// </summary>
    /// <param name="_spInfo"></param>
    /// <param name="_bgDispFlag">true...潜水艇を出す</param>
    private IEnumerator AntiChoujinTorpedoSneceChange(AntiChoujinTorpedoInfo _spInfo, bool _bgDispFlag)
    {
        // The white overlay goes opaque first, so the characters, filter and background switch
        // behind it, and then fades out over 0.15 s. True enters the submarine scene and starts
        // the bubbles after the fade. False returns the characters and the saved filter alpha.
        yield return YieldInstructionCache.WaitForFixedUpdate;

        _spInfo.WhiteFadeEffect.SetActive(true);
        _spInfo.WhiteFadeEffect.script.alpha = 1.0f;
        if (_bgDispFlag)
        {
            AntiChoujinTorpedoCharaAllDisp(_spInfo, false);
            G_instance.G_SprSpFilterMD.alpha = 0.0f;
            _spInfo.BubbleEffect.gameObject.SetActive(false);
        }
        else
        {
            AntiChoujinTorpedoCharaAllDisp(_spInfo, true);
            G_instance.G_SprSpFilterMD.alpha = _spInfo.SprSpFilterBaseAlpha;
        }
        _spInfo.BgEffect.SetActive(_bgDispFlag);

        yield return this.WaitForFixedSeconds(0.2f);
        yield return StartCoroutine(Fade.FloatFade(_t =>
        {
            _spInfo.WhiteFadeEffect.script.alpha = NikuEase.Lerp(1.0f, 0.0f, _t, NikuEase.EASING.QuadIn);
        }, 0.15f));

        _spInfo.WhiteFadeEffect.SetActive(false);

        if(_bgDispFlag)
        {
            _spInfo.BubbleEffect.gameObject.SetActive(true);
        }
    }

    private void AntiChoujinTorpedoCharaAllDisp(AntiChoujinTorpedoInfo _spInfo, bool _dispFlag)
    {
        // The attackers are only ever hidden here. The targets are hidden or shown to match the
        // flag. Weak status follows the flag for everyone.
        if(!_dispFlag)
        {
            _spInfo.atkMainBall.SetCharaDispOFF();
            _spInfo.atkSubBall.SetCharaDispOFF();
        }

        _spInfo.atkMainBall.SetWeakStatus(_dispFlag);
        _spInfo.atkSubBall.SetWeakStatus(_dispFlag);
        foreach (var chrSts in _spInfo.TargetCharaList)
        {
            if (!_dispFlag)
            {
                chrSts.chrBall.SetCharaDispOFF();
            }
            else
            {
                chrSts.chrBall.SetCharaDispON();
            }
            chrSts.chrBall.SetWeakStatus(_dispFlag);
        }
    }

    private IEnumerator AntiChoujinTorpedoSubmarine(AntiChoujinTorpedoInfo _spInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // The submarine crosses from (-450, 329), travels 1200 units along the KUMO_ROT_MOVERT2Z
        // angle in deep blue over 1.5 s, and is hidden at the end.
        _spInfo.UboatEffect.script.Setup(true);
        _spInfo.UboatEffect.script.ChangeColor(AntiChoujinTorpedoInfo.DeepBlue);
        _spInfo.UboatEffect.localEulerAngles = Vector3.forward * KUMO_ROT_MOVERT2Z;
        Vector3 startPos = new Vector3(-450f, 329f, 0f);
        Vector3 endPos = startPos + (Vector3)NikuMath.GetAng2Vect(1200f, KUMO_ROT_MOVERT2Z);
        _spInfo.UboatEffect.localPosition = startPos;
        _spInfo.UboatEffect.SetActive(true);
        yield return StartCoroutine(Fade.FloatFade(_t =>
        {
            _spInfo.UboatEffect.localPosition = NikuEase.Lerp(startPos, endPos, _t, NikuEase.EASING.Linear);
        }, 1.5f));
        _spInfo.UboatEffect.SetActive(false);
    }

    private IEnumerator AntiChoujinTorpedoFireStandby(AntiChoujinTorpedoInfo _spInfo)
    {
        yield return this.WaitForFixedSeconds(0.3f);

        // The same submarine is reused in white at 1.15 scale, tilted -45 degrees. It moves 370
        // units against that angle over 0.42 s, stays visible for the firing step, and holds for
        // 0.3 s.
        _spInfo.UboatEffect.script.Setup(false);
        _spInfo.UboatEffect.script.ChangeColor(Color.white);
        _spInfo.UboatEffect.localScale = new Vector3(1.15f, 1.15f, 1f);
        _spInfo.UboatEffect.localEulerAngles = Vector3.forward * -45f;
        Vector3 startPos = new Vector3(472.5f, KUMO_ROT_DOWNPC, 0f);
        Vector3 endPos = startPos - (Vector3)NikuMath.GetAng2Vect(370f, -45);
        _spInfo.UboatEffect.SetActive(true);
        yield return StartCoroutine(Fade.FloatFade(_t =>
        {
            _spInfo.UboatEffect.localPosition = NikuEase.Lerp(startPos, endPos, _t, NikuEase.EASING.Linear);
        }, 0.42f));

        yield return this.WaitForFixedSeconds(0.3f);
    }

    private IEnumerator AntiChoujinTorpedoTorpedoFire(AntiChoujinTorpedoInfo _spInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        G_BoundEffect.SetBoundEndless(5.0);
        List<Coroutine> coList = new List<Coroutine>();

        float fireRotZ = -55f;
        _spInfo.TorpedoEffect.localEulerAngles = Vector3.forward * fireRotZ;
        // Both attackers are snapped to the launch point in status and display, so the torpedo
        // flight starts from one shared spot.
        Vector3 startPos = new Vector3(90, KUMO_ROT_MOVERT2Z, 0f);
        _spInfo.atkMainStatus.setNowPos(startPos, false);
        _spInfo.atkMainBall.SetPos(startPos);
        _spInfo.atkSubStatus.setNowPos(startPos, false);
        _spInfo.atkSubBall.SetPos(startPos);

        Vector3 stagingPost = NIKU.RING_CENTER_POS3;
        // The end point is 800 units back along -55 degrees from the launch point, not from the
        // ring center where the flight pauses.
        Vector3 endPos = startPos - (Vector3)NikuMath.GetAng2Vect(800f, fireRotZ);
        _spInfo.ShotSmokeEffect.localPosition = startPos;
        // The smoke is rotated by the angle's absolute value, 55 degrees.
        _spInfo.ShotSmokeEffect.localEulerAngles = Vector3.forward * System.Math.Abs(fireRotZ);

        yield return this.WaitForFixedSeconds(0.4f);
        SoundManagerUI.Instance.PlaySE(SeId.SE_33);
        _spInfo.TorpedoEffect.SetActive(true);
        _spInfo.ShotSmokeEffect.SetActive(true);
        _StartSkillOnomatopoeiaPosAssign(0f, 85f, 0f);

        // The sub attacker flies to the ring center over 0.65 s while the raid coroutine runs in
        // parallel. The bound effect is stopped 0.15 s in.
        coList.Add(StartCoroutine(Fade.FloatFade(_t =>
        {
            Vector3 pos = NikuEase.Lerp(startPos, stagingPost, _t, NikuEase.EASING.Linear);
            _spInfo.atkSubStatus.setNowPos(pos, false);
            _spInfo.atkSubBall.SetPos(pos);
        }, 0.65f)));

        coList.Add(StartCoroutine(AntiChoujinTorpedoRaidOn(_spInfo, stagingPost, 0.65f)));

        yield return this.WaitForFixedSeconds(0.15f);
        G_BoundEffect.SetBoundFinish();
        yield return this.WaitForCoroutineGroup(coList);

        // After both parallel coroutines finish, both attackers ease together from the ring center
        // to the end point. The main attacker is hidden afterward.
        yield return StartCoroutine(Fade.FloatFade(_t =>
        {
            Vector3 pos = NikuEase.Lerp(stagingPost, endPos, _t, NikuEase.EASING.CircuOut);
            _spInfo.atkSubStatus.setNowPos(pos, false);
            _spInfo.atkSubBall.SetPos(pos);
            _spInfo.atkMainStatus.setNowPos(pos, false);
            _spInfo.atkMainBall.SetPos(pos);
        }, 0.42f));
        _spInfo.atkMainBall.SetCharaDispOFF();
    }
}
