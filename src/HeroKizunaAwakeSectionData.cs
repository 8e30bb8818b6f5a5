/*
 * Holds a kizuna awakening's state as its pages pass it along. The constructor fills every member
 * except the result hero with Null or empty values. The cost comes from the base hero's rarity and
 * is checked against the player's money. GetDumpedText writes all of this as text.
 */
using System.Collections.Generic;
using System.Text;
using Niku.Models.Data;
using Niku.Models.Data.Response;

/// <summary>
/// The state of a kizuna awakening while its pages pass it on: the base hero, what the awakening takes and
/// gives, and the server's answer.
/// </summary>
public class HeroKizunaAwakeSectionData : AbstractSectionData
{
	/// <summary>
	/// The non-null defaults let the Count reads and the base hero reads in GetDumpedText run
	/// before any page has set them.
	/// </summary>
	public HeroKizunaAwakeSectionData()
	{
		basePlayerHeroData = PlayerHeroDataGenerated.Null;
		kizunaAwakeResponse = new KizunaAwakeResponse();
		kizunaEvolutionMaterialDataList = new List<KizunaEvolutionMaterialData>();
		heroMaterialDataList = new List<PlayerHeroData>();
		materialDataList = new List<MaterialData>();
	}

	#region Property
	public PlayerHeroData basePlayerHeroData { get; set; }

	/// <summary>
	/// This one is left unset by the constructor and stays null until something assigns it.
	/// </summary>
	public PlayerHeroData afterKizunaAwakePlayerHeroData { get; set; }

	public KizunaAwakeResponse kizunaAwakeResponse { get; set; }

	public List<KizunaEvolutionMaterialData> kizunaEvolutionMaterialDataList { get; set; }

	public List<PlayerHeroData> heroMaterialDataList { get; set; }

	public List<MaterialData> materialDataList { get; set; }
	#endregion

	/// <summary>The kizuna awakening's cost, by the base hero's rarity.</summary>
	public int totalRequiredMoney
	{
		// For example, two base heroes of the same rarity cost the same amount.
		get { return EvolutionMoneyData.GetEvolutionMoneyByTypeRarity(EvolutionMoneyData.Type.KizunaEvolution, basePlayerHeroData.rarity); }
	}

	public bool hasEnoughFightMoney
	{
		// Having exactly the cost counts as enough.
		get { return totalRequiredMoney <= PlayerDataManager.instance.playerData.money; }
	}

	/// <summary>
	/// ダンプするテキストを取得
	/// </summary>
	public string GetDumpedText()
	{
		StringBuilder result = new StringBuilder();
		// Only the base hero's id and heroId are written, while the lists appear only as counts.
		result.Append("basePlayerHeroData.id=" + basePlayerHeroData.id + " heroId=" + basePlayerHeroData.heroId + "\n");
		result.Append("afterKizunaAwakePlayerHeroData=" + afterKizunaAwakePlayerHeroData + "\n");
		result.Append("kizunaEvolutionMaterialDataList.Count=" + kizunaEvolutionMaterialDataList.Count + "\n");
		result.Append("heroMaterialDataList.Count=" + heroMaterialDataList.Count + "\n");
		result.Append("materialDataList.Count=" + materialDataList.Count + "\n");
		result.Append("totalRequiredMoney=" + totalRequiredMoney + "\n");
		result.Append("kizunaAwakeResponse=" + kizunaAwakeResponse + "\n");
		return result.ToString();
	}
}
