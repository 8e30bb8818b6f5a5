/*
 * Holds skill sequences for the battle screen: damage and cleanup helpers for MotoCrash, movement,
 * wall and hit helpers for Tearrain, and the full Space Debri and Eight Leg Lock sequences. The
 * public entry points switch the phase status to SKLEXECWAIT and start a coroutine. That coroutine
 * chains the stages with yield return StartCoroutine, so each stage finishes before the next
 * begins. The stages read the class-wide ids G_SklUseID, G_TagRunID, G_SklHitID and
 * G_Ring.G_PhaseID. Per-run state travels in an info object (SpaceDebriInfo, EightLegLockInfo)
 * that every stage receives. Space Debri ends by setting TURNEND.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using NORVIRIX;

/// <summary>
/// バトル画面の状態ベースの処理を扱うクラス
/// 状態依存の関数群が集まっているインスタンスで、かなりのコンテキストが要求される
/// </summary>
public partial class SeqBattle : UIBase
{
    /// <summary>
    /// ノックアウト時のダメージ値を引き出す
    /// </summary>
    /// <param name="_skillDamage">スキル影響を踏まえた生のダメージ値</param>
    /// <returns>ノックアウト時のダメージ値</returns>
    private int MotoCrashDamage(int _skillDamage)
    {
        // Applies the full skill damage to the hit character and keeps the returned value as the
        // amount that counts.
        int trueDamage = (int)ACTUAL_SP_UpdateDmage
            (G_SklHitID, G_SklUseID, _skillDamage, -1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        // 表示内容はやられるまで
        int deadDamage = G_Ring.ChrList[G_SklHitID].getSklDmage();

        // The popup shows the applied damage minus the hit character's getSklDmage value, not the
        // full amount. For example, 500 applied and 120 read gives a popup of 380, while the
        // method still returns 500.
        SetHitDmagePos(G_SklHitID, G_SklUseID, trueDamage - deadDamage, false, false, true);

        return trueDamage;
    }

    /// <summary>
    /// 被弾者がやられた場合の待機
    /// </summary>
    /// <param name="_parames">パラメータリスト</param>
    private IEnumerator MotoCrashDeadEnd(SeqBattle.MotoCrashParames _parames)
    {
        // Waits one fixed update so the knockout state from the damage step can be read.
        yield return YieldInstructionCache.WaitForFixedUpdate;

        bool isDeadEnd = false;
        // やられたら
        if (isDownDead(G_SklHitID))
        {
            // Marks the receiver with SKLFLAG3 so later steps can tell that the character went
            // down.
            _parames.rcvMainStatus.setStatusFlag(NIKU_ENUMS.CHRSTATUSFLAG.SKLFLAG3);
            isDeadEnd = true;
        }

        // やられの/ボスじゃねぇ/どっちもじゃないと待ちの無視
        if (RingCashManager.GetBossSlot() != G_SklHitID && isDeadEnd)
        {
            // Pauses 0.4 s only when the hit character went down and is not in the boss slot. A
            // boss or a survivor continues at once.
            yield return this.WaitForFixedSeconds(0.4f);
        }
    }

    /// <summary>
    /// 終了後処理をおこなう
    /// </summary>
    /// <param name="_parames">パラメータリスト</param>
    private IEnumerator MotoCrashAfterAction(MotoCrashParames _parames)
    {
        // Waits one fixed update so the alive check sees this frame's result.
        yield return YieldInstructionCache.WaitForFixedUpdate;

        if (isChrAlive(G_SklHitID))
        {
            float enemySizeH = _parames.rcvMainStatus.sizeH;

            Vector2 startPos = _parames.rcvMainStatus.nowpos;
            // Keeps the survivor's whole body inside the ring's x range of -300..300, inset by its
            // sizeH. With sizeH 40 and x 280, the target x becomes 260; y is unchanged.
            float endPosX = Mathf.Clamp(startPos.x, -300.0f + enemySizeH, 300.0f - enemySizeH);
            Vector2 endPos = new Vector2(endPosX, startPos.y);
            
            // The move runs inside ChrBall, and the loop below waits until its state returns to
            // CONF_READY.
            _parames.rcvMainBall.SetCommonMove(startPos, endPos, PB_1ST_JUMP_HEIGHT);

            while (_parames.rcvMainBall.GetConf() != ChrBall.CONF_STS.CONF_READY)
            {
                yield return YieldInstructionCache.WaitForFixedUpdate;
            }

            // 怯みを表示
            _parames.rcvMainBall.SetBatStatusEffect(NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.STUN, 2, 0, false, -1, -1);
            
            // Clears the tilt and restores the wait pose and idle motion once the survivor has
            // landed and shows the stun icon.
            _parames.rcvMainBall.SetOffsetRotZ(0.0f, false);
            SetCharaPat(G_SklHitID, NIKU_ENUMS.DISPPAT.WAIT);
            _parames.rcvMainBall.ChgChrIdleON();
        }

        // The attacking pair returns to idle whether or not the target survived.
        _parames.atkMainBall.ChgChrIdleON();
        _parames.atkSubBall.ChgChrIdleON();
    }


    /// <summary>
    /// テーレインスター:フェーズスタート
    /// </summary>
    public void PhaseTearrainStart()
    {
        // Public entry that the phase dispatcher calls to start the Tearrain skill.
        _PhaseTearrainStart();
    }

    /// <summary>
    /// 必殺技:矢印
    /// </summary>
    public void TearrainSkillArrow(bool _firstFlag)
    {
        // Draws the aiming arrow through _UpdateArea1, passing 0 as its second argument.
        _UpdateArea1(_firstFlag, 0);
    }


    /// <summary>
    /// Resets the phase character's pose and tilt, then holds the phase in SKLEXECWAIT while the
    /// coroutine runs.
    /// </summary>
    private void _PhaseTearrainStart()
    {
        SetCharaPat(G_Ring.G_PhaseID, NIKU_ENUMS.DISPPAT.WAIT);
        G_ChrBall[G_Ring.G_PhaseID].SetOffsetRotZ(0.0f, false);

        SetPhaseSts(SeqBattle.PHASE_STS.SKLEXECWAIT);

        StartCoroutine(_CharacterChage_Smokebom_Co());
    }

    /// <summary>
    /// Hides both characters and attaches the skill effect to one of them. The caller receives the
    /// spawned object through _callback, because a coroutine cannot return a value.
    /// </summary>
    private IEnumerator CharacterChage(ChrStatus _mainStatus, ChrBall _mainBall, ChrStatus _tagStatus, ChrBall _tagBall, float _hitsize, bool _sizeMainFlg, Action<GameObject> _callback)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // Turns off the display, back fire and boss fire for both balls; the effect object is
        // shown in their place.
        _mainBall.BackFireOFF();
        _mainBall.SetCharaDispOFF();
        _mainBall._DispBossFire(false);
        _tagBall.BackFireOFF();
        _tagBall.SetCharaDispOFF();
        _tagBall._DispBossFire(false);

        ChrBall effectSetChrBall = null;
        Vector3 effectSetPos = Vector3.zero;
        if (_sizeMainFlg)
        {
            effectSetChrBall = _mainBall;
            // Puts the effect _hitsize away from the chosen ball's centre, at a right angle to the
            // direction of travel: -90° for the main ball and +90° for the tag ball.
            effectSetPos = NikuMath.GetAng2Vect(_hitsize, _mainStatus.getMoveDir() - 90.0f);
        }
        else
        {
            effectSetChrBall = _tagBall;
            effectSetPos = NikuMath.GetAng2Vect(_hitsize, _tagStatus.getMoveDir() + 90.0f);
        }

        // Puts both the skill user and the tag runner into SKLFLAG1 for the duration of the skill.
        SetCharaStatus(G_SklUseID, NIKU_ENUMS.CHRSTATUSFLAG.SKLFLAG1);
        SetCharaStatus(G_TagRunID, NIKU_ENUMS.CHRSTATUSFLAG.SKLFLAG1);
        
        GameObject effectObj = Instantiate(GetSkillEffect(), Vector3.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject;
        NGUITools.SetLayer(effectObj, effectSetChrBall.G_TransChrBase.gameObject.layer);
        effectObj.transform.parent = effectSetChrBall.G_TransChrBase;
        effectObj.transform.localScale = new Vector3(1, 1, 1);
        effectObj.transform.localPosition = effectSetPos;
        // Turns the effect so it faces 90° from the main character's move direction, whichever
        // ball it is attached to.
        effectObj.transform.localEulerAngles = Vector3.forward * (float)(_mainStatus.getMoveDir() + 90.0f);

        ParticleSystem effectTrail = effectObj.GetComponentInChildren<ParticleSystem>();
        // The trail is stopped, cleared and deactivated right after spawning. Particles emitted
        // before the object was reparented and positioned are thrown away, and emission restarts
        // one fixed update later at its final place.
        effectTrail.Stop();
        effectTrail.Clear();

        effectTrail.gameObject.SetActive(false);

        yield return YieldInstructionCache.WaitForFixedUpdate;

        if (effectTrail != null)
        {
            effectTrail.gameObject.SetActive(true);
            effectTrail.Play();
            effectTrail.Clear();
        }

        // Hands the effect object to the caller, which owns it from now on.
        _callback(effectObj);
    }

    private void TearrainMove(ChrStatus _mainStatus, ChrStatus _tagStatus)
    {
        // Moves both characters by the same velocity, so the gap between them never changes here.
        double moveSpd = _mainStatus.getMoveSpd();
        // Scales the per-step speed by deltaTime over a fixed reference frame time. A frame
        // exactly that long leaves the speed as it is, and a frame twice as long doubles the step.
        moveSpd *= (Time.deltaTime / 0.01656659f);
        double moveDir = _mainStatus.getMoveDir();
        Vector2 velocity = NikuMath.GetAng2Vect(moveSpd, moveDir);

        Vector2 mainChrPos = _mainStatus.nowpos2;
        Vector2 tagChrPos = _tagStatus.nowpos2;

        mainChrPos += velocity;
        tagChrPos += velocity;

        _mainStatus.setNowPos(mainChrPos);
        _tagStatus.setNowPos(tagChrPos);
    }

    /// <summary>
    /// Keeps the pair inside the ring (x -300..300, y -260..440). Returns true and can trigger the
    /// rope effect when any edge was touched.
    /// </summary>
    private bool TearrainWallCheck(ChrStatus _mainStatus, ChrStatus _tagStatus, float _hitsize, bool _ropemoveFlg = true)
    {
        Vector2 mainPos = _mainStatus.nowpos2;
        Vector2 tagPos = _tagStatus.nowpos2;

        bool moveWF = false;

        // When one body's circle reaches a wall, it is pushed to _hitsize + 2 inside that wall.
        // The other body is placed a further _hitsize + 2 inward on the same axis, so the pair
        // lines up along it. For example, with _hitsize 30 and main x -280, main becomes -268 and
        // tag becomes -236.
        if (mainPos.x - _hitsize <= -300.0f)
        {
            mainPos.x = -300.0f + _hitsize + 2.0f;
            tagPos.x = mainPos.x + _hitsize + 2.0f;
            moveWF = true;
        }
        else if (tagPos.x - _hitsize <= -300.0f)
        {
            tagPos.x = -300.0f + _hitsize + 2.0f;
            mainPos.x = tagPos.x + _hitsize + 2.0f;
            moveWF = true;
        }

        // The right-side check runs after the left one and uses the corrected positions, so both
        // pushes can happen in one call.
        if (mainPos.x + _hitsize >= 300.0f)
        {
            mainPos.x = 300.0f - _hitsize - 2.0f;
            tagPos.x = mainPos.x - _hitsize - 2.0f;
            moveWF = true;
        }
        else if (tagPos.x + _hitsize >= 300.0f)
        {
            tagPos.x = 300.0f - _hitsize - 2.0f;
            mainPos.x = tagPos.x - _hitsize - 2.0f;
            moveWF = true;
        }

        bool moveHF = false;

        if (mainPos.y - _hitsize <= -260.0f)
        {
            mainPos.y = -260.0f + _hitsize + 2.0f;
            tagPos.y = mainPos.y + _hitsize + 2.0f;
            moveHF = true;
        }
        else if (tagPos.y - _hitsize <= -260.0f)
        {
            tagPos.y = -260.0f + _hitsize + 2.0f;
            mainPos.y = tagPos.y + _hitsize + 2.0f;
            moveHF = true;
        }

        if (mainPos.y + _hitsize >= 440.0f)
        {
            mainPos.y = 440.0f - _hitsize - 2.0f;
            tagPos.y = mainPos.y - _hitsize - 2.0f;
            moveHF = true;
        }
        else if (tagPos.y + _hitsize >= 440.0f)
        {
            tagPos.y = 440.0f - _hitsize - 2.0f;
            mainPos.y = tagPos.y - _hitsize - 2.0f;
            moveHF = true;
        }

        // Positions are written back even when nothing touched a wall.
        _mainStatus.setNowPos(mainPos);
        _tagStatus.setNowPos(tagPos);
        if (moveWF || moveHF)
        {
            if (_ropemoveFlg)
            {
                // The rope reacts at the main character's corrected position, on the axes that
                // were hit.
                SetHitRope(mainPos.x, mainPos.y, moveWF, moveHF);
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Tests the main body first, then the tag body, against one target. Returns 0 with no side
    /// effects when neither overlaps it.
    /// </summary>
    private int TearrainHitDamage(int _hitID, ChrStatus _mainStatus, ChrStatus _tagStatus, float _hitsize, List<int> _hitIDList)
    {
        ChrStatus hitTargetStatus = G_Ring.ChrList[_hitID];

        float dis = Vector2.Distance(_mainStatus.nowpos2, hitTargetStatus.nowpos2);
        bool hitWeak = false;
        int dmg = 0;
        // Two bodies overlap when their centres are no farther apart than _hitsize plus the
        // target's sizeH.
        if (dis > _hitsize + hitTargetStatus.sizeH)
        {
            dis = Vector2.Distance(_tagStatus.nowpos2, hitTargetStatus.nowpos2);
            if (dis > _hitsize + hitTargetStatus.sizeH)
            {
                return 0;
            }

            // When only the tag body touches, the weak-point check uses the tag runner as the
            // attacker instead of the skill user.
            hitWeak = ChkHitWeak(_hitID, G_TagRunID, -1);
            dmg = GetSkillDamageWeakCheck(_hitID, hitWeak);
        }
        else
        {
            hitWeak = ChkHitWeak(_hitID, G_SklUseID, -1);
            dmg = GetSkillDamageWeakCheck(_hitID, hitWeak);
        }

        // Each target is recorded once in the caller's list, however many times it is hit.
        if (!_hitIDList.Contains(_hitID))
        {
            _hitIDList.Add(_hitID);
        }

        // The hit is registered against the skill user at the main character's position, and the
        // effect spawns at the midpoint between main and target, even when the tag body made
        // contact.
        HitManager.setHit(G_SklUseID, _hitID, _mainStatus.nowpos2);

        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_29, 1.0f);
        Vector2 hitPos = NikuMath.GetMedPoint(_mainStatus.nowpos2, hitTargetStatus.nowpos2);
        _SetSkillHitEffect(G_SklUseID, _hitID, hitPos, 0.2f, true, hitWeak, _mainStatus, 1.0f, 1.0f, false);
        _StartSkillOnomatopoeia(G_SklUseID, 130.0f, 150.0f, false, 1.0f, 1.0f);
        SetCharaPat(_hitID, NIKU_ENUMS.DISPPAT.DMAGE);
		// The damage is credited to the phase character, not to G_SklUseID.
		int addDmg = (int)ACTUAL_SP_UpdateDmage(_hitID, G_Ring.G_PhaseID, dmg, -1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        SetHitDmagePos(_hitID, G_Ring.G_PhaseID, addDmg);

        // The hit-stop length comes from the main character's getMoveSpd2Val, so it varies with
        // speed. It is applied to the tag runner, which is also flagged SKLFLAG2.
        float time = (float)_mainStatus.getMoveSpd2Val();
        HitStop.Instance.SetHitStop(G_TagRunID, NIKU_ENUMS.HITTYPE.ATACK, true, time);
        _tagStatus.setStatusFlag(NIKU_ENUMS.CHRSTATUSFLAG.SKLFLAG2);

        return addDmg;
    }

    /// <summary>
    /// Jumps both characters from wherever they are now back to the given start points (height 160,
    /// factor 4.0). Finishes only when both have landed.
    /// </summary>
    private IEnumerator TearrainReturnJump(int _mainID, int _tagRunID, Vector2 _startpos, Vector2 _startpos2)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        SetCharaPat(_mainID, NIKU_ENUMS.DISPPAT.WAIT);
        SetCharaPat(_tagRunID, NIKU_ENUMS.DISPPAT.WAIT);

        ChrBall mainBall = G_ChrBall[_mainID];
        ChrBall tagBall = G_ChrBall[_tagRunID];

        mainBall.SetOffsetRotZ(0, false);
        tagBall.SetOffsetRotZ(0, false);

        Vector2 stpos = G_Ring.ChrList[_mainID].nowpos2;
        Vector2 stpos2 = G_Ring.ChrList[_tagRunID].nowpos2;

        mainBall.SetCommonJump(stpos, _startpos, 160.0f, 4.0f);
        tagBall.SetCommonJump(stpos2, _startpos2, 160.0f, 4.0f);

        // Keeps waiting until both balls report ready; one landing early is not enough.
        while(!mainBall.IsConfReady() || !tagBall.IsConfReady())
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }
    }


    /// <summary>
    /// スペースデブリ:フェーズスタート
    /// </summary>
    public void PhaseSpaceDebriStart()
    {
        // Public entry that starts the Space Debri skill.
        _PhaseSpaceDebriStart();
    }

    /// <summary>
    /// スペースデブリ:矢印
    /// </summary>
    public void SpaceDebriArrowSkillArrow(bool _firstFlag)
    {
        ChrStatus aPhaseChar = G_Ring.ChrList[G_Ring.G_PhaseID];
        // The skill rank is clamped to 1..4 before the radius lookup. That radius is divided by
        // PHANTOM_FALL_SCALE to get the arrow's drawn area.
        int skillRank = StageDataManager.Instance.GetCharaSkillRank2(aPhaseChar.chrid);
        int drawRank = Mathf.Clamp(skillRank, 1, 4);
        float hitRadius = SpaceDebriInfo.GetHitAreaRadiusByRank(drawRank) / PHANTOM_FALL_SCALE;

        _UpdateSingleTargetArrowWithArea(_firstFlag, hitRadius);
    }

    private void _PhaseSpaceDebriStart()
    {
        SetCharaPat(G_Ring.G_PhaseID, NIKU_ENUMS.DISPPAT.WAIT);
        G_ChrBall[G_Ring.G_PhaseID].SetOffsetRotZ(0, false);

        SetPhaseSts(SeqBattle.PHASE_STS.SKLEXECWAIT);

        // Builds the per-run state shared by every Space Debri stage.
        SpaceDebriInfo execInfo = new SpaceDebriInfo();
        execInfo.Initialize(G_SklUseID, G_TagRunID, G_SkillType2);
        // The landing point is the hit target's position at skill start. Later movement by the
        // target does not change where the debris falls.
        execInfo.fallPos = GetChrStatus(G_SklHitID).nowpos;

        StartCoroutine(_PhaseSP_SpaceDebri(execInfo));
    }

    /// <summary>
    /// Runs the stages in order: approach, cut-in, launch, return from launch, debris fall, then
    /// the parallel restore and mob reaction, and finally cleanup.
    /// </summary>
    private IEnumerator _PhaseSP_SpaceDebri(SpaceDebriInfo _execInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        yield return StartCoroutine(SpaceDebriInitPositionMotion(_execInfo));

        yield return StartCoroutine(StartToEndCutinCo());

        yield return StartCoroutine(SpaceDebriLaunchRocketMotion(_execInfo));

        yield return StartCoroutine(SpaceDebriAfterLaunchMotion(_execInfo));

        yield return StartCoroutine(SpaceDebriFallDebriMotion(_execInfo));

        // コルーチンを二つ並列で動かして遅い方を待つ
        Coroutine restorePosCo = StartCoroutine(SpaceDebriRestorePositionMotion(_execInfo));

        // The mob reaction is sized by the total damage that SpaceDebriHitCheck has just added up.
        yield return StartCoroutine(spMobAnaStart(_execInfo.totalDamage));

        // Waits for the position restore that was started before the mob reaction. Whichever of
        // the two takes longer sets when cleanup begins.
        yield return restorePosCo;

        yield return StartCoroutine(SpaceDebriRestoreMotion(_execInfo));

        // TURNEND goes up only after every stage has finished.
        SetPhaseSts(SeqBattle.PHASE_STS.TURNEND);
    }

    /// <summary>
    /// 必殺演出の準備
    /// </summary>
    private IEnumerator SpaceDebriInitPositionMotion(SpaceDebriInfo _execInfo)
    {
        // カメラを必殺キャラへ寄せる
        RingCamera.ZoomINCHR(_execInfo.atkSubId, _execInfo.atkSubId, 0.25f);

        // 位置移動中にキャラが回転しないように止める
        _execInfo.atkMainBall.ChgChrIdleOFF();
        // Stops idle motion on both attackers for the whole special move; SpaceDebriRestoreMotion
        // turns it back on.
        _execInfo.atkSubBall.ChgChrIdleOFF();

        // 周囲を暗くして必殺をめだたせる
        _DispSpChrEffectDefaultChrId(false, _execInfo.atkSubId);

        #region このスキルSP限定処理

        // Turns sorting off for the special move; SpaceDebriAfterLaunchMotion turns it back on.
        SortFlag = false;

        // 決定ボタン連打しがちなので、無入力時間を1f挟む
        yield return YieldInstructionCache.WaitForEndOfFrame;

        // Draws the main attacker (860) above the sub attacker (856).
        _execInfo.atkSubBall.SetPriority(856);
        _execInfo.atkMainBall.SetPriority(860);

        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE2VSALL, false);

        // ロケットを発射する位置まで移動する
        bool isRingRight = (_execInfo.atkSubStatus.nowpos.x > 0.0f);

        // The side-by-side gap is 70% of the two sizeH values added together. For example, 40 and
        // 40 give 56.
        Vector2 offset = (Vector2.right * (_execInfo.atkMainStatus.sizeH + _execInfo.atkSubStatus.sizeH) * 0.7f);

        // Which pair moves depends on which half of the ring the sub attacker is on. On the right,
        // the main jumps onto the sub's spot and the sub steps left by the gap. On the left, only
        // the main jumps, landing the gap to the sub's right.
        if (isRingRight)
        {
            Vector2 mainJumpEndPos = _execInfo.atkSubStatus.nowpos2;
            Vector2 subJumpEndPos = _execInfo.atkSubStatus.nowpos2 - offset;
            _execInfo.atkMainBall.SetCommonJumpTo(mainJumpEndPos, 160.0f, 4.0f);
            _execInfo.atkSubBall.SetCommonJumpTo(subJumpEndPos, 160.0f, 4.0f);
        }
        else
        {
            Vector2 subJumpEndPos = _execInfo.atkSubStatus.nowpos2 + offset;
            _execInfo.atkMainBall.SetCommonJumpTo(subJumpEndPos, 160.0f, 4.0f);
        }
        #endregion

        // ジャンプの完了を待つ
        yield return StartCoroutine(_execInfo.atkMainBall.WaitForConfReady());
        // The sub's wait returns at once in the left-side case, because it was never told to jump.
        yield return StartCoroutine(_execInfo.atkSubBall.WaitForConfReady());

        yield return this.WaitForFixedSeconds(0.2f);

        if (_execInfo.atkMainStatus.isMyClientEnemy)
        {
            // Hides the main attacker's gauge when it is flagged isMyClientEnemy;
            // SpaceDebriRestorePositionMotion shows it again.
            _execInfo.atkMainLife.SetGuageDispOFF();
        }
    }

    /// <summary>
    /// 必殺演出の特殊なモーション
    /// </summary>
    private IEnumerator SpaceDebriLaunchRocketMotion(SpaceDebriInfo _execInfo)
    {
        // Each wait below sets the pace of the launch animation: vibrate, change into the rocket
        // and meteor forms, ignite, rise, land effect.
        _DispSpChrEffectJump(false, _execInfo.atkMainId);

        // テクテク移動モーションを止める
        _execInfo.atkMainBall.ChgChrIdleOFF();
        _execInfo.atkSubBall.ChgChrIdleOFF();

        yield return this.WaitForFixedSeconds(0.15f);

        // 発射準備の描写
        _execInfo.atkMainBall.SetCharaVibe(1.2f);
        _execInfo.atkSubBall.SetCharaVibe(1.2f);

        yield return this.WaitForFixedSeconds(0.15f);

        // Swaps both attackers for their rocket and meteor effect objects;
        // SpaceDebriAfterLaunchMotion swaps them back.
        SpaceDebriShowSputnikTrans(_execInfo);
        SpaceDebriShowMeteoTrans(_execInfo);

        yield return this.WaitForFixedSeconds(0.15f);

        _execInfo.atkMainBall.ClrCharaVibe();
        _execInfo.atkSubBall.ClrCharaVibe();

        yield return this.WaitForFixedSeconds(KUMO_SPD_WAIT);

        _execInfo.sputnikTransEffect.ShowFire();

        // Starts an endless bound effect for the duration of the rise; SetBoundFinish stops it
        // after the ball is ready again.
        G_BoundEffect.SetBoundEndless(5.0);

        _execInfo.atkMainBall.SetCharaVibe(1.0f);

        Vector2 startPos = new Vector2(0.0f, 0.0f);
        Vector2 endPos = new Vector2(0.0f, 800.0f);

        yield return this.WaitForFixedSeconds(1.0f);

        // ChrBall の移動は、内部で揺れオフを呼び出すかもしれないし、明示的にオフを設定する
        _execInfo.atkMainBall.ClrCharaVibe();

        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_61, 1.0f);

        SpaceDebriShowSmoke(_execInfo);

        // Lifts the main ball's drawn offset from (0,0) to (0,800) over 3.0, while its shadow
        // shrinks in parallel. Its ring position stays the same.
        _execInfo.atkMainBall.SetOffsetMove(startPos, endPos, 3.0f);

        StartCoroutine(_execInfo.atkMainBall.ShadowScaleOut(0.15f, 0.0f, 0.0f));

        yield return StartCoroutine(_execInfo.atkMainBall.WaitForConfReady());

        G_BoundEffect.SetBoundFinish();

        yield return this.WaitForFixedSeconds(1.0f);

        SpaceDebriHideSmoke(_execInfo);
    }

    /// <summary>
    /// Spawns two smoke effects, each with a UIPanel at depth 400. Shell smoke goes under the
    /// character base and shot smoke under the ball itself. Both are stored so SpaceDebriHideSmoke
    /// can remove them.
    /// </summary>
    private void SpaceDebriShowSmoke(SpaceDebriInfo _execInfo)
    {
        GameObject shellSmokeObj = Instantiate(_GetSpOtherEffectPrefab("ShellSmoke", "1"), Vector3.zero,
            Quaternion.LookRotation(Vector3.forward)) as GameObject;
        UIPanel panel = shellSmokeObj.AddComponent<UIPanel>();
        if (panel)
        {
            panel.depth = 400;
        }

        shellSmokeObj.transform.parent = _execInfo.atkMainBall.G_TransChrBase;
        shellSmokeObj.transform.Identify();

        // Switches off the darkblood child of the shell smoke.
        GameObject darkGroundObj = shellSmokeObj.transform.FindChild("base/light/darkblood").gameObject;
        if (darkGroundObj)
        {
            darkGroundObj.gameObject.SetActive(false);
        }

        _execInfo.shellSmokeObj = shellSmokeObj;

        GameObject shotSmokeObj = Instantiate(_GetSpOtherEffectPrefab("ShotSmoke", "1"), Vector3.zero,
            Quaternion.LookRotation(Vector3.forward)) as GameObject;
        
        UIPanel panelShotSmoke = shotSmokeObj.AddComponent<UIPanel>();
        if (panelShotSmoke)
        {
            panelShotSmoke.depth = 400;
        }

        shotSmokeObj.transform.parent = _execInfo.atkMainBall.transform;
        shotSmokeObj.transform.Identify();

        _execInfo.shotSmokeObj = shotSmokeObj;
    }

    /// <summary>
    /// Destroys whichever smoke objects exist; a missing one is skipped.
    /// </summary>
    private void SpaceDebriHideSmoke(SpaceDebriInfo _execInfo)
    {
        if (_execInfo.shotSmokeObj)
        {
            Destroy(_execInfo.shotSmokeObj);
        }

        if (_execInfo.shellSmokeObj)
        {
            Destroy(_execInfo.shellSmokeObj);
        }
    }

    private IEnumerator SpaceDebriAfterLaunchMotion(SpaceDebriInfo _execInfo)
    {
        // Turns sorting back on, which was off since SpaceDebriInitPositionMotion.
        SortFlag = true;

        // 決定ボタン連打しがちなので、無入力時間を1f挟む
        yield return YieldInstructionCache.WaitForEndOfFrame;

        // Removes SKLFLAG1 from both attackers once the launch is over.
        _execInfo.atkMainStatus.clrStatusFlag(NIKU_ENUMS.CHRSTATUSFLAG.SKLFLAG1);
        _execInfo.atkSubStatus.clrStatusFlag(NIKU_ENUMS.CHRSTATUSFLAG.SKLFLAG1);

        Vector2 tmpPos2 = _execInfo.atkMainBall.GetOffsetPos();
        // Brings the main ball's offset from its raised position back to zero over KUMO_SPD_WAIT,
        // with quadratic ease-in. This fade is not waited on and overlaps the steps below.
        StartCoroutine(Fade.FloatFade(t => _execInfo.atkMainBall.SetOffsetPos(Fade.Lerp(tmpPos2, Vector2.zero, t, Easing.QuadIn)), KUMO_SPD_WAIT));

        _execInfo.atkSubBall.SetCharaVibe(1.0f);

        yield return this.WaitForFixedSeconds(0.5f);

        // Puts both attackers back in place of their effect forms while the sub stops vibrating.
        SpaceDebriHideSputnikTrans(_execInfo);
        SpaceDebriHideMeteoTrans(_execInfo);

        _execInfo.atkSubBall.ClrCharaVibe();

        yield return this.WaitForFixedSeconds(1.0f);
    }

    private IEnumerator SpaceDebriFallDebriMotion(SpaceDebriInfo _execInfo)
    {
        // Points the camera at the stored landing point before the debris appears.
        RingCamera.ZoomInFree(_execInfo.fallPos.x, _execInfo.fallPos.y, 0.25f, false);

        // デブリが降ってくるまでの待機
        yield return this.WaitForFixedSeconds(KUMO_SPD_WAIT);

        SpaceDebriShowDebriFallEffect(_execInfo);

        // The hit check runs only after the fall animation finishes, so damage lines up with the
        // impact.
        yield return StartCoroutine(_execInfo.debriFallEffect.FallAnimationPlay(_execInfo.debriScale));

        SpaceDebriHitCheck(_execInfo);

        yield return this.WaitForFixedSeconds(1.0f);

        Destroy(_execInfo.debriFallEffect.gameObject);
    }

    /// <summary>
    /// Checks character slots 0..19, skipping the skill user and anything not targetable. Each
    /// target whose centre is within hitAreaRadius plus half its sizeH of the landing point takes
    /// damage and knockback. That damage is added to totalDamage.
    /// </summary>
    private void SpaceDebriHitCheck(SpaceDebriInfo _execInfo)
    {
        float hitRadius = _execInfo.hitAreaRadius;

        for (int fi = 0; fi < 20; fi++)
        {
            if (fi == G_SklUseID)
            {
                continue;
            }

            ChrStatus targetStatus = G_Ring.ChrList[fi];
            if (false == targetStatus.isTargetChr())
            {
                continue;
            }

            // Only half the target's sizeH counts here. For example, radius 100 and sizeH 40 give
            // a reach of 120.
            float halfDmgSize = hitRadius + (targetStatus.sizeH * 0.5f);
            float dis = Vector2.Distance(_execInfo.fallPos, targetStatus.nowpos2);
            if (dis > halfDmgSize)
            {
                continue;
            }

            _SetSkillHitEffect(G_SklUseID, fi, targetStatus.nowpos, 0.25f, false, false, _execInfo.skillUseStatus, 1.0f, 1.0f, false);
            targetStatus.chrBall.SetKnockBack();
            int dmg = (int)GetSkillDmage(targetStatus.chrid);

            // The damage is looked up and applied by the target's chrid, while the popup uses the
            // loop index fi.
            int addDmg = (int)ACTUAL_SP_UpdateDmage(targetStatus.chrid, G_SklUseID, dmg, -1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
            SetHitDmagePos(fi, G_SklUseID, addDmg, false, false, true);

            _execInfo.totalDamage += addDmg;
        }
    }

    #region SpraceDebri特殊演出
    /// <summary>
    /// Loads the named Space Debri prefab with variant "1".
    /// </summary>
    private GameObject SpaceDebriGetEffectPrefab(SpaceDebriInfo _execInfo, string name)
    {
        GameObject obj = _GetSpOtherEffectPrefab(name, "1");

        return obj;
    }

    /// <summary>
    /// Spawns the rocket form on this object's layer, under the parent of the main ball's head,
    /// with an identity local transform. Hides the main ball and keeps the SpaceDebriRocketEffect
    /// component so it can fire later and be destroyed.
    /// </summary>
    private void SpaceDebriShowSputnikTrans(SpaceDebriInfo _execInfo)
    {
        GameObject prefab = SpaceDebriGetEffectPrefab(_execInfo, "SputnikTrans");

        GameObject transIsEffectObj = Instantiate(prefab, Vector3.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject;
        if (transIsEffectObj)
        {
            NGUITools.SetLayer(transIsEffectObj, gameObject.layer);

            transIsEffectObj.SetParent(_execInfo.atkMainBall.G_BallHeadTrn.parent);
            transIsEffectObj.transform.Identify();

            _execInfo.atkMainBall.SetCharaDispOFF();
        }
        _execInfo.sputnikTransEffect = transIsEffectObj.GetComponent<SpaceDebriRocketEffect>();

        _execInfo.atkMainBall.BackFireOFF();
    }

    /// <summary>
    /// Does the same for the sub ball with the meteor form, keeping the GameObject itself.
    /// </summary>
    private void SpaceDebriShowMeteoTrans(SpaceDebriInfo _execInfo)
    {
        GameObject prefab = SpaceDebriGetEffectPrefab(_execInfo, "MeteoTrans");

        GameObject transMeteoEffectObj = Instantiate(prefab, Vector3.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject;
        if (transMeteoEffectObj != null)
        {
            NGUITools.SetLayer(transMeteoEffectObj, gameObject.layer);

            transMeteoEffectObj.SetParent(_execInfo.atkSubBall.G_BallHeadTrn.parent);
            transMeteoEffectObj.transform.Identify();

            _execInfo.atkSubBall.SetCharaDispOFF();
        }
        _execInfo.meteoTransEffect = transMeteoEffectObj;

        _execInfo.atkSubBall.BackFireOFF();
    }

    private void SpaceDebriHideSputnikTrans(SpaceDebriInfo _execInfo)
    {
        // Destroying the rocket's GameObject and showing the character again undoes
        // SpaceDebriShowSputnikTrans.
        Destroy(_execInfo.sputnikTransEffect.gameObject);
        _execInfo.atkMainBall.SetCharaDispON();
    }

    private void SpaceDebriHideMeteoTrans(SpaceDebriInfo _execInfo)
    {
        Destroy(_execInfo.meteoTransEffect);
        _execInfo.atkSubBall.SetCharaDispON();
    }

    /// <summary>
    /// Spawns the debris through ParticleEffect, places it at the landing point and keeps its fall
    /// component for the animation and the later Destroy.
    /// </summary>
    private void SpaceDebriShowDebriFallEffect(SpaceDebriInfo _execInfo)
    {
        GameObject prefab = SpaceDebriGetEffectPrefab(_execInfo, "Debri");
        GameObject debriFallEffectObj = ParticleEffect.Instance.SetOhertEffect(prefab, 0.0f);
        if (debriFallEffectObj)
        {
            debriFallEffectObj.transform.localPosition = _execInfo.fallPos;
            debriFallEffectObj.SetActive(true);
        }
        _execInfo.debriFallEffect = debriFallEffectObj.GetComponent<SpaceDebriDebriFallEffect>();
    }
    #endregion

    #region 処理後始末

    /// <summary>
    /// Jumps the main attacker back to its starting position. The sub jumps back only when
    /// G_SkillType2.IsMain(); otherwise its wait below returns at once.
    /// </summary>
    private IEnumerator SpaceDebriRestorePositionMotion(SpaceDebriInfo _execInfo)
    {
        _execInfo.atkMainBall.SetCommonJumpTo(_execInfo.atkMainInitialPos, 160.0f, 4.0f);

        if (G_SkillType2.IsMain())
        {
            _execInfo.atkSubBall.SetCommonJumpTo(_execInfo.atkSubInitialPos, 160.0f, 4.0f);
        }

        yield return StartCoroutine(_execInfo.atkMainBall.WaitForConfReady());
        yield return StartCoroutine(_execInfo.atkSubBall.WaitForConfReady());

        // Clears SKLFLAG1 on the main attacker once more after it is back.
        _execInfo.atkMainStatus.clrStatusFlag(NIKU_ENUMS.CHRSTATUSFLAG.SKLFLAG1);

        if (_execInfo.atkMainStatus.isMyClientEnemy)
        {
            _execInfo.atkMainLife.SetGuageDispON();
        }

        // カットインを待たずに背景を戻しておく
        _DispSpChrEffectDefaultChrId(true, _execInfo.atkSubId);

        // Undoes the darkening and jump-effect display set up at the start.
        _DispSpChrEffectJump(true, _execInfo.atkMainId);

        // 戻った後は移動速度を消しておく
        G_Ring.ChrList.ForEach(aStatus =>
        {
            // Zeroes the move speed of every character in the ring, not just the two attackers.
            aStatus.setMoveSpd(0.0d);
        });
    }

    /// <summary>
    /// Last stage: returns both attackers to idle and zooms the camera out.
    /// </summary>
    private IEnumerator SpaceDebriRestoreMotion(SpaceDebriInfo _execInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        _execInfo.atkMainBall.ChgChrIdleON();
        _execInfo.atkSubBall.ChgChrIdleON();

        RingCamera.ZoomOUT(0.25f);
    }
    #endregion

    /// <summary>
    /// 八足ロック開始
    /// </summary>
    public void FigureEightLegLockStart()
    {
        // Public entry that starts the Eight Leg Lock skill.
        PhaseEightLegLockStart();
    }

    /// <summary>
    /// フェーズ開始処理
    /// </summary>
    private void PhaseEightLegLockStart()
    {
        // Resets the skill user's pose and tilt, then holds the phase in SKLEXECWAIT while the
        // main coroutine runs.
        SetCharaPat(this.G_SklUseID, NIKU_ENUMS.DISPPAT.WAIT);
        this.G_ChrBall[this.G_SklUseID].SetOffsetRotZ(0.0f, false);
        this.SetPhaseSts(SeqBattle.PHASE_STS.SKLEXECWAIT);
        StartCoroutine(this.PhaseEightLegLockMain());
    }

    /// <summary>
    /// フェーズ個別処理
    /// </summary>
    private IEnumerator PhaseEightLegLockMain()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        // The info object is built after one fixed update from the current user, tag-runner and
        // hit ids and the IsMain flag. It is then passed to every stage.
        EightLegLockInfo sklInfo = new EightLegLockInfo(this.G_SklUseID, this.G_TagRunID, this.G_SklHitID, this.G_SkillType2.IsMain());
        yield return StartCoroutine(this.PhaseEightLegLockSetup(sklInfo));
        yield return StartCoroutine(this.PhaseEightLegLockCenter(sklInfo));
        yield return StartCoroutine(this.StartToEndCutinCo());
        yield return StartCoroutine(this.PhaseEightLegLockMoveSide(sklInfo));
        yield return StartCoroutine(this.PhaseEightLegLockPullRope(sklInfo));
        yield return StartCoroutine(this.PhaseEightLegLockStretch(sklInfo));
        yield return this.WaitForFixedSeconds(0.5f);
        // The tear stage starts without being awaited. Damage is worked out straight away and the
        // mob reaction plays beside it. The yield on tornStatus then waits for the tear to finish
        // before the return jump.
        Coroutine tornStatus = StartCoroutine(this.PhaseEightLegLockTorn(sklInfo));
        int alldmg = this.PhaseEightLegLockDamage(sklInfo);
        yield return StartCoroutine(this.spMobAnaStart(alldmg));
        yield return tornStatus;
        yield return StartCoroutine(this.PhaseEightLegLockReturn(sklInfo));
        // Runs the last step without waiting, after the return stage has finished.
        this.PhaseEightLegLockExit(sklInfo);
    }
}
