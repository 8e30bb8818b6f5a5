/*
 * Holds the senders list of a reply, each entry a FriendData, in an abstract base. Newtonsoft.Json
 * fills the list from the senders key through a virtual property, and Null and isNull support a
 * null-object test.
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
  public abstract class FriendRecievedRequestsResponseGenerated : AbstractEntity, Niku.Models.Data.Response.FriendRecievedRequestsResponseEntity {
  
  // shield value on integer values
	private const int IntShieldValue = 7327445;
  
  // shield value on long values
  private const long LongShieldValue = 52964169515137147L;
  
    /// <summary>
    /// The getter returns this list itself rather than a copy, so edits by a caller show up in the
    /// response; it is null when senders is absent.
    /// </summary>
    protected List<FriendData> _senders;
    
    [Newtonsoft.Json.JsonProperty(PropertyName = "senders")]
    public virtual List<FriendData> senders { 
        get { return _senders; }
        set { _senders = value; }
    }
    

    /// <summary>
    /// Delegates to AbstractEntity.GetNullObject for this response type; isNull below is true only
    /// when this instance is == to it.
    /// </summary>
    public static Niku.Models.Data.Response.FriendRecievedRequestsResponse Null {
      get { return AbstractEntity.GetNullObject<FriendRecievedRequestsResponse>(); }
    }

    public bool isNull {
        get { return (this == Niku.Models.Data.Response.FriendRecievedRequestsResponse.Null); }
    }
 #region AOT support methods
 // Don't call this method!!! This method is dummy for AOT.
 private void aotCompilerHint() {
   new SortedDictionary<int, Niku.Models.Data.Response.FriendRecievedRequestsResponse>().Clear();
   new SortedDictionary<string, Niku.Models.Data.Response.FriendRecievedRequestsResponse>().Clear();

 }
 #endregion
  }
}
