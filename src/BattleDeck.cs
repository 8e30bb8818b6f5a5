/*
 * Base for a battle deck built from several players, holding the players, the combined hero list
 * and which player owns each hero, and turning them into bytes for transfer. Subclasses supply
 * rawBytes by combining the protected Write and Read helpers. Readers must call them in the
 * writers' order, reading players and hero data before owners, because owners are stored as
 * indices into battlePlayers and matched to playerHeroList by position. Counts go out as a single
 * byte, so each list carries at most 255 entries. Debug.Log traces each step with matching tags on
 * both sides.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Niku.Models.Data;

public abstract class BattleDeck<T> : IDeckData, IRawByteSerializable where T : BattlePlayer, new()
{
    #region Deck Properties

    /// <summary>
    /// Fixed values: a battle deck has no stored deck identity of its own.
    /// </summary>
    public int deckId
    {
        get { return 0; }
    }

    public string deckName
    {
        get { return string.Empty; }
    }

    public int deckIndex
    {
        get { return 0; }
    }

    public List<PlayerHeroData> playerHeroList { get; protected set; }

    #endregion

    #region BattleDesk Properties

    public Dictionary<PlayerHeroData, T> playerHeroOwner { get; protected set; }
    public List<T> battlePlayers { get; protected set; }

    /// <summary>
    /// True for an empty player list, since All holds when there is nothing to check.
    /// </summary>
    public bool isReadyNextTurn { get { return battlePlayers.All(coopPlayer => coopPlayer.isReadyToNextTurn); } }

    #endregion

    #region BattleDeck Methods

    public T GetBattlePlayerByPlayerId(int playerId)
    {
        // Returns null when no player has that id.
        return battlePlayers.Find(player => player.playerId == playerId);
    }

    #endregion

    #region IRawByteSerializable

    public abstract byte[] rawBytes { get; set; }

    #region Serialize

    protected void WriteBattlePlayers(ByteStream byteStream)
    {
        byte playerCount = (byte)battlePlayers.Count;
        Debug.Log("#2 PlayerCount " + playerCount);
        byteStream.Write(ref playerCount);
        // Each player is written as its ushort photon id followed by its own serialized bytes;
        // ReadBattlePlayers expects exactly this pair.
        foreach (T player in battlePlayers)
        {
            ushort photonId = (ushort)player.photonId;
            Debug.Log("#2.1 PhotonId " + photonId);
            byteStream.Write(ref photonId);
            byte[] playerData = player.rawBytes;
            Debug.Log("#2.2 PlayerData ##" + playerData.Length);
            byteStream.Write(ref playerData);
        }
    }

    protected void WritePlayerHeroData(ByteStream byteStream)
    {
        byte playerHeroCount = (byte)playerHeroList.Count;
        Debug.Log("#3 PlayerHeroCount " + playerHeroCount);
        byteStream.Write(ref playerHeroCount);
        for (int i = 0; i < playerHeroList.Count; i++)
        {
            byte[] playerHeroData = playerHeroList[i].rawBytes;
            Debug.Log("#3.1 PlayerHeroData ##" + playerHeroData.Length);
            byteStream.Write(ref playerHeroData);
        }
    }

    protected void WritePlayerHeroOwners(ByteStream byteStream)
    {
        byte playerHeroCount = (byte)playerHeroList.Count;
        byte[] playerHeroOwners = new byte[playerHeroCount];
        string csv = string.Empty;
        for(int i = 0; i < playerHeroCount; i++)
        {
            // Stores the owner's position in battlePlayers. The dictionary indexer throws if a
            // hero has no owner entry, and an owner not in battlePlayers gives -1, which becomes
            // 255 as a byte.
            int ownderNumber = battlePlayers.IndexOf(playerHeroOwner[playerHeroList[i]]);
            playerHeroOwners[i] = (byte)ownderNumber;
            csv = string.Format("{0}[{1}]", csv, ownderNumber);
        }
        Debug.Log("#4 PlayerHeroOwners " + csv);
        // No separate count byte is written; the reader relies on the length carried by the
        // byte-array write and on playerHeroList read earlier.
        byteStream.Write(ref playerHeroOwners);
    }
    #endregion

    #region Deserialize

    protected void ReadBattlePlayers(ByteStream byteStream)
    {
        byte playerCount = 0;
        byteStream.Read(ref playerCount);
        Debug.Log("#2 PlayerCount " + playerCount);
        battlePlayers = new List<T>();
        for (byte i = 0; i < playerCount; i++)
        {
            ushort photonId = 0;
            byteStream.Read(ref photonId);
            Debug.Log("#2.1 PhotonId " + photonId);
            byte[] playerData = null;
            byteStream.Read(ref playerData);
            Debug.Log("#2.2 PlayerData ##" + playerData.Length);
            // new T() is why T needs a parameterless constructor. The cached photon id is set
            // after rawBytes so photonId can answer without a live Photon player.
            T player = new T();
            player.rawBytes = playerData;
            player._cachedPhotonId = photonId;
            battlePlayers.Add(player);
        }
    }

    protected void ReadPlayerHeroData(ByteStream byteStream)
    {
        byte playerHeroCount = 0;
        byteStream.Read(ref playerHeroCount);
        Debug.Log("#3 PlayerHeroCount " + playerHeroCount);
        PlayerHeroData[] playerHeroList = new PlayerHeroData[playerHeroCount];
        for (int i = 0; i < playerHeroCount; i++)
        {
            byte[] playerHeroData = null;
            byteStream.Read(ref playerHeroData);
            Debug.Log("#3.1 PlayerHeroData ##" + playerHeroData.Length);
            PlayerHeroData aPlayerHeroData = new PlayerHeroData();
            aPlayerHeroData.rawBytes = playerHeroData;
            playerHeroList[i] = aPlayerHeroData;
        }
        // Replaces the list wholesale instead of appending to it.
        this.playerHeroList = new List<PlayerHeroData>(playerHeroList);
    }

    protected void ReadPlayerHeroOwners(ByteStream byteStream)
    {
        // Needs playerHeroList and battlePlayers already read, and writes into the existing
        // playerHeroOwner dictionary rather than creating one.
        int playerHeroCount = playerHeroList.Count;
        byte[] playerHeroOwners = null;
        byteStream.Read(ref playerHeroOwners);
        string csv = string.Empty;
        if (playerHeroOwners == null)
        {
            playerHeroOwners = new byte[0];
        }
        // A missing array counts as empty, and surplus entries on either side are ignored: 5
        // heroes with 3 owner bytes assign only the first 3.
        int ownerCount = System.Math.Min(playerHeroCount, playerHeroOwners.Length);
        for (int i = 0; i < ownerCount; i++)
        {
            int ownerNumber = playerHeroOwners[i];
            // Indices past the player list, such as 255, are logged and skipped, leaving that
            // hero's owner entry unchanged.
            if (ownerNumber >= battlePlayers.Count)
            {
                Debug.LogWarning("#4 PlayerHeroOwner out of range " + ownerNumber);
                continue;
            }
            playerHeroOwner[playerHeroList[i]] = battlePlayers[ownerNumber];
            csv = string.Format("{0}[{1}]", csv, ownerNumber);
        }
        Debug.Log("#4 PlayerHeroOwners " + csv);
    }
    #endregion

    #endregion

    #region Debug

    public string playersDeckIdsCsv {
        get {
            string result = string.Empty;
            battlePlayers.ForEach((aPlayer) => {
                result += aPlayer.deckId + ",";
            });
            // Trim drops the trailing comma; an empty player list yields an empty string.
            result = result.Trim(',');
            return result;
        }
    }

    public string playersIdsCsv {
        get {
            string result = string.Empty;
            battlePlayers.ForEach((aPlayer) => {
                result += aPlayer.playerId + ",";
            });
            result = result.Trim(',');
            return result;
        }
    }

    #endregion
}
