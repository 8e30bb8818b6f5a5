using System;
using Niku.Models.Data;

namespace Valtetec.Models.Data
{
    ///<summary>
    /// プレイヤーバトルセリフデータ
    ///</summary>
    public interface PlayerBattleSerifDataEntity : IdentifiableEntity
    {
        //バトルセリフID
        int battleSerifId { get; set; }

        /// <summary>作成日</summary>
        System.DateTime createdAt { get; set; }
    }
}
