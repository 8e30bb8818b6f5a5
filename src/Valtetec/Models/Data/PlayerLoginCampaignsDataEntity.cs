using System.Collections.Generic;
using Niku.Models.Data;

namespace Valtetec.Models.Data
{
    ///<summary>
    /// PlayerLoginCampaignsデータ
    ///</summary>
    public interface PlayerLoginCampaignsDataEntity
    {
        ///<summary>プレイヤーログインキャンペーン情報リスト</summary>
        List<PlayerLoginCampaignData> loginCampaigns { get; set; }
    }
}
