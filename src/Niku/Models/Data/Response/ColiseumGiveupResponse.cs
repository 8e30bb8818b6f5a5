/*
 * Serializable response type that adds nothing to ColiseumGiveupResponseGenerated.
 */
using System;
using Valtetec.Models.Data.Response;

namespace Niku.Models.Data.Response {
	[Serializable]
	public class ColiseumGiveupResponse : ColiseumGiveupResponseGenerated {
		public ColiseumGiveupResponse () {
		}
	}
}
