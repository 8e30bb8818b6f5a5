namespace Valtetec.Models.Data
{
    ///<summary>
    /// プレイヤーアイテム
    ///</summary>
    public interface PlayerItemDataEntity
    {
        ///<summary>上限</summary>
        int max { get; set; }

        ///<summary>現在の個数</summary>
        int currentAmount { get; set; }

        ///<summary>アイテム種類</summary>
        int itemType { get; set; }
    }
}
