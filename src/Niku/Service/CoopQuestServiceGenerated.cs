/*
 * Declares the client-side contract for room and cooperative quest requests. Each request has a
 * pair of delegate types, one taking its typed response and one taking ErrorData, plus two
 * methods. The abstract overload takes both callbacks and is left to a subclass to implement. The
 * other overload takes only the success callback and forwards every argument unchanged, adding a
 * failure callback whose body is empty. Every method returns void, so results reach the caller
 * only through the callbacks. The class declares no fields, so it keeps no state of its own
 * between calls.
 */
using UnityEngine;
using Niku.Util;
using Niku.Models.Data;
using Niku.Models.Data.Response;

namespace Niku.Service{
/// <summary>
/// Being abstract, the class cannot be constructed directly; the static New method builds a
/// CoopQuestService instead.
/// </summary>
public abstract class CoopQuestServiceGenerated : AbstractService
{

    /// <summary>
    /// Delegates come in success/failure pairs per request. The success delegate's parameter type
    /// fixes which response model that request yields, while every failure delegate takes
    /// ErrorData.
    /// </summary>
    public delegate void OnSuccessRoomCreate(RoomCreateResponse response);
    public delegate void OnFailureRoomCreate(ErrorData error);

    public delegate void OnSuccessRoomList(RoomListResponse response);
    public delegate void OnFailureRoomList(ErrorData error);

    public delegate void OnSuccessRoomListStory(RoomListStoryResponse response);
    public delegate void OnFailureRoomListStory(ErrorData error);

    public delegate void OnSuccessRoomListEvent(RoomListEventResponse response);
    public delegate void OnFailureRoomListEvent(ErrorData error);

    public delegate void OnSuccessRoomListQuest(RoomListQuestResponse response);
    public delegate void OnFailureRoomListQuest(ErrorData error);

    public delegate void OnSuccessRoomRemove(RoomRemoveResponse response);
    public delegate void OnFailureRoomRemove(ErrorData error);

    public delegate void OnSuccessRoomPublish(RoomPublishResponse response);
    public delegate void OnFailureRoomPublish(ErrorData error);

    /// <summary>
    /// The quest pairs from here on follow the same pattern as the room pairs above; only the
    /// response type named in each success delegate differs.
    /// </summary>
    public delegate void OnSuccessCoopQuestInit(CoopQuestInitResponse response);
    public delegate void OnFailureCoopQuestInit(ErrorData error);

    public delegate void OnSuccessCoopQuestStart(CoopQuestStartResponse response);
    public delegate void OnFailureCoopQuestStart(ErrorData error);

    public delegate void OnSuccessCoopQuestClear(CoopQuestClearResponse response);
    public delegate void OnFailureCoopQuestClear(ErrorData error);

    public delegate void OnSuccessCoopQuestContinue(CoopQuestContinueResponse response);
    public delegate void OnFailureCoopQuestContinue(ErrorData error);

    public delegate void OnSuccessCoopQuestGiveup(CoopQuestGiveupResponse response);
    public delegate void OnFailureCoopQuestGiveup(ErrorData error);

    /// <summary>
    /// Static factory that creates a new CoopQuestService on every call; nothing is cached, so two
    /// calls give two separate objects.
    /// </summary>
    public static CoopQuestService New()
    {
        return new CoopQuestService();
    }

    /// <summary>
    /// Room「ルーム作成」
    /// </summary>
    /// <param name="onSuccess">Success function.</param>
    public void RoomCreate(int currentDeckId, int stageId, string tagId, bool isKizunaLimit, bool isLevelLimit, bool returnMatch, OnSuccessRoomCreate onSuccess)
    {
        // Forwards to the abstract overload with an anonymous failure delegate whose body is
        // empty, so a failed request produces no callback the caller can see. To handle errors,
        // use the overload that takes OnFailureRoomCreate.
        this.RoomCreate(currentDeckId, stageId, tagId, isKizunaLimit, isLevelLimit, returnMatch, onSuccess, delegate(ErrorData error) {
            
        });
    }
    /// <summary>
    /// Room「ルーム作成」
    /// </summary>
    /// <param name="onSuccess">Success function.</param>
    /// <param name="onFailure">Failure function.</param>
    public abstract void RoomCreate(int currentDeckId, int stageId, string tagId, bool isKizunaLimit, bool isLevelLimit, bool returnMatch, OnSuccessRoomCreate onSuccess, OnFailureRoomCreate onFailure);

    /// <summary>
    /// Room「ルーム取得」
    /// </summary>
    /// <param name="onSuccess">Success function.</param>
    public void RoomList(string tagId, OnSuccessRoomList onSuccess)
    {
        // Same forwarding as RoomCreate: tagId passes through untouched, whether null, empty or
        // set, and any failure reaches only the empty delegate.
        this.RoomList(tagId, onSuccess, delegate(ErrorData error) {
            
        });
    }
    /// <summary>
    /// Room「ルーム取得」
    /// </summary>
    /// <param name="onSuccess">Success function.</param>
    /// <param name="onFailure">Failure function.</param>
    public abstract void RoomList(string tagId, OnSuccessRoomList onSuccess, OnFailureRoomList onFailure);

    /// <summary>
    /// Room「ストーリー募集一覧情報取得」
    /// </summary>
    /// <param name="onSuccess">Success function.</param>
    public void RoomListStory(int currentMaxRarity, bool isKizunaLimit, bool isLevelLimit, OnSuccessRoomListStory onSuccess)
    {
        // The three filter arguments keep their order on the way through, and a fresh empty
        // failure delegate is created on each call.
        this.RoomListStory(currentMaxRarity, isKizunaLimit, isLevelLimit, onSuccess, delegate(ErrorData error) {
            
        });
    }
    /// <summary>
    /// Room「ストーリー募集一覧情報取得」
    /// </summary>
    /// <param name="onSuccess">Success function.</param>
    /// <param name="onFailure">Failure function.</param>
    public abstract void RoomListStory(int currentMaxRarity, bool isKizunaLimit, bool isLevelLimit, OnSuccessRoomListStory onSuccess, OnFailureRoomListStory onFailure);

    /// <summary>
    /// Room「イベント募集一覧情報取得」
    /// </summary>
    /// <param name="onSuccess">Success function.</param>
    public void RoomListEvent(int currentMaxRarity, bool isKizunaLimit, bool isLevelLimit, OnSuccessRoomListEvent onSuccess)
    {
        // Shares its parameter list with RoomListStory, yet it calls a separate abstract method
        // and yields RoomListEventResponse rather than the story response.
        this.RoomListEvent(currentMaxRarity, isKizunaLimit, isLevelLimit, onSuccess, delegate(ErrorData error) {
            
        });
    }
    /// <summary>
    /// Room「イベント募集一覧情報取得」
    /// </summary>
    /// <param name="onSuccess">Success function.</param>
    /// <param name="onFailure">Failure function.</param>
    public abstract void RoomListEvent(int currentMaxRarity, bool isKizunaLimit, bool isLevelLimit, OnSuccessRoomListEvent onSuccess, OnFailureRoomListEvent onFailure);

    /// <summary>
    /// Room「クエスト募集一覧情報取得」
    /// </summary>
    /// <param name="onSuccess">Success function.</param>
    public void RoomListQuest(int currentMaxRarity, int questId, bool isKizunaLimit, bool isLevelLimit, OnSuccessRoomListQuest onSuccess)
    {
        // questId sits second, between currentMaxRarity and the two flags, in both overloads. The
        // forwarding call passes arguments by position, so keep the two signatures in step if
        // either changes.
        this.RoomListQuest(currentMaxRarity, questId, isKizunaLimit, isLevelLimit, onSuccess, delegate(ErrorData error) {
            
        });
    }
    /// <summary>
    /// Room「クエスト募集一覧情報取得」
    /// </summary>
    /// <param name="onSuccess">Success function.</param>
    /// <param name="onFailure">Failure function.</param>
    public abstract void RoomListQuest(int currentMaxRarity, int questId, bool isKizunaLimit, bool isLevelLimit, OnSuccessRoomListQuest onSuccess, OnFailureRoomListQuest onFailure);

    /// <summary>
    /// Room「ルーム削除」
    /// </summary>
    /// <param name="onSuccess">Success function.</param>
    public void RoomRemove(OnSuccessRoomRemove onSuccess)
    {
        // Takes no request data besides the callbacks, and a failed removal is not reported to a
        // caller using this overload.
        this.RoomRemove(onSuccess, delegate(ErrorData error) {
            
        });
    }
    /// <summary>
    /// Room「ルーム削除」
    /// </summary>
    /// <param name="onSuccess">Success function.</param>
    /// <param name="onFailure">Failure function.</param>
    public abstract void RoomRemove(OnSuccessRoomRemove onSuccess, OnFailureRoomRemove onFailure);

    /// <summary>
    /// Room「ルーム開放」
    /// </summary>
    /// <param name="onSuccess">Success function.</param>
    public void RoomPublish(OnSuccessRoomPublish onSuccess)
    {
        // Like RoomRemove, it has no arguments of its own; errors are dropped by the empty
        // delegate.
        this.RoomPublish(onSuccess, delegate(ErrorData error) {
            
        });
    }
    /// <summary>
    /// Room「ルーム開放」
    /// </summary>
    /// <param name="onSuccess">Success function.</param>
    /// <param name="onFailure">Failure function.</param>
    public abstract void RoomPublish(OnSuccessRoomPublish onSuccess, OnFailureRoomPublish onFailure);

    /// <summary>
    /// CoopQuest「クエスト開始」
    /// </summary>
    /// <param name="onSuccess">Success function.</param>
    public void CoopQuestInit(int currentDeckId, int stageId, string helperDeckIds, bool returnMatch, OnSuccessCoopQuestInit onSuccess)
    {
        // helperDeckIds is a single string that is passed on as-is. How several IDs are packed
        // into it is up to the caller and the implementing subclass.
        this.CoopQuestInit(currentDeckId, stageId, helperDeckIds, returnMatch, onSuccess, delegate(ErrorData error) {
            
        });
    }
    /// <summary>
    /// CoopQuest「クエスト開始」
    /// </summary>
    /// <param name="onSuccess">Success function.</param>
    /// <param name="onFailure">Failure function.</param>
    public abstract void CoopQuestInit(int currentDeckId, int stageId, string helperDeckIds, bool returnMatch, OnSuccessCoopQuestInit onSuccess, OnFailureCoopQuestInit onFailure);

    /// <summary>
    /// CoopQuest「クエスト開始完了」
    /// </summary>
    /// <param name="onSuccess">Success function.</param>
    public void CoopQuestStart(string questHash, string startToken, string tagId, OnSuccessCoopQuestStart onSuccess)
    {
        // questHash, startToken and tagId are forwarded in that order, all as strings, with no
        // checks here for null or empty values.
        this.CoopQuestStart(questHash, startToken, tagId, onSuccess, delegate(ErrorData error) {
            
        });
    }
    /// <summary>
    /// CoopQuest「クエスト開始完了」
    /// </summary>
    /// <param name="onSuccess">Success function.</param>
    /// <param name="onFailure">Failure function.</param>
    public abstract void CoopQuestStart(string questHash, string startToken, string tagId, OnSuccessCoopQuestStart onSuccess, OnFailureCoopQuestStart onFailure);

    /// <summary>
    /// CoopQuest「クエストクリア」
    /// </summary>
    /// <param name="onSuccess">Success function.</param>
    public void CoopQuestClear(string clearData, OnSuccessCoopQuestClear onSuccess)
    {
        // clearData is sent as one opaque string; this class neither builds nor checks its
        // contents.
        this.CoopQuestClear(clearData, onSuccess, delegate(ErrorData error) {
            
        });
    }
    /// <summary>
    /// CoopQuest「クエストクリア」
    /// </summary>
    /// <param name="onSuccess">Success function.</param>
    /// <param name="onFailure">Failure function.</param>
    public abstract void CoopQuestClear(string clearData, OnSuccessCoopQuestClear onSuccess, OnFailureCoopQuestClear onFailure);

    /// <summary>
    /// CoopQuest「コンティニューフェイズ開始」
    /// </summary>
    /// <param name="onSuccess">Success function.</param>
    public void CoopQuestContinue(string questHash, string continueToken, int roundId, OnSuccessCoopQuestContinue onSuccess)
    {
        // roundId goes through as a plain int with no range check, alongside the hash and the
        // continue token.
        this.CoopQuestContinue(questHash, continueToken, roundId, onSuccess, delegate(ErrorData error) {
            
        });
    }
    /// <summary>
    /// CoopQuest「コンティニューフェイズ開始」
    /// </summary>
    /// <param name="onSuccess">Success function.</param>
    /// <param name="onFailure">Failure function.</param>
    public abstract void CoopQuestContinue(string questHash, string continueToken, int roundId, OnSuccessCoopQuestContinue onSuccess, OnFailureCoopQuestContinue onFailure);

    /// <summary>
    /// CoopQuest「コンティニュー放棄」
    /// </summary>
    /// <param name="onSuccess">Success function.</param>
    public void CoopQuestGiveup(string questHash, int roundId, OnSuccessCoopQuestGiveup onSuccess)
    {
        // Takes the same questHash and roundId as CoopQuestContinue but no token, and a failure is
        // again silently ignored.
        this.CoopQuestGiveup(questHash, roundId, onSuccess, delegate(ErrorData error) {
            
        });
    }
    /// <summary>
    /// CoopQuest「コンティニュー放棄」
    /// </summary>
    /// <param name="onSuccess">Success function.</param>
    /// <param name="onFailure">Failure function.</param>
    public abstract void CoopQuestGiveup(string questHash, int roundId, OnSuccessCoopQuestGiveup onSuccess, OnFailureCoopQuestGiveup onFailure);

} //end class CoopQuestServiceGenerated
}
