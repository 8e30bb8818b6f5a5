/*
 * Shop list response that exposes the product identifiers of its shops as a set.
 */
using System.Collections.Generic;
using Niku.Models.Data;

namespace Niku.Models.Data.Response
{
    [System.Serializable]
    public class ShopListResponse : ShopListResponseGenerated
    {
        public ShopListResponse ()
        {
        }

        /// <summary>
        /// Each read walks shops again and builds a new set. A duplicate identifier appears only
        /// once.
        /// </summary>
        public HashSet<string> productIdSet {
            get {
                var result = new HashSet<string> ();
                foreach (var data in this.shops) {
                    result.Add (data.productIdentifier);
                }
                return result;
            }
        }
    }
}
