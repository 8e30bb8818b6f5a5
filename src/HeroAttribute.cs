/// <summary>
/// 属性を表す列挙型。
/// </summary>

public enum HeroAttribute : int
{
	/// <summary>
	/// なし
	/// </summary>
	None,

	/// <summary>
	/// 火
	/// </summary>
	Fire,
	
	/// <summary>
	/// 水
	/// </summary>
	Water,
	
	/// <summary>
	/// 木
	/// </summary>
	Tree,
	
	/// <summary>
	/// 光
	/// </summary>
	Light,
	
	/// <summary>
	/// 闇
	/// </summary>
	Dark
}
