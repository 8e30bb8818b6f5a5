using System.Collections.Generic;
using Niku.Models.Data;

namespace Valtetec.Models.Data
{
    ///<summary>
    /// PlayerTrialsデータ
    ///</summary>
    public interface PlayerTrialsDataEntity
    {
        ///<summary>プレイヤートライアル情報リスト</summary>
        List<PlayerTrialData> trials { get; set; }
    }
}
