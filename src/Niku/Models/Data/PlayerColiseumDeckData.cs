using System;
using Niku.Models;
using Beltelio;

namespace Niku.Models.Data
{
    /// <summary>
    /// Player arena team record; no members beyond the generated base.
    /// </summary>
    [Serializable]
    public class PlayerColiseumDeckData : PlayerColiseumDeckDataGenerated
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PlayerColiseumDeckData"/> class.
        /// </summary>
        public PlayerColiseumDeckData()
        {
        }
    }
}
