/*
 * Builds a fresh DisasterMerryGoRoundInfo, prepares it, sets the phase to SKLEXECWAIT and then
 * starts the sequence coroutine without waiting for it.
 */
using UnityEngine;
using Niku.Models;
using Niku.Models.Data;

public partial class SeqBattle
{
	public void PhaseDisasterMerryGoRoundStart()
	{
		_PhaseSP_DisasterMerryGoRound_Start();
	}
	public void DisasterMerryGoRoundSkillArrow(bool _firstFlag)
	{
		_UpdateArrow(_firstFlag);
	}
	private void _PhaseSP_DisasterMerryGoRound_Start()
	{
		var execInfo = new DisasterMerryGoRoundInfo();
		_DisasterMerryGoRound_Preparation(execInfo);
		SetPhaseSts(PHASE_STS.SKLEXECWAIT);
		StartCoroutine(_PhaseSP_DisasterMerryGoRound(execInfo));		
	}
}
