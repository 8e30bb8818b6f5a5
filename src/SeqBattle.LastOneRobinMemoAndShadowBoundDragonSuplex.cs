/*
 * Special-skill animations for the battle sequence, written as chains of Unity coroutines. Most
 * motion comes from Fade.FloatFade, which calls a lambda with a progress value t and writes
 * positions, offsets or angles from it. Each skill carries its state in one info object (ids,
 * status, ball, sizes, positions, damage) that every step reads and updates. The RobinMemo and
 * ShadowBoundDragonSuplex start methods set the phase to SKLEXECWAIT and launch a main coroutine,
 * which runs its steps in order and sets TURNEND at the end. Hits go through BKUP_SP_UpdateDmage
 * and SetHitDmagePos, and a total damage value is passed to spMobAnaStart before the exit step.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;
using Beltelio;
using NORVIRIX;

public partial class SeqBattle : UIBase {
    #region LastOneスキル

    IEnumerator
    _LastOne_Finisher( LastOneInfo execInfo ) {
        // The receiver position is read once here and used as the base for all later placement, so
        // the shaking and head offsets below never build on each other.
        var rcvPos = execInfo.rcvStatus.nowpos2; // 受け位置

        // The head is pushed against the arm direction, 0.4 of the way in the first push and fully
        // in the snap. For example, ArmsRelativePos (100,0) gives a mid offset of (-40,0) and an
        // end offset of (-100,0).
        Vector2 headMidPos = execInfo.ArmsRelativePos * -0.4f;
        Vector2 headEndPos = execInfo.ArmsRelativePos * -1f;

        // 定番ガチャガチャ
        yield return Fade.FloatFade(t => {

            // A wave between -3 and 3 shifts the receiver sideways around rcvPos for one second.
            // It is recomputed from rcvPos on every call.
            float share = NikuEase.LerpWave(-3f, 3f, t, NikuEase.EASINGWAVE.LinearWave, 5f, 0.25f);

            _LastOne_SetupPosition(execInfo, rcvPos + Vector2.right * share, 0f, 0f);

        }, 1f);

        // idx counts the hits already played, and duration is the share step between hits, not a
        // time.
        int idx = 0;
        var duration = 0.3f;

        yield return Fade.FloatFade( t => {

            float share = NikuEase.Lerp( 0f, 1f, t, NikuEase.EASING.QuadIn );

            Vector2 headOnlyOffset = NikuEase.Lerp( Vector2.zero, headMidPos, share, NikuEase.EASING.Linear );

            execInfo.rcvBall.SetHeadOnlyOffset( headOnlyOffset );
            // The arms are moved by the same head offset so they stay attached to the head. With
            // the example above, they go from rcvPos+(100,0) to rcvPos+(60,0).
            execInfo.Arms.localPosition = rcvPos + execInfo.ArmsRelativePos + headOnlyOffset;

            // 鈍いボールが当たる音。
            if ( share >= idx * duration ) {

                // A hit fires each time the eased share passes idx*0.3, so at 0, 0.3, 0.6 and 0.9.
                // That gives up to four hits. Only one threshold is handled per callback, so if a
                // frame jumps past two of them, the second hit plays on the next callback.
                ++idx;

                SoundManagerUI.Instance.PlaySE( SeId.SE_29 );

                _SetSkillHitEffect(execInfo.atkId,
                                   execInfo.rcvId,
                                   execInfo.rcvStatus.nowpos2,
                                   0.25f,
                                   false,
                                   execInfo.isWeakPoint,
                                   execInfo.atkStatus,
                                   1f,
                                   1f);

                // Each tick hit applies skillDmg through the backup damage update with 3 as its
                // count argument, then shows the number at the receiver.
                int dmg = (int)BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, execInfo.skillDmg, 3, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
                SetHitDmagePos(execInfo.rcvId, execInfo.atkId, dmg);
            }

        }, 0.8f);

        // The head holds at the mid offset for 0.4 s before the snap.
        yield return this.WaitForFixedSeconds(0.4f);

        // The snap is started without yield, so it runs alongside the 0.15 s wait below. The
        // impact effects therefore land about halfway through the 0.3 s snap.
        StartCoroutine( Fade.FloatFade( t => {

            Vector2 headOnlyOffset = NikuEase.Lerp( headMidPos, headEndPos, t, NikuEase.EASING.BackOut );

            execInfo.rcvBall.SetHeadOnlyOffset( headOnlyOffset );
            // The BackOut ease can overshoot headEndPos before it settles, and the arms follow the
            // same offset.
            execInfo.Arms.localPosition = rcvPos + execInfo.ArmsRelativePos + headOnlyOffset;

        }, 0.3f));

        yield return this.WaitForFixedSeconds(0.15f);

        // ヒットストップ。
        HitStop.Instance.SetHitStop(execInfo.atkId, NIKU_ENUMS.HITTYPE.SKILL, true, 0);

        // 画面揺れ。
        G_BoundEffect.SetBoundEx(100, 0.1f, true, 10, false);

        // 「ドカーン」着弾音声。
        _StartSkillOnomatopoeia(execInfo.rcvId, 0f, -(execInfo.rcvSize + 70), true);

        SoundManagerUI.Instance.PlaySE( SeId.SE_30 );

        // スキル着弾エフェクト。
        _SetSkillHitEffect(execInfo.atkId,
                           execInfo.rcvId,
                           execInfo.rcvStatus.nowpos2,
                           0.25f,
                           false,
                           execInfo.isWeakPoint,
                           execInfo.atkStatus,
                           1f,
                           1f);

        // The final impact uses the same damage path as the tick hits, but with 5 as the count
        // argument.
        int fatalDmg = (int)BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, execInfo.skillDmg, 5, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        SetHitDmagePos(execInfo.rcvId, execInfo.atkId, fatalDmg);

        // The 0.8 s hold lets the impact effects play out before the caller continues.
        yield return this.WaitForFixedSeconds(0.8f);
    }

    IEnumerator
    _LastOne_Stagger( LastOneInfo execInfo ) {

        // Counts the stagger cycles. Each cycle is a 0.4 s pause plus a 0.3 s bounce, so the two
        // cycles take 1.4 s.
        int time = 0;

        while (time < 2) {

            yield return this.WaitForFixedSeconds( 0.4f );

            yield return Fade.FloatFade( t => {

                float y = NikuEase.Lerp( 0f, 1f, t, NikuEase.EASING.QuadOut );
                // t is eased with QuadOut first and then fed into a QuadOut wave between -5 and 5.
                // The last argument works out to about 0.146.
                float share = NikuEase.LerpWave( -5f, 5f, y, NikuEase.EASING.QuadOut, NikuEase.EASING.QuadOut, 2f, ((1f - Mathf.Sqrt(0.5f)) * 0.5f) );

                // Vector2.down times share, so a positive share moves the receiver down and a
                // negative share moves it up. Each call replaces the previous offset rather than
                // adding to it.
                execInfo.rcvBall.SetOffsetPos(Vector2.down * share);

            }, 0.3f );

            ++time;
        }
    }

    void 
    _LastOne_Finish(LastOneInfo execInfo) {

        // Forces the draw order to be re-sorted, because the skill moved both balls.
        SortFlag = true;

        execInfo.ClearEffects();

        // The attacker's effects are restored with the parameters saved in AtkEffectsParam.
        execInfo.atkStatus.ToggleAllEffects( true, execInfo.AtkEffectsParam );

        execInfo.atkBall.SetBodyDispON();
        execInfo.atkBall.ClearOffsetRotZ();

        // The receiver is only reset when it is still alive.
        if (execInfo.rcvStatus.isEnemyAlive) {
            execInfo.rcvStatus.ToggleAllEffects( true, null );
            execInfo.rcvBall.ClearOffsetRotZ();
            execInfo.rcvBall.SetHeadOnlyOffset( Vector2.zero );
        }
    }
    #endregion // LastOneスキル

    #region public
    /// <summary>
    /// PhaseSP_RobinMemo_Start
    /// </summary>
    public void PhaseRobinMemoStart()
    {
        // Thin public entry point that forwards to the private starter.
        RobinMemoStart();
    }
    /// <summary>
    /// 受け位置のずれ補正
    /// </summary>
    public void RobinMemoSkillArrow(bool _firstFlag)
    {
        // Both skill arrow entry points forward the same flag to _UpdateTagergetArrow.
        _UpdateTagergetArrow(_firstFlag);
    }
    #endregion
    void RobinMemoStart()
    {
        // The info object is built from the current skill user and target ids, and every RobinMemo
        // step after this reads from it.
        RobinMemoInfo atkInfo = new RobinMemoInfo(G_SklUseID, G_SklHitID);
        atkInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
        atkInfo.atkBall.SetOffsetRotZ(0f);

        // The main coroutine's first yield waits for a fixed update, so the SetPhaseSts call below
        // takes effect before the setup runs.
        StartCoroutine( RobinMemoMain(atkInfo) );

        SetPhaseSts(PHASE_STS.SKLEXECWAIT);
    }
    IEnumerator RobinMemoMain(RobinMemoInfo _spInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        // When setup fails, only the book effect needs destroying, because setup returns false
        // before any flags or aura changes are made.
        if (!RobinMemoSetup(_spInfo))
        {
            RobinMemoAssetDestroy(_spInfo);
            SetPhaseSts(PHASE_STS.TURNEND);
            yield break;
        }
        // The book is read, then held beside the head, then the attacker moves in and the camera
        // zooms before the strikes begin.
        yield return StartCoroutine( RobinMemoReadBook(_spInfo) );
        RobinMemoCloseBookHolding(_spInfo);
        yield return StartCoroutine( RobinMemoApproachMove(_spInfo) );
        yield return StartCoroutine( RingCamera.Instance.zoomInChrCoroutine(_spInfo.rcvId,_spInfo.atkId) );
        yield return StartCoroutine( RobinMemoBookStrike(_spInfo) );
        yield return StartCoroutine( RobinMemoBookStrikeFinish(_spInfo) );

        // The return move is not awaited, so the attacker walks back while the receiver's down
        // animation plays.
        StartCoroutine( RobinMemoReturnMove(_spInfo) );

        yield return StartCoroutine( RobinMemoEnemyDown(_spInfo) );
        // The total damage is set here and then passed straight to spMobAnaStart.
        RobinMemoFinalDamaged(_spInfo);
        yield return StartCoroutine(spMobAnaStart(_spInfo.totalDamage));
        yield return StartCoroutine( RobinMemoExit(_spInfo) );
        SetPhaseSts(PHASE_STS.TURNEND);
    }

    bool RobinMemoSetup(RobinMemoInfo _spInfo)
    {
        #region アタッカー本のエフェクト読み込み
        // Starts the special-skill mode in one-versus-one form before the book effect is created
        // under the attacker's character base.
        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VS1, true);

        _spInfo.NoteBookEffect = new SpSkillEffect<RobinMemoNoteBook>(_spInfo.atkBall.G_TransChrBase.gameObject, SpSkillEffectPrefabType.Main);
        // A missing script means the effect prefab could not be used, so the skill aborts.
        if (!_spInfo.NoteBookEffect.script)
        {
            return false;
        }
        _spInfo.rcvStatus.setStatusFlag(NIKU_ENUMS.CHR_STA_FLAG.ROBIN_MEMO);
        _DispSpChrEffectDefaultChrId(false, _spInfo.atkId, _spInfo.rcvId);

        RobinMemoAuraEffectsOnOff(false, _spInfo.atkId, _spInfo.rcvId);

        // The damage is computed once, with the weak-point check, and reused by all four strikes.
        _spInfo.SkillDamage = GetSkillDamageWeakCheck(_spInfo.rcvId, ChkHitWeak(_spInfo.rcvId, _spInfo.atkId));
        #endregion
        return true;
    }

    void RobinMemoAuraEffectsOnOff(bool _b, params int[] _ids)
    {
        // Each id indexes both G_Ring.ChrList and G_ChrBall, so the two must stay aligned. The
        // same flag switches idling, boss fire, life gauge and back fire for each character.
        foreach (var i in _ids)
        {
            ChrStatus cs = G_Ring.ChrList[i];
            ChrBall cb = G_ChrBall[i];
            cb.ControlCharacterIdling(_b);
            cb._DispBossFire(_b);
            cs.ControlLifeGaugeIfMyClientEnemy(_b);
            cb.DispBackFire(_b);
        }
    }

    IEnumerator RobinMemoReadBook(RobinMemoInfo _spInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        // The book drops below the attacker by atkSize, or by 1.2 times atkSize for non-bosses.
        // With atkSize 100 that is (0,-100) for a boss and (0,-120) otherwise.
        var bookEndPos = Vector3.down * _spInfo.atkSize * (_spInfo.atkStatus.isBoss ? 1f : 1.2f);

        _spInfo.NoteBookEffect.SetActive(true);
        yield return StartCoroutine(
            Fade.FloatFade(t => _spInfo.NoteBookEffect.localPosition = NikuEase.Lerp(Vector3.zero, bookEndPos, t, NikuEase.EASING.QuadOut)
                                        , 0.2f));

        // Waits until the page-turn animation finishes before pausing.
        yield return StartCoroutine(_spInfo.NoteBookEffect.script.PlayTurnOverAnime());

        yield return this.WaitForFixedSeconds(0.8f);

        // The head bobs toward 0.4 atkSize below its rest position over a linear wave, with the
        // length set by KUMO_SPD_WAIT.
        Vector3 headEndPos = Vector3.down * _spInfo.atkSize * 0.4f;
        yield return StartCoroutine(
            Fade.FloatFade(t => _spInfo.atkBall.G_BallHeadTrn.localPosition = NikuEase
                                    .LerpWave(
                                        Vector3.zero, 
                                        headEndPos, 
                                        t, 
                                        NikuEase.EASINGWAVE.LinearWave, 
                                        2f, 
                                        0)
                                    , KUMO_SPD_WAIT));
    }

    void RobinMemoCloseBookHolding(RobinMemoInfo _spInfo)
    {
        _spInfo.NoteBookEffect.script.CloseBook();
        // The closed book is placed beside the head. With atkSize 100 and no boss, that is
        // (200,-25). The x factor matches the strike end position, so the strikes come back to the
        // same column.
        Vector3 headBookPos = Vector3.right * _spInfo.atkSize * (_spInfo.atkStatus.isBoss ? 1.8f : 2f) + Vector3.down * _spInfo.atkSize * 0.25f;
        _spInfo.NoteBookEffect.localPosition = headBookPos;
    }

    IEnumerator RobinMemoApproachMove(RobinMemoInfo _spInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        Vector3 startPos = _spInfo.atkPos;
        // The attacker stops 0.8 of the combined sizes left of the receiver. For sizes 100 and 80,
        // that is 144 units left of rcvPos.
        float sizeWidth = (_spInfo.rcvSize + _spInfo.atkSize) * 0.8f;
        Vector3 endPos = _spInfo.rcvPos + Vector3.left * sizeWidth;
        yield return StartCoroutine( Fade.FloatFade(t =>
        {
            // setNowPos drives the real character position, unlike the ball offsets used
            // elsewhere.
            _spInfo.atkStatus.setNowPos(NikuEase.Lerp(startPos, endPos, t, NikuEase.EASING.Linear));
        }, 0.2f) );
    }

    IEnumerator RobinMemoBookStrike(RobinMemoInfo _spInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        yield return StartCoroutine(RobinMemoBookAloft(_spInfo));

        // The loop number 1 to 3 is passed in to deepen the dent with each strike.
        for (int i = 1; i <= 3; ++i)
        {
            yield return StartCoroutine(RobinMemoBookStrikeAttack(_spInfo,i));
        }
    }

    IEnumerator RobinMemoBookAloft(RobinMemoInfo _spInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        Vector3 startPos = _spInfo.NoteBookEffect.localPosition;
        // The book rises to 2.5 atkSize above for bosses and 4.8 atkSize for others, while
        // rotating to 90 degrees so it starts the strikes held upright.
        Vector3 endPos = Vector3.up * _spInfo.atkSize * (_spInfo.atkStatus.isBoss ? 2.5f : 4.8f);
        Vector3 endAngle = Vector3.forward * 90;

        yield return StartCoroutine(Fade.FloatFade(t =>
        {
            Vector3 share = NikuEase.Lerp(startPos, endPos, t, NikuEase.EASING.Linear);
            // A wave offset along up, rotated by KMO_TURN_ROT and scaled by FA_SHOT_OFSY, is added
            // to the straight path to curve it.
            Vector3 take = NikuEase.LerpWave(
                            Vector3.zero, 
                            Vector3Extensions.GetZRotated(Vector3.up, KMO_TURN_ROT) * FA_SHOT_OFSY,
                            t, 
                            NikuEase.EASINGWAVE.SinOutInWave, 
                            1f, 
                            0);
            _spInfo.NoteBookEffect.localPosition = share + take;
            _spInfo.NoteBookEffect.localEulerAngles = NikuEase.Lerp(Vector3.zero, endAngle, t, NikuEase.EASING.Linear);
        }, 0.2f));
    }

    IEnumerator RobinMemoBookStrikeAttack(RobinMemoInfo _spInfo, int _loopNum)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // The start is wherever the book is now. After the aloft step, and after each return swing
        // below, this is the same spot, so all three strikes follow the same arc.
        Vector3 startPos = _spInfo.NoteBookEffect.localPosition;
        Vector3 endPos = Vector3.right * _spInfo.atkSize * (_spInfo.atkStatus.isBoss ? 1.8f : 2f) + Vector3.up * _spInfo.atkSize * 0.7f;
        Vector3 startAngle = Vector3.forward * 90;
        Vector3 endAngle = Vector3.forward * 30;

        //本を投げる
        yield return StartCoroutine(Fade.FloatFade(t =>
        {
            Vector3 share = NikuEase.Lerp(startPos, endPos, t, NikuEase.EASING.Linear);
            Vector3 take = NikuEase.LerpWave(
                            Vector3.zero, 
                            Vector3Extensions.GetZRotated( Vector3.up, KMO_TURN_ROT ) * FA_SHOT_OFSY,
                            t, 
                            NikuEase.EASINGWAVE.SinOutInWave, 
                            1f, 
                            0);
            _spInfo.NoteBookEffect.localPosition = share + take;
            _spInfo.NoteBookEffect.localEulerAngles = NikuEase.Lerp(startAngle, endAngle, t, NikuEase.EASING.Linear);
        }, 0.15f));

        var rcvPos_v2 = (Vector2)_spInfo.rcvPos;

        _SetSkillHitEffect(_spInfo.atkId, _spInfo.rcvId, rcvPos_v2, 0.25f, false, false, _spInfo.rcvStatus);

        // The sound-effect text position is jittered with random values bounded by 100–120 in x
        // and 40–60 in y.
        shielded_float onomatopoeiaRandX = NikuMath.GetRandF(120f, 100f);
        shielded_float onomatopoeiaRandY = NikuMath.GetRandF(60f, 40f);

        Vector2 onomatopoeiaPos = rcvPos_v2 + new Vector2(onomatopoeiaRandX, onomatopoeiaRandY);

        _StartSkillOnomatopoeiaPosAssign( onomatopoeiaPos, 0 ,0 );

        G_BoundEffect.SetBoundEx(30, 0.3f, false, 15);

        SoundManagerUI.Instance.PlaySE( SeId.SE_29 );

        _spInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);

        // Each strike applies the precomputed SkillDamage with 5 as the count argument.
        int damage = (int)BKUP_SP_UpdateDmage(_spInfo.rcvId, 
                                              _spInfo.atkId, 
                                              _spInfo.SkillDamage, 
                                              5, 
                                              NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        SetHitDmagePos(_spInfo.rcvId, _spInfo.atkId, damage);

        RobinMemoApplyWeakPoint(_spInfo);

        // The receiver is squashed and pushed down further on each strike. Loops 1, 2 and 3 give
        // dent values of 0.875, 0.75 and 0.625, with downward offsets of 0.1, 0.2 and 0.3 rcvSize.
        float dentVal = 1 - 0.125f * _loopNum;
        _spInfo.rcvBall.SetBodyPartDisp(dentVal, true);
        Vector2 dentOffsetVal = Vector2.down * (_spInfo.rcvSize * 0.1f * _loopNum);
        _spInfo.rcvBall.SetOffsetPos(dentOffsetVal);

        yield return this.WaitForFixedSeconds(0.15f);

        //本を戻す
        yield return StartCoroutine(Fade.FloatFade(t =>
        {
            // The book swings back from the end position to the start and the angle returns from
            // 30 to 90, so the next strike starts from the same pose.
            Vector3 share = NikuEase.Lerp(endPos, startPos, t, NikuEase.EASING.Linear);
            Vector3 take = NikuEase.LerpWave(
                            Vector3.zero, 
                            Vector3Extensions.GetZRotated(Vector3.up, KMO_TURN_ROT) * FA_SHOT_OFSY, 
                            t, 
                            NikuEase.EASINGWAVE.SinOutInWave, 
                            1f, 
                            0);
            _spInfo.NoteBookEffect.localPosition = share + take;
            _spInfo.NoteBookEffect.localEulerAngles = NikuEase.Lerp(endAngle, startAngle, t, NikuEase.EASING.Linear);
        }, 0.15f));

        yield return this.WaitForFixedSeconds(0.1f);
    }

    void RobinMemoApplyWeakPoint(RobinMemoInfo _spInfo)
    {
        // In PvP only special or KKD balls gain weak points. Outside PvP only bosses do, and
        // everyone else returns early.
        if (isPvpMode)
        {
            if (!_spInfo.rcvStatus.chkSpecialBall() && !_spInfo.rcvStatus.chkKKDBall()) return;
        }
        else if (!_spInfo.rcvStatus.isBoss) return;

        NIKU_ENUMS.WeakPointID weakPointID = _spInfo.rcvStatus.GetWeakID();
        // Adds a weak point with 3 as its first argument, using the receiver's weak id advanced by
        // WeakJumpNum.
        _spInfo.rcvStatus.AddAdditionalWeak(3, weakPointID.Jump(_spInfo.WeakJumpNum));
        _spInfo.rcvBall.SetWeakON();
        // Each strike moves the jump two steps further, so successive strikes mark different weak
        // points.
        _spInfo.WeakJumpNum += 2;
    }

    IEnumerator RobinMemoBookStrikeFinish(RobinMemoInfo _spInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // The attacker springs up before the final blow, and the hit effects below fire only after
        // the swing finishes.
        yield return StartCoroutine(RobinMemoSpringJump(_spInfo));

        yield return StartCoroutine(RobinMemoBookFinishBlow(_spInfo));

        var rcvPos_v2 = (Vector2)_spInfo.rcvPos;

        // The final text uses a fixed offset of (120,60), the upper bounds of the random range
        // used for the earlier strikes.
        Vector2 onomatopoeiaPos = rcvPos_v2 + new Vector2(120,60);

        _StartSkillOnomatopoeiaPosAssign( onomatopoeiaPos, 0f, 0f );

        _SetSkillHitEffect(_spInfo.atkId, _spInfo.rcvId, rcvPos_v2, 0.25f, false, false, _spInfo.rcvStatus);

        G_BoundEffect.SetBoundEx(35, 0.35f, false, 15);

        SoundManagerUI.Instance.PlaySE( SeId.SE_28 );
        int damage = (int)BKUP_SP_UpdateDmage(_spInfo.rcvId, 
                                              _spInfo.atkId, 
                                              _spInfo.SkillDamage, 
                                              5, 
                                              NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        SetHitDmagePos(_spInfo.rcvId, _spInfo.atkId, damage);

        // The final squash of 0.45 and the 0.5 rcvSize drop go past the 0.625 dent from the third
        // strike.
        _spInfo.rcvBall.SetBodyPartDisp(0.45f, true);
        _spInfo.rcvBall.SetOffsetPos(Vector2.down * (_spInfo.rcvSize * 0.5f));
        
        yield return this.WaitForFixedSeconds(0.2f);
        // The book is hidden but kept until RobinMemoExit destroys it.
        _spInfo.NoteBookEffect.SetActive(false);

        _spInfo.atkBall.ClearOffsetRotZ();
        // Starts from the spring-jump height and eases the attacker back to zero offset.
        var startOffsetPos = _spInfo.atkBall.GetOffsetPos();
        yield return StartCoroutine(Fade.FloatFade( t =>
        {
            _spInfo.atkBall.SetOffsetPos( NikuEase.Lerp(startOffsetPos, Vector2.zero, t, NikuEase.EASING.Linear) );
        }, 0.2f ));
    }

    IEnumerator RobinMemoSpringJump(RobinMemoInfo _spInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        // The jump height is based on the receiver's size, not the attacker's. With rcvSize 80 the
        // offset is (0,120).
        var endOffsetPos = Vector2.up * _spInfo.rcvSize * 1.5f;
        yield return StartCoroutine(Fade.FloatFade(t =>
        {
            _spInfo.atkBall.SetOffsetPos(NikuEase.Lerp(Vector2.zero, endOffsetPos, t, NikuEase.EASING.QuadIn));
        }, 0.2f));
    }

    IEnumerator RobinMemoBookFinishBlow(RobinMemoInfo _spInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        yield return StartCoroutine(Fade.FloatFade(t =>
        {
            // The attacker leans to 15 degrees as a wind-up.
            _spInfo.atkBall.SetOffsetRotZ(NikuEase.Lerp(0, 15, t, NikuEase.EASING.QuadOut));
        }, 0.2f));

        // The book starts from its position after the third strike's return swing, which is the
        // aloft position.
        Vector3 startBookPos = _spInfo.NoteBookEffect.localPosition;
        Vector3 endBookPos = Vector3.right * _spInfo.atkSize * (_spInfo.atkStatus.isBoss ? 2f : 2.5f) + Vector3.up * _spInfo.atkSize * 0.7f;
        Vector3 startAngle = Vector3.forward * 90;
        Vector3 endAngle = Vector3.forward * 30;
        
        yield return StartCoroutine(Fade.FloatFade(t =>
        {
            Vector3 share = NikuEase.Lerp(startBookPos, endBookPos, t, NikuEase.EASING.Linear);
            Vector3 take = NikuEase.LerpWave(
                            Vector3.zero,
                            Vector3Extensions.GetZRotated( Vector3.up, KMO_TURN_ROT ) * SD_HIT_PHOTOSIZE,
                            t,
                            NikuEase.EASINGWAVE.SinOutInWave,
                            1f,
                            0
                            );
            _spInfo.NoteBookEffect.localPosition = share + take;
            _spInfo.NoteBookEffect.localEulerAngles = NikuEase.Lerp(startAngle, endAngle, t, NikuEase.EASING.Linear);
            // The attacker swings from 15 to -15 degrees with the book. RobinMemoBookStrikeFinish
            // clears the lean afterward.
            _spInfo.atkBall.SetOffsetRotZ(NikuEase.Lerp(15, -15, t, NikuEase.EASING.QuadOut));
        }, 0.2f));

        // Ends the coroutine explicitly once both tweens have finished.
        yield break;
    }

    IEnumerator RobinMemoReturnMove(RobinMemoInfo _spInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        // atkPos is read after the approach, so the walk starts from next to the receiver and ends
        // at atkInitialPos.
        Vector3 startPos = _spInfo.atkPos;
        yield return StartCoroutine(Fade.FloatFade(t =>
        {
            _spInfo.atkStatus.setNowPos(NikuEase.Lerp(startPos, _spInfo.atkInitialPos, t, NikuEase.EASING.Linear));
        }, 0.2f));
    }

    IEnumerator RobinMemoEnemyDown(RobinMemoInfo _spInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // The dent and offset are cleared so the jump-turn starts from the undeformed ball.
        _spInfo.rcvBall.ClearBodyPartDisp();
        _spInfo.rcvBall.ClrOffsetPos();
        // Start and end are both rcvPos, so the receiver jumps and turns in place, ending at angle
        // KMO_TURN_ROT.
        _spInfo.rcvBall.SetCommonJumpTurn((Vector2)_spInfo.rcvPos, (Vector2)_spInfo.rcvPos, 100f, 2.5f, _edang: KMO_TURN_ROT);
        yield return StartCoroutine(_spInfo.rcvBall.WaitForConfReady());
        _spInfo.rcvBall.ChgChrIdleOFF();
    }
    void RobinMemoFinalDamaged(RobinMemoInfo _spInfo)
    {
        _spInfo.rcvStatus.ShowLifeGaugeIfMyClientEnemy();
        // This call is made with 0 damage and -1 as the count argument. Its result is stored as
        // totalDamage.
        _spInfo.totalDamage = (int)ACTUAL_SP_UpdateDamageWithAddStatus(_spInfo.rcvId,
                                                                        _spInfo.atkId, 
                                                                        0, 
                                                                        -1, 
                                                                        NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        // A zero-value damage display is shown at the receiver.
        SetHitDmagePos(_spInfo.rcvId, _spInfo.atkId, 0);
        // A receiver that counts as down-dead is flagged so later code can tell how it was knocked
        // out.
        if (isDownDead(_spInfo.rcvId)) _spInfo.rcvStatus.setStatusFlag(ChrStatus.CHR_USESTS_DOWNDEAD);
    }
    void RobinMemoAssetDestroy(RobinMemoInfo _spInfo)
    {
        // Shared by both the setup-failure path and the normal exit.
        _spInfo.NoteBookEffect.SafeDestroy();
    }

    IEnumerator RobinMemoExit(RobinMemoInfo _spInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        // The zoom-out starts first, so the cleanup below runs while the camera moves. The
        // coroutine is awaited at the end.
        var camera = StartCoroutine(RingCamera.Instance.zoomOutCoroutine());
        RobinMemoAssetDestroy(_spInfo);
        _DispSpChrEffectDefaultChrId(true, _spInfo.atkId, _spInfo.rcvId);
        // The attacker's aura is always restored, but the receiver's is only restored when it
        // survives.
        RobinMemoAuraEffectsOnOff(true, _spInfo.atkId);

        // The ROBIN_MEMO flag set in setup is cleared whether the receiver lived or not.
        _spInfo.rcvStatus.clrStatusFlag(NIKU_ENUMS.CHR_STA_FLAG.ROBIN_MEMO);
        if (isChrAlive(_spInfo.rcvId))
        {
            _spInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
            _spInfo.rcvBall.SetOffsetRotZ(0);

            RobinMemoAuraEffectsOnOff(true, _spInfo.rcvId);
        }

        yield return camera;
    }
    #region public
    /// <summary>
    /// PhaseSP_ShadowBoundDragonSuplex_Start
    /// </summary>
    public void PhaseSP_ShadowBoundDragonSuplex_Start()
    {
        // Thin public entry point that forwards to the private starter.
        _PhaseSP_ShadowBoundDragonSuplex_Start();
    }
    /// <summary>
    /// 受け位置のずれ補正
    /// </summary>
    public void ShadowBoundDragonSuplexSkillArrow(bool _firstFlag)
    {
        _UpdateTagergetArrow(_firstFlag);
    }
    #endregion
    void _PhaseSP_ShadowBoundDragonSuplex_Start()
    {
        // The phase is set before the info object is created and the special mode starts, unlike
        // the RobinMemo start, which sets it after launching the coroutine.
        SetPhaseSts(PHASE_STS.SKLEXECWAIT);
        var sklInfo = new ShadowBoundDragonSuplexInfo(G_SklUseID, G_SklHitID);
        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VS1, false);
        StartCoroutine(_PhaseSP_ShadowBoundDragonSuplex(sklInfo));
    }
    /// <summary>
    /// The steps run one after another, and each waits for the previous one. The cut-in plays
    /// between getting behind the receiver and the lift-and-throw.
    /// </summary>
    IEnumerator _PhaseSP_ShadowBoundDragonSuplex(ShadowBoundDragonSuplexInfo _sklInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        ShadowBoundDragonSuplexSetUp(_sklInfo);
        yield return StartCoroutine(ShadowBoundDragonSuplexDiveRingMove(_sklInfo));
        yield return StartCoroutine(ShadowBoundDragonSuplexRcvBehindPos(_sklInfo));
        yield return StartCoroutine(StartToEndCutinCo());
        yield return StartCoroutine(ShadowBoundDragonSuplexRcvLiftUpThrow(_sklInfo));
        yield return StartCoroutine(ShadowBoundDragonSuplexRcvBendAttack(_sklInfo));
        yield return StartCoroutine(ShadowBoundDragonSuplexAtkReturnMove(_sklInfo));
        yield return StartCoroutine(spMobAnaStart(_sklInfo.totalDamage));
        ShadowBoundDragonSuplexExit(_sklInfo);
        SetPhaseSts(PHASE_STS.TURNEND);
    }

    /// <summary>
    /// リング上のダイブ位置を順にダイブ移動する
    /// </summary>
    IEnumerator ShadowBoundDragonSuplexDiveRingMove(ShadowBoundDragonSuplexInfo _sklInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        // The dive list is filled first, then the attacker dives to each point in order. An empty
        // list means no dives.
        ShadowBoundDragonSuplexGetDivePosList(_sklInfo);
        foreach (Vector3 divePos in _sklInfo.ringDivePosList)
        {
            yield return StartCoroutine(ShadowBoundDragonSuplexDiveMove(_sklInfo, divePos));
        }
    }

    void ShadowBoundDragonSuplexSetUp(ShadowBoundDragonSuplexInfo _sklInfo)
    {
        // The attacker is reset to the waiting pose with no lean before its effects are hidden.
        _sklInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
        _sklInfo.atkBall.ClearOffsetRotZ();

        _DispSpChrEffectJump(false, _sklInfo.atkId, _sklInfo.rcvId);
        ShadowBoundDragonSuplexAllEffectsOnOff(false, _sklInfo.atkId, _sklInfo.rcvId);
    }
    void ShadowBoundDragonSuplexExit(ShadowBoundDragonSuplexInfo _sklInfo)
    {
        _DispSpChrEffectJump(true, _sklInfo.atkId, _sklInfo.rcvId);
        // The attacker's effects are always restored, but the receiver's are only restored when it
        // is still alive.
        ShadowBoundDragonSuplexAllEffectsOnOff(true, _sklInfo.atkId);

        //ステータスのクリア
        _sklInfo.atkStatus.clrStatusFlag(NIKU_ENUMS.CHR_STA_FLAG.ATTACKER);
        // Both role flags are cleared even when the receiver died.
        _sklInfo.rcvStatus.clrStatusFlag(NIKU_ENUMS.CHR_STA_FLAG.VICTIM);
        if (isChrAlive(_sklInfo.rcvId))
        {
            _sklInfo.rcvBall.ClearOffsetRotZ();
            _sklInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
            ShadowBoundDragonSuplexAllEffectsOnOff(true, _sklInfo.rcvId);
        }
    }
    /// <summary>
    /// Same per-id switch as the RobinMemo aura helper, with the ids indexing both G_ChrBall and
    /// G_Ring.ChrList.
    /// </summary>
    void ShadowBoundDragonSuplexAllEffectsOnOff(bool _b , params int[] _ids)
    {
        foreach (var i in _ids)
        {
            ChrBall cb = G_ChrBall[i];
            ChrStatus cs = G_Ring.ChrList[i];
            cb.ControlCharacterIdling(_b);
            cs.ControlLifeGaugeIfMyClientEnemy(_b);
            cb.DispBackFire(_b);
            cb._DispBossFire(_b);
        }
    }
}
