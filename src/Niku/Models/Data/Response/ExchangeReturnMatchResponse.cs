/*
 * Serializable response type adding nothing beyond ExchangeReturnMatchResponseGenerated.
 */
using System;
using Valtetec.Models.Data.Response;

namespace Niku.Models.Data.Response {
	[Serializable]
	public class ExchangeReturnMatchResponse : ExchangeReturnMatchResponseGenerated {
		public ExchangeReturnMatchResponse () {
		}
	}
}
