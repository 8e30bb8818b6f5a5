//#define UNITY_EDITOR
using Niku.Models;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// サイクロンバックブリーカー
/// </summary>
public partial class SeqBattle : UIBase
{
	//======================================================================
	// 定数定義
	//======================================================================

	private class CycloneBackBreakerConst
	{
		/// <summary>
		/// Shockwave size for ranks 1 to 4 (78, 102, 126, 156). Any other rank is not a key.
		/// </summary>
		public static readonly Dictionary<int,float> ShockWaveHitSizeDict = new Dictionary<int, float>
		{
			{ 1, 78f },
			{ 2, 102f },
			{ 3, 126f },
			{ 4, 156f }
		};

		public const int ShockwaveAreaHitCnt = 3;
	}

	//======================================================================

	private class CycloneBackBreakerInfo : SpAttackVar1vs1
	{
		public bool hitWeak;
		public int hitDamage;

		public float riftWidth;
		public float atkWidth;
		public SpSkillEffect<CycloneBackBreakerEffect> uzuObject;

		public CycloneBackBreakerInfo (int _atkId, int _rcvId)
		{
			// Called before the widths are computed because they read atkStatus and rcvStatus.
			this.Initialize(_atkId, _rcvId);

			this.hitWeak = false;
			// The rift width is the sum of the two body sizes, and the attacker's travel is that
			// sum times KUMO_SPD_WAIT. For example, sizes 60 and 80 give a rift of 140.
			this.hitDamage = 0;

			//裂け目幅
			this.riftWidth = atkStatus.sizeH + rcvStatus.sizeH;
			//攻撃者の移動幅
			this.atkWidth = riftWidth * KUMO_SPD_WAIT;

			// The swirl effect starts null, and nothing in this class creates it.
			uzuObject = null;
		}
	}
}
