/*
 * Purchase response that sets a beginners-gacha flag from whether it carries any heroes.
 */
using System;
using Newtonsoft.Json;
using System.Linq;

namespace Niku.Models.Data.Response
{
    [System.Serializable]
    public class ShopPurchaseResponse : ShopPurchaseResponseGenerated
    {
        public bool IsBeginnersGacha {
            get {
                bool isBeginnersGacha = false;
                // A null hero list gives false, the same as an empty one.
                if (heros != null) {
                    isBeginnersGacha = heros.Any ();
                }
                return isBeginnersGacha;
            }
        }

        public ShopPurchaseResponse ()
        {
        }
    }
}
