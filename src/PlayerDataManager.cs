/*
 * Holds the current player's normal data, spreads a full player snapshot into the per-type player
 * data stores, and raises onChange once the data is in place. It also builds the local player's
 * CoopPlayer and PvpPlayer from the decks currently selected in SectionDataManager, and looks up
 * the heroes that the helper deck refers to.
 */
using Niku;
using Niku.Models;
using Niku.Models.Data;
using System;
using System.Collections.Generic;
using UnityEngine;

public class PlayerDataManager : AbstractDataManager
{
    public static PlayerDataManager instance
    {
		get { return SingletonContainer.GetInstance< PlayerDataManager >(); }
	}

	/// <summary>
	/// Starts as an empty PlayerNormalData so playerData can be read before any server data
	/// arrives.
	/// </summary>
	private PlayerNormalData _playerData = new PlayerNormalData();
	public PlayerNormalData playerData
	{
		get {return _playerData;}
	}

    /// <summary>
    /// Raised through Call after a full snapshot, or after a normal-data update that asks for
    /// notification.
    /// </summary>
    public event Action onChange;

    public void SetPlayerLargeData(PlayerLargeData playerLargeData)
    {
        // ClearData runs first so the stores are rebuilt from the snapshot alone.
        // SetPlayerNormalData is told not to notify, so onChange fires only once, after every
        // store is filled.
        ClearData();

        SetPlayerNormalData(playerLargeData, false);
        PlayerRegularDeckData.PutDeckDataList(playerLargeData.decks);
        PlayerColiseumTagDeckData.PutDeckDataList(playerLargeData.coliseumDecks);
        PlayerColiseumSingleDeckData.PutDeckDataList(playerLargeData.soloColiseumDecks);
        PlayerMedalData.PutDataList(playerLargeData.medals);
        PlayerHeroData.PutDataList(playerLargeData.heros);
        PlayerMaterialData.PutDataList(playerLargeData.materials);
        PlayerHeroCollectionData.PutDataList(playerLargeData.collections);
        PlayerQuestData.PutDataList(playerLargeData.quests);
        PlayerStageData.PutDataList(playerLargeData.stages);
        PlayerTrialData.PutDataList(playerLargeData.trials);
        PlayerTicketData.PutDataList(playerLargeData.tickets);
        PlayerHelperDeckData.PutPlayerHelperDeckData(playerLargeData.helperDeck);
        PlayerShopPresentAgeData.PutPlayerShopPresentAgeData(playerLargeData.shopPresentAge);
        PlayerBattleSerifData.PutDataList(playerLargeData.battleSerifs);
        PlayerGachaTicketData.PutDataList(playerLargeData.gachaTickets);
        PlayerLoginCampaignData.PutDataList(playerLargeData.loginCampaigns);
        // Panel missions are stored only when the feature is enabled; otherwise the snapshot's
        // panel missions are ignored.
        if (PanelMissionHelper.isPanelMissionEnabled) PlayerPanelMissionData.PutDataList(playerLargeData.panelMissions);
        PlayerColiseumGradeData.PutPlayerColiseumGradeData(playerLargeData.coliseumGrade);
        PlayerReturnMatchPointData.PutPlayerReturnMatchPointData(playerLargeData.returnMatchPoint);

        onChange.Call();
    }

    public void SetPlayerNormalData(PlayerNormalData playerNormalData, bool notifyChange = true)
    {
        // Besides replacing the data, copies the player code and ID as strings into
        // ApplicationLogic and updates the crash reporter's user name, so later reports carry the
        // new identity.
        _playerData = playerNormalData;

        ApplicationLogic.instance.playerCode = _playerData.playerCode.ToString();
        ApplicationLogic.instance.playerId = _playerData.id.ToString();
        Crittercism.SetUsername(ApplicationLogic.instance.crittercismUsername);

        if (notifyChange) onChange.Call();
    }

	public CoopPlayer CreateCoopPlayer(bool isHost)
	{
	    // Uses the battle section's deck; ToPlayerHelperData takes the first hero in it as the
	    // helper leader.
	    IDeckData coopDeckData = SectionDataManager.instance.battleSectionData.battleDeckData;
        List<PlayerHeroData> playerHeroList = coopDeckData.playerHeroList;
        PlayerHelperData playerHelperData = ToPlayerHelperData(coopDeckData);

        CoopPlayer coopPlayer = new CoopPlayer(isHost, true, coopDeckData.deckId, playerHeroList, playerHelperData);
        return coopPlayer;
	}

    public PvpPlayer CreatePVPPlayer()
    {
        IDeckData pvpDeckData = SectionDataManager.instance.pvpSectionData.pvpDeckData;
        List<PlayerHeroData> playerHeroList = pvpDeckData.playerHeroList;

        PlayerHelperData playerHelperData = ToPlayerHelperData(pvpDeckData);

        // Unlike the co-op player, the PvP player also carries the coliseum grade points as
        // shougoPoint.
        PvpPlayer pvpPlayer = new PvpPlayer(isSelf: true, deckId: pvpDeckData.deckId, shougoPoint: PlayerColiseumGradeData.GetPlayerColiseumGradeData().point, playerHeroDataList: playerHeroList, playerHelperData: playerHelperData);
        return pvpPlayer;
    }

    /// <summary>
    /// Describes the local player as a helper built from playerData. The deck must hold at least
    /// one hero because index 0 becomes the leader, and isFriend is always false here.
    /// </summary>
    private PlayerHelperData ToPlayerHelperData(IDeckData playerDeck)
    {
        return new PlayerHelperData()
        {
            id = playerData.id,
            name = playerData.name,
            rank = playerData.rank,
            playerCode = playerData.playerCode,
            leaderPlayerHero = playerDeck.playerHeroList[0],
            isFriend = false
        };
    }

    /// <summary>
    /// Looks up the hero whose ID PlayerHelperDeckData.GetSixStarId returns; GetMaxFiveStar does
    /// the same with GetFiveStarId.
    /// </summary>
    public PlayerHeroData GetMaxSixStar()
    {
        long playerHeroId = PlayerHelperDeckData.GetSixStarId();
        return GetDataByLongId<PlayerHeroData>(playerHeroId);
    }

    public PlayerHeroData GetMaxFiveStar()
    {
        long playerHeroId = PlayerHelperDeckData.GetFiveStarId();
        return GetDataByLongId<PlayerHeroData>(playerHeroId);
    }
}
