using System.Collections.Generic;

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
