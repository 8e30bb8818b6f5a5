/*
 * Runs two scripted special attacks as coroutines on the shared battle sequencer. The first fires
 * a batch of shuttle bullets along random screen-crossing paths and hit-tests them against every
 * targeted character. It then drops the attacker onto the receiver from above, deals landing and
 * shock-wave damage, and jumps the attacker back to its start. The second opens with a prepared
 * effect set and plays its stages in a fixed order: spin, full moon, claw, bite, pound, then
 * damage tally. One info object carries ids, positions, effects and running damage through every
 * stage.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class SeqBattle {
    /// <summary>
    /// Launches each bullet whose scheduled time in ShuttleShotTmTbl has been reached, starting at
    /// _bulletid and stopping at the first one still due later. It returns how many were launched
    /// in this call. Each launched bullet gets the shared bullet object and a random start and end
    /// point.
    /// </summary>
    private int BatSpaceShuttleBulletKick(float _anmframe, int _bulletid, GameObject _bulletObj, BatSpaceShuttleInfo _spInfo) {
        int cnt = 0;
        Vector2 st_vec = Vector2.zero;
        Vector2 ed_vec = Vector2.zero;

        // The table is checked in index order, so the break assumes the times are ascending. A
        // later bullet with an earlier time would wait until every bullet before it has fired.
        for (int i = _bulletid; i < _spInfo.SpaceShuttleShootNume; ++i) {
            if (ShuttleShotTmTbl[i] > _anmframe)
                break;

            // st_vec and ed_vec are declared outside the loop. If the random value matches none of
            // the cases below, the bullet reuses the previous bullet's path, or zero vectors for
            // the first bullet in the call.
            int t = (int)NikuMath.GetRandLogic(16);
            FLYPAT flyPattern = (FLYPAT)t;
            switch (flyPattern) {
            case FLYPAT.NNE2SSW:
                // Paths run between the top edge (y 685), the bottom edge (y -515) and the side
                // edges (x ±400). Top and bottom points get a random x offset of up to 400. Side
                // points take y = 85 plus or minus a random amount of up to 600.
                st_vec = new Vector2((float)(int)NikuMath.GetRandLogic(400), 685.0f); // 右上から
                ed_vec = new Vector2((float)-(int)NikuMath.GetRandLogic(400), -515.0f); // 左下へ
                break;
            case FLYPAT.NNE2WSW:
                st_vec = new Vector2((float)(int)NikuMath.GetRandLogic(400), 685.0f); // 右上から
                // Here the end point sits on the left edge below y 85. The offset is subtracted,
                // so the bullet ends between 85 and about -515.
                ed_vec = new Vector2(-400.0f, +85.0f + -(int)NikuMath.GetRandLogic(600)); // 左下へ
                break;
            case FLYPAT.ENE2SSW:
                st_vec = new Vector2(400.0f, +85.0f + (int)NikuMath.GetRandLogic(600)); // 右上から
                ed_vec = new Vector2((float)-(int)NikuMath.GetRandLogic(400), -515.0f); // 左下へ
                break;
            case FLYPAT.ENE2WSW:
                st_vec = new Vector2(400.0f, +85.0f + (int)NikuMath.GetRandLogic(600)); // 右上から
                ed_vec = new Vector2(-400.0f, +85.0f + -(int)NikuMath.GetRandLogic(600)); // 左下へ
                break;


            // This group mirrors the first: it starts at the bottom or lower right and exits at
            // the top or upper left.
            case FLYPAT.SSE2NNW:
                st_vec = new Vector2((float)(int)NikuMath.GetRandLogic(400), -515.0f); // 下から
                ed_vec = new Vector2((float)-(int)NikuMath.GetRandLogic(400), 685.0f); // 左上へ
                break;
            case FLYPAT.SSE2WNW:
                st_vec = new Vector2((float)(int)NikuMath.GetRandLogic(400), -515.0f); // 右下から
                ed_vec = new Vector2(-400.0f, +85.0f + (int)NikuMath.GetRandLogic(600)); // 左上へ
                break;
            case FLYPAT.ESE2NNW:
                st_vec = new Vector2(400.0f, +85.0f + -(int)NikuMath.GetRandLogic(600)); // 右から
                ed_vec = new Vector2((float)-(int)NikuMath.GetRandLogic(400), 685.0f); // 左上へ
                break;
            case FLYPAT.ESE2WNW:
                st_vec = new Vector2(400.0f, +85.0f + -(int)NikuMath.GetRandLogic(600)); // 右から
                ed_vec = new Vector2(-400.0f, +85.0f + (int)NikuMath.GetRandLogic(600)); // 左へ
                break;

            // Mirrored horizontally from the first group: it enters from the upper left and exits
            // toward the lower right.
            case FLYPAT.NNW2SSE:
                st_vec = new Vector2((float)-(int)NikuMath.GetRandLogic(400), 685.0f); // 左上から
                ed_vec = new Vector2((float)(int)NikuMath.GetRandLogic(400), -515.0f); // 右下へ
                break;
            case FLYPAT.NNW2ESE:
                st_vec = new Vector2((float)-(int)NikuMath.GetRandLogic(400), 685.0f); // 左上から
                ed_vec = new Vector2(400.0f, +85.0f + -(int)NikuMath.GetRandLogic(600)); // 右下へ
                break;
            case FLYPAT.WNW2SSE:
                st_vec = new Vector2(-400.0f, +85.0f + (int)NikuMath.GetRandLogic(600)); // 左上から
                ed_vec = new Vector2((float)(int)NikuMath.GetRandLogic(400), -515.0f); // 右下へ
                break;
            case FLYPAT.WNW2ESE:
                st_vec = new Vector2(-400.0f, +85.0f + (int)NikuMath.GetRandLogic(600)); // 左上から
                ed_vec = new Vector2(400.0f, +85.0f + -(int)NikuMath.GetRandLogic(600)); // 右下へ
                break;


            // The last group goes from the lower left to the upper right.
            case FLYPAT.SSW2NNE:
                st_vec = new Vector2((float)-(int)NikuMath.GetRandLogic(400), -515.0f); // 左下から
                ed_vec = new Vector2((float)(int)NikuMath.GetRandLogic(400), 685.0f); // 右上へ
                break;
            case FLYPAT.SSW2ENE:
                st_vec = new Vector2((float)-(int)NikuMath.GetRandLogic(400), -515.0f); // 左下から
                ed_vec = new Vector2(400.0f, +85.0f + (int)NikuMath.GetRandLogic(600)); // 右上へ
                break;
            case FLYPAT.WSW2NNE:
                st_vec = new Vector2(-400.0f, +85.0f + -(int)NikuMath.GetRandLogic(600)); // 左から
                ed_vec = new Vector2(400.0f, +85.0f + (int)NikuMath.GetRandLogic(600)); // 右上へ
                break;
            case FLYPAT.WSW2ENE:
                st_vec = new Vector2(-400.0f, +85.0f + -(int)NikuMath.GetRandLogic(600)); // 左から
                ed_vec = new Vector2(400.0f, +85.0f + (int)NikuMath.GetRandLogic(600)); // 右上へ
                break;
            }

            // Bullet slots are addressed through spaceShuttleBulletIds, so index i here is the
            // same index that the hit and end checks use.
            BulletManager.SetComboGameObject(_spInfo.spaceShuttleBulletIds[i], _bulletObj);
            // _bulletid + cnt always equals i, so the duration is 55 + 55 * i / N. With N = 10,
            // bullet 0 takes 55, bullet 5 takes 82.5 and bullet 9 takes 104.5. Later shots
            // therefore cross more slowly.
            BulletManager.SetAnimeMovePos(_spInfo.spaceShuttleBulletIds[i], st_vec, ed_vec, 55f + 55f * (_bulletid + cnt) / (float)_spInfo.SpaceShuttleShootNume, Bullet.DIRTYPE.FOOT);
            cnt++;
        }
        return cnt;
    }

    /// <summary>
    /// Tests the first _shotcnt bullets against every targeted character among indices 0 to 19.
    /// Each overlap applies one skill hit, adds to totalDamage and knocks the character back.
    /// </summary>
    private void BatSpaceShuttleHitChk(int _shotcnt, BatSpaceShuttleInfo _spInfo) {
        float atkSizeH = _spInfo.atkStatus.sizeH;
        for (int i = 0; i < 20; ++i) {
            if (isTargetChr(i) == false) // 対象ではない
                continue;

            ChrStatus rcvStatus = G_Ring.ChrList[i];
            ChrBall rcvBall = G_ChrBall[i];
            // This is checked once per character, before the bullet loop. The SetKnockBack call
            // below therefore does not skip other bullets overlapping the same character in this
            // pass.
            if (rcvBall.GetConf() == ChrBall.CONF_STS.CONF_KNOCKBACK)
                continue; // 現在のれているかチェック

            for (int hitcnt = 0; hitcnt < _shotcnt; ++hitcnt) {
                if (BulletManager.ChkAnmEnd(_spInfo.spaceShuttleBulletIds[hitcnt]))
                    continue; // アニメ終了の為無視

                Vector2 bulletpos = BulletManager.GetBulletPos(_spInfo.spaceShuttleBulletIds[hitcnt]);
                // The offset of 20 keeps bullet hit keys above the 0–19 range this loop uses for
                // character indices.
                int bulletID = 20 + _spInfo.spaceShuttleBulletIds[hitcnt];
                float r_size = (rcvStatus.nowpos - (Vector3)bulletpos).magnitude;
                // This is a circle test on the distance between centers against the sum of the two
                // sizes. Leaving the circle clears the hit record, so the same bullet can hit this
                // character again if it re-enters.
                if (r_size > rcvStatus.sizeH + atkSizeH) {
                    HitManager.clrHit(bulletID, i);
                    continue; // 接地してない為の無視
                }

                // While the bullet stays overlapped, the recorded hit makes it count only once.
                if (HitManager.chkHit(bulletID, i))// 同じバレットの当たり判定は1度しかしない
                    continue;

                Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_21, 1.0f);
                HitManager.setHit(bulletID, i, bulletpos);
                bool isHitWeak = ChkHitWeakBullet(i, _spInfo.atkId, bulletpos, (int)atkSizeH, true);// 弱点ヒットチェック
                int skillDamage = GetSkillDamageWeakCheck(i, isHitWeak);
                int damage = (int)BKUP_SP_UpdateDmage(i, _spInfo.atkId, skillDamage, 1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
                Vector2 _effectpos = NikuMath.GetMedPoint(rcvStatus.nowpos2, bulletpos);
                _SetSkillObjectHitEffect(_spInfo.atkId, i, _effectpos, 0.2f, true, isHitWeak, (float)BulletManager.GetBulletAnimeAngle(hitcnt), Vector2.zero);
                _spInfo.totalDamage += damage;
                SetHitDmagePos(i, _spInfo.atkId, damage, true, false, true);

                rcvBall.SetKnockBack();
            }
        }
    }

    /// <summary>
    /// Returns true only after all SpaceShuttleShootNume bullets have been launched and every one
    /// of their animations has ended. When the count is zero, it returns true at once.
    /// </summary>
    private bool BatSpaceShuttleEndChk(int _shotcnt, BatSpaceShuttleInfo _spInfo) {
        bool ret = true;
        if (_shotcnt < _spInfo.SpaceShuttleShootNume) {
            ret = false;
        } else {
            for (int i = 0; i < _spInfo.SpaceShuttleShootNume; ++i) {
                if (!BulletManager.ChkAnmEnd(_spInfo.spaceShuttleBulletIds[i])) {
                    ret = false;
                    break;
                }
            }
        }

        return ret;
    }

    /// <summary>
    /// Landing stage. It zooms in, spawns the shuttle object and drops the attacker from 1000 units
    /// above onto the receiver. It then deals the direct hit, the shock-wave hits, and the damage
    /// stored for others.
    /// </summary>
    private IEnumerator BatSpaceShuttleFallMotion(BatSpaceShuttleInfo _spInfo) {
        yield return YieldInstructionCache.WaitForFixedUpdate;//ZoomIn開始
        // ズームイン開始
        RingCamera.ZoomINCHR(_spInfo.rcvId, _spInfo.atkId, 0.25f, null);

        // This wait matches the 0.25 zoom time, so the drop starts after the camera settles.
        yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.25f);

        // This must run before the drop so the shuttle object is already parented under the
        // attacker's head when it falls.
        BatSpaceShuttleExchange(_spInfo);

        // アタック側を相手の状態にあわせる
        _spInfo.atkStatus.nowpos = _spInfo.rcvStatus.nowpos;

        // The attacker's logical position is already on the receiver. Only the visual offset
        // starts 1000 up and eases to zero, and WaitForConfReady holds the coroutine until that
        // motion reports ready.
        _spInfo.atkBall.SetOffsetMove(Vector2.up * 1000f, Vector2.zero, 4f);
        StartCoroutine(_spInfo.atkBall.ShadowScaleIn(0.1f, 0f, 0f, 0f, NORVIRIX.Easing.Linear));
        yield return StartCoroutine(_spInfo.atkBall.WaitForConfReady());

        G_BoundEffect.SetBoundEx(40, 0.5f, false, 15, false);
        HitStop.Instance.SetHitStop(_spInfo.atkId, NIKU_ENUMS.HITTYPE.SKILL, true, 0.0f);

        // The receiver's current position is copied again after the wait, so the landing effect
        // and the shock wave use where the receiver is at impact.
        _spInfo.atkStatus.nowpos = _spInfo.rcvStatus.nowpos;
        // 落ちる
        charaDispUpdate();

        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_28, 1.0f);
        _spInfo.atkStatus.ShowLifeGaugeIfMyClientEnemy();
        bool isHitWeakPoint = ChkHitWeak(_spInfo.rcvId, _spInfo.atkId, -1);// 弱点ヒットチェック
        int skillDamage = GetSkillDamageWeakCheck(_spInfo.rcvId, isHitWeakPoint);

        _SetSkillHitEffect(_spInfo.atkId, _spInfo.rcvId, _spInfo.atkStatus.nowpos, 0.25f, false, isHitWeakPoint, _spInfo.atkStatus);

        _spInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);

        //衝撃破
        ShowCommonShockWaveEffect(_spInfo, _spInfo.atkStatus.nowpos, _spInfo.shockWaveRadius);
        // The shock wave is centered on the landing point with shockWaveRadius. Its damage is
        // handled apart from the direct hit on rcvId below.
        ShockWaveHitCheckAndBkupDamageWithAddStatusVs1(_spInfo, _spInfo.atkStatus.nowpos, _spInfo.shockWaveRadius, 3, false);
        
        int damage = (int)BKUP_SP_UpdateDmage(_spInfo.rcvId, _spInfo.atkId, skillDamage, (int)_GetSkillHitNum(), NIKU_ENUMS.HIT_COUNT_TYPE.LAST);

        SetHitDmagePos(_spInfo.rcvId, _spInfo.atkId, damage, false, false, true);

        _spInfo.totalDamage += damage;

        // Uses G_SklUseID rather than _spInfo.atkId as the attacker id.
        BatSpaceShuttleUpdateDamage(); // 一緒の場所にいるやつにもダメージ
        
        yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.2f);
    }

    /// <summary>
    /// Replaces the field's reference with a fresh instance of whatever it held. From then on the
    /// field points at the clone, which Exit destroys and nulls. The clone goes on this component's
    /// layer under the parent of the attacker's head.
    /// </summary>
    private void BatSpaceShuttleExchange(BatSpaceShuttleInfo _spInfo) {
        _spInfo.BatSpaceShuttleAttackObject = UnityEngine.Object.Instantiate(_spInfo.BatSpaceShuttleAttackObject, Vector3.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject;
        if (_spInfo.BatSpaceShuttleAttackObject != null) {
            NGUITools.SetLayer(_spInfo.BatSpaceShuttleAttackObject, gameObject.layer);
            _spInfo.BatSpaceShuttleAttackObject.transform.parent = _spInfo.atkBall.G_BallHeadTrn.parent;
            _spInfo.BatSpaceShuttleAttackObject.transform.Identify();
            _spInfo.BatSpaceShuttleAttackObject.transform.NormalizeChrBaseScale();
            _spInfo.BatSpaceShuttleAttackObject.SetActive(true);
        }
    }

    /// <summary>
    /// Applies stored skill damage, with an added amount of 0, to every targeted character whose
    /// getSklDmage() is positive. This picks up characters hit in the same spot as the receiver.
    /// </summary>
    private void BatSpaceShuttleUpdateDamage() {
        for (int i = 0; i < 20; ++i) {
            if (isTargetChr(i) == false) // 対象ではない
                continue;
            if (G_Ring.ChrList[i].getSklDmage() > 0) {
                // ここでダメージ処理追加
                ACTUAL_SP_UpdateDamageWithAddStatus(i, G_SklUseID, 0);
                SetHitDmagePos(i, G_SklUseID, 0, false, false, true);
            }
        }
    }

    /// <summary>
    /// Zooms out, destroys the spawned shuttle clone and restores the attacker's display and
    /// effects. It then waits for the jump back home.
    /// </summary>
    private IEnumerator BatSpaceShuttleExit(BatSpaceShuttleInfo _spInfo) {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // ズームアウト開始
        RingCamera.ZoomOUT(0.25f);

        // Nulling after Destroy lets a repeat call skip this block.
        if (_spInfo.BatSpaceShuttleAttackObject != null) {
            UnityEngine.Object.Destroy(_spInfo.BatSpaceShuttleAttackObject);
            _spInfo.BatSpaceShuttleAttackObject = null;
        }
        _spInfo.atkBall.SetCharaDispON(); // キャラ表示ON
        BatSpaceShuttleAllEffectsOnOff(true, _spInfo.atkId);
        yield return StartCoroutine(BatSpaceShuttleReturnJump(_spInfo));
    }

    /// <summary>
    /// Moves the attacker from its current position back to atkInitialPos over 0.3. A QuadWave
    /// offset of up to 200 gives the arc, and the sprite spins one full double turn.
    /// </summary>
    private IEnumerator BatSpaceShuttleReturnJump(BatSpaceShuttleInfo _spInfo) {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        Vector3 atkStaPos = _spInfo.atkStatus.nowpos;
        // The spin direction depends on which side of home the attacker is. At x 100 with home x
        // -50 it uses 720, and at x -120 it uses -720.
        float atkJumpAngle = atkStaPos.x >= _spInfo.atkInitialPos.x ? 720f : -720f;

        // ジャンプ
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(x => {
            _spInfo.atkStatus.setNowPos(NikuEase.Lerp(atkStaPos, _spInfo.atkInitialPos, x), false);
            // The arc lives in the visual offset, while setNowPos moves the logical position in a
            // straight line.
            _spInfo.atkBall.SetOffsetPos(Vector2.up * NikuMath.LerpWave(0f, 200f, x, NikuMath.EASINGWAVE.QuadWave));
            _spInfo.atkBall.SetOffsetRotZ(NikuEase.Lerp(0f, atkJumpAngle, x), false);
        }, 0.3f, false));
    }

    /// <summary>
    /// Public entry point for this special, delegating to the private start.
    /// </summary>
    public void PhaseFierceGasshouHineriStart() {
        _PhaseSP_FierceGasshouHineri_Start();
    } // PhaseFierceGasshouHineriStart

    /// <summary>
    /// Preparation must run before the coroutine, because it fills execInfo's ids, statuses and
    /// effects that every stage reads. The phase is set to SKLEXECWAIT until the coroutine's last
    /// step sets TURNEND.
    /// </summary>
    private void _PhaseSP_FierceGasshouHineri_Start() {
        FierceGasshouHineriInfo execInfo = new FierceGasshouHineriInfo();
        _FierceGasshouHineri_Preparation(execInfo);

        SetPhaseSts(PHASE_STS.SKLEXECWAIT);
        StartCoroutine(_PhaseSP_FierceGasshouHineri(execInfo));
    } // _PhaseSP_FierceGasshouHineri_Start

    /// <summary>
    /// Plays the stages strictly in sequence, each waiting for the previous one. TotalDamage,
    /// gathered by the claw and bite callbacks, is passed to spMobAnaStart after the camera zooms
    /// out.
    /// </summary>
    private IEnumerator _PhaseSP_FierceGasshouHineri(FierceGasshouHineriInfo execInfo) {
        yield return new WaitForFixedUpdate();

        SpinDoubleArmSaltInitialize(execInfo);

        // ズームイン開始
        RingCamera.ZoomINCHR(execInfo.atkId, execInfo.atkId, 0.25f, null);
        yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.25f);

        yield return StartCoroutine(_FierceGasshouHineri_SpinMotion(execInfo));
        SpinDoubleArmSaltSwingRestore(execInfo);

        //ダメージモーション
        execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);

        yield return StartCoroutine(_FierceGasshouHineri_FullMoon(execInfo));
        yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.5f);

        yield return StartCoroutine(_FierceGasshouHineri_ClawAttack(execInfo));
        yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.4f);

        yield return StartCoroutine(_FierceGasshouHineri_BiteAttack(execInfo));
        yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.2f);

        yield return StartCoroutine(_FierceGasshouHineri_PoundToRing(execInfo));

        // Runs after every damaging stage, so it sees all hits applied above.
        _FierceGasshouHineri_UpdateDamage(execInfo);

        RingCamera.ZoomOUT(0.25f);
        yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.25f);
        yield return StartCoroutine(spMobAnaStart(execInfo.TotalDamage));

        // Cleanup runs before TURNEND is set, so the next phase starts without this skill's
        // effects.
        _FierceGasshouHineri_CleanUp(execInfo);
        SetPhaseSts(PHASE_STS.TURNEND);
    }

    /// <summary>
    /// Creates the three effect handles under ParticleEffect's object, with the main effect aimed
    /// at the receiver. It then starts the special in 1-vs-all mode, resets the attacker's pose and
    /// rotation, and hides both life gauges and default character effects.
    /// </summary>
    private void _FierceGasshouHineri_Preparation(FierceGasshouHineriInfo execInfo) {
        execInfo.Initialize(G_SklUseID, G_SklHitID);
        execInfo.skillEfc = new SpSkillEffect<FGHFierceAttack>(ParticleEffect.Instance.gameObject);
        execInfo.skillEfc.script.Target = execInfo.rcvStatus;

        // The full-moon and circle effects are loaded by name as Other prefabs. The main effect
        // uses the default prefab type.
        execInfo.fullMoonEfc = new SpSkillEffect<FGHFullMoon>(ParticleEffect.Instance.gameObject, SpSkillEffectPrefabType.Other, "FullMoon");
        execInfo.circleEfc = new SpSkillEffect<ColorObject>(ParticleEffect.Instance.gameObject, SpSkillEffectPrefabType.Other, "Circle");

        // スタート
        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VSALL);
        // 攻撃側、通常
        execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
        execInfo.atkBall.SetOffsetRotZ(0);

        // 体力ゲージとかユーザー状態を隠す
        execInfo.atkStatus.HideLifeGaugeIfMyClientEnemy();
        execInfo.rcvStatus.HideLifeGaugeIfMyClientEnemy();
        _DispSpChrEffectDefaultChrId(false, new int[] { execInfo.atkId, execInfo.rcvId });

        // 共通で使うエフェクト類の初期化
        execInfo.fullMoonEfc.script.User = execInfo.atkStatus;
    }

    /// <summary>
    /// Runs the shared spin motion and the growing ground circle at the same time. It returns only
    /// when both have finished.
    /// </summary>
    private IEnumerator _FierceGasshouHineri_SpinMotion(FierceGasshouHineriInfo execInfo) {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        var spinCo = StartCoroutine(SpinDoubleArmSaltSwingMotion(execInfo));

        // The circle's target size covers 2.4 attacker heights plus the receiver's size. With
        // sizes 50 and 40 and CircleRadius 100, the scale is (120 + 40) / 100 = 1.6, so over 1.5
        // the circle grows from 0.8x to 1.6x of CircleBaseScale while alpha goes from 0.35 to 0.7.
        float maxCircleScale = ((execInfo.atkStatus.sizeH * 2.4f)
                                + execInfo.rcvStatus.sizeH) / execInfo.CircleRadius;
        execInfo.circleEfc.localScale = Vector3.zero;
        execInfo.circleEfc.localPosition = execInfo.AtkPos;
        execInfo.circleEfc.SetActive(true);
        var circleCo = StartCoroutine(NORVIRIX.Fade.FloatFade(x => {
            Vector3 sca = NikuEase.Lerp(execInfo.CircleBaseScale * maxCircleScale * 0.5f, execInfo.CircleBaseScale * maxCircleScale, x, NikuEase.EASING.ExpoIn);
            float alpha = NikuEase.Lerp(0.35f, 0.7f, x);

            execInfo.circleEfc.localScale = sca;
            execInfo.circleEfc.script.alpha = alpha;
        }, 1.5f));

        // Yielding the spin first and then the circle means the slower of the two sets the stage
        // length.
        yield return spinCo;
        yield return circleCo;
    }

    /// <summary>
    /// Shows the moon, night sky and body double while the circle expands to the clip size. After a
    /// 2-second hold, the circle, moon and double fade out in 0.1.
    /// </summary>
    private IEnumerator _FierceGasshouHineri_FullMoon(FierceGasshouHineriInfo execInfo) {
        // SetTeamVsTeam 2人しかいない組み合わせだと画面暗くなっちゃうので 1VS1演出モード固定にする
        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VS1);

        // 被弾側の体力ゲージを隠す
        execInfo.rcvLife.HideDamageAnime();

        // ジャンプ
        _DispSpChrEffectJump(false, new int[] { execInfo.atkId, execInfo.rcvId });

        yield return YieldInstructionCache.WaitForFixedUpdate; // 1フレーム待つ

        List<Coroutine> coList = new List<Coroutine>();

        execInfo.fullMoonEfc.script.SetMoonPosition(execInfo.AtkPos);
        execInfo.fullMoonEfc.script.SetNightSkyPosition(RingCamera.Instance.G_ScrValue);
        // The double is placed 250 units diagonally downward, on the side of the attacker toward x
        // = 0. For an attacker at positive x, the direction is (-1, -1) normalized, about (-177,
        // -177).
        execInfo.fullMoonEfc.script.SetBodyDoublePosition(execInfo.AtkPos + new Vector3((execInfo.AtkPos.x > 0f ? -1 : 1f), -1f).normalized * 250f);

        execInfo.fullMoonEfc.SetActive(true);
        coList.Add(execInfo.fullMoonEfc.script.ShowFullMoon(KUMO_SPD_WAIT));

        // This matches the spin stage's final circle scale, so the circle continues without a
        // jump. Alpha likewise resumes from 0.7.
        float startCircleScale = ((execInfo.atkStatus.sizeH * 2.4f)
                                    + execInfo.rcvStatus.sizeH) / execInfo.CircleRadius;
        float maxCircleScale = JRS_CLIP_INIT_OY / execInfo.CircleRadius;
        yield return YieldInstructionCache.WaitForFixedUpdate;
        coList.Add(StartCoroutine(NORVIRIX.Fade.FloatFade(x => {
            Vector3 sca = NikuEase.Lerp(execInfo.CircleBaseScale * startCircleScale, execInfo.CircleBaseScale * maxCircleScale, x);
            float alpha = NikuEase.Lerp(0.7f, 1f, x);

            execInfo.circleEfc.localScale = sca;
            execInfo.circleEfc.script.alpha = alpha;
        }, KUMO_SPD_WAIT)));

        // The moon and circle fades must both end before the body double is shown.
        yield return MonoBehaviourExtensions.WaitForCoroutineGroup(this, coList);
        yield return execInfo.fullMoonEfc.script.ShowBodyDouble(KUMO_SPD_WAIT);
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_169, 1.0f);

        yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 2f);

        coList.Clear();
        execInfo.circleEfc.script.ChangeAlpha(0f, 0.1f);
        coList.Add(execInfo.fullMoonEfc.script.HideFullMoon(0.1f));
        coList.Add(execInfo.fullMoonEfc.script.HideBodyDouble(0.1f));
        yield return MonoBehaviourExtensions.WaitForCoroutineGroup(this, coList);
    }

    /// <summary>
    /// The attacker leans back by pivoting on its foot and swings forward again while the receiver
    /// is thrown up into the air. The attacker then flips over and rises to UserJumpHeight, and the
    /// claw effect applies a three-hit damage call through its callback.
    /// </summary>
    private IEnumerator _FierceGasshouHineri_ClawAttack(FierceGasshouHineriInfo execInfo) {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        List<Coroutine> coList = new List<Coroutine>();
        Vector3 initAtkPos = execInfo.AtkPos;
        // The foot point is one sizeH below the center. Rotating the up vector by the angle and
        // scaling it by sizeH keeps the body swinging around that point.
        Vector3 footPos = execInfo.AtkPos + Vector3.down * execInfo.atkStatus.sizeH;
        // 足場に移動（のけぞり）
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(x => {
            float angle = NikuEase.Lerp(0f, execInfo.IsEnemyRight ? KUMO_ROT_MOVERT2Z : 30f, x, NikuEase.EASING.QuadOut);
            Vector3 toAtkPos = footPos + Vector3Extensions.GetZRotated(Vector3.up, angle) * execInfo.atkStatus.sizeH;
            execInfo.atkBall.SetOffsetRotZ(angle);
            execInfo.atkStatus.nowpos = toAtkPos;
        }, 0.2f));

        // 戻り（素振り）
        coList.Add(StartCoroutine(NORVIRIX.Fade.FloatFade(x => {
            float angle = NikuEase.Lerp(execInfo.IsEnemyRight ? KUMO_ROT_MOVERT2Z : 30f, 0f, x, NikuEase.EASING.QuadOut);
            Vector3 toAtkPos = footPos + Vector3Extensions.GetZRotated(Vector3.up, angle) * execInfo.atkStatus.sizeH;

            execInfo.atkBall.SetOffsetRotZ(angle);
            execInfo.atkStatus.nowpos = toAtkPos;
        }, 0.1f)));

        // やされ自分から逸れて投げられ始める
        Vector3 initialRcvPos = execInfo.RcvPos;
        // The receiver travels toward the attacker's position as it was before the lean. Its own
        // offset then lifts it by EnemyThrowHeight.
        Vector3 throwTargetPos = initAtkPos;

        float initRcvRot = execInfo.EnStartAngle + 90f;
        coList.Add(StartCoroutine(NORVIRIX.Fade.FloatFade(x => {
            // Worked example with EnStartAngle 0: the start is 90. The end is 90 + 720 - 180 + 90
            // = 720 when the enemy is on the right, and 900 otherwise.
            float angle = NikuEase.Lerp(initRcvRot, initRcvRot + 720f - (execInfo.IsEnemyRight ? 180f : 0f) + 90f, x);
            Vector3 rcvPos = NikuEase.Lerp(initialRcvPos, throwTargetPos, x);
            // 地面から上昇（上からも送り込める）
            Vector3 rcvBallOfs = NikuEase.Lerp(Vector2.zero, Vector2.up * execInfo.EnemyThrowHeight, x, NikuEase.EASING.ExpoOut);
            execInfo.rcvStatus.nowpos = rcvPos;
            execInfo.rcvBall.SetOffsetPos(rcvBallOfs);
            execInfo.rcvBall.SetOffsetRotZ(angle);
        }, KUMO_SPD_WAIT)));

        yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.4f);

        // 攻撃開始予備動作
        execInfo.skillEfc.localPosition = execInfo.AtkPos + Vector3.up * execInfo.EnemyThrowHeight;
        execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.ATACK);
        execInfo.atkBall.SetOffsetRotZ(180);
        // Only the visual offset rises, so the attacker's logical position stays put.
        Vector3 atkJumpFinishPos = Vector3.up * execInfo.UserJumpHeight;
        coList.Add(StartCoroutine(NORVIRIX.Fade.FloatFade(x => {
            Vector3 atkOfsPos = NikuEase.Lerp(Vector3.zero, atkJumpFinishPos, x, NikuEase.EASING.ExpoOut);
            execInfo.atkBall.SetOffsetPos(atkOfsPos);
            // 当人側位置は動かさない
        }, KUMO_SPD_WAIT)));
        // This waits for the swing, throw and jump to finish before the claw begins.
        yield return MonoBehaviourExtensions.WaitForCoroutineGroup(this, coList);

        // 指構え
        yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.2f);
        execInfo.skillEfc.SetActive(true);

        // The damage, its running total and the sound happen inside the callback, at the moment
        // the effect script calls it.
        yield return execInfo.skillEfc.script.ClawAttack(() => {
            // ヒット演出
            int damage = (int)BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, execInfo.oneHitDamage, 3, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
            execInfo.TotalDamage += damage;
            Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_33, 1.0f);
        });
    }
    /// <summary>
    /// Drops the attacker from its jump height onto the top of the held receiver, then runs the
    /// bite effect. Its callback applies a three-hit damage call and places a hit effect between
    /// the two characters.
    /// </summary>
    private IEnumerator _FierceGasshouHineri_BiteAttack(FierceGasshouHineriInfo execInfo) {
        execInfo.atkBall.SetOffsetRotZ(0);
        // 空中に飛び上がる
        yield return YieldInstructionCache.WaitForFixedUpdate;
        Vector3 atkFallStartPoint = Vector3.up * execInfo.UserJumpHeight;
        // The result is an offset relative to AtkPos. It points to the receiver's displayed
        // position, raised by 2.4 attacker heights and lowered by MyHoldOffset.
        Vector3 atkFallEndPoint = execInfo.RcvPos + (Vector3)execInfo.rcvBall.GetOffsetPos() + (Vector3.up * (execInfo.atkStatus.sizeH * 2.4f - execInfo.MyHoldOffset)) - execInfo.AtkPos;

        execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.ATACK);
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(x => {
            Vector3 atkOfsPos = NikuEase.Lerp(atkFallStartPoint, atkFallEndPoint, x, NikuEase.EASING.CubicOut);
            execInfo.atkBall.SetOffsetPos(atkOfsPos);
        }, 0.2f));

        // 食いつく
        yield return execInfo.skillEfc.script.Bite(() => {
            int damage = (int)BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, execInfo.oneHitDamage, 3, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
            execInfo.TotalDamage += damage;
            Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_31, 1.0f);

            // Positions include the ball offsets, so the hit effect sits between the characters as
            // drawn, not at their logical positions.
            Vector2 atkPos = execInfo.atkStatus.nowpos2 + execInfo.atkBall.GetOffsetPos();
            Vector2 rcvPos = execInfo.rcvStatus.nowpos2 + execInfo.rcvBall.GetOffsetPos();
            _SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, NikuMath.GetMedPoint(atkPos, rcvPos), 0.25f, false, execInfo.isHitWeak, execInfo.atkStatus, 1f, 1f, true);
        });
    }
}
