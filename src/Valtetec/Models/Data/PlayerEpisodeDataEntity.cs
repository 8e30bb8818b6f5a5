namespace Valtetec.Models.Data
{
    ///<summary>
    /// プレイヤーエピソードデータ
    ///</summary>
    public interface PlayerEpisodeDataEntity
    {
        //エピソードID
        int episodeId { get; set; }
    }
}
