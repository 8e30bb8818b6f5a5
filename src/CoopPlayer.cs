/*
 * Models one cooperative battle participant on top of BattlePlayer. Only a player who is both host
 * and self starts ready. Players built from a network Player cache its ID and fill the rest from
 * that player's "PP" custom property bytes through rawBytes.
 */
using ExitGames.Client.Photon.LoadBalancing;
using Niku.Models.Data;
using System.Collections.Generic;

public class CoopPlayer : BattlePlayer, IRawByteSerializable
{
    private CoopPlayer(bool isHost, bool isSelf, int deckId, Player photonPlayer)
    {
        this.isHost = isHost;
        this.isSelf = isSelf;
        this.deckId = deckId;
        this.isReadyToStart = isHost && isSelf;
        _photonPlayer = photonPlayer;
        _cachedPhotonId = photonPlayer.ID;
    }

    /// <summary>
    /// Delegates to the five-argument public constructor with null hero and helper data, giving an
    /// empty player for rawBytes to fill.
    /// </summary>
    public CoopPlayer() : this(false, false, 0 , null, null) {}

    public CoopPlayer(bool isHost, bool isSelf, int deckId, List<PlayerHeroData> playerHeroDataList = null, PlayerHelperData playerHelperData = null)
    {
        this.isHost = isHost;
        this.isSelf = isSelf;
        this.deckId = deckId;
        this.isReadyToStart = isHost && isSelf;
        this.playerHeroDataList = playerHeroDataList;
        this.playerHelperData = playerHelperData;
    }

    public bool wasReadyToNextTurn
    {
        get;
        set;
    }

    public static CoopPlayer NewInstanceFromPhotonPlayer(bool isSelf, Player photonPlayer)
    {
        // A missing or non-byte-array "PP" property yields null here.
        byte[] playerData = photonPlayer.CustomProperties["PP"] as byte[];

        CoopPlayer coopPlayer = new CoopPlayer(false, isSelf, 0, photonPlayer);
        coopPlayer.rawBytes = playerData;

        return coopPlayer;
    }
}
