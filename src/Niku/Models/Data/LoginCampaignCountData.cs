/*
 * Serializable master-data row with no members beyond its generated base.
 */
using System;
using Valtetec.Models.Data;

namespace Niku.Models.Data
{
	[Serializable]
	public class LoginCampaignCountData : LoginCampaignCountDataGenerated
	{
    }
}
