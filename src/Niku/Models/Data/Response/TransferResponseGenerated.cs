/*
 * Abstract JSON model for a transfer response that carries a session id and a game token as plain
 * strings. No property here goes through the XOR mask, so the values are stored exactly as
 * received. Null and isNull give a reference-based null-object check, and aotCompilerHint only
 * names SortedDictionary types over TransferResponse.
 */
using System.Collections.Generic;
using System;
using Valtetec.Models.Data.Response;

namespace Niku.Models.Data.Response
{
	[Serializable]
	public abstract class TransferResponseGenerated : AbstractEntity, TransferResponseEntity
	{
		///<summary>無効値: 7327445 再抽選値</summary>
		private const int IntShieldValue = 7327445;
		///<summary>無効値: 52964169515137147 再抽選値</summary>
		private const long LongShieldValue = 52964169515137147;

		public TransferResponseGenerated()
		{
		}

		[Newtonsoft.Json.JsonProperty("session_id")]
		public virtual string sessionId
		{
			get { return _sessionId; }
			set { _sessionId = value; }
		}
		/// <summary>
		/// Null when "session_id" is absent from the JSON, because the constructor assigns nothing.
		/// </summary>
		protected string _sessionId;

		[Newtonsoft.Json.JsonProperty("game_token")]
		public virtual string gameToken
		{
			get { return _gameToken; }
			set { _gameToken = value; }
		}
		/// <summary>
		/// Null when "game_token" is absent from the JSON. It is stored and returned unchanged.
		/// </summary>
		protected string _gameToken;

		/// <summary>
		/// Returns the object that GetNullObject gives for TransferResponse.
		/// </summary>
		public static TransferResponse Null
		{
			get { return (Niku.Models.Data.Response.TransferResponse.GetNullObject<Niku.Models.Data.Response.TransferResponse>()); }
		}

		/// <summary>
		/// Compares by reference, so a TransferResponse with empty strings is not treated as null.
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
			var itsEntityIdSortedDictionary = new System.Collections.Generic.SortedDictionary<int, Niku.Models.Data.Response.TransferResponse>();
			// Clear only keeps the local in use. The method exists to name the closed generic
			// type.
			itsEntityIdSortedDictionary.Clear();
			var itsUuidSortedDictionary = new System.Collections.Generic.SortedDictionary<string, Niku.Models.Data.Response.TransferResponse>();
			itsUuidSortedDictionary.Clear();
		}
	}
}
