//#define UNITY_EDITOR
using Niku.Models;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// キラーコイルヘッド
/// </summary>
public partial class SeqBattle : UIBase
{
	//======================================================================
	// 定数定義
	//======================================================================

	private class KillerCoilHeadAttackConst
	{
		/// <summary>
		/// Straight up by 1000, with x left at 0.
		/// </summary>
		public static readonly Vector2 JumpOffset = Vector2.up * 1000f;

		/// <summary>
		/// Hit counts per phase: 3 for the others and 11 for the last.
		/// </summary>
		public const int OtherHitCnt = 3;
		public const int LastHitCnt = 11;

		public const int ShockwaveAreaHitCnt = 3;
	}

	//======================================================================

	private class KillerCoilHeadAttackInfo : SpAttackVar1vs1
	{
		public bool hitWeak;
		public int hitDamage;
		public int allDamage;
		public float standWidth;
		public bool isLeftStand;

		/// <summary>
		/// Static and shared by all instances. The size is 78, 102, 126 and 156 for ranks 1 to 4.
		/// </summary>
		public static readonly Dictionary<int,float> ShockWaveHitSizeDict = new Dictionary<int, float>
		{
			{ 1, 78f },
			{ 2, 102f },
			{ 3, 126f },
			{ 4, 156f }
		};

		public KillerCoilHeadAttackInfo (int _atkId, int _rcvId)
		{
			// Called first because standWidth below reads both statuses.
			Initialize (_atkId, _rcvId);

			hitWeak = false;
			hitDamage = 0;
			allDamage = 0;
			// 80 percent of the two body sizes combined. Sizes 60 and 90 give 150 × 0.8 = 120.
			standWidth = (atkStatus.sizeH + rcvStatus.sizeH) * 0.8f;
			isLeftStand = false;
		}

		public float shockWaveRadius
		{
			// Keys exist only for ranks 1 to 4. Any other rank throws KeyNotFoundException.
			get { return KillerCoilHeadAttackInfo.ShockWaveHitSizeDict [skillRank]; }
		}
	}

	//======================================================================
}
