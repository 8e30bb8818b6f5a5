/*
 * Holds one coliseum tip description under an int id.
 */
namespace Niku.Models.Data
{
	public interface ColiseumTipsDataEntity : IdentifiableEntity
	{
		string description { get; set; }
	}
}
