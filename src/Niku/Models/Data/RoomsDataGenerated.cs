/*
 * Wraps a list of RoomData for JSON through the rooms property, storing the list reference as
 * assigned, with no masking or stream form.
 */
using System;
using System.Collections.Generic;
using Valtetec.Models.Data;

namespace Niku.Models.Data
{
	[System.Serializable]
	public abstract class RoomsDataGenerated : AbstractEntity , RoomsDataEntity
	{
		const int IntShieldValue = 0x6FCED5;
		const long LongShieldValue = 52964169515137147L;
		/// <summary>
		/// Holds the caller's list reference without copying; it may be null if the JSON omits
		/// rooms.
		/// </summary>
		protected List<RoomData> _rooms;

		[Newtonsoft.Json.JsonPropertyAttribute("rooms")]
		public virtual List<RoomData> rooms
		{
			get
			{
				return _rooms;
			}
			set
			{
				this._rooms = value;
			}
		}

		public static RoomsData Null
		{ get { return GetNullObject<RoomsData>(); } }
		public bool isNull
		{ get { return this == Null; } }

		void aotCompilerHint()
		{
			var idxi = new System.Collections.Generic.SortedDictionary<int, RoomsData>();
			idxi.Clear();

			var idxs = new System.Collections.Generic.SortedDictionary<string, RoomsData>();
			idxs.Clear();
		}
	}
}
