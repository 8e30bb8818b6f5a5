/*
 * Skill animation sequences for SeqBattle, each written as a nested class implementing
 * IEnumerator<object> so Unity can run it through StartCoroutine. Where MoveNext is shown, it
 * reads the state field, sets it to -1, runs the step for the old value, then either stores the
 * next step and returns true with current set to a wait object, or returns false when the sequence
 * ends. Several iterators reach battle data through owner, using owner.G_SklUseID and
 * owner.G_SklHitID as indexes into G_ChrBall and G_Ring.ChrList, apply damage with
 * ACTUAL_SP_UpdateDmage and show it with SetHitDmagePos. Each shown Dispose sets the state to -1,
 * and each shown Reset throws, so a sequence is rerun by creating a new instance.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using Beltelio;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Niku.Models.Data;
using TurnFlags = System.Int64;

public partial class SeqBattle : UIBase {
    private sealed partial class ik : IDisposable, IEnumerator, IEnumerator<object> {
        [DebuggerHidden]
        public void Dispose() {
            // The old value is read as uint so that -1 becomes 4294967295 and matches no case; a
            // second Dispose therefore does nothing.
            var lastState = (uint)qef;
            qef = -1;
            switch (lastState) {
            // Only states 7 and 8 dispose qec, so qec is held across suspension only at those two
            // steps; every other listed state has nothing to release.
            case 7u:
            case 8u:
                try {
                } finally {
                    qec.Dispose();
                }
                break;
            case 0u:
            case 1u:
            case 2u:
            case 3u:
            case 4u:
            case 5u:
            case 6u:
            case 9u:
            case 10u:
            case 11u:
            case 12u:
                break;
            }
        }

        [DebuggerHidden]
        public void Reset() {
            // The sequence cannot be rewound; a new instance is needed to play it again.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Drives two tweens from the same progress _t in 0..1: qdm rotates linearly from 0 to 90
        /// degrees while qdo moves from qds to qdw, so at _t = 0.5 the rotation is 45 and the
        /// position is halfway.
        /// </summary>
        internal void qei( float _t ) {
            qdm.SetOffsetRotZ( NORVIRIX.Fade.Lerp( 0, 90, _t, NORVIRIX.Easing.Linear ), false );
            qdo.setNowPos( NORVIRIX.Fade.Lerp( qds, qdw, _t, NORVIRIX.Easing.Linear ), false );
        }

        /// <summary>
        /// Accumulates each reported value into qea, so repeated calls add up rather than
        /// overwrite.
        /// </summary>
        internal void qej( int ret ) {
            qea += ret;
        }
    }

    /// <summary>
    /// Lift-and-drop skill: both balls rise, the hit ball drops while being pushed next to the
    /// user, hit effects fire, and damage is applied before callback receives the main hit's
    /// damage.
    /// </summary>
    private sealed class DevilSkillIterator : IDisposable, IEnumerator, IEnumerator<object> {
        /// <summary>
        /// The four ball and status fields are captured in step 1 from owner's current use and hit
        /// IDs and are read by the tween methods below.
        /// </summary>
        internal ChrBall useBall;
        internal ChrBall hitBall;
        internal ChrStatus useStatus;
        internal ChrStatus hitStatus;
        /// <summary>
        /// hitStartPos and hitEndPos are set in step 4 just before DropAndPushHit runs, because
        /// that tween interpolates between them on every frame.
        /// </summary>
        internal Vector3 hitStartPos;
        internal Vector3 hitEndPos;
        internal Coroutine returnCoroutine;
        /// <summary>
        /// The init-prefixed fields hold the same kinds of values as _tmpweek, _hit_id_list,
        /// _skldmg and callback; the shown MoveNext reads only the working fields.
        /// </summary>
        internal bool _tmpweek;
        internal List<int> _hit_id_list;
        internal List<int>.Enumerator hitIdEnumerator;
        internal int hitId;
        internal int _skldmg;
        internal int damage;
        internal int hitPoint;
        internal Action<int> callback;
        internal int state;
        internal object current;
        internal bool initTmpweek;
        internal List<int> initHitIdList;
        internal int initSkldmg;
        internal Action<int> initCallback;
        internal SeqBattle owner;
        public DevilSkillIterator() {
        }

        [DebuggerHidden]
        public void Dispose() {
            // No enumerator is held across a suspension point here (the loop over _hit_id_list
            // runs inside one step), so Dispose only has to end the sequence.
            state = -1;
        }

        object IEnumerator<object>.Current {
            [DebuggerHidden]
            get {
                return current;
            }
        }

        object IEnumerator.Current {
            [DebuggerHidden]
            get {
                return current;
            }
        }

        public bool MoveNext() {
            int step = state;
            // Setting -1 before running the step means an exception inside the step leaves the
            // sequence finished rather than replaying the same step.
            state = -1;
            switch (step) {
            case 0:
                // Step 0 waits one physics frame before any characters are read.
                current = YieldInstructionCache.WaitForFixedUpdate;
                state = 1;
                return true;
            case 1:
                useBall = owner.G_ChrBall[owner.G_SklUseID];
                hitBall = owner.G_ChrBall[owner.G_SklHitID];
                useStatus = owner.G_Ring.ChrList[owner.G_SklUseID];
                hitStatus = owner.G_Ring.ChrList[owner.G_SklHitID];
                // WaitForFixedSeconds returns an object that the coroutine waits on, so the 0.25 s
                // pause happens before step 2.
                current = owner.WaitForFixedSeconds( 0.250f );
                state = 2;
                return true;
            case 2:
                // Yielding the started Coroutine makes this sequence wait until LiftBalls has
                // finished its 0.125 s tween.
                current = owner.StartCoroutine( NORVIRIX.Fade.FloatFade( LiftBalls, 0.125f, false ) );
                state = 3;
                return true;
            case 3:
                current = owner.WaitForFixedSeconds( DEVIL_WAIT_TIME );
                state = 4;
                return true;
            case 4:
                hitStartPos = ( ( Vector3 )( hitStatus.nowpos ) );
                // The hit character is placed to the left of the user by one and a half of the
                // user's sizeH, keeping the hit character's z; for a user at x 400 with sizeH 40,
                // the end x is 340.
                hitEndPos = new Vector3( useStatus.nowpos.x - useStatus.sizeH * 1.5f, useStatus.nowpos.y, hitStatus.nowpos.z );
                current = owner.StartCoroutine( NORVIRIX.Fade.FloatFade( DropAndPushHit, 0.08f, false ) );
                state = 5;
                return true;
            case 5:
                // The return tween starts without being awaited so the hit effect, onomatopoeia,
                // bound effect and sound below play while the user ball comes back down.
                returnCoroutine = owner.StartCoroutine( NORVIRIX.Fade.FloatFade( ReturnUseBall, 0.125f, false ) );
                // The life gauge of the hit character is shown only when ChkMyClientEnemy accepts
                // its ID.
                if ( SeqBattle.ChkMyClientEnemy( owner.G_SklHitID ) ) {
                    owner.G_ChrLife[owner.G_SklHitID].SetGuageDispON();
                }
                owner._SetSkillHitEffect( owner.G_SklUseID, owner.G_SklHitID, ( ( Vector2 )( hitStatus.nowpos ) ), 0.250f, false, _tmpweek, useStatus, 1.0f, 1.0f, false );
                owner._StartSkillOnomatopoeia( owner.G_Ring.G_PhaseID, 30f, 50f, false, 1.0f, 1.0f );
                owner.G_BoundEffect.SetBoundEx( 40d, 0.5f, false, 15, false );
                SoundManagerUI.Instance.PlaySE( SeId.SE_28, 1.0f );
                // Only now does the sequence wait for the return tween, after all effects have
                // been started.
                current = returnCoroutine;
                state = 6;
                return true;
            case 6:
                hitIdEnumerator = _hit_id_list.GetEnumerator();
                try {
                    while ( hitIdEnumerator.MoveNext() ) {
                        hitId = hitIdEnumerator.Current;
                        // Every ID in _hit_id_list is updated with 0 damage and 0 before the main
                        // target, so those IDs are processed first.
                        owner.ACTUAL_SP_UpdateDmage( hitId, owner.G_SklUseID, 0, 0, NIKU_ENUMS.HIT_COUNT_TYPE.LAST );
                    }
                }
                finally {
                    hitIdEnumerator.Dispose();
                }
                // The main target gets _skldmg with -1, and the int result is the damage shown and
                // passed to callback.
                damage = ( ( int )( owner.ACTUAL_SP_UpdateDmage( owner.G_SklHitID, owner.G_SklUseID, _skldmg, -1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST ) ) );
                owner.SetHitDmagePos( owner.G_SklHitID, owner.G_SklUseID, damage, false, false, true );
                hitPoint = hitStatus.getHitpoint();
                // The 0x400 status flag is set only when ChkCharaCom accepts the hit ID, its hit
                // points are zero or below and it is not isLBoss.
                if ( SeqBattle.ChkCharaCom( owner.G_SklHitID ) && hitPoint <= 0 && !hitStatus.isLBoss ) {
                    hitStatus.setStatusFlag( ( ( ulong )( 0x400L ) ) );
                }
                // callback is invoked once, after all damage updates, with the main target's
                // damage.
                callback.Invoke( damage );
                state = -1;
                break;
            }
            return false;
        }

        [DebuggerHidden]
        public void Reset() {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Raises both balls together from 0 to 200 offset units as _t goes from 0 to 1.
        /// </summary>
        internal void LiftBalls( float _t ) {
            useBall.SetOffsetPos( new Vector2( 0, NORVIRIX.Fade.Lerp( 0, 200, _t, NORVIRIX.Easing.Linear ) ) );
            hitBall.SetOffsetPos( new Vector2( 0, NORVIRIX.Fade.Lerp( 0, 200, _t, NORVIRIX.Easing.Linear ) ) );
        }

        /// <summary>
        /// In one tween the user tilts to 45 degrees, the hit ball falls from 200 back to 0 and its
        /// status position slides from hitStartPos to hitEndPos.
        /// </summary>
        internal void DropAndPushHit( float _t ) {
            useBall.SetOffsetRotZ( NORVIRIX.Fade.Lerp( 0, 45, _t, NORVIRIX.Easing.Linear ), false );
            hitBall.SetOffsetPos( new Vector2( 0, NORVIRIX.Fade.Lerp( 200, 0, _t, NORVIRIX.Easing.Linear ) ) );
            hitStatus.setNowPos( NORVIRIX.Fade.Lerp( hitStartPos, hitEndPos, _t, NORVIRIX.Easing.Linear ), false );
        }

        /// <summary>
        /// Reverses the user ball's lift and tilt, ending at offset 0 and rotation 0.
        /// </summary>
        internal void ReturnUseBall( float _t ) {
            useBall.SetOffsetPos( new Vector2( 0, NORVIRIX.Fade.Lerp( 200, 0, _t, NORVIRIX.Easing.Linear ) ) );
            useBall.SetOffsetRotZ( NORVIRIX.Fade.Lerp( 45, 0, _t, NORVIRIX.Easing.Linear ), false );
        }
    }

    /// <summary>
    /// Rotor skill: collects targets within range of the rotor, plays six rounds of hit effects,
    /// then applies damage once to each collected target and adds it to owner._siberianTotalDamage.
    /// </summary>
    private sealed class SiberianRotorIterator : IDisposable, IEnumerator, IEnumerator<object> {
        internal Coroutine onomatopeCoroutine;
        internal SiberianTaruranaApache rotorEffect;
        internal ChrStatus MySts;
        /// <summary>
        /// hitArea is the base radius; a target's own sizeH is added per character to give
        /// hitRange.
        /// </summary>
        internal float hitArea;
        internal int skillRank;
        internal Vector3 rotorPos;
        internal List<int> hitIdList;
        internal int chrIndex;
        internal ChrStatus chrStatus;
        internal float hitRange;
        internal int hitCount;
        internal List<int>.Enumerator hitIdEnumerator;
        internal int hitId;
        internal ChrStatus hitStatus;
        internal ChrBall hitBall;
        internal List<int>.Enumerator damageIdEnumerator;
        internal int damageId;
        internal int damage;
        internal int skillDamage;
        internal int state;
        internal object current;
        internal ChrStatus initMySts;
        internal int initSkillRank;
        internal int initSkillDamage;
        internal SeqBattle owner;
        public SiberianRotorIterator() {
        }

        [DebuggerHidden]
        public void Dispose() {
            // Enumerators over hitIdList are created and disposed inside a single step, so nothing
            // else needs releasing.
            state = -1;
        }

        object IEnumerator<object>.Current {
            [DebuggerHidden]
            get {
                return current;
            }
        }

        object IEnumerator.Current {
            [DebuggerHidden]
            get {
                return current;
            }
        }

        public bool MoveNext() {
            int step = state;
            state = -1;
            switch (step) {
            case 0:
                onomatopeCoroutine = null;
                // The rotor animation and the onomatopoeia coroutine start only when
                // _siberianMainSkillEffect exists; otherwise onomatopeCoroutine stays null and is
                // not stopped at the end.
                if ( owner._siberianMainSkillEffect != null ) {
                    rotorEffect = owner._siberianMainSkillEffect.GetComponent<SiberianTaruranaApache>();
                    rotorEffect.StartAttackRotor();
                    onomatopeCoroutine = owner.StartCoroutine( owner._Siberian_PlayOnomatope( MySts ) );
                }
                // Ranks missing from _siberianMainRotorHitArea fall back to 70.
                hitArea = 70;
                if ( owner._siberianMainRotorHitArea.ContainsKey( ( ( int )( skillRank ) ) ) ) {
                    hitArea = owner._siberianMainRotorHitArea[skillRank];
                }
                rotorPos = ( ( Vector3 )( MySts.nowpos ) );
                if ( owner._siberianMainSkillEffect != null ) {
                    // The rotor centre is the caster's position offset by the effect's local
                    // position, when the effect exists.
                    rotorPos = rotorPos + owner._siberianMainSkillEffect.transform.localPosition;
                }
                hitIdList = new List<int>();
                // Indexes 0 to 19 of ChrList are scanned; only characters passing isTargetChr and
                // lying within hitRange of the rotor centre are collected. With hitArea 70 and
                // sizeH 30, a target counts when within 100 units.
                for ( chrIndex = 0; chrIndex < ( 10 * 2 ); chrIndex++ ) {
                    chrStatus = owner.G_Ring.ChrList[chrIndex];
                    if ( !chrStatus.isTargetChr() ) {
                        continue;
                    }
                    hitRange = hitArea + chrStatus.sizeH;
                    if ( !NikuMath.ChkHitPosition( rotorPos.x, rotorPos.y, chrStatus.nowpos.x, chrStatus.nowpos.y, hitRange ) ) {
                        continue;
                    }
                    hitIdList.Add( chrIndex );
                }
                // The endless bound effect runs during the hit rounds and is stopped by
                // SetBoundFinish before damage.
                owner.G_BoundEffect.SetBoundEndless( 10 );
                hitCount = 0;
                // Step 0 falls through to the round check below instead of yielding, so the first
                // round of effects starts right away.
                break;
            case 1:
                // Between rounds every collected target's face is set back to WAIT, giving a
                // flicker against the DMAGE face set in each round.
                hitIdList.ForEach( delegate(int id) {
                    ChrBall chrBall = owner.G_ChrBall[((int)(id))];
                    chrBall.ChgChrFace(NIKU_ENUMS.DISPPAT.WAIT);
                } );
                current = owner.WaitForFixedSeconds( 0.1f );
                state = 2;
                return true;
            case 2:
                // Rounds are counted on return from step 2, so effects play for hitCount 0 to 5:
                // six rounds, each followed by 0.1 s in step 1 and 0.1 s before step 2, about 1.2
                // s in all.
                hitCount++;
                break;
            default:
                return false;
            }
            if ( hitCount < 6 ) {
                hitIdEnumerator = hitIdList.GetEnumerator();
                try {
                    while ( hitIdEnumerator.MoveNext() ) {
                        hitId = hitIdEnumerator.Current;
                        hitStatus = owner.G_Ring.ChrList[hitId];
                        hitBall = owner.G_ChrBall[hitId];
                        // Each effect is placed at a random point within 30 units of the target's
                        // position.
                        owner._SetSkillHitEffect( owner.G_SklUseID, hitId, ( ( Vector2 )( hitStatus.nowpos + ( ( Vector3 )( UnityEngine.Random.insideUnitCircle ) ) * ( ( float )( 30F ) ) ) ), 0.250f, false, false, MySts, 1.0f, 1.0f, false );
                        SoundManagerUI.Instance.PlaySE( SeId.SE_20, 1.0f );
                        hitBall.ChgChrFace( NIKU_ENUMS.DISPPAT.DMAGE );
                    }
                }
                finally {
                    hitIdEnumerator.Dispose();
                }
                current = owner.WaitForFixedSeconds( 0.1f );
                state = 1;
                return true;
            }
            owner.G_BoundEffect.SetBoundFinish();
            damageIdEnumerator = hitIdList.GetEnumerator();
            try {
                while ( damageIdEnumerator.MoveNext() ) {
                    damageId = damageIdEnumerator.Current;
                    damage = ( ( int )( 0 ) );
                    // The main hit target is damaged with -1 and other collected targets with 3,
                    // both using skillDamage.
                    if ( damageId == owner.G_SklHitID ) {
                        damage = ( ( int )( owner.ACTUAL_SP_UpdateDmage( damageId, owner.G_SklUseID, skillDamage, -1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST ) ) );
                    }
                    else {
                        damage = ( ( int )( owner.ACTUAL_SP_UpdateDmage( damageId, owner.G_SklUseID, skillDamage, 3, NIKU_ENUMS.HIT_COUNT_TYPE.LAST ) ) );
                    }
                    owner.SetHitDmagePos( damageId, owner.G_SklUseID, damage, false, false, true );
                    // The total is added to the owner field, so it accumulates across uses unless
                    // reset elsewhere in SeqBattle.
                    owner._siberianTotalDamage += damage;
                }
            }
            finally {
                damageIdEnumerator.Dispose();
            }
            if ( onomatopeCoroutine != null ) {
                owner.StopCoroutine( onomatopeCoroutine );
            }
            state = -1;
            return false;
        }

        [DebuggerHidden]
        public void Reset() {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// Wave skill: starts a shake coroutine for each hit character, plays a loop sound and one or
    /// more onomatopoeias, then waits for all shakes and a final pause.
    /// </summary>
    private sealed class SingDemolitionWaveIterator : IDisposable, IEnumerator, IEnumerator<object> {
        internal List<Coroutine> shakeList;
        internal SingDemolitionWaveInfo _sklInfo;
        internal List<ChrStatus>.Enumerator hitCharaEnumerator;
        internal ChrStatus hitChara;
        internal int onomatopoeiaCount;
        internal SeId loopSe;
        internal int onomatopoeiaIndex;
        internal float posX;
        internal float posY;
        internal int state;
        internal object current;
        internal SingDemolitionWaveInfo initSklInfo;
        internal SeqBattle owner;
        public SingDemolitionWaveIterator() {
        }

        [DebuggerHidden]
        public void Dispose() {
            state = -1;
        }

        object IEnumerator<object>.Current {
            [DebuggerHidden]
            get {
                return current;
            }
        }

        object IEnumerator.Current {
            [DebuggerHidden]
            get {
                return current;
            }
        }

        public bool MoveNext() {
            int step = state;
            state = -1;
            switch (step) {
            case 0:
                current = YieldInstructionCache.WaitForFixedUpdate;
                state = 1;
                return true;
            case 1:
                // The shake coroutines are kept so that WaitForCoroutineGroup can wait for all of
                // them later.
                shakeList = new List<Coroutine>();
                shakeList.Clear();
                hitCharaEnumerator = _sklInfo.hitCharaList.GetEnumerator();
                try {
                    while ( hitCharaEnumerator.MoveNext() ) {
                        hitChara = hitCharaEnumerator.Current;
                        shakeList.Add( owner.StartCoroutine( owner._SingDemolitionWaveEnemyShake( hitChara ) ) );
                    }
                }
                finally {
                    hitCharaEnumerator.Dispose();
                }
                onomatopoeiaCount = 1;
                loopSe = SeId.None;
                // Skill types not listed keep loopSe at SeId.None and a single onomatopoeia.
                switch ( owner.G_SkillType1 ) {
                case SpecialData.Type.SingDemolitionWave:
                    loopSe = SeId.SE_133;
                    onomatopoeiaCount = 4;
                    break;
                case SpecialData.Type.TraumaVoiceDial:
                    loopSe = SeId.SE_155;
                    onomatopoeiaCount = 1;
                    break;
                case SpecialData.Type.SparklingFlash:
                    loopSe = SeId.SE_133;
                    onomatopoeiaCount = 1;
                    break;
                }
                SoundManagerUI.Instance.PlayLoopSE( loopSe );
                onomatopoeiaIndex = 0;
                // Step 1 falls through to the onomatopoeia check, so the first one appears without
                // waiting.
                break;
            case 2:
                // Returning from each KUMO_SPD_WAIT pause moves to the next onomatopoeia; for
                // SingDemolitionWave this gives four, at indexes 0 to 3.
                onomatopoeiaIndex++;
                break;
            case 3:
                // TraumaVoiceDial reaches this step after its extra 1.5 s, so its loop sound lasts
                // longer than the other types'.
                SoundManagerUI.Instance.StopLoopSE();
                current = owner.WaitForCoroutineGroup( shakeList );
                state = 4;
                return true;
            case 4:
                // After the shakes finish, a 2.4 s pause is yielded; the next call hits the
                // default case and ends the sequence.
                current = owner.WaitForFixedSeconds( 2.400f );
                state = 5;
                return true;
            default:
                return false;
            }
            if ( onomatopoeiaIndex < onomatopoeiaCount ) {
                // Each onomatopoeia appears at a random x from GetRandF(100, JRS_RCVSTAND_X) and y
                // from GetRandF(140, 60).
                posX = ( ( float )( NikuMath.GetRandF( 100f, JRS_RCVSTAND_X ) ) );
                posY = ( ( float )( NikuMath.GetRandF( 140f, 60f ) ) );
                owner._StartSkillOnomatopoeia( _sklInfo.atkId, posX, posY, false, 1.0f, 1.0f );
                current = owner.WaitForFixedSeconds( KUMO_SPD_WAIT );
                state = 2;
                return true;
            }
            owner.G_BoundEffect.SetBoundFinish();
            // The effect animation is stopped only when an effect script was supplied.
            if ( _sklInfo.effectScript != null ) {
                _sklInfo.effectScript.AnimationStop();
            }
            if ( owner.G_SkillType1 == SpecialData.Type.TraumaVoiceDial ) {
                current = owner.WaitForFixedSeconds( 1.5f );
                state = 3;
                return true;
            }
            // Types other than TraumaVoiceDial stop the loop sound here and go straight to waiting
            // for the shakes.
            SoundManagerUI.Instance.StopLoopSE();
            current = owner.WaitForCoroutineGroup( shakeList );
            state = 4;
            return true;
        }

        [DebuggerHidden]
        public void Reset() {
            throw new NotSupportedException();
        }
    }

    private sealed class HitChrMoveIterator : IDisposable, IEnumerator, IEnumerator<object> {
        internal ChrStatus myStatus;
        internal Vector3 startPos;
        internal Vector3 endPos;
        internal Vector3 movePos;
        internal List<ChrStatus> hitChrList;
        internal Vector3 hitPos;
        internal List<ChrStatus> chrList;
        internal List<ChrStatus>.Enumerator chrEnumerator;
        internal ChrStatus chr;
        internal int state;
        internal object current;
        internal ChrStatus initMyStatus;
        internal List<ChrStatus> initHitChrList;
        internal List<ChrStatus> initChrList;
        internal SeqBattle owner;
        public HitChrMoveIterator() {
        }

        [DebuggerHidden]
        public void Dispose() {
            // Only a suspension at state 4 holds chrEnumerator, so only that state disposes it.
            int lastState = state;
            state = -1;
            switch (lastState) {
            case 4:
                chrEnumerator.Dispose();
                break;
            }
        }

        object IEnumerator<object>.Current {
            [DebuggerHidden]
            get {
                return current;
            }
        }

        object IEnumerator.Current {
            [DebuggerHidden]
            get {
                return current;
            }
        }

        [DebuggerHidden]
        public void Reset() {
            throw new NotSupportedException();
        }
    }

    private sealed class CounterAreaIterator : IDisposable, IEnumerator, IEnumerator<object> {
        internal ChrStatus myStatus;
        internal Vector2 basePos;
        internal List<ChrStatus> chrList;
        internal List<ChrStatus> hitChrList;
        internal bool isHit;
        internal float radius;
        internal Vector2 lineStart;
        internal Vector2 lineEnd;
        internal Vector2 lineDir;
        internal float areaWidth;
        internal float areaLength;
        internal Vector2 cornerA;
        internal Vector2 cornerB;
        internal Vector2 cornerC;
        internal float distanceA;
        internal float distanceB;
        internal float distanceC;
        internal List<ChrStatus>.Enumerator chrEnumerator;
        internal ChrStatus chr;
        internal List<ChrStatus>.Enumerator hitChrEnumerator;
        internal ChrStatus hitChr;
        internal int state;
        internal object current;
        internal ChrStatus initMyStatus;
        internal List<ChrStatus> initChrList;
        internal List<ChrStatus> initHitChrList;
        internal SeqBattle owner;
        public CounterAreaIterator() {
        }

        [DebuggerHidden]
        public void Dispose() {
            int lastState = state;
            state = -1;
            // State 1 holds chrEnumerator and state 3 holds hitChrEnumerator; each is disposed
            // only when the sequence is suspended at its state.
            switch (lastState) {
            case 1:
                chrEnumerator.Dispose();
                break;
            case 3:
                hitChrEnumerator.Dispose();
                break;
            }
        }

        /// <summary>
        /// Sets status flag 0x02000000 on the given character.
        /// </summary>
        private static void SetCounterFlag( ChrStatus aChrStatus ) {
            aChrStatus.setStatusFlag( ( ( ulong )( 0x02000000L ) ) );
        }

        /// <summary>
        /// Delegates to the character's chrBall to clear its counter effect.
        /// </summary>
        private static void ClearCounterEffect( ChrStatus aChrStatus ) {
            aChrStatus.chrBall.ClrCounterEffect();
        }

        object IEnumerator<object>.Current {
            [DebuggerHidden]
            get {
                return current;
            }
        }

        object IEnumerator.Current {
            [DebuggerHidden]
            get {
                return current;
            }
        }

        [DebuggerHidden]
        public void Reset() {
            throw new NotSupportedException();
        }
    }

    private sealed class CulfBrandingIterator : IDisposable, IEnumerator, IEnumerator<object> {
        internal ChrStatus myStatus;
        internal List<ChrStatus> chrList;
        internal List<ChrStatus>.Enumerator chrEnumerator;
        internal ChrStatus chr;
        internal int state;
        internal object current;
        internal ChrStatus initMyStatus;
        internal SeqBattle owner;
        public CulfBrandingIterator() {
        }

        [DebuggerHidden]
        public void Dispose() {
            int lastState = state;
            state = -1;
            // Only state 2 holds chrEnumerator across a suspension, so only it needs disposing.
            switch (lastState) {
            case 2:
                chrEnumerator.Dispose();
                break;
            }
        }

        /// <summary>
        /// True while the character's ball has G_DeadEffectFlg off.
        /// </summary>
        private static bool IsDeadEffectOff( ChrStatus aChrStatus ) {
            return !aChrStatus.chrBall.G_DeadEffectFlg;
        }

        private static void EndCulfBranding( ChrStatus aChrStatus ) {
            aChrStatus.chrBall.SetCulfBrandingEndTurn();
        }

        /// <summary>
        /// Only a character that is alive, not dead and not leaving is put back to the WAIT
        /// pattern; others keep their current pattern.
        /// </summary>
        private static void ResetWaitPat( ChrStatus aChrStatus ) {
            if ( aChrStatus.chkAliveChara( false ) && !aChrStatus.chkDeadChara( false ) && !aChrStatus.chkLeaveChara() ) {
                aChrStatus.SetCharaPat( NIKU_ENUMS.DISPPAT.WAIT );
            }
        }

        object IEnumerator<object>.Current {
            [DebuggerHidden]
            get {
                return current;
            }
        }

        object IEnumerator.Current {
            [DebuggerHidden]
            get {
                return current;
            }
        }

        [DebuggerHidden]
        public void Reset() {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// Applies hits recorded in owner.ns_hit_ids after a short delay, showing an effect and damage
    /// for each entry.
    /// </summary>
    private sealed class NsHitIterator : IDisposable, IEnumerator, IEnumerator<object> {
        internal Dictionary<int, bool>.Enumerator hitIdEnumerator;
        internal KeyValuePair<int, bool> hitPair;
        internal int state;
        internal object current;
        internal SeqBattle owner;
        public NsHitIterator() {
        }

        [DebuggerHidden]
        public void Dispose() {
            state = -1;
        }

        object IEnumerator<object>.Current {
            [DebuggerHidden]
            get {
                return current;
            }
        }

        object IEnumerator.Current {
            [DebuggerHidden]
            get {
                return current;
            }
        }

        public bool MoveNext() {
            int step = state;
            state = -1;
            switch (step) {
            case 0:
                current = YieldInstructionCache.WaitForFixedUpdate;
                state = 1;
                return true;
            case 1:
                // With no recorded hits the sequence ends after one fixed frame, without the 0.75
                // s wait.
                if ( owner.ns_hit_ids.Count > 0 ) {
                    current = owner.WaitForFixedSeconds( 0.750f );
                    state = 2;
                    return true;
                }
                break;
            case 2:
                hitIdEnumerator = owner.ns_hit_ids.GetEnumerator();
                try {
                    while ( hitIdEnumerator.MoveNext() ) {
                        hitPair = hitIdEnumerator.Current;
                        // Each dictionary key is a character index; its bool value is passed in
                        // the same argument position that DevilSkillIterator fills with _tmpweek.
                        owner._SetSkillHitEffect( owner.G_SklUseID, hitPair.Key, ( ( Vector2 )( owner.G_Ring.ChrList[hitPair.Key].nowpos ) ), 0.250f, false, hitPair.Value, owner.G_Ring.ChrList[owner.G_SklUseID], 1.0f, 1.0f, false );
                        owner.ACTUAL_SP_UpdateDmage( hitPair.Key, owner.G_SklUseID, 0, 0, NIKU_ENUMS.HIT_COUNT_TYPE.LAST );
                        // The shown damage is read back from the character's getSklDmage after the
                        // update with 0 damage, not from the update's return value.
                        owner.SetHitDmagePos( hitPair.Key, owner.G_SklUseID, owner.G_Ring.ChrList[hitPair.Key].getSklDmage(), false, false, true );
                    }
                }
                finally {
                    hitIdEnumerator.Dispose();
                }
                break;
            default:
                return false;
            }
            state = -1;
            return false;
        }

        [DebuggerHidden]
        public void Reset() {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// Ends the rotating skill: stops all movement, settles both balls and the camera, then after
    /// 0.5 s moves the battle to the TURNEND phase.
    /// </summary>
    private sealed class HaitenDengakuEndIterator : IDisposable, IEnumerator, IEnumerator<object> {
        internal List<ChrStatus>.Enumerator chrEnumerator;
        internal ChrStatus chr;
        internal HaitenDengakuInfo sklInfo;
        internal int state;
        internal object current;
        internal HaitenDengakuInfo initSklInfo;
        internal SeqBattle owner;
        public HaitenDengakuEndIterator() {
        }

        [DebuggerHidden]
        public void Dispose() {
            state = -1;
        }

        object IEnumerator<object>.Current {
            [DebuggerHidden]
            get {
                return current;
            }
        }

        object IEnumerator.Current {
            [DebuggerHidden]
            get {
                return current;
            }
        }

        public bool MoveNext() {
            int step = state;
            state = -1;
            switch (step) {
            case 0:
                chrEnumerator = owner.G_Ring.ChrList.GetEnumerator();
                try {
                    while ( chrEnumerator.MoveNext() ) {
                        chr = chrEnumerator.Current;
                        // Every character in ChrList has its move speed set to 0 so nothing keeps
                        // sliding after the skill.
                        chr.setMoveSpd( 0d );
                    }
                }
                finally {
                    chrEnumerator.Dispose();
                }
                if ( SeqBattle.isTargetChr( owner.G_SklHitID ) ) {
                    SeqBattle.SetCharaPat( owner.G_SklHitID, NIKU_ENUMS.DISPPAT.WAIT );
                    // Start and end positions are both nowpos2, so the receiver jumps in place.
                    sklInfo.rcvBall.SetCommonJumpTurn( sklInfo.rcvStatus.nowpos2, sklInfo.rcvStatus.nowpos2, sklInfo.rcvChrSize, 5f, 90f, 0f, 0 );
                }
                owner._DispSpChrEffectJump( true, new int[] {
                    owner.G_SklUseID
                } );
                sklInfo.atkBall.ChgChrIdleON();
                sklInfo.rcvBall.ChgChrIdleON();
                // The zoom-out runs during the 0.5 s wait below, so the phase change happens after
                // it has had time to play.
                RingCamera.ZoomOUT( 0.250f );
                current = owner.WaitForFixedSeconds( 0.500f );
                state = 1;
                return true;
            case 1:
                owner.SetPhaseSts( SeqBattle.PHASE_STS.TURNEND );
                state = -1;
                break;
            }
            return false;
        }

        [DebuggerHidden]
        public void Reset() {
            throw new NotSupportedException();
        }
    }

    private sealed class LongHornSwordIterator : IDisposable, IEnumerator, IEnumerator<object> {
        internal LongHornSwordInfo _param;
        internal List<Coroutine> coroutineList;
        internal float rotZ;
        internal Vector2 offsetPos;
        internal LongHornSword _longHornSword;
        internal List<Coroutine>.Enumerator coroutineEnumerator;
        internal Coroutine coroutine;
        internal GameObject _bloodEffect;
        internal GameObject bloodEffectObject;
        internal bool _tmpweak;
        internal int _skldmg;
        internal int damage;
        internal Action<int> _callback;
        internal int state;
        internal object current;
        internal LongHornSwordInfo initParam;
        internal LongHornSword initLongHornSword;
        internal GameObject initBloodEffect;
        internal bool initTmpweak;
        internal int initSkldmg;
        internal Action<int> initCallback;
        internal SeqBattle owner;
        public LongHornSwordIterator() {
        }

        [DebuggerHidden]
        public void Dispose() {
            // As in ik, the uint cast makes -1 match no case, so disposing twice is harmless; only
            // state 4 holds coroutineEnumerator.
            uint lastState = ( ( uint )( state ) );
            state = -1;
            switch (lastState) {
            case 4u:
                try {
                } finally {
                    coroutineEnumerator.Dispose();
                }
                break;
            case 0u:
            case 1u:
            case 2u:
            case 3u:
            case 5u:
                break;
            }
        }

        object IEnumerator<object>.Current {
            [DebuggerHidden]
            get {
                return current;
            }
        }

        object IEnumerator.Current {
            [DebuggerHidden]
            get {
                return current;
            }
        }

        [DebuggerHidden]
        public void Reset() {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Tilts the receiver ball from 0 to rotZ with QuadOut easing, so most of the rotation
        /// happens early in the tween.
        /// </summary>
        internal void RotateRcvBall( float _t ) {
            _param.rcvBall.SetOffsetRotZ( NORVIRIX.Fade.Lerp( 0f, rotZ, _t, NORVIRIX.Easing.QuadOut ), false );
        }
    }

    private sealed partial class qj : IDisposable, IEnumerator, IEnumerator<object> {
        internal SteamLocomotiveModelParames sti;
        internal Vector2 stj;
        internal double stk;
        internal Vector2 stl;
        internal Vector2 stm;
        internal double stn;
        internal GameObject sto;
        internal Transform stp;
        internal int stq;
        internal float stt;
        internal double stu;
        internal List<int> stv;
        internal int stw;
        internal List<int>.Enumerator stx;
        internal int sty;
        internal int stz;
        internal object sua;
        internal SeqBattle suc;
        public qj() {
        }

        /// <summary>
        /// Current for this type reads sua.
        /// </summary>
        object IEnumerator<object>.Current {
            [DebuggerHidden]
            get {
                return sua;
            }
        }
    }
}
