/*
 * Plays a special-skill sequence as one coroutine chain. The attacker jumps above the receiver and
 * plays a leg animation that deals a first hit, arcs to a ring post, then leaps from post to post
 * diving onto the receiver, and ends with a crack and a short hop. A FrozenCrusherInfo instance
 * carries the state shared between the steps: ids, balls, statuses, effect objects, priorities,
 * HorizontalModifier and totalDamage. The steps must run in order, since each reads positions and
 * flags the previous one set. SortFlag stays false from the hold until _FrozenCrusher_Finish, and
 * the attacker's effects are hidden in preparation and shown again there with the same atkParam.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Beltelio;

using static NIKU_ENUMS;
using NORVIRIX;

public partial class SeqBattle : UIBase
{
    #region sp_フローズンクラッシャー
    System.Collections.IEnumerator _PhaseSPFrozenCrusher(FrozenCrusherInfo execInfo)
    {
        yield return execInfo.atkBall.WaitForConfReady();

        _FrozenCrusher_Preparation(execInfo);
        yield return _FrozenCrusher_Chokehold(execInfo);
        yield return _FrozenCrusher_MoveToRingPost(execInfo);
        yield return this.WaitForFixedSeconds(0.2f);

        //カットイン処理
        yield return StartToEndCutinCo();

        yield return this.WaitForFixedSeconds(0.2f);
        yield return _FrozenCrusher_JumpFromPoles(execInfo);
        yield return _FrozenCrusher_Finisher(execInfo);

        // The earlier hits use BKUP_SP_UpdateDmage, and their results only feed the shown numbers;
        // this zero-damage LAST call is the one whose result is added to totalDamage, which
        // spMobAnaStart receives next.
        execInfo.totalDamage += (int)ACTUAL_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, 0, 0, HIT_COUNT_TYPE.LAST);
        SetHitDmagePos(execInfo.rcvId, execInfo.atkId, 0);
        yield return StartCoroutine(spMobAnaStart(execInfo.totalDamage));

        _FrozenCrusher_Finish(execInfo);

        SetPhaseSts(PHASE_STS.TURNEND);
    }

    void _FrozenCrusher_Preparation(FrozenCrusherInfo execInfo)
    {
        // The weak-point check runs once; the same flag picks skillDmg here and marks every slam's
        // hit effect later.
        execInfo.isWeakPoint = ChkHitWeak(G_SklHitID, G_SklUseID);
        execInfo.skillDmg = GetSkillDamageWeakCheck(G_SklHitID, execInfo.isWeakPoint);

        StartSP(SP_STARTMODE.MODE1VS1);
        // A fresh ToggleEffectsParam is passed when hiding the attacker's effects; the same
        // instance is passed again in _FrozenCrusher_Finish to show them.
        execInfo.atkParam = new ChrStatus.ToggleEffectsParam();

        execInfo.atkBall.BackFireOFF();
        execInfo.atkStatus.ToggleAllEffects(false, execInfo.atkParam);
        execInfo.rcvBall.SetOffsetRotZWithEffectIcon(0f);
    }

    IEnumerator _FrozenCrusher_Chokehold(FrozenCrusherInfo execInfo)
    {
        // SortFlag is cleared here and only set back in _FrozenCrusher_Finish; meanwhile the
        // attacker gets BackChrPriority and the receiver FrontChrPriority, the reverse of the jump
        // phase.
        SortFlag = false;
        yield return YieldInstructionCache.WaitForEndOfFrame;
        execInfo.atkBall.SetPriority(execInfo.BackChrPriority);
        execInfo.rcvBall.SetPriority(execInfo.FrontChrPriority);

        RingCamera.ZoomINCHR(execInfo.rcvId, execInfo.atkId);

        // The attacker lands straight above the receiver's starting point, offset by the larger of
        // the two sizes; e.g. sizes 40 and 60 put the landing point 60 units up.
        var maxDistance = Mathf.Max(execInfo.atkSize, execInfo.rcvSize);
        var atkChokeholdPos = (Vector2)(execInfo.rcvInitialPos + Vector3.up * maxDistance);
        //argument values: 300f, 2f, 360f
        execInfo.atkBall.SetCommonJumpTurnTo(atkChokeholdPos, 300f, 2f, 360f);

        yield return execInfo.atkBall.WaitForConfReady();

        execInfo.rcvBall.ChgChrIdleOFF();

        execInfo.Legs.script.Init();
        execInfo.Legs.SetActive(true);

        yield return execInfo.Legs.script.AppearAnimation(0.4f);
        // The callback passed to the leg animation applies the first hit: damage pose on the
        // receiver, skillDmg through BKUP_SP_UpdateDmage, the shown number, SE_20 and the added
        // status.
        yield return execInfo.Legs.script.ChokeholdAnimation(0.5f, () =>
        {
            execInfo.rcvStatus.SetCharaPat(DISPPAT.DMAGE);
            execInfo.rcvBall.ChgChrIdleOFF();
            var dmg = (int)BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, execInfo.skillDmg, 5, HIT_COUNT_TYPE.LAST);
            SetHitDmagePos(execInfo.rcvId, execInfo.atkId, dmg);
            //se 20
            Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_20);
            SpAddStatus(execInfo.rcvId, execInfo.atkId);
        });
        execInfo.ice_smoke.SetActive(true);
        yield return this.WaitForFixedSeconds(1.5f);
    }

    IEnumerator _FrozenCrusher_MoveToRingPost(FrozenCrusherInfo execInfo)
    {
        execInfo.Legs.SetActive(false);

        var startPos = (Vector2)execInfo.atkStatus.nowpos;
        // The move to the post is split at the midpoint into two 0.35 s halves, so body squash and
        // the vertical offset can differ in each half.
        var midPos = (execInfo.TargetRingPost + startPos) / 2f;
        var endPos = (Vector2)execInfo.TargetRingPost;
        var sizeH = execInfo.atkStatus.sizeH;

        // HorizontalModifier is 1 when the post lies right of the attacker and -1 otherwise, and
        // it mirrors every rotation below; e.g. with 1 the receiver tips to 90 degrees and the
        // attacker spins 0 to -180, then -180 to -360, while with -1 the signs flip.
        execInfo.HorizontalModifier = startPos.x < endPos.x ? 1 : -1;

        // The rock emitter's Y rotation is set to 30 for rightward moves and 270 for leftward ones
        // before the rocks are first shown.
        int rockEmitterRotationY = execInfo.HorizontalModifier >= 0 ? 30 : 270;
        execInfo.ice_rock.script[0].transform.localRotation = Quaternion.Euler(0,rockEmitterRotationY,0);
        yield return Fade.FloatFade(_t =>
        {
            var rot = NikuEase.Lerp(0, execInfo.HorizontalModifier * 90f, _t);
            execInfo.rcvBall.SetOffsetRotZWithEffectIcon(rot);
        }, 0.5f);

        yield return this.WaitForFixedSeconds(0.2f);

        // The camera pans by the post's offset from the receiver's starting position, e.g. post
        // (500, 200) and receiver (100, 0) give (400, 200).
        var cameraMovement = execInfo.TargetRingPost - (Vector2)execInfo.rcvInitialPos;
        RingCamera.ZoomInFree(cameraMovement.x, cameraMovement.y);

        yield return StartCoroutine(Fade.FloatFade(_t =>
        {
            var pos1 = Vector3.Lerp(startPos, midPos, _t);
            var rot1 = NikuEase.Lerp(0, execInfo.HorizontalModifier * -180f, _t);
            // The ease argument _t*5-4 stays below 0 until _t reaches 0.8, so the 1 to 0.7 squash
            // falls in the last fifth of this half; the body shifts down by (1 - vScale) * sizeH,
            // e.g. 0.3 * 80 = 24 at full squash.
            var vScale = NikuEase.Lerp(1f, 0.7f, _t * 5 - 4, NikuEase.EASING.QuadOut);
            var vOffset1 = Vector2.down * (1f - vScale) * sizeH;
            var hOffset1 = NikuEase.LerpWave(0f, 100f, _t, NikuEase.EASINGWAVE.LinearWave);
            var newOffset1 = Vector2.up * hOffset1 + vOffset1;
            execInfo.atkStatus.setNowPos(pos1);
            execInfo.atkBall.SetOffsetRotZ(rot1);
            execInfo.atkBall.SetBodyScale(new Vector2(1, vScale));
            execInfo.atkBall.SetOffsetPos(newOffset1);
        }, 0.35f));

        yield return StartCoroutine(Fade.FloatFade(_t =>
        {
            // Here _t*5 reaches 1 at _t = 0.2, so the body stretches back from 0.7 to 1 in the
            // first fifth while the offset runs between 0 and 300.
            var vScale = NikuEase.Lerp(0.7f, 1f, _t * 5, NikuEase.EASING.QuadIn);
            var vOffset2 = Vector2.down * (1f - vScale) * sizeH;
            var pos2 = Vector3.Lerp(midPos, endPos, _t);
            var offsetY2 = NikuEase.LerpWave(0f, 300f, _t, NikuEase.EASINGWAVE.LinearWave);
            execInfo.atkBall.SetBodyScale(new Vector2(1, vScale));
            execInfo.atkStatus.setNowPos(pos2);
            var newOffset2 = Vector2.up * offsetY2 + vOffset2;
            execInfo.atkBall.SetOffsetPos(newOffset2);
            var rot2 = Mathf.Lerp(execInfo.HorizontalModifier * -180, execInfo.HorizontalModifier * -360, _t);
            execInfo.atkBall.SetOffsetRotZ(rot2);
        }, 0.35f));
    }

    IEnumerator _FrozenCrusher_JumpFromPoles(FrozenCrusherInfo execInfo)
    {
        execInfo.atkBall.SetPriority(execInfo.FrontChrPriority);
        execInfo.rcvBall.SetPriority(execInfo.BackChrPriority);

        var nowTargetJump = execInfo.TargetRingPost;
        // The jumps start from the post reached in _FrozenCrusher_MoveToRingPost, found by its
        // index in NIKU.PostPosList, and step through the following entries.
        var index = NIKU.PostPosList.FindIndex(a => a == nowTargetJump);

        for (int i = 0; i < execInfo.JumpAmount; i++)
        {
            if (index > execInfo.JumpAmount)
            {
                index = 0;
            }
            
            nowTargetJump = NIKU.PostPosList[index];
            ++index;

            yield return StartCoroutine(_FrozenCrusher_AttackJumpToPosition(execInfo, nowTargetJump, i));
        }

        yield return execInfo.atkBall.WaitForConfReady();
    }

    IEnumerator _FrozenCrusher_AttackJumpToPosition(
        FrozenCrusherInfo execInfo, 
        Vector2 polePosition,
        int count)
    {
        // lastJump marks the final iteration, e.g. JumpAmount 3 gives counts 0, 1, 2 with 2 last;
        // it lengthens the camera moves and the dive and picks SE_09 over SE_10.
        bool lastJump = count == execInfo.JumpAmount - 1;
        execInfo.HorizontalModifier = execInfo.atkBall.GetPos().x < polePosition.x ? 1 : -1;

        // The first jump (count 0) skips the approach because the attacker already stands on the
        // starting post; later jumps first arc onto the next post.
        if (count > 0)
        {
            yield return this.WaitForFixedSeconds(0.5f);

            var cameraMovementToPole = polePosition - (Vector2)execInfo.rcvInitialPos;
            RingCamera.ZoomInFree(cameraMovementToPole.x, cameraMovementToPole.y, lastJump ? 0.5f : 0.4f);

            execInfo.atkStatus.SetCharaPat(DISPPAT.WAIT);
            yield return StartCoroutine(Fade.FloatFade(_t =>
            {
                var vScale = NikuEase.Lerp(0.7f, 1f, _t * 5, NikuEase.EASING.QuadIn);
                var vOffset = Vector2.down * (1f - vScale);
                // Each frame lerps from the attacker's current position rather than a fixed start,
                // so the approach closes in faster than linear yet still lands on the post at _t =
                // 1.
                var pos = Vector3.Lerp(execInfo.atkBall.GetPos(), polePosition, _t);
                var offsetY = NikuEase.LerpWave(0f, 300f, _t, NikuEase.EASINGWAVE.LinearWave);
                execInfo.atkBall.SetBodyScale(new Vector2(1, vScale));
                execInfo.atkStatus.setNowPos(pos);
                var newOffset = Vector2.up * offsetY + vOffset;
                execInfo.atkBall.SetOffsetPos(newOffset);
                var rot = Mathf.Lerp(execInfo.HorizontalModifier * -180, execInfo.HorizontalModifier * -360, _t);
                execInfo.atkBall.SetOffsetRotZ(rot);
            }, 0.35f));

            yield return this.WaitForFixedSeconds(0.2f);
        }


        RingCamera.ZoomOUT(lastJump ? 0.4f : 0.3f);

        yield return StartCoroutine(Fade.FloatFade(_t =>
        {
            execInfo.atkStatus.SetCharaPat(DISPPAT.ATACK);
            var pos = NikuEase.Lerp((Vector3)polePosition, execInfo.rcvBall.GetPos(), _t);
            var newOffset = Vector2.up * NikuEase.LerpWave(0, 700f, _t, NikuEase.EASINGWAVE.LinearWave);
            // The negated modifier reverses the spin relative to the approach: with a modifier of
            // 1 the dive turns from 180 to 360 instead of -180 to -360.
            var modifiedRotZ = Mathf.Lerp(-execInfo.HorizontalModifier * -180, -execInfo.HorizontalModifier * -360, _t);
            execInfo.atkBall.SetOffsetRotZ(modifiedRotZ);
            execInfo.atkStatus.setNowPos(pos);
            execInfo.atkBall.SetOffsetPos(newOffset);
        }, lastJump ? 0.4f : 0.25f));

        // Each dive ends in a hit on the receiver: bound effect, skill hit effect with the stored
        // weak flag, a sound, rocks and a skillDmg hit shown at the receiver.
        G_BoundEffect.SetBoundEx(60, 0.1f);

        _SetSkillHitEffect(
            execInfo.atkId,
            execInfo.rcvId,
            execInfo.rcvStatus.nowpos2, 0.25f, false, execInfo.isWeakPoint, execInfo.atkStatus);

        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(lastJump ? SeId.SE_09 : SeId.SE_10);

        // Rocks appear on the first slam, middle slams replay the first emitter, and the last slam
        // triggers neither.
        if (count <= 0)
        {
            execInfo.ice_rock.SetActive(true);
        }
        else if (!lastJump)
        {
            execInfo.ice_rock.script[0].Play();
        }

        var slamDamageSecond = (int)BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, execInfo.skillDmg, 5, HIT_COUNT_TYPE.LAST);
        SetHitDmagePos(execInfo.rcvId, execInfo.atkId, slamDamageSecond);
    }

    IEnumerator _FrozenCrusher_Finisher(FrozenCrusherInfo execInfo)
    {
        //振動
        StartCoroutine(execInfo.atkBall.SetCharaVibeTime(0.8f, 1.5f));
        // The vibration started just above is not awaited, so it runs alongside this crack at the
        // receiver's position and the 2 s wait.
        yield return GimicManager.Instance.SetGimicPrefab(execInfo.rcvStatus.nowpos.x, execInfo.rcvStatus.nowpos.y, GimicManager.GIMIC_OBJ_ID.CRACK, 2f, 1f, 1f, null);

        yield return this.WaitForFixedSeconds(2f);

        execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
        // The attacker hops to 100 units past the receiver in the direction of the last jump, e.g.
        // to its right when HorizontalModifier is 1.
        Vector3 jumpPosition = execInfo.rcvBall.GetPos() + Vector3.right * execInfo.HorizontalModifier * 100;

        yield return StartCoroutine(Fade.FloatFade(_t =>
        {

            var newPos = Vector3.Lerp(execInfo.atkBall.GetPos(), jumpPosition, _t);
            var newOffset = Vector2.up * NikuEase.LerpWave(0f, 50f, _t, NikuEase.EASINGWAVE.LinearWave);
            execInfo.atkStatus.setNowPos(newPos);
            execInfo.atkBall.SetOffsetPos(newOffset);
            var modifiedRotZ = Mathf.Lerp(execInfo.HorizontalModifier * -180, execInfo.HorizontalModifier * -360, _t);
            execInfo.atkBall.SetOffsetRotZ(modifiedRotZ);
        }, 0.2f));
    }

    void _FrozenCrusher_Finish(FrozenCrusherInfo execInfo)
    {
        // Undoes the setup: SortFlag back on and the camera out; the receiver's tilt is reset only
        // while isEnemyAlive holds; the effect objects are cleared and the attacker's effects
        // shown with the same atkParam.
        SortFlag = true;
        RingCamera.ZoomOUT(0.25f);

        if (execInfo.rcvStatus.isEnemyAlive)
        {
            execInfo.rcvBall.SetOffsetRotZWithEffectIcon(0f);
        }

        execInfo.ClearEffects();
        execInfo.atkStatus.ToggleAllEffects(true, execInfo.atkParam);
    }
    #endregion
}
