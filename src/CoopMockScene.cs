/*
 * Runs a cooperative-play mock scene on a Photon LoadBalancing client. InitAsync builds the
 * client, connects it to the region master and holds back completion until the client reaches the
 * lobby, while Update keeps calling Service so that state changes arrive. Client state changes and
 * UI calls move the scene between four context controllers; SwitchContext deactivates the old
 * context's GameObject before activating the new one. Init publishes the static instance that the
 * game context and simulator read, so it has to run before the game context wakes. Format
 * disconnects and clears both the client and the instance, and OnGUI draws the client status
 * beside a capped list of recent log lines.
 */
using ExitGames.Client.Photon;
using ExitGames.Client.Photon.LoadBalancing;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class CoopMockScene : PageSceneRoot
{
	public SelectModeContextController selectModeContext;
	public ModeCreateContextController modeCreateContext;
	public ModeJoinContextController modeJoinContext;
	public GameContextController gameContext;

	private const string APP_ID = "YOUR_PHOTON_APP_ID";
	private const string APP_REGION = "jp";
	private const string APP_VER = "0.1.1";

	/// <summary>
	/// Both rectangles are computed once from the screen size, when the component is constructed;
	/// the status strip is the top 100 pixels.
	/// </summary>
	private Rect _statusRect = new Rect(0, 0, Screen.width, 100);
	private Rect _contextualRect = new Rect(0, 0, Screen.width, Screen.height - 100);

	/// <summary>
	/// The context whose GameObject is active; SwitchContext deactivates it before replacing it, so
	/// InitializeContextController must set it before any switch.
	/// </summary>
	private MonoBehaviour _currentContextObject;
	/// <summary>
	/// Holds the newest entry first, with at most MAX_LOG_COUNT entries; _needUpdateLogs tells
	/// ShowLastLogs to rebuild _lastLogsAppended, so the joined text is not rebuilt on every OnGUI
	/// call.
	/// </summary>
	private List<string> _lastLogs = new List<string>();
	private const int MAX_LOG_COUNT = 35;
	private bool _needUpdateLogs = false;
	private string _lastLogsAppended = string.Empty;

	public override string pageTitle
	{
		get { return "共闘モック"; }
	}

	public NikuPhotonClient client
	{
		get;
		private set;
	}

	public static CoopMockScene instance
	{
		get;
		private set;
	}

	public bool isRoomMaster
	{
		get;
		private set;
	}

	public ContextType currentContextType
	{
		get;
		private set;
	}

	private void InitializeClient()
	{
		client = new NikuPhotonClient();
		client.AppId = APP_ID;
		client.AppVersion = APP_VER;
		client.OnStatusChangedCallback = OnStatusChanged;
		client.OnOperationResponseCallback = OnOperationResponse;
		client.OnEventCallback = OnEvent;
		client.OnStateChangeAction = OnStateChangeAction;
	}

	private void InitializeContextController()
	{
		_currentContextObject = selectModeContext;
	}

	private void SwitchContext(ContextType newContext)
	{
		// currentContextType starts as NONE, so the first switch always runs; asking for the
		// context that is already current does nothing.
		if (newContext != currentContextType)
		{
			currentContextType = newContext;
			_currentContextObject.gameObject.SetActive(false);

			switch (newContext)
			{
				case ContextType.CREATE_GAME:
					_currentContextObject = modeCreateContext;
					break;
				case ContextType.JOIN_GAME:
					_currentContextObject = modeJoinContext;
					break;
				case ContextType.SELECT_MODE:
					_currentContextObject = selectModeContext;
					break;
				case ContextType.IN_GAME:
					_currentContextObject = gameContext;
					break;
				default:
					break;
			}

			_currentContextObject.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Marks this client as room master before asking for a room of up to four players and returns
	/// the result of OpCreateRoom; the scene moves to CREATE_GAME only later, when
	/// OnStateChangeAction sees the Joined state.
	/// </summary>
	public bool CreateRoomMode()
	{
		isRoomMaster = true;
		RoomOptions roomOption = new RoomOptions() { CheckUserOnJoin = true, CleanupCacheOnLeave = true, MaxPlayers = 4 };
		TypedLobby typedLobby = TypedLobby.Default;
		return client.OpCreateRoom(string.Empty, roomOption, typedLobby, null);
	}

	/// <summary>
	/// Works only from the lobby: it shows the join context, from which JoinRoom is called with a
	/// listed room, and returns false in any other state.
	/// </summary>
	public bool JoinRoomMode()
	{
		if (client.State == ClientState.JoinedLobby)
		{
			isRoomMaster = false;
			SwitchContext(ContextType.JOIN_GAME);
			return true;
		}
		return false;
	}

	public bool JoinRoom(RoomInfo roomInfo)
	{
		return client.OpJoinRoom(roomInfo.Name);
	}

	public void LeaveRoom()
	{
		// The leave operation is sent only while in a room, but the selection context is shown
		// either way.
		if (client.State == ClientState.Joined)
		{
			client.OpLeaveRoom();
		}
		SwitchContext(ContextType.SELECT_MODE);
	}

	public void StartGame(ExitGames.Client.Photon.Hashtable testMode)
	{
		// Each key must hold a value of the cast type, or the unboxing throws; the values are set
		// before the switch so the game context has them when it is enabled.
		gameContext.isTestMode = (bool)testMode["TM"];
		gameContext.testCount = (int)testMode["TC"];
		gameContext.turnPerTest = (int)testMode["TP"];
		
		SwitchContext(ContextType.IN_GAME);
	}

	private void OnStatusChanged(StatusCode statusCode)
	{
	}

	private void OnOperationResponse(OperationResponse operationResponse)
	{
	}
	
	private void OnEvent(EventData photonEvent)
	{
		Debug.Log(photonEvent.Code);
	}
	
	/// <summary>
	/// Creating and joining both end in the Joined state, so either path shows CREATE_GAME; on
	/// disconnect the scene returns to selection and reconnects.
	/// </summary>
	private void OnStateChangeAction(ClientState state)
	{
		Debug.Log(state);
		switch (state)
		{
			case ClientState.Uninitialized:
				break;
			case ClientState.JoinedLobby:
				SwitchContext(ContextType.SELECT_MODE);
				break;
			case ClientState.Joined:
				SwitchContext(ContextType.CREATE_GAME);
				break;
			case ClientState.Disconnected:
				SwitchContext(ContextType.SELECT_MODE);
				client.Connect();
				break;
			default:
				break;
		}
	}

	private void OnGUI()
	{
		GUILayout.BeginArea(_statusRect);
		if (client != null)
		{
			GUILayout.Label(string.Format("STATUS: {0}", client.State));
			GUILayout.Label(string.Format("SERVER: {0}", client.Server));
		}
		GUILayout.EndArea();

		GUILayout.BeginArea(_contextualRect);
		ShowLastLogs();
		GUILayout.EndArea();
	}

	private void ShowLastLogs()
	{
		// The text is rebuilt only after Log has flagged a change; otherwise the cached string is
		// drawn again.
		if (_needUpdateLogs)
		{
			_needUpdateLogs = false;

			StringBuilder sb = new StringBuilder();
			_lastLogs.ForEach((aStr) =>
			{
				sb.Append(aStr).AppendLine();
			});
			_lastLogsAppended = sb.ToString();
		}

		// A 300-pixel-wide column at the right edge, inside the contextual area.
		Rect logRect = new Rect(Screen.width - 300, 0, 300, 1000);
		GUILayout.BeginArea(logRect);
		if (gameContext != null)
		{
			if (GUILayout.Button("SEND ERROR LOGS", GUILayout.MinHeight(100)))
			{
				gameContext.SendResult();
			}
		}
		GUILayout.TextArea(_lastLogsAppended);
		GUILayout.EndArea();
	}
	
	/// <summary>
	/// Each line is tagged with the current turn ball index, so gameContext must be assigned.
	/// Entries go in at the front and the tail is trimmed, so the 36th entry pushes out the oldest.
	/// </summary>
	public void Log(string message)
	{
		Debug.Log(message);
		_lastLogs.Insert(0, string.Format("[{0}] {1}", gameContext.currentTurnBallIdx, message));
		while (_lastLogs.Count > MAX_LOG_COUNT)
		{
			_lastLogs.RemoveAt(_lastLogs.Count - 1);
		}
		_needUpdateLogs = true;
	}

	public override void InitAsync(Action onComplete)
	{
		StartCoroutine(InitAsyncExecute(onComplete));
	}

	/// <summary>
	/// Polls once per frame; the loop can only move on because Update calls client.Service, which
	/// processes the connection's traffic.
	/// </summary>
	private IEnumerator InitAsyncExecute(Action onComplete)
	{
		InitializeClient();
		InitializeContextController();
		client.ConnectToRegionMaster(APP_REGION);
		while (client.State != ClientState.JoinedLobby) yield return null;
		base.InitAsync(onComplete);
	}

	public override void Init()
	{
		base.Init();
		instance = this;
	}

	public override void StartScene()
	{
		base.StartScene();
	}

	/// <summary>
	/// Disconnects and drops the client, after which Update stops servicing it, and clears the
	/// static instance.
	/// </summary>
	public override void Format()
	{
		base.Format();
		client.Disconnect();
		client = null;
		instance = null;
	}

	void Update()
	{
		if (client != null)
		{
			client.Service();
		}
	}

	/// <summary>
	/// NONE is the default value of currentContextType and is never switched to.
	/// </summary>
	public enum ContextType
	{
		NONE,
		SELECT_MODE,
		CREATE_GAME,
		JOIN_GAME,
		IN_GAME
	}
}
