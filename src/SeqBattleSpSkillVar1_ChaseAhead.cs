/*
 * Animates a special-skill hit as coroutines that share one LegLariat2Info. They cover an attacker
 * recoil jump, a rise-and-dive attack on the receiver, a short jump away, and a knockback in which
 * the receiver may strike up to four more targets. Each damaging step adds its id to
 * execInfo.hitIdSet and its damage to execInfo.totalDamage, so all steps must work on the same
 * info object. The knockback loop moves characters by hand each fixed update and clamps them to
 * fixed bounds. It ends once no tracked character moves without reaching a bound.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Beltelio;

using static NIKU_ENUMS;

using NORVIRIX;

public partial class SeqBattle : UIBase 
{
	private IEnumerator LegLariat2BackJumpMotion(LegLariat2Info execInfo)
	{
		//レグラリアット仰け反る
		//常に当たったやつの反対方向
		var targetPos = NikuMath.GetBackToRopePos( (Vector2)execInfo.atkInitialPos , (Vector2)(execInfo.atkInitialPos + Vector3Extensions.GetZRotated(Vector3.right,(float)G_LastAtkDir )  ));
		
		execInfo.atkStatus.HideLifeGaugeIfMyClientEnemy();
		
		execInfo.atkBall.SetCommonJumpTurnTo(targetPos
										 , 250f										// v 初速は?
										 , 2f										// t 		
										 , 0f										// d 仰け反りからキャストなし
										 , 4);
		
		// Waits until the ball reports its jump set-up ready, so the camera zoom below starts only
		// after the jump is configured.
		yield return StartCoroutine(execInfo.atkBall.WaitForConfReady());
		
		//カメラが仰け反り位置 初速に間に合ってない場合がある
		RingCamera.ZoomINCHR(execInfo.atkId , execInfo.atkId , 0.2f );
		
		
		execInfo.atkBall.ChgChrIdleOFF();
		
		//仰け反り確定
		yield return this.WaitForFixedSeconds(0.25f);	
	}
	
	
	private IEnumerator LegLariat2AttackMotion( LegLariat2Info execInfo)
	{
	
		//キャスト位置
		var fallStartPos = execInfo.atkStatus.nowpos;
		
		// fallEndPos stops short of the receiver's centre by its sizeH along the
		// attacker-to-receiver line; e.g. attacker at (0,0), receiver at (100,0) with sizeH 20
		// gives (80,0).
		var atkToRcv = execInfo.rcvStatus.nowpos - execInfo.atkStatus.nowpos;
		//着地位置 ... 真実は着地しないけど...
		var fallEndPos = execInfo.rcvStatus.nowpos - (atkToRcv.normalized * execInfo.rcvStatus.sizeH);		
		
		
		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE (SeId.SE_58);

		// The offset climbs from zero to 300 units up while the world position stays put; the dive
		// later eases this same offset back to zero.
		var startPos = Vector3.zero;
		var endPos = Vector3.up * 300f;
		
		execInfo.atkBall.SetOffsetMove( (Vector2)startPos  
									, (Vector2)endPos
									, 5.5f );
		
		
		yield return StartCoroutine(execInfo.atkBall.WaitForConfReady());
		
		yield return this.WaitForFixedSeconds(0.08f);	
		
		
		
		//ヒット位置にいく
		var _zang = NikuMath.GetPoint2Ang( (execInfo.atkStatus.nowpos2 + (Vector2)endPos) , execInfo.rcvStatus.nowpos2);
		// Adds 90 degrees to the angle from the raised point to the receiver and wraps values of
		// 360 or more; e.g. 300 becomes 390, then 30.
		_zang += 90f;
		if ( _zang >= 360f ){
			_zang %= 360f;
		}
		
		execInfo.atkBall.SetOffsetRotZ ( (float)_zang , true );
		
		RingCamera.ZoomOUT (0.2f );	//先にズームアウトする　
		
		yield return this.WaitForFixedSeconds(0.4f);	
		

		var dist = Vector2.Distance(fallStartPos,fallEndPos);
		// Duration grows with the dive length: a distance of twice ARROW_LX3 gives DEVIL_WAIT_TIME
		// plus 0.2 seconds.
		var duration = DEVIL_WAIT_TIME + (0.1f * (dist / ARROW_LX3));
		
		
		// Each step moves the ball and the character record to the same QuadOut-eased point and
		// lowers the offset from endPos to startPos, so the rise is undone as the attacker reaches
		// fallEndPos.
		yield return StartCoroutine(Fade.FloatFade( _t => {
			execInfo.atkBall.SetPos ( NikuEase.Lerp(fallStartPos,fallEndPos,_t , NikuEase.EASING.QuadOut)  );
			SetCharaPosi ( execInfo.atkId , NikuEase.Lerp( fallStartPos , fallEndPos , _t , NikuEase.EASING.QuadOut )  ); 
		
			execInfo.atkBall.SetOffsetPos( NikuEase.Lerp(endPos,startPos,_t , NikuEase.EASING.QuadOut ));
		},duration));


		charaDispUpdate();
		
		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE (SeId.SE_33);
		
		SetCharaPat(execInfo.atkId,NIKU_ENUMS.DISPPAT.WAIT); 
		
		execInfo.atkBall.SetOffsetRotZ (0f,false);	//戻して
		execInfo.atkBall.ChgChrIdleOFF();
		
		
		
		// This hit passes 10 as the hit count to BKUP_SP_UpdateDmage; the knockback hits below
		// pass 3.
		var skillDamage = GetSkillDamageWeakCheck( execInfo.rcvId , execInfo.isHitWeakPoint );		
		
		_SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, execInfo.rcvStatus.nowpos, 0.25f, false, false, execInfo.atkStatus);
		execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
		
		//ダメージ値更新
		var damage = BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId , skillDamage , 10 , NIKU_ENUMS.HIT_COUNT_TYPE.LAST);

		execInfo.hitIdSet.Add(execInfo.rcvId);
		
		SetHitDmagePos( execInfo.rcvId , execInfo.atkId , (int)damage , false , false , true);
		
		execInfo.totalDamage += (int)damage;
	}
	
	
	
	
	
	private IEnumerator LegLariat2JumpTurn(LegLariat2Info execInfo)
	{
		
		
		yield return this.WaitForFixedSeconds(0.2f);	
		//捌き無しの飛ばし
		var offsetPos = (execInfo.rcvInitialPos - execInfo.atkInitialPos ).normalized;
		// offsetPos is the unit direction from attacker to receiver at the start, so the target
		// lies 70 units behind the attacker's current position; e.g. a receiver straight to the
		// right puts it 70 units to the left.
		var targetPos = execInfo.atkStatus.nowpos - (offsetPos * 70f) ;
		execInfo.atkBall.SetCommonJumpTurnTo(targetPos
										 , 80f										// v 初速は?
										 , 2f										// t 		
										 , 0f										// d 仰け反りからキャストなし
										 , 3);
	}
	
	
	private bool LegLariat2CheckMoveId(int checkId,List<int> hitIdList)
	{
		// Linear scan of the at most four ids collected by the knockback loop.
		return hitIdList.Exists(aId=>(aId==checkId));
	}
	
	
	private IEnumerator LegLariat2FukitobashiMotion(LegLariat2Info execInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		
		//	フキ飛ばしタイマーをON
		var moveFlag = true;

		var skillDamage = 0;
		var hitwait = 0f;
		var hitIdList = new List<int>();
		
		// The attacker is stopped and the receiver is sent along G_LastAtkDir at the first
		// speed-table entry; chained targets get the same direction and speed when struck.
		execInfo.atkStatus.setMoveSpd(0.0);
		SetCharaPat(execInfo.rcvId,NIKU_ENUMS.DISPPAT.DMAGE); 
		execInfo.rcvStatus.setMoveDir(G_LastAtkDir);
		execInfo.rcvStatus.setMoveSpd(NIKU_DATA.G_NomalSpeed2MovTbl[0].Range);
		
		var _rank = StageDataManager.Instance.GetCharaSkillRank1( execInfo.atkId );
		_StartSkillOnomatopoeia( execInfo.atkId , 30f , 50f );
		
		// While hitwait is positive, a tick only counts it down, so nothing moves and no collision
		// is checked. This gives a 0.1-second pause at the start and a 0.06626636-second pause
		// after each new contact.
		hitwait = 0.1f;
		while (moveFlag) {

			if( hitwait > 0f ){
				hitwait -= Time.fixedDeltaTime;
			}else {
				
				// The flying receiver is the body that strikes others; a character counts as
				// struck when its distance to it is at most the sum of both sizeH values.
				var atkStatus = execInfo.rcvStatus;
				for(var id=0;id<20;id++)
				{
					ChrStatus checkStatus = G_Ring.ChrList[id];
					if( id == execInfo.rcvId )continue;
					if( ! checkStatus.isTargetChr() ) continue;
					// hitIdList lives across ticks, so at most four distinct targets are chained
					// in total, each only once.
					if (hitIdList.Count >= 4) continue;
					
					if( LegLariat2CheckMoveId(id,hitIdList) ) continue;
					
					var dist = Vector2.Distance(checkStatus.nowpos,atkStatus.nowpos);
					if( dist > ( atkStatus.sizeH + checkStatus.sizeH)){
						continue;
					}
					
					Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE (SeId.SE_20);
					
					checkStatus.setMoveDir(G_LastAtkDir);
					checkStatus.setMoveSpd(  NIKU_DATA.G_NomalSpeed2MovTbl[0].Range);
					
					var isHitWeakPoint = ChkHitWeak(id, execInfo.rcvId , -1 , true , false , false );
					
					skillDamage = GetSkillDamageWeakCheck( id , isHitWeakPoint );
	
					var damage = BKUP_SP_UpdateDmage(id,execInfo.atkId,skillDamage , 3 , NIKU_ENUMS.HIT_COUNT_TYPE.LAST);

					execInfo.hitIdSet.Add(id);
					
					SetHitDmagePos(id , execInfo.atkId , (int)damage , false , false , true);
					execInfo.totalDamage += (int)damage;
					
					// The hit effect is placed at the midpoint between the two bodies.
					var medpos = NikuMath.GetMedPoint(atkStatus.nowpos2 , checkStatus.nowpos2);
					
					_SetSkillHitEffect(execInfo.atkId, id, medpos , 0.2f , true , isHitWeakPoint , execInfo.atkStatus );
					
					checkStatus.chrBall.ChgChrFace(NIKU_ENUMS.DISPPAT.DMAGE);
					
					hitwait = 0.06626636f;
					hitIdList.Add(id);
				}
				
				//範囲内の判定にかける
				moveFlag = false;

				// Only the receiver and chained targets that are in use, alive, not summons,
				// visible and still moving are advanced. moveFlag goes back to true if any of them
				// moves without reaching a bound. If none qualifies, the loop ends at once.
				for(var id=0;id<20;id++)
				{
					
					ChrStatus checkStatus = G_Ring.ChrList[id];
					
					if( ! checkStatus.chkUseChara()  ) continue;
					if(  ! checkStatus.isEnemyAlive) continue;
					
					if(  checkStatus.chkSummonsChara() ) continue;
					if( checkStatus.IsInvisible ) continue ;
					if( id != execInfo.rcvId && ! LegLariat2CheckMoveId(id,hitIdList) ) continue;
					
					if( checkStatus.getMoveSpd() == 0.0f ) continue;
					
					float px = checkStatus.nowpos.x;
					float py = checkStatus.nowpos.y;
					
					
					var tmpspd = checkStatus.getMoveSpd2Val(0 , 0);
					var tmpdir = checkStatus.getMoveDir();
					
					var tmpmov = NikuMath.GetAng2Vect (tmpspd , tmpdir);
					
					float mx = tmpmov.x;
					float my = tmpmov.y;
					
					bool hit_x = false;
					bool hit_y = false;
					
					
					
					// Advances the position by one step of its current speed and direction, then
					// clamps it so its edge stays 2 units inside x -300 to 300 and y -260 to 440;
					// a clamp on either axis counts as a bound hit.
					px += mx;
					if (px - checkStatus.sizeH <= -300f) {
						px = -300f + checkStatus.sizeH +2f;
						hit_x = true;
					}
					if (px + checkStatus.sizeH >= 300f ) {
						px = 300f - checkStatus.sizeH -2f;
						hit_x = true;
					}
					
					py += my;
					if (py - checkStatus.sizeH <= -260f ) {
						py = -260f + checkStatus.sizeH +2f;
						hit_y = true;
					}
					if (py + checkStatus.sizeH >= 440f ) {
						py = 440f - checkStatus.sizeH -2f;
						hit_y = true;
					}
					
					if( checkStatus.getMoveSpd() != 0.0 ) { 
						SetHitRope (px, py , hit_x , hit_y , false); // 跳ね返せる座標に戻せるか無いか
					}
					
					checkStatus.setNowPos(new Vector3(px,py,checkStatus.nowpos.z )
										  ,false );
					
					
					// A bound hit deals damage, stops the character and plays the knockback, so a
					// chained target takes damage twice: once on contact and once here.
					if ( hit_y || hit_x ) {
						
						var isHitWeakPoint = ChkHitWeak(id, execInfo.rcvId , -1 , true , false , false );
						
						skillDamage = GetSkillDamageWeakCheck( id , isHitWeakPoint );
						
						_SetSkillHitEffect(execInfo.atkId, id, checkStatus.nowpos, 0.5f, false, isHitWeakPoint, execInfo.atkStatus );
						
						var damage = BKUP_SP_UpdateDmage(id,execInfo.atkId,skillDamage , 3 , NIKU_ENUMS.HIT_COUNT_TYPE.LAST);

						execInfo.hitIdSet.Add(id);
						
						SetHitDmagePos(id , checkStatus.chrid , (int)damage , false , false , true);
						execInfo.totalDamage += (int)damage;
						
						checkStatus.setMoveSpd(0.0);
						Singleton<SoundManagerUI>.Instance.PlaySE (SeId.SE_34);
						
						checkStatus.chrBall.SetKnockBack();
					}else {
						moveFlag = true;
					}
					
				}	
				
			}
		

			yield return YieldInstructionCache.WaitForFixedUpdate;
		}

	
		//--以下動かしたキャラの状態を一旦もとに戻す
		for(var id=0;id<20;id++)
		{
			// Resets pose, rotation and speed for every used, alive, non-summon character, not
			// only those moved above.
			ChrStatus targetStatus = G_Ring.ChrList[id];
			
			if( ! targetStatus.chkUseChara() )continue;
			if( ! targetStatus.isEnemyAlive) continue;
			if( targetStatus.chkSummonsChara() ) continue;

			SetCharaPat(id,NIKU_ENUMS.DISPPAT.WAIT); 
			targetStatus.chrBall.SetOffsetRotZ(0.0f,false);
			targetStatus.setMoveSpd(0.0);
		}
	
		execInfo.atkBall.BottomFireOFF();
	}
	
	
	
}
