/*
 * Holds typed serif data for a hero id, with a comment and a coliseumLose string.
 */
namespace Niku.Models.Data
{
	public interface HeroSerifDataEntity : IdentifiableEntity
	{
		int type { get; set; }
		int heroId { get; set; }
		string comment { get; set; }
		string coliseumLose { get; set; }
	}
}
