using Niku.Models.Data;
namespace Valtetec.Models.Data
{
    ///<summary>
    /// クエストバナー情報
    ///</summary>
    public interface QuestBannerDataEntity : IdentifiableEntity
    {
        //バナー用画像
        string icon { get; set; }

        //バナー遷移先種別
        int type { get; set; }

        //バナー表示優先順
        int priority { get; set; }

        //クエストID
        int questId { get; set; }
    }
}
