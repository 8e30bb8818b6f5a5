/*
 * Keeps the constants and effect handles for a shovel-shot special. The constants are ring size
 * and depths, a hit count, an upward jump offset, a table from rank to radius, a ring material
 * path and effect prefab names. The constructor runs Initialize, then sets the hole and ring
 * effects to null. The smog effect and the shot angle get no setup here.
 */
#undef UNITY_EDITOR
using Niku.Models;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Sp_per_A_シャベルノバー
/// </summary>
public partial class SeqBattle : UIBase
{
	//======================================================================
	// 定数定義
	//======================================================================

	private class SwallowTailShovelShootConst
	{
		public const float RingSize = 55f;

		/// <summary>
		/// Two depth values, 100 for back and 150 for front.
		/// </summary>
		public const int RingDepthBack = 100;
		public const int RingDepthFront = 150;

		public const int AreaHitCount = 3;

		/// <summary>
		/// Upward by 120, with no sideways part.
		/// </summary>
		public static readonly Vector2 JumpOffset = Vector2.up * 120f;

		/// <summary>
		/// Keys only for ranks 1 to 4, with sizes from 78 to 156.
		/// </summary>
		public static readonly Dictionary<int,float> ShockWaveHitSizeDict = new Dictionary<int, float>
		{
			{ 1, 78f },
			{ 2, 102f },
			{ 3, 126f },
			{ 4, 156f }
		};

		public const string MatLayerPath = "LayerMove/LayerBOT/R3000/RingMat";

		public const string HoleEffectName = "HolePrefab";
		public const string RingEffectName = "RingPrefab";
	}

	//======================================================================
	//======================================================================

	private class SwallowTailShovelShootInfo : SpAttackVar1vs1
	{
		public SpSkillEffect<GameObject> smogEffect;
		public SpSkillEffect<GameObject> holeEffect;
		public SpSkillEffect<SwallowTailShovelShootEffect> ringEffect;

		/// <summary>
		/// A double, so it needs an explicit cast wherever a float is expected.
		/// </summary>
		public double ShotAngle;

		public SwallowTailShovelShootInfo (int _atkId, int _rcvId)
		{
			this.Initialize(_atkId, _rcvId);

			this.holeEffect = null;
			this.ringEffect = null;
		}
	}

	//======================================================================
}
