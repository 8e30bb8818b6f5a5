/*
 * Holds a round number, a long player hero id and two RewardData values.
 */
namespace Niku.Models.Data
{
	public interface DropKizunaDataEntity
	{
		int roundNo { get; set; }
		long playerHeroId { get; set; }
		RewardData reward { get; set; }
		RewardData reward2 { get; set; }
	}
}
