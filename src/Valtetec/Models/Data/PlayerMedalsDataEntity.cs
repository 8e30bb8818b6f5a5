using System.Collections.Generic;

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
