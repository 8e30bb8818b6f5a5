/*
 * Two special-skill animations for SeqBattle, built as Unity coroutines that move characters
 * through per-frame callbacks from Fade.FloatFade and wait on fixed-time delays. The first skill
 * is split into phase coroutines. Each phase takes one shared execution data object and reads the
 * attacker and receiver ids, status, ball and skill effect from it, and ApplyDamage writes
 * totalDamage back into it. The second skill starts from PhaseSP_MadDogTooth. MadDogToothMain then
 * runs setup, throw, cut-in, fall, bites, landing and damage, a mob animation and exit strictly
 * one after another, passing one MadDogToothInfo between them. Each bite books damage through
 * BKUP_SP_UpdateDmage, the total is taken only after the receiver lands, and the exit sets the
 * phase to TURNEND.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using NORVIRIX;
using Beltelio;

public partial class SeqBattle : UIBase{

	#region SpSkill魔獣牙最速3K_波動拳アーク/疾風 -Crow beak and gale to the cutler angle-

	/// <summary>
	/// Arcs the attacker toward a point above ring center over 0.3 s, dips it briefly, then snaps
	/// it to the target and plays the hit, sound, shake and crack effects. The coroutine ends only
	/// after the crack animation and a further 0.5 s.
	/// </summary>
	private IEnumerator _MozuNoHayaniezashi_CrowBeakScissor(MozuNoHayaniezashiExecutionData execData) {
		Vector3 startPos  = execData.AtkPos;
		Vector3 targetPos = NIKU.RING_CENTER_POS3 + Vector3.up * execData.atkStatus.sizeH;
		StartCoroutine(execData.atkBall.ShadowScaleOut(0.25f, 0, 0, 0));
		// Latch so the ATACK pattern is set once, on the first frame the rate passes 0.5, not on
		// every later frame.
		bool isMidPointReached = false;

		yield return StartCoroutine(Fade.FloatFade((_t) => {
			var rate = 0f;
			// Rate reaches 0.5 at 80% of the time and 1 at the end, so the second half of the path
			// takes a fifth of the time.
			if (_t < 0.8f) {	// 80%は上昇
				rate = Fade.Lerp(0, 0.5f, _t / 0.8f);
			} else {			// 残りは切り下ろし
				rate = Fade.Lerp(0.5f, 1f, (_t - 0.8f) / 0.2f);
			}

			if (!isMidPointReached && rate > 0.5f) {
				isMidPointReached = true;
				SetCharaPat(execData.atkId, NIKU_ENUMS.DISPPAT.ATACK);
			}

			// move
			var posOffset = Fade.Lerp(startPos, targetPos, rate, Easing.QuadInOut);
			// x maps rate to 0..180 degrees, so y is a sine hump. At rate 0.5, sin(90°) = 1 and
			// the offset peaks at 300. At rate 0 and 1 it is 0.
			var x = 180 * rate;
			var y = 300 * (float)System.Math.Sin(x / 180 * System.Math.PI);
			execData.atkStatus.setNowPos(posOffset);
			execData.atkBall.SetOffsetPos(new Vector2(0, y));
		}, 0.3f));

		// Taken after the arc so the following dip of up to 17 units is measured from where the
		// arc left the attacker.
		Vector3 curAtkPos = execData.AtkPos;
		yield return StartCoroutine(Fade.FloatFade((_t) => {
			var ratet = NikuMath.LerpWave(0, 1, _t);

			var maekaeriPos = Fade.Lerp(0, 17, ratet, Easing.QuadOut);
			execData.atkStatus.setNowPos(curAtkPos - Vector3.up * maekaeriPos);
		}, 0.1f));

		//最後はキャラを止めておく
		SetCharaPat(execData.atkId, NIKU_ENUMS.DISPPAT.ATACK);
		// Sets the final position, offset and rotation directly, so the end state does not depend
		// on the last fade frame.
		execData.atkStatus.setNowPos(targetPos);
		execData.atkBall.SetOffsetPos(Vector3.zero);
		execData.atkBall.SetOffsetRotZ(0, false);

		HitEffectManager.Instance.SetHitEffectPos(HitEffectManager.HIT_TYPE_STS.HITEFFECT_MAKIBISHI, 0, 85.0f, 0.25f);
		SoundManagerUI.Instance.PlaySE(SeId.SE_21);
		
		G_BoundEffect.SetBoundEx(10, 0.2f);

		execData.atkSkillObject.SetActive(true);
		execData.atkSkillEffect.ShowCrack();

		// The 0.5 s pause starts only once the crack animation reports it has finished.
		yield return execData.atkSkillEffect.WaitForCrackAnimation();

		yield return this.WaitForFixedSeconds(0.5f);
	}

	/// <summary>
	/// Shows the skill object and raises the attacker 200 units over DEVIL_WAIT_TIME. The same
	/// eased rate drives Pull, so the effect and the character move together. It then switches to
	/// the waiting jump and returns only when the ball is ready.
	/// </summary>
	private IEnumerator _MozuNoHayaniezashi_PullRing(MozuNoHayaniezashiExecutionData execData) {
		execData.atkSkillObject.SetActive(true);
		execData.atkSkillEffect.SetPriority(840);	// 敵よりは後ろにしなきゃいけない, 左equipIconよりは前に

		Vector3 curAtkPos = execData.AtkPos;
		yield return StartCoroutine(Fade.FloatFade((_t) => {
			var offsetRate = Fade.Lerp(0, 1, _t, Easing.QuadOut);

			// At offsetRate 1 the attacker sits exactly 200 units above curAtkPos.
			execData.atkStatus.setNowPos(curAtkPos + Vector3.up * offsetRate * 200);
			execData.atkSkillEffect.Pull(offsetRate);
		}, DEVIL_WAIT_TIME));
		
		SetCharaPat(execData.atkId, NIKU_ENUMS.DISPPAT.WAIT);
		execData.atkBall.SetWaitJump();

		yield return StartCoroutine(execData.atkBall.WaitForConfReady());
	}
	
	/// <summary>
	/// Squashes the attacker for 0.2 s, scaling the body height toward 0.75 and sinking up to 17
	/// units, then launches its offset 1000 units upward at speed 3. It waits until the ball
	/// reports ready.
	/// </summary>
	private IEnumerator _MozuNoHayaniezashi_JumpOut(MozuNoHayaniezashiExecutionData execData) {
		Vector3 curAtkPos = execData.AtkPos;
		yield return StartCoroutine(Fade.FloatFade((_t) => {
			var ratet = NikuMath.LerpWave(0, 1, _t);

			var sizeScale = Fade.Lerp(1, 0.75f, ratet, Easing.QuadOut);
			var maekaeriPos = Fade.Lerp(0, 17, ratet, Easing.QuadOut);
			execData.atkBall.SetBodyScale(new Vector2(1.0f, sizeScale));
			execData.atkStatus.setNowPos(curAtkPos - Vector3.up * maekaeriPos);
		}, 0.2f));

		SoundManagerUI.Instance.PlaySE(SeId.SE_58, 1.0f);

		execData.atkBall.SetOffsetMoveTo(Vector2.up * 1000, 3);
		yield return StartCoroutine(execData.atkBall.WaitForConfReady());
	}

	/// <summary>
	/// Raises draw priority first, then stacks the attacker on the receiver above ring center with
	/// the receiver turned 180 degrees. Both offsets are pulled back to zero before damage is
	/// applied.
	/// </summary>
	private IEnumerator _MozuNoHayaniezashi_Execute(MozuNoHayaniezashiExecutionData execData) {
		yield return StartCoroutine(_MozuNoHayaniezashi_ChangePriority(true, execData));

		// Ring center plus 200 upward; the receiver is placed here.
		var conePeakPosition		= NIKU.RING_CENTER_POS3 + Vector3.up * 200;
		execData.rcvStatus.setNowPos(conePeakPosition);
		// RcvPos is read after the receiver has been placed on the previous line, so these two
		// lines must stay in this order.
		execData.atkStatus.setNowPos(execData.RcvPos + Vector3.up * execData.atkStatus.sizeH);
		execData.rcvBall.SetOffsetRotZ(180, false);

		SetCharaPat(execData.atkId, NIKU_ENUMS.DISPPAT.ATACK);
		SetCharaPat(execData.rcvId, NIKU_ENUMS.DISPPAT.DMAGE);

		execData.atkBall.ChgChrIdleOFF();
		execData.rcvBall.ChgChrIdleOFF();

		execData.atkBall.SetOffsetMoveTo(Vector2.zero, 5);
		execData.rcvBall.SetOffsetMoveTo(Vector2.zero, 5);
		// Both moves are already running, so the second wait adds time only if the receiver is
		// slower than the attacker.
		yield return StartCoroutine(execData.atkBall.WaitForConfReady());
		yield return StartCoroutine(execData.rcvBall.WaitForConfReady());

		_MozuNoHayaniezashi_ApplyDamage(execData);
		
		yield return this.WaitForFixedSeconds(0.5f);

		execData.atkSkillOtherObject.SetActive(true);

		// 衝突してすこし止める
		yield return this.WaitForFixedSeconds(0.3f);

	}

	/// <summary>
	/// Stuns the receiver, then computes totalDamage from oneHitDamage and the hit count in the
	/// skill's SP setting. It then plays hit effect, onomatopoeia, a 40/0.4 shake, sound and hit
	/// stop, and shows totalDamage.
	/// </summary>
	private void _MozuNoHayaniezashi_ApplyDamage(MozuNoHayaniezashiExecutionData execData) {
		//スタンエフェクト発生
		execData.rcvBall.SetBatStatusEffect(NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.STUN, 2, 0, false);
		// ダメージ
		execData.totalDamage = (int)BKUP_SP_UpdateDmage(execData.rcvId, execData.atkId, execData.oneHitDamage, SpClasses.GetSingleSpSetting(execData.SpType).GetSkillHitNum(), NIKU_ENUMS.HIT_COUNT_TYPE.LAST);

		_SetSkillHitEffect(execData.atkId, execData.rcvId, execData.rcvStatus.nowpos2, 0.2f, false, execData.isHitWeak, execData.atkStatus);

		_StartSkillOnomatopoeia(execData.rcvId);
		G_BoundEffect.SetBoundEx(40, 0.4f);
		SoundManagerUI.Instance.PlaySE(SeId.SE_33, 1.0f);

		HitStop.Instance.SetHitStop(execData.rcvId, NIKU_ENUMS.HITTYPE.SKILL);

		SetHitDmagePos(execData.rcvId, execData.atkId, execData.totalDamage, true);
	}

	/// <summary>
	/// Hides the crack and runs Pull from 1 back to 0 over 0.2 s, mirroring the pull phase. After
	/// the crack animation ends it runs the receiver's and attacker's falls together.
	/// </summary>
	private IEnumerator _MozuNoHayaniezashi_Finishing(MozuNoHayaniezashiExecutionData execData) {
		execData.atkSkillEffect.HideCrack();
		yield return StartCoroutine(Fade.FloatFade((_t2) => {
			var offsetRate = Fade.Lerp(1, 0, _t2, Easing.QuadOut);
			execData.atkSkillEffect.Pull(offsetRate);
		}, 0.2f));

		// 終わるまで待つ
		yield return execData.atkSkillEffect.WaitForCrackAnimation();

		// 落下アニメ
		List<Coroutine> coList = new List<Coroutine>();
		// Both coroutines start before the group wait, so they play at the same time.
		coList.Add(StartCoroutine(_MozuNoHayaniezashi_Finishing_Receiver(execData)));
		coList.Add(StartCoroutine(_MozuNoHayaniezashi_Finishing_Attacker(execData)));
		yield return this.WaitForCoroutineGroup(coList);
	}
	/// <summary>
	/// Drops the receiver to ring center with QuadIn over 0.2 s, bounces it 17.5 units (70 × 0.25)
	/// and back, waits 0.2 s, then shows its gauge. A zero damage update and a zero display follow.
	/// </summary>
	private IEnumerator _MozuNoHayaniezashi_Finishing_Receiver(MozuNoHayaniezashiExecutionData execData) {
		// 受け手は中央に行って打たれてはねる
		Vector3 curRcvPos = execData.RcvPos;
		StartCoroutine(execData.rcvBall.ShadowScaleIn(0.25f, 0, 0, 0));
		yield return StartCoroutine(Fade.FloatFade((_t3) => {
			var offsetRate = Fade.Lerp(curRcvPos, NIKU.RING_CENTER_POS3, _t3, Easing.QuadIn);
			execData.rcvStatus.setNowPos(offsetRate);
		}, 0.2f));

					
		// もう少し高く飛ばす
		var boundPosition = NIKU.RING_CENTER_POS3 + Vector3.up * (70 * 0.25f);
		yield return StartCoroutine(Fade.FloatFade((_t3) => {
			var rtt = NikuMath.LerpWave(0, 1, _t3);
			var offsetRate = Fade.Lerp(NIKU.RING_CENTER_POS3, boundPosition, rtt, Easing.QuadOut);
			execData.rcvStatus.setNowPos(offsetRate);
		}, 0.1f));

		yield return this.WaitForFixedSeconds(0.2f);
		if (execData.rcvStatus.isMyClientEnemy) {
			execData.rcvLife.SetGuageDispON();
		}

		ACTUAL_SP_UpdateDmage(execData.rcvId, execData.atkId, 0, 0, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
		SetHitDmagePos(execData.rcvId, execData.atkId, 0, true);
	}

	/// <summary>
	/// Arcs the attacker to 150 right of ring center over 0.7 s, with a 200-high hump, tilting it
	/// and then snapping back.
	/// </summary>
	private IEnumerator _MozuNoHayaniezashi_Finishing_Attacker(MozuNoHayaniezashiExecutionData execData) {
		// 攻撃側は逆側に行って 角度変えて落ちる
		Vector3 startPos  = execData.AtkPos;
		Vector3 targetPos = NIKU.RING_CENTER_POS3 + Vector3.right * (150);
		// Keeps the landing x within -300..300, so a ring center x of 200 still lands at 300.
		targetPos.x = Mathf.Clamp(targetPos.x, -300, 300);

		bool isMidPointReached = false;
		bool isHalfTimeReached = false;

		yield return StartCoroutine(Fade.FloatFade((_t) => {
			var rate = 0f;
			if (_t < 0.2f) {		// 最初の20%は上昇
				// _t * 5 equals _t / 0.2, so half the path is covered in the first 20% of the time
				// and the rest over the remaining 80%.
				rate = Fade.Lerp(0, 0.5f,  _t * 5);
			} else {				// のこりは切り下ろし
				rate = Fade.Lerp(0.5f, 1f, (_t - 0.2f) / 0.8f);
			}

			// Once past the peak, the WAIT pattern and the shadow fade-in are started a single
			// time.
			if (!isMidPointReached && rate > 0.5f) {
				isMidPointReached = true;
				SetCharaPat(execData.atkId, NIKU_ENUMS.DISPPAT.WAIT);
				StartCoroutine(execData.atkBall.ShadowScaleIn(0.25f, 0, 0, 0));
			}

			// move
			var posOffset = Fade.Lerp(startPos, targetPos, rate, Easing.QuadInOut);
			var x = 180 * rate;
			var y = 200 * (float)System.Math.Sin(x / 180 * System.Math.PI);
			execData.atkStatus.setNowPos(posOffset);
			execData.atkBall.SetOffsetPos(new Vector2(0, y));

			// 0〜1/2:一定速度で最高角度まで変わる
			if (_t < 0.5f) {
				var offset_rot = Fade.Lerp(0, SD_ROT_RETURNJUMP, _t * 2, Easing.Linear);
				execData.atkBall.SetOffsetRotZ(offset_rot, false);
			}
			if (!isHalfTimeReached && _t > 0.5f) {
				execData.atkBall.SetOffsetRotZ(0, false);
				isHalfTimeReached = true;
			}
			
		}, 0.7f));
	}
	/// <summary>
	/// Clears the execution data first, then restores pattern, rotation, idle and gauges. The
	/// receiver is restored only while it is alive, and the patterns use G_SklHitID and G_SklUseID
	/// rather than the ids in execData.
	/// </summary>
	private void _MozuNoHayaniezashi_CleanUp(MozuNoHayaniezashiExecutionData execData) {
		execData.CleanExecutionData();
		// 受け側のパットをもとに戻す
		if (execData.rcvStatus.isEnemyAlive) {
		    execData.rcvBall.SetOffsetRotZ(0, false);
			SetCharaPat(G_SklHitID, NIKU_ENUMS.DISPPAT.WAIT);
			execData.rcvBall.ChgChrIdleON();
			if (execData.rcvStatus.isMyClientEnemy) {
				execData.rcvLife.SetGuageDispON();
 			}
		}

		SetCharaPat(G_SklUseID, NIKU_ENUMS.DISPPAT.WAIT);
		execData.atkBall.SetOffsetRotZ(0, false);
		_DispSpChrEffectJump(true, execData.atkId, execData.rcvId);
		if (execData.atkStatus.isMyClientEnemy) {
			execData.atkLife.SetGuageDispON();
		}
		execData.atkBall.ChgChrIdleON();
	}
	#endregion
	#region SpSkill魔獣牙最速3K_狂犬の牙/噛みつき -Mad Dog Tooth-

	/// <summary>
	/// Starts the sequence and returns at once; the skill runs over later frames.
	/// </summary>
	public void PhaseSP_MadDogTooth() {
		StartCoroutine(MadDogToothMain());
	}

	/// <summary>
	/// Waits one fixed update before building the shared info. Every later step is awaited, so each
	/// starts only after the one before it has finished.
	/// </summary>
	private IEnumerator MadDogToothMain() {
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// 各関数の仲立ちデータ
		MadDogToothInfo sklInfo = new MadDogToothInfo(this.G_SklUseID, this.G_SklHitID);

		//ダメージ計算、画像ロード、表示状態変更
		yield return StartCoroutine(MadDogToothSetup(sklInfo));

		//空中へ投げる
		yield return StartCoroutine(MadDogToothThrownUp(sklInfo));

		//カットイン表示
		yield return StartCoroutine(StartToEndCutinCo(null, null, null));

		//着地
		yield return StartCoroutine(MadDogToothFall(sklInfo));

		//噛み付き
		yield return StartCoroutine(MadDogToothAttack(sklInfo));

		//着地と同時に表示
		int allDamage = 0;
		// The callback stores the landing total so spMobAnaStart can use it after the 1 s pause.
		yield return StartCoroutine(MadDogToothLandingAndDamage(sklInfo,(_t)=>{
			allDamage = _t;
		}));

		yield return this.WaitForFixedSeconds(1.0f);
		yield return StartCoroutine(spMobAnaStart(allDamage));

		//終了処理
		yield return StartCoroutine(MadDogToothExit(sklInfo));
	}
	/// <summary>
	/// Waits 0.7 s, starts the 1-vs-1 SP mode, then reads first damage, weakness and per-hit
	/// damage. A null blood or tooth prefab ends this coroutine before the display changes below,
	/// and MadDogToothMain still goes on to the next step.
	/// </summary>
	private IEnumerator MadDogToothSetup(MadDogToothInfo _sklInfo) {
		yield return this.WaitForFixedSeconds(0.7f);
		StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VS1);
		_sklInfo.firstDamage = _sklInfo.rcvStatus.getSklDmage();
		_sklInfo.hitWeak = ChkHitWeak(_sklInfo.rcvId, _sklInfo.atkId, -1, true, false, false);
		_sklInfo.hitDamage = this.GetSkillDamageWeakCheck(_sklInfo.rcvId, _sklInfo.hitWeak);
		if ((_sklInfo.bloodPrefab = _GetSpCommonEffectPrefab("Particle_Blood_S")) == null) {
			yield break;
		}
		if ((_sklInfo.toothPrefab = GetSkillEffect()) == null) {
			yield break;
		}

		_DispSpChrEffectJump(false, _sklInfo.atkId, _sklInfo.rcvId);
		if (ChkMyClientEnemy(_sklInfo.atkId)) {
			G_ChrLife[_sklInfo.atkId].SetGuageDispOFF();
		}
		_sklInfo.atkBall.ChgChrIdleOFF();
		_sklInfo.rcvBall.ChgChrIdleOFF();
	}
	/// <summary>
	/// Clears the prefabs and shows the attacker again. A living receiver does a jump turn in place
	/// and is waited on. Then the camera zooms out and, after 0.5 s, the turn ends.
	/// </summary>
	private IEnumerator MadDogToothExit(MadDogToothInfo _sklInfo) {
		_sklInfo.bloodPrefab = null;
		_sklInfo.toothPrefab = null;
		_DispSpChrEffectJump(true, _sklInfo.atkId);
		if (ChkMyClientEnemy(_sklInfo.atkId)) {
			G_ChrLife[_sklInfo.atkId].SetGuageDispON();
		}

		// 撃たれた犬
		if (isChrAlive(_sklInfo.rcvId)) {
			SetCharaPat(_sklInfo.rcvId, NIKU_ENUMS.DISPPAT.WAIT);
			_sklInfo.rcvBall.SetCommonJumpTurn(_sklInfo.rcvStatus.nowpos2, _sklInfo.rcvStatus.nowpos2, 80, 5, 90);
			yield return StartCoroutine(_sklInfo.rcvBall.WaitForConfReady());
			_DispSpChrEffectJump(true, _sklInfo.rcvId);
		}

		// 攻撃側
		_sklInfo.atkBall.ChgChrIdleON();
		// 撃たれた犬
		_sklInfo.rcvBall.ChgChrIdleON();

		// カメラ
		RingCamera.ZoomOUT(0.25f); // ターンエンドに合わせて

		yield return this.WaitForFixedSeconds(0.5f);
		SetPhaseSts(PHASE_STS.TURNEND);
	}
	/// <summary>
	/// Bites the receiver, shakes the screen for the 0.3 s bite, swings it down and up, then spins
	/// and throws both characters to ThrowOffsetPos with their shadows fading.
	/// </summary>
	private IEnumerator MadDogToothThrownUp(MadDogToothInfo _sklInfo) {
		Vector3 atkStartPos = _sklInfo.atkStatus.nowpos;
		Vector3 rcvStartPos = _sklInfo.rcvStatus.nowpos;

		if(ChkMyClientEnemy(_sklInfo.rcvId)) {
			G_ChrLife[_sklInfo.rcvId].SetGuageDispOFF();
		}

		// 音と文字
		SoundManagerUI.Instance.PlaySE(SeId.SE_40, 1.0f);
		// Onomatopoeia variant 1 when the receiver is left of x = 0, otherwise 2.
		_MadDogToothOnomatope(_sklInfo.rcvStatus.sizeH, _sklInfo.rcvStatus.nowpos2, (_sklInfo.rcvStatus.nowpos.x < 0) ? 1 : 2);

		// 噛み付く
		double tmpAng	= NikuMath.GetPoint2Ang(atkStartPos, rcvStartPos);
		float biteRot	= 0;
		// A near-vertical line between the two (angle in 60..120 or -120..-60) gives no bite tilt.
		// Otherwise it is 30 when the receiver is to the right, else KUMO_ROT_MOVERT2Z. For
		// example, an angle of 90 gives 0.
		if (((120 >= tmpAng) && (tmpAng >= 60)) || ((-60 >= tmpAng) && (tmpAng >= -120))) {
			biteRot	= 0;
		} else if(rcvStartPos.x > atkStartPos.x) {
			biteRot	= 30;
		} else {
			biteRot	= KUMO_ROT_MOVERT2Z;
		}

		// Reciprocal of the receiver parent's x scale; a parent scale of 2 gives 0.5.
		float orgScale = 1.0f / _sklInfo.rcvBall.G_TransChrBase.parent.localScale.x;
		_MadDogToothBite(_sklInfo, 0, true, orgScale, biteRot);
		yield return this.WaitForFixedSeconds(0.07f);
		SetCharaPat(_sklInfo.rcvId, NIKU_ENUMS.DISPPAT.DMAGE);

		// Endless shake for the bite, ended after the 0.3 s wait below.
		G_BoundEffect.SetBoundEndless(5);
		G_BoundEffect.SetBoungGulWait(true);

		yield return this.WaitForFixedSeconds(0.3f); // 噛みついている時間

		G_BoundEffect.SetBoundFinish();

		SetCharaPat(_sklInfo.rcvId, NIKU_ENUMS.DISPPAT.DMAGE);
		_sklInfo.rcvBall.ChgChrIdleOFF();

		yield return this.WaitForFixedSeconds(0.1f);

		// ちょっと下がって大振り 左はどっちか判定する
		Vector3 rcvDownPos = rcvStartPos - Vector3.up * 48;
		float atkDownRot = (atkStartPos.x < rcvStartPos.x) ? -25 : 25;
		float rcvThrowRot = (atkStartPos.x < rcvStartPos.x) ? -2160 : 2160;
		// 下がってるだけで上見ない
		yield return StartCoroutine(Fade.FloatFade((_t) => {
			_sklInfo.atkBall.SetOffsetRotZ(Fade.Lerp(0, atkDownRot, _t, Easing.QuadOut), false);
			_sklInfo.rcvStatus.setNowPos(Fade.Lerp(rcvStartPos, rcvDownPos, _t, Easing.QuadOut));
		}, TESLACOIL_STRETCH_MOVE));

		yield return this.WaitForFixedSeconds(DEVIL_WAIT_TIME); // 振り子時間 0.4/8

		// Swings to the opposite tilt while lifting the receiver back to its start, over 0.1 s.
		yield return StartCoroutine(Fade.FloatFade((_t) => {
			_sklInfo.atkBall.SetOffsetRotZ(Fade.Lerp(atkDownRot, -atkDownRot, _t, Easing.QuadIn), false);
			_sklInfo.rcvStatus.setNowPos(Fade.Lerp(rcvDownPos, rcvStartPos, _t, Easing.QuadIn));
		}, 0.1f));

		// 振り上げて着地までの演出
		List<Coroutine> crList = new List<Coroutine>();
		// Three parallel tracks: attacker tilt returns to 0 in 0.2 s, while the receiver's throw
		// spin and shadow fade take 0.4 s; the wait lasts for the longest.
		crList.Add(StartCoroutine(Fade.FloatFade((_t) => {
			_sklInfo.atkBall.SetOffsetRotZ(Fade.Lerp(-atkDownRot, 0, _t, Easing.Linear), false);
		}, 0.2f))); // 0.4/2.0

		crList.Add(StartCoroutine(Fade.FloatFade((_t) => {
			_sklInfo.rcvBall.SetOffsetPos(Fade.Lerp(Vector2.zero, SeqBattle.MadDogToothConst.ThrowOffsetPos, _t, Easing.Linear));
			_sklInfo.rcvBall.SetOffsetRotZ(Fade.Lerp(0, rcvThrowRot, _t, Easing.Linear), false);
		}, 0.4f)));

		crList.Add(StartCoroutine(_sklInfo.rcvBall.ShadowScaleOut(0.4f, 0, 0, 0)));
		yield return this.WaitForCoroutineGroup(crList);

		// 少し沈んで、画面外に突然いなくなる
		yield return this.WaitForFixedSeconds(0.02f);

		// Brief crouch: sinks up to 16 units and squashes body height toward 0.75 before the
		// attacker follows.
		yield return StartCoroutine(Fade.FloatFade((_t) => {
			_sklInfo.atkStatus.setNowPos(atkStartPos - Vector3.up * NikuMath.LerpWave(0, 16, _t), false);
			_sklInfo.atkBall.SetBodyScale(new Vector2(1, NikuMath.LerpWave(1, 0.75f, _t)));
		}, 0.15f));
		
		// The list is cleared so the group wait covers only the attacker's jump.
		crList.Clear();
		crList.Add(StartCoroutine(Fade.FloatFade((_t) => {
			_sklInfo.atkBall.SetOffsetPos(Fade.Lerp(Vector2.zero, SeqBattle.MadDogToothConst.ThrowOffsetPos, _t, Easing.Linear));
		}, 0.4f)));
		crList.Add(StartCoroutine(_sklInfo.atkBall.ShadowScaleOut(0.4f, 0, 0, 0)));
		yield return this.WaitForCoroutineGroup(crList);
	}
	/// <summary>
	/// Sets a status flag, stacks the attacker on the receiver by their combined heights and zooms
	/// the camera in 0.4 s. Both offsets then fall from ThrowOffsetPos over 0.8 s while the
	/// receiver spins from 1080 to -45.
	/// </summary>
	private IEnumerator MadDogToothFall(MadDogToothInfo _sklInfo) {
		// 上空、落下して着地
		_sklInfo.atkStatus.setStatusFlag(NIKU_ENUMS.CHR_STATUS_FLAG.SP_ATTR_FLAG_4);
		Vector3 rcvPos = _sklInfo.rcvStatus.nowpos;
		Vector3 atkPos = rcvPos + Vector3.up * (_sklInfo.rcvStatus.sizeH + _sklInfo.atkStatus.sizeH);
		_sklInfo.atkStatus.setNowPos(atkPos);
		SetCharaPat(_sklInfo.atkId, NIKU_ENUMS.DISPPAT.ATACK);
		_sklInfo.atkBall.SetOffsetRotZ(0, false);

		// カメラ移動
		Vector2 scrPos = _sklInfo.rcvStatus.nowpos2 + this._GetAttackOffset(_sklInfo);
		RingCamera.ZoomInFree(scrPos.x, scrPos.y, 0.4f);
		yield return this.WaitForFixedSeconds(0.4f);

		// 落下
		List<Coroutine> crList = new List<Coroutine>();
		crList.Add(StartCoroutine(Fade.FloatFade((_t) => {
			_sklInfo.atkBall.SetOffsetPos(Fade.Lerp(SeqBattle.MadDogToothConst.ThrowOffsetPos, this._GetAttackOffset(_sklInfo), _t, Easing.Linear));
			_sklInfo.rcvBall.SetOffsetPos(Fade.Lerp(SeqBattle.MadDogToothConst.ThrowOffsetPos, this._GetAttackOffset(_sklInfo), _t, Easing.Linear));
			_sklInfo.rcvBall.SetOffsetRotZ(Fade.Lerp(1080, -45, _t, Easing.Linear), false);
		}, 0.8f)));
		crList.Add(StartCoroutine(_sklInfo.atkBall.ShadowScaleIn(0.8f, 0, 0, 0)));
		crList.Add(StartCoroutine(_sklInfo.rcvBall.ShadowScaleIn(0.8f, 0, 0, 0)));
		yield return this.WaitForCoroutineGroup(crList);
	}
	private IEnumerator MadDogToothAttack(MadDogToothInfo _sklInfo) {
		int tmpCnt = 0;

		G_BoundEffect.SetBoundEndless(5);
		G_BoundEffect.SetBoungGulWait(true);

		// The bite count comes from BiteCount indexed by skill rank. Bite variants alternate 1, 2,
		// and even passes add blood, sound and onomatopoeia. With 5 bites, blood shows at passes
		// 0, 2 and 4, with onomatopoeia sides 1, 2, 1.
		for (int cnt = 0; cnt < SeqBattle.MadDogToothConst.BiteCount[_sklInfo.skillRank]; ++cnt) {
			_MadDogToothBite(_sklInfo, (cnt & 1) + 1, false);

			// 2回に1回血と演出
			if ((cnt & 1) == 0) {
				// 血を出して
				_MadDogToothBlood(_sklInfo);

				// 音と文字
				SoundManagerUI.Instance.PlaySE(SeId.SE_40, 1.0f);
				Vector2 onoPos = _sklInfo.rcvStatus.nowpos2 + this._GetAttackOffset(_sklInfo);
				_MadDogToothOnomatope(_sklInfo.rcvStatus.sizeH, onoPos, (tmpCnt & 1) + 1);
				++tmpCnt;
			}
            
			// バックアップでHPを減らした事にする
			BKUP_SP_UpdateDmage(_sklInfo.rcvId, _sklInfo.atkId, _sklInfo.hitDamage, 1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
			yield return this.WaitForFixedSeconds(0.08f);
		}

		G_BoundEffect.SetBoundFinish();
	}
	/// <summary>
	/// After 0.5 s, runs landing and receiver-down together, but waits only for the down coroutine
	/// (index 1) before showing the gauge and computing damage. The callback fires only after both
	/// have finished.
	/// </summary>
	private IEnumerator MadDogToothLandingAndDamage(MadDogToothInfo _sklInfo, System.Action<int> _callback) {
		List<Coroutine> crList = new List<Coroutine>();
		yield return this.WaitForFixedSeconds(0.5f);
		crList.Add(StartCoroutine(this.MadDogToothLanding(_sklInfo)));
		crList.Add(StartCoroutine(this.MadDogToothDown(_sklInfo)));

		// 着地後にゲージを見せる
		yield return crList[1];
		if (ChkMyClientEnemy(_sklInfo.rcvId)) {
			G_ChrLife[_sklInfo.rcvId].SetGuageDispON();
		}

		SoundManagerUI.Instance.PlaySE(SeId.SE_29, 1.0f);
		int allDamage = MadDogToothDamage(_sklInfo);

		yield return this.WaitForCoroutineGroup(crList);

		_callback.Invoke(allDamage);
	}
	/// <summary>
	/// Moves the attacker to the receiver's far side, one combined height away, spinning 900
	/// degrees. Starting at x &gt; 0 ends it offsetLen to the receiver's left, from -180 to 720
	/// degrees.
	/// </summary>
	private IEnumerator MadDogToothLanding(MadDogToothInfo _sklInfo) {
		// 着地
		Vector3 startPos	= _sklInfo.atkStatus.nowpos;
		float offsetLen		= _sklInfo.atkStatus.sizeH + _sklInfo.rcvStatus.sizeH;
		Vector3 endPos = _sklInfo.rcvStatus.nowpos + Vector3.right * ((startPos.x > 0) ? -offsetLen : offsetLen);

		float startAngle = (startPos.x > 0) ? -180 : 180;
		float endAngle = (startPos.x > 0) ? 720 : -720;
		SetCharaPat(_sklInfo.atkId, NIKU_ENUMS.DISPPAT.WAIT);
		
		float FallAnimeFrame = 0.7f;
		// A receiver above y = 240 shortens the fall to 0.49 s.
		if (_sklInfo.rcvStatus.nowpos.y > 240)
		{
			FallAnimeFrame *= 0.7f;
		}

		List<Coroutine> crList = new List<Coroutine>();
		crList.Add(StartCoroutine(Fade.FloatFade((_t) => {
			_sklInfo.atkStatus.setNowPos(Fade.Lerp(startPos, endPos, _t), false);
			_sklInfo.atkBall.SetOffsetRotZ(Fade.Lerp(startAngle, endAngle, _t), false);
		}, FallAnimeFrame)));


		// The offset goes to the landing offset in the first quarter (awaited), then back to zero
		// over the other three quarters. With 0.7 s, that is 0.175 + 0.525, ending with the
		// position fade.
		yield return StartCoroutine(Fade.FloatFade((_t) => {
			_sklInfo.atkBall.SetOffsetPos(Fade.Lerp(_GetAttackOffset(_sklInfo), _GetLandingOffset(_sklInfo), _t, Easing.QuadOut));
		}, FallAnimeFrame / 4));

		crList.Add(StartCoroutine(Fade.FloatFade((_t) => {
			_sklInfo.atkBall.SetOffsetPos(Fade.Lerp(_GetLandingOffset(_sklInfo), Vector2.zero, _t, Easing.SinOut));
		}, FallAnimeFrame * 3 / 4)));


		yield return this.WaitForCoroutineGroup(crList);
	}


	#endregion


}
