/*
 * Serializable response type that adds nothing to EditnameResponseGenerated.
 */
using System;

namespace Niku.Models.Data.Response {
	[Serializable]
	public class EditnameResponse : EditnameResponseGenerated {
		public EditnameResponse () {
		}
	}
}
