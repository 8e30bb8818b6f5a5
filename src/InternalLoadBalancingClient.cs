/*
 * Wraps the Photon load-balancing client so room operations report success or failure through
 * one-shot callbacks, and custom events are wrapped, echoed back to the sender and checked on
 * receipt. Operation methods store a callback per operation code; OnOperationResponse and
 * OnStatusChanged fire and remove it, and the check methods re-register while the client state has
 * not caught up. Custom events carry a per-sender serial, a cache number and the intended receiver
 * group, and stay in a pending list until the sender's own echo arrives. The cache methods clear
 * this local tracking together with the server room cache.
 */
using UnityEngine;
using System.Collections.Generic;
using ExitGames.Client.Photon.LoadBalancing;
using ExitGames.Client.Photon;
using System;

public class InternalLoadBalancingClient : LoadBalancingClient
{
	/// <summary>
	/// Passed to the check methods when a request could not be sent or the connection failed; none
	/// of them treats it as success, so the caller's callback gets false.
	/// </summary>
	private const int GENERIC_ERROR_CODE = 0xFFFFFF;

	/// <summary>
	/// Keys of the Hashtable that wraps every custom event; sender and receivers must use the same
	/// keys.
	/// </summary>
	private const string SERIAL_CODE = "S";
	private const string CACHE_NUMBER = "T";
	private const string EVENT_DATA = "D";
	private const string RECEIVER_GROUP = "G";

	/// <summary>
	/// Counts custom events made by this client; it forms the low part of each serial and is never
	/// reset here.
	/// </summary>
	private int _totalEventCount;
	/// <summary>
	/// Sent with every custom event; receivers drop unverified events whose number is lower than
	/// their own.
	/// </summary>
	private int _cacheNumber;

	/// <summary>
	/// Sender actor id in the upper bits, event count in the lower 16 bits. Example: actor 3 with
	/// count 5 gives (3 &lt;&lt; 16) + 5 = 196613, and OnEvent recovers 3 with serial &gt;&gt; 16.
	/// </summary>
	private int _eventSerialNumber {
		get { return (LocalPlayer.ID << 16) + _totalEventCount; }
	}

	public Action<ClientState> OnStateChangeActionDelegate;
	public Action<EventData> OnEventDelegate;
	public Action<OperationResponse> OnOperationResponseDelegate;
	/// <summary>
	/// Decides which event codes get the serial wrapping; it is invoked directly on send and
	/// receive, so it must be assigned before either.
	/// </summary>
	public Func<byte,bool> IsCustomEventDelegate;

	/// <summary>
	/// Events raised but not yet seen back; ResendUnsentEvents sends these again.
	/// </summary>
	private List<RaiseEventData> _sentRaiseEvent; // 送ったイベント。受けっとった時にsentRaiseEventから消える
	/// <summary>
	/// Serials already accepted, so a repeated delivery of the same serial is rejected in OnEvent.
	/// </summary>
	private Dictionary<int,KeyValuePair<int,byte>> _verifiedEvent; // eventSerial,<senderID,eventCode>

	/// <summary>
	/// Event codes this client added to the room cache, so ClearPhotonCache knows which codes to
	/// remove on the server.
	/// </summary>
	private HashSet<byte> _cachedEventNumber;

	/// <summary>
	/// At most one pending callback per operation code; it is removed before it runs.
	/// </summary>
	private Dictionary<int,Action<int>> _operationResponseCallbacks; // response.OperationCode, responseCode

	/// <summary>
	/// One-shot actions run on the next change into the given state, then replaced by null.
	/// </summary>
	private Dictionary<ClientState,Action> _clientStateChangeHooks; // clientState, action

	public InternalLoadBalancingClient(ConnectionProtocol connectionProtocol)
	:base(connectionProtocol)
	{
		// When the version info enables it, the default peer is swapped for an encrypting one
		// before any connection is made.
		if(ApplicationLogic.instance.versionInfo.photonEncryptionEnable) {
			loadBalancingPeer = new EncryptedLoadBalancingPeer(this, connectionProtocol);
		}
		_sentRaiseEvent = new List<RaiseEventData>();
		_verifiedEvent = new Dictionary<int,KeyValuePair<int,byte>>();
		_cachedEventNumber = new HashSet<byte>();
		_operationResponseCallbacks = new Dictionary<int,Action<int>>(); // response.OperationCode, responseCode
		_totalEventCount = 0;
		_cacheNumber = 0;
		_clientStateChangeHooks = new Dictionary<ClientState, Action>();

		// Routes the base client's state notifications through the hooks and the public delegate.
		OnStateChangeAction = HandleOnStateChangeAction;
	}

	/// <summary>
	/// Runs and clears the hook for the new state first, so a queued retry is issued before outside
	/// listeners hear of the change.
	/// </summary>
	protected virtual void HandleOnStateChangeAction(ClientState clientState) {
		{ // After state change action
			Action action = null;
			_clientStateChangeHooks.TryGetValue(clientState, out action);
			action.Call();
			// Clearing the entry makes each hook fire once; a later visit to the same state runs
			// nothing.
			_clientStateChangeHooks[clientState] = null;
		}
		OnStateChangeActionDelegate.Call(clientState);
		Crittercism.LeaveBreadcrumb("ClientState Changed: " + clientState);
	}

	/// <summary>
	/// Starts the cache numbering again from 0 and clears all event tracking.
	/// </summary>
	public void ResetCache() {
		_cacheNumber = 0;
		ClearPhotonCache();
	}

	/// <summary>
	/// Unlike ResetCache, the number keeps growing, so events from peers still stamped with the
	/// previous number fail the stale-cache check in OnEvent.
	/// </summary>
	public void SlideCache() {
		// Increment cacheNumber by 1, making the other side throw away events from the older cache
		_cacheNumber++;

		ClearPhotonCache();
	}

	/// <summary>
	/// Drops pending resends, accepted serials and the gap and invalid logs, then removes every
	/// tracked code from the server cache.
	/// </summary>
	private void ClearPhotonCache() {
		_sentRaiseEvent.Clear(); // throw away all the events we thought we'll resend
		// throw away all events we thought we verified beforehand
		_verifiedEvent.Clear();
		_latestReceivedEventSerial.Clear();
		_invalidEventList.Clear();
		_missingEventList.Clear();

		// clear server cache
		RaiseEventOptions raiseEventOptions = new RaiseEventOptions() {
			CachingOption = EventCaching.RemoveFromRoomCache
		};
		foreach(byte eventNumber in _cachedEventNumber) {
			// Raising a code with null content and RemoveFromRoomCache deletes that code's cached
			// events; the base call skips the wrapper so no serial is spent and nothing is queued
			// for resend.
			base.OpRaiseEvent(eventNumber,null,true,raiseEventOptions);
		}
		_cachedEventNumber.Clear();
	}

	/// <summary>
	/// Resends each pending event with its original serial and cache number; the serial check in
	/// OpRaiseEvent keeps them from being listed twice.
	/// </summary>
	public void ResendUnsentEvents() {
		foreach(RaiseEventData raiseEventData in _sentRaiseEvent) {
			OpRaiseEvent(raiseEventData);
		}
	}

	#region Operations
	// OpJoinRoom
	private Action<bool> _onJoinRoomCallback;
	private string _roomId;
	private int _actorNr;
	/// <summary>
	/// Actor number 0 is passed on to the base join.
	/// </summary>
	public bool OpJoinRoom(string roomId, Action<bool> OnJoinRoom) {
		return OpJoinRoom(roomId,0,OnJoinRoom);
	}

	/// <summary>
	/// Keeps the room id, actor number and callback so an internal-server-error response can repeat
	/// the same join.
	/// </summary>
	public bool OpJoinRoom(string roomId, int actorNr, Action<bool> OnJoinRoom) {
		_onJoinRoomCallback = OnJoinRoom;
		_roomId = roomId;
		_actorNr = actorNr;
		RegisterOperationCallback(OperationCode.JoinGame, CheckJoinRoomOperationResponse);
		bool requestSent = base.OpJoinRoom(roomId,actorNr,null);
		if(!requestSent) {
			// A request that never left runs the registered check at once with the generic code,
			// so the caller still gets false.
			InvokeOperationCallback(OperationCode.JoinGame, GENERIC_ERROR_CODE);
		}
		return requestSent;
	}

	/// <summary>
	/// Called once per JoinGame response; success is only reported once State is Joined, otherwise
	/// the check waits for the next JoinGame response.
	/// </summary>
	private void CheckJoinRoomOperationResponse(int responseCode) {
		if(responseCode == (int)ErrorCode.Ok) {	// SUCCESS
			if(State == ClientState.Joined) {
				_onJoinRoomCallback.Call(true);
				_onJoinRoomCallback = null;
			} else {
				RegisterOperationCallback(OperationCode.JoinGame, CheckJoinRoomOperationResponse);
			}
		} else if(responseCode == (int)ErrorCode.InternalServerError) {
			// Outside the lobby the retry is deferred to a hook that runs when the client next
			// enters JoinedLobby; inside the lobby it joins again at once, with no retry limit.
			if(State != ClientState.JoinedLobby)
			{
				_clientStateChangeHooks[ClientState.JoinedLobby] = delegate {
					OpJoinRoom(_roomId, _actorNr, _onJoinRoomCallback);
				};
			} else {
				OpJoinRoom(_roomId, _actorNr, _onJoinRoomCallback);
			}
		} else {
			_onJoinRoomCallback.Call(false);
			_onJoinRoomCallback = null;
		}
	}

	// OpJoinRandomRoom
	private Action<bool> _onJoinRandomRoomCallback;
	private TypedLobby _sqlLobby;
	private string _sqlLobbyFilter;
	private byte _expectedMaxPlayers;
	private MatchmakingMode _matchmakingMode;
	/// <summary>
	/// The filter, lobby, player count and mode are kept in fields and then handed to the base
	/// overload.
	/// </summary>
	public bool OpJoinRandomRoom(TypedLobby sqlLobby, string sqlLobbyFilter, byte expectedMaxPlayers,
								 MatchmakingMode matchmakingMode, Action<bool> OnJoinRandomRoom) {
		_onJoinRandomRoomCallback = OnJoinRandomRoom;
		_sqlLobby = sqlLobby;
		_sqlLobbyFilter = sqlLobbyFilter;
		_expectedMaxPlayers = expectedMaxPlayers;
		_matchmakingMode = matchmakingMode;

		RegisterOperationCallback(OperationCode.JoinRandomGame, CheckJoinRandomRoomOperationResponse);
		bool requestSent = OpJoinRandomRoom(null, _expectedMaxPlayers, _matchmakingMode, _sqlLobby, _sqlLobbyFilter, null);
		if(!requestSent) {
			InvokeOperationCallback(OperationCode.JoinRandomGame, GENERIC_ERROR_CODE);
		}
		return requestSent;
	}

	private void CheckJoinRandomRoomOperationResponse(int responseCode) {
		if(responseCode == (int)ErrorCode.Ok) {	// SUCCESS
			if(State == ClientState.Joined) {
				_onJoinRandomRoomCallback.Call(true);
				_onJoinRandomRoomCallback = null;
			} else {
				// Waits under JoinGame, not JoinRandomGame, for the response that moves the client
				// into the room.
				RegisterOperationCallback(OperationCode.JoinGame, CheckJoinRandomRoomOperationResponse);
			}
		} else {
			_onJoinRandomRoomCallback.Call(false);
			_onJoinRandomRoomCallback = null;
		}
	}

	// CreateRoom
	private Action<bool> _onCreateRoomCallback;
	public bool OpCreateRoom(string roomId, RoomOptions roomOptions, TypedLobby lobby, Action<bool> OnCreateRoom) {
		_onCreateRoomCallback = OnCreateRoom;

		RegisterOperationCallback(OperationCode.CreateGame, CheckCreateRoomOperationResponse);
		bool requestSent = 	base.OpCreateRoom(roomId, roomOptions, lobby, null);
			
		if(!requestSent) {
			InvokeOperationCallback(OperationCode.CreateGame, GENERIC_ERROR_CODE);
		}
		return requestSent;
	}

	/// <summary>
	/// Same pattern as the join check: success needs State Joined, otherwise it waits for the next
	/// CreateGame response.
	/// </summary>
	private void CheckCreateRoomOperationResponse(int responseCode) {
		if(responseCode == (int)ErrorCode.Ok) {	// SUCCESS
			if(State == ClientState.Joined) {
				_onCreateRoomCallback.Call(true);
				_onCreateRoomCallback = null;
			} else {
				RegisterOperationCallback(OperationCode.CreateGame, CheckCreateRoomOperationResponse);
			}
		} else {
			_onCreateRoomCallback.Call(false);
			_onCreateRoomCallback = null;
		}
	}

	// JoinOrCreateRoom
	private Action<bool> _onJoinOrCreateRoomCallback;
	/// <summary>
	/// Registers under JoinGame, so it cannot be pending together with OpJoinRoom;
	/// RegisterOperationCallback keeps the first callback and refuses the second.
	/// </summary>
	public bool OpJoinOrCreateRoom(string roomId, RoomOptions roomOptions, TypedLobby lobby, Action<bool> OnJoinOrCreateRoom) {
		_onJoinOrCreateRoomCallback = OnJoinOrCreateRoom;

		RegisterOperationCallback(OperationCode.JoinGame, CheckJoinOrCreateRoomOperationResponse);
		bool requestSent = 	base.OpJoinOrCreateRoom(roomId, roomOptions, lobby, null);
			
		if(!requestSent) {
			InvokeOperationCallback(OperationCode.JoinGame, GENERIC_ERROR_CODE);
		}
		return requestSent;
	}

	private void CheckJoinOrCreateRoomOperationResponse(int responseCode) {
		if(responseCode == (int)ErrorCode.Ok) {	// SUCCESS
			if(State == ClientState.Joined) {
				_onJoinOrCreateRoomCallback.Call(true);
				_onJoinOrCreateRoomCallback = null;
			} else {
				RegisterOperationCallback(OperationCode.JoinGame, CheckJoinOrCreateRoomOperationResponse);
			}
		} else {
			_onJoinOrCreateRoomCallback.Call(false);
			_onJoinOrCreateRoomCallback = null;
		}
	}

	// Leave Room
	private Action<bool> _onLeaveCallback;
	/// <summary>
	/// Passes false to the base leave, then reports completion only once the client is back in the
	/// lobby.
	/// </summary>
	public bool OpLeaveRoom(Action<bool> OnLeaveRoom) {
		_onLeaveCallback = OnLeaveRoom;
		RegisterOperationCallback(OperationCode.Leave, CheckLeaveRoomOperationResponse);
		bool requestSent = OpLeaveRoom(false);
		if(!requestSent) {
			InvokeOperationCallback(OperationCode.Leave, GENERIC_ERROR_CODE);
		}
		return requestSent;
	}

	private void CheckLeaveRoomOperationResponse(int responseCode) {
		if(responseCode == (int)ErrorCode.Ok) {	// SUCCESS
			if(State == ClientState.JoinedLobby) {
				_onLeaveCallback.Call(true);
				_onLeaveCallback = null;
			} else {
				// After the leave succeeds the client still has to reach the lobby, so the check
				// waits for the JoinLobby response.
				RegisterOperationCallback(OperationCode.JoinLobby, CheckLeaveRoomOperationResponse);
			}
		} else {
			_onLeaveCallback.Call(false);
			_onLeaveCallback = null;
		}
	}
	#endregion // Operations

	/// <summary>
	/// One wrapped custom event ready to send; a copy is kept in the pending list until its echo
	/// returns.
	/// </summary>
	public struct RaiseEventData {
		public int eventSerialCode;
		public byte eventCode;
		public object customEventContent;
		public bool sendReliable;
		public	RaiseEventOptions raiseEventOptions;

		public RaiseEventData(int eventSerialCode, byte eventCode, object customEventContent, bool sendReliable, RaiseEventOptions raiseEventOptions) {
			this.eventSerialCode = eventSerialCode;
			this.eventCode = eventCode;
			this.customEventContent = customEventContent;
			this.sendReliable = sendReliable;
			this.raiseEventOptions = raiseEventOptions;
		}
	}

	/// <summary>
	/// Copies the option fields so the receiver rewrites in MakeRaiseEventData change neither the
	/// caller's object nor RaiseEventOptions.Default.
	/// </summary>
	private static RaiseEventOptions CopyRaiseEventOptions(RaiseEventOptions source) {
		return new RaiseEventOptions() {
			CachingOption = source.CachingOption,
			InterestGroup = source.InterestGroup,
			TargetActors = source.TargetActors,
			Receivers = source.Receivers,
			SequenceChannel = source.SequenceChannel,
			ForwardToWebhook = source.ForwardToWebhook
		};
	}

	/// <summary>
	/// Each call spends one serial even if the event is never sent.
	/// </summary>
	public RaiseEventData MakeRaiseEventData(byte eventCode, object customEventContent, bool sendReliable, RaiseEventOptions raiseEventOptions) {
		if(raiseEventOptions == null) {
			raiseEventOptions = RaiseEventOptions.Default;
		}
		raiseEventOptions = CopyRaiseEventOptions(raiseEventOptions);
		_totalEventCount++;
		Hashtable eventContent = new Hashtable();
		eventContent[SERIAL_CODE] = _eventSerialNumber;
		eventContent[CACHE_NUMBER] = _cacheNumber;
		eventContent[EVENT_DATA] = customEventContent;
		eventContent[RECEIVER_GROUP] = (byte)raiseEventOptions.Receivers; // The receivers can check who the event was really meant for through this
		// Both rewrites make the sender receive its own event, which is how OpRaiseEvent's pending
		// entry gets cleared in OnEvent.
		switch(raiseEventOptions.Receivers) { // MasterClient is converted to an actorId list
		case ReceiverGroup.MasterClient:
			// Actor ids replace the group, so the master and the sender both receive it.
			raiseEventOptions.TargetActors = new int[] {CurrentRoom.MasterClientId, LocalPlayer.ID}; // Sets both master and local player(self) to actorId target
			break;
		case ReceiverGroup.Others: // Sent to all including sender; the receiver side skips its own event using the receiver group
			raiseEventOptions.Receivers = ReceiverGroup.All;
			break;
		}
		return new RaiseEventData(_eventSerialNumber, eventCode, eventContent, sendReliable, raiseEventOptions);
	}

	/// <summary>
	/// Cached codes are noted before the custom check, so plain events are tracked for server cache
	/// removal as well.
	/// </summary>
	public override bool OpRaiseEvent(byte eventCode, object customEventContent, bool sendReliable, RaiseEventOptions raiseEventOptions) {
		if(raiseEventOptions != null) {
			if(raiseEventOptions.CachingOption == EventCaching.AddToRoomCache || raiseEventOptions.CachingOption == EventCaching.AddToRoomCacheGlobal) {
				_cachedEventNumber.Add(eventCode);
			}
		}
		if(IsCustomEventDelegate(eventCode)) {
			RaiseEventData raiseEventData = MakeRaiseEventData(eventCode, customEventContent, sendReliable, raiseEventOptions);
			return OpRaiseEvent(raiseEventData);
		} else {
			return base.OpRaiseEvent(eventCode, customEventContent, sendReliable, raiseEventOptions);
		}
	}

	/// <summary>
	/// Returns false for a null argument; otherwise it returns the base send result, and the event
	/// stays pending whether the send succeeded or not.
	/// </summary>
	public bool OpRaiseEvent(RaiseEventData? raiseEventData) {
		if(! raiseEventData.HasValue)
			return false;
		
		// save event that hasn't been received back yet
		if(! _sentRaiseEvent.Exists( data => data.eventSerialCode == raiseEventData.Value.eventSerialCode)) {
			_sentRaiseEvent.Add(raiseEventData.Value);
		}
		bool opRaiseEventResult = base.OpRaiseEvent(raiseEventData.Value.eventCode, raiseEventData.Value.customEventContent,
		                            raiseEventData.Value.sendReliable, raiseEventData.Value.raiseEventOptions);

		return opRaiseEventResult;
	}

	/// <summary>
	/// Single point where accepted events reach the game, so subclasses can override it.
	/// </summary>
	protected virtual void OnEventDelegateCall(EventData photonEvent) {
		OnEventDelegate.Call(photonEvent);
	}

	/// <summary>
	/// Highest serial seen per sender; used to spot gaps.
	/// </summary>
	internal Dictionary<int, int> _latestReceivedEventSerial = new Dictionary<int, int>(); // <sourceActorId, eventSerial>

	/// <summary>
	/// Both lists hold (sender, serial) pairs for debugging and are only emptied by
	/// ClearPhotonCache.
	/// </summary>
	internal List<KeyValuePair<int, int>> _invalidEventList = new List<KeyValuePair<int, int>>();
	internal List<KeyValuePair<int, int>> _missingEventList = new List<KeyValuePair<int, int>>();

	public override void OnEvent(EventData photonEvent) {
		// Don't execute leave event if no currentRoom
		if(photonEvent.Code == EventCode.Leave && CurrentRoom == null) {
			return;
		}
		// A failure inside the base handling is logged and does not stop the custom checks below.
		try {
			base.OnEvent(photonEvent);
		} catch(Exception e) {
			if(Config.isDebug) {
				DebugStaticCoroutine.DoCoroutine(NPHelper.Send("Unity Debug環境でエラー出てるよ", e.ToString()));
			}
			Crittercism.LogHandledException(e);
		}

		byte eventCode = photonEvent.Code;
		// Events outside the custom set go straight to the game with no serial checks.
		if(! IsCustomEventDelegate(eventCode)) {
			OnEventDelegateCall(photonEvent);
			return;
		}

		object actorNrValue;
		object eventDataValue;
		// Custom events need an int sender and a data parameter; anything else is logged and
		// dropped.
		if(! photonEvent.Parameters.TryGetValue(ParameterCode.ActorNr, out actorNrValue) || ! (actorNrValue is int)
		   || ! photonEvent.Parameters.TryGetValue(ParameterCode.Data, out eventDataValue)) {
			DebugScreen.LogError("Malformed event: missing sender or data", false);
			return;
		}
		int sourceActorId = (int)actorNrValue;
		Hashtable eventData = eventDataValue as Hashtable;
		if(eventData == null || ! (eventData[SERIAL_CODE] is int) || ! (eventData[CACHE_NUMBER] is int) || ! (eventData[RECEIVER_GROUP] is byte)) {
			DebugScreen.LogError("Malformed event from [pId " + sourceActorId + "]", false);
			return;
		}
		int serialCode = (int)eventData[SERIAL_CODE];
		// the serial code carries the sender's actor id in its upper bits; the room's global cache replays from actor 0
		if(sourceActorId != 0 && (serialCode >> 16) != sourceActorId) {
			DebugScreen.LogError("Event serial does not match sender [pId " + sourceActorId + "] " + serialCode, false);
			return;
		}
		int cacheNumber = (int)eventData[CACHE_NUMBER];
		object customEventContent = eventData[EVENT_DATA];
		ReceiverGroup receiverGroup = (ReceiverGroup)(byte)eventData[RECEIVER_GROUP];

		// check if event is verified and store it
		int sendReliableMatchIndex = _sentRaiseEvent.FindIndex(match => match.eventSerialCode == serialCode);
		RaiseEventData sendReliableMatch = new RaiseEventData();

		// Check all cases
		bool isNeedProcess = false;
		{
			// Own echoes are always accepted; other events are accepted only if their serial is
			// new and their cache number is not below ours.
			bool isOwnSentEvent = 0 <= sendReliableMatchIndex;
			bool isVerifiedAlready = _verifiedEvent.ContainsKey(serialCode);
			bool isOldCache = cacheNumber < _cacheNumber;
			//     Valid events
			if(isOwnSentEvent) { // Own event
				sendReliableMatch = _sentRaiseEvent[sendReliableMatchIndex];
				_sentRaiseEvent.RemoveAt(sendReliableMatchIndex);
				_verifiedEvent[serialCode] = new KeyValuePair<int, byte>(sourceActorId, eventCode);
				
				isNeedProcess = true;
			} else if(! isVerifiedAlready && ! isOldCache) { // unverified first time and not from old cache
				_verifiedEvent[serialCode] = new KeyValuePair<int, byte>(sourceActorId, eventCode);

				isNeedProcess = true;
			}
		}

		//   Event went missing
		bool isSourceActorRegistered = _latestReceivedEventSerial.ContainsKey(sourceActorId);
		// Gap check. Example: latest from actor 3 was 196610 and 196613 arrives; expected is
		// 196611, so 196611 and 196612 are logged as missing.
		if(isSourceActorRegistered) {
			int expectedEventSerial = _latestReceivedEventSerial[sourceActorId] + 1;
			if(serialCode > expectedEventSerial) {
				try {
					// A single missing serial is printed alone, a run as first ~ last.
					string missingEventMessage = (expectedEventSerial+1 == serialCode)? expectedEventSerial.ToString() : expectedEventSerial + " ~ " + (serialCode-1);
					string debugMessage = "Event went missing! [pId " + sourceActorId + "] " + missingEventMessage;
					DebugScreen.LogError(debugMessage);
					// Thrown and caught at once so the gap is logged as a handled exception
					// without interrupting event handling.
					throw new BattleException(debugMessage);
				} catch(Exception e) {
					if(Config.isDebug) {
						DebugStaticCoroutine.DoCoroutine(NPHelper.Send("Unity Debug環境でエラー出てるよ", e.ToString()));
					}
					Crittercism.LogHandledException(e);
				}
				// Adds every skipped serial from the expected one up to the received one,
				// excluding the received one.
				while(serialCode > expectedEventSerial) {
					_missingEventList.Add(new KeyValuePair<int, int>(sourceActorId, expectedEventSerial++));
				}
			}
		}

		// register latest received event serial
		int latestReceivedEventSerial = isSourceActorRegistered? _latestReceivedEventSerial[sourceActorId] : 0;
		// Keeps the maximum, so a late, lower serial does not move the mark back and trigger false
		// gaps.
		_latestReceivedEventSerial[sourceActorId] = (serialCode > latestReceivedEventSerial)? serialCode : latestReceivedEventSerial;

		// Let game do the reaction part
		if(isNeedProcess) {
			// An event sent to All reaches everyone. For other groups the sender skips its own
			// echo, unless the sender is the master client the event was meant for.
			if(receiverGroup == ReceiverGroup.All || (receiverGroup != ReceiverGroup.All && sourceActorId != LocalPlayer.ID)
			   || (receiverGroup == ReceiverGroup.MasterClient && CurrentRoom != null && CurrentRoom.MasterClientId == LocalPlayer.ID)) {
				// Replaces the wrapper with the original payload so handlers see what the sender
				// passed to OpRaiseEvent.
				photonEvent.Parameters[ParameterCode.Data] = customEventContent;
				OnEventDelegateCall(photonEvent);
			}
		} else {
			try {
				// event is invalid for some reason(already verified or from old cache)
				_invalidEventList.Add(new KeyValuePair<int, int>(sourceActorId, serialCode)); // just for debug
				DebugScreen.LogError("-------------INVALID EVENT-------------", false);
				// Logs the three flags that decided rejection, in the order own, already verified,
				// old cache.
				DebugScreen.LogWarning("IsOwnSentEvent・isVerifiedAlready・isOldCache = " + (0 <= sendReliableMatchIndex) + " " + _verifiedEvent.ContainsKey(serialCode) + " " + (cacheNumber < _cacheNumber));
				DebugScreen.LogWarning("Serial Code = " + serialCode);
				DebugScreen.LogWarning("Cache Number = " + cacheNumber + "/" + _cacheNumber);
				DebugScreen.LogWarning("Sender Id = " + sourceActorId);
				DebugScreen.LogWarning("Receiver Id = " + LocalPlayer.ID);
			} catch(Exception e) {
				DebugScreen.LogError(e.ToString(), false);
			}
		}
	}

	/// <summary>
	/// For connect failures, exceptions, timeouts, server disconnects and send errors, every
	/// pending operation callback receives the generic code, so callers get false rather than
	/// waiting forever.
	/// </summary>
	public override void OnStatusChanged(StatusCode statusCode) {
		base.OnStatusChanged(statusCode);
		Crittercism.LeaveBreadcrumb("OnStatusChanged " + statusCode.ToString());
		switch(statusCode) {
		case StatusCode.SecurityExceptionOnConnect:
		case StatusCode.ExceptionOnConnect:
		case StatusCode.Exception:
		case StatusCode.ExceptionOnReceive:
		case StatusCode.TimeoutDisconnect:
		case StatusCode.DisconnectByServer:
		case StatusCode.DisconnectByServerUserLimit:
		case StatusCode.SendError:
		case StatusCode.EncryptionFailedToEstablish:
			ClearOperationCallbacks(GENERIC_ERROR_CODE);
			break;
		}
	}

	/// <summary>
	/// The base handling runs before the registered callback, so the check methods read State after
	/// this response was processed.
	/// </summary>
	public override void OnOperationResponse(OperationResponse operationResponse) {
		base.OnOperationResponse(operationResponse);

 		// A random join that finds no room is expected during matchmaking and is excluded from the
 		// error report, though it is still logged.
 		bool isCheckMMResponse = (operationResponse.OperationCode == (byte)OperationCode.JoinRandomGame)
													&& (operationResponse.ReturnCode == (short)ErrorCode.NoRandomMatchFound);
		if(operationResponse.ReturnCode != (int)ErrorCode.Ok) {
			if(! isCheckMMResponse) {
				Niku.Service.SystemServiceGenerated.New().PhotonError((int)operationResponse.ReturnCode, operationResponse.DebugMessage, PhotonCodeDictionary.GetNameForOperationCode(operationResponse.OperationCode), (onSuccess) => {});
			}
			DebugScreen.LogError("Failed PhotonOperationResponse: " + operationResponse.ToStringFull());
			if(operationResponse.OperationCode == (byte)OperationCode.RaiseEvent) {
				DebugScreen.LogError("Current State: " + State, false);
				object eventCode;
				// The event code parameter is cast straight to byte to look up its name.
				if (operationResponse.Parameters.TryGetValue((byte)ParameterCode.Code, out eventCode)) {
					DebugScreen.LogError("Event Name: " + PhotonCodeDictionary.GetNameForEventCode((byte)eventCode), false);			
				} else {
					DebugScreen.LogError("Event name is not defined", false);			
				}
			}
		}
		OnOperationResponseDelegate.Call(operationResponse);

		// Runs at most one stored check per response and removes it first, letting the check
		// register again.
		InvokeOperationCallback(operationResponse.OperationCode, operationResponse.ReturnCode);
	}

	#region ResponseCallbackKeeper
	/// <summary>
	/// Returns false and keeps the existing callback when one is already registered for the code.
	/// </summary>
	public bool RegisterOperationCallback(byte photonOperationCode, Action<int> callback) {
		Action<int> value = null;
		_operationResponseCallbacks.TryGetValue(photonOperationCode, out value);
		if(value != null) {
			return false; // callback for photonOperationCode already exist. Expected register and invoke pair instead of multiple registrations
		} else {
			_operationResponseCallbacks[photonOperationCode] = callback;
			return true;
		}
	}

	private void InvokeOperationCallback(byte operationCode, int returnCode) { // format: (code, returnCode)
		Action<int> action = null;
		if (_operationResponseCallbacks.TryGetValue(operationCode, out action)) {
			// Removed before invoking, so a callback that registers itself again for the same code
			// is kept for the next response.
			_operationResponseCallbacks.Remove(operationCode);
			action(returnCode);
		}
	}

	/// <summary>
	/// Values are copied and the dictionary emptied before any callback runs; callbacks that
	/// register again land in the fresh dictionary and are not wiped.
	/// </summary>
	private void ClearOperationCallbacks(int returnCode) { // make the local client soft reset to before operation request
		int count = _operationResponseCallbacks.Values.Count;
		Action<int>[] actionList = new Action<int>[count];
		_operationResponseCallbacks.Values.CopyTo(actionList, 0); // copied because the callbacks may register again into _operationResponseCallbacks

		_operationResponseCallbacks.Clear();
		foreach(Action<int> action in actionList) {
			action(returnCode);
		}
	}
	#endregion // OperationResponseCallback

	// Room Cached Events
	protected void ClearCachedEvent(byte eventCode) {
		// Drops every pending resend with this event code, so ResendUnsentEvents will not send
		// them again.
		_sentRaiseEvent.RemoveAll(raiseEventData => raiseEventData.eventCode == eventCode);
	}
}
