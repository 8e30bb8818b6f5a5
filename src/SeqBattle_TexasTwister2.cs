/*
 * Per-use state for a one-on-one special whose effect size and hit radius both grow with skill
 * rank.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class SeqBattle : UIBase
{
	public class TexasTwister2Info : SpAttackVar1vs1
	{
		public TexasTwister2Effect effect;

		public Vector3 moveVector = Vector3.zero;

		private static readonly Dictionary<int, float> RankEffectScaleDict = new Dictionary<int, float>
		{
			{1, 1.0f},
			{2, 1.5f},
			{3, 2.0f},
			{4, 2.5f}
		};

		public const int ShockWaveHitCount = 3;

		private float hitScale
		{
			get { return RankEffectScaleDict[skillRank]; }
		}

		public Vector3 effectScale
		{
			// This halves the extra scale. For example, rank 3 gives hitScale 2, an effect scale
			// of 1.5 and a hitRadius of 2 × 70 / 2 = 70.
			get { return Vector3.one * (1 + (hitScale - 1) / 2); }
		}

		public float hitRadius
		{
			get { return hitScale * 70 / 2; }
		}
	}
}
