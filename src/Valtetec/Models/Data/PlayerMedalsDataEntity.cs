using System.Collections.Generic;
using Niku.Models.Data;

namespace Valtetec.Models.Data
{
    ///<summary>
    /// PlayerMedalsデータ
    ///</summary>
    public interface PlayerMedalsDataEntity
    {
        ///<summary>プレイヤーメダル情報リスト</summary>
        List<PlayerMedalData> medals { get; set; }
    }
}
