/*
 * Sends quest and battle calls to the server and copies their results into local player and battle
 * state. Every override fills a request's parameter map and passes it to
 * ApplicationLogic.instance.Execute. In the callback it either unpacks the typed response through
 * GetResponseContents, updates shared stores such as playerDataManager and battleSectionData and
 * then calls onSuccess, or hands result.error to onFailure. The overloads without the override
 * keyword add a token from retryTokenManager, or turn analytic data into JSON, before calling
 * those overrides. Every call except Helpers writes its request and response to BattleLogger.
 */
using Niku.Models.Data;
using Valtetec.Service;

namespace Niku.Service
{
    /// <summary>
    /// クエストサービス
    /// </summary>
    public class QuestService : QuestServiceGenerated
    {
        /// <summary>
        /// Asks for the helpers of a stage. Besides passing the typed response on, it stores the
        /// raw response JSON on battleSectionData before onSuccess runs, so the success handler
        /// already finds it there. Unlike the other calls in this class it sets no timeout, so the
        /// request keeps whatever it starts with.
        /// </summary>
        override public void Helpers(
            int stageId
            , OnSuccessHelpers onSuccess
            , OnFailureHelpers onFailure
            )
        {
            var request = new Niku.Models.Data.Request.HelpersRequest();
            request.parameters ["stage_id"] = stageId;

            ApplicationLogic.instance.Execute<Niku.Models.Data.Response.HelpersResponse>(
                request,
                (result) =>
                {
                    if(result.isSuccess){
                        result.GetResponseContents<Niku.Models.Data.Response.HelpersResponse> (
                            response => {
                                string json = result.backendResult.responseObject.resultJson;
                                sectionDataManager.battleSectionData.SetHelpersResponseJson (json);

                                onSuccess (response);
                            }, true, ShieldLoadingType.Short);
                    } else {
                        onFailure(result.error);
                    }
                },
                true, false, null, new Beltelio.Logic.Backend.BackendOption[0]
                );
        }

        /// <summary>
        /// Starts a quest with a deck, stage and helper. Booleans go over the wire as integers:
        /// returnMatch true is sent as return_match 1, false as 0.
        /// </summary>
        override public void QuestInit(
            int currentDeckId
            , int stageId
            , long helperId
            , bool returnMatch
            , OnSuccessQuestInit onSuccess
            , OnFailureQuestInit onFailure
            )
        {
            var request = new Niku.Models.Data.Request.QuestInitRequest();
            // The same timeout of 120 is set on Start, Continue, Giveup and Clear.
            request.timeout = 120;
            request.parameters ["current_deck_id"] = currentDeckId;
            request.parameters ["stage_id"] = stageId;
            request.parameters ["helper_id"] = helperId;
            request.parameters ["return_match"] =  returnMatch  ? 1 :0;

            // Logged before Execute, so the request is recorded whatever the outcome. The matching
            // response is logged first thing in the callback, for failures as well as successes.
            BattleLogger.WriteRequestData (request);
            
            ApplicationLogic.instance.Execute<Niku.Models.Data.Response.QuestInitResponse>(
                request,
                (result) =>
                {
                    BattleLogger.WriteResponseData<Niku.Models.Data.Response.QuestInitResponse> (result);

                    if(result.isSuccess){
                        result.GetResponseContents<Niku.Models.Data.Response.QuestInitResponse> (
                            response => {
                                // Battle state is initialised first, then the raw QuestInit JSON
                                // is saved, then the player record from the response replaces the
                                // cached one. Only after all three does onSuccess see the
                                // response.
                                sectionDataManager.battleSectionData.OnBattleInit();
                                string json = result.backendResult.responseObject.resultJson;
                                sectionDataManager.battleSectionData.SetQuestInitResponseJson (json);

                                playerDataManager.SetPlayerNormalData (response.player, true);

                                onSuccess(response);
                            }, true, ShieldLoadingType.Short);
                    } else {
                        onFailure(result.error);
                    }
                },
                true, false, null, new Beltelio.Logic.Backend.BackendOption[0]
                );
        }

        /// <summary>
        /// The start token is read from retryTokenManager under the key start_token. It is cleared
        /// only in the success handler, so this code leaves it in place after a failed start. Three
        /// arguments are forwarded, and no failure callback of its own is supplied.
        /// </summary>
        public void QuestStart(
            string questHash
            , OnSuccessQuestStart onSuccess
            )
        {
            QuestStart(
                questHash,
                retryTokenManager.GetRetryToken("start_token"),
                (response) =>
                {
                    retryTokenManager.ClearRetryToken("start_token");
                    onSuccess(response);
                }
            );
        }
        
        /// <summary>
        /// Sends the quest hash with a start token. On success it refreshes the player record,
        /// return-match points, hero collection and tickets in that order. It then calls
        /// UnmarkMypageApiCalled before onSuccess runs.
        /// </summary>
        override public void QuestStart(
            string questHash
            , string startToken
            , OnSuccessQuestStart onSuccess
            , OnFailureQuestStart onFailure
            )
        {
            var request = new Niku.Models.Data.Request.QuestStartRequest();
            request.timeout = 120;
            request.parameters ["quest_hash"] = questHash;
            request.parameters ["start_token"] = startToken;
            
            BattleLogger.WriteRequestData (request);

            ApplicationLogic.instance.Execute<Niku.Models.Data.Response.QuestStartResponse>(
                request,
                (result) =>
                {
                    BattleLogger.WriteResponseData<Niku.Models.Data.Response.QuestStartResponse> (result);

                    if(result.isSuccess){
                        result.GetResponseContents<Niku.Models.Data.Response.QuestStartResponse> (
                            response => {
                                playerDataManager.SetPlayerNormalData (response.player, true);
                                PlayerReturnMatchPointData.PutPlayerReturnMatchPointData(response.returnMatchPoint);
                                PlayerHeroCollectionData.PutData(response.collection);

                                PlayerTicketData.PutDataList(response.tickets);
                                
                                myPageApiManager.UnmarkMypageApiCalled ();

                                onSuccess(response);
                            }, true, ShieldLoadingType.Short);
                    } else {
                        onFailure(result.error);
                    }
                },
                true, false, null, new Beltelio.Logic.Backend.BackendOption[0]
                );
        }

        /// <summary>
        /// The continue token is taken from retryTokenManager for this quest hash and round.
        /// ClearContinueToken runs only after a successful, verified continue; this code does not
        /// clear it on failure.
        /// </summary>
        public void QuestContinue(
               string questHash
               , int roundId
               , OnSuccessQuestContinue onSuccess
               )
        {
            QuestContinue(
                questHash,
                retryTokenManager.GetContinueToken(questHash, roundId),
                roundId,
                (response) =>
            {
                retryTokenManager.ClearContinueToken();
                onSuccess(response);
            }
            );
        }
        /// <summary>
        /// Continues a quest round. A successful server result is not enough: the response must
        /// also carry a challenge token equal to one computed locally from the continue token that
        /// was sent.
        /// </summary>
        override public void QuestContinue(
            string questHash
            , string continueToken
            , int roundId
            , OnSuccessQuestContinue onSuccess
            , OnFailureQuestContinue onFailure
            )
        {
            var request = new Niku.Models.Data.Request.QuestContinueRequest();
            request.timeout = 120;
            request.parameters ["quest_hash"] = questHash;
            request.parameters ["continue_token"] = continueToken;
            request.parameters ["round_id"] = roundId;

            BattleLogger.WriteRequestData (request);

            ApplicationLogic.instance.Execute<Niku.Models.Data.Response.QuestContinueResponse>(
                request,
                (result) =>
                {
                    BattleLogger.WriteResponseData<Niku.Models.Data.Response.QuestContinueResponse> (result);
                    
                    if(result.isSuccess){
                        result.GetResponseContents<Niku.Models.Data.Response.QuestContinueResponse> (
                            response => {
                                // The expected value is the hex HMAC-SHA256 of continueToken under
                                // a fixed key. The lambda captures continueToken, so the check
                                // uses the exact token sent in this request.
                                string challengeToken = Beltelio.Util.DigestUtil.HmacSha256Hex(continueToken, "CONTINUE_TOKEN_SECRET_PLACEHOLDER");
                                // The player data are updated and onSuccess is called only on an
                                // exact string match.
                                if (challengeToken == response.challengeToken) {
                                    playerDataManager.SetPlayerNormalData (response.player, true);
                                    onSuccess(response);
                                } else {
                                    // On a mismatch the player record is left untouched. The
                                    // caller gets onFailure with an ErrorData built from the code
                                    // 1, instead of a server error.
                                    Niku.Models.Data.ErrorData errorData = new Niku.Models.Data.ErrorData(1);
                                    onFailure(errorData);
                                }
                            }, true, ShieldLoadingType.Short);
                    } else {
                        onFailure(result.error);
                    }
                },
                true, false, null, new Beltelio.Logic.Backend.BackendOption[0]
                );
        }

        /// <summary>
        /// Abandons the quest round. Battle data are cleared as soon as the server reports success,
        /// before the response contents are unpacked. After that the player record and stage data
        /// from the response are stored and onSuccess runs. On failure nothing local is cleared.
        /// </summary>
        override public void QuestGiveup(
            string questHash
            , int roundId
            , OnSuccessQuestGiveup onSuccess
            , OnFailureQuestGiveup onFailure
            )
        {
            var request = new Niku.Models.Data.Request.QuestGiveupRequest();
            
            request.timeout = 120;
            request.parameters ["quest_hash"] = questHash;
            request.parameters ["round_id"] = roundId;

            BattleLogger.WriteRequestData (request);

            ApplicationLogic.instance.Execute<Niku.Models.Data.Response.QuestGiveupResponse>(
                request,
                (result) =>
                {
                    BattleLogger.WriteResponseData<Niku.Models.Data.Response.QuestGiveupResponse> (result);

                    if(result.isSuccess){
                        sectionDataManager.battleSectionData.ClearBattleData ();

                        result.GetResponseContents<Niku.Models.Data.Response.QuestGiveupResponse> (
                            response => {
                                playerDataManager.SetPlayerNormalData (response.player, true);

                                PlayerStageData.PutData (response.stage);

                                onSuccess(response);
                            }, true, ShieldLoadingType.Short);
                    } else {
                        onFailure(result.error);
                    }
                },
                true, false, null, new Beltelio.Logic.Backend.BackendOption[0]
                );
        }

        /// <summary>
        /// Records the collected hero ids before anything is sent, which puts this step ahead of
        /// the ClearBattleData call in the success callback. The analytic data are then passed to
        /// the override as a JSON string.
        /// </summary>
        public void QuestClear(
            BattleAnalyticData battleAnalyticData
            , OnSuccessQuestClear onSuccess
            , OnFailureQuestClear onFailure
            )
        {
            sectionDataManager.battleSectionData.SaveCollectedHeroIdSet ();

            QuestClear(
                battleAnalyticData.GetAnalyticDataJson (),
                onSuccess, 
                onFailure
            );
        }
        
        /// <summary>
        /// Reads the battle section data through SectionDataManager.instance on every access. The
        /// QuestClear success handler uses it to set isReturnMatch.
        /// </summary>
        static BattleSectionData battleSectionData { get { return SectionDataManager.instance.battleSectionData; } }
        /// <summary>
        /// Reports a cleared quest with the clear_data JSON. On success it clears battle data, then
        /// unpacks the response and pushes each part into the local stores before onSuccess. On
        /// failure it only forwards result.error.
        /// </summary>
        override public void QuestClear(
            string clearData
            , OnSuccessQuestClear onSuccess
            , OnFailureQuestClear onFailure
            )
        {
            var request = new Niku.Models.Data.Request.QuestClearRequest();
            request.timeout = 120;
            request.parameters ["clear_data"] = clearData;

            BattleLogger.WriteRequestData (request);                

            ApplicationLogic.instance.Execute<Niku.Models.Data.Response.QuestClearResponse>(
                request,
                (result) =>
                {
                    BattleLogger.WriteResponseData<Niku.Models.Data.Response.QuestClearResponse> (result);

                    if(result.isSuccess){

                        // Runs before GetResponseContents, so questClearResponse, which is set
                        // further down, is written after the clearing.
                        sectionDataManager.battleSectionData.ClearBattleData ();

                        result.GetResponseContents<Niku.Models.Data.Response.QuestClearResponse> (
                            response => {

                                battleSectionData.isReturnMatch = response.returnMatch;
                                // The three Create calls run on the response before it is stored
                                // or passed on, so questClearResponse and onSuccess both receive
                                // the derived earned data.
                                response.CreateEarnedMaterialData();
                                response.CreateEarnedTicketData();
                                response.CreateEarnedGachaTicket();
                                playerDataManager.SetPlayerNormalData (response.player, true);

                                PlayerHeroData.PutDataList (response.playerDeckHeros);

                                PlayerHeroData.PutDataList (response.heros);

                                PlayerMaterialData.PutDataList (response.materials);
                                 
                                PlayerStageData.PutData (response.stage);
                                
                                PlayerQuestData.PutData (response.quest);
                                
                                PlayerTrialData.PutDataList (response.trials);
                                
                                PlayerTicketData.PutDataList(response.tickets);

                                PlayerGachaTicketData.PutDataList(response.gachaTickets);

                                PlayerBattleSerifData.PutDataList(response.battleSerifs);

                                // Kept on battleSectionData so the clear result stays reachable
                                // after this callback ends. UnmarkMypageApiCalled follows, as in
                                // the other calls here that change player state.
                                sectionDataManager.battleSectionData.questClearResponse = response;
                                myPageApiManager.UnmarkMypageApiCalled();

                                // The quest id is read from the battle section's stage data and
                                // passed, together with the response's earned money, to the two
                                // GooglePlusManager calls.
                                int questId = sectionDataManager.battleSectionData.stageData.questId;
                                GooglePlusManager.instance.AchevementIfNeeded(questId);
                                GooglePlusManager.instance.ReportMoneyIfNeeded(response.earnedMoney);

                                // The battle-finish tutorial step is marked done on every
                                // successful clear, just before onSuccess.
                                TutorialManager.instance.SetTutorialDone(TutorialManager.ActionCode.TutorialBattleFinish);
                                
                                onSuccess(response);
                            }, true, ShieldLoadingType.Short);
                    } else {
                        onFailure(result.error);
                    }
                },
                true, false, null, new Beltelio.Logic.Backend.BackendOption[0]
                );
        }

    }
}
