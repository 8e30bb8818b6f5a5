/*
 * Describes a coliseum grade group that carries only an int id and a name.
 */
namespace Niku.Models.Data
{
	public interface ColiseumGradeGroupDataEntity : IdentifiableEntity
	{
		string name { get; set; }
	}
}
