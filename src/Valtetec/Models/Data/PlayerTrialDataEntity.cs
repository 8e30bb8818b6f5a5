using Niku.Models.Data;
namespace Valtetec.Models.Data
{
    ///<summary>
    /// プレイヤートライアルデータ
    ///</summary>
    public interface PlayerTrialDataEntity : IdentifiableEntity
    {
        //トライアルID
        int trialId { get; set; }
    }
}
