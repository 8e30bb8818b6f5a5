using System;
using System.Collections.Generic;
using Niku.Models;
using Niku.Models.Data;
using Niku.Models.Data.Response;
using Niku.Util;
using Newtonsoft.Json;

namespace Niku.Models.Data.Response
{
	[Serializable]
	public abstract class HelpersResponseGenerated
		: AbstractEntity, HelpersResponseEntity
	{
		#region Obfuscation
		const int IntShieldValue = 7327445;
		const long LongShieldValue = 52964169515137147L;
		#endregion

		#region Var
		/// <summary>
		/// Stays default(DateTime), that is DateTime.MinValue, if nothing assigns it.
		/// </summary>
		protected DateTime _lastPlayDate;
		/// <summary>
		/// The two lists are independent references, and either stays null if never assigned, so
		/// check before iterating.
		/// </summary>
		protected List<FriendData> _helpers;
		protected List<FriendData> _rarity5Helpers;
		#endregion

		#region Constructor
		public HelpersResponseGenerated()
		{
		}
		#endregion

		#region Methods
		#endregion

		#region Properties
		/// <summary>
		/// last_play_date
		/// </summary>
		[JsonConverter(typeof(DateTimeConverter))]
		[JsonProperty("last_play_date")]
		public virtual DateTime lastPlayDate
		{
			get
			{
				// Returns the stored value as is; converting the wire format is the job of
				// DateTimeConverter, not of this getter.
				return _lastPlayDate;
			}
			set
			{
				_lastPlayDate = value;
			}
		}
		/// <summary>
		/// helpers
		/// </summary>
		[JsonProperty("helpers")]
		public virtual List<FriendData> helpers
		{
			get
			{
				return _helpers;
			}
			set
			{
				_helpers = value;
			}
		}
		/// <summary>
		/// rarity5_helpers
		/// </summary>
		[JsonProperty("rarity5_helpers")]
		public virtual List<FriendData> rarity5Helpers
		{
			get
			{
				return _rarity5Helpers;
			}
			set
			{
				_rarity5Helpers = value;
			}
		}
		#endregion

		private void aotCompilerHint()
		{
			// Creates and clears dictionaries keyed by int and by string with HelpersResponse
			// values; no field is touched.
			var aot0 = new SortedDictionary<int, HelpersResponse>();
			aot0.Clear();
			var aot1 = new SortedDictionary<string, HelpersResponse>();
			aot1.Clear();
		}
		#region Null
		/// <summary>
		/// NullObject
		/// </summary>
		public static HelpersResponse Null
		{
			get
			{
				return GetNullObject<HelpersResponse>();
			}
		}

		/// <summary>
		/// NullObject
		/// </summary>
		public bool isNull
		{
			get
			{
				// A null reference cannot call this, so test for null before asking whether it is
				// the placeholder.
				return this == Null;
			}
		}
		#endregion
	}
}
