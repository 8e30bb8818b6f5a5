/*
 * Serializable player data type that adds only a public constructor to
 * PlayerGachaTicketsDataGenerated.
 */
using System;

namespace Niku.Models.Data
{
    [Serializable]
    public class PlayerGachaTicketsData : PlayerGachaTicketsDataGenerated
    {
        public PlayerGachaTicketsData()
        {
        }
    }
}
