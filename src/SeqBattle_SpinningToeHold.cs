/*
 * Per-use state for a one-on-one spin hold: timing and angle constants, start positions, the
 * attacker's rank and the damage values. Initialize runs the base setup and snapshots both start
 * positions, so IsEnemyOnRight stays fixed while the characters move. It then clamps the rank and
 * computes the damage. IsLastSpin compares the numberOfSpin counter with MaxSpin.
 */
using Niku.Models.Data;
using Niku.Util;
using UnityEngine;

// 30001:スピニングトーホールド
public partial class SeqBattle : UIBase
{
	private class SpinningToeHoldExecutionData : SpAttackVar1vs1
	{
		public const float ToStartPositionMoveTime = 0.1f;
		public const float LowerPositionTime = 0.05f;
		public const float SlidingTackleTime = 0.2f;
		public const float RotationTime = 0.5f;
		public const float FinishingRotationTimePhase1 = 0.5f;
		public const float FinishingRotationTimePhase2 = 0.1f;
		public const float FinishingRotationAnglePhase1 = 20;
		public const float FinishingRotationAnglePhase2 = 30;

		public const int MaxSpin = 3;

		public Vector3 atkStartPos;
		public Vector3 rcvStartPos;
		public int atkRank;
		public bool isHitWeak;
		public int oneHitDamage;
		public int numberOfSpin; // Cumulative counter

		public Vector3 AtkPos
		{
			get { return atkStatus.nowpos; }
		}

		public Vector3 RcvPos
		{
			get { return rcvStatus.nowpos; }
		}

		public Vector2 AtkOffsetPos
		{
			get { return atkBall.GetOffsetPos(); }
		}

		public Vector2 RcvOffsetPos
		{
			get { return rcvBall.GetOffsetPos(); }
		}

		public bool IsEnemyOnRight
		{
			get { return this.atkStartPos.x < this.rcvStartPos.x; }
		}

		public bool IsLastSpin
		{
			// This is true once the counter reaches 2 (MaxSpin - 1), which is the third spin if
			// the count starts at zero.
			get { return numberOfSpin >= MaxSpin - 1; }
		}


		public override void Initialize(int atkId, int rcvId)
		{
			base.Initialize(atkId, rcvId);

			atkStartPos = atkStatus.nowpos;
			rcvStartPos = rcvStatus.nowpos;
			atkRank = StageDataManager.Instance.GetCharaSkillRank1(atkStatus.chrid);
			// The rank is clamped to 1–4; for example, a returned 0 becomes 1 and a 6 becomes 4.
			atkRank = Mathf.Clamp(atkRank, 1, 4);

			isHitWeak = ChkHitWeak(this.rcvId, this.atkId, -1, true, false, false);
			oneHitDamage = Instance.GetSkillDamageWeakCheck(this.rcvId, isHitWeak);
			totalDamage = rcvStatus.getSklDmage();
		}
	}
}
