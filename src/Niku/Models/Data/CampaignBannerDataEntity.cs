/*
 * Describes a campaign banner that ties an icon and a description to a platform, a shop id and a
 * gacha id.
 */
namespace Niku.Models.Data
{
	public interface CampaignBannerDataEntity : IdentifiableEntity
	{
		string icon { get; set; }
		int platform { get; set; }
		int shopId { get; set; }
		int gachaId { get; set; }
		string description { get; set; }
	}
}
