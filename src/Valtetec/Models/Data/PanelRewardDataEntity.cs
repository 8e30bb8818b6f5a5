using Niku.Models.Data;
namespace Valtetec.Models.Data
{
    ///<summary>
    /// パネル報酬データ
    ///</summary>
    public interface PanelRewardDataEntity : IdentifiableEntity, RewardDataEntity
    {
        /// <summary>パネル報酬番号</summary>
        int panelRewardNumber { get; set; }

        /// <summary>取得メッセージID</summary>
        int messageId { get; set; }
    }
}
