using Niku.Models.Data;
namespace Valtetec.Models.Data
{
    ///<summary>
    /// ミッション情報
    ///</summary>
    public interface MissionDataEntity : IdentifiableEntity, TermEntity
    {
        //ミッション種別
        int type { get; set; }

        //プラットフォーム
        int platform { get; set; }

        /// <summary>値</summary>
        int value { get; set; }

        /// <summary>遷移先URL</summary>
        string url { get; set; }

        /// <summary>タイトル</summary>
        string title { get; set; }

        /// <summary>説明文</summary>
        string description { get; set; }

        /// <summary>報酬XX番</summary>
        int missionRewardNumber { get; set; }

        /// <summary>開放条件解除ミッションID</summary>
        int unlockMissionId { get; set; }

        /// <summary>開放条件解除ミッショングループ番号</summary>
        int unlockMissionGroupNumber { get; set; }

        /// <summary>非表示フラグ</summary>
        bool isHidden { get; set; }

        /// <summary>削除フラグ</summary>
        bool isRemoved { get; set; }

    }
}
