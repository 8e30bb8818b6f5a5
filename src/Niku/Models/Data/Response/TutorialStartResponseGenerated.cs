/*
 * Abstract JSON model for a tutorial start response that carries the player data, a hero
 * collection and a ticket list. None of its properties is masked, so the values are stored as
 * given. Null and isNull give a reference-based null-object check. aotCompilerHint only names
 * SortedDictionary types keyed by int and by string over TutorialStartResponse.
 */
using System.Collections.Generic;
using System;
using Valtetec.Models.Data.Response;

namespace Niku.Models.Data.Response
{
	[Serializable]
	public abstract class TutorialStartResponseGenerated : AbstractEntity, TutorialStartResponseEntity
	{
		///<summary>無効値: 7327445 再抽選値</summary>
		private const int IntShieldValue = 7327445;
		///<summary>無効値: 52964169515137147 再抽選値</summary>
		private const long LongShieldValue = 52964169515137147;

		public TutorialStartResponseGenerated()
		{
		}

		[Newtonsoft.Json.JsonProperty("player")]
		public virtual PlayerNormalData player
		{
			get { return _player; }
			set { _player = value; }
		}
		/// <summary>
		/// Stays null until it is set or deserialized, because the constructor assigns nothing.
		/// </summary>
		protected PlayerNormalData _player;

		[Newtonsoft.Json.JsonProperty("collection")]
		public virtual PlayerHeroCollectionData collection
		{
			get { return _collection; }
			set { _collection = value; }
		}
		/// <summary>
		/// A single PlayerHeroCollectionData object, and null unless assigned.
		/// </summary>
		protected PlayerHeroCollectionData _collection;

		[Newtonsoft.Json.JsonProperty("tickets")]
		public virtual List<PlayerTicketData> tickets
		{
			get { return _tickets; }
			set { _tickets = value; }
		}
		/// <summary>
		/// Null when "tickets" is absent from the JSON, so callers that iterate the list must
		/// handle null.
		/// </summary>
		protected List<PlayerTicketData> _tickets;

		/// <summary>
		/// Returns the object that GetNullObject gives for TutorialStartResponse.
		/// </summary>
		public static TutorialStartResponse Null
		{
			get { return (Niku.Models.Data.Response.TutorialStartResponse.GetNullObject<Niku.Models.Data.Response.TutorialStartResponse>()); }
		}

		/// <summary>
		/// Compares by reference to Null, not by contents.
		/// </summary>
		public bool isNull
		{
			get { return System.Object.ReferenceEquals(this, Null); }
		}

		/// <summary>AotCompiler用(実際には呼び出すことはなく、実装する際にジェネリッククラスが探索できるように記載)</summary>
		private void aotCompilerHint()
		{
			// ※同名メソッドがあった場合には正しく処理できないため、注意
			// ※ジェネリック自体をAot用に修正した場合には、どのようにジェネリックを参照しているかで上手くいかなくなる可能性があるため、逐次モニタリングが必要とされる
			//----------------------------
			// Aot用
			// 目的はジェネリックの定義者とジェネリックの型名が同じ場所にあればいいってことか
			// スクリプト実行時にJITに実際にジェネリッククラスを作らすことができれば不要らしい。 
			var itsEntityIdSortedDictionary = new System.Collections.Generic.SortedDictionary<int, Niku.Models.Data.Response.TutorialStartResponse>();
			// Clear only keeps the local in use. The method exists to name the closed generic
			// type.
			itsEntityIdSortedDictionary.Clear();
			var itsUuidSortedDictionary = new System.Collections.Generic.SortedDictionary<string, Niku.Models.Data.Response.TutorialStartResponse>();
			itsUuidSortedDictionary.Clear();
		}
	}
}
