/// <summary>
/// 種族を表す列挙型。
/// </summary>

public enum HeroCategory : int
{
	/// <summary>
	/// 未設定。主にダミーキャラクターで使用する。
	/// マスターデータでは-1で設定されている。
	/// </summary>
	None,

	/// <summary>
	/// 正義
	/// </summary>
	Seigi,

	/// <summary>
	/// 悪魔
	/// </summary>
	Akuma,
	
	/// <summary>
	/// 完璧
	/// </summary>
	Perfect,
	
	/// <summary>
	/// 残虐
	/// </summary>
	Zangyaku,
	
	/// <summary>
	/// 筋肉族
	/// </summary>
	Kinnnikuzoku,
	
	/// <summary>
	/// 悪魔騎士
	/// </summary>
	AkumaKishi,
	
	/// <summary>
	/// 運命の5皇子
	/// </summary>
	UnmeiNo5Ohji,
	
	/// <summary>
	/// 時間
	/// </summary>
	Jikan,

	/// <summary>
	/// 5大厄災
	/// </summary>
	DMP,

	/// <summary>
	/// 無礼
	/// </summary>
	NoRespect,

	/// <summary>
	/// 悪魔の趣
	/// </summary>
	AkumaNoShushi,

	/// <summary>
	/// 新千年歴
	/// </summary>
	ShinSendai,

	/// <summary>
	/// アイドル
	/// </summary>
	Idol,

	/// <summary>
	/// 怪獣
	/// </summary>
	Kaiju

	,

	/// <summary>
	/// 墓場
	/// </summary>
	Hakaba,

	/// <summary>
	/// 予約
	/// </summary>
	Reserved16,

	/// <summary>
	/// 予約
	/// </summary>
	Reserved17,

	/// <summary>
	/// 予約
	/// </summary>
	Reserved18,

	/// <summary>
	/// 予約
	/// </summary>
	Reserved19,

	/// <summary>
	/// 予約
	/// </summary>
	Reserved20,

	/// <summary>
	/// 予約
	/// </summary>
	Reserved21,

	/// <summary>
	/// 予約
	/// </summary>
	Reserved22,

	/// <summary>
	/// 予約
	/// </summary>
	Reserved23,

	/// <summary>
	/// 予約
	/// </summary>
	Reserved24,

	/// <summary>
	/// 予約
	/// </summary>
	Reserved25,

	/// <summary>
	/// 予約
	/// </summary>
	Reserved26,

	/// <summary>
	/// 予約
	/// </summary>
	Reserved27,

	/// <summary>
	/// 予約
	/// </summary>
	Reserved28,

	/// <summary>
	/// 予約
	/// </summary>
	Reserved29,

	/// <summary>
	/// 予約
	/// </summary>
	Reserved30

}
