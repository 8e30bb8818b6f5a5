/*
 * Carries the data for a pecking combo and hands each animation phase back to the owning ball. The
 * two prep methods call ChrBall directly. The three execution methods start the matching ChrBall
 * coroutine with this object as its argument and return the Coroutine, so a caller can yield on
 * it. The attack radius is looked up by comboRank.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class ChrBall : UIPartsBase
{
	#region 孔雀王・一撃致命フィーバーの内部クラス
	partial class CrowBeakExecutionData : AcAttackVar
	{
		public const float DownScaleRatio = 0.392f;
		
		/// <summary>
		/// Virtual, so a derived class can override the peck count and the radius.
		/// </summary>
		public virtual int NumberOfPeck { get { return  5; } }
		/// <summary>
		/// The radius grows by 65 per rank, so rank 2 gives 130 and rank 4 gives 260. A comboRank
		/// outside 1 to 4 throws KeyNotFoundException.
		/// </summary>
		public virtual float Radius { get { return rankToRadiusDictionary[comboRank]; } }
		
		/// <summary>
		/// Recomputed on each read from the character id; the value is not cached.
		/// </summary>
		public float BodyScale { get{ return RingCashManager.GetCharaSize(myStatus.chrid); } }
		
		public GameObject crowBeakPrefab;
		public CrowBeakGetsNowhere crowBeakGetsNowhere;
		
		public readonly Dictionary<int, float> rankToRadiusDictionary = new Dictionary<int, float>()
		{
			{ 1, 65  },
			{ 2, 130 },
			{ 3, 195 },
			{ 4, 260 }
		};
				
		public List<int> inRangeTargetIdList = new List<int>();
		public Dictionary<int, CrowBeakRandomPeck> enemyIndexToAnimationObjectDictionary = new Dictionary<int, CrowBeakRandomPeck>();
		
		public virtual void AnimPrepWithTarget()
		{
			myBall._CrowBeak_AnimPrepWithTarget(this);
		}
		
		public virtual void AnimPrepWithoutTarget()
		{
			myBall._CrowBeak_AnimPrepWithoutTarget(this);
		}
		
		public virtual Coroutine PreExecution()
		{
			return myBall.StartCoroutine(myBall._CrowBeak_PreExecution(this));
		}

		public virtual Coroutine Execute()
		{
			return myBall.StartCoroutine(myBall._CrowBeak_Peck(this));
		}
		
		public virtual Coroutine NoTargetExecution()
		{
			return myBall.StartCoroutine(myBall._CrowBeak_NoTargetExecution(this));
		}
	}
	#endregion
}
