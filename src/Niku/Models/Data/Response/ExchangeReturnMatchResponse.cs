using System;

namespace Niku.Models.Data.Response {
	/// <summary>
	/// Return match exchange reply. All fields come from the generated base class.
	/// </summary>
	[Serializable]
	public class ExchangeReturnMatchResponse : ExchangeReturnMatchResponseGenerated {
		public ExchangeReturnMatchResponse () {
		}
	}
}
