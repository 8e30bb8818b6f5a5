/*
 * Describes a banner with an icon, type, platform, link, gacha group number, lower and upper rank
 * limits and a priority, plus TermEntity members.
 */
namespace Niku.Models.Data
{
	public interface BannerDataEntity : TermEntity, IdentifiableEntity
	{
		string icon { get; set; }
		int type { get; set; }
		int platform { get; set; }
		string link { get; set; }
		int gachaGroupNumber { get; set; }
		int lowerRankLimit { get; set; }
		int upperRankLimit { get; set; }
		int priority { get; set; }
	}
}
