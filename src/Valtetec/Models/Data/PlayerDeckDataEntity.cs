using System.Collections.Generic;
using Niku.Models.Data;

namespace Valtetec.Models.Data
{
    ///<summary>
    /// ユーザデッキデータ
    ///</summary>
    public interface PlayerDeckDataEntity : IdentifiableEntity
    {
        //デッキ名
        string name { get; set; }

        //ユーザヒーローIds
        List<long> playerHeroIds { get; set; }
    }
}
