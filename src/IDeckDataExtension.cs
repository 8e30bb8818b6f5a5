/*
 * Extension helpers that summarize a deck's hero list and choose a display name for the deck.
 */
using System.Collections.Generic;
using System.Linq;
using Niku.Models.Data;
#region IDeckData Extension
public static class IDeckDataExtension
{
    /// <summary>合計HP</summary>
    public static int GetTotalHp(this IDeckData deckData)
    {
        // Sum gives 0 for an empty hero list.
        return deckData.playerHeroList.Sum((aData) => { return aData.hp; });
    }

    /// <summary>合計スピード</summary>
    public static int GetTotalSpeed(this IDeckData deckData)
    {
        return deckData.playerHeroList.Sum((aData) => { return aData.speed; });
    }

    /// <summary>最大レアリティ</summary>
    public static int GetMaxRarity(this IDeckData deckData)
    {
        // Max throws InvalidOperationException when the hero list is empty, unlike the sums above.
        return deckData.playerHeroList.Max(aData => aData.rarity);
    }

    /// <summary>属性リスト.</summary>
    public static List<HeroAttribute> GetHeroAttributeList(this IDeckData deckData)
    {
        // Keeps hero order and duplicates, with one attribute per hero.
        var attributeList = deckData.playerHeroList.Select(aData=>{
            return aData.heroAttribute;
        }).ToList();
        return attributeList;
    }

    /// <summary>ヒーローのPlayerIdリスト.</summary>
    public static List<long> GetPlayerHeroIdList(this IDeckData deckData)
    {
        return deckData.playerHeroList.Select(p => p.id).ToList();
    }

    /// <summary>デッキ名</summary>
    public static string GetDeckName(this IDeckData deckData, AbstractEditDeckSelectPageScene.EditDeckType type, string inputText)
    {
        // A non-empty inputText keeps the deck's stored deckName. The text itself is never
        // returned; it only decides whether a default replaces the name.
        string deckName = deckData.deckName;
        if (string.IsNullOrEmpty(inputText))
        {
            deckName = GetDefaultDeckName(type, deckData);
        }
        return deckName;
    }

    private static string GetDefaultDeckName(AbstractEditDeckSelectPageScene.EditDeckType type, IDeckData deckData)
    {
        string defaultDeckName = string.Empty;
        switch(type)
        {
            case AbstractEditDeckSelectPageScene.EditDeckType.Quest:
            case AbstractEditDeckSelectPageScene.EditDeckType.SoloColiseum:
                // deckIndex is zero-based, so index 0 gives "team1". Coliseum uses the "tag"
                // prefix instead, and any other type yields an empty string.
                defaultDeckName = string.Format("team{0}", deckData.deckIndex + 1);
                break;
            case AbstractEditDeckSelectPageScene.EditDeckType.Coliseum:
                defaultDeckName = string.Format("tag{0}", deckData.deckIndex + 1);
                break;
        }
        return defaultDeckName;
    }
}
#endregion
