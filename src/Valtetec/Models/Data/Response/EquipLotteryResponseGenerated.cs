/*
 * Carries the reply to an equipment lottery as an abstract base of twelve fields. Each field sits
 * behind a virtual property whose JsonProperty attribute binds it to a snake_case key, so
 * Newtonsoft.Json can fill it and write it back. Getters and setters pass values through
 * unchanged. A key missing from the JSON therefore leaves its field null, or false for isEquipped.
 * Null and isNull let callers test for the null object instead of a null reference.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Model = Valtetec.Models.Data;
using Response = Valtetec.Models.Data.Response;
using Niku.Models.Data;
using Niku.Models.Data.Response;

namespace Valtetec.Models.Data.Response {
  [Serializable]
  public abstract class EquipLotteryResponseGenerated : AbstractEntity, Niku.Models.Data.Response.EquipLotteryResponseEntity {
  
  // shield value on integer values
	private const int IntShieldValue = 7327445;
  
  // shield value on long values
  private const long LongShieldValue = 52964169515137147L;
  
    /// <summary>
    /// Protected so subclasses can read or swap the raw fields without going through the virtual
    /// properties; none has an initialiser, so every reference field starts null.
    /// </summary>
    protected PlayerNormalData _player;
    protected bool _isEquipped;
    protected List<long> _spentPlayerHeroIds;
    protected EquipmentItemData _equipmentItem;
    protected PlayerHeroData _playerHero;
    protected RewardData _exchangeReward;
    protected List<PlayerHeroData> _playerHeros;
    protected List<PlayerMaterialData> _playerMaterials;
    protected List<PlayerTicketData> _tickets;
    protected List<PlayerBattleSerifData> _battleSerifs;
    protected List<PlayerGachaTicketData> _gachaTickets;
    protected List<PlayerMedalData> _playerMedals;
    
    [Newtonsoft.Json.JsonProperty(PropertyName = "player")]
    public virtual PlayerNormalData player { 
        get { return _player; }
        set { _player = value; }
    }
    
    /// <summary>
    /// is_equipped is parsed through BoolConverter instead of the default bool handling, so any
    /// change to how that key is read belongs in the converter.
    /// </summary>
    [Newtonsoft.Json.JsonConverter(typeof(BoolConverter))]
    [Newtonsoft.Json.JsonProperty(PropertyName = "is_equipped")]
    public virtual bool isEquipped { 
        get { return _isEquipped; }
        set { _isEquipped = value; }
    }
    
    /// <summary>
    /// The getter hands out the stored list itself, so a caller that adds or removes ids changes
    /// this response's data too.
    /// </summary>
    [Newtonsoft.Json.JsonProperty(PropertyName = "spent_player_hero_ids")]
    public virtual List<long> spentPlayerHeroIds { 
        get { return _spentPlayerHeroIds; }
        set { _spentPlayerHeroIds = value; }
    }
    
    [Newtonsoft.Json.JsonProperty(PropertyName = "equipment_item")]
    public virtual EquipmentItemData equipmentItem { 
        get { return _equipmentItem; }
        set { _equipmentItem = value; }
    }
    
    [Newtonsoft.Json.JsonProperty(PropertyName = "player_hero")]
    public virtual PlayerHeroData playerHero { 
        get { return _playerHero; }
        set { _playerHero = value; }
    }
    
    [Newtonsoft.Json.JsonProperty(PropertyName = "exchange_reward")]
    public virtual RewardData exchangeReward { 
        get { return _exchangeReward; }
        set { _exchangeReward = value; }
    }
    
    [Newtonsoft.Json.JsonProperty(PropertyName = "player_heros")]
    public virtual List<PlayerHeroData> playerHeros { 
        get { return _playerHeros; }
        set { _playerHeros = value; }
    }
    
    [Newtonsoft.Json.JsonProperty(PropertyName = "player_materials")]
    public virtual List<PlayerMaterialData> playerMaterials { 
        get { return _playerMaterials; }
        set { _playerMaterials = value; }
    }
    
    [Newtonsoft.Json.JsonProperty(PropertyName = "tickets")]
    public virtual List<PlayerTicketData> tickets { 
        get { return _tickets; }
        set { _tickets = value; }
    }
    
    [Newtonsoft.Json.JsonProperty(PropertyName = "battle_serifs")]
    public virtual List<PlayerBattleSerifData> battleSerifs { 
        get { return _battleSerifs; }
        set { _battleSerifs = value; }
    }
    
    [Newtonsoft.Json.JsonProperty(PropertyName = "gacha_tickets")]
    public virtual List<PlayerGachaTicketData> gachaTickets { 
        get { return _gachaTickets; }
        set { _gachaTickets = value; }
    }
    
    [Newtonsoft.Json.JsonProperty(PropertyName = "player_medals")]
    public virtual List<PlayerMedalData> playerMedals { 
        get { return _playerMedals; }
        set { _playerMedals = value; }
    }
    

    /// <summary>
    /// Returns whatever AbstractEntity.GetNullObject yields for the concrete response type; it is
    /// static, so no instance is needed to get it.
    /// </summary>
    public static Niku.Models.Data.Response.EquipLotteryResponse Null {
      get { return AbstractEntity.GetNullObject<EquipLotteryResponse>(); }
    }

    /// <summary>
    /// True only when this instance is == to the object from Null, which lets callers tell the null
    /// object from a real response.
    /// </summary>
    public bool isNull {
        get { return (this == Niku.Models.Data.Response.EquipLotteryResponse.Null); }
    }
 #region AOT support methods
 // Don't call this method!!! This method is dummy for AOT.
 private void aotCompilerHint() {
   // Not called anywhere in the class; building SortedDictionary with int and with string keys
   // over the response type makes an ahead-of-time compiler such as IL2CPP emit code for those
   // generic types, which reflection-only use would otherwise lack.
   new SortedDictionary<int, Niku.Models.Data.Response.EquipLotteryResponse>().Clear();
   new SortedDictionary<string, Niku.Models.Data.Response.EquipLotteryResponse>().Clear();

 }
 #endregion
  }
}
