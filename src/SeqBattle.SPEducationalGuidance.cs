/*
 * Drives one special-skill turn. The start call builds a fresh EducationalGuidanceInfo, runs
 * preparation, sets the phase to SKLEXECWAIT and starts a coroutine. That coroutine plays each
 * animation step in a fixed order with the same info object, applies the final damage to every hit
 * target, runs spMobAnaStart with totalDamage, cleans up and ends with TURNEND. The arrow method
 * sizes the aiming area from the current character's skill rank.
 */
using System.Collections;
using System.Collections.Generic;
using NORVIRIX;
using Beltelio;
using static NIKU_ENUMS;
using UnityEngine;

public partial class SeqBattle : UIBase
{
    #region sp_キッズ指導延長
    public void PhaseEducationalGuidanceStart()
    {
        _PhaseSP_EducationalGuidance_Start();
    }

    public void EducationalGuidanceSkillArrow(bool _firstFlag)
    {
        var rank = G_Ring.ChrList[G_Ring.G_PhaseID].skillRank;
        // The arrow area is the rank's hit radius divided by 1.75, e.g. a radius of 175 draws an
        // area of 100.
        var preciseRadius = EducationalGuidanceInfo.GetHitAreaRadiusByRank(rank) / 1.75f;
        _UpdateSingleTargetArrowWithArea(_firstFlag, preciseRadius);
    }

    void _PhaseSP_EducationalGuidance_Start()
    {
        var execInfo = new EducationalGuidanceInfo();

        _EducationalGuidance_Preparation(execInfo);
        SetPhaseSts(PHASE_STS.SKLEXECWAIT);
        StartCoroutine(_PhaseSP_EducationalGuidance(execInfo));
    }

    IEnumerator _PhaseSP_EducationalGuidance(EducationalGuidanceInfo execInfo)
    {
        yield return new WaitForFixedUpdate();
        yield return _EducationalGuidance_MariGetInPosition(execInfo);
        yield return StartCoroutine(StartToEndCutinCo());
        yield return _EducationalGuidance_CallKids(execInfo);
        yield return _EducationalGuidance_UzuUzu(execInfo);
        yield return _EducationalGuidance_KidsRunAway(execInfo);
        yield return _EducationalGuidance_DropKick(execInfo);
        yield return _EducationalGuidance_MariAngry(execInfo);
        yield return _EducationalGuidance_RunAwayAgain(execInfo);
        yield return RingCamera.Instance.zoomInChrCoroutine(execInfo.atkId, execInfo.atkId);
        yield return _EducationalGuidance_MariSigh(execInfo);

        // Damage is committed only here, after all animations: one zero-extra-damage LAST hit per
        // entry in hitTargetList.
        execInfo.hitTargetList.ForEach(_cs =>
        {
            ACTUAL_SP_UpdateDamageWithAddStatus(_cs.chrid, execInfo.atkId, 0, 0, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        });

        yield return RingCamera.Instance.zoomOutCoroutine(0.25f);
        yield return _EducationalGuidance_ResetPriority(execInfo);

        yield return StartCoroutine(spMobAnaStart(execInfo.totalDamage));

        _EducationalGuidance_CleanUp(execInfo);

        SetPhaseSts(PHASE_STS.TURNEND);
    }
    #endregion
}
