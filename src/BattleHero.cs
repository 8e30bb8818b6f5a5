/*
 * Wraps one hero's data together with a deck reference, so owner, position and owner name are
 * looked up live from the deck's lists and owner map each time they are read.
 */
using UnityEngine;
using Niku.Models.Data;

/// <summary>
/// バトル中のヒーロー情報を定義する.
/// </summary>
public class BattleHero<T> where T : BattlePlayer, new()
{
    private BattleDeck<T> _battleDeck;

    public BattleHero( PlayerHeroData playerHeroData, BattleDeck<T> battleDeck)
    {
        _battleDeck = battleDeck;
        this.playerHeroData = playerHeroData;
        // Reads the deck's owner map at construction, so the hero must already have an owner
        // entry; later owner changes in the deck update battlePlayer but not this value.
        realOwnerBattlePlayer = battlePlayer;
    }

    /// <summary>ヒーローデータ</summary>
    public PlayerHeroData playerHeroData { get ; set ; }

    /// <summary>ヒーローを所有しているプレイヤー</summary>
    public T battlePlayer
    {
        get {
            return _battleDeck.playerHeroOwner[playerHeroData];
        }
    }

    /// <summary>PlayerHeroDataリストの何番目か</summary>
    public int deckNumber
    {
        get {
            return _battleDeck.playerHeroList.IndexOf(playerHeroData);
        }
    }

    /// <summary>そのヒーローを所有しているプレイヤーがdeckの中で何番目に配置されているか</summary>
    public int ownerNumber
    {
        get {
            return _battleDeck.battlePlayers.IndexOf(battlePlayer);
        }
    }

    /// <summary>そのヒーローを所有しているプレイヤー名</summary>
    public string ownerName
    {
        get {
            return battlePlayer.playerHelperData.name;
        }
    }

    /// <summary>元々の所有者 例）乱入時に本来操作すべきプレイヤー</summary>
    public T realOwnerBattlePlayer { get; set; }
}
