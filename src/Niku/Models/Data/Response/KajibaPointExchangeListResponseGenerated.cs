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
	public abstract class KajibaPointExchangeListResponseGenerated
		: AbstractEntity, KajibaPointExchangeListResponseEntity
	{
		#region Obfuscation
		const int IntShieldValue = 7327445;
		const long LongShieldValue = 52964169515137147L;
		#endregion

		#region Var
		/// <summary>
		/// Lists are held by reference, so changing the list a getter returns changes this object's
		/// contents too.
		/// </summary>
		protected List<KajibaPointExchangeListData> _kajibaPointExchangeList;
		protected List<PlayerKajibaPointExchangeHistoryData> _playerKajibaPointExchangeHistories;
		/// <summary>
		/// Holds kajibaPoint masked; use the property, not this field, to get the real number.
		/// </summary>
		protected int _kajibaPoint;
		#endregion

		#region Constructor
		public KajibaPointExchangeListResponseGenerated()
		{
		}
		#endregion

		#region Methods
		#endregion

		#region Properties
		/// <summary>
		/// kajiba_point_exchange_list
		/// </summary>
		[JsonProperty("kajiba_point_exchange_list")]
		public virtual List<KajibaPointExchangeListData> kajibaPointExchangeList
		{
			get
			{
				return _kajibaPointExchangeList;
			}
			set
			{
				_kajibaPointExchangeList = value;
			}
		}
		/// <summary>
		/// player_kajiba_point_exchange_histories
		/// </summary>
		[JsonProperty("player_kajiba_point_exchange_histories")]
		public virtual List<PlayerKajibaPointExchangeHistoryData> playerKajibaPointExchangeHistories
		{
			get
			{
				return _playerKajibaPointExchangeHistories;
			}
			set
			{
				_playerKajibaPointExchangeHistories = value;
			}
		}
		/// <summary>
		/// kajiba_point
		/// </summary>
		[JsonProperty("kajiba_point")]
		public virtual int kajibaPoint
		{
			get
			{
				// Reverses the setter: 250 is stored as 250 ^ 7327445 and XORed back to 250 here.
				// Zero and the mask itself pass through unmasked.
				return _kajibaPoint == 0 || _kajibaPoint == IntShieldValue ? _kajibaPoint :_kajibaPoint ^ IntShieldValue; ;
			}
			set
			{
				// JsonProperty sits on this property, so Newtonsoft.Json calls this setter and the
				// field is already masked right after the reply is parsed.
				_kajibaPoint = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;;
			}
		}
		#endregion

		private void aotCompilerHint()
		{
			var aot0 = new SortedDictionary<int, KajibaPointExchangeListResponse>();
			aot0.Clear();
			var aot1 = new SortedDictionary<string, KajibaPointExchangeListResponse>();
			aot1.Clear();
		}
		#region Null
		/// <summary>
		/// NullObject
		/// </summary>
		public static KajibaPointExchangeListResponse Null
		{
			get
			{
				// Static and typed to the concrete response, so every instance sees the same
				// placeholder.
				return GetNullObject<KajibaPointExchangeListResponse>();
			}
		}

		/// <summary>
		/// NullObject
		/// </summary>
		public bool isNull
		{
			get
			{
				// Cannot be called through a null reference; check the variable for null first.
				return this == Null;
			}
		}
		#endregion
	}
}
