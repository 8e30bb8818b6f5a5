/*
 * Runs a special skill through the out-of-ring, horse-attack, jump-back, lift, tower-bridge and
 * resolve coroutines, then ends the turn. A TowerBridgeInfo built from G_SklUseID and G_SklHitID
 * carries the weak-point result, damage and running totalDamage through every step. Extra targets
 * in TargetIDs have their damage settled after the horse attack. The main receiver's damage is
 * settled only after the resolve step. Both amounts add up for spMobAnaStart.
 */
using NORVIRIX;
using UnityEngine;

using System.Collections;
using System.Collections.Generic;

using static NIKU_ENUMS;

using Beltelio;
using Niku;

public partial class SeqBattle
{
	public void PhaseSP_TowerBridge()
	{
		StartCoroutine( _PhaseSP_TowerBridge() );
	}
	
	/// <summary>
	/// Forwards the first-call flag to _UpdateTagergetArrow unchanged.
	/// </summary>
	public void TowerBridgeSkillArrow(bool _firstFlag)
	{
		_UpdateTagergetArrow(_firstFlag);
	}
	
	private IEnumerator _PhaseSP_TowerBridge()
	{
		// The phase is set before the KUMO_SPD_WAIT delay and stays set until TURNEND at the end
		// of the animation.
		SetPhaseSts(SeqBattle.PHASE_STS.SKLEXECWAIT);

		yield return this.WaitForFixedSeconds(KUMO_SPD_WAIT);

		var execInfo = new TowerBridgeInfo();
		
		execInfo.Initialize(G_SklUseID, G_SklHitID);
		
		execInfo.isWeakPoint = ChkHitWeak(G_SklHitID, G_SklUseID, -1, true, false, false);
		execInfo.skillDmg 	 = GetSkillDamageWeakCheck( G_SklHitID, execInfo.isWeakPoint);
		
		
		_TowerBridge_Preparation(execInfo);
		
		yield return StartCoroutine(_TowerBridge_Animation(execInfo));
	}
	
	private void _TowerBridge_Preparation(TowerBridgeInfo execInfo)
	{
		execInfo.atkBall.BackFireOFF();
		execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
		
		execInfo.atkBall.ChgChrIdleOFF();
		execInfo.atkStatus.HideLifeGaugeIfMyClientEnemy();
		
		execInfo.atkBall.SetOffsetRotZ (0f,false);
		
		
		execInfo.rcvBall.ChgChrIdleOFF();
		execInfo.rcvStatus.HideLifeGaugeIfMyClientEnemy();
		
		_DispSpChrEffectJump(false, G_SklHitID, G_SklUseID);
	}
	
	
	private IEnumerator _TowerBridge_Animation(TowerBridgeInfo execInfo)
	{
		yield return StartCoroutine(_TowerBridge_OutOfRing(execInfo));

		yield return StartCoroutine(_TowerBridge_HorseAttack(execInfo));
		
		yield return this.WaitForFixedSeconds(KUMO_SPD_WAIT);		
		
		// Every target except the main receiver has its damage settled with zero extra damage, and
		// the result is added to totalDamage.
		execInfo.TargetIDs.ForEach
		(
			checkId => 
			{
				if(checkId != execInfo.rcvId)
				{
					var damage = ACTUAL_SP_UpdateDamageWithAddStatus(checkId , execInfo.atkId , 0 , 0 , NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
	
					SetHitDmagePos(checkId , execInfo.atkId , 0 , false , false , true);
					execInfo.totalDamage += (int)damage;
				}
			}
		);
		
		StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VS1,true);
		
		CommonDropOtherToFilterBack((SpAttackVar1vsBase)execInfo
			, new List<ChrStatus>{execInfo.atkStatus,execInfo.rcvStatus} );
		
		yield return StartCoroutine(_TowerBridge_JumpBackToRing(execInfo));

		yield return this.WaitForFixedSeconds(0.2f);	
		
		yield return StartCoroutine(this.StartToEndCutinCo(null, null, null));
		yield return this.WaitForFixedSeconds(0.2f);	

		yield return StartCoroutine(_TowerBridge_LiftEnemy(execInfo));
		yield return this.WaitForFixedSeconds(0.5f);	
		
		yield return StartCoroutine(_TowerBridge_TowerBridge(execInfo));
		
		yield return StartCoroutine(_TowerBridge_Resolve(execInfo));

		
		// The main receiver is settled after the resolve step, and its damage is added on top of
		// the extra targets' total.
		var mainDamage = ACTUAL_SP_UpdateDamageWithAddStatus(execInfo.rcvId , execInfo.atkId , 0 , 0 , NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
		SetHitDmagePos(execInfo.rcvId , execInfo.atkId , 0 , false , false , true);
		execInfo.totalDamage += (int)mainDamage;
		
		yield return StartCoroutine(spMobAnaStart(execInfo.totalDamage));
		
		_TowerBridge_Cleanup(execInfo);
		
		SetPhaseSts(SeqBattle.PHASE_STS.TURNEND);
	}
	
	private IEnumerator _TowerBridge_OutOfRing(TowerBridgeInfo execInfo)
	{
		var startPos = execInfo.atkStatus.nowpos2;
		// The attacker moves horizontally to x = -600 times HorizontalModifier and keeps its y.
		var endPos = new Vector2( -600f * execInfo.HorizontalModifier, startPos.y );
		
		// The hop height is twice the attacker's sizeH; e.g. sizeH 30 gives 60 units, blended by
		// the wave easing over 0.4 seconds.
		var peakHeight = 2f * execInfo.atkStatus.sizeH;
		
		yield return StartCoroutine( Fade.FloatFade(_t => 
		{
				var movePos = NikuEase.Lerp(startPos, endPos, _t, NikuEase.EASING.Linear);
				execInfo.atkStatus.setNowPos(movePos);
				
				var jumpHeight = NikuEase.LerpWave(0, peakHeight, _t, NikuEase.EASINGWAVE.QuadOutInWave);
				execInfo.atkBall.SetOffsetPos( Vector2.up * jumpHeight );
		},
		0.4f));
	}
	
}
