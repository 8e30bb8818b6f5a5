using Niku.Models.Data;
namespace Valtetec.Models.Data
{
    ///<summary>
    /// メダル交換アイテムデータ
    ///</summary>
    public interface MedalExchangeItemDataEntity : IdentifiableEntity
    {
        /// <summary>表示順</summary>
        int priority { get; set; }

        /// <summary>メダル交換ID</summary>
        int medalExchangeId { get; set; }

        /// <summary>アイテム種別の定数</summary>
        int itemType { get; set; }

        /// <summary>アイテムID(キャラクターID、消費アイテムID)</summary>
        int itemId { get; set; }

        /// <summary>アイテム数</summary>
        int itemAmount { get; set; }

        /// <summary>アイテムオプションJSON</summary>
        string itemOptJson { get; set; }

        /// <summary>交換回数制限</summary>
        int exchangeLimit { get; set; }

        /// <summary>メダルID</summary>
        int medalId { get; set; }

        /// <summary>必要なメダル数</summary>
        int medalAmount { get; set; }

        /// <summary>New</summary>
        bool isNew { get; set; }
    }
}
