using Niku.Models.Data;
namespace Valtetec.Models.Data
{
    ///<summary>
    /// パネルミッション報酬データ
    ///</summary>
    public interface PanelMissionRewardDataEntity : IdentifiableEntity, RewardDataEntity
    {
        /// <summary>パネルミッション報酬番号</summary>
        int panelMissionRewardNumber { get; set; }

        /// <summary>取得メッセージID</summary>
        int messageId { get; set; }
    }
}
