/*
 * Declares the client-side contract for the coliseum feature's server calls. Each operation is an
 * abstract method that takes its request values, then a success callback, then a failure callback,
 * and each operation has its own pair of delegate types. A second set of overloads leaves out the
 * failure callback and forwards to the abstract version with an empty handler, so callers that
 * omit it never learn about errors. Results arrive only through the callbacks, since every method
 * returns void. New is the factory that callers use to get an instance.
 */
using Niku.Models.Data.Response;

namespace Niku.Service
{
    /// <summary>
    /// Holds no fields. All state and request handling belong to whatever concrete type implements
    /// the abstract members; the convenience overloads here only supply a default failure handler.
    /// </summary>
    public abstract class ColiseumServiceGenerated : AbstractService
    {
        /// <summary>
        /// Callback types come in pairs per operation. The success delegate receives that
        /// operation's own response type, while every failure delegate receives the shared
        /// ErrorData, so error handling looks the same across all operations.
        /// </summary>
        public delegate void OnSuccessColiseumCheck(ColiseumCheckResponse response);
        public delegate void OnFailureColiseumCheck(Niku.Models.Data.ErrorData error);
        public delegate void OnSuccessSoloColiseumCheck(SoloColiseumCheckResponse response);
        public delegate void OnFailureSoloColiseumCheck(Niku.Models.Data.ErrorData error);
        public delegate void OnSuccessColiseumMatching(ColiseumMatchingResponse response);
        public delegate void OnFailureColiseumMatching(Niku.Models.Data.ErrorData error);
        public delegate void OnSuccessColiseumRemoveMatchingRoom(ColiseumRemoveMatchingRoomResponse response);
        public delegate void OnFailureColiseumRemoveMatchingRoom(Niku.Models.Data.ErrorData error);
        public delegate void OnSuccessColiseumTagMatchingCancel(ColiseumTagMatchingCancelResponse response);
        public delegate void OnFailureColiseumTagMatchingCancel(Niku.Models.Data.ErrorData error);
        public delegate void OnSuccessColiseumEnemyMatchingCancel(ColiseumEnemyMatchingCancelResponse response);
        public delegate void OnFailureColiseumEnemyMatchingCancel(Niku.Models.Data.ErrorData error);
        public delegate void OnSuccessColiseumStop(ColiseumStopResponse response);
        public delegate void OnFailureColiseumStop(Niku.Models.Data.ErrorData error);
        public delegate void OnSuccessColiseumGiveup(ColiseumGiveupResponse response);
        public delegate void OnFailureColiseumGiveup(Niku.Models.Data.ErrorData error);
        public delegate void OnSuccessSoloColiseumGiveup(SoloColiseumGiveupResponse response);
        public delegate void OnFailureSoloColiseumGiveup(Niku.Models.Data.ErrorData error);
        public delegate void OnSuccessColiseumCreateSuccess(ColiseumCreateSuccessResponse response);
        public delegate void OnFailureColiseumCreateSuccess(Niku.Models.Data.ErrorData error);
        public delegate void OnSuccessColiseumStart(ColiseumStartResponse response);
        public delegate void OnFailureColiseumStart(Niku.Models.Data.ErrorData error);
        public delegate void OnSuccessColiseumFinish(ColiseumFinishResponse response);
        public delegate void OnFailureColiseumFinish(Niku.Models.Data.ErrorData error);
        public delegate void OnSuccessSoloColiseumStart(SoloColiseumStartResponse response);
        public delegate void OnFailureSoloColiseumStart(Niku.Models.Data.ErrorData error);
        public delegate void OnSuccessSoloColiseumFinish(SoloColiseumFinishResponse response);
        public delegate void OnFailureSoloColiseumFinish(Niku.Models.Data.ErrorData error);
        public delegate void OnSuccessColiseumTagRoomCreate(ColiseumTagRoomCreateResponse response);
        public delegate void OnFailureColiseumTagRoomCreate(Niku.Models.Data.ErrorData error);
        public delegate void OnSuccessColiseumTagRoomPublish(ColiseumTagRoomPublishResponse response);
        public delegate void OnFailureColiseumTagRoomPublish(Niku.Models.Data.ErrorData error);
        public delegate void OnSuccessColiseumTagRoomList(ColiseumTagRoomListResponse response);
        public delegate void OnFailureColiseumTagRoomList(Niku.Models.Data.ErrorData error);
        public delegate void OnSuccessColiseumTagRoomRemove(ColiseumTagRoomRemoveResponse response);
        public delegate void OnFailureColiseumTagRoomRemove(Niku.Models.Data.ErrorData error);
        public delegate void OnSuccessColiseumGradeReward(ColiseumGradeRewardResponse response);
        public delegate void OnFailureColiseumGradeReward(Niku.Models.Data.ErrorData error);

        /// <summary>
        /// An implementation decides when each callback runs. These signatures fix only the
        /// argument order: request values first, then onSuccess, then onFailure.
        /// </summary>
        public abstract void ColiseumCheck(OnSuccessColiseumCheck onSuccess, OnFailureColiseumCheck onFailure);
        public abstract void SoloColiseumCheck(OnSuccessSoloColiseumCheck onSuccess, OnFailureSoloColiseumCheck onFailure);
        /// <summary>
        /// The non-solo calls (Matching, Giveup, Start, Finish) take player ids as a single string,
        /// whereas the Solo variants take one int playerId. Nothing in this class parses or checks
        /// that string.
        /// </summary>
        public abstract void ColiseumMatching(string tagPlayerIds, int retry, int maxColiseumPoint, string tagId, OnSuccessColiseumMatching onSuccess, OnFailureColiseumMatching onFailure);
        public abstract void ColiseumRemoveMatchingRoom(string key, OnSuccessColiseumRemoveMatchingRoom onSuccess, OnFailureColiseumRemoveMatchingRoom onFailure);
        public abstract void ColiseumTagMatchingCancel(OnSuccessColiseumTagMatchingCancel onSuccess, OnFailureColiseumTagMatchingCancel onFailure);
        public abstract void ColiseumEnemyMatchingCancel(OnSuccessColiseumEnemyMatchingCancel onSuccess, OnFailureColiseumEnemyMatchingCancel onFailure);
        public abstract void ColiseumStop(OnSuccessColiseumStop onSuccess, OnFailureColiseumStop onFailure);
        /// <summary>
        /// ColiseumGiveup and SoloColiseumGiveup differ only in how players are identified: the
        /// team form adds playerIds and tagPlayerId, and the solo form takes a single playerId.
        /// Both carry coliseumHash and endTurn.
        /// </summary>
        public abstract void ColiseumGiveup(string coliseumHash, string playerIds, int tagPlayerId, int endTurn, OnSuccessColiseumGiveup onSuccess, OnFailureColiseumGiveup onFailure);
        public abstract void SoloColiseumGiveup(string coliseumHash, int playerId, int endTurn, OnSuccessSoloColiseumGiveup onSuccess, OnFailureSoloColiseumGiveup onFailure);
        public abstract void ColiseumCreateSuccess(string key, OnSuccessColiseumCreateSuccess onSuccess, OnFailureColiseumCreateSuccess onFailure);
        public abstract void ColiseumStart(string playerIds, string tagId, OnSuccessColiseumStart onSuccess, OnFailureColiseumStart onFailure);
        /// <summary>
        /// ColiseumFinish mirrors SoloColiseumFinish, with playerIds and tagPlayerId in place of
        /// playerId. battleResult and specialFinish are plain ints, and this class enforces no
        /// range on them.
        /// </summary>
        public abstract void ColiseumFinish(string playerIds, int battleResult, int specialFinish, string coliseumHash, int tagPlayerId, string clearData, OnSuccessColiseumFinish onSuccess, OnFailureColiseumFinish onFailure);
        public abstract void SoloColiseumStart(int playerId, OnSuccessSoloColiseumStart onSuccess, OnFailureSoloColiseumStart onFailure);
        public abstract void SoloColiseumFinish(int playerId, int battleResult, int specialFinish, string coliseumHash, string clearData, OnSuccessSoloColiseumFinish onSuccess, OnFailureSoloColiseumFinish onFailure);
        public abstract void ColiseumTagRoomCreate(string tagId, OnSuccessColiseumTagRoomCreate onSuccess, OnFailureColiseumTagRoomCreate onFailure);
        public abstract void ColiseumTagRoomPublish(OnSuccessColiseumTagRoomPublish onSuccess, OnFailureColiseumTagRoomPublish onFailure);
        public abstract void ColiseumTagRoomList(string tagId, OnSuccessColiseumTagRoomList onSuccess, OnFailureColiseumTagRoomList onFailure);
        public abstract void ColiseumTagRoomRemove(OnSuccessColiseumTagRoomRemove onSuccess, OnFailureColiseumTagRoomRemove onFailure);
        public abstract void ColiseumGradeReward(OnSuccessColiseumGradeReward onSuccess, OnFailureColiseumGradeReward onFailure);

        //onError は省略可能
        public void ColiseumCheck(OnSuccessColiseumCheck onSuccess)
        {
            // The lambda converts to OnFailureColiseumCheck, so overload resolution picks the
            // abstract two-callback method instead of recursing into this one. Any error is
            // dropped silently.
            ColiseumCheck(onSuccess, error => { });
        }
        public void SoloColiseumCheck(OnSuccessSoloColiseumCheck onSuccess)
        {
            SoloColiseumCheck(onSuccess, error => { });
        }
        public void ColiseumMatching(string tagPlayerIds, int retry, int maxColiseumPoint, string tagId, OnSuccessColiseumMatching onSuccess)
        {
            // All arguments are forwarded in their original order; only onFailure is replaced, by
            // a handler that ignores the ErrorData.
            ColiseumMatching(tagPlayerIds, retry, maxColiseumPoint, tagId, onSuccess, error => { });
        }
        public void ColiseumRemoveMatchingRoom(string key, OnSuccessColiseumRemoveMatchingRoom onSuccess)
        {
            ColiseumRemoveMatchingRoom(key, onSuccess, error => { });
        }
        public void ColiseumTagMatchingCancel(OnSuccessColiseumTagMatchingCancel onSuccess)
        {
            ColiseumTagMatchingCancel(onSuccess, error => { });
        }
        public void ColiseumEnemyMatchingCancel(OnSuccessColiseumEnemyMatchingCancel onSuccess)
        {
            ColiseumEnemyMatchingCancel(onSuccess, error => { });
        }
        public void ColiseumStop(OnSuccessColiseumStop onSuccess)
        {
            ColiseumStop(onSuccess, error => { });
        }
        public void ColiseumGiveup(string coliseumHash, string playerIds, int tagPlayerId, int endTurn, OnSuccessColiseumGiveup onSuccess)
        {
            // Because errors are discarded, a failed give-up through this overload gives the
            // caller no callback at all. Use the full overload wherever a failure must be handled.
            ColiseumGiveup(coliseumHash, playerIds, tagPlayerId, endTurn, onSuccess, error => { });
        }
        public void SoloColiseumGiveup(string coliseumHash, int playerId, int endTurn, OnSuccessSoloColiseumGiveup onSuccess)
        {
            SoloColiseumGiveup(coliseumHash, playerId, endTurn, onSuccess, error => { });
        }
        public void ColiseumCreateSuccess(string key, OnSuccessColiseumCreateSuccess onSuccess)
        {
            ColiseumCreateSuccess(key, onSuccess, error => { });
        }
        public void ColiseumStart(string playerIds, string tagId, OnSuccessColiseumStart onSuccess)
        {
            ColiseumStart(playerIds, tagId, onSuccess, error => { });
        }
        public void ColiseumFinish(string playerIds, int battleResult, int specialFinish, string coliseumHash, int tagPlayerId, string clearData, OnSuccessColiseumFinish onSuccess)
        {
            // On failure the caller's onSuccess is never invoked, so any step chained after it
            // does not run.
            ColiseumFinish(playerIds, battleResult, specialFinish, coliseumHash, tagPlayerId, clearData, onSuccess, error => { });
        }
        public void SoloColiseumStart(int playerId, OnSuccessSoloColiseumStart onSuccess)
        {
            SoloColiseumStart(playerId, onSuccess, error => { });
        }
        public void SoloColiseumFinish(int playerId, int battleResult, int specialFinish, string coliseumHash, string clearData, OnSuccessSoloColiseumFinish onSuccess)
        {
            SoloColiseumFinish(playerId, battleResult, specialFinish, coliseumHash, clearData, onSuccess, error => { });
        }
        public void ColiseumTagRoomCreate(string tagId, OnSuccessColiseumTagRoomCreate onSuccess)
        {
            ColiseumTagRoomCreate(tagId, onSuccess, error => { });
        }
        public void ColiseumTagRoomPublish(OnSuccessColiseumTagRoomPublish onSuccess)
        {
            ColiseumTagRoomPublish(onSuccess, error => { });
        }
        public void ColiseumTagRoomList(string tagId, OnSuccessColiseumTagRoomList onSuccess)
        {
            ColiseumTagRoomList(tagId, onSuccess, error => { });
        }
        public void ColiseumTagRoomRemove(OnSuccessColiseumTagRoomRemove onSuccess)
        {
            ColiseumTagRoomRemove(onSuccess, error => { });
        }
        public void ColiseumGradeReward(OnSuccessColiseumGradeReward onSuccess)
        {
            // Each of the nineteen abstract operations has exactly one overload of this form.
            ColiseumGradeReward(onSuccess, error => { });
        }


        /// <summary>
        /// Returns a new ColiseumService on every call. Nothing is cached, so two calls yield two
        /// separate instances.
        /// </summary>
        public static ColiseumService New()
        {
            return new ColiseumService();
        }
    }
}
