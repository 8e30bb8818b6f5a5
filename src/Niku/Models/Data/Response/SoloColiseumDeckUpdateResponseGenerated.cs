/*
 * Holds the decoded reply to a solo coliseum deck update, carrying the deck layout as
 * PlayerDeckData from "player_solo_coliseum_deck" and a typed placeholder from the base class
 * exposed as Null.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Valtetec.Models.Data.Response;

namespace Niku.Models.Data.Response
{

	[Serializable]
	public abstract class SoloColiseumDeckUpdateResponseGenerated : AbstractEntity, SoloColiseumDeckUpdateResponseEntity
	{

		private const int			  IntShieldValue  = 7327445;
		private const Int64		  LongShieldValue = 52964169515137147L;

		protected PlayerDeckData              _playerSoloColiseumDeck;

	#region properties.

		/// <summary>ソロ闘技場デッキ編成情報</summary>
		[JsonProperty ( PropertyName = "player_solo_coliseum_deck" )] public virtual PlayerDeckData playerSoloColiseumDeck {
			// Returned as stored, and null when the reply has no "player_solo_coliseum_deck" key,
			// since no initialiser assigns _playerSoloColiseumDeck.
			get { return _playerSoloColiseumDeck; }
			set { _playerSoloColiseumDeck = value; }
		}


		#endregion

		#region Null object.

		public static new SoloColiseumDeckUpdateResponse Null {
			get {
				return GetNullObject<SoloColiseumDeckUpdateResponse>();
			}
		}

		/// <summary>
		/// Compares the response object, not the deck, with the placeholder.
		/// </summary>
		public					bool				isNull { get { return (this == Null); } }
		#endregion
 

		private void aotCompilerHint() {
			new System.Collections.Generic.SortedDictionary<int, SoloColiseumDeckUpdateResponse>().Clear();
			new System.Collections.Generic.SortedDictionary<string, SoloColiseumDeckUpdateResponse>().Clear();
		}
		
	}
}
