/*
 * Holds a two-field reply, the player data and a return-match point record, as an abstract base.
 * Newtonsoft.Json fills both through virtual properties bound to the player and return_match_point
 * keys, and an absent key leaves its field null.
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
  public abstract class ExchangeReturnMatchResponseGenerated : AbstractEntity, Niku.Models.Data.Response.ExchangeReturnMatchResponseEntity {
  
  // shield value on integer values
	private const int IntShieldValue = 7327445;
  
  // shield value on long values
  private const long LongShieldValue = 52964169515137147L;
  
    protected PlayerNormalData _player;
    /// <summary>
    /// Set only by the setter or the JSON reader; the getter returns it untouched, so callers
    /// should expect null when the reply lacks return_match_point.
    /// </summary>
    protected PlayerReturnMatchPointData _returnMatchPoint;
    
    [Newtonsoft.Json.JsonProperty(PropertyName = "player")]
    public virtual PlayerNormalData player { 
        get { return _player; }
        set { _player = value; }
    }
    
    [Newtonsoft.Json.JsonProperty(PropertyName = "return_match_point")]
    public virtual PlayerReturnMatchPointData returnMatchPoint { 
        get { return _returnMatchPoint; }
        set { _returnMatchPoint = value; }
    }
    

    public static Niku.Models.Data.Response.ExchangeReturnMatchResponse Null {
      get { return AbstractEntity.GetNullObject<ExchangeReturnMatchResponse>(); }
    }

    /// <summary>
    /// True only when this instance is == to the object Null returns.
    /// </summary>
    public bool isNull {
        get { return (this == Niku.Models.Data.Response.ExchangeReturnMatchResponse.Null); }
    }
 #region AOT support methods
 // Don't call this method!!! This method is dummy for AOT.
 private void aotCompilerHint() {
   new SortedDictionary<int, Niku.Models.Data.Response.ExchangeReturnMatchResponse>().Clear();
   new SortedDictionary<string, Niku.Models.Data.Response.ExchangeReturnMatchResponse>().Clear();

 }
 #endregion
  }
}
