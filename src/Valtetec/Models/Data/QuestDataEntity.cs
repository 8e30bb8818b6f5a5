using System;
using Niku.Models.Data;

namespace Valtetec.Models.Data
{
    ///<summary>
    /// クエスト情報
    ///</summary>
    public interface QuestDataEntity : IdentifiableEntity, TermEntity
    {
        //クエスト名
        string name { get; set; }
        //クエスト種別
        int type { get; set; }
        //エピソードID
        int episodeId { get; set; }
        //クエスト番号
        int questNo { get; set; }
        //解放条件クエストID
        int unlockQuestId { get; set; }
        //背景ID
        int backgroundId { get; set; }
        //代償に必要な有償ストーン
        int crystal { get; set; }
        //取得メッセージID
        int messageId { get; set; }
        //GooglePlayAchivementCode
        string googleplayAchievementCode { get; set; }
        //各クエストで入手できる最高レアリティ(1～5)
        int maxRarity { get; set; }
        //条件を満たした時に、挑戦できる相性(参照先：EnumAttribute.cs)
        int allowedAttribute { get; set; }
        //継続達成不可能の場合はtrue
        bool noContinueFlag { get; set; }
        //ストーリーで使用されるユーザヒーローID
        int heroId { get; set; }
        //助っ人API追加キャラの報酬に設定するキャラID
        int droppableHeroId { get; set; }
        //助っ人API追加キャラの報酬に設定するキャラID
        int droppableHeroId2 { get; set; }
        //助っ人API追加キャラの報酬に設定するキャラID
        int droppableHeroId3 { get; set; }
        //助っ人API追加キャラの報酬に設定するキャラID
        int droppableHeroId4 { get; set; }
        //クエストカテゴリ ストーリー用(1：成長, 2：ちかっぱ強い, 3：トレーニング 4:変更なし) 成長カテゴリの場合は、進化素材としての出現数が装備アイテムより20％多くなる
        int category { get; set; }
        //期間限定クエストクリア必須チケット ID
        int requiredTicketId { get; set; }
        //期間限定クエストクリア必須コロセウム級ID 表記ゆれ注意（GradeMap）
        int limitColiseumGradeId { get; set; }
        //ステータスアップフラグ
        int attributeUpFlag { get; set; }
        //途中離脱不可能クエストフラグ
        bool isUnreservable { get; set; }
        //新規ステージマッピングモード
        Boolean newMappingFlag { get; set; }
    }
}
