/*
 * Wraps each coliseum server call, both tag rooms and matching and the tag and solo battle flows,
 * in one pattern: put named values into a request's parameters, optionally log it with
 * BattleLogger, and run it through ApplicationLogic.instance.Execute. The callback branches on
 * metadata.isSuccess. On success it pulls the typed response out of GetResponseContents and calls
 * onSuccess; on failure it passes metadata.error to onFailure. Start, finish, give-up, cancel,
 * stop and grade-reward calls also write into shared client state before onSuccess runs:
 * playerDataManager, sectionDataManager.pvpSectionData, PlayerMedalData and
 * PlayerColiseumGradeData. Start calls store the coliseumHash in pvpSectionData, while Finish and
 * Giveup take a coliseumHash as a parameter from their caller.
 */
using Beltelio;
using Niku;
using Niku.Models.Data;
using UnityEngine;

using Niku.Models.Data.Request;
using Niku.Models.Data.Response;
using Beltelio.Logic.Backend;

namespace Niku.Service
{
    /// <summary>
    /// Each override builds one request type and hands the caller's two delegates to Execute, so no
    /// result is returned directly. Callers always learn the outcome through onSuccess or onFailure
    /// inside the callback.
    /// </summary>
    public class ColiseumService : ColiseumServiceGenerated
    {
        /// <summary>
        /// Sends only tag_id. The request is logged, but this method never writes the response to
        /// BattleLogger.
        /// </summary>
        public override void ColiseumTagRoomCreate(string tagId, OnSuccessColiseumTagRoomCreate onSuccess, OnFailureColiseumTagRoomCreate onFailure)
        {
            var request = new ColiseumTagRoomCreateRequest();
            // tagId is stored as given with no check, so a null or empty id reaches the request
            // unchanged.
            request.parameters["tag_id"] = tagId;
            // Logging happens after the parameters are set, so the logged request already carries
            // tag_id.
            BattleLogger.WriteRequestData(request);

            // The trailing true is the same flag that most calls in this class pass to Execute.
            // Only ColiseumStart and ColiseumRemoveMatchingRoom pass extra arguments.
            ApplicationLogic.instance.Execute<ColiseumTagRoomCreateResponse>(request, delegate(Metadata metadata)
            {
                if (metadata.isSuccess)
                {
                    // onSuccess is called only from inside this delegate, after the body has been
                    // read as the typed response. It is never called straight from the isSuccess
                    // branch.
                    metadata.GetResponseContents<ColiseumTagRoomCreateResponse>(
                        delegate(ColiseumTagRoomCreateResponse response)
                        {
                            onSuccess(response);
                        }
                    );
                }
                else
                {
                    // On failure the response body is never read. The caller gets only
                    // metadata.error and must handle any retry or message itself.
                    onFailure(metadata.error);
                }
            }, true);
        }
        /// <summary>
        /// Takes no arguments and sends an empty parameter set. Neither the request nor the
        /// response is logged.
        /// </summary>
        public override void ColiseumTagRoomPublish(OnSuccessColiseumTagRoomPublish onSuccess, OnFailureColiseumTagRoomPublish onFailure)
        {
            var request = new ColiseumTagRoomPublishRequest();

            // Leaves no client state changed on success, so the response is just passed to
            // onSuccess.
            ApplicationLogic.instance.Execute<ColiseumTagRoomPublishResponse>(request, delegate(Metadata metadata)
            {
                if (metadata.isSuccess)
                {
                    metadata.GetResponseContents<ColiseumTagRoomPublishResponse>(
                        delegate(ColiseumTagRoomPublishResponse response)
                        {
                            onSuccess(response);
                        }
                    );
                }
                else
                {
                    onFailure(metadata.error);
                }
            }, true);
        }
        /// <summary>
        /// Like ColiseumTagRoomPublish, it sends no parameters, logs nothing and changes no local
        /// data before calling onSuccess.
        /// </summary>
        public override void ColiseumTagRoomRemove(OnSuccessColiseumTagRoomRemove onSuccess, OnFailureColiseumTagRoomRemove onFailure)
        {
            var request = new ColiseumTagRoomRemoveRequest();

            ApplicationLogic.instance.Execute<ColiseumTagRoomRemoveResponse>(request, delegate(Metadata metadata)
            {
                if (metadata.isSuccess)
                {
                    metadata.GetResponseContents<ColiseumTagRoomRemoveResponse>(
                        delegate(ColiseumTagRoomRemoveResponse response)
                        {
                            onSuccess(response);
                        }
                    );
                }
                else
                {
                    onFailure(metadata.error);
                }
            }, true);
        }
        /// <summary>
        /// Sends tag_id and logs the request, the same way ColiseumTagRoomCreate does, but it runs
        /// a list request instead of a create one.
        /// </summary>
        public override void ColiseumTagRoomList(string tagId, OnSuccessColiseumTagRoomList onSuccess, OnFailureColiseumTagRoomList onFailure)
        {
            var request = new ColiseumTagRoomListRequest();
            request.parameters["tag_id"] = tagId;
            BattleLogger.WriteRequestData(request);

            ApplicationLogic.instance.Execute<ColiseumTagRoomListResponse>(request, delegate(Metadata metadata)
            {
                if (metadata.isSuccess)
                {
                    metadata.GetResponseContents<ColiseumTagRoomListResponse>(
                        delegate(ColiseumTagRoomListResponse response)
                        {
                            onSuccess(response);
                        }
                    );
                }
                else
                {
                    onFailure(metadata.error);
                }
            }, true);
        }
        /// <summary>
        /// Matching takes the most inputs of the non-battle calls. tagPlayerIds travels as one
        /// string, while retry and maxColiseumPoint travel as ints, so any formatting of the id
        /// string happens in the caller.
        /// </summary>
        public override void ColiseumMatching(string tagPlayerIds, int retry, int maxColiseumPoint, string tagId, OnSuccessColiseumMatching onSuccess, OnFailureColiseumMatching onFailure)
        {
            var request = new ColiseumMatchingRequest();
            request.parameters["tag_player_ids"] = tagPlayerIds;
            // retry is forwarded unchanged. This method does not count, cap or repeat calls
            // itself.
            request.parameters["retry"] = retry;
            request.parameters["max_coliseum_point"] = maxColiseumPoint;
            request.parameters["tag_id"] =	tagId;
            // Only this call and the ones after it in the class log both sides. The logged request
            // already holds all four parameters.
            BattleLogger.WriteRequestData(request);

            ApplicationLogic.instance.Execute<ColiseumMatchingResponse>(request, delegate(Metadata metadata)
            {
                // The response is logged before isSuccess is checked, so failed matching attempts
                // reach BattleLogger too.
                BattleLogger.WriteResponseData<ColiseumMatchingResponse>(metadata);
                if (metadata.isSuccess)
                {
                    metadata.GetResponseContents<ColiseumMatchingResponse>(
                        delegate(ColiseumMatchingResponse response)
                        {
                            onSuccess(response);
                        }
                    );
                }
                else
                {
                    onFailure(metadata.error);
                }
            }, true);
        }
        /// <summary>
        /// Sends a single key value. The same parameter name is used again by
        /// ColiseumRemoveMatchingRoom.
        /// </summary>
        public override void ColiseumCreateSuccess(string key, OnSuccessColiseumCreateSuccess onSuccess, OnFailureColiseumCreateSuccess onFailure)
        {
            var request = new ColiseumCreateSuccessRequest();
            request.parameters["key"] = key;
            BattleLogger.WriteRequestData(request);

            ApplicationLogic.instance.Execute<ColiseumCreateSuccessResponse>(request, delegate(Metadata metadata)
            {
                // This runs before the success check, as in Matching, so both outcomes are logged.
                BattleLogger.WriteResponseData<ColiseumCreateSuccessResponse>(metadata);
                if (metadata.isSuccess)
                {
                    metadata.GetResponseContents<ColiseumCreateSuccessResponse>(
                        delegate(ColiseumCreateSuccessResponse response)
                        {
                            onSuccess(response);
                        }
                    );
                }
                else
                {
                    onFailure(metadata.error);
                }
            }, true);
        }
        /// <summary>
        /// The cancel, stop and give-up calls refresh player data from response.player before
        /// handing control back.
        /// </summary>
        public override void ColiseumTagMatchingCancel(OnSuccessColiseumTagMatchingCancel onSuccess, OnFailureColiseumTagMatchingCancel onFailure)
        {
            var request = new ColiseumTagMatchingCancelRequest();
            // The request has no parameters, so the log shows only the bare request.
            BattleLogger.WriteRequestData(request);

            ApplicationLogic.instance.Execute<ColiseumTagMatchingCancelResponse>(request, delegate(Metadata metadata)
            {
                BattleLogger.WriteResponseData<ColiseumTagMatchingCancelResponse>(metadata);
                if (metadata.isSuccess)
                {
                    metadata.GetResponseContents<ColiseumTagMatchingCancelResponse>(
                        delegate(ColiseumTagMatchingCancelResponse response)
                        {
                            // Player data is written first, so onSuccess handlers already see the
                            // state the server returned. Swapping these two lines would let
                            // handlers read stale player data.
                            playerDataManager.SetPlayerNormalData(response.player, true);
                            onSuccess(response);
                        }
                    );
                }
                else
                {
                    onFailure(metadata.error);
                }
            }, true);
        }
        /// <summary>
        /// Its body matches ColiseumTagMatchingCancel except for the request and response types. It
        /// has the same logging and the same player-data refresh before onSuccess.
        /// </summary>
        public override void ColiseumEnemyMatchingCancel(OnSuccessColiseumEnemyMatchingCancel onSuccess, OnFailureColiseumEnemyMatchingCancel onFailure)
        {
            var request = new ColiseumEnemyMatchingCancelRequest();
            BattleLogger.WriteRequestData(request);

            ApplicationLogic.instance.Execute<ColiseumEnemyMatchingCancelResponse>(request, delegate(Metadata metadata)
            {
                BattleLogger.WriteResponseData<ColiseumEnemyMatchingCancelResponse>(metadata);
                if (metadata.isSuccess)
                {
                    metadata.GetResponseContents<ColiseumEnemyMatchingCancelResponse>(
                        delegate(ColiseumEnemyMatchingCancelResponse response)
                        {
                            // As in the tag cancel, the player refresh must come before onSuccess
                            // for handlers to see updated values.
                            playerDataManager.SetPlayerNormalData(response.player, true);
                            onSuccess(response);
                        }
                    );
                }
                else
                {
                    onFailure(metadata.error);
                }
            }, true);
        }
        /// <summary>
        /// Stops the coliseum with no parameters. Its only local effect on success is replacing
        /// player data from the response.
        /// </summary>
        public override void ColiseumStop(OnSuccessColiseumStop onSuccess, OnFailureColiseumStop onFailure)
        {
            var request = new ColiseumStopRequest();
            BattleLogger.WriteRequestData(request);

            ApplicationLogic.instance.Execute<ColiseumStopResponse>(request, delegate(Metadata metadata)
            {
                BattleLogger.WriteResponseData<ColiseumStopResponse>(metadata);
                if (metadata.isSuccess)
                {
                    metadata.GetResponseContents<ColiseumStopResponse>(
                        delegate(ColiseumStopResponse response)
                        {
                            playerDataManager.SetPlayerNormalData(response.player, true);
                            onSuccess(response);
                        }
                    );
                }
                else
                {
                    onFailure(metadata.error);
                }
            }, true);
        }
        /// <summary>
        /// Starts a battle and stores the per-battle values that later code reads from
        /// sectionDataManager.pvpSectionData. All of it is written before onSuccess, so the handler
        /// can read them at once.
        /// </summary>
        public override void ColiseumStart(string playerIds, string tagID, OnSuccessColiseumStart onSuccess, OnFailureColiseumStart onFailure)
        {
            var request = new ColiseumStartRequest();
            // playerIds is a single string, like tagPlayerIds in Matching, and is sent as
            // player_ids next to tag_id.
            request.parameters["player_ids"] = playerIds;
            request.parameters["tag_id"] = tagID;
            BattleLogger.WriteRequestData(request);

            // Unlike most calls here, this Execute also passes false and a lambda that always
            // returns false. Their effect is defined by Execute.
            ApplicationLogic.instance.Execute<ColiseumStartResponse>(request, delegate(Metadata metadata)
            {
                BattleLogger.WriteResponseData<ColiseumStartResponse>(metadata);
                if (metadata.isSuccess)
                {
                    metadata.GetResponseContents<ColiseumStartResponse>(
                        delegate(ColiseumStartResponse response)
                        {
                            playerDataManager.SetPlayerNormalData(response.player, true);
                            // This overwrites any hash left in pvpSectionData, so only the most
                            // recent start is kept. ColiseumStart and SoloColiseumStart both write
                            // this field.
                            sectionDataManager.pvpSectionData.coliseumHash = response.coliseumHash;
                            // The five reward counts are copied one by one from the response. A
                            // field added to the response is not stored unless a line is added
                            // here and in SoloColiseumStart.
                            sectionDataManager.pvpSectionData.winRewardMedalCount = response.winRewardMedalCount;
                            sectionDataManager.pvpSectionData.loseRewardMedalCount = response.loseRewardMedalCount;
                            sectionDataManager.pvpSectionData.specialFinishRewardMedalCount = response.specialFinishRewardMedalCount;
                            sectionDataManager.pvpSectionData.tagSpecialFinishRewardMedalCount = response.tagSpecialFinishRewardMedalCount;
                            sectionDataManager.pvpSectionData.drawRewardMedalCount = response.drawRewardMedalCount;
                            // Runs after all pvpSectionData writes and before onSuccess.
                            // ColiseumFinish and the solo start and finish make the same call.
                            myPageApiManager.UnmarkMypageApiCalled();
                            onSuccess(response);
                        }
                    );
                }
                else
                {
                    onFailure(metadata.error);
                }
            }, true, false, () => false);
        }
        /// <summary>
        /// Sends an empty request and logs nothing. The response is passed through untouched.
        /// </summary>
        public override void ColiseumCheck(OnSuccessColiseumCheck onSuccess, OnFailureColiseumCheck onFailure)
        {
            var request = new ColiseumCheckRequest();

            ApplicationLogic.instance.Execute<ColiseumCheckResponse>(request, delegate(Metadata metadata)
            {
                if (metadata.isSuccess)
                {
                    metadata.GetResponseContents<ColiseumCheckResponse>(
                        delegate(ColiseumCheckResponse response)
                        {
                            onSuccess(response);
                        }
                    );
                }
                else
                {
                    onFailure(metadata.error);
                }
            }, true);
        }
        /// <summary>
        /// Removes a matching room by key and logs both sides. It shares the extra Execute
        /// arguments used by ColiseumStart.
        /// </summary>
        public override void ColiseumRemoveMatchingRoom(string key, OnSuccessColiseumRemoveMatchingRoom onSuccess, OnFailureColiseumRemoveMatchingRoom onFailure)
        {
            var request = new ColiseumRemoveMatchingRoomRequest();
            request.parameters["key"] = key;
            BattleLogger.WriteRequestData(request);

            // The trailing false and always-false lambda match ColiseumStart's call. Every other
            // method passes only true.
            ApplicationLogic.instance.Execute<ColiseumRemoveMatchingRoomResponse>(request, delegate(Metadata metadata)
            {
                BattleLogger.WriteResponseData<ColiseumRemoveMatchingRoomResponse>(metadata);
                if (metadata.isSuccess)
                {
                    metadata.GetResponseContents<ColiseumRemoveMatchingRoomResponse>(
                        delegate(ColiseumRemoveMatchingRoomResponse response)
                        {
                            onSuccess(response);
                        }
                    );
                }
                else
                {
                    onFailure(metadata.error);
                }
            }, true, false, () => false);
        }
        /// <summary>
        /// Reports a tag battle result with six parameters. On success it refreshes player, medal
        /// and grade data and stores the whole response in pvpSectionData before onSuccess.
        /// </summary>
        public override void ColiseumFinish(string playerIds, int battleResult, int specialFinish, string coliseumHash, int tagPlayerId, string clearData, OnSuccessColiseumFinish onSuccess, OnFailureColiseumFinish onFailure)
        {
            var request = new ColiseumFinishRequest();
            request.parameters["player_ids"] = playerIds;
            request.parameters["battle_result"] = battleResult;
            request.parameters["special_finish"] = specialFinish;
            // coliseumHash comes from the caller, not from pvpSectionData, so this method sends
            // whatever value it is given.
            request.parameters["coliseum_hash"] = coliseumHash;
            request.parameters["tag_player_id"] = tagPlayerId;
            // clearData is sent as one string. Any encoding is the caller's job.
            request.parameters["clear_data"] = clearData;
            BattleLogger.WriteRequestData(request);

            ApplicationLogic.instance.Execute<ColiseumFinishResponse>(request, delegate(Metadata metadata)
            {
                BattleLogger.WriteResponseData<ColiseumFinishResponse>(metadata);
                if (metadata.isSuccess)
                {
                    metadata.GetResponseContents<ColiseumFinishResponse>(
                        delegate(ColiseumFinishResponse response)
                        {
                            // Local updates run in a fixed order, all before onSuccess: player
                            // data, then medals, then coliseum grade.
                            playerDataManager.SetPlayerNormalData(response.player, true);
                            // Medals are replaced from response.medals by the static
                            // PlayerMedalData store, not through a manager field.
                            PlayerMedalData.PutDataList(response.medals);
                            PlayerColiseumGradeData.PutPlayerColiseumGradeData(response.coliseumGrade);

                            // The full response is kept in pvpSectionData, and SoloColiseumFinish
                            // writes the same field. After both kinds of finish, only the latest
                            // response is held.
                            sectionDataManager.pvpSectionData.coliseumFinishResponse = response;
                            // Called after the response is stored and before onSuccess, in the
                            // same order as ColiseumStart.
                            myPageApiManager.UnmarkMypageApiCalled();
                            onSuccess(response);
                        }
                    );
                }
                else
                {
                    onFailure(metadata.error);
                }
            }, true);
        }
        /// <summary>
        /// Gives up a tag battle using the hash, players, tag player and the turn it ended on. On
        /// success only player data is refreshed. Medals, grade and coliseumFinishResponse are left
        /// as they were.
        /// </summary>
        public override void ColiseumGiveup(string coliseumHash, string playerIds, int tagPlayerId, int endTurn, OnSuccessColiseumGiveup onSuccess, OnFailureColiseumGiveup onFailure)
        {
            var request = new ColiseumGiveupRequest();
            request.parameters["coliseum_hash"] = coliseumHash;
            request.parameters["player_ids"] = playerIds;
            request.parameters["tag_player_id"] = tagPlayerId;
            // endTurn is forwarded as an int with no range check.
            request.parameters["end_turn"] = endTurn;
            BattleLogger.WriteRequestData(request);

            ApplicationLogic.instance.Execute<ColiseumGiveupResponse>(request, delegate(Metadata metadata)
            {
                BattleLogger.WriteResponseData<ColiseumGiveupResponse>(metadata);
                if (metadata.isSuccess)
                {
                    metadata.GetResponseContents<ColiseumGiveupResponse>(
                        delegate(ColiseumGiveupResponse response)
                        {
                            playerDataManager.SetPlayerNormalData(response.player, true);
                            onSuccess(response);
                        }
                    );
                }
                else
                {
                    onFailure(metadata.error);
                }
            }, true);
        }
        /// <summary>
        /// Claims the grade reward with an empty request. Only the response is logged, and unlike
        /// ColiseumFinish it leaves player data and pvpSectionData untouched.
        /// </summary>
        public override void ColiseumGradeReward(OnSuccessColiseumGradeReward onSuccess, OnFailureColiseumGradeReward onFailure)
        {
            var request = new ColiseumGradeRewardRequest();

            ApplicationLogic.instance.Execute<ColiseumGradeRewardResponse>(request, delegate(Metadata metadata)
            {
                BattleLogger.WriteResponseData<ColiseumGradeRewardResponse>(metadata);
                if (metadata.isSuccess)
                {
                    metadata.GetResponseContents<ColiseumGradeRewardResponse>(
                        delegate(ColiseumGradeRewardResponse response)
                        {
                            // Medals come before grade data, the same order used in the finish
                            // calls.
                            PlayerMedalData.PutDataList(response.medals);
                            PlayerColiseumGradeData.PutPlayerColiseumGradeData(response.coliseumGrade);
                            onSuccess(response);
                        }
                    );
                }
                else
                {
                    onFailure(metadata.error);
                }
            }, true);
        }
        /// <summary>
        /// Sends no parameters and logs only the response, which is passed to onSuccess with no
        /// local updates.
        /// </summary>
        public override void SoloColiseumCheck(OnSuccessSoloColiseumCheck onSuccess, OnFailureSoloColiseumCheck onFailure)
        {
            var request = new SoloColiseumCheckRequest();

            ApplicationLogic.instance.Execute<SoloColiseumCheckResponse>(request, delegate(Metadata metadata)
            {
                BattleLogger.WriteResponseData<SoloColiseumCheckResponse>(metadata);
                if (metadata.isSuccess)
                {
                    metadata.GetResponseContents<SoloColiseumCheckResponse>(
                        delegate(SoloColiseumCheckResponse response)
                        {
                            onSuccess(response);
                        }
                    );
                }
                else
                {
                    onFailure(metadata.error);
                }
            }, true);
        }
        /// <summary>
        /// The solo start takes a single int playerId instead of the tag start's id string and
        /// tag_id. The request is not logged, and Execute gets only true.
        /// </summary>
        public override void SoloColiseumStart(int playerId, OnSuccessSoloColiseumStart onSuccess, OnFailureSoloColiseumStart onFailure)
        {
            var request = new SoloColiseumStartRequest();
            // playerId is stored as an int under player_id. The tag calls use the plural
            // player_ids with a string.
            request.parameters["player_id"] = playerId;

            ApplicationLogic.instance.Execute<SoloColiseumStartResponse>(request, delegate(Metadata metadata)
            {
                BattleLogger.WriteResponseData<SoloColiseumStartResponse>(metadata);
                if (metadata.isSuccess)
                {
                    metadata.GetResponseContents<SoloColiseumStartResponse>(
                        delegate(SoloColiseumStartResponse response)
                        {
                            // From here on the success path matches ColiseumStart: player data,
                            // hash and five reward counts in pvpSectionData, then the my-page
                            // unmark before onSuccess.
                            playerDataManager.SetPlayerNormalData(response.player, true);
                            // Writes the same hash field as ColiseumStart, so a solo start
                            // replaces any tag battle hash already there.
                            sectionDataManager.pvpSectionData.coliseumHash = response.coliseumHash;
                            sectionDataManager.pvpSectionData.winRewardMedalCount = response.winRewardMedalCount;
                            sectionDataManager.pvpSectionData.loseRewardMedalCount = response.loseRewardMedalCount;
                            sectionDataManager.pvpSectionData.specialFinishRewardMedalCount = response.specialFinishRewardMedalCount;
                            sectionDataManager.pvpSectionData.tagSpecialFinishRewardMedalCount = response.tagSpecialFinishRewardMedalCount;
                            sectionDataManager.pvpSectionData.drawRewardMedalCount = response.drawRewardMedalCount;
                            myPageApiManager.UnmarkMypageApiCalled();
                            onSuccess(response);
                        }
                    );
                }
                else
                {
                    onFailure(metadata.error);
                }
            }, true);
        }
        /// <summary>
        /// Solo give-up sends hash, player and end turn without tag_player_id. Like ColiseumGiveup,
        /// it refreshes only player data.
        /// </summary>
        public override void SoloColiseumGiveup(string coliseumHash, int playerId, int endTurn, OnSuccessSoloColiseumGiveup onSuccess, OnFailureSoloColiseumGiveup onFailure)
        {
            var request = new SoloColiseumGiveupRequest();
            request.parameters["coliseum_hash"] = coliseumHash;
            request.parameters["player_id"] = playerId;
            request.parameters["end_turn"] = endTurn;
            BattleLogger.WriteRequestData(request);

            ApplicationLogic.instance.Execute<SoloColiseumGiveupResponse>(request, delegate(Metadata metadata)
            {
                BattleLogger.WriteResponseData<SoloColiseumGiveupResponse>(metadata);
                if (metadata.isSuccess)
                {
                    metadata.GetResponseContents<SoloColiseumGiveupResponse>(
                        delegate(SoloColiseumGiveupResponse response)
                        {
                            playerDataManager.SetPlayerNormalData(response.player, true);
                            onSuccess(response);
                        }
                    );
                }
                else
                {
                    onFailure(metadata.error);
                }
            }, true);
        }
        /// <summary>
        /// Mirrors ColiseumFinish without tag_player_id and with an int playerId. Its success path
        /// makes the same local updates in the same order.
        /// </summary>
        public override void SoloColiseumFinish(int playerId, int battleResult, int specialFinish, string coliseumHash, string clearData, OnSuccessSoloColiseumFinish onSuccess, OnFailureSoloColiseumFinish onFailure)
        {
            var request = new SoloColiseumFinishRequest();
            // player_id comes first here, while ColiseumFinish sends player_ids. Both still send
            // battle_result, special_finish, coliseum_hash and clear_data.
            request.parameters["player_id"] = playerId;
            request.parameters["battle_result"] = battleResult;
            request.parameters["special_finish"] = specialFinish;
            request.parameters["coliseum_hash"] = coliseumHash;
            request.parameters["clear_data"] = clearData;
            BattleLogger.WriteRequestData(request);

            ApplicationLogic.instance.Execute<SoloColiseumFinishResponse>(request, delegate(Metadata metadata)
            {
                BattleLogger.WriteResponseData<SoloColiseumFinishResponse>(metadata);
                if (metadata.isSuccess)
                {
                    metadata.GetResponseContents<SoloColiseumFinishResponse>(
                        delegate(SoloColiseumFinishResponse response)
                        {
                            playerDataManager.SetPlayerNormalData(response.player, true);
                            PlayerMedalData.PutDataList(response.medals);
                            PlayerColiseumGradeData.PutPlayerColiseumGradeData(response.coliseumGrade);

                            // Stores the solo response in the same coliseumFinishResponse field
                            // that ColiseumFinish fills, so readers of that field get whichever
                            // finish ran last.
                            sectionDataManager.pvpSectionData.coliseumFinishResponse = response;
                            // Unmarks the my-page flag after the state writes and before
                            // onSuccess, as in the other start and finish calls.
                            myPageApiManager.UnmarkMypageApiCalled();
                            onSuccess(response);
                        }
                    );
                }
                else
                {
                    onFailure(metadata.error);
                }
            }, true);
        }
    }
}
