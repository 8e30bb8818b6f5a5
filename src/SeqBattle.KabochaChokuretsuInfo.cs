//#define UNITY_EDITOR
using Niku.Models;
using UnityEngine;

public partial class SeqBattle : UIBase
{
	//
	// カボチャ砲
	//
	private class KabochaChokuretsuConst
	{
		/// <summary>
		/// A ratio of 1.2 means 20 percent faster.
		/// </summary>
		public const float SpeedUpRatio = 1.2f;
	}

	private class KabochaChokuretsuInfo : SpAttackVar1vsNone
	{
		public SpSkillEffect<KabochaChokuretsuController> Kabocha;

		public ChrStatus rcvStatus;

		public ChrBall rcvBall;

		public TargetAim target;

		public bool hitWeak;

		public int hitDamage;

		/// <summary>
		/// -1 means no target has been chosen yet. SetTarget overwrites it.
		/// </summary>
		public int rcvId = -1;

		public KabochaChokuretsuInfo (int _atkId)
		{
			this.Initialize (_atkId);

			// Created under the attacker's character base when the object is constructed, so
			// ClearEffect has a handle from then on.
			this.Kabocha = new SpSkillEffect<KabochaChokuretsuController>(
					this.atkBall.G_TransChrBase.gameObject,
					SpSkillEffectPrefabType.Main);

			this.rcvId = -1;

			this.hitWeak = false;
			this.hitDamage = 0;
		}

		public void ClearEffect()
		{
			this.Kabocha.Destroy();
		}

		public void SetTarget(int targetId)
		{
			this.rcvId = targetId;
			Debug.LogError(this.rcvId);
			// The id is used directly as an index into the ring's character list, so it must point
			// at an existing entry.
			this.rcvStatus = Instance.G_Ring.ChrList[this.rcvId];

			// Takes an idle aim marker for the attacker and shows it. It is placed at the
			// receiver's current position and then set to home on the receiver's ball transform,
			// so it follows from there.
			this.target = TargetAimManager.GetIdleObj(this.atkId);
			this.target.ManualActive();
			this.target.transform.localPosition = this.rcvStatus.nowpos;
			Debug.LogError(this.rcvStatus.nowpos + " " + this.target.transform.localPosition);
			this.target.Homing(this.rcvStatus.chrBall.transform);
		}
	}
}
