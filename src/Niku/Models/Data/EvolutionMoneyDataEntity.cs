/*
 * Gives the money for an evolution type and rarity pair.
 */
namespace Niku.Models.Data
{
	public interface EvolutionMoneyDataEntity : IdentifiableEntity
	{
		int type { get; set; }
		int rarity { get; set; }
		int money { get; set; }
	}
}
