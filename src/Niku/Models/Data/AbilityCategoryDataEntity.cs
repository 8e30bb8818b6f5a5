/*
 * Describes an ability category record with an inherited int id, a name and a priority.
 */
namespace Niku.Models.Data
{
	public interface AbilityCategoryDataEntity : IdentifiableEntity
	{
		string name { get; set; }
		int priority { get; set; }
	}
}
