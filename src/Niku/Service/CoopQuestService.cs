/*
 * Wraps the cooperative quest server calls. Each method fills a request's parameter map and hands
 * it to ApplicationLogic.instance.Execute. The callback then sends the parsed response to
 * onSuccess, or sends metadata.error to onFailure. Room methods (create, remove, list, publish)
 * only forward the response. The quest lifecycle calls (init, start, continue, give up, clear)
 * first write the result into shared player, battle-section or session state. Start and continue
 * have public wrappers that fetch a retry token and clear it only after success, and the start
 * wrapper also stores a retry predicate that the start override passes to Execute.
 */
namespace Niku.Service {
    using System;
    using Niku;
    using Niku.Models.Data;
    using Niku.Models.Data.Request;
    using Niku.Models.Data.Response;
    using UnityEngine;

    /// <summary>
    /// Every override has the same shape: build the request, execute it, then branch on
    /// metadata.isSuccess. On success, onSuccess is reached only from inside the
    /// GetResponseContents callback, so it runs after parsing and never directly after Execute
    /// returns.
    /// </summary>
    public class CoopQuestService : CoopQuestServiceGenerated
    {
        public CoopQuestService()
        {
        }

        /// <summary>
        /// Booleans go over the wire as integers. For example, isKizunaLimit true, isLevelLimit
        /// false and returnMatch true become 1, 0 and 1 in the parameter map, while tagId is put in
        /// unchanged.
        /// </summary>
        public override void RoomCreate(int currentDeckId,
                                        int stageId,
                                        string tagId,
                                        bool isKizunaLimit,
                                        bool isLevelLimit,
                                        bool returnMatch,
                                        OnSuccessRoomCreate onSuccess,
                                        OnFailureRoomCreate onFailure)
        {
            RoomCreateRequest request = new RoomCreateRequest();
            request.parameters["current_deck_id"] = currentDeckId;
            request.parameters["stage_id"] = stageId;
            request.parameters["tag_id"] = tagId;
            request.parameters["is_kizuna_limit"] = isKizunaLimit ? 1:0;
            request.parameters["is_level_limit"] = isLevelLimit ? 1:0;
            request.parameters["return_match"] = returnMatch ? 1:0;
            ApplicationLogic.instance.Execute<RoomCreateResponse>(request,
                                                                  (metadata) => {
                // Nothing local is updated on success. The parsed RoomCreateResponse is handed
                // straight to the caller.
                if (metadata.isSuccess) {
                    metadata.GetResponseContents<RoomCreateResponse>((response) => {
                        onSuccess.Invoke(response);
                    });
                }
                else {
                    onFailure.Invoke(metadata.error);
                }
            });
        }

        /// <summary>
        /// The request carries no parameters of its own. Only the success or failure outcome is
        /// routed back.
        /// </summary>
        public override void RoomRemove(OnSuccessRoomRemove onSuccess,
                                        OnFailureRoomRemove onFailure)
        {
            RoomRemoveRequest request = new RoomRemoveRequest();
            ApplicationLogic.instance.Execute<RoomRemoveResponse>(request,
                                                                  (metadata) => {
                if (metadata.isSuccess) {
                    metadata.GetResponseContents<RoomRemoveResponse>((response) => {
                        onSuccess.Invoke(response);
                    });
                }
                else {
                    onFailure.Invoke(metadata.error);
                }
            });
        }

        /// <summary>
        /// The only filter sent is tag_id, passed through as given.
        /// </summary>
        public override void RoomList(string tagId,
                                      OnSuccessRoomList onSuccess,
                                      OnFailureRoomList onFailure)
        {
            RoomListRequest request = new RoomListRequest();
            request.parameters["tag_id"] = tagId;
            ApplicationLogic.instance.Execute<RoomListResponse>(request,
                                                                (metadata) => {
                if (metadata.isSuccess) {
                    metadata.GetResponseContents<RoomListResponse>((response) => {
                        onSuccess.Invoke(response);
                    });
                }
                else {
                    onFailure.Invoke(metadata.error);
                }
            });
        }

        /// <summary>
        /// Sends the highest rarity plus the two limit flags encoded as 1 or 0. The event variant
        /// below sends the same three fields and differs only in its request and response types.
        /// </summary>
        public override void RoomListStory(int currentMaxRarity,
                                           bool isKizunaLimit,
                                           bool isLevelLimit,
                                           OnSuccessRoomListStory onSuccess,
                                           OnFailureRoomListStory onFailure)
        {
            RoomListStoryRequest request = new RoomListStoryRequest();
            request.parameters["current_max_rarity"] = currentMaxRarity;
            request.parameters["is_kizuna_limit"] = isKizunaLimit ? 1:0;
            request.parameters["is_level_limit"] = isLevelLimit ? 1:0;
            ApplicationLogic.instance.Execute<RoomListStoryResponse>(request,
                                                                     (metadata) => {
                if (metadata.isSuccess) {
                    metadata.GetResponseContents<RoomListStoryResponse>((response) => {
                        onSuccess.Invoke(response);
                    });
                }
                else {
                    onFailure.Invoke(metadata.error);
                }
            });
        }

        /// <summary>
        /// Same parameters and encoding as RoomListStory. Only the request and response types
        /// differ.
        /// </summary>
        public override void RoomListEvent(int currentMaxRarity,
                                           bool isKizunaLimit,
                                           bool isLevelLimit,
                                           OnSuccessRoomListEvent onSuccess,
                                           OnFailureRoomListEvent onFailure)
        {
            RoomListEventRequest request = new RoomListEventRequest();
            request.parameters["current_max_rarity"] = currentMaxRarity;
            request.parameters["is_kizuna_limit"] = isKizunaLimit ? 1:0;
            request.parameters["is_level_limit"] = isLevelLimit ? 1:0;
            ApplicationLogic.instance.Execute<RoomListEventResponse>(request,
                                                                     (metadata) => {
                if (metadata.isSuccess) {
                    metadata.GetResponseContents<RoomListEventResponse>((response) => {
                        onSuccess.Invoke(response);
                    });
                }
                else {
                    onFailure.Invoke(metadata.error);
                }
            });
        }

		/// <summary>
		/// Same as the story and event listings, plus quest_id to narrow the rooms to one quest.
		/// </summary>
		public override void RoomListQuest(int currentMaxRarity,
                                         int questId,
                                         bool isKizunaLimit ,
                                         bool isLevelLimit ,
                                         OnSuccessRoomListQuest onSuccess,
                                         OnFailureRoomListQuest onFailure)
        {
            RoomListQuestRequest request = new RoomListQuestRequest();
            request.parameters["current_max_rarity"] = currentMaxRarity;
            request.parameters["quest_id"] = questId;
            request.parameters["is_kizuna_limit"] = isKizunaLimit?1:0;
            request.parameters["is_level_limit"]= isLevelLimit?1:0;
            ApplicationLogic.instance.Execute<RoomListQuestResponse>(request,
                                                                     (metadata) => {
                if (metadata.isSuccess) {
                    metadata.GetResponseContents<RoomListQuestResponse>((response) => {
                        onSuccess.Invoke(response);
                    });
                }
                else {
                    onFailure.Invoke(metadata.error);
                }
            });
        }

        /// <summary>
        /// No parameters are set here. On success the response is forwarded untouched.
        /// </summary>
        public override void RoomPublish(OnSuccessRoomPublish onSuccess,
                                         OnFailureRoomPublish onFailure)
        {
            RoomPublishRequest request = new RoomPublishRequest();
            ApplicationLogic.instance.Execute<RoomPublishResponse>(request,
                                                                   (metadata) => {
                if (metadata.isSuccess) {
                    metadata.GetResponseContents<RoomPublishResponse>((response) => {
                        onSuccess.Invoke(response);
                    });
                }
                else {
                    onFailure.Invoke(metadata.error);
                }
            });
        }

        /// <summary>
        /// helperDeckIds is sent as a single string exactly as received, so any joining of several
        /// ids must happen before this call.
        /// </summary>
        public override void CoopQuestInit(int currentDeckId,
                                           int stageId,
                                           string helperDeckIds,
                                           bool returnMatch,
                                           OnSuccessCoopQuestInit onSuccess,
                                           OnFailureCoopQuestInit onFailure)
        {
            CoopQuestInitRequest request = new CoopQuestInitRequest();
            request.parameters["current_deck_id"] = currentDeckId;
            request.parameters["stage_id"] = stageId;
            request.parameters["helper_deck_ids"] = helperDeckIds;
            request.parameters["return_match"] = returnMatch? 1:0;
            // The request is logged before Execute and the response before the isSuccess check.
            // Failed calls therefore appear in the battle log too.
            BattleLogger.WriteRequestData(request);
            ApplicationLogic.instance.Execute<CoopQuestInitResponse>(request,
                                                                (metadata) => {
                BattleLogger.WriteResponseData<CoopQuestInitResponse>(metadata);
                if (metadata.isSuccess) {
                    metadata.GetResponseContents<CoopQuestInitResponse>((response) => {
                        // The battle section is initialised before player data is replaced. The
                        // raw result JSON is then kept on the current session alongside the parsed
                        // response.
                        AbstractService.sectionDataManager.battleSectionData.OnBattleInit();
                        AbstractService.playerDataManager.SetPlayerNormalData(response.player, true);
                        // The current session is cast to CoopSession and given the unparsed result
                        // JSON. Init is therefore expected to run while a coop session is the
                        // current one.
                        CoopSession coopSession = BattleSessionManager.instance.currentSession as CoopSession;
                        coopSession.coopQuestInitJsonString = metadata.backendResult.responseObject.resultJson;
                        onSuccess.Invoke(response);
                    });
                }
                else {
                    onFailure.Invoke(metadata.error);
                }
            });
        }

        /// <summary>
        /// Holds the predicate from the most recent call to the public CoopQuestStart wrapper. The
        /// start override reads it when calling Execute, so it is shared across calls and stays
        /// null until that wrapper has run once.
        /// </summary>
        private Func<bool> shouldRetryCoopQuestStartOnError;
        /// <summary>
        /// Stores the retry predicate first, then resolves the room tag and a retry token before
        /// delegating to the override.
        /// </summary>
        public void CoopQuestStart(string questHash,
                                   Func<bool> shouldRetryOnError,
                                   OnSuccessCoopQuestStart onSuccess,
                                   OnFailureCoopQuestStart onFailure)
        {
            shouldRetryCoopQuestStartOnError = shouldRetryOnError;
            // tag_id is sent as an empty string whenever room tags are off. It carries the
            // manager's tag id only when useRoomTag is set.
            string roomTagId = string.Empty;
            if (RoomTagManager.instance.useRoomTag) {
                roomTagId = RoomTagManager.instance.roomTagId;
            }

            // The token is fetched under the key "coop_start_token" and cleared only in the
            // success lambda. onFailure is passed straight through, so a failed start leaves the
            // token uncleared for the next attempt.
            CoopQuestStart(questHash,
                           AbstractService.retryTokenManager.GetRetryToken("coop_start_token"),
                           roomTagId,
                           (response) => {
                               AbstractService.retryTokenManager.ClearRetryToken("coop_start_token");
                               onSuccess(response);
                           },
                           onFailure);
        }

        /// <summary>
        /// Sends the quest hash, start token and tag id as given. Execute receives the stored retry
        /// predicate as checkCanRetryFunc, so calling this overload directly uses whatever
        /// predicate the wrapper last saved.
        /// </summary>
        public override void CoopQuestStart(string questHash,
                                            string startToken,
                                            string tagID,
                                            OnSuccessCoopQuestStart onSuccess,
                                            OnFailureCoopQuestStart onFailure)
        {
            CoopQuestStartRequest request = new CoopQuestStartRequest();
            request.parameters["quest_hash"] = questHash;
            request.parameters["start_token"] = startToken;
            request.parameters["tag_id"] = tagID;

            BattleLogger.WriteRequestData(request);
            ApplicationLogic.instance.Execute<CoopQuestStartResponse>(request,
                                                                      (metadata) => {
                BattleLogger.WriteResponseData<CoopQuestStartResponse>(metadata);
                if (metadata.isSuccess) {
                    metadata.GetResponseContents<CoopQuestStartResponse>((response) => {
                        // Player data, hero collections, tickets and return-match points are all
                        // updated from the response before the caller sees it.
                        AbstractService.playerDataManager.SetPlayerNormalData(response.player, true);
                        PlayerHeroCollectionData.PutDataList(response.collections);
                        PlayerTicketData.PutDataList(response.tickets);
                        PlayerReturnMatchPointData.PutPlayerReturnMatchPointData(response.returnMatchPoint);
                        // The my-page API flag is unmarked after the start has changed player
                        // state.
                        AbstractService.myPageApiManager.UnmarkMypageApiCalled();
                        onSuccess.Invoke(response);
                    });
                }
                else {
                    onFailure.Invoke(metadata.error);
                }
            }, checkCanRetryFunc: shouldRetryCoopQuestStartOnError);
        }

        /// <summary>
        /// Only a success callback is taken. The token kept under "coop_continue_token" is cleared
        /// after success, and on failure it is left uncleared.
        /// </summary>
        public void CoopQuestContinue(string questHash,
                                      int roundId,
                                      OnSuccessCoopQuestContinue onSuccess)
        {
            CoopQuestContinue(questHash,
                              AbstractService.retryTokenManager.GetRetryToken("coop_continue_token"),
                              roundId,
                              (response) => {
                                  AbstractService.retryTokenManager.ClearRetryToken("coop_continue_token");
                                  onSuccess(response);
                              });
        }

        /// <summary>
        /// Sends the quest hash, continue token and round id. On success, the response is accepted
        /// only if its challenge token matches one derived locally from the token that was sent.
        /// </summary>
        public override void CoopQuestContinue(string questHash,
                                               string continueToken,
                                               int roundId,
                                               OnSuccessCoopQuestContinue onSuccess,
                                               OnFailureCoopQuestContinue onFailure)
        {
            CoopQuestContinueRequest request = new CoopQuestContinueRequest();
            request.parameters["quest_hash"] = questHash;
            request.parameters["continue_token"] = continueToken;
            request.parameters["round_id"] = roundId;

            BattleLogger.WriteRequestData(request);
            ApplicationLogic.instance.Execute<CoopQuestContinueResponse>(request,
                                                                         (metadata) => {
                BattleLogger.WriteResponseData<CoopQuestContinueResponse>(metadata);
                if (metadata.isSuccess) {
                    metadata.GetResponseContents<CoopQuestContinueResponse>((response) => {
                        // The expected value is the hex HMAC-SHA256 of the continue token under a
                        // fixed key. It is computed per response from the same continueToken that
                        // was put in the request.
                        string challengeToken = Beltelio.Util.DigestUtil.HmacSha256Hex(continueToken, "CONTINUE_CHALLENGE_KEY_PLACEHOLDER");

                        // On a match, player data is applied and onSuccess runs. On a mismatch,
                        // the server's success is treated as a failure: player data is left
                        // untouched and onFailure receives a new ErrorData with ApiClientError.
                        if (challengeToken == response.challengeToken) {
                           AbstractService.playerDataManager.SetPlayerNormalData(response.player, true);
                           onSuccess.Invoke(response);
                        }
                        else {
                            ErrorData errorData = new ErrorData(ConnectErrorCode.ApiClientError);
                            onFailure.Invoke(errorData);
                        }
                    });
                }
                else {
                    onFailure.Invoke(metadata.error);
                }
            });
        }

        /// <summary>
        /// Sends the quest hash and round id. On success it updates player and stage data.
        /// </summary>
        public override void CoopQuestGiveup(string questHash,
                                             int roundId,
                                             OnSuccessCoopQuestGiveup onSuccess,
                                             OnFailureCoopQuestGiveup onFailure)
        {
            CoopQuestGiveupRequest request = new CoopQuestGiveupRequest();
            request.parameters["quest_hash"] = questHash;
            request.parameters["round_id"] = roundId;
            BattleLogger.WriteRequestData(request);
            ApplicationLogic.instance.Execute<CoopQuestGiveupResponse>(request,
                                                                       (metadata) => {
                BattleLogger.WriteResponseData<CoopQuestGiveupResponse>(metadata);
                if (metadata.isSuccess) {
                    // Battle data is cleared as soon as the call succeeds, before the response
                    // body is read. The clearing happens even though the player and stage updates
                    // follow inside the parse callback.
                    AbstractService.sectionDataManager.battleSectionData.ClearBattleData();
                    metadata.GetResponseContents<CoopQuestGiveupResponse>((response) => {
                        AbstractService.playerDataManager.SetPlayerNormalData(response.player, true);
                        PlayerStageData.PutData(response.stage);
                        onSuccess.Invoke(response);
                    });
                }
                else {
                    onFailure.Invoke(metadata.error);
                }
            });
        }

        /// <summary>
        /// Saves the collected hero id set before the request is sent, so it happens before the
        /// success path calls ClearBattleData. The analytic data is serialised to JSON and
        /// forwarded with only a success callback.
        /// </summary>
        public void CoopQuestClear(BattleAnalyticData battleAnalyticData,
                                   OnSuccessCoopQuestClear onSuccess)
        {
            AbstractService.sectionDataManager.battleSectionData.SaveCollectedHeroIdSet();
            CoopQuestClear(battleAnalyticData.GetAnalyticDataJson(),
                           onSuccess);
        }

        /// <summary>
        /// A static shortcut to the battle section data through SectionDataManager.instance. It is
        /// used only for setting isReturnMatch in the clear response.
        /// </summary>
        static private BattleSectionData battleSectionData { get {
                return SectionDataManager.instance.battleSectionData;
            }
        }

        /// <summary>
        /// Sends the clear data string unchanged. On success it rewrites most of the player state
        /// from the response and keeps the response for later screens.
        /// </summary>
        public override void CoopQuestClear(string clearData,
                                            OnSuccessCoopQuestClear onSuccess,
                                            OnFailureCoopQuestClear onFailure)
        {

            CoopQuestClearRequest request = new CoopQuestClearRequest();
            request.parameters["clear_data"] = clearData;

            BattleLogger.WriteRequestData(request);
            ApplicationLogic.instance.Execute<CoopQuestClearResponse>(request,
                                                                      (metadata) => {
                BattleLogger.WriteResponseData<CoopQuestClearResponse>(metadata);
                if (metadata.isSuccess) {
                    // Battle data is cleared before the response is parsed, matching the give-up
                    // path.
                    AbstractService.sectionDataManager.battleSectionData.ClearBattleData();
                    metadata.GetResponseContents<CoopQuestClearResponse>((response) => {
                        // The Create methods run on the response before it is stored as
                        // questClearResponse. Anything they build on the response object is
                        // therefore present when that stored response is read later.
                        battleSectionData.isReturnMatch = response.returnMatch;
                        response.CreateEarnedMaterialData();
                        response.CreateEarnedTicketData();
                        response.CreateEarnedGachaTicket();

                        // Player, deck heroes, heroes, materials, stage, quest, tickets, gacha
                        // tickets and battle lines are all replaced from this one response. The
                        // response itself is then kept in the battle section data.
                        AbstractService.playerDataManager.SetPlayerNormalData(response.player, true);
                        PlayerHeroData.PutDataList(response.playerDeckHeros);
                        PlayerHeroData.PutDataList(response.heros);
                        PlayerMaterialData.PutDataList(response.materials);
                        PlayerStageData.PutData(response.stage);
                        PlayerQuestData.PutData(response.quest);
                        PlayerTicketData.PutDataList(response.tickets);
                        PlayerGachaTicketData.PutDataList(response.gachaTickets);
                        PlayerBattleSerifData.PutDataList(response.battleSerifs);
                        AbstractService.sectionDataManager.battleSectionData.questClearResponse = response;
                        AbstractService.myPageApiManager.UnmarkMypageApiCalled();

                        //Google+
                        int questId = AbstractService.sectionDataManager.battleSectionData.stageData.questId;
                        // The quest id is read from the battle section's stage data after
                        // ClearBattleData has run. It drives the achievement check, and earned
                        // money is reported separately.
                        GooglePlusManager.instance.AchevementIfNeeded(questId);
                        GooglePlusManager.instance.ReportMoneyIfNeeded(response.earnedMoney);
                        // The store review term id from the response is copied into a static on
                        // MyPagePageScene before onSuccess runs.
                        MyPagePageScene.storeReviewTerm = response.storeReviewTermId;
                        onSuccess.Invoke(response);
                    });
                }
                else {
                    onFailure.Invoke(metadata.error);
                }
            });
        }
    }
}
