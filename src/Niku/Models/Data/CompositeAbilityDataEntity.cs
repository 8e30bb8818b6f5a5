/*
 * Names a composite ability with a full and a short name under an int id.
 */
namespace Niku.Models.Data
{
	public interface CompositeAbilityDataEntity : IdentifiableEntity
	{
		string name { get; set; }
		string shortName { get; set; }
	}
}
