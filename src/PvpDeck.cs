/*
 * Keeps the PvP roster sorted by player index, then by Photon id. From that roster it builds the
 * eight-hero battle list, each hero's owner and, in team play, each player's partner. AddPlayer
 * and the remove methods change battlePlayers. SetupHeroList must run once the roster is complete,
 * since it reads players by position and snapshots them into initialBattlePlayers. When players
 * drop out, ReassignPlayerHeroOwner moves their heroes to their partners. rawBytes writes and
 * reads players, hero data and owners in one fixed order.
 */
using System.Collections.Generic;
using System.Linq;
using Niku.Models.Data;

public class PvpDeck : BattleDeck<PvpPlayer>
{
    public List<PvpHero> pvpHeroList { get; private set; }

    public List<PvpPlayer> teamAPlayers
    {
        get
        {
            // Returns a fresh list on each read, so changing it does not touch battlePlayers.
            // Players with a team number other than 1 or 2 appear in neither team.
            return (battlePlayers != null) ? battlePlayers.Where(player => player.teamNumber == 1).ToList() : new List<PvpPlayer>();
        }
    }

    public List<PvpPlayer> teamBPlayers
    {
        get
        {
            return (battlePlayers != null) ? battlePlayers.Where(player => player.teamNumber == 2).ToList() : new List<PvpPlayer>();
        }
    }
    
    public override byte[] rawBytes
    {
        get
        {
            // The three sections must be read back in the order they are written; the setter
            // mirrors this order.
            ByteStream byteStream = new ByteStream();
            WriteBattlePlayers(byteStream);
            WritePlayerHeroData(byteStream);
            WritePlayerHeroOwners(byteStream);
            return byteStream.Flush();
        }
        set
        {
            ByteStream byteStream = new ByteStream(value);
            ReadBattlePlayers(byteStream);
            ReadPlayerHeroData(byteStream);
            ReadPlayerHeroOwners(byteStream);
        }
    }

    private class PvpPlayerSorter : IComparer<PvpPlayer>
    {
        public int Compare(PvpPlayer a, PvpPlayer b)
        {
            // Orders by playerIndex and breaks ties by photonId. As (index, photon id) pairs,
            // (1,7), (1,3), (0,9) sort to (0,9), (1,3), (1,7).
            int result = a.playerIndex.CompareTo(b.playerIndex);

            if (result == 0)
            {
                result = a.photonId.CompareTo(b.photonId);
            }

            return result;
        }
    }


    public List<PvpPlayer> initialBattlePlayers { get; private set; }

    public PvpDeck()
    {
        battlePlayers = new List<PvpPlayer>();
        pvpHeroList = new List<PvpHero>();
        playerHeroList = new List<PlayerHeroData>();
        playerHeroOwner = new Dictionary<PlayerHeroData, PvpPlayer>();
        _teamPartner = new Dictionary<PvpPlayer, PvpPlayer>();
        initialBattlePlayers = new List<PvpPlayer>();
    }

    public bool AddPlayer(PvpPlayer player)
    {
        // Duplicates are matched by playerHelperData.id, not by reference. Sorting after each add
        // keeps positions ordered for SetupHeroList.
        if (CheckIsPlayerExist(player))
            return false;

        battlePlayers.Add(player);
        battlePlayers.Sort(new PvpPlayerSorter());
        return true;
    }

    public bool CheckIsPlayerExist(PvpPlayer player)
    {
        return this.battlePlayers.Exists(existingPlayer =>
            existingPlayer.playerHelperData.id == player.playerHelperData.id);
    }

    public void RemovePlayer(PvpPlayer player)
    {
        // Removes only the first player with the same helper id. The remaining order is kept, so
        // no re-sort is needed.
        for (var i = 0; i < battlePlayers.Count; i++)
        {
            var battlePlayer = battlePlayers[i];
            if (battlePlayer.playerHelperData.id == player.playerHelperData.id)
            {
                battlePlayers.RemoveAt(i);
                break;
            }
        }
    }

    public PvpPlayer RemovePlayerPhotonID(int photonID)
    {
        // Returns null when no player has that Photon id; otherwise it returns the removed player.
        int playerIndex = this.battlePlayers.FindIndex(obj => obj.photonId == photonID);
        if (playerIndex < 0) return null;
        var player = this.battlePlayers[playerIndex];
        this.battlePlayers.RemoveAt(playerIndex);
        return player;
    }

    /// <summary>
    /// Maps each team player to their partner. It is filled only in team setup and read by
    /// ReassignPlayerHeroOwner.
    /// </summary>
    Dictionary<PvpPlayer, PvpPlayer> _teamPartner;

    public void SetupHeroList(bool isSoloPvp)
    {
        playerHeroList.Clear();
        playerHeroOwner.Clear();
        _teamPartner.Clear();


        if (isSoloPvp)
        {
            // Solo play needs at least two players with four heroes each. Entries 0 to 3 belong to
            // player 0 and entries 4 to 7 to player 1, and no partners are set.
            playerHeroList.Add(battlePlayers[0].playerHeroDataList[0]);
            playerHeroList.Add(battlePlayers[0].playerHeroDataList[1]);
            playerHeroList.Add(battlePlayers[0].playerHeroDataList[2]);
            playerHeroList.Add(battlePlayers[0].playerHeroDataList[3]);
            
            playerHeroList.Add(battlePlayers[1].playerHeroDataList[0]);
            playerHeroList.Add(battlePlayers[1].playerHeroDataList[1]);
            playerHeroList.Add(battlePlayers[1].playerHeroDataList[2]);
            playerHeroList.Add(battlePlayers[1].playerHeroDataList[3]);


            playerHeroOwner[playerHeroList[0]] = battlePlayers[0];
            playerHeroOwner[playerHeroList[1]] = battlePlayers[0];
            playerHeroOwner[playerHeroList[2]] = battlePlayers[0];
            playerHeroOwner[playerHeroList[3]] = battlePlayers[0];

            playerHeroOwner[playerHeroList[4]] = battlePlayers[1];
            playerHeroOwner[playerHeroList[5]] = battlePlayers[1];
            playerHeroOwner[playerHeroList[6]] = battlePlayers[1];
            playerHeroOwner[playerHeroList[7]] = battlePlayers[1];
        }
        else
        {

            // Team play needs four players with two heroes each. The order is player 0 hero 0,
            // player 1 hero 0, player 0 hero 1, player 1 hero 1, then the same pattern for players
            // 2 and 3.
            playerHeroList.Add(battlePlayers[0].playerHeroDataList[0]);
            playerHeroList.Add(battlePlayers[1].playerHeroDataList[0]);

            playerHeroList.Add(battlePlayers[0].playerHeroDataList[1]);
            playerHeroList.Add(battlePlayers[1].playerHeroDataList[1]);

            playerHeroList.Add(battlePlayers[2].playerHeroDataList[0]);
            playerHeroList.Add(battlePlayers[3].playerHeroDataList[0]);

            playerHeroList.Add(battlePlayers[2].playerHeroDataList[1]);
            playerHeroList.Add(battlePlayers[3].playerHeroDataList[1]);

            playerHeroOwner[playerHeroList[0]] = battlePlayers[0];
            playerHeroOwner[playerHeroList[1]] = battlePlayers[1];
            playerHeroOwner[playerHeroList[2]] = battlePlayers[0];
            playerHeroOwner[playerHeroList[3]] = battlePlayers[1];
            playerHeroOwner[playerHeroList[4]] = battlePlayers[2];
            playerHeroOwner[playerHeroList[5]] = battlePlayers[3];
            playerHeroOwner[playerHeroList[6]] = battlePlayers[2];
            playerHeroOwner[playerHeroList[7]] = battlePlayers[3];


            // Partners are 0 with 1 and 2 with 3. Add throws on a duplicate key, but the Clear
            // above empties the map first.
            _teamPartner.Add(battlePlayers[0], battlePlayers[1]);
            _teamPartner.Add(battlePlayers[1], battlePlayers[0]);

            _teamPartner.Add(battlePlayers[2], battlePlayers[3]);
            _teamPartner.Add(battlePlayers[3], battlePlayers[2]);

        }


        pvpHeroList.Clear();


        // Builds one PvpHero per list entry, in the same order, each constructed with this deck.
        for (var i = 0; i < playerHeroList.Count; i++)
        {
            var pvpHero = new PvpHero(playerHeroList[i], this);
            pvpHeroList.Add(pvpHero);
        }


        // Copies the list so later removals leave the starting roster intact; the player objects
        // themselves are shared.
        initialBattlePlayers = new List<PvpPlayer>(battlePlayers);
    }

    public void ReassignPlayerHeroOwner()
    {
        // Changes are gathered first, because assigning into playerHeroOwner while enumerating it
        // makes the enumerator throw. Each owner no longer in battlePlayers is looked up in
        // _teamPartner, which is empty after a solo setup, so the lookup then throws
        // KeyNotFoundException. The partner is used even if it has also left.
        List<KeyValuePair<PlayerHeroData, PvpPlayer>> pairsToReassign = new List<KeyValuePair<PlayerHeroData, PvpPlayer>>();
        foreach (var pair in playerHeroOwner)
        {
            var playerHeroData = pair.Key;
            var playerOwner = pair.Value;

            if (!battlePlayers.Contains(playerOwner))
            {
                var soulMate = _teamPartner[playerOwner];
                pairsToReassign.Add(new KeyValuePair<PlayerHeroData, PvpPlayer>(playerHeroData, soulMate));
            }
        }

        foreach (var pair in pairsToReassign)
        {
            playerHeroOwner[pair.Key] = pair.Value;
        }
    }
    
}
