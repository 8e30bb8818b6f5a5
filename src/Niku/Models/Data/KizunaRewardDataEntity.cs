/*
 * Holds a player's minimum data with two rewards, an item amount and item options as a JSON
 * string.
 */
namespace Niku.Models.Data
{
	public interface KizunaRewardDataEntity
	{
		PlayerMinimumData player { get; set; }
		RewardData reward { get; set; }
		RewardData reward2 { get; set; }
		int itemAmount { get; set; }
		string itemOptJson { get; set; }
	}
}
