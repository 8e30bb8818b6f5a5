namespace Valtetec.Models.Data
{
    ///<summary>
    /// 報酬データ インターフェイス
    ///</summary>
    public interface RewardDataEntity
    {
        /// <summary>アイテム種別の定数</summary> 
        int itemType { get; set; }

        /// <summary>アイテムID(キャラクターID、消費アイテムID)</summary> 
        int itemId { get; set; }

        ///<summary>アイテム数</summary>
        int itemAmount { get; set; }

        /// <summary>アイテムオプションJSON</summary> 
        string itemOptJson { get; set; }
    }
}
