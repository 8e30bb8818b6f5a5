/*
 * Describes a login campaign: name, campaign term text, icon and character icon, an upper rank
 * limit and a max count, plus TermEntity members.
 */
namespace Niku.Models.Data
{
	public interface LoginCampaignDataEntity : TermEntity, IdentifiableEntity
	{
		string name { get; set; }
		string campaignTerm { get; set; }
		string icon { get; set; }
		string characterIcon { get; set; }
		int upperRankLimit { get; set; }
		int maxCount { get; set; }
	}
}
