using System.Collections.Generic;
using Niku.Models.Data;

namespace Valtetec.Models.Data
{
    ///<summary>
    /// PlayerMaterialsデータ
    ///</summary>
    public interface PlayerMaterialsDataEntity
    {
        ///<summary>プレイヤー素材アイテム情報リスト</summary>
        List<PlayerMaterialData> materials { get; set; }
    }
}
