/*
 * Holds the reply to a challenge request: one string from the "challenge" key, stored and returned
 * unchanged through a virtual property. Null and isNull give a placeholder of type
 * RequestChallengeResponse.
 */
#pragma warning disable 162,219,414
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Valtetec.Models.Data.Response;
namespace Niku.Models.Data.Response
{
    [System.Serializable]
    public abstract class RequestChallengeResponseGenerated : AbstractEntity, RequestChallengeResponseEntity
    {
        // xor key
        const int IntShieldValue = 0x6FCED5;
        const long LongShieldValue = 0xBC2AA1ADC5F87BL;

        /// <summary>
        /// challenge
        /// </summary>
        protected string _challenge;
        #region Interface Property.

        /// <summary>
        /// challenge
        /// </summary>
        [JsonProperty(PropertyName = "challenge")]
        public virtual string challenge
        {
            // Passes the challenge string through as is; nothing here decodes, checks or clears
            // it, and it reads null until the setter runs.
            get {
                return this._challenge;
            }

            set {
                this._challenge = value;
            }

        }

        #endregion
        /// <summary>
        /// isNull compares against this object with ==, so only the instance GetNullObject yields
        /// for RequestChallengeResponse counts as null.
        /// </summary>
        public static RequestChallengeResponse Null { get { return AbstractEntity.GetNullObject<RequestChallengeResponse>(); } }
        public bool isNull { get { return this == RequestChallengeResponse.Null; } }
        void aotCompilerHint(){
            SortedDictionary<int, RequestChallengeResponse> hint_1 = new SortedDictionary<int, RequestChallengeResponse>();
            hint_1.Clear();
            SortedDictionary<string, RequestChallengeResponse> hint_2 = new SortedDictionary<string, RequestChallengeResponse>();
            hint_2.Clear();
        }
    }
}
