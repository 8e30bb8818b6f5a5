/*
 * Computes the spawn layout for a single-attacker projectile special. Initialize places three
 * spawn points around the start position, at a distance of the attacker's height plus 50: one at
 * the attack angle and one 30 degrees to either side. It ranks those points for drawing order,
 * splits the rank-based projectile count into three stacks and derives the facing flags.
 * skillProjectileCount needs skillRank to be 1 to 4.
 */
using System.Collections.Generic;
using static NIKU_ENUMS;
using UnityEngine;

public partial class SeqBattle : UIBase
{
	private class KawaraShigureInfo : SpAttackVar1vsNone
	{
		/**
		 * 基本オブジェクト
		 * */
		public const float kawaraDropHeight = 50f;
		public const float kawaraDropDuration = 0.04f;

		public const float inflatedScalefactor = 2f;
		public const float inflateDuration = 0.5f;

		public const float deflateScaleFactor = 1f;
		public const float attackDuration = 2f;

		public const float bulletTravelDuration = 1.5f;

		public const float bulletTravelDistance = 1000f;

		public const float recoveryTime = 0.3f;

		/**
		 * 生成情報
		 * */

		private static readonly Dictionary<int, int> RankHitSkillProjectileCount = new Dictionary<int, int>()
		{
			{1, 12},
			{2, 18},
			{3, 24},
			{4, 30}
		};

		/**
		 * 生成情報
		 * */

		public Vector3 startPos;

		public float attackAngle;

		public bool isFaceLeft;
		public bool isFaceUp;
		public float kawaraDistance;

		public List<Vector2> kawaraSpawnPoint;

		public List<int> kawaraLayerPriority;

		public int perStackCount;

		public GameObject kawaraPrefab;

		public List<int> kawaraIDs;
		public List<int> hitIDs;
		public bool halfWayDrop;
		public bool finishDrop;
		public bool finishInflate;

		public void Initialize(int _atkId, float angle)
		{
			base.Initialize(_atkId);

			startPos = atkStatus.nowpos;
			attackAngle = angle;
			kawaraDistance = atkStatus.sizeH + 50;

			kawaraSpawnPoint = new List<Vector2>();
			// Angle 0 points straight down (x + d·sin, y - d·cos). For example, angle 90 with d
			// 150 gives a point 150 to the right at the same height.
			kawaraSpawnPoint.Add(new Vector2(startPos.x + (kawaraDistance * Mathf.Sin(attackAngle * Mathf.Deg2Rad)),
				startPos.y - (kawaraDistance * Mathf.Cos(attackAngle * Mathf.Deg2Rad))));
			kawaraSpawnPoint.Add(new Vector2(startPos.x + (kawaraDistance * Mathf.Sin((attackAngle + 30) * Mathf.Deg2Rad)),
				startPos.y - (kawaraDistance * Mathf.Cos((attackAngle + 30) * Mathf.Deg2Rad))));
			kawaraSpawnPoint.Add(new Vector2(startPos.x + (kawaraDistance * Mathf.Sin((attackAngle - 30) * Mathf.Deg2Rad)),
				startPos.y - (kawaraDistance * Mathf.Cos((attackAngle - 30) * Mathf.Deg2Rad))));

			kawaraLayerPriority = new List<int>();
			for (int main = 0; main < kawaraSpawnPoint.Count; main++)
			{
				int priority = 0;
				// Priority counts how many points sit higher, so the lowest point gets 2 and the
				// highest gets 0. Points at equal heights share a value.
				for (int compare = 0; compare < kawaraSpawnPoint.Count; compare++)
				{
					if (kawaraSpawnPoint[main].y < kawaraSpawnPoint[compare].y)
					{
						priority++;
					}
				}

				kawaraLayerPriority.Add(priority);
			}

			// The count is rounded up so that three stacks cover every projectile; for example,
			// rank 2 gives 18 / 3 = 6 per stack.
			perStackCount = Mathf.CeilToInt(((float) skillProjectileCount) / 3);

			isFaceLeft = Mathf.Sin(attackAngle * Mathf.Deg2Rad) < 0;
			// Because angle 0 points down, cosine is negative for angles between 90 and 270
			// degrees, which counts as facing up.
			isFaceUp = Mathf.Cos(attackAngle * Mathf.Deg2Rad) < 0;

			kawaraIDs = new List<int>();
			hitIDs = new List<int>();
			totalDamage = 0;
		}

		public int skillProjectileCount
		{
			get { return RankHitSkillProjectileCount[skillRank]; }
		}
	}
}
