/*
 * Serializable player-state and banner data classes that extend generated base classes and read
 * and write the shared playerDataManager and masterDataManager stores. Quest, stage, ticket and
 * trial records sit in int-keyed dictionaries under named keys, and stage records also sit under
 * one key per tower term. Quest and stage lookups that find an isNull record for a nonzero id
 * return a fresh default record instead, and that record is not written back. PlayerQuestData
 * derives its open, clear and new state from its quest's stages, and PlayerStageData decides
 * whether a stage is open from the clear state of its unlock stage. Small per-quest and per-stage
 * UI flags live in PlayerPrefsX rather than in the stores, and the return-match and shop-age
 * records are stored under a fixed id of 1.
 */
using System;
using System.Collections.Generic;
using Beltelio.Util;

namespace Niku.Models.Data
{
    /// <summary>
    /// Per-player quest state, stored under KeyName by quest id; most properties delegate to the
    /// QuestData master record found through questId.
    /// </summary>
    [Serializable]
    public class PlayerQuestData : PlayerQuestDataGenerated {
        /** キー名 */
        const string KeyName = "QuestId";

        public PlayerQuestData() {}
        /// <summary>
        /// Default record for a quest with no stored entry; isReceived starts false.
        /// </summary>
        public PlayerQuestData(int questId) {
            this.questId = questId;
            isReceived = false;
        }

        // static functions
        public static void PutDataList(List<PlayerQuestData> dataList) {
            // Each element goes through PutData, so null entries and entries with quest id 0 are
            // skipped; dataList itself must be non-null.
            dataList.ForEach(aData=> {
                PutData(aData);
            });
        }

        public static List<PlayerQuestData> GetDataList() {
            // Reads the same KeyName dictionary that PutData writes.
            return playerDataManager.GetIntKeyDataList<PlayerQuestData>(KeyName);
        }

        public static void PutData(PlayerQuestData data) {
            // Quest id 0 is treated as no quest and is never stored; a put for an existing id
            // overwrites the old entry, so the last put wins.
            if ( data != null && data.questId != 0 ) {
                IDictionary<int, PlayerQuestData> dic = playerDataManager.GetIntKeyDataDictionary<PlayerQuestData>(KeyName);
                dic[data.questId] = data;
            }
        }

        public static PlayerQuestData GetDataByQuestId(int questId) {
            // The result is dereferenced for isNull, so a missing quest has to come back as a
            // non-null object; for a nonzero id it is replaced by a default record, e.g. absent id
            // 120 gives new PlayerQuestData(120), while for id 0 the isNull record is returned as
            // is.
            PlayerQuestData data = playerDataManager.GetDataByIntKey<PlayerQuestData>(KeyName, questId);
            if ( data.isNull && questId != 0 ) {
                data = new PlayerQuestData(questId);
            }

            return data;
        }

        /// <summary> 
        /// エピソード内で、プレイ可能なクエストID群を返す
        /// </summary>
        public static List<PlayerQuestData> GetDataListByEpisodeId(int episodeId) {
            // Builds fresh records from the episode's quest ids instead of reading stored ones,
            // and keeps those whose IsOpen holds, in the order QuestData returns them.
            List<PlayerQuestData> result = new List<PlayerQuestData>();
            List<QuestData> questList = QuestData.GetDataListByEpisodeId(episodeId);
            for ( int i = 0; i < questList.Count; i++ ) {
                var playerQuestData = new PlayerQuestData(questList[i].id);
                if ( playerQuestData.IsOpen() ) result.Add(playerQuestData);
            }
            return result;
        }

        public QuestData questData {
            // Looked up again on every access, so each property below that uses questData does its
            // own master-data lookup.
            get { return QuestData.GetDataById(questId); }
        }
        public List<QuestSubEventData> questSubEventDataList {
            get { return questData.questSubEventDataList; }
        }
        // Warsかどうか
        public bool isWarsTower {
            get { return questData.categoryEnum == QuestData.Category.WarsTower ? true : false; }
        }

        /// <summary>
        /// QuestSubEventData をシングル/マルチで絞り込んで取得
        /// </summary>
        public List<QuestSubEventData> GetQuestSubEventDataList(bool isMulti) {
            // Keeps the sub-events whose own IsOpen holds for the single or multi mode; FindAll
            // returns a new list and leaves the master list untouched.
            return questSubEventDataList.FindAll( aData => aData.IsOpen(isMulti) );
        }
        
        /// <summary>
        /// QuestSubEventData をシングル/マルチで絞り込んで取得したリストが存在するか
        /// </summary>
        public bool HasQuestSubEvent(bool isMulti) {
            return GetQuestSubEventDataList(isMulti).Count > 0;
        }

        /// <summary>
        /// Cache for playerStageDataList, filled on first access and never reset on this instance,
        /// so later changes to stage records or to the open tower term are not picked up; each new
        /// instance computes it again.
        /// </summary>
        List<PlayerStageData> _playerStageDataList = null;
        public List<PlayerStageData> playerStageDataList {
            get { return _playerStageDataList ?? (_playerStageDataList = GetPlayerStageDataListInner()); }
        }
        /// <summary>
        /// For each master stage of the quest, takes the player record from the open tower term's
        /// store for tower quests or from the plain stage store otherwise, keeps the open ones and
        /// reverses the result so the last master stage comes first, e.g. stages 1, 2, 3 with 3
        /// locked give [2, 1].
        /// </summary>
        private List<PlayerStageData> GetPlayerStageDataListInner() {
            var result = new List<PlayerStageData>();
            // Read once before the loop so that every stage of a tower quest is looked up in the
            // same term.
            var openTermId = TowerTermData.OpenTermId;
            for ( int i = 0; i < questData.stageDataList.Count; i++ ) {
                PlayerStageData stageData = null;
                if (isWarsTower) {
                    stageData = PlayerStageData.GetDataByStageIdAndWarsTermId(questData.stageDataList[i].id, openTermId);
                } else {
                    stageData = PlayerStageData.GetDataByStageId(questData.stageDataList[i].id);
                }
                // isOpen checks the unlock stage's progress, not this stage's own progress.
                if (stageData.isOpen) {
                    result.Add(stageData);
                }
            }

            // Reversal happens after filtering, so the reversed list holds only open stages.
            result.Reverse();
            return result;
        }

        string keyNeedNewAppear{
            // One PlayerPrefs key per quest id, so the flag outlives the in-memory store.
            get { return string.Format("niku_need_newappear_quest_{0}", questId); }
        }
        public bool isNeedShowNewAppear {
            // An unset key reads as 1, so every quest that is not open by default needs the
            // appearance notice until the setter stores false; quests with isDefaultOpen never
            // need it.
            get { return PlayerPrefsX.GetInt(keyNeedNewAppear, 1) == 1 && !questData.isDefaultOpen;}
            // Stores 1 or 0 and saves immediately through SetIntAndSave.
            set { PlayerPrefsX.SetIntAndSave(keyNeedNewAppear, value ? 1 : 0); }
        }

        /// <summary>
        /// Ticket quests depend only on their quest's event schedule, even with no open stage;
        /// event-episode quests need at least one open stage and an open event schedule for the
        /// quest id, with isEventFlagCache passed on; all other quests need an open stage and
        /// QuestData.IsOpen. Reading playerStageDataList here fills the cache.
        /// </summary>
        public bool IsOpen(bool isEventFlagCache = false) {
            bool isOpen = false;
            if (isTicketQuest) {
                // イベントチケットクエストはEventScheduleDataを使用しない
                isOpen = questData.eventSchedule.IsOpen();
            } else if (episodeType == EpisodeData.Type.Event) {
                isOpen = playerStageDataList.Count > 0 && EventScheduleData.IsEventQuestOpen(questId, isEventFlagCache);
            } else {
                isOpen = playerStageDataList.Count > 0 && questData.IsOpen();
            }
            return isOpen;
        }
        
        public bool isSigleQuestAllClear {
            // True when every open stage has its single-clear PlayerPrefs flag; TrueForAll on an
            // empty list is true, so a quest with no open stage also counts.
            get { return playerStageDataList.TrueForAll(aData => aData.GetStageIdInClearFlag()); }
        }

        public bool isNew {
            // False when no stage is open, because Exists on an empty list is false.
            get { return playerStageDataList.Exists(aData => aData.isNew); }
        }

        public bool isClear {
            // True when every open stage has clearCount above 0, and also when no stage is open.
            get { return playerStageDataList.TrueForAll(aData => aData.isClear); }
        }

        public bool isNotAllClear {
            // True only when every open stage has neither clears nor fails, and also when no stage
            // is open.
            get { return playerStageDataList.TrueForAll(aData => aData.isNew); }
        }

        public EpisodeData.Type episodeType {
            get { return questData.episodeType; }
        }

        public QuestData.Type questType {
            get { return questData.typeEnum; }
        }

        public bool isEventQuest {
            get { return questData.isEventQuest; }
        }

        public bool isMultiOnly {
            get { return questType == QuestData.Type.MultiOnly; }
        }

        public bool isSingleOnly {
            get { return questType == QuestData.Type.SingleOnly; }
        }

        public bool isEventEpisode {
            get { return episodeType == EpisodeData.Type.Event; }
        }

        // Priority を返す
        public int priority {
            // Only event-episode quests read a priority, from the open-schedule cache entry for
            // this quest id; every other quest gets 0.
            get { return (isEventEpisode) ? EventScheduleData.GetOpenCacheDataByQuestId(questId).priority : 0; }
        }

        public int limitColiseumGradeId { // feature ループクエストの参加限定コロシアムグレードID
            get { return questData.limitColiseumGradeId; }
        }

        public bool noContinueFlag { // feature ループクエストのNoContinueフラグ
            get { return questData.noContinueFlag; }
        }

        public int maxRarity {
            get { return questData.maxRarity; }
        }

        public HeroAttribute allowedHeroAttribute {
            get { return questData.allowedHeroAttribute;}
        }

        public bool isTicketQuest {
            get { return questData.isTicketQuest; }
        }

        public bool hasTicket {
            // True only when the player's stored amount of the quest's required ticket is above 0.
            get { return PlayerTicketData.HasTicketByTicketId(questData.requiredTicketId); }
        }

        public bool isTrainingQuest {
            get { return questData.isTrainingQuest; }
        }

        public bool isAttributeEffectUp {
            get { return questData.isAttributeEffectUp; }
        }

        /// <summary>
        /// パーティーの復元ボタンを表示する？
        /// </summary>
        public bool IsShowRestoreButton(BattleSectionData battleSectionData) {
            // チュートリアルは表示しない
            if (battleSectionData.stageData.id == 0) {
                return false;
            }

            bool isShowRestoreButton = false;

            // Tower quests look only at the current battle's stage record, event quests at every
            // open stage of this quest, and any other quest returns false.
            if (isWarsTower) {
                // タワーでダメージが出ていたら表示
                isShowRestoreButton = battleSectionData.playerStageData.isShowDeckRestoreButton;
            } else if (isEventQuest) {
                // どこか１箇所でも表示すべきだったら表示
                isShowRestoreButton = playerStageDataList.Exists((aData) => { return aData.isShowDeckRestoreButton; });
            }
            return isShowRestoreButton;
        }

        /// <summary>
        /// 出現を知らせていない、開放済みのクエスト群を返す
        /// </summary>
        public static List<PlayerQuestData> GetNewAppearedQuestList() {
            // Maps every master quest to its stored or default player record and keeps those that
            // still need the notice and are open; isNeedShowNewAppear is checked first, so IsOpen
            // and its stage lookups run only for quests still waiting for the notice.
            return QuestData.GetDataList().ConvertAll(aData => GetDataByQuestId(aData.id)).FindAll(aData => aData.isNeedShowNewAppear && aData.IsOpen());
        }

        public static bool HasNewApperedQuest() {
            return GetNewAppearedQuestList().Count > 0;
        }
    }

    /// <summary>
    /// Quest deck record holding a list of player hero ids.
    /// </summary>
    [Serializable]
    public class PlayerQuestDeckData : PlayerQuestDeckDataGenerated {

        public PlayerQuestDeckData () {}

        public List<PlayerHeroData> playerHeroList {
            get {
                // Builds a new list on every access, one entry per id in the same order; a
                // repeated id gives a repeated entry, and whatever GetDataByLongId returns for an
                // unknown id is added unchanged.
                List<PlayerHeroData> result = new List<PlayerHeroData>();
                playerHeroIds.ForEach( aId => {
                    result.Add(PlayerHeroData.GetDataByLongId(aId));
                });
                return result;
            }
        }
    }

    [Serializable]
    public class PlayerQuestsData : PlayerQuestsDataGenerated {
        public PlayerQuestsData() {}
    }

    /// <summary>
    /// Regular deck record; its static helpers forward to generic base methods with
    /// PlayerRegularDeckData as the type argument.
    /// </summary>
    [Serializable]
    public class PlayerRegularDeckData : PlayerRegularDeckDataGenerated {

        public PlayerRegularDeckData() {}

        /// <summary> 
        /// 対象のデータから初期化
        /// </summary>
        public PlayerRegularDeckData(PlayerDeckData deckData) : this() {
            // Takes id and playerHeroIds from deckData.
            id = deckData.id;
            playerHeroIds = deckData.playerHeroIds;
        }
        
        /// <summary>
        /// 現在使用されているデッキのインデックスを返す
        /// </summary>
        public static int currentDeckIndex {
            // Turns the player's current deck id into its position through GetDeckIndex.
            get { return GetDeckIndex(playerDataManager.playerData.currentDeckID); }
        }

        /// <summary> 
        /// 指定したデッキのインデックスを返す
        /// </summary>
        public static int GetDeckIndex(int playerDeckId) {
            return GetDeckIndex<PlayerRegularDeckData>(playerDeckId);
        }

        /// <summary> 
        /// PlayerDeckDataのリストを返す
        /// </summary>
        public static List<PlayerDeckData> GetPlayerDeckDataList() {
            return PlayerDeckData.GetPlayerDeckDataList<PlayerRegularDeckData>();
        }

        /// <summary> 
        /// 現在使用されているデッキのデータを返す
        /// </summary>
        public static PlayerDeckData GetCurrentDeckData() {
            // Uses the current deck id stored in the player data.
            return GetPlayerDeckDataById(playerDataManager.playerData.currentDeckID);
        }

        /// <summary> 
        /// PlayerDeckDataを返す
        /// </summary>
        public static PlayerDeckData GetPlayerDeckDataById(int playerDeckId) {
            return playerDataManager.GetDataById<PlayerRegularDeckData>(playerDeckId);
        }

        /// <summary> 
        /// playerDeckDataListを保存
        /// </summary>
        public static void PutDeckDataList(List<PlayerDeckData> dataList) {
            dataList.ForEach(aData => {
                PutPlayerDeckData(aData);
            });
        }

        /// <summary>
        /// playerDeckDataを保存
        /// </summary>
        public static void PutPlayerDeckData(PlayerDeckData playerDeckData) {
            // The BoxHelper cache is cleared and flagged on every save, so PutDeckDataList clears
            // it once per element.
            BoxHelper.ClearCache();
            BoxHelper.isClearCacheFlag = true;
            PutPlayerDeckData<PlayerRegularDeckData>(playerDeckData);
        }

        /// <summary>
        /// playerHeroDataが、どこかしらのデッキ(検証用デッキも含む)のメンバーかどうか
        /// </summary>
        public static bool IsInAnyDeck(PlayerHeroData playerHeroData) {
            return IsInAnyDeck<PlayerRegularDeckData>(playerHeroData);
        }

        /// <summary>
        /// playerHeroDataが、現在使用されているデッキのメンバーかどうか
        /// </summary>
        public static bool IsInCurrentDeck(PlayerHeroData playerHeroData) {
            // Calls IsInDeck directly on whatever GetCurrentDeckData returns for the current deck
            // id.
            return GetCurrentDeckData().IsInDeck(playerHeroData);
        }

        /// <summary> 
        /// 使用しているデッキのインデックスを返す
        /// </summary>
        public override int deckIndex {
            // Resolves this record's own id, not the current deck id.
            get { return GetDeckIndex(id); }
        }
    }

    /// <summary>
    /// Single record kept in the id dictionary under a fixed id, so there is at most one entry at a
    /// time.
    /// </summary>
    [Serializable]
    public class PlayerReturnMatchPointData : PlayerReturnMatchPointDataGenerated {

        public PlayerReturnMatchPointData() {}

        // Singleton というか clear されてほしくないので static で管理する
        private static int returnMatchPointDicId = 1;
        public static void PutPlayerReturnMatchPointData(PlayerReturnMatchPointData playerReturnMatchPointData) {
            if (playerReturnMatchPointData != null) {
                // The incoming record's id is overwritten with the fixed id, so each put replaces
                // the previous record instead of adding one; a null argument is ignored and the
                // old record stays.
                playerReturnMatchPointData.id = returnMatchPointDicId;
                playerDataManager.GetIdDataDictionary<PlayerReturnMatchPointData>()[returnMatchPointDicId] = playerReturnMatchPointData;
            }
        }
        
        public static PlayerReturnMatchPointData GetPlayerReturnMatchPointData() {
            // Reads the record stored under the fixed id.
            return playerDataManager.GetDataById<PlayerReturnMatchPointData>(returnMatchPointDicId);
        }
    }

    /// <summary>
    /// Single record under a fixed id holding an age range and the last popup and last menu-update
    /// timestamps, with helpers that cut dates down to the first of their month.
    /// </summary>
    [Serializable]
    public class PlayerShopPresentAgeData : PlayerShopPresentAgeDataGenerated {

        public PlayerShopPresentAgeData() {}

        // Singleton というか clear されてほしくないので static で管理する
        private static int shopPresentAgeDicId = 1;


        /// <summary> 
        /// Return the cached age range
        /// </summary>
        public static string ageRange {
            // Each static property reads the stored record again on every access.
            get { return GetPlayerShopPresentAgeData().range; }
        }

        /// <summary> 
        /// Return the entry of the last pop up
        /// </summary>
        public static DateTime lastPopUp {
            get { return GetPlayerShopPresentAgeData().lastPopupAt; }
        }

        /// <summary> 
        /// Return the month of the last pop up
        /// </summary>
        public static DateTime lastPopUpMonth {
            // Keeps year and month and sets the day to 1 at midnight, e.g. 14:30 on the 20th of a
            // month becomes 00:00 on the 1st of that month; lastPopUp is read twice, so the record
            // is fetched twice.
            get { return new DateTime(lastPopUp.Year, lastPopUp.Month, 1); }
        }

        /// <summary> 
        /// Return the entry of the last menu update
        /// </summary>
        public static DateTime lastMenuUpdate {
            get { return GetPlayerShopPresentAgeData().lastUpdatedAt; }
        }

        /// <summary> 
        /// Return the month of the last menu update
        /// </summary>
        public static DateTime lastMenuUpdateMonth {
            // Same month truncation as lastPopUpMonth, applied to lastUpdatedAt.
            get { return new DateTime(lastMenuUpdate.Year, lastMenuUpdate.Month, 1); }
        }

        /// <summary> 
        /// Return this month's entry
        /// </summary>
        private static DateTime thisMonth {
            get {
                // Uses DateTimeUtil.Now as the clock, not DateTime.Now; the result is midnight on
                // the first of the current month.
                var today = DateTimeUtil.Now;
                return new DateTime(today.Year, today.Month, 1);
            }
        }

        /// <summary> 
        /// Save the PlayerShopPresentAgeData
        /// </summary>
        public static void PutPlayerShopPresentAgeData(PlayerShopPresentAgeData playerShopPresentAgeData) {
            if (playerShopPresentAgeData != null) {
                playerShopPresentAgeData.id = shopPresentAgeDicId;
                // Same fixed-id rule as the return-match record: the id is overwritten, the last
                // put wins, and null is ignored.
                playerDataManager.GetIdDataDictionary<PlayerShopPresentAgeData>()[shopPresentAgeDicId] = playerShopPresentAgeData;
            }
        }
        
        /// <summary> 
        /// Returns the last PlayerShopPresentAgeData
        /// </summary>
        public static PlayerShopPresentAgeData GetPlayerShopPresentAgeData() {
            return playerDataManager.GetDataById<PlayerShopPresentAgeData>(shopPresentAgeDicId);
        }
        
        /// <summary> 
        /// Returns whether the date is later than this month
        /// </summary>
        public static bool IsLaterThanThisMonth(DateTime date) {
            return thisMonth.CompareTo(date) == 1;
        }
        
        /// <summary> 
        /// Returns whether the date is on the same month
        /// </summary>
        public static bool IsOnSameMonth(DateTime date) {
            return thisMonth.CompareTo(date) == 0;
        }
    }

    [Serializable]
    public class PlayerSoloColiseumDeckData : PlayerSoloColiseumDeckDataGenerated {
        public PlayerSoloColiseumDeckData() {}
    }

    /// <summary>
    /// Per-player stage progress with clear and fail counts, stored under KeyName and under a
    /// per-tower-term key; most properties read the StageData master record by stageId.
    /// </summary>
    [Serializable]
    public class PlayerStageData : PlayerStageDataGenerated {
        // キー名
        const string KeyName = "StageId";
        const string WarsEndKeyName = "WarsEnd";

        public PlayerStageData() {}

        /// <summary>
        /// Default record for a stage with no stored progress: id 0 and both counts 0, so isNew is
        /// true and isClear is false.
        /// </summary>
        public PlayerStageData(int stageId) {
            id = 0;
            this.stageId = stageId;
            failCount = 0;
            clearCount = 0;
        }

        // static properties
        static BattleSectionData battleSectionData {
            get { return sectionDataManager.battleSectionData; }
        }

        // static functions
        public static string GetWarsKey(int termId) {
            // Per-term store key, e.g. term 7 gives "StageId_7".
            return "StageId_" + termId;
        }
        public static string GetWarsEndKey(int termId) {
            // Per-term key built the same way, e.g. term 7 gives "WarsEnd_7".
            return "WarsEnd_" + termId;
        }

        public static PlayerStageData GetDataByStageId(int stageId) {
            // Same fallback as the quest lookup: an isNull result for a nonzero id becomes a fresh
            // unstored default record.
            PlayerStageData data = playerDataManager.GetDataByIntKey<PlayerStageData>(KeyName, stageId);
            if ( data.isNull && stageId != 0 ) {
                data = new PlayerStageData(stageId);
            }

            return data;
        }

        public static PlayerStageData GetDataByStageIdAndWarsTermId(int stageId, int termId) {
            // Reads the dictionary of the given tower term, so the same stage keeps separate
            // progress in each term; the fallback is the same as in GetDataByStageId.
            PlayerStageData data = playerDataManager.GetDataByIntKey<PlayerStageData>(GetWarsKey(termId), stageId);
            if ( data.isNull && stageId != 0 ) {
                data = new PlayerStageData(stageId);
            }

            return data;
        }

        public static PlayerStageData GetTutorialStageData() {
            return GetDataByStageId(StageData.GetTutorialStageData().id);
        }

        public static void PutData(PlayerStageData data) {
            // Each stored stage goes into both the plain dictionary and the dictionary of its own
            // termId, so a stage saved with term 7 is found by
            // GetDataByStageIdAndWarsTermId(stage, 7) and by GetDataByStageId; a later put of the
            // same stage for another term overwrites the plain entry.
            if ( data != null && data.stageId != 0 ) {
                IDictionary<int, PlayerStageData> dic = playerDataManager.GetIntKeyDataDictionary<PlayerStageData>(KeyName);
                IDictionary<int, PlayerStageData> dicWars = playerDataManager.GetIntKeyDataDictionary<PlayerStageData>(GetWarsKey(data.termId));
                dic[data.stageId] = data;
                dicWars[data.stageId] = data;
            }
        }

        public static void PutDataList(List<PlayerStageData> dataList) {
            // Goes through PutData, so null elements and elements with stage id 0 are skipped.
            dataList.ForEach(aData=> {
                PutData(aData);
            });
        }

        public static List<PlayerStageData> GetDataList() {
            return playerDataManager.GetIntKeyDataList<PlayerStageData>(KeyName);
        }

        /// <summary> 
        /// 一度でも挑戦ずみのクエストを取得する
        /// </summary>
        public static List<PlayerStageData> GetNotNewStageDataList() {
            var playerStageDataList = GetDataList();
            // Stages with at least one clear or fail.
            return playerStageDataList.FindAll(aData => !aData.isNew);
        }

        public static List<PlayerStageData> GetClearStageDataList() {
            var playerStageDataList = GetDataList();
            return playerStageDataList.FindAll(aData => !aData.isClear);
        }

        // properties

        /// <summary>
        /// パーティーの復元ボタンを表示する？
        /// </summary>
        public bool isShowDeckRestoreButton {
            // True once either the single-clear flag or the give-up flag has been saved for this
            // stage id; this code only ever sets them to true.
            get { return (GetStageIdInClearFlag() || GetStageIdInGiveUpFlag()); }
        }

        public PlayerQuestData playerQuestData {
            // The quest id comes from the stage master record, so this does a stage lookup and
            // then a quest lookup.
            get { return PlayerQuestData.GetDataByQuestId(questId); }
        }
        public int questId {
            get { return stageData.questId; }
        }
        public StageData stageData {
            // Looked up again on each access.
            get { return StageData.GetDataById(stageId); }
        }
        public List<QuestSubEventData> questSubEventDataList {
            get { return stageData.questSubEventDataList; }
        }
        public List<QuestSubEventData> GetQuestSubEventDataList(bool isMulti){
            return questSubEventDataList.FindAll( aData => aData.IsOpen(isMulti) );
        }
        public List<StageSubEventData> stageSubEventDataList {
            get { return stageData.stageSubEventDataList; }
        }
        public bool isOpen {
            get {
                // A stage with unlockStageId 0 is always open; otherwise the unlock stage's player
                // record decides.
                int unlockStageId = stageData.unlockStageId;
                if (unlockStageId == 0) {
                    return true;
                }
                PlayerStageData playerUnlockStageData = null;
                // The store is chosen through playerQuestData and its questData, so each isOpen
                // call performs several lookups.
                if (playerQuestData.isWarsTower) {
                    playerUnlockStageData = GetDataByStageIdAndWarsTermId(unlockStageId, TowerTermData.OpenTermId);
                } else {
                    playerUnlockStageData = GetDataByStageId(unlockStageId);
                }
                // An isNull unlock record counts as open; otherwise the unlock stage needs
                // clearCount above 0.
                bool isOpen = (playerUnlockStageData.isNull) ? true : playerUnlockStageData.isClear;
                return isOpen;
            }
        }

        public bool isNew {
            // Untried means no clears and no fails.
            get { return (clearCount == 0 && failCount == 0); }
        }

        public bool isClear {
            get { return (clearCount > 0);}
        }

        public QuestData.Type questType {
            get { return stageData.questType;}
        }

        public bool isAttributeEffectUp {
            get { return stageData.isAttributeEffectUp; }
        }

        public bool isNoContinue {
            get { return stageData.isNoContinue; }
        }

        public bool isSingleOnly {
            get { return stageData.isSingleOnly; }
        }

        public int maxRarity {
            get { return stageData.maxRarity; } 
        }

        /// <returns> 戦線復帰した時に消費するスタミナ </returns>
        public int GetReturnMatchConsumeStamina() {
            // Halving applies only to beginner players on event-episode quests in the NormalEvent
            // or Kyushu category; e.g. stamina 15 gives 7.5, which Math.Floor turns into 7, and
            // stamina 1 gives 0.
            bool isBeginnerQuestEventQuestEveryDayClear = (
                PlayerDataManager.instance.playerData.isBeginner &&
                    playerQuestData.episodeType == EpisodeData.Type.Event &&
                    (playerQuestData.questData.categoryEnum == QuestData.Category.NormalEvent ||
                     playerQuestData.questData.categoryEnum == QuestData.Category.Kyushu)
            );
            return isBeginnerQuestEventQuestEveryDayClear ?
                (int)Math.Floor(stageData.stamina * 0.5) : stageData.stamina;
        }

        /// <returns> 実際に使用されたスタミナ </returns>
        public int GetActualConsumeStamina(bool isMulti) {
            // Holds the first sub-event of type StaminaSave that is open for the mode, or null.
            var disableStaminaSaveDecuffFlag = GetQuestSubEventDataList(isMulti).Find(aData => aData.typeEnum == QuestSubEventData.Type.StaminaSave);
            bool isBeginnerQuestEventQuestEveryDayClear = (
                PlayerDataManager.instance.playerData.isBeginner &&
                    playerQuestData.episodeType == EpisodeData.Type.Event &&
                    (playerQuestData.questData.categoryEnum == QuestData.Category.NormalEvent ||
                     playerQuestData.questData.categoryEnum == QuestData.Category.Kyushu)
            );
            var consumeStamina = 0;
            // The beginner halving takes priority over a StaminaSave sub-event, which takes
            // priority over full stamina; the sub-event rate is floored and then raised to at
            // least 1, e.g. stamina 10 at rate 0.25 gives 2 and stamina 3 at 0.25 gives 0 and then
            // 1, while the beginner branch has no such minimum.
            if (isBeginnerQuestEventQuestEveryDayClear) {
                float beginnerStaminaDecuffRate = 0.5f;
                consumeStamina = (int)Math.Floor((double)stageData.stamina * beginnerStaminaDecuffRate);
            } else if (disableStaminaSaveDecuffFlag != null) {
                var decuffRate = disableStaminaSaveDecuffFlag.valueRate;
                consumeStamina = (int)Math.Floor((double)stageData.stamina * decuffRate);
                consumeStamina = Math.Max(consumeStamina, 1);
            } else {
                consumeStamina = stageData.stamina;
            }
            return consumeStamina;
        }

        // スペシャル バトルボタン用のフラグ（クエスト毎）
        public bool GetStageIdInClearFlag() {
            // The key holds only the stage id, so the flag is the same for every term and every
            // record of that stage; an unset flag reads as false.
            string keyStr = string.Format("niku_is_single_stage_clear_{0}", stageId);
            return PlayerPrefsX.GetBool(keyStr, false);
        }

        public void SaveStageIdInClearFlag() {
            string keyStr = string.Format("niku_is_single_stage_clear_{0}", stageId);
            // Only ever writes true and saves immediately.
            PlayerPrefsX.SetBoolAndSave(keyStr, true);
        }

        // リザルトボタン用のフラグ（クエスト毎）
        public bool GetStageIdInGiveUpFlag() {
            // Separate key with the same per-stage scheme as the single-clear flag.
            string keyStr = string.Format("niku_is_single_stage_giveup_{0}", stageId);
            return PlayerPrefsX.GetBool(keyStr, false);
        }

        public void SaveStageIdInGiveUpFlag() {
            string keyStr = string.Format("niku_is_single_stage_giveup_{0}", stageId);
            PlayerPrefsX.SetBoolAndSave(keyStr, true);
        }
    }


    [Serializable]
    public class PlayerStagesData : PlayerStagesDataGenerated {
        public PlayerStagesData() {}
    }

    /// <summary>
    /// Player ticket amounts stored under KeyName by ticket id.
    /// </summary>
    [Serializable]
    public class PlayerTicketData : PlayerTicketDataGenerated {

        private const string KeyName = "TicketId";

        public PlayerTicketData() {}

        private static void PutData(PlayerTicketData data) {
            IDictionary<int, PlayerTicketData> dic = playerDataManager.GetIntKeyDataDictionary<PlayerTicketData>(KeyName);
            // A put for an existing ticket id overwrites the old entry.
            dic[data.ticketId] = data;
        }

        public static void PutDataList(List<PlayerTicketData> dataList) {
            // A null list is ignored.
            if ( dataList != null ) {
                dataList.ForEach(aData=> {
                    PutData(aData);
                });
            }
        }

        private static PlayerTicketData GetDataByTicketId(int ticketId) {
            return playerDataManager.GetDataByIntKey<PlayerTicketData>(KeyName, ticketId);
        }

        public static List<PlayerTicketData> GetDataList() {
            return playerDataManager.GetIntKeyDataList<PlayerTicketData>(KeyName);
        }

        public static int GetAmountByTicketId(int ticketId) {
            // Reads amount directly from the record the store returns for ticketId.
            return GetDataByTicketId(ticketId).amount;
        }

        public static bool HasTicketByTicketId(int ticketId) {
            return GetAmountByTicketId(ticketId) > 0;
        }

    }

    [Serializable]
    public class PlayerTicketsData : PlayerTicketsDataGenerated {
        public PlayerTicketsData() {}
    }

    /// <summary>
    /// Player records for earned trial challenge rights; whether a record exists is the flag.
    /// </summary>
    [Serializable]
    public class PlayerTrialData : PlayerTrialDataGenerated {

        // キー名
        const string KeyName = "TrialId";


        public PlayerTrialData() {}

        /// <summary>
        /// PlayerTrialDataを返す
        /// </summary>
        static PlayerTrialData GetDataByTrialId(int trialId) {
            return playerDataManager.GetDataByIntKey<PlayerTrialData>(KeyName, trialId);
        }

        /// <summary>
        /// 引数のTrialIdの挑戦権獲得済フラグを返す
        /// </summary>
        public static bool IsAchievedByTrialId(int trialId) {
            // Only the record's isNull state is checked; none of its fields are read.
            return !GetDataByTrialId(trialId).isNull;
        }

        /// <summary>
        /// 引数のデータを保存する
        /// </summary>
        public static void PutData(PlayerTrialData data) {
            if ( data != null ) {
                // Unlike the quest and stage puts, trial id 0 is stored too; only a null record is
                // skipped.
                int trialId = data.trialId;
                IDictionary<int, PlayerTrialData> dic = playerDataManager.GetIntKeyDataDictionary<PlayerTrialData>(KeyName);
                dic[trialId] = data;
            }
        }

        /// <summary>
        /// 引数のリストの各データを保存する
        /// </summary>
        public static void PutDataList(List<PlayerTrialData> dataList) {
            // A null list is ignored.
            if ( dataList != null ) {
                dataList.ForEach(aData=> {
                    PutData(aData);
                });
            }
        }
    }

    [Serializable]
    public class PlayerTrialsData : PlayerTrialsDataGenerated {
        public PlayerTrialsData() {}
    }

    /// <summary>
    /// Master-data banner settings per quest, turned into BannerData only while the quest's event
    /// schedule is open.
    /// </summary>
    [Serializable]
    public class QuestBannerData : QuestBannerDataGenerated {

        public QuestBannerData() {}

        // static functions
        public static List<BannerData> GetCurrentOpenBannerDatas(BannerData.Type bannerType = BannerData.Type.Mypage, int getListCountMax = -1) {
            // A negative getListCountMax means no limit; 0 gives an empty list because the loop
            // breaks before adding anything.
            int limit = int.MaxValue;
            if (getListCountMax >= 0) {
                limit = getListCountMax;
            }
            List<EventScheduleData> openSchedules = EventScheduleData.GetOpenScheduleList();
            // Filters by banner type, comparing the stored int with the enum cast to int.
            List<QuestBannerData> questList = QuestBannerData.GetDataList().FindAll(aData => aData.type == (int) bannerType);
            var bannerList = new List<BannerData>();
            // Output follows the order of the open schedules, not banner priority; each schedule
            // adds at most the first banner with its quest id, and a schedule with no matching
            // banner does not count against the limit, e.g. limit 2 with schedules for quests A, B
            // and C, where B has no banner, gives banners for A and C.
            foreach (var openSchedule in openSchedules) {
                if (limit > 0) {
                    var questData = questList.Find(aData => aData.questId == openSchedule.questId);
                    if (questData != null) {
                        // Start and end times come from the schedule, and id, icon, priority and
                        // type come from the banner; the link is an in-app link carrying the quest
                        // id.
                        BannerData bannerData = new BannerData() {
                            id = questData.id,
                            startAt = openSchedule.startAt,
                            endAt = openSchedule.endAt,
                            icon = questData.icon,
                            priority = questData.priority,
                            type = questData.type,
                            link = "inapplink://qst-a002?quest_id=" + questData.questId
                        };
                        limit--;
                        bannerList.Add(bannerData);
                    }
                } else {
                    break;
                }
            }
            return bannerList;
        }

        

        /// <summary>
        /// QuestBannerDataListを保存
        /// </summary>
        public static void SetDataList(List<QuestBannerData> dataList) {
            // Stores the list in the master store by id.
            masterDataManager.SetDataListById<QuestBannerData>(dataList);
        }
        
        /// <summary> 
        /// マスターデータ保存されている全QuestBannerDataを返す
        /// </summary>
        public static List<QuestBannerData> GetDataList() {
            return masterDataManager.GetIdDataList<QuestBannerData>();
        }

        /// <summary> 
        /// 指定した全QuestBannerDataを返す
        /// </summary>
        public static QuestBannerData GetDataById(int id) {
            // Reads one banner from the master store by id.
            return masterDataManager.GetDataById<QuestBannerData>(id);
        }
    }
}
