/*
 * Fills a deck panel from an IDeckData: the deck name, one hero icon with attack and speed labels
 * per slot, and the team's total HP. SetDeckData is the single entry point, and it also keeps the
 * deck and team index so subclasses and callers can read them later.
 */
using Beltelio.Scene;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// デッキを表示するパネルのAbstractクラス
/// </summary>
public abstract class AbstractDeckPanel : BaseScript
{
    #region プロパティ

    /// <summary>デッキ名ラベル</summary>
    [UnityEngine.SerializeField]
    protected UILabel deckNameLabel;

    /// <summary>合計HPラベル</summary>
    [UnityEngine.SerializeField]
    protected UILabel totalHpLabel;

    /// <summary>プレイヤー超人アイコンリスト</summary>
    [UnityEngine.SerializeField]
    protected List<PlayerHeroIcon> playerHeroIconList;

    /// <summary>攻撃力ラベルリスト</summary>
    [UnityEngine.SerializeField]
    protected List<UILabel> attackLabelList;

    /// <summary>スピードラベルリスト</summary>
    [UnityEngine.SerializeField]
    protected List<UILabel> speedLabelList;

    /// <summary>
    /// Holds the last deck passed to SetDeckData; it stays null until the first call.
    /// </summary>
    public IDeckData deckData { get; protected set; }

    public int teamIndex { get; protected set; }

    #endregion プロパティ

    #region メソッド

    /// <summary>
    /// The loop runs over playerHeroIconList.Count and uses the same i to index heroList,
    /// attackLabelList and speedLabelList, so each of them must have at least as many entries as
    /// there are icons. Heroes beyond the icon count are not shown.
    /// </summary>
    public void SetDeckData(IDeckData deckData, int teamIndex)
    {
        this.deckData = deckData;
        this.teamIndex = teamIndex;
        deckNameLabel.text = deckData.GetDeckName(AbstractEditDeckSelectPageScene.EditDeckType.Quest, deckData.deckName);

        var heroList = this.deckData.playerHeroList;
        for (var i = 0; i < playerHeroIconList.Count; i++)
        {
            var heroState    = heroList[i];
            var playerHeroIcon = playerHeroIconList[i];
            playerHeroIcon.SetPlayerHeroData(heroState, true, false);
            attackLabelList[i].text = heroState.attack.ToString();
            speedLabelList[i].text = heroState.speed.ToString();
        }
        totalHpLabel.text = this.deckData.GetTotalHp().ToString();

    }

    #endregion メソッド
}
