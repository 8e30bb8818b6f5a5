using System.Collections.Generic;
using Niku.Models.Data;

namespace Valtetec.Models.Data
{
    ///<summary>
    /// PlayerHerosデータ
    ///</summary>
    public interface PlayerHerosDataEntity
    {
        ///<summary>ユーザ所持キャラ情報リスト</summary>
        List<PlayerHeroData> heros { get; set; }
    }
}
