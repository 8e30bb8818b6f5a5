/*
 * Wraps a single hero record from the reply's hero key in an abstract base, with a null-object
 * getter and check. Newtonsoft.Json reads and writes the record through a virtual pass-through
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
  public abstract class FavoriteResponseGenerated : AbstractEntity, Niku.Models.Data.Response.FavoriteResponseEntity {
  
  // shield value on integer values
	private const int IntShieldValue = 7327445;
  
  // shield value on long values
  private const long LongShieldValue = 52964169515137147L;
  
    /// <summary>
    /// Null until assigned; since hero is virtual, a subclass override also changes what the JSON
    /// reader sets.
    /// </summary>
    protected PlayerHeroData _hero;
    
    [Newtonsoft.Json.JsonProperty(PropertyName = "hero")]
    public virtual PlayerHeroData hero { 
        get { return _hero; }
        set { _hero = value; }
    }
    

    public static Niku.Models.Data.Response.FavoriteResponse Null {
      get { return AbstractEntity.GetNullObject<FavoriteResponse>(); }
    }

    /// <summary>
    /// Compare with this flag rather than with null when the object may have come from Null.
    /// </summary>
    public bool isNull {
        get { return (this == Niku.Models.Data.Response.FavoriteResponse.Null); }
    }
 #region AOT support methods
 // Don't call this method!!! This method is dummy for AOT.
 private void aotCompilerHint() {
   new SortedDictionary<int, Niku.Models.Data.Response.FavoriteResponse>().Clear();
   new SortedDictionary<string, Niku.Models.Data.Response.FavoriteResponse>().Clear();

 }
 #endregion
  }
}
