using Niku.Models.Data;
namespace Valtetec.Models.Data
{
    ///<summary>
    /// サブイベント情報
    ///</summary>
    public interface QuestSubEventDataEntity : IdentifiableEntity, TermEntity
    {
        //対象クエストID
        int questId { get; set; }

        //対象クエスト種別
        int questCategory { get; set; }

        //サブイベント種別
        int type { get; set; }

        //サブイベント対象攻撃属性
        int target { get; set; }

        //サブイベント効果数値
        int value { get; set; }
    }
}
