/*
 * Describes an ability record: an inherited int id, full and short names, a type code, two int
 * values and a group id.
 */
namespace Niku.Models.Data
{
	public interface AbilityDataEntity : IdentifiableEntity
	{
		string name { get; set; }
		string shortName { get; set; }
		int type { get; set; }
		int valueA { get; set; }
		int valueB { get; set; }
		int groupId { get; set; }
	}
}
