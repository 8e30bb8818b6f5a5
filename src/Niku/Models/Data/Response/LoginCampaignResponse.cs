/*
 * Login campaign response whose hasLoginCampaign flag is static, so one value is shared by every
 * instance.
 */
using System;

namespace Niku.Models.Data.Response
{
	[Serializable]
	public class LoginCampaignResponse : LoginCampaignResponseGenerated
	{
		public LoginCampaignResponse()
			: base()
		{
		}

		/// <summary>ログインキャンペーンフラグ</summary>
		public static bool hasLoginCampaign { get; set; }
	}
}
