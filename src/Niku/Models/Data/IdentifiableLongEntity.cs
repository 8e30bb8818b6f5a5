/*
 * Has the same shape as IdentifiableEntity but uses a long id. The two interfaces are unrelated
 * types.
 */
namespace Niku.Models.Data
{
	public interface IdentifiableLongEntity
	{
		long id { get; set; }
	}
}
