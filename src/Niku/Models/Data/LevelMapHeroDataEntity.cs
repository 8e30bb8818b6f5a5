/*
 * Gives the exp for a level within a level map type.
 */
namespace Niku.Models.Data
{
	public interface LevelMapHeroDataEntity : IdentifiableEntity
	{
		int level { get; set; }
		int exp { get; set; }
		int type { get; set; }
	}
}
