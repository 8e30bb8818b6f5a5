using System.Collections.Generic;
using Niku.Models.Data;

namespace Valtetec.Models.Data
{
    ///<summary>
    /// プレイヤー援助デッキデータ
    ///</summary>
    public interface PlayerHelperDeckDataEntity : IdentifiableEntity
    {
        //ユーザヒーローIds
        List<long> playerHeroIds { get; set; }
    }
}
