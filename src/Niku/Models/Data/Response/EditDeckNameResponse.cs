/*
 * Serializable response type that adds nothing to EditDeckNameResponseGenerated.
 */
using System;
using UnityObject = UnityEngine.Object;

namespace Niku.Models.Data.Response {
	[Serializable]
	public class EditDeckNameResponse : EditDeckNameResponseGenerated {
		public EditDeckNameResponse () {
		}
	}
}
