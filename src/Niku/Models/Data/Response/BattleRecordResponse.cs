/*
 * Serializable response type that takes all its members from BattleRecordResponseGenerated and
 * adds none.
 */
using System;
using UnityObject = UnityEngine.Object;
using Valtetec.Models.Data.Response;

namespace Niku.Models.Data.Response {
	[Serializable]
	public class BattleRecordResponse : BattleRecordResponseGenerated {
		public BattleRecordResponse () {
		}
	}



}
