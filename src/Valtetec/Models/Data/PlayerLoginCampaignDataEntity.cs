using System;
using Niku.Models.Data;

namespace Valtetec.Models.Data
{
    ///<summary>
    /// プレイヤーログインキャンペーンデータ
    ///</summary>
    public interface PlayerLoginCampaignDataEntity : IdentifiableEntity
    {
        //ログインキャンペーンID
        int loginCampaignId { get; set; }

        //連日ログイン:連続ログイン回数/日替わり:達成回数
        int count { get; set; }

        /// <summary>加算日時(連続ログイン:取得日/日替わり:成功日）</summary>
        System.DateTime updatedAt { get; set; }
    }
}
