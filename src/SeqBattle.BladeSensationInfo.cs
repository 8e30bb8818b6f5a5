/*
 * Carries the state for a one-on-one special: two effect handles, a weak-point result and per-hit
 * damage worked out in Initialize, and the set of characters the shockwave has struck. The
 * position getters read the live values of attacker and receiver on every call. CleanExecutionInfo
 * destroys both effects, so both must be assigned before it runs.
 */
#define UNITY_EDITOR
using Niku.Models;
using UnityEngine;
using System.Collections.Generic;

public partial class SeqBattle : UIBase
{
	// ーーーーーーーーーーーーーーーーーーーー
	// SP相討ち弱点
	private class BladeSensationInfo : SpAttackVar1vs1
	{
		public SpSkillEffect<HairControl> skillEfc;
		public SpSkillEffect<GameObject> bindEfc;

		public bool isHitWeak;
		public int oneHitDamage;

		/// <summary>
		/// A HashSet, so adding a character that is already in it changes nothing and each
		/// character counts once.
		/// </summary>
		public HashSet<ChrStatus> shockwaveHitList = new HashSet<ChrStatus> ();

		// ーーーーーーーーーーーーーーーーーーーー
		// 座標関係
		public Vector3 AtkPos
		{
			get { return this.atkStatus.nowpos; } // 攻撃側の座標
		}

		public Vector3 RcvPos
		{
			get { return this.rcvStatus.nowpos; } // 受け側の座標
		}

		public Vector2 AtkOffsetPos
		{
			get { return this.atkBall.GetOffsetPos(); }
		}

		public Vector2 RcvOffsetPos
		{
			get { return this.rcvBall.GetOffsetPos(); }
		}

		// SP攻撃衝撃波関係
		public float ShockwaveRadius
		{
			get { return 175f; }
		}

		public int ShockwaveHitCount
		{
			get { return 3; }
		}

		// ーーーーーーーーーーーーーーーーーーーー
		public override void Initialize (int atkId, int rcvId)
		{
			base.Initialize (atkId, rcvId);
			// Worked out before the damage because the weak-point result is passed into the damage
			// lookup on the next line.
			this.isHitWeak = ChkHitWeak (this.rcvId, this.atkId);
			this.oneHitDamage = Instance.GetSkillDamageWeakCheck (this.rcvId, this.isHitWeak);
		}

		public void CleanExecutionInfo ()
		{
			this.skillEfc.Destroy ();
			this.bindEfc.Destroy ();
		}
	}
}
