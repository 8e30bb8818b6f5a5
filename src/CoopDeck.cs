/*
 * Tracks who is in a cooperative battle and which heroes they bring to it. AddPlayer keeps
 * battlePlayers sorted by photonId and rebuilds the interleaved hero list, hero owners and
 * CoopHero wrappers. After the host calls LockDeck, the hero order is fixed and players who leave
 * no longer trigger a rebuild. Other clients adopt the host's locked deck through SyncDeck against
 * a deserialized deck, or through rawBytes. Two timed lists, players waiting to rejoin and players
 * late for the turn sync, are advanced by deltaTime through the Update methods, which hand back
 * whoever passed the limit.
 */
using Niku.Models.Data;
using System;
using System.Collections.Generic;
using System.Linq;

public class CoopDeck : BattleDeck<CoopPlayer>
{
    public const int MAX_PLAYER = 4;
    /// <summary>
    /// One hero slot per possible player, so the interleaved hero list is built to fill four slots.
    /// </summary>
    public const int SLOT_COUNT = MAX_PLAYER;

    /// <summary>
    /// Players who dropped mid-battle and may still rejoin, each paired with seconds waited;
    /// checked against CoopSession.ExtendedTimeout.
    /// </summary>
    private List<KeyValuePair<CoopPlayer, float>> _pendingPlayers;
    /// <summary>
    /// Players not yet ready for the next turn, each paired with seconds waited; checked against
    /// CoopSession.SyncTimeout.
    /// </summary>
    private List<KeyValuePair<CoopPlayer, float>> _syncTimeoutPlayers;

    public CoopDeck()
    {
        isLocked = false;
        battlePlayers = new List<CoopPlayer>();
        coopHeroList = new List<CoopHero>();
        playerHeroList = new List<PlayerHeroData>();
        playerHeroOwner = new Dictionary<PlayerHeroData, CoopPlayer>();
        _pendingPlayers = new List<KeyValuePair<CoopPlayer, float>>();
        _syncTimeoutPlayers = new List<KeyValuePair<CoopPlayer, float>>();
    }

    public List<CoopHero> coopHeroList { get; private set;}

    public List<CoopPlayer> initialCoopPlayers { get; private set; }

    /// <summary>
    /// True when no player is still unready, so an empty deck also counts as ready.
    /// </summary>
    public bool isReadyToStart
    {
        get
        {
            return battlePlayers.Exists(coopPlayer => !coopPlayer.isReadyToStart) == false;
        }
    }

    /// <summary>
    /// Null when no player in battlePlayers is flagged as host, for example after the host has been
    /// removed.
    /// </summary>
    public CoopPlayer hostPlayer
    {
        get
        {
            return battlePlayers.Find(aPlayer => aPlayer.isHost);
        }
    }

    public CoopPlayer ownPlayer { get; private set; }

    public bool isLocked { get; private set; }

    /// <summary>
    /// Duplicates are found by playerHelperData.id, not by photonId, so the same account cannot
    /// occupy two seats.
    /// </summary>
    public bool AddPlayer(CoopPlayer player)
    {
        bool alreadyInside = battlePlayers.Exists(existingPlayer => existingPlayer.playerHelperData.id == player.playerHelperData.id);

        if (alreadyInside == true)
        {
            return false;
        }

        if (player.isSelf)
        {
            ownPlayer = player;
        }

        battlePlayers.Add(player);
        // Sorting by photonId gives every client the same player order, which
        // RefreshPlayerHeroList and LockDeck's 1-based playerIndex depend on.
        battlePlayers.Sort((x, y) => x.photonId.CompareTo(y.photonId));

        RefreshPlayerHeroList();

        return true;
    }

    /// <summary>
    /// Matches by playerHelperData.id and removes only the first match; an unknown player leaves
    /// the list unchanged.
    /// </summary>
    public void RemovePlayer(CoopPlayer player)
    {
        for (int playerIndex = 0; playerIndex < battlePlayers.Count; playerIndex++)
        {
            if (battlePlayers[playerIndex].playerHelperData.id == player.playerHelperData.id)
            {
                battlePlayers.RemoveAt(playerIndex);
                break;
            }
        }

        // A locked deck keeps its hero order, so only an unlocked deck rebuilds the hero list.
        if (isLocked == false)
        {
            RefreshPlayerHeroList();
        }
    }

    /// <summary>
    /// Identity here is photonId; a new entry starts its wait at zero seconds.
    /// </summary>
    public bool AddSyncTimeoutPlayer(CoopPlayer player)
    {
        bool alreadyInside = _syncTimeoutPlayers.Exists(timedPlayer => timedPlayer.Key.photonId == player.photonId);
        if (alreadyInside == true)
        {
            return false;
        }

        _syncTimeoutPlayers.Add(new KeyValuePair<CoopPlayer,float>(player, 0f));
        return true;
    }

    public bool RemoveSyncTimeoutPLayer(CoopPlayer player)
    {
        int removeIndex = _syncTimeoutPlayers.FindIndex(timedPlayer => timedPlayer.Key.photonId == player.photonId);
        if (removeIndex > -1)
        {
            _syncTimeoutPlayers.RemoveAt(removeIndex);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Queues every player still not ready for the next turn; players already queued keep their
    /// accumulated time because AddSyncTimeoutPlayer skips duplicates.
    /// </summary>
    public void StartSyncTimeout()
    {
        foreach (CoopPlayer playerInMatch in battlePlayers)
        {
            if (playerInMatch.isReadyToNextTurn == false)
            {
                AddSyncTimeoutPlayer(playerInMatch);
            }
        }
    }

    public void ResetSyncTimeout()
    {
        _syncTimeoutPlayers.Clear();
    }

    public void UpdatePendingPlayerList(bool removeTimeoutPlayers, float deltaTime, out List<CoopPlayer> timedOutPlayers)
    {
        UpdateCoopPlayerTimer(CoopSession.ExtendedTimeout, _pendingPlayers, removeTimeoutPlayers, deltaTime, out timedOutPlayers);
    }

    public void UpdateSyncTimeoutPlayerList(bool removeTimeoutPlayers, float deltaTime, out List<CoopPlayer> timedOutPlayers)
    {
        UpdateCoopPlayerTimer(CoopSession.SyncTimeout, _syncTimeoutPlayers, removeTimeoutPlayers, deltaTime, out timedOutPlayers);
    }

    /// <summary>
    /// KeyValuePair is immutable, so each entry is rebuilt with the new time and written back into
    /// the list. Time only advances for the host's own entry, or for every entry when this client
    /// is the host. Example: an entry at 0.9 with deltaTime 0.2 becomes 1.1 and is reported if that
    /// exceeds timelimit. timedOutPlayers stays null when nobody timed out or when
    /// removeTimeoutPlayers is false.
    /// </summary>
    private void UpdateCoopPlayerTimer(float timelimit, List<KeyValuePair<CoopPlayer, float>> timedPlayerList, bool removeTimeoutPlayers, float deltaTime, out List<CoopPlayer> timedOutPlayers)
    {
        timedOutPlayers = null;

        for (int timedPlayerIndex = 0; timedPlayerIndex < timedPlayerList.Count; timedPlayerIndex++)
        {
            KeyValuePair<CoopPlayer, float> timedPlayer = timedPlayerList[timedPlayerIndex];
            if (timedPlayer.Key.isHost == true || ownPlayer.isHost == true)
            {
                timedPlayer = new KeyValuePair<CoopPlayer,float>(timedPlayer.Key, timedPlayer.Value + deltaTime);
            }

            if (removeTimeoutPlayers == true
                && timedPlayer.Value > timelimit)
            {
                if (timedOutPlayers == null)
                {
                    timedOutPlayers = new List<CoopPlayer>();
                }
                timedOutPlayers.Add(timedPlayer.Key);
            }

            timedPlayerList[timedPlayerIndex] = timedPlayer;
        }

        // Removal is deferred until after the loop so the index-based walk above never skips an
        // entry.
        if (timedOutPlayers != null)
        {
            timedOutPlayers.ForEach(aPlayer =>
                {
                    timedPlayerList.RemoveAll(match => match.Key == aPlayer);
                });
        }
    }

    /// <summary>
    /// Returns whether joiningActorNr was waiting to rejoin. If it was, restores the player's
    /// pre-disconnect turn readiness, clears the saved value and drops the pending entry.
    /// </summary>
    public bool ContainsPendingPlayer(int joiningActorNr)
    {
        CoopPlayer revivePlayer = null;
        bool ret = _pendingPlayers.Any(arg =>
        {
            if (arg.Key.photonId == joiningActorNr)
            {
                revivePlayer = arg.Key;
                revivePlayer.isReadyToNextTurn = revivePlayer.wasReadyToNextTurn;
                revivePlayer.wasReadyToNextTurn = false;
                Debug.LogWarning("Rejoin member " + revivePlayer.photonId + " " + revivePlayer.isReadyToNextTurn + " " + revivePlayer.wasReadyToNextTurn);
                return true;
            }
            return false;
        });

        if (ret == true)
        {
            // Done outside Any because the list must not be modified while it is being enumerated.
            _pendingPlayers.RemoveAll(match => match.Key.photonId == revivePlayer.photonId);
        }

        return ret;
    }

    public bool HasPendingPlayer()
    {
        return _pendingPlayers.Count > 0;
    }

    /// <summary>
    /// Has three outcomes. A player still fighting who is not force-removed stays in battlePlayers,
    /// is queued as pending, and null is returned. A player who has cleared the battle is returned
    /// without removal. Otherwise the player is removed, and inheritor is set only when a non-host
    /// leaves a locked deck.
    /// </summary>
    public CoopPlayer RemovePlayerPhotonID(int photonID, out CoopPlayer inheritor, bool forceRemove = false)
    {
        inheritor = null;

        if (battlePlayers == null)
        {
            Crittercism.LeaveBreadcrumb("CoopDeck#RemovePlayerPhotonId battlePlayers == null");
            return null;
        }

        int index = battlePlayers.FindIndex(obj => obj.photonId == photonID);
        if (index < 0) 
        {
            return null;
        }

        // When the photonId is unknown or battlePlayers is null, null is returned and nothing
        // changes.
        CoopPlayer removedPlayer = battlePlayers[index];

        // check if the player didn't already cleared battle
        if (removedPlayer.isBattleClear == false
            && removedPlayer.isBattleGiveUp == false
            && forceRemove == false)
        {
            // avoid adding the pending twice
            bool alreadyInsidePendingList = _pendingPlayers.Exists(match => match.Key.photonId == removedPlayer.photonId);

            if (alreadyInsidePendingList == false)
            {
                // store last state
                removedPlayer.wasReadyToNextTurn = removedPlayer.isReadyToNextTurn;
                // remove ready to proceed as it is not synced and causing error running out of nextfullstate
                removedPlayer.isReadyToNextTurn = false;
                _pendingPlayers.Add(new KeyValuePair<CoopPlayer,float>(removedPlayer, 0));    
            }

            return null;
        }

        // A player who has cleared the battle is returned but stays in battlePlayers.
        if (removedPlayer.isBattleClear == true)
        {
            return removedPlayer;
        }

        battlePlayers.RemoveAt(index);

        // When the deck is locked, the hero order stays. The leaver's heroes are handed to the
        // host, which may be null and leaves a breadcrumb. A leaving host reassigns nothing.
        if (isLocked == true)
        {
            if (removedPlayer.isHost == false)
            {
                inheritor = hostPlayer;
                if (inheritor == null)
                {
                    Crittercism.LeaveBreadcrumb("CoopDeck#RemovePlayerPhotonId hostPlayer == null");
                }

                for (int playerHeroIndex = 0; playerHeroIndex < coopHeroList.Count; playerHeroIndex++)
                {
                    if (coopHeroList[playerHeroIndex].battlePlayer == removedPlayer)
                    {
                        playerHeroOwner[coopHeroList[playerHeroIndex].playerHeroData] = inheritor;
                    }
                }
            }
        }
        else
        {
            RefreshPlayerHeroList();
        }

        return removedPlayer;
    }

    /// <summary>
    /// Only the host locks. Players get 1-based playerIndex in photonId order, the heroes are
    /// reordered, and the current players are kept as initialCoopPlayers for later syncing.
    /// </summary>
    public void LockDeck(List<int> sortOrder)
    {
        if (ownPlayer.isHost == true)
        {
            isLocked = true;
            for (int playerIndex = 0; playerIndex < battlePlayers.Count; playerIndex++)
            {
                battlePlayers[playerIndex].playerIndex = playerIndex + 1;
            }
            SetSortOrder(sortOrder);

            initialCoopPlayers = new List<CoopPlayer>(battlePlayers);
        }
    }

    /// <summary>
    /// sortOrder[k] is the new position of the hero now at index k. Example: [2,0,1] gives arr
    /// [1,2,0], so the new list is old[1], old[2], old[0]. sortOrder must be a permutation of
    /// 0..Count-1, or FindIndex yields -1. playerHeroOwner keeps working because the same
    /// PlayerHeroData objects are reused as keys.
    /// </summary>
    private void SetSortOrder(List<int> sortOrder)
    {
        if (ownPlayer.isHost)
        {
            var arr = new List<int>();
            for (var i = 0; i < sortOrder.Count; i++)
            {
                arr.Add(sortOrder.FindIndex(sort => sort == i));
            }

            var list = new List<PlayerHeroData>();
            var coopHero = new List<CoopHero>();
            for (int i = 0; i < arr.Count; i++)
            {
                list.Add(playerHeroList[arr[i]]);
                coopHero.Add(new CoopHero(playerHeroList[arr[i]], this));
            }
            playerHeroList = list;
            coopHeroList = coopHero;
        }
    }

    public void UnlockDeck()
    {
        isLocked = false;

        RefreshPlayerHeroList();
    }

    /// <summary>
    /// Makes a non-host deck mirror the host deck. It reconciles players and initial players,
    /// copies the hero order, maps each owner onto the local player with the same photonId, and
    /// locks. Returns false on any mismatch, and otherwise true only if this client's own player is
    /// still present.
    /// </summary>
    public bool SyncDeck(CoopDeck otherDeck)
    {
        // The local player list is snapshotted first so it can be reconciled against the host's
        // initial players separately from the current ones.
        initialCoopPlayers = new List<CoopPlayer>(battlePlayers);

        bool success = EqualizeList(otherDeck.battlePlayers, battlePlayers);
        if (success == false)
        {
            return false;
        }

        success = EqualizeList(otherDeck.initialCoopPlayers, initialCoopPlayers);
        if (success == false)
        {
            return false;
        }

        playerHeroList = new List<PlayerHeroData>(otherDeck.playerHeroList);

        playerHeroOwner = new Dictionary<PlayerHeroData, CoopPlayer>();
        foreach (PlayerHeroData playerHeroData in playerHeroList)
        {
            // The dictionary indexer requires every hero in the other deck to have an owner entry.
            int ownerPhotonId = otherDeck.playerHeroOwner[playerHeroData].photonId;
            playerHeroOwner[playerHeroData] = battlePlayers.Find(coopPlayer => coopPlayer.photonId == ownerPhotonId);
        }

        coopHeroList = new List<CoopHero>();
        foreach (PlayerHeroData tempPlayerHeroData in playerHeroList)
        {
            coopHeroList.Add(new CoopHero(tempPlayerHeroData, this));
        }

        // playerHeroList was just copied from otherDeck, so this compares the copy's ids to the
        // source order.
        for (int playerHeroIndex = 0; playerHeroIndex < playerHeroList.Count; playerHeroIndex++)
        {
            if (playerHeroList[playerHeroIndex].id != otherDeck.playerHeroList[playerHeroIndex].id)
            {
                return false;
            }
        }

        isLocked = true;

        return battlePlayers.Exists(aPlayer => aPlayer.isSelf);
    }

    /// <summary>
    /// Makes targetList match sourceList in members and order, then copies each source playerIndex
    /// across. Players are matched by helper id plus the source's _cachedPhotonId, since
    /// deserialized source players carry only that cached id. Returns false if the count or the
    /// order still differs.
    /// </summary>
    private bool EqualizeList(List<CoopPlayer> sourceList, List<CoopPlayer> targetList)
    {
        List<CoopPlayer> playersToRemove = new List<CoopPlayer>();
        foreach (CoopPlayer ourPlayer in targetList)
        {
            // Copied into a local so the lambda captures this player rather than the loop
            // variable; it hides the ownPlayer property only inside this loop.
            CoopPlayer ownPlayer;
            ownPlayer = ourPlayer;
            if (sourceList.Exists(otherPlayer => otherPlayer.playerHelperData.id == ownPlayer.playerHelperData.id
                                                 && otherPlayer._cachedPhotonId == ownPlayer.photonId) == false)
            {
                playersToRemove.Add(ownPlayer);
            }
        }

        playersToRemove.ForEach(aPlayer =>
        {
            targetList.RemoveAll(player => player.playerHelperData.id == aPlayer.playerHelperData.id);
        });

        for (int playerIndex = 0; playerIndex < sourceList.Count; playerIndex++)
        {
            CoopPlayer otherPlayer = sourceList[playerIndex];
            if (targetList.Exists(ownPlayer => ownPlayer.playerHelperData.id == otherPlayer.playerHelperData.id
                                               && ownPlayer.photonId == otherPlayer._cachedPhotonId) == false)
            {
                // Inserting at the source index lets the later order check pass when the target
                // only lacked that player.
                targetList.Insert(playerIndex, otherPlayer);
            }
        }

        if (sourceList.Count != targetList.Count)
        {
            return false;
        }

        for (int playerIndex = 0; playerIndex < sourceList.Count; playerIndex++)
        {
            if (sourceList[playerIndex].photonId != targetList[playerIndex].photonId
                || sourceList[playerIndex].playerHelperData.id != targetList[playerIndex].playerHelperData.id)
            {
                return false;
            }

            targetList[playerIndex].playerIndex = sourceList[playerIndex].playerIndex;
        }

        return true;
    }

    /// <summary>
    /// Layout per player is a ushort photonId, the player's raw bytes and an sbyte playerIndex,
    /// after a single byte count; a null initialCoopPlayers is written as zero players.
    /// </summary>
    private void WriteInitialCoopPlayers(ByteStream byteStream)
    {
        List<CoopPlayer> playersToWrite = initialCoopPlayers ?? new List<CoopPlayer>();
        byte initialPlayersCount = (byte)playersToWrite.Count;
        Debug.Log("#5 InitialPlayersCount " + initialPlayersCount);
        byteStream.Write(ref initialPlayersCount);

        foreach(CoopPlayer coopPlayer in playersToWrite)
        {
            ushort photonId = (ushort)coopPlayer.photonId;
            Debug.Log("#5.1 PhotonId " + photonId);
            byteStream.Write(ref photonId);

            var playerData = coopPlayer.rawBytes;
            Debug.Log("#5.2 PlayerData ##" + playerData.Length);
            byteStream.Write(ref playerData);

            var playerIndex = (sbyte)coopPlayer.playerIndex;
            Debug.Log("#5.3 PlayerIndex ##" + playerIndex);
            byteStream.Write(ref playerIndex);
        }
    }

    /// <summary>
    /// Mirrors WriteInitialCoopPlayers field for field. It builds bare CoopPlayers whose photonId
    /// is known only through _cachedPhotonId, which EqualizeList relies on.
    /// </summary>
    private void ReadInitialCoopPlayers(ByteStream byteStream)
    {
        byte initialPlayersCount = 0;
        byteStream.Read(ref initialPlayersCount);
        Debug.Log("#5 InitialPlayersCount " + initialPlayersCount);
        initialCoopPlayers = new List<CoopPlayer>();
        for (byte initialPlayerIndex = 0; initialPlayerIndex < initialPlayersCount; initialPlayerIndex++)
        {
            ushort photonId = 0;
            byteStream.Read(ref photonId);
            Debug.Log("#5.1 PhotonId " + photonId);

            byte[] playerData = null;
            byteStream.Read(ref playerData);
            Debug.Log("#5.2 PlayerData ##" + playerData.Length);

            sbyte playerIndex = 0;
            byteStream.Read(ref playerIndex);
            Debug.Log("#5.3 PlayerIndex " + playerIndex);

            CoopPlayer coopPlayer = new CoopPlayer();
            coopPlayer.rawBytes = playerData;
            coopPlayer._cachedPhotonId = photonId;
            coopPlayer.playerIndex = playerIndex;
            initialCoopPlayers.Add(coopPlayer);
        }
    }

    #region SERIALIZATION
    /// <summary>
    /// Field order is lock flag, battle players, hero data, hero owners, initial players; the
    /// setter must read in exactly this order.
    /// </summary>
    public override byte[] rawBytes
    {
        get
        {
            ByteStream byteStream = new ByteStream();

            bool isDeckLocked = isLocked;
            Debug.Log("#1 IsLocked " + isDeckLocked);
            byteStream.Write(ref isDeckLocked);
            WriteBattlePlayers(byteStream);
            WritePlayerHeroData(byteStream);
            WritePlayerHeroOwners(byteStream);
            WriteInitialCoopPlayers(byteStream);

            return byteStream.Flush();
        }

        set
        {
            ByteStream byteStream = new ByteStream(value);

            bool locked = false;
            byteStream.Read(ref locked);
            Debug.Log("#1 IsLocked " + locked);
            isLocked = locked;
            ReadBattlePlayers(byteStream);
            ReadPlayerHeroData(byteStream);
            ReadPlayerHeroOwners(byteStream);
            ReadInitialCoopPlayers(byteStream);
        }
    }
    #endregion

    #region PRIVATE
    /// <summary>
    /// Rebuilds heroes round-robin, one hero per player per round. Rounds run until the slot
    /// counter passes four: two players give p0h0, p1h0, p0h1, p1h1. Three players run two rounds
    /// and give six. Four players run one round. A single player gets no heroes.
    /// </summary>
    private void RefreshPlayerHeroList ()
    {
        playerHeroList.Clear();
        playerHeroOwner.Clear();

        int playerHeroDataIndex = 0;

        if (battlePlayers.Count > 1)
        {
            for (int slotIndex = 0; slotIndex < SLOT_COUNT; slotIndex++)
            {
                for (int playerIndex = 0; playerIndex < battlePlayers.Count; playerIndex++)
                {
                    PlayerHeroData playerHero = battlePlayers[playerIndex].playerHeroDataList[playerHeroDataIndex];
                    playerHeroList.Add(playerHero);
                    playerHeroOwner[playerHero] = battlePlayers[playerIndex];
                    // The slot counter advances per hero added; the decrement below cancels the
                    // outer loop's own increment.
                    slotIndex++;
                }

                slotIndex--;
                playerHeroDataIndex++;
            }
        }

        // CoopHero wrappers are recreated in the same order as playerHeroList.
        coopHeroList.Clear();
        for (int playerHeroIndex = 0; playerHeroIndex < playerHeroList.Count; playerHeroIndex++)
        {
            coopHeroList.Add(new CoopHero(playerHeroList[playerHeroIndex], this));
        }
    }
    #endregion
}
