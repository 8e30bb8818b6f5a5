/*
 * Serializable response type that relies wholly on its ColiseumDeckUpdateResponseGenerated base
 * for its members.
 */
using System;
using UnityObject = UnityEngine.Object;
using Valtetec.Models.Data.Response;

namespace Niku.Models.Data.Response {
	[Serializable]
	public class ColiseumDeckUpdateResponse : ColiseumDeckUpdateResponseGenerated {
		public ColiseumDeckUpdateResponse () {
		}
	}
}
