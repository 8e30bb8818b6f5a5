/*
 * A PvP participant that appends a shougo point to the base player's byte form and can be rebuilt
 * from a Photon player's custom properties. Its grade and grade group are looked up from that
 * point.
 */
using Beltelio;
using Niku.Models.Data;
using System.Collections.Generic;
using UnityEngine;


public class PvpPlayer : BattlePlayer, IRawByteSerializable
{
    public PvpPlayer() : this(false, 0, 0) { }
    public PvpPlayer(bool isSelf, int deckId, int shougoPoint, List<PlayerHeroData> playerHeroDataList = null, PlayerHelperData playerHelperData = null)
    {
        this.isSelf = isSelf;
        this.deckId = deckId;
        this.shougoPoint = shougoPoint;
        this.playerHeroDataList = playerHeroDataList;
        this.playerHelperData = playerHelperData;
    }

    public override bool isHost
    {
        // False when no Photon player is attached, as with instances built by the constructors.
        get { return _photonPlayer != null ? _photonPlayer.IsMasterClient : false; }
    }
    public bool isTagMatchReady { get; set; } 

    public int shougoPoint { get; protected set; }

    public int shougoGrade { get { return ColiseumGradeMapData.GetColiseumGradeMapDataByPoint(shougoPoint).id; } } 

    public int shougoGradeGroup { get { return ColiseumGradeMapData.GetColiseumGradeMapDataByPoint(shougoPoint).coliseumGradeGroupId; } }

    public float totalHeroSpeed
    {
        get
        {
            float heroSpeed = 0.0f;

            // Throws when playerHeroDataList is null, which is how the parameterless constructor
            // leaves it.
            foreach (var playerHeroData in playerHeroDataList)
            {
                heroSpeed += playerHeroData.speed;
            }

            return heroSpeed;
        }
    }

    public static PvpPlayer NewInstanceFromPhotonPlayer(ExitGames.Client.Photon.LoadBalancing.Player photonPlayer)
    {

        // rawBytes is null if the property entry is not a byte array. The object initializer runs
        // after the constructor, so rawBytes is assigned last.
        var rawBytes = photonPlayer.CustomProperties[MultiplayerHashTag.PLAYER_PROPERTIES] as byte[];
        
        return new PvpPlayer () 
        {
            _photonPlayer = photonPlayer,
            _cachedPhotonId = photonPlayer.ID,
            rawBytes = rawBytes
        };

    }

    #region IRawByteSerializable

    protected override ByteStream SerializeRawBytes()
    {
        ByteStream byteStream = base.SerializeRawBytes();

        int tempShougoPoint = shougoPoint;
        // shougoPoint is appended after the base fields, and DeserializeRawBytes reads it from the
        // same position.
        byteStream.Write(ref tempShougoPoint);

        return byteStream;
    }

    protected override ByteStream DeserializeRawBytes(byte[] rawBytes)
    {
        var byteStream = base.DeserializeRawBytes(rawBytes);

        var tempShougoPoint = shougoPoint;
        byteStream.Read(ref tempShougoPoint);
        shougoPoint = tempShougoPoint;

        return byteStream;
    }
    #endregion
}
