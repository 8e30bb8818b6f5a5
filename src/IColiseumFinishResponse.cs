using System.Collections.Generic;
using Niku;
using Niku.Models.Data;

/// <summary>
/// Result of a finished coliseum battle; rewards tied to the win or loss are kept apart from
/// rewards granted regardless of outcome.
/// </summary>
public interface IColiseumFinishResponse
{
    /// <summary>
    /// 勝敗に関わる報酬リスト
    /// </summary>
    List<RewardData> BattleRewards { get; }

    /// <summary>
    /// 勝敗に伴わない報酬リスト
    /// </summary>
    List<RewardData> SpecialFinishRewards { get; }

    /// <summary>
    /// 連勝報酬判定フラグ
    /// </summary>
    bool IsWinningStreak { get; }

    /// <summary>
    /// 獲得メダル数
    /// </summary>
    int EarnedMoney { get; }

    /// <summary>
    /// 戦闘した勇者達に与えられた経験値
    /// </summary>
    int EarnedExp { get; }

    /// <summary>
    /// 獲得した友好関係ポイント
    /// </summary>
    int EarnedFriendPoint { get; }

    /// <summary>
    /// 友好度を更新した勇者のものと一致する PlayerFriend.Id
    /// </summary>
    List<int> PlayerFriendIds { get; }
}
