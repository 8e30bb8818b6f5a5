/// <summary>
/// 付加効果種別を表す列挙型。
/// </summary>

public enum AddStatusType : int
{
	/// <summary>
	/// なし
	/// </summary>
	None,

	/// <summary>
	/// 感電
	/// </summary>
	Electric,

	/// <summary>
	/// ポイズン
	/// </summary>
	PoisonFixed,

	/// <summary>
	/// スタン
	/// </summary>
	Stun,

	/// <summary>
	/// ストップ
	/// </summary>
	Stop,

	/// <summary>
	/// 石化
	/// </summary>
	Petrified,

	/// <summary>
	/// 凍結
	/// </summary>
	Freeze,

	/// <summary>
	/// 封印
	/// </summary>
	ComboSeal,

	/// <summary>
	/// パワーダウン
	/// </summary>
	PowerDown,

	/// <summary>
	/// スピードダウン
	/// </summary>
	SpeedDown,

	/// <summary>
	/// 毒
	/// </summary>
	PoisonRate,

	/// <summary>
	/// 治療
	/// </summary>
	LifeRecovery,

	/// <summary>
	/// 透化（無敵）
	/// </summary>
	SelfInvisible,
	
	/// <summary>
	/// 定点段階追尾斬り
	/// </summary>
	SlashFixedAreaPursuit,
	
	/// <summary>
	/// 段階追尾打撃
	/// </summary>
	SmashPursuit,
	
	/// <summary>
	/// 段階追尾斬り
	/// </summary>
	SlashPursuit,
	
	/// <summary>
	/// 追尾叩き
	/// </summary>
	DingPursuit
}
