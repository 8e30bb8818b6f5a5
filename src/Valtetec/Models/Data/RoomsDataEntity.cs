using System.Collections.Generic;
using Niku.Models.Data;

namespace Valtetec.Models.Data
{
    ///<summary>
    /// ルームラインリスト
    ///</summary>
    public interface RoomsDataEntity
    {
        ///<summary>ルーム情報リスト</summary>
        List<RoomData> rooms { get; set; }
    }
}
