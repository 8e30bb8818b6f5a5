/*
 * Holds the friends list of a reply as an abstract base with a null-object getter and check. Its
 * one List<FriendData> field is filled by Newtonsoft.Json from the friends key through a virtual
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
  public abstract class FriendListResponseGenerated : AbstractEntity, Niku.Models.Data.Response.FriendListResponseEntity {
  
  // shield value on integer values
	private const int IntShieldValue = 7327445;
  
  // shield value on long values
  private const long LongShieldValue = 52964169515137147L;
  
    /// <summary>
    /// Stays null, not empty, when the JSON omits friends, so loops over it need a guard.
    /// </summary>
    protected List<FriendData> _friends;
    
    [Newtonsoft.Json.JsonProperty(PropertyName = "friends")]
    public virtual List<FriendData> friends { 
        get { return _friends; }
        set { _friends = value; }
    }
    

    public static Niku.Models.Data.Response.FriendListResponse Null {
      get { return AbstractEntity.GetNullObject<FriendListResponse>(); }
    }

    public bool isNull {
        get { return (this == Niku.Models.Data.Response.FriendListResponse.Null); }
    }
 #region AOT support methods
 // Don't call this method!!! This method is dummy for AOT.
 private void aotCompilerHint() {
   // Not called anywhere in the class; it makes AOT builds compile SortedDictionary code for this
   // type with int and with string keys.
   new SortedDictionary<int, Niku.Models.Data.Response.FriendListResponse>().Clear();
   new SortedDictionary<string, Niku.Models.Data.Response.FriendListResponse>().Clear();

 }
 #endregion
  }
}
