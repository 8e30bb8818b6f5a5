/*
 * Serializable response type adding nothing beyond its ColiseumJoinSuccessResponseGenerated base.
 */
using System;
using Valtetec.Models.Data.Response;

namespace Niku.Models.Data.Response {
	[Serializable]
	public class ColiseumJoinSuccessResponse : ColiseumJoinSuccessResponseGenerated {
		public ColiseumJoinSuccessResponse () {
		}
	}
}
