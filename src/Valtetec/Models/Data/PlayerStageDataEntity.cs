using Niku.Models.Data;
namespace Valtetec.Models.Data
{
    ///<summary>
    /// プレイヤーステージ情報データ
    ///</summary>
    public interface PlayerStageDataEntity : IdentifiableEntity
    {
        //期間ID
        int termId { get; set; }
        //ステージID
        int stageId { get; set; }
        //失敗回数
        int failCount { get; set; }
        //クリア回数
        int clearCount { get; set; }
        //報酬受取済
        bool isReceived { get; set; }
    }
}
