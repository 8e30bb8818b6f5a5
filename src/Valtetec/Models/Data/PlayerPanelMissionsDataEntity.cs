using System.Collections.Generic;
using Niku.Models.Data;

namespace Valtetec.Models.Data
{
    ///<summary>
    /// PlayerPanelMissionsデータ
    ///</summary>
    public interface PlayerPanelMissionsDataEntity
    {
        ///<summary>プレイヤーパネルミッション情報リスト</summary>
        List<PlayerPanelMissionData> panelMissions { get; set; }
    }
}
