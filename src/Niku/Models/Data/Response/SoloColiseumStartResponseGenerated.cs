/*
 * Abstract JSON model for a solo coliseum start response. It carries the player data, a coliseum
 * hash and five medal counts for the various outcomes. The five counts keep an XOR-masked value in
 * their backing fields and are unmasked by their getters. The hash string is stored exactly as
 * received. Null and isNull give a reference-based null-object check, and aotCompilerHint only
 * names SortedDictionary types over the concrete response type.
 */
using System.Collections.Generic;
using System;
using Valtetec.Models.Data.Response;

namespace Niku.Models.Data.Response
{
	[Serializable]
	public abstract class SoloColiseumStartResponseGenerated : AbstractEntity, SoloColiseumStartResponseEntity
	{
		///<summary>無効値: 7327445 再抽選値</summary>
		private const int IntShieldValue = 7327445;
		///<summary>無効値: 52964169515137147 再抽選値</summary>
		private const long LongShieldValue = 52964169515137147;

		public SoloColiseumStartResponseGenerated()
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

		[Newtonsoft.Json.JsonProperty("coliseum_hash")]
		public virtual string coliseumHash
		{
			get { return _coliseumHash; }
			set { _coliseumHash = value; }
		}
		/// <summary>
		/// Stored unmasked, because only the int properties in this class go through
		/// IntShieldValue.
		/// </summary>
		protected string _coliseumHash;

		[Newtonsoft.Json.JsonProperty("win_reward_medal_count")]
		public virtual int winRewardMedalCount
		{
			// Worked example: setting 3 stores 3 ^ IntShieldValue, and this getter XORs with the
			// same value to return 3. A stored 0 or a stored IntShieldValue is returned unchanged.
			get { return _winRewardMedalCount == 0 || _winRewardMedalCount == IntShieldValue ? _winRewardMedalCount : _winRewardMedalCount ^ IntShieldValue; }
			// 0 and IntShieldValue are kept as they are because XOR maps them onto each other. The
			// getter could not tell a masked 0 apart from a stored IntShieldValue, so skipping the
			// mask for both keeps every value able to round-trip.
			set { _winRewardMedalCount = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue; }
		}
		/// <summary>
		/// Holds the masked form, so subclasses must read it through winRewardMedalCount rather
		/// than directly.
		/// </summary>
		protected int _winRewardMedalCount;

		[Newtonsoft.Json.JsonProperty("lose_reward_medal_count")]
		public virtual int loseRewardMedalCount
		{
			// Uses the same mask rule as winRewardMedalCount.
			get { return _loseRewardMedalCount == 0 || _loseRewardMedalCount == IntShieldValue ? _loseRewardMedalCount : _loseRewardMedalCount ^ IntShieldValue; }
			set { _loseRewardMedalCount = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue; }
		}
		/// <summary>
		/// Holds the masked form of loseRewardMedalCount.
		/// </summary>
		protected int _loseRewardMedalCount;

		[Newtonsoft.Json.JsonProperty("draw_reward_medal_count")]
		public virtual int drawRewardMedalCount
		{
			// Uses the same mask rule. A draw count of 0 is stored as a plain 0.
			get { return _drawRewardMedalCount == 0 || _drawRewardMedalCount == IntShieldValue ? _drawRewardMedalCount : _drawRewardMedalCount ^ IntShieldValue; }
			set { _drawRewardMedalCount = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue; }
		}
		/// <summary>
		/// Holds the masked form of drawRewardMedalCount.
		/// </summary>
		protected int _drawRewardMedalCount;

		[Newtonsoft.Json.JsonProperty("special_finish_reward_medal_count")]
		public virtual int specialFinishRewardMedalCount
		{
			// Uses the same mask rule as the other medal counts.
			get { return _specialFinishRewardMedalCount == 0 || _specialFinishRewardMedalCount == IntShieldValue ? _specialFinishRewardMedalCount : _specialFinishRewardMedalCount ^ IntShieldValue; }
			set { _specialFinishRewardMedalCount = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue; }
		}
		/// <summary>
		/// Holds the masked form of specialFinishRewardMedalCount.
		/// </summary>
		protected int _specialFinishRewardMedalCount;

		[Newtonsoft.Json.JsonProperty("tag_special_finish_reward_medal_count")]
		public virtual int tagSpecialFinishRewardMedalCount
		{
			// Uses the same mask rule and is independent of specialFinishRewardMedalCount.
			get { return _tagSpecialFinishRewardMedalCount == 0 || _tagSpecialFinishRewardMedalCount == IntShieldValue ? _tagSpecialFinishRewardMedalCount : _tagSpecialFinishRewardMedalCount ^ IntShieldValue; }
			set { _tagSpecialFinishRewardMedalCount = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue; }
		}
		/// <summary>
		/// Holds the masked form of tagSpecialFinishRewardMedalCount.
		/// </summary>
		protected int _tagSpecialFinishRewardMedalCount;

		/// <summary>
		/// Returns the object that GetNullObject gives for SoloColiseumStartResponse.
		/// </summary>
		public static SoloColiseumStartResponse Null
		{
			get { return (Niku.Models.Data.Response.SoloColiseumStartResponse.GetNullObject<Niku.Models.Data.Response.SoloColiseumStartResponse>()); }
		}

		/// <summary>
		/// Compares by reference, so only the instance that Null returns reads true.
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
			var itsEntityIdSortedDictionary = new System.Collections.Generic.SortedDictionary<int, Niku.Models.Data.Response.SoloColiseumStartResponse>();
			// Clear only keeps the local in use. The method exists to name the closed generic
			// type.
			itsEntityIdSortedDictionary.Clear();
			var itsUuidSortedDictionary = new System.Collections.Generic.SortedDictionary<string, Niku.Models.Data.Response.SoloColiseumStartResponse>();
			itsUuidSortedDictionary.Clear();
		}
	}
}
