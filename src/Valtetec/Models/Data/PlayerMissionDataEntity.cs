using Niku.Models.Data;
namespace Valtetec.Models.Data
{
    ///<summary>
    /// プレイヤーミッション情報
    ///</summary>
    public interface PlayerMissionDataEntity : IdentifiableEntity
    {
        /// <summary>ミッション情報の状態</summary>
        int status { get; set; }

        // ミッションID
        int missionId { get; set; }

        // ミッション種別
        int missionType { get; set; }

        // 現在進捗
        int currentNum { get; set; }

        // 必要達成数
        int requiredNum { get; set; }

        /// <summary>期間限定ミッション情報ID.</summary>
        int termMissionInfoId { get; set; }
    }
}
