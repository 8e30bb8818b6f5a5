/*
 * Serializable response type that adds nothing beyond its AppLogResponseGenerated base.
 */
using System;
using Valtetec.Models.Data.Response;

namespace Niku.Models.Data.Response {
	[Serializable]
	public class AppLogResponse : AppLogResponseGenerated {
		public AppLogResponse () {
		}
	}
}
