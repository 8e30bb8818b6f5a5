using System.Collections;
using UnityEngine;

public partial class SeqBattle
{
    public void PhaseSPSubZeroFourPoint()
    {
        SubZeroFourPointInfo execInfo = new SubZeroFourPointInfo();

        execInfo.Initialize(G_SklUseID, G_SklHitID);

        StartCoroutine(_PhaseSPSubZeroFourPoint(execInfo));
    }

    private IEnumerator _PhaseSPSubZeroFourPoint(SubZeroFourPointInfo execInfo)
    {
        // The attacker must finish any current state before the sequence starts.
        yield return execInfo.atkBall.WaitForConfReady();

        _SubZeroFourPoint_Preparation(execInfo);

        yield return _SubZeroFourPoint_Chokehold(execInfo);

        yield return _SubZeroFourPoint_MoveToRingPost(execInfo);

        yield return this.WaitForFixedSeconds(0.2f);

        yield return StartToEndCutinCo();

        yield return this.WaitForFixedSeconds(0.2f);

        yield return _SubZeroFourPoint_Finisher(execInfo);

        // A zero-damage final update closes the hit count as LAST and adds its result to the
        // total.
        execInfo.totalDamage += (int)ACTUAL_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, 0, 0, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        SetHitDmagePos(execInfo.rcvId, execInfo.atkId, 0, false, false, true);
    
        yield return StartCoroutine(spMobAnaStart(execInfo.totalDamage));

        _SubZeroFourPoint_Finish(execInfo);

        SetPhaseSts(PHASE_STS.TURNEND);
    }

    private void _SubZeroFourPoint_Preparation(SubZeroFourPointInfo execInfo)
    {
        execInfo.isWeakPoint = ChkHitWeak(G_SklHitID, G_SklUseID, -1);
        execInfo.skillDmg = GetSkillDamageWeakCheck(G_SklHitID, execInfo.isWeakPoint);

        // Back fire is switched off together with all attacker effects; atkParam is kept so the
        // finish can restore them with the same settings.
        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VSALL, false);

        execInfo.atkParam = new ChrStatus.ToggleEffectsParam();
        execInfo.atkParam.BackFire = false;
        execInfo.atkBall.BackFireOFF();
        execInfo.atkStatus.ToggleAllEffects(false, execInfo.atkParam);
    }

    private IEnumerator _SubZeroFourPoint_Chokehold(SubZeroFourPointInfo execInfo)
    {
        // Draw order sorting stays off until the finish so the manual priorities below hold; the
        // frame wait lets the change apply first.
        SortFlag = false;

        yield return YieldInstructionCache.WaitForEndOfFrame;
        
        execInfo.atkBall.SetPriority(execInfo.BackChrPriority);
        execInfo.rcvBall.SetPriority(execInfo.FrontChrPriority);

        RingCamera.ZoomINCHR(execInfo.rcvId, execInfo.atkId, 0.25f);

        float maxDistance = Mathf.Max(execInfo.atkSize, execInfo.rcvSize);
        // The attacker lands above the foe by the larger of the two sizes, so the legs can grab
        // without the bodies overlapping.
        Vector2 atkChokeholdPos = execInfo.rcvInitialPos + Vector3.up * maxDistance;

        execInfo.atkBall.SetCommonJumpTurnTo(atkChokeholdPos, 300f, 2f, SD_ROT_RETURNJUMP, 1);

        yield return execInfo.atkBall.WaitForConfReady();

        execInfo.rcvBall.ChgChrIdleOFF();

        execInfo.Legs.script.Init();
        execInfo.Legs.SetActive(true);
        yield return execInfo.Legs.script.AppearAnimation(0.4f);

        //脚が握ったタイミングで敵ダメージ処理
        yield return execInfo.Legs.script.ChokeholdAnimation(0.5f, () =>
        {
            SoundManagerUI.Instance.PlaySE(SeId.SE_20);
            execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
            execInfo.rcvBall.ChgChrIdleOFF();

            int dmageRet = (int)BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, execInfo.skillDmg, 5, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
            SetHitDmagePos(execInfo.rcvId, execInfo.atkId, dmageRet, false, false, true);
            SpAddStatus(execInfo.rcvId, execInfo.atkId);
        });
        yield return this.WaitForFixedSeconds(1f);

        _StartSkillOnomatopoeia(execInfo.rcvId, execInfo.rcvSize, execInfo.rcvSize, false);
    }

    private IEnumerator _SubZeroFourPoint_MoveToRingPost(SubZeroFourPointInfo execInfo)
    {
        execInfo.Legs.SetActive(false);

        Vector2 startPos = execInfo.atkStatus.nowpos;
        Vector2 midPos = (execInfo.TargetRingPost + startPos) / 2f;
        Vector2 endPos = execInfo.TargetRingPost;
        float sizeH = execInfo.atkStatus.sizeH;

        // Gives the sign for the flip direction so the spin always turns toward the post.
        int HorizontalModifier = startPos.x < endPos.x ? 1 : -1;

        Vector2 cameraMovement = execInfo.TargetRingPost - (Vector2)execInfo.rcvInitialPos;
        RingCamera.ZoomInFree(cameraMovement.x, cameraMovement.y, 0.5f);
        //沈み→曲がり
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            Vector3 pos = NikuEase.Lerp(startPos, midPos, _t, NikuEase.EASING.Linear);
            execInfo.atkStatus.setNowPos(pos);

            float rotZ = NikuEase.Lerp(0, HorizontalModifier * -180f, _t, NikuEase.EASING.Linear);
            execInfo.atkBall.SetOffsetRotZ(rotZ);

            // 5t-4 keeps the squash at its start until t=0.8, then squashes over the last fifth.
            // The next stage stretches back over its first fifth with 5t.
            float yScale = NikuEase.Lerp(1, 0.7f, 5 * _t - 4, NikuEase.EASING.QuadOut);
            execInfo.atkBall.SetBodyScale(new Vector2(1,yScale));
            // Shifts the body down by the lost height so the squash looks anchored at the feet.
            Vector2 diff1 = Vector2.down * (1 - yScale) * sizeH;

            float posY = NikuEase.LerpWave(0f, 100f, _t, NikuEase.EASINGWAVE.QuadOutInWave, 1f, 0f);
            execInfo.atkBall.SetOffsetPos(Vector2.up * posY + diff1);
        }, 0.35f));
        //まっすぐ→上がり
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            float yScale = NikuEase.Lerp(0.7f, 1, 5 * _t, NikuEase.EASING.QuadIn);
            execInfo.atkBall.SetBodyScale(new Vector2(1, yScale));
            Vector2 diff2 = Vector2.down * (1 - yScale) * sizeH;

            Vector3 pos = NikuEase.Lerp(midPos, endPos, _t, NikuEase.EASING.Linear);
            float posY = NikuEase.LerpWave(0f, 300f, _t, NikuEase.EASINGWAVE.QuadOutInWave, 1f, 0f);
            execInfo.atkStatus.setNowPos(pos);
            execInfo.atkBall.SetOffsetPos(Vector2.up * posY + diff2);
            float rotZ = NikuEase.Lerp(HorizontalModifier * -180f, HorizontalModifier * KUMO_ROT_DOWNPC, _t, NikuEase.EASING.Linear);
            execInfo.atkBall.SetOffsetRotZ(rotZ);
        }, 0.35f));
    }

    private IEnumerator _SubZeroFourPoint_Finisher(SubZeroFourPointInfo execInfo)
    {
        // Priorities swap from the chokehold, drawing the attacker in front for the dive.
        execInfo.atkBall.SetPriority(execInfo.FrontChrPriority);
        execInfo.rcvBall.SetPriority(execInfo.BackChrPriority);

        RingCamera.ZoomOUT(0.4f);
        execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.ATACK);
        execInfo.atkBall.SetOffsetRotZ(180);
        int HorizontalModifier = (execInfo.TargetRingPost.x > execInfo.rcvInitialPos.x) ? 1 : -1;
        // Lands one receiver size beside the foe, on the side of the post.
        Vector2 endPos = (Vector2)execInfo.rcvInitialPos + Vector2.right * execInfo.rcvSize * HorizontalModifier;
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            Vector3 pos = NikuEase.Lerp(execInfo.TargetRingPost, endPos, _t, NikuEase.EASING.Linear);
            float posY = NikuEase.LerpWave(0f, ARROW_LX3, _t, NikuEase.EASINGWAVE.QuadOutInWave, 1f, 0f);
            execInfo.atkStatus.setNowPos(pos);
            execInfo.atkBall.SetOffsetPos(Vector2.up * posY);
            float rotZ = NikuEase.Lerp(HorizontalModifier * -180f, HorizontalModifier * KUMO_ROT_DOWNPC, _t, NikuEase.EASING.Linear);
            execInfo.atkBall.SetOffsetRotZ(rotZ);
        }, 0.4f));

        //一撃目
        G_BoundEffect.SetBoundEx(20, 0.1f);
        _SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, execInfo.rcvStatus.nowpos2, 0.25f, false, execInfo.isWeakPoint, execInfo.atkStatus);
        SoundManagerUI.Instance.PlaySE(SeId.SE_28);
        int slamDmg = (int)BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, execInfo.skillDmg, 5, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        SetHitDmagePos(execInfo.rcvId, execInfo.atkId, slamDmg, false, false, true);

        yield return this.WaitForFixedSeconds(0.2f);

        execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
        execInfo.atkBall.SetCommonJumpTurnTo(endPos, 200f, 2f, SD_ROT_RETURNJUMP * HorizontalModifier, 1);
        
        yield return execInfo.atkBall.WaitForConfReady();

        //二撃目
        G_BoundEffect.SetBoundEx(20, 0.1f);
        _SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, execInfo.rcvStatus.nowpos2, 0.25f, false, execInfo.isWeakPoint, execInfo.atkStatus);
        SoundManagerUI.Instance.PlaySE(SeId.SE_29);
        int kickDmg = (int)BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, execInfo.skillDmg, 5, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        SetHitDmagePos(execInfo.rcvId, execInfo.atkId, kickDmg, false, false, true);

        // The foe is launched away from the post at speed 6000.
        Vector2 trajectory = (Vector2)execInfo.rcvInitialPos - execInfo.TargetRingPost;
        execInfo.rcvStatus.setMoveDir(trajectory.GetAngle());
        execInfo.rcvStatus.setMoveSpd(6000d);

        execInfo.atkStatus.setMoveSpd(0);

        SPMovementInfo moveInfo = new SPMovementInfo();
        moveInfo.ExecInfo = execInfo;
        moveInfo.MovingChrStatus = execInfo.rcvStatus;
        // Every ring effect, pickup and damage source is turned off so the flight is pure
        // knockback.
        moveInfo.IsAffectedByRingFriction = false;
        moveInfo.IsAffectedByStopAbility = false;
        moveInfo.CanGetItem = false;
        moveInfo.CanGetSpBall = false;
        moveInfo.IsDamagedByPunishmentX = false;
        moveInfo.IsComConsidered = false;
        moveInfo.IsAffectedBySlowdownExObject = false;
        moveInfo.IsAffectedByDamageExObject = false;
        moveInfo.isAffectedByBoundExObject = false;
        moveInfo.isAffectedByStopExObject = false;
        moveInfo.isAffectedByKizunaExObject = false;
        moveInfo.isAffectedByWarpExObject = false;
        moveInfo.isAffectedByPlayerDamageExObject = false;
        moveInfo.IsDamagedByRope = false;
        moveInfo.IsImageDirectionChanged = false;
        moveInfo.IsApplyStatusWithDamage = false;
        moveInfo.UsedAttackType = AttackType.Normal;
        moveInfo.IsReceiveDamageOnChrImpact = false;

        execInfo.rcvBall.NormalShotTrail();

        yield return StartCoroutine(_SPMovement(moveInfo));
    }

    private void _SubZeroFourPoint_Finish(SubZeroFourPointInfo execInfo)
    {
        // Turns draw sorting back on and restores the effects hidden in the preparation step.
        SortFlag = true;
        execInfo.ClearEffects();
        execInfo.atkStatus.ToggleAllEffects(true, execInfo.atkParam);
    }
}
