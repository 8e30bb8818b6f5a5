/*
 * Nested ChrBall iterators that run combo skills as Unity coroutines: each MoveNext resumes from a
 * stored state number, sets it to -1, runs one step, then stores the next value to yield and the
 * next state, or returns false when finished. Yielded values are fixed-update waits,
 * WaitForFixedSeconds timers, started Coroutines, or WaitForCoroutineGroup over several punches or
 * shots. Every routine holds its owning ChrBall for StartCoroutine and timers, plus a per-skill
 * info object whose positions, bullet id sets and effect lists it reads and drives. Dispose
 * releases any collection enumerator held across a suspension, and Reset is unsupported.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using NORVIRIX;
using Beltelio;
using Niku.Models.Data;
using UnityEngine;

public partial class ChrBall : UIPartsBase
{
	private sealed partial class dst : IDisposable, IEnumerator, IEnumerator<object>
	{
		/// <summary>
		/// Runs the horse skill as two passes. State 0 places the horse, states 1 and 2 lift the
		/// rider onto it during pass 0, state 3 drops the rider during pass 1, and state 4 clears
		/// hits and starts the next pass. StartPass and WaitPassEnd set the timers and the resume
		/// state.
		/// </summary>
		public bool MoveNext()
		{
			uint state = (uint)bebn;
			// Setting the state to -1 before running the step means an exception inside a step
			// leaves the iterator finished, so a later MoveNext returns false instead of repeating
			// the step.
			bebn = -1;
			switch (state)
			{
			case 0u:
				beaw = execData.myStatus;
				beax = beaw.chrBall;
				beay = beaw.nowpos.y;
				// Direction 0 or above starts the horse at x = -600, so pass 0 runs left to right.
				// A negative Direction mirrors this from +600.
				if (execData.Direction >= 0)
				{
					beaz = -600f;
				}
				else
				{
					beaz = 600f;
				}
				// The backfire stop runs as its own coroutine, so this routine continues without
				// waiting for it.
				bebq.StartCoroutine(bebq._Matsukaze_BackfireStop(beax));
				execData.Horse.localPosition = new Vector2(beaz, beay);
				execData.Horse.SetActive(true);
				// beba counts finished passes. StartPass ends the routine once it reaches 2.
				beba = 0;
				return StartPass();
			case 1u:
				bebj = (Vector2)execData.initialPos;
				// The ride target sits sizeH plus half the horse height above the start point.
				// This is the same offset UpdateHorseRun applies, so the rider ends the ride-up
				// where horse riding takes over.
				bebk = bebj + Vector2.up * (execData.myStatus.sizeH + execData.Horse.script.height / 2f);
				bebq.StartCoroutine(execData.myBall.ShadowScaleOut(0.5f, 0f, 0f, 0f, Easing.QuadOut));
				// The ride-up fade is stored in bebo rather than started with StartCoroutine,
				// which is how the ride-down in state 3 is handled.
				bebo = Fade.FloatFade(UpdateRideUp, 0.2f, destroy: false);
				bebn = 2;
				return true;
			case 2u:
				execData.myStatus.setStatusFlag(134217728uL);
				return WaitPassEnd();
			case 3u:
				bebl = (Vector2)execData.initialPos;
				bebm = bebl + Vector2.up * (execData.myStatus.sizeH + execData.Horse.script.height / 2f);
				bebq.StartCoroutine(execData.myBall.ShadowScaleIn(0.5f, 0f, 0f, 0f, Easing.QuadIn));
				// The ride-down is started separately, so it plays alongside the WaitPassEnd timer
				// instead of adding to it.
				bebq.StartCoroutine(Fade.FloatFade(UpdateRideDown, 0.2f, destroy: false));
				return WaitPassEnd();
			case 4u:
				// Clears the recorded hits between this character and each target character, so
				// that hit state from one pass does not carry into the next.
				SeqBattle.Instance.RingStatus.ChrList.ForEach(ClearTargetHit);
				beba++;
				return StartPass();
			default:
				return false;
			}
		}

		/// <summary>
		/// Sets up one horse run and chooses the resume point. Pass 0 resumes shortly before the
		/// horse reaches the rider (state 1), and pass 1 resumes exactly when it does (state 3).
		/// </summary>
		private bool StartPass()
		{
			if (beba >= 2)
			{
				bebn = -1;
				return false;
			}
			// The sign flips each pass. With beaz = -600, pass 0 runs from x -600 to 600 with bebe
			// = -1. Pass 1 runs from 600 to -600 with bebe = 1, which also flips the horse sprite
			// through localScale.
			bebb = ((beba % 2 == 0) ? 1 : (-1));
			bebc = new Vector2(beaz * (float)bebb, beay);
			bebd = new Vector2((0f - beaz) * (float)bebb, beay);
			bebe = Mathf.Sign(beaz * (float)bebb);
			execData.Horse.localScale = new Vector2(bebe, 1f);
			bebf = 2f;
			bebg = 0f;
			bebh = Vector2.Distance(bebc, bebd);
			bebi = Vector2.Distance(bebc, (Vector2)execData.initialPos);
			// bebg is the time at which the 2-second run reaches the rider. For example, if the
			// start is 600 away on a 1200-long run, bebg = 2 * (600 / 1200) = 1 second.
			bebg = bebf * (bebi / bebh);
			Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_187, 1f);
			bebq.StartCoroutine(Fade.FloatFade(UpdateHorseRun, bebf, destroy: false));
			if (beba == 0)
			{
				// Resuming 0.25 seconds early lets the 0.2-second ride-up start before the horse
				// arrives.
				bebo = bebq.WaitForFixedSeconds(bebg - 0.25f);
				bebn = 1;
				return true;
			}
			if (beba != 1)
			{
				return WaitPassEnd();
			}
			bebo = bebq.WaitForFixedSeconds(bebg);
			bebn = 3;
			return true;
		}

		private bool WaitPassEnd()
		{
			// Covers the rest of the run after the rider point. In the example above, 2 - 1 = 1
			// second, after which state 4 runs.
			bebo = bebq.WaitForFixedSeconds(bebf - bebg);
			bebn = 4;
			return true;
		}

		[DebuggerHidden]
		public void Dispose()
		{
			// The state is only reset. These steps hold no enumerator across a suspension.
			bebn = -1;
		}

		[DebuggerHidden]
		public void Reset()
		{
			// The iterator cannot be rewound. A new instance is needed to run the skill again.
			throw new NotSupportedException();
		}

		/// <summary>
		/// Called each frame of the 2-second run with _t from 0 to 1. It moves and tilts the horse,
		/// carries the rider while riding, and runs the hit check every frame.
		/// </summary>
		internal void UpdateHorseRun(float _t)
		{
			Vector2 horsePos = (Vector2)NikuEase.Lerp(bebc, bebd, _t);
			execData.Horse.localPosition = horsePos;
			// Multiplying by bebe mirrors the tilt so that it matches the horse's facing on each
			// pass.
			float tiltAngle = NikuEase.LerpWave(-20f, 10f, _t, NikuEase.EASINGWAVE.SinOutInWave, 9f) * bebe;
			execData.Horse.localRotation = Quaternion.Euler(Vector3.forward * tiltAngle);
			bool isRiding = false;
			// In pass 0 the rider is carried from the arrival fraction onward, and in pass 1 only
			// until it. With bebg = 1 and bebf = 2 the switch happens at _t = 0.5.
			if (beba == 0)
			{
				isRiding = _t >= bebg / bebf;
			}
			else if (beba == 1)
			{
				isRiding = _t < bebg / bebf;
			}
			else
			{
				isRiding = true;
			}
			if (isRiding)
			{
				// The seat offset is rotated by the same tilt, so the rider stays on the tilted
				// horse's back.
				Vector2 ridePos = horsePos + new Vector2(0f, execData.myStatus.sizeH + execData.Horse.script.height / 2f).GetRotated(tiltAngle);
				execData.myStatus.setNowPos(ridePos);
				execData.myBall.SetPos(ridePos);
				execData.myBall.SetOffsetRotZ(tiltAngle);
			}
			bebq._Matsukaze_HitCheck(execData);
		}

		/// <summary>
		/// Lifts the rider from the start point to the seat height over the 0.2-second fade, adding
		/// a vertical wave offset and a rotation scaled by Direction.
		/// </summary>
		internal void UpdateRideUp(float _t)
		{
			float value = NikuEase.LerpWave(0f, PolaNailAttackRadius, _t, NikuEase.EASINGWAVE.QuadOutInWave, 1f);
			float value2 = NikuEase.Lerp(0f, SPREAD_BULLET_ANGLE, _t) * (float)execData.Direction;
			execData.myBall.SetOffsetPos(Vector2.up * value);
			execData.myBall.SetOffsetRotZ(value2);
			Vector2 vector = (Vector2)NikuEase.Lerp(bebj, bebk, _t);
			execData.myStatus.setNowPos(vector);
			execData.myBall.SetPos(vector);
		}

		internal void UpdateRideDown(float _t)
		{
			float value = NikuEase.LerpWave(0f, PolaNailAttackRadius, _t, NikuEase.EASINGWAVE.QuadOutInWave, 1f);
			float value2 = NikuEase.Lerp(0f, SPREAD_BULLET_ANGLE, _t) * (float)execData.Direction;
			execData.myBall.SetOffsetPos(Vector2.up * value);
			execData.myBall.SetOffsetRotZ(value2);
			// Mirrors UpdateRideUp but moves from the seat point (bebm) back down to the start
			// point (bebl).
			Vector2 vector = (Vector2)NikuEase.Lerp(bebm, bebl, _t);
			execData.myStatus.setNowPos(vector);
			execData.myBall.SetPos(vector);
		}

		internal void ClearTargetHit(ChrStatus checkStatus)
		{
			// Only target characters that have a recorded hit from this character are cleared. Any
			// others are left as they are.
			if (checkStatus.isTargetChr())
			{
				int targetId = checkStatus.chrid;
				if (HitManager.chkHit(execData.myChrId, targetId))
				{
					HitManager.clrHit(execData.myChrId, targetId);
				}
			}
		}
	}

	/// <summary>
	/// Rocket punch combo. It sets up the combo, gathers two bullets, fires one punch coroutine per
	/// bullet while the character is hidden, then restores the character and ends the combo.
	/// </summary>
	private sealed class dsu : IDisposable, IEnumerator, IEnumerator<object>
	{
		internal RocketPunchComboInfo _comboInfo;

		internal int punchIndex;

		internal List<Coroutine> punchCoroutines;

		internal HashSet<int>.Enumerator bulletIdEnumerator;

		internal int bulletId;

		internal bool isOddPunch;

		internal Vector2 startPos;

		internal Vector2 targetPos;

		internal double shotAngle;

		/// <summary>
		/// becd is the resume state and bece is the value yielded to the coroutine runner.
		/// </summary>
		internal int becd;

		internal object bece;

		internal RocketPunchComboInfo becf;

		internal ChrBall becg;

		object IEnumerator<object>.Current
		{
			get
			{
				return bece;
			}
		}

		object IEnumerator.Current
		{
			get
			{
				return bece;
			}
		}

		public bool MoveNext()
		{
			uint state = (uint)becd;
			becd = -1;
			switch (state)
			{
			case 0u:
				bece = YieldInstructionCache.WaitForFixedUpdate;
				becd = 1;
				return true;
			case 1u:
				// If setup fails, the combo still waits 1.2 seconds and then calls
				// EndComboRocketPunch from state 2.
				if (!becg.RocketPunchSetup(_comboInfo))
				{
					bece = becg.WaitForFixedSeconds(1.2f);
					becd = 2;
					return true;
				}
				// Yielding the started Coroutine resumes this routine only after bullet gathering
				// finishes.
				bece = becg.StartCoroutine(becg.CommonGetComboBullet(_comboInfo, 2));
				becd = 3;
				return true;
			case 2u:
				becg.EndComboRocketPunch(_comboInfo);
				return false;
			case 3u:
				// Fewer than two gathered bullets aborts after a 1.2-second wait. The character is
				// never hidden in this case, so state 4 only ends the combo.
				if (_comboInfo.BulletIdSet.Count() < 2)
				{
					bece = becg.WaitForFixedSeconds(1.2f);
					becd = 4;
					return true;
				}
				becg.SetCharaDispOFF();
				_comboInfo.TransformationEffect.SetActive(true);
				punchIndex = 0;
				punchCoroutines = new List<Coroutine>();
				bulletIdEnumerator = _comboInfo.BulletIdSet.GetEnumerator();
				try
				{
					while (bulletIdEnumerator.MoveNext())
					{
						bulletId = bulletIdEnumerator.Current;
						// punchIndex counts enumeration order, not bullet ids. For three bullets
						// the punches alternate as even, odd, even, which selects the direction
						// and effect for each one.
						isOddPunch = punchIndex % 2 == 1;
						startPos = (Vector2)_comboInfo.myPos + _comboInfo.GetDirection(isOddPunch) * _comboInfo.myStatus.sizeH;
						targetPos = (Vector2)_comboInfo.TargetPos(punchIndex);
						shotAngle = NikuMath.GetPoint2Ang(startPos, targetPos);
						punchCoroutines.Add(becg.StartCoroutine(becg.RocketPunchShoot(_comboInfo, bulletId, shotAngle, _comboInfo.GetPunchEffect(punchIndex), startPos, isOddPunch)));
						punchIndex++;
					}
				}
				finally
				{
					bulletIdEnumerator.Dispose();
				}
				// All punches run in parallel, and the routine resumes once the whole group has
				// finished.
				bece = becg.WaitForCoroutineGroup(punchCoroutines);
				becd = 5;
				return true;
			case 4u:
				becg.EndComboRocketPunch(_comboInfo);
				return false;
			case 5u:
				bece = becg.WaitForFixedSeconds(0.4f);
				becd = 6;
				return true;
			case 6u:
				// Reverses the hide and effect steps taken before the punches, then ends the
				// combo.
				_comboInfo.TransformationEffect.SetActive(false);
				becg.SetCharaDispON();
				becg.EndComboRocketPunch(_comboInfo);
				becd = -1;
				return false;
			default:
				return false;
			}
		}

		[DebuggerHidden]
		public void Dispose()
		{
			becd = -1;
		}

		[DebuggerHidden]
		public void Reset()
		{
			throw new NotSupportedException();
		}
	}

	/// <summary>
	/// Hundred-slap combo. It applies up to ten damage rounds, 0.325 seconds apart, to enemies
	/// returned by a fan-shaped area query, then waits 0.15 seconds before finishing (about 3.4
	/// seconds after the first fixed update).
	/// </summary>
	private sealed class dtf : IDisposable, IEnumerator, IEnumerator<object>
	{
		internal HundredTearHariteComboInfo _comboInfo;

		internal ComboData.Type comboType;

		internal Vector2 centerPos;

		internal int hitIndex;

		internal Vector2 _directionToTarget;

		internal List<SeqBattle.SimpleHitInformation> hitInfoList;

		internal List<int> receiverIdList;

		internal List<int>.Enumerator receiverIdEnumerator;

		internal int receiverId;

		internal int beft;

		internal object befu;

		internal HundredTearHariteComboInfo befv;

		internal Vector2 befw;

		internal ChrBall befx;

		object IEnumerator<object>.Current
		{
			get
			{
				return befu;
			}
		}

		object IEnumerator.Current
		{
			get
			{
				return befu;
			}
		}

		public bool MoveNext()
		{
			uint state = (uint)beft;
			beft = -1;
			switch (state)
			{
			case 0u:
				befu = YieldInstructionCache.WaitForFixedUpdate;
				beft = 1;
				return true;
			case 1u:
				comboType = RingCashManager.GetCharaComboType(_comboInfo.myStatus.chrid, _comboInfo.myStatus.isBreakOn);
				// The query centre is fixed at half the character's height above its start
				// position, and _directionToTarget is never changed here. Every round therefore
				// tests the same area.
				centerPos = (Vector2)(_comboInfo.myPos + Vector3.up * _comboInfo.myStatus.sizeH / 2f);
				hitIndex = 0;
				return NextHit();
			case 2u:
				hitIndex++;
				return NextHit();
			case 3u:
				beft = -1;
				return false;
			default:
				return false;
			}
		}

		private bool NextHit()
		{
			// After hits 0 through 9, hitIndex 10 ends the routine through state 3.
			if (hitIndex >= 10)
			{
				befu = befx.WaitForFixedSeconds(0.15f);
				beft = 3;
				return true;
			}
			// The area is queried again each round, so enemies that enter or leave between rounds
			// are picked up or skipped.
			hitInfoList = SeqBattle.GetAllEnemyInfoInFanShapedArea(_comboInfo.myChrId, centerPos, _directionToTarget, 45f, 350f, comboType, true, true, false);
			receiverIdList = hitInfoList.Select((SeqBattle.SimpleHitInformation info) => info.RcvId).ToList();
			receiverIdEnumerator = receiverIdList.GetEnumerator();
			try
			{
				while (receiverIdEnumerator.MoveNext())
				{
					receiverId = receiverIdEnumerator.Current;
					// Each receiver found takes one hit of damage per round. An empty result only
					// skips damage for that round.
					SeqBattle.Instance.HundredTearHariteHitDamage(_comboInfo.myChrId, receiverId);
				}
			}
			finally
			{
				receiverIdEnumerator.Dispose();
			}
			befu = befx.WaitForFixedSeconds(0.325f);
			beft = 2;
			return true;
		}

		[DebuggerHidden]
		public void Dispose()
		{
			beft = -1;
		}

		[DebuggerHidden]
		public void Reset()
		{
			throw new NotSupportedException();
		}
	}

	/// <summary>
	/// Double shot combo. For each of DoubleBoilingShotInfo.HitCount rounds it fires every bullet
	/// along the horizontal line through the start position, alternating right and left, and waits
	/// for all of them before the next round.
	/// </summary>
	private sealed class dtw : IDisposable, IEnumerator, IEnumerator<object>
	{
		internal DoubleBoilingShotInfo _execInfo;

		internal Vector2 originPos;

		internal Vector2 rightEndPos;

		internal Vector2 leftEndPos;

		internal int hitIndex;

		internal List<Coroutine> shotCoroutines;

		internal bool isRightward;

		internal HashSet<int>.Enumerator bulletIdEnumerator;

		internal int bulletId;

		internal int belj;

		internal object belk;

		internal DoubleBoilingShotInfo bell;

		internal ChrBall belm;

		object IEnumerator<object>.Current
		{
			get
			{
				return belk;
			}
		}

		object IEnumerator.Current
		{
			get
			{
				return belk;
			}
		}

		public bool MoveNext()
		{
			uint state = (uint)belj;
			belj = -1;
			switch (state)
			{
			case 0u:
				belk = YieldInstructionCache.WaitForFixedUpdate;
				belj = 1;
				return true;
			case 1u:
				originPos = (Vector2)_execInfo.myPos;
				// The end points are 2000 units to either side of the origin, and the origin is
				// fixed for all rounds.
				rightEndPos = originPos + Vector2.right * 2000f;
				leftEndPos = originPos + Vector2.left * 2000f;
				hitIndex = 0;
				return NextShot();
			case 2u:
				hitIndex++;
				return NextShot();
			default:
				return false;
			}
		}

		private bool NextShot()
		{
			// A HitCount of 0 or less ends the routine right after the first fixed update.
			if (hitIndex >= DoubleBoilingShotInfo.HitCount)
			{
				belj = -1;
				return false;
			}
			shotCoroutines = new List<Coroutine>();
			// isRightward resets every round, so in each round the first bullet enumerated goes
			// right, the second left, and so on.
			isRightward = true;
			bulletIdEnumerator = _execInfo.BulletIdSet.GetEnumerator();
			try
			{
				while (bulletIdEnumerator.MoveNext())
				{
					bulletId = bulletIdEnumerator.Current;
					// Resetting this hit key before each shot lets a bullet hit the same targets
					// again in a later round.
					HitManager.resetHit(20 + bulletId);
					BulletManager.Instance.SetBulletActive(bulletId);
					shotCoroutines.Add(belm.StartCoroutine(belm._DoubleBoilingShotHitChkOne(_execInfo, bulletId, originPos, isRightward ? rightEndPos : leftEndPos)));
					isRightward = !isRightward;
				}
			}
			finally
			{
				bulletIdEnumerator.Dispose();
			}
			// The next round starts only after every shot coroutine in this round has finished.
			belk = belm.WaitForCoroutineGroup(shotCoroutines);
			belj = 2;
			return true;
		}

		[DebuggerHidden]
		public void Dispose()
		{
			belj = -1;
		}

		[DebuggerHidden]
		public void Reset()
		{
			throw new NotSupportedException();
		}
	}

	private sealed partial class dub : IDisposable, IEnumerator, IEnumerator<object>
	{
		internal SpitfireGeneticInfo _execInfo;

		internal List<ComboSkillEffect<SpitfireShockWave>>.Enumerator bemr;

		internal ComboSkillEffect<SpitfireShockWave> bems;

		internal int bemt;

		internal object bemu;

		internal SpitfireGeneticInfo bemv;

		internal ChrBall bemw;

		object IEnumerator<object>.Current
		{
			get
			{
				return bemu;
			}
		}

		object IEnumerator.Current
		{
			get
			{
				return bemu;
			}
		}

		/// <summary>
		/// Only a suspension in state 2 holds bemr, so only that state disposes it.
		/// </summary>
		[DebuggerHidden]
		public void Dispose()
		{
			uint num = (uint)bemt;
			bemt = -1;
			switch (num)
			{
			case 2u:
				try
				{
				}
				finally
				{
					bemr.Dispose();
				}
				break;
			default:
				return;
			case 0u:
			case 1u:
				break;
			}
		}

		[DebuggerHidden]
		public void Reset()
		{
			throw new NotSupportedException();
		}
	}

	/// <summary>
	/// Smoke discharger combo. It spreads every bullet outward with a wave over 0.35 seconds, runs
	/// the bullet hit check, stops each bullet with a smoke effect at its position, runs the smoke
	/// hit check, then waits 2.5 seconds.
	/// </summary>
	private sealed class dvb : IDisposable, IEnumerator, IEnumerator<object>
	{
		internal Vector2 waveOffset;

		internal SmokeDischagerInfo _execInfo;

		internal Vector2 originPos;

		internal List<Vector2> toPosList;

		internal List<float> fromRotList;

		internal List<float> toRotList;

		internal HashSet<int>.Enumerator bulletIdEnumerator;

		internal int bulletId;

		internal float bulletRot;

		internal List<int> bulletIdList;

		internal int smokeIndex;

		internal HashSet<int>.Enumerator hitCheckEnumerator;

		internal int hitCheckBulletId;

		internal int betq;

		internal object betr;

		internal SmokeDischagerInfo bets;

		internal ChrBall bett;

		object IEnumerator<object>.Current
		{
			get
			{
				return betr;
			}
		}

		object IEnumerator.Current
		{
			get
			{
				return betr;
			}
		}

		public bool MoveNext()
		{
			uint num = (uint)betq;
			betq = -1;
			switch (num)
			{
			case 0u:
				betr = YieldInstructionCache.WaitForFixedUpdate;
				betq = 1;
				return true;
			case 1u:
				// One vertical wave offset is shared by all bullets, so every bullet rises and
				// falls together on top of its own straight-line move.
				waveOffset = Vector2.up * PolaNailAttackRadius;
				originPos = (Vector2)_execInfo.myPos;
				toPosList = new List<Vector2>();
				fromRotList = new List<float>();
				toRotList = new List<float>();
				bulletIdEnumerator = _execInfo.BulletIdSet.GetEnumerator();
				try
				{
					while (bulletIdEnumerator.MoveNext())
					{
						bulletId = bulletIdEnumerator.Current;
						bulletRot = BulletManager.GetBulletRot(bulletId);
						// Each target is the origin plus NikuMath.GetAng2Vect(210d, bulletRot).
						// Each bullet therefore gets its own target based on its current rotation.
						toPosList.Add(originPos + NikuMath.GetAng2Vect(210d, bulletRot));
						fromRotList.Add(bulletRot);
						// Rotations above 90 end at 270, and all others end at -90, which is the
						// same heading. For example, 120 turns +150 to 270, while 45 turns -135 to
						// -90.
						if (bulletRot > 90f)
						{
							toRotList.Add(270f);
						}
						else
						{
							toRotList.Add(-90f);
						}
						BulletManager.Instance.SetBulletActive(bulletId);
					}
				}
				finally
				{
					bulletIdEnumerator.Dispose();
				}
				// UpdateBulletSpread pairs bulletIdList[i] with toPosList[i] and the rotation
				// lists. All of these come from enumerating the unchanged BulletIdSet, which keeps
				// their order aligned.
				bulletIdList = _execInfo.BulletIdSet.ToList();
				// Yielding the started fade resumes this routine only after the spread finishes.
				betr = bett.StartCoroutine(Fade.FloatFade(UpdateBulletSpread, 0.35f, destroy: false));
				betq = 2;
				return true;
			case 2u:
				bett.SmokeDischagerBulletHitCheck(_execInfo);
				smokeIndex = 0;
				// SmokeEffectList is indexed by bullet position, so it must hold at least as many
				// entries as there are bullets.
				while (smokeIndex < bulletIdList.Count)
				{
					_execInfo.SmokeEffectList[smokeIndex].localPosition = BulletManager.GetBulletPos(bulletIdList[smokeIndex]);
					_execInfo.SmokeEffectList[smokeIndex].SetActive(true);
					BulletManager.StopBullet(bulletIdList[smokeIndex]);
					smokeIndex++;
				}
				hitCheckEnumerator = _execInfo.BulletIdSet.GetEnumerator();
				try
				{
					while (hitCheckEnumerator.MoveNext())
					{
						hitCheckBulletId = hitCheckEnumerator.Current;
						SeqBattle.Instance.SmokeDischagerSmokeHitCheck(_execInfo.myStatus, BulletManager.GetBulletPos(hitCheckBulletId), _execInfo.BulletHitIdList);
					}
				}
				finally
				{
					hitCheckEnumerator.Dispose();
				}
				// Smoke effects stay active here. The routine only waits 2.5 seconds and then
				// finishes.
				betr = bett.WaitForFixedSeconds(2.5f);
				betq = 3;
				return true;
			case 3u:
				betq = -1;
				break;
			}
			return false;
		}

		[DebuggerHidden]
		public void Dispose()
		{
			betq = -1;
		}

		[DebuggerHidden]
		public void Reset()
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Called each frame of the 0.35-second spread with _t from 0 to 1. It moves and turns each
		/// bullet from its start values toward its targets.
		/// </summary>
		internal void UpdateBulletSpread(float _t)
		{
			for (int i = 0; i < bulletIdList.Count; i++)
			{
				Vector2 movePos = (Vector2)NikuEase.Lerp(originPos, toPosList[i], _t);
				Vector2 wavePos = (Vector2)NikuEase.LerpWave(Vector2.zero, waveOffset, _t, NikuEase.EASINGWAVE.QuadOutInWave, 1f);
				BulletManager.SetBulletPos(bulletIdList[i], movePos + wavePos);
				BulletManager.SetBulletRot(bulletIdList[i], NikuEase.Lerp(fromRotList[i], toRotList[i], _t));
			}
		}
	}

	private sealed partial class dxu : IDisposable, IEnumerator, IEnumerator<object>
	{
		internal List<Coroutine> bfqb;

		internal Vector2 bfqc;

		internal int bfqd;

		internal List<int>.Enumerator bfqe;

		internal int bfqf;

		internal GameObject _BulletObj;

		internal float bfqg;

		internal Vector2 bfqh;

		internal AssaultRifle bfqi;

		internal Vector3 bfqj;

		internal Vector2 bfqk;

		internal GameObject _FireObj;

		internal AssaultRifle _FireAnime;

		internal List<Coroutine>.Enumerator bfql;

		internal Coroutine bfqm;

		/// <summary>
		/// bfqn is the resume state. Dispose uses it to decide which held enumerator to release.
		/// </summary>
		internal int bfqn;

		internal object bfqo;

		internal GameObject bfqp;

		internal GameObject bfqq;

		internal AssaultRifle bfqr;

		internal ChrBall bfqs;

		object IEnumerator<object>.Current
		{
			get
			{
				return bfqo;
			}
		}

		object IEnumerator.Current
		{
			get
			{
				return bfqo;
			}
		}

		/// <summary>
		/// A suspension in state 2 holds bfqe, and one in state 3 holds bfql. States 0 and 1 hold
		/// neither.
		/// </summary>
		[DebuggerHidden]
		public void Dispose()
		{
			uint num = (uint)bfqn;
			bfqn = -1;
			switch (num)
			{
			case 2u:
				try
				{
				}
				finally
				{
					bfqe.Dispose();
				}
				break;
			case 3u:
				try
				{
				}
				finally
				{
					bfql.Dispose();
				}
				break;
			default:
				return;
			case 0u:
			case 1u:
				break;
			}
		}

		[DebuggerHidden]
		public void Reset()
		{
			throw new NotSupportedException();
		}
	}

	private sealed partial class dxw : IDisposable, IEnumerator, IEnumerator<object>
	{
		internal List<Coroutine> bfqz;

		internal List<float> bfra;

		internal Vector2 bfrb;

		internal int bfrc;

		internal List<int>.Enumerator bfrd;

		internal int bfre;

		internal GameObject _BulletObj;

		internal float bfrf;

		internal Vector2 bfrg;

		internal AssaultRifle bfrh;

		internal Vector3 bfri;

		internal Vector2 bfrj;

		internal List<Coroutine>.Enumerator bfrk;

		internal Coroutine bfrl;

		internal int bfrm;

		internal object bfrn;

		internal GameObject bfro;

		internal ChrBall bfrp;

		object IEnumerator<object>.Current
		{
			get
			{
				return bfrn;
			}
		}

		object IEnumerator.Current
		{
			get
			{
				return bfrn;
			}
		}

		/// <summary>
		/// States 3 and 4 hold the bfrd and bfrk enumerators, and states 0 to 2 hold none.
		/// </summary>
		[DebuggerHidden]
		public void Dispose()
		{
			uint num = (uint)bfrm;
			bfrm = -1;
			switch (num)
			{
			case 3u:
				try
				{
				}
				finally
				{
					bfrd.Dispose();
				}
				break;
			case 4u:
				try
				{
				}
				finally
				{
					bfrk.Dispose();
				}
				break;
			default:
				return;
			case 0u:
			case 1u:
			case 2u:
				break;
			}
		}

		[DebuggerHidden]
		public void Reset()
		{
			throw new NotSupportedException();
		}
	}

	private sealed partial class dxx : IDisposable, IEnumerator, IEnumerator<object>
	{
		internal bool bfrq;

		internal ComboData.Type bfrr;

		internal float bfrs;

		internal int bulletCount;

		internal int bfrt;

		internal int bfru;

		internal List<Coroutine> bfrv;

		internal Vector2 bfrw;

		internal Vector2 bfrx;

		internal List<int>.Enumerator bfry;

		internal int bfrz;

		internal GameObject bfsa;

		internal NinjaSwordEffect bfsb;

		internal Vector2 bfsc;

		internal double bfsd;

		internal Vector3 bfse;

		internal Vector2 bfsf;

		internal List<Coroutine>.Enumerator bfsg;

		internal Coroutine bfsh;

		internal int bfsi;

		internal object bfsj;

		internal int bfsk;

		internal ChrBall bfsl;

		object IEnumerator<object>.Current
		{
			get
			{
				return bfsj;
			}
		}

		object IEnumerator.Current
		{
			get
			{
				return bfsj;
			}
		}

		/// <summary>
		/// States 5 and 6 hold the bfry and bfsg enumerators, and states 0 to 4 hold none.
		/// </summary>
		[DebuggerHidden]
		public void Dispose()
		{
			uint num = (uint)bfsi;
			bfsi = -1;
			switch (num)
			{
			case 5u:
				try
				{
				}
				finally
				{
					bfry.Dispose();
				}
				break;
			case 6u:
				try
				{
				}
				finally
				{
					bfsg.Dispose();
				}
				break;
			default:
				return;
			case 0u:
			case 1u:
			case 2u:
			case 3u:
			case 4u:
				break;
			}
		}

		[DebuggerHidden]
		public void Reset()
		{
			throw new NotSupportedException();
		}
	}

	private sealed partial class dys : IDisposable, IEnumerator, IEnumerator<object>
	{
		/// <summary>
		/// bfzl counts finished peck rounds, and bfzq is the resume state.
		/// </summary>
		internal int bfzl;

		internal CrowBeakExecutionData execData;

		internal List<int>.Enumerator bfzm;

		internal int bfzn;

		internal ChrStatus bfzo;

		internal CrowBeakRandomPeck bfzp;

		internal int bfzq;

		internal object bfzr;

		internal CrowBeakExecutionData bfzs;

		internal ChrBall bfzt;

		object IEnumerator<object>.Current
		{
			get
			{
				return bfzr;
			}
		}

		object IEnumerator.Current
		{
			get
			{
				return bfzr;
			}
		}
	}
    private sealed partial class dys : IDisposable, IEnumerator, IEnumerator<object> {
        /// <summary>
        /// Runs NumberOfPeck rounds 0.1 seconds apart. In each round, every in-range target's
        /// animation object pecks once. For example, with NumberOfPeck = 3, rounds start at 0, 0.1
        /// and 0.2 seconds, and the routine ends after the third round's wait.
        /// </summary>
        public bool MoveNext()
        {
            int step = bfzq;
            bfzq = -1;
            switch (step) {
            case 0:
                bfzl = 0;
                break;
            case 1:
                bfzl++;
                break;
            default:
                return false;
            }
            // A NumberOfPeck of 0 or less ends the routine at once, with no pecks.
            if (bfzl >= execData.NumberOfPeck) {
                bfzq = -1;
                return false;
            }
            bfzm = execData.inRangeTargetIdList.GetEnumerator();
            try {
                while (bfzm.MoveNext()) {
                    bfzn = bfzm.Current;
                    bfzo = SeqBattle.GetChrStatus(bfzn);
                    // Targets that are defeated large bosses with a true ChkCharaCom are skipped,
                    // so they are not pecked again.
                    if (SeqBattle.ChkCharaCom(bfzn) && bfzo.getHitpoint() <= 0 && bfzo.isLBoss)
                    {
                        continue;
                    }
                    // Every pecked target id needs an entry in this dictionary. A missing id
                    // throws KeyNotFoundException out of MoveNext.
                    bfzp = execData.enemyIndexToAnimationObjectDictionary[bfzn];
                    // The callback ignores the position and applies the crow beak hit from the
                    // owner's G_ObjIndex to the id the peck reports.
                    bfzp.Peck(delegate(int id, Vector2 pos)
                    {
                        SeqBattle.Instance._CrowBeakHit(bfzt.G_ObjIndex, id);
                    });
                }
            } finally {
                bfzm.Dispose();
            }
            bfzr = bfzt.WaitForFixedSeconds(0.1f);
            bfzq = 1;
            return true;
        }
        [DebuggerHidden]
        public void Dispose()
        {
            bfzq = -1;
        }
        [DebuggerHidden]
        public void Reset()
        {
            throw new NotSupportedException();
        }
    }
    private sealed partial class BulletMoveRoutine : IDisposable, IEnumerator, IEnumerator<object> {
        internal List<Coroutine> coroutineList;
        internal int loopIndex;
        internal List<ChrStatus> targetStatusList;
        internal float elapsedTime;
        internal List<int>.Enumerator targetIdEnumerator;
        internal int targetId;
        internal Vector2 hitPos;
        internal int hitIndex;
        internal float hitDistance;
        internal int chrIndex;
        internal ChrStatus chrStatus;
        internal Vector2 chrPos;
        internal GameObject _bulletObj;
        internal float moveTime;
        internal float moveSpeed;
        internal float moveRate;
        internal Vector2 startPos;
        internal Vector2 endPos;
        internal List<Coroutine>.Enumerator coroutineEnumerator;
        internal Coroutine coroutine;
        /// <summary>
        /// state is the resume point, and current is the value yielded to the coroutine runner.
        /// </summary>
        internal int state;
        internal object current;
        internal GameObject bulletObjArg;
        internal ChrBall owner;
        private static Predicate<ChrStatus> targetChrPredicate;
        /// <summary>
        /// Static wrapper around isTargetChr, with the shape needed for a
        /// Predicate&lt;ChrStatus&gt;.
        /// </summary>
        private static bool IsTargetChr(ChrStatus aStatus)
        {
            return aStatus.isTargetChr();
        }
        object IEnumerator<object>.Current
        {
            [DebuggerHidden]
            get {
                return current;
            }
        }
        /// <summary>
        /// Suspensions in state 3 hold targetIdEnumerator, and suspensions in state 4 hold
        /// coroutineEnumerator. Setting state to -1 first makes a second Dispose do nothing.
        /// </summary>
        [DebuggerHidden]
        public void Dispose()
        {
            int step = state;
            state = -1;
            switch (step) {
            case 3:
                targetIdEnumerator.Dispose();
                break;
            case 4:
                coroutineEnumerator.Dispose();
                break;
            }
        }
        [DebuggerHidden]
        public void Reset()
        {
            throw new NotSupportedException();
        }
        object IEnumerator.Current
        {
            [DebuggerHidden]
            get {
                return current;
            }
        }
    }
    private sealed partial class MantarouAirHitRoutine : IDisposable, IEnumerator, IEnumerator<object> {
        internal float elapsedTime;
        internal bool isInnerCircle;
        internal float circleRange;
        internal List<SeqBattle.MantarouAirHitInfo> hitList;
        internal List<SeqBattle.MantarouAirHitInfo>.Enumerator hitInfoEnumerator;
        internal SeqBattle.MantarouAirHitInfo hitInfo;
        internal float damageCoef;
        internal float hitRadius;
        internal MantarouAirExecutionData execData;
        internal int state;
        internal object current;
        internal bool disposing;
        internal List<SeqBattle.MantarouAirHitInfo> hitListArg;
        internal MantarouAirExecutionData execDataArg;
        internal ChrBall owner;
        object IEnumerator<object>.Current
        {
            [DebuggerHidden]
            get {
                return current;
            }
        }
        /// <summary>
        /// Only a suspension in state 1 holds hitInfoEnumerator. Afterward the state is -1, so
        /// later Dispose calls release nothing further.
        /// </summary>
        [DebuggerHidden]
        public void Dispose()
        {
            int step = state;
            state = -1;
            switch (step) {
            case 1:
                hitInfoEnumerator.Dispose();
                break;
            }
        }
        [DebuggerHidden]
        public void Reset()
        {
            throw new NotSupportedException();
        }
        object IEnumerator.Current
        {
            [DebuggerHidden]
            get {
                return current;
            }
        }
    }
    private sealed partial class DiamondDust2Routine : IDisposable, IEnumerator, IEnumerator<object> {
        internal DiamondDust2Info _execInfo;
        internal int genIndex;
        internal bool isFinished;
        internal List<DiamondDust2BulletInfo>.Enumerator bulletInfoEnumerator;
        internal DiamondDust2BulletInfo bulletInfo;
        internal Vector3 targetPos;
        internal Vector3 startPos;
        internal List<Coroutine> coroutineList;
        internal List<DiamondDust2BulletInfo>.Enumerator slideInfoEnumerator;
        internal DiamondDust2BulletInfo slideInfo;
        internal DiamondDust2BulletBase bullet;
        internal int state;
        internal object current;
        internal DiamondDust2Info execInfoArg;
        internal ChrBall owner;
        object IEnumerator<object>.Current
        {
            [DebuggerHidden]
            get {
                return current;
            }
        }
        /// <summary>
        /// Only state 3 holds slideInfoEnumerator across a suspension, so only that state disposes
        /// it.
        /// </summary>
        [DebuggerHidden]
        public void Dispose()
        {
            int step = state;
            state = -1;
            switch (step) {
            case 3:
                slideInfoEnumerator.Dispose();
                break;
            }
        }
        [DebuggerHidden]
        public void Reset()
        {
            throw new NotSupportedException();
        }
        object IEnumerator.Current
        {
            [DebuggerHidden]
            get {
                return current;
            }
        }
    }
    private sealed partial class DevilSharkRoutine : IDisposable, IEnumerator, IEnumerator<object> {
        internal DevilSharkInfo _execInfo;
        internal int genIndex;
        internal bool isFinished;
        internal List<DevilSharkBulletInfo>.Enumerator bulletInfoEnumerator;
        internal DevilSharkBulletInfo bulletInfo;
        internal List<Coroutine> coroutineList;
        internal List<DevilSharkBulletInfo>.Enumerator childInfoEnumerator;
        internal DevilSharkBulletInfo childInfo;
        internal DevilSharkBullet bullet;
        internal int state;
        internal object current;
        internal DevilSharkInfo execInfoArg;
        internal ChrBall owner;
        object IEnumerator<object>.Current
        {
            [DebuggerHidden]
            get {
                return current;
            }
        }
        /// <summary>
        /// Both states 6 and 7 suspend while iterating child infos, so either one disposes
        /// childInfoEnumerator.
        /// </summary>
        [DebuggerHidden]
        public void Dispose()
        {
            int step = state;
            state = -1;
            switch (step) {
            case 6:
            case 7:
                childInfoEnumerator.Dispose();
                break;
            }
        }
        [DebuggerHidden]
        public void Reset()
        {
            throw new NotSupportedException();
        }
        object IEnumerator.Current
        {
            [DebuggerHidden]
            get {
                return current;
            }
        }
    }
}
