/// <summary>
/// 攻撃種別を表す列挙型。
/// </summary>

public enum AttackType : int
{
	/// <summary>
	/// なし
	/// </summary>
	None,

	/// <summary>
	/// スタンダード
	/// </summary>
	Normal,
	
	/// <summary>
	/// 貫通
	/// </summary>
	Pierce
}
