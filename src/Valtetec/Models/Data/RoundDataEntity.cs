using System.Collections.Generic;
using Niku.Models.Data;

namespace Valtetec.Models.Data
{
    ///<summary>
    /// ラウンド情報
    ///</summary>
    public interface RoundDataEntity : IdentifiableEntity
    {
        //ステージID
        int stageId { get; set; }

        //ラウンド番号
        int roundNo { get; set; }

        //キャンバスID
        int canvasId { get; set; }

        //BGMコード
        int bgmCode { get; set; }

        //背景ID
        int backgroundId { get; set; }

        //縄パターン種別
        int ropePatternType { get; set; }

        //ラウンド敵情報リスト
        List<RoundEnemyData> roundEnemies { get; set; }

        //ラウンドギミックマップ
        List<RoundGimmickMapData> roundGimmickMaps { get; set; }

        // トライアル
        List<int> trials { get; set; }
    }
}
