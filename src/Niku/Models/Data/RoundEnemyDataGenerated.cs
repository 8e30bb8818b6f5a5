using Valtetec.Models.Data;
/*
 * DO NOT EDIT
 * This class auto generated from entity
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Niku.Models.Data
{
	[Serializable]
	public abstract class RoundEnemyDataGenerated : AbstractEntity, IdentifiableEntity, RoundEnemyDataEntity
	{
		private const int IntShieldValue = 7327445;
		private const long LongShieldValue = 52964169515137147L;

		protected int _id;
		protected int _sdCharacterId;
		protected int _characterInfoId;
		protected int _heroId;
		protected int _attack;
		protected int _defence;
		protected int _speed;
		protected int _knockbackWeight;
		protected int _hp;
		protected int _size;
		protected int _enemyAiNumber;
		protected int _enemyAttackPatternType;
		protected int _specialId;
		protected int _tagSpecialId;
		protected string _startSerif;
		protected string _defeatSerif;
		protected int _lifeBarNum;
		protected int _overBodyDuration;
		protected int _overBodyType;
		protected int _overBodyEnemyId;
		protected string _overBodySerif;
		protected bool _isInOverBody;
		protected bool _summonsFlag;
		protected int _enemyTrapId;
		protected int _isBoss;
		protected int _x;
		protected int _y;
		protected RewardData _reward;
		protected int _comboId;
		protected int _cutinHeroId;
		protected int _enemyItemId;
		protected int _comboRank;
		protected int _attribute;
		protected int _trapType;
		protected int _trapTurn;
		protected int _newEnemyMappingId;
		protected int _newOverBodyId;
		protected int _specialAttack;
		protected int _tagSpecialAttack;
		protected int _comboAttack;

		[JsonProperty("id")]
		public virtual int id {
			get {
				return _id == 0 || _id == IntShieldValue ? _id : _id ^ IntShieldValue;
			}
			set {
				_id = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;
			}
		}

		[JsonProperty("sd_character_id")]
		public virtual int sdCharacterId {
			get {
				return _sdCharacterId == 0 || _sdCharacterId == IntShieldValue ? _sdCharacterId : _sdCharacterId ^ IntShieldValue;
			}
			set {
				_sdCharacterId = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;
			}
		}

		[JsonProperty("character_info_id")]
		public virtual int characterInfoId {
			get {
				return _characterInfoId == 0 || _characterInfoId == IntShieldValue ? _characterInfoId : _characterInfoId ^ IntShieldValue;
			}
			set {
				_characterInfoId = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;
			}
		}

		[JsonProperty("hero_id")]
		public virtual int heroId {
			get {
				return _heroId == 0 || _heroId == IntShieldValue ? _heroId : _heroId ^ IntShieldValue;
			}
			set {
				_heroId = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;
			}
		}

		[JsonProperty("attack")]
		public virtual int attack {
			get {
				return _attack == 0 || _attack == IntShieldValue ? _attack : _attack ^ IntShieldValue;
			}
			set {
				_attack = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;
			}
		}

		[JsonProperty("defence")]
		public virtual int defence {
			get {
				return _defence == 0 || _defence == IntShieldValue ? _defence : _defence ^ IntShieldValue;
			}
			set {
				_defence = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;
			}
		}

		[JsonProperty("speed")]
		public virtual int speed {
			get {
				return _speed == 0 || _speed == IntShieldValue ? _speed : _speed ^ IntShieldValue;
			}
			set {
				_speed = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;
			}
		}

		[JsonProperty("knockback_weight")]
		public virtual int knockbackWeight {
			get {
				return _knockbackWeight == 0 || _knockbackWeight == IntShieldValue ? _knockbackWeight : _knockbackWeight ^ IntShieldValue;
			}
			set {
				_knockbackWeight = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;
			}
		}

		[JsonProperty("hp")]
		public virtual int hp {
			get {
				return _hp == 0 || _hp == IntShieldValue ? _hp : _hp ^ IntShieldValue;
			}
			set {
				_hp = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;
			}
		}

		[JsonProperty("size")]
		public virtual int size {
			get {
				return _size == 0 || _size == IntShieldValue ? _size : _size ^ IntShieldValue;
			}
			set {
				_size = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;
			}
		}

		[JsonProperty("enemy_ai_number")]
		public virtual int enemyAiNumber {
			get {
				return _enemyAiNumber == 0 || _enemyAiNumber == IntShieldValue ? _enemyAiNumber : _enemyAiNumber ^ IntShieldValue;
			}
			set {
				_enemyAiNumber = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;
			}
		}

		[JsonProperty("enemy_attack_pattern_type")]
		public virtual int enemyAttackPatternType {
			get {
				return _enemyAttackPatternType == 0 || _enemyAttackPatternType == IntShieldValue ? _enemyAttackPatternType : _enemyAttackPatternType ^ IntShieldValue;
			}
			set {
				_enemyAttackPatternType = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;
			}
		}

		[JsonProperty("special_id")]
		public virtual int specialId {
			get {
				return _specialId == 0 || _specialId == IntShieldValue ? _specialId : _specialId ^ IntShieldValue;
			}
			set {
				_specialId = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;
			}
		}

		[JsonProperty("tag_special_id")]
		public virtual int tagSpecialId {
			get {
				return _tagSpecialId == 0 || _tagSpecialId == IntShieldValue ? _tagSpecialId : _tagSpecialId ^ IntShieldValue;
			}
			set {
				_tagSpecialId = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;
			}
		}

		[JsonProperty("start_serif")]
		public virtual string startSerif {
			get {
				return _startSerif;
			}
			set {
				_startSerif = value;
			}
		}

		[JsonProperty("defeat_serif")]
		public virtual string defeatSerif {
			get {
				return _defeatSerif;
			}
			set {
				_defeatSerif = value;
			}
		}

		[JsonProperty("life_bar_num")]
		public virtual int lifeBarNum {
			get {
				return _lifeBarNum == 0 || _lifeBarNum == IntShieldValue ? _lifeBarNum : _lifeBarNum ^ IntShieldValue;
			}
			set {
				_lifeBarNum = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;
			}
		}

		[JsonProperty("over_body_duration")]
		public virtual int overBodyDuration {
			get {
				return _overBodyDuration == 0 || _overBodyDuration == IntShieldValue ? _overBodyDuration : _overBodyDuration ^ IntShieldValue;
			}
			set {
				_overBodyDuration = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;
			}
		}

		[JsonProperty("over_body_type")]
		public virtual int overBodyType {
			get {
				return _overBodyType == 0 || _overBodyType == IntShieldValue ? _overBodyType : _overBodyType ^ IntShieldValue;
			}
			set {
				_overBodyType = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;
			}
		}

		[JsonProperty("over_body_enemy_id")]
		public virtual int overBodyEnemyId {
			get {
				return _overBodyEnemyId == 0 || _overBodyEnemyId == IntShieldValue ? _overBodyEnemyId : _overBodyEnemyId ^ IntShieldValue;
			}
			set {
				_overBodyEnemyId = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;
			}
		}

		[JsonProperty("over_body_serif")]
		public virtual string overBodySerif {
			get {
				return _overBodySerif;
			}
			set {
				_overBodySerif = value;
			}
		}

		[JsonConverter(typeof(Niku.Models.Data.Response.BoolConverter))]
		[JsonProperty("is_in_over_body")]
		public virtual bool isInOverBody {
			get {
				return _isInOverBody;
			}
			set {
				_isInOverBody = value;
			}
		}

		[JsonProperty("summons_flag")]
		[JsonConverter(typeof(Niku.Models.Data.Response.BoolConverter))]
		public virtual bool summonsFlag {
			get {
				return _summonsFlag;
			}
			set {
				_summonsFlag = value;
			}
		}

		[JsonProperty("enemy_trap_id")]
		public virtual int enemyTrapId {
			get {
				return _enemyTrapId == 0 || _enemyTrapId == IntShieldValue ? _enemyTrapId : _enemyTrapId ^ IntShieldValue;
			}
			set {
				_enemyTrapId = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;
			}
		}

		[JsonProperty("is_boss")]
		public virtual int isBoss {
			get {
				return _isBoss == 0 || _isBoss == IntShieldValue ? _isBoss : _isBoss ^ IntShieldValue;
			}
			set {
				_isBoss = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;
			}
		}

		[JsonProperty("x")]
		public virtual int x {
			get {
				return _x == 0 || _x == IntShieldValue ? _x : _x ^ IntShieldValue;
			}
			set {
				_x = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;
			}
		}

		[JsonProperty("y")]
		public virtual int y {
			get {
				return _y == 0 || _y == IntShieldValue ? _y : _y ^ IntShieldValue;
			}
			set {
				_y = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;
			}
		}

		[JsonProperty("reward")]
		public virtual RewardData reward {
			get {
				return _reward;
			}
			set {
				_reward = value;
			}
		}

		[JsonProperty("combo_id")]
		public virtual int comboId {
			get {
				return _comboId == 0 || _comboId == IntShieldValue ? _comboId : _comboId ^ IntShieldValue;
			}
			set {
				_comboId = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;
			}
		}

		[JsonProperty("cutin_hero_id")]
		public virtual int cutinHeroId {
			get {
				return _cutinHeroId == 0 || _cutinHeroId == IntShieldValue ? _cutinHeroId : _cutinHeroId ^ IntShieldValue;
			}
			set {
				_cutinHeroId = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;
			}
		}

		[JsonProperty("enemy_item_id")]
		public virtual int enemyItemId {
			get {
				return _enemyItemId == 0 || _enemyItemId == IntShieldValue ? _enemyItemId : _enemyItemId ^ IntShieldValue;
			}
			set {
				_enemyItemId = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;
			}
		}

		[JsonProperty("combo_rank")]
		public virtual int comboRank {
			get {
				return _comboRank == 0 || _comboRank == IntShieldValue ? _comboRank : _comboRank ^ IntShieldValue;
			}
			set {
				_comboRank = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;
			}
		}

		[JsonProperty("attribute")]
		public virtual int attribute {
			get {
				return _attribute == 0 || _attribute == IntShieldValue ? _attribute : _attribute ^ IntShieldValue;
			}
			set {
				_attribute = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;
			}
		}

		[JsonProperty("trap_type")]
		public virtual int trapType {
			get {
				return _trapType == 0 || _trapType == IntShieldValue ? _trapType : _trapType ^ IntShieldValue;
			}
			set {
				_trapType = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;
			}
		}

		[JsonProperty("trap_turn")]
		public virtual int trapTurn {
			get {
				return _trapTurn == 0 || _trapTurn == IntShieldValue ? _trapTurn : _trapTurn ^ IntShieldValue;
			}
			set {
				_trapTurn = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;
			}
		}

		[JsonProperty("new_enemy_mapping_id")]
		public virtual int newEnemyMappingId {
			get {
				return _newEnemyMappingId == 0 || _newEnemyMappingId == IntShieldValue ? _newEnemyMappingId : _newEnemyMappingId ^ IntShieldValue;
			}
			set {
				_newEnemyMappingId = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;
			}
		}

		[JsonProperty("new_over_body_id")]
		public virtual int newOverBodyId {
			get {
				return _newOverBodyId == 0 || _newOverBodyId == IntShieldValue ? _newOverBodyId : _newOverBodyId ^ IntShieldValue;
			}
			set {
				_newOverBodyId = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;
			}
		}

		[JsonProperty("special_attack")]
		public virtual int specialAttack {
			get {
				return _specialAttack == 0 || _specialAttack == IntShieldValue ? _specialAttack : _specialAttack ^ IntShieldValue;
			}
			set {
				_specialAttack = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;
			}
		}

		[JsonProperty("tag_special_attack")]
		public virtual int tagSpecialAttack {
			get {
				return _tagSpecialAttack == 0 || _tagSpecialAttack == IntShieldValue ? _tagSpecialAttack : _tagSpecialAttack ^ IntShieldValue;
			}
			set {
				_tagSpecialAttack = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;
			}
		}

		[JsonProperty("combo_attack")]
		public virtual int comboAttack {
			get {
				return _comboAttack == 0 || _comboAttack == IntShieldValue ? _comboAttack : _comboAttack ^ IntShieldValue;
			}
			set {
				_comboAttack = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;
			}
		}

		public static RoundEnemyData Null {
			get {
				return GetNullObject<RoundEnemyData>();
			}
		}

		public bool isNull {
			get {
				return (object)this == (object)Null;
			}
		}

		void aotCompilerHint() {
			var hDict = new SortedDictionary<int, RoundEnemyData>();
			hDict.Clear();
			
			var sDict = new SortedDictionary<string, RoundEnemyData>();
			sDict.Clear();
		}
	}
}
