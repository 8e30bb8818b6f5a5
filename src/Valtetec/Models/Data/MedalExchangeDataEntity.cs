using Niku.Models.Data;
namespace Valtetec.Models.Data
{
    ///<summary>
    /// メダル交換データ
    ///</summary>
    public interface MedalExchangeDataEntity : IdentifiableEntity, TermEntity
    {
        /// <summary>名前</summary>
        string name { get; set; }

        /// <summary>説明</summary>
        string description { get; set; }

        /// <summary>MedalExchangeType</summary>
        int type { get; set; }
    }
}
