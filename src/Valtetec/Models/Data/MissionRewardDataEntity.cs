using Niku.Models.Data;
namespace Valtetec.Models.Data
{
    ///<summary>
    /// ミッション報酬データ
    ///</summary>
    public interface MissionRewardDataEntity : IdentifiableEntity, RewardDataEntity
    {
        /// <summary>ミッション報酬番号</summary>
        int missionRewardNumber { get; set; }
    }
}
