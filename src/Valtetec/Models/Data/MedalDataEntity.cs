using Niku.Models.Data;
namespace Valtetec.Models.Data
{
    ///<summary>
    /// メダルマスターデータ
    ///</summary>
    public interface MedalDataEntity : IdentifiableEntity
    {
        /// <summary>名前</summary>
        string name { get; set; }

        /// <summary>アイコンファイル名</summary>
        string icon { get; set; }

        /// <summary>最大所持個数</summary>
        int maxAmount { get; set; }

        /// <summary>日間限界取得個数</summary>
        int dailyMaxAmount { get; set; }
    }
}
