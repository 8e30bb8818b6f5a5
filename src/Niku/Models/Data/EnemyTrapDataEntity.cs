/*
 * Describes an enemy trap by type, value and trap type codes.
 */
namespace Niku.Models.Data
{
	public interface EnemyTrapDataEntity : IdentifiableEntity
	{
		int type { get; set; }
		int value { get; set; }
		int trapType { get; set; }
	}
}
