/*
 * Serializable response type that adds nothing to ColiseumStartResponseGenerated.
 */
using System;

namespace Niku.Models.Data.Response {
	[Serializable]
	public class ColiseumStartResponse : ColiseumStartResponseGenerated {
		public ColiseumStartResponse () {
		}
	}
}
