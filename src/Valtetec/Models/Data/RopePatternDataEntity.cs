using Niku.Models.Data;
namespace Valtetec.Models.Data
{
    ///<summary>
    /// 縄パターン情報
    ///</summary>
    public interface RopePatternDataEntity : IdentifiableEntity
    {
        //縄パターン種別
        int type { get; set; }

        //ターン数
        int turnNo { get; set; }

        //縄位置
        int ropePosition { get; set; }

        //縄ID
        int ropeId { get; set; }
    }
}
