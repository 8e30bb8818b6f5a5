/*
 * Holds the per-use state for a one-on-one bat space shuttle special. It has fixed hit counts and
 * bullet type, and object references for the bullet and attack objects. It also has static tables
 * that turn the skill rank into a shockwave radius and a shot count. The constructor runs
 * Initialize first and then sets the references to null, so they stay null until something assigns
 * them.
 */
#define UNITY_EDITOR
using Niku.Models;
using Niku.Models.Data;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// バットスペースシャトル
/// </summary>
public partial class SeqBattle : UIBase
{
	//======================================================================
	// 定数定義
	//======================================================================

	//======================================================================
	//======================================================================

	private class BatSpaceShuttleInfo : SpAttackVar1vs1
	{
		public const int spaceShuttleHitNum = 1;
		public const int shockWaveHitNum = 3;
		public const BulletManager.BULLETTYPE bulletType = BulletManager.BULLETTYPE.GUN_N;
		public const string fallAttackPrefabName = "AttackPose";

		public GameObject BatSpaceShuttleBulletObject;
		public int [] spaceShuttleBulletIds;
		public GameObject BatSpaceShuttleAttackObject;

		public BatSpaceShuttleInfo (int _atkId, int _rcvId)
		{
			this.Initialize (_atkId, _rcvId);

			this.spaceShuttleBulletIds = null;
			this.BatSpaceShuttleBulletObject = null;
			this.BatSpaceShuttleAttackObject = null;
		}

		/// <summary>
		/// Keyed by skill rank 1 to 4, with the radius growing from 78 to 156. Any other rank makes
		/// shockWaveRadius throw KeyNotFoundException.
		/// </summary>
		private static readonly Dictionary<int,float> RankShockWaveRadiusDict = new Dictionary<int, float>
		{
			{ 1, 78f },
			{ 2, 102f },
			{ 3, 126f },
			{ 4, 156f }
		};

		/// <summary>
		/// Indexed by skillRank - 1, so rank 1 gives 4 shots and rank 4 gives 10. A rank outside 1
		/// to 4 throws IndexOutOfRangeException in SpaceShuttleShootNume.
		/// </summary>
		private static readonly int[] BatSpaceShuttleShotCount = new int[] { 4, 6, 8, 10 };

		public SpecialData.Type SpType { get { return SpecialData.Type.BatSpaceShuttle; } }

		public float shockWaveRadius
		{
			get{ return RankShockWaveRadiusDict[this.skillRank]; }
		}

		public int SpaceShuttleShootNume
		{
			get{ return BatSpaceShuttleShotCount[this.skillRank - 1]; }
		}
	}

	//======================================================================
}
