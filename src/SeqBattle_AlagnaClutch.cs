/*
 * Holds the tuning constants and per-use state for a one-on-one special move, and exposes both
 * characters' live positions and side-dependent rotation signs. The damage fields are only filled
 * by Initialize. It calls the base setup before reading the ids and the receiver status, then
 * derives the weak-hit flag, the per-hit damage and the total damage from the receiver.
 */
using UnityEngine.Networking.Types;
using Niku.Models.Data;
using Niku.Util;
using UnityEngine;

// 30002:アラーニャクラッチ
public partial class SeqBattle : UIBase
{
	private class AlagnaClutchExecutionData : SpAttackVar1vs1
	{
		public const int TotalSteps = 3;

		public const float TriangleChokeAngle = 135f;
		public const float TotalAtkAngleChange = 135f;
		public const float TotalRcvAngleChange = 45f;
		public const float TotalRcvNeckAngleChange = 30f;

		public const float PreparationTime = 0.5f;
		public const float FinishingTime = 0.2f;


		public bool isHitWeak;
		public int oneHitDamage;

		public Vector3 skillCenterPoint;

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

		public float RotationModifier
		{
			// The sign is -1 when the receiver started left of x = 0 and +1 otherwise, so the
			// rotations mirror with the side. PositionModifier gives the opposite sign.
			get { return this.rcvInitialPos.x < 0 ? -1f : 1f; }
		}

		public float AtkRotation
		{
			get { return TotalRcvAngleChange * RotationModifier; }
		}

		public float RcvRotation
		{
			// This is one third of the receiver angle, signed by side: 45 / 3 = 15 degrees, or -15
			// when the receiver started on the left.
			get { return TotalRcvAngleChange / 3 * RotationModifier; }
		}

		public float RcvNeckRotation
		{
			get { return TotalRcvNeckAngleChange * RotationModifier; }
		}

		public float PositionModifier
		{
			get { return this.rcvInitialPos.x < 0 ? 1f : -1f; }
		}



		public override void Initialize(int atkId, int rcvId)
		{
			base.Initialize(atkId, rcvId);

			isHitWeak = SeqBattle.ChkHitWeak(this.rcvId, this.atkId, -1, true, false, false);
			oneHitDamage = Instance.GetSkillDamageWeakCheck(this.rcvId, isHitWeak);
			totalDamage = rcvStatus.getSklDmage();
		}
	}
}
