/// <summary>
/// 攻撃方法を表す列挙型。
/// </summary>

public enum AttackAction : int
{
	/// <summary>
	/// なし
	/// </summary>
	None,

	/// <summary>
	/// 通常１
	/// </summary>
	NormalNear,
	
	/// <summary>
	/// 通常２
	/// </summary>
	NormalFar,
	
	/// <summary>
	/// 通常ランダム
	/// </summary>
	NormalRandom,
	
	/// <summary>
	/// 通常上位
	/// </summary>
	NormalSperior,
	
	/// <summary>
	/// 必殺技
	/// </summary>
	Special,
	
	/// <summary>
	/// タッグ必殺技
	/// </summary>
	TagSpecial,
	
	/// <summary>
	/// 個別
	/// </summary>
	Unique,
	
	/// <summary>
	/// コンボ（肉魂）
	/// </summary>
	Combo
}
