/*
 * Serializable response type that adds nothing to EditSecretPasswordResponseGenerated.
 */
using System;

namespace Niku.Models.Data.Response {
	[Serializable]
	public class EditSecretPasswordResponse : EditSecretPasswordResponseGenerated {
		public EditSecretPasswordResponse () {
		}
	}
}
