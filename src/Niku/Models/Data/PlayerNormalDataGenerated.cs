/*
 * Extends PlayerMinimumData with the full player state. This covers experience and rank
 * thresholds, stamina and its last update time, several currency counts, capacities, the selected
 * deck ids and a list of SNS transfer types, each mapped to a snake_case JSON key. Integer fields
 * are XOR-masked with this class's own private IntShieldValue and unmasked by their getters; the
 * DateTime and the list are stored as given. Merge copies the four minimum fields from another
 * PlayerMinimumData through their setters. Unlike the abstract generated classes alongside it,
 * this class can be instantiated directly.
 */
using System;
using System.Collections.Generic;
using Niku.Models.Data;
using Niku.Models.Data.Response;
using Newtonsoft.Json;
using Valtetec.Models.Data;

namespace Niku.Models.Data
{
    // このファイルは自動生成ツールにより自動的に生成されています
    [System.Serializable]
    public class PlayerNormalDataGenerated : PlayerMinimumData, IdentifiableEntity, PlayerMinimumDataEntity, PlayerNormalDataEntity
    {
        
        /// <summary>
        /// This constant is private, so it applies only to the properties declared in this class.
        /// The id, name, rank and playerCode members are inherited from PlayerMinimumData.
        /// </summary>
        private const Int32 IntShieldValue = 7327445;
        private const Int64 LongShieldValue = 52964169515137147L;
        
        protected Int32 _exp;
        protected Int32 _stamina;
        protected Int32 _maxStamina;
        /// <summary>
        /// This field is not masked; only the Int32 fields use IntShieldValue.
        /// </summary>
        protected DateTime _staminaUpdatedAt;
        protected Int32 _money;
        protected Int32 _friendPoint;
        protected Int32 _crystal;
        protected Int32 _freeCrystal;
        protected Int32 _paidCrystal;
        protected Int32 _heroCapacity;
        protected Int32 _friendCapacity;
        protected Int32 _currentDeckID;
        protected Int32 _currentColiseumDeckID;
        protected Int32 _currentSoloColiseumDeckID;
        protected Int32 _prevRankupExp;
        protected Int32 _nextRankupExp;
        /// <summary>
        /// Holds the list that deserialization or a caller supplied, unmasked, and it is null until
        /// set.
        /// </summary>
        protected List<Int32> _sNSTransferTypes;
        
        public PlayerNormalDataGenerated()
        {
        }
        
        [JsonProperty("exp")]
        public virtual Int32 exp
        {
            get
			{
				// A stored 0 or IntShieldValue is returned unchanged, and other values are XORed
				// back. For example, an exp of 120 is held as 120 ^ IntShieldValue and read back
				// as 120.
				return ( _exp == 0 || _exp == IntShieldValue ) ? _exp : ( _exp ^ IntShieldValue );
			}
            set
			{
				_exp = ( value == 0 || value == IntShieldValue ) ? value : ( value ^ IntShieldValue );
			}
        }
        
        [JsonProperty("stamina")]
        public virtual Int32 stamina
        {
            get
			{
				return ( _stamina == 0 || _stamina == IntShieldValue ) ? _stamina : ( _stamina ^ IntShieldValue );
			}
            set
			{
				// Stamina and maxStamina are masked separately. Nothing here caps stamina at
				// maxStamina or updates staminaUpdatedAt when stamina changes.
				_stamina = ( value == 0 || value == IntShieldValue ) ? value : ( value ^ IntShieldValue );
			}
        }
        
        [JsonProperty("max_stamina")]
        public virtual Int32 maxStamina
        {
            get
			{
				return ( _maxStamina == 0 || _maxStamina == IntShieldValue ) ? _maxStamina : ( _maxStamina ^ IntShieldValue );
			}
            set
			{
				_maxStamina = ( value == 0 || value == IntShieldValue ) ? value : ( value ^ IntShieldValue );
			}
        }
        
        /// <summary>
        /// DateTimeConverter handles the JSON text for this value; the property adds no masking of
        /// its own.
        /// </summary>
        [JsonConverter(typeof(DateTimeConverter))]
        [JsonProperty("stamina_updated_at")]
        public virtual DateTime staminaUpdatedAt
        {
            get
			{
				return _staminaUpdatedAt;
			}
            set
			{
				_staminaUpdatedAt = value;
			}
        }
        
        [JsonProperty("money")]
        public virtual Int32 money
        {
            get
			{
				return ( _money == 0 || _money == IntShieldValue ) ? _money : ( _money ^ IntShieldValue );
			}
            set
			{
				_money = ( value == 0 || value == IntShieldValue ) ? value : ( value ^ IntShieldValue );
			}
        }
        
        [JsonProperty("friend_point")]
        public virtual Int32 friendPoint
        {
            get
			{
				return ( _friendPoint == 0 || _friendPoint == IntShieldValue ) ? _friendPoint : ( _friendPoint ^ IntShieldValue );
			}
            set
			{
				_friendPoint = ( value == 0 || value == IntShieldValue ) ? value : ( value ^ IntShieldValue );
			}
        }
        
        [JsonProperty("crystal")]
        public virtual Int32 crystal
        {
            get
			{
				// Crystal, freeCrystal and paidCrystal are independent fields, and this code does
				// not keep crystal in step with the other two.
				return ( _crystal == 0 || _crystal == IntShieldValue ) ? _crystal : ( _crystal ^ IntShieldValue );
			}
            set
			{
				_crystal = ( value == 0 || value == IntShieldValue ) ? value : ( value ^ IntShieldValue );
			}
        }
        
        [JsonProperty("free_crystal")]
        public virtual Int32 freeCrystal
        {
            get
			{
				return ( _freeCrystal == 0 || _freeCrystal == IntShieldValue ) ? _freeCrystal : ( _freeCrystal ^ IntShieldValue );
			}
            set
			{
				_freeCrystal = ( value == 0 || value == IntShieldValue ) ? value : ( value ^ IntShieldValue );
			}
        }
        
        [JsonProperty("paid_crystal")]
        public virtual Int32 paidCrystal
        {
            get
			{
				return ( _paidCrystal == 0 || _paidCrystal == IntShieldValue ) ? _paidCrystal : ( _paidCrystal ^ IntShieldValue );
			}
            set
			{
				_paidCrystal = ( value == 0 || value == IntShieldValue ) ? value : ( value ^ IntShieldValue );
			}
        }
        
        [JsonProperty("hero_capacity")]
        public virtual Int32 heroCapacity
        {
            get
			{
				return ( _heroCapacity == 0 || _heroCapacity == IntShieldValue ) ? _heroCapacity : ( _heroCapacity ^ IntShieldValue );
			}
            set
			{
				_heroCapacity = ( value == 0 || value == IntShieldValue ) ? value : ( value ^ IntShieldValue );
			}
        }
        
        [JsonProperty("friend_capacity")]
        public virtual Int32 friendCapacity
        {
            get
			{
				return ( _friendCapacity == 0 || _friendCapacity == IntShieldValue ) ? _friendCapacity : ( _friendCapacity ^ IntShieldValue );
			}
            set
			{
				_friendCapacity = ( value == 0 || value == IntShieldValue ) ? value : ( value ^ IntShieldValue );
			}
        }
        
        [JsonProperty("current_deck_id")]
        public virtual Int32 currentDeckID
        {
            get
			{
				// Deck ids use the same mask, so a deck id of 0 is stored and read as 0.
				return ( _currentDeckID == 0 || _currentDeckID == IntShieldValue ) ? _currentDeckID : ( _currentDeckID ^ IntShieldValue );
			}
            set
			{
				_currentDeckID = ( value == 0 || value == IntShieldValue ) ? value : ( value ^ IntShieldValue );
			}
        }
        
        [JsonProperty("current_coliseum_deck_id")]
        public virtual Int32 currentColiseumDeckID
        {
            get
			{
				return ( _currentColiseumDeckID == 0 || _currentColiseumDeckID == IntShieldValue ) ? _currentColiseumDeckID : ( _currentColiseumDeckID ^ IntShieldValue );
			}
            set
			{
				_currentColiseumDeckID = ( value == 0 || value == IntShieldValue ) ? value : ( value ^ IntShieldValue );
			}
        }
        
        [JsonProperty("current_solo_coliseum_deck_id")]
        public virtual Int32 currentSoloColiseumDeckID
        {
            get
			{
				return ( _currentSoloColiseumDeckID == 0 || _currentSoloColiseumDeckID == IntShieldValue ) ? _currentSoloColiseumDeckID : ( _currentSoloColiseumDeckID ^ IntShieldValue );
			}
            set
			{
				_currentSoloColiseumDeckID = ( value == 0 || value == IntShieldValue ) ? value : ( value ^ IntShieldValue );
			}
        }
        
        [JsonProperty("prev_rankup_exp")]
        public virtual Int32 prevRankupExp
        {
            get
			{
				// prevRankupExp and nextRankupExp are stored as given, and nothing here checks
				// that exp lies between them.
				return ( _prevRankupExp == 0 || _prevRankupExp == IntShieldValue ) ? _prevRankupExp : ( _prevRankupExp ^ IntShieldValue );
			}
            set
			{
				_prevRankupExp = ( value == 0 || value == IntShieldValue ) ? value : ( value ^ IntShieldValue );
			}
        }
        
        [JsonProperty("next_rankup_exp")]
        public virtual Int32 nextRankupExp
        {
            get
			{
				return ( _nextRankupExp == 0 || _nextRankupExp == IntShieldValue ) ? _nextRankupExp : ( _nextRankupExp ^ IntShieldValue );
			}
            set
			{
				_nextRankupExp = ( value == 0 || value == IntShieldValue ) ? value : ( value ^ IntShieldValue );
			}
        }
        
        [JsonProperty("sns_transfer_types")]
        public virtual List<Int32> sNSTransferTypes
        {
            get
			{
				// Returns the same list instance, so edits made by callers show up in this object.
				return _sNSTransferTypes;
			}
            set
			{
				_sNSTransferTypes = value;
			}
        }
        
        /// <summary>
        /// Copies id, name, rank and playerCode from data; all other fields keep their current
        /// values. A null data argument throws NullReferenceException on the first read, before
        /// anything is assigned.
        /// </summary>
        public virtual void Merge(PlayerMinimumData data)
        {
            // Reading data.id unmasks it through data's getter, and assigning id masks it again
            // through this object's setter, so a raw masked field is never copied across.
            id = data.id;
            name = data.name;
            rank = data.rank;
            playerCode = data.playerCode;
        }
        
        public static new PlayerNormalData Null
        {
            get
			{
				// The new keyword hides PlayerMinimumData's Null, so a reference typed as the base
				// class gets that class's null object.
				return PlayerNormalData.GetNullObject<PlayerNormalData>();
			}
        }
        
        public new bool isNull
        {
            get
			{
				// True when == finds this instance equal to the object Null returns. A base-typed
				// reference calls the hidden base isNull instead.
				return ( this == Null );
			}
        }
        
        void aotCompilerHint()
        {
			// 他ライブラリで Dictionary を使う箇所が AOT コンパイラで issue が起きるので、ここでコンパイルしている。（実際は不必要な）
			new SortedDictionary<Int32, PlayerNormalData>().Clear();
			new SortedDictionary<String, PlayerNormalData>().Clear();
        }
    }
}
