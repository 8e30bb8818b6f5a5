using Niku.Models.Data;
namespace Valtetec.Models.Data
{
    ///<summary>
    /// ミッショングループデータ
    ///</summary>
    public interface MissionGroupDataEntity : IdentifiableEntity
    {
        //ミッショングループ番号
        int groupNumber { get; set; }

        //ミッションID
        int missionId { get; set; }
    }
}
