/*
 * Serializable response type whose members all come from
 * ColiseumTagMatchingCancelResponseGenerated.
 */
using System;
using UnityObject = UnityEngine.Object;

namespace Niku.Models.Data.Response {
	[Serializable]
	public class ColiseumTagMatchingCancelResponse : ColiseumTagMatchingCancelResponseGenerated {
		public ColiseumTagMatchingCancelResponse () {
		}
	}
}
