/*
 * Holds the step methods of two battle skills in SeqBattle. The Grand Cross steps keep their state
 * in a GrandCrossExecutionData and work as a set. The preparation methods create effect objects,
 * hide them and store them there. The motion coroutines move the initiator and receiver balls with
 * offset moves and wait until each move is done. The later steps show hits and damage, and cleanup
 * destroys what preparation made. Magnet Power starts from the public entry points, which build a
 * MagnetPowerInfo and run one coroutine chain that ends the turn. Both skills read the shared
 * G_SklUseID and G_SklHitID fields.
 */
using NORVIRIX;
using static NIKU_ENUMS;
using Beltelio;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class SeqBattle : UIBase
{
    /// <summary>
    /// Creates the skill animation object under the initiator ball's G_TransChrBase, on the ball's
    /// layer, and leaves it inactive until _GrandCross_TransformToGrandCross turns it on. If
    /// GetSkillEffect gives null, neither skillAnimation nor skillEffect is assigned. If the cast
    /// gives null, skillAnimation is set to null and skillEffect stays unset. Either way the later
    /// steps that read skillEffect cannot run.
    /// </summary>
    private void _GrandCross_SkillAnimationPreparation(GrandCrossExecutionData execData)
    {
        GameObject skillEffectPrefab = GetSkillEffect();
        if (skillEffectPrefab == null)
        {
            return;
        }

        GameObject skillAnimationEffectObject = UnityEngine.Object.Instantiate (skillEffectPrefab, Vector2.zero, Quaternion.LookRotation (Vector3.forward)) as GameObject;
        execData.skillAnimation = skillAnimationEffectObject;
        if (skillAnimationEffectObject == null)
        {
            return;
        }

        NGUITools.SetLayer (skillAnimationEffectObject, execData.initiatorStatus.chrBall.gameObject.layer);
        skillAnimationEffectObject.transform.parent = execData.initiatorStatus.chrBall.G_TransChrBase;
        skillAnimationEffectObject.transform.Identify ();

        FrameByFrameAnimation skillAnimationComponent = skillAnimationEffectObject.GetComponent<FrameByFrameAnimation> ();
        execData.skillEffect = skillAnimationComponent;

        skillAnimationEffectObject.SetActive (false);
    }

    /// <summary>
    /// Creates the "Space" background under topLayer, on topLayer's layer, and keeps it inactive.
    /// If the object is null, spaceBackground stays null, spaceAnimation is not assigned, and
    /// _GrandCross_SyncAdditionalPrefabPositionWithCamera will then fail on it.
    /// </summary>
    private void _GrandCross_SpacePreparation(GrandCrossExecutionData execData)
    {
        execData.spaceBackground = UnityEngine.Object.Instantiate (_GetSpOtherEffectPrefab ("Space", "1"), Vector3.zero, Quaternion.LookRotation (Vector3.forward)) as GameObject;
        if (execData.spaceBackground != null)
        {
            NGUITools.SetLayer (execData.spaceBackground, execData.topLayer.gameObject.layer);
            execData.spaceBackground.transform.parent = execData.topLayer;
            execData.spaceBackground.transform.Identify ();
            execData.spaceAnimation = execData.spaceBackground.GetComponent<AbstractAnimatedObject> ();

            execData.spaceBackground.SetActive (false);
        }
    }

    /// <summary>
    /// Same pattern as the space preparation, but for the "Shift" object, whose GrandCrossShift
    /// component is stored as shiftAnimation.
    /// </summary>
    private void _GrandCross_ShiftPreparation(GrandCrossExecutionData execData)
    {
        execData.shiftObject = UnityEngine.Object.Instantiate( _GetSpOtherEffectPrefab( "Shift", "1" ), Vector3.zero, Quaternion.LookRotation( Vector3.forward ) ) as GameObject;
        if (execData.shiftObject != null)
        {
            NGUITools.SetLayer (execData.shiftObject, execData.topLayer.gameObject.layer);
            execData.shiftObject.transform.parent = execData.topLayer;
            execData.shiftObject.transform.Identify ();
            execData.shiftAnimation = execData.shiftObject.GetComponent<GrandCrossShift> ();

            execData.shiftObject.SetActive (false);
        }
    }

    /// <summary>
    /// Moves both top-layer effects to the ring camera's local position so they sit at the view
    /// centre. Neither object is null-checked, so both the Space and Shift preparation must have
    /// succeeded first.
    /// </summary>
    private void _GrandCross_SyncAdditionalPrefabPositionWithCamera(GrandCrossExecutionData execData)
    {
        Vector3 ringCameraRelativePosition = MainSystem.G_RingCamera.transform.localPosition;
        execData.spaceBackground.transform.localPosition = ringCameraRelativePosition;
        execData.shiftObject.transform.localPosition = ringCameraRelativePosition;
    }


    /// <summary>
    /// With true, it clears SortFlag and waits one end of frame before it gives the user a higher
    /// priority value (860) than the target (844). With false, it sets SortFlag again and clears
    /// the same status flag bit on both characters, and restores no priority values itself. Both
    /// paths then wait one fixed update.
    /// </summary>
    private IEnumerator _GrandCross_ChangePriority(bool isSetInFront)
    {
        if (isSetInFront)
        {
            SortFlag = false;
            yield return YieldInstructionCache.WaitForEndOfFrame;

            G_Ring.ChrList[G_SklUseID].chrBall.SetPriority(860);
            G_Ring.ChrList[G_SklHitID].chrBall.SetPriority(844);
        }
        else
        {
            SortFlag = true;

            G_Ring.ChrList[G_SklHitID].clrStatusFlag(134217728ul);
            G_Ring.ChrList[G_SklUseID].clrStatusFlag(134217728ul);
        }

        yield return YieldInstructionCache.WaitForFixedUpdate;
    }

    private void _GrandCross_ApplyStatus(GrandCrossExecutionData execData)
    {
        // Gives the receiver a STUN status icon effect, with the arguments 2 and 0 as they stand.
        execData.receiverStatus.chrBall.SetBatStatusEffect(CHR_STS_ICON_EFECT_TYPE.STUN, 2, 0, false);
    }

    /// <summary>
    /// Moves the initiator toward the receiver along the angle from the receiver to the initiator.
    /// Over 0.1 s its distance from the receiver shrinks linearly from the sum of both sizeH values
    /// to 70 % of that sum. For example, sizes 40 and 30 go from 70 to 49. The receiver position is
    /// taken once at the start.
    /// </summary>
    private IEnumerator _GrandCross_Approach(GrandCrossExecutionData execData)
    {
        double skillDirection = NikuMath.GetPoint2Ang(execData.receiverStatus.nowpos2, execData.initiatorStatus.nowpos2);
        Vector3 receiverPosition = execData.receiverStatus.nowpos;
        float rangeInBetween = execData.initiatorStatus.sizeH + execData.receiverStatus.sizeH;

        yield return StartCoroutine(Fade.FloatFade((float _t) => {
            var relativeScale = Fade.Lerp (rangeInBetween, rangeInBetween * 0.7f, _t, Easing.Linear);
            var relativePosition = NikuMath.GetAng2Vect (relativeScale, skillDirection);
            execData.initiatorStatus.setNowPos( receiverPosition + (Vector3)relativePosition, false );
        }, duration: 0.1f));
    }

    /// <summary>
    /// Plays two 0.1 s phases on both balls. The first squashes the vertical scale to 0.75 and
    /// sinks each ball 17 units. The second restores the scale and height. Both phases are measured
    /// from positions captured at the start, so each ball ends exactly where it began.
    /// </summary>
    private IEnumerator _GrandCross_JumpPreparation(GrandCrossExecutionData execData)
    {
        ChrStatus myStatus = execData.initiatorStatus;
        ChrStatus enStatus = execData.receiverStatus;

        Vector3 receiverPosition = execData.receiverStatus.nowpos;
        Vector3 initiatorPosition = execData.initiatorStatus.nowpos;

        yield return StartCoroutine(Fade.FloatFade ((float _t) => {
            float scale = Fade.Lerp (1f, 0.75f, _t, Easing.QuadOut);
            float height = Fade.Lerp(0f, 17f, _t, Easing.QuadOut);
            myStatus.chrBall.SetBodyScale( new Vector2( 1 , scale ) );
            enStatus.chrBall.SetBodyScale( new Vector2( 1 , scale ) );
            myStatus.setNowPos (initiatorPosition - Vector3.up * height, false);
            enStatus.setNowPos (receiverPosition - Vector3.up * height, false);
        }, duration: 0.1f));

        yield return StartCoroutine(Fade.FloatFade ((float _t) => {
            float scale = Fade.Lerp (0.75f, 1f, _t, Easing.QuadOut);
            float height = Fade.Lerp (17f, 0f, _t, Easing.QuadIn);
            myStatus.chrBall.SetBodyScale( new Vector2( 1 , scale ) );
            enStatus.chrBall.SetBodyScale( new Vector2( 1 , scale ) );
            myStatus.setNowPos (initiatorPosition - Vector3.up * height, false);
            enStatus.setNowPos (receiverPosition - Vector3.up * height , false);
        }, duration: 0.1f));
    }

    private IEnumerator _GrandCross_JumpOutOfScreen(GrandCrossExecutionData execData)
    {
        
        ChrBall myBall = execData.initiatorStatus.chrBall;
        ChrBall enBall = execData.receiverStatus.chrBall;

        // The receiver's damage display is hidden before both balls leave the screen.
        execData.receiverStatus.chrLife.HideDamageAnime ();

        SoundManagerUI.Instance.PlaySE( SeId.SE_58 );

        // The rise is 440 − receiver y + 500, so a receiver at y = 100 gives 840. Both balls get
        // the same offset move, from zero up to this distance, and the speed comes from
        // GetOffsetSpeed with factor 3.
        float relativeYMovement = 440f - execData.receiverStatus.nowpos2.y + 500f;
        float offsetSpeed = GrandCrossExecutionData.GetOffsetSpeed (relativeYMovement, 3f);
        Vector2 startOffset = Vector2.zero;
        Vector2 endOffset = Vector2.up * relativeYMovement;

        myBall.ChgChrIdleOFF();
        myBall.SetOffsetMove( startOffset, endOffset, offsetSpeed );
        
        enBall.ChgChrIdleOFF();
        enBall.SetOffsetMove( startOffset, endOffset, offsetSpeed );

        // Life gauges are hidden only for characters that pass ChkMyClientEnemy.
        // _GrandCross_RingCollision turns them back on with the same checks.
        if (ChkMyClientEnemy (myBall.G_ObjIndex))
        {
            execData.initiatorStatus.chrLife.SetGuageDispOFF();
        }

        if (ChkMyClientEnemy (G_SklHitID))
        {
            execData.receiverStatus.chrLife.SetGuageDispOFF();
        }

        // The shadow fades are started but not awaited. The step ends only when both offset moves
        // report ready, the receiver first.
        StartCoroutine(myBall.ShadowScaleOut (0.15f, 0f, 0f, 0f, Easing.Linear));
        StartCoroutine(enBall.ShadowScaleOut (0.15f, 0f, 0f, 0f, Easing.Linear));
        
        yield return StartCoroutine(enBall.WaitForConfReady ());
        yield return StartCoroutine(myBall.WaitForConfReady ());
    }

    private IEnumerator _GrandCross_JumpIntoScreen(GrandCrossExecutionData execData)
    {
        ChrBall myBall = execData.initiatorStatus.chrBall;
        ChrBall enBall = execData.receiverStatus.chrBall;

        // Sets the receiver's DMAGE pattern, then places the initiator half a receiver height
        // above the receiver before both balls come back on screen.
        SetCharaPat (G_SklHitID, DISPPAT.DMAGE);

        execData.initiatorStatus.setNowPos (execData.receiverStatus.nowpos + Vector3.up * (execData.receiverStatus.sizeH / 2), false);

        // The target point is the camera's local position plus 85 up. Each offset is that point
        // minus the ball's own position, so an offset equal to it puts the ball on the target. The
        // receiver ends exactly there and the initiator ends 200 higher.
        Vector3 ringCenterBasedOnCameraPosition = MainSystem.G_RingCamera.transform.localPosition + Vector3.up * 85f;
        // Fall-in distance. For example, receiver y 100 with camera y 0 gives a target y of 85 and
        // a distance of 100 + 260 + 500 + 85 = 945. The initiator's speed is worked out over 945 +
        // 200 because it travels 200 further.
        float relativeYMovement = execData.receiverStatus.nowpos2.y + 260f + 500f + ringCenterBasedOnCameraPosition.y;
        float initiatorOffsetSpeed = GrandCrossExecutionData.GetOffsetSpeed (relativeYMovement + 200f, 3f);
        Vector3 relativeInitiatorToCamera = ringCenterBasedOnCameraPosition - execData.initiatorStatus.nowpos;
        Vector2 initiatorStartOffset = relativeInitiatorToCamera - Vector3.up * relativeYMovement;
        Vector2 initiatorEndOffset = relativeInitiatorToCamera + Vector3.up * 200f;

        float receiverOffsetSpeed = GrandCrossExecutionData.GetOffsetSpeed (relativeYMovement, 3f);
        Vector3 relativeReceiverToCamera = ringCenterBasedOnCameraPosition - execData.receiverStatus.nowpos;
        Vector2 receiverStartOffset = relativeReceiverToCamera - Vector3.up * relativeYMovement;
        Vector2 receiverEndOffset = relativeReceiverToCamera;

        // Each ball is snapped to its start offset before its move begins.
        enBall.SetOffsetPos (receiverStartOffset);
        myBall.SetOffsetPos (initiatorStartOffset);

        myBall.ChgChrIdleOFF();
        myBall.SetOffsetMove( initiatorStartOffset, initiatorEndOffset, initiatorOffsetSpeed );
        
        enBall.ChgChrIdleOFF();
        enBall.SetOffsetMove( receiverStartOffset, receiverEndOffset, receiverOffsetSpeed );

        // While both balls move, the receiver is turned from 0 to KMO_TURN_ROT over 0.2 s. The
        // step then waits for both moves, the receiver first.
        yield return StartCoroutine(Fade.FloatFade ((float _t) => {
            float rotation = Fade.Lerp (0, KMO_TURN_ROT, _t, Easing.Linear);
            enBall.SetOffsetRotZ (rotation, false);
        }, duration: 0.2f));
        
        yield return StartCoroutine(enBall.WaitForConfReady ());
        yield return StartCoroutine(myBall.WaitForConfReady ());
    }


    /// <summary>
    /// Hides the initiator's character and stops its back fire, then shows the skill object and
    /// plays its animation forward. This needs skillAnimation and skillEffect from
    /// _GrandCross_SkillAnimationPreparation.
    /// </summary>
    private IEnumerator _GrandCross_TransformToGrandCross(GrandCrossExecutionData execData)
    {
        execData.initiatorStatus.chrBall.SetCharaDispOFF();
        execData.initiatorStatus.chrBall.BackFireStop();
        execData.skillAnimation.SetActive(true);
        yield return StartCoroutine (execData.skillEffect.AnimateForwardCoroutine ());
    }

    /// <summary>
    /// Runs in two stages. First the initiator alone drops from 200 above the target point onto it,
    /// at half the GetOffsetSpeed(200, 4) speed, and this move is awaited. Then both balls fall
    /// from the target point by the same distance that _GrandCross_JumpIntoScreen used to raise
    /// them, at factor 4.
    /// </summary>
    private IEnumerator _GrandCross_DropOutOfScreen(GrandCrossExecutionData execData)
    {
        ChrBall myBall = execData.initiatorStatus.chrBall;
        ChrBall enBall = execData.receiverStatus.chrBall;

        myBall.SetOffsetRotZ (KMO_TURN_ROT, false);

        Vector3 ringCenterBasedOnCameraPosition = MainSystem.G_RingCamera.transform.localPosition + Vector3.up * 85f;

        Vector3 relativeInitiatorToCamera = ringCenterBasedOnCameraPosition - execData.initiatorStatus.nowpos;
        float initiatorOffsetSpeed = GrandCrossExecutionData.GetOffsetSpeed (200f, 4f) / 2;
        Vector2 initiatorStartOffset = relativeInitiatorToCamera + Vector3.up * 200f;
        Vector2 initiatorEndOffset = relativeInitiatorToCamera;
        myBall.SetOffsetMove(initiatorStartOffset, initiatorEndOffset, initiatorOffsetSpeed);

        yield return StartCoroutine (myBall.WaitForConfReady ());

        float relativeYMovement = execData.receiverStatus.nowpos2.y + 260f + 500f + ringCenterBasedOnCameraPosition.y;
        initiatorOffsetSpeed = GrandCrossExecutionData.GetOffsetSpeed (relativeYMovement, 4f);
        initiatorStartOffset = relativeInitiatorToCamera;
        initiatorEndOffset = relativeInitiatorToCamera - Vector3.up * relativeYMovement;

        float receiverOffsetSpeed = GrandCrossExecutionData.GetOffsetSpeed (relativeYMovement, 4f);
        Vector3 relativeReceiverToCamera = ringCenterBasedOnCameraPosition - execData.receiverStatus.nowpos;
        Vector2 receiverStartOffset = relativeReceiverToCamera;
        Vector2 receiverEndOffset = relativeReceiverToCamera - Vector3.up * relativeYMovement;

        myBall.SetOffsetMove(initiatorStartOffset, initiatorEndOffset, initiatorOffsetSpeed);
        enBall.SetOffsetMove(receiverStartOffset, receiverEndOffset, receiverOffsetSpeed);

        yield return StartCoroutine (enBall.WaitForConfReady ());
        yield return StartCoroutine (myBall.WaitForConfReady ());
    }

    /// <summary>
    /// Reverses _GrandCross_JumpOutOfScreen. Both balls are snapped to the same raised offset, 440
    /// − receiver y + 500, and move back to zero offset at factor 4. Only the receiver's shadow is
    /// brought back here; _GrandCross_CleanUpInitiator restores the initiator's shadow.
    /// </summary>
    private IEnumerator _GrandCross_DropIntoScreen(GrandCrossExecutionData execData)
    {
        ChrBall myBall = execData.initiatorStatus.chrBall;
        ChrBall enBall = execData.receiverStatus.chrBall;

        float relativeYMovement = 440f - execData.receiverStatus.nowpos2.y + 500f;
        float offsetSpeed = GrandCrossExecutionData.GetOffsetSpeed (relativeYMovement, 4f);
        Vector2 startOffset = Vector2.up * relativeYMovement;
        Vector2 endOffset = Vector2.zero;

        enBall.SetOffsetPos (startOffset);
        myBall.SetOffsetPos(startOffset); 

        myBall.SetOffsetMove( startOffset, endOffset, offsetSpeed );
        enBall.SetOffsetMove( startOffset, endOffset, offsetSpeed );
        
        StartCoroutine(enBall.ShadowScaleIn (0.15f, 0f, 0f, 0f, Easing.Linear));

        yield return StartCoroutine(enBall.WaitForConfReady ());
        yield return StartCoroutine(myBall.WaitForConfReady ());
    }


    /// <summary>
    /// Shows the landing: a ring bound, a CRACK gimmick at the receiver's position, a hit stop for
    /// the user, the gauges shown again, a sound effect, an onomatopoeia and the receiver's damage
    /// pattern. No damage is computed here; _GrandCross_ApplyDamage does that.
    /// </summary>
    private void _GrandCross_RingCollision(GrandCrossExecutionData execData)
    {
        G_BoundEffect.SetBoundEx(40d, 0.5f, false);

        GimicManager.Instance.SetGimicPrefab(execData.receiverStatus.nowpos.x,execData.receiverStatus.nowpos.y, GimicManager.GIMIC_OBJ_ID.CRACK,5, 1, 1);
        HitStop.Instance.SetHitStop (G_SklUseID, HITTYPE.SKILL);

        if (ChkMyClientEnemy (G_SklUseID))
        {
            execData.initiatorStatus.chrLife.SetGuageDispON ();
        }

        if (ChkMyClientEnemy (G_SklHitID))
        {
            execData.receiverStatus.chrLife.SetGuageDispON ();
        }

        SoundManagerUI.Instance.PlaySE( SeId.SE_28 ); //  SE

        _StartSkillOnomatopoeia (G_SklHitID, 30f, 50f, false, 1f, 1f);
        SetCharaPat (G_SklHitID, DISPPAT.DMAGE);
    }

    /// <summary>
    /// Starts a 0.1 s stretch of the receiver, with horizontal scale going to 0.75 while it sinks
    /// 17 units, and does not wait for it. The hit effect is started on the same frame at the
    /// receiver's current position, and only then does the step wait for the stretch.
    /// </summary>
    private IEnumerator _GrandCross_Crush(GrandCrossExecutionData execData)
    {
        ChrStatus enStatus = execData.receiverStatus;
        Vector3 receiverPosition = enStatus.nowpos;

        var receiverStretch = StartCoroutine (Fade.FloatFade ((float _t) => {
            float scale = Fade.Lerp (1f, 0.75f, _t, Easing.QuadOut);
            float height = Fade.Lerp(0f, 17f, _t, Easing.QuadOut);
            enStatus.chrBall.SetBodyScale( new Vector2( scale , 1 ) );
            enStatus.setNowPos (receiverPosition - Vector3.up * height, false);
        }, duration: 0.1f));

        _SetSkillHitEffect (G_SklUseID, G_SklHitID, enStatus.nowpos, 0.25f, false, execData.isHitWeakness, execData.initiatorStatus, 1.0f, 1.0f, false);

        yield return receiverStretch;
    }

    private void _GrandCross_ApplyDamage(GrandCrossExecutionData execData)
    {
        // The total comes from ACTUAL_SP_UpdateDmage for the receiver, with baseSkillDamage as the
        // base.
        execData.totalDamage = (int)ACTUAL_SP_UpdateDmage(G_SklHitID, G_SklUseID, execData.baseSkillDamage, -1, HIT_COUNT_TYPE.LAST);

        // The hit points are read after the update call above. When ChkCharaCom passes, hit points
        // are at or below zero and the receiver isLBoss, isBossDying is set, and
        // _GrandCross_UnCrush then skips its restore.
        int hpBeforeHit = execData.receiverStatus.getHitpoint ();
        if (ChkCharaCom (G_SklHitID) && hpBeforeHit <= 0 && execData.receiverStatus.isLBoss)
        {
            execData.isBossDying = true;
        }

        // The damage shown at the receiver is the total minus the receiver's getSklDmage value.
        int skillDamage = execData.receiverStatus.getSklDmage ();
        SetHitDmagePos(G_SklHitID, G_SklUseID, execData.totalDamage - skillDamage, false);
    }

    /// <summary>
    /// Reverses _GrandCross_TransformToGrandCross: the animation runs backward to the end, and only
    /// then is the skill object hidden and the initiator's body and back fire brought back.
    /// </summary>
    private IEnumerator _GrandCross_TransformBack(GrandCrossExecutionData execData)
    {
        yield return StartCoroutine (execData.skillEffect.AnimateReverseCoroutine ());
        execData.skillAnimation.SetActive (false);
        execData.initiatorStatus.chrBall.SetBodyDispON();
        execData.initiatorStatus.chrBall.BackFireReStart();
    }

    /// <summary>
    /// Takes the receiver position before a 0.2 s wait. Unless the boss is dying, it starts,
    /// without waiting, a 0.1 s move back to full horizontal scale while raising the receiver 17
    /// units, which undoes _GrandCross_Crush's sink.
    /// </summary>
    private IEnumerator _GrandCross_UnCrush(GrandCrossExecutionData execData)
    {
        Vector3 receiverPosition = execData.receiverStatus.nowpos;

        yield return this.WaitForFixedSeconds (0.2f);

        if( !execData.isBossDying )
        {
            StartCoroutine (Fade.FloatFade ((float _t) => {
                float receiverScale = Fade.Lerp (0.75f, 1f, _t, Easing.QuadOut);
                float receiverHeight = Fade.Lerp(0f, 17f, _t, Easing.QuadOut);
                execData.receiverStatus.chrBall.SetBodyScale( new Vector2( receiverScale , 1 ) );
                execData.receiverStatus.setNowPos (receiverPosition + Vector3.up * receiverHeight, false);
            }, duration: 0.1f));
        }

        // Sets the move speed of every one of the 20 ring slots to zero, whether or not the
        // restore above ran.
        for( int ii=0; ii < 20; ii++ )
        {
            G_Ring.ChrList[ii].setMoveSpd( 0.0 );
        }
    }

    /// <summary>
    /// Resets rotation, pattern and idle only when the receiver is still alive. It then destroys
    /// each effect object that preparation created and nulls its fields, so calling it a second
    /// time finds nulls and does nothing more. The skill object is found through
    /// skillEffect.gameObject, so its destruction depends on skillEffect being set.
    /// </summary>
    private void _GrandCross_CleanUp(GrandCrossExecutionData execData)
    {
        if (isChrAlive (execData.receiverStatus.chrBall.G_ObjIndex))
        {
            execData.receiverStatus.chrBall.SetOffsetRotZ( 0.0f, false );
            SetCharaPat (execData.receiverStatus.chrBall.G_ObjIndex, DISPPAT.WAIT);
            execData.receiverStatus.chrBall.ChgChrIdleON();
        }

        _DispSpChrEffectJump (true, G_SklHitID);

        var grandCrossAnimation = execData.skillEffect;
        if (grandCrossAnimation != null)
        {
            execData.skillAnimation = null;
            UnityEngine.Object.Destroy (grandCrossAnimation.gameObject);
            execData.skillEffect = null;
        }

        var spaceBackgroundEffects = execData.spaceBackground;
        if (spaceBackgroundEffects != null)
        {
            execData.spaceAnimation = null;
            UnityEngine.Object.Destroy (spaceBackgroundEffects);
            execData.spaceBackground = null;
        }

        var shiftObject = execData.shiftObject;
        if (shiftObject != null)
        {
            execData.shiftAnimation = null;
            UnityEngine.Object.Destroy (shiftObject);
            execData.shiftObject = null;
        }
    }

    /// <summary>
    /// Jumps the initiator from where it is back to initiatorStartingPosition with the arguments
    /// 160 and 4. Its shadow comes back and idle restarts at the same time, and the step waits
    /// until the jump reports ready.
    /// </summary>
    private IEnumerator _GrandCross_CleanUpInitiator(GrandCrossExecutionData execData)
    {
        execData.initiatorStatus.chrBall.SetCommonJumpTurn(execData.initiatorStatus.nowpos, execData.initiatorStartingPosition, 160f, 4f, 0f, 0f);
        StartCoroutine (execData.initiatorStatus.chrBall.ShadowScaleIn (0.15f, 0f, 0f, 0f, Easing.Linear));
        execData.initiatorStatus.chrBall.ChgChrIdleON ();
        _DispSpChrEffectJump (true, G_SklUseID);
        yield return StartCoroutine (execData.initiatorStatus.chrBall.WaitForConfReady ());
    }
    
    
    public void PhaseMagnetPowerStart ()
    {
        this._PhaseMagnetPowerStart ();
    }

    public void MagnetPowerSkillArrow ( bool _firstFlag )
    {
        this._UpdateTagergetArrow( _firstFlag );
    }


    /// <summary>
    /// The phase owner becomes the skill user. MagnetPowerInfo is initialised only after StartSP,
    /// so it takes G_SklHitID as it stands after that call. The phase stays in SKLEXECWAIT until
    /// the started coroutine sets TURNEND.
    /// </summary>
    private void _PhaseMagnetPowerStart ()
    {
        G_SklUseID = G_Ring.G_PhaseID;
        
        StartSP (SP_STARTMODE.MODE1VS1, false);
        
        MagnetPowerInfo execInfo = new MagnetPowerInfo();
        execInfo.Initialize( G_SklUseID, G_SklHitID );
        
        SetCharaPat (G_SklUseID, DISPPAT.WAIT);
        G_ChrBall [G_SklUseID].SetOffsetRotZ (0f, false);
        SetPhaseSts (PHASE_STS.SKLEXECWAIT);
        StartCoroutine (this._PhaseSP_MagnetPower(execInfo));
    }
    
    
    /// <summary>
    /// Each stage is awaited in turn. The damage total set during the drop stage is passed to
    /// spMobAnaStart before restore and turn end.
    /// </summary>
    private IEnumerator _PhaseSP_MagnetPower (MagnetPowerInfo _execInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        //  キャラが放射状に点滅する演出
        yield return StartCoroutine( this._MagnetPowerRadiationAndFloatMotion(_execInfo) );
        
        yield return StartCoroutine( StartToEndCutinCo (null, null, null ) );
        
        //  吹き飛ばし、落下、地面に当たる演出
        yield return StartCoroutine( this._MagnetPowerLiftupDropMotion(_execInfo) );
        
        //  ダメージ処理
        yield return StartCoroutine( this._MagnetPowerDamageMotion(_execInfo) );

        yield return StartCoroutine( spMobAnaStart( _execInfo.TotalDamage ) );
        
        this._MagnetPowerRestore(_execInfo);
        
        SetPhaseSts (PHASE_STS.TURNEND);

        yield break;
    }
    
    
    /// <summary>
    /// Stops idle on both balls and starts the onomatopoeia, which _MagnetPowerLiftupDropMotion
    /// stops after landing. It places the effect at the attacker and hands it both statuses before
    /// playing its animation.
    /// </summary>
    private IEnumerator _MagnetPowerRadiationAndFloatMotion ( MagnetPowerInfo _execInfo )
    {
        _execInfo.atkBall.ChgChrIdleOFF ();
        _execInfo.rcvBall.ChgChrIdleOFF ();
        
        StartCoroutine( this._StartMagnetPowerOnomatopeia(_execInfo) );

        _execInfo.effectObj = ParticleEffect.Instance.SetEffect(_execInfo.atkStatus.nowpos.x, _execInfo.atkStatus.nowpos.y, null, ParticleEffect.EFCNO.CNT, false, 0.0f, null, 1);
        MagnetPowerEffect magnetPowerEffect = _execInfo.effectObj.GetComponent<MagnetPowerEffect>();
        if( (bool)magnetPowerEffect )
        {
            magnetPowerEffect.SetChrStatuses( _execInfo.atkStatus, _execInfo.rcvStatus );
        }
        
        yield return StartCoroutine( magnetPowerEffect.StartAnimation() );
        yield return this.WaitForFixedSeconds( 0.1f );
        
        // The receiver is tilted to −KMO_TURN_ROT and lifted to an offset of 50 at speed 5. The
        // lift stage later starts its launch from that same 50.
        _execInfo.rcvBall.SetOffsetRotZ (-KMO_TURN_ROT, false);
        _execInfo.rcvBall.SetOffsetMove( Vector2.zero, Vector2.up * 50f, 5f );
                
        yield return StartCoroutine( _execInfo.rcvBall.WaitForConfReady() );
        yield return this.WaitForFixedSeconds( 0.1f );
        
        yield break;
    }
    
    
    /// <summary>
    /// Launches the receiver from offset 50 to 1000 and hides its gauge when isMyClientEnemy is
    /// set. Once it reaches the top, the camera zooms, and after 0.4 s the receiver is flipped 180
    /// degrees and dropped back to zero at speed 7. The landing work runs only after the drop
    /// reports ready.
    /// </summary>
    private IEnumerator _MagnetPowerLiftupDropMotion ( MagnetPowerInfo _execInfo )
    {
        _execInfo.atkBall.ChgChrIdleOFF ();
        _execInfo.rcvBall.ChgChrIdleOFF ();

        yield return this.WaitForFixedSeconds( 0.3f );

        //  強制的に吹き飛ばす
        _execInfo.rcvBall.SetOffsetMove( Vector2.up * 50f, Vector2.up * 1000f, 3f );
        
        if( _execInfo.rcvStatus.isMyClientEnemy )
        {
            _execInfo.rcvStatus.chrLife.SetGuageDispOFF();
        }

        _DispSpChrEffectJump (false, G_SklHitID);

        StartCoroutine (_execInfo.atkBall.ShadowScaleOut (0.15f, 0f, 0f, 0f, Easing.Linear));

        // wait1
        yield return StartCoroutine( _execInfo.rcvBall.WaitForConfReady() );
        RingCamera.ZoomINCHR (G_SklHitID, G_SklUseID);
        
        // wait2
        yield return this.WaitForFixedSeconds( 0.4f );

        _execInfo.rcvBall.SetOffsetRotZ (180f, true);
        _execInfo.rcvBall.SetOffsetMove( Vector2.up * 1000f, Vector2.zero, 7f );
        StartCoroutine (_execInfo.atkBall.ShadowScaleIn (0.1f, 0f, 0f, 0f, Easing.Linear));

        // wait3
        yield return StartCoroutine( _execInfo.rcvBall.WaitForConfReady() );

        _StopMagnetPowerOnomatopeia( _execInfo );
        
        G_BoundEffect.SetBoundEx( 40d, 0.5f, false );
        
        Vector2 gimicPos = _execInfo.rcvStatus.nowpos;
        GimicManager.Instance.SetGimicPrefab( gimicPos.x, gimicPos.y, GimicManager.GIMIC_OBJ_ID.CRACK, 5f, 1.0f, 1.0f );
        
        // The shockwave is created before the hit check. The hit check fills TotalDamage, which
        // _PhaseSP_MagnetPower reads later.
        MagnetPowerCreateShockwaveEffect(_execInfo);
        
        MagnetPowerShockWaveHitCheck( _execInfo );
        
        HitStop.Instance.SetHitStop (G_SklUseID, NIKU_ENUMS.HITTYPE.SKILL);
    }
    
    
    /// <summary>
    /// The effect name depends on whether the user's isBreakOn is set. The shockwave is parented to
    /// the receiver ball. It is scaled and activated only when the skill rank has an entry in
    /// ShockWaveScaleDict; otherwise it keeps the prefab's scale and active state. It is destroyed
    /// after 5 s in every case.
    /// </summary>
    private void MagnetPowerCreateShockwaveEffect ( MagnetPowerInfo _execInfo )
    {
        //  ブレイクダメージ判定
        bool circle_break_flg = G_Ring.ChrList[G_SklUseID].isBreakOn;
        string effect_name = StageDataManager.Instance.GetSkillEffectName( G_SklUseID, circle_break_flg );
        
        //  衝撃波読み込み
        GameObject shock_wave_pre = _GetSpOtherEffectPrefab(_circlea_sub_effect_name, effect_name);
        if( shock_wave_pre )
        {
            GameObject shock_wave_obj = UnityEngine.Object.Instantiate(shock_wave_pre, Vector3.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject;
            shock_wave_obj.transform.parent = _execInfo.rcvBall.transform;
            shock_wave_obj.transform.Identify();
            
            int skillRank = _execInfo.GetSkillRank();
            if( MagnetPowerInfo.ShockWaveScaleDict.ContainsKey(skillRank) )
            {
                shock_wave_obj.transform.localScale = MagnetPowerInfo.ShockWaveScaleDict[skillRank];
                shock_wave_obj.SetActive(true);
            }
            
            UnityEngine.Object.Destroy( shock_wave_obj, 5.0f );
        }
    }
    
    
    /// <summary>
    /// The receiver's damage comes first and starts TotalDamage. Every other slot out of 20, except
    /// the user and the receiver, that passes isTargetChr is hit when its distance from the
    /// receiver is at most the shockwave radius + receiver sizeH + half its own sizeH. For example,
    /// radius 100, receiver 40 and other 30 give 155. Each hit adds its damage to TotalDamage.
    /// </summary>
    private void MagnetPowerShockWaveHitCheck ( MagnetPowerInfo _execInfo )
    {
        int skillDamage = (int)GetSkillDmage( G_SklHitID );
        
        _execInfo.SkillHitDamage = (int)ACTUAL_SP_UpdateDmage( G_SklHitID, G_SklUseID, skillDamage, -1, HIT_COUNT_TYPE.LAST );
        _execInfo.TotalDamage = _execInfo.SkillHitDamage;
        
        float shockWaveHitAreaRadius = _execInfo.GetShockWaveHitAreaRadius();
        
        for( int atkId=0; atkId < 20; atkId++ )
        {
            //  使役判定
            if( atkId == G_SklUseID || atkId == G_SklHitID )
            {
                continue;
            }
            
            //  存在判定
            ChrStatus atkStatus = G_Ring.ChrList[atkId];
            if( ! atkStatus.isTargetChr() )
            {
                continue;
            }
            
            //  当たり判定
            float hitRange = shockWaveHitAreaRadius + _execInfo.rcvStatus.sizeH + atkStatus.sizeH * 0.5f;
            float dist = Vector2.Distance( _execInfo.rcvStatus.nowpos2, atkStatus.nowpos2 );
            if( dist > hitRange )
            {
                continue;
            }
            
            //  当たり
            _SetSkillHitEffect( G_SklUseID, atkId, atkStatus.nowpos, 0.25f, false, false, _execInfo.atkStatus );
            atkStatus.chrBall.SetKnockBack();
            
            //  敵本体ダメージ計算
            int dispSkillDamage = (int)GetSkillDmage( atkStatus.chrid );
            
            // The damage is worked out by chrid with a count argument of 3, while the hit display
            // uses the loop's slot index.
            int damage = (int)ACTUAL_SP_UpdateDmage( atkStatus.chrid, _execInfo.atkId, dispSkillDamage, 3, HIT_COUNT_TYPE.LAST );
            SetHitDmagePos( atkId, _execInfo.atkId, damage, false );
            _execInfo.TotalDamage += damage;
        }
    }
}
