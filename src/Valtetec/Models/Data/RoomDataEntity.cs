using System.Collections.Generic;
using Niku.Models.Data;

namespace Valtetec.Models.Data
{
    ///<summary>
    /// ルーム情報
    ///</summary>
    public interface RoomDataEntity : IdentifiableEntity, PlayerMinimumDataEntity
    {
        //ルームレディスID
        string roomId { get; set; }

        //ステージID
        int stageId { get; set; }

        //クエストID
        int questId { get; set; }

        //ロケーションプレイヤーキャラクター情報
        List<PlayerHeroData> playerDeckHeros { get; set; }

        //ルームトークン(ルームID&パスワード)
        string roomToken { get; set; }

        //キズナ条件制限解除時に必要
        bool isKizunaLimit { get; set; }

        //レベル条件制限解除時に必要
        bool isLevelLimit { get; set; }
    }
}
