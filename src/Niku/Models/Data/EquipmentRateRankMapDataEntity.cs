/*
 * Pairs a bombeRank with a playerRank under an int id.
 */
namespace Niku.Models.Data
{
	public interface EquipmentRateRankMapDataEntity : IdentifiableEntity
	{
		int bombeRank { get; set; }
		int playerRank { get; set; }
	}
}
