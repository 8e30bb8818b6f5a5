/*
 * Gives a material id and amount for an evolution material type.
 */
namespace Niku.Models.Data
{
	public interface EvolutionMaterialDataEntity : IdentifiableEntity
	{
		int type { get; set; }
		int materialId { get; set; }
		int amount { get; set; }
	}
}
