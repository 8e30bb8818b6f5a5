using System.Collections.Generic;
using Niku.Models.Data;

namespace Valtetec.Models.Data
{
    ///<summary>
    /// PlayerBattleSerifsデータ
    ///</summary>
    public interface PlayerBattleSerifsDataEntity
    {
        ///<summary>プレイヤーバトルセリフ情報リスト</summary>
        List<PlayerBattleSerifData> battleSerifs { get; set; }
    }
}
