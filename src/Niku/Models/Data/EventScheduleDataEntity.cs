/*
 * Schedules a quest id with a priority and TermEntity members.
 */
namespace Niku.Models.Data
{
	public interface EventScheduleDataEntity : TermEntity, IdentifiableEntity
	{
		int questId { get; set; }
		int priority { get; set; }
	}
}
