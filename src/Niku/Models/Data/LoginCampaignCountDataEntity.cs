/*
 * Pairs a login campaign id with a count. It has no id of its own.
 */
namespace Niku.Models.Data
{
	public interface LoginCampaignCountDataEntity
	{
		int loginCampaignId { get; set; }
		int count { get; set; }
	}
}
