/*
 * Serializable response type that adds nothing to ColiseumStopResponseGenerated.
 */
using System;

namespace Niku.Models.Data.Response {
	[Serializable]
	public class ColiseumStopResponse : ColiseumStopResponseGenerated {
		public ColiseumStopResponse () {
		}
	}
}
