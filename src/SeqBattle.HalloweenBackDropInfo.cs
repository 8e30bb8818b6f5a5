/*
 * Holds the state for a back-drop special: a throw height and shockwave hit count, a table from
 * rank to radius, and weak-point, damage, side and effect fields. The constructor resets those
 * fields after Initialize. The position getters return the live positions of attacker and receiver
 * on every read.
 */
#define UNITY_EDITOR
using Niku.Models;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ハロウィンバックドロップ
/// </summary>
public partial class SeqBattle : UIBase
{
	//======================================================================
	// 定数定義
	//======================================================================

	//======================================================================
	//======================================================================

	private class HalloweenBackDropInfo : SpAttackVar1vs1
	{
		public const float backDropThrowHeight = 120f;
		public const int shockWaveHitNum = 3;

		/// <summary>
		/// Radius for ranks 1 to 4 only. Any other rank makes shockWaveRadius throw
		/// KeyNotFoundException.
		/// </summary>
		public static readonly Dictionary<int,float> RankShockWaveRadiusDict = new Dictionary<int, float>
		{
			{ 1, 78f },
			{ 2, 102f },
			{ 3, 126f },
			{ 4, 156f }
		};

		public bool hitWeak;
		public int hitDamage;
		/// <summary>
		/// Starts false and nothing in this class changes it.
		/// </summary>
		public bool leftSideFlg;
		public SpSkillEffect<FlyingAttackEffect> BackDropEffect;

		public HalloweenBackDropInfo (int _atkId, int _rcvId)
		{
			this.Initialize (_atkId, _rcvId);

			this.hitWeak = false;
			this.hitDamage = 0;
			this.leftSideFlg = false;
			this.BackDropEffect = null;
		}

		public Vector3 atkPos
		{
			get { return atkStatus.nowpos; }
		}

		public Vector3 rcvPos
		{
			get { return rcvStatus.nowpos; }
		}

		public float shockWaveRadius
		{
			get { return RankShockWaveRadiusDict [skillRank]; }
		}
	}
}
