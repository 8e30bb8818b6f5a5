/*
 * Ties a step number of a gacha step id to a GachaData. It has no id of its own.
 */
namespace Niku.Models.Data
{
	public interface GachaStepNumberMapDataEntity
	{
		int gachaStepId { get; set; }
		int stepNumber { get; set; }
		GachaData gacha { get; set; }
	}
}
