using Niku.Models.Data;
namespace Valtetec.Models.Data
{
    ///<summary>
    /// プレイヤーパネルミッション情報
    ///</summary>
    public interface PlayerPanelMissionDataEntity : IdentifiableEntity
    {
        /// <summary>パネルミッションID</summary>
        int panelMissionId { get; set; }
    }
}
