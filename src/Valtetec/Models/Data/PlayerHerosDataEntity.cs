using System.Collections.Generic;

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
