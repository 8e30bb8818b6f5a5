/*
 * Describes a coliseum record that carries only an int id and a name.
 */
namespace Niku.Models.Data
{
	public interface ColiseumDataEntity : IdentifiableEntity
	{
		string name { get; set; }
	}
}
