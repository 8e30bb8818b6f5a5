/*
 * Animates and resolves two special attacks within the battle sequence: a thunder-saber strike and
 * a drop in which the attacker carries the target off screen and slams back down with it. The
 * thunder phases share one ThunderSaberInfo. Its area hits record target IDs in two lists, and
 * ThunderSaberUpdateDamage later applies the status update to those IDs. The drop runs end to end
 * from _PhaseSP_MantaroAltarDropMain in a fixed order: setup, rise, off-screen action, cut-in,
 * fall, damage, landing and exit, then the phase becomes TURNEND. Motion is driven by
 * Fade.FloatFade callbacks, and some coroutines are started without waiting and joined later
 * through their handle or a coroutine group.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using NORVIRIX ;

//==================-==================-==================-==================
public partial class SeqBattle : UIBase
{
    //==================-==================-==================-==================
    /// <summary>
    /// ねらえ閃光1
    /// </summary>
    private IEnumerator ThunderSaberShoot(ThunderSaberInfo _sklInfo, int _thunderNum )
    {
        // Fires the thunder effect picked by _thunderNum from beside the attacker toward the
        // receiver. The first 0.2-second fade adds a LerpWave value between 0 and sizeH to the
        // offset recorded before it, and the effect's start point uses whatever offset that fade
        // leaves.
        yield return YieldInstructionCache.WaitForFixedUpdate;

        Vector2 stPos = _sklInfo.atkBall.GetOffsetPos();

        yield return StartCoroutine(
            Fade.FloatFade((_t) => {
                _sklInfo.atkBall.SetOffsetPos( stPos + (Vector2.up * NikuMath.LerpWave(0, _sklInfo.atkStatus.sizeH, _t, NikuMath.EASINGWAVE.LinearWave)));
            }, 0.2f ) );

        // Moves the effect object under the ParticleEffect instance before it is positioned and
        // animated.
        _sklInfo.thunderEffect[_thunderNum].obj.transform.parent = ParticleEffect.Instance.transform;

        // The side gap shrinks for scaled-up attackers: with sizeH 50, a chrScale of 1.0 or less
        // gives 40 and any larger scale gives 20.
        float sidePos = 0.0f;
        if (_sklInfo.atkStatus.chrScale <= 1.0f)
        {
            sidePos = _sklInfo.atkStatus.sizeH * 0.8f;
        }
        else {
            sidePos = _sklInfo.atkStatus.sizeH * 0.4f;
        }

        // Effect 0 starts on the attacker's right and any other index starts on the left, both at
        // the ball's current offset.
        if (_thunderNum == 0) {
            _sklInfo.thunderEffect[_thunderNum].localPosition = _sklInfo.atkPos  + (Vector3)_sklInfo.atkBall.GetOffsetPos() +
                                                               (Vector3.right * sidePos);
        } else {
            _sklInfo.thunderEffect[_thunderNum].localPosition = _sklInfo.atkPos  + (Vector3)_sklInfo.atkBall.GetOffsetPos() +
                                                                (Vector3.left * sidePos);
        }

        // The angle is computed once and drives both the sprite rotation (plus 90 degrees) and the
        // end point, which is rcvPos minus GetAng2Vect(sizeH × 2, same angle).
        double tmpAngle = NikuMath.GetPoint2Ang(_sklInfo.thunderEffect[_thunderNum].localPosition, _sklInfo.rcvPos);

        _sklInfo.thunderEffect[_thunderNum].localRotation = Quaternion.Euler(Vector3.forward * (float)(tmpAngle + 90));
        var stPos3 = _sklInfo.thunderEffect[_thunderNum].localPosition;
        var edPos3 = _sklInfo.rcvPos - (Vector3)NikuMath.GetAng2Vect(_sklInfo.atkStatus.sizeH * 2.0f, tmpAngle);
        yield return StartCoroutine(
            Fade.FloatFade((_t) => {
                _sklInfo.thunderEffect[_thunderNum].localPosition = NikuEase.Lerp(stPos3, edPos3, _t, NikuEase.EASING.SinIn);
            }, 0.1f ));

        // The damage pose and screen bounce come only after the 0.1-second SinIn travel ends; the
        // second shot bounces harder (45 against 30, last argument 15 against 10).
        SetCharaPat(_sklInfo.rcvId, NIKU_ENUMS.DISPPAT.DMAGE);
        if (_thunderNum == 0) {
            G_BoundEffect.SetBoundEx(30.0f, 0.3f, false, 10);
        }
        else {
            G_BoundEffect.SetBoundEx(45.0f, 0.3f, false, 15);
        }

    }
    /// <summary>
    /// ねらえ閃光2
    /// </summary>
    private void ThunderSaberDamage(ThunderSaberInfo _sklInfo, bool _firstflg )
    {

        // Resolves one thunder hit. The main receiver takes hitDamage through BKUP_SP_UpdateDmage
        // with count 10 and LAST, and the truncated result is added to allDamage. The area hit
        // around rcvPos then adds its own total; _firstflg only selects which ID list that step
        // fills.
        _StartSkillOnomatopoeia(_sklInfo.atkId, 130.0f, 150.0f, true,1,1);

        SoundManagerUI.Instance.PlaySE(SeId.SE_28);

        _SetSkillHitEffect(  _sklInfo.atkId, _sklInfo.rcvId, _sklInfo.rcvPos, 0.2f, false, false, _sklInfo.atkStatus );

        int dmage = (int)BKUP_SP_UpdateDmage( _sklInfo.rcvId, _sklInfo.atkId, _sklInfo.hitDamage, 10, NIKU_ENUMS.HIT_COUNT_TYPE.LAST );

        _sklInfo.allDamage += dmage;

        SetHitDmagePos( _sklInfo.rcvId, _sklInfo.atkId, dmage, false, false, true);

        _sklInfo.allDamage += ThunderSaberDamageArea(_sklInfo, _firstflg );
    }
    //==============================-
    private int ThunderSaberDamageArea(ThunderSaberInfo _sklInfo, bool _firstflg )
    {
        int allDamage = 0;
        // The shockwave radius 126 is the same value used as the base hit reach in the loop below.
        ShowCommonShockWaveEffect( null, _sklInfo.rcvPos, 126 );

        // Scans character slots 0 to 19, skipping non-targets and the main receiver, which
        // ThunderSaberDamage has already hit.
        for (int i = 0; i < 20; i++)
        {
            if (isTargetChr(i) == false)            continue;

            if (i == _sklInfo.rcvId)                continue;

            ChrStatus chr = G_Ring.ChrList[i];

            double dist = (_sklInfo.rcvPos - chr.nowpos).magnitude;
            // Reach grows with the target's sizeH: with sizeH 30, a target 150 away is hit (150 ≤
            // 156) and one 160 away is skipped.
            if (dist > 126 + chr.sizeH)             continue;

            // These IDs are what ThunderSaberUpdateDamage later processes; separate lists for the
            // two calls let it recognise a bystander caught by both.
            if (_firstflg == true) {
                _sklInfo.firstAreaIDList.Add(i);
            } else {
                _sklInfo.secondAreaIDList.Add(i);
            }

            _SetSkillHitEffect( _sklInfo.atkId, i, chr.nowpos2, 0.2f, false, false, _sklInfo.atkStatus );

            // Each bystander takes its own GetSkillDmage value with count 3, gets a damage number
            // and knockback, and its damage is summed into the return value.
            int dmage = (int)BKUP_SP_UpdateDmage(i, _sklInfo.atkId, (int)GetSkillDmage(i), 3);

            SetHitDmagePos(i, _sklInfo.atkId, dmage, false, false, true);
            
            G_ChrBall[i].SetKnockBack();

            allDamage += dmage;
        }


        return allDamage;
    }
    //==============================-
    /// <summary>
    /// 必殺技フェイズ 4:被弾キャラ移動
    /// </summary>
    private IEnumerator ThunderSaberRcvJump(ThunderSaberInfo _sklInfo)
    {
        // Phase 4. The 0.4-second jump is started without waiting: it moves the receiver's ring
        // position linearly, lifts its offset along a QuadWave of height 200 and spins it from 0
        // to 1170 degrees (three and a quarter turns). Meanwhile, after 0.2 seconds, the first
        // thunder effect fades out over 0.3 seconds and is deactivated.
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // The Vector2 landing point becomes a Vector3 with z of 0.
        Vector3 edPos = ThunderSaberRcvJumpBlock(_sklInfo);
        Vector3 stPos = _sklInfo.rcvPos;

        Coroutine cr = StartCoroutine(
           Fade.FloatFade((_t) => {
               _sklInfo.rcvStatus.setNowPos( NikuEase.Lerp(stPos, edPos, _t, NikuEase.EASING.Linear));
               _sklInfo.rcvBall.SetOffsetPos( Vector2.up * NikuMath.LerpWave(0, 200, _t, NikuMath.EASINGWAVE.QuadWave));
               _sklInfo.rcvBall.SetOffsetRotZ( NikuEase.Lerp(0, 1170.0f, _t, NikuEase.EASING.Linear));
           }, 0.40f ) );



        yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.2f);

        UISprite thunderSprite = _sklInfo.thunderEffect[0].obj.GetComponentInChildren<UISprite>();

        yield return StartCoroutine(
           Fade.FloatFade((_t) => {
               thunderSprite.alpha =  NikuEase.Lerp(1,0, _t, NikuEase.EASING.Linear);
           }, 0.3f ));

        _sklInfo.thunderEffect[0].SetActive(false);

        // Joining the jump handle keeps the camera zoom from starting before the receiver's move
        // has finished.
        yield return cr;

        RingCamera.ZoomINCHR( _sklInfo.rcvId, _sklInfo.atkId, 0.25f);
        yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.3f);
    }
    //==============================-
    private Vector2 ThunderSaberRcvJumpBlock(ThunderSaberInfo _sklInfo)
    {
        Vector2 rc = NIKU.RING_CENTER_POS2;

        int x = NikuMath.PostoAreaNumX(_sklInfo.rcvPos.x);
        int y = NikuMath.PostoAreaNumY(_sklInfo.rcvPos.y);

        // Draws a random column and row until both differ from the receiver's current ones, so the
        // landing cell never shares its row or column. From column 1, row 1, the draw (0,2) is
        // accepted and (1,2) is rejected. The loop exits only through break.
        for (;;) {
            int rx = (int)NikuMath.GetRandLogic(3);
            int ry = (int)NikuMath.GetRandLogic(3);
            if ((rx != x) && (ry != y)) {
                rc = NikuMath.AreaNumtoPos(rx, ry);
                break;
            }
        }

        return rc;
    }
    //==============================-
    /// <summary>
    /// 必殺技フェイズ 5:被弾キャラ復帰ジャンプ
    /// </summary>
    private IEnumerator ThunderSaberDamageJump(ThunderSaberInfo _sklInfo)
    {
        // Phase 5: a second 200-high QuadWave bounce, this time over 0.3 seconds. The spin runs
        // from the ball's present rotation to 1170, so how much it turns depends on the rotation
        // earlier phases left. The second thunder effect starts fading after 0.15 seconds.
        yield return YieldInstructionCache.WaitForFixedUpdate;

        float stRot = _sklInfo.rcvBall.GetOffsetRotZ();

        Coroutine cr = StartCoroutine(
           Fade.FloatFade((_t) => {
               _sklInfo.rcvBall.SetOffsetPos(Vector2.up * NikuMath.LerpWave(0, 200, _t, NikuMath.EASINGWAVE.QuadWave));
               _sklInfo.rcvBall.SetOffsetRotZ(NikuEase.Lerp(stRot, 1170.0f, _t, NikuEase.EASING.Linear));
           }, 0.3f ));
    
 
        yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.15f);
  
        UISprite thunderSprite = _sklInfo.thunderEffect[1].obj.GetComponentInChildren<UISprite>();

        yield return StartCoroutine(
           Fade.FloatFade((_t) => {
               thunderSprite.alpha =  NikuEase.Lerp(1,0, _t, NikuEase.EASING.Linear);
           }, 0.3f ));

        _sklInfo.thunderEffect[1].SetActive(false);

        yield return cr;
    }
    //==============================-
    private void ThunderSaberUpdateDamage(ThunderSaberInfo _sklInfo)
    {
        // Applies the status update, with 0 for both numeric arguments, to every first-area ID. It
        // then does the same for second-area IDs not already in the first list, so a bystander hit
        // in both areas is updated once. The main receiver comes last and gets the down-dead flag
        // if isDownDead reports it.
        foreach(var item in _sklInfo.firstAreaIDList )
        {
            ACTUAL_SP_UpdateDamageWithAddStatus(item, _sklInfo.atkId, 0, 0, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
            SetHitDmagePos(item, _sklInfo.atkId, 0, false, false, true);
        }

        foreach(var item in _sklInfo.secondAreaIDList )
        {
            if (_sklInfo.firstAreaIDList.Contains(item)) continue;
            ACTUAL_SP_UpdateDamageWithAddStatus(item, _sklInfo.atkId, 0, 0, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
            SetHitDmagePos(item, _sklInfo.atkId, 0, false, false, true);
        }
        _sklInfo.rcvStatus.ShowLifeGaugeIfMyClientEnemy();

        ACTUAL_SP_UpdateDamageWithAddStatus(_sklInfo.rcvId, _sklInfo.atkId, 0, 0, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        SetHitDmagePos(_sklInfo.rcvId, _sklInfo.atkId, 0, false, false, true);

        if (isDownDead(_sklInfo.rcvId))
        {
            _sklInfo.rcvStatus.setStatusFlag(ChrStatus.CHR_USESTS_DOWNDEAD);
        }
    }
    //==================-==================-==================-==================
    /// <summary>
    /// 必殺技：マンタロアルトロプドロップ
    /// </summary>
    public void PhaseSP_MantaroAltarDrop()
    {
        // Starts the drop as a coroutine and returns at once; completion is signalled only by the
        // TURNEND phase set at the end of the coroutine.
        StartCoroutine(_PhaseSP_MantaroAltarDropMain());
    }
    private IEnumerator _PhaseSP_MantaroAltarDropMain()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        // The info is built from the current skill user and hit IDs, so those globals must be set
        // before this phase starts.
        MantaroAltarDropInfo sklInfo = new MantaroAltarDropInfo(G_SklUseID, G_SklHitID);

        MantaroAltarDropSetup(sklInfo);

        yield return StartCoroutine(MantaroAltarDropThrowUP(sklInfo));
        yield return StartCoroutine(MantaroAltarDropAction(sklInfo));
        yield return StartCoroutine(StartToEndCutinCo(null, null, null));
        yield return StartCoroutine(MantaroAltarDropThrowDOWN(sklInfo));

        // Damage is dealt only after the fall: the area step with count 3, then the final receiver
        // hit with count 11. Their sum goes to spMobAnaStart.
        int allDamage = MantaroAltarDropDamageArea(sklInfo, 3);
        allDamage += MantaroAltarDropDamageLast(sklInfo, 11);

        yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 1.0f);

        // The landing hop runs alongside spMobAnaStart, and both are joined before the exit
        // restores the characters.
        Coroutine coStatus = StartCoroutine(MantaroAltarDropThrowLanding(sklInfo));
        yield return StartCoroutine(spMobAnaStart(allDamage));
        yield return coStatus;

        MantaroAltarDropExit(sklInfo);
        RingCamera.ZoomOUT(0.25f);
        yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.5f);


        SetPhaseSts(PHASE_STS.TURNEND);
    }
    private void MantaroAltarDropSetup(MantaroAltarDropInfo _sklInfo)
    {
        // Switches to one-on-one mode and captures firstDamage before any drop hit lands, so
        // MantaroAltarDropDamageLast can subtract it from the final number. hitDamage is reused
        // for every hit on the receiver.
        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VS1, false);

        _sklInfo.firstDamage = _sklInfo.rcvStatus.getSklDmage();
        _sklInfo.hitDamage   = (int)GetSkillDmage(_sklInfo.rcvId);

        // The background effect wraps the R3500 child; Action, ThrowDOWN and Exit each check it
        // for null before use.
        _sklInfo.bgEffectObj = new SpSkillEffect<CommonBGChange>(
            G_Transform.FindChild("LayerMove/LayerTOP/R3500").gameObject, SpSkillEffectPrefabType.Main);

        _sklInfo.atkBall.SetOffsetRotZ(0);
        _sklInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);

        // Hides the life gauge, idle animation and back fire for both fighters until Exit restores
        // them.
        MantaroAltarDropChange(false, _sklInfo.atkId, _sklInfo.rcvId );

        SetPhaseSts(PHASE_STS.SKLEXECWAIT);
    }
    private void MantaroAltarDropExit(MantaroAltarDropInfo _sklInfo)
    {
        // The reference is cleared after Destroy so the effect cannot be destroyed twice.
        if (_sklInfo.bgEffectObj != null) {
            _sklInfo.bgEffectObj.Destroy();
            _sklInfo.bgEffectObj = null;
        }
        
        // Clears the KANSEI_SHOCK flag set during MantaroAltarDropAction.
        _sklInfo.rcvStatus.clrStatusFlag(ChrStatus.KANSEI_SHOCK);

        // The attacker is always restored. The receiver is restored only while isEnemyAlive;
        // otherwise its gauge stays hidden and idle stays off.
        MantaroAltarDropChange(true, _sklInfo.atkId );

        if (_sklInfo.rcvStatus.isEnemyAlive)
        {
            _sklInfo.rcvBall.SetOffsetRotZ(0);
            _sklInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
            MantaroAltarDropChange(true, _sklInfo.rcvId );
        }
    }
    //==================-
    private void MantaroAltarDropChange(bool _b, params int[] _ids )
    {
        // params lets Setup pass both IDs in one call and Exit pass each one separately. true
        // restores the gauge, idle and back fire; false hides or stops them.
        foreach (var i in _ids)
        {
            ChrStatus rcvStatus = G_Ring.ChrList[i];
            ChrBall   rcvBall   = G_ChrBall[i];
    
            _DispSpChrEffectJump(_b, i );
            rcvBall._DispBossFire(_b);
    
            if (_b)
            {
                rcvStatus.ShowLifeGaugeIfMyClientEnemy();
                rcvBall.ChgChrIdleON();
                rcvBall.BackFireReStart();
            } else {
                rcvStatus.HideLifeGaugeIfMyClientEnemy();
                rcvBall.ChgChrIdleOFF();
                rcvBall.BackFireStop();
            }
        }
    }
    //==================-
    /// <summary>
    /// マンタロアルトロプドロップ１
    /// </summary>
    private IEnumerator MantaroAltarDropThrowUP(MantaroAltarDropInfo _sklInfo )
    {
        // After 0.2 seconds, turns off the single-target aim and hides both damage animations for
        // the whole off-screen part of the drop.
        yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.2f);

        _SetSingleTargetAimOFF();

        _sklInfo.rcvStatus.chrLife.HideDamageAnime();
        _sklInfo.atkStatus.chrLife.HideDamageAnime();

        List<Coroutine> coList = new List<Coroutine>();

        // The tilt direction depends on side: an attacker to the right of the receiver turns to
        // KUMO_ROT_DOWNPC, otherwise to SD_ROT_RETURNJUMP.
        float atkEndAngZ = (_sklInfo.atkStatus.nowpos.x > _sklInfo.rcvStatus.nowpos.x) ? KUMO_ROT_DOWNPC : SD_ROT_RETURNJUMP;
        coList.Add(
            StartCoroutine(
                Fade.FloatFade((_t) => {
                     _sklInfo.atkBall.SetOffsetRotZ( NikuEase.Lerp(0, atkEndAngZ, _t, NikuEase.EASING.Linear));
                }, 0.30f ) ));

        yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, DEVIL_WAIT_TIME);

        _sklInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
        MantaroAltarDropDamageOther(_sklInfo, 3);

        G_BoundEffect.SetBoundEx(40.0f, 0.3f, true, 15);

        Vector2 endOffset = Vector2.up * 1000.0f;

        // The receiver makes two full turns, positive when the attacker is on its right and
        // negative otherwise, while its offset rises 1000 units in 0.3 seconds and its shadow
        // shrinks.
        float rcvEndAngZ = (_sklInfo.atkStatus.nowpos.x > _sklInfo.rcvStatus.nowpos.x) ? (2 * 360) : -(2 * 360);
        StartCoroutine(_sklInfo.rcvBall.ShadowScaleOut(0.3f, 0, 0, 0, Easing.Linear ));
        coList.Add(
            StartCoroutine(
                Fade.FloatFade((_t) => {
                     _sklInfo.rcvBall.SetOffsetRotZ( NikuEase.Lerp(0, rcvEndAngZ, _t, NikuEase.EASING.Linear));
                    _sklInfo.rcvBall.SetOffsetPos( NikuEase.Lerp(Vector2.zero, endOffset, _t, NikuEase.EASING.Linear));
            }, 0.30f ) ));

        // The attacker launches only after both its tilt and the receiver's launch have finished,
        // then rises the same 1000 units.
        yield return MonoBehaviourExtensions.WaitForCoroutineGroup(this, coList);

        yield return StartCoroutine(CommonOffsetJumpPreliminaryMove(_sklInfo.atkStatus));

        StartCoroutine(_sklInfo.atkBall.ShadowScaleOut(0.3f, 0, 0, 0, Easing.Linear));

        yield return StartCoroutine(
            Fade.FloatFade((_t) => {
                _sklInfo.atkBall.SetOffsetPos( NikuEase.Lerp(Vector2.zero, endOffset, _t, NikuEase.EASING.Linear));
        }, 0.30f ) );
    }
    /// <summary>
    /// マンタロアルトロプドロップ２
    /// </summary>
    private IEnumerator MantaroAltarDropAction(MantaroAltarDropInfo _sklInfo )
    {
        // 背景切り替え
        if ((_sklInfo.bgEffectObj != null) &&
            (_sklInfo.bgEffectObj.script != null)) {

            // The background is placed at the camera scroll's x and y, keeping its own z, and
            // ChangeBG must finish before the fighters reappear.
            _sklInfo.bgEffectObj.SetActive(true);

            _sklInfo.bgEffectObj.localPosition 
                = new Vector3(RingCamera.Instance.G_ScrValue.x, RingCamera.Instance.G_ScrValue.y,
                              _sklInfo.bgEffectObj.localPosition.z );

            yield return _sklInfo.bgEffectObj.script.ChangeBG();
        }

        // The receiver's saved ring position is where both fighters come back down in
        // MantaroAltarDropThrowDOWN.
        _sklInfo.rcvSavePos = _sklInfo.rcvStatus.nowpos;
        // Both are placed relative to the camera scroll so they appear at screen centre, with the
        // attacker standWidth below the receiver. Both start 700 units below through their
        // offsets.
        var  outPos = MantaroAltarDropConst.CenterOffset + RingCamera.Instance.G_ScrValue;

        _sklInfo.rcvStatus.setNowPos(outPos );
        _sklInfo.rcvBall.SetPos(outPos);
        _sklInfo.rcvBall.SetOffsetPos(Vector2.up * -700);

        outPos -= (Vector3.up * _sklInfo.standWidth);
        _sklInfo.atkStatus.setNowPos(outPos );
        _sklInfo.atkBall.SetPos(outPos);
        _sklInfo.atkBall.SetOffsetPos(Vector2.up * -700);

        yield return YieldInstructionCache.WaitForFixedUpdate;

        // The receiver rises from -700 to -32 and then covers the last 32 units without waiting.
        // The attacker rises from -700 to 0 over the same 0.4 seconds, so both reach offset 0
        // together.
        yield return StartCoroutine(
            Fade.FloatFade((_t) => {
                _sklInfo.rcvBall.SetOffsetPos(Vector3.up * Fade.Lerp(-700, -32, _t, Easing.QuadOut));
        }, 0.40f ));

        StartCoroutine(
            Fade.FloatFade((_t) => {
                _sklInfo.rcvBall.SetOffsetPos(Vector3.up * Fade.Lerp(-32, 0, _t, Easing.Linear));
            }, 0.40f ));

        yield return StartCoroutine(
            Fade.FloatFade((_t) => {
                _sklInfo.atkBall.SetOffsetPos(Vector3.up * Fade.Lerp(-700, 0, _t, Easing.QuadOut));
            }, 0.40f ));

        

        // Two off-screen hits land here and at the second MantaroAltarDropDamageOther call; they
        // play effects but add nothing to allDamage.
        MantaroAltarDropDamageOther(_sklInfo, 3);
        yield return StartCoroutine(_sklInfo.rcvBall._CharaMoveVibration(0.5f, 3, 0.01f ));

        List<Coroutine> coList = new List<Coroutine>();
        coList.Add(
            StartCoroutine(
                Fade.FloatFade((_t) => {
                     _sklInfo.atkBall.SetOffsetRotZ( NikuEase.Lerp(0, KUMO_ROT_DOWNPC, _t, NikuEase.EASING.Linear));
            }, 0.20f ) ));
    
        yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, DEVIL_WAIT_TIME);

        MantaroAltarDropDamageOther(_sklInfo, 3);
        
        coList.Add(
            StartCoroutine(
                Fade.FloatFade((_t) => {
                     // 4.5 turns is 1620 degrees, which leaves the receiver upside down (1620 mod
                     // 360 = 180) to match the attacker's final 180-degree turn.
                     _sklInfo.rcvBall.SetOffsetRotZ( NikuEase.Lerp(0, 4.5f * 360, _t, NikuEase.EASING.Linear));
            }, 0.30f * 3 ) ));

        yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.5f);

        _sklInfo.rcvStatus.setStatusFlag(ChrStatus.KANSEI_SHOCK);

        // The attacker slides from standWidth below the centre to standWidth above it, a travel of
        // 2 × standWidth in 0.2 seconds.
        Vector3 stPos = (MantaroAltarDropConst.CenterOffset + RingCamera.Instance.G_ScrValue) - (Vector3.up * _sklInfo.standWidth);
        Vector3 edPos = (MantaroAltarDropConst.CenterOffset + RingCamera.Instance.G_ScrValue) + (Vector3.up * _sklInfo.standWidth);
        yield return StartCoroutine(
            Fade.FloatFade((_t) => {
                _sklInfo.atkStatus.setNowPos(NikuEase.Lerp(stPos, edPos, _t, NikuEase.EASING.Linear));
            }, 0.20f ) );



        yield return MonoBehaviourExtensions.WaitForCoroutineGroup(this, coList );

        yield return StartCoroutine(
            Fade.FloatFade((_t) => {
                _sklInfo.atkBall.SetOffsetRotZ( NikuEase.Lerp(0, 180, _t, NikuEase.EASING.Linear));
            }, 0.15f ) );
    }
    //==============================-
    private IEnumerator MantaroAltarDropThrowDOWN(MantaroAltarDropInfo _sklInfo )
    {
        // Both drop together from offset 0 to -750 with QuadIn before the background is reverted
        // and hidden.
        yield return StartCoroutine(
            Fade.FloatFade( (_t) => {
                var  outY = Vector3.up * Fade.Lerp(0, -750, _t, Easing.QuadIn);
                _sklInfo.atkBall.SetOffsetPos(outY);
                _sklInfo.rcvBall.SetOffsetPos(outY);
            }, 0.30f ) );

        if ((_sklInfo.bgEffectObj != null) &&
            (_sklInfo.bgEffectObj.script != null)) {
            yield return _sklInfo.bgEffectObj.script.RevertBG();

            _sklInfo.bgEffectObj.SetActive(false);
        }

        // Both return to the receiver's saved position. The attacker's offset stays standWidth
        // higher throughout the 0.3-second descent (750 + standWidth down to standWidth, against
        // 750 down to 0), so it lands on top of the receiver.
        _sklInfo.atkBall.SetPos(_sklInfo.rcvSavePos);
        _sklInfo.rcvBall.SetPos(_sklInfo.rcvSavePos);

        _sklInfo.atkStatus.setNowPos(_sklInfo.rcvSavePos );
        _sklInfo.rcvStatus.setNowPos(_sklInfo.rcvSavePos );

        _sklInfo.atkBall.SetOffsetPos(Vector2.up * (750 + _sklInfo.standWidth));
        _sklInfo.rcvBall.SetOffsetPos(Vector2.up * 750);

        StartCoroutine(_sklInfo.atkBall.ShadowScaleIn(0.3f, 0, 0, 0, Easing.Linear));
        StartCoroutine(_sklInfo.rcvBall.ShadowScaleIn(0.3f, 0, 0, 0, Easing.Linear));

        yield return StartCoroutine(
            Fade.FloatFade((_t) => {
                _sklInfo.atkBall.SetOffsetPos(Vector3.up * Fade.Lerp(750 + _sklInfo.standWidth, _sklInfo.standWidth, _t, Easing.Linear));
                _sklInfo.rcvBall.SetOffsetPos(Vector3.up * Fade.Lerp(750, 0, _t, Easing.Linear));
            }, 0.30f ) );

        G_BoundEffect.SetBoundEx(50.0f, 0.2f, false, 15);

        _sklInfo.atkStatus.ShowLifeGaugeIfMyClientEnemy();
        _sklInfo.rcvStatus.ShowLifeGaugeIfMyClientEnemy();

        _sklInfo.rcvStatus.chrLife.ShowDamageAnime();
        _sklInfo.atkStatus.chrLife.ShowDamageAnime();

        _StartSkillOnomatopoeia(_sklInfo.atkId, 80, 200);

        // The shockwave size is looked up by skillRank; the dictionary indexer throws
        // KeyNotFoundException for a rank with no entry.
        ShowCommonShockWaveEffect( _sklInfo, _sklInfo.rcvStatus.nowpos, MantaroAltarDropConst.ShockWaveHitSizeDict[_sklInfo.skillRank] );

        GimicManager.Instance.SetGimicPrefab(_sklInfo.rcvStatus.nowpos.x, _sklInfo.rcvStatus.nowpos.y, GimicManager.GIMIC_OBJ_ID.CRACK, 5.0f);

        // Switches to one-against-all mode after the impact, before the area damage runs in the
        // main coroutine.
        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VSALL, false);

        yield return YieldInstructionCache.WaitForFixedUpdate;
    }
    //==============================-
    private IEnumerator MantaroAltarDropThrowLanding(MantaroAltarDropInfo _sklInfo )
    {
        // The attacker hops off the receiver toward the ring centre side. With a start x above 0
        // and sizes 40 and 50, it ends 90 units to the receiver's left, turning from -180 to
        // SD_ROT_RETURNJUMP. With x of 0 or less, it ends on the right and turns from 180 to
        // KUMO_ROT_DOWNPC.
        Vector3 startPos = _sklInfo.atkStatus.nowpos;
        float   offsetLen = _sklInfo.atkStatus.sizeH + _sklInfo.rcvStatus.sizeH;

        Vector3 endPos = _sklInfo.rcvStatus.nowpos + 
            (startPos.x > 0f ? Vector3.left * offsetLen : Vector3.right * offsetLen);

        var startAngle = startPos.x > 0f ? -180 : 180;
        var endAngle = startPos.x > 0f ? SD_ROT_RETURNJUMP : KUMO_ROT_DOWNPC;

        List<Coroutine> crList = new List<Coroutine>();

        crList.Add(
            StartCoroutine(
                Fade.FloatFade((_t) => {
                     _sklInfo.atkStatus.setNowPos(Fade.Lerp(startPos, endPos, _t, Easing.Linear));
                    _sklInfo.atkBall.SetOffsetRotZ( Fade.Lerp(startAngle, endAngle, _t, Easing.Linear));
                }, 0.40f ) ));

        // The height rises from standWidth to three times standWidth in the first third (about
        // 0.133 seconds, QuadOut), then falls to 0 over the remaining two thirds with SinOut. With
        // standWidth 20 that is 20 to 60 to 0, matching the 0.4-second horizontal move.
        yield return StartCoroutine(
            Fade.FloatFade((_t) => {
                _sklInfo.atkBall.SetOffsetPos( Vector2.up * Fade.Lerp(_sklInfo.standWidth, _sklInfo.standWidth * 3, _t, Easing.QuadOut));
            }, 0.40f / 3 ) );

        crList.Add(
            StartCoroutine(
                Fade.FloatFade((_t) => {
                     _sklInfo.atkBall.SetOffsetPos( Vector2.up * Fade.Lerp(_sklInfo.standWidth * 3, 0, _t, Easing.SinOut));
                }, (2.0f/3.0f) * 0.40f ) ));

        yield return MonoBehaviourExtensions.WaitForCoroutineGroup(this, crList );
    }
    //==============================-
    private void MantaroAltarDropDamageOther(MantaroAltarDropInfo _sklInfo, int _count )
    {
        // The result of BKUP_SP_UpdateDmage is discarded, so these hits show effects and sound but
        // do not count toward the returned damage totals.
        SoundManagerUI.Instance.PlaySE(SeId.SE_29);
        _SetSkillHitEffect(  _sklInfo.atkId, _sklInfo.rcvId, _sklInfo.rcvStatus.nowpos, 0.25f, false, false, _sklInfo.atkStatus );
        BKUP_SP_UpdateDmage(_sklInfo.rcvId, _sklInfo.atkId, _sklInfo.hitDamage, _count);
    }
    private int MantaroAltarDropDamageLast(MantaroAltarDropInfo _sklInfo, int _count )
    {
        SoundManagerUI.Instance.PlaySE(SeId.SE_28);
        _SetSkillHitEffect(  _sklInfo.atkId, _sklInfo.rcvId, _sklInfo.rcvStatus.nowpos, 0.25f, false, false, _sklInfo.atkStatus );
        // The shown number is ui minus firstDamage: a ui of 900 with firstDamage 300 shows 600.
        // The full 900 is returned for allDamage.
        int ui = (int)ACTUAL_SP_UpdateDamageWithAddStatus(_sklInfo.rcvId, _sklInfo.atkId, _sklInfo.hitDamage, _count);

        if (isDownDead(_sklInfo.rcvId))
        {
            _sklInfo.rcvStatus.setStatusFlag(ChrStatus.CHR_USESTS_DOWNDEAD);
        }

        SetHitDmagePos(_sklInfo.rcvId, _sklInfo.atkId, ui - _sklInfo.firstDamage, false, false, true);
        return ui;
    }
}
