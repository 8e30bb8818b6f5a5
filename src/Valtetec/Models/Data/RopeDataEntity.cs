using Niku.Models.Data;
namespace Valtetec.Models.Data
{
    ///<summary>
    /// 縄情報
    ///</summary>
    public interface RopeDataEntity : IdentifiableEntity
    {
        //縄名
        string name { get; set; }

        //縄種別
        int type { get; set; }

        //バウンド数
        int bounce { get; set; }

        //ギミック種別
        int gimmickType { get; set; }

        //ギミック値
        int gimmickValue { get; set; }
    }
}
