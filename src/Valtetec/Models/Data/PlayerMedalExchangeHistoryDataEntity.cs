using Niku.Models.Data;
namespace Valtetec.Models.Data
{
    ///<summary>
    /// プレイヤーメダル交換履歴データ
    ///</summary>
    public interface PlayerMedalExchangeHistoryDataEntity : IdentifiableEntity
    {
        ///<summary>プレイヤーID</summary>
        int playerId { get; set; }

        ///<summary>交換アイテムID</summary>
        int medalExchangeItemId { get; set; }

        ///<summary>取得枚数</summary>
        int amount { get; set; }
    }
}
