/*
 * Wraps the player's gacha tickets bound from the JSON key gacha_tickets as a list of
 * PlayerGachaTicketData. Nothing is masked at this level; each ticket masks its own ints. Null and
 * isNull compare against GetNullObject for PlayerGachaTicketsData.
 */
#pragma warning disable 414

namespace Niku.Models.Data

{
using Niku.Models.Data.Request;
using Niku.Models.Data.Response;
using System;
using System.Collections.Generic;
using UnityEngine;

using Newtonsoft.Json;

	[global::System.SerializableAttribute]
	public abstract class PlayerGachaTicketsDataGenerated : global::Niku.Models.Data.AbstractEntity, global::Valtetec.Models.Data.PlayerGachaTicketsDataEntity
	{
		private const int IntShieldValue =  7327445;
		private const long LongShieldValue =  52964169515137147L;
		/// <summary>
		/// Null until assigned, because the constructor creates no list; a payload lacking
		/// gacha_tickets leaves it null.
		/// </summary>
		protected global::System.Collections.Generic.List<global::Niku.Models.Data.PlayerGachaTicketData> _gachaTickets;

		public PlayerGachaTicketsDataGenerated()
		{
		}

		[global::Newtonsoft.Json.JsonPropertyAttribute("gacha_tickets")]
		public virtual global::System.Collections.Generic.List<global::Niku.Models.Data.PlayerGachaTicketData> gachaTickets
		{
			get { return _gachaTickets; }
			set { _gachaTickets = value; }
		}

		public static new Niku.Models.Data.PlayerGachaTicketsData Null
		{
		   get { return Niku.Models.Data.AbstractEntity.GetNullObject<Niku.Models.Data.PlayerGachaTicketsData>(); }
		}

		public bool isNull
		{
		   // Compares by == with the object Null returns for PlayerGachaTicketsData.
		   get { return this == Null; }
		}

		/// <summary>
		/// AOTコンパイル用のヒント
		/// </summary>
		void aotCompilerHint()
		{
			// VM生成される際のワーニング対策用のヒント
			// Generate VM at the time of Generate Warning for Counter Hint
			var dic = new System.Collections.Generic.SortedDictionary<int, Niku.Models.Data.PlayerGachaTicketsData>();
			dic.Clear();
			var sortedDic = new System.Collections.Generic.SortedDictionary<string, Niku.Models.Data.PlayerGachaTicketsData>();
			sortedDic.Clear();
		}
	}
}

#pragma warning restore 414
