/*
 * Draws one list row for a helper player: the leader hero icon, a friend-or-helper type label, the
 * name, the rank and a value label. SetUp takes the PlayerHelperData from the list item parameter
 * and stores it. SetSortParameter later rewrites the value label to show the stat the list is
 * sorted by, and a long press on the icon opens the hero's detail page. Both of those read the
 * stored helper, so SetPlayerHelperData must have run first.
 */
using System;
using System.Collections.Generic;
using Niku.Models.Data;

public class HelperListItem : ListItemBase
{
    private const string SpriteNameFormatMatchNum = "qst_match_num{0}";
    private const int MaxSortFieldCharacters = 25;
    /// <summary>超人Icon</summary>
    [UnityEngine.SerializeField]
    protected PlayerHeroIcon supportHeroIcon;
    /// <summary>種別ラベル</summary>
    [UnityEngine.SerializeField]
    protected SlideAbleLabel typeLabel;
    /// <summary>ユーザ名ラベル</summary>
    [UnityEngine.SerializeField]
    protected SlideAbleLabel nameLabel;
    /// <summary>ランクラベル</summary>
    [UnityEngine.SerializeField]
    protected UILabel rankLabel;
    /// <summary>絆ptラベル</summary>
    [UnityEngine.SerializeField]
    protected UILabel pointLabel;

    /// <summary>超人</summary>
    private PlayerHelperData playerHelperData { get; set; }

    public override List<SlideAbleLabel> slideAbleLabels
    {
        // Builds a new list on every read, holding the two labels that can slide.
        get { return new List<SlideAbleLabel> { typeLabel, nameLabel }; }
    }

    public override void SetUp(ListItemParam listItemParam)
    {
        base.SetUp(listItemParam);
        // itemValue must be a PlayerHelperData; any other type makes this cast throw
        // InvalidCastException.
        var worldData = (PlayerHelperData)listItemParam.itemValue;
        this.SetPlayerHelperData(worldData);
    }

    /// <summary>
    /// Every branch, the default included, overwrites the initial text. The label therefore shows a
    /// formatted stat for the active sort, or, for any other sort parameter, the friendship points:
    /// 20 for a friend and 10 otherwise.
    /// </summary>
    public virtual void SetSortParameter (SortParameter sortParameter)
    {
        var heroData = this.playerHelperData.leaderPlayerHero;

        var characterText = heroData.level.ToString();

        switch (sortParameter)
        {
            case SortParameter.Hp:
                characterText = string.Format("HP: {0}",heroData.hp);
                break;
            case SortParameter.Attack:
                characterText = string.Format("攻撃力: {0}",heroData.attack);
                break;
            case SortParameter.Speed:
                characterText = string.Format("スピード: {0}",heroData.speed);
                break;
            case SortParameter.Combo:
                characterText = heroData.comboData.name;
                break;
            case SortParameter.ReflectAndPierce:
                // Attack type Normal gets the reflect label; any other attack type gets the pierce
                // label.
                characterText = heroData.attackTypeEnum == AttackType.Normal ? "反射" : "貫通";
                break;
            case SortParameter.Kizuna:
                characterText = string.Format("絆: {0}",heroData.kizunaText);
                break;
            case SortParameter.Ability:
                // Passing int.MaxValue as the limit keeps the full ability text.
                characterText = heroData.heroData.GetTrimExcessedAbilitiesText(int.MaxValue);
                break;
            case SortParameter.HeroCategory:
                characterText = heroData.heroCategoryName;
                break;
            case SortParameter.Rarity:
                characterText = string.Format("レアリティ: {0}",heroData.rarity);
                break;
            default:
                characterText = playerHelperData.isFriend ? "20ポイント" : "10ポイント";
                break;
        }

        this.pointLabel.text = characterText;
    }

    /// <summary>プレイヤー超人を設定</summary>
    public void SetPlayerHelperData(PlayerHelperData playerHelperData)
    {
        this.playerHelperData = playerHelperData;
        this.supportHeroIcon.SetPlayerHeroData(playerHelperData.leaderPlayerHero, true, false);
        this.typeLabel.text = playerHelperData.isFriend ? "フレンド" : "助っ人";
        this.nameLabel.text = playerHelperData.name;

        this.rankLabel.text = "Rank." + playerHelperData.rank;
        // Uses the same 20/10 point text as the default branch of SetSortParameter, so the label
        // reads the same before any sort is applied.
        this.pointLabel.text = (playerHelperData.isFriend ? "20" : "10") + "ポイント";
    }

    /// <summary>
    /// Removes newlines first, then cuts the text to maxLength and appends "...". For example, a
    /// 30-character text with maxLength 25 becomes its first 25 characters plus "...". A text of 25
    /// or fewer characters comes back unchanged apart from the removed newlines.
    /// </summary>
    private string TrimExcessCharacters(string text, int maxLength)
    {
        var mergedText = text.Replace("\n", String.Empty);

        if (mergedText.Length > maxLength)
        {
            return string.Format("{0}...", mergedText.Substring(0, maxLength));
        }
        return mergedText;
    }

    public void OnLongPressedHeroIcon()
    {
        // Opens the detail page for the helper's leader hero in PlayerHero mode.
        HeroDetailPageScene.Show(this.playerHelperData.leaderPlayerHero, HeroDetailPageMode.PlayerHero, null, true, false);
    }
}
