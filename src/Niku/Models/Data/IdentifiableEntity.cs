/*
 * Defines the base shape for records keyed by a settable int id. Most entities in this set derive
 * from it.
 */
namespace Niku.Models.Data
{
	public interface IdentifiableEntity
	{
		int id { get; set; }
	}
}
