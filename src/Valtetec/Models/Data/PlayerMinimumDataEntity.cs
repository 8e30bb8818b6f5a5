using Niku.Models.Data;
namespace Valtetec.Models.Data
{
    ///<summary>
    /// プレイヤー最小情報データ
    ///</summary>
    public interface PlayerMinimumDataEntity : IdentifiableEntity
    {
        //プレイヤー名
        string name { get; set; }

        //プレイヤーランク
        int rank { get; set; }

        //フレンドID
        int playerCode { get; set; }
    }
}
