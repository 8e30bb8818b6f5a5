/*
 * Holds a round number, a hero id and two reward objects, filled only from JSON, with no binary
 * stream methods. The round number is XORed with the int constant and the hero id with the long
 * constant inside their fields. Each property getter undoes its XOR. The reward references are
 * kept as assigned.
 */
namespace Niku.Models.Data {
	using System;
	using System.Collections.Generic;
	using Newtonsoft.Json;
	using Newtonsoft.Json.Serialization;

	[Serializable]
	public abstract class DropKizunaDataGenerated : AbstractEntity, DropKizunaDataEntity {

		#region fields

		private const int IntShieldValue = 7327445;
		private const long LongShieldValue = 52964169515137147;

		protected int _roundNo;

		protected long _playerHeroId;

		protected RewardData _reward;

		protected RewardData _reward2;
		#endregion

		#region constructor

		public DropKizunaDataGenerated() {}
		#endregion

		#region properties
		[JsonProperty("round_no")]
		public virtual int roundNo {
			get { return _roundNo == 0 || _roundNo == IntShieldValue ? _roundNo : _roundNo ^ IntShieldValue; }
			// 0 and the constant stay as they are; any other round number is stored XORed, for
			// example 1 as 7327444.
			set { _roundNo = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue; }
		}

		[JsonProperty("player_hero_id")]
		public virtual long playerHeroId {
			get { return _playerHeroId == 0 || _playerHeroId == LongShieldValue ? _playerHeroId : _playerHeroId ^ LongShieldValue; }
			// Uses the 64-bit constant with the same rule. 0 and the constant are kept unchanged,
			// and other ids are XORed on set and again on get.
			set { _playerHeroId = value == 0 || value == LongShieldValue ? value : value ^ LongShieldValue; }
		}

		[JsonProperty("reward")]
		public virtual RewardData reward {
			get { return _reward; }
			set { _reward = value; }
		}

		[JsonProperty("reward2")]
		public virtual RewardData reward2 {
			get { return _reward2; }
			set { _reward2 = value; }
		}
		#endregion

		#region static methods
		#endregion

		#region static properties
		public static new DropKizunaData Null{ get { return GetNullObject<DropKizunaData>(); } }
		public bool isNull { get { return this == Null; } }
		#endregion

		#region AOT compiler

		private void aotCompilerHint()
		{
			// AOT(Ahead-Of-Time)コンパイル対策
			// iOS 64bit(IL2CPPによるネイティブコンパイル)環境で
			// 	New<Type>() 時に以下のエラーで落ちる。
			// 	"ExecutionEngineException: Attempting to JIT compile method"
			//
			// 事前に IL2CPPコンパイラ に型情報を食わせる
			SortedDictionary<int, DropKizunaData> hoge0 = new SortedDictionary<int, DropKizunaData>();
			hoge0.Clear();
			SortedDictionary<string, DropKizunaData> hoge1 = new SortedDictionary<string, DropKizunaData>();
			hoge1.Clear();
		}
		#endregion
	}
}
