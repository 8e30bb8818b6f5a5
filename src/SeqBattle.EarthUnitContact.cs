/*
 * Runs a lightning skill as a chain of coroutines that all share one EarthUnitContactInfo, built
 * from G_SklUseID and G_SklHitID. The attacker jumps off-screen and the background turns to
 * clouds. The attacker rises back holding four bolts, throws two pairs downward and drops out,
 * then spikes two bolts onto the receiver. Setup must succeed first, because later steps index
 * four-element bolt lists and use the scripts it loaded. EarthUnitContactExit tears the effects
 * down and ends the turn after a full run and after a failed setup.
 */
using System;
using System.Collections;
using UnityEngine;
using Beltelio;

public partial class SeqBattle : UIBase
{
    /// <summary>
    /// Starts the sequence as a coroutine, so the caller returns at once while the skill plays over
    /// later frames.
    /// </summary>
    public void EarthUnitContactStart()
    {
        StartCoroutine(EarthUnitContactMain());
    }

    /// <summary>
    /// Passes the flag straight to _UpdateTagergetArrow and touches no skill state.
    /// </summary>
    public void EarthUnitContactSkillArrow(bool _firstFlag)
    {
        _UpdateTagergetArrow(_firstFlag);
    }

    private IEnumerator EarthUnitContactMain()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        var spInfo = new EarthUnitContactInfo(G_SklUseID, G_SklHitID);
        bool result = false;
        // Coroutines cannot return values, so setup reports through this callback; result stays
        // false unless setup reaches its last line.
        yield return StartCoroutine(EarthUnitContactSetup(spInfo, rr => result = rr));
        if (!result)
        {
            // 不具合回避
            EarthUnitContactExit(spInfo);
            yield break;
        }
        // Each step is awaited in turn, and each starts from the positions the one before left
        // behind. For example, BgIn resets the attacker's real position, which undoes the
        // off-screen offset left by FirstJump.
        yield return StartCoroutine(EarthUnitContactFirstJump(spInfo));
        yield return StartCoroutine(EarthUnitContactBgIn(spInfo));
        yield return StartCoroutine(EarthUnitContactEquipThunder(spInfo));
        yield return StartCoroutine(EarthUnitContactThrowThunder(spInfo));
        yield return StartCoroutine(EarthUnitContactBgOut(spInfo));
        yield return StartCoroutine(EarthUnitContactSpikeThunder(spInfo));
        yield return StartCoroutine(EarthUnitContactFallAttack(spInfo));
        yield return StartCoroutine(EarthUnitContactPowerDrain(spInfo));
        yield return StartCoroutine(spMobAnaStart(spInfo.totalDamage));
        EarthUnitContactExit(spInfo);
    }

    /// <summary>
    /// Creates every effect the skill uses and readies both fighters. If any effect whose script is
    /// checked fails to load, it reports false at once, and the effects after it are never created.
    /// </summary>
    private IEnumerator EarthUnitContactSetup(EarthUnitContactInfo _spInfo, Action<bool> _callBack)
    {
        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VS1);
        SortFlag = false;
        // The draw priorities below are set only after one frame has ended.
        yield return YieldInstructionCache.WaitForEndOfFrame;
        // The attacker is drawn above the receiver (852 against 510). BgIn drops the receiver to 0
        // under the clouds, and BgOut puts it back to 510.
        _spInfo.atkBall.SetPriority(852);
        _spInfo.rcvBall.SetPriority(510);

        _spInfo.bgChangeEffect = GommonBgChangeObject();
        if (_spInfo.bgChangeEffect.script == null)
        {
            _callBack(false);
            yield break;
        }

        _spInfo.cloudEffect = new SpSkillEffect<EarthUnitContactCloudEffect>((G_Transform.FindChild("LayerMove/LayerTOP/R3500")).gameObject, SpSkillEffectPrefabType.Other, "Cloud");
        if (_spInfo.cloudEffect.script == null)
        {
            _callBack(false);
            yield break;
        }

        _spInfo.whiteOutEffect = new SpSkillEffect<ColorObject>((G_Transform.FindChild("LayerMove/LayerTOP/R4250")).gameObject, SpSkillEffectPrefabType.Common, "WhiteOut");
        if (_spInfo.whiteOutEffect.script == null)
        {
            _callBack(false);
            yield break;
        }
        _spInfo.whiteOutEffect.script.color = Color.white;
        _spInfo.whiteOutEffect.script.alpha = 0;

        _spInfo.earthUnitEffect = new SpSkillEffect<EarthUnitContactEarthEffect>(_spInfo.atkBall.G_BallHeadTrn.parent.gameObject, SpSkillEffectPrefabType.Other, "Earth");
        if (_spInfo.earthUnitEffect.script == null)
        {
            _callBack(false);
            yield break;
        }
        // The side decides placement: a left stand uses JRS_RCVSTAND_X, otherwise +100, and the x
        // scale of -1 mirrors the effect.
        _spInfo.earthUnitEffect.localPosition = new Vector3(_spInfo.IsLeftStand ? JRS_RCVSTAND_X : +100f, -22f, 0f);
        _spInfo.earthUnitEffect.localScale = new Vector3(_spInfo.IsLeftStand ? 1f : -1f, 1f, 1f);

        _spInfo.bodyEffect = new SpSkillEffect<CommonBodyDouble>(_spInfo.rcvBall.G_TransChrBase.gameObject, SpSkillEffectPrefabType.Common, "BodyDouble");
        if (_spInfo.bodyEffect.script == null)
        {
            _callBack(false);
            yield break;
        }

        _spInfo.powerUpEffect = new SpSkillEffect<GameObject>(_spInfo.atkBall.G_BallHeadTrn.parent.gameObject, SpSkillEffectPrefabType.Main);

        // Exactly four of each bolt kind are created because every later step indexes ids 0 to 3.
        // Thrown bolts are parented to BulletManager rather than to a fighter, so they move in
        // that object's space.
        for (int ii = 0; ii < 4; ii++)
        {
            _spInfo.thunderAtkEffect.Add(new SpSkillEffect<GameObject>(_spInfo.atkBall.G_BallHeadTrn.parent.gameObject, SpSkillEffectPrefabType.Other, "Thunder"));
            _spInfo.thunderThrowEffect.Add(new SpSkillEffect<GameObject>(BulletManager.Instance.gameObject, SpSkillEffectPrefabType.Other, "Thunder"));
            _spInfo.thunderRcvEffect.Add(new SpSkillEffect<GameObject>(_spInfo.rcvBall.G_BallHeadTrn.parent.gameObject, SpSkillEffectPrefabType.Other, "Thunder"));
        }

        // Character effects of both fighters are hidden here. Exit shows them again only for the
        // receiver.
        _DispSpChrEffectJump(false, new[] { _spInfo.atkId, _spInfo.rcvId });
        _spInfo.EffectChange(false, _spInfo.atkStatus, _spInfo.rcvStatus);
        _spInfo.atkBall.ChgChrIdleReset();
        _spInfo.rcvBall.ChgChrIdleReset();
        // Setup is marked done by moving the phase to SKLEXECWAIT before true is reported.
        SetPhaseSts(PHASE_STS.SKLEXECWAIT);
        _callBack(true);
    }

    void EarthUnitContactExit(EarthUnitContactInfo _spInfo)
    {
        // Re-enables the sorting that setup turned off.
        SortFlag = true;
        _spInfo.bgChangeEffect.SafeDestroy();
        _spInfo.powerUpEffect.SafeDestroy();
        _spInfo.cloudEffect.SafeDestroy();
        _spInfo.whiteOutEffect.SafeDestroy();
        _spInfo.earthUnitEffect.SafeDestroy();
        _spInfo.bodyEffect.SafeDestroy();
        _spInfo.thunderAtkEffect.ForEach(thunder =>
        {
            thunder.SafeDestroy();
        });
        _spInfo.thunderThrowEffect.ForEach(thunder =>
        {
            thunder.SafeDestroy();
        });
        _spInfo.thunderRcvEffect.ForEach(thunder =>
        {
            thunder.SafeDestroy();
        });

        _spInfo.atkBall.ClearOffsetRotZ();
        _spInfo.atkBall.ClrOffsetPos();
        _spInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
        _DispSpChrEffectJump(true, new[] { _spInfo.rcvId });

        // A receiver that is no longer alive keeps its last pose and offsets; only a living one is
        // reset to WAIT.
        if (isChrAlive(_spInfo.rcvId))
        {
            _spInfo.EffectChange(true, _spInfo.rcvStatus);
            _spInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);

            _spInfo.rcvBall.ClearOffsetRotZ();
            _spInfo.rcvBall.ClrOffsetPos();
            _spInfo.rcvBall.ClrCharaVibe();
        }

        // Every path through the skill ends the turn here.
        SetPhaseSts(PHASE_STS.TURNEND);
    }

    /// <summary>
    /// The attacker crouches through the common jump preliminary, then shrinks its shadow over 0.2
    /// s while its offset rises linearly from 0 to 1000 up in the same 0.2 s.
    /// </summary>
    private IEnumerator EarthUnitContactFirstJump(EarthUnitContactInfo _spInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        _spInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
        _spInfo.atkBall.ChgChrIdleOFF();
        _spInfo.atkBall.ClearOffsetRotZ();
        yield return this.WaitForFixedSeconds(0.1f);
        yield return StartCoroutine(CommonOffsetJumpPreliminaryMove(_spInfo.atkStatus));
        SoundManagerUI.Instance.PlaySE(SeId.SE_58);
        var jumpOffset = Vector2.up * 1000;
        StartCoroutine(_spInfo.atkBall.ShadowScaleOut(0.2f, 0f, 0f, 0f, NORVIRIX.Easing.Linear));
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
        {
            _spInfo.atkBall.SetOffsetPos(NikuEase.Lerp(Vector2.zero, jumpOffset, _t, NikuEase.EASING.Linear));
        }, 0.2f));
    }
    /// <summary>
    /// Swaps the background, waits 0.5 s and fades the clouds in over 1 s. It then moves the
    /// attacker's real position to 600 below and clears the 1000 offset. The attacker rises to the
    /// ring center in 0.3 s, then takes a 0.15 s wave toward a point 48 above it.
    /// </summary>
    private IEnumerator EarthUnitContactBgIn(EarthUnitContactInfo _spInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        _spInfo.rcvBall.SetPriority(0); //体を霧の下にさせる
        _spInfo.bgChangeEffect.SetActive(true);
        _spInfo.bgChangeEffect.script.ChangeBG();
        yield return this.WaitForFixedSeconds(0.5f);
        _spInfo.cloudEffect.SetActive(true);
        yield return StartCoroutine(_spInfo.cloudEffect.script.CloudFadeIn(1f));
        var startPos = Vector3.up * -600f;
        var endPos = NIKU.RING_CENTER_POS3;
        _spInfo.atkStatus.setNowPos(startPos);
        _spInfo.atkBall.SetPos(startPos);
        _spInfo.atkBall.ClrOffsetPos();
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
        {
            _spInfo.atkStatus.setNowPos(NikuEase.Lerp(startPos, endPos, _t, NikuEase.EASING.Linear));
        }, 0.3f));
        startPos = endPos;
        var overPos = endPos + Vector3.up * 48f;
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
        {
            _spInfo.atkStatus.setNowPos(NikuEase.LerpWave(startPos, overPos, _t, NikuEase.EASINGWAVE.QuadOutInWave));
        }, 0.15f));
    }
    private IEnumerator EarthUnitContactEquipThunder(EarthUnitContactInfo _spInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        // The attacker's downward light is awaited before the power-up aura appears.
        yield return StartCoroutine(_spInfo.atkBall.SpwTransDownLight(2.0f, 0.25f, 0.25f, 0.75f, 100f, 30f, 0f, 0.25f, 0f, 0f));
        _spInfo.powerUpEffect.SetActive(true);
        // The aura's parent sits 32 above the head's parent. Its y scale waves from 1 toward 1.2
        // over 0.3 s.
        _spInfo.powerUpEffect.script.transform.parent.localPosition = new Vector3(0, 32, 0);
        _spInfo.powerUpEffect.script.transform.parent.localScale = new Vector3(1, 1, 1);
        float durationScaleU = 0.3f;
        float endScaleY = 1.2f;

        yield return base.StartCoroutine(NORVIRIX.Fade.FloatFade(delegate (float _mu)
        {
            float y = NikuEase.LerpWave(1f, endScaleY, _mu, NikuEase.EASINGWAVE.QuadOutInWave);
            _spInfo.powerUpEffect.script.transform.parent.localScale = new Vector3(1f, y, 1f);
        }, durationScaleU));
        for (int ii = 0; ii < 4; ii++)
        {
            int id = ii;
            // Bolt size follows the attacker's size; a character size of 1.0 gives 0.7, and ids 2
            // and 3 get -0.7 on x.
            float scaleVal = 0.7f * RingCashManager.GetCharaSize(_spInfo.atkId);
            var scaleThunder = new Vector3(ii < 2 ? scaleVal : -scaleVal, scaleVal, 1);
            _spInfo.thunderAtkEffect[id].SetActive(true);
            _spInfo.thunderAtkEffect[id].localScale = scaleThunder;
            // Reads the owner of a partner bolt: id 0 reads bolt 1, id 1 reads bolt 2, ids 2 and 3
            // read bolt 3. Each read happens before this loop overwrites that bolt's owner with
            // the attacker.
            ChrStatus colStatus = (ii != 0) ? ((ii == 1) ? _spInfo.thunderAtkEffect[2].script.GetComponentInChildren<ColObject>().ColStatus : _spInfo.thunderAtkEffect[3].script.GetComponentInChildren<ColObject>().ColStatus) : _spInfo.thunderAtkEffect[1].script.GetComponentInChildren<ColObject>().ColStatus;
            _spInfo.thunderAtkEffect[id].script.GetComponentInChildren<ColObject>().ColStatus = _spInfo.atkStatus;
            // The growth coroutines are not awaited. All four bolts grow together, and the step
            // ends while they are still growing.
            StartCoroutine(EarthUnitContactBallTrans(_spInfo, scaleVal, id, colStatus));
        }
    }
    /// <summary>
    /// The bolt put in the attacker's hand (thunderAtkEffect[_id]) grows from nothing to its size
    /// in 0.1 s; ids 2 and 3 are mirrored on x, as the caller sets them. _colStatus is the owner of
    /// the paired bolt read by the caller; the bolt's own owner is already set.
    /// </summary>
    private IEnumerator EarthUnitContactBallTrans(EarthUnitContactInfo _spInfo, float _scaleVal, int _id, ChrStatus _colStatus)
    {
        var thunder = _spInfo.thunderAtkEffect[_id];
        var endScale = new Vector3(_id < 2 ? _scaleVal : -_scaleVal, _scaleVal, 1);
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
        {
            thunder.localScale = NikuEase.Lerp(Vector3.zero, endScale, _t, NikuEase.EASING.QuadOut);
        }, 0.1f));
    }

    /// <summary>
    /// A bolt on the receiver (thunderRcvEffect[_id]) is owned by _colStatus and grows from nothing
    /// to its size in 0.1 s, as the attacker's bolts do.
    /// </summary>
    private IEnumerator EarthUnitContactReceiveThunder(EarthUnitContactInfo _spInfo, float _scaleVal, int _id, ChrStatus _colStatus)
    {
        var thunder = _spInfo.thunderRcvEffect[_id];
        thunder.script.GetComponentInChildren<ColObject>().ColStatus = _colStatus;
        var endScale = new Vector3(_id < 2 ? _scaleVal : -_scaleVal, _scaleVal, 1);
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
        {
            thunder.localScale = NikuEase.Lerp(Vector3.zero, endScale, _t, NikuEase.EASING.QuadOut);
        }, 0.1f));
    }

    /// <summary>
    /// Four flashes, each an alpha wave from 0 toward 1 over 0.15 s followed by 0.1 s, about 1 s in
    /// all. The overlay stays active until Exit destroys it.
    /// </summary>
    private IEnumerator EarthUnitContactWhiteFlash(EarthUnitContactInfo _spInfo)
    {
        _spInfo.whiteOutEffect.SetActive(true);
        for (int ii = 0; ii < 4; ii++)
        {
            yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
            {
                _spInfo.whiteOutEffect.script.alpha = NikuEase.LerpWave(0, 1, _t, NikuEase.EASINGWAVE.LinearWave);
            }, 0.15f));
            yield return this.WaitForFixedSeconds(0.1f);
        }
    }

    /// <summary>
    /// The start position is read only after one fixed update, so a position the caller set just
    /// before starting this coroutine is the one used. The bolt then moves linearly to _endPos.
    /// </summary>
    private IEnumerator EarthUnitContactMoveThunder(SpSkillEffect<GameObject> _thunderObj, Vector2 _endPos, float _moveTime)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        var startPos = (Vector2)_thunderObj.localPosition;
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
        {
            _thunderObj.localPosition = NikuEase.Lerp(startPos, _endPos, _t, NikuEase.EASING.Linear);
        }, _moveTime));
    }

    /// <summary>
    /// Runs two rounds. Round 0 throws bolts 0 and 2, and round 1 throws bolts 1 and 3, with a
    /// backswing before each throw.
    /// </summary>
    private IEnumerator EarthUnitContactThrowThunder(EarthUnitContactInfo _spInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        for (int ii = 0; ii < 2; ii++)
        {
            yield return StartCoroutine(EarthUnitContactBackswing(_spInfo, ii));
            yield return StartCoroutine(EarthUnitContactThrow(_spInfo, ii));
        }
    }

    /// <summary>
    /// The attacker rises 64 over 0.2 s while tilting to flowAngle, then drops 80 over 0.08 s,
    /// ending 16 below where it started. The first round uses the constants; the second uses 30 and
    /// -10.
    /// </summary>
    private IEnumerator EarthUnitContactBackswing(EarthUnitContactInfo _spInfo, int startId)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        float flowAngle = (startId == 0) ? KUMO_ROT_MOVERT2Z : 30f;
        var startPos = _spInfo.atkPos;
        var flowPos = startPos + Vector3.up * 64f;
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
        {
            _spInfo.atkStatus.setNowPos(NikuEase.Lerp(startPos, flowPos, _t, NikuEase.EASING.QuadOut));
            _spInfo.atkBall.SetOffsetRotZ(NikuEase.Lerp(0f, flowAngle, _t, NikuEase.EASING.Linear));
        }, 0.2f));
        float throwAngle = (startId == 0) ? PB_1ST_JUMP_HEIGHT : -10f;
        var throwPos = flowPos + Vector3.down * 80f;
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
        {
            _spInfo.atkStatus.setNowPos(NikuEase.Lerp(flowPos, throwPos, _t, NikuEase.EASING.Linear));
            _spInfo.atkBall.SetOffsetRotZ(NikuEase.Lerp(flowAngle, throwAngle, _t, NikuEase.EASING.Linear));
        }, 0.08f));
    }

    /// <summary>
    /// The four offsets are in the attacker's local frame and are scaled by chrScale. With chrScale
    /// 1, bolt 2 starts at atkPos plus (-34, -123) and falls 800 in 0.1 s.
    /// </summary>
    private IEnumerator EarthUnitContactThrow(EarthUnitContactInfo _spInfo, int startId)
    {
        Vector2[] thunderOffsetPos = new[]
        {
            new Vector2(-05f, -130f),
            new Vector2(+5f, -130f),
            new Vector2(-34f, -123f),
            new Vector2(+34f, -123f),
        };
        SoundManagerUI.Instance.PlaySE(SeId.SE_35);

        float scaleVal = 0.7f * RingCashManager.GetCharaSize(_spInfo.atkId);
        // Both bolts of one round share one x sign: positive in round 0 and negative in round 1.
        var scaleThunder = new Vector3(startId == 0 ? scaleVal : -scaleVal, scaleVal, 1);
        for (int ii = 0; ii < 2; ii++)
        {
            int id = startId + (ii * 2);
            // The bolt in the hand is hidden as its thrown copy appears, so each bolt is only ever
            // drawn once.
            _spInfo.thunderAtkEffect[id].SetActive(false);
            _spInfo.thunderThrowEffect[id].SetActive(true);
            _spInfo.thunderThrowEffect[id].localScale = scaleThunder;
            Vector2 startPos = (Vector2)_spInfo.atkPos + (thunderOffsetPos[id] * _spInfo.atkStatus.chrScale);
            var endPos = startPos + Vector2.down * 800f;
            _spInfo.thunderThrowEffect[id].localPosition = startPos;
            StartCoroutine(EarthUnitContactMoveThunder(_spInfo.thunderThrowEffect[id], endPos, 0.1f));
        }

        float throwAngle = (startId == 0) ? PB_1ST_JUMP_HEIGHT : -10f;
        var throwPos = _spInfo.atkPos;
        var popupPos = throwPos + Vector3.up * 16f;
        // Over 0.2 s the attacker pops 16 up from atkPos and its tilt returns from the throw angle
        // to 0.
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
        {
            _spInfo.atkStatus.setNowPos(NikuEase.Lerp(throwPos, popupPos, _t, NikuEase.EASING.QuadOut));
            _spInfo.atkBall.SetOffsetRotZ(NikuEase.Lerp(throwAngle, 0f, _t, NikuEase.EASING.Linear));
        }, 0.2f));
    }


    /// <summary>
    /// The attacker falls 800 in 0.2 s, the clouds fade out over 0.5 s and the background reverts.
    /// The cut-in plays before the receiver is drawn at priority 510 again.
    /// </summary>
    private IEnumerator EarthUnitContactBgOut(EarthUnitContactInfo _spInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        var startPos = _spInfo.atkPos;
        var endPos = startPos + Vector3.down * 800f;
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
        {
            _spInfo.atkStatus.setNowPos(NikuEase.Lerp(startPos, endPos, _t, NikuEase.EASING.Linear));
        }, 0.2f));
        yield return StartCoroutine(_spInfo.cloudEffect.script.CloudFadeOut(0.5f));
        _spInfo.bgChangeEffect.script.RevertBG();
        yield return StartCoroutine(StartToEndCutinCo());
        _spInfo.rcvBall.SetPriority(510);
    }
    private IEnumerator EarthUnitContactSpikeThunder(EarthUnitContactInfo _spInfo)
    {
        // The IEnumerator is yielded directly, which Unity runs as a nested coroutine before the
        // step goes on.
        yield return _spInfo.atkBall.SpwTransDownLight(2.0f, 0.25f, 0.25f, 0.75f, 100f, 30f, 0f, 0.25f, 0f, 0f);
        SoundManagerUI.Instance.PlaySE(SeId.SE_51);

        // Throw left all four hand bolts hidden; only bolts 2 and 3 come back for the spike.
        _spInfo.thunderAtkEffect[0].SetActive(false);
        _spInfo.thunderAtkEffect[1].SetActive(false);
        _spInfo.thunderAtkEffect[2].SetActive(true);
        _spInfo.thunderAtkEffect[3].SetActive(true);
        float scaleVal = 0.7f * RingCashManager.GetCharaSize(_spInfo.atkId);
        var scaleThunder = new Vector3(0 < 2.0f ? scaleVal : (0 - scaleVal), scaleVal, 1);
        _spInfo.thunderAtkEffect[2].localScale = scaleThunder;
        _spInfo.thunderAtkEffect[3].localScale = scaleThunder;

        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
        {
            int ii = 0;
            while (ii < 2)
            {
                // Bolt 2 gets 0.15 × t × 500 and bolt 3 the negative of that, so at t = 1 they
                // stand at +75 and -75.
                float iix = ((ii != 0) ? (0.5f - 0.65f) : (0.65f - 0.5f)) * _t * 500f;
                _spInfo.thunderAtkEffect[2 + ii].localPosition = new Vector3(iix, 0, 0);
                ii++;
            }
        }, 0.2f));
        // The targets lie half the receiver's size to each side and 0.75 of it below; rcvSize 100
        // gives offsets (-50, -75) and (+50, -75). Hit ids 1 and 2 select the same left and right
        // points in EarthUnitContactDamageBackup.
        var pos0 = (Vector2)_spInfo.rcvPos + new Vector2(-_spInfo.rcvSize * 0.5f, -_spInfo.rcvSize * 0.75f);
        var pos1 = (Vector2)_spInfo.rcvPos + new Vector2(+_spInfo.rcvSize * 0.5f, -_spInfo.rcvSize * 0.75f);
        StartCoroutine(EarthUnitContactAttackThunder(_spInfo, _spInfo.thunderAtkEffect[2], pos0, 1));
        StartCoroutine(EarthUnitContactAttackThunder(_spInfo, _spInfo.thunderAtkEffect[3], pos1, 2));

        // After 0.05 s, while the spike bolts are still moving, all four receiver bolts appear,
        // each owned by the receiver.
        yield return this.WaitForFixedSeconds(0.05f);

        for (int ii = 0; ii < 4; ii++)
        {
            int id = ii;
            ChrStatus colStatus = _spInfo.rcvStatus;
            _spInfo.thunderRcvEffect[id].SetActive(true);
            _spInfo.thunderRcvEffect[id].localScale = new Vector3(id < 2 ? scaleVal : -scaleVal, scaleVal, 1);

            StartCoroutine(EarthUnitContactReceiveThunder(_spInfo, scaleVal, id, colStatus));
        }
        // The flash and the center hit start immediately. This step then returns, so the two bolt
        // hits land about 0.2 s later, during the steps that follow.
        StartCoroutine(EarthUnitContactWhiteFlash(_spInfo));
        EarthUnitContactDamageBackup(_spInfo, 1);
    }

    /// <summary>
    /// Waits one fixed update, moves the bolt linearly to _endPos over 0.2 s, then plays the sound
    /// and applies a hit with count 2 at that bolt's point.
    /// </summary>
    private IEnumerator EarthUnitContactAttackThunder(EarthUnitContactInfo _spInfo, SpSkillEffect<GameObject> _thunderObj, Vector2 _endPos, int _hitID)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        var startPos = (Vector2)_thunderObj.localPosition;
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
        {
            _thunderObj.localPosition = NikuEase.Lerp(startPos, _endPos, _t, NikuEase.EASING.Linear);
        }, 0.2f));
        SoundManagerUI.Instance.PlaySE(SeId.SE_20);
        EarthUnitContactDamageBackup(_spInfo, 2, _hitID);
    }

    /// <summary>
    /// Hit id 0 strikes the receiver's center with a full-size hit effect. An odd id strikes
    /// below-left and an even nonzero id strikes below-right, both with a half-size effect. Only
    /// the first call of the skill sets the damage pose and the screen bound.
    /// </summary>
    private void EarthUnitContactDamageBackup(EarthUnitContactInfo _spInfo, int _count, int _hitID = 0)
    {
        Vector2 attackPos = _spInfo.rcvPos;
        float hitEffectDivide = 1.0f;
        if (_hitID != 0)
        {
            float diffX = _spInfo.rcvSize * 0.50f;
            float diffY = _spInfo.rcvSize * 0.75f;
            attackPos = attackPos + new Vector2((_hitID % 2 == 1) ? -diffX : diffX, -diffY);
            hitEffectDivide = 0.5f;
        }
        _SetSkillHitEffect(_spInfo.atkId, _spInfo.rcvId, attackPos, 0.25f, false, false, _spInfo.atkStatus, hitEffectDivide, hitEffectDivide, false);
        // _count is passed on unchanged: 1 for the center hit and 2 for each bolt hit.
        var dmg = (int)BKUP_SP_UpdateDmage(_spInfo.rcvId, _spInfo.atkId, (int)GetSkillDmage(_spInfo.rcvId), _count, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        SetHitDmagePos(_spInfo.rcvId, _spInfo.atkId, dmg, true, false, true);
        if (!_spInfo.FirstDamage)
        {
            _spInfo.FirstDamage = true;
            _spInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
            G_BoundEffect.SetBoundEx(50.0, 0.2f, false, 15);
        }
    }

}

/// <summary>
/// 当たり判定の持ち主を持つ部品(地球神激突の雷のプレハブに付く)
/// </summary>
public class ColObject : MonoBehaviour
{
    /// <summary>
    /// Owner of a bolt's hit check. EquipThunder sets it to the attacker on hand bolts, and
    /// EarthUnitContactReceiveThunder sets it to the given owner on receiver bolts.
    /// </summary>
    public ChrStatus ColStatus { get; set; }
}
