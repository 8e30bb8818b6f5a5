/*
 * Plays two stages of a skill and its cleanup over one shared LoveSuicidaInfo. Suicida runs the
 * attacker to a point beside Suguru and plays hearts there. The attacker then leaps to a fixed x
 * of ±375, where an explosion, a screen bound, a crack and damage to every hit id happen.
 * FinishAnimation bounces the attacker and Suguru together and sends Suguru across the ring. Each
 * stage takes its side from the sign of Suguru's x.
 */
using System.Collections;
using UnityEngine;
using Beltelio;


public partial class SeqBattle : UIBase
{
    #region LoveSuicidaDamage

    private IEnumerator LoveSuicida_Suicida(LoveSuicidaInfo execInfo)
    {
        // +1 when Suguru is at x ≥ 0, so x = 0 counts as the right side, and -1 otherwise. It
        // mirrors angles, rotations and target x values.
        int directionMod = execInfo.Suguru.localPosition.x >= 0 ? 1 : -1;
        var runDuration = 0.4f;
        execInfo.atkBall.BackFireReStart();
        Vector2 atkStartPos = execInfo.atkStatus.nowpos2;
        // The jump point lies one attack size away from Suguru, along up rotated by 45° ×
        // directionMod.
        Vector2 atkJumpPos = (Vector2)execInfo.Suguru.localPosition + Vector2.up.GetRotated(45f * directionMod) * execInfo.atkSize;
        var runDirection = (atkJumpPos - atkStartPos).GetAngleZ() + 90f;

        execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.ATACK);
        execInfo.atkBall.SetOffsetRotZ(runDirection);

        bool hasJumped = false;

        // This 0.4 s run is not awaited. From t = 0.5, (t - 0.5) × 2 maps the second half onto a
        // full hop peaking at 200. hasJumped makes the pose switch happen only once. The rotation
        // uses the raw t, so it is -180 × directionMod when the hop begins and -360 × directionMod
        // at the end.
        StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
        {
            Vector2 curPos = NikuEase.Lerp(atkStartPos, atkJumpPos, _t, NikuEase.EASING.QuadInOut);
            execInfo.atkStatus.setNowPos(curPos);
            if (_t >= 0.5f)
            {
                if (!hasJumped)
                {
                    execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
                    execInfo.atkBall.ChgChrIdleOFF();
                    hasJumped = true;
                }

                var jumpHeight = NikuEase.LerpWave(0f, 200f, (_t - 0.5f) * 2f, NikuEase.EASINGWAVE.QuadOutInWave);
                execInfo.atkBall.SetOffsetPos(Vector2.up * jumpHeight);
                var rotZ = NikuEase.Lerp(0f, -360f, _t, NikuEase.EASING.Linear) * directionMod;
                execInfo.atkBall.SetOffsetRotZ(rotZ);
            }

        }, runDuration));

        // After 0.3 s the zoom takes the remaining 0.1 s, so it finishes as the run does.
        yield return this.WaitForFixedSeconds(runDuration * 0.75f);

        yield return RingCamera.Instance.zoomInFreeCoroutine(execInfo.Suguru.localPosition.x, execInfo.Suguru.localPosition.y, runDuration * 0.25f, true, 1.2f);
        execInfo.Suguru.script.SetFace(false);
        SoundManagerUI.Instance.PlaySE(SeId.SE_141);
        execInfo.Suguru.script.PlayHeartParticle();

        yield return this.WaitForFixedSeconds(0.25f);

        SoundManagerUI.Instance.PlaySE(SeId.SE_141);

        yield return this.WaitForFixedSeconds(0.4f);

        // The landing x is fixed at 375 on Suguru's side, at Suguru's y. The camera aims at the
        // midpoint of the arc raised by PHANTOM_JUMP_MOVE.
        Vector2 SuicidaPos = new Vector2(375f * directionMod, execInfo.Suguru.localPosition.y);
        Vector2 MidPos = (SuicidaPos + atkJumpPos) / 2f;
        var jumpPeak = PHANTOM_JUMP_MOVE;
        Vector2 ZoomMidPos = MidPos + Vector2.up * jumpPeak;

        RingCamera.ZoomInFree(ZoomMidPos.x, ZoomMidPos.y, 0.25f);

        StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
        {
            Vector2 curPos = NikuEase.Lerp(atkJumpPos, SuicidaPos, _t, NikuEase.EASING.Linear);
            execInfo.atkStatus.setNowPos(curPos);
            var jumpHeight = NikuEase.LerpWave(0f, jumpPeak, _t, NikuEase.EASINGWAVE.QuadOutInWave);
            execInfo.atkBall.SetOffsetPos(Vector2.up * jumpHeight);
            var rotZ = NikuEase.Lerp(0f, -450f, _t, NikuEase.EASING.QuadOut) * directionMod;
            execInfo.atkBall.SetOffsetRotZ(rotZ);

        }, runDuration * 1.5f));

        // The arc lasts 0.6 s and is not awaited. The hearts stop halfway, and the 0.25 s zoom to
        // the landing spot runs during the rest of the arc.
        yield return this.WaitForFixedSeconds(runDuration * 0.75f);

        execInfo.Suguru.script.StopHeartParticle();

        yield return RingCamera.Instance.zoomInFreeCoroutine(SuicidaPos.x, SuicidaPos.y, 0.25f);

        execInfo.HeartExplosion.localPosition = SuicidaPos;
        execInfo.HeartExplosion.SetActive(true);

        SoundManagerUI.Instance.PlaySE(SeId.SE_28);
        G_BoundEffect.SetBoundEx(120.0, 0.5f, false, 15);

        GimicManager.Instance.SetGimicPrefab(SuicidaPos.x, SuicidaPos.y, GimicManager.GIMIC_OBJ_ID.CRACK, 5f, 1f, 1f, null);

        // Damage is applied to every hit id with count 9 and a weakness check for that id against
        // the attacker.
        execInfo.skillHitIdList.ForEach((hitId) =>
        {
            var hitDmg = (int)BKUP_SP_UpdateDmage(hitId, execInfo.atkId, GetSkillDamageWeakCheck(hitId, ChkHitWeak(hitId, execInfo.atkId)), 9, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
            SetHitDmagePos(hitId, execInfo.atkId, hitDmg, false, false, true);
        });

        yield return this.WaitForFixedSeconds(1f);

        execInfo.atkBall.SetCommonJumpTurnTo(SuicidaPos, 150f, 2.5f, 0f, 1);

        yield return execInfo.atkBall.WaitForConfReady();
    }

    private IEnumerator LoveSuicida_FinishAnimation(LoveSuicidaInfo execInfo)
    {
        int directionMod = execInfo.Suguru.localPosition.x >= 0 ? 1 : -1;
        Vector2 atkStartPos = execInfo.atkPos;
        // The landing point is two attack sizes beside Suguru, on Suguru's side, and the jump
        // carries a 359 × directionMod turn.
        Vector2 atkEndPos = (Vector2)execInfo.Suguru.localPosition + Vector2.right * (execInfo.atkSize * 2f) * directionMod;


        execInfo.atkBall.DispBackFire(false);
        execInfo.atkBall.SetCommonJumpTurnTo(atkEndPos, 200f, 2.5f, 359f * directionMod, 1);

        yield return RingCamera.Instance.zoomInFreeCoroutine(execInfo.Suguru.localPosition.x, execInfo.Suguru.localPosition.y, 0.25f, true, 1f);

        yield return execInfo.atkBall.WaitForConfReady();

        yield return this.WaitForFixedSeconds(0.3f);

        // Three bounces, each a 0.4 s wave up to sizeH followed by 0.1 s. The same offset goes to
        // both bodies, so they move as one.
        for (int i = 0; i < 3; i++)
        {
            SoundManagerUI.Instance.PlaySE(SeId.SE_141);
            yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
            {
                Vector2 tempOffsetPos = 1 * NikuEase.LerpWave(0, execInfo.atkStatus.sizeH, _t, NikuEase.EASINGWAVE.QuadOutInWave) * Vector2.up;
                execInfo.atkBall.SetOffsetPos(tempOffsetPos);
                execInfo.Suguru.script.SetOffsetPos(tempOffsetPos);
            }, 0.4f));

            yield return this.WaitForFixedSeconds(0.1f);
        }

        Vector2 SuguruStartPos = execInfo.Suguru.localPosition;
        // Suguru ends at x = -600 × directionMod, across the center; from x = 200 it travels to
        // -600 while hopping up to 100.
        Vector2 SuguruEndPos = new Vector2(-600 * directionMod, SuguruStartPos.y);

        execInfo.Suguru.script.SetFace(true);

        // The IEnumerator is yielded directly, which Unity runs as a nested coroutine, so the
        // stage ends when Suguru arrives.
        yield return NORVIRIX.Fade.FloatFade(_t =>
        {
            execInfo.Suguru.localPosition = NikuEase.Lerp(SuguruStartPos, SuguruEndPos, _t, NikuEase.EASING.Linear);
            var jumpHeight = NikuEase.LerpWave(0f, 100f, _t, NikuEase.EASINGWAVE.QuadOutInWave);
            execInfo.Suguru.script.SetOffsetPos(Vector2.up * jumpHeight);
        }, 0.4f);

    }
    private void LoveSuicida_CleanUp(LoveSuicidaInfo execInfo)
    {
        execInfo.CleanUp();
        execInfo.atkStatus.ToggleAllEffects(true);
        // Only hit ids whose status reports isEnemyAlive get their effects shown and their offset
        // and rotation cleared.
        execInfo.skillHitIdList.ForEach((chkId) =>
        {
            var ChkRcvStatus = G_Ring.ChrList[chkId];
            if (ChkRcvStatus.isEnemyAlive)
            {
                ChkRcvStatus.ToggleAllEffects(true);
                ChkRcvStatus.chrBall.ClrOffsetPos();
                ChkRcvStatus.chrBall.ClearOffsetRotZ();
            }
        });
    }
    #endregion
}
