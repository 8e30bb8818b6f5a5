/*
 * Runs a two-character special skill from start to turn end as one fixed sequence of coroutines
 * over a single PALOSpecialInfo. The steps are set-up, a rolling jump onto the receiver, camera
 * zoom and cut-in, face and star effects, a squash, damage, a spinning jump off, and clean-up. The
 * info object carries three things between steps: the weak-point result and damage from set-up to
 * the damage step, the two effect objects from set-up to the steps that show and destroy them, and
 * totalDamage from the return jump to spMobAnaStart. Flags set in the rolling jump and effects
 * hidden in set-up are restored only in the exit step.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Beltelio;

using static NIKU_ENUMS;

using NORVIRIX;

public partial class SeqBattle : UIBase 
{
	public void PhaseSP_PALOSpecial()
	{
		StartCoroutine(_PhaseSP_PALOSpecial());	
	}
	
	private IEnumerator _PhaseSP_PALOSpecial()
	{
		yield return this.WaitForFixedSeconds(0.5f);	
		
		PALOSpecialInfo sklInfo = new PALOSpecialInfo(G_SklUseID, G_SklHitID);
		
		PALOSpecialSetUp(sklInfo);
		yield return StartCoroutine(PALOSpecialAtkRolling(sklInfo));

		yield return StartCoroutine(RingCamera.Instance.zoomInChrCoroutine( sklInfo.rcvId , sklInfo.atkId , 0.25f  ));
		
		yield return StartCoroutine(this.StartToEndCutinCo(null, null, null));
		
		yield return StartCoroutine(PALOSpecialEffectAnimation(sklInfo));
		
		yield return StartCoroutine(PALOSpecialRcvSquash(sklInfo));
		
		yield return StartCoroutine(PALOSpecialUpdateDamage(sklInfo));
		
		yield return StartCoroutine(PALOSpecialReturnJump(sklInfo));
		
		yield return StartCoroutine(spMobAnaStart( sklInfo.totalDamage ));
		
		yield return StartCoroutine(PALOSpecialExit(sklInfo));
		
		SetPhaseSts(PHASE_STS.TURNEND);
	}
	
	
	private void PALOSpecialSetUp(PALOSpecialInfo _sklInfo)
	{
		
		// Weak-point check and damage are fixed here, before any motion, and reused later by
		// PALOSpecialUpdateDamage.
		_sklInfo.hitWeak = ChkHitWeak(_sklInfo.rcvId, _sklInfo.atkId , -1 , true , false , false );
		_sklInfo.hitDamage = GetSkillDamageWeakCheck( _sklInfo.rcvId , _sklInfo.hitWeak );
		
		
		StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VS1,true);
		
		// Hides jump effects, fire, idle motion, life gauge and damage animation for both
		// characters; PALOSpecialExit turns them back on.
		PALOSpecialAllEffectsOnOff(false, _sklInfo.atkId, _sklInfo.rcvId);

		_sklInfo.smileEffect = new SpSkillEffect<GameObject>(_sklInfo.atkBall.G_TransChrBase.gameObject);
		
		_sklInfo.starEffect = new SpSkillEffect<GameObject>(_sklInfo.atkBall.G_TransChrBase.gameObject,SpSkillEffectPrefabType.Other,"Star");
		
		
		// Divides chrScale by the cached character size; e.g. a cached size of 2 with chrScale 1
		// gives 0.5 on x and y.
		var size = 1f/ RingCashManager.GetCharaSize (_sklInfo.atkId) * _sklInfo.atkStatus.chrScale;
		
		
		_sklInfo.smileEffect.localScale =  new Vector3(size,size,1f);
		_sklInfo.starEffect.localScale =  new Vector3(size,size,1f);
		// The star sits to the attacker's right at 1.3 times its sizeH.
		_sklInfo.starEffect.localPosition =  Vector3.right * _sklInfo.atkStatus.sizeH * 1.3f;
	}
	
	
	private IEnumerator PALOSpecialExit(PALOSpecialInfo _sklInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		
		if( _sklInfo.smileEffect != null )
		{
			_sklInfo.smileEffect.Destroy();
			_sklInfo.smileEffect = null;
		}
		
		if( _sklInfo.starEffect != null )
		{
			_sklInfo.starEffect.Destroy();
			_sklInfo.starEffect = null;
		}
		
		PALOSpecialAllEffectsOnOff(true, _sklInfo.atkId);
		
		if( isChrAlive(_sklInfo.rcvId) )
		{
			_sklInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
			_sklInfo.rcvBall.SetOffsetRotZ(0f,false);
			
			PALOSpecialAllEffectsOnOff(true, _sklInfo.rcvId);
		}
		
		
		_sklInfo.atkStatus.clrStatusFlag(NIKU_ENUMS.STATUS_FLAG.SIDE_RL);
		_sklInfo.rcvStatus.clrStatusFlag(NIKU_ENUMS.STATUS_FLAG.FREE_RL);
		
		yield return StartCoroutine(RingCamera.Instance.zoomOutCoroutine( 0.25f ));
	}
	
	private IEnumerator PALOSpecialAtkRolling(PALOSpecialInfo _sklInfo)
	{
		yield return this.WaitForFixedSeconds (0.5f);
		
		
		_sklInfo.atkStatus.setStatusFlag(NIKU_ENUMS.STATUS_FLAG.SIDE_RL);
		_sklInfo.rcvStatus.setStatusFlag(NIKU_ENUMS.STATUS_FLAG.FREE_RL);
		
		
		var edRot = _sklInfo.firstHitLeftFlg ? KUMO_ROT_DOWNPC : SD_ROT_RETURNJUMP;
		var stPos = _sklInfo.atkPos;
		// The end point stacks the attacker on the receiver, raised by the sum of both sizeH
		// values; e.g. 30 and 25 give 55 units.
		var edPos = _sklInfo.rcvPos + Vector3.up * (_sklInfo.rcvStatus.sizeH + _sklInfo.atkStatus.sizeH);
		
		// Over 0.3 seconds the position moves linearly, the rotation turns from 0 to edRot, and
		// the offset follows a wave easing between zero and 150 units up.
		yield return StartCoroutine(Fade.FloatFade( _t => {
			_sklInfo.atkStatus.setNowPos(NikuEase.Lerp(stPos,edPos,_t, NikuEase.EASING.Linear));
			_sklInfo.atkBall.SetOffsetRotZ(NikuEase.Lerp( 0f, edRot,_t, NikuEase.EASING.Linear));
			_sklInfo.atkBall.SetOffsetPos(NikuEase.LerpWave(Vector3.zero,Vector2.up * 150f,_t, NikuEase.EASINGWAVE.QuadOutInWave));
		},0.3f));
		
		_sklInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE (SeId.SE_34);
	}
	
	private IEnumerator PALOSpecialEffectAnimation(PALOSpecialInfo _sklInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		
		_sklInfo.smileEffect.SetActive(true);
		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE (SeId.SE_159);
		
		yield return this.WaitForFixedSeconds(0.4f);
		
		_sklInfo.starEffect.SetActive(true);

		yield return this.WaitForFixedSeconds(0.4f);
	}
	
	private IEnumerator PALOSpecialRcvSquash(PALOSpecialInfo _sklInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		
		// This SetBoundEndless is paired with the SetBoundFinish at the end of this step; the
		// damage step starts it again and the return jump finishes it.
		G_BoundEffect.SetBoundEndless(3d);
		
		List<Coroutine> crList = new List<Coroutine>();
		
		var stScale = 1f;
		var edScale = 0.8f;
		// The squish and the downward press run side by side; WaitForCoroutineGroup waits for
		// both, so the step lasts as long as the longer one.
		crList.Add(StartCoroutine(_sklInfo.rcvBall.SquishAnimation(stScale,edScale,1.0f)));
		
		// The attacker's offset sinks by half the receiver's sizeH.
		var edPosY = _sklInfo.rcvStatus.sizeH * 0.5f;
		crList.Add(StartCoroutine(Fade.FloatFade( _t => {
			_sklInfo.atkBall.SetOffsetPos(NikuEase.Lerp(Vector3.zero,Vector2.down * edPosY,_t, NikuEase.EASING.Linear));
		},0.8f)));
		
		yield return this.WaitForCoroutineGroup(crList);
		
		G_BoundEffect.SetBoundFinish();
	}
	
	private IEnumerator PALOSpecialUpdateDamage(PALOSpecialInfo _sklInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		
		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE (SeId.SE_29);
		
		_StartSkillOnomatopoeia(_sklInfo.atkId,130f,150f,true);
		
		_SetSkillHitEffect(_sklInfo.atkId, _sklInfo.rcvId, _sklInfo.rcvPos, 0.2f , false , _sklInfo.hitWeak , _sklInfo.atkStatus);
		
		G_BoundEffect.SetBoundEndless(3d);
		
		//ダメージ値更新
		_sklInfo.rcvStatus.ShowLifeGaugeIfMyClientEnemy();
		
		var backupDamage = _sklInfo.rcvStatus.getSklDmage();
		
		// The hit count comes from _GetSkillHitNum, cast to int.
		var tmpDamage = BKUP_SP_UpdateDmage(_sklInfo.rcvId , _sklInfo.atkId , _sklInfo.hitDamage ,
											(int)_GetSkillHitNum() , NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
		
		SetHitDmagePos(_sklInfo.rcvId , _sklInfo.atkId , (int)tmpDamage , false , false , false);
		
		//ダメージが出る時間
		yield return this.WaitForFixedSeconds(0.3f);
	}
	
	private IEnumerator PALOSpecialReturnJump(PALOSpecialInfo _sklInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		
		// An x of exactly 0 counts as the left side.
		var atkLeftSideFlg = ( _sklInfo.atkPos.x <= 0) ? true : false;
		
		_sklInfo.rcvLife.ShowDamageAnime();
		
		// Undoes the squash scale and offsets before the jump, so it starts from the neutral pose.
		_sklInfo.rcvBall.SetBodyScale(Vector2.one);
		_sklInfo.rcvBall.SetBodyOffset( Vector2.zero );
		_sklInfo.atkBall.SetOffsetPos(Vector2.zero);
		
		G_BoundEffect.SetBoundFinish();
		
		var rcvRot = ( atkLeftSideFlg ) ?  90f : KMO_TURN_ROT;
		_sklInfo.rcvBall.SetOffsetRotZ(rcvRot,false);
		
		// Two full spins, with the sign chosen by side.
		var edAtkRot = ( atkLeftSideFlg ) ?  -720f : 720f;
		
		var stAtkPos = _sklInfo.atkPos;
		var edAtkPos = _sklInfo.rcvPos;
		// The attacker lands past the receiver, 2.5 times the receiver's sizeH from its centre on
		// the right when starting left, else on the left; e.g. sizeH 40 gives 100 units.
		edAtkPos += ( atkLeftSideFlg ) ?  
			Vector3.right * (_sklInfo.rcvStatus.sizeH * 2.5f) : Vector3.left * ( _sklInfo.rcvStatus.sizeH * 2.5f );
		
		yield return StartCoroutine(Fade.FloatFade( _t => {
			
			_sklInfo.atkBall.SetOffsetRotZ(NikuEase.Lerp( 0f, edAtkRot,_t, NikuEase.EASING.Linear));
			_sklInfo.atkBall.SetOffsetPos(NikuEase.LerpWave(Vector3.zero,Vector2.up * 150f,_t, NikuEase.EASINGWAVE.QuartOutInWave));
			_sklInfo.atkStatus.setNowPos(NikuEase.Lerp(stAtkPos,edAtkPos,_t, NikuEase.EASING.Linear));
			
		},0.3f));
		
		// totalDamage is assigned, not added, so it holds this call's result alone; spMobAnaStart
		// reads it next.
		_sklInfo.totalDamage = (int)ACTUAL_SP_UpdateDamageWithAddStatus(_sklInfo.rcvId , _sklInfo.atkId , 0 , 0 , NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
		
		SetHitDmagePos(_sklInfo.rcvId,_sklInfo.atkId,0,false,false,true);
	}
	
	/// <summary>
	/// Every listed id is toggled the same way; set-up passes both ids, while the exit restores the
	/// receiver only if it is still alive.
	/// </summary>
	private void PALOSpecialAllEffectsOnOff(bool _b, params int[] _ids )
	{
		foreach(var targetId in _ids)
		{
			var targetStatus = G_Ring.ChrList[targetId];
			
			var targetBall = G_ChrBall[targetId];
			
			var targetLife = G_ChrLife[targetId];
			
			_DispSpChrEffectJump(_b, targetId);
			
			targetBall._DispBossFire(_b);
			
			if( _b )
			{
				targetStatus.ShowLifeGaugeIfMyClientEnemy();
				targetBall.ChgChrIdleON();
				targetBall.BackFireReStart();
				
				targetLife.ShowDamageAnime();
			}else
			{
				targetStatus.HideLifeGaugeIfMyClientEnemy();
				
				targetBall.ChgChrIdleOFF();
				targetBall.BackFireStop();
				
				targetLife.HideDamageAnime();
			}
		}
	}
	
}
