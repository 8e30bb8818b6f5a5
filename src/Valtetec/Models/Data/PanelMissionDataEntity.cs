using Niku.Models.Data;
namespace Valtetec.Models.Data
{
    ///<summary>
    /// パネルミッション情報
    ///</summary>
    public interface PanelMissionDataEntity : IdentifiableEntity
    {
        /// <summary>パネルID</summary>
        int panelId { get; set; }

        /// <summary>タイトル</summary>
        string title { get; set; }

        /// <summary>説明文</summary>
        string description { get; set; }

        //ミッション種別  -> CountMissionTypeを参照
        int type { get; set; }

        /// <summary>値</summary>
        int value { get; set; }

        /// <summary>報酬XX番</summary>
        int panelMissionRewardNumber { get; set; }

    }
}
