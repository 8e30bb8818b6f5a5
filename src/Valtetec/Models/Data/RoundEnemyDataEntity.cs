using System;
using Niku.Models.Data;

namespace Valtetec.Models.Data
{
    ///<summary>
    /// ラウンド敵情報
    ///</summary>
    public interface RoundEnemyDataEntity : IdentifiableEntity
    {
        //SDキャラクターID
        int sdCharacterId { get; set; }

        //キャラクター情報ID
        int characterInfoId { get; set; }

        //キャラID
        int heroId { get; set; }
        
        //攻撃数値
        int attack { get; set; }
        
        //防御数値
        int defence { get; set; }
        
        //速度数値
        int speed { get; set; }
        
        //ノックバック値
        int knockbackWeight { get; set; }
        
        //HP
        int hp { get; set; }
        
        // サイズ
        int size { get; set; }
        
        //敵ＡＩ番号
        int enemyAiNumber { get; set; }
        
        //攻撃パターン種別
        int enemyAttackPatternType { get; set; }
        
        //スペシャルID
        int specialId { get; set; }
        
        //ヒーロースペシャルID
        int tagSpecialId { get; set; }
        
        //ゲーム開始演出
        string startSerif { get; set; }
        
        //撃退演出
        string defeatSerif { get; set; }
        
        //残数
        int lifeBarNum { get; set; }
        
        //憑依時間
        int overBodyDuration { get; set; }
        
        //憑依種別
        int overBodyType { get; set; }
        
        //憑依敵ID
        int overBodyEnemyId { get; set; }

        //憑依演出
        string overBodySerif { get; set; }

        // 憑依中フラグ
        Boolean isInOverBody { get; set; }

        //召喚フラグ 0:通常、1:召喚
        Boolean summonsFlag { get; set; }

        //敵罠ID
        int enemyTrapId { get; set; }

        //ボス,雑魚敵
        int isBoss { get; set; }

        // x座標
        int x { get; set; }

        // y座標
        int y { get; set; }

        // 報酬
        RewardData reward { get; set; }
        /// <summary>コンボ</summary>
        int comboId { get; set; }
        /// <summary>カットインで喋る人</summary>
        int cutinHeroId { get; set; }

        //報酬の個数の拡張
        int enemyItemId { get; set; }
        //コンボランク
        int comboRank { get; set; }
        //属性(味方属性→敵)
        int attribute { get; set; }

        //罠テーブルの検索用
        Int32 trapType { get; set; }

        // トラップターン数
        Int32 trapTurn { get; set; }

        // 新ステージ用EnemyPatternDataのマッチングデータ
        Int32 newEnemyMappingId { get; set; }

        // 新憑依用EnemyPatternDataのマッチングデータ
        Int32 newOverBodyId { get; set; }

        //スペシャル攻撃数値
        int specialAttack { get; set; }

        //ヒーロースペシャル攻撃数値
        int tagSpecialAttack { get; set; }

        //コンボ攻撃数値
        int comboAttack { get; set; }
    }
}
