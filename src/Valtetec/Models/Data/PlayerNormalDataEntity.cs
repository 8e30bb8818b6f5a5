using System;
using System.Collections.Generic;
using Niku.Models.Data;

namespace Valtetec.Models.Data
{
    ///<summary>
    /// プレイヤー通常情報データ
    ///</summary>
    public interface PlayerNormalDataEntity : IdentifiableEntity, PlayerMinimumDataEntity
    {
        //経験値
        int exp { get; set; }

        //スタミナ
        int stamina { get; set; }

        //最大スタミナ
        int maxStamina { get; set; }

        //スタミナ更新日時
        System.DateTime staminaUpdatedAt { get; set; }

        //通貨Money
        int money { get; set; }

        //通貨Friend掛け橋ポイント
        int friendPoint { get; set; }

        //通貨有償Crystall
        int crystal { get; set; }

        //通貨無償Crystall
        int freeCrystal { get; set; }

        //通貨有償Crystall
        int paidCrystal { get; set; }

        //キャラ所持上限
        int heroCapacity { get; set; }

        //フレンドリストの上限
        int friendCapacity { get; set; }

        //現在のデッキID
        int currentDeckID { get; set; }

        //現在のコロッセオデッキID
        int currentColiseumDeckID { get; set; }

        //現在ののソロコロッセオデッキID
        int currentSoloColiseumDeckID { get; set; }

        //現在のプレイヤーレベルの経験値
        int prevRankupExp { get; set; }

        //現在のプレイヤーレベルの次のレベルに必要な経験値
        int nextRankupExp { get; set; }

        //引継ぎパスコード持ち出し許可リクエストした通信会社種別一覧（SNSTransferType)
        List<int> sNSTransferTypes { get; set; }
    }
}
