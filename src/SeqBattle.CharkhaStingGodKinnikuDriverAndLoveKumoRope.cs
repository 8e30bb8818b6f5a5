/*
 * Plays four battle skill animations as coroutines on the battle sequence class. Each one first
 * waits one fixed update, then moves characters and effects through Fade.FloatFade callbacks,
 * which get a progress value _t and lerp between values captured beforehand, and pauses with
 * WaitForFixedSeconds between phases. Damage is applied through
 * ACTUAL_SP_UpdateDamageWithAddStatus or BKUP_SP_UpdateDmage, and the result is shown with
 * SetHitDmagePos. ExecKjrRope runs two fades at once and waits for both, while the other three run
 * their phases one after another.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using NORVIRIX;
using Beltelio;

using static NIKU_ENUMS;

/// <summary>
/// Class of SeqBattle.
/// </summary>
public partial class SeqBattle : UIBase
{
    /// <summary>
    /// Dashes the attacker to the receiver's side while raising its ball, plays the hit, swaps
    /// slash effects for blood effects, then applies and shows damage for each hit character.
    /// </summary>
    private IEnumerator ExecCharkhaSting(CharkhaStingInfo _sklInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        Vector3 initialPos = _sklInfo.atkPos;
        // The end point is beside the receiver, one rcvSize away: with rcvPos (0,0,0) and rcvSize
        // 50 it is (50,0,0) when targetLeftFlg is true and (-50,0,0) when it is false.
        Vector3 endPos = _sklInfo.rcvPos + ((_sklInfo.targetLeftFlg) ? Vector3.right * _sklInfo.rcvSize : Vector3.left * _sklInfo.rcvSize);
        Vector2 ballInitialOffset = _sklInfo.atkBall.GetOffsetPos();
        Vector2 ballOffset = Vector2.up * (_sklInfo.rcvSize * MIXER_SCA_UP_MOVE);

        // Body and ball share one _t over 0.2 seconds, so both arrive at the same moment.
        yield return StartCoroutine(Fade.FloatFade(delegate (float _t) {
            _sklInfo.atkStatus.setNowPos(NikuEase.Lerp(initialPos, endPos, _t, NikuEase.EASING.Linear));
            _sklInfo.atkBall.SetOffsetPos((Vector2)NikuEase.Lerp((Vector3)ballInitialOffset, (Vector3)ballOffset, _t, NikuEase.EASING.Linear));
        }, 0.2f));

        //　タイミング（適当）でSE再生
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_33, 1f);
        _StartSkillOnomatopoeia(_sklInfo.atkId, 200, 130, true);
        _SetSkillHitEffect(_sklInfo.atkId, _sklInfo.rcvId, _sklInfo.rcvPos, 0.2f, false, false, _sklInfo.atkStatus);
        G_BoundEffect.SetBoundEndless(7);

        yield return this.WaitForFixedSeconds(0.2f);

        foreach (var hitChrInfo in _sklInfo.hitChrList)
        {
            int keyChrId = hitChrInfo.getChrid();

            // 斬撃エフェクトを消す
            if (_sklInfo.slashEffectDict.ContainsKey(keyChrId))
            {
                // Characters without a slash effect entry are skipped here.
                _sklInfo.slashEffectDict[keyChrId].SetActive(false);
            }

            // 血エフェクトの角度を設定
            float degree = NikuMath.GetPoint2AngF(_sklInfo.rcvPos, (Vector2)_sklInfo.atkPos + _sklInfo.atkBall.GetOffsetPos()) + 90.0f;

            // エフェクトを出す
            if (_sklInfo.rcvId == keyChrId) // 攻撃を受けた側
            {
                _sklInfo.bloodEffectL.localPosition = hitChrInfo.nowpos;
                _sklInfo.bloodEffectL.localEulerAngles = Vector3.forward * degree;
                _sklInfo.bloodEffectL.SetActive(true);
            }
            else
            {
                if (_sklInfo.bloodEffectDict.ContainsKey(keyChrId))
                {
                    _sklInfo.bloodEffectDict[keyChrId].localPosition = hitChrInfo.nowpos;
                    _sklInfo.bloodEffectDict[keyChrId].localEulerAngles = Vector3.forward * degree;
                    _sklInfo.bloodEffectDict[keyChrId].SetActive(true);
                }
            }
        }

        // エフェクトの持続時間
        yield return this.WaitForFixedSeconds(0.8f);

        // エフェクトを消す
        G_BoundEffect.SetBoundFinish();

        foreach (var hitChrInfo in _sklInfo.hitChrList)
        {
            bool isRcvChr;

            int chrId = hitChrInfo.getChrid();
            isRcvChr = (chrId == _sklInfo.rcvId);

            hitChrInfo.chrLife.ShowDamageAnime();
            hitChrInfo.ShowLifeGaugeIfMyClientEnemy();

            // Only the receiver starts with a nonzero hit count and base damage; the others pass 0
            // and receive whatever the add-status update returns.
            int hitnum = isRcvChr ? (int)_GetSkillHitNum() : 0;
            int dam = isRcvChr ? (int)GetSkillDmage(chrId) : 0;
            int curdam = hitChrInfo.getSklDmage();
            dam = (int)ACTUAL_SP_UpdateDamageWithAddStatus(chrId, _sklInfo.atkId, dam, hitnum, HIT_COUNT_TYPE.LAST);
            // totalDamage adds the full value before the already-shown part is subtracted.
            _sklInfo.totalDamage += dam;
            // Only the increase over the damage already recorded is shown, clamped at zero: dam
            // 120 with curdam 80 shows 40, and dam 50 with curdam 80 shows 0.
            dam = (((dam - curdam) > 0) ? (dam - curdam) : 0);
            SetHitDmagePos(chrId, _sklInfo.atkId, dam, false, false, true);
        }

        yield return this.WaitForFixedSeconds(0.2f);
    }

    /// <summary>
    /// Drops an angel ring effect onto the attacker, then shows the attacker again and applies
    /// zero-damage updates to each hit character.
    /// </summary>
    private IEnumerator ExecEmbodimentMercy(GodKinnikuDriverInfo _sklInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // The ring starts 1000 units above the attacker.
        Vector3 initialPos = _sklInfo.atkPos + Vector3.up * 1000f;
        // The ring lands above the attacker's ball, offset upward by atkSize.
        Vector3 endPos = _sklInfo.atkPos + (Vector3)_sklInfo.atkBall.GetOffsetPos() + Vector3.up * _sklInfo.atkSize;

        yield return StartCoroutine(Fade.FloatFade(delegate (float _t) {
            _sklInfo.angelRingEffect.localPosition = NikuEase.Lerp(initialPos, endPos, _t, NikuEase.EASING.Linear);
        }, KUMO_SPD_WAIT));

        _sklInfo.atkBall.SetCharaDispON();
        _sklInfo.charaEffect.SetActive(false);
        _sklInfo.angelRingEffect.SetActive(false);

        foreach (var chrStatus in _sklInfo.hitChrList)
        {
            chrStatus.ShowLifeGaugeIfMyClientEnemy();
            chrStatus.chrLife.DispDamageAnime(true);
            // Damage and hit count are both 0 and the return value is discarded.
            ACTUAL_SP_UpdateDamageWithAddStatus(chrStatus.chrid, _sklInfo.atkId, 0, 0, HIT_COUNT_TYPE.LAST);
            SetHitDmagePos(chrStatus.chrid, _sklInfo.atkId, 0, false, false, true);

            // Characters that isDownDead reports are given the DEAD flag here.
            if (isDownDead(chrStatus.chrid))
            {
                chrStatus.setStatusFlag(NIKU_ENUMS.NIKU_STATUSFLG.DEAD);
            }
        }

        yield return this.WaitForFixedSeconds(0.2f);
    }

    /// <summary>
    /// Returns the attacker to atkInitialPos while scattering the hit characters across the ring,
    /// with both fades running at once.
    /// </summary>
    private IEnumerator ExecKjrRope(GodKinnikuDriverInfo _sklInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        Vector2 ballInitialOffset = _sklInfo.atkBall.GetOffsetPos();
        Vector2 ballOffset = Vector2.up * 100f;
        Vector3 initialPos = _sklInfo.atkPos;
        Vector3 endPos = _sklInfo.atkInitialPos;

        List<Coroutine> coroutine = new List<Coroutine>();
        coroutine.Add(StartCoroutine(Fade.FloatFade(delegate (float _t) {
            _sklInfo.atkStatus.setNowPos(NikuEase.Lerp(initialPos, endPos, _t, NikuEase.EASING.Linear));
            Vector2 fillVector = (Vector2)NikuEase.Lerp((Vector3)ballInitialOffset, (Vector3)Vector2.zero, _t, NikuEase.EASING.Linear);
            // The ball slides linearly back to zero, and the wave term toward 100 units up is
            // added on top to make an arc.
            Vector2 curveOffset = (Vector2)NikuEase.LerpWave((Vector3)Vector2.zero, (Vector3)ballOffset, _t, NikuEase.EASINGWAVE.QuadOutInWave);
            _sklInfo.atkBall.SetOffsetPos(fillVector + curveOffset);
        }, 0.4f)));

        List<Vector2> targetBallOffsets = new List<Vector2>(); // 目標チビキャラのXY座標
        List<Vector3> targetPositions = new List<Vector3>(); // 目標キャラの飛ばす座標
        List<float> targetRotZ = new List<float>(); // 目標キャラの回転値

        //　飛ばす座標を決める
        foreach (var chr in _sklInfo.hitChrList)
        {
            //　目標チビキャラのXY座標
            targetBallOffsets.Add(chr.chrBall.GetOffsetPos());

            float targetX;
            float targetY;

            //　リングの上で移動する
            targetX = (float)NikuMath.GetRandFLogic(100f, JRS_RCVSTAND_X);
            targetY = (float)NikuMath.GetRandFLogic(100f, JRS_RCVSTAND_X);
            targetPositions.Add(NIKU.RING_CENTER_POS3 + new Vector3(targetX, targetY, 0.0f));

            //　向きを変える（X座標から判定）
            targetRotZ.Add((targetPositions[targetPositions.Count - 1].x <= 0.0f) ? 90.0f : KMO_TURN_ROT);
        }

        coroutine.Add(StartCoroutine(Fade.FloatFade(delegate (float _t) {
            for (int i = 0; i < _sklInfo.hitChrList.Count; ++i)
            {
                var chrStatus = _sklInfo.hitChrList[i];
                ChrBall targetchrball = chrStatus.chrBall;

                // Dead characters are not moved.
                if (isChrAlive(chrStatus.chrid) == false)
                    continue;

                // The target lists were built from hitChrList before the fade, so indexes beyond
                // them are skipped.
                if (i >= targetBallOffsets.Count ||
                    i >= targetPositions.Count ||
                    i >= targetRotZ.Count)
                    continue;
                
                targetchrball.SetOffsetPos((Vector2)NikuEase.Lerp((Vector3)targetBallOffsets[i], (Vector3)Vector2.zero, _t, NikuEase.EASING.Linear));
                // Each target lerps out from the ring center, not from its current position.
                chrStatus.setNowPos(NikuEase.Lerp(NIKU.RING_CENTER_POS3, targetPositions[i], _t, NikuEase.EASING.Linear));
                targetchrball.SetOffsetRotZ(NikuEase.Lerp(0.0f, targetRotZ[i], _t, NikuEase.EASING.Linear));
            }
        }, 0.2f)));

        // Waits until both the attacker fade and the scatter fade have finished.
        yield return this.WaitForCoroutineGroup(coroutine);
    }


    /// <summary>
    /// Blacks out the screen, plays a three-hit effect on the receiver, recenters both fighters,
    /// lays the rope effect and bounces the receiver, then fades back in.
    /// </summary>
    private IEnumerator ExecKJ1Rope(LoveKumoRopeInfo _spInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        _spInfo.BlackOutEffect.SetActive(true);
        yield return StartCoroutine(Fade.FloatFade(delegate (float _t) {
            // Fades the blackout alpha from 0 to 1 over 0.1 seconds.
            _spInfo.BlackOutEffect.script.alpha = NikuEase.Lerp(0.0f, 1.0f, _t, NikuEase.EASING.Linear);
        }, 0.1f));

        _spInfo.HitEffect.localPosition = _spInfo.rcvPos;
        _spInfo.HitEffect.SetActive(true);

        yield return YieldInstructionCache.WaitForFixedUpdate;

        // The hit animation starts one fixed update after its object is activated and runs
        // alongside the damage loop.
        Coroutine coroutine = StartCoroutine(_spInfo.HitEffect.script.AnimationPlay());

        for (int i = 0; i < 3; ++i)
        {
            // Each of the three calls passes skillDamage with a hit count of 3, spaced 0.15
            // seconds apart.
            BKUP_SP_UpdateDmage(_spInfo.rcvId, _spInfo.atkId, _spInfo.skillDamage, 3, HIT_COUNT_TYPE.LAST);
            yield return this.WaitForFixedSeconds(0.15f);
        }

        // Resumes only after the hit animation coroutine has ended.
        yield return coroutine;

        // リングの真ん中に戻す
        _spInfo.rcvStatus.setNowPos(NIKU.RING_CENTER_POS3, true);
        // The attacker is placed right of center by the sum of both sizes, so the two bodies
        // touch.
        Vector2 someDistance = (Vector2)NIKU.RING_CENTER_POS2 + Vector2.right * (_spInfo.atkSize + _spInfo.rcvSize);
        _spInfo.atkStatus.setNowPos((Vector3)someDistance, true);

        yield return this.WaitForFixedSeconds(0.5f);

        //　糸のGEを表示する
        _spInfo.ropeEffect.SetActive(true);

        //　糸原点にはりつける
        foreach (var ropeDir in RingRope.RopeDirectionList)
        {
            // For each rope direction, the ring rope is hidden, the spider rope is pulled to the
            // center, and the receiver is checked for a wall bounce.
            RingRope.Instance.SetRopeDisp(ropeDir, false);
            _spInfo.ropeEffect.script.PullKumoRope(ropeDir, NIKU.RING_CENTER_POS2);

            // 糸がはってあると考えて、リングの柱に当たったらはじく。キャラの向きを変える必要もあり。
            SeqBattle.ChkWallBound(_spInfo.rcvId, true, true, ropeDir);
        }

        // 暗転を戻す
        yield return StartCoroutine(Fade.FloatFade(delegate (float _t) {
            _spInfo.BlackOutEffect.script.alpha = NikuEase.Lerp(1.0f, 0.0f, _t, NikuEase.EASING.Linear);
        }, 0.2f));

        // The blackout object is turned off only after its alpha reaches 0.
        _spInfo.BlackOutEffect.SetActive(false);
        //　斬撃SE
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_47, 1f);
        yield break;
    }
}
//EOF
