/*
 * Describes an enemy item as a type code with three int values.
 */
namespace Niku.Models.Data
{
	public interface EnemyItemDataEntity : IdentifiableEntity
	{
		int type { get; set; }
		int valueA { get; set; }
		int valueB { get; set; }
		int valueC { get; set; }
	}
}
