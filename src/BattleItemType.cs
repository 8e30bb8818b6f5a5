/// <summary>
/// Values fall into number ranges by kind: 0–9, 101–102, and 2000 and up. A new entry should go in
/// the range for its kind.
/// </summary>
public enum BattleItemType{
 
	//--------------------------
	// 敵キャラ
	//--------------------------
	Gyudon			= 0,	// 牛丼
	GyudonOomori	= 1,	// 牛丼大盛り
	GyudonTokumori	= 2,	// 牛丼特盛い
	PowerUp			= 3,	// 強戦士薬
	PowerUpL		= 4,	// 強戦士薬L
	SpeedUp			= 5,	// 速戦士薬
	SpeedUpL		= 6,	// 速戦士薬L
	NinnikuS		= 7,	// S忍肉
	NinnikuM		= 8,	// M忍肉
	NinnikuL		= 9,	// L忍肉

	//----------------------------
	// 演出用アイテム
	//----------------------------
	PanishmentXObj		= 101,	// 吹っ飛び x
	PanishmentXShadow	= 102,	// 吹っ飛び x 影


	//--------------------------
	// 仲間キャラ
	//--------------------------
	MeatWait		= 2000,	// 肉ちゃん
	/// <summary>
	/// Items from 2010 on are grouped in blocks of ten. The ones digit numbers the items within a
	/// block.
	/// </summary>
	MeatThrow		= 2001,	// 投げ肉ちゃん

	// 確率系
	Nakano		= 2010,	// ナカノ（1割）
	Yoshigai	= 2011,	// 商店街のみんな（3割）
	Harabote	= 2012,	// 腹ボテスリーライバルズ（5割）
	Mayumi		= 2013,	// ＮＨＫの鬼瓦まゆみお姉さん（9割）

	// 1人追加系
	KinkotsuMan	= 2020,	// 筋肉マン

	// イベント
	Ataru	 = 2030,	// 中野当
	AtaruFukidashi = 2031, // 中野当吹き出し
	AtaruSerif	 = 2032,	// 中野当のセリフ

	// 観客
	Spectator		= 2040,
}
