/*
 * Per-use record for a one-on-one special that owns two spawned effect objects. Initialize runs
 * the base setup, then fills the weak-hit flag and the damage values. CleanExecutionData destroys
 * whichever effect objects exist and nulls their references, so a repeat call does nothing.
 */
using Niku.Models.Data;
using UnityEngine;

public partial class SeqBattle : UIBase
{
	/// <summary>
	/// 展開情報格納クラス
	/// </summary>
	private class MozuNoHayaniezashiExecutionData : SpAttackVar1vs1
	{
		public const float ConeHeight = 200f;

		public const string OtherEffectName = "Particle_Blood_S";

		public GameObject atkSkillObject;
		public SP_16101_RingPull atkSkillEffect;

		public GameObject atkSkillOtherObject;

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
		/// This is a fixed special type, regardless of the ids passed to Initialize.
		/// </summary>
		public SpecialData.Type SpType { get { return SpecialData.Type.MozuNoHayaniezashi; } } 


		public override void Initialize(int atkId, int rcvId)
		{
			base.Initialize(atkId, rcvId);

			isHitWeak = ChkHitWeak(this.rcvId, this.atkId, -1, true, false, false);
			oneHitDamage = Instance.GetSkillDamageWeakCheck(this.rcvId, isHitWeak);
			totalDamage = rcvStatus.getSklDmage();
		}


		public void CleanExecutionData()
		{
			if (atkSkillObject)
			{
				if (atkSkillEffect)
				{
					atkSkillEffect = null;
				}
				GameObject.Destroy(atkSkillObject);
				atkSkillObject = null;
			}

			// The second object is handled separately, so it is still released when the first
			// object was never created.
			if (atkSkillOtherObject)
			{
				GameObject.Destroy(atkSkillOtherObject);
				atkSkillOtherObject = null;
			}
		}
	}
}
