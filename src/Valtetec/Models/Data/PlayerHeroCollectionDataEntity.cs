using Niku.Models.Data;
namespace Valtetec.Models.Data
{
    ///<summary>
    /// プレイヤーユーザコレクションデータ <summary>
    public interface PlayerHeroCollectionDataEntity : IdentifiableEntity
    {
        /// <summary>キャラID</summary>
        int heroId { get; set; }

        /// <summary>情報の状態</summary>
        int status { get; set; }
    }
}
