/*
 * Holds a list of player records under the friends key as an abstract base. The entries are
 * PlayerHelperData, not FriendData, and Newtonsoft.Json fills them through a virtual property.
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
  public abstract class FriendSentRequestsResponseGenerated : AbstractEntity, Niku.Models.Data.Response.FriendSentRequestsResponseEntity {
  
  // shield value on integer values
	private const int IntShieldValue = 7327445;
  
  // shield value on long values
  private const long LongShieldValue = 52964169515137147L;
  
    /// <summary>
    /// Returned by reference and left null if the key is absent; guard before iterating.
    /// </summary>
    protected List<PlayerHelperData> _friends;
    
    [Newtonsoft.Json.JsonProperty(PropertyName = "friends")]
    public virtual List<PlayerHelperData> friends { 
        get { return _friends; }
        set { _friends = value; }
    }
    

    public static Niku.Models.Data.Response.FriendSentRequestsResponse Null {
      get { return AbstractEntity.GetNullObject<FriendSentRequestsResponse>(); }
    }

    public bool isNull {
        get { return (this == Niku.Models.Data.Response.FriendSentRequestsResponse.Null); }
    }
 #region AOT support methods
 // Don't call this method!!! This method is dummy for AOT.
 private void aotCompilerHint() {
   // Not called anywhere in the class; the int-keyed and string-keyed SortedDictionary instances
   // only make AOT compilation include those generic types.
   new SortedDictionary<int, Niku.Models.Data.Response.FriendSentRequestsResponse>().Clear();
   new SortedDictionary<string, Niku.Models.Data.Response.FriendSentRequestsResponse>().Clear();

 }
 #endregion
  }
}
