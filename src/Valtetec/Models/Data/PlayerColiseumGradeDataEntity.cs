using Niku.Models.Data;
namespace Valtetec.Models.Data
{
    ///<summary>
    /// プレイヤーコロセウム階級データ
    ///</summary>
    public interface PlayerColiseumGradeDataEntity : IdentifiableEntity
    {
        //コロセウムポイント
        int point { get; set; }

        //前回参加時コロセウムポイント
        int lastColiseumPoint { get; set; }

        //前回参加コロセウムターム
        int lastColiseumTermId { get; set; }

        //最大ポイント
        int maxPoint { get; set; }
    }
}
