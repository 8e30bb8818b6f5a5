using System.Collections.Generic;
using Niku.Models.Data;

namespace Valtetec.Models.Data
{
    ///<summary>
    /// PlayerSoloColiseumDeckデータ
    ///</summary>
    public interface PlayerSoloColiseumDeckDataEntity
    {
        ///<summary>プレイヤーソロコロセウムデック情報リスト</summary>
        List<PlayerDeckData> soloColiseumDecks { get; set; }
    }
}
