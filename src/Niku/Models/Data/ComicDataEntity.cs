/*
 * Describes a titled comic with TermEntity members and an int id.
 */
namespace Niku.Models.Data
{
	public interface ComicDataEntity : TermEntity, IdentifiableEntity
	{
		string title { get; set; }
	}
}
