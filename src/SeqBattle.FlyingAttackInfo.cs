/*
 * Holds the flying attack's effect handle and looks up a hit-area radius for the current skill
 * rank in a static table.
 */
#define UNITY_EDITOR
using Niku.Models;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// フライングアタック
/// </summary>
public partial class SeqBattle : UIBase
{
	//======================================================================
	// 定数定義
	//======================================================================

	//======================================================================
	//======================================================================

	private class FlyingAttackInfo : SpAttackVar1vs1
	{
		/// <summary>
		/// Shared by every instance. The radius is 100, 125, 155 and 200 for ranks 1 to 4, and any
		/// other rank throws KeyNotFoundException in hitAreaRadius.
		/// </summary>
		public static readonly Dictionary<int,float> RankHitAreaRadiusDict = new Dictionary<int, float>
		{
			{ 1, 100f },
			{ 2, 125f },
			{ 3, 155f },
			{ 4, 200f }
		};

		public SpSkillEffect<FlyingAttackEffect> flyingAttackEffect;

		public float hitAreaRadius
		{
			get { return FlyingAttackInfo.RankHitAreaRadiusDict[this.skillRank]; }
		}
	}

	//======================================================================
}
