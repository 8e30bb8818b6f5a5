using System;
using System.Collections.Generic;
using Niku.Models.Data.Response;
using Valtetec.Models.Data;

namespace Niku.Models.Data
{
    ///<summary>
    ///The type <c>PlayerHeroDataGenerated</c>
    ///is auto generated type.<br />
    ///Please do not use <c>PlayerHeroDataGenerated</c> type directly.
    ///Use <c>PlayerHeroData</c> type instead.
    ///</summary>
    [Serializable]
    public abstract class PlayerHeroDataGenerated : AbstractEntity, IdentifiableLongEntity, PlayerHeroDataEntity
    {
        #region metadata
        //constant
        private const int IntShieldValue = 7327445;
        /// <summary>
        /// The long mask applies only to id. Every other masked field in this class uses
        /// IntShieldValue.
        /// </summary>
        private const long LongShieldValue = 52964169515137147L;
        #endregion
    
        ///<summary>
        ///Player ID
        ///</summary>
        protected long _id;
        ///<summary>
        ///Hero ID
        ///</summary>
        protected int _heroId;
        ///<summary>
        ///Level
        ///</summary>
        protected int _level;
        
        ///<summary>
        ///hero kizuna
        ///</summary>
        protected int _kizuna;
        
        ///<summary>
        ///hero kizuna is protected
        ///</summary>
        protected bool _isProtected;
        
        ///<summary>
        ///hero exp
        ///</summary>
        protected int _exp;
        ///<summary>
        ///Bonus HP
        ///</summary>
        protected int _hpBonus;
        ///<summary>
        ///Bonus Attack
        ///</summary>
        protected int _attackBonus;
        ///<summary>
        ///Bonus Speed
        ///</summary>
        protected int _speedBonus;
        ///<summary>
        ///Hero acquisition date and time
        ///</summary>
        protected System.DateTime _createdAt;
        ///<summary>
        ///Equipment item id in slot 1.
        ///</summary>
        protected int _equipmentItemIdSlot1;
        ///<summary>
        ///Equipment item id in slot 2.
        ///</summary>
        protected int _equipmentItemIdSlot2;
        
        ///<summary>
        ///The default constructor.
        ///</summary>
        public PlayerHeroDataGenerated()
        {
        }

        #region SimpleProperty

        ///<summary>
        ///The property named "id".<br />
        ///Use "id" instead of the "_id" fields directly.<br />
        ///Player ID
        ///</summary>
        [Newtonsoft.Json.JsonProperty("id")]
        public virtual long id
        {
            get
            {
                // The getter reverses the setter's XOR. The values 0 and LongShieldValue are
                // stored unchanged, which keeps the mapping one-to-one: no other value can be
                // stored as 0 or as the mask, so the round trip is exact.
                return (_id == 0 || _id == LongShieldValue) ? _id : (_id ^ LongShieldValue);
            }
            set
            {
                // The backing field never holds the plain id unless it is 0 or equal to the mask.
                // Code that reads _id directly gets the masked number, not the id.
                _id = (value == 0 || value == LongShieldValue) ? value : (value ^ LongShieldValue);
            }
        }

        ///<summary>
        ///The property named "heroId".<br />
        ///Use "heroId" instead of the "_heroId" fields directly.<br />
        ///Hero ID
        ///</summary>
        [Newtonsoft.Json.JsonProperty("hero_id")]
        public virtual int heroId
        {
            get
            {
                // Example of the round trip: a heroId of 1 is stored as 1 ^ 7327445 = 7327444, and
                // this getter turns 7327444 back into 1. A stored 0 reads back as 0.
                return (_heroId == 0 || _heroId == IntShieldValue) ? _heroId : (_heroId ^ IntShieldValue);
            }
            set
            {
                // A value of 0 passes through unmasked, so a default-constructed hero reads 0
                // without ever calling the setter.
                _heroId = (value == 0 || value == IntShieldValue) ? value : (value ^ IntShieldValue);
            }
        }
        ///<summary>
        ///The property named "level".<br />
        ///Use "level" instead of the "_level" fields directly.<br />
        ///Level
        ///</summary>
        [Newtonsoft.Json.JsonProperty("level")]
        public virtual int level
        {
            get
            {
                // The unmasking must mirror the setter exactly. If either side changes its special
                // cases or its mask, every level already stored reads back wrong.
                return (_level == 0 || _level == IntShieldValue) ? _level : (_level ^ IntShieldValue);
            }
            set
            {
                // Negative values are masked the same way. XOR keeps all 32 bits, so no input
                // overflows or loses information.
                _level = (value == 0 || value == IntShieldValue) ? value : (value ^ IntShieldValue);
            }
        }
        ///<summary>
        ///The property named "kizuna".<br />
        ///Use "kizuna" instead of the "_kizuna" fields directly.<br />
        ///hero kizuna
        ///</summary>
        [Newtonsoft.Json.JsonProperty("kizuna")]
        public virtual int kizuna
        {
            get
            {
                return (_kizuna == 0 || _kizuna == IntShieldValue) ? _kizuna : (_kizuna ^ IntShieldValue);
            }
            set
            {
                _kizuna = (value == 0 || value == IntShieldValue) ? value : (value ^ IntShieldValue);
            }
        }
        ///<summary>
        ///The property named "isProtected".<br />
        ///Use "isProtected" instead of the "_isProtected" fields directly.<br />
        ///hero kizuna is protected
        ///</summary>
        [Newtonsoft.Json.JsonProperty("is_protected")]
        [Newtonsoft.Json.JsonConverter(typeof(BoolConverter))]
        public virtual bool isProtected
        {
            get
            {
                // The flag is not masked. Its JSON value goes through BoolConverter before it
                // reaches this setter.
                return _isProtected;
            }
            set
            {
                _isProtected = value;
            }
        }
        ///<summary>
        ///The property named "exp".<br />
        ///Use "exp" instead of the "_exp" fields directly.<br />
        ///hero exp
        ///</summary>
        [Newtonsoft.Json.JsonProperty("exp")]
        public virtual int exp
        {
            get
            {
                // Arithmetic such as exp += n must go through the property. Adding to _exp
                // directly would change the masked number and corrupt the value read back.
                return (_exp == 0 || _exp == IntShieldValue) ? _exp : (_exp ^ IntShieldValue);
            }
            set
            {
                _exp = (value == 0 || value == IntShieldValue) ? value : (value ^ IntShieldValue);
            }
        }
        ///<summary>
        ///The property named "hpBonus".<br />
        ///Use "hpBonus" instead of the "_hpBonus" fields directly.<br />
        ///Bonus HP
        ///</summary>
        [Newtonsoft.Json.JsonProperty("hp_bonus")]
        public virtual int hpBonus
        {
            get
            {
                return (_hpBonus == 0 || _hpBonus == IntShieldValue) ? _hpBonus : (_hpBonus ^ IntShieldValue);
            }
            set
            {
                _hpBonus = (value == 0 || value == IntShieldValue) ? value : (value ^ IntShieldValue);
            }
        }
        ///<summary>
        ///The property named "attackBonus".<br />
        ///Use "attackBonus" instead of the "_attackBonus" fields directly.<br />
        ///Bonus Attack
        ///</summary>
        [Newtonsoft.Json.JsonProperty("attack_bonus")]
        public virtual int attackBonus
        {
            get
            {
                return (_attackBonus == 0 || _attackBonus == IntShieldValue) ? _attackBonus : (_attackBonus ^ IntShieldValue);
            }
            set
            {
                _attackBonus = (value == 0 || value == IntShieldValue) ? value : (value ^ IntShieldValue);
            }
        }
        ///<summary>
        ///The property named "speedBonus".<br />
        ///Use "speedBonus" instead of the "_speedBonus" fields directly.<br />
        ///Bonus Speed
        ///</summary>
        [Newtonsoft.Json.JsonProperty("speed_bonus")]
        public virtual int speedBonus
        {
            get
            {
                return (_speedBonus == 0 || _speedBonus == IntShieldValue) ? _speedBonus : (_speedBonus ^ IntShieldValue);
            }
            set
            {
                _speedBonus = (value == 0 || value == IntShieldValue) ? value : (value ^ IntShieldValue);
            }
        }
        ///<summary>
        ///The property named "createdAt".<br />
        ///Use "createdAt" instead of the "_createdAt" fields directly.<br />
        ///Hero acquisition date and time
        ///</summary>
        [Newtonsoft.Json.JsonProperty("created_at")]
        [Newtonsoft.Json.JsonConverter(typeof(DateTimeConverter))]
        public virtual System.DateTime createdAt
        {
            get
            {
                // The date is stored unmasked. DateTimeConverter controls how "created_at" is
                // parsed.
                return _createdAt;
            }
            set
            {
                _createdAt = value;
            }
        }
        ///<summary>
        ///The property named "equipmentItemIdSlot1".<br />
        ///Use "equipmentItemIdSlot1" instead of the "_equipmentItemIdSlot1" fields directly.<br />
        ///Equipment item id in slot 1.
        ///</summary>
        [Newtonsoft.Json.JsonProperty("equipment_item_id_slot1")]
        public virtual int equipmentItemIdSlot1
        {
            get
            {
                // A slot holding 0 reads back as 0, and 0 is never masked on the way in.
                return (_equipmentItemIdSlot1 == 0 || _equipmentItemIdSlot1 == IntShieldValue) ? _equipmentItemIdSlot1 : (_equipmentItemIdSlot1 ^ IntShieldValue);
            }
            set
            {
                _equipmentItemIdSlot1 = (value == 0 || value == IntShieldValue) ? value : (value ^ IntShieldValue);
            }
        }
        ///<summary>
        ///The property named "equipmentItemIdSlot2".<br />
        ///Use "equipmentItemIdSlot2" instead of the "_equipmentItemIdSlot2" fields directly.<br />
        ///Equipment item id in slot 2.
        ///</summary>
        [Newtonsoft.Json.JsonProperty("equipment_item_id_slot2")]
        public virtual int equipmentItemIdSlot2
        {
            get
            {
                // This uses the same mask as slot 1, so equal item ids in the two slots are also
                // stored as equal numbers.
                return (_equipmentItemIdSlot2 == 0 || _equipmentItemIdSlot2 == IntShieldValue) ? _equipmentItemIdSlot2 : (_equipmentItemIdSlot2 ^ IntShieldValue);
            }
            set
            {
                _equipmentItemIdSlot2 = (value == 0 || value == IntShieldValue) ? value : (value ^ IntShieldValue);
            }
        }
        #endregion
        #region NullObejctPattern
        /// <summary>
        /// Returns static null object. Usefull for compare & assign.
        /// </summary>
        new public static PlayerHeroData Null
        {
            get
            {
                // Every call returns the shared null object for PlayerHeroData. Callers compare
                // against it instead of against a C# null reference.
                return AbstractEntity.GetNullObject<PlayerHeroData>();
            }
        }

        ///<summary>
        ///Returns the state whether this instance is null or not.
        ///</summary>
        public bool isNull
        {
            get
            {
                // This is true only for the shared null object, not for a hero whose fields are
                // all zero.
                return this == Null;
            }
        }
        #endregion
    
        ///<summary>
        ///Compiler hint for Generic Usage.<br />
        ///Don't call it.
        ///</summary>
        private void aotCompilerHint()
        {
            //for Generics instance
            System.Collections.Generic.SortedDictionary<int,PlayerHeroData>   c1 = new System.Collections.Generic.SortedDictionary<int,PlayerHeroData>();  c1.Clear();
            // This method is never called. It exists only so that the SortedDictionary
            // instantiations keyed by int and by string are present in ahead-of-time builds.
            System.Collections.Generic.SortedDictionary<string,PlayerHeroData>   c2 = new System.Collections.Generic.SortedDictionary<string,PlayerHeroData>();  c2.Clear();
        }
    }
}
