/*
 * Gives a typed introduction, with a name and a description, for a hero id.
 */
namespace Niku.Models.Data
{
	public interface HeroIntroductionDataEntity : IdentifiableEntity
	{
		int type { get; set; }
		int heroId { get; set; }
		string name { get; set; }
		string description { get; set; }
	}
}
