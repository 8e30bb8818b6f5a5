using System.Collections.Generic;
using Niku.Models.Data;

namespace Valtetec.Models.Data
{
    ///<summary>
    /// プレイヤー未クリア期間限定ミッション情報
    ///</summary>
    public interface PlayerNotClearTermMissionDataEntity : IdentifiableEntity
    {
        // ミッション種別
        int missionType { get; set; }

        /// <summary>未クリア期間限定ミッション情報</summary>
        List<PlayerNotClearTermMissionTypeData> missions { get; set; }
    }

    /// <summary>
    /// プレイヤー未クリア期間限定ミッション情報(タイプ毎)
    /// </summary>
    public interface PlayerNotClearTermMissionTypeDataEntity : IdentifiableEntity
    {
        /// <summary>期間限定ミッション情報ID</summary>
        int termMissionInfoId { get; set; }
        /// <summary>ミッションID(termMissionInfoIdだけだとmission情報が取得できない。その為、直属にも登録)</summary>
        int missionId { get; set; }
    }
}
