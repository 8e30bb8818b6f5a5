/*
 * Abstract JSON model for a train response. It carries the player data, a status code, a target
 * hero id, the resulting hero data and a list of spent hero ids. status is XOR-masked with the int
 * value and targetPlayerHeroId with the long value; both are unmasked by their getters. The other
 * properties are stored as given. Null and isNull give a reference-based null-object check, and
 * aotCompilerHint only names SortedDictionary types over TrainResponse.
 */
using System.Collections.Generic;
using System;
using Valtetec.Models.Data.Response;

namespace Niku.Models.Data.Response
{
	[Serializable]
	public abstract class TrainResponseGenerated : AbstractEntity, TrainResponseEntity
	{
		///<summary>無効値: 7327445 再抽選値</summary>
		private const int IntShieldValue = 7327445;
		///<summary>無効値: 52964169515137147 再抽選値</summary>
		private const long LongShieldValue = 52964169515137147;

		public TrainResponseGenerated()
		{
		}

		[Newtonsoft.Json.JsonProperty("player")]
		public virtual PlayerNormalData player
		{
			get { return _player; }
			set { _player = value; }
		}
		/// <summary>
		/// Stays null until it is set or deserialized.
		/// </summary>
		protected PlayerNormalData _player;

		[Newtonsoft.Json.JsonProperty("status")]
		public virtual int status
		{
			// Worked example: setting status 2 stores 2 ^ IntShieldValue, and this getter XORs
			// with the same value to return 2. A stored 0 or a stored IntShieldValue is returned
			// unchanged.
			get { return _status == 0 || _status == IntShieldValue ? _status : _status ^ IntShieldValue; }
			// 0 and IntShieldValue skip the XOR. Any other value cannot be turned into either of
			// them, so the getter can always tell the two cases apart.
			set { _status = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue; }
		}
		/// <summary>
		/// Holds the masked status, so it should be read through the status property.
		/// </summary>
		protected int _status;

		[Newtonsoft.Json.JsonProperty("target_player_hero_id")]
		public virtual long targetPlayerHeroId
		{
			// This is the long form of the same rule, using LongShieldValue. Setting 1000 stores
			// 1000 ^ LongShieldValue, and reading it returns 1000.
			get { return _targetPlayerHeroId == 0 || _targetPlayerHeroId == LongShieldValue ? _targetPlayerHeroId : _targetPlayerHeroId ^ LongShieldValue; }
			// 0 and LongShieldValue are stored as they are, and every other long is XORed with
			// LongShieldValue.
			set { _targetPlayerHeroId = value == 0 || value == LongShieldValue ? value : value ^ LongShieldValue; }
		}
		/// <summary>
		/// Holds the masked hero id, so comparing it directly with real ids gives wrong matches.
		/// </summary>
		protected long _targetPlayerHeroId;

		[Newtonsoft.Json.JsonProperty("hero")]
		public virtual PlayerHeroData hero
		{
			get { return _hero; }
			set { _hero = value; }
		}
		protected PlayerHeroData _hero;

		[Newtonsoft.Json.JsonProperty("spent_heros")]
		public virtual List<long> spentHeros
		{
			get { return _spentHeros; }
			set { _spentHeros = value; }
		}
		/// <summary>
		/// The ids in this list are stored plain, because only scalar int and long properties are
		/// masked.
		/// </summary>
		protected List<long> _spentHeros;

		/// <summary>
		/// Returns the object that GetNullObject gives for TrainResponse.
		/// </summary>
		public static TrainResponse Null
		{
			get { return (Niku.Models.Data.Response.TrainResponse.GetNullObject<Niku.Models.Data.Response.TrainResponse>()); }
		}

		/// <summary>
		/// Compares by reference to Null.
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
			var itsEntityIdSortedDictionary = new System.Collections.Generic.SortedDictionary<int, Niku.Models.Data.Response.TrainResponse>();
			// Clear only keeps the local in use. The method exists to name the closed generic
			// type.
			itsEntityIdSortedDictionary.Clear();
			var itsUuidSortedDictionary = new System.Collections.Generic.SortedDictionary<string, Niku.Models.Data.Response.TrainResponse>();
			itsUuidSortedDictionary.Clear();
		}
	}
}
