using System.Collections.Generic;
using Niku.Models.Data;

namespace Valtetec.Models.Data
{
    ///<summary>
    /// PlayerMultiDeckデータ
    ///</summary>
    public interface PlayerMultiDeckDataEntity
    {
        ///<summary>プレイヤーマルチデック情報リスト</summary>
        List<PlayerDeckData> decks { get; set; }
    }
}
