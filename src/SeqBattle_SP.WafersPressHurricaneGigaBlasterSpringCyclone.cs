/*
 * Runs three special-move sequences for the ring battle as coroutines on the shared battle class:
 * a crush hit with its cleanup steps, a hurricane move in which the attacker circles the posts,
 * rebounds off a rope, launches the opponent upward and drops them, and a spring-cyclone move that
 * places the two fighters together and lifts them. Each sequence builds one info object from
 * G_SklUseID and G_SklHitID and passes it through its stage coroutines. Stages are chained with
 * yield return StartCoroutine, so each one starts from the positions and poses the previous stage
 * left. Damage is taken from the skill, adjusted by ACTUAL_SP_UpdateDmage and then shown. The
 * hurricane and spring-cyclone sequences end by setting the phase to TURNEND.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Beltelio;
using NORVIRIX;

public partial class SeqBattle : UIBase
{
#region ウェハース用
	/// <summary>
	/// Plays the impact of the press: shake, floor crack, hit stop, gauges, sound, onomatopoeia,
	/// damage pose and hit effect. The popup shows allDamage minus the receiver's getSklDmage
	/// value, so if the adjusted damage is 900 and the stored value is 600, the popup shows 300.
	/// </summary>
	IEnumerator WafersPressCrushMotion(WafersPressInfo _execInfo)
	{
		_execInfo.wafersPressBottomEffect.AnimationPlay();
		G_BoundEffect.SetBoundEx(40.0, 0.5f);
		GimicManager.Instance.SetGimicPrefab(_execInfo.rcvStatus.nowpos.x, _execInfo.rcvStatus.nowpos.y, GimicManager.GIMIC_OBJ_ID.CRACK, 5f);
		HitStop.Instance.SetHitStop(G_SklUseID, NIKU_ENUMS.HITTYPE.SKILL, true);
		_execInfo.atkLife.SetGaugeDisp(_execInfo.atkStatus.isMyClientEnemy);
		_execInfo.rcvLife.SetGaugeDisp(_execInfo.rcvStatus.isMyClientEnemy);
		SoundManagerUI.Instance.PlaySE(SeId.SE_28);
		_StartSkillOnomatopoeia(G_SklHitID, 30f, 50f);
		_execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
		_SetSkillHitEffect(G_SklUseID, G_SklHitID, (Vector2)_execInfo.rcvStatus.nowpos, 0.25f, false, _execInfo.isHitWeakPoint, _execInfo.atkStatus);
		// The weak-point flag from the info object selects the damage value; this unadjusted value
		// is what gets added to totalDamage at the end.
		int skillDamage = GetSkillDamageWeakCheck(G_SklHitID, _execInfo.isHitWeakPoint);
		int allDamage = (int)ACTUAL_SP_UpdateDmage(G_SklHitID, G_SklUseID, skillDamage, -1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST );
		int backupDamage = _execInfo.rcvStatus.getSklDmage();
		SetHitDmagePos(G_SklHitID, G_SklUseID, allDamage - backupDamage, false, false, true);
		yield return this.WaitForFixedSeconds(0.2f);
		
		// After the 0.2 s pause, every character in the ring gets move speed zero so that nobody
		// drifts while the press finishes.
		G_Ring.ChrList.ForEach(aChrStatus =>{
			aChrStatus.setMoveSpd(0f);
		});
		_execInfo.totalDamage += skillDamage;
	}
	/// <summary>
	/// Resets the receiver's rotation, pose and idle only when all three life checks pass; the jump
	/// effect is turned back on for both IDs even when the receiver is down.
	/// </summary>
	void WafersPressCleanup(WafersPressInfo _execInfo)
	{
		if (_execInfo.rcvStatus.chkAliveChara() && !_execInfo.rcvStatus.chkDeadChara() && !_execInfo.rcvStatus.chkLeaveChara())
		{
			_execInfo.rcvBall.SetOffsetRotZ(0f);
			_execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
			_execInfo.rcvBall.ChgChrIdleON();
		}
		_DispSpChrEffectJump(true, new int[]{G_SklUseID, G_SklHitID});
	}
	/// <summary>
	/// Sends the attacker on a turning jump to nowpos2 shifted by SD_ROT_ATACKJUMP4 on both axes.
	/// Idle and camera zoom-out wait until the jump reports WaitForConfReady, so they never start
	/// in mid-air.
	/// </summary>
	IEnumerator WafersPressAttackerCleanup(WafersPressInfo _execInfo)
	{
		_execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
		var targetPos = _execInfo.atkStatus.nowpos2 + new Vector2(SD_ROT_ATACKJUMP4, SD_ROT_ATACKJUMP4);
		_execInfo.atkBall.SetCommonJumpTurnTo(targetPos, 160, 4f, 0, 0);
		yield return StartCoroutine(_execInfo.atkBall.WaitForConfReady());
		_execInfo.atkBall.ChgChrIdleON();
		RingCamera.ZoomOUT(0.25f);
	}
#endregion

#region 火と旋風総閣歩非道螺旋弾
	public void PhaseHurricaneGigaBlasterStart()
	{
		_PhaseHurricaneGigaBlasterStart();
	}

	/// <summary>
	/// Forwards the first-call flag straight to _UpdateTagergetArrow.
	/// </summary>
	public void HurricaneGigaBlasterSkillArrow(bool _firstFlag)
	{
		_UpdateTagergetArrow(_firstFlag);
	}

	/// <summary>
	/// Marks the phase as SKLEXECWAIT and starts the sequence without waiting for it. The coroutine
	/// itself sets TURNEND once the last stage ends.
	/// </summary>
	void _PhaseHurricaneGigaBlasterStart()
	{
		G_SklUseID = G_Ring.G_PhaseID;
		StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VS1);
		SetPhaseSts(PHASE_STS.SKLEXECWAIT);
		StartCoroutine(_PhaseSP_HurricaneGigaBlaster());
		
	}
	IEnumerator _PhaseSP_HurricaneGigaBlaster()
	{
	G_SklUseID = G_Ring.G_PhaseID ;
		HurricaneGigaBlasterInfo execInfo = new HurricaneGigaBlasterInfo();
		execInfo.Initialize(G_SklUseID, G_SklHitID);
		// Gauges of participants flagged isMyClientEnemy are hidden here and shown again near the
		// end of HurricaneGigaBlasterCrashMotion.
		if(execInfo.rcvStatus.isMyClientEnemy)
		{
			execInfo.rcvLife.SetGuageDispOFF();
		}
		if(execInfo.atkStatus.isMyClientEnemy)
		{
			execInfo.atkLife.SetGuageDispOFF();
		}
		_DispSpChrEffectJump(false, new int[]{execInfo.atkId, execInfo.rcvId});
		execInfo.atkBall.ChgChrIdleOFF();
		execInfo.rcvBall.ChgChrIdleOFF();
		// The cut-in plays in full before any movement, and then the five stages run strictly one
		// after another.
		yield return StartCoroutine(StartToEndCutinCo(null, null, null));
		yield return StartCoroutine(HurricaneGigaBlasterToPostMotion(execInfo));
		yield return StartCoroutine(HurricaneGigaBlasterPostRotateMotion(execInfo));
		yield return StartCoroutine(HurricaneGigaBlasterToRopeMotion(execInfo));
		yield return StartCoroutine(HurricaneGigaBlasterAttackMotion(execInfo));
		yield return StartCoroutine(HurricaneGigaBlasterCrashMotion(execInfo));
		SetPhaseSts(PHASE_STS.TURNEND);
	}
	
	/// <summary>
	/// Runs the attacker in a straight line to the post picked by EnemyRingRightLeft, turned by +90
	/// to face the direction of travel. The duration grows with distance, magnitude/300*0.1, so a
	/// 600-unit run takes 0.2 s.
	/// </summary>
	IEnumerator HurricaneGigaBlasterToPostMotion(HurricaneGigaBlasterInfo _execInfo)
	{
		_execInfo.atkBall.BackFireOFF();
		// ボスを打つのに必要なFireも消しておく。
		if( RingCashManager.ChkBossUse() && RingCashManager.GetBossSlot() == _execInfo.atkId )
		{
			SetBossFireOFF(_execInfo.atkId) ;
		}

		_execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.ATACK);
		Vector3 startPos = _execInfo.atkStatus.nowpos;
		Vector3 endPos = HurricaneGigaBlasterInfo.GetPostPosition(_execInfo.EnemyRingRightLeft);
		float angle = ((Vector2)(endPos - startPos)).GetAngle();
		_execInfo.atkBall.SetOffsetRotZ(angle + 90f);
		yield return StartCoroutine(Fade.FloatFade((t) => {
			Vector3 position = Fade.Lerp(startPos, endPos, t, Easing.Linear);
			_execInfo.atkStatus.setNowPos(position);
		}, (endPos-startPos).magnitude/300f*0.1f));
	}

	/// <summary>
	/// ポストを1周するモーション。
	/// </summary>
	IEnumerator HurricaneGigaBlasterPostRotateMotion(HurricaneGigaBlasterInfo _execInfo)
	{
		// Waits one fixed update so the circling starts from the position the run to the post set.
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// 12 + 相手が端の場合0or1
		int Turns = 12 + _execInfo.EnemyRingRightLeft;
		bool isHighSpeed = false;
		// Leg i moves from post i+offset to post i+1+offset. Shake strength rises linearly from 1
		// toward 1.5 (with 12 legs, i=6 gives 1.25), while leg duration falls from 0.3 toward 0.1
		// with QuadOut easing.
		for(int i = 0; i < Turns; i++)
		{
			G_BoundEffect.SetBoundEndless(Mathf.Lerp(1f, 1.5f, (float)i / (float)Turns));
			float duration = Fade.Lerp(0.3f, 0.1f, (float)i / (float)Turns, Easing.QuadOut);
			// ポストを1周する予定の12番以外は均等割です。
			Vector2 startPos = (Vector2)HurricaneGigaBlasterInfo.GetPostPosition(i + _execInfo.EnemyRingRightLeft);
			Vector2 endPos = (Vector2)HurricaneGigaBlasterInfo.GetPostPosition(i + 1 + _execInfo.EnemyRingRightLeft);
			// The final leg ends at the out-post position instead of the next post, so the run to
			// the rope starts from there.
			if( i == Turns - 1 )
			{
				 endPos = (Vector2)HurricaneGigaBlasterInfo.GetOutPostPosition(i + 1 + _execInfo.EnemyRingRightLeft);
			}
			// From i == 2 onward, isHighSpeed stays true for every remaining leg, and the
			// afterimage is spawned only this once.
			if( i == 2 )
			{
				// 2周目に入ったら残像をだしつつ移動時間を加速する
				isHighSpeed = true;
				HurricaneGigaBlasterShowZanzou(_execInfo);
			}
			yield return StartCoroutine(HurricaneGigaBlasterPostToPostMotion(_execInfo, duration, startPos, endPos, isHighSpeed));
		}
	}

	/// <summary>
	/// Spawns the afterimage effect at the attacker's position, on the attacker's layer and under
	/// the parent of its character transform, scaled by 0.392 times chrScale. If GetSkillEffect
	/// returns null, nothing is spawned and zanzouEffect is not set.
	/// </summary>
	void HurricaneGigaBlasterShowZanzou(HurricaneGigaBlasterInfo _execInfo)
	{
		Vector3 effectPos = _execInfo.atkStatus.nowpos;
		var effectResource = GetSkillEffect();
		if(effectResource != null)
		{
			var nitorou = Instantiate(effectResource, effectPos, Quaternion.LookRotation(Vector3.forward)) as GameObject;
			NGUITools.SetLayer(nitorou, _execInfo.atkBall.gameObject.layer);
			nitorou.transform.parent = _execInfo.atkBall.G_TransChara.parent;
			nitorou.transform.Identify();
			nitorou.transform.localScale = Vector3.one * (0.392f * _execInfo.atkStatus.chrScale);
			nitorou.SetActive(true);
			_execInfo.zanzouEffect = nitorou.SafeGetComponent<HurricaneGigaBlasterEffect>();
			_execInfo.zanzouEffect.SetChrStatus(_execInfo.atkStatus);
			_execInfo.zanzouEffect.SetZanzouVisivility(true);
		}
	}

	/// <summary>
	/// Deactivates and destroys the afterimage only if one was stored;
	/// HurricaneGigaBlasterAttackMotion calls this after the kick.
	/// </summary>
	void HurricaneGigaBlasterHideZanzou(HurricaneGigaBlasterInfo _execInfo)
	{
		if(_execInfo.zanzouEffect)
		{
			_execInfo.zanzouEffect.gameObject.SetActive(false);
			GameObject.Destroy(_execInfo.zanzouEffect.gameObject);
		}
	}

	/// <summary>
	/// Moves the attacker from one point to the next while spinning. currentAngle is read from
	/// localRotation.z. angleRelease starts at the travel angle minus 295 and is raised in steps of
	/// SD_ROT_RETURNJUMP until it is no smaller than currentAngle. The travel then spins on through
	/// a further SD_ROT_RETURNJUMP plus 295.
	/// </summary>
	IEnumerator HurricaneGigaBlasterPostToPostMotion(HurricaneGigaBlasterInfo _execInfo, float _duration, Vector3 _startPos, Vector3 _endPos, bool _isHighSpeed)
	{
		_execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.ATACK);
		float currentAngle = _execInfo.atkBall.G_TransChara.localRotation.z;
		// 終わり
		var startToEndAngle = ((Vector2)(_endPos - _startPos)).GetAngle() ;
		float angleRelease = startToEndAngle - 295f;
		while(angleRelease < currentAngle)
		{
			angleRelease += SD_ROT_RETURNJUMP;
		}
		float angleEnd = angleRelease + SD_ROT_RETURNJUMP + 295f;
		SoundManagerUI.Instance.PlaySE(SeId.SE_125);
		// Only slow legs spend the first 20% of the duration spinning in place around axisPos;
		// high-speed legs skip this and start travelling at once.
		if(!_isHighSpeed)
		{
			Vector3 axisPos = _execInfo.atkStatus.nowpos;
			yield return StartCoroutine(Fade.FloatFade((t) => {
				float angle = Fade.Lerp(currentAngle, angleRelease, t);
				_execInfo.atkBall.SetOffsetRotZ(angle + 90f);
				Vector3 position = Vector3.up.GetZRotated(angle + 180f) * _execInfo.atkStatus.sizeH;
				position = Vector3.zero;
				_execInfo.atkStatus.setNowPos(axisPos + position);
			}, _duration * 0.2f));
		}
		var tmpStartPos = _execInfo.atkStatus.nowpos;
		var tmpEndPos = _endPos;
		var startToEnd = tmpEndPos - tmpStartPos;
		// The travel phase always takes 80% of the duration, so a high-speed leg lasts only 0.8 of
		// the duration it is given.
		yield return StartCoroutine(Fade.FloatFade((t) => {
			float angle = Fade.Lerp(angleRelease, angleEnd, t, Easing.QuadOut);
			_execInfo.atkBall.SetOffsetRotZ(angle + 90f);
			Vector3 position = Fade.Lerp(tmpStartPos, _endPos, t);
			float radius = _isHighSpeed ? 40f : 60f;
			// The sideways bulge is sin(pi*t)*radius along startToEnd rotated by KMO_TURN_ROT:
			// zero at both ends and largest at t=0.5, 40 units on high-speed legs and 60
			// otherwise.
			Vector3 offset = startToEnd.GetZRotated(KMO_TURN_ROT).normalized * Mathf.Sin(Mathf.PI * t) * radius;
			_execInfo.atkStatus.setNowPos(position + offset);
		}, _duration*0.8f));
		yield return YieldInstructionCache.WaitForFixedUpdate;
	}

	/// <summary>
	/// ポストからロープにぶつかるモーション。
	/// </summary>
	IEnumerator HurricaneGigaBlasterToRopeMotion(HurricaneGigaBlasterInfo _execInfo)
	{
		// The rope point keeps the receiver's y, with x forced to -315 when the enemy is on the
		// right and to 315 otherwise.
		Vector3 startPos = _execInfo.atkStatus.nowpos;
		Vector3 endPos = _execInfo.rcvStatus.nowpos;
		endPos.x = _execInfo.IsEnemyRingRight ? -315f : 315f;
		Vector3 toRopeVector = (endPos - startPos).normalized;
		float angleToRope = toRopeVector.GetAngleZ();
		_execInfo.atkBall.SetOffsetRotZ(angleToRope + 90f);
		// Ends the endless shake started while circling the posts.
		G_BoundEffect.SetBoundFinish();
		Vector3 tmpAtkPos = _execInfo.atkStatus.nowpos;
		// Wind-up: the body squashes to 0.75 height and pulls back 17 units against the run
		// direction over 0.2 s.
		yield return StartCoroutine(Fade.FloatFade((t) => {
			_execInfo.atkBall.SetBodyScale(new Vector2(1.0f, Fade.Lerp(1f, 0.75f, t, Easing.QuadOut)));
			_execInfo.atkStatus.setNowPos(tmpAtkPos - (toRopeVector * Fade.Lerp(0f, 17f, t, Easing.QuadOut)), false);
		}, 0.2f));
		// The body un-squashes over 0.1 s in parallel, while the awaited 0.3 s high-speed leg
		// carries the attacker to the rope point.
		StartCoroutine(Fade.FloatFade((t) => {
			_execInfo.atkBall.SetBodyScale(new Vector2(1.0f, Fade.Lerp(0.75f, 1f, t, Easing.QuadOut)));
		}, 0.1f));
		// ポストをきった速度と吹っ飛び速度は近い方がいい
		yield return StartCoroutine(HurricaneGigaBlasterPostToPostMotion(_execInfo, 0.3f, startPos, endPos, true));
	}

	/// <summary>
	/// The rope on the side facing the attacker is stretched (LT when the enemy is right), then the
	/// attacker winds up by 34 units over 0.5 s toward a target at x = ±275 on the receiver's y.
	/// </summary>
	IEnumerator HurricaneGigaBlasterAttackMotion(HurricaneGigaBlasterInfo _execInfo)
	{
		if(_execInfo.IsEnemyRingRight)
		{
			RingRope.Instance.StretchRopeAnime(NIKU_ENUMS.NIKUDIR.LT, 0.2f);
		}
		else
		{
			RingRope.Instance.StretchRopeAnime(NIKU_ENUMS.NIKUDIR.RT, 0.2f);
		}
		Vector3 startPos = _execInfo.atkStatus.nowpos;
		Vector3 endPos = _execInfo.rcvStatus.nowpos;
		endPos.x = _execInfo.IsEnemyRingRight ? 275f : -275f;
		float angleToEnemy = (endPos - startPos).GetAngleZ();
		_execInfo.atkStatus.setMoveDir(angleToEnemy);
		_execInfo.atkBall.SetOffsetRotZ(angleToEnemy + 90f);
		Vector3 tmpAtkPos = _execInfo.atkStatus.nowpos;
		Vector3 toEnemyVector = (endPos - startPos).normalized;
		yield return StartCoroutine(Fade.FloatFade((t) => {
			_execInfo.atkBall.SetBodyScale(new Vector2(1.0f, Fade.Lerp(1f, 0.75f, t, Easing.QuadOut)));
			_execInfo.atkStatus.setNowPos(tmpAtkPos - (toEnemyVector * Fade.Lerp(0f, 34f, t, Easing.QuadOut)), false);
		}, 0.5f));
		// Not awaited: the body recovers over DEVIL_WAIT_TIME while the shot and the hit go on.
		StartCoroutine(Fade.FloatFade((t) => {
			_execInfo.atkBall.SetBodyScale(new Vector2(1.0f, Fade.Lerp(0.75f, 1f, t, Easing.QuadOut)));
		}, DEVIL_WAIT_TIME));
		if(_execInfo.IsEnemyRingRight)
		{
			RingRope.Instance.ShootStretchRopeAnime(NIKU_ENUMS.NIKUDIR.LT);
		}
		else
		{
			RingRope.Instance.ShootStretchRopeAnime(NIKU_ENUMS.NIKUDIR.RT);
		}
		// キックの硬直
		_execInfo.atkBall.ShotFireON(false, 0f);
		// The 0.12 s dash is not awaited, and the hit comes after 0.1 s, so the hit effects fire
		// just before the attacker reaches the target.
		StartCoroutine(Fade.FloatFade((t) => {
			Vector3 position = Fade.Lerp(startPos, endPos, t);
			_execInfo.atkStatus.setNowPos(position);
		}, 0.12f));
		yield return this.WaitForFixedSeconds(0.1f);
		SoundManagerUI.Instance.PlaySE(SeId.SE_28);
		_SetSkillHitEffect(G_SklUseID, G_SklHitID, (Vector2)_execInfo.rcvStatus.nowpos, 0f, false, false, _execInfo.atkStatus);
		G_BoundEffect.SetBoundEx(60.0, 0.5f);
		// Launches the receiver by moving its offset from zero to 1000 up, then spins it through
		// five SD_ROT_RETURNJUMP turns in 0.2 s.
		_execInfo.rcvBall.SetOffsetMove(Vector2.zero, Vector2.up * 1000f, 3f);
		Coroutine offsetRot = StartCoroutine(Fade.FloatFade(t => {
			_execInfo.rcvBall.SetOffsetRotZ(Fade.Lerp(0f, 5 * SD_ROT_RETURNJUMP, t));
		}, 0.2f));
		StartCoroutine(_execInfo.rcvBall.ShadowScaleOut(0.15f, 0f, 0f, 0f));
		// Waits only for the spin, so the upward offset move keeps running during the following
		// 0.5 s wait.
		yield return offsetRot;
		// 0.5秒らしい
		yield return this.WaitForFixedSeconds(0.5f);
		SetCharaPat(G_SklUseID, NIKU_ENUMS.DISPPAT.WAIT);
		_execInfo.atkBall.ShotFireOFF();
		_execInfo.atkBall.SetOffsetRotZ(0f);
		_execInfo.atkBall.ChgChrIdleON();
		// The afterimage is removed after the attacker is back to idle.
		HurricaneGigaBlasterHideZanzou(_execInfo);
		yield return this.WaitForFixedSeconds(0.3f);
	}
	/// <summary>
	/// Places the receiver at the ring centre and drops its offset from 1000 up to zero. The
	/// receiver spins until IsConfReady turns true and is then held at 180.
	/// </summary>
	IEnumerator HurricaneGigaBlasterCrashMotion(HurricaneGigaBlasterInfo _execInfo)
	{
		var jumpStartPos = Vector2.up * 1000f;
		var jumpEndPos = Vector2.zero;
		_execInfo.rcvStatus.setNowPos(NIKU.RING_CENTER_POS3, false);
		_execInfo.rcvBall.SetOffsetMove(jumpStartPos, jumpEndPos, 2.5f);
		Coroutine offsetRot = StartCoroutine(Fade.FloatFade(t => {
			if(!_execInfo.rcvBall.IsConfReady())
			{
				_execInfo.rcvBall.SetOffsetRotZ(Fade.Lerp(0, 5*SD_ROT_RETURNJUMP+180f, t));
			}
			else
			{
				_execInfo.rcvBall.SetOffsetRotZ(180f);
			}
		}, 0.3f));
		StartCoroutine(_execInfo.rcvBall.ShadowScaleIn(0.15f, 0f, 0f, 0f));
		// Impact effects, crack and sound are held back until the landing reports ready.
		yield return StartCoroutine(_execInfo.rcvBall.WaitForConfReady());
		_SetSkillHitEffect(G_Ring.G_PhaseID, G_SklHitID, (Vector2)_execInfo.rcvStatus.nowpos, 0.25f, false, false, _execInfo.atkStatus);
		G_BoundEffect.SetBoundEx(60.0, 0.5f);
		Vector2 effectPos = (Vector2)_execInfo.rcvStatus.nowpos;
		GimicManager.Instance.SetGimicPrefab(effectPos.x, effectPos.y, GimicManager.GIMIC_OBJ_ID.CRACK, 5f);
		SoundManagerUI.Instance.PlaySE(SeId.SE_29);
		Vector3 tmpPos = _execInfo.rcvStatus.nowpos;
		// On landing, the receiver squashes to 0.75 height and sinks 17 units over 0.1 s, and the
		// code waits for readiness once more before working out damage.
		yield return StartCoroutine(Fade.FloatFade((t) => {
			_execInfo.rcvBall.SetBodyScale(new Vector2(1.0f, Fade.Lerp(1f, 0.75f, t, Easing.QuadOut)));
			var yNow = Fade.Lerp(0f, 17f, t, Easing.QuadOut);
			_execInfo.rcvStatus.setNowPos(tmpPos + (Vector3.down * yNow), false);
		}, 0.1f));
		yield return StartCoroutine(_execInfo.rcvBall.WaitForConfReady());
		// Damage here comes from GetSkillDmage without a weak-point check.
		_execInfo.SkillDamage = (int)GetSkillDmage(G_SklUseID);
		// 瀕死補正だけ
		var allDamage = (int)ACTUAL_SP_UpdateDmage(G_SklHitID, G_SklUseID, _execInfo.SkillDamage, -1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
		// WaitForFixedSeconds(1) 内部で吹っ飛んでる最中に出したい、WREST-1303
		SetHitDmagePos(G_SklHitID, -1, allDamage);
		yield return this.WaitForFixedSeconds(1f);

		// HP is read once here, and that value decides both whether the gauge is shown again and
		// whether the kill-flag branch runs.
		int enemyHp = _execInfo.rcvStatus.getHitpoint();
		if (_execInfo.rcvStatus.isEnemyAlive)
		{
			_execInfo.rcvBall.SetBodyScale(Vector3.one);
			Vector3 pos = _execInfo.rcvStatus.nowpos;
			// A receiver that survives does a short turning bounce in place, and the code waits
			// until the bounce reports ready.
			_execInfo.rcvBall.SetCommonJumpTurn(pos, pos, 30.0f, 6.0f, 180.0f, 90.0f, 0);
			yield return StartCoroutine(_execInfo.rcvBall.WaitForConfReady());
		}
		// 演出の影の効果をけすだけ
		_DispSpChrEffectJump(true, new int[]{_execInfo.atkId, _execInfo.rcvId});

		// こちらには魔源育成の仕様上表示しなければならない
		if(_execInfo.rcvStatus.isMyClientEnemy && enemyHp > 0)
		{
			_execInfo.rcvLife.SetGuageDispON();
		}
		if(_execInfo.atkStatus.isMyClientEnemy)
		{
			_execInfo.atkLife.SetGuageDispON();
		}
		//ダメージ量を表示する
		yield return StartCoroutine(spMobAnaStart(allDamage));
		if (_execInfo.rcvStatus.isEnemyAlive)
		{
			SetCharaPat(G_SklHitID, NIKU_ENUMS.DISPPAT.WAIT);
			_execInfo.rcvBall.SetOffsetRotZ(0f);
			_execInfo.rcvBall.ChgChrIdleON();
			// The power-down status (3, 0.5) is applied only to a receiver that is still alive.
			_SetPowerDownStatus(G_SklHitID, 3, 0.5f);
		}
		//KillCountの追加
		if( ChkCharaCom(G_SklHitID) && enemyHp <= 0 && !_execInfo.rcvStatus.isLBoss ) 
		{
			//相手の死亡処理フラグを落とす 終了はその他クリーンアップ処理で落ちる
			_execInfo.rcvStatus.setStatusFlag(NIKU_ENUMS.STS_FLAG.ALIVE);
		}
		// Stops the movement of every character before the turn ends.
		G_Ring.ChrList.ForEach((aStatus)=>{
			aStatus.setMoveSpd(0f);
		});
		yield return YieldInstructionCache.WaitForFixedUpdate;
	}
#endregion


#region スプリングサイクロン
	public void PhaseSP_SpringCyclone()
	{
		StartCoroutine(_PhaseSP_SpringCyclone());
	}

	/// <summary>
	/// Runs as one coroutine started by PhaseSP_SpringCyclone. The cut-in callback sets the
	/// receiver to the attack pose when the cut-in calls it, and TotalDamage is shown after both
	/// fighters are restored.
	/// </summary>
	IEnumerator _PhaseSP_SpringCyclone()
	{
		G_SklUseID = G_Ring.G_PhaseID;
		SpringCycloneInfo execInfo = new SpringCycloneInfo();
		execInfo.Initialize(G_SklUseID, G_SklHitID);
		yield return YieldInstructionCache.WaitForFixedUpdate;
		// 最大HPを見たいがために、ダメージの前のタイミングで呼びます。
		execInfo.CheckWeakPointHit();
		SpringCycloneInitialize(execInfo);

		yield return StartCoroutine(SpringCycloneCameraMoveMotion(execInfo));
		yield return StartCoroutine(SpringCycloneJumpMotion(execInfo));
		yield return this.WaitForFixedSeconds(0.2f);
		System.Action onRCShowStart = ()=>
		{
			SetCharaPat(G_SklHitID, NIKU_ENUMS.DISPPAT.ATACK);
		};
		yield return StartCoroutine(StartToEndCutinCo(null, null, onRCShowStart));
		yield return this.WaitForFixedSeconds(0.2f);

		yield return StartCoroutine(SpringCycloneSwingAndDropMotion(execInfo));
		yield return StartCoroutine(SpringCycloneEnemyRestoreMotion(execInfo));
		yield return StartCoroutine(spMobAnaStart(execInfo.TotalDamage));
		yield return StartCoroutine(SpringCycloneRestoreMotion(execInfo));
		SetPhaseSts(PHASE_STS.TURNEND);
	}

	/// <summary>
	/// Poses and places the pair: EnStartAngle is 0 when the enemy is on the right and 180
	/// otherwise. The attacker is offset by -MyHoldOffset on x and rotated to
	/// EnStartAngle+90+MyHoldOffsetAngle, and the receiver is rotated to EnStartAngle-90.
	/// </summary>
	void SpringCycloneInitialize(SpringCycloneInfo _execInfo)
	{
		_execInfo.atkBall.ChgChrIdleOFF();
		_execInfo.rcvBall.ChgChrIdleOFF();
		_execInfo.rcvBall.SetShadowOFF();
		_execInfo.EnStartAngle = _execInfo.IsEnemyRight ? 0f : 180f;
		SetCharaPat(G_SklUseID, NIKU_ENUMS.DISPPAT.ATACK);
		_execInfo.atkBall.SetOffsetPos(Vector2.right * -_execInfo.MyHoldOffset);
		float offsetRot1 = (float)(_execInfo.EnStartAngle + 90d + _execInfo.MyHoldOffsetAngle);
		_execInfo.atkBall.SetOffsetRotZ(offsetRot1);

		SetCharaPat(G_SklHitID, NIKU_ENUMS.DISPPAT.ATACK);
		float offsetRot2 = (float)(_execInfo.EnStartAngle - 90d);
		_execInfo.rcvBall.SetOffsetRotZ(offsetRot2);
		// スプリングサイクロンをする座標だと、ちょっと近すぎる。
		float myOffset = (_execInfo.atkStatus.sizeH + _execInfo.rcvStatus.sizeH) * 0.7f;
		_execInfo.EnemyOffset = (Vector3)NikuMath.GetAng2Vect(myOffset, _execInfo.EnStartAngle);
		_execInfo.rcvStatus.setNowPos(_execInfo.atkStatus.nowpos + _execInfo.EnemyOffset);
	}

	/// <summary>
	/// Zooms on the attacker, starts the one-vs-all special mode and hides the gauges of
	/// participants flagged isMyClientEnemy, then holds 0.25 s.
	/// </summary>
	IEnumerator SpringCycloneCameraMoveMotion(SpringCycloneInfo _execInfo)
	{
		RingCamera.ZoomINCHR(G_SklUseID, G_SklUseID, 0.25f);
		StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VSALL);
		if(_execInfo.rcvStatus.isMyClientEnemy)
		{
			_execInfo.rcvLife.SetGuageDispOFF();
		}
		if(_execInfo.atkStatus.isMyClientEnemy)
		{
			_execInfo.atkLife.SetGuageDispOFF();
		}
		yield return this.WaitForFixedSeconds(0.25f);
	}

	IEnumerator SpringCycloneJumpMotion(SpringCycloneInfo _execInfo)
	{
		_DispSpChrEffectJump(false, new int[]{_execInfo.atkId, _execInfo.rcvId});
		_execInfo.rcvBall.SetShadowOFF();
		// Not awaited: the attacker's shadow shrinks while both fighters rise.
		StartCoroutine(_execInfo.atkBall.ShadowScaleOut(0.5f, 0.4f, 0.4f, 0.4f));
		Vector2 jumpTopPos = Vector2.up * 250f;
		// Both offsets get the same value on every step, so the pair rises together by 250 units
		// over 0.3 s.
		yield return StartCoroutine(Fade.FloatFade((t) => {
			Vector2 offsetPos = Fade.Lerp(Vector2.zero, jumpTopPos, t, Easing.QuadOut);
			_execInfo.atkBall.SetOffsetPos(offsetPos);
			_execInfo.rcvBall.SetOffsetPos(offsetPos);
		}, 0.3f));
	}

	/// <summary>
	/// Swing and drop start together, and this stage ends only when both coroutines in the group
	/// have finished.
	/// </summary>
	IEnumerator SpringCycloneSwingAndDropMotion(SpringCycloneInfo _execInfo)
	{
		List<Coroutine> coroutineList = new List<Coroutine>();
		coroutineList.Add(StartCoroutine(SpringCycloneSwingMotion(_execInfo)));
		coroutineList.Add(StartCoroutine(SpringCycloneDropMotion(_execInfo)));
		yield return this.WaitForCoroutineGroup(coroutineList);
	}
#endregion
}
