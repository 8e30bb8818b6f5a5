using Niku.Models.Data;
namespace Valtetec.Models.Data
{
    ///<summary>
    /// パネルデータ
    ///</summary>
    public interface PanelDataEntity : IdentifiableEntity
    {
        /// <summary>説明文</summary>
        string description { get; set; }

        /// <summary>報酬XX番</summary>
        int panelRewardNumber { get; set; }

        /// <summary>遷移先URL</summary>
        string url { get; set; }
    }
}
