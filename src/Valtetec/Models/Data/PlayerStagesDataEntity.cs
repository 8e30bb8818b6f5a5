using System.Collections.Generic;
using Niku.Models.Data;

namespace Valtetec.Models.Data
{
    ///<summary>
    /// PlayerStagesデータ
    ///</summary>
    public interface PlayerStagesDataEntity
    {
        ///<summary>プレイヤーステージ情報リスト</summary>
        List<PlayerStageData> stages { get; set; }
    }
}
