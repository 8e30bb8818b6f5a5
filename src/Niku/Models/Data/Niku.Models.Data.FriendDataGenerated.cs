/*
 * Adds a last play date and a new flag to the helper data it inherits, both stored plain and read
 * from JSON through custom converters. Merge copies the inherited fields from another
 * PlayerHelperData into this object and leaves the two added fields as they were.
 */
using System;
using System.Collections.Generic;

namespace Niku.Models.Data
{
	[System.Serializable]
	public class FriendDataGenerated : global::Niku.Models.Data.PlayerHelperData, global::Niku.Models.Data.FriendDataEntity, global::Niku.Models.Data.IdentifiableEntity, global::Valtetec.Models.Data.PlayerHelperDataEntity, global::Valtetec.Models.Data.PlayerMinimumDataEntity
	{
		private const int IntShieldValue = 7327445;
		private const long LongShieldValue = 52964169515137147L;
		protected System.DateTime _lastPlayDate;
		protected bool _isNew;
		public FriendDataGenerated()
		{
		}
		[Newtonsoft.Json.JsonProperty("last_play_date")]
		[Newtonsoft.Json.JsonConverter(typeof( global::Niku.Models.Data.Response.DateTimeConverter ))]
		public virtual System.DateTime lastPlayDate 
		{
			get 
			{
				return (System.DateTime)_lastPlayDate;
			} 
			set 
			{
				this._lastPlayDate = value;
			}
		}
		/// <summary>
		/// Parsed from JSON by BoolConverter rather than by Newtonsoft's default bool handling.
		/// </summary>
		[Newtonsoft.Json.JsonProperty("is_new")]
		[Newtonsoft.Json.JsonConverter(typeof( global::Niku.Models.Data.Response.BoolConverter ))]
		public virtual bool isNew 
		{
			get 
			{
				return (bool)_isNew;
			} 
			set 
			{
				this._isNew = value;
			}
		}
		/// <summary>
		/// Copies six inherited properties through their setters and leaves lastPlayDate and isNew
		/// untouched. A null data throws NullReferenceException at the first read, since it is used
		/// without a check.
		/// </summary>
		public virtual void Merge (global::Niku.Models.Data.PlayerHelperData data) 
		{
			id = data.id;
			name = data.name;
			rank = data.rank;
			playerCode = data.playerCode;
			isFriend = data.isFriend;
			leaderPlayerHero = data.leaderPlayerHero;
		}
		public static new FriendData Null 
		{
			get 
			{
				return (FriendData)GetNullObject<FriendData>();
			}
		}
		public bool isNull
		{
			get
			{
				return (object)this == (object)Null;
			}
		}
		void aotCompilerHint()
		{
		    var dictIntegerTEnumFriendData = new SortedDictionary<int,global::Niku.Models.Data.FriendData>();
		    dictIntegerTEnumFriendData.Clear();
		
		    var dictStringTEnumFriendData = new SortedDictionary<string,global::Niku.Models.Data.FriendData>();
		    dictStringTEnumFriendData.Clear();
		}
	}
}
