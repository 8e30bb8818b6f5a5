/*
 * Holds the state of one battle section: the choices made before a fight (episode, stage, quest,
 * helper, deck, sub-events), the server's init data (quest hash, rounds, kizuna drops), the clear
 * responses and the cooperative-play session. Before a battle, SetPlayerStageData,
 * SetHelpersResponseJson and one of the init-response setters fill this state. SaveBattleData
 * writes the selection and the raw response JSON, encrypted, into PlayerPrefsX with a version
 * stamp, and LoadBattleData rebuilds the same state through SetJsonString. HasBattleData wipes
 * saved data whose stamp differs from Config.version. Resume and shot data live in separate
 * encrypted files, and reward label sprite names are collected into battleRewardLabelContainer
 * after a clear.
 */
using Beltelio.Util;
using Newtonsoft.Json;
using Niku.Models.Data;
using Niku.Models.Data.Response;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

public class BattleSectionData : AbstractSectionData
{
    public enum RoomType
    {
        None,
        AllStory,
        AllEvent,
        Quest,
    }

    /// <summary>
    /// RewardSpriteName maps each of these values to a label sprite name.
    /// </summary>
    public enum RewardType
    {
        HostClear,
        ClearCount,
        NoContinue,
        StageClear,
        SpeedClear,
        KizunaReward,
    }

    /// <summary>
    /// Used both to encrypt in SaveBattleData and to decrypt in LoadBattleData, so the two must
    /// share it.
    /// </summary>
    private const string PASSPHRASE = "BATTLE_DATA_PASSPHRASE_PLACEHOLDER"; 
    private const string HOST_CLEAR_REWARD_SPRITENAME = "txt_clrLabel_leader";
    private const string NO_CONTINUE_REWARD_SPRITENAME = "txt_clrLabel_nocon";
    private const string STAGE_CLEAR_REWARD_SPRITENAME = "txt_clrLabel_stage";
    private const string SPEED_CLEAR_REWARD_SPRITENAME = "txt_clrLabel_speed";
    /// <summary>
    /// The {0} slot takes the deck id from GetDeckId, so deck id 2 yields "txt_clrLabel_2p".
    /// </summary>
    private const string KIZUNA_REWARD_SPRITENAME_FORMAT = "txt_clrLabel_{0}p";

    public EpisodeData.Type episodeType { get; set; }
    public PlayerQuestData playerQuestData { get; set; }
    public PlayerStageData playerStageData { get; private set; }

    private IDeckData _battleDeckData;
    public ComicData currentComicData { get; set; }
    public List<QuestSubEventData> questSubEventDataList { get; private set; }
    public RoomType roomType { get; set; }
    public PlayerHelperData playerHelperData { get; set; }
    public PlayerNormalData beforePlayerData { get; set; }
    /// <summary>
    /// Read and written through PlayerPrefsX rather than a field, so every instance sees the same
    /// value; it reads false when the key is absent.
    /// </summary>
    public bool isReturnMatch
    {
        get { return PlayerPrefsX.GetBool("is_return_match", false); }
        set { PlayerPrefsX.SetBool("is_return_match", value); }
    }

    /// <summary>
    /// While the tutorial is not completed the getter returns TutorialDeckData.instance whatever
    /// was assigned; the stored deck is returned only once the tutorial is done.
    /// </summary>
    public IDeckData battleDeckData
    {
        get 
        {
            IDeckData data = _battleDeckData;
            if (!TutorialManager.instance.isTutorialCompleted)
            {
                data = TutorialDeckData.instance;
            }
            return data;
        }
        set { _battleDeckData = value; }
    }

    /// <summary>
    /// A maxRarity of 0 means no rarity limit, and missing quest data is treated the same way.
    /// </summary>
    public bool isNoLimitRarityQuest
    {
        get
        {
            if(playerQuestData != null)
            {
                return playerQuestData.maxRarity == 0;
            }
            else
            { 
                return true;
            }
        }
    }

    public string questHash { get; private set; }
    public List<RoundData> roundDataList { get; private set; }
    public List<DropKizunaData> dropKizunaDataList { get; private set; }

    public QuestClearResponse questClearResponse { get; set; }
    public TutorialClearResponse tutorialClearResponse { get; set; }
    public bool isGameOver { get; set; }

    /// <summary>
    /// Reads through playerStageData, so it reflects the last SetPlayerStageData call, or
    /// PlayerStageData.Null from the constructor before that.
    /// </summary>
    public StageData stageData
    {
        get { return playerStageData.stageData; }
    }
    /// <summary>
    /// Saved battle data is stamped with this value, and HasBattleData discards saved data whose
    /// stamp differs.
    /// </summary>
    internal string battleDataVersion
    {
        get { return Config.version; }
    }

    public bool isMultiMode { get; set; }
    public bool isHost { get; set; }

    public CoopPlayer myCoopPlayer { get; set; }

    public CoopSession coopSession { get; set; }

    public bool useRoomTagID { get; set; }

    public string roomTagID { get; set; }

    public bool isKizunaLimit { get; set; }

    public bool isLevelLimit { get; set; }

    public List<CoopPlayer> coopPlayers { get; set; }

    /// <summary>
    /// Both flags are copied from SettingsManager once in the constructor, so later settings
    /// changes do not reach an existing instance.
    /// </summary>
    public bool coopVibrationEnable { get; private set; }
    public bool coopRoomVibrationEnable { get; private set; }

    public string ClearCountRewardSpriteName
    {
        get { return _clearCountSpriteName; }
    }

    /// <summary>
    /// References start as Null objects and empty collections so the dump and lookups can read them
    /// before any response arrives; coopKizunaPlayerIndex must exist here because
    /// GetDropKizunaPlayerIndex reads it without a check.
    /// </summary>
    public BattleSectionData()
        : base()
    {
        playerQuestData = PlayerQuestData.Null;
        playerStageData = PlayerStageData.Null;
        questSubEventDataList = new List<QuestSubEventData>();
        isMultiMode = false;
        playerHelperData = PlayerHelperData.Null;
        battleDeckData = BattleDeckData.Null;
        questHash = string.Empty;
        roundDataList = new List<RoundData>();
        dropKizunaDataList = new List<DropKizunaData>();
        questClearResponse = new QuestClearResponse();
        tutorialClearResponse = new TutorialClearResponse();
        isGameOver = false;
        coopKizunaPlayerIndex = new Dictionary<long, int>();
        coopVibrationEnable = SettingsManager.instance.coopVibrationEnable;
        coopRoomVibrationEnable = SettingsManager.instance.coopRoomVibrationEnable;
        myCoopPlayer = null;
        coopSession = null;
        coopPlayers = new List<CoopPlayer>();
    }

    /// <summary>
    /// ダンプするテキストを取得
    /// </summary>
    /// <returns>文字列</returns>
    public string GetDumpedText()
    {
        // Output is grouped into four blocks: the selection before battle, data received before
        // battle, data received after it, and co-op details, one value per line.
        StringBuilder result = new StringBuilder();
        result.Append("■ 通常共闘共用 バトル前選択情報 -----\n");
        result.Append("episodeType=" + episodeType + "\n");
        result.Append("playerQuestData.questId=" + playerQuestData.questId + " " + playerQuestData.questData.name + "\n");
        result.Append("playerStageData.stageId=" + playerStageData.stageId + " " + playerStageData.stageData.name + "\n");
        result.Append("roomType=" + roomType.ToString() + "\n");
        result.Append("playerHelperData.id=" + playerHelperData.id + " " + playerHelperData.name + "\n");

        result.Append("questSubEventDataList.Count=" + questSubEventDataList.Count + "\n");
        // After the count, each sub-event's label text gets its own line.
        questSubEventDataList.ForEach(aSubEvent =>
        {
            result.Append(aSubEvent.labelText + "\n");
        });

        result.Append("battleDeckData.deckId=" + battleDeckData.deckId + "\n");
                           
        result.Append("\n");
        result.Append("■ 通常共闘共用 バトル前受信情報 -----\n");
        result.Append("questHash=" + questHash + "\n");
        result.Append("roundDataList.Count=" + roundDataList.Count + "\n");
        result.Append("dropKizunaDataList.Count=" + dropKizunaDataList.Count + "\n");

        result.Append("\n");
        result.Append("■ 通常共闘共用 バトル後受信情報 -----\n");
        result.Append("questClearResponse=" + questClearResponse + "\n");

        result.Append("\n");
        result.Append("tutorialClearResponse=" + tutorialClearResponse + "\n");

        result.Append("\n");
        result.Append("■ 共闘用 -----\n");
        result.Append("isMultiMode=" + isMultiMode + "\n");
        result.Append("isHost=" + isHost + "\n");
        // String concatenation turns null into empty text, so an unset player or session prints as
        // "myCoopPlayer=" with nothing after it.
        result.Append("myCoopPlayer=" + myCoopPlayer + "\n");
        result.Append("coopSession=" + coopSession + "\n");
        result.Append("useRoomTagID=" + useRoomTagID + "\n");
        result.Append("roomTagID=" + roomTagID + "\n");
         
        result.Append("coopPlayers.Count=" + coopPlayers.Count + "\n");
        coopPlayers.ForEach(aPlayer =>
        {
            result.Append(aPlayer.playerId + "\n");
        });
        result.Append("coopVibrationEnable=" + coopVibrationEnable + "\n");

        return result.ToString();
    }

    /// <summary>
    /// Not stored on this object: the JSON is kept in HelperCacheManager under stageData.questId,
    /// so stage data must be set before reading or writing it, or another quest's entry is used.
    /// </summary>
    private string helperResponseJson
    {
        get { return HelperCacheManager.instance.GetHelpersResponseJson(stageData.questId); }
        set { HelperCacheManager.instance.SetHelpersResponseJson(stageData.questId, value); }
    }

    /// <summary>
    /// True only when the current rank is strictly higher than the rank in beforePlayerData, which
    /// SetJsonString captures at load time.
    /// </summary>
    public bool isRankuped
    {
        get { return beforePlayerData.rank < playerDataManager.playerData.rank; }
    }

    /// <summary>
    /// The clear-count label depends on whether the quest is a wars-tower quest.
    /// </summary>
    private string _clearCountSpriteName
    {
        get { return playerQuestData.isWarsTower ? "txt_clrLabel_breakThrough" : "txt_clrLabel_clear"; }
    }

    /// <summary>
    /// Helper id 0 means no helper was chosen, so dummy friend data for the player themself is
    /// built under the quest's rarity limit; any other id is looked up in the cached helpers
    /// response.
    /// </summary>
    private void SetPlayerHelperId(int helperId)
    {
        if (helperId == 0)
        {
            playerHelperData = FriendData.CreateDummyMeAsFriendData(isNoLimitRarityQuest);
        }
        else
        {
            var helpersResponse = JsonConvert.DeserializeObject<HelpersResponse>(helperResponseJson);
            playerHelperData = helpersResponse.helpers.Find(aData => aData.id == helperId);
            // An id missing from the cached list falls back to PlayerHelperData.Null.
            playerHelperData = (playerHelperData != null) ? playerHelperData : PlayerHelperData.Null;
        }
    }

    /// <summary>
    /// Quest data is derived from the stage's questId here, so stage and quest stay consistent;
    /// assigning the stage alone would leave the old quest in place.
    /// </summary>
    public void SetPlayerStageData(PlayerStageData playerStageData)
    {
        this.playerStageData = playerStageData;
        this.playerQuestData = PlayerQuestData.GetDataByQuestId(playerStageData.questId);
    }

    public List<DropKizunaData> GetDropKizunaDataListByRoundNo(int roundNo)
    {
        // FindAll returns a new list, empty when no drops match the round.
        List<DropKizunaData> result = dropKizunaDataList.FindAll(aData => aData.roundNo == roundNo);
        return result;
    }

    // 代理で送ったときに特定したプレイヤー番号辞書 対象プレイヤーHeroId→プレイヤー番号
    private Dictionary<long, int> coopKizunaPlayerIndex;

    /// <summary>
    /// A cache hit returns at once; a miss scans the heroes of every initial co-op player and
    /// caches the first owner found. When no player owns the hero it returns -1, which is not
    /// cached, so later calls scan again.
    /// </summary>
    public int GetDropKizunaPlayerIndex(DropKizunaData dropKizunaData)
    {
        long kizunaPlayerHeroId = dropKizunaData.playerHeroId;

        if (coopKizunaPlayerIndex.ContainsKey(kizunaPlayerHeroId))
        {
            return coopKizunaPlayerIndex[kizunaPlayerHeroId];
        }
        else
        {
            foreach (CoopPlayer cp in coopSession.playerDeck.initialCoopPlayers)
            {
                foreach (PlayerHeroData phd in cp.playerHeroDataList)
                {
                    if (phd.id == kizunaPlayerHeroId)
                    {
                        coopKizunaPlayerIndex.Add(kizunaPlayerHeroId, cp.playerIndex);
                        return cp.playerIndex;
                    }
                }
            }
        }

        return -1;
    }

    public void OnBattleInit()
    {
        // Sub-events are chosen by stage and by multi mode, replacing any list restored by
        // LoadBattleData.
        questSubEventDataList = stageData.GetQuestSubEventDataList(isMultiMode);
    }

    public void SetHelpersResponseJson(string responseJson)
    {
        helperResponseJson = responseJson;
    }

    #region settings

    /// <summary>
    /// Raw JSON is kept so SaveBattleData can store it as received and SetJsonString can parse it
    /// again.
    /// </summary>
    private string questInitResponseJson = string.Empty;
    private string tutorialInitResponseJson = string.Empty;

    public void SetQuestInitResponseJson(string responseJson)
    {
        questInitResponseJson = responseJson;
        // Nulling the tutorial JSON means only the quest response is saved;
        // SetTutorialInitResponseJson does the reverse.
        tutorialInitResponseJson = null;
        var questInitResponse = JsonConvert.DeserializeObject<QuestInitResponse>(questInitResponseJson);

        questHash = questInitResponse.questHash;
        roundDataList = questInitResponse.rounds;
        dropKizunaDataList = questInitResponse.kizuna;
    }

    public void SetTutorialInitResponseJson(string responseJson)
    {
        questInitResponseJson = null;
        tutorialInitResponseJson = responseJson;
        var tutorialInitResponse = JsonConvert.DeserializeObject<TutorialInitResponse>(tutorialInitResponseJson);

        questHash = tutorialInitResponse.questHash;
        roundDataList = tutorialInitResponse.rounds;
        dropKizunaDataList = tutorialInitResponse.kizuna;
    }

    /// <summary>
    /// Co-op init data keeps no raw JSON, so the stored init JSON is left untouched and the co-op
    /// response is not part of SaveBattleData.
    /// </summary>
    public void SetCoopQuestInitResponse(CoopQuestInitResponse response)
    {
        questHash = response.questHash;
        roundDataList = response.rounds;
        dropKizunaDataList = response.kizuna;
    }

    /// <summary>
    /// Snapshot compared by GetNewHeroIdSet; if SaveCollectedHeroIdSet is never called it stays
    /// empty and every hero obtained counts as new.
    /// </summary>
    private HashSet<int> prevCollectedHeroIdSet = new HashSet<int>();
    public void SaveCollectedHeroIdSet()
    {
        prevCollectedHeroIdSet = PlayerHeroCollectionData.GetCollectedHeroIdSet();
    }

    public HashSet<int> GetNewHeroIdSet()
    {
        var result = new HashSet<int>();
        // The tutorial state picks which clear response supplies the obtained heroes. Example:
        // obtained {3, 5} with snapshot {3} gives {5}.
        var gotHeroIdSet = TutorialManager.instance.isTutorialCompleted ? questClearResponse.GetGotHeroIdSet() : tutorialClearResponse.GetGotHeroIdSet();
        gotHeroIdSet.ForEach(aHeroId =>
        {
            if (!prevCollectedHeroIdSet.Contains(aHeroId)) result.Add(aHeroId);
        });
        return result;
    }

    public string RewardSpriteName(RewardType rewardType)
    {
        switch (rewardType)
        {
            case RewardType.HostClear: return HOST_CLEAR_REWARD_SPRITENAME;
            case RewardType.SpeedClear: return SPEED_CLEAR_REWARD_SPRITENAME;
            case RewardType.StageClear: return STAGE_CLEAR_REWARD_SPRITENAME;
            case RewardType.ClearCount: return _clearCountSpriteName;
            case RewardType.NoContinue: return NO_CONTINUE_REWARD_SPRITENAME;
            // Returns the format string with its {0} slot unfilled.
            case RewardType.KizunaReward: return KIZUNA_REWARD_SPRITENAME_FORMAT;
            default: return string.Empty;
        }
    }

    /// <summary>
    /// Adds one label per unit of each special reward, then, for every kizuna reward, one label per
    /// reward item marked with the receiving player's deck slot.
    /// </summary>
    public void SetRewardSpriteName(SpecialRewardsData specialRewardsData)
    {
        // RewardsがNullの場合でもSpecialRewardsDataはDummyが詰まるので問題なし
        RewardData rewardData;

        rewardData = specialRewardsData.clearCountReward;
        SetLabelIfNotNull(rewardData, _clearCountSpriteName);

        rewardData = specialRewardsData.noContinueReward;
        SetLabelIfNotNull(rewardData, NO_CONTINUE_REWARD_SPRITENAME);

        rewardData = specialRewardsData.speedClearReward;
        SetLabelIfNotNull(rewardData, SPEED_CLEAR_REWARD_SPRITENAME);

        rewardData = specialRewardsData.stageClearReward;
        SetLabelIfNotNull(rewardData, STAGE_CLEAR_REWARD_SPRITENAME);

        rewardData = specialRewardsData.hostClearReward;
        SetLabelIfNotNull(rewardData, HOST_CLEAR_REWARD_SPRITENAME);

        if (!specialRewardsData.kizunaRewards.IsNullOrEmpty())
        {
            specialRewardsData.kizunaRewards.ForEach(kizunaReward =>
            {
                // The deck id comes from matching the reward's player id against coopPlayers.
                int deckId = GetDeckId(kizunaReward.player.id);
                kizunaReward.rewardList.ForEach(rewardData2=>
                {
                    string labelSpriteName = string.Format(KIZUNA_REWARD_SPRITENAME_FORMAT, deckId);
                    battleRewardLabelContainer.AddLabelSpriteName(rewardData2.itemTypeEnum, rewardData2.itemId, labelSpriteName);
                });
            });
        }
    }

    /// <summary>
    /// Null rewards and zero amounts add no labels.
    /// </summary>
    private void SetLabelIfNotNull(RewardData reward, string spriteName)
    {
        if (!reward.isNull && reward.itemAmount != 0)
        {
            SetLabelForEachItemAmount(reward.itemAmount, reward.itemTypeEnum, reward.itemId, spriteName);
        }
    }

    /// <summary>
    /// One label entry per unit: an amount of 3 adds three identical entries, and an amount of 0 or
    /// below adds none.
    /// </summary>
    private void SetLabelForEachItemAmount(int itemAmount, ItemType itemType, int itemId, string spriteName)
    {
        for(int index = 0; index < itemAmount; ++index)
        {
            battleRewardLabelContainer.AddLabelSpriteName(itemType, itemId, spriteName);
        }
    }

    /// <summary>
    /// Labels accumulate across SetRewardSpriteName calls; this class never clears the container.
    /// </summary>
    public BattleRewardLabelContainer battleRewardLabelContainer = new BattleRewardLabelContainer();

    public void SaveBattleData()
    {
        // Order: build the JSON, log it, encrypt it under PASSPHRASE, store it with the version
        // stamp, then Save to flush.
        string saveString = GetJsonString();

        // Passed by ref, so whatever WriteToMasterLogFile leaves in saveString is what gets
        // encrypted.
        ApiLogUtil.WriteToMasterLogFile("battle_data", ref saveString);

        PlayerPrefsX.SetString("niku_battledata", EncryptUtil.EncryptString(saveString, PASSPHRASE));
        PlayerPrefsX.SetString("niku_battledataversion", battleDataVersion);
        PlayerPrefsX.Save();
    }

    public void LoadBattleData()
    {
        // An absent key yields an empty string before decryption; HasBattleData is the check that
        // saved data exists and matches the version.
        string encryptedString = PlayerPrefsX.GetString("niku_battledata", string.Empty);

        SetJsonString(EncryptUtil.DecryptString(encryptedString, PASSPHRASE));
    }

    /// <summary>
    /// Removes both prefs keys, the resume and shot files and the continue token together.
    /// </summary>
    public void ClearBattleData()
    {
        PlayerPrefsX.DeleteKey("niku_battledata");
        PlayerPrefsX.DeleteKey("niku_battledataversion");
        PlayerPrefsX.Save();

        ClearBattleResumeData();

        RetryTokenManager.instance.ClearContinueToken();
    }

    public bool HasBattleData()
    {
        // A missing version key reads as empty text, which differs from the current version and so
        // triggers ClearBattleData, deleting resume files and the continue token as well.
        string version = PlayerPrefsX.GetString("niku_battledataversion", string.Empty);
        bool equalVersion = battleDataVersion.Equals(version);
        if (!equalVersion)
        {
            ClearBattleData();
        }
        return PlayerPrefsX.HasKey("niku_battledata") && equalVersion;
    }

    private string GetJsonString()
    {
        // Stores ids and raw JSON rather than objects; SetJsonString rebuilds the objects from
        // master data.
        DataObject source = new DataObject();

        source.SetInt("episode_type", (int)episodeType);
        source.SetInt("stage_id", stageData.id);
        source.SetIntList("quest_sub_event_ids", questSubEventDataList.Select(aData => aData.id).ToList());
        source.SetString("quest_helper_response_json", helperResponseJson);
        source.SetInt("helper_id", playerHelperData.id);
        source.SetString("quest_init_response_json", questInitResponseJson);
        source.SetString("tutorial_init_response_json", tutorialInitResponseJson);

        return source.ToJsonString();
    }

    private void SetJsonString(string json)
    {
        // Order matters: stage data must come first because the helper JSON is cached under
        // stageData.questId, and the helper must be resolved before the deck is built from it.
        // Missing values default to 0 or "{}".
        DataObject source = new DataObject(json);

        episodeType = (EpisodeData.Type)source.GetInt("episode_type", 0);
        PlayerStageData playerStageData = PlayerStageData.GetDataByStageId(source.GetInt("stage_id", 0));
        SetPlayerStageData(playerStageData);
        questSubEventDataList = QuestSubEventData.GetDataListByIds(source.GetIntList("quest_sub_event_ids"));
        SetHelpersResponseJson(source.GetString("quest_helper_response_json", "{}"));
        SetPlayerHelperId(source.GetInt("helper_id", 0));

        // Snapshot of the player at load time, later compared by isRankuped.
        beforePlayerData = playerDataManager.playerData;

        // Tutorial state decides which stored init JSON is parsed; the other stored value is then
        // nulled by the setter.
        if (TutorialManager.instance.isTutorialCompleted)
        {
            SetQuestInitResponseJson(source.GetString("quest_init_response_json", "{}"));
        }
        else
        {
            SetTutorialInitResponseJson(source.GetString("tutorial_init_response_json", "{}"));
        }

        battleDeckData = new BattleDeckData(PlayerRegularDeckData.GetCurrentDeckData(), playerHelperData);

        // Comic data is set only for these two episode types; other types keep whatever
        // currentComicData already held.
        if (episodeType == EpisodeData.Type.KinnikuMan || episodeType == EpisodeData.Type.KinnikuMan2nd)
        {
            currentComicData = playerStageData.stageData.comicData;
        }
    }

    #endregion settings

    #region resume

    /// <summary>
    /// Set by InitRequiredResumeFlag from file presence and cleared when the matching data is
    /// loaded.
    /// </summary>
    public bool RequiredBattleResume = false;
    public bool RequiredShotResume = false;
    private const string ShotDataFilename = "shotdata.dat";
    private const string ResumeDataFilename = "resumedata.dat";

    public void InitRequiredResumeFlag()
    {
        Debug.Log("InitRequiredResumeFlag -in-");
        RequiredBattleResume = HasBattleResumeData();
        RequiredShotResume = HasShotData();
    }

    public void SaveBattleResumeData(ByteStream resumeDataStream)
    {
        byte[] raw = resumeDataStream.GetRawByte(true);
        CryptFileUtil.WriteDataFile(raw, ResumeDataFilename, "RESUME_DATA_KEY_PLACEHOLDER");
        // Writing a full resume point also asks TextFileUtil to delete the shot file by name.
        TextFileUtil.DeleteDocumentDirectoryFile(ShotDataFilename);
    }

    public bool HasBattleResumeData()
    {
        return CryptFileUtil.HasDataFile(ResumeDataFilename);
    }

    public ByteStream LoadBattleResumeData()
    {
        byte[] raw = CryptFileUtil.ReadDataFile(ResumeDataFilename, "RESUME_DATA_KEY_PLACEHOLDER");
        // Loading clears the flag but leaves the file; only ClearBattleResumeData deletes it.
        RequiredBattleResume = false;
        return new ByteStream(raw);
    }

    public void SaveShotData(TurnInfo shotData)
    {
        byte[] raw = shotData.rawBytes;
        CryptFileUtil.WriteDataFile(raw, ShotDataFilename, "RESUME_DATA_KEY_PLACEHOLDER");
    }

    public bool HasShotData()
    {
        return CryptFileUtil.HasDataFile(ShotDataFilename);
    }

    public TurnInfo LoadShotData()
    {
        byte[] raw = CryptFileUtil.ReadDataFile(ShotDataFilename, "RESUME_DATA_KEY_PLACEHOLDER");
        // As with resume data, the flag is cleared while the file stays on disk.
        RequiredShotResume = false;
        return new TurnInfo(raw);
    }

    /// <summary>
    /// Static, so it can run without an instance; ClearBattleData also calls it.
    /// </summary>
    public static void ClearBattleResumeData()
    {
        Debug.Log("ClearBattleResumeData -in-");
        CryptFileUtil.DeleteDataFile(ResumeDataFilename);
        CryptFileUtil.DeleteDataFile(ShotDataFilename);
    }

    /// <summary>
    /// Returns the matching player's playerIndex; a player id not in coopPlayers, or an empty list,
    /// gives 1.
    /// </summary>
    private int GetDeckId(int playerId)
    {
        foreach(CoopPlayer coopPlayer in coopPlayers)
        {
            if(coopPlayer.playerId == playerId)
            {
                return coopPlayer.playerIndex;
            }
        }
        return 1; // ハート表示で出る結構重要な値（^^）;
    }

    #endregion resume
}
