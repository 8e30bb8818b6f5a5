/*
 * Coroutines that animate an earth unit contact skill, all driven by one EarthUnitContactInfo that
 * carries the attacker and receiver positions, balls, statuses and effect objects.
 * EarthUnitContactFallAttack drops the attacker beside the receiver, then hands off to
 * EarthUnitContactDamageBackup. EarthUnitContactPowerDrain runs three stages in a fixed order and
 * then zooms the camera out: drain, attacker power-up, receiver knock-down. Each stage reads
 * effects that earlier stages switched on or off, so the stages must run in that order.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using NORVIRIX;

public partial class SeqBattle : UIBase
{
    #region Task_2207 Universal EarthUnit Contact Skill
    IEnumerator EarthUnitContactFallAttack(EarthUnitContactInfo _spInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        Vector2 FallOffset = Vector2.up * 1000f;

        float hitOffsetX = _spInfo.atkSize * 1.0f;
        // The sideways offset is atkSize, and the upward offset is atkSize divided by the
        // receiver's chrScale; for example, atkSize 40 and chrScale 2 give x ±40 and y 20.
        float hitOffsetY = _spInfo.atkSize / _spInfo.rcvStatus.chrScale;

        // When IsLeftStand is true the attacker lands on the +x side of rcvPos, otherwise on the
        // -x side.
        Vector3 fallPos = _spInfo.rcvPos + new Vector3(_spInfo.IsLeftStand ? hitOffsetX : -hitOffsetX, hitOffsetY, 0);

        // The status position and the ball position both get fallPos, so the landing spot is final
        // from the start. Only the 1000-unit visual offset moves during the fall.
        _spInfo.atkStatus.setNowPos(fallPos);

        _spInfo.atkBall.SetPos(fallPos);
        _spInfo.atkBall.SetOffsetPos(FallOffset);
        // The tilt of 20 or -20 follows the same side as the x offset. EarthUnitContactPowerUp
        // later eases it back to 0.
        _spInfo.atkBall.SetOffsetRotZ(_spInfo.IsLeftStand ? 20f : -20f);

        _spInfo.earthUnitEffect.SetActive(true);

        // This coroutine is started without waiting, so the 0.2 s shadow scale-out runs alongside
        // the 0.2 s fall below.
        StartCoroutine(_spInfo.atkBall.ShadowScaleOut(0.2f));

        yield return StartCoroutine(Fade.FloatFade((_t) =>
        {
            // The offset goes from 1000 up to zero over 0.2 s, so the attacker reaches its real
            // position exactly when the fade ends.
            _spInfo.atkBall.SetOffsetPos(NikuEase.Lerp(FallOffset, Vector2.zero, _t));
        }, 0.2f));

        G_BoundEffect.SetBoundEx(70f, 0.5f, false);
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_28, 1.0f);

        // The bounce and sound fire after the landing, and EarthUnitContactDamageBackup is then
        // called with 15.
        EarthUnitContactDamageBackup(_spInfo, 15);
    }
    #endregion

    #region Task_2207 Universal EarthUnit Contact Skill
    IEnumerator EarthUnitContactPowerDrain(EarthUnitContactInfo _spInfo)
    {
        // Each stage is awaited, so the next one starts only after the previous stage's own
        // trailing wait has finished.
        yield return StartCoroutine(EarthUnitContactDrainEffect(_spInfo));
        yield return StartCoroutine(EarthUnitContactPowerUp(_spInfo));
        yield return StartCoroutine(EarthUnitContactDownEnemy(_spInfo));
        yield return StartCoroutine(RingCamera.Instance.zoomOutCoroutine(0.25f));
    }

    IEnumerator EarthUnitContactDrainEffect(EarthUnitContactInfo _spInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        _StartSkillOnomatopoeia(_spInfo.rcvId, 40f, 60f);

        _spInfo.earthUnitEffect.script.StartEarthFlath();
        _spInfo.rcvBall.SetCharaVibe(0.5f);

        _spInfo.bodyEffect.SetActive(true);

        _spInfo.bodyEffect.script.Initialize(_spInfo.rcvStatus);

        // Initialize has to finish before the fill is reset.
        yield return new WaitForEndOfFrame();  // Wait For Valid Sprite Render Scale.

        _spInfo.bodyEffect.script.SetFill(0f);
        _spInfo.bodyEffect.script.ChangeColor(Color.red);
        // Both depths are raised by 3 on top of whatever Initialize set, after the frame wait.
        _spInfo.bodyEffect.script.BodyDepth += 3;
        _spInfo.bodyEffect.script.HeadDepth += 3;

        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_188, 1.0f);        
        // The fill goes from 0 to 1 over 1.5 s. The vibration and earth flash keep running until
        // 0.2 s after the fill completes.
        yield return StartCoroutine(Fade.FloatFade((_t) =>
        {
            float lerpFactor = NikuEase.Lerp(0f, 1f, _t);
            _spInfo.bodyEffect.script.SetFill(lerpFactor);
        }, 1.5f));
        
        yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.2f);
        _spInfo.rcvBall.ClrCharaVibe();
        _spInfo.earthUnitEffect.script.StopEarthFlath();
    }

    IEnumerator EarthUnitContactPowerUp(EarthUnitContactInfo _spInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        _spInfo.earthUnitEffect.SetActive(false);

        Vector3 JumpHeight = Vector2.up * 150f;
        float startAngle = _spInfo.IsLeftStand ? 20f : -20f;
        // Worked example: atkSize 40 and rcvSize 30 put the landing point 140 units past rcvPos,
        // to the right when IsLeftStand is true.
        float landOffsetLen = (_spInfo.atkSize + _spInfo.rcvSize) * 2f;

        Vector3 startPos = _spInfo.atkPos;
        Vector3 endPos = _spInfo.rcvPos + (_spInfo.IsLeftStand ? Vector3.right : Vector3.left) * landOffsetLen;

        yield return StartCoroutine(Fade.FloatFade((_t) =>
        {
            // Over 0.2 s the attacker moves from atkPos to endPos. Its offset follows a
            // QuadOutInWave with 150 as the wave's value, and its tilt eases from ±20 to 0.
            _spInfo.atkStatus.setNowPos(NikuEase.Lerp(startPos, endPos, _t));
            _spInfo.atkBall.SetOffsetPos(NikuEase.LerpWave(Vector2.zero, JumpHeight, _t, 
                NikuEase.EASINGWAVE.QuadOutInWave));
            _spInfo.atkBall.SetOffsetRotZ(NikuEase.Lerp(startAngle, 0f, _t));
        }, 0.2f));

        // This restores the shadow that ShadowScaleOut shrank in the fall attack.
        _spInfo.atkBall.ClearShadowScale();
        _spInfo.atkBall.DispShadow(true);

        _DispSpChrEffectJump(true, new int[]{ _spInfo.atkId, _spInfo.rcvId });

        // The effect change applies only to the attacker status, and SetStatusChange is keyed by
        // atkId.
        _spInfo.EffectChange(true, new ChrStatus[]{ _spInfo.atkStatus });
        SetStatusChange(_spInfo, _spInfo.atkId);

        _spInfo.powerUpEffect.SetActive(true);
        yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 1.5f);
    }

    IEnumerator EarthUnitContactDownEnemy(EarthUnitContactInfo _spInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        _spInfo.bodyEffect.SetActive(false);
        // The red body fill and every receiver thunder effect are hidden before damage is applied.
        _spInfo.thunderRcvEffect.ForEach((SpSkillEffect<GameObject> thunder) => thunder.SetActive(false));

        ACTUAL_SP_UpdateDamageWithAddStatus(_spInfo.rcvId , _spInfo.atkId , 0, 0, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        SetHitDmagePos( _spInfo.rcvId, _spInfo.atkId , 0, false, false, true );

        // If the receiver died, the coroutine stops before the 0.1 s rotation and the 1 s wait.
        // The caller then goes straight to the camera zoom-out.
        if (!isChrAlive(_spInfo.rcvId))
        {
            yield break;
        }

        // The receiver rotates to KMO_TURN_ROT when IsLeftStand is true, otherwise to 90 degrees.
        float downAngle = _spInfo.IsLeftStand ? KMO_TURN_ROT : 90f;
        yield return StartCoroutine(Fade.FloatFade((_t) =>
        {
            _spInfo.rcvBall.SetOffsetRotZ(NikuEase.Lerp(0, downAngle, _t));
        }, 0.1f));

        yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 1.0f);
    }
    #endregion
}
