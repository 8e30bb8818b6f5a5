/*
 * Serializable multi-deck data; it adds only a constructor to its base.
 */
using System;

namespace Niku.Models.Data
{
    [Serializable]
    public class PlayerMultiDeckData : PlayerMultiDeckDataGenerated
    {
        public PlayerMultiDeckData()
        {
        }

    }
}
