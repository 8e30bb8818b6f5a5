using Niku.Models.Data;
namespace Valtetec.Models.Data
{
    ///<summary>
    /// 援助ユーザデータ
    ///</summary>
    public interface PlayerHelperDataEntity : IdentifiableEntity, PlayerMinimumDataEntity
    {
        ///<summary>フレンドカフラグ</summary>
        bool isFriend { get; set; }

        ///<summary>先頭キャラクター</summary>
        PlayerHeroData leaderPlayerHero { get; set; }
    }
}
