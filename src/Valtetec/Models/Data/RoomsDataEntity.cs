using System.Collections.Generic;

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
