/*
 * Runs several combo attacks on this ball as coroutines, one sequence per combo. Each public
 * SetCombo method creates a fresh info or execution-data object for that run, sets the conf to
 * CONF_GENERALCOMBOWAIT and starts a coroutine. The coroutine steps through timed phases, built
 * from FloatFade lerps and WaitForFixedSeconds, that move the fighter through myStatus.setNowPos,
 * position effects and apply damage through SeqBattle and BulletManager. Phases run strictly in
 * order because each is awaited, and the info object carries targets and effects between them.
 * When effect setup fails, the combo waits 1.2 seconds and goes straight to its end routine, which
 * destroys the effects and resets the ball.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Beltelio;
using UnityEngine;

public partial class ChrBall : UIPartsBase {
	#region ComboNikuButton

	/// <summary>
	/// Launches every bullet in BulletIdSet outward from TargetPos, one angle per bullet. It then
	/// polls each fixed step, checking each bullet against the other characters, until every
	/// bullet's move animation has ended or about 10 seconds have passed. Only after that is
	/// BombEffect hidden.
	/// </summary>
	private IEnumerator CrowFeatherFireballShootCrowFeather(CrowFeatherFireballInfo _execInfo) {
		yield return YieldInstructionCache.WaitForFixedUpdate;

		//羽の発射
		var feaherAngle = 90f;
		// The prefab is fetched once and shared; bullets are still launched when it is null, just
		// without a combo object attached.
		var feathrEffect = _getComboPrefab(false);
		foreach (var _bulletID in _execInfo.BulletIdSet) {
			if (feathrEffect != null) {
				BulletManager.SetComboGameObject(_bulletID, feathrEffect);
			}
			// All bullets start from the same point; only the end point differs, offset by
			// GetAng2Vect(1000, angle).
			var stPos = (Vector2)_execInfo.TargetPos;
			var edPos = stPos + NikuMath.GetAng2Vect(1000, feaherAngle);
			BulletManager.SetAnimeMovePos(_bulletID, stPos, edPos, 15, Bullet.DIRTYPE.HEAD);
			// Each bullet turns 72 degrees further; five bullets get 90, 162, 234, 306 and 378
			// degrees, spacing them evenly round the circle.
			feaherAngle += 72;
		}
		// Both conditions can end the loop: it stops once every bullet has finished, or when
		// moveLimitTime drops below zero. With a fixedDeltaTime of 0.02 that limit allows about
		// 501 passes.
		var featherMoveFinishFlg = false;
		var moveLimitTime = 10f;
		while (!featherMoveFinishFlg && moveLimitTime >= 0f) {
			// Assumed finished at the start of each pass; any bullet still animating clears the
			// flag, so one slow bullet keeps the loop going.
			featherMoveFinishFlg = true;
			foreach (var _bulletID in _execInfo.BulletIdSet) {
				for (var id = 0; id < 20; id++) {
					// The target the feathers burst from is skipped, so only characters 0 to 19
					// other than TargetId can be hit.
					if (id == _execInfo.TargetId) {
						continue;
					}

					SeqBattle.Instance.ComboNowBulletPosTargetHitCheckWithAddStatus(
						_execInfo.myChrId,
						id,
						_bulletID,
						_execInfo.myStatus.sizeH,
						SeId.SE_22);
				}
				// A bullet whose animation has ended is stopped here, and this check repeats on
				// each later pass while other bullets are still moving.
				if (BulletManager.ChkAnmEnd(_bulletID)) {
					BulletManager.StopBullet(_bulletID);
				} else {
					featherMoveFinishFlg = false;
				}
			}

			moveLimitTime -= Time.fixedDeltaTime;
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}

		_execInfo.BombEffect.SetActive(false);
	}

	/// <summary>
	/// Delayed ending: waits 1.2 seconds of fixed time, then runs the normal end routine.
	/// </summary>
	private IEnumerator _EndCombo_CrowFeatherFireball(CrowFeatherFireballInfo _execInfo) {
		yield return this.WaitForFixedSeconds(1.2f);
		EndCombo_CrowFeatherFireball(_execInfo);
	}

	/// <summary>
	/// Both effects are destroyed before SetComboEnd so nothing from this combo is left in the
	/// scene once the end is reported.
	/// </summary>
	private void EndCombo_CrowFeatherFireball(CrowFeatherFireballInfo _execInfo) {
		_execInfo.FireballEffect.SafeDestroy();
		_execInfo.BombEffect.SafeDestroy();
		SetComboEnd(_execInfo);
	}

	/// <summary>
	/// SetConf runs before StartCoroutine here, and the coroutine's first step is a yield, so the
	/// wait conf is always in place before any combo logic runs.
	/// </summary>
	public void SetCombo_Matsukaze() {
		var execData = new MatsukazeExecutionData();
		this.SetConf(CONF_STS.CONF_GENERALCOMBOWAIT, false);
		StartCoroutine(_StartCombo_Matsukaze(execData));
	}

	/// <summary>
	/// Preparation, the horse animation and the finish run in strict order; _Matsukaze_Finish only
	/// runs after both passes have completed.
	/// </summary>
	private IEnumerator _StartCombo_Matsukaze(MatsukazeExecutionData execData) {
		yield return YieldInstructionCache.WaitForFixedUpdate;
		_Matsukaze_Preparation(execData);
		yield return StartCoroutine(_Matsukaze_Animation(execData));
		_Matsukaze_Finish(execData);
	}

	/// <summary>
	/// Initialize is called before any field of execData is read, since every later step goes
	/// through execData.
	/// </summary>
	private void _Matsukaze_Preparation(MatsukazeExecutionData execData) {
		execData.Initialize(this.G_ObjIndex);

		SeqBattle.Instance._DispChrEffectJump(execData.myChrId, false);

		// Clears the move wait and the attack-combo counters, with the combo index starting again
		// at 1.
		this.G_MoveWait = 0;

		this.G_AtkComCnt = 0;
		this.G_AtkComFrame = 0;
		this.G_AtkComIndex = 1;
	}

	/// <summary>
	/// Started without being awaited, so the backfire stops after AURA_BASE_TIME while the horse
	/// passes keep running.
	/// </summary>
	private IEnumerator _Matsukaze_BackfireStop(ChrBall myBall) {
		yield return this.WaitForFixedSeconds(AURA_BASE_TIME);
		myBall.BackFireStop();
	}

	/// <summary>
	/// Two horse passes of 2 seconds across the fighter's height, entering from the side opposite
	/// the facing direction, 600 units out. Pass 0 picks the fighter up as the horse crosses the
	/// start point and pass 1 drops the fighter back there; hits are checked on every step and
	/// cleared between the passes, so the second pass can hit the same targets again.
	/// </summary>
	private IEnumerator _Matsukaze_Animation(MatsukazeExecutionData execData) {
		var myStatus = execData.myStatus;
		var myBall = myStatus.chrBall;
		var posY = myStatus.nowpos.y;
		// Direction zero counts as facing right, so the horse then enters from the left at -600.
		var startX = (execData.Direction >= 0) ? -600f : 600f;
		const float runTime = 2f;
		// The seat is on top of the horse: the fighter's sizeH plus half the horse height.
		var seatOffset = new Vector2(0f, myStatus.sizeH + execData.Horse.script.height / 2f);
		Vector2 initialPos = execData.initialPos;
		Vector2 seatPos = initialPos + seatOffset;

		// Runs alongside the passes below rather than delaying them.
		StartCoroutine(_Matsukaze_BackfireStop(myBall));
		// The horse is moved to its start before SetActive, so it first appears on the start side.
		execData.Horse.localPosition = new Vector2(startX, posY);
		execData.Horse.SetActive(true);

		for (var pass = 0; pass < 2; ++pass) {
			// Odd passes swap the start side, so pass 1 runs back the way pass 0 came.
			var passIndex = pass;
			var side = (passIndex % 2 == 0) ? 1 : -1;
			// With startX -600, pass 0 runs from -600 to 600 and pass 1 from 600 back to -600,
			// both at the fighter's height.
			Vector2 fromPos = new Vector2(startX * side, posY);
			Vector2 toPos = new Vector2(-startX * side, posY);
			// facing is the sign of the start x (-1 on pass 0 in that example); it flips the
			// horse's x scale and the sign of its tilt.
			var facing = Mathf.Sign(startX * side);
			execData.Horse.localScale = new Vector2(facing, 1f);
			// Time until the horse is over the start point: from -600 to 600 with the start at
			// x 0, this is 2 × 0.5 = 1.0 seconds.
			var crossTime = runTime * (Vector2.Distance(fromPos, initialPos) / Vector2.Distance(fromPos, toPos));

			Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_187, 1f);
			// Each fade step moves and tilts the horse and runs a hit check; the fighter follows
			// only while isRiding holds.
			StartCoroutine(NORVIRIX.Fade.FloatFade(_t => {
				Vector2 horsePos = NikuEase.Lerp(fromPos, toPos, _t);
				execData.Horse.localPosition = horsePos;
				var tiltAngle = NikuEase.LerpWave(-20f, 10f, _t, NikuEase.EASINGWAVE.SinOutInWave, 9f) * facing;
				execData.Horse.localRotation = Quaternion.Euler(Vector3.forward * tiltAngle);
				// Pass 0 carries the fighter only after the crossing point, pass 1 only before it.
				var isRiding = (passIndex == 0) ? _t >= crossTime / runTime : _t < crossTime / runTime;
				if (isRiding) {
					// The seat offset is rotated by the horse's tilt so the rider stays on the
					// tilted back instead of floating straight above.
					Vector2 ridePos = horsePos + seatOffset.GetRotated(tiltAngle);
					myStatus.setNowPos(ridePos);
					myBall.SetPos(ridePos);
					myBall.SetOffsetRotZ(tiltAngle);
				}
				// Hits are checked on every step of both passes, whether or not the fighter is
				// riding.
				_Matsukaze_HitCheck(execData);
			}, runTime, destroy: false));

			// With crossTime 1.0, pass 0 waits 0.75 s, rides up for 0.2 s and then waits the
			// remaining 1.0 s, so its waits add up to 1.95 s against the 2 s fade.
			if (pass == 0) {
				// The 0.2 second ride-up begins just ahead of the horse's arrival.
				yield return this.WaitForFixedSeconds(crossTime - 0.25f);
				StartCoroutine(myBall.ShadowScaleOut(0.5f, 0f, 0f, 0f, NORVIRIX.Easing.QuadOut));
				yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t => _Matsukaze_Ride(execData, initialPos, seatPos, _t), 0.2f, destroy: false));
				// The status flag is set only once the fighter is seated, and _Matsukaze_Finish
				// clears it again.
				myStatus.setStatusFlag(134217728UL);
				yield return this.WaitForFixedSeconds(runTime - crossTime);
			} else {
				// On pass 1 the dismount fade is not awaited; it runs during the final runTime -
				// crossTime wait.
				yield return this.WaitForFixedSeconds(crossTime);
				StartCoroutine(myBall.ShadowScaleIn(0.5f, 0f, 0f, 0f, NORVIRIX.Easing.QuadIn));
				StartCoroutine(NORVIRIX.Fade.FloatFade(_t => _Matsukaze_Ride(execData, seatPos, initialPos, _t), 0.2f, destroy: false));
				yield return this.WaitForFixedSeconds(runTime - crossTime);
			}

			// Clears this fighter's hit records against every target after each pass, so the next
			// pass can hit them again.
			SeqBattle.Instance.RingStatus.ChrList.ForEach((checkStatus) => {
				if (checkStatus.isTargetChr() && HitManager.chkHit(execData.myChrId, checkStatus.chrid)) {
					HitManager.clrHit(execData.myChrId, checkStatus.chrid);
				}
			});
		}
	}

	// 馬への乗り降り: 一回転しながら跳ねて _fromPos から _toPos へ
	private void _Matsukaze_Ride(MatsukazeExecutionData execData, Vector2 _fromPos, Vector2 _toPos, float _t) {
		var jump = NikuEase.LerpWave(0f, PolaNailAttackRadius, _t, NikuEase.EASINGWAVE.QuadOutInWave, 1f);
		var spin = NikuEase.Lerp(0f, SPREAD_BULLET_ANGLE, _t) * execData.Direction;
		execData.myBall.SetOffsetPos(Vector2.up * jump);
		execData.myBall.SetOffsetRotZ(spin);
		Vector2 pos = NikuEase.Lerp(_fromPos, _toPos, _t);
		execData.myStatus.setNowPos(pos);
		execData.myBall.SetPos(pos);
	}

	/// <summary>
	/// Hits each target character at most once per hit record. A hit lands when the gap between the
	/// target and the horse, less the target's sizeH, is 85 or under; a target with sizeH 40 at
	/// distance 120 gives 80 and is hit.
	/// </summary>
	private void _Matsukaze_HitCheck(MatsukazeExecutionData execData) {
		SeqBattle.Instance.RingStatus.ChrList.ForEach((checkStatus) => {
			if (!checkStatus.isTargetChr()) {
				return;
			}

			var checkChrId = checkStatus.chrid;
			//すでにヒットしている場合は無視
			if (HitManager.chkHit(execData.myChrId, checkChrId)) {
				return;
			}

			var chkDist = Vector2.Distance(checkStatus.nowpos2, execData.Horse.localPosition);
			if (chkDist - checkStatus.sizeH <= 85f) {
				SeqBattle.Instance._Matsukaze_ApplyHit(execData.myStatus, checkStatus);
				// The hit is recorded at the horse's position; while that record exists, later
				// steps skip this target.
				HitManager.setHit(execData.myChrId, checkChrId, execData.Horse.localPosition);
			}
		});
	}

	/// <summary>
	/// Reverses the preparation: clears the riding flag and turns the jump effect back on
	/// (preparation passed false, this passes true). CONF_READY is set last, after all cleanup.
	/// </summary>
	private void _Matsukaze_Finish(MatsukazeExecutionData execData) {
		G_AtkComFrame = 0;
		execData.myStatus.clrStatusFlag(134217728UL);

		SeqBattle.Instance._DispChrEffectJump(execData.myChrId, true);

		_Matsukaze_CleanUp(execData);
		this.SetConf(CONF_STS.CONF_READY, false);
	}

	/// <summary>
	/// Resets the ball first, then clears the execution data.
	/// </summary>
	private void _Matsukaze_CleanUp(MatsukazeExecutionData execData) {
		_Matsukaze_CleanUpSelf();
		execData.CleanExecutionData();
	}

	/// <summary>
	/// Returns the ball to its idle state: combo attack and combo use cleared, WAIT pattern,
	/// direction -90, speed 0, no rotation offset, and status bit 8388608UL cleared.
	/// </summary>
	private void _Matsukaze_CleanUpSelf() {
		SeqBattle.ClrComboAtack(this.G_ObjIndex);
		SeqBattle.SetCharaPat(this.G_ObjIndex, NIKU_ENUMS.DISPPAT.WAIT);
		SeqBattle.SetCharaDir(G_ObjIndex, -90);
		SeqBattle.SetCharaSpeed(G_ObjIndex, 0.0);
		SetOffsetRotZ(0, false);
		SeqBattle.ClrComboUse(this.G_ObjIndex);
		this.ChgChrIdleON();
		SeqBattle.ClrCharaStatus(this.G_ObjIndex, 8388608UL);
	}

	/// <summary>
	/// SetConf comes after StartCoroutine, but the coroutine yields before doing anything, so the
	/// conf is still set before any combo logic runs.
	/// </summary>
	public void SetComboRocketPunch() {
		var _execInfo = new RocketPunchComboInfo();
		G_MoveWait = 0f;
		StartCoroutine(StartComboRocketPunch(_execInfo));
		SetConf(CONF_STS.CONF_GENERALCOMBOWAIT, false);
	}

	private IEnumerator StartComboRocketPunch(RocketPunchComboInfo _comboInfo) {
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// A failed setup ends the combo after the same 1.2 s delay, without hiding the character
		// or firing.
		if (!RocketPunchSetup(_comboInfo)) {
			yield return this.WaitForFixedSeconds(1.2f);
			EndComboRocketPunch(_comboInfo);
			yield break;
		}

		yield return StartCoroutine(CommonGetComboBullet(_comboInfo, RocketPunchComboInfo.UseBulletNum));
		// With fewer than two bullets the combo waits the same delay and ends without firing.
		if (_comboInfo.BulletIdSet.Count() < RocketPunchComboInfo.UseBulletNum) {
			yield return this.WaitForFixedSeconds(1.2f);
			EndComboRocketPunch(_comboInfo);
			yield break;
		}

		// The character is hidden and replaced by the pose effect for the whole barrage; both are
		// swapped back only after every punch has finished.
		SetCharaDispOFF();
		_comboInfo.TransformationEffect.SetActive(true);

		// Punches alternate sides: odd ones launch from the other side, sizeH out from the body,
		// each at its own target. All are started together and awaited as one group.
		var _punchIndex = 0;
		var _punchCoroutines = new List<Coroutine>();
		foreach (var _bulletId in _comboInfo.BulletIdSet) {
			var _isOddPunch = _punchIndex % 2 == 1;
			// Each punch starts sizeH out from myPos in the direction GetDirection gives for its
			// parity, and aims at TargetPos for its own index.
			Vector2 _startPos = (Vector2)_comboInfo.myPos + _comboInfo.GetDirection(_isOddPunch) * _comboInfo.myStatus.sizeH;
			var _shotAngle = NikuMath.GetPoint2Ang(_startPos, _comboInfo.TargetPos(_punchIndex));
			_punchCoroutines.Add(StartCoroutine(RocketPunchShoot(_comboInfo, _bulletId, _shotAngle, _comboInfo.GetPunchEffect(_punchIndex), _startPos, _isOddPunch)));
			_punchIndex++;
		}
		// Waits until every punch coroutine has finished before the 0.4 s tail.
		yield return this.WaitForCoroutineGroup(_punchCoroutines);

		yield return this.WaitForFixedSeconds(0.4f);
		_comboInfo.TransformationEffect.SetActive(false);
		SetCharaDispON();
		EndComboRocketPunch(_comboInfo);
	}

	/// <summary>
	/// Returns false at the first effect that fails to prepare. Effects already added to
	/// PunchEffectList stay there, and EndComboRocketPunch destroys them.
	/// </summary>
	private bool RocketPunchSetup(RocketPunchComboInfo _comboInfo) {
		ChgChrIdleOFF();
		_comboInfo.Initialize(G_ObjIndex);

		// Exactly two punch effects are built, under the character base, and each has its scale
		// normalised to the character base.
		for (var i = 0; i < 2; ++i) {
			_comboInfo.PunchEffectList.Add(new ComboSkillEffect<RocketPunchAnime>(
				G_TransChrBase.gameObject,
				this,
				ComboSkillEffectPrefabType.Main,
				null
			));

			var _punch = _comboInfo.GetPunchEffect(i);
			if (_punch == null || !_punch.isPreparationOk || !_punch.script) {
				return false;
			}
			_punch.transform.NormalizeChrBaseScale();
		}

		_comboInfo.TransformationEffect = new ComboSkillEffect<GameObject>(
			G_TransChrBase.parent.gameObject,
			this,
			ComboSkillEffectPrefabType.Other,
			"RocketPunchPose"
		);
		if (!_comboInfo.TransformationEffect.isPreparationOk) {
			return false;
		}

		// Asks for two homing targets; TargetPos(i) later reads from this list.
		_comboInfo.TargetIdList = SeqBattle.GetHomingAttackTargetList(2);

		return true;
	}

	/// <summary>
	/// Shows one punch and plays its animation. After the shot wait it drives the matching bullet
	/// along a straight line, hit-checking on every step, then stops the bullet and waits for the
	/// animation to end.
	/// </summary>
	private IEnumerator RocketPunchShoot(
		RocketPunchComboInfo _comboInfo,
		int _bulletId,
		double _shootAngle,
		ComboSkillEffect<RocketPunchAnime> _punch,
		Vector2 _stPos,
		bool _isRight
		) {
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// The bullet's path runs 435 units from _stPos along the shot angle; the same 435 is
		// passed to the animation as power.
		var edPos = _stPos + NikuMath.GetAng2Vect(435, _shootAngle);

		//初期化
		_punch.localPosition = _comboInfo.GetDirection(_isRight) * _comboInfo.myStatus.sizeH;
		_punch.localEulerAngles = Vector3.forward * (float)_shootAngle;
		_punch.SetActive(true);

		//演出
		var power = 435f;
		// Inverse of the character scale; a chrScale of 2 gives 0.5.
		var rate = 1f / _comboInfo.myStatus.chrScale;
		var punchAnime = StartCoroutine(_punch.script.PlayAnimetion(power, _comboInfo.myStatus.sizeH, _isRight, rate));

		//出現後の待ち時間
		yield return this.WaitForFixedSeconds(_punch.script.GetShotWaitTime);

		// One hit-state object per punch, shared by every step of its 0.3 s sweep.
		var comboHitVarData = new RocketPunchComboHitVar();

		//扱う拳用の弾計算を実行
		BulletManager.SetBulletRot(_bulletId, (float)_shootAngle, Bullet.DIRTYPE.NONE);
		BulletManager.Instance.SetBulletActive(_bulletId);
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t => {
			// The QuartOut easing covers most of the distance early in the 0.3 s.
			BulletManager.SetBulletPos(_bulletId, NikuEase.Lerp(_stPos, edPos, _t, NikuEase.EASING.QuartOut));
			SeqBattle.Instance.ComboBulletPiercingBulletWeakHitWithAddStatus(
				_comboInfo.myChrId,
				_bulletId,
				ICON_EFFECT_N_SIZE_POS,
				_stPos,
				edPos,
				comboHitVarData);
		}, 0.3f));
		BulletManager.StopBullet(_bulletId);

		// The animation was started before the shot wait, so this only waits for whatever part of
		// it is still playing.
		yield return punchAnime;
	}

	/// <summary>
	/// Destroys each punch effect and the pose effect, then reports the combo end.
	/// </summary>
	private void EndComboRocketPunch(RocketPunchComboInfo _comboInfo) {
		foreach (var _punchEffect in _comboInfo.PunchEffectList) {
			_punchEffect.SafeDestroy();
		}
		_comboInfo.TransformationEffect.SafeDestroy();
		SetComboEnd(_comboInfo);
	}

	/// <summary>
	/// Conf is set before StartCoroutine, which matters here because this coroutine runs its
	/// preparation before its first yield.
	/// </summary>
	public void SetCombo_MinceWrath() {
		var execData = new MinceWrathExecutionData();
		this.SetConf(CONF_STS.CONF_GENERALCOMBOWAIT, false);
		StartCoroutine(_StartCombo_MinceWrath(execData));
	}

	/// <summary>
	/// Unlike the other combos there is no initial fixed-update yield, so preparation runs inside
	/// the StartCoroutine call itself.
	/// </summary>
	private IEnumerator _StartCombo_MinceWrath(MinceWrathExecutionData execData) {
		_MinceWrath_Preparation(execData);
		yield return this.WaitForFixedSeconds(0.2f);
		yield return StartCoroutine(_MinceWrath_Animation(execData));
		_MinceWrath_Finish(execData);
	}

	private void _MinceWrath_Preparation(MinceWrathExecutionData execData) {
		// Initialize runs first because myBall, used on the next line, comes from execData.
		execData.Initialize(this.G_ObjIndex);
		execData.myBall.ChgChrIdleOFF();

		this.G_MoveWait = 0;

		this.G_AtkComCnt = 0;
		this.G_AtkComFrame = 0;
		this.G_AtkComIndex = 1;
	}

	/// <summary>
	/// Plays the cane effect, then places HitCount lightnings evenly round the fighter at sizeH +
	/// Radius. They start 0.1 s apart, and each deals area damage at its own spot from its
	/// animation callback. The routine waits for all of them, then shows the body again and removes
	/// the effects.
	/// </summary>
	private IEnumerator _MinceWrath_Animation(MinceWrathExecutionData execData) {
		//演出
		Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_157, 1f);
		yield return this.WaitForFixedSeconds(AURA_BASE_TIME);
		execData.myBall.BackFireStop();
		execData.myBall.SetBodyDispOFF();

		//杖を表示
		execData.Mince.SetActive(true);
		//杖の演出
		var angleIncrement = -360f / execData.HitCount;
		var startAngle = -180f + angleIncrement;
		// The centre is captured once, so every lightning is placed round the fighter's position
		// at this moment.
		Vector2 centerPos = execData.myStatus.nowpos2;
		var distance = execData.myStatus.sizeH + execData.Radius;
		yield return StartCoroutine(execData.Mince.script.CaneKnock(0.15f, 0.3f));
		var crList = new List<Coroutine>();
		for (var i = 0; i < execData.HitCount; i++) {
			// Each lightning gets the damage radius and its 1-based order.
			execData.Lightnings[i].script.Init(execData.Radius, i + 1);
			// lightningPos is declared inside the loop, so each callback damages at its own
			// lightning's position rather than the last one's.
			var lightningPos = centerPos + Vector2.up.GetRotated(startAngle + (i * angleIncrement)) * distance;
			execData.Lightnings[i].localPosition = lightningPos;
			execData.Lightnings[i].SetActive(true);
			crList.Add(StartCoroutine(execData.Lightnings[i].script.StartAnim(() => {
				Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_158, 1f);
				SeqBattle.Instance.ComboDamageAreaWithAddStatus(execData.myChrId, lightningPos, execData.Radius, true, SeId.SE_28);
			})));
			yield return this.WaitForFixedSeconds(0.1f);
		}
		// Damage from every lightning has had its chance to fire before the body is shown again.
		yield return this.WaitForCoroutineGroup(crList);

		execData.myBall.SetBodyDispON();

		execData.Mince.SetActive(false);
		// The lightnings are destroyed here; the cane is only hidden, and _MinceWrath_CleanUp
		// destroys it.
		execData.Lightnings.ForEach(efc => { efc.SafeDestroy(); });
	}

	private void _MinceWrath_Finish(MinceWrathExecutionData execData) {
		// Frame counter cleared before cleanup; CONF_READY is set last.
		G_AtkComFrame = 0;

		_MinceWrath_CleanUp(execData);
		this.SetConf(CONF_STS.CONF_READY, false);
	}

	/// <summary>
	/// Destroys the cane, then applies the same idle reset as _Matsukaze_CleanUpSelf.
	/// </summary>
	private void _MinceWrath_CleanUp(MinceWrathExecutionData execData) {
		execData.Mince.SafeDestroy();
		SeqBattle.ClrComboAtack(this.G_ObjIndex);
		SeqBattle.SetCharaPat(this.G_ObjIndex, NIKU_ENUMS.DISPPAT.WAIT);
		SeqBattle.SetCharaDir(G_ObjIndex, -90);
		SeqBattle.SetCharaSpeed(G_ObjIndex, 0.0);
		SetOffsetRotZ(0, false);
		SeqBattle.ClrComboUse(this.G_ObjIndex);
		this.ChgChrIdleON();
		SeqBattle.ClrCharaStatus(this.G_ObjIndex, 8388608UL);
	}

	/// <summary>
	/// Idle is switched off before the coroutine starts; HeavyBlowInfo takes the object index in
	/// its constructor instead of through Initialize.
	/// </summary>
	public void SetCombo_HeavyBlow() {
		var _execInfo = new HeavyBlowInfo(G_ObjIndex);
		ChgChrIdleOFF();
		StartCoroutine(StartCombo_HeavyBlow(_execInfo));
		SetConf(CONF_STS.CONF_GENERALCOMBOWAIT, false);
	}

	/// <summary>
	/// Creates the arm, picks a target, then runs the charge, the dash, the punch and the return in
	/// sequence. The cursor aim is optional between charge and dash, and every move phase is
	/// awaited.
	/// </summary>
	private IEnumerator StartCombo_HeavyBlow(HeavyBlowInfo _execInfo) {
		yield return YieldInstructionCache.WaitForFixedUpdate;

		//アーム作成
		_execInfo.ArmEffect = new ComboSkillEffect<GameObject>(G_TransChrBase.gameObject, this, ComboSkillEffectPrefabType.Main, null);

		//対象取得
		_execInfo.TargetId = SeqBattle.GetHomingAttackTarget();

		//溜め移動
		yield return StartCoroutine(HeavyBlowReadyMove(_execInfo));

		//対象取得再(対象が吹っ飛んでいると確認できないままなのでここでも取ってみる)
		_execInfo.TargetId = SeqBattle.GetHomingAttackTarget();
		// The assignment inside the condition leaves TargetCursor null when no idle cursor exists.
		// In that case the aim is skipped, and HeavyBlowTargetToMove's null check then skips
		// stopping it.
		if ((_execInfo.TargetCursor = TargetAimManager.GetIdleObj(_execInfo.myChrId)) != null
			&& _execInfo.TargetId != -1) {
			// TargetId indexes ChrList directly, which is why the -1 check must come first.
			var targetStartus = RingStatus.Instance.ChrList[_execInfo.TargetId];
			yield return StartCoroutine(CommonCursorAim(_execInfo, targetStartus, true, 0.3f));
		}

		yield return StartCoroutine(HeavyBlowTargetToMove(_execInfo));

		yield return StartCoroutine(HeavyBlowPunchAttack(_execInfo));

		yield return StartCoroutine(HeavyBlowReturnMove(_execInfo));

		EndCombo_HeavyBlow(_execInfo);
	}

	/// <summary>
	/// Delayed ending: waits 1.2 s of fixed time, then runs the normal end.
	/// </summary>
	private IEnumerator _EndCombo_HeavyBlow(HeavyBlowInfo _execInfo) {
		yield return this.WaitForFixedSeconds(1.2f);
		EndCombo_HeavyBlow(_execInfo);
	}

	private void EndCombo_HeavyBlow(HeavyBlowInfo _execInfo) {
		_execInfo.ArmEffect.SafeDestroy();
		SetComboEnd(_execInfo);
	}

	/// <summary>
	/// Wind-up over 1 s: the arm is flipped toward the target side, and the body eases sizeH away
	/// from the target while tilting 20 degrees. With the target on the left, the arm's x scale is
	/// -1, the body moves right and the tilt goes to -20.
	/// </summary>
	private IEnumerator HeavyBlowReadyMove(HeavyBlowInfo _execInfo) {
		yield return YieldInstructionCache.WaitForFixedUpdate;

		_execInfo.ArmEffect.localScale = new Vector3(
			_execInfo.TargetLeftFlg ? -1 : 1,
			1,
			1);
		_execInfo.ArmEffect.SetActive(true);

		var stPos = _execInfo.myPos;
		var edPos = stPos +
					(_execInfo.TargetLeftFlg ? Vector3.right : Vector3.left)
					* _execInfo.myStatus.sizeH;
		var edRot = _execInfo.TargetLeftFlg ? -20f : 20f;

		//今のチャージ状態が分かりにくいので微振動させる
		StartCoroutine(SetCharaVibeTime(0.3f, 1f));

		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t => {
			_execInfo.myStatus.setNowPos(NikuEase.Lerp(stPos, edPos, _t, NikuEase.EASING.SinOut), false);
			SetOffsetRotZ(NikuEase.Lerp(0f, edRot, _t, NikuEase.EASING.SinOut), false);
		}, 1f));
	}

	/// <summary>
	/// Dashes to the target in 0.2 s and sets status flag 131072UL. The end point is recomputed on
	/// every step from the current TargetPos, so the dash follows a target that moves. The arm is
	/// drawn back 2.5 × sizeH on the side away from the target over the same 0.2 s.
	/// </summary>
	private IEnumerator HeavyBlowTargetToMove(HeavyBlowInfo _execInfo) {
		yield return YieldInstructionCache.WaitForFixedUpdate;
		ClearOffsetRotZ();
		_execInfo.ArmEffect.localScale = new Vector3(
			_execInfo.TargetLeftFlg ? -1 : 1,
			1,
			1);
		//攻撃開始を設定
		_execInfo.myStatus.setStatusFlag(131072UL);

		//移動
		var stPos = _execInfo.myPos;
		// With no target the size counts as 0, so the stand-off uses only this fighter's size.
		var targetSize = _execInfo.TargetId != -1 ? RingStatus.Instance.ChrList[_execInfo.TargetId].sizeH : 0;
		// The fighter stops 70% of the combined sizes from the target; sizes 50 and 30 give (50 +
		// 30) × 0.7 = 56.
		var standDist = (_execInfo.myStatus.sizeH + targetSize) * 0.7f;
		var targetLeftFlg = _execInfo.TargetLeftFlg;
		var edPos = _execInfo.TargetPos +
					(targetLeftFlg ? Vector3.right : Vector3.left)
					* standDist;
		var edArmPos = (targetLeftFlg ? Vector3.right : Vector3.left)
					   * (_execInfo.myStatus.sizeH * 2.5f);

		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t => {
			edPos = _execInfo.TargetPos +
					(targetLeftFlg ? Vector3.right : Vector3.left)
					* standDist;
			_execInfo.myStatus.setNowPos(NikuEase.Lerp(stPos, edPos, _t), false);
			_execInfo.ArmEffect.localPosition = NikuEase.Lerp(Vector3.zero, edArmPos, _t, NikuEase.EASING.SinOut);
		}, 0.2f));

		//攻撃前にはAIMをOFFにしておく
		if (_execInfo.TargetCursor != null && _execInfo.TargetCursor.IsActive) {
			_execInfo.TargetCursor.Stop();
		}
	}

	/// <summary>
	/// Thrusts the arm in 0.05 s from its drawn-back position to 1.5 × sizeH on the target side. It
	/// then applies sure-hit damage to the target when one exists, plus area damage of radius
	/// 145.25 round TargetPos, waits 0.3 s and hides the arm.
	/// </summary>
	private IEnumerator HeavyBlowPunchAttack(HeavyBlowInfo _execInfo) {
		yield return YieldInstructionCache.WaitForFixedUpdate;
		var stPos = _execInfo.ArmEffect.localPosition;
		var edPos = (_execInfo.TargetLeftFlg ? Vector3.left : Vector3.right)
					* _execInfo.myStatus.sizeH * 1.5f;

		//アーム突出
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t => {
			_execInfo.ArmEffect.localPosition = NikuEase.Lerp(stPos, edPos, _t);
		}, 0.05f));

		SeqBattle.SetBoundEffectEx(DH_MOVE_BULLET2NDDOWN, 0.3f);

		StartCoroutine(SetCharaVibeTime(0.3f, 0.5f));

		if (_execInfo.TargetId != -1) {
			var targetStatus = RingStatus.Instance.ChrList[_execInfo.TargetId];
			SeqBattle.Instance.ComboTargetSurehitDamage(_execInfo.myStatus, targetStatus);
		}
		const float WEAKHIT_EFECT_RADIUS = 145.25f;//打撃で出る弱点エフェクト半径
		SeqBattle.Instance.ShowCommonShockWaveEffect(_execInfo.TargetPos, WEAKHIT_EFECT_RADIUS, null, true);
		// The area damage coroutine is awaited, so the 0.3 s pause counts from the end of the
		// damage routine.
		yield return StartCoroutine(SeqBattle.Instance.ComboDamageAreaWithAddStatus(
			_execInfo.myChrId,
			_execInfo.TargetPos,
			WEAKHIT_EFECT_RADIUS,
			0.1f,
			SeId.SE_20));

		yield return this.WaitForFixedSeconds(0.3f);

		_execInfo.ArmEffect.SetActive(false);
	}

	/// <summary>
	/// Moves the fighter back to initialPos in 0.2 s, starting from wherever the dash left it.
	/// </summary>
	private IEnumerator HeavyBlowReturnMove(HeavyBlowInfo _execInfo) {
		yield return YieldInstructionCache.WaitForFixedUpdate;
		var stPos = _execInfo.myPos;
		var edPos = _execInfo.initialPos;
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t => {
			_execInfo.myStatus.setNowPos(NikuEase.Lerp(stPos, edPos, _t), false);
		}, 0.2f));
	}

	public void SetComboHundredTearHarite() {
		var _execInfo = new HundredTearHariteComboInfo();
		G_MoveWait = 0f;
		StartCoroutine(StartComboHundredTearHarite(_execInfo));
		SetConf(CONF_STS.CONF_GENERALCOMBOWAIT, false);
	}

	/// <summary>
	/// Aims one fan of repeated hits at the nearest target. The effect's animation and the hit
	/// routine run at the same time, and both have finished before the combo ends.
	/// </summary>
	private IEnumerator StartComboHundredTearHarite(HundredTearHariteComboInfo _comboInfo) {
		yield return YieldInstructionCache.WaitForFixedUpdate;

		//必要なエフェクト類準備と演出前の準備
		if (!HundredTearHariteSetup(_comboInfo)) {
			yield return this.WaitForFixedSeconds(1.2f);
			EndComboHundredTearHarite(_comboInfo);
			yield break;
		}

		_comboInfo.DirTargetId = SeqBattle.GetNearestAttackTarget(_comboInfo.myPos);
		// The direction is computed once, so the fan does not follow the target after this point.
		Vector3 directionToTarget = (_comboInfo.DirTargetPos - _comboInfo.myPos).normalized;

		_comboInfo.HariteEffect.localPosition = _comboInfo.myPos;

		// The effect is rotated 90 degrees past the target direction.
		var angleToTarget = directionToTarget.GetAngle() + 90;

		_comboInfo.HariteEffect.localEulerAngles = Vector3.forward * angleToTarget;
		_comboInfo.HariteEffect.SetActive(true);
		var effectCo = StartCoroutine(_comboInfo.HariteEffect.script.AnimationPlay());

		yield return StartCoroutine(HundredTearHariteHitAndDamage(_comboInfo, directionToTarget));

		yield return effectCo;
		EndComboHundredTearHarite(_comboInfo);
	}

	/// <summary>
	/// Prepares the one effect, placed under the particle effect root; setup fails when it is not
	/// ready or has no script.
	/// </summary>
	private bool HundredTearHariteSetup(HundredTearHariteComboInfo _comboInfo) {
		ChgChrIdleOFF();
		_comboInfo.Initialize(G_ObjIndex);

		_comboInfo.HariteEffect = new ComboSkillEffect<HundredTearHariteAnime>(
			ParticleEffect.Instance.gameObject,
			this,
			ComboSkillEffectPrefabType.Main,
			null
		);
		if (!_comboInfo.HariteEffect.isPreparationOk
			|| _comboInfo.HariteEffect.script == null) {
			return false;
		}

		return true;
	}

	private IEnumerator HundredTearHariteHitAndDamage(HundredTearHariteComboInfo _comboInfo, Vector2 _directionToTarget) {
		// Total time is 0.5 s, plus 0.325 s per loop, plus 0.15 s; ten loops would take 0.5 + 3.25
		// + 0.15 = 3.9 s.
		yield return this.WaitForFixedSeconds(0.5f);
		SoundManagerUI.Instance.PlaySE(SeId.SE_25);
		// The combo type is read once, so the break state at the start holds for every hit. The
		// fan is centred halfway up the body rather than at the feet.
		var comboType = RingCashManager.GetCharaComboType(_comboInfo.myStatus.chrid, _comboInfo.myStatus.isBreakOn);
		Vector2 centerPos = _comboInfo.myPos + Vector3.up * _comboInfo.myStatus.sizeH / 2f;
		// HariteLoopNum hits 0.325 s apart, then a 0.15 s tail: every enemy in the AreaAngle fan
		// reaching HitRadius toward the target takes one hit per round.
		for (int i = 0; i < HundredTearHariteComboInfo.HariteLoopNum; i++) {
			var hitInfoList = SeqBattle.GetAllEnemyInfoInFanShapedArea(_comboInfo.myChrId, centerPos, _directionToTarget,
				HundredTearHariteComboInfo.AreaAngle, HundredTearHariteComboInfo.HitRadius, comboType, true, true, false);
			// Receiver ids are copied to a list before any damage is applied.
			foreach (var receiverId in hitInfoList.Select(info => info.RcvId).ToList()) {
				SeqBattle.Instance.HundredTearHariteHitDamage(_comboInfo.myChrId, receiverId);
			}
			yield return this.WaitForFixedSeconds(0.325f);
		}
		yield return this.WaitForFixedSeconds(0.15f);
	}

	/// <summary>
	/// Destroys the effect, then reports the combo end.
	/// </summary>
	private void EndComboHundredTearHarite(HundredTearHariteComboInfo _comboInfo) {
		_comboInfo.HariteEffect.SafeDestroy();
		SetComboEnd(_comboInfo);
	}

	public void SetCombo_GlobalBrainSpin() {
		var _execInfo = new GlobalBrainSpinInfo(G_ObjIndex);
		ChgChrIdleOFF();
		StartCoroutine(StartCombo_GlobalBrainSpin(_execInfo));
		SetConf(CONF_STS.CONF_GENERALCOMBOWAIT, false);
	}

	/// <summary>
	/// Setup failure goes through the delayed end coroutine; otherwise the jump, spin, body press
	/// and return jump run in order, then the combo ends.
	/// </summary>
	private IEnumerator StartCombo_GlobalBrainSpin(GlobalBrainSpinInfo _execInfo) {
		yield return YieldInstructionCache.WaitForFixedUpdate;

		if (!GlobalBrainSpinCreateEffect(_execInfo)) {
			yield return StartCoroutine(_EndCombo_GlobalBrainSpin(_execInfo));
			yield break;
		}

		yield return StartCoroutine(GlobalBrainSpinJumpToTarget(_execInfo));

		yield return StartCoroutine(GlobalBrainSpinAttack(_execInfo));

		yield return StartCoroutine(GlobanBrainSpinBodyPress(_execInfo));

		yield return StartCoroutine(GlobalBrainSpinReturnJump(_execInfo));

		EndCombo_GlobalBrainSpin(_execInfo);
	}

	/// <summary>
	/// Builds the body-change effect, which must have a script, and the spin effect, which only
	/// needs to be prepared; either failure returns false.
	/// </summary>
	private bool GlobalBrainSpinCreateEffect(GlobalBrainSpinInfo _execInfo) {
		_execInfo.changeBodyEffect = new ComboSkillEffect<GlobalBrainSpin>(
			G_TransChrBase.gameObject,
			this,
			ComboSkillEffectPrefabType.Main,
			null
		);
		if (!_execInfo.changeBodyEffect.isPreparationOk
			|| _execInfo.changeBodyEffect.script == null) {
			return false;
		}

		_execInfo.spinEffect = new ComboSkillEffect<GameObject>(
			ParticleEffect.Instance.gameObject,
			this,
			ComboSkillEffectPrefabType.Other,
			"SpinEffect"
		);
		if (!_execInfo.spinEffect.isPreparationOk) {
			return false;
		}

		return true;
	}

	/// <summary>
	/// Waits for status flag 8192UL to clear before choosing the strongest target and setting
	/// attack flag 131072UL. Over 0.3 s the fighter moves to TargetPos, while its offset adds an
	/// arc rising to 150 and back plus a lift that eases up to 1.5 × the target's sizeH. A target
	/// with sizeH 60 leaves it 90 units above the target.
	/// </summary>
	private IEnumerator GlobalBrainSpinJumpToTarget(GlobalBrainSpinInfo _execInfo) {
		yield return YieldInstructionCache.WaitForFixedUpdate;
		while (_execInfo.myStatus.chkStatusFlag(8192UL)) {
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		_execInfo.TargetId = SeqBattle.GetStrongestAttackTarget();

		//攻撃開始を設定
		_execInfo.myStatus.setStatusFlag(131072UL);

		// With no target the size is 0, so the jump ends on the target position with no extra
		// lift.
		var targetSize = _execInfo.TargetId != -1
			? RingStatus.Instance.ChrList[_execInfo.TargetId].sizeH
			: 0;
		var stPos = _execInfo.myPos;
		var edPos = _execInfo.TargetPos;

		var edJumpPos = Vector2.up * 150f;
		var edOffsetPos = Vector2.up * targetSize * 1.5f;

		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t => {
			Vector2 posJump = NikuEase.LerpWave(Vector2.zero, edJumpPos, _t, NikuEase.EASINGWAVE.SinOutInWave);
			Vector2 posOffset = NikuEase.Lerp(Vector3.zero, edOffsetPos, _t, NikuEase.EASING.QuadIn);
			SetOffsetPos(posJump + posOffset);
			_execInfo.myStatus.setNowPos(NikuEase.Lerp(stPos, edPos, _t), false);
		}, 0.3f));
	}
	#endregion
}
