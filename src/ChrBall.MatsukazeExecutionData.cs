public partial class ChrBall : UIPartsBase
{
	// バトルコンボクラス
	// Begin 新スキル：マツカゼの大雪決行
	class MatsukazeExecutionData : AcAttackVar
	{
		// 使用するBULLETの数
		public const int HIT_NUM = 2;
		// BULLET自体の当たり判定の半径
		public const float HIT_RADIUS = 85;
		
		/*---- Internal use Data member ----*/
		float myScale;

		/*---- Controllable data member ----*/
		public ComboSkillEffect<UIWidget>	Horse;
		/// <summary>
		/// The default of -1 holds only until Initialize assigns it.
		/// </summary>
		public int Direction = -1;  	// Left

		public override void Initialize(int _myChrId)
		{
			base.Initialize(_myChrId);

			// The direction is 1 left of x = 0 and -1 otherwise; for example, x = -120 gives 1.
			this.Direction = myStatus.nowpos.x < 0 ? 1 : -1;

			// The size is read once here and is not refreshed afterwards.
			myScale = RingCashManager.GetCharaSize(myChrId);

			Horse = new ComboSkillEffect<UIWidget>(BulletManager.Instance.gameObject,
			                                       myBall,
			                                       ComboSkillEffectPrefabType.Main);
		}
		public void CleanExecutionData()
		{
			// Uses Destroy rather than SafeDestroy, so Initialize must already have created Horse.
			Horse.Destroy();
		}
		
	}
	// End 新スキル：マツカゼの大雪決行
}
