/*
 * Plays four special skills as coroutines inside the battle sequence, as a fixed timeline of
 * effects, waits, damage and cleanup. Each one yields on child coroutines or fixed-time waits so
 * that steps run strictly in order. The shared state it touches includes G_ChrBall, indexed by
 * character ID, plus SortFlag and G_BoundEffect. The scene changer and power extractor runs end by
 * setting the phase to TURNEND, while the other two only restore poses and positions for the
 * caller to continue.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Beltelio;

public partial class SeqBattle : UIBase {

        IEnumerator _SceneChangerExec()
        {
            // Waits one fixed update before touching any state, so the skill starts on a
            // physics-step boundary.
            yield return YieldInstructionCache.WaitForFixedUpdate;

            SceneChangerInfo sklinfo = new SceneChangerInfo(this.G_SklUseID);
            this._DispSpChrEffectDefault(false);
            sklinfo.atkBall.ChgChrIdleOFF();
            // SortFlag stays cleared for the whole effect and is set again only once the wave has
            // finished.
            this.SortFlag = false;
            yield return YieldInstructionCache.WaitForEndOfFrame;

            sklinfo.atkBall.SetPriority(4351);

            // The background is parented under the R3000 layer and kept inactive until the first
            // flash starts, so it appears together with the flash.
            GameObject bgObj = GameObject.Instantiate(_GetSpOtherEffectPrefab("BG", "1"), Vector3.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject;
            bgObj.SetParent(G_Transform.FindChild("LayerMove/LayerBOT/R3000"));
            bgObj.transform.Identify();
            bgObj.SetActive(false);

            // SetEffect may return null, which leaves sceneChanger null.
            GameObject effectObj = ParticleEffect.Instance.SetEffect(0f, 0f, sklinfo.atkBall.BallWidget, ParticleEffect.EFCNO.CNT, false, 0f, null, 1);
            SceneChanger sceneChanger = null;
            if (effectObj != null) {
                sceneChanger = effectObj.GetComponentInChildren<SceneChanger>();
            }

            // sceneChanger is null when the effect could not be made or has no SceneChanger, and
            // the flash and wave calls are then skipped.
            Coroutine flashCoroutine = sceneChanger != null ? StartCoroutine(sceneChanger.FlashAnimation()) : null;
            bgObj.SetActive(true);
            // Yielding a null coroutine in Unity waits a single frame, so without a SceneChanger
            // the flash step lasts one frame.
            yield return flashCoroutine;

            _StartSkillOnomatopoeia(sklinfo.atkId, 100.0f, 120.0f);
            Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_124);

            // The hit list is built once and reused for the shake, the reset, the damage total and
            // the final poses, so all four steps act on the same characters.
            List<int> hitIDList = SceneChangeGetHitCharaList();
            if (sceneChanger != null) sceneChanger.WaveAnimeStart();
            foreach (var hitChrID in hitIDList) {
                this.G_ChrBall[hitChrID].SetCharaVibe(2.0f);
                SeqBattle.SetCharaPat(hitChrID, NIKU_ENUMS.DISPPAT.DMAGE);
            }
            // The hit characters shake with strength 2.0 for 1.5 seconds of fixed time.
            yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 1.5f);

            // A second flash starts in the same step that hides the background and ends the wave.
            flashCoroutine = sceneChanger != null ? StartCoroutine(sceneChanger.FlashAnimation()) : null;
            if (sceneChanger != null) sceneChanger.WaveAnimeFinish();
            bgObj.SetActive(false);
            this.SortFlag = true;
            sklinfo.atkStatus.clrStatusFlag(134217728ul);
            yield return flashCoroutine;

            yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.3f);

            foreach (var hitChrID in hitIDList) {
                ChrBall hitBall = this.G_ChrBall[hitChrID];
                hitBall.ClrCharaVibe();
                this.G_ChrBall[hitChrID].ChgChrIdleON();
            }

            // Damage is totalled only after every hit character has stopped shaking and returned
            // to idle, and spMobAnaStart is awaited before any cleanup.
            int totalDamage = SceneChangeGetDamage(sklinfo, hitIDList);
            yield return StartCoroutine(spMobAnaStart(totalDamage));

            this._DispSpChrEffectDefault(true);
            sklinfo.atkBall.ChgChrIdleON();

            if (bgObj != null) {
                GameObject.Destroy(bgObj);
                bgObj = null;
            }
            sceneChanger = null;
            if (effectObj != null) {
                GameObject.Destroy(effectObj);
                effectObj = null;
            }

            // Only characters still alive return to the WAIT pose, so defeated ones keep their
            // damage pose.
            foreach (var hitChrID in hitIDList) {
                if (isChrAlive(hitChrID)) {
                    SeqBattle.SetCharaPat(hitChrID, NIKU_ENUMS.DISPPAT.WAIT);
                }
            }
            SetPhaseSts(SeqBattle.PHASE_STS.TURNEND);
        }

        IEnumerator _LonelyCrossBomberExecIdle(GameObject _lineEffect, GameObject _particleEffect, LonelyCrossBomberInfo _sklinfo, List<int> _hitIDList)
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;

            // Setting the parameters to null affects only this coroutine's copies, not the
            // caller's references.
            if (_lineEffect != null) {
                GameObject.Destroy(_lineEffect);
                _lineEffect = null;
            }
            if (_particleEffect != null) {
                GameObject.Destroy(_particleEffect);
                _particleEffect = null;
            }

            _sklinfo.atkBall.SetOffsetRotZ(0, false);
            SeqBattle.SetCharaPat(_sklinfo.atkId, NIKU_ENUMS.DISPPAT.WAIT);
            _sklinfo.atkBall.ChgChrIdleON();

            foreach (var hitChrID in _hitIDList) {
                this.G_ChrBall[hitChrID].ChgChrIdleON();
            }

            this._DispSpChrEffectDefault(true);
            // The casts drop the z component, so the jump from the current position back to the
            // initial one runs in 2D with arguments 160 and 4.
            Vector2 spd = (Vector2)_sklinfo.atkPos;
            _sklinfo.atkBall.SetCommonJump(spd, (Vector2)_sklinfo.atkInitialPos, 160.0f, 4.0f);
            RingCamera.ZoomOUT(0.25f);
            yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.5f);

            // The coroutine finishes only when the attacker's WaitForConfReady coroutine
            // completes.
            yield return this.StartCoroutine(_sklinfo.atkBall.WaitForConfReady());
        }

        IEnumerator _SecondActFanningDoll(SecondActFanningDollInfo _sklInfo)
        {
            // The wind is rotated by skill direction minus 90 degrees: a direction of 90 gives 0
            // and a direction of 180 gives 90.
            if (_sklInfo.windEffect != null && _sklInfo.windEffect.obj != null) {
                _sklInfo.windEffect.obj.SetActive(true);
                double sklDir = _sklInfo.atkStatus.getSklDir();
                _sklInfo.windEffect.localRotation = Quaternion.Euler(0f, 0f, (float)(sklDir - 90.0));
            }

            _StartSkillOnomatopoeia(_sklInfo.atkId, 80.0f, 130.0f);
            Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_126);
            // The bound effect started here with 5.0 stays on until SetBoundFinish after the rise
            // and the feather wait.
            SetBoundEffectEndless(5.0f);

            // Each phase starts one coroutine per hit character and waits for the whole group, so
            // no one begins the next phase early; the list is cleared between phases.
            List<Coroutine> coroutineList = new List<Coroutine>();
            foreach (var hitInfo in _sklInfo.hitInfoList) {
                coroutineList.Add(StartCoroutine(_AngelWingReadyMove(hitInfo.HitId)));
            }
            yield return MonoBehaviourExtensions.WaitForCoroutineGroup(this, coroutineList);

            coroutineList.Clear();
            foreach (var hitInfo in _sklInfo.hitInfoList) {
                coroutineList.Add(StartCoroutine(_AngelWingUpMove(hitInfo.HitId)));
            }
            yield return MonoBehaviourExtensions.WaitForCoroutineGroup(this, coroutineList);

            yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, GOUKARIN_FIRE_FEATHER_WAIT_TIME);

            G_BoundEffect.SetBoundFinish();
            if (_sklInfo.windEffect != null && _sklInfo.windEffect.obj != null) {
                _sklInfo.windEffect.obj.SetActive(false);
            }
            if (_sklInfo.dollEffect != null && _sklInfo.dollEffect.obj != null) {
                _sklInfo.dollEffect.obj.SetActive(false);
            }

            coroutineList.Clear();
            foreach (var hitInfo in _sklInfo.hitInfoList) {
                // Each character descends toward the position recorded when it was hit.
                coroutineList.Add(StartCoroutine(_AngelWingDownMove(hitInfo.HitId, hitInfo.PositionWhenHit)));
            }
            yield return MonoBehaviourExtensions.WaitForCoroutineGroup(this, coroutineList);
        }

        // "YaYaYa Power Extractor Type-赤拷ロリータ完全体-" のメイン処理
        IEnumerator _PowerExtractorKaiExec(PowerExtractorKaiInfo execInfo)
        {
            // Yields one fixed update, then puts the attacker in the WAIT pose with no rotation
            // and its fire effects switched off.
            yield return YieldInstructionCache.WaitForFixedUpdate;

            execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
            execInfo.atkBall.ChgChrIdleOFF();
            execInfo.atkBall.SetOffsetRotZ(0f, false);
            execInfo.atkStatus.chrBall.NextSpFireOnOff();
            execInfo.atkStatus.chrBall._BossBackFireOff();
            execInfo.atkStatus.chrBall.BackFireOFF();

            // The hit list is refreshed before the radius filter and object creation, so
            // everything after this line uses the current targets.
            execInfo.UpdateHitChrList();

            CommonDropToFilterBackOutsideOfCircle(execInfo, execInfo.hitAreaRadius);

            PowerExtractorKaiCreateObject(execInfo);
            {
                // The cover opens, vacuums and closes whether or not anything was hit.
                yield return StartCoroutine(PowerExtractorKaiOpenCoverMotion(execInfo));
            }
            {
                yield return StartCoroutine(PowerExtractorKaiVacuumMotion(execInfo));
                yield return StartCoroutine(PowerExtractorKaiCloseCoverMotion(execInfo));
            }
            yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 1.0f);

            // With an empty hit list, the mixing, spitting and damage steps are skipped, but
            // cleanup and TURNEND still follow.
            if (execInfo.hitChrList.Count > 0)
            {
                yield return StartCoroutine(PowerExtractorKaiMixingMotion(execInfo));
                yield return StartCoroutine(PowerExtractorKaiOpenCoverMotion(execInfo));
                yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.2f);
                yield return StartCoroutine(PowerExtractorKaiSpitMotion(execInfo));
                yield return StartCoroutine(PowerExtractorKaiCloseCoverMotion(execInfo));
                {
                    yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, KUMO_SPD_WAIT);

                    execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
                    execInfo.atkBall.ChgChrIdleON();
                    execInfo.atkBall.SetOffsetRotZ(0f, false);

                    // totalDamage is read only after PowerExtractorKaiApplyDamage has run on
                    // execInfo.
                    PowerExtractorKaiApplyDamage(execInfo);

                    yield return StartCoroutine(spMobAnaStart(execInfo.totalDamage));
                }
            }

            // Effect objects are cleaned up before the attacker is shown again, and surviving
            // targets are set upright in the WAIT pose.
            execInfo.CleanUpEffectObj();
            execInfo.atkBall.SetCharaDispON();
            foreach (var _status in execInfo.hitChrList)
            {
                if ( _status.isEnemyAlive )
                {
                    _status.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
                    _status.chrBall.SetOffsetRotZ(0f, false);
                }
            }
            SetPhaseSts(SeqBattle.PHASE_STS.TURNEND);
        }

}
