/*
 * Describes one participant in a battle and converts it to and from a byte payload for Photon.
 * SetPhotonPlayer links the live Photon player, caches its ID and publishes the serialized payload
 * as a custom player property. rawBytes rebuilds the payload on every read. The serialize and
 * deserialize methods are virtual and return their stream, so a subclass can call the base and
 * then write or read further fields in the same order.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Niku.Models.Data;
using ExitGames.Client.Photon.LoadBalancing;

public class BattlePlayer : IRawByteSerializable
{
    #region Properties

    protected internal long _readyNextTurnTimestamp;
    protected internal int _cachedPhotonId;

    protected Player _photonPlayer;
    public List<PlayerHeroData> playerHeroDataList { get; protected set; }
    public PlayerHelperData playerHelperData { get; protected set; }
    public bool isSelf { get; protected set; }
    public int deckId { get; protected set; }
    public int playerIndex { get; set; }

    /// <summary>Disposeで値が入る、関係ない所から参照されるので削除できない.</summary>
    public int photonId
    {
        get
        {
            // Falls back to the cached ID when no Photon player is linked, as for a player built
            // from bytes.
            return _photonPlayer != null ? _photonPlayer.ID : _cachedPhotonId;
        }
    }

    /// <summary>守護神のIdとは別物（同じだけど間違わないように）.</summary>
    public int playerId
    {
        get
        {
            // Returns 0 when helper data has not been set; name likewise returns an empty string.
            return playerHelperData != null ? playerHelperData.id : 0;
        }
    }

    public string name
    {
        get
        {
            return playerHelperData != null ? playerHelperData.name : string.Empty;
        }
    }

    /// <summary>ルームのホストかどうか.(Coop専用)</summary>
    public virtual bool isHost { get; protected set; }

    /// <summary>チーム番号</summary>
    public virtual int teamNumber { get; set; }

    /// <summary>ゲーム開始.(Coop専用)</summary>
    public bool isReadyToStart { get; set; }

    /// <summary>ターン開始</summary>
    public bool isReadyToNextTurn { get; set; }

    /// <summary>バトル終了動画再生開始</summary>
    public bool isBattleClear { get;set; }
    /// <summary>バトル降参動画再生開始</summary>
    public bool isBattleGiveUp { get;set; }

    internal void SetPhotonPlayer(Player photonPlayer)
    {
        _photonPlayer = photonPlayer;
        // Caching here means photonId still returns this ID if _photonPlayer is later null.
        _cachedPhotonId = photonPlayer.ID;
        UpdatePhotonPlayerProperties();
    }

    public void UpdatePhotonPlayerProperties()
    {
        var hashtable = new ExitGames.Client.Photon.Hashtable();
        // The whole serialized player is published under the key "PP". This needs
        // playerHeroDataList and playerHelperData set, and a prior SetPhotonPlayer.
        hashtable["PP"] = rawBytes;
        _photonPlayer.SetCustomProperties(hashtable, null, false);
    }

    public void RemoveRoomReference()
    {
        _photonPlayer.RoomReference = null;
    }

    #endregion

    #region IRawByteSerializable

    public byte[] rawBytes
    {
        // Each read serializes again, so the bytes reflect the current fields.
        get { return SerializeRawBytes().Flush(); }
        
        set { DeserializeRawBytes(value); }
    }

    protected virtual ByteStream SerializeRawBytes()
    {
        // Field order is deckId, hero count as one byte, each hero's bytes, helper bytes, isHost,
        // teamNumber, playerIndex; DeserializeRawBytes must read the same order.
        ByteStream byteStream = new ByteStream();
        int deckId = this.deckId;
        byteStream.Write(ref deckId);
        // The one-byte count caps the payload at 255 heroes, and the loop uses the truncated count
        // so the written count and entries agree.
        byte playerHeroDataCount = (byte)playerHeroDataList.Count;
        byteStream.Write(ref playerHeroDataCount);
        for (int i = 0; i < playerHeroDataCount; i++)
        {
            byte[] playerHeroData = playerHeroDataList[i].rawBytes;
            byteStream.Write(ref playerHeroData);
        }
        byte[] helperData = playerHelperData.rawBytes;
        byteStream.Write(ref helperData);
        bool isHost = this.isHost;
        byteStream.Write(ref isHost);
        int teamNumber = this.teamNumber;
        byteStream.Write(ref teamNumber);
        int playerIndex = this.playerIndex;
        byteStream.Write( ref playerIndex );
        return byteStream;
    }

    protected virtual ByteStream DeserializeRawBytes(byte[] rawBytes)
    {
        ByteStream byteStream = new ByteStream(rawBytes);
        int deckId = 0;
        byteStream.Read(ref deckId);
        this.deckId = deckId;
        byte playerHeroDataCount = 0;
        byteStream.Read(ref playerHeroDataCount);
        List<PlayerHeroData> playerHeroDataList = new List<PlayerHeroData>();
        for (int i = 0; i < playerHeroDataCount; i++)
        {
            byte[] playerHeroData = null;
            byteStream.Read(ref playerHeroData);
            PlayerHeroData aPlayerHeroData = new PlayerHeroData();
            aPlayerHeroData.rawBytes = playerHeroData;
            playerHeroDataList.Add(aPlayerHeroData);
        }
        this.playerHeroDataList = playerHeroDataList;
        byte[] helperData = null;
        byteStream.Read(ref helperData);
        // Fresh objects are built for the heroes and the helper, replacing the previous list and
        // helper rather than merging into them.
        PlayerHelperData lpayerHelperData = new PlayerHelperData();
        lpayerHelperData.rawBytes = helperData;
        this.playerHelperData = lpayerHelperData;
        bool isHost = false;
        byteStream.Read(ref isHost);
        this.isHost = isHost;
        int teamNumber = this.teamNumber;
        byteStream.Read(ref teamNumber);
        this.teamNumber = teamNumber;
        int playerIndex = this.playerIndex;
        byteStream.Read( ref playerIndex );
        this.playerIndex = playerIndex;
        return byteStream;
    }
    #endregion
}
