/*
 * Serializable response type that adds nothing to EquipUpdateResponseGenerated.
 */
using System;
using Valtetec.Models.Data.Response;

namespace Niku.Models.Data.Response {
	[Serializable]
	public class EquipUpdateResponse : EquipUpdateResponseGenerated {
		public EquipUpdateResponse () {
		}
	}
}
