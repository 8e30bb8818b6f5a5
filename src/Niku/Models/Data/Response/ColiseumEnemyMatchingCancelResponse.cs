/*
 * Serializable response type that adds no members to its
 * ColiseumEnemyMatchingCancelResponseGenerated base.
 */
using System;
using UnityObject = UnityEngine.Object;
using Valtetec.Models.Data.Response;

namespace Niku.Models.Data.Response {
	[Serializable]
	public class ColiseumEnemyMatchingCancelResponse : ColiseumEnemyMatchingCancelResponseGenerated {
		public ColiseumEnemyMatchingCancelResponse () {
		}
	}
}
