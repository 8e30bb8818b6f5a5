/*
 * Describes one stage as 23 masked ints plus a plain name string, filled from snake_case JSON keys
 * or from a binary stream. Every int property runs the same XOR step with IntShieldValue in its
 * getter and setter, so code outside the class only ever sees plain values. WriteToStream and
 * ReadFromStream must list the 24 backing fields in the same order, because the stream carries no
 * field names and one slip shifts every later value. Null and isNull give callers a shared
 * placeholder instance to compare against instead of a null reference.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Valtetec.Models.Data;
using Niku.Models.Data;

namespace Valtetec.Models.Data
{
	[Serializable]
	public abstract class StageDataGenerated : AbstractEntity, IBinaryStream, IdentifiableEntity, StageDataEntity
	{
		private const int IntShieldValue = 7327445;
		private const long LongShieldValue = 52964169515137147L;
		
		/// <summary>
		/// These fields hold masked values, so reading one directly gives v ^ IntShieldValue rather
		/// than v, except when v is 0 or the constant. Code that reads the fields must go through
		/// the properties.
		/// </summary>
		protected int _id;
		protected string _name;
		protected int _questId;
		protected int _stageNo;
		protected int _roundNum;
		protected int _attribute;
		protected int _stamina;
		protected int _exp;
		protected int _playerExp;
		protected int _money;
		protected int _backgroundId;
		protected int _unlockStageId;
		protected int _stageRewardType;
		protected int _clearTurn;
		protected int _clearTurnRewardType;
		protected int _itemDorpRate;
		protected int _hpRatioItemRate;
		protected int _riskyHpItemDorpRate;
		protected int _healItemDropWeight;
		protected int _attackItemDropWeight;
		protected int _speedItemDropWeight;
		protected int _countItemDropWeight;
		protected int _noContinueRewardType;
		protected int _comicId;
		
		public StageDataGenerated ()
		{
		}
		
		[JsonPropertyAttribute("id")]
		public virtual int id {
			// A JSON value such as "id": 12 passes through this setter when Json.NET assigns the
			// property, so the field is masked from the moment it is loaded. Any int, negative
			// ones included, comes back unchanged, because XOR with the same constant undoes
			// itself.
			get { return (_id == 0 || _id == IntShieldValue) ? _id : (int)(_id ^ IntShieldValue); }
			set { _id = (value == 0 || value == IntShieldValue) ? value : (int)(value ^ IntShieldValue); }
		}

		[JsonPropertyAttribute("name")]
		public virtual string name {
			// Strings are not masked; name is stored and returned exactly as given, null included.
			get { return _name; }
			set { _name = value; }
		}

		[JsonPropertyAttribute("quest_id")]
		public virtual int questId {
			get { return (_questId == 0 || _questId == IntShieldValue) ? _questId : (int)(_questId ^ IntShieldValue); }
			set { _questId = (value == 0 || value == IntShieldValue) ? value : (int)(value ^ IntShieldValue); }
		}

		[JsonPropertyAttribute("stage_no")]
		public virtual int stageNo {
			// Same masking as id. Only the values 0 and IntShieldValue are kept in the field in
			// their plain form.
			get { return (_stageNo == 0 || _stageNo == IntShieldValue) ? _stageNo : (int)(_stageNo ^ IntShieldValue); }
			set { _stageNo = (value == 0 || value == IntShieldValue) ? value : (int)(value ^ IntShieldValue); }
		}

		[JsonPropertyAttribute("round_num")]
		public virtual int roundNum {
			get { return (_roundNum == 0 || _roundNum == IntShieldValue) ? _roundNum : (int)(_roundNum ^ IntShieldValue); }
			set { _roundNum = (value == 0 || value == IntShieldValue) ? value : (int)(value ^ IntShieldValue); }
		}

		[JsonPropertyAttribute("attribute")]
		public virtual int attribute {
			get { return (_attribute == 0 || _attribute == IntShieldValue) ? _attribute : (int)(_attribute ^ IntShieldValue); }
			set { _attribute = (value == 0 || value == IntShieldValue) ? value : (int)(value ^ IntShieldValue); }
		}

		[JsonPropertyAttribute("stamina")]
		public virtual int stamina {
			get { return (_stamina == 0 || _stamina == IntShieldValue) ? _stamina : (int)(_stamina ^ IntShieldValue); }
			set { _stamina = (value == 0 || value == IntShieldValue) ? value : (int)(value ^ IntShieldValue); }
		}

		[JsonPropertyAttribute("exp")]
		public virtual int exp {
			get { return (_exp == 0 || _exp == IntShieldValue) ? _exp : (int)(_exp ^ IntShieldValue); }
			set { _exp = (value == 0 || value == IntShieldValue) ? value : (int)(value ^ IntShieldValue); }
		}

		[JsonPropertyAttribute("player_exp")]
		public virtual int playerExp {
			get { return (_playerExp == 0 || _playerExp == IntShieldValue) ? _playerExp : (int)(_playerExp ^ IntShieldValue); }
			set { _playerExp = (value == 0 || value == IntShieldValue) ? value : (int)(value ^ IntShieldValue); }
		}

		[JsonPropertyAttribute("money")]
		public virtual int money {
			get { return (_money == 0 || _money == IntShieldValue) ? _money : (int)(_money ^ IntShieldValue); }
			set { _money = (value == 0 || value == IntShieldValue) ? value : (int)(value ^ IntShieldValue); }
		}

		[JsonPropertyAttribute("background_id")]
		public virtual int backgroundId {
			get { return (_backgroundId == 0 || _backgroundId == IntShieldValue) ? _backgroundId : (int)(_backgroundId ^ IntShieldValue); }
			set { _backgroundId = (value == 0 || value == IntShieldValue) ? value : (int)(value ^ IntShieldValue); }
		}

		[JsonPropertyAttribute("unlock_stage_id")]
		public virtual int unlockStageId {
			get { return (_unlockStageId == 0 || _unlockStageId == IntShieldValue) ? _unlockStageId : (int)(_unlockStageId ^ IntShieldValue); }
			set { _unlockStageId = (value == 0 || value == IntShieldValue) ? value : (int)(value ^ IntShieldValue); }
		}

		[JsonPropertyAttribute("stage_reward_type")]
		public virtual int stageRewardType {
			get { return (_stageRewardType == 0 || _stageRewardType == IntShieldValue) ? _stageRewardType : (int)(_stageRewardType ^ IntShieldValue); }
			set { _stageRewardType = (value == 0 || value == IntShieldValue) ? value : (int)(value ^ IntShieldValue); }
		}

		[JsonPropertyAttribute("clear_turn")]
		public virtual int clearTurn {
			get { return (_clearTurn == 0 || _clearTurn == IntShieldValue) ? _clearTurn : (int)(_clearTurn ^ IntShieldValue); }
			set { _clearTurn = (value == 0 || value == IntShieldValue) ? value : (int)(value ^ IntShieldValue); }
		}

		[JsonPropertyAttribute("clear_turn_reward_type")]
		public virtual int clearTurnRewardType {
			get { return (_clearTurnRewardType == 0 || _clearTurnRewardType == IntShieldValue) ? _clearTurnRewardType : (int)(_clearTurnRewardType ^ IntShieldValue); }
			set { _clearTurnRewardType = (value == 0 || value == IntShieldValue) ? value : (int)(value ^ IntShieldValue); }
		}

		[JsonPropertyAttribute("item_dorp_rate")]
		public virtual int itemDorpRate {
			// The JSON key is spelled "item_dorp_rate", as the attribute gives it. Changing that
			// string would leave this property at 0 for data that uses the existing key. The same
			// holds for "risky_hp_item_dorp_rate".
			get { return (_itemDorpRate == 0 || _itemDorpRate == IntShieldValue) ? _itemDorpRate : (int)(_itemDorpRate ^ IntShieldValue); }
			set { _itemDorpRate = (value == 0 || value == IntShieldValue) ? value : (int)(value ^ IntShieldValue); }
		}

		[JsonPropertyAttribute("hp_ratio_item_rate")]
		public virtual int hpRatioItemRate {
			get { return (_hpRatioItemRate == 0 || _hpRatioItemRate == IntShieldValue) ? _hpRatioItemRate : (int)(_hpRatioItemRate ^ IntShieldValue); }
			set { _hpRatioItemRate = (value == 0 || value == IntShieldValue) ? value : (int)(value ^ IntShieldValue); }
		}

		[JsonPropertyAttribute("risky_hp_item_dorp_rate")]
		public virtual int riskyHpItemDorpRate {
			get { return (_riskyHpItemDorpRate == 0 || _riskyHpItemDorpRate == IntShieldValue) ? _riskyHpItemDorpRate : (int)(_riskyHpItemDorpRate ^ IntShieldValue); }
			set { _riskyHpItemDorpRate = (value == 0 || value == IntShieldValue) ? value : (int)(value ^ IntShieldValue); }
		}

		[JsonPropertyAttribute("heal_item_drop_weight")]
		public virtual int healItemDropWeight {
			get { return (_healItemDropWeight == 0 || _healItemDropWeight == IntShieldValue) ? _healItemDropWeight : (int)(_healItemDropWeight ^ IntShieldValue); }
			set { _healItemDropWeight = (value == 0 || value == IntShieldValue) ? value : (int)(value ^ IntShieldValue); }
		}

		[JsonPropertyAttribute("attack_item_drop_weight")]
		public virtual int attackItemDropWeight {
			get { return (_attackItemDropWeight == 0 || _attackItemDropWeight == IntShieldValue) ? _attackItemDropWeight : (int)(_attackItemDropWeight ^ IntShieldValue); }
			set { _attackItemDropWeight = (value == 0 || value == IntShieldValue) ? value : (int)(value ^ IntShieldValue); }
		}

		[JsonPropertyAttribute("speed_item_drop_weight")]
		public virtual int speedItemDropWeight {
			get { return (_speedItemDropWeight == 0 || _speedItemDropWeight == IntShieldValue) ? _speedItemDropWeight : (int)(_speedItemDropWeight ^ IntShieldValue); }
			set { _speedItemDropWeight = (value == 0 || value == IntShieldValue) ? value : (int)(value ^ IntShieldValue); }
		}

		[JsonPropertyAttribute("count_item_drop_weight")]
		public virtual int countItemDropWeight {
			get { return (_countItemDropWeight == 0 || _countItemDropWeight == IntShieldValue) ? _countItemDropWeight : (int)(_countItemDropWeight ^ IntShieldValue); }
			set { _countItemDropWeight = (value == 0 || value == IntShieldValue) ? value : (int)(value ^ IntShieldValue); }
		}

		[JsonPropertyAttribute("no_continue_reward_type")]
		public virtual int noContinueRewardType {
			get { return (_noContinueRewardType == 0 || _noContinueRewardType == IntShieldValue) ? _noContinueRewardType : (int)(_noContinueRewardType ^ IntShieldValue); }
			set { _noContinueRewardType = (value == 0 || value == IntShieldValue) ? value : (int)(value ^ IntShieldValue); }
		}

		[JsonPropertyAttribute("comic_id")]
		public virtual int comicId {
			get { return (_comicId == 0 || _comicId == IntShieldValue) ? _comicId : (int)(_comicId ^ IntShieldValue); }
			set { _comicId = (value == 0 || value == IntShieldValue) ? value : (int)(value ^ IntShieldValue); }
		}

		/// <summary>
		/// Gets the placeholder StageData from AbstractEntity.GetNullObject; code can return this
		/// in place of null when no stage matches.
		/// </summary>
		public static StageData Null {
			get { return AbstractEntity.GetNullObject<StageData>(); }
		}

		public bool isNull {
			get {
				// Compares this instance against the object that Null returns, using ==.
				return this == Null;
			}
		}

		/// <summary>
		/// Builds SortedDictionary types keyed by int and by string with StageData as the value.
		/// This makes those generic instantiations appear in code, which ahead-of-time compilation
		/// needs.
		/// </summary>
		void aotCompilerHint ()
		{
			SortedDictionary<int, StageData> sortedDictionaryOfintStageData = new SortedDictionary<int, StageData> ();
			sortedDictionaryOfintStageData.Clear ();
			SortedDictionary<string, StageData> sortedDictionaryOfstringStageData = new SortedDictionary<string, StageData> ();
			sortedDictionaryOfstringStageData.Clear ();
		}
		
		/// <summary>
		/// Writes 23 four-byte little-endian ints and one length-prefixed UTF-8 string. With an
		/// empty name the record takes 92 + 1 = 93 bytes; with "abc" it takes 92 + 1 + 3 = 96.
		/// </summary>
		public void WriteToStream (BinaryWriter bw)
		{
									bw.Write (_id);
			// BinaryWriter.Write(string) throws on null, so a null name is written as empty, and
			// ReadFromStream later returns "" for it.
			bw.Write (string.IsNullOrEmpty (_name) ? string.Empty : _name);
			bw.Write (_questId);
			bw.Write (_stageNo);
			bw.Write (_roundNum);
			bw.Write (_attribute);
			bw.Write (_stamina);
			bw.Write (_exp);
			bw.Write (_playerExp);
			bw.Write (_money);
			bw.Write (_backgroundId);
			bw.Write (_unlockStageId);
			bw.Write (_stageRewardType);
			bw.Write (_clearTurn);
			bw.Write (_clearTurnRewardType);
			bw.Write (_itemDorpRate);
			bw.Write (_hpRatioItemRate);
			bw.Write (_riskyHpItemDorpRate);
			bw.Write (_healItemDropWeight);
			bw.Write (_attackItemDropWeight);
			bw.Write (_speedItemDropWeight);
			bw.Write (_countItemDropWeight);
			bw.Write (_noContinueRewardType);
			bw.Write (_comicId);
		}
		
		/// <summary>
		/// Assigns the fields directly, not through the setters, because the stream already holds
		/// masked values; going through the setters would XOR them a second time. The reads must
		/// match WriteToStream one for one, and a short stream throws EndOfStreamException partway
		/// through, leaving some fields changed.
		/// </summary>
		public void ReadFromStream (BinaryReader br)
		{
						_id = br.ReadInt32 ();
			_name = br.ReadString ();
			_questId = br.ReadInt32 ();
			_stageNo = br.ReadInt32 ();
			_roundNum = br.ReadInt32 ();
			_attribute = br.ReadInt32 ();
			_stamina = br.ReadInt32 ();
			_exp = br.ReadInt32 ();
			_playerExp = br.ReadInt32 ();
			_money = br.ReadInt32 ();
			_backgroundId = br.ReadInt32 ();
			_unlockStageId = br.ReadInt32 ();
			_stageRewardType = br.ReadInt32 ();
			_clearTurn = br.ReadInt32 ();
			_clearTurnRewardType = br.ReadInt32 ();
			_itemDorpRate = br.ReadInt32 ();
			_hpRatioItemRate = br.ReadInt32 ();
			_riskyHpItemDorpRate = br.ReadInt32 ();
			_healItemDropWeight = br.ReadInt32 ();
			_attackItemDropWeight = br.ReadInt32 ();
			_speedItemDropWeight = br.ReadInt32 ();
			_countItemDropWeight = br.ReadInt32 ();
			_noContinueRewardType = br.ReadInt32 ();
			// _comicId is the last of the 24 entries; a field added here must also be added at the
			// same position in WriteToStream.
			_comicId = br.ReadInt32 ();
		}
		
	}
}
