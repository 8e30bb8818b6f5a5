/*
 * Data for a double boiling shot combo: the water effect, the ids of its bullets through
 * IHaveBulletIdSet, and the ids of characters hit on a weak point.
 */
using System.Collections.Generic;

public partial class ChrBall : UIPartsBase
{
	// バトルコンボクラス

	//===========
	#region 内部クラス
	public class DoubleBoilingShotInfo : AcAttackVar, IHaveBulletIdSet
	{
		public const float HitSize = 70f;
		
		/// <summary> 技を出すエフェクトのCmGameObjectを保持しているController </summary>
		public ComboSkillEffect<DoubleBoilingShotEffect> WaterEffect;
		
		/// <summary> BULLETのリスト </summary>
		HashSet<int> _bulletIdSet = new HashSet<int>();

		// 有利点で当たったキャラクタのIDを記憶しておくやつ
		public HashSet<int> weakHitChrIdSet = new HashSet<int>();
		
		#region IHaveBulletIdSet
		public HashSet<int> BulletIdSet {
			get { return _bulletIdSet; }
		}
		#endregion

		/// <summary>
		/// Both counts are static and mutable, so assigning either one changes it for every
		/// instance.
		/// </summary>
		public static int HitCount = 5;
		public static int BulletNum = 2;
	}
	#endregion
	//===========
}
