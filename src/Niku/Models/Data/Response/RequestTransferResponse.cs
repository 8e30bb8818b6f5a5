/*
 * Serializable response type whose only member is an empty constructor.
 */
using System;
using Newtonsoft.Json;

namespace Niku.Models.Data.Response
{

	[System.Serializable]
	 public class RequestTransferResponse : RequestTransferResponseGenerated {
		public RequestTransferResponse ()
		{
		}
	}

}
