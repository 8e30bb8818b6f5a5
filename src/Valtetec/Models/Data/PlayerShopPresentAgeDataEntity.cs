using System;
using Niku.Models.Data;

namespace Valtetec.Models.Data
{
    ///<summary>
    /// プレイヤーお中元景品状況情報データ
    ///</summary>
    public interface PlayerShopPresentAgeDataEntity : IdentifiableEntity
    {
        //景品シリアル値
        string range { get; set; }

        //最終ポップアップ終了時間
        DateTime lastPopupAt { get; set; }

        //最終景品受取・最終景品受取済有効期限切れ更新時間
        DateTime lastUpdatedAt { get; set; }
    }
}
