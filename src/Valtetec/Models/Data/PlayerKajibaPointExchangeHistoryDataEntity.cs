using Niku.Models.Data;
namespace Valtetec.Models.Data
{
    ///<summary>
    /// プレイヤー鍛冶場ポイント交換履歴データ
    ///</summary>
    public interface PlayerKajibaPointExchangeHistoryDataEntity : IdentifiableEntity
    {
        ///<summary>プレイヤーID</summary>
        int playerId { get; set; }

        ///<summary>交換アイテムマップID</summary>
        int exchangeItemMapId { get; set; }

        ///<summary>取得枚数</summary>
        int amount { get; set; }
    }
}
