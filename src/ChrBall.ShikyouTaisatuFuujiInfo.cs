using System.Collections.Generic;

public partial class ChrBall : UIPartsBase 
{
	// バトルコンボクラス
	//===========
	#region 内部クラス 子鹿のめまい戦術フィーバー・敵絶対安静不慣れフィーバー
	// Begin 20150623 新スキル：子鹿のめまい戦術分岐先作成
	/// <summary>子鹿のめまい戦術フィーバー・敵絶対安静不慣れフィーバー
	/// </summary>
	private class ShikyouTaisatuFuujiInfo
	{
		// デバフ対象のターン数
		public const int DebuffTurnCount = 1;
		// スピードダウン率
		public static readonly Dictionary<int, float> SpeedDownRate = new Dictionary<int, float>()
		{
			{ 1, 0.8f },
			{ 2, 0.6f },
			{ 3, 0.4f },
			{ 4, 0.2f }
		};
	}
	// End 20150623 新スキル：子鹿のめまい戦術分岐先作成
	#endregion
	//===========
}
