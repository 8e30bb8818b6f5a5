/*
 * Drives two special-skill sequences in the battle scene as chains of Unity coroutines that share
 * one info object per run. The assault-driver steps play a rifle effect, lift attacker and target
 * off-screen, drop them back with a hit, then land them with a ten-hit flurry; the landing step
 * hands the damage total to a callback. The skull-claw run builds a SkullClawInfo, sets the phase
 * to SKLEXECWAIT, plays rope throw, resistance, pull, stab, cut-in and slash in a fixed order,
 * then cleans up and sets the phase to TURNEND. Each hit's damage comes from BKUP_SP_UpdateDmage
 * and is shown at once, while ACTUAL_SP_UpdateDmage is called after the animation.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Sequence 戦闘
/// SPスキル関連
/// </summary>
public partial class SeqBattle : UIBase
{
        /// <summary>
        /// 破パワーエフェクト
        /// </summary>
        /// <returns>The screendamage effect.</returns>
        /// <param name="_sklInfo">スキル情報</param>
        private IEnumerator AssaultDriverEffectAnimation(AssaultDriverInfo _sklInfo)
        {
            // Waits one fixed update before the rifle effect is created, so the effect always
            // starts on a physics step.
            yield return YieldInstructionCache.WaitForFixedUpdate;

            // 銃エフェクト作成
            AssaultDriverCreateEffect(_sklInfo);

            // スケールアップ
            if (_sklInfo.RifleEffectObj != null && _sklInfo.RifleEffectScript != null)
            {
                // Reads the transform only after AssaultDriverCreateEffect has run, because
                // RifleEffectObj is checked and used only from that point.
                Transform rifleEffectTrans = _sklInfo.RifleEffectObj.transform;
                Vector3 stScale = rifleEffectTrans.localScale;
                // Only x and y are scaled and z is kept; for a local scale of (1,1,1) this gives
                // (1.4,1.4,1), and the next line gives (1.2,1.2,1).
                Vector3 edScale = new Vector3(rifleEffectTrans.localScale.x * 1.4f, rifleEffectTrans.localScale.y * 1.4f, rifleEffectTrans.localScale.z);
                Vector3 edScale2 = new Vector3(rifleEffectTrans.localScale.x * 1.2f, rifleEffectTrans.localScale.y * 1.2f, rifleEffectTrans.localScale.z);

                // The effect is shown already enlarged, so the first fade shrinks it from 1.4
                // times back to its stored scale over 0.15 s.
                rifleEffectTrans.localScale = edScale;
                _sklInfo.RifleEffectObj.SetActive(true);
                _sklInfo.RifleEffectScript.RifleGripOnOff(true);

                // Places the rifle 50 units below its parent's origin and tilts it 10 degrees
                // about z before it animates.
                rifleEffectTrans.localPosition = Vector3.up * -50f;
                rifleEffectTrans.localEulerAngles = Vector3.forward * 10f;

                yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
                {
                    rifleEffectTrans.localScale = NORVIRIX.Fade.Lerp(edScale, stScale, _t, NORVIRIX.Easing.Linear);
                }, 0.15f));

                // Drives x and y between the stored scale and 1.2 times it through
                // NikuMath.LerpWave for DEVIL_WAIT_TIME, leaving z untouched.
                yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
                {
                    rifleEffectTrans.localScale = new Vector3(
                        NikuMath.LerpWave(stScale.x, edScale2.x, _t, NikuMath.EASINGWAVE.LinearWave),
                        NikuMath.LerpWave(stScale.y, edScale2.y, _t, NikuMath.EASINGWAVE.LinearWave),
                        stScale.z);
                }, DEVIL_WAIT_TIME));

                // The target switches to its damage pattern only after both scale fades have
                // finished.
                SetCharaPat(_sklInfo.rcvId, NIKU_ENUMS.DISPPAT.DMAGE);

                // This wait sits inside the null check, so when either rifle reference is null the
                // coroutine ends right after creating the effect, with no pause and no damage
                // pattern.
                yield return this.WaitForFixedSeconds(0.2f);
            }
        }

        /// <summary>
        /// 破プレイヤー持ち上げ
        /// </summary>
        /// <returns>The player up effect.</returns>
        /// <param name="_sklInfo">スキル情報</param>
        private IEnumerator AssaultDriverJump(AssaultDriverInfo _sklInfo)
        {
            // Gives a 0.3 s lead before the crouch starts.
            yield return this.WaitForFixedSeconds(0.3f);

            // Both start positions are copied once, so each frame offsets from a fixed base
            // instead of building on the previous frame's result.
            Vector3 atkStPos = _sklInfo.atkPos;
            Vector3 rcvStPos = _sklInfo.rcvPos;

            yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
            {
                // Squashes both bodies vertically between 1 and 0.75 with a quadratic wave while
                // the width stays at 1.
                Vector2 scale = new Vector2(1f, NikuMath.LerpWave(1f, 0.75f, _t, NikuMath.EASINGWAVE.QuadWave));
                Vector3 offPos = Vector3.up * NikuMath.LerpWave(0f, 16f, _t, NikuMath.EASINGWAVE.QuadWave);
                _sklInfo.atkBall.SetBodyScale(scale);
                _sklInfo.rcvBall.SetBodyScale(scale);
                // The 0 to 16 unit offset is subtracted, so both characters dip downward by the
                // same amount in step with the squash.
                _sklInfo.atkStatus.setNowPos(atkStPos - offPos);
                _sklInfo.rcvStatus.setNowPos(rcvStPos - offPos);

            }, 0.13f));

            // The sound plays when the crouch ends, just as the rise starts.
            Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_58, 1f);

            // 影もスケールアウトヒキアゲ
            StartCoroutine(_sklInfo.atkBall.ShadowScaleOut(0.3f, 0f, 0f, 0f, NORVIRIX.Easing.Linear));
            // Both shadow coroutines are started without being awaited, so they shrink over the
            // same 0.3 s as the rise below.
            StartCoroutine(_sklInfo.rcvBall.ShadowScaleOut(0.3f, 0f, 0f, 0f, NORVIRIX.Easing.Linear));

            yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
            {
                // Lifts both balls from 0 to 1000 units through the display offset only; their
                // status positions stay where the crouch left them.
                Vector3 offPos = Vector3.up * NORVIRIX.Fade.Lerp(0f, 1000f, _t, NORVIRIX.Easing.Linear);
                _sklInfo.atkBall.SetOffsetPos(offPos);
                _sklInfo.rcvBall.SetOffsetPos(offPos);
            }, 0.3f));

            _sklInfo.atkBall.ChgChrIdleOFF();
            _sklInfo.rcvBall.ChgChrIdleOFF();
        }

        // 破プレイヤー落下
        /// <summary>
        /// 落下エフェクト
        /// </summary>
        /// <returns>The fall down effect.</returns>
        /// <param name="_sklInfo">スキル情報</param>
        private IEnumerator AssaultDriverFallDown(AssaultDriverInfo _sklInfo)
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;

            // Clears one status flag on the attacker and sets another; AssaultDriverLanding clears
            // the second one again.
            _sklInfo.atkStatus.clrStatusFlag(268435456ul);
            _sklInfo.atkStatus.setStatusFlag(134217728ul);
            SetCharaPat(_sklInfo.atkId, NIKU_ENUMS.DISPPAT.ATACK);

            // Moves the attacker away from its stored position by the vector NikuMath.GetAng2Vect
            // builds from fallDownWidth and 90.
            Vector2 ofsPos = NikuMath.GetAng2Vect(_sklInfo.fallDownWidth, 90);
            _sklInfo.atkStatus.setNowPos(_sklInfo.atkPos + (Vector3)ofsPos);

            // 被弾側を横回転
            _sklInfo.rcvBall.SetOffsetRotZ(180);

            // 銃エフェクトを親子関係を変更し一緒に落下させる
            if (_sklInfo.RifleEffectObj != null && _sklInfo.RifleEffectScript != null)
            {
                // Turns the rifle grip off and the firing effect on before the rifle is attached
                // to the attacker.
                _sklInfo.RifleEffectScript.RifleGripOnOff(false);
                _sklInfo.RifleEffectScript.RifleFireOnOff(true);
                
                Transform rifleEffectTrans = _sklInfo.RifleEffectObj.transform;
                // Reparenting under the attacker's G_TransChrBase makes the rifle follow the
                // attacker's display offset during the fall.
                rifleEffectTrans.parent = _sklInfo.atkBall.G_TransChrBase;
                rifleEffectTrans.Identify();

                // Dividing by 0.7 gives about 1.43 on every axis, set in the new parent's local
                // space after Identify.
                rifleEffectTrans.localScale = Vector3.one / 0.7f;
                // Holds the rifle at KUMO_POS_MOVERT2X on x and 160 units below the new parent,
                // rotated -80 degrees.
                rifleEffectTrans.localPosition = new Vector3(KUMO_POS_MOVERT2X, -160f, 0f);
                rifleEffectTrans.localEulerAngles = Vector3.forward * -80f;
            }

            // 影もスケールインフォールダウン
            StartCoroutine(_sklInfo.atkBall.ShadowScaleIn(0.3f, 0f, 0f, 0f, NORVIRIX.Easing.Linear));
            StartCoroutine(_sklInfo.rcvBall.ShadowScaleIn(0.3f, 0f, 0f, 0f, NORVIRIX.Easing.Linear));

            yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
            {
                // Runs the jump's lift in reverse, from 1000 back to 0 over 0.3 s, while both
                // shadows grow back in parallel.
                Vector3 offPos = Vector3.up * NORVIRIX.Fade.Lerp(1000f, 0f, _t, NORVIRIX.Easing.Linear);
                _sklInfo.atkBall.SetOffsetPos(offPos);
                _sklInfo.rcvBall.SetOffsetPos(offPos);
            }, 0.3f));

            // ライフHIDESTATUS解除 
            if (ChkMyClientEnemy(_sklInfo.rcvId))
            {
                // Shows the target's life gauge again only when ChkMyClientEnemy holds for the
                // target.
                _sklInfo.rcvLife.SetGuageDispON();
            }

            // カメラバインド
            G_BoundEffect.SetBoundEx(50, 0.3f, false, 10, false);

            // ダメージエフェクト作成
            _SetSkillHitEffect(_sklInfo.atkId, _sklInfo.rcvId, _sklInfo.rcvStatus.nowpos2, 0.25f, false, _sklInfo.hitWeak, _sklInfo.atkStatus, 1f, 1f, false);
            // Places a CRACK gimic at the target's position at the moment of impact.
            GimicManager.Instance.SetGimicPrefab(_sklInfo.rcvStatus.nowpos.x, _sklInfo.rcvStatus.nowpos.y, GimicManager.GIMIC_OBJ_ID.CRACK, 5f);
            Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_28, 1f);

            // ダメージ減算
            int dispDamage = (int)BKUP_SP_UpdateDmage(_sklInfo.rcvId, _sklInfo.atkId, _sklInfo.hitDamage, 10, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);

            // ダメージ表示
            SetHitDmagePos(_sklInfo.rcvId, _sklInfo.atkId, dispDamage, true, false, true);

            // Holds the impact pose for 0.3 s before both balls get ChgChrIdleOFF.
            yield return this.WaitForFixedSeconds(0.3f);

            _sklInfo.atkBall.ChgChrIdleOFF();
            _sklInfo.rcvBall.ChgChrIdleOFF();
        }

        /// <summary>
        /// 破飛沫
        /// </summary>
        /// <returns>The landing effect.</returns>
        /// <param name="_sklInfo">スキル情報</param>
        private IEnumerator AssaultDriverLanding(AssaultDriverInfo _sklInfo, System.Action<int> _callBack)
        {
            // Waits one fixed update before the landing starts.
            yield return YieldInstructionCache.WaitForFixedUpdate;

            SetCharaPat(_sklInfo.atkId, NIKU_ENUMS.DISPPAT.WAIT);
            // Clears the status flag that AssaultDriverFallDown set on the attacker.
            _sklInfo.atkStatus.clrStatusFlag(134217728ul);

            // The slide length scales with the attacker's size; with sizeH 40 it is 140 units.
            float atkMoveX = _sklInfo.atkStatus.sizeH * 3.5f;
            float stAtkAngle = 45f;
            float edRcvAngle = 90f;
            float rifleScaleX = -1f;

            // An attacker at x 0 or more is mirrored: it slides left, both angles flip sign and
            // the rifle keeps its x scale. For atkPos.x 120 and sizeH 40 the attacker ends at
            // rcvPos.x minus 140.
            if (_sklInfo.atkPos.x >= 0f)
            {
                atkMoveX *= -1f;
                stAtkAngle = stAtkAngle * -1f;
                edRcvAngle = edRcvAngle * -1f;
                rifleScaleX = 1f;
            }

            // The end point is measured from the target's stored position, not from the
            // attacker's.
            Vector3 atkEdPos = _sklInfo.rcvPos + (Vector3.right * atkMoveX);

            // 銃エフェクトを直して横回転
            if (_sklInfo.RifleEffectObj != null && _sklInfo.RifleEffectScript != null)
            {
                Transform rifleEffectTrans = _sklInfo.RifleEffectObj.transform;
                // Clears the fall-down placement and mirrors the rifle's x scale by rifleScaleX,
                // so it faces the slide direction.
                rifleEffectTrans.localPosition = new Vector3(0f, -50f, 0f);
                rifleEffectTrans.localEulerAngles = Vector3.zero;
                rifleEffectTrans.localScale = new Vector3(rifleEffectTrans.localScale.x * rifleScaleX,
                    rifleEffectTrans.localScale.y, rifleEffectTrans.localScale.z);

                // This firing animation is switched off again after the coroutine group has
                // finished.
                _sklInfo.RifleEffectScript.RifleFireAnimationOnOff(true);
            }

            // ボール回転。Y移動
            var crList = new List<Coroutine>();

            // バイブレーション
            crList.Add(StartCoroutine(AssaultDriverHitDamage(_sklInfo)));

            // Turns the target from 180 degrees to 90 or -90 in 0.2 s, faster than the 0.3 s
            // slide.
            crList.Add(StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
            {
                _sklInfo.rcvBall.SetOffsetRotZ(NORVIRIX.Fade.Lerp(180f, edRcvAngle, _t, NORVIRIX.Easing.QuadIn));
            }, 0.2f)));

            // The start point is copied before the fade so that the lambda lerps between two fixed
            // points.
            Vector3 atkStPos = _sklInfo.atkPos;
            crList.Add(StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
            {
                _sklInfo.atkStatus.setNowPos(NORVIRIX.Fade.Lerp(atkStPos, atkEdPos, _t, NORVIRIX.Easing.Linear));
                // The attacker rises in a wave of up to 100 units while sliding, and its tilt
                // eases from 45 or -45 degrees to 0.
                _sklInfo.atkBall.SetOffsetPos(new Vector2(0f, NikuMath.LerpWave(0f, 100f, _t, NikuMath.EASINGWAVE.LinearWave)));
                _sklInfo.atkBall.SetOffsetRotZ(NORVIRIX.Fade.Lerp(stAtkAngle, 0f, _t, NORVIRIX.Easing.QuadIn));
            }, 0.3f)));

            // Waits for all three coroutines, including the roughly one-second
            // AssaultDriverHitDamage, so the slowest one decides when the landing moves on.
            yield return this.WaitForCoroutineGroup(crList);

            _sklInfo.atkBall.ChgChrIdleOFF();
            _sklInfo.rcvBall.ChgChrIdleOFF();

            // Only the script is checked here, so the fire effects are switched off even when the
            // rifle object is null.
            if (_sklInfo.RifleEffectScript != null)
            {
                _sklInfo.RifleEffectScript.RifleFireAnimationOnOff(false);
                _sklInfo.RifleEffectScript.RifleFireOnOff(false);
            }

            // ダメージを取得
            int allDamage = (int)ACTUAL_SP_UpdateDmage(_sklInfo.rcvId, _sklInfo.atkId, 0, 0, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);

            // 死亡
            if (isDownDead(_sklInfo.rcvId))
            {
                // Sets a status flag on the target when isDownDead reports it as down.
                _sklInfo.rcvStatus.setStatusFlag(1024ul);
            }

            // ダメージ表示
            SetHitDmagePos(_sklInfo.rcvId, _sklInfo.atkId, 0, true, false, true);

            // The callback runs last, after the flag and the final damage display, and receives
            // the total taken from ACTUAL_SP_UpdateDmage.
            _callBack(allDamage);
        }

        /// <summary>
        /// Shakes the target and shows ten small hits 0.1 s apart while AssaultDriverLanding's
        /// fades run.
        /// </summary>
        private IEnumerator AssaultDriverHitDamage(AssaultDriverInfo _sklInfo)
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;

            // The vibration coroutine is kept and yielded at the end, so this method never ends
            // before the shake does.
            var cr = StartCoroutine(_sklInfo.rcvBall._CharaMoveVibration(1f, 3f, DEVIL_WAIT_TIME));

            // オノマトペ
            _StartSkillOnomatopoeia(_sklInfo.rcvId, -80f, 100f, false, KUMO_SPD_WAIT, KUMO_SPD_WAIT);

            // Each pass calls BKUP_SP_UpdateDmage with hitDamage and a count of 1, whereas the
            // fall-down impact passes a count of 10.
            for (int i = 0; i < 10; i++)
            {
                // ダメージ表示
                int dispDamage = (int)BKUP_SP_UpdateDmage(_sklInfo.rcvId, _sklInfo.atkId, _sklInfo.hitDamage, 1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
                SetHitDmagePos(_sklInfo.rcvId, _sklInfo.atkId, dispDamage, true, false, true);
                // ダメージエフェクト作成
                float randX = (float)NikuMath.GetRandF(_sklInfo.rcvStatus.sizeH, -_sklInfo.rcvStatus.sizeH);
                // Each effect lands at a random point within plus or minus sizeH of the target's
                // position on both axes.
                float randY = (float)NikuMath.GetRandF(_sklInfo.rcvStatus.sizeH, -_sklInfo.rcvStatus.sizeH);
                Vector2 effectRandPos = _sklInfo.rcvStatus.nowpos2 + new Vector2(randX, randY);

                // Uses 0.4 for both scale arguments, against 1 for the single fall-down impact.
                _SetSkillHitEffect(_sklInfo.atkId, _sklInfo.rcvId, effectRandPos, 0.25f, false, _sklInfo.hitWeak, _sklInfo.atkStatus, 0.4f, 0.4f, false);

                Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_29, 1f);

                // Ten waits of 0.1 s make the flurry last about one second.
                yield return this.WaitForFixedSeconds(0.1f);
            }

            yield return cr;
        }

    #region ------------ ヒテン ------------
    #region ------------ イベントハンドラ（ゲーム用、パーティ・武器・スキル参照型スキル用） ------------

    /// <summary>
    /// ヒテン開始を知らせる
    /// </summary>
    public void PhaseSkullClawStart()
    {
        // Public entry that only forwards to the private phase start.
        _PhaseSP_SkullClaw_Start();
    }

    /// <summary>
    /// SP スキル実行フェーズ
    /// </summary>
    public void SkullClawSkillArrow(bool _firstFlag)
    {
        // Forwards _firstFlag unchanged to _UpdateTagergetArrow.
        _UpdateTagergetArrow(_firstFlag);
    }

    /// <summary>
    /// SP フェーズ開始
    /// </summary>
    private void _PhaseSP_SkullClaw_Start()
    {
        // A new info object per run, so nothing carries over from an earlier use of the skill.
        var execInfo = new SkullClawInfo();
        _SkullClaw_Preparation(execInfo);
        // The phase is set to SKLEXECWAIT before the coroutine starts, and only the coroutine's
        // last line moves it on to TURNEND.
        SetPhaseSts(PHASE_STS.SKLEXECWAIT);
        StartCoroutine(_PhaseSP_SkullClaw(execInfo));
    }

    /// <summary>
    /// SP フェーズ メインループ
    /// </summary>
    /// <returns></returns>
    private IEnumerator _PhaseSP_SkullClaw(SkullClawInfo execInfo)
    {
        // Each step below is awaited, so the order of the chain is fixed.
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // ロープ発射
        yield return StartCoroutine(_SkullClaw_ThrowRope(execInfo));

        // 敵の抵抗
        yield return StartCoroutine(_SkullClaw_Resistance(execInfo));

        // 引っ張り開始
        yield return StartCoroutine(_SkullClaw_Pull(execInfo));

        // 対象者への一撃
        yield return StartCoroutine(_SkullClaw_Stab(execInfo));

        // カットインを呼ぶ
        yield return StartCoroutine(StartToEndCutinCo());

        // 全員への一撃
        yield return StartCoroutine(_SkullClaw_Slash(execInfo));

        // ズームアウト
        RingCamera.ZoomOUT(0.25f);
        // Waits out the 0.25 s zoom before spMobAnaStart.
        yield return this.WaitForFixedSeconds(0.25f);

        // Receives execInfo.totalDamage, which the shown code increases only in
        // _SkullClaw_PullDamage.
        yield return StartCoroutine(spMobAnaStart(execInfo.totalDamage));

        // Cleanup runs before the phase status changes, so characters are reset before TURNEND is
        // set.
        _SkullClaw_CleanUp(execInfo);

        SetPhaseSts(PHASE_STS.TURNEND);
    }


    /// <summary>
    /// 全体設定など
    /// </summary>
    /// <param name="execInfo">Exec info.</param>
    private void _SkullClaw_Preparation(SkullClawInfo execInfo)
    {
        // Initialize must run first, because both preparation methods read execInfo.atkBall for
        // its layer.
        execInfo.Initialize(G_SklUseID, G_SklHitID);

        _SkullClaw_PrepareAnimation(execInfo);

        _SkullClaw_PrepareBloodEffect(execInfo);

        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VSALL);

        // Resets the user's pattern and rotation before the sequence starts; _SkullClaw_CleanUp
        // repeats both at the end.
        SetCharaPat(G_SklUseID, NIKU_ENUMS.DISPPAT.WAIT);
        execInfo.atkBall.SetOffsetRotZ(0);
        // Both life gauges are hidden here, and _SkullClaw_CleanUp shows them again.
        execInfo.atkStatus.HideLifeGaugeIfMyClientEnemy();
        execInfo.rcvStatus.HideLifeGaugeIfMyClientEnemy();

        _DispSpChrEffectDefaultChrId(false, execInfo.atkId);
        _DispPvpFootCircle(execInfo.rcvId, false);
    }

    /// <summary>
    /// モーション系の設定
    /// </summary>
    /// <param name="execInfo">Exec info.</param>
    private void _SkullClaw_PrepareAnimation(SkullClawInfo execInfo)
    {
        // With no effect prefab the method returns and skillObj, skillClawEffect and
        // skillChainEffect stay unset.
        GameObject skillEffect = GetSkillEffect();
        if (skillEffect == null) return;

        // Assigns and null-checks the instantiated object in one expression; the as cast yields
        // null if the result is not a GameObject.
        if ((execInfo.skillObj = Instantiate(skillEffect, Vector2.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject) == null)
        {
            return;
        }

        // Puts the effect on the attacker ball's layer so that it renders with the characters.
        NGUITools.SetLayer(execInfo.skillObj, execInfo.atkBall.gameObject.layer);
        execInfo.skillObj.transform.parent = BulletManager.Instance.transform;
        // Both the claw and the chain components are read from the same instantiated object.
        execInfo.skillClawEffect = execInfo.skillObj.GetComponent<SkullClawClaw>();
        execInfo.skillChainEffect = execInfo.skillObj.GetComponent<SkullClawChain>();
        execInfo.skillObj.transform.Identify();
        // The object stays hidden until _SkullClaw_ThrowRope activates it.
        execInfo.skillObj.SetActive(false);
    }

    /// <summary>
    /// 血エフェクトを取得
    /// </summary>
    private void _SkullClaw_PrepareBloodEffect(SkullClawInfo execInfo)
    {
        // Same pattern as the claw effect: returns early and leaves bloodEffect null when the
        // prefab is missing.
        GameObject prefab = _GetSpCommonEffectPrefab(_blood_effect_name);
        if (prefab == null) return;

        if ((execInfo.bloodEffect = Instantiate(prefab, Vector2.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject) == null)
        {
            return;
        }

        NGUITools.SetLayer(execInfo.bloodEffect, execInfo.atkBall.gameObject.layer);
        execInfo.bloodEffect.transform.parent = BulletManager.Instance.transform;
        execInfo.bloodEffect.transform.Identify();
        // Kept inactive until _SkullClaw_Slash positions and shows it.
        execInfo.bloodEffect.SetActive(false);
    }

    /// <summary>
    /// ロープ発射中
    /// </summary>
    private IEnumerator _SkullClaw_ThrowRope(SkullClawInfo execInfo)
    {
        yield return this.WaitForFixedSeconds(0.5f);

        // Distance and angle from attacker to target decide how far and in which direction the
        // chain is thrown.
        var dist = (float)NikuMath.GetPoint2Dist(execInfo.AtkPos, execInfo.RcvPos);
        var ang = (float)NikuMath.GetPoint2Ang(execInfo.AtkPos, execInfo.RcvPos);
        execInfo.skillChainEffect.SetThrowChainRotation(ang);
        execInfo.skillChainEffect.SetThrowChainPosition(execInfo.AtkPos);

        // The capture chain takes the target's character scale so that it fits the captured
        // character.
        execInfo.skillChainEffect.SetCaptureChainBaseScale(execInfo.rcvStatus.chrScale);
        execInfo.skillChainEffect.SetCaptureChainPosition(execInfo.RcvPos);

        execInfo.skillObj.SetActive(true);

        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_71, 1f);
        // Yields the coroutine ThrowChain returns, so the capture sound plays only after the throw
        // ends.
        yield return execInfo.skillChainEffect.ThrowChain(dist);

        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_71, 1f);
        yield return execInfo.skillChainEffect.ChainCapture();

        // The target takes its damage pattern once the capture animation has finished.
        execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
        execInfo.rcvBall.ChgChrIdleOFF();

        yield return this.WaitForFixedSeconds(0.2f);
    }

    /// <summary>
    /// 敵の抵抗
    /// </summary>
    private IEnumerator _SkullClaw_Resistance(SkullClawInfo execInfo)
    {
        var startPos = execInfo.RcvPos;
        // A looping sound covers the struggle and is stopped right after the fade.
        Beltelio.Singleton<SoundManagerUI>.Instance.PlayLoopSE(SeId.SE_71);
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            // 0 to 1440 degrees is four full sine cycles in 0.5 s; at a quarter cycle the offset
            // is +15 units on x.
            var rotate = NORVIRIX.Fade.Lerp(0, 1440, _t, NORVIRIX.Easing.Linear);
            var sin = Vector3.right * 15 * Mathf.Sin(rotate * Mathf.Deg2Rad);
            var lastPos = startPos + sin;
            // The capture chain is moved with the target each frame so that it stays attached
            // during the shake.
            execInfo.rcvStatus.nowpos = lastPos;
            execInfo.skillChainEffect.SetCaptureChainPosition(lastPos);
        }, 0.5f));
        Beltelio.Singleton<SoundManagerUI>.Instance.StopLoopSE();
    }

    /// <summary>
    /// 引っ張り開始
    /// </summary>
    private IEnumerator _SkullClaw_Pull(SkullClawInfo execInfo)
    {
        // Unit direction from attacker to target, used both for the stop point and for the bounce
        // after it.
        var atk2rcv = (execInfo.RcvPos - execInfo.AtkPos).normalized;
        var startPos = execInfo.RcvPos;
        // Stops the target where the two bodies touch; with sizes 40 and 30 that is 70 units from
        // the attacker toward the target.
        var endPos = execInfo.AtkPos + atk2rcv * (execInfo.atkStatus.sizeH + execInfo.rcvStatus.sizeH);
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_71, 1f);
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            var pos = NORVIRIX.Fade.Lerp(startPos, endPos, _t, NORVIRIX.Easing.QuadOut);
            var dist = (float)NikuMath.GetPoint2Dist(execInfo.AtkPos, pos);
            // Shortens the thrown chain each frame to the attacker-to-target distance.
            execInfo.skillChainEffect.SetThrowChainLength(dist);
            execInfo.rcvStatus.nowpos = pos;
            execInfo.skillChainEffect.SetCaptureChainPosition(pos);

            // Hit checks run every frame of the pull, so any character the target passes can be
            // struck.
            _SkullClaw_PullDamage(execInfo);
        }, 0.3f));
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            var t = NikuMath.LerpWave(0f, 1f, _t, NikuMath.EASINGWAVE.LinearWave);
            // The second fade moves by PB_1ST_JUMP_HEIGHT against atk2rcv, driven through a
            // LerpWave parameter, and updates the chain the same way.
            var pos = NORVIRIX.Fade.Lerp(endPos, endPos - atk2rcv * PB_1ST_JUMP_HEIGHT, t, NORVIRIX.Easing.QuadOut);
            var dist = (float)NikuMath.GetPoint2Dist(execInfo.AtkPos, pos);
            execInfo.skillChainEffect.SetThrowChainLength(dist);
            execInfo.rcvStatus.nowpos = pos;
            execInfo.skillChainEffect.SetCaptureChainPosition(pos);
        }, DEVIL_WAIT_TIME));
        // Hides the thrown chain before the zoom; the capture chain stays until the slash.
        execInfo.skillChainEffect.SetThrowChainActive(false);

        RingCamera.ZoomINCHR(execInfo.rcvId, execInfo.atkId, 0.25f);
        yield return this.WaitForFixedSeconds(0.7f);
    }

    /// <summary>
    /// 指定した距離内のキャラクターにダメージを与える
    /// </summary>
    private void _SkullClaw_PullDamage(SkullClawInfo execInfo)
    {
        // Every character in G_Ring.ChrList is tested against the target's current position.
        G_Ring.ChrList.ForEach(chkStatus =>
        {
            if (!GimicManager.Instance.GimicActive) return;
            if (!chkStatus.isTargetChr()) return;
            // The captured target itself never takes pull damage here.
            if (chkStatus.chrid == execInfo.rcvId) return;

            // 対象者との距離
            var dist = NikuMath.GetPoint2Dist(execInfo.rcvStatus.nowpos, chkStatus.nowpos);

            // 被弾確認
            if (dist > execInfo.rcvStatus.sizeH + chkStatus.sizeH)
            {
                // Out of range, the hit record is cleared both ways, so a later overlap is not
                // blocked by chkHit.
                HitManager.clrHit(execInfo.atkId, chkStatus.chrid);
                HitManager.clrHit(chkStatus.chrid, execInfo.atkId);
                return;
            }
            else if (HitManager.chkHit(execInfo.atkId, chkStatus.chrid)) return;

            // dealtDamage starts at zero for each character and holds only this single hit.
            int dealtDamage = 0;
            var sklDmg = (int)GetSkillDmage(chkStatus.chrid);
            var hitPoint = NikuMath.GetMedPoint(execInfo.rcvStatus.nowpos2,
                               chkStatus.nowpos2);

            _SetSkillHitEffect(execInfo.atkId, chkStatus.chrid, hitPoint, 0.2f, false, false, execInfo.atkStatus);
            Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_20, 1f);
            chkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
            chkStatus.chrBall.ChgChrIdleOFF();
            // Recording the hit makes chkHit skip this character on later frames while it stays in
            // range.
            HitManager.setHit(execInfo.atkId, chkStatus.chrid, hitPoint);

            // Struck characters are collected so that _SkullClaw_ApplyAllDamage and
            // _SkullClaw_CleanUp can process them later.
            execInfo.subHitList.Add(chkStatus);
            dealtDamage += (int)BKUP_SP_UpdateDmage(chkStatus.chrid, execInfo.atkId, sklDmg, execInfo.SubHitNumber, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
            SetHitDmagePos(chkStatus.chrid, execInfo.atkId, dealtDamage, false, false, true);
            execInfo.totalDamage += dealtDamage;
        });
    }

    /// <summary>
    /// 対象者に一撃
    /// </summary>
    private IEnumerator _SkullClaw_Stab(SkullClawInfo execInfo)
    {
        // The claw is placed at the attacker and turned toward the target before it is pulled out.
        var ang = (float)NikuMath.GetPoint2Ang(execInfo.AtkPos, execInfo.RcvPos);
        execInfo.skillClawEffect.SetClawPosition(execInfo.AtkPos);
        execInfo.skillClawEffect.SetClawRotation(ang);
        if (execInfo.skillClawEffect != null)
        {
            yield return execInfo.skillClawEffect.PullOutClaw();
        }
        // The hit effect is shown at the target's position after the claw animation has finished.
        _SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, execInfo.RcvPos, 0.325f, false, false, execInfo.atkStatus);
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_33, 1f);
        yield return this.WaitForFixedSeconds(0.2f);
    }

    /// <summary>
    /// 全員への一撃
    /// </summary>
    private IEnumerator _SkullClaw_Slash(SkullClawInfo execInfo)
    {
        // The angle is reused below to rotate the blood effect.
        var ang = (float)NikuMath.GetPoint2Ang(execInfo.AtkPos, execInfo.RcvPos);
        Coroutine cr = null;
        if (execInfo.skillClawEffect != null)
        {
            // Slash is started without waiting here; cr stays null when there is no claw
            // component.
            cr = execInfo.skillClawEffect.Slash();
        }

        // ロープオフ
        execInfo.skillChainEffect.SetCaptureChainActive(false);
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_33, 1f);
        _StartSkillOnomatopoeia(execInfo.atkId, 100f, 120f);

        // Starts a bound on G_BoundEffect as the slash hits.
        G_BoundEffect.SetBoundEx(20, 0.5f, false, 15, false);

        execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);

        // ダメージ反映（硬直解除前）
        _SkullClaw_ApplyAllDamage(execInfo);

        yield return this.WaitForFixedSeconds(0.1f);   // ダメージ値を取得してから0.1f秒間待ち

        // Starts a skill hit stop for the user 0.1 s after the damage has been applied.
        HitStop.Instance.SetHitStop(execInfo.atkId, NIKU_ENUMS.HITTYPE.SKILL, true, 0f);

        // 血エフェクト
        if (execInfo.bloodEffect != null)
        {
            // The blood effect is placed at the target and rotated 90 degrees less than the attack
            // angle.
            execInfo.bloodEffect.transform.localPosition = execInfo.RcvPos;
            execInfo.bloodEffect.transform.localEulerAngles = new Vector3(0, 0, (float)(ang - 90));
            execInfo.bloodEffect.SetActive(true);
        }

        // Waits for the slash animation.
        yield return cr;

        yield return this.WaitForFixedSeconds(1f);   // 1f秒間待ち
    }

    /// <summary>
    /// ダメージ反映（硬直解け前）
    /// </summary>
    private void _SkullClaw_ApplyAllDamage(SkullClawInfo execInfo)
    {
        // Each character hit during the pull gets an ACTUAL_SP_UpdateDmage call with zero damage
        // and a count of 0.
        execInfo.subHitList.ForEach(chrStatus =>
        {
            // 命中処理
            ACTUAL_SP_UpdateDmage(chrStatus.chrid, execInfo.atkId, 0, 0, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        });

        var sklDmg = (int)GetSkillDmage(execInfo.rcvId);
        // The main target's call passes the skill damage with a count of -1, and its result is
        // shown at once.
        var dmg = (int)ACTUAL_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, sklDmg, -1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        SetHitDmagePos(execInfo.rcvId, execInfo.atkId, dmg, false, false, true);
    }

    /// <summary>
    /// 後片付け
    /// </summary>
    private void _SkullClaw_CleanUp(SkullClawInfo execInfo)
    {
        // Runs CleanExecutionInfo before the characters are reset.
        execInfo.CleanExecutionInfo();

        // 対象者
        if (execInfo.rcvStatus.isEnemyAlive)
        {
            // The target is reset only if it is still alive; a dead target keeps its damage pose
            // and rotation.
            execInfo.rcvBall.SetOffsetRotZ(0);
            SetCharaPat(G_SklHitID, NIKU_ENUMS.DISPPAT.WAIT);
            execInfo.rcvBall.ChgChrIdleON();
            execInfo.rcvStatus.ShowLifeGaugeIfMyClientEnemy();
        }

        execInfo.subHitList.ForEach(chrStatus =>
        {
            // Dead characters from the pull are skipped in the same way.
            if (!chrStatus.isEnemyAlive) return;
            chrStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
            chrStatus.chrBall.ChgChrIdleON();
        });

        SetCharaPat(G_SklUseID, NIKU_ENUMS.DISPPAT.WAIT);
        execInfo.atkBall.SetOffsetRotZ(0);

        // Restores the user's effect and the target's foot circle that _SkullClaw_Preparation hid.
        _DispSpChrEffectDefaultChrId(true, execInfo.atkId);
        _DispPvpFootCircle(execInfo.rcvId, true);
        execInfo.atkStatus.ShowLifeGaugeIfMyClientEnemy();
        execInfo.atkBall.ChgChrIdleON();
    }


        #endregion ------------ 汎用スキル処理 ------------
    #endregion ------------ 銃モード ------------

    #region ------------ 巨大樽解体 ------------

    public void PhaseSP_JuukiRakubanKuzushi()
    {
        // Starts JuukiRakubanKuzushiMain and returns at once without waiting for it.
        StartCoroutine(JuukiRakubanKuzushiMain());
    }
    
    #endregion ------- 巨大樽解体 -------
}
