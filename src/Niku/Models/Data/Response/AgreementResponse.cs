using System;

namespace Niku.Models.Data.Response {
	/// <summary>
	/// Agreement reply. All fields come from the generated base class.
	/// </summary>
	[Serializable]
	public class AgreementResponse : AgreementResponseGenerated {
		public AgreementResponse () {
		}
	}
}
