/*
 * Gives one material, by item type, id and amount, plus a kizuna value, under a kizuna evolution
 * material number.
 */
namespace Niku.Models.Data
{
	public interface KizunaEvolutionMaterialDataEntity : IdentifiableEntity
	{
		int kizunaEvolutionMaterialNumber { get; set; }
		int itemType { get; set; }
		int itemId { get; set; }
		int amount { get; set; }
		int kizuna { get; set; }
	}
}
