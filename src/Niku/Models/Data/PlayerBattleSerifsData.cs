using System;
using Niku.Models;
using Beltelio;
using Beltelio.Loading;
using Niku.Utils;
using Datastore;
using CodeStage.AntiCheat.ObscuredTypes;
using m = Niku.Models.MasterDataUpdatePageModel.MasterDataUpdateCore;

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
