/*
 * Counts hits on the target for a multi-hit one-on-one special and reports it finished once the
 * count reaches 5. The count has no upper bound, so 6 or more still reads as finished.
 */
#define UNITY_EDITOR
using Niku.Models;
using UnityEngine;

public partial class SeqBattle : UIBase
{
	//=============================================
	// SP 数打ち攻撃
	//=============================================
	private class MeteorSlicerInfo : SpAttackVar1vs1
	{
		public const int TargetHitCountMax = 5;

		public SpSkillEffect<MeteorSlicerEffect> skillEffect;

		public int targetHitCount;

		public bool isFinished
		{
			get { return this.targetHitCount >= TargetHitCountMax; }
		}
	}
}
