/*
 * Holds the reply to a gacha draw as an abstract base of eight fields, each behind a virtual
 * property that a JsonProperty attribute binds to a snake_case key. Most properties pass their
 * field straight through. isDrawAgain alone keeps its int XOR-masked with IntShieldValue and
 * unmasks it on read, so callers and Newtonsoft.Json see the plain number. Keys missing from the
 * JSON leave reference fields null and isDrawAgain at 0.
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
  public abstract class GachaDrawResponseGenerated : AbstractEntity, Niku.Models.Data.Response.GachaDrawResponseEntity {
  
  // shield value on integer values
	private const int IntShieldValue = 7327445;
  
  // shield value on long values
  private const long LongShieldValue = 52964169515137147L;
  
    /// <summary>
    /// Protected so subclasses can use the raw fields, but _isDrawAgain then holds the masked form
    /// rather than the value.
    /// </summary>
    protected PlayerNormalData _player;
    protected List<PlayerHeroData> _heros;
    protected List<int> _rateUpHeroIds;
    protected int _isDrawAgain;
    protected PlayerGachaTicketData _playerGachaTicket;
    protected List<RewardData> _gachaBonuses;
    protected GotKajibaPointData _gotKajibaPoint;
    protected List<PlayerHeroCollectionData> _heroCollections;
    
    [Newtonsoft.Json.JsonProperty(PropertyName = "player")]
    public virtual PlayerNormalData player { 
        get { return _player; }
        set { _player = value; }
    }
    
    [Newtonsoft.Json.JsonProperty(PropertyName = "heros")]
    public virtual List<PlayerHeroData> heros { 
        get { return _heros; }
        set { _heros = value; }
    }
    
    /// <summary>
    /// The getter hands out the list itself, so edits by a caller change this response.
    /// </summary>
    [Newtonsoft.Json.JsonProperty(PropertyName = "rate_up_hero_ids")]
    public virtual List<int> rateUpHeroIds { 
        get { return _rateUpHeroIds; }
        set { _rateUpHeroIds = value; }
    }
    
    [Newtonsoft.Json.JsonProperty(PropertyName = "is_draw_again")]
    public virtual int isDrawAgain { 
        // 0 and IntShieldValue stay as stored; any other number was XORed on set and is XORed back
        // here. For example, a draw-again value of 1 is kept as 7327444 and read back as 1.
        get { return _isDrawAgain == default(int) || _isDrawAgain == IntShieldValue ? _isDrawAgain : (int)(_isDrawAgain ^ IntShieldValue); }
        set { _isDrawAgain = value == default(int) || value == IntShieldValue ? value : (int)(value ^ IntShieldValue); }
    }
    
    [Newtonsoft.Json.JsonProperty(PropertyName = "player_gacha_ticket")]
    public virtual PlayerGachaTicketData playerGachaTicket { 
        get { return _playerGachaTicket; }
        set { _playerGachaTicket = value; }
    }
    
    [Newtonsoft.Json.JsonProperty(PropertyName = "gacha_bonuses")]
    public virtual List<RewardData> gachaBonuses { 
        get { return _gachaBonuses; }
        set { _gachaBonuses = value; }
    }
    
    [Newtonsoft.Json.JsonProperty(PropertyName = "got_kajiba_point")]
    public virtual GotKajibaPointData gotKajibaPoint { 
        get { return _gotKajibaPoint; }
        set { _gotKajibaPoint = value; }
    }
    
    [Newtonsoft.Json.JsonProperty(PropertyName = "hero_collections")]
    public virtual List<PlayerHeroCollectionData> heroCollections { 
        get { return _heroCollections; }
        set { _heroCollections = value; }
    }
    

    /// <summary>
    /// Returns the object from AbstractEntity.GetNullObject; isNull below compares this instance
    /// against it with ==.
    /// </summary>
    public static Niku.Models.Data.Response.GachaDrawResponse Null {
      get { return AbstractEntity.GetNullObject<GachaDrawResponse>(); }
    }

    public bool isNull {
        get { return (this == Niku.Models.Data.Response.GachaDrawResponse.Null); }
    }
 #region AOT support methods
 // Don't call this method!!! This method is dummy for AOT.
 private void aotCompilerHint() {
   new SortedDictionary<int, Niku.Models.Data.Response.GachaDrawResponse>().Clear();
   new SortedDictionary<string, Niku.Models.Data.Response.GachaDrawResponse>().Clear();

 }
 #endregion
  }
}
