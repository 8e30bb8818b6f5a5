/*
 * Holds the state of one cross-fire combo use. It keeps two mini-character effects, each with a
 * list of afterimage effects, plus an upper-side flag and tuning values for the number of
 * afterimages, their starting alpha and the strike effect's rotation.
 */
using System.Collections.Generic;

public partial class ChrBall : UIPartsBase
{
	// バトルコンボクラス
	//===========
	#region Internal Class
	/// <summary>本物☆十字砲火のデータクラス。</summary>
	class CrossFireAttackInfo : AcAttackVar
	{
		public bool bIsUpperSide;
		public ComboSkillEffect<CrossFire_MiniChara> BrokenJr; // 前方突きの残像
		public List<ComboSkillEffect<CrossFire_MiniChara>> BrokenJrZanzou; // 前方突きの本体
		public ComboSkillEffect<CrossFire_MiniChara> BuffaloMan; // 連続攻撃の攻撃者
		public List<ComboSkillEffect<CrossFire_MiniChara>> BuffaloManZanzou;	// 連続攻撃の残像

		public int zanzouNumber = 2;
		public float zanzouAlphaStart = 0.5f;
		public int strikeAngle = 30; // CrossFire_strikeEffect用の回転角度

		public CrossFireAttackInfo(int _myChrId)
		{
			// Initialize runs first, and then both afterimage lists are created, so every new
			// instance starts with empty lists rather than null ones.
			Initialize (_myChrId);
			BrokenJrZanzou = new List<ComboSkillEffect<CrossFire_MiniChara>>();
			BuffaloManZanzou = new List<ComboSkillEffect<CrossFire_MiniChara>>();
		}
	}
	#endregion
}
