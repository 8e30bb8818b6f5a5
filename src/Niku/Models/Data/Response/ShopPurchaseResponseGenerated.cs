/*
 * Holds the decoded reply to a shop purchase: player state, drawn heroes, shop name, points earned
 * and hero collection entries, each read by Json.NET from its snake_case key into a plain field.
 * Null and isNull expose a typed placeholder built by the base class.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Valtetec.Models.Data.Response;

namespace Niku.Models.Data.Response
{

	[Serializable]
	public abstract class ShopPurchaseResponseGenerated : AbstractEntity, ShopPurchaseResponseEntity
	{

		private const int			  IntShieldValue  = 7327445;
		private const Int64		  LongShieldValue = 52964169515137147L;

		protected PlayerNormalData            _player;
		protected List<PlayerHeroData>        _heros;
		protected string                      _shopName;
		protected GotKajibaPointData          _gotKajibaPoint;
		protected List<PlayerHeroCollectionData> _heroCollections;

	#region properties.

		/// <summary>購入後のプレイヤー情報</summary>
		[JsonProperty ( PropertyName = "player" )] public virtual PlayerNormalData player {
			get { return _player; }
			set { _player = value; }
		}
		/// <summary>もし引けたならhero情報が入っている</summary>
		[JsonProperty ( PropertyName = "heros" )] public virtual List<PlayerHeroData> heros {
			// Nothing here initialises _heros, so when the reply carries no "heros" key this is
			// null rather than empty; check for both before iterating.
			get { return _heros; }
			set { _heros = value; }
		}
		/// <summary>ショップ名</summary>
		[JsonProperty ( PropertyName = "shop_name" )] public virtual string shopName {
			// Passed through unchanged, and null if the key is missing.
			get { return _shopName; }
			set { _shopName = value; }
		}
		/// <summary>獲得ポイント情報</summary>
		[JsonProperty ( PropertyName = "got_kajiba_point" )] public virtual GotKajibaPointData gotKajibaPoint {
			get { return _gotKajibaPoint; }
			set { _gotKajibaPoint = value; }
		}
		/// <summary>獲得コレクション情報</summary>
		[JsonProperty ( PropertyName = "hero_collections" )] public virtual List<PlayerHeroCollectionData> heroCollections {
			// The list fields are returned by reference, so callers that change heros or
			// heroCollections change this response's own data.
			get { return _heroCollections; }
			set { _heroCollections = value; }
		}


		#endregion

		#region Null object.

		public static new ShopPurchaseResponse Null {
			get {
				return GetNullObject<ShopPurchaseResponse>();
			}
		}

		public					bool				isNull { get { return (this == Null); } }
		#endregion
 

		private void aotCompilerHint() {
			new System.Collections.Generic.SortedDictionary<int, ShopPurchaseResponse>().Clear();
			new System.Collections.Generic.SortedDictionary<string, ShopPurchaseResponse>().Clear();
		}
		
	}
}
