/*
 * Drives the staged moves of a special skill from one SaintRagingOxInfo, which holds both
 * fighters' status and ball objects, their sizes, a directionModifier sign, the skill damage and
 * the effects. The rope stage hides the ring ropes, pulls both fighters into the ring centre with
 * the skill's own rope, lands a hit and spins the receiver. The flying stage makes two dive kicks
 * from alternate sides, and the final stage makes a higher rise with a shine particle, a heavier
 * hit, and a jump back to the attacker's initial position. Each hit runs BKUP_SP_UpdateDmage and
 * then SetHitDmagePos. The finish step shows the ring ropes again and restores the camera and
 * effects.
 */
using UnityEngine;
using System.Collections;
using NORVIRIX;

public partial class SeqBattle
{
	/*----------------------------------------------------------------------------*/
	/*! @brief	ロープアニメ
	*/
	/*----------------------------------------------------------------------------*/
	private IEnumerator _SaintRagingOx_RopeAnimation(SaintRagingOxInfo execInfo)
	{
		execInfo.RopeEfc.SetActive(true);
		RingRope.Instance.SetRopeDisp(NIKU_ENUMS.NIKUDIR.LT, false);
		RingRope.Instance.SetRopeDisp(NIKU_ENUMS.NIKUDIR.RT, false);
		
		// The sign of directionModifier sets the sides: below 0, the attacker is Left and the
		// receiver Right; at 0 or above, the reverse. The two are therefore always on opposite
		// sides.
		CommonRope.RopeSide atkRopeSide = execInfo.directionModifier < 0 ? CommonRope.RopeSide.Left : CommonRope.RopeSide.Right;
		CommonRope.RopeSide rcvRopeSide = execInfo.directionModifier >= 0 ? CommonRope.RopeSide.Left : CommonRope.RopeSide.Right;
		
		Vector2 atkStartPos = execInfo.atkStatus.nowpos2;
		Vector2 rcvStartPos = execInfo.rcvStatus.nowpos2;
		
		Vector2 impactPos = NIKU.RING_CENTER_POS3;
		
		// Over 0.3 s, both fighters ease with BackIn to RING_CENTER_POS3, each dragging its rope
		// end. Meanwhile the receiver's tilt eases from -45 to 0 degrees, mirrored by
		// directionModifier.
		yield return NORVIRIX.Fade.FloatFade((float _t) =>
		{
			Vector2 atkPos = NikuEase.Lerp(atkStartPos, impactPos, _t, NikuEase.EASING.BackIn);
			execInfo.atkStatus.setNowPos(atkPos);
			execInfo.atkBall.SetPos(atkPos);
			execInfo.RopeEfc.script.PullRope(atkRopeSide, atkPos);
			
			Vector2 rcvPos = NikuEase.Lerp(rcvStartPos, impactPos, _t, NikuEase.EASING.BackIn);
			execInfo.rcvStatus.setNowPos(rcvPos);
			execInfo.rcvBall.SetPos(rcvPos);
			execInfo.RopeEfc.script.PullRope(rcvRopeSide, rcvPos);
			
			float rotEaseRatio = NikuEase.Lerp(-45.0f, 0.0f, _t, NikuEase.EASING.ExpoIn);
			float rotZ = rotEaseRatio * execInfo.directionModifier;
			execInfo.rcvBall.SetOffsetRotZ(rotZ);
		}, 0.3f);
		
		// The hit effect is placed rcvSize to the receiver's side, in the direction given by
		// directionModifier.
		_SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, 
							execInfo.rcvStatus.nowpos2 + Vector2.right * execInfo.rcvSize * execInfo.directionModifier,
							0.25f, false, execInfo.isWeakPoint, execInfo.atkStatus, (5.0f/5.0f), 1.0f
		);
		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_29, 1.0f);
		
		int damage = (int)BKUP_SP_UpdateDmage(
				_rcvid: execInfo.rcvId, 
				_atkid: execInfo.atkId, 
				_skldmage:     execInfo.skillDmg, 
				_hitcnt:  3, 
				_hitCntType:  NIKU_ENUMS.HIT_COUNT_TYPE.LAST
				);
		SetHitDmagePos(execInfo.rcvId, execInfo.atkId, damage, false, false, true);
		
		// These offsets mark the receiver's head and feet, half of rcvSize from its centre;
		// rcvSize 80 gives +40 and -40. They are rotated by rotZ every frame so that the rope ends
		// follow the spinning body.
		Vector2 headRelativePos = Vector2.up   * execInfo.rcvSize / 2.0f;
		Vector2 feetRelativePos = Vector2.down * execInfo.rcvSize / 2.0f;
		// The attacker's jump to a point above the ring centre runs on its own; WaitForConfReady
		// at the end of this stage waits for it.
		execInfo.atkBall.SetCommonJumpTo(NIKU.RING_CENTER_POS2 + Vector2.up * (execInfo.atkSize + execInfo.rcvSize), 
											_height: 250.0f, 
											_speed  :   2.5f);
		
		yield return NORVIRIX.Fade.FloatFade((float _t) =>
		{
			/* 胴 */
			const float BODY_UP_LIMIT = 100.0f;
			// The body rises to as much as 100 units and comes back down, while the spin goes from
			// 0 to -450 degrees (one and a quarter turns), mirrored by directionModifier.
			float bodyOffsetPos = NikuEase.LerpWave(0.0f, BODY_UP_LIMIT, _t, NikuEase.EASINGWAVE.CubicOutInWave, 1.0f, 0.0f);
			execInfo.rcvBall.SetOffsetPos(Vector2.up * bodyOffsetPos);

			/* 回転値 */
			float rotEaseRatio = NikuEase.Lerp(0, -450.0f, _t, NikuEase.EASING.Linear);
			float rotZ = rotEaseRatio * execInfo.directionModifier;
			execInfo.rcvBall.SetOffsetRotZ(rotZ);
			
			/* ロープ */
			Vector2 impactPosAddOffset = impactPos + Vector2.up * bodyOffsetPos;
			execInfo.RopeEfc.script.PullRope(rcvRopeSide, impactPosAddOffset + Vector2Extensions.GetRotated(headRelativePos, rotZ) );
			execInfo.RopeEfc.script.PullRope(atkRopeSide, impactPosAddOffset + Vector2Extensions.GetRotated(feetRelativePos, rotZ) );
			
		}, 0.3f);
		
		execInfo.rcvLife.HideDamageAnime();
		
		yield return execInfo.atkBall.WaitForConfReady();
	}
	
	/*----------------------------------------------------------------------------*/
	/*! @brief	飛翔速攻
	*/
	/*----------------------------------------------------------------------------*/
	private IEnumerator _SaintRagingOx_FlyingAttack(SaintRagingOxInfo execInfo)
	{
		// The loop runs twice, and leftAttack flips at the end of each pass. With
		// directionModifier at 0 or above, the first kick flies out to x = -300 and the second to
		// x = +300.
		const float HW_POWER_ON_TIME  = 0.05f;
		bool leftAttack = execInfo.directionModifier >= 0;
		for (int i = 0; i < 2; ++i)
		{
			/* 飛ぶ準備 */
			Vector2 atkStartPos = execInfo.atkStatus.nowpos2;
			float atkFlyX = leftAttack ? -300.0f : 300.0f;
			Vector2 atkFlyPos   = new Vector2(atkFlyX, 440.0f);
			
			float startAngle    = execInfo.atkBall.GetOffsetRotZ();
			// flyAngle is the direction angle from the start point to the fly point, offset by -90
			// degrees, and it is used as the ball's tilt.
			float flyAngle      = Vector2Extensions.GetAngleZ(atkFlyPos - atkStartPos)  - 90.0f;
			
			// During this HW_POWER_ON_TIME (0.05 s) step, the ball tilts toward the flight path
			// and the wings open to 45 degrees.
			yield return  NORVIRIX.Fade.FloatFade((float _t) =>
			{
				/* 現在位置から、飛び立つ位置まで動かす */
				float atkBallAngle = NikuEase.Lerp(startAngle, flyAngle, _t, NikuEase.EASING.QuadOut);
				execInfo.atkBall.SetOffsetRotZ(atkBallAngle);
				
				/* 浮いたら、羽を広げる */
				float wingAngle =  NikuEase.Lerp(0, 45.0f, _t, NikuEase.EASING.QuadIn);
				execInfo.Body.script.AdjustWingAngle(wingAngle);
			}, HW_POWER_ON_TIME);
			
			// The camera zooms to the fly point, then the attacker rises there over 0.3 s while
			// its tilt returns to 0 and the wings swing from 45 to -60 degrees.
			RingCamera.ZoomInFree(atkFlyPos.x, atkFlyPos.y, 0.25f);
			yield return NORVIRIX.Fade.FloatFade((float _t) =>
			{
				/* 空中での姿を制御する */
				float wingAngle =  NikuEase.Lerp(45.0f, -60.0f, _t, NikuEase.EASING.QuadOut);
				execInfo.Body.script.AdjustWingAngle(wingAngle);
				
				/* 飛び出す位置に行く */
				Vector2 atkpos = NikuEase.Lerp(atkStartPos, atkFlyPos, _t, NikuEase.EASING.QuadOut);
				execInfo.atkStatus.setNowPos(atkpos);
				
				/* 元に戻す */
				float atkBallAngle = NikuEase.Lerp(flyAngle, 0.0f, _t, NikuEase.EASING.QuadIn);
				execInfo.atkBall.SetOffsetRotZ(atkBallAngle);
			}, 0.3f);
			
			yield return NORVIRIX.Fade.FloatFade((float _t) =>
			{
				/* 空中での姿を制御する */
				float wingAngle =  NikuEase.Lerp(60.0f, 0.0f, _t, NikuEase.EASING.QuadIn);
				execInfo.Body.script.AdjustWingAngle(wingAngle);
			}, 0.1f);
			
			yield return this.WaitForFixedSeconds(0.1f);
			
			/* ドロップキックしに行く */
			Vector2 targetPos    = execInfo.rcvStatus.nowpos2 + Vector2.up * execInfo.atkSize;
			float   dropKickAngle = Vector2Extensions.GetAngleZ(atkFlyPos - targetPos)  - 90.0f;
			
			RingCamera.ZoomOUT(0.2f);
			// The wing easing is given _t * 2, so it runs at twice the rate of the dive.
			yield return NORVIRIX.Fade.FloatFade((float _t) =>
			{
				/* 空中での姿を制御する */
				float wingAngle =  NikuEase.Lerp(0, 45.0f, _t * 2.0f, NikuEase.EASING.QuadOut);
				execInfo.Body.script.AdjustWingAngle(wingAngle);
				
				/* 飛び出す位置に行く */
				Vector2 atkpos = NikuEase.Lerp(atkFlyPos, targetPos, _t, NikuEase.EASING.QuadIn);
				execInfo.atkStatus.setNowPos(atkpos);
				
				/* 斜めにする */
				float angle = NikuEase.Lerp(0, dropKickAngle, _t, NikuEase.EASING.QuadOut);
				execInfo.atkBall.SetOffsetRotZ(angle);
				
			}, 0.2f);
			
			_SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, 
								execInfo.rcvStatus.nowpos2 + Vector2.right * execInfo.rcvSize * execInfo.directionModifier,
								0.25f, false, execInfo.isWeakPoint, execInfo.atkStatus, (5.0f/5.0f), 1.0f);
			Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_29, 1.0f);
	
			// Each kick is one damage update with a hit count of 3 marked LAST, followed by its
			// damage display.
			int damage = (int)BKUP_SP_UpdateDmage(
					_rcvid: execInfo.rcvId, 
					_atkid: execInfo.atkId, 
					_skldmage:     execInfo.skillDmg, 
					_hitcnt:  3, 
					_hitCntType:  NIKU_ENUMS.HIT_COUNT_TYPE.LAST
					);
			SetHitDmagePos(execInfo.rcvId, execInfo.atkId, damage, false, false, true);
			
            G_BoundEffect.SetBoundEx(100.0d, HW_POWER_ON_TIME, false, 5);  
			yield return NORVIRIX.Fade.FloatFade((float _t) =>
			{
				/* 体を地面に叩き落とす */
				float DOWN_ANGLE = 5.0f;
				// The receiver is pushed down by as much as 20 units and comes back, so it looks
				// driven into the mat.
				float bodyOffsetPos = NikuEase.LerpWave(0.0f, 20.0f, _t, NikuEase.EASINGWAVE.QuadOutInWave, DOWN_ANGLE, 0.0f);
				execInfo.rcvBall.SetOffsetPos(Vector2.down * bodyOffsetPos);
			}, 0.2f);
			
			leftAttack = !leftAttack;
		}
	}
	
	/*----------------------------------------------------------------------------*/
	/*! @brief	闘牛巴閃化
	*/
	/*----------------------------------------------------------------------------*/
	private IEnumerator _SaintRagingOx_FinalAttack(SaintRagingOxInfo execInfo)
	{
		// The final attack rises straight above the ring centre (x = 0) to a height of 440 +
		// atkSize, which is higher than the flying kicks' 440. The camera zoom here takes 0.5 s.
		const float HW_POWER_ON_TIME  = 0.05f;
		
		/* 飛ぶ準備 */
		Vector2 atkStartPos = execInfo.atkStatus.nowpos2;
		Vector2 atkFlyPos   = new Vector2(0.0f, 440.0f + execInfo.atkSize);
		
		float startAngle    = execInfo.atkBall.GetOffsetRotZ();
		yield return NORVIRIX.Fade.FloatFade( (_t) =>
		{
			/* 現在位置から、飛び立つ位置まで動かす */
			float atkBallAngle = NikuEase.Lerp(startAngle, 0.0f, _t, NikuEase.EASING.QuadOut);
			execInfo.atkBall.SetOffsetRotZ(atkBallAngle);
			
			/* 浮いたら、羽を広げる */
			float wingAngle =  NikuEase.Lerp(0, 45.0f, _t, NikuEase.EASING.QuadIn);
			execInfo.Body.script.AdjustWingAngle(wingAngle);
		}, HW_POWER_ON_TIME);
		
		RingCamera.ZoomInFree(0.0f, atkFlyPos.y, 0.5f);
		
		yield return NORVIRIX.Fade.FloatFade( (_t) =>
		{
			/* 空中での姿を制御する */
			float wingAngle =  NikuEase.Lerp(45.0f, -60.0f, _t, NikuEase.EASING.QuadOut);
			execInfo.Body.script.AdjustWingAngle(wingAngle);

			/* 飛び出す位置に行く */
			Vector2 atkpos = NikuEase.Lerp(atkStartPos, atkFlyPos, _t, NikuEase.EASING.QuadOut);
			execInfo.atkStatus.setNowPos(atkpos);
		}, 0.8f);
		
		// With the shine particle, the onomatopoeia and the sound running, the wings settle over
		// 0.5 s, the attacker hovers for 2 s, and then the particle is turned off.
		execInfo.ShineParticle.SetActive(true);
		_StartSkillOnomatopoeia(execInfo.atkId, 2.0f * execInfo.atkSize, -2.0f * execInfo.atkSize);
		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_171, 1.0f);

		yield return NORVIRIX.Fade.FloatFade( (_t) =>
		{
			/* 空中での姿を制御する */
			float wingAngle =  NikuEase.Lerp(-60.0f, 0.0f, _t, NikuEase.EASING.QuadIn);
			execInfo.Body.script.AdjustWingAngle(wingAngle);
			
		}, 0.5f);
		
		
		yield return this.WaitForFixedSeconds(2.0f);
		
		execInfo.ShineParticle.SetActive(false);
		
		/* ドロップキックしに行く */
		Vector2 targetPos    = execInfo.rcvStatus.nowpos2 + Vector2.up * execInfo.atkSize;
		float   dropKickAngle = Vector2Extensions.GetAngleZ(atkFlyPos - targetPos)  - 90.0f;
		
		RingCamera.ZoomOUT(0.2f);
		yield return NORVIRIX.Fade.FloatFade((float _t) =>
		{
			/* 空中での姿を制御する */
			float wingAngle =  NikuEase.Lerp(0, 45.0f, _t * 2.0f, NikuEase.EASING.QuadOut);
			execInfo.Body.script.AdjustWingAngle(wingAngle);
			
			/* 飛び出す位置に行く */
			Vector2 atkpos = NikuEase.Lerp(atkFlyPos, targetPos, _t, NikuEase.EASING.QuadIn);
			execInfo.atkStatus.setNowPos(atkpos);
			
			/* 斜めにする */
			float angle = NikuEase.Lerp(0, dropKickAngle, _t, NikuEase.EASING.QuadOut);
			execInfo.atkBall.SetOffsetRotZ(angle);
		}, 0.2f);
		
		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_28, 1.0f);
		
		const float IMPACT_WAIT_TIME  = 0.1f;
		// The heaviest shake of the skill (150 over 0.1 s) comes with a hit stop on the attacker.
		G_BoundEffect.SetBoundEx(150.0d, IMPACT_WAIT_TIME, false, 5);  
		HitStop.Instance.SetHitStop(execInfo.atkId, NIKU_ENUMS.HITTYPE.SKILL, true, 0.0f);
		
		_SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, 
							execInfo.rcvStatus.nowpos2 + Vector2.right * execInfo.rcvSize * execInfo.directionModifier,
							0.25f, false, execInfo.isWeakPoint, execInfo.atkStatus, (5.0f/5.0f), 1.0f
		);
		
		// The final hit uses a hit count of 8, against 3 for each earlier hit.
		int damage = (int)BKUP_SP_UpdateDmage(
				_rcvid: execInfo.rcvId, 
				_atkid: execInfo.atkId, 
				_skldmage:     execInfo.skillDmg, 
				_hitcnt:  8, 
				_hitCntType:  NIKU_ENUMS.HIT_COUNT_TYPE.LAST
				);
		SetHitDmagePos(execInfo.rcvId, execInfo.atkId, damage, false, false, true);
		
		yield return NORVIRIX.Fade.FloatFade((float _t) =>
		{
			/* 体を地面に叩き落とす */
			float DOWN_ANGLE = 10.0f;
			float bodyOffsetPos = NikuEase.LerpWave(0.0f, 20.0f, _t, NikuEase.EASINGWAVE.QuadOutInWave, DOWN_ANGLE, 0.0f);
			execInfo.rcvBall.SetOffsetPos(Vector2.down * bodyOffsetPos);
		}, 0.25f);
		
		// This step is started and not awaited, so the receiver's spin and the rope snap play
		// while the attacker's jump back begins below. The rope ends spring with ElasticOut from
		// rcvSize / 2 out to 300 units on each side of the centre.
		StartCoroutine(NORVIRIX.Fade.FloatFade((float _t) =>
		{
			/* 空中での姿を制御する */
			float wingAngle =  NikuEase.Lerp(45.0f, 0.0f, 2.0f, NikuEase.EASING.QuadOut);
			execInfo.Body.script.AdjustWingAngle(wingAngle);
			
			
			/* 地面に叩き落とす */
			const float BODY_DOWN_LIMIT = 100.0f;
			const float BOUND_ANGLE = -90.0f;
			float bodyOffsetPos = NikuEase.LerpWave(0.0f, BODY_DOWN_LIMIT, _t, NikuEase.EASINGWAVE.QuadOutInWave, 1.0f, 0.0f);
			execInfo.rcvBall.SetOffsetPos(Vector2.down * bodyOffsetPos);

			/* 回転値 */
			float rotEaseRatio = NikuEase.Lerp(BOUND_ANGLE, -450.0f, _t, NikuEase.EASING.Linear);
			float rotZ = rotEaseRatio * execInfo.directionModifier;
			execInfo.rcvBall.SetOffsetRotZ(rotZ);

			/* ロープ */
			const float mul = 300.0f;
			float roperight = NikuEase.Lerp(execInfo.rcvSize / 2.0f, mul, _t, NikuEase.EASING.ElasticOut);
			
			execInfo.RopeEfc.script.PullRope(CommonRope.RopeSide.Left,
				(Vector2)NIKU.RING_CENTER_POS2 + Vector2.left * roperight
				);
			execInfo.RopeEfc.script.PullRope(CommonRope.RopeSide.Right,
				(Vector2)NIKU.RING_CENTER_POS2 + Vector2.right * roperight
				);

		}, 0.2f));
		
		/* 所定の位置に戻ったことにする */
		execInfo.atkBall.SetCommonJumpTurnTo(execInfo.atkInitialPos, 250.0f, 2.5f, 0.0f, 0);
	}
	
	/*----------------------------------------------------------------------------*/
	/*! @brief	終了処理
	*/
	/*----------------------------------------------------------------------------*/
	private void _SaintRagingOx_Finish(SaintRagingOxInfo execInfo)
	{
		// Restores the camera zoom and both ring ropes hidden by the rope stage, clears the skill
		// effects and re-enables the attacker's effects. The receiver's effects and rotation are
		// restored only if it is still alive.
		RingCamera.ZoomOUT(0.25f);
		RingRope.Instance.SetRopeDisp(NIKU_ENUMS.NIKUDIR.LT, true);
		RingRope.Instance.SetRopeDisp(NIKU_ENUMS.NIKUDIR.RT, true);
		execInfo.ClearEffects();
		execInfo.atkStatus.ToggleAllEffects(true);
		
		if(execInfo.rcvStatus.isEnemyAlive)
		{
			execInfo.rcvStatus.ToggleAllEffects(true);
			execInfo.rcvBall.SetOffsetRotZ(0.0f);
		}
	}
}
