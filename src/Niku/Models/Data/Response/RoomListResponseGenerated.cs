/*
 * Holds the decoded reply to a plain room-list call, with the "rooms" array read into RoomData
 * items and a placeholder from the base class reachable through Null.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Valtetec.Models.Data.Response;

namespace Niku.Models.Data.Response
{

	[Serializable]
	public abstract class RoomListResponseGenerated : AbstractEntity, RoomListResponseEntity
	{

		private const int			  IntShieldValue  = 7327445;
		private const Int64		  LongShieldValue = 52964169515137147L;

		protected List<RoomData>              _rooms;

	#region properties.

		[JsonProperty ( PropertyName = "rooms" )] public virtual List<RoomData> rooms {
			get { return _rooms; }
			set { _rooms = value; }
		}


		#endregion

		#region Null object.

		public static new RoomListResponse Null {
			get {
				return GetNullObject<RoomListResponse>();
			}
		}

		/// <summary>
		/// True when == finds this instance equal to the object Null returns; it says nothing about
		/// whether rooms holds any items.
		/// </summary>
		public					bool				isNull { get { return (this == Null); } }
		#endregion
 

		private void aotCompilerHint() {
			new System.Collections.Generic.SortedDictionary<int, RoomListResponse>().Clear();
			new System.Collections.Generic.SortedDictionary<string, RoomListResponse>().Clear();
		}
		
	}
}
