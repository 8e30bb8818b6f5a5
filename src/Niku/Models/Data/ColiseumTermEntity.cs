/*
 * Describes a named coliseum term with a tournament number and TermEntity members.
 */
namespace Niku.Models.Data
{
	public interface ColiseumTermEntity : TermEntity, IdentifiableEntity
	{
		string name { get; set; }
		int tournamentNumber { get; set; }
	}
}
