using UnityEngine;

public partial class ChrBall: UIPartsBase
{
	// コンボクラス
	/// <summary> 本物ショルダータックルのデータクラス</summary>
	private class TrueShoulderTackleInfo : AcAttackVar
	{
		/// <summary> ターゲットの選択クラス </summary>
		public TargetAim target;
		
		public ComboSkillEffect<CommonAfterImage> zanzou;
		public ComboSkillEffect<GameObject> blow;

		/// <summary> ターゲットのステータス </summary>
		public ChrStatus targetStatus;
		
		/// <summary> アニメーション終了時の角度 </summary>
		public float angle;
		/// <summary> 相手をどれだけ吹き飛ばすか </summary>
		public float offset = 50;

		public TrueShoulderTackleInfo(int _myChrId, int _targetChrId)
		{
			Initialize(_myChrId);
			
			// With no target, targetStatus stays null.
			if (_targetChrId != -1)
			{
				targetStatus = SeqBattle.GetChrStatus(_targetChrId);
			}
		}
	}
}
