/*
 * Animates a throw in three steps that share a SanzuRiverSinkInfo. _SanzuRiverSink_Grapple shakes
 * both characters together, applies the hit and damage, and leaves the target tilted.
 * _SanzuRiverSink_Resolve flings the target away, starting from that tilt. _SanzuRiverSink_Cleanup
 * restores the camera, sorting and effects. Angles and horizontal distances are multiplied by
 * directionModifier so the same code mirrors for either side.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class SeqBattle : UIBase
{
    IEnumerator _SanzuRiverSink_Grapple(SanzuRiverSinkInfo execInfo)
    {
        execInfo.rcvBall.ChgChrIdleOFF();
        execInfo.rcvLife.SetGuageDispOFF();

        var atkBall     = execInfo.atkBall;
        var atkStatus   = execInfo.atkStatus;
        var atkSize     = atkStatus.sizeH;

        var rcvBall     = execInfo.rcvBall;
        var rcvStatus   = execInfo.rcvStatus;
        var rcvSize     = rcvStatus.sizeH;

        var atkStartPos = atkStatus.nowpos;
        var rcvStartPos = rcvStatus.nowpos;

        // 嫌がるしぐさ
        rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
        // The attacker leans to the SD_HIT_PHOTOSIZE angle over 0.2 s. The next fade brings it
        // back to 0 while the target bends its head back to -25.
        yield return NORVIRIX.Fade.FloatFade((_t) =>
        {
            var rollAngle = NORVIRIX.Fade.Lerp(0f, (float)SD_HIT_PHOTOSIZE, _t, NORVIRIX.Easing.QuadIn) * execInfo.directionModifier;
            execInfo.atkBall.SetOffsetRotZ(rollAngle);
        }, 0.2f);

        // 上体をそらせる
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            var headAngle = NORVIRIX.Fade.Lerp(0f, -25f, _t, NORVIRIX.Easing.QuadOut) * execInfo.directionModifier;
            rcvBall.SetHeadOnlyAngle(headAngle);
            var rollAngle = NORVIRIX.Fade.Lerp((float)SD_HIT_PHOTOSIZE, 0f, _t, NORVIRIX.Easing.QuadOut) * execInfo.directionModifier;
            execInfo.atkBall.SetOffsetRotZ(rollAngle);
        }, 0.2f));

        // 左右に少し移動
        var leftPos     = Vector3.right * -3;
        var rightPos    = Vector3.right * +3;
        // The same offset, between -3 and +3, is added to both start positions, so attacker and
        // target shake side to side as one.
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            var ofsPos      = NikuEase.LerpWave(leftPos, rightPos, _t, NikuEase.EASING.QuadInOut, NikuEase.EASING.QuadInOut, 5f, 0.25f);
            rcvStatus.setNowPos(rcvStartPos + ofsPos);
            var headAngle   = NORVIRIX.Fade.Lerp(-25f, KUMO_ROT_MOVERT2Z, _t, NORVIRIX.Easing.QuadOut) * execInfo.directionModifier;
            rcvBall.SetHeadOnlyAngle(headAngle);
            atkStatus.setNowPos(atkStartPos + ofsPos);
        }, 1.5f));

        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_30, 1f);
        // The sound text is offset vertically by the target's height plus 70.
        _StartSkillOnomatopoeia(G_SklHitID, 0f, -1f * (rcvSize + 70f), true);
        G_BoundEffect.SetBoundEx(100d, 0.1f, true, 10);
        _SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, execInfo.rcvStatus.nowpos2, 0.5f, false, execInfo.isWeakHit, G_Ring.ChrList[execInfo.atkId]);
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_29, 1f);

        // 投げ飛ばす
        execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
        // Damage is applied before the tilt animation, and the returned total is shown at once.
        int totalDamage = (int)BKUP_SP_UpdateDmage(G_SklHitID, G_SklUseID
                                                  , execInfo.skillDamage
                                                  , 11, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        SetHitDmagePos(execInfo.rcvId, execInfo.atkId, totalDamage);
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            // The tilt ends at +15 times directionModifier, which is the angle Resolve starts
            // from.
            var t = NikuEase.Lerp(+45f, +15f, _t, NikuEase.EASING.ElasticOut) * execInfo.directionModifier;
            rcvBall.SetOffsetRotZ(t);

            // The ball swings on a circle of radius rcvSize whose centre lies rcvSize below the
            // offset origin. At t = 0 the two terms cancel and the offset is zero.
            var offsetPos   = Vector2.down * execInfo.rcvSize + Vector2.up.GetRotated(t) * execInfo.rcvSize;
            rcvBall.SetOffsetPos(offsetPos);
            var headAngle   = KUMO_ROT_MOVERT2Z * execInfo.directionModifier + -t * 0.3f;
            rcvBall.SetHeadOnlyAngle(headAngle);
        }, 0.4f));
    }

    IEnumerator _SanzuRiverSink_Resolve(SanzuRiverSinkInfo execInfo)
    {
        var rcvStartPos = (Vector2)execInfo.rcvStatus.nowpos;
        // The target travels 100 units horizontally over 0.5 s, to the left when directionModifier
        // is 1.
        var rcvEndPos   = rcvStartPos + Vector2.left * 100f * execInfo.directionModifier;

        // 影を薄くする
        StartCoroutine(execInfo.rcvBall.ShadowScaleIn(0.5f, 0f, 0f, 0f, NORVIRIX.Easing.QuadIn));

        // 投げ飛ばされる
        yield return NORVIRIX.Fade.FloatFade((_t) =>
        {
            var basePos     = (Vector2)NikuEase.Lerp((Vector3)rcvStartPos, (Vector3)rcvEndPos, _t, NikuEase.EASING.Linear);
            execInfo.rcvStatus.setNowPos(basePos);
            var t           = NikuEase.LerpWave(0f, 300f, _t, NikuEase.EASINGWAVE.QuadOutInWave, 1.0f, 0f);
            var ofsPos      = Vector2.up * t;
            execInfo.rcvBall.SetOffsetPos(ofsPos);

            var startAngle  = (+15f) * execInfo.directionModifier;
            var endAngle    = (-270f) * execInfo.directionModifier;
            // The rotation continues from Grapple's +15 to -270, mirrored by directionModifier.
            var t2      = NikuEase.Lerp(startAngle, endAngle, _t, NikuEase.EASING.QuadOut);
            execInfo.rcvBall.SetOffsetRotZ(t2);
            var headAngle   = NikuEase.Lerp(FA_SHOT_OFSX, 0f, _t, NikuEase.EASING.Linear) * execInfo.directionModifier;
            execInfo.rcvBall.SetHeadOnlyAngle(headAngle);
        }, 0.5f);
    }

    void _SanzuRiverSink_Cleanup(SanzuRiverSinkInfo execInfo)
    {
        RingCamera.ZoomOUT();
        SortFlag = true;

        execInfo.atkStatus.ToggleAllEffects(true);    // Chr のON

        // A defeated target keeps its final rotation, and its effects stay off.
        if (execInfo.rcvStatus.isEnemyAlive == true)
        {
            execInfo.rcvBall.SetOffsetRotZ(0f);
            execInfo.rcvStatus.ToggleAllEffects(true);    // Chr のON
        }

        execInfo.ClearEffects();
    }
}
