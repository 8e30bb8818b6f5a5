using Niku.Models.Data;
namespace Valtetec.Models.Data
{
    ///<summary>
    /// プレイヤーメダルデータ
    ///</summary>
    public interface PlayerMedalDataEntity : IdentifiableEntity
    {
        //メダルID
        int medalId { get; set; }

        //所持枚数
        int amount { get; set; }
    }
}
