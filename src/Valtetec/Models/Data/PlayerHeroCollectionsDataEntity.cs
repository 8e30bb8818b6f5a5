using System.Collections.Generic;
using Niku.Models.Data;

namespace Valtetec.Models.Data
{
    ///<summary>
    /// PlayerHeroCollectionsデータ
    ///</summary>
    public interface PlayerHeroCollectionsDataEntity
    {
        ///<summary>プレイヤーユーザコレクション情報リスト</summary>
        List<PlayerHeroCollectionData> collections { get; set; }
    }
}
