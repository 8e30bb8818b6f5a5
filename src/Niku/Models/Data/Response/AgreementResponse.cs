/*
 * Serializable response type that adds nothing to its AgreementResponseGenerated base.
 */
using System;
using Valtetec.Models.Data.Response;

namespace Niku.Models.Data.Response {
	[Serializable]
	public class AgreementResponse : AgreementResponseGenerated {
		public AgreementResponse () {
		}
	}
}
