using Niku.Models.Data;
namespace Valtetec.Models.Data
{
    ///<summary>
    /// プレイヤーチケットデータ
    ///</summary>
    public interface PlayerTicketDataEntity : IdentifiableEntity
    {
        //チケットID
        int ticketId { get; set; }

        //所持個数
        int amount { get; set; }
    }
}
