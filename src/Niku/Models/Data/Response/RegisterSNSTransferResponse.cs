/*
 * Serializable response type adding just an empty constructor to its generated base.
 */
using System;
using Newtonsoft.Json;

namespace Niku.Models.Data.Response
{

	[System.Serializable]
	 public class RegisterSNSTransferResponse : RegisterSNSTransferResponseGenerated {
		public RegisterSNSTransferResponse ()
		{
		}
	}

}
