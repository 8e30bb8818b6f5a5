using Niku.Models.Data;
namespace Valtetec.Models.Data
{
    ///<summary>
    /// プレイヤーガチャチケットデータ
    ///</summary>
    public interface PlayerGachaTicketDataEntity : IdentifiableEntity
    {
        //ガチャチケットID
        int gachaTicketId { get; set; }

        //所持個数
        int amount { get; set; }
    }
}
