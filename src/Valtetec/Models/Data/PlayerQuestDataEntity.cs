using Niku.Models.Data;
namespace Valtetec.Models.Data
{
    ///<summary>
    /// プレイヤークエスト情報データ
    ///</summary>
    public interface PlayerQuestDataEntity : IdentifiableEntity
    {
        //クエストID
        int questId { get; set; }
        //報酬受取済
        bool isReceived { get; set; }
    }
}
