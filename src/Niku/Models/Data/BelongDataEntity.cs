/*
 * Describes a named record that carries TermEntity members and an int id.
 */
namespace Niku.Models.Data
{
	public interface BelongDataEntity : TermEntity, IdentifiableEntity
	{
		string name { get; set; }
	}
}
