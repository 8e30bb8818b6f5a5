/*
 * Runs the HellExecutionKai special skill as a chain of coroutines. The public entry starts the
 * driver, which waits 0.6 s and builds a HellExecutionKaiInfo from the current user and hit IDs.
 * The driver then runs these steps one after another: set up, approach, shield hit, rope push,
 * needle hit, lift, cut-in, jump and falling attack. The return jump runs alongside the mob
 * animation, then the driver cleans up, zooms out and ends the turn. Every step reads and moves
 * positions through the shared info object, so the order of the steps matters. Setup creates three
 * effects and Exit destroys them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class SeqBattle : UIBase
	{
		#region 暗殺者・自称聖女（究極）
		public void PhaseSP_HellExecutionKai()
		{
			StartCoroutine(_PhaseSP_HellExecutionKai());
		}

        private IEnumerator _PhaseSP_HellExecutionKai()
        {
			yield return this.WaitForFixedSeconds(0.6f);

			var sklInfo = new HellExecutionKaiInfo(G_SklUseID, G_SklHitID);
			HellExecutionKaiSetUp(sklInfo);
			yield return StartCoroutine(HellExecutionKaiAtkReadyMove(sklInfo));
			yield return StartCoroutine(HellExecutionKaiDispShieldEffect(sklInfo));
			yield return StartCoroutine(HellExecutionKaiRcvRopeMove(sklInfo));
			yield return StartCoroutine(HellExecutionKaiNeedleAttack(sklInfo));
			yield return StartCoroutine(HellExecutionKaiNeedleLiftUp(sklInfo));
			yield return StartCoroutine(StartToEndCutinCo(null, null, null));
			yield return StartCoroutine(HellExecutionKaiJump(sklInfo));
			yield return StartCoroutine(HellExecutionFallDownAttack(sklInfo));
			// The return jump is kept as a handle so it runs at the same time as spMobAnaStart. It
			// is awaited afterwards, so both must finish before cleanup.
			Coroutine cr = StartCoroutine(HellExecutionKaiAtkReturnJump(sklInfo));
			yield return StartCoroutine(spMobAnaStart(sklInfo.totalDamage));
			yield return cr;

			HellExecutionKaiExit(sklInfo);

			yield return StartCoroutine(RingCamera.Instance.zoomOutCoroutine(0.25f));

			SetPhaseSts(PHASE_STS.TURNEND);
        }

		private void HellExecutionKaiSetUp(HellExecutionKaiInfo _sklInfo)
		{
			// Weakness is worked out first because the skill damage depends on it. Every hit later
			// reuses hitWeak and hitDamage.
			_sklInfo.hitWeak = ChkHitWeak(_sklInfo.rcvId, _sklInfo.atkId, -1, true);
			_sklInfo.hitDamage = GetSkillDamageWeakCheck(_sklInfo.rcvId, _sklInfo.hitWeak);

			// Bystanders are moved aside before effects are hidden and the needle, shield and spin
			// effects are created.
			HellExecutionKaiFilterBackOutsideOfCircle(_sklInfo);

			_DispSpChrEffectJump(false, new int[]{_sklInfo.atkId, _sklInfo.rcvId});
			HellExecutionKaiAllEffectsOnOff(false, new int[]{_sklInfo.atkId, _sklInfo.rcvId});

			// The needle is parented to the attacker's character transform, so later localPosition
			// values are relative to the attacker. The shield and spin effects hang under the
			// particle root.
			_sklInfo.needleEffect = new SpSkillEffect<GameObject>(_sklInfo.atkBall.G_TransChrBase.gameObject, SpSkillEffectPrefabType.Main);
			_sklInfo.shieldEffect = new SpSkillEffect<GameObject>(ParticleEffect.Instance.gameObject, SpSkillEffectPrefabType.Other, "Shield");
			_sklInfo.spinEffect = new SpSkillEffect<GameObject>(ParticleEffect.Instance.gameObject, SpSkillEffectPrefabType.Other, "Spin");
		}

		private void HellExecutionKaiExit(HellExecutionKaiInfo _sklInfo)
		{
			_sklInfo.needleEffect.SafeDestroy();
			_sklInfo.shieldEffect.SafeDestroy();
			_sklInfo.spinEffect.SafeDestroy();

			_DispSpChrEffectJump(true, new int[]{_sklInfo.atkId, _sklInfo.rcvId});
			InvincibleAllEffectsOnOff(true, new int[]{_sklInfo.atkId});
			// The receiver's pose, rotation and effects are restored only if it survived the
			// damage.
			if (isChrAlive(_sklInfo.rcvId))
			{
				_sklInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
				_sklInfo.rcvBall.SetOffsetRotZ(0f, false);
				InvincibleAllEffectsOnOff(true, new int[]{_sklInfo.rcvId});
			}
		}

		private void HellExecutionKaiFilterBackOutsideOfCircle(HellExecutionKaiInfo _sklInfo)
		{
			// Only characters for which isTargetChr is true are considered.
			var originalChrs = G_Ring.ChrList.FindAll(aChrStatus => aChrStatus.isTargetChr());
			var candidateChrs = originalChrs.FindAll(aChrStatus => 
			{
				float radiusWithSizeHeight = _sklInfo.shockWaveRadius + aChrStatus.sizeH;
				// The receiver is always kept. Any other character is kept when its distance from
				// the receiver's starting point is under shockWaveRadius plus its own height. For
				// example, a radius of 200 and sizeH of 40 keep anyone within 240.
				if (aChrStatus.getChrid() == _sklInfo.rcvId)
				{
					return true;
				}
				else
				{
					return NikuMath.GetPoint2Dist(_sklInfo.rcvInitialPos, aChrStatus.nowpos) < radiusWithSizeHeight;
				}
			});

			// The 1-vs-all SP mode is started before the chosen characters are handed to
			// CommonDropOtherToFilterBack.
			StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VSALL, true);
			CommonDropOtherToFilterBack(_sklInfo, candidateChrs);
		}

        private IEnumerator HellExecutionKaiAtkReadyMove(HellExecutionKaiInfo _sklInfo)
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;

            var stPos = _sklInfo.atkPos;
            // The attacker stops 1.5 receiver sizes beside the receiver, on the left when
            // rcvRingLeftFlg is set.
            var edPos = _sklInfo.rcvPos + (_sklInfo.rcvRingLeftFlg ? 
                Vector3.left * (_sklInfo.rcvSize * 1.5f)
                : Vector3.right * (_sklInfo.rcvSize * 1.5f));
            yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate (float _t)
            {
                _sklInfo.atkStatus.setNowPos(NikuEase.Lerp(stPos, edPos, _t));
            }, 0.2f));
        }

        private IEnumerator HellExecutionKaiDispShieldEffect(HellExecutionKaiInfo _sklInfo)
        {
            yield return this.WaitForFixedSeconds(0.2f);

			// Vector3.forward as a scale makes x and y zero, so the shield grows out of nothing to
			// full size with QuintOut easing.
			Vector3 stScale = Vector3.forward;
			_sklInfo.shieldEffect.localPosition = _sklInfo.atkPos;
			_sklInfo.shieldEffect.localScale = stScale;
			_sklInfo.shieldEffect.SetActive(true);
            yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate (float _t)
            {
				_sklInfo.shieldEffect.localScale = NikuEase.Lerp(stScale, Vector3.one, _t, NikuEase.EASING.QuintOut);
				// The position is refreshed every frame in case the attacker moves during the
				// grow.
				_sklInfo.shieldEffect.localPosition = _sklInfo.atkPos;
            }, 0.2f));
			SoundManagerUI.Instance.PlaySE(SeId.SE_29);
			_SetSkillHitEffect(_sklInfo.atkId, _sklInfo.rcvId, _sklInfo.rcvPos, 0.2f, false, _sklInfo.hitWeak, _sklInfo.atkStatus, 1f, 1f, false);
			G_BoundEffect.SetBoundEx(20d, 0.2f, false, 5);
			var tmpDamage = BKUP_SP_UpdateDmage(_sklInfo.rcvId, _sklInfo.atkId, _sklInfo.hitDamage, 5, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
			SetHitDmagePos(_sklInfo.rcvId, _sklInfo.atkId, tmpDamage, true);
			_sklInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);

			// Vibration on the attacker and the shield is started without waiting, so the next
			// step begins while they still shake.
			StartCoroutine(CommonVibrationTransform(10, 3f, 0.03f, 1f, _sklInfo.atkBall.transform));
			StartCoroutine(CommonVibrationTransform(10, 3f, 0.03f, 1f, _sklInfo.shieldEffect.transform));
		}

		private IEnumerator HellExecutionKaiRcvRopeMove(HellExecutionKaiInfo _sklInfo)
		{
			yield return YieldInstructionCache.WaitForFixedUpdate;

			var stPos = _sklInfo.rcvPos;
			// The receiver is pushed past the ±300 x position by half its size, so 330 for a size
			// of 60 on the left side.
			var edPosX = _sklInfo.rcvRingLeftFlg ?
				300f + (_sklInfo.rcvSize * 0.5f)
				: -300f - (_sklInfo.rcvSize * 0.5f);
			var edPos = new Vector3(edPosX, _sklInfo.rcvPos.y, _sklInfo.rcvPos.z);
			yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
			{
				_sklInfo.rcvStatus.setNowPos(NikuEase.Lerp(stPos, edPos, _t));
			}, 0.3f));
		}

        private IEnumerator HellExecutionKaiNeedleAttack(HellExecutionKaiInfo _sklInfo)
        {
			yield return YieldInstructionCache.WaitForFixedUpdate;

			List<Coroutine> crList = new List<Coroutine>();

			crList.Add(StartCoroutine(RingCamera.Instance.zoomInChrCoroutine(_sklInfo.rcvId, _sklInfo.atkId, 0.25f)));

			var stRcvPos = _sklInfo.rcvPos;
			// The receiver springs back inside ±300 by 1.5 sizes, so 210 for a size of 60. The
			// attacker's target below sits a further 1.5 sizes back, at 120.
			var edRcvPosX = _sklInfo.rcvRingLeftFlg ?
				300f - (_sklInfo.rcvSize * 1.5f)
				: -300f + (_sklInfo.rcvSize * 1.5f);
			var edRcvPos = new Vector3(edRcvPosX, _sklInfo.rcvPos.y, _sklInfo.rcvPos.z);
			crList.Add(StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
			{
				_sklInfo.rcvStatus.setNowPos(NikuEase.Lerp(stRcvPos, edRcvPos, _t));
			}, 0.25f)));

			var shieldSprite = _sklInfo.shieldEffect.transform.GetComponentInChildren<UISprite>();
			// The shield fades out only when a UISprite is found, but it is deactivated either
			// way.
			if (shieldSprite != null)
			{
				yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
				{
					shieldSprite.alpha = NikuEase.Lerp(1f, 0f, _t);
				}, 0.05f));
			}
			_sklInfo.shieldEffect.SetActive(false);

			_sklInfo.needleEffect.localPosition = HellExecutionKaiConst.NeedleAttackOffsetPos;
			_sklInfo.needleEffect.localEulerAngles = Vector3.forward * -90f;
			_sklInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.ATACK);
			// The attacker is tipped 90 degrees toward the receiver's side to point the needle.
			_sklInfo.atkBall.SetOffsetRotZ(_sklInfo.rcvRingLeftFlg ? 90f : -90f);
			_sklInfo.needleEffect.SetActive(true);
			var stAtkPos = _sklInfo.atkPos;
			var edAtkPosX = _sklInfo.rcvRingLeftFlg ?
				edRcvPosX - (_sklInfo.rcvSize * 1.5f)
				: edRcvPosX + (_sklInfo.rcvSize * 1.5f);
			var edAtkPos = new Vector3(edAtkPosX, _sklInfo.atkPos.y, _sklInfo.atkPos.z);
			crList.Add(StartCoroutine(NORVIRIX.Fade.FloatFade(delegate (float _t)
			{
				_sklInfo.atkStatus.setNowPos(NikuEase.Lerp(stAtkPos, edAtkPos, _t));
			}, 0.2f)));

			// This waits for the camera zoom and both movement tweens before the second hit lands.
			yield return this.WaitForCoroutineGroup(crList);

			SoundManagerUI.Instance.PlaySE(SeId.SE_29);
			_SetSkillHitEffect(_sklInfo.atkId, _sklInfo.rcvId, _sklInfo.rcvPos, 0.2f, false, _sklInfo.hitWeak, _sklInfo.atkStatus, 1f, 1f, false);
			G_BoundEffect.SetBoundEx(20d, 0.2f, false, 5);
			var tmpDamage = BKUP_SP_UpdateDmage(_sklInfo.rcvId, _sklInfo.atkId, _sklInfo.hitDamage, 5, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
			SetHitDmagePos(_sklInfo.rcvId, _sklInfo.atkId, tmpDamage, true);
		}

		private IEnumerator HellExecutionKaiNeedleLiftUp(HellExecutionKaiInfo _sklInfo)
		{
			yield return YieldInstructionCache.WaitForFixedUpdate;

			_sklInfo.atkStatus.setStatusFlag((ulong)0x10000000);
			_sklInfo.rcvStatus.setStatusFlag((ulong)0x8000000);

			// The receiver is placed 1.75 attacker sizes to the side. Its vertical offset is half
			// the needle stand x offset, and the sign follows rcvRingLeftFlg.
			var needleOffset = new Vector2(_sklInfo.rcvRingLeftFlg ? _sklInfo.atkSize * 1.75f : -_sklInfo.atkSize * 1.75f,
				_sklInfo.rcvRingLeftFlg ? HellExecutionKaiConst.NeedleStandOffsetPos.x / 2f : -HellExecutionKaiConst.NeedleStandOffsetPos.x / 2f);
			_sklInfo.rcvStatus.setNowPos(_sklInfo.atkPos + (Vector3)needleOffset);
			_sklInfo.rcvBall.SetPos(_sklInfo.rcvPos);
			var stAtkRot = _sklInfo.rcvRingLeftFlg ? 90f : -90f;
			var edAtkRot = _sklInfo.rcvRingLeftFlg ? 180f : -180f;
			var edRcvRot = stAtkRot;
			var stRcvPos = _sklInfo.rcvPos;
			var edRcvPos = _sklInfo.atkPos + Vector3.left * (HellExecutionKaiConst.NeedleStandOffsetPos.x / 2f);
			// The lift height is the 2D distance between attacker and receiver, taken once before
			// the tween begins.
			var edRcvOffsetPos = Vector2.up * ((Vector2)(_sklInfo.atkPos - _sklInfo.rcvPos)).magnitude;
			yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate (float _t)
			{
				_sklInfo.atkBall.SetOffsetRotZ(NikuEase.Lerp(stAtkRot, edAtkRot, _t));
				// The receiver turns to the same angle the attacker starts from, while the
				// attacker turns on to 180 degrees.
				_sklInfo.rcvBall.SetOffsetRotZ(NikuEase.Lerp(0f, edRcvRot, _t));
				_sklInfo.rcvStatus.setNowPos(NikuEase.Lerp(stRcvPos, edRcvPos, _t));
				// SetPos is repeated every frame because setNowPos on the line above does not move
				// the ball here.
				_sklInfo.rcvBall.SetPos(_sklInfo.rcvPos);
				_sklInfo.rcvBall.SetOffsetPos(NikuEase.Lerp((Vector3)Vector2.zero, (Vector3)edRcvOffsetPos, _t));
			}, 0.3f));
			yield return this.WaitForFixedSeconds(0.2f);

			// For the final pose the needle is flipped vertically and stood upright. The attacker
			// is reset to 0 degrees and shifted left by the stand offset times its chrScale.
			_sklInfo.needleEffect.localPosition = HellExecutionKaiConst.NeedleStandOffsetPos;
			_sklInfo.needleEffect.localEulerAngles = Vector3.forward * 90f;
			_sklInfo.needleEffect.localScale = new Vector3(1f, -1f, 1f);
			_sklInfo.atkBall.SetOffsetRotZ(0f, false);
			_sklInfo.atkStatus.setNowPos(_sklInfo.atkPos + Vector3.left * (HellExecutionKaiConst.NeedleStandOffsetPos.x * _sklInfo.atkStatus.chrScale));
			_sklInfo.atkBall.SetPos(_sklInfo.atkPos);
			_sklInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
			_sklInfo.atkBall.ChgChrIdleOFF();
		}

		#endregion
	}
