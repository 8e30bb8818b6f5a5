/*
 * Per-use state for a single-attacker special that fires bullets. Initialize lays out
 * NumberOfBullet unit directions (twice the skill rank), spread evenly over SD_ROT_RETURNJUMP
 * degrees. CleanExecutionInfo destroys the spawned effect object.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class SeqBattle : UIBase
{
	/**
	 * 展開情報構造体
	 * */
	private class TsumujikazeKeriExecutionInfo : SpAttackVar1vsNone
	{
		public const float BulletInterval = 0.1f;
		public const float BulletSize = 30f;

		public bool bulletProcessingLock;

		public GameObject atkSkillObj;
		public AbstractAnimatedObject atkSkillAnim;
		public GameObject atkBulletPrefab;

		public List<int> bulletIds = new List<int>();
		public List<int> currentlyCreatedBullet = new List<int>();
		public List<Vector3> bulletPosition = new List<Vector3>();

		public bool isHitWeak;
		public int oneHitDamage;

		public double last10PercentSpeed;

		public Vector3 AtkPos
		{
			get { return atkStatus.nowpos; }
		}

		public Vector2 AtkOffsetPos
		{
			get { return atkBall.GetOffsetPos(); }
		}

		public int NumberOfBullet
		{
			get { return 2 * skillRank; }
		}


		public override void Initialize(int atkId)
		{
			base.Initialize(atkId);

			if (bulletPosition == null)
			{
				bulletPosition = new List<Vector3>();
			}
			// The list is cleared so that a re-initialized instance does not keep directions from
			// an earlier use.
			bulletPosition.Clear();

			// The step is the total angle divided by the count. For example, rank 2 gives 4
			// bullets at 0, ¼, ½ and ¾ of that angle.
			float angle = SD_ROT_RETURNJUMP / NumberOfBullet;
			for (int i = 0; i < NumberOfBullet; ++i)
			{
				bulletPosition.Add(Vector3.right.GetZRotated(i * angle));
			}
		}


		public void CleanExecutionInfo()
		{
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
