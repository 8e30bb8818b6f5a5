using System;
using UnityObject = UnityEngine.Object;
using Niku.Models.Data.Serialization.Converters;

namespace Niku.Models.Data.Response {
	/// <summary>
	/// Battle record reply. All fields come from the generated base class.
	/// </summary>
	[Serializable]
	public class BattleRecordResponse : BattleRecordResponseGenerated {
		public BattleRecordResponse () {
		}
	}



}
