/*
 * Carries the state for a one-on-one special: both characters' live positions, geometry offsets
 * derived from character height, and an optional spawned effect object with its animator.
 * Initialize fills the weak-hit and damage values after the base setup. CleanExecutionInfo
 * releases the effect object when the move is done.
 */
using Niku;
using UnityEngine;

public partial class SeqBattle : UIBase
{
	private class AtomicDropExecutionInfo : SpAttackVar1vs1
	{
		private const float CirclingTime = 0.3f;

		public GameObject atkSkillObj;
		public AbstractAnimatedObject atkSkillAnim;

		public bool isHitWeak;
		public int oneHitDamage;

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

		/// <summary>
		/// This is virtual so a derived class can override it; the base returns the circling time
		/// of 0.3.
		/// </summary>
		public virtual float GetBehindMaxTime
		{
			get { return CirclingTime; }
		}

		public virtual float SpaceBetweenCharacter
		{
			get { return atkStatus.sizeH * 0.4f; }
		}

		public virtual float JumpHeight
		{
			get { return 70; }
		}

		public virtual float ShoulderAngle
		{
			get { return JRS_RCVSTAND_X; }
		}


		public override void Initialize(int atkId, int rcvId)
		{
			base.Initialize(atkId, rcvId);

			isHitWeak = ChkHitWeak(this.rcvId, this.atkId, -1, true, false, false);
			oneHitDamage = Instance.GetSkillDamageWeakCheck(this.rcvId, isHitWeak);
			totalDamage = rcvStatus.getSklDmage();
		}

		public Vector3 GetFootPositionOffset(ChrStatus chrStatus)
		{
			return Vector3.down * chrStatus.sizeH;
		}

		public Vector3 GetCrotchPositionOffset(ChrStatus chrStatus)
		{
			// This is two thirds of the foot offset. For example, sizeH 90 gives a foot offset of
			// (0, -90, 0) and a crotch offset of (0, -60, 0).
			return GetFootPositionOffset(chrStatus) * 2 / 3f;
		}


		public void CleanExecutionInfo()
		{
			// Unity's bool test treats a destroyed object as false. Setting the field to null
			// afterwards makes a repeat call do nothing.
			if (atkSkillObj)
			{
				if (atkSkillAnim)
				{
					atkSkillAnim = null;
				}
				GameObject.Destroy(atkSkillObj);
				atkSkillObj = null;
			}
		}
	}
}
