using Niku.Models.Data;
namespace Valtetec.Models.Data
{
    ///<summary>
    /// 助っ人用Hero再出現マッピングテーブル
    ///</summary>
    public interface QuestDroppableHeroIdMapDataEntity : IdentifiableEntity
    {
        //参照先Quest
        int questId { get; set; }

        //HeroId
        int heroId { get; set; }
    }
}
