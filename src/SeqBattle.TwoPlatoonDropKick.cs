/*
 * Holds two drop-kick helpers. One is a coroutine that knocks a character sideways while spinning
 * it. The other resets rotation, gauges and jump effects after the sequence.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Niku.Models.Data;
using static NIKU_ENUMS;

public partial class SeqBattle {

	IEnumerator TwoPlatoonDropKick_PowerfulKnockback(ChrStatus targetStatus, float horizontalOffset, float duration) {
        ChrBall targetBall = targetStatus.chrBall;
        Vector3 startPos = targetStatus.nowpos;
        Vector3 endPos = startPos + Vector3.right * horizontalOffset;
        // The spin runs against the push: a rightward or zero offset turns to -810 degrees (two
        // and a quarter turns), a leftward one to +810. Position eases QuadOut while rotation
        // eases QuadInOut.
        float endAngle = horizontalOffset >= 0.0f ? -810.0f : 810.0f;
        yield return base.StartCoroutine(NORVIRIX.Fade.FloatFade((_t) => {
            Vector3 nowPos = NORVIRIX.Fade.Lerp(startPos, endPos, _t, NORVIRIX.Easing.QuadOut);
            targetStatus.setNowPos(nowPos);
            float nowRotZ = NORVIRIX.Fade.Lerp(0.0f, endAngle, _t, NORVIRIX.Easing.QuadInOut);
            targetBall.SetOffsetRotZ(nowRotZ);
        }, duration));
	}

	void TwoPlatoonDropKick_Cleanup(TwoPlatoonDropKickInfo execInfo) {
        RingCamera.ZoomOUT (0.25f);
        execInfo.atkMainBall.SetOffsetRotZ(0.0f);
        if(ChkMyClientEnemy(execInfo.atkMainId))
            execInfo.atkMainLife.SetGuageDispON();
        execInfo.atkSubBall.SetOffsetRotZ(0.0f);
        if(ChkMyClientEnemy(execInfo.atkSubId))
            execInfo.atkSubLife.SetGuageDispON();
        _DispSpChrEffectJump(true, G_SklUseID, G_TagRunID);

        // The receiver is restored only if isEnemyAlive. Otherwise its rotation, pose and gauge
        // stay as the sequence left them.
        ChrStatus rcvMainStatus = execInfo.rcvMainStatus;
        if(rcvMainStatus.isEnemyAlive) {
            ChrBall rcvMainBall = rcvMainStatus.chrBall;
            rcvMainBall.SetOffsetRotZ(0.0f);
            SetCharaPat(rcvMainStatus.chrid, DISPPAT.WAIT);
            if(ChkMyClientEnemy(rcvMainBall.G_ObjIndex))
                rcvMainStatus.chrLife.SetGuageDispON();
            _DispSpChrEffectJump(true, G_SklHitID);
            rcvMainBall.ChgChrIdleON();
        }
	}

}
