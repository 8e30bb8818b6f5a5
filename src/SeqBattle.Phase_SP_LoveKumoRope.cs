/*
 * Holds the closing steps of the LoveKumoRope special attack, all working on a shared
 * LoveKumoRopeInfo. In the enemy-down step the attacker hops forward twice and flips. The
 * heart-break effect plays only on a living receiver. Exit destroys the attack's effects, shows
 * the rope and spider-net effect again and restores the fighters.
 */
using Beltelio;
using System.Collections;
using UnityEngine;

public partial class SeqBattle : UIBase
{
    private IEnumerator LoveKumoRopeEnemyDown(LoveKumoRopeInfo _spInfo)
    {
        yield return new WaitForFixedUpdate();
        // Unless this was the boss's last hit, the receiver does a jump turn in place, and this
        // step waits for it to finish at the end.
        if (_spInfo.isBossLastHit == false)
        {
            _spInfo.rcvBall.SetCommonJumpTurn(_spInfo.rcvPos, _spInfo.rcvPos, 96f, 2.5f, 0f, 90f, 2);
        }
        Vector3 startPos = _spInfo.atkPos;
        Vector3 endPos = startPos + (Vector3.right * 32f);
        // The hop height scales with the two sizes; sizes 40+50 give 72, which rises to 122 during
        // the first hop.
        var heightRate = (_spInfo.atkSize + _spInfo.rcvSize) * 0.8f;
        Vector2 startOffsetPos = Vector2.up * heightRate;
        Vector2 endOffsetPos = Vector2.up * (heightRate + 50);
        // First hop: 32 to the right in 0.12 s while the tilt goes from 70 to 0 and the height
        // rises (QuadOut).
        yield return NORVIRIX.Fade.FloatFade((t) => {

            _spInfo.atkStatus.setNowPos(NikuEase.Lerp(startPos, endPos, t, NikuEase.EASING.Linear), true);
            _spInfo.atkBall.SetOffsetRotZ(NikuEase.Lerp(70, 0, t, NikuEase.EASING.Linear));
            _spInfo.atkBall.SetOffsetPos(NikuEase.Lerp(startOffsetPos, endOffsetPos, t, NikuEase.EASING.QuadOut));
        }, 0.12f);

        startPos = _spInfo.atkPos;
        endPos = startPos + (Vector3.right * 56.0f);
        startOffsetPos = Vector2.up * (heightRate + 50);
        // Second hop: 56 further over 0.24 s with one full backward spin, the height falling back
        // to 0 (QuadIn).
        yield return NORVIRIX.Fade.FloatFade((t) => {

            _spInfo.atkStatus.setNowPos(NikuEase.Lerp(startPos, endPos, t, NikuEase.EASING.Linear), true);
            _spInfo.atkBall.SetOffsetRotZ(NikuEase.Lerp(0, -360, t, NikuEase.EASING.Linear));
            _spInfo.atkBall.SetOffsetPos(NikuEase.Lerp(startOffsetPos, Vector2.zero, t, NikuEase.EASING.QuadIn));
        }, 0.24f);
        // Sets the rotation back to 0 so the -360 end value does not stay on the ball.
        _spInfo.atkBall.SetOffsetRotZ(0f);

        if (_spInfo.isBossLastHit == false)
        {
            yield return StartCoroutine(_spInfo.rcvBall.WaitForConfReady());
        }
    }

    private IEnumerator LoveKumoRopeHeartBreak(LoveKumoRopeInfo _spInfo)
    {
        yield return new WaitForFixedUpdate();
        // Positioned at the receiver, shown only for the length of its animation, then hidden.
        if (isChrAlive(_spInfo.rcvId))
        {
            _spInfo.HeartBreakEffect.localPosition = _spInfo.rcvPos;
            _spInfo.HeartBreakEffect.SetActive(true);
            yield return StartCoroutine(_spInfo.HeartBreakEffect.script.AnimationPlay());
            _spInfo.HeartBreakEffect.SetActive(false);
        }
    }

    /// <summary>
    /// Effects are destroyed first; the receiver's pose, rotation and effects are restored only if
    /// it is still alive.
    /// </summary>
    private void LoveKumoRopeExit(LoveKumoRopeInfo _spInfo)
    {
        LoveKumoRopeAssetDestroy(_spInfo);
        RingRope.Instance.SetOmnidirectionalRopeDisp(true);
        _dispSpiderNetSpChrEffect(true);
        LoveKumoRopeAllEffectsOnOff(true, _spInfo.atkId);
        _spInfo.atkBall.SetOffsetRotZ(0.0f);

        if (isChrAlive(_spInfo.rcvId))
        {
            _spInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
            _spInfo.rcvBall.SetOffsetRotZ(0.0f);
            LoveKumoRopeAllEffectsOnOff(true, _spInfo.rcvId);
        }
    }

    private void LoveKumoRopeAssetDestroy(LoveKumoRopeInfo _spInfo)
    {
        _spInfo.HeatTemptEffect.SafeDestroy();
        _spInfo.ropeEffect.SafeDestroy();
        _spInfo.FascinateEffect.SafeDestroy();
        _spInfo.BlackOutEffect.SafeDestroy();
        _spInfo.HitEffect.SafeDestroy();
        _spInfo.HeartBreakEffect.SafeDestroy();
    }
}
