using System.Collections.Generic;
using Niku.Models.Data;

namespace Valtetec.Models.Data
{
    ///<summary>
    /// プレイヤーチケットリスト
    ///</summary>
    public interface PlayerTicketsDataEntity
    {
        ///<summary>プレイヤーチケット情報リスト</summary>
        List<PlayerTicketData> tickets { get; set; }
    }
}
