/*
 * Keeps the hand effect for a one-on-one special. It reports from live positions whether the
 * receiver is to the right, and its start offset is always zero.
 */
#define UNITY_EDITOR
using Niku.Models;
using UnityEngine;

/// <summary>
/// Sp_per_Dとボス専用
/// </summary>
public partial class SeqBattle : UIBase
{
	//======================================================================
	//======================================================================

	private class NinjaArtFaceSwapInfo : SpAttackVar1vs1
	{
		public SpSkillEffect<KaoutsushiHandEffect> handEffect;

		// 敵が右側にいるか
		public bool isEnemyRight
		{
			// Equal x counts as not right.
			get { return atkStatus.nowpos.x < rcvStatus.nowpos.x; }
		}

		// 相手の場所からの座標補正
		public Vector3 startOffsetPos
		{
			get { return Vector3.zero; }
		}
	}

	//======================================================================
}
