//#define UNITY_EDITOR
using Niku.Models;
using UnityEngine;

/// <summary>
/// 巻き付き締め上げ
/// </summary>
public partial class SeqBattle : UIBase
{
	//======================================================================
	// 定数定義
	//======================================================================

	private class OKANSheetSqueezeConst
	{
		// ボス専用距離
		public const float RollMaxFirstDistance = 300;
		/// <summary>
		/// The second limit, 100 beyond the first.
		/// </summary>
		public const float RollMaxSecondDistance = 400;
	}

	//======================================================================
	//======================================================================

	private class OKANSheetSqueezeInfo : SpAttackVar1vs1
	{
		public bool hitWeak;
		public int hitDamage;
		public int allDamage;
		public bool firstHitLeftFlg;
		public float charaSetDistance;

		public OKANSheetSqueezeInfo (int _atkId, int _rcvId)
		{
			// Called first because the lines below read the initial positions and both statuses.
			Initialize (_atkId, _rcvId);

			hitWeak = false;
			hitDamage = 0;
			allDamage = 0;
			// True when the attacker starts at or left of the receiver's x. It uses the initial
			// positions, not the live ones.
			firstHitLeftFlg = (atkInitialPos.x <= rcvInitialPos.x) ? true : false;
			// Half the two body sizes combined. Sizes 60 and 80 give 70.
			charaSetDistance = (atkStatus.sizeH + rcvStatus.sizeH) * 0.5f;
		}

		public Vector3 atkPos
		{
			get { return atkStatus.nowpos; }
		}

		public Vector3 rcvPos
		{
			get { return rcvStatus.nowpos; }
		}
	}
}
