/*
 * Describes a coliseum trap by trap type, type, value, group number, turn number and action, all
 * as int codes.
 */
namespace Niku.Models.Data
{
	public interface ColiseumTrapDataEntity : IdentifiableEntity
	{
		int trapType { get; set; }
		int type { get; set; }
		int value { get; set; }
		int groupNumber { get; set; }
		int turnNo { get; set; }
		int action { get; set; }
	}
}
