using Niku.Models.Data;
namespace Valtetec.Models.Data
{
    ///<summary>
    /// プレイヤー素材アイテムデータ
    ///</summary>
    public interface PlayerMaterialDataEntity : IdentifiableEntity
    {
        //素材ID
        int materialId { get; set; }

        //所持素材
        int amount { get; set; }
    }
}
