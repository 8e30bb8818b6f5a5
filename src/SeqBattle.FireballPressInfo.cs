/*
 * Holds the state for a special that has an attacker but no fixed receiver. It keeps a target
 * marker, weak-point and damage fields, a jump count chosen by rank, and fixed jump and shockwave
 * ranges, all as virtual properties that a subclass can override. JumpInfo, declared beside it,
 * stores the start and end points and the gravity directions of a single jump.
 */
#define UNITY_EDITOR
using Niku.Models;
using UnityEngine;
using System.Collections.Generic;

public partial class SeqBattle : UIBase
{
	//----------------------------------------
	// SP特殊攻撃、ファイアーボルド・プレス用
	private class FireballPressInfo : SpAttackVar1vsNone
	{
		public TargetAim targetAim;

		public bool isHitWeak;
		public int oneHitDamage;

		public Vector3 AtkPos{ get { return this.atkStatus.nowpos; } }

		public Vector2 AtkOffsetPos{ get { return this.atkBall.GetOffsetPos (); } }

		/// <summary>
		/// ランクによって、ジャンプする回数が変わってきます。
		/// </summary>
		public virtual int NumberOfJump
		{
			// Rank 1 gives 3 jumps, and each rank adds one, up to 6 at rank 4. Any other rank
			// throws KeyNotFoundException.
			get { return this.NumberOfJumpDict [this.skillRank]; }
		}

		/// <summary>
		/// 周りにいる敵をどれぐらい認知するのか。
		/// </summary>
		public virtual float JumpRange
		{
			get { return 300f; }
		}

		/// <summary>
		/// 追跡する敵を何キャラを追加するのか
		/// </summary>
		public virtual float ShockwaveRange
		{
			get { return 112f; }
		}

		public override void Initialize (int atkId)
		{
			base.Initialize (atkId);
		}

		public void CleanExecutionInfo ()
		{
			// Only drops the reference; the marker object itself is left as it is.
			this.targetAim = null;
		}

		/// <summary>
		/// An instance field rather than a static one, so each info object builds its own copy of
		/// the table.
		/// </summary>
		private readonly Dictionary<int, int> NumberOfJumpDict = new Dictionary<int, int>
		{
			{ 1, 3 },
			{ 2, 4 },
			{ 3, 5 },
			{ 4, 6 }
		};
	}

	internal class JumpInfo
	{
		public Vector3 startPos;
		public Vector3 endPos;
		public Vector2 startDir; // 始点重力方向
		public Vector2 endDir; // 終点重力方向
		public float startDistanceLeft; // 始点重力の距離
		public float endDistanceLeft; // 終点重力方向
	}
}
