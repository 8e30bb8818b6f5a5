/*
 * Gives access to a drop entry's rewards as a list of up to two items, plus a fixed durability.
 */
using System.Collections.Generic;

namespace Niku.Models.Data
{
    /// <summary>
    /// 敵があるときのリワード情報参照
    /// </summary>
    /// <remarks>
    /// 現在は絆宝箱のみ。内容は同じ。違うのは敵とドロップ数
    /// </remarks>
    [System.Serializable]
    public class DropKizunaData : DropKizunaDataGenerated
    {
        #region 変数,定数

        private List<RewardData> _rewardList;

        #endregion

        #region プロパティ

        /// <summary>
        /// 絆宝箱（２回開けれる通常のやつ）かどうか
        /// </summary>
        public bool isMaxKizunaBox
        {
            // True only when both `reward` and `reward2` are present.
            get { return rewardList.Count > 1; }
        }

        /// <summary>
        /// リワード（アイテムドロップ）のリスト
        /// </summary>
        /// <remarks>
        /// この絆宝箱は２回開けれちゃう可能性がある。
        /// </remarks>
        public List<RewardData> rewardList
        {
            get
            {
                // Built once, from `reward` then `reward2`, leaving out nulls. Later changes to
                // those fields do not appear in the cached list.
                if (_rewardList == null)
                {
                    _rewardList = new List<RewardData>();
                    if (reward != null)
                    {
                        _rewardList.Add(reward);
                    }
                    if (reward2 != null)
                    {
                        _rewardList.Add(reward2);
                    }
                }
                return _rewardList;
            }
        }

        /// <summary>
        /// 耐久値
        /// </summary>
        public int durability
        {
            // Always 1, and the setter ignores whatever is assigned.
            get { return 1; }
            set { }
        }

        #endregion
    }
}
