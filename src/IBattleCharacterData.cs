using System.Collections.Generic;
using Niku.Models.Data;

/// <summary>
/// バトルキャラクターデータを表すインターフェース。
/// </summary>

public interface IBattleCharacterData
{
	/// <summary>
	/// 名前を取得する。
	/// </summary>

	string name { get; }

	/// <summary>
	/// 属性を取得する。
	/// </summary>

	HeroAttribute heroAttribute { get; }

	/// <summary>
	/// HPを取得する。
	/// </summary>

	int hp { get; }

	/// <summary>
	/// 種族を取得する。
	/// </summary>

	int category { get; }

	/// <summary>
	/// 種族を取得する。
	/// </summary>

	HeroCategory heroCategory { get; }

	/// <summary>
	/// レアリティを取得する。
	/// </summary>

	int rarity { get; }

	/// <summary>
	/// ノックバックりょくを取得する
	/// </summary>
	int knockbackWeight { get; }

	/// <summary>
	/// The hero id at the base of this character's evolution chain.
	/// </summary>
	int baseEvolutionHeroId{get;}

	/// <summary>
	/// 必殺技データを取得する。
	/// </summary>

	Niku.Models.Data.SpecialData specialData { get; }

	/// <summary>
	/// タッグ必殺技データを取得する。
	/// </summary>

	Niku.Models.Data.TagSpecialData tagSpecialData { get; }

	/// <summary>
	/// コンボデータを取得する。
	/// </summary>

	Niku.Models.Data.ComboData comboData { get; }

	/// <summary>
	/// コンボ段位(2/3)を取得する。
	/// </summary>

	int comboRank { get; }

	/// <summary>
	/// コンボ特技破壊力を取得する。
	/// </summary>

	int comboAttack { get; }

	/// <summary>
	/// 特性のリストを取得する。
	/// </summary>

	List<AbilityData> abilityDataList { get; }

	/// <summary>
	/// 必殺特技破壊力を取得する。
	/// </summary>

	int specialAttack { get; }

	/// <summary>
	/// タッグ必殺技特技破壊力を取得する。
	/// </summary>

	int tagSpecialAttack { get; }

	/// <summary>
	/// ヒーローIDを取得する
	/// </summary>

	int heroId { get; }

	/// <summary>
	/// The master hero data behind the fields above.
	/// </summary>
	HeroData heroData { get; }

	/// <summary>
	/// The id used to look up the SD character sprites.
	/// </summary>
	int sdCharacterId { get; }

	/// <summary>
	/// 必殺技データを取得する。(象盾時に使えるデータ)
	/// </summary>
	/// <param name="heroId"> heroイディー</param>
	/// <returns></returns>
	SpecialData GetSpecialDataOnFacecopy(int heroId);

	/// <summary>
	/// タッグ必殺技データを取得する。(象盾時に使えるデータ)
	/// </summary>
	/// <param name="heroId"> heroイディー</param>
	/// <returns></returns>
	TagSpecialData GetTagSpecialDataOnFacecopy(int heroId);

	/// <summary>
	/// コンボデータを取得する。(象盾時に使えるデータ)
	/// </summary>
	/// <param name="heroId"></param>
	/// <returns></returns>
	ComboData GetComboDataOnFacecopy(int heroId);

	/// <summary>
	/// Each Facecopy method takes the id of the hero whose moves are being borrowed and returns the
	/// data to use for that hero.
	/// </summary>
	int GetComboAttackOnFacecopy(int heroId);
}
