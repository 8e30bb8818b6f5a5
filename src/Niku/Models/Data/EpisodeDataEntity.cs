/*
 * Describes a named episode with a type and an unlockEpisodeId.
 */
namespace Niku.Models.Data
{
	public interface EpisodeDataEntity : IdentifiableEntity
	{
		string name { get; set; }
		int type { get; set; }
		int unlockEpisodeId { get; set; }
	}
}
