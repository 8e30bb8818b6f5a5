/*
 * Serializable response type adding nothing to its CheckSecretPasswordResponseGenerated base.
 */
using System;
using Valtetec.Models.Data.Response;

namespace Niku.Models.Data.Response {
	[Serializable]
	public class CheckSecretPasswordResponse : CheckSecretPasswordResponseGenerated {
		public CheckSecretPasswordResponse () {
		}
	}
}
