/*
 * Runs three asynchronous co-op flows: creating a room, listing rooms and joining a room. Each
 * flow queues its steps, in order, on one Task<object>. Each step either calls a game-server API
 * or starts a coroutine on BattleSessionManager, then reports back through CallbackSuccess or
 * CallbackError. The steps pass results to later steps through fields: the Photon app id and
 * token, _roomData, _currentSession and _coopRoomList. Only one flow may be active at a time;
 * while _currentTask is set, a new request gets an error metadata at once. The OnError handler
 * destroys any current session, and OnFinish hands the caller the task's last metadata plus the
 * session or list, then clears _currentTask.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Niku.Common;
using Niku.Models.Data;
using Niku.Models.Data.Response;
using Niku.Service;
using ExitGames.Client.Photon;
using ExitGames.Client.Photon.LoadBalancing;


public class CoopSessionService {
    /// <summary>
    /// Seconds, measured against Time.realtimeSinceStartup, so a changed time scale doesn't change
    /// it. It bounds only the lobby wait in WaitForConnection; the room creation and join waits
    /// have no timeout.
    /// </summary>
    private const float WaitResponseTimeout = 10f;

    public delegate void OnCoopSessionCreated(Metadata metadata, CoopSession createdCoopSession);
    public delegate void OnCoopSessionListReceived(Metadata metadata, List<RoomData> coopSessionPreviewList);
    public delegate void OnCoopSessionJoined(Metadata metadata, CoopSession joinedCoopSession);

    /// <summary>
    /// Comes from the RoomCreate response or from the caller of JoinCoopSession. WaitForConnection
    /// consumes it when it builds a new CoopSession and then sets it back to null.
    /// </summary>
    RoomData _roomData;
    CoopPlayer _myPlayer;

    string _photonAppId;
    string _photonToken;
    List<RoomData> _coopRoomList;

    /// <summary>
    /// Survives across flows, so a session left in JoinedLobby by an earlier flow is reused rather
    /// than rebuilt.
    /// </summary>
    CoopSession _currentSession;
    Task<object> _currentTask;
    /// <summary>
    /// Starting value passed to CoopSession.CreateRoom; a successful RoomCreate response replaces
    /// it with the server's value.
    /// </summary>
    int _playerRoomSessionTTL = 30000;

    CoopSessionService() {
    }

    public static CoopSessionService New() {
        return new CoopSessionService();
    }

    /// <summary>コープセッションを非同期に作成する</summary>
    /// <param name="onCoopSessionCreatedDelegate">セッションの作成が完了したら、呼ばれるコールバック</param>
    public void MakeCoopSession(CoopPlayer myPlayer, OnCoopSessionCreated onCoopSessionCreatedDelegate) {
        // Guards against a flow already in progress; the caller gets an error and null, and the
        // running flow is left alone.
        if (_currentTask != null) {
            onCoopSessionCreatedDelegate(Metadata.CreateError(), null);
            return;
        }
        _myPlayer = myPlayer;

        // The steps depend on this order. The token and app id must exist before
        // CheckClientConnection builds the session, and GameServerCreateRoom must set _roomData
        // before that session is created. PhotonCloudCreateRoom then reads the room id from the
        // session's roomData.
        _currentTask = new Task<object>();
        _currentTask.Add(GetPhotonToken);
        _currentTask.Add(GameServerCreateRoom);
        _currentTask.Add(CheckClientConnection);
        _currentTask.Add(PhotonCloudCreateRoom);
        _currentTask.Add(GameServerPublishRoom);

        _currentTask.OnError(() => {
            if (_currentSession != null) {
                _currentSession.Destroy();
            }
        });

        _currentTask.OnFinish(() => {
            // If _currentTask has already been cleared, there is no LastMetadata to forward, so an
            // error metadata is sent instead.
            if (_currentTask != null) {
                onCoopSessionCreatedDelegate(_currentTask.LastMetadata, _currentSession);
            } else {
                onCoopSessionCreatedDelegate(Metadata.CreateError(), null);
            }
            // Clearing the task here is what lets the next MakeCoopSession, SearchCoopSessions or
            // JoinCoopSession call start.
            _currentTask = null;
        });

        _currentTask.Start();
    }

    void GetPhotonToken() {
        SystemServiceGenerated.New().PhotonAppkey(
            HandleOnSuccessPhotonAppkey,
            HandleOnFailurePhotonAppkey
        );
    }

    private void HandleOnSuccessPhotonAppkey(PhotonAppkeyResponse response) {
        _photonAppId = response.appkey;
        _photonToken = response.token;
        _currentTask.CallbackSuccess();
    }

    private void HandleOnFailurePhotonAppkey(ErrorData error) {
        // Clears both values so that a later session is not built from credentials left over from
        // an earlier call.
        _photonAppId = null;
        _photonToken = null;
        _currentTask.CallbackError();
    }

    void GameServerCreateRoom() {
        // Deck, stage and limit flags all come from the current battle section data, so that data
        // must be set up before a room is created.
        int deckId = SectionDataManager.instance.battleSectionData.battleDeckData.deckId;

        int stageId = SectionDataManager.instance.battleSectionData.stageData.id;

        // set room tag id for quest
        // room tag id will be either normal or ar
        // default is "" which is normal
        string tagId = string.Empty;
        if (SectionDataManager.instance.battleSectionData.useRoomTagID) {
            tagId = SectionDataManager.instance.battleSectionData.roomTagID;
        }
        bool isKizunaLimited = SectionDataManager.instance.battleSectionData.isKizunaLimit;
        bool isLevelLimited = SectionDataManager.instance.battleSectionData.isLevelLimit;
        bool isReturnMatch = SectionDataManager.instance.battleSectionData.isReturnMatch;
        CoopQuestServiceGenerated.New().RoomCreate(
            deckId,
            stageId,
            tagId,
            isKizunaLimited,
            isLevelLimited,
            isReturnMatch,
            HandleOnSuccessRoomCreate,
            HandleOnFailureRoomCreate
        );
    }

    void HandleOnSuccessRoomCreate(RoomCreateResponse response) {
        _roomData = response.room;
        // Replaces the default TTL, so the Photon room created in the next steps uses the server's
        // value.
        _playerRoomSessionTTL = response.playerRoomSessionTTL;
        _currentTask.CallbackSuccess();
    }

    void HandleOnFailureRoomCreate(ErrorData errorData) {
        _roomData = null;
        _currentTask.CallbackError();
    }

    void PhotonCloudCreateRoom() {
        BattleSessionManager.instance.StartCoroutine(WaitForRoomCreation());
    }

    IEnumerator WaitForRoomCreation() {
        bool isResponded = false;
        bool isSuccess = false;
        // If there is no session, or CreateRoom refuses the request, the step fails at once
        // without waiting. The room name is the server room id turned into a string.
        if (_currentSession == null || !_currentSession.CreateRoom(
            _currentSession.roomData.roomId.ToString(),
            _playerRoomSessionTTL,
            success => { isResponded = true; isSuccess = success; })
        ) {
            _currentTask.CallbackError();
            yield break;
        }

        // Keeps waiting while there is no response yet, or while the response was a success but
        // the client hasn't reached Joined. The loop stops on a failure response, a disconnect,
        // reaching Joined, or losing the session.
        while (_currentSession != null && (!isResponded || isSuccess) &&
            _currentSession.State != ClientState.Disconnected &&
            _currentSession.State != ClientState.Joined) {
            yield return null;
        }

        // A success response alone is not enough; the client must also have actually reached
        // Joined.
        if (isResponded && isSuccess && _currentSession.State == ClientState.Joined) {
            _currentTask.CallbackSuccess();
        } else {
            _currentTask.CallbackError();
        }
    }

    /// <summary>
    /// Publishing runs last, only after the host's Photon client has joined the room.
    /// </summary>
    void GameServerPublishRoom() {
        CoopQuestServiceGenerated.New().RoomPublish(
            response => { _currentTask.CallbackSuccess(); },
            errorData => { _currentTask.CallbackError(); }
        );
    }

    /// <summary>コープセッションのリストを作成上のフローを非同期に作成する</summary>
    /// <param name="onCoopSessionListReceivedDelegate">リストの受け取りが完了したら、呼ばれるコールバック</param>
    public void SearchCoopSessions(OnCoopSessionListReceived onCoopSessionListReceivedDelegate) {
        if (_currentTask != null) {
            onCoopSessionListReceivedDelegate(Metadata.CreateError(), null);
            return;
        }

        _currentTask = new Task<object>();
        // Searching needs no Photon connection, only one game-server list call.
        _currentTask.Add(GameServerFindRoom);

        // Even a search flow tears down an existing session when it fails.
        _currentTask.OnError(() => {
            if (_currentSession != null) {
                _currentSession.Destroy();
            }
        });

        _currentTask.OnFinish(() => {
            if (_currentTask != null) {
                onCoopSessionListReceivedDelegate(_currentTask.LastMetadata, _coopRoomList);
            } else {
                onCoopSessionListReceivedDelegate(Metadata.CreateError(), null);
            }
            _currentTask = null;
        });

        _currentTask.Start();
    }

    void GameServerFindRoom() {
        var battleData = SectionDataManager.instance.battleSectionData;
        // The room type selects the list endpoint: quest, all story and all event filter by the
        // deck's highest rarity and the limit flags, while None filters by room tag only.
        if (battleData.roomType == BattleSectionData.RoomType.Quest) {
            // for single quest, rarity is the highest of the deck rarities
            var maxRarity = battleData.battleDeckData.GetMaxRarity();
            // Only the quest variant narrows the list to a single quest id.
            CoopQuestServiceGenerated.New().RoomListQuest(
                maxRarity,
                battleData.playerQuestData.questId,
                battleData.isKizunaLimit,
                battleData.isLevelLimit,
                HandleOnSuccessRoomListQuest,
                HandleOnFailureRoomList
            );
        } else if (battleData.roomType == BattleSectionData.RoomType.AllStory) {
            // for allstory, rarity is the highest of the deck rarities
            var maxRarity = battleData.battleDeckData.GetMaxRarity();
            CoopQuestServiceGenerated.New().RoomListStory(
                maxRarity,
                battleData.isKizunaLimit,
                battleData.isLevelLimit,
                HandleOnSuccessRoomListStory,
                HandleOnFailureRoomList
            );
        } else if (battleData.roomType == BattleSectionData.RoomType.AllEvent) {
            // for allevent, rarity is the highest of the deck rarities
            var maxRarity = battleData.battleDeckData.GetMaxRarity();
            CoopQuestServiceGenerated.New().RoomListEvent(
                maxRarity,
                battleData.isKizunaLimit,
                battleData.isLevelLimit,
                HandleOnSuccessRoomListEvent,
                HandleOnFailureRoomList
            );
        } else if (battleData.roomType == BattleSectionData.RoomType.None) {

            // set room tag id for quest
            // room tag id will be either normal or ar
            // when normal, return ""
            string tagId = battleData.useRoomTagID ? battleData.roomTagID : string.Empty;

            // get room list of the specified room tag id
            CoopQuestServiceGenerated.New().RoomList(
                tagId,
                HandleOnSuccessRoomList,
                HandleOnFailureRoomList
            );
        }
    }

    void HandleOnSuccessRoomListQuest(RoomListQuestResponse response) {
        _coopRoomList = response.rooms;
        _currentTask.CallbackSuccess();
    }

    void HandleOnSuccessRoomListStory(RoomListStoryResponse response) {
        _coopRoomList = response.rooms;
        _currentTask.CallbackSuccess();
    }

    void HandleOnSuccessRoomListEvent(RoomListEventResponse response) {
        _coopRoomList = response.rooms;
        _currentTask.CallbackSuccess();
    }

    void HandleOnSuccessRoomList(RoomListResponse response) {
        _coopRoomList = response.rooms;
        _currentTask.CallbackSuccess();
    }

    /// <summary>
    /// All four list endpoints share this failure handler; it sets the list to null, so the caller
    /// receives null with the error metadata.
    /// </summary>
    void HandleOnFailureRoomList(ErrorData metadata) {
        _coopRoomList = null;
        _currentTask.CallbackError();
    }

    /// <summary>コープセッションに参加する</summary>
    /// <param name="roomData">参加するコープセッションのルーム</param>
    /// <param name="onCoopSessionJoined">コープセッション参加結果通知コールバック</param>
    public void JoinCoopSession(CoopPlayer myPlayer, RoomData roomData, OnCoopSessionJoined onCoopSessionJoined) {
        if (_currentTask != null) {
            onCoopSessionJoined(Metadata.CreateError(), null);
            return;
        }

        // The caller supplies the room, usually one taken from a SearchCoopSessions result.
        // WaitForConnection hands it to the new session, and WaitForRoomJoining reads its roomId
        // from there.
        _roomData = roomData;
        _myPlayer = myPlayer;

        // Unlike creation, joining registers no room with the game server; it only connects and
        // joins the existing Photon room.
        _currentTask = new Task<object>();
        _currentTask.Add(GetPhotonToken);
        _currentTask.Add(CheckClientConnection);
        _currentTask.Add(PhotonCloudJoinRoom);

        _currentTask.OnError(() => {
            if (_currentSession != null) {
                _currentSession.Destroy();
            }
        });

        _currentTask.OnFinish(() => {
            if (_currentTask != null) {
                onCoopSessionJoined(_currentTask.LastMetadata, _currentSession);
            } else {
                onCoopSessionJoined(Metadata.CreateError(), null);
            }
            _currentTask = null;
        });

        _currentTask.Start();
    }

    void PhotonCloudJoinRoom() {
        BattleSessionManager.instance.StartCoroutine(WaitForRoomJoining());
    }

    IEnumerator WaitForRoomJoining() {
        Debug.Log(string.Format("Joining room..."));
        bool isResponded = false;
        bool isSuccess = false;
        // Fails at once if there is no session or if JoinRoom refuses the request; the room name
        // is the session's room id as a string.
        if (_currentSession == null || !_currentSession.JoinRoom(
            _currentSession.roomData.roomId.ToString(),
            success => { isResponded = true; isSuccess = success; })
        ) {
            _currentTask.CallbackError();
            yield break;
        }

        while (_currentSession != null && (!isResponded || isSuccess) &&
            _currentSession.State != ClientState.Disconnected &&
            _currentSession.State != ClientState.Joined){
            yield return null;
        }

        // Besides reaching Joined, the joining client needs the session to report that the host is
        // present and that the session state is valid; otherwise the join counts as failed and
        // OnError destroys the session.
        if (isResponded && isSuccess && _currentSession.State == ClientState.Joined &&
            _currentSession.isHostAvailable && _currentSession.isValidSessionState) {
            Debug.Log(string.Format("Joining room... success"));
            _currentTask.CallbackSuccess();
        } else {
            Debug.Log(string.Format("Joining room... failed"));
            _currentTask.CallbackError();
        }

    }

    void CheckClientConnection() {
        BattleSessionManager.instance.StartCoroutine(WaitForConnection());
    }

    IEnumerator WaitForConnection() {

        Debug.Log(string.Format("Connecting..."));

        // A session that is not in JoinedLobby is disconnected and dropped, and the loop waits
        // with no timeout until it reports Disconnected. A session already in JoinedLobby is kept
        // as it is, and _roomData is left unused.
        if (_currentSession != null && _currentSession.State != ClientState.JoinedLobby) {
            Debug.Log(string.Format("Reset session"));
            _currentSession.Disconnect();
            while (_currentSession.State != ClientState.Disconnected) {
                yield return null;
            }
            _currentSession = null;
        }

        if (_currentSession == null) {
            Debug.Log(string.Format("New session"));
            _currentSession = CoopSession.CreateSession(_myPlayer, _roomData, _photonAppId, _photonToken);
            // The session now holds the room data, so the field is cleared to keep a later flow
            // from reusing it.
            _roomData = null;
        }

        // For example, if realtimeSinceStartup is 100.0, the wait gives up after 110.0, or earlier
        // on Disconnected.
        var timeout = Time.realtimeSinceStartup + WaitResponseTimeout;
        while (_currentSession != null && _currentSession.State != ClientState.JoinedLobby && _currentSession.State != ClientState.Disconnected && Time.realtimeSinceStartup < timeout) {
            yield return null;
        }

        // Anything other than JoinedLobby counts as failure here, including a timeout or a
        // disconnect, and the following Photon step is then not run.
        if (_currentSession == null || _currentSession.State != ClientState.JoinedLobby) {
            _currentTask.CallbackError();
        } else {
            _currentTask.CallbackSuccess();
        }
    }
}
