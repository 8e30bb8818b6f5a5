/*
 * Maps a hero id to an evolution hero id and an evolution material type.
 */
namespace Niku.Models.Data
{
	public interface EvolutionDataEntity : IdentifiableEntity
	{
		int heroId { get; set; }
		int evolutionHeroId { get; set; }
		int evolutionMaterialType { get; set; }
	}
}
