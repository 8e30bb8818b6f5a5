/// <summary>
/// Holds counts of items earned: fight money, heroes split by battle and non-battle, and materials.
/// </summary>
public class EarnedItems
{
	public int earnedFigntMoney { get; set; }

	public int earnedNonBattleHeroNum { get; set; }

	public int earnedBattleHeroNum { get; set; }

	public int earnedMaterialNum { get; set; }

	public EarnedItems()
	{
	}
}
