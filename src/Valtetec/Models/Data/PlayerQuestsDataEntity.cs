using System.Collections.Generic;
using Niku.Models.Data;

namespace Valtetec.Models.Data
{
    ///<summary>
    /// PlayerQuestsデータ
    ///</summary>
    public interface PlayerQuestsDataEntity
    {
        ///<summary>プレイヤークエスト情報リスト</summary>
        List<PlayerQuestData> quests { get; set; }
    }
}
