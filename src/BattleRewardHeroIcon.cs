/*
 * Wraps a RewardHeroIcon as a list row. The list hands each row a ListItemParam whose itemValue
 * carries an ItemParam, and SetUp passes that ItemParam's hero data and display flags straight to
 * the icon.
 */
using UnityEngine;

using Niku.Models.Data;

public class BattleRewardHeroIcon : ListItemBase
{
    #region Class

    /// <summary>
    /// Per-row payload; isShowLevel defaults to true and the other flags to false, so a caller
    /// passing only hero data gets a level-showing, non-rankup icon.
    /// </summary>
    public class ItemParam
    {
        public PlayerHeroData playerHeroData;
        public string spriteName = string.Empty;
        public bool isRankup;
        public bool isShowLevel;
        public bool isBackPage;

        public ItemParam(PlayerHeroData playerHeroData, string spriteName = "", bool isRankup = false, bool isShowLevel = true, bool isBackPage = false)
        {
            this.playerHeroData = playerHeroData;
            this.spriteName     = spriteName;
            this.isRankup       = isRankup;
            this.isShowLevel    = isShowLevel;
            this.isBackPage     = isBackPage;
        }
    }

    #endregion

    #region Field

    [SerializeField]
    private RewardHeroIcon rewardHeroIcon;

    private BattleRewardHeroIcon.ItemParam itemParam;

    #endregion

    #region Properties

    public RewardHeroIcon RewardHeroIcon
    {
        get
        {
            return this.rewardHeroIcon;
        }
    }

    #endregion

    #region Public Methods

    public override void SetUp(ListItemParam listItemParam)
    {
        base.SetUp(listItemParam);

        // itemValue must be a BattleRewardHeroIcon.ItemParam; any other type makes this cast throw
        // InvalidCastException.
        this.itemParam = (BattleRewardHeroIcon.ItemParam)listItemParam.itemValue;

        this.rewardHeroIcon.SetPlayerHeroData(this.itemParam.playerHeroData, this.itemParam.spriteName, this.itemParam.isRankup, this.itemParam.isShowLevel, this.itemParam.isBackPage);
    }

    #endregion
}
