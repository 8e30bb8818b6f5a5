/*
 * Animates the slam and release stages of a skill in which the attacker brings its targets down
 * onto Meatkun at the ring centre. The driver routine drops Meatkun, places the attacker and every
 * target at the centre, then drops them from above until Meatkun squashes, and damages each
 * target. The release routine throws the targets left while the attacker hops onto Meatkun, plays
 * a mask-open and shake sequence, and returns Meatkun before hiding it. The cleanup routine
 * destroys the effects and turns character effects back on. All three share one
 * MechaKinnikuDriverInfo whose targets and relativePosToMainTarget lists are indexed together.
 */
using System.Collections;
using System.Collections.Generic;
using NORVIRIX;
using Niku;
using UnityEngine;

// セクション 必殺技（メカキン肉ドライバー）
public partial class SeqBattle
{
    /// <summary>
    /// マシーン肉を運ぶ、メインのドライバー関数
    /// </summary>
    /// <param name="execInfo">実行対象</param>
    /// <returns></returns>
    private IEnumerator _MechaKinnikuDriver_KinnikuDriver(MechaKinnikuDriverInfo execInfo)
    {
        // 1 | ガントレットを外す
        execInfo.Body.script.SwapBodySprite(MechaKinnikuman.BodyType.Gauntletless);

        // 一度カメラ引き
        RingCamera.ZoomOUT(0.3f);

        // 2 | お肉さん落下。
        var meatStartPos = (Vector2)execInfo.Meatkun.localPosition;
        // Meatkun lands below ring centre by the larger of atkSize and twice rcvSize, plus half
        // its scaled height. For example, atkSize 40, rcvSize 30, height 100 and scale 0.5 give 60
        // + 25 = 85 units down.
        var meatEndPos = NIKU.RING_CENTER_POS2
            + Vector2.down
            * (Mathf.Max(execInfo.atkSize, 2f * execInfo.rcvSize)
                + execInfo.Meatkun.script.height * (execInfo.MeatKunScale) / 2f
            );

        yield return Fade.FloatFade(
            t =>
            {
                Vector3 p = NikuEase.Lerp((Vector3)meatStartPos, (Vector3)meatEndPos, t, NikuEase.EASING.SinOut);
                execInfo.Meatkun.localPosition = p;
            }
        , 0.8f);

        // The attacker's logical position snaps to the centre; the visible fall is done with
        // offsets below.
        execInfo.atkStatus.setNowPos(NIKU.RING_CENTER_POS2);

        execInfo.Body.script.SmokeOn();

        // 3 | 技が当たる。
        var mainRcvPos = NIKU.RING_CENTER_POS2 + Vector2.down
            * execInfo.rcvSize;

        for (int i = 0; i < execInfo.targets.Count; i++)
        {
            var rcv = execInfo.targets[i];
            // Each target keeps its stored offset from the main target, which sits rcvSize below
            // the centre, and is drawn rotated 180 degrees.
            var curRcvPos = mainRcvPos + execInfo.relativePosToMainTarget[i];

            rcv.setNowPos(curRcvPos);
            rcv.chrBall.SetPos(curRcvPos);
            rcv.chrBall.SetOffsetRotZ(180f);
        }

        StartCoroutine(execInfo.atkBall.ShadowScaleIn(0.4f, 0f, 0f, 0f, Easing.QuadOut));

        yield return Fade.FloatFade(
        _t =>
        {
            // The attacker and targets fall together from 1000 units above their positions, with
            // QuadIn easing.
            float dy = NikuEase.Lerp(1000f, 0f, _t, NikuEase.EASING.QuadIn);
            execInfo.atkBall.SetOffsetPos(Vector2.up * dy);

            for (int i = 0; i < execInfo.targets.Count; i++)
            {
                var rcv = execInfo.targets[i];
                rcv.chrBall.SetOffsetPos(Vector2.up * dy);
            };

            // In the last quarter, progress is remapped to 0..1 by multiplying by 4 to squash
            // Meatkun's height. Shifting it down by half the lost height keeps its bottom edge
            // still; with height 100, scale 1 and scaleY 0.7 it moves down 15.
            if (_t >= 0.75f)
            {
                // 肉を潰す。
                float meatscaleX = 1f;
                float meatscaleY = NikuEase.LerpWave(1f, 0.7f, (_t - 0.75f) * (1f / 0.25f), NikuEase.EASING.QuadOut, NikuEase.EASING.SinIn, 1f, 0f);
                execInfo.Meatkun.localScale = new Vector2(meatscaleX, meatscaleY) * execInfo.MeatKunScale;
                execInfo.Meatkun.localPosition = meatEndPos + Vector2.down * (execInfo.Meatkun.script.height / 2f * (1f - meatscaleY)) * execInfo.MeatKunScale;
            }
        }
        , 0.4f);

        Vector2 atkStartPos = NIKU.RING_CENTER_POS2;
        Vector2 atkEndPos = (atkStartPos + Vector2.right * (execInfo.atkSize * 2));

        execInfo.Body.script.SmokeOff();
        G_BoundEffect.SetBoundEx(120.0, 0.1f, false, 15, false);
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_28, 1f);

        _StartSkillOnomatopoeia(execInfo.rcvId, 0f, 0f, false, 1f, 1f);
        // Hit stop, the sound and the onomatopoeia fire once. Then each target gets a hit effect,
        // damage marked as the LAST hit count type, a damage number and the damage pose.
        HitStop.Instance.SetHitStop(execInfo.atkId, NIKU_ENUMS.HITTYPE.SKILL, true);
        execInfo.targets.ForEach(rcv =>
        {
            _SetSkillHitEffect(
                execInfo.atkId, rcv.chrid, rcv.nowpos2, 0.5f, false, false, execInfo.atkStatus);

            int dmage = (int)BKUP_SP_UpdateDmage(
                rcv.chrid, execInfo.atkId, (int)GetSkillDmage(rcv.chrid), 5, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);

            SetHitDmagePos(rcv.chrid, execInfo.atkId, dmage, false, false, true);
            rcv.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
        });
    }

    /// <summary>
    /// 相手を放し、肉くんを元の位置に戻す
    /// </summary>
    /// <param name="execInfo"></param>
    /// <returns></returns>
    private IEnumerator _MechaKinnikuDriver_LetGo(MechaKinnikuDriverInfo execInfo)
    {
        execInfo.Body.script.SwapBodySprite(MechaKinnikuman.BodyType.Maskless);
        execInfo.Body.script.ShowMask(true);

        Vector2 atkStartPos = execInfo.atkStatus.nowpos2;
        Vector2 rcvStartPos = execInfo.rcvStatus.nowpos2;

        // The attacker ends just right of Meatkun, at its position plus atkSize plus half its
        // scaled width. The main receiver ends 200 units left of where it started.
        Vector2 atkEndPos = execInfo.Meatkun.localPosition + (Vector3.right * (execInfo.atkSize + execInfo.Meatkun.script.width * (execInfo.MeatKunScale) / 2f));
        Vector2 rcvEndPos = rcvStartPos + Vector2.left * 200;

        execInfo.targets.ForEach(rcv =>
        {
            rcv.chrBall.SetShadowON();
            StartCoroutine(rcv.chrBall.ShadowScaleIn(0.5f, 0f, 0f, 0f, Easing.QuadOut));
        });
        yield return Fade.FloatFade(
        _t =>
        {
            Vector2 atkp = NikuEase.Lerp((Vector3)atkStartPos, (Vector3)atkEndPos, _t, NikuEase.EASING.Linear);
            execInfo.atkStatus.setNowPos(atkp);

            // The attacker hops in a 200-unit wave while sliding, and the targets share that
            // height. They spin to -450 degrees, with even indexes 1.4 times as far, and spread as
            // their offsets scale from 1 to 4 times, so an offset of 10 ends at 40.
            float dy = NikuEase.LerpWave(0f, 200f, _t, NikuEase.EASING.QuadOut, NikuEase.EASING.BounceOut, 1f, 0f);
            execInfo.atkBall.SetOffsetPos(Vector2.up * dy);

            float rot = NikuEase.Lerp(0f, -450f, _t, NikuEase.EASING.Linear);
            Vector2 rcvp = NikuEase.Lerp((Vector3)rcvStartPos, (Vector3)rcvEndPos, _t, NikuEase.EASING.Linear);
            float a = NikuEase.Lerp(1f, 4, _t, NikuEase.EASING.Linear);

            for (int i = 0; i < execInfo.targets.Count; i++)
            {
                var rcv = execInfo.targets[i];
                rcv.setNowPos(rcvp + execInfo.relativePosToMainTarget[i] * a);
                rcv.chrBall.SetOffsetPos(Vector2.up * dy);
                rcv.chrBall.SetOffsetRotZ(rot * (i % 2 == 0 ? 1.4f : 1f));
            };

        }, 0.5f)
        ;

        yield return this.WaitForFixedSeconds(0.5f);

        // マスクを開く前のカメラ寄り
        RingCamera.ZoomINCHR(execInfo.atkId, execInfo.atkId, 0.25f, 1.5f);

        yield return this.WaitForFixedSeconds(0.4f);

        yield return Fade.FloatFade(
        _t =>
        {
            float dy = NikuEase.Lerp(0, 1f, _t, NikuEase.EASING.QuadOut);
            execInfo.Body.script.SetMaskOpenValue(dy);
        }
        , 0.3f);

        // Meatくんの揺れ演出

        var meatKunPos = (Vector2)execInfo.Meatkun.localPosition;

        yield return this.WaitForFixedSeconds(0.2f);

        // Three shakes, each with a sound; the attacker's offset follows Meatkun's rise so they
        // move together.
        for (int i = 0; i < 3; i++)
        {
            Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_141, 1f);
            yield return Fade.FloatFade(
            _t =>
            {
                float y = NikuEase.LerpWave(0f, execInfo.atkSize, _t, NikuEase.EASINGWAVE.QuadOutInWave, 1f, 0);
                execInfo.Meatkun.localPosition = meatKunPos + Vector2.up * y;
                execInfo.atkBall.SetOffsetPos(Vector2.up * y);
            }
            , 0.2f);

            yield return this.WaitForFixedSeconds(0.15f);
        }

        RingCamera.ZoomOUT(0.25f);

        // マスクを閉じ、肉くんは所定の位置に戻る。
        yield return Fade.FloatFade(
        _t =>
        {
            // Meatkun returns to execInfo.atkPos while the mask closes. The mask is driven by
            // twice the progress, so its value reaches 0 at the midpoint of the 0.6 seconds.
            Vector2 meatpos = NikuEase.Lerp((Vector3)meatKunPos, execInfo.atkPos, _t, NikuEase.EASING.SinOut);
            execInfo.Meatkun.localPosition = meatpos;
            float f1 = NikuEase.Lerp(1f, 0, _t * (1f / 0.5f), NikuEase.EASING.QuadOut);
            execInfo.Body.script.SetMaskOpenValue(f1);
        }
        , 0.6f);

        execInfo.Body.script.SwapBodySprite(MechaKinnikuman.BodyType.Armored);
        execInfo.Body.script.ShowMask(false);

        execInfo.Meatkun.SetActive(false);
    }

    /// <summary>
    /// 後処理
    /// </summary>
    /// <param name="execInfo"></param>
    private void _MechaKinnikuDriver_Cleanup(MechaKinnikuDriverInfo execInfo)
    {
        // Effects are turned back on and rotation reset only for targets still alive; SortFlag is
        // set to true again.
        RingCamera.ZoomOUT(0.25f);
        SortFlag = true;
        execInfo.DestroyEffects();
        execInfo.atkStatus.ToggleAllEffects(true);
        execInfo.targets.ForEach(rcv =>
        {
            if (rcv.isEnemyAlive)
            {
                rcv.ToggleAllEffects(true);
                rcv.chrBall.SetOffsetRotZ(0f);
            }
        });
    }
}
