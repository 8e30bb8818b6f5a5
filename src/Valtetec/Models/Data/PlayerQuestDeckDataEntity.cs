using System.Collections.Generic;
using Niku.Models.Data;

namespace Valtetec.Models.Data
{
    ///<summary>
    /// プレイヤークエストデッキデータ
    ///</summary>
    public interface PlayerQuestDeckDataEntity : IdentifiableEntity
    {
        //ユーザヒーローIds
        List<long> playerHeroIds { get; set; }
    }
}
