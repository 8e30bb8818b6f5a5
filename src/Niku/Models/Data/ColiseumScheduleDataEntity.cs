/*
 * Schedules a coliseum by id, with TermEntity members and a bool for solo matches.
 */
namespace Niku.Models.Data
{
	public interface ColiseumScheduleDataEntity : TermEntity, IdentifiableEntity
	{
		int coliseumId { get; set; }
		bool isSoloMatch { get; set; }
	}
}
