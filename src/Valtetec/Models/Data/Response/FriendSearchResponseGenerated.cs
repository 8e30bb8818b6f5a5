/*
 * Wraps one player record, found under the target_player key, in an abstract base with Null and
 * isNull for a null-object check. Newtonsoft.Json fills the record through a virtual pass-through
 * property.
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
  public abstract class FriendSearchResponseGenerated : AbstractEntity, Niku.Models.Data.Response.FriendSearchResponseEntity {
  
  // shield value on integer values
	private const int IntShieldValue = 7327445;
  
  // shield value on long values
  private const long LongShieldValue = 52964169515137147L;
  
    /// <summary>
    /// Null when the reply omits target_player, which a caller must handle before reading it.
    /// </summary>
    protected PlayerHelperData _targetPlayer;
    
    [Newtonsoft.Json.JsonProperty(PropertyName = "target_player")]
    public virtual PlayerHelperData targetPlayer { 
        get { return _targetPlayer; }
        set { _targetPlayer = value; }
    }
    

    public static Niku.Models.Data.Response.FriendSearchResponse Null {
      get { return AbstractEntity.GetNullObject<FriendSearchResponse>(); }
    }

    /// <summary>
    /// Checks this instance against Null with ==; use it wherever a response may be the null
    /// object.
    /// </summary>
    public bool isNull {
        get { return (this == Niku.Models.Data.Response.FriendSearchResponse.Null); }
    }
 #region AOT support methods
 // Don't call this method!!! This method is dummy for AOT.
 private void aotCompilerHint() {
   new SortedDictionary<int, Niku.Models.Data.Response.FriendSearchResponse>().Clear();
   new SortedDictionary<string, Niku.Models.Data.Response.FriendSearchResponse>().Clear();

 }
 #endregion
  }
}
