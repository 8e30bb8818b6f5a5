using System;
using Niku.Models;
using Beltelio;

namespace Niku.Models.Data
{
    /// <summary>
    /// Player taunt line set record; no members beyond the generated base.
    /// </summary>
    [Serializable]
    public class PlayerBattleSerifsData : PlayerBattleSerifsDataGenerated
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PlayerBattleSerifsData"/> class.
        /// </summary>
        public PlayerBattleSerifsData()
        {
        }
    }
}
