/*
 * Serializable response type adding nothing beyond ColiseumDeckSelectResponseGenerated.
 */
using System;
using Valtetec.Models.Data.Response;

namespace Niku.Models.Data.Response {
	[Serializable]
	public class ColiseumDeckSelectResponse : ColiseumDeckSelectResponseGenerated {
		public ColiseumDeckSelectResponse () {
		}
	}
}
