/*
 * Abstract JSON model for a tutorial init response. It carries the player data, a list of rounds,
 * a list of kizuna drops and a quest hash string. No property here is XOR-masked, so every value
 * is stored as given. Null and isNull give a reference-based null-object check, and
 * aotCompilerHint only names SortedDictionary types keyed by int and by string over
 * TutorialInitResponse.
 */
using System.Collections.Generic;
using System;
using Valtetec.Models.Data.Response;

namespace Niku.Models.Data.Response
{
	[Serializable]
	public abstract class TutorialInitResponseGenerated : AbstractEntity, TutorialInitResponseEntity
	{
		///<summary>無効値: 7327445 再抽選値</summary>
		private const int IntShieldValue = 7327445;
		///<summary>無効値: 52964169515137147 再抽選値</summary>
		private const long LongShieldValue = 52964169515137147;

		public TutorialInitResponseGenerated()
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

		[Newtonsoft.Json.JsonProperty("rounds")]
		public virtual List<RoundData> rounds
		{
			get { return _rounds; }
			set { _rounds = value; }
		}
		/// <summary>
		/// Null when "rounds" is absent from the JSON, so callers that iterate the list must handle
		/// null.
		/// </summary>
		protected List<RoundData> _rounds;

		[Newtonsoft.Json.JsonProperty("kizuna")]
		public virtual List<DropKizunaData> kizuna
		{
			get { return _kizuna; }
			set { _kizuna = value; }
		}
		/// <summary>
		/// A list of DropKizunaData read from the "kizuna" key, and null unless assigned.
		/// </summary>
		protected List<DropKizunaData> _kizuna;

		[Newtonsoft.Json.JsonProperty("quest_hash")]
		public virtual string questHash
		{
			get { return _questHash; }
			set { _questHash = value; }
		}
		/// <summary>
		/// Stored exactly as received, with no mask applied.
		/// </summary>
		protected string _questHash;

		/// <summary>
		/// Returns the object that GetNullObject gives for TutorialInitResponse.
		/// </summary>
		public static TutorialInitResponse Null
		{
			get { return (Niku.Models.Data.Response.TutorialInitResponse.GetNullObject<Niku.Models.Data.Response.TutorialInitResponse>()); }
		}

		/// <summary>
		/// Compares by reference, so an instance with all fields null still reads false unless it
		/// is the Null object.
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
			var itsEntityIdSortedDictionary = new System.Collections.Generic.SortedDictionary<int, Niku.Models.Data.Response.TutorialInitResponse>();
			// Clear only keeps the local in use. The method exists to name the closed generic
			// type.
			itsEntityIdSortedDictionary.Clear();
			var itsUuidSortedDictionary = new System.Collections.Generic.SortedDictionary<string, Niku.Models.Data.Response.TutorialInitResponse>();
			itsUuidSortedDictionary.Clear();
		}
	}
}
