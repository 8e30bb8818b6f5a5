using System.Collections.Generic;
using Niku.Models.Data;

namespace Valtetec.Models.Data
{
    ///<summary>
    /// プレイヤーガチャチケットリスト
    ///</summary>
    public interface PlayerGachaTicketsDataEntity
    {
        ///<summary>プレイヤーガチャチケット情報リスト</summary>
        List<PlayerGachaTicketData> gachaTickets { get; set; }
    }
}
