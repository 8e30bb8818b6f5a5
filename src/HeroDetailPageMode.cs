/// <summary>
/// ヒーロー詳細ページの表示モードを表す列挙型。
/// </summary>

public enum HeroDetailPageMode : int
{
	/// <summary>
	/// 所持ヒーロー
	/// </summary>
	PlayerHero,

	/// <summary>
	/// ヒーロー図鑑
	/// </summary>
	HeroCollection
}
