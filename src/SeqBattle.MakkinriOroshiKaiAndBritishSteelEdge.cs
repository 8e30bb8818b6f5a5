/*
 * Plays two special moves inside the battle sequence as Unity coroutines, each step driven by one
 * shared info object holding the attacker and receiver ids, status, ball, life, size and position
 * data. For the first move, separate step coroutines throw the receiver off-screen, drop both
 * fighters for a first hit, jump them out again, spin them down for a second hit with a shock
 * wave, and slide the attacker beside the receiver. MakkinriOroshiExit then undoes the flags and
 * hidden effects those steps left behind and ends the turn. For British Steel Edge, the public
 * entry starts one coroutine. It builds the info, checks for a weak hit, prepares both fighters
 * and spins the attacker around the receiver. It then plays a cut-in, runs the success or failure
 * attack, applies the last damage, jumps the attacker home, cleans up and ends the turn.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class SeqBattle : UIBase
    {
        /// <summary>
        /// Destroys the spin effect, brings back jump and idle-related effects for the attacker,
        /// and clears the two status flags that MakkinriOroshiKaiFirstDropDamage set on the
        /// attacker and receiver. The phase moves to TURNEND only after this restoring is done.
        /// </summary>
        private void MakkinriOroshiExit(MakkinriOroshiKaiInfo _sklInfo)
        {
            _sklInfo.spinEffect.SafeDestroy();

            _DispSpChrEffectJump(true, new int[] { _sklInfo.atkId, _sklInfo.rcvId });
            MakkinriOroshiKaiAllEffectsOnOff(true, _sklInfo.atkId);

            // The attacker and receiver carry different flag values, and these match the ones set
            // in MakkinriOroshiKaiFirstDropDamage.
            _sklInfo.atkStatus.clrStatusFlag(134217728ul);
            _sklInfo.rcvStatus.clrStatusFlag(268435456ul);

            // A receiver that died from the hits keeps its tilt, pose and hidden effects. Only a
            // living one is turned back upright, set to WAIT and has its effects switched on.
            if (isChrAlive(_sklInfo.rcvId))
            {
                _sklInfo.rcvBall.SetOffsetRotZ(0f);
                _sklInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
                MakkinriOroshiKaiAllEffectsOnOff(true, _sklInfo.rcvId);
            }
            SetPhaseSts(PHASE_STS.TURNEND);
        }

        /// <summary>
        /// For each id, switches idling, the enemy life gauge, back fire, boss fire and damage
        /// animation together. The same id indexes G_ChrBall, G_Ring.ChrList and G_ChrLife, so it
        /// must be valid in all three. An empty id list does nothing.
        /// </summary>
        private void MakkinriOroshiKaiAllEffectsOnOff(bool _b, params int[] _ids)
        {
            foreach (var id in _ids)
            {
                var chrBall = G_ChrBall[id];
                var chrStatus = G_Ring.ChrList[id];
                var chrLife = G_ChrLife[id];
                chrBall.ControlCharacterIdling(_b);
                chrStatus.ControlLifeGaugeIfMyClientEnemy(_b);
                chrBall.DispBackFire(_b);
                chrBall._DispBossFire(_b);
                chrLife.DispDamageAnime(_b);
            }
        }


        /// <summary>
        /// Zooms onto the receiver and attacker over 0.25 s, then sends both off-screen.
        /// </summary>
        private IEnumerator MakkinriOroshiKaiRcvThrow(MakkinriOroshiKaiInfo _sklInfo)
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
            yield return StartCoroutine(
                RingCamera.Instance.zoomInChrCoroutine(_sklInfo.rcvId, _sklInfo.atkId, 0.25f));

            // CommonOffsetJumpOutOfScreen returns Coroutines that are already running, so both
            // jumps play at once. The group wait resumes when the later one finishes.
            List<Coroutine> coList = new List<Coroutine>();
            coList.Add(CommonOffsetJumpOutOfScreen(_sklInfo.atkStatus));
            coList.Add(CommonOffsetJumpOutOfScreen(_sklInfo.rcvStatus));
            yield return this.WaitForCoroutineGroup(coList);
        }

        /// <summary>
        /// Puts the attacker on the receiver's spot and stacks the receiver above it. The gap is
        /// atkSize times GOUKARIN_FIRE_FEATHER_WAIT_TIME, so it grows linearly with the attacker's
        /// size.
        /// </summary>
        private IEnumerator MakkinriOroshiKaiFirstDropDamage(MakkinriOroshiKaiInfo _sklInfo)
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;

            _sklInfo.rcvBall.ControlCharacterIdling(false);
            _sklInfo.atkStatus.setNowPos(_sklInfo.rcvPos);
            _sklInfo.rcvStatus.setNowPos(
                _sklInfo.rcvPos + Vector3.up * (_sklInfo.atkSize * GOUKARIN_FIRE_FEATHER_WAIT_TIME));
            // These flags stay set through the later steps until MakkinriOroshiExit clears them.
            _sklInfo.atkStatus.setStatusFlag(134217728ul);
            _sklInfo.rcvStatus.setStatusFlag(268435456ul);

            StartCoroutine(_sklInfo.atkBall.ShadowScaleIn(0.3f, 0f, 0f, 0f, NORVIRIX.Easing.Linear));
            StartCoroutine(_sklInfo.rcvBall.ShadowScaleIn(0.3f, 0f, 0f, 0f, NORVIRIX.Easing.Linear));

            // Both balls take the attacker's current offset and ease it to zero with QuadIn over
            // 0.3 s, so the stacked pair falls as one.
            Vector2 stPos = _sklInfo.atkBall.GetOffsetPos();
            yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
            {
                var offset = (Vector2)NikuEase.Lerp((Vector3)stPos, Vector3.zero, _t, NikuEase.EASING.QuadIn);
                _sklInfo.atkBall.SetOffsetPos(offset);
                _sklInfo.rcvBall.SetOffsetPos(offset);
            }, 0.3f));

            // On impact it plays a bounce, leaves a crack at the attacker's start position and
            // plays SE_28.
            G_BoundEffect.SetBoundEx(40d, 0.5f, false, 15, false);
            GimicManager.Instance.SetGimicPrefab(
                _sklInfo.atkPos.x, _sklInfo.atkPos.y, GimicManager.GIMIC_OBJ_ID.CRACK, 5f, 1f, 1f, null);
            Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_28, 1f);

            _sklInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
            _SetSkillHitEffect(
                _sklInfo.atkId, _sklInfo.rcvId, (Vector2)_sklInfo.rcvPos, 0.25f, false, _sklInfo.isHitWeak,
                _sklInfo.atkStatus, 1f, 1f, false);
            // The first hit goes through BKUP_SP_UpdateDmage with the skill's hit number. The
            // second drop settles its damage through ACTUAL_SP_UpdateDamageWithAddStatus instead.
            BKUP_SP_UpdateDmage(
                _sklInfo.rcvId, _sklInfo.atkId, _sklInfo.oneHitSkillDamage, (int)_GetSkillHitNum(),
                NIKU_ENUMS.HIT_COUNT_TYPE.LAST);

            yield return this.WaitForFixedSeconds(0.5f);
        }

        /// <summary>
        /// The attacker's preliminary move must finish first. Then both jump out together, the
        /// attacker in WAIT pose and the receiver in DMAGE pose.
        /// </summary>
        private IEnumerator MakkinriOroshiKaiSecondJump(MakkinriOroshiKaiInfo _sklInfo)
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
            yield return StartCoroutine(CommonOffsetJumpPreliminaryMove(_sklInfo.atkStatus));

            List<Coroutine> coList = new List<Coroutine>();
            coList.Add(CommonOffsetJumpOutOfScreen(_sklInfo.atkStatus, NIKU_ENUMS.DISPPAT.WAIT, false));
            coList.Add(CommonOffsetJumpOutOfScreen(_sklInfo.rcvStatus, NIKU_ENUMS.DISPPAT.DMAGE, false));
            yield return this.WaitForCoroutineGroup(coList);
        }

        private IEnumerator MakkinriOroshiKaiSecondDropDamage(MakkinriOroshiKaiInfo _sklInfo)
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;

            // Both characters stay hidden while the spin effect and looping SE_122 play. Both come
            // back after the fall.
            _sklInfo.atkBall.SetCharaDispOFF();
            _sklInfo.rcvBall.SetCharaDispOFF();
            _sklInfo.spinEffect.SetActive(true);
            Coroutine spinAnimCo = StartCoroutine(_sklInfo.spinEffect.script.StartSpinAnimation(1.1f));
            Beltelio.Singleton<SoundManagerUI>.Instance.PlayLoopSE(SeId.SE_122);

            // The shared offset falls from 1000 to 200 units up with SinInOut over KUMO_SPD_WAIT.
            Vector2 stPos = Vector2.up * 1000f;
            Vector2 edPos = Vector2.up * 200f;
            StartCoroutine(_sklInfo.atkBall.ShadowScale(0.4f, 0.5f, NikuEase.EASING.Linear));
            StartCoroutine(_sklInfo.rcvBall.ShadowScale(0.4f, 0.5f, NikuEase.EASING.Linear));
            yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
            {
                var offset = (Vector2)NikuEase.Lerp((Vector3)stPos, (Vector3)edPos, _t, NikuEase.EASING.SinInOut);
                _sklInfo.atkBall.SetOffsetPos(offset);
                _sklInfo.rcvBall.SetOffsetPos(offset);
            }, KUMO_SPD_WAIT));

            // If the fall ended before the 1.1 s spin animation, this waits out the rest of the
            // spin. If the spin already ended, it resumes at once.
            yield return spinAnimCo;

            _sklInfo.atkBall.SetCharaDispON();
            _sklInfo.rcvBall.SetCharaDispON();
            _sklInfo.spinEffect.SetActive(false);
            Beltelio.Singleton<SoundManagerUI>.Instance.StopLoopSE();

            // Positions swap for the second drop: the receiver goes back to its own spot and the
            // attacker sits on top of it.
            _sklInfo.rcvStatus.setNowPos(_sklInfo.rcvPos);
            // Unlike the first drop, the attacker now sits rcvSize above the receiver's spot.
            _sklInfo.atkStatus.setNowPos(_sklInfo.rcvPos + Vector3.up * _sklInfo.rcvSize);
            // KMO_TURN_ROT is also the starting angle that MakkinriOroshiKaiReturnMove unwinds to
            // zero.
            _sklInfo.atkBall.SetOffsetRotZ(KMO_TURN_ROT);
            _sklInfo.rcvBall.SetOffsetRotZ(KMO_TURN_ROT);

            yield return this.WaitForFixedSeconds(0.2f);

            // The start is re-read from the attacker's current offset instead of reusing edPos, so
            // the drop begins from wherever the fall actually left it.
            stPos = _sklInfo.atkBall.GetOffsetPos();
            StartCoroutine(_sklInfo.atkBall.ShadowScaleIn(0.4f, 0.5f, 0.5f, 0f, NORVIRIX.Easing.Linear));
            StartCoroutine(_sklInfo.rcvBall.ShadowScaleIn(0.4f, 0.5f, 0.5f, 0f, NORVIRIX.Easing.Linear));
            yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
            {
                var offset = (Vector2)NikuEase.Lerp((Vector3)stPos, Vector3.zero, _t, NikuEase.EASING.QuadIn);
                _sklInfo.atkBall.SetOffsetPos(offset);
                _sklInfo.rcvBall.SetOffsetPos(offset);
            }, 0.2f));

            // Plays the same impact set as the first drop, but the crack is at the receiver's
            // position, with onomatopoeia added.
            G_BoundEffect.SetBoundEx(40d, 0.5f, false, 15, false);
            GimicManager.Instance.SetGimicPrefab(
                _sklInfo.rcvPos.x, _sklInfo.rcvPos.y, GimicManager.GIMIC_OBJ_ID.CRACK, 5f, 1f, 1f, null);
            Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_28, 1f);
            _StartSkillOnomatopoeia(_sklInfo.rcvId, 30f, 50f, false, 1f, 1f);
            _SetSkillHitEffect(
                _sklInfo.atkId, _sklInfo.rcvId, (Vector2)_sklInfo.rcvPos, 0.25f, false, _sklInfo.isHitWeak,
                _sklInfo.atkStatus, 1f, 1f, false);

            // Only the receiver's gauge and damage animation are turned back on here. The
            // attacker's wait for MakkinriOroshiExit.
            _sklInfo.rcvStatus.ControlLifeGaugeIfMyClientEnemy(true);
            _sklInfo.rcvLife.DispDamageAnime(true);

            // A shock wave with radius 156 around the receiver is shown and hit-checked.
            ShowCommonShockWaveEffect(_sklInfo, _sklInfo.rcvPos, 156f, null, true);
            ShockWaveHitCheckAndDamageWithAddStatusVs1(_sklInfo, _sklInfo.rcvPos, 156f, 5, false);

            // The number shown is the total minus firstHitBackUpDamage. For example, a total of
            // 900 with 300 backed up shows 600.
            _sklInfo.totalDamage =
                (int)ACTUAL_SP_UpdateDamageWithAddStatus(
                    _sklInfo.rcvId, _sklInfo.atkId, _sklInfo.oneHitSkillDamage, -1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
            SetHitDmagePos(
                _sklInfo.rcvId, _sklInfo.atkId, _sklInfo.totalDamage - _sklInfo.firstHitBackUpDamage,
                false, false, true);

            yield return this.WaitForFixedSeconds(0.5f);
        }

        /// <summary>
        /// Zooms out while the attacker slides from its start position to stand beside the
        /// receiver.
        /// </summary>
        private IEnumerator MakkinriOroshiKaiReturnMove(MakkinriOroshiKaiInfo _sklInfo)
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;

            Coroutine cameraCo = StartCoroutine(RingCamera.Instance.zoomOutCoroutine(0.25f));

            float stRot = KMO_TURN_ROT;
            Vector3 stPos = _sklInfo.atkPos;
            // An attacker at x <= 0 ends on the receiver's right side, otherwise on its left. x =
            // 0 counts as left. The gap is 1.8 × rcvSize, so a size of 100 gives 180 units.
            bool ringLeftFlg = _sklInfo.atkPos.x <= 0f;
            Vector3 edPos =
                _sklInfo.rcvPos + (ringLeftFlg ? Vector3.right : Vector3.left) * (_sklInfo.rcvSize * 1.8f);

            // Over 0.1 s, position moves linearly and rotation unwinds from KMO_TURN_ROT to 0. A
            // dead receiver keeps its tilt, matching MakkinriOroshiExit.
            yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
            {
                float rot = NikuEase.Lerp(stRot, 0f, _t, NikuEase.EASING.Linear);
                _sklInfo.atkStatus.setNowPos(NikuEase.Lerp(stPos, edPos, _t, NikuEase.EASING.Linear));
                _sklInfo.atkBall.SetOffsetRotZ(rot);
                if (isChrAlive(_sklInfo.rcvId))
                {
                    _sklInfo.rcvBall.SetOffsetRotZ(rot);
                }
            }, 0.1f));

            // The 0.25 s zoom-out outlasts the 0.1 s move, so this holds the step until the camera
            // settles.
            yield return cameraCo;
        }

        /// <summary>
        /// Returns at once. The move runs as a coroutine that ends by setting TURNEND.
        /// </summary>
        public void PhaseSPBritishSteelEdge()
        {
            StartCoroutine(_PhaseSPBritishSteelEdge());
        }

        private IEnumerator _PhaseSPBritishSteelEdge()
        {
            var execInfo = new BritishSteelEdgeInfo();
            execInfo.Initialize(G_SklUseID, G_SklHitID);
            // The weak-hit result is computed first because the skill damage depends on it.
            execInfo.isWeakHit = ChkHitWeak(G_SklHitID, G_SklUseID, -1, true, false, false);
            execInfo.skillDamage = GetSkillDamageWeakCheck(G_SklHitID, execInfo.isWeakHit);

            StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VS1, true);
            CommonDropOtherToFilterBack(
                execInfo, new List<ChrStatus>() { execInfo.atkStatus, execInfo.rcvStatus });

            yield return YieldInstructionCache.WaitForEndOfFrame;

            yield return _BritishSteelEdge_Preparation(execInfo);
            yield return this.WaitForFixedSeconds(0.2f);

            yield return _BritishSteelEdge_Spin(execInfo);

            // The cut-in plays between the spin and the deciding attack.
            yield return StartToEndCutinCo(null, null, null);
            yield return this.WaitForFixedSeconds(0.2f);

            if (execInfo.isSuccess)
            {
                yield return _BritishSteelEdge_MainAttack(execInfo);
            }
            else
            {
                yield return _BritishSteelEdge_FailedAttack(execInfo);
            }

            // The last hit passes 0 damage and 0 hits. A success uses the AddStatus variant, and a
            // failure uses ACTUAL_SP_UpdateDmage. The result is added to totalDamage, which
            // spMobAnaStart then receives.
            int dmg =
                execInfo.isSuccess ?
                (int)ACTUAL_SP_UpdateDamageWithAddStatus(
                    execInfo.rcvId, execInfo.atkId, 0, 0, NIKU_ENUMS.HIT_COUNT_TYPE.LAST) :
                (int)ACTUAL_SP_UpdateDmage(
                    execInfo.rcvId, execInfo.atkId, 0, 0, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
            execInfo.totalDamage += dmg;
            SetHitDmagePos(execInfo.rcvId, execInfo.atkId, 0, false, false, true);
            
            yield return StartCoroutine(spMobAnaStart(execInfo.totalDamage));

            // Cleanup waits until the attacker's return jump to its initial position reports
            // ready.
            execInfo.atkBall.SetCommonJumpTurnTo(execInfo.atkInitialPos, 200f, 2.5f, 0f, 0);
            yield return execInfo.atkBall.WaitForConfReady();

            _BritishSteelEdge_Cleanup(execInfo);
            SetPhaseSts(PHASE_STS.TURNEND);
        }

        private IEnumerator _BritishSteelEdge_Preparation(BritishSteelEdgeInfo execInfo)
        {
            // The receiver's damaged animation is stopped, then it must report ready before
            // effects are toggled off.
            execInfo.rcvBall.StopDamagedAnim();
            SortFlag = false;

            yield return YieldInstructionCache.WaitForEndOfFrame;
            yield return execInfo.rcvBall.WaitForConfReady();

            execInfo.atkStatus.ToggleAllEffects(false, execInfo.AtkParams);

            execInfo.atkBall.BackFireOFF();
            execInfo.atkBall.ChgChrIdleOFF();
            execInfo.rcvStatus.ToggleAllEffects(false, null);

            // Gives the attacker priority 700 and the receiver 600, then zooms over 0.25 s.
            execInfo.atkBall.SetPriority(700);
            execInfo.rcvBall.SetPriority(600);
            RingCamera.ZoomINCHR(execInfo.rcvId, execInfo.atkId, 0.25f);
            yield return this.WaitForFixedSeconds(0.25f);
        }

        private IEnumerator _BritishSteelEdge_Spin(BritishSteelEdgeInfo execInfo)
        {
            float startAngle = 0f;
            // When the attacker's x times DirectionMod is not less than the receiver's,
            // SD_ROT_RETURNJUMP is added to the angle. With modifier 0 and DirectionMod 1,
            // endAngle is −270 and peakAngle is −135. With DirectionMod −1, they are 270 and 135.
            float modifier =
                ((execInfo.atkInitialPos.x * execInfo.DirectionMod) >= (execInfo.rcvInitialPos.x * execInfo.DirectionMod) ?
                SD_ROT_RETURNJUMP : 0f);
            float endAngle = (-270f + modifier) * execInfo.DirectionMod;
            float peakAngle = endAngle / 2f;

            // The attacker lands one combined size beyond the receiver along DirectionMod, and the
            // peak is the midpoint of start and landing.
            float distance = execInfo.rcvSize + execInfo.atkSize;

            Vector2 startPos = execInfo.atkPos;
            Vector2 directionVector = (Vector2.right * execInfo.DirectionMod) * distance;
            Vector2 endPos = (Vector2)execInfo.rcvPos + directionVector;

            Vector2 peakPos = (endPos + startPos) / 2f;

            StartCoroutine(execInfo.atkBall.ShadowScaleOut(0.2f, 0f, 0f, 0f, NORVIRIX.Easing.Linear));

            // First 0.2 s: the attacker moves to the peak, rises 200 units with QuadOut and turns
            // to peakAngle with SinOut.
            yield return NORVIRIX.Fade.FloatFade(_t =>
            {
                var radChrPos = NikuEase.Lerp(startPos, peakPos, _t, NikuEase.EASING.Linear);
                execInfo.atkStatus.setNowPos(radChrPos);
                execInfo.atkBall.SetPos(radChrPos);

                var offsetY = NikuEase.Lerp(0f, 200f, _t, NikuEase.EASING.QuadOut);
                execInfo.atkBall.SetOffsetPos(Vector2.up * offsetY);

                var a = NikuEase.Lerp(startAngle, peakAngle, _t, NikuEase.EASING.SinOut);
                execInfo.atkBall.SetOffsetRotZ(a);
            }, duration: 0.2f);

            execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.ATACK);

            // Second 0.2 s: it comes down with QuadIn. The 180° added here flips it, so at t = 1
            // the angle is endAngle + 180.
            yield return NORVIRIX.Fade.FloatFade(_t =>
            {
                var radChrPos = NikuEase.Lerp(peakPos, endPos, _t, NikuEase.EASING.Linear);
                execInfo.atkStatus.setNowPos(radChrPos);
                execInfo.atkBall.SetPos(radChrPos);

                var offsetY = NikuEase.Lerp(200f, 0f, _t, NikuEase.EASING.QuadIn);
                execInfo.atkBall.SetOffsetPos(Vector2.up * offsetY);

                var a = NikuEase.Lerp(peakAngle, endAngle, _t, NikuEase.EASING.SinIn);
                execInfo.atkBall.SetOffsetRotZ(a + 180f);
            }, duration: 0.2f);

            Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_29, 1f);

            _SetSkillHitEffect
            (
                execInfo.atkId, execInfo.rcvId, execInfo.rcvStatus.nowpos2, 0.5f, false, execInfo.isWeakHit, 
                G_Ring.ChrList[execInfo.atkId], 1f, 1f, true
            );
            
            // The spin hit counts as two hits, and its damage is displayed right away.
            int dmg =
                (int)BKUP_SP_UpdateDmage(
                    execInfo.rcvId, execInfo.atkId, execInfo.skillDamage, 2, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
            SetHitDmagePos(execInfo.rcvId, execInfo.atkId, dmg, false, false, true);

            // Over 1.2 s the receiver turns −2250° × DirectionMod, which is 6.25 turns. The
            // attacker sits at the receiver's position plus directionVector rotated by that same
            // angle, so it orbits at the landing distance. At t = 0 its angle is endAngle + 180,
            // continuing smoothly from the landing.
            yield return NORVIRIX.Fade.FloatFade(_t =>
            {
                var radius = NikuEase.Lerp(0f, -2250f, _t, NikuEase.EASING.Linear) * execInfo.DirectionMod;
                execInfo.rcvBall.SetOffsetRotZ(radius);

                var angle = endAngle + radius + 180f;

                execInfo.atkBall.SetOffsetRotZ(angle);

                var newPos =
                    execInfo.rcvStatus.nowpos2 + directionVector.GetRotated(radius);
                execInfo.atkStatus.setNowPos(newPos);
                execInfo.atkBall.SetPos(newPos);
            }, duration: 1.2f);

            // Afterward the receiver's shadow fades over 1 s while it spins another 1125° and
            // rises 1000 units over KUMO_SPD_WAIT. The attacker's shadow returns in 0.1 s.
            execInfo.rcvLife.HideDamageAnime();
            StartCoroutine(execInfo.atkBall.ShadowScaleIn(0.1f, 0f, 0f, 0f, NORVIRIX.Easing.Linear));
            StartCoroutine(execInfo.rcvBall.ShadowScaleOut(1f, 0f, 0f, 0f, NORVIRIX.Easing.Linear));

            yield return NORVIRIX.Fade.FloatFade(_t =>
            {
                var radius = NikuEase.Lerp(0f, -1125f, _t, NikuEase.EASING.Linear) * execInfo.DirectionMod;
                execInfo.rcvBall.SetOffsetRotZ(radius);

                var toUp = NikuEase.Lerp(0f, 1000f, _t, NikuEase.EASING.QuadOut);
                execInfo.rcvBall.SetOffsetPos(Vector2.up * toUp);
            }, duration: KUMO_SPD_WAIT);
        }
    }
