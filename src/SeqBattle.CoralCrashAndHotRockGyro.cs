/*
 * Plays the animation and damage steps of two special skills, Coral Crash and Hot Rock Gyro, as
 * Unity coroutines on the battle sequencer. Each skill carries its state in one info object:
 * attacker and receiver ids, balls, statuses, positions and computed damage. The Coral Crash steps
 * are separate methods that read and write a CoralCrashInfo, and CoralCrashDamage adds the splash
 * total from CoralCrashDamageArea. Hot Rock Gyro starts at PhaseSP_HotRockGyro, and
 * _PhaseSP_HotRockGyro then waits for each stage in a fixed order. That order runs from setup,
 * jump and background swap, through the meteor fall, hit and return jump, to cleanup, and ends
 * with the TURNEND phase.
 */
using System.Collections;
using Beltelio;
using UnityEngine;

public partial class SeqBattle : UIBase
{
		/// <summary>
		/// The weak-point flag is computed first because GetSkillDamageWeakCheck takes it; the
		/// resulting hitDamage is what CoralCrashDamage later feeds to the damage update. Idle is
		/// turned off on both balls here and turned back on in CoralCrashExit.
		/// </summary>
		private void CoralCrashSetUp(SeqBattle.CoralCrashInfo _sklInfo)
		{
				_sklInfo.hitWeak = ChkHitWeak(_sklInfo.rcvId, _sklInfo.atkId, -1, true, false, false);
				_sklInfo.hitDamage = this.GetSkillDamageWeakCheck(_sklInfo.rcvId, _sklInfo.hitWeak);
				// Uses the same centre and radius that CoralCrashDamageArea later uses for its
				// splash test.
				this.CommonDropToFilterBackOutsideOfCircle(_sklInfo, _sklInfo.rcvPos, _sklInfo.shockWaveRadius);
				_sklInfo.atkStatus.HideLifeGaugeIfMyClientEnemy();
				_sklInfo.rcvStatus.HideLifeGaugeIfMyClientEnemy();
				this._DispSpChrEffectJump(false, new int[]
				{
						_sklInfo.atkId
				});
				this._DispSpChrEffectDefaultChrId(false, new int[]
				{
						_sklInfo.rcvId
				});
				_sklInfo.atkBall.BackFireOFF();
				_sklInfo.atkBall.ChgChrIdleOFF();
				_sklInfo.rcvBall.ChgChrIdleOFF();
		}
		/// <summary>
		/// Attacker effects, back fire and gauge are restored first. The receiver is only restored
		/// if still alive: it plays a jump-turn in place, with start and end both rcvPos, 80 high,
		/// speed 5, from its current tilt to 0 and no extra turns. The coroutine waits for that
		/// jump before the last steps.
		/// </summary>
		private IEnumerator CoralCrashExit(SeqBattle.CoralCrashInfo _sklInfo)
		{
				yield return YieldInstructionCache.WaitForFixedUpdate;
				this._DispSpChrEffectDefaultChrId(true, new int[]
				{
						_sklInfo.atkId
				});
				_sklInfo.atkBall.BackFireReStart();
				_sklInfo.atkStatus.ShowLifeGaugeIfMyClientEnemy();
				if (this.isChrAlive(_sklInfo.rcvId))
				{
						SetCharaPat(_sklInfo.rcvId, NIKU_ENUMS.DISPPAT.WAIT);
						// Reads the tilt left by CoralCrashRcvFallSide, ±90, so the jump-turn
						// straightens the receiver from where it lies instead of snapping it
						// upright.
						float stAngle = _sklInfo.rcvBall.GetOffsetRotZ();
						_sklInfo.rcvBall.SetCommonJumpTurn(_sklInfo.rcvPos, _sklInfo.rcvPos, 80f, 5f, stAngle, 0f, 0);
						yield return base.StartCoroutine(_sklInfo.rcvBall.WaitForConfReady());
						this._DispSpChrEffectDefaultChrId(true, new int[]
						{
								_sklInfo.rcvId
						});
				}
				_sklInfo.atkBall.ChgChrIdleON();
				_sklInfo.rcvBall.ChgChrIdleON();
				RingCamera.ZoomOUT(0.25f);
				yield return this.WaitForFixedSeconds(0.5f);
		}
		private IEnumerator CoralCrashRcvFallSide(SeqBattle.CoralCrashInfo _sklInfo)
		{
				// True when the attacker is left of or level with the receiver. With sizes 60 and
				// 80, tmpDist is (60+80)*0.7 = 98, so the attacker is placed 98 units to that same
				// side of the receiver.
				bool atkLeftFlg = _sklInfo.atkPos.x <= _sklInfo.rcvPos.x;
				float tmpDist = (_sklInfo.atkStatus.sizeH + _sklInfo.rcvStatus.sizeH) * 0.7f;
				Vector3 atkPos = _sklInfo.rcvPos + (atkLeftFlg ? Vector3.left * tmpDist : Vector3.right * tmpDist);
				_sklInfo.atkStatus.setNowPos(atkPos, false);
				yield return this.WaitForFixedSeconds(0.4f);
				Vector3 stPos = _sklInfo.atkPos;
				// The sign follows the attacker's side, so the offset moves it away from the
				// receiver. For example, a left-side attacker with sizeH 60 gets edPosX = -90,
				// eased in by QuadWave over 0.15 s.
				float edPosX = atkLeftFlg ? -_sklInfo.atkStatus.sizeH * 1.5f : _sklInfo.atkStatus.sizeH * 1.5f;
				yield return base.StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
				{
						_sklInfo.atkStatus.setNowPos(stPos + Vector3.right * NikuMath.LerpWave(0f, edPosX, _t, NikuMath.EASINGWAVE.QuadWave), false);
				}, 0.15f, false));
				Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_25, 1f);
				yield return base.StartCoroutine(this.CommonVibrationTransform(6, 7f, 0.03f, 1f, new Transform[]
				{
						_sklInfo.rcvBall.transform
				}));
				_sklInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
				// In Unity a negative Z rotation is clockwise, so a receiver hit from the left
				// (-90) tips its top to the right, away from the attacker; the turn takes 0.1 s.
				float edAngle = atkLeftFlg ? -90f : 90f;
				yield return base.StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
				{
						_sklInfo.rcvBall.SetOffsetRotZ(NikuEase.Lerp(0f, edAngle, _t, NikuEase.EASING.Linear), false);
				}, 0.1f, false));
		}
		private IEnumerator CoralCrashPostJump(SeqBattle.CoralCrashInfo _sklInfo)
		{
				yield return YieldInstructionCache.WaitForFixedUpdate;
				// The attacker leaps to the post farthest from itself. A post at x ≤ 0 gives +720,
				// two counter-clockwise spins; otherwise -720. The body rises up to 200 via the
				// QuadWave offset over 0.3 s.
				Vector3 postPos = this.GetFarthestPostPos(_sklInfo.atkPos);
				float edAngle = postPos.x <= 0f ? 720f : -720f;
				Vector3 stPos = _sklInfo.atkPos;
				RingCamera.ZoomInFree(postPos.x, postPos.y, 0.25f, false, null);
				Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_58, 1f);
				yield return base.StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
				{
						_sklInfo.atkBall.SetOffsetRotZ(NikuEase.Lerp(0f, edAngle, _t, NikuEase.EASING.Linear), false);
						_sklInfo.atkStatus.setNowPos(NikuEase.Lerp(stPos, postPos, _t, NikuEase.EASING.Linear), false);
						_sklInfo.atkBall.SetOffsetPos(Vector2.up * NikuMath.LerpWave(0f, 200f, _t, NikuMath.EASINGWAVE.QuadWave));
				}, 0.3f, false));
		}
		/// <summary>
		/// Linear scan starting from entry 0 with a maximum of 0. Because the test is a strict
		/// &gt;, the first of several equally far posts wins, and entry 0 is returned if every post
		/// is at distance 0. The list needs at least one entry, since the [0] access throws on an
		/// empty List. The Vector3 argument arrives as a Vector2, so z is dropped before measuring.
		/// </summary>
		private Vector3 GetFarthestPostPos(Vector2 position)
		{
				Vector3 result = (Vector3)NIKU.PostPosList[0];
				float toPostDistMax = 0f;
				NIKU.PostPosList.ForEach(delegate(Vector2 aPostPos)
				{
						float postDist = Vector2.Distance(aPostPos, position);
						if (postDist > toPostDistMax)
						{
								result = (Vector3)aPostPos;
								toPostDistMax = postDist;
						}
				});
				return result;
		}
		private IEnumerator CoralCrashJumpHeadButt(SeqBattle.CoralCrashInfo _sklInfo)
		{
				yield return YieldInstructionCache.WaitForFixedUpdate;
				// 900 degrees is two and a half spins, clockwise when the attacker starts left of
				// centre. The target is above the receiver by 1.5 attacker heights; for sizeH 60
				// that is 90 units.
				float edAngle = _sklInfo.atkPos.x <= 0f ? -900f : 900f;
				Vector3 stPos = _sklInfo.atkPos;
				Vector3 edPos = _sklInfo.rcvPos + Vector3.up * (_sklInfo.atkStatus.sizeH * 1.5f);
				RingCamera.ShiftInToChr(_sklInfo.rcvId, _sklInfo.atkId, 0.25f, null);
				Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_58, 1f);
				yield return base.StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
				{
						_sklInfo.atkBall.SetOffsetRotZ(NikuEase.Lerp(0f, edAngle, _t, NikuEase.EASING.Linear), false);
						_sklInfo.atkStatus.setNowPos(NikuEase.Lerp(stPos, edPos, _t, NikuEase.EASING.Linear), false);
						_sklInfo.atkBall.SetOffsetPos(Vector2.up * NikuMath.LerpWave(0f, 200f, _t, NikuMath.EASINGWAVE.QuadWave));
				}, 0.3f, false));
		}
		private void CoralCrashDamage(SeqBattle.CoralCrashInfo _sklInfo)
		{
				this.G_BoundEffect.SetBoundEx(50.0, 0.3f, false, 10, false);
				GimicManager.Instance.SetGimicPrefab(_sklInfo.rcvPos.x, _sklInfo.rcvPos.y, GimicManager.GIMIC_OBJ_ID.CRACK, 5f, 1f, 1f, null);
				Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_28, 1f);
				this._StartSkillOnomatopoeia(_sklInfo.atkId, 130f, 150f, true, 1f, 1f);
				_sklInfo.rcvStatus.ShowLifeGaugeIfMyClientEnemy();
				// The damage already recorded is read before the update, so the popup shows only
				// the increase. If getSklDmage gives 300 and the update returns 1000, the popup
				// shows 700, and allDamage then adds the splash total.
				int sklDmage = _sklInfo.rcvStatus.getSklDmage();
				_sklInfo.allDamage = (int)this.ACTUAL_SP_UpdateDamageWithAddStatus(_sklInfo.rcvId, _sklInfo.atkId, _sklInfo.hitDamage, -1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
				this.SetHitDmagePos(_sklInfo.rcvId, _sklInfo.atkId, _sklInfo.allDamage - sklDmage, false, false, true);
				_sklInfo.allDamage += this.CoralCrashDamageArea(_sklInfo);
		}
		/// <summary>
		/// Checks ids 0 to 19, skips non-targets and the main receiver, and hits any character
		/// whose centre is within shockWaveRadius plus its own sizeH. For example, radius 200,
		/// sizeH 50 and a distance of 240 is a hit, since 240 ≤ 250. Each hit gets its own damage,
		/// popup and knockback, and the summed damage is returned.
		/// </summary>
		private int CoralCrashDamageArea(SeqBattle.CoralCrashInfo _sklInfo)
		{
				int totalDamage = 0;
				this.ShowCommonShockWaveEffect(null, _sklInfo.rcvPos, _sklInfo.shockWaveRadius, null, true);
				for (int i = 0; i < 20; i++)
				{
						if (isTargetChr(i))
						{
								if (i != _sklInfo.rcvId)
								{
										ChrStatus chrStatus = this.G_Ring.ChrList[i];
										if ((double)(_sklInfo.rcvPos - chrStatus.nowpos).magnitude <= (double)(_sklInfo.shockWaveRadius + chrStatus.sizeH))
										{
												this._SetSkillHitEffect(_sklInfo.atkId, i, chrStatus.nowpos2, 0.2f, false, false, _sklInfo.atkStatus, 1f, 1f, false);
												int splashDamage = (int)this.ACTUAL_SP_UpdateDamageWithAddStatus(i, _sklInfo.atkId, (int)this.GetSkillDmage(i), 3, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
												this.SetHitDmagePos(i, _sklInfo.atkId, splashDamage, false, false, true);
												this.G_ChrBall[i].SetKnockBack();
												totalDamage += splashDamage;
										}
								}
						}
				}
				return totalDamage;
		}
		private IEnumerator CoralCrashReturnJump(SeqBattle.CoralCrashInfo _sklInfo)
		{
				yield return YieldInstructionCache.WaitForFixedUpdate;
				Vector3 stPos = _sklInfo.atkPos;
				// The landing point is two receiver heights beside the receiver, on the side
				// toward the centre: right when the receiver's x ≤ 0, left otherwise. The spin
				// unwinds from its current angle to 0 during the 0.1 s arc.
				Vector3 edPos = _sklInfo.rcvPos + (_sklInfo.rcvPos.x <= 0f ? Vector3.right * (_sklInfo.rcvStatus.sizeH * 2f) : Vector3.left * (_sklInfo.rcvStatus.sizeH * 2f));
				float stAngle = _sklInfo.atkBall.GetOffsetRotZ();
				yield return base.StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
				{
						_sklInfo.atkBall.SetOffsetRotZ(NikuEase.Lerp(stAngle, 0f, _t, NikuEase.EASING.Linear), false);
						_sklInfo.atkStatus.setNowPos(NikuEase.Lerp(stPos, edPos, _t, NikuEase.EASING.Linear), false);
						_sklInfo.atkBall.SetOffsetPos(Vector2.up * NikuMath.LerpWave(0f, _sklInfo.atkStatus.sizeH * 1.5f, _t, NikuMath.EASINGWAVE.QuadWave));
				}, 0.1f, false));
		}
		/// <summary>
		/// Starts the sequence without waiting for it; the info is built from the attacker id
		/// G_SklUseID and the hit id G_SklHitID.
		/// </summary>
		public void PhaseSP_HotRockGyro()
		{
				SeqBattle.HotRockGyroInfo hotRockGyroInfo = new SeqBattle.HotRockGyroInfo();
				hotRockGyroInfo.Initialize(this.G_SklUseID, this.G_SklHitID);
				base.StartCoroutine(this._PhaseSP_HotRockGyro(hotRockGyroInfo));
		}
		private IEnumerator _PhaseSP_HotRockGyro(SeqBattle.HotRockGyroInfo execInfo)
		{
				// Damage is fixed before the first frame and stored in skillDmg, which
				// _HotRockGyro_Fall applies on impact.
				execInfo.isWeakPoint = ChkHitWeak(this.G_SklHitID, this.G_SklUseID, -1, true, false, false);
				execInfo.skillDmg = this.GetSkillDamageWeakCheck(this.G_SklHitID, execInfo.isWeakPoint);
				yield return YieldInstructionCache.WaitForFixedUpdate;
				this._HotRockGyro_Preparation(execInfo);
				yield return base.StartCoroutine(this._HotRockGyro_Jump(execInfo));
				yield return base.StartCoroutine(this._HotRockGyro_ChangeBG(execInfo));
				// The background shake starts only after ChangeBG has completed and runs during
				// the in-background jump.
				execInfo.Background.script.PlayShakeBackGroundGlobal();
				yield return base.StartCoroutine(this._HotRockGyro_JumpInBG(execInfo));
				yield return base.StartCoroutine(this._HotRockGyro_FallMeteo(execInfo));
				// The enter and exit animations are started without waiting, so they overlap the
				// fall-out stage awaited next.
				base.StartCoroutine(execInfo.Background.script.PlayEnterAnimation(1.5f));
				base.StartCoroutine(execInfo.Background.script.PlayExitAnimation(1.5f));
				yield return base.StartCoroutine(this._HotRockGyro_FallOutBG(execInfo));
				yield return base.StartCoroutine(this._HotRockGyro_RevertBG(execInfo));
				// The receiver was hidden in _HotRockGyro_ChangeBG and is shown again only after
				// the normal background is back.
				execInfo.rcvBall.SetCharaDispON();
				yield return base.StartCoroutine(this.StartToEndCutinCo(null, null, null));
				yield return base.StartCoroutine(this._HotRockGyro_Fall(execInfo));
				// The hit damage was already applied in _HotRockGyro_Fall through
				// BKUP_SP_UpdateDmage. This call passes zero damage, and its return value becomes
				// the total handed to spMobAnaStart.
				int totalDamage = (int)this.ACTUAL_SP_UpdateDamageWithAddStatus(execInfo.rcvId, execInfo.atkId, 0, 0, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
				this.SetHitDmagePos(execInfo.rcvId, execInfo.atkId, 0, false, false, true);
				yield return base.StartCoroutine(this._HotRockGyro_EndJump(execInfo));
				yield return base.StartCoroutine(this.spMobAnaStart(totalDamage));
				this._HotRockGyro_Cleanup(execInfo);
				// The phase moves to TURNEND only after cleanup has restored cameras, gauges and
				// effects.
				this.SetPhaseSts(SeqBattle.PHASE_STS.TURNEND);
		}
		/// <summary>
		/// Turns off sorting and waits for the end of the frame. It then sets fixed priorities,
		/// attacker 540 above receiver 520, and hides both meteor objects.
		/// </summary>
		private IEnumerator _HotRockGyro_SetRenderQueue(SeqBattle.HotRockGyroInfo execInfo)
		{
				this.SortFlag = false;
				yield return YieldInstructionCache.WaitForEndOfFrame;
				int highPriorityDepth = 500;
				execInfo.atkBall.SetPriority(highPriorityDepth + 40);
				execInfo.rcvBall.SetPriority(highPriorityDepth + 20);
				execInfo.BottomMeteoriteArm.obj.SetActive(false);
				execInfo.BottomMeteoriteLeg.obj.SetActive(false);
		}
		private void _HotRockGyro_Preparation(SeqBattle.HotRockGyroInfo execInfo)
		{
				execInfo.atkBall.BackFireOFF();
				execInfo.atkBall.ChgChrIdleOFF();
				execInfo.atkLife.SetGuageDispOFF();
				execInfo.rcvLife.SetGuageDispOFF();
				execInfo.rcvLife.HideDamageAnime();
				// The attacker's position here is the target of the return jump in
				// _HotRockGyro_EndJump. Boss fire turned off below is turned on again in
				// _HotRockGyro_Cleanup only if the receiver is still alive.
				execInfo.posHitInitReturn = execInfo.atkStatus.nowpos;
				if (execInfo.rcvStatus.isLBoss)
				{
						SetBossFireOFF(execInfo.rcvId);
				}
				this._DispSpChrEffectJump(false, new int[]
				{
						execInfo.rcvId,
						execInfo.atkId
				});
				StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VS1, true);
		}
		/// <summary>
		/// Over 0.6 s the attacker rises 1000 units with QuadOut while its body stretches from 0.75
		/// to 1 in height. The stretch input is _t*10, so it runs ten times faster than the rise.
		/// The squash term keeps the feet planted: at scaleY 0.75 with atkSize 80 it subtracts 20
		/// from the height.
		/// </summary>
		private IEnumerator _HotRockGyro_Jump(SeqBattle.HotRockGyroInfo execInfo)
		{
				ChrBall atkBall = execInfo.atkBall;
				float atkSize = execInfo.atkStatus.sizeH;
				yield return this.WaitForFixedSeconds(0.3f);
				yield return base.StartCoroutine(this.CommonOffsetJumpPreliminaryMove(execInfo.atkStatus));
				base.StartCoroutine(execInfo.atkBall.ShadowScaleOut(0.6f, 0f, 0f, 0f, NORVIRIX.Easing.Linear));
				Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_58, 1f);
				yield return base.StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
				{
						execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
						float scaleY = NikuEase.Lerp(0.75f, 1f, _t * 10f, NikuEase.EASING.QuadIn);
						float squash = (1f - scaleY) * atkSize;
						atkBall.SetBodyScale(new Vector2(1f, scaleY));
						float height = NikuEase.Lerp(0f, 1000f, _t, NikuEase.EASING.QuadOut);
						Vector3 offset = Vector3.up * (height - squash);
						execInfo.atkBall.SetOffsetPos(offset);
				}, 0.6f, false));
		}
		private IEnumerator _HotRockGyro_ChangeBG(SeqBattle.HotRockGyroInfo execInfo)
		{
				// A near-instant zoom-out is applied before the special background is reset,
				// activated and awaited, and the receiver is hidden for the duration.
				RingCamera.ZoomOUT(0.01f);
				execInfo.Background.script.Reset();
				execInfo.Background.obj.SetActive(true);
				execInfo.rcvBall.SetCharaDispOFF();
				yield return execInfo.Background.script.ChangeBG(null);
		}
		private IEnumerator _HotRockGyro_JumpInBG(SeqBattle.HotRockGyroInfo execInfo)
		{
				// This saved receiver position is where _HotRockGyro_Fall later drops the
				// attacker.
				execInfo.rcvSavePos = execInfo.rcvStatus.nowpos;
				Vector3 atkStartPos = new Vector3(0f, 85f);
				// The attacker is placed at (0,85) but offset 1000 down, so it starts out of view
				// before the jump below lifts it.
				execInfo.atkBall.SetOffsetPos(Vector3.down * 1000f);
				execInfo.atkStatus.setNowPos(atkStartPos, true);
				yield return YieldInstructionCache.WaitForEndOfFrame;
				Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_44, 1f);
				execInfo.BottomMeteoriteArm.obj.SetActive(true);
				execInfo.BottomMeteoriteArm.script.Reset();
				execInfo.BottomMeteoriteArm.script.FireTrailOn();
				execInfo.BottomMeteoriteArm.script.FireWrap(null);
				execInfo.BottomMeteoriteLeg.obj.SetActive(true);
				execInfo.BottomMeteoriteLeg.script.Reset();
				execInfo.BottomMeteoriteLeg.script.FireTrailOn();
				execInfo.BottomMeteoriteLeg.script.FireWrap(null);
				Vector3 posStartUpMeteo = new Vector3(0f, -520f, 0f);
				Vector3 posEndUpMeteo = new Vector3(0f, 880f, 0f);
				Vector3 offsetMeteoSub = new Vector3(-150f, 0f, 0f);
				// The meteor pair shares one extra x shift: -150 normally, halved to -75 for a
				// boss attacker.
				if (execInfo.atkStatus.isBoss)
				{
						offsetMeteoSub = new Vector3(-75f, 0f, 0f);
				}
				Vector3 offsetPosMeteoLeft = SeqBattle.HotRockGyroInfo.OFF_SET_POS_METEO_LEFT + offsetMeteoSub;
				Vector3 offsetPosMeteoRight = SeqBattle.HotRockGyroInfo.OFF_SET_POS_METEO_RIGHT + offsetMeteoSub;
				// The meteors rise from y -520 to 880 over 0.7 s; this fade is not awaited and
				// runs alongside the attacker's 1 s jump.
				base.StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
				{
						Vector3 meteoPos = NikuEase.Lerp(posStartUpMeteo, posEndUpMeteo, _t, NikuEase.EASING.QuadOut);
						execInfo.BottomMeteoriteArm.localPosition = meteoPos + offsetPosMeteoLeft;
						execInfo.BottomMeteoriteLeg.localPosition = meteoPos + offsetPosMeteoRight;
				}, 0.7f, false));
				float turnJumpCount = 3.25f;
				float angleStartAtk = 0f;
				float angleEndAtk = 360f * turnJumpCount;
				yield return base.StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
				{
						// The wave input at _t = 1 is 0.5*(1+√0.2) ≈ 0.7236, not 1. Meanwhile x
						// slides from 350 to 100 and the spin eases from 0 to 1170 degrees, which
						// is 3.25 turns.
						float wave = NikuMath.LerpWave(0f, 1f, _t * (0.5f * (1f + Mathf.Pow(0.2f, 0.5f))), NikuMath.EASINGWAVE.LinearWave);
						float offsetY = NikuEase.Lerp(-920f, 330f, wave, NikuEase.EASING.QuadOut);
						float offsetX = NikuEase.Lerp(350f, 100f, _t, NikuEase.EASING.Linear);
						Vector3 offset = new Vector3(offsetX, offsetY);
						execInfo.atkBall.SetOffsetPos(offset);
						float angle = NikuEase.Lerp(angleStartAtk, angleEndAtk, _t, NikuEase.EASING.CubicInOut);
						execInfo.atkBall.SetOffsetRotZ(angle, false);
				}, 1f, false));
		}
		private IEnumerator _HotRockGyro_FallOutBG(SeqBattle.HotRockGyroInfo execInfo)
		{
				Vector3 atkStartPos = execInfo.atkStatus.nowpos;
				Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_44, 1f);
				// Both meteors are tilted -50 degrees before the diagonal exit.
				execInfo.BottomMeteoriteArm.localRotation = Quaternion.Euler(0f, 0f, -50f);
				execInfo.BottomMeteoriteLeg.localRotation = Quaternion.Euler(0f, 0f, -50f);
				// Over 0.5 s with QuadIn, the attacker's offset goes from (100,80) to (-900,-920),
				// leaving toward the lower left. The meteors follow the start position plus that
				// offset, using the side offsets without the extra shift from
				// _HotRockGyro_JumpInBG.
				Vector3 movePosStart = new Vector3(100f, 80f, 0f);
				Vector3 movePosEnd = new Vector3(-900f, -920f, 0f);
				yield return base.StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
				{
						float offsetX = NikuEase.Lerp(movePosStart.x, movePosEnd.x, _t, NikuEase.EASING.QuadIn);
						float offsetY = NikuEase.Lerp(movePosStart.y, movePosEnd.y, _t, NikuEase.EASING.QuadIn);
						Vector3 offset = new Vector3(offsetX, offsetY);
						execInfo.atkBall.SetOffsetPos(offset);
						Vector3 meteoPos = atkStartPos + offset;
						execInfo.BottomMeteoriteArm.localPosition = meteoPos + SeqBattle.HotRockGyroInfo.OFF_SET_POS_METEO_LEFT;
						execInfo.BottomMeteoriteLeg.localPosition = meteoPos + SeqBattle.HotRockGyroInfo.OFF_SET_POS_METEO_RIGHT;
				}, 0.5f, false));
		}
		private IEnumerator _HotRockGyro_RevertBG(SeqBattle.HotRockGyroInfo execInfo)
		{
				float timeWaitTrail = 1f;
				bool delTrailFlag = true;
				// The one-shot flag makes the trails turn off only once, the first frame the 1 s
				// fade passes 30%. This fade is not awaited; the coroutine waits only for the
				// background revert before deactivating it.
				base.StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
				{
						if (delTrailFlag && _t > 0.3f)
						{
								delTrailFlag = false;
								execInfo.BottomMeteoriteArm.script.FireTrailOff();
								execInfo.BottomMeteoriteLeg.script.FireTrailOff();
						}
				}, timeWaitTrail, false));
				yield return execInfo.Background.script.RevertBG(null);
				execInfo.Background.obj.SetActive(false);
		}
		private IEnumerator _HotRockGyro_Fall(SeqBattle.HotRockGyroInfo execInfo)
		{
				yield return YieldInstructionCache.WaitForFixedUpdate;
				RingCamera.ZoomINCHR(execInfo.rcvId, execInfo.atkId, 0.3f, null);
				base.StartCoroutine(execInfo.atkBall.ShadowScaleIn(0.6f, 0f, 0f, 0f, NORVIRIX.Easing.Linear));
				// The attacker is moved onto the receiver's saved position. The offset then falls
				// from (1000,1000) to zero with QuadIn in 0.5 s, a diagonal drop from the upper
				// right with the meteors tracking it.
				execInfo.atkBall.SetPos(execInfo.rcvSavePos);
				execInfo.atkStatus.setNowPos(execInfo.rcvSavePos, false);
				Vector3 atkStartPos = execInfo.atkStatus.nowpos;
				float timeFall = 0.5f;
				Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_44, 1f);
				this._StartSkillOnomatopoeia(execInfo.atkId, 30f, 50f, false, 1f, 1f);
				execInfo.BottomMeteoriteArm.script.FireTrailOn();
				execInfo.BottomMeteoriteLeg.script.FireTrailOn();
				execInfo.BottomMeteoriteArm.localRotation = Quaternion.Euler(0f, 0f, -50f);
				execInfo.BottomMeteoriteLeg.localRotation = Quaternion.Euler(0f, 0f, -50f);
				yield return base.StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
				{
						float offsetY = NikuEase.Lerp(1000f, 0f, _t, NikuEase.EASING.QuadIn);
						float offsetX = NikuEase.Lerp(1000f, 0f, _t, NikuEase.EASING.QuadIn);
						Vector3 offset = new Vector3(offsetX, offsetY);
						execInfo.atkBall.SetOffsetPos(offset);
						Vector3 meteoPos = atkStartPos + offset;
						execInfo.BottomMeteoriteArm.localPosition = meteoPos + SeqBattle.HotRockGyroInfo.OFF_SET_POS_METEO_LEFT;
						execInfo.BottomMeteoriteLeg.localPosition = meteoPos + SeqBattle.HotRockGyroInfo.OFF_SET_POS_METEO_RIGHT;
				}, timeFall, false));
				HitStop.Instance.SetHitStop(this.G_SklUseID, NIKU_ENUMS.HITTYPE.SKILL, true, 0f);
				this._SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, execInfo.rcvStatus.nowpos2, 0.5f, false, execInfo.isWeakPoint, this.G_Ring.ChrList[execInfo.atkId], 1f, 1f, false);
				Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_28, 1f);
				// Damage is applied at impact with the stored skillDmg and the skill's hit count.
				// The bound effect (100, 0.5 s, 15) is stronger than Coral Crash's (50, 0.3 s,
				// 10).
				int dmg = (int)this.BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, execInfo.skillDmg, (int)this._GetSkillHitNum(), NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
				this.SetHitDmagePos(execInfo.rcvId, execInfo.atkId, dmg, false, false, true);
				this.G_BoundEffect.SetBoundEx(100.0, 0.5f, false, 15, false);
				// WaitForSeconds uses scaled time, unlike the fixed-step waits used elsewhere
				// here.
				yield return new WaitForSeconds(1f);
		}
		private IEnumerator _HotRockGyro_EndJump(SeqBattle.HotRockGyroInfo execInfo)
		{
				int turnCount = 2;
				int turnDirection = 1;
				float jumpHeight = 380f;
				float jumpSpeed = 1.5f;
				// The spin direction follows which way the attacker must travel home: -1 when it
				// is right of its start position, giving turnCount*turnDirection = -2 turns;
				// otherwise +2.
				if (execInfo.atkStatus.nowpos.x > execInfo.posHitInitReturn.x)
				{
						turnDirection = -1;
				}
				else
				{
						turnDirection = 1;
				}
				Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_58, 1f);
				execInfo.atkBall.SetCommonJumpTurn(execInfo.atkStatus.nowpos, execInfo.posHitInitReturn, jumpHeight, jumpSpeed, 0f, 0f, turnCount * turnDirection);
				base.StartCoroutine(execInfo.atkBall.ShadowScaleIn(0.01f, 0f, 0f, 0f, NORVIRIX.Easing.Linear));
				float timeDeleteMeteo = 0.25f;
				bool delFlag = true;
				float delLate = 0.99f;
				// The meteors are destroyed once, the first frame after 99% of 0.25 s, and the
				// coroutine waits only for the jump to report ready.
				base.StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
				{
						if (delFlag && _t > delLate)
						{
								delFlag = false;
								execInfo.BottomMeteoriteArm.Destroy();
								execInfo.BottomMeteoriteLeg.Destroy();
						}
				}, timeDeleteMeteo, false));
				yield return base.StartCoroutine(execInfo.atkBall.WaitForConfReady());
		}
		private void _HotRockGyro_Cleanup(SeqBattle.HotRockGyroInfo execInfo)
		{
				RingCamera.ZoomOUT(0.25f);
				execInfo.atkStatus.ShowLifeGaugeIfMyClientEnemy();
				this._DispSpChrEffectJump(true, new int[]
				{
						execInfo.atkId
				});
				// Receiver gauge, effects, shadow, tilt and boss fire are restored only if it
				// survived; the attacker is always restored. SortFlag is turned back on last,
				// after the background is destroyed.
				if (execInfo.rcvStatus.isEnemyAlive)
				{
						execInfo.rcvStatus.ShowLifeGaugeIfMyClientEnemy();
						this._DispSpChrEffectJump(true, new int[]
						{
								execInfo.rcvId
						});
						execInfo.rcvBall.SetShadowON();
						execInfo.rcvBall.SetOffsetRotZ(0f, false);
						if (execInfo.rcvStatus.isLBoss)
						{
								SetBossFireON(execInfo.rcvId);
						}
				}
				execInfo.atkBall.SetOffsetRotZ(0f, false);
				execInfo.Background.Destroy();
				this.SortFlag = true;
		}
}
