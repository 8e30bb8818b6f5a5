/*
 * Describes an ability group that carries a categoryId and a priority next to its name.
 */
namespace Niku.Models.Data
{
	public interface AbilityGroupDataEntity : IdentifiableEntity
	{
		string name { get; set; }
		int categoryId { get; set; }
		int priority { get; set; }
	}
}
