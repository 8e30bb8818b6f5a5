/*
 * Maps a leaderboard key name to its code under an int id.
 */
namespace Niku.Models.Data
{
	public interface GoogleplayLeaderboardDataEntity : IdentifiableEntity
	{
		string code { get; set; }
		string keyName { get; set; }
	}
}
