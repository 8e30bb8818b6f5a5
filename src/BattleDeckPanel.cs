/*
 * Shows one battle deck page together with the helper banner, and marks the deck member that
 * duplicates the player's own hero used as helper. SetBattleDeckData stores the data, fills the
 * shared deck display through the base class, picks the banner sprite from isMeAsHelper and
 * toggles the mask objects. The two read-only properties read from the stored data, so they work
 * only after that call.
 */
using System.Collections.Generic;
using Niku.Models.Data;
using UnityEngine;

/// <summary>
/// バトルデッキパネル.
/// </summary>
public class BattleDeckPanel : AbstractDeckPanel
{
    /// <summary>
    /// フレンドバナースプライト名.
    /// </summary>
    private const string FriendSpriteName = "bg_teamSingle_friend";

    /// <summary>
    /// 自キャラヘルパーバナースプライト名.
    /// </summary>
    private const string MyHeroSpriteName = "bg_teamSingle_you";

    /// <summary>
    /// ヘルパーテキストスプライト.
    /// </summary>
    [SerializeField]
    private UISprite helperTextTitle = null;

    /// <summary>
    /// マスク表示用ゲームオブジェクトリスト（特別控え含む）.
    /// </summary>
    [SerializeField]
    private List<GameObject> maskGameObject = null;

    /// <summary>
    /// バトルデッキデータ.
    /// </summary>
    private BattleDeckData battleDeckData;

    /// <summary>
    /// 同じ超人がいるか否か.
    /// </summary>
    public bool isMeAsHelperAndHasSameHero
    {
        get { return this.battleDeckData.isMeAsHelperAndHasSameHero; }
    }

    public int sameHeroIndex
    {
        get { return this.battleDeckData.sameHeroIndex; }
    }

    /// <summary>
    /// バトルデッキ情報をセットする.
    /// </summary>
    /// <param name="battleDeckData">バトルデッキ情報.</param>
    /// <param name="teamIndex">総合デッキインデックス.</param>
    public void SetBattleDeckData(BattleDeckData battleDeckData, int teamIndex)
    {
        this.battleDeckData = battleDeckData;

        this.SetDeckData(battleDeckData, teamIndex);

        // The player's own hero and a friend's hero get different banner sprites, and
        // MakePixelPerfect then resizes the sprite to the chosen one's native size.
        this.helperTextTitle.spriteName =
            battleDeckData.isMeAsHelper ? MyHeroSpriteName : FriendSpriteName;

        this.helperTextTitle.MakePixelPerfect();

        // Example: sameHeroIndex 1 turns masks 0 and 2 off and mask 1 on. The fourth entry is
        // switched on whenever this branch runs, so the list needs at least four objects here.
        // Without a duplicate, every entry in the list is hidden.
        if (battleDeckData.isMeAsHelperAndHasSameHero)
        {
            for (int i = 0; i < 3; i++)
            {
                if (i == battleDeckData.sameHeroIndex)
                {
                    this.maskGameObject[i].SetActive(true);
                }
                else
                {
                    this.maskGameObject[i].SetActive(false);
                }
            }

            this.maskGameObject[3].SetActive(true);
        }
        else
        {
            for (int i = 0; i < this.maskGameObject.Count; i++)
            {
                this.maskGameObject[i].SetActive(false);
            }
        }
    }
}
