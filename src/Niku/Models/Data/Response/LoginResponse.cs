/*
 * Login response that starts rewards, transfer and loadingMessages as empty objects, so a new
 * instance holds none of them as null.
 */
using System;
using System.Collections.Generic;
using Niku.Models.Data.Response;

namespace Niku.Models.Data.Response
{
	[Serializable]
	public class LoginResponse : LoginResponseGenerated
	{
		public LoginResponse()
			: base()
		{
			rewards = new List<RewardData>();

			transfer = new RequestTransferResponse();

			loadingMessages = new List<LoadingMessageData>();
		}
	}
}
