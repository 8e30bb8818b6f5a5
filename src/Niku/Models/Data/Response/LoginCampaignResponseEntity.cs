/*
 * Response shape returning a list of PlayerLoginCampaignData named playerLoginCampaigns.
 */
using System.Collections.Generic;

namespace Niku.Models.Data.Response
{
    public interface LoginCampaignResponseEntity
    {
		System.Collections.Generic.List<PlayerLoginCampaignData> playerLoginCampaigns{get;set;}
    }
}
