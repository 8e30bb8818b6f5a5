/// <summary>
/// Runs the Photon matchmaking and reconnect steps for PvP battles and reports each outcome through
/// a delegate the caller supplies. Each public entry point refuses to start while another chain is
/// running, stores its inputs in fields, and then queues ordered steps on a shared
/// Niku.Common.Task, such as fetching Photon credentials, making sure a session is in the lobby,
/// and joining or creating a room. Each step finishes by calling CallbackSuccess or CallbackError
/// on that task. Long steps run as coroutines on BattleSessionManager.instance and poll the
/// session's ClientState. The reconnect flow reads the room id stored in the session's pvpRoomId
/// and repeats its chain until it succeeds or isCanStillBypass becomes false.
/// </summary>
public class PvpSessionService
{
  /// <summary>
  /// Seconds of unscaled real time that WaitForConnection allows a session to reach JoinedLobby
  /// before it fails the step.
  /// </summary>
  private const int WaitResponseTimeout = 10;
  /// <summary>
  /// Set by HandleOnSuccessPhotonAppkey and used when WaitForConnection builds a new session; set
  /// to null when the request fails.
  /// </summary>
  private string _photonAppId;
  private string _photonToken;
  /// <summary>
  /// The session every step works on. WaitForConnection may replace it, and the enemy and reconnect
  /// entry points overwrite it with a session taken from the caller. Each matching chain's error
  /// handler destroys it, and callers receive it on success.
  /// </summary>
  private PvpSession _currentSession;
  /// <summary>
  /// Passed to PvpSession.CreateSession. It is true only in the solo enemy flow and false in the
  /// three tag flows.
  /// </summary>
  private bool _isSoloPvp = false;
  /// <summary>
  /// Player handed to CreateSession; the reconnect flow reads its photonId and _cachedPhotonId.
  /// </summary>
  private PvpPlayer _myPlayer;
  /// <summary>
  /// Grade values passed unchanged to the session's tag and solo room calls.
  /// </summary>
  private int _shougoGrade;
  private int _shougoGradeGroup;
  /// <summary>
  /// Passed through to the session's tag and solo room calls. It is separate from the local
  /// retryCount that limits join attempts inside the coroutines.
  /// </summary>
  private int _retryCount = 0;
  /// <summary>
  /// Custom error set by the tag room coroutines when the session refuses a join or create request.
  /// Only JoinOrCreateTagMatchingRoom's finish handler reads it, in place of a generic error.
  /// </summary>
  private Niku.Models.Data.Metadata customMetadata = null;
  /// <summary>
  /// Room name used by CreateRoom, JoinRoom, JoinOrCreateRandomRoom and RejoinRoom.
  /// </summary>
  private string _roomId;
  /// <summary>
  /// Applied to the session by the UpdateRoomToken step.
  /// </summary>
  private string _roomToken;
  /// <summary>
  /// Static, so every instance shares one chain. Each public entry point reports an error instead
  /// of starting while this is non-null, and the error and finish handlers set it back to null.
  /// </summary>
  private static Niku.Common.Task<object> _currentTask;
  /// <summary>
  /// Set by ReconnectPvpBattle. It supplies the room state, the deadline and the disconnect list
  /// that isCanStillBypass and the rejoin steps read.
  /// </summary>
  private BypassedPvpInternalLoadBalancingClient _bypassedClient;
  /// <summary>
  /// Kept in a field so the reconnect finish handler can report after any number of attempts.
  /// </summary>
  private OnReconnectPvpBattle _onReconnectPvpBattle;
  /// <summary>
  /// Handshake between SetupReconnectTask and BypassingTimeout. The finish handler sets it to true
  /// when a reconnect chain ends, and the coroutine waits for that before it decides whether to
  /// retry.
  /// </summary>
  private bool _isReconnectTaskFinished = false;
  /// <summary>
  /// Set by the finish handler when an attempt failed but isCanStillBypass still holds;
  /// BypassingTimeout then builds another attempt.
  /// </summary>
  private bool _isNeedReconnectTask = false;
  /// <summary>
  /// Set from the rejoin callback when its join check fails. Once it is true, isCanStillBypass is
  /// false and retries stop.
  /// </summary>
  private bool _isKickedAfterRejoin = false;
  /// <summary>
  /// Private, so instances come only from New.
  /// </summary>
  private PvpSessionService()
  {
  }

  /// <summary>
  /// Each call returns a new instance, but all instances share the static _currentTask.
  /// </summary>
  public static PvpSessionService New()
  {
    PvpSessionService instance = new PvpSessionService();
    return instance;
  }

  // Join random tag matching room, if room is not joinable, create tag matching room
  // Used for Tag Matching
  public void JoinOrCreateTagMatchingRoom(PvpPlayer myPlayer, int shougoGrade, int shougoGradeGroup, int retryCount, OnJoinedOrCreatedTagMatchingRoom onJoinedOrCreatedTagMatchingRoomDelegate)
  {
    // Another chain is running, so this reports a generic error without changing any shared field.
    if (_currentTask != null)
    {
      onJoinedOrCreatedTagMatchingRoomDelegate(Niku.Models.Data.Metadata.CreateError(), null);
      return;
    }

    CustomLogger.CompleteLog("JoinOrCreateTagMatchingRoom Service : Start", "PVP", "g");
    _isSoloPvp = false;
    _myPlayer = myPlayer;
    _shougoGrade = shougoGrade;
    _shougoGradeGroup = shougoGradeGroup;
    _retryCount = retryCount;
    // Steps are added in this order: fetch credentials, bring a session into the lobby, then join
    // or create the room.
    _currentTask = new Niku.Common.Task<object>();
    _currentTask.Add(GetPhotonToken);
    _currentTask.Add(CheckClientConnection);
    _currentTask.Add(PhotonCloudJoinOrCreateTagMatchingRoom);
    // Destroys the session and clears _currentTask. The finish handler below tells success from
    // failure by whether _currentTask is still set.
    _currentTask.OnError(() =>
    {
      if (_currentSession != null)
      {
        _currentSession.Destroy();
      }

      _currentTask = null;
    });
    _currentTask.OnFinish(() =>
    {
      // A task that is still set means no error handler ran, so the last step's metadata and the
      // joined session go to the caller.
      if (_currentTask != null)
      {
        onJoinedOrCreatedTagMatchingRoomDelegate((_currentTask.LastMetadata), _currentSession);
      }
      else
      {
        // Uses the custom error that a coroutine may have stored, and falls back to a generic one
        // otherwise.
        Niku.Models.Data.Metadata metadata = (customMetadata != null ? customMetadata : Niku.Models.Data.Metadata.CreateError());
        onJoinedOrCreatedTagMatchingRoomDelegate((metadata), null);
      }
      
      _currentTask = null;
    });
    _currentTask.Start();
  }
  private void PhotonCloudJoinOrCreateTagMatchingRoom()
  {
    // Returns at once; the coroutine reports to the task later.
    BattleSessionManager.instance.StartCoroutine(TryJoiningTagMatchingRoom());
  }

  private System.Collections.IEnumerator TryJoiningTagMatchingRoom()
  {
    CustomLogger.CompleteLog("JoinOrCreateTagMatchingRoom Service - TryJoiningRoom : Start", "PVP", "g");
    bool isResponded = false;
    bool isSuccess = false;

    // If no session was left by CheckClientConnection, the step fails before any join request.
    if (_currentSession == null)
    {
      CustomLogger.CompleteLog("JoinOrCreateTagMatchingRoom Service - TryJoiningRoom - Session.JoinRandomRoom : Failed (session null)", "PVP", "r");
      _currentTask.CallbackError();
      yield break;
    }

    // Allows up to three attempts at issuing the join request, one second apart. For example, if
    // the session returns false each time, retryCount goes 3, 2, 1, 0 and the step fails after
    // about three seconds. A call that returns true still waits one second before the loop ends.
    int retryCount = 3;
    float retryInterval = 1.0f;
    bool joinedRoom = false;

    do
    {
      // The return value tells only whether the request could be issued; the callback records the
      // server's later answer.
      joinedRoom = _currentSession.TagMatchingJoinRandomRoom(_shougoGrade, _shougoGradeGroup, _retryCount, (success) =>
      {
        isResponded = true;
        isSuccess = success;
      });

      retryCount--;
      yield return new UnityEngine.WaitForSeconds(retryInterval);
    } while (!joinedRoom && retryCount > 0);

    // Every attempt was refused, so the step fails with the custom message and no room is created.
    if (!joinedRoom)
    {
      CustomLogger.CompleteLog("JoinOrCreateTagMatchingRoom Service - TryJoiningRoom - Session.JoinRandomRoom : Failed", "PVP", "r");
      customMetadata = Niku.Models.Data.Metadata.CreateCustomError("ホストが退出しました。\n再度マッチングからやり直してください。");;
      _currentTask.CallbackError();
      yield break;
    }

    // Polls once per frame while no answer has arrived, or while the answer was success but the
    // state is not yet Joined. It exits on a failure answer, on Disconnected, on Joined, or when
    // the session becomes null.
    while (_currentSession != null && (!isResponded || isSuccess) && _currentSession.State != ExitGames.Client.Photon.LoadBalancing.ClientState.Disconnected && _currentSession.State != ExitGames.Client.Photon.LoadBalancing.ClientState.Joined)
    {
      yield return null;
    }

    // A successful join also needs isValidSessionState. Any other outcome starts room creation
    // instead of failing the task.
    if (isResponded && isSuccess && _currentSession.State == ExitGames.Client.Photon.LoadBalancing.ClientState.Joined && _currentSession.isValidSessionState)
    {
      CustomLogger.CompleteLog("JoinOrCreateTagMatchingRoom Service - TryJoiningRoom - JoinRandom : Success", "PVP", "g");
      _currentTask.CallbackSuccess();
    }
    else
    {
      CustomLogger.CompleteLog("JoinOrCreateTagMatchingRoom Service - TryJoiningRoom - JoinRandom : Failed", "PVP", "r");
      // The task step stays open, and the new coroutine reports success or error for it.
      BattleSessionManager.instance.StartCoroutine(CreateTagMatchingRoomAfterJoinFailed());
    }
  }

  /// <summary>
  /// Fallback for the tag join: it creates a room with the same grade values and retry count, then
  /// waits for Joined.
  /// </summary>
  private System.Collections.IEnumerator CreateTagMatchingRoomAfterJoinFailed()
  {
    CustomLogger.CompleteLog("JoinOrCreateTagMatchingRoom Service - CreateTagMatchingRoomAfterJoinFailed : Start", "PVP", "g");
    bool isResponded = false;
    bool isSuccess = false;

    if (_currentSession == null)
    {
      CustomLogger.CompleteLog("JoinOrCreateTagMatchingRoom Service - CreateTagMatchingRoomAfterJoinFailed - Session.CreateRoom  : Failed (session null)", "PVP", "r");
      _currentTask.CallbackError();
      yield break;
    }

    // Makes a single attempt with no retry loop; false means the request could not be issued.
    if (!_currentSession.TagMatchingCreateRoom(_shougoGrade, _shougoGradeGroup, _retryCount, (success) =>
      {
        isResponded = true;
        isSuccess = success;
      }))
    {
      CustomLogger.CompleteLog("JoinOrCreateTagMatchingRoom Service - CreateTagMatchingRoomAfterJoinFailed - Session.CreateRoom  : Failed", "PVP", "r");
      customMetadata = Niku.Models.Data.Metadata.CreateCustomError("ホストが退出しました。\n再度マッチングからやり直してください。"); ;
      _currentTask.CallbackError();
      yield break;
    }

    while (_currentSession != null && (!isResponded || isSuccess) && _currentSession.State != ExitGames.Client.Photon.LoadBalancing.ClientState.Disconnected && _currentSession.State != ExitGames.Client.Photon.LoadBalancing.ClientState.Joined)
    {
      yield return null;
    }

    // Success here needs only Joined, not isValidSessionState. A failure now ends the task instead
    // of trying again.
    if (isResponded && isSuccess && _currentSession.State == ExitGames.Client.Photon.LoadBalancing.ClientState.Joined)
    {
      CustomLogger.CompleteLog("JoinOrCreateTagMatchingRoom Service - CreateTagMatchingRoomAfterJoinFailed  : Success", "PVP", "g");
      _currentTask.CallbackSuccess();
    }
    else
    {
      CustomLogger.CompleteLog("JoinOrCreateTagMatchingRoom Service - CreateTagMatchingRoomAfterJoinFailed  : Failed", "PVP", "r");
      _currentTask.CallbackError();
    }
  }

  // Create a tag matching room with password
  // Used for Tag Create matching
  public void CreatePasswordedTagMatchingRoom(PvpPlayer myPlayer, string roomId, string roomToken, OnCreatedPasswordedTagMatchingRoom onCreatedPasswordedTagMatchingRoom)
  {
    // Another chain is running, so this reports a generic error at once.
    if (_currentTask != null)
    {
      onCreatedPasswordedTagMatchingRoom(Niku.Models.Data.Metadata.CreateError(), null);
      return;
    }

    CustomLogger.CompleteLog("CreatePasswordedTagMatchingRoom Service : Start", "PVP", "g");
    _isSoloPvp = false;
    _myPlayer = myPlayer;
    _roomId = roomId;
    _roomToken = roomToken;
    // Order: credentials, lobby connection, the room token, creating the room by id, then
    // publishing it through the coliseum service. The token step must come after
    // CheckClientConnection, because that step may replace _currentSession.
    _currentTask = new Niku.Common.Task<object>();
    _currentTask.Add(GetPhotonToken);
    _currentTask.Add(CheckClientConnection);
    _currentTask.Add(UpdateRoomToken);
    _currentTask.Add(PhotonCloudCreatePasswordedTagMatchingRoom);
    _currentTask.Add(PublishTagMatchingRoom);
    _currentTask.OnError(() =>
    {
      if (_currentSession != null)
      {
        _currentSession.Destroy();
      }

      _currentTask = null;
    });
    _currentTask.OnFinish(() =>
    {
      if (_currentTask != null)
      {
        onCreatedPasswordedTagMatchingRoom((_currentTask.LastMetadata), _currentSession);
      }
      else 
      {
        // When a step has failed, this flow always reports a generic error.
        onCreatedPasswordedTagMatchingRoom((Niku.Models.Data.Metadata.CreateError()), null);
      }

      _currentTask = null;
    });
    _currentTask.Start();
  }
  private void PhotonCloudCreatePasswordedTagMatchingRoom()
  {
    BattleSessionManager.instance.StartCoroutine(CreatePasswordedTagMatchingRoom());
  }

  /// <summary>
  /// Creates the room named by _roomId and waits until the session is Joined with
  /// isValidSessionState.
  /// </summary>
  private System.Collections.IEnumerator CreatePasswordedTagMatchingRoom()
  {
    CustomLogger.CompleteLog("CreatePasswordedTagMatchingRoom Service - CreatePasswordedTagMatchingRoom : Start", "PVP", "g");
    bool isResponded = false;
    bool isSuccess = false;

    if (_currentSession == null)
    {
      CustomLogger.CompleteLog("CreatePasswordedTagMatchingRoom Service - CreatePasswordedTagMatchingRoom - Session.CreateRoom : Failed (session null)", "PVP", "r");
      _currentTask.CallbackError();
      yield break;
    }

    // Makes one attempt. If the request cannot be issued, the step fails immediately.
    if (!_currentSession.CreateRoom(_roomId, (success) =>
      {
        isResponded = true;
        isSuccess = success;
      }))
    {
      CustomLogger.CompleteLog("CreatePasswordedTagMatchingRoom Service - CreatePasswordedTagMatchingRoom - Session.CreateRoom : Failed", "PVP", "r");
      customMetadata = Niku.Models.Data.Metadata.CreateCustomError("ホストが退出しました。\n再度マッチングからやり直してください。"); ;
      _currentTask.CallbackError();
      yield break;
    }

    // Exits on a failure answer, on Disconnected or on Joined, and keeps polling otherwise.
    while (_currentSession != null && (!isResponded || isSuccess) && _currentSession.State != ExitGames.Client.Photon.LoadBalancing.ClientState.Disconnected && _currentSession.State != ExitGames.Client.Photon.LoadBalancing.ClientState.Joined)
    {
      yield return null;
    }

    if (isResponded && isSuccess && _currentSession.State == ExitGames.Client.Photon.LoadBalancing.ClientState.Joined && _currentSession.isValidSessionState)
    {
      CustomLogger.CompleteLog("CreatePasswordedTagMatchingRoom Service - CreatePasswordedTagMatchingRoom : Success", "PVP", "g");
      _currentTask.CallbackSuccess();
    }
    else
    {
      CustomLogger.CompleteLog("CreatePasswordedTagMatchingRoom Service - CreatePasswordedTagMatchingRoom : Failed", "PVP", "r");
      _currentTask.CallbackError();
    }
  }
  /// <summary>
  /// Runs after the room is joined. The service call's success or failure decides the last step,
  /// and so the result handed to the caller; the response contents are not read.
  /// </summary>
  private void PublishTagMatchingRoom()
  {
    Niku.Service.ColiseumServiceGenerated.New().ColiseumTagRoomPublish((onSuccess) =>
    {
      _currentTask.CallbackSuccess();
    }, (onFailure) =>
    {
      _currentTask.CallbackError();
    });
  }

  // Join a tag matching room with password
  // Used for Tag Quick matching
  public void JoinPasswordedTagMatchingRoom(PvpPlayer myPlayer, Niku.Models.Data.ColiseumTagRoomData tagRoomData, OnJoinedPasswordedTagMatchingRoom onJoinedPasswordedTagMatchingRoom)
  {
    if (_currentTask != null)
    {
      onJoinedPasswordedTagMatchingRoom(Niku.Models.Data.Metadata.CreateError(), null);
      return;
    }

    CustomLogger.CompleteLog("JoinPasswordedTagMatchingRoom Service : Start", "PVP", "g");
    _isSoloPvp = false;
    _myPlayer = myPlayer;
    // tagRoomData must be non-null; its roomId and roomToken are copied before any task exists.
    _roomId = tagRoomData.roomId;
    _roomToken = tagRoomData.roomToken;
    // Same chain as the passworded create, without the publish step, and it joins instead of
    // creating.
    _currentTask = new Niku.Common.Task<object>();
    _currentTask.Add(GetPhotonToken);
    _currentTask.Add(CheckClientConnection);
    _currentTask.Add(UpdateRoomToken);
    _currentTask.Add(PhotonCloudJoinPasswordedTagMatchingRoom);
    _currentTask.OnError(() =>
    {
      if (_currentSession != null)
      {
        _currentSession.Destroy();
      }

      _currentTask = null;
    });
    _currentTask.OnFinish(() =>
    {
      if (_currentTask != null)
      {
        onJoinedPasswordedTagMatchingRoom((_currentTask.LastMetadata), _currentSession);
      }
      else
      {
        onJoinedPasswordedTagMatchingRoom((Niku.Models.Data.Metadata.CreateError()), null);
      }

      _currentTask = null;
    });
    _currentTask.Start();
  }
  private void PhotonCloudJoinPasswordedTagMatchingRoom()
  {
    BattleSessionManager.instance.StartCoroutine(JoinPasswordedTagMatchingRoom());
  }

  /// <summary>
  /// Joins the room by id in one attempt, then waits for Joined and isValidSessionState.
  /// </summary>
  private System.Collections.IEnumerator JoinPasswordedTagMatchingRoom()
  {
    CustomLogger.CompleteLog("JoinPasswordedTagMatchingRoom Service - JoinPasswordedTagMatchingRoom : Start", "PVP", "g");
    bool isResponded = false;
    bool isSuccess = false;

    if (_currentSession == null)
    {
      CustomLogger.CompleteLog("JoinPasswordedTagMatchingRoom Service - JoinPasswordedTagMatchingRoom - Session.JoinRoom : Failed (session null)", "PVP", "r");
      _currentTask.CallbackError();
      yield break;
    }

    // A refused request stores the custom error and fails the step.
    if (!_currentSession.JoinRoom(_roomId, (success) =>
      {
        isResponded = true;
        isSuccess = success;
      }))
    {
      CustomLogger.CompleteLog("JoinPasswordedTagMatchingRoom Service - JoinPasswordedTagMatchingRoom - Session.JoinRoom : Failed", "PVP", "r");
      customMetadata = Niku.Models.Data.Metadata.CreateCustomError("ホストが退出しました。\n再度マッチングからやり直してください。"); ;
      _currentTask.CallbackError();
      yield break;
    }

    while (_currentSession != null && (!isResponded || isSuccess) && _currentSession.State != ExitGames.Client.Photon.LoadBalancing.ClientState.Disconnected && _currentSession.State != ExitGames.Client.Photon.LoadBalancing.ClientState.Joined)
    {
      yield return null;
    }

    if (isResponded && isSuccess && _currentSession.State == ExitGames.Client.Photon.LoadBalancing.ClientState.Joined && _currentSession.isValidSessionState)
    {
      CustomLogger.CompleteLog("JoinPasswordedTagMatchingRoom Service - JoinPasswordedTagMatchingRoom : Success", "PVP", "g");
      _currentTask.CallbackSuccess();
    }
    else
    {
      CustomLogger.CompleteLog("JoinPasswordedTagMatchingRoom Service - JoinPasswordedTagMatchingRoom : Failed", "PVP", "r");
      _currentTask.CallbackError();
    }
  }

  // Join (join random -> create) enemy matching room
  public void JoinOrCreateEnemyMatchingRoom(PvpSession currentSession, string roomId, string roomToken, OnJoinedOrCreatedEnemyMatchingRoom OnJoinedOrCreatedEnemyMatchingRoomDelegate)
  {
    if (_currentTask != null)
    {
      OnJoinedOrCreatedEnemyMatchingRoomDelegate(Niku.Models.Data.Metadata.CreateError());
      return;
    }

    CustomLogger.CompleteLog(string.Format("JoinOrCreateEnemyMatchingRoom Service : Start | roomId:{0}", roomId), "PVP", "g");
    // Adopts the caller's session instead of building one, so no credential or connection steps
    // run. The error handler will destroy this session.
    _currentSession = currentSession;
    _roomId = roomId;
    _roomToken = roomToken;
    // Order: clear the client's cached events, leave the current room back to the lobby, set the
    // new token, drop every player except the local one from the deck, then join or create by id.
    // LeaveMatchingRoom succeeds only in JoinedLobby, so the join starts from the lobby.
    _currentTask = new Niku.Common.Task<object>();
    _currentTask.Add(ClearEventCache);
    _currentTask.Add(PhotonCloudLeaveMatchingRoom);
    _currentTask.Add(UpdateRoomToken);
    _currentTask.Add(UpdatePhotonPlayerProperties);
    _currentTask.Add(PhotonCloudJoinOrCreateEnemyMatchingRoom);
    _currentTask.OnError(() =>
    {
      if (_currentSession != null)
      {
        _currentSession.Destroy();
      }

      _currentTask = null;
    });
    _currentTask.OnFinish(() =>
    {
      if (_currentTask != null)
      {
        // The delegate receives only metadata, because the caller already holds the session.
        OnJoinedOrCreatedEnemyMatchingRoomDelegate((_currentTask.LastMetadata));
      }
      else
      {
        OnJoinedOrCreatedEnemyMatchingRoomDelegate((Niku.Models.Data.Metadata.CreateError()));
      }

      _currentTask = null;
    });
    _currentTask.Start();
  }

  /// <summary>
  /// Fails the step when the session or its client is missing, which ends the chain before the room
  /// is left.
  /// </summary>
  private void ClearEventCache()
  {
    CustomLogger.CompleteLog("PvpSessionService - ClearEventCache : Start", "PVP", "g");
    if (_currentSession != null && _currentSession._client != null)
    {
      _currentSession._client.ResetCache();
      _currentTask.CallbackSuccess();
    }
    else  
    {
      _currentTask.CallbackError();
    }
  }

  /// <summary>
  /// Synchronous step that expects _currentSession to be set, as it is after CheckClientConnection
  /// succeeds or once a session has been passed in.
  /// </summary>
  private void UpdateRoomToken()
  {
    CustomLogger.CompleteLog("UpdateRoomToken", "PVP", "g");
    _currentSession.SetRoomToken(_roomToken);
    _currentTask.CallbackSuccess();
  }

  /// <summary>
  /// Removes the player's room reference, trims the deck to the local player, then pushes the
  /// player's properties.
  /// </summary>
  private void UpdatePhotonPlayerProperties()
  {
    CustomLogger.CompleteLog("JoinOrCreateEnemyMatchingRoom Service - UpdatePhotonPlayerProperties", "PVP", "g");
    _currentSession.myPlayer.RemoveRoomReference();
    // The list is taken by reference, so the removals below change the session's own deck.
    System.Collections.Generic.List<PvpPlayer> battlePlayers = _currentSession.playerDeck.battlePlayers;

    // Walks backwards so that removals do not shift items not yet visited. For example, [self, A,
    // B] loses index 2 and then index 1, leaving [self]. An empty list is left as it is.
    for (int i = battlePlayers.Count - 1; i >= 0; i--)
    {
      if (!battlePlayers[i].isSelf)
      {
        battlePlayers.RemoveAt(i);
      }
    }

    _currentSession.myPlayer.UpdatePhotonPlayerProperties();
    _currentTask.CallbackSuccess();
  }

  private void PhotonCloudJoinOrCreateEnemyMatchingRoom()
  {
    BattleSessionManager.instance.StartCoroutine(JoinOrCreateEnemyMatchingRoom());
  }

  private System.Collections.IEnumerator JoinOrCreateEnemyMatchingRoom()
  {
    CustomLogger.CompleteLog("JoinOrCreateEnemyMatchingRoom Service - JoinOrCreateEnemyMatchingRoom : Start", "PVP", "g");
    bool isResponded = false;
    bool isSuccess = false;

    if (_currentSession == null)
    {
      CustomLogger.CompleteLog("JoinOrCreateEnemyMatchingRoom Service - JoinOrCreateEnemyMatchingRoom - Session null : Failed", "PVP", "r");
      _currentTask.CallbackError();
      yield break;
    }

    // Same loop of three attempts one second apart as the tag join. Here a refusal fails the step
    // with no custom message, and no separate create coroutine follows.
    int retryCount = 3;
    float retryInterval = 1.0f;
    bool joinedRoom = false;
    do
    {
      joinedRoom = _currentSession.JoinOrCreateRandomRoom(_roomId, (success) =>
      {
        isResponded = true;
        isSuccess = success;
      });

      retryCount--;
      yield return new UnityEngine.WaitForSeconds(retryInterval);
    } while (!joinedRoom && retryCount > 0);

    if (!joinedRoom)
    {
      CustomLogger.CompleteLog("JoinOrCreateEnemyMatchingRoom Service - JoinOrCreateEnemyMatchingRoom - Session.JoinOrCreateRandomRoom : Failed", "PVP", "r");
      _currentTask.CallbackError();
      yield break;
    }

    while (_currentSession != null && (!isResponded || isSuccess) && _currentSession.State != ExitGames.Client.Photon.LoadBalancing.ClientState.Disconnected && _currentSession.State != ExitGames.Client.Photon.LoadBalancing.ClientState.Joined)
    {
      yield return null;
    }

    // Success needs a success answer, Joined state and isValidSessionState; anything else fails
    // the step.
    if (isResponded && isSuccess && _currentSession.State == ExitGames.Client.Photon.LoadBalancing.ClientState.Joined && _currentSession.isValidSessionState)
    {
      CustomLogger.CompleteLog("JoinOrCreateEnemyMatchingRoom Service - JoinOrCreateEnemyMatchingRoom : Success", "PVP", "g");
      _currentTask.CallbackSuccess();
    }
    else
    {
      CustomLogger.CompleteLog("JoinOrCreateEnemyMatchingRoom Service - JoinOrCreateEnemyMatchingRoom : Failed", "PVP", "r");
      _currentTask.CallbackError();
    }
  }

  // Join (join random -> create) solo enemy matching room
  public void JoinOrCreateSoloEnemyMatchingRoom(PvpPlayer myPlayer, int shougoGrade, int shougoGradeGroup, int retryCount, OnJoinedOrCreatedSoloEnemyMatchingRoom onJoinedOrCreatedSoloEnemyMatchingRoomDelegate)
  {
    if (_currentTask != null)
    {
      onJoinedOrCreatedSoloEnemyMatchingRoomDelegate(Niku.Models.Data.Metadata.CreateError(), null);
      return;
    }

    CustomLogger.CompleteLog("JoinOrCreateSoloEnemyMatchingRoom Service : Start", "PVP", "g");
    // Makes WaitForConnection build a solo session.
    _isSoloPvp = true;
    _myPlayer = myPlayer;
    _shougoGrade = shougoGrade;
    _shougoGradeGroup = shougoGradeGroup;
    _retryCount = retryCount;
    // Like the tag matching chain, with a final SetRoomId step that records the joined room's name
    // for later reconnects.
    _currentTask = new Niku.Common.Task<object>();
    _currentTask.Add(GetPhotonToken);
    _currentTask.Add(CheckClientConnection);
    _currentTask.Add(PhotonCloudJoinOrCreateSoloEnemyMatchingRoom);
    _currentTask.Add(SetRoomId);
    _currentTask.OnError(() =>
    {
      if (_currentSession != null)
      {
        _currentSession.Destroy();
      }

      _currentTask = null;
    });
    _currentTask.OnFinish(() =>
    {
      if (_currentTask != null)
      {
        onJoinedOrCreatedSoloEnemyMatchingRoomDelegate((_currentTask.LastMetadata), _currentSession);
      }
      else
      {
        onJoinedOrCreatedSoloEnemyMatchingRoomDelegate((Niku.Models.Data.Metadata.CreateError()), null);
      }

      _currentTask = null;
    });
    _currentTask.Start();
  }
  private void PhotonCloudJoinOrCreateSoloEnemyMatchingRoom()
  {
    BattleSessionManager.instance.StartCoroutine(TryJoiningSoloEnemyMatchingRoom());
  }

  /// <summary>
  /// Same shape as TryJoiningTagMatchingRoom, using the solo session calls and no custom error
  /// message.
  /// </summary>
  private System.Collections.IEnumerator TryJoiningSoloEnemyMatchingRoom()
  {
    CustomLogger.CompleteLog("JoinOrCreateSoloEnemyMatchingRoom Service - TryJoiningRoom : Start", "PVP", "g");
    bool isResponded = false;
    bool isSuccess = false;

    if (_currentSession == null)
    {
      CustomLogger.CompleteLog("JoinOrCreateSoloEnemyMatchingRoom Service - TryJoiningRoom - Session null : Failed", "PVP", "r");
      _currentTask.CallbackError();
      yield break;
    }

    int retryCount = 3;
    float retryInterval = 1.0f;
    bool joinedRoom = false;

    do
    {
      joinedRoom = _currentSession.SoloEnemyMatchingJoinRandomRoom(_shougoGrade, _shougoGradeGroup, _retryCount, (success) =>
      {
        isResponded = true;
        isSuccess = success;
      });

      retryCount--;
      yield return new UnityEngine.WaitForSeconds(retryInterval);
    } while (!joinedRoom && retryCount > 0);

    if (!joinedRoom)
    {
      CustomLogger.CompleteLog("JoinOrCreateSoloEnemyMatchingRoom Service - TryJoiningRoom - Session.JoinRandomRoom : Failed", "PVP", "r");
      _currentTask.CallbackError();
      yield break;
    }

    while (_currentSession != null && (!isResponded || isSuccess) && _currentSession.State != ExitGames.Client.Photon.LoadBalancing.ClientState.Disconnected && _currentSession.State != ExitGames.Client.Photon.LoadBalancing.ClientState.Joined)
    {
      yield return null;
    }

    // A failed join answer or an invalid session state leads to room creation instead of failing
    // the task.
    if (isResponded && isSuccess && _currentSession.State == ExitGames.Client.Photon.LoadBalancing.ClientState.Joined && _currentSession.isValidSessionState)
    {
      CustomLogger.CompleteLog("JoinOrCreateSoloEnemyMatchingRoom Service - TryJoiningRoom - JoinRandom : Success", "PVP", "g");
      _currentTask.CallbackSuccess();
    }
    else
    {
      CustomLogger.CompleteLog("JoinOrCreateSoloEnemyMatchingRoom Service - TryJoiningRoom - JoinRandom : Failed", "PVP", "r");
      BattleSessionManager.instance.StartCoroutine(CreateSoloEnemyMatchingRoomAfterJoinFailed());
    }
  }

  private System.Collections.IEnumerator CreateSoloEnemyMatchingRoomAfterJoinFailed()
  {
    CustomLogger.CompleteLog("JoinOrCreateSoloEnemyMatchingRoom Service - CreateSoloEnemyMatchingRoomAfterJoinFailed : Start", "PVP", "g");
    bool isResponded = false;
    bool isSuccess = false;

    // One create attempt. A null session and a refused request both go to this failure branch.
    if (_currentSession == null || !_currentSession.SoloEnemyMatchingCreateRoom(_shougoGrade, _shougoGradeGroup, _retryCount, (success) =>
    {
      isResponded = true;
      isSuccess = success;
    }))
    {
      CustomLogger.CompleteLog("JoinOrCreateSoloEnemyMatchingRoom Service - CreateSoloEnemyMatchingRoomAfterJoinFailed - Session.CreateRoom  : Failed", "PVP", "r");
      _currentTask.CallbackError();
      yield break;
    }

    while (_currentSession != null && (!isResponded || isSuccess) && _currentSession.State != ExitGames.Client.Photon.LoadBalancing.ClientState.Disconnected && _currentSession.State != ExitGames.Client.Photon.LoadBalancing.ClientState.Joined)
    {
      yield return null;
    }

    // Only Joined is required here, not isValidSessionState.
    if (isResponded && isSuccess && _currentSession.State == ExitGames.Client.Photon.LoadBalancing.ClientState.Joined)
    {
      CustomLogger.CompleteLog("JoinOrCreateSoloEnemyMatchingRoom Service - CreateSoloEnemyMatchingRoomAfterJoinFailed  : Success", "PVP", "g");
      _currentTask.CallbackSuccess();
    }
    else
    {
      CustomLogger.CompleteLog("JoinOrCreateSoloEnemyMatchingRoom Service - CreateSoloEnemyMatchingRoomAfterJoinFailed  : Failed", "PVP", "r");
      _currentTask.CallbackError();
    }
  }

  /// <summary>
  /// Copies the Photon room name into pvpRoomId, which ReconnectPvpBattle later reads back as
  /// _roomId. Fails if the session, its client or the current room is missing.
  /// </summary>
  private void SetRoomId()
  {
    CustomLogger.CompleteLog("PvpSessionService - SetRoomId : Start", "PVP", "g");
    if (_currentSession != null && _currentSession._client != null && _currentSession._client.CurrentRoom != null)
    {
      _currentSession.pvpRoomId = _currentSession._client.CurrentRoom.Name;
      _currentTask.CallbackSuccess();
    }
    else
    {
      _currentTask.CallbackError();
    }
  }

  #region TimeOut3Times
  /// <summary>
  /// True only while the bypassed client reports the room open and the reconnect deadline not
  /// reached, the local photonId is absent from its disconnected list, and the last rejoin was not
  /// flagged as kicked. It needs _bypassedClient and _myPlayer, which ReconnectPvpBattle sets.
  /// </summary>
  private bool isCanStillBypass
  {
    get
    {
      return !_bypassedClient.isRoomClosed && !_bypassedClient.isReconnectTimeout &&
        !ExitGames.Client.Photon.LoadBalancing.Extensions.Contains(_bypassedClient.disconnectedPlayers, _myPlayer.photonId) && !_isKickedAfterRejoin;
    }
  }

  //Explanation: This is the method which is the full task for pressing the BYPASS button.
  public void ReconnectPvpBattle(BypassedPvpInternalLoadBalancingClient bypassedClient, OnReconnectPvpBattle OnReconnectPvpBattleDelegate)
  {
    // A chain is already running, so this reports a generic error.
    if (_currentTask != null)
    {
      OnReconnectPvpBattleDelegate(Niku.Models.Data.Metadata.CreateError());
      return;
    }

    // Takes the session, room id and player from the bypassed client before any attempt starts.
    _bypassedClient = bypassedClient;
    _currentSession = _bypassedClient.pvpSession;
    _roomId = _currentSession.pvpRoomId;
    _myPlayer = _currentSession.myPlayer;
    _onReconnectPvpBattle = OnReconnectPvpBattleDelegate;
    // No task is created here; BypassingTimeout builds a fresh one for each attempt.
    BattleSessionManager.instance.StartCoroutine(BypassingTimeout());
  }

  //Explanation: This is the task queue that trying to rejoin
  private void SetupReconnectTask()
  {
    CustomLogger.BasicLog(string.Format("SetupReconnectTask - BypassedTime:{0}", _bypassedClient.bypassedTime), "PVP Bypass", "g");
    // Reset before the new task starts, so BypassingTimeout waits for this attempt and not the
    // previous one.
    _isReconnectTaskFinished = false;
    // No OnError handler is registered, so nothing in this class clears _currentTask before the
    // finish handler runs, and the handler reads LastMetadata.isSuccess.
    _currentTask = new Niku.Common.Task<object>();
    _currentTask.Add(ReconnectToLobby);
    _currentTask.Add(RejoinPvpBattleRoom);
    _currentTask.Add(ResyncPvpState);
    _currentTask.OnFinish(() =>
    {
      if (_currentTask != null)
      {
        // A failure while bypass is still possible flags a retry and does not call the delegate.
        // Success, or failure after the deadline, room closure or a kick, reports the metadata
        // once.
        if (_currentTask.LastMetadata.isSuccess == false && isCanStillBypass)//IF IT's ERROR
        {
          _isNeedReconnectTask = true;
        }
        else
        {
          _isNeedReconnectTask = false;
          _onReconnectPvpBattle(_currentTask.LastMetadata);
        }
      }
      else
      {
        if (isCanStillBypass)
        {
          _isNeedReconnectTask = true;
        }
        else
        {
          _isNeedReconnectTask = false;
          _onReconnectPvpBattle(Niku.Models.Data.Metadata.CreateError());
        }
      }

      // Set last, so BypassingTimeout sees _isNeedReconnectTask already decided.
      _isReconnectTaskFinished = true;
      _currentTask = null;
    });
    _currentTask.Start();
  }

  //Explanation: This repeats the reconnect task until it succeeds or bypassing is no longer possible.
  private System.Collections.IEnumerator BypassingTimeout()
  {
    bool isBypassingDone = false;

    while (!isBypassingDone)
    {
      // Each pass builds a new chain; _currentTask is null here because the previous finish
      // handler cleared it.
      SetupReconnectTask();

      while (!_isReconnectTaskFinished)
      {
        // Checks once per end of frame until the finish handler marks the attempt as done.
        yield return YieldInstructionCache.WaitForEndOfFrame;
      }

      // A retry starts immediately; the only delays are those inside the steps, such as the
      // two-second wait before each connect call.
      if (_isNeedReconnectTask)
      {
        CustomLogger.BasicLog("Reconnect attemp failed, trying to reconnect again...", "PVP Bypass", "g");
      }
      else
      {
        isBypassingDone = true;
        CustomLogger.BasicLog("Bypass Done!!", "PVP Bypass", "g");
      }
    }
  }
  #endregion

  //Explanation: This is the task queue in SetupReconnectTask.  This is the task of reconnecting which is include reconnect, room rejoin and resending pending unsent events.
  private void ReconnectToLobby()
  {
    // Returns at once; the coroutine ends this step.
    BattleSessionManager.instance.StartCoroutine(WaitReconnectToLobby());
  }

  //Explanation: This is the manual code for reconnection.
  private System.Collections.IEnumerator WaitReconnectToLobby()
  {
    // Only a fully disconnected session is reconnected; any other state skips straight to waiting
    // for the lobby.
    bool isTryingReconnectToServer = _currentSession.State == ExitGames.Client.Photon.LoadBalancing.ClientState.Disconnected;

    // Waits two seconds, stops if bypass is no longer possible, and otherwise calls Connect until
    // it returns true. For example, two refused calls and then an accepted one take about six
    // seconds.
    while (isTryingReconnectToServer)
    {
      CustomLogger.BasicLog(string.Format("IsTryingReconnectToServerLobby - Start - BypassedTime:{0}", _bypassedClient.bypassedTime), "PVP Bypass", "g");
      yield return new UnityEngine.WaitForSeconds(2f);

      if (!isCanStillBypass)
      {
        _currentTask.CallbackError();
        yield break;
      }

      if (_currentSession.Connect())
      {
        isTryingReconnectToServer = false;
      }
      else
      {
      }
    }

    // reconnectTimeout is a real-time deadline compared with realtimeSinceStartup. This polls each
    // fixed update until the deadline passes or the state reaches JoinedLobby or Disconnected.
    while (_bypassedClient.reconnectTimeout > UnityEngine.Time.realtimeSinceStartup &&
      (_currentSession.State != ExitGames.Client.Photon.LoadBalancing.ClientState.JoinedLobby && _currentSession.State != ExitGames.Client.Photon.LoadBalancing.ClientState.Disconnected))
    {
      yield return YieldInstructionCache.WaitForFixedUpdate;
    }

    if (!isCanStillBypass)
    {
      _currentTask.CallbackError();
      yield break;
    }

    // Any state other than JoinedLobby, including a deadline reached while still connecting, fails
    // this attempt, and SetupReconnectTask then decides whether to retry.
    if (_currentSession.State == ExitGames.Client.Photon.LoadBalancing.ClientState.JoinedLobby)
    {
      CustomLogger.BasicLog(string.Format("IsTryingReconnectToServerLobby - Success - BypassedTime:{0}", _bypassedClient.bypassedTime), "PVP Bypass", "g");
      _currentTask.CallbackSuccess();
    }
    else
    {
      CustomLogger.BasicLog(string.Format("IsTryingReconnectToServerLobby - Failed - BypassedTime:{0}", _bypassedClient.bypassedTime), "PVP Bypass", "r");
      _currentTask.CallbackError();
    }
  }

  //Explanation: This is the order to do for rejoin after reconnection
  private void RejoinPvpBattleRoom()
  {
    BattleSessionManager.instance.StartCoroutine(WaitRejoinPvpBattleRoom());
  }

  //Explanation: This is the manual code for rejoining the room
  private System.Collections.IEnumerator WaitRejoinPvpBattleRoom()
  {
    CustomLogger.BasicLog(string.Format("Rejoin Pvp Battle Room - Start - BypassedTime:{0}", _bypassedClient.bypassedTime), "PVP Bypass", "g");
    bool isResponded = false;
    bool isSuccess = false;

    // Rejoins by _roomId using the player's cached Photon id. The callback's second value sets
    // _isKickedAfterRejoin, which makes isCanStillBypass false.
    if (!_bypassedClient.RejoinRoom(_roomId, _myPlayer._cachedPhotonId, (success, isValidOnJoinCheckCases) =>
    {
      isResponded = true;
      isSuccess = success;
      _isKickedAfterRejoin = !isValidOnJoinCheckCases;
    }))
    {
      _currentTask.CallbackError();
      yield break;
    }

    // First wait: only for an answer, bounded by the reconnect deadline.
    while (_bypassedClient.reconnectTimeout > UnityEngine.Time.realtimeSinceStartup && !isResponded)
    {
      yield return null;
    }

    // Checked between the two waits, so a kick or a closed room ends the attempt before state
    // polling starts.
    if (!isCanStillBypass)
    {
      _currentTask.CallbackError();
      yield break;
    }

    // Second wait, as in the matching joins but also bounded by the deadline.
    while (_bypassedClient.reconnectTimeout > UnityEngine.Time.realtimeSinceStartup && (!isResponded || isSuccess) && _currentSession.State != ExitGames.Client.Photon.LoadBalancing.ClientState.Disconnected && _currentSession.State != ExitGames.Client.Photon.LoadBalancing.ClientState.Joined)
    {
      yield return null;
    }

    if (!isCanStillBypass)
    {
      _currentTask.CallbackError();
      yield break;
    }

    // Success needs an answer, a success value, Joined state and isValidSessionState.
    if (isResponded && isSuccess && _currentSession.State == ExitGames.Client.Photon.LoadBalancing.ClientState.Joined && _currentSession.isValidSessionState)
    {
      CustomLogger.BasicLog(string.Format("Rejoin Pvp Battle Room - Success - BypassedTime:{0}", _bypassedClient.bypassedTime), "PVP Bypass", "g");
      _currentTask.CallbackSuccess();
    }
    else
    {
      CustomLogger.BasicLog(string.Format("Rejoin Pvp Battle Room - Failed - BypassedTime:{0}", _bypassedClient.bypassedTime), "PVP Bypass", "r");
      _currentTask.CallbackError();
    }
  }

  //Explanation: This will resend pending event to server
  private void ResyncPvpState()
  {
    CustomLogger.BasicLog(string.Format("Resync Pvp State - BypassedTime:{0}", _bypassedClient.bypassedTime), "PVP Bypass", "g");
    // Runs after the rejoin step in the chain; if bypass is no longer possible, no events are
    // resent.
    if (!isCanStillBypass)
    {
      _currentTask.CallbackError();
      return;
    }

    // Hands the events still held by the bypassed client back to the server, then ends the step
    // synchronously.
    _bypassedClient.ResendUnsentEvents();
    _currentTask.CallbackSuccess();
  }

  #region Coleseum
  private void GetPhotonToken()
  {
    CustomLogger.CompleteLog("GetPhotonToken : Start", "PVP", "g");
    // Asks the system service for the Photon app key and token; the two handlers below end the
    // step.
    Niku.Service.SystemServiceGenerated.New().PhotonAppkey(HandleOnSuccessPhotonAppkey, HandleOnFailurePhotonAppkey);
  }
  private void HandleOnSuccessPhotonAppkey(Niku.Models.Data.Response.PhotonAppkeyResponse response)
  {
    CustomLogger.CompleteLog("GetPhotonToken : Success", "PVP", "g");
    // Stored for WaitForConnection, which passes them to CreateSession.
    _photonAppId = response.appkey;
    _photonToken = response.token;
    _currentTask.CallbackSuccess();
  }
  private void HandleOnFailurePhotonAppkey(Niku.Models.Data.ErrorData error)
  {
    CustomLogger.CompleteLog("GetPhotonToken : Failed", "PVP", "r");
    // Both values are cleared before the step fails.
    _photonAppId = null;
    _photonToken = null;
    _currentTask.CallbackError();
  }
  #endregion

  private void CheckClientConnection()
  {
    // Returns at once; the coroutine ends this step.
    BattleSessionManager.instance.StartCoroutine(WaitForConnection());
  }

  private System.Collections.IEnumerator WaitForConnection()
  {
    UnityEngine.Debug.Log(string.Format("Connecting..."));

    // A session not in JoinedLobby is disconnected, waited on until Disconnected, and then dropped
    // so that a fresh one is built. A session already in the lobby is kept.
    if (_currentSession != null && _currentSession.State != ExitGames.Client.Photon.LoadBalancing.ClientState.JoinedLobby)
    {
      UnityEngine.Debug.Log(string.Format("Reset session"));
      _currentSession.Disconnect();

      while (_currentSession.State != ExitGames.Client.Photon.LoadBalancing.ClientState.Disconnected)
      {
        yield return null;
      }

      _currentSession = null;
    }

    if (_currentSession == null)
    {
      UnityEngine.Debug.Log(string.Format("New session"));
      // Built with the solo flag, player and credentials gathered by the earlier steps.
      _currentSession = PvpSession.CreateSession(_isSoloPvp, _myPlayer, _photonAppId, _photonToken, _photonAppId);
    }

    // Deadline of WaitResponseTimeout seconds of real time; for example, a start at 100.0 s ends
    // the wait by 110.0 s.
    float timeout = UnityEngine.Time.realtimeSinceStartup + WaitResponseTimeout;

    // Leaves early on JoinedLobby or Disconnected.
    while (_currentSession != null && _currentSession.State != ExitGames.Client.Photon.LoadBalancing.ClientState.JoinedLobby && _currentSession.State != ExitGames.Client.Photon.LoadBalancing.ClientState.Disconnected &&
      UnityEngine.Time.realtimeSinceStartup < timeout)
    {
      yield return null;
    }

    // Only JoinedLobby counts as connected; reaching the deadline or disconnecting fails the step.
    if (_currentSession == null || _currentSession.State != ExitGames.Client.Photon.LoadBalancing.ClientState.JoinedLobby)
    {
      _currentTask.CallbackError();
    }
    else
    {
      _currentTask.CallbackSuccess();
    }
  }

  private void PhotonCloudLeaveMatchingRoom()
  {
    BattleSessionManager.instance.StartCoroutine(LeaveMatchingRoom());
  }

  private System.Collections.IEnumerator LeaveMatchingRoom()
  {
    CustomLogger.CompleteLog("PvpSessionService - LeaveMatchingRoom : Start", "PVP", "g");
    bool isResponded = false;
    bool isSuccess = false;

    // A null session or a refused leave request fails the step at once.
    if (_currentSession == null || !_currentSession.LeaveRoom((success) =>
      {
        isResponded = true;
        isSuccess = success;
      }))
    {
      CustomLogger.CompleteLog("PvpSessionService - LeaveMatchingRoom - Session.LeaveRoom : Failed", "PVP", "r");
      _currentTask.CallbackError();
      yield break;
    }

    // Waits for JoinedLobby rather than Joined, and exits on a failure answer or Disconnected.
    while (_currentSession != null && (!isResponded || isSuccess) && _currentSession.State != ExitGames.Client.Photon.LoadBalancing.ClientState.Disconnected && _currentSession.State != ExitGames.Client.Photon.LoadBalancing.ClientState.JoinedLobby)
    {
      yield return null;
    }

    // Success also needs isConnected, on top of the answer and the lobby state.
    if (isResponded && isSuccess && _currentSession.State == ExitGames.Client.Photon.LoadBalancing.ClientState.JoinedLobby && _currentSession.isConnected)
    {
      CustomLogger.CompleteLog("PvpSessionService - LeaveMatchingRoom : Success", "PVP", "g");
      _currentTask.CallbackSuccess();
    }
    else
    {
      CustomLogger.CompleteLog("PvpSessionService - LeaveMatchingRoom : Failed", "PVP", "r");
      _currentTask.CallbackError();
    }
  }

  /// <summary>
  /// Callback signatures for the public entry points. The session argument is null on the guard and
  /// error paths, and the enemy and reconnect delegates carry only metadata.
  /// </summary>
  public delegate void OnCreatedPasswordedTagMatchingRoom(Niku.Models.Data.Metadata metadata, PvpSession createdPVPSession);
  public delegate void OnJoinedOrCreatedEnemyMatchingRoom(Niku.Models.Data.Metadata metadata);
  public delegate void OnJoinedOrCreatedSoloEnemyMatchingRoom(Niku.Models.Data.Metadata metadata, PvpSession joinedOrCreatedPVPSession);
  public delegate void OnJoinedOrCreatedTagMatchingRoom(Niku.Models.Data.Metadata metadata, PvpSession joinedOrCreatedPVPSession);
  public delegate void OnJoinedPasswordedTagMatchingRoom(Niku.Models.Data.Metadata metadata, PvpSession joinedPVPSession);
  public delegate void OnReconnectPvpBattle(Niku.Models.Data.Metadata metadata);
}
