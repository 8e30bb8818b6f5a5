/*
 * Describes a reward for a login campaign id at a given count, with a message id, title and
 * description on top of the RewardDataEntity members.
 */
using Valtetec.Models.Data;
namespace Niku.Models.Data
{
	public interface LoginCampaignRewardDataEntity : IdentifiableEntity, RewardDataEntity
	{
		int loginCampaignId { get; set; }
		int messageId { get; set; }
		string title { get; set; }
		string description { get; set; }
		int count { get; set; }
	}
}
