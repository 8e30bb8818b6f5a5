using System;
using System.Collections.Generic;
using Niku.Models.Data;

namespace Valtetec.Models.Data
{
    ///<summary>
    /// メッセージデータ
    ///</summary>
    public interface MessageBoxDataEntity : IdentifiableEntity
    {
        // <summary>タイトル
        string title { get; set; }

        // <summary>説明文
        string description { get; set; }

        // <summary>状態
        int status { get; set; }

        // <summary>重要フラグ
        bool isImportant { get; set; }

        /// <summary>作成日</summary>
        System.DateTime createdAt { get; set; }

        // <summary>報酬リスト
        List<RewardData> rewards { get; set; }
    }
}
