using System;
using Niku.Models.Data;

namespace Valtetec.Models.Data
{
    ///<summary>
    /// プレイヤーリターンマッチポイントデータ
    ///</summary>
    public interface PlayerReturnMatchPointDataEntity : IdentifiableEntity
    {
        //リターンマッチポイント
        int returnMatchPoint { get; set; }

        /// <summary>最終交換日</summary>
        System.DateTime lastExchangedAt { get; set; }
    }
}
