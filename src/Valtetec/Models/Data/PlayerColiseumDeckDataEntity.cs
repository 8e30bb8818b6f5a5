using System.Collections.Generic;
using Niku.Models.Data;

namespace Valtetec.Models.Data
{
    ///<summary>
    /// PlayerColiseumDeckデータ
    ///</summary>
    public interface PlayerColiseumDeckDataEntity
    {
        ///<summary>プレイヤーコロセウムデック情報リスト</summary>
        List<PlayerDeckData> coliseumDecks { get; set; }
    }
}
