/*
 * Holds the decoded reply to a sell call: the player's state as PlayerNormalData, the IDs from
 * "spent_heros" as a list of 64-bit values, and a typed placeholder from the base class exposed
 * via Null.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Valtetec.Models.Data.Response;

namespace Niku.Models.Data.Response
{

	[Serializable]
	public abstract class SellResponseGenerated : AbstractEntity, SellResponseEntity
	{

		private const int			  IntShieldValue  = 7327445;
		private const Int64		  LongShieldValue = 52964169515137147L;

		protected PlayerNormalData            _player;
		protected List<long>                  _spentHeros;

	#region properties.

		/// <summary>プレイヤー情報</summary>
		[JsonProperty ( PropertyName = "player" )] public virtual PlayerNormalData player {
			get { return _player; }
			set { _player = value; }
		}
		/// <summary>消費されたhero_idリスト</summary>
		[JsonProperty ( PropertyName = "spent_heros" )] public virtual List<System.Int64> spentHeros {
			// List<System.Int64> is the same type as the List<long> field, so the getter hands
			// back the stored list itself, and edits to it change this response.
			get { return _spentHeros; }
			set { _spentHeros = value; }
		}


		#endregion

		#region Null object.

		public static new SellResponse Null {
			get {
				return GetNullObject<SellResponse>();
			}
		}

		public					bool				isNull { get { return (this == Null); } }
		#endregion
 

		private void aotCompilerHint() {
			new System.Collections.Generic.SortedDictionary<int, SellResponse>().Clear();
			new System.Collections.Generic.SortedDictionary<string, SellResponse>().Clear();
		}
		
	}
}
