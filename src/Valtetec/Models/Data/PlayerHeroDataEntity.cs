using System;
using Niku.Models.Data;

namespace Valtetec.Models.Data
{
    ///<summary>
    /// ユーザ所持キャラデータ <summary>
    public interface PlayerHeroDataEntity : IdentifiableLongEntity
    {
        /// <summary>キャラID</summary>
        int heroId { get; set; }
        /// <summary>レベル</summary>
        int level { get; set; }
        /// <summary>キズナ</summary>
        int kizuna { get; set; }
        /// <summary>保護状態</summary>
        bool isProtected { get; set; }
        /// <summary>経験値</summary>
        int exp { get; set; }
        /// <summary>HPステータスボーナス値</summary>
        int hpBonus { get; set; }
        /// <summary>こうげきステータスボーナス値</summary>
        int attackBonus { get; set; }
        /// <summary>スピードステータスボーナス値</summary>
        int speedBonus { get; set; }
        /// <summary>作成日</summary>
        System.DateTime createdAt { get; set; }

        /// <summary>装備アイテムコード（スロット1）</summary>
        int equipmentItemIdSlot1 { get; set; }

        /// <summary>装備アイテムコード（スロット2）</summary>
        int equipmentItemIdSlot2 { get; set; }
    }
}
