/*
 * State for a single-attacker special whose ball effect scales with skill rank.
 */
using System.Collections.Generic;
using static NIKU_ENUMS;
using UnityEngine;

public partial class SeqBattle : UIBase
{
	private class HenshinSappouInfo : SpAttackVar1vsNone
	{
		public HenshinSappouEffect ballEffect;

		public static readonly Dictionary<int, float> rankBallScaleDict = new Dictionary<int, float>()
		{
			{1, 1f},
			{2, 1.25f},
			{3, 1.50f},
			{4, 1.75f}
		};

		public float ballScale
		{
			get { return rankBallScaleDict[skillRank]; }
		}

		public float ballSize
		{
			// The rank scale is applied to the attacker's height; for example, rank 3 with sizeH
			// 100 gives 150. A rank outside 1–4 throws KeyNotFoundException.
			get { return atkStatus.sizeH * rankBallScaleDict[skillRank]; }
		}
	}
}
