using System.Collections.Generic;
using Niku.Models.Data;

namespace Valtetec.Models.Data
{
    ///<summary>
    /// プレイヤーピックアップミッション情報
    ///</summary>
    public interface PlayerNotClearPickupMissionDataEntity : IdentifiableEntity
    {
        // 存在フラグを入れるQuestIdリスト
        List<int> questIds { get; set; }

        // 存在フラグを入れるStageIdリスト
        List<int> stageIds { get; set; }
    }
}
