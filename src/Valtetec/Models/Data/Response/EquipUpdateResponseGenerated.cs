/*
 * Holds the reply to an equipment update as an abstract base of nine fields. Each field sits
 * behind a virtual pass-through property that a JsonProperty attribute ties to a snake_case key
 * for Newtonsoft.Json. Nothing is validated, so a key absent from the JSON leaves its field null.
 * The static Null and the isNull check give callers a null-object test.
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
  public abstract class EquipUpdateResponseGenerated : AbstractEntity, Niku.Models.Data.Response.EquipUpdateResponseEntity {
  
  // shield value on integer values
	private const int IntShieldValue = 7327445;
  
  // shield value on long values
  private const long LongShieldValue = 52964169515137147L;
  
    /// <summary>
    /// Subclasses may reach these protected fields directly; here that gives the same value as the
    /// properties, since no property transforms its field.
    /// </summary>
    protected PlayerNormalData _player;
    protected PlayerHeroData _equippedHero;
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
    /// equipped_hero arrives as one PlayerHeroData object, separate from the playerHeros list; the
    /// two are read independently and nothing here keeps them consistent.
    /// </summary>
    [Newtonsoft.Json.JsonProperty(PropertyName = "equipped_hero")]
    public virtual PlayerHeroData equippedHero { 
        get { return _equippedHero; }
        set { _equippedHero = value; }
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
    /// Static, so callers can fetch the null object through the type; the object itself comes from
    /// AbstractEntity.GetNullObject.
    /// </summary>
    public static Niku.Models.Data.Response.EquipUpdateResponse Null {
      get { return AbstractEntity.GetNullObject<EquipUpdateResponse>(); }
    }

    /// <summary>
    /// Compares this instance with the result of Null by ==; use it rather than a null check
    /// wherever the null object may be returned.
    /// </summary>
    public bool isNull {
        get { return (this == Niku.Models.Data.Response.EquipUpdateResponse.Null); }
    }
 #region AOT support methods
 // Don't call this method!!! This method is dummy for AOT.
 private void aotCompilerHint() {
   // Not called anywhere in the class; it exists so an ahead-of-time compiler emits
   // SortedDictionary code keyed by int and by string for this response type.
   new SortedDictionary<int, Niku.Models.Data.Response.EquipUpdateResponse>().Clear();
   new SortedDictionary<string, Niku.Models.Data.Response.EquipUpdateResponse>().Clear();

 }
 #endregion
  }
}
