// Stand-in for the Photon LoadBalancing client: connects to the room server named by its settings with
// the app id, version and custom auth token, joins the lobby, creates, lists and joins rooms, raises
// events and keeps the room, its players and their properties as the server reports them. State changes
// and the server's answers reach the game from Service(), called on the engine's frames.
using System;
using System.Collections.Generic;

namespace ExitGames.Client.Photon.LoadBalancing
{
	/// <summary>
	/// Holds the client's connection state, its current room with players and custom properties,
	/// and the lobby's room list, and updates them from the server answers and events that
	/// Service() hands on. Operations are sent as parameter dictionaries on the peer. This
	/// ClientState enum has fewer members than the library's, which also has authenticating,
	/// name-server and game-server states.
	/// </summary>
	public enum ClientState
	{
		Uninitialized,
		ConnectingToMasterserver,
		ConnectedToMaster,
		Joining,
		Joined,
		Leaving,
		JoinedLobby,
		Disconnecting,
		Disconnected,
	}

	public class LoadBalancingPeer : PhotonPeer
	{
		public LoadBalancingPeer(IPhotonPeerListener listener, ConnectionProtocol protocolType) : base(listener, protocolType)
		{
		}
	}

	/// <summary>A peer that establishes encryption with the server once connected.</summary>
	public class EncryptedLoadBalancingPeer : LoadBalancingPeer
	{
		readonly IPhotonPeerListener listener;

		public EncryptedLoadBalancingPeer(IPhotonPeerListener listener, ConnectionProtocol protocolType) : base(listener, protocolType)
		{
			this.listener = listener;
		}

		public bool IsEncryptionAvailable { get; private set; }

		public override bool Connect(string serverAddress, string applicationName)
		{
			bool sent = base.Connect(serverAddress, applicationName);
			if (IsConnected)
			{
				Receive(() =>
				{
					IsEncryptionAvailable = IsConnected;
					listener.OnStatusChanged(IsEncryptionAvailable ? StatusCode.EncryptionEstablished : StatusCode.EncryptionFailedToEstablish);
				});
			}
			return sent;
		}

		public override void Disconnect()
		{
			IsEncryptionAvailable = false;
			base.Disconnect();
		}
	}

	public class AuthenticationValues
	{
		public AuthenticationValues(string userId)
		{
			UserId = userId;
		}

		public CustomAuthenticationType AuthType { get; set; } = CustomAuthenticationType.None;
		public string Token { get; set; }
		public string UserId { get; set; }
	}

	public class TypedLobby
	{
		public string Name;
		public LobbyType Type;

		public TypedLobby()
		{
			Name = string.Empty;
			Type = LobbyType.Default;
		}

		public TypedLobby(string name, LobbyType type)
		{
			Name = name ?? string.Empty;
			Type = type;
		}

		/// <summary>
		/// Each read gives a new lobby here, whereas the library's Default is one shared static
		/// instance.
		/// </summary>
		public static TypedLobby Default { get { return new TypedLobby(); } }
	}

	public class RoomOptions
	{
		public bool IsVisible = true;
		public bool IsOpen = true;
		public byte MaxPlayers;
		public int PlayerTtl;
		public int EmptyRoomTtl;
		public bool CheckUserOnJoin;
		public bool CleanupCacheOnLeave = true;
		public Hashtable CustomRoomProperties;
		public string[] CustomRoomPropertiesForLobby = new string[0];
	}

	public class RaiseEventOptions
	{
		/// <summary>A fresh set each time: callers change the one they get.</summary>
		public static RaiseEventOptions Default { get { return new RaiseEventOptions(); } }

		public EventCaching CachingOption;
		public byte InterestGroup;
		public ReceiverGroup Receivers;
		public int[] TargetActors;
		public byte SequenceChannel;
		public bool ForwardToWebhook;
	}

	public class LoadBalancingClient : IPhotonPeerListener
	{
		public enum ServerConnection
		{
			MasterServer,
			GameServer,
		}

		/// <summary>Where the room server is: the setting PHOTON_SERVER (host[:port]), this machine by default.</summary>
		public static string DefaultServerHost
		{
			get
			{
				string setting = Environment.GetEnvironmentVariable("PHOTON_SERVER");
				return string.IsNullOrEmpty(setting) ? "localhost" : setting;
			}
		}

		public LoadBalancingPeer loadBalancingPeer;
		ClientState state = ClientState.Uninitialized;
		TypedLobby lobby = TypedLobby.Default;

		public LoadBalancingClient(ConnectionProtocol protocol)
		{
			loadBalancingPeer = new LoadBalancingPeer(this, protocol);
			NameServerHost = DefaultServerHost;
			LocalPlayer = new Player(this, -1, true);
			RoomInfoList = new Dictionary<string, RoomInfo>();
		}

		public string AppId { get; set; }
		public string AppVersion { get; set; }
		public string UserId { get; set; }
		public AuthenticationValues AuthValues { get; set; }
		public string NameServerHost { get; set; }
		public string MasterServerAddress { get; set; }
		public string CloudRegion { get; private set; }
		public ServerConnection Server { get; private set; }
		public Action<ClientState> OnStateChangeAction { get; set; }
		public Room CurrentRoom { get; private set; }
		public Player LocalPlayer { get; private set; }
		public Dictionary<string, RoomInfo> RoomInfoList { get; private set; }

		public int RoomsCount { get { return RoomInfoList.Count; } }

		public bool IsConnected { get { return loadBalancingPeer.IsConnected; } }

		public bool IsConnectedAndReady
		{
			get { return IsConnected && (state == ClientState.ConnectedToMaster || state == ClientState.JoinedLobby || state == ClientState.Joined); }
		}

		public ClientState State
		{
			get { return state; }
			protected set
			{
				if (state != value)
				{
					state = value;
					if (OnStateChangeAction != null)
					{
						OnStateChangeAction(value);
					}
				}
			}
		}

		/// <summary>
		/// The library connects to the name server first and is given the region's master address;
		/// this stub instead builds NameServerHost plus "/" plus the region and connects straight
		/// to it, and the peer then drops the "/region" part.
		/// </summary>
		public bool ConnectToRegionMaster(string region)
		{
			CloudRegion = region.ToLowerInvariant();
			MasterServerAddress = NameServerHost + "/" + CloudRegion;
			return Connect();
		}

		public bool Connect()
		{
			if (string.IsNullOrEmpty(MasterServerAddress))
			{
				MasterServerAddress = NameServerHost;
			}
			if (!loadBalancingPeer.Connect(MasterServerAddress, AppId))
			{
				return false;
			}
			State = ClientState.ConnectingToMasterserver;
			return true;
		}

		public void Disconnect()
		{
			if (State != ClientState.Disconnected && IsConnected)
			{
				State = ClientState.Disconnecting;
				loadBalancingPeer.Disconnect();
			}
		}

		public void Service()
		{
			if (state == ClientState.Joined) UnityEngine.EngineLoop.KeepRealTime();
			loadBalancingPeer.Service();
		}

		#region Operations

		public bool OpCreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby, string[] expectedUsers)
		{
			var parameters = RoomParameters(roomName, roomOptions ?? new RoomOptions(), typedLobby, expectedUsers);
			return SendJoinOperation(OperationCode.CreateGame, parameters);
		}

		public bool OpJoinOrCreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby, string[] expectedUsers)
		{
			var parameters = RoomParameters(roomName, roomOptions ?? new RoomOptions(), typedLobby, expectedUsers);
			parameters[ParameterCode.JoinMode] = (byte)JoinMode.CreateIfNotExists;
			return SendJoinOperation(OperationCode.JoinGame, parameters);
		}

		public bool OpJoinRoom(string roomName, int actorNumber = 0, string[] expectedUsers = null)
		{
			var parameters = new Dictionary<byte, object>();
			parameters[ParameterCode.RoomName] = roomName;
			parameters[ParameterCode.ActorNr] = actorNumber;
			parameters[ParameterCode.ExpectedUsers] = expectedUsers;
			parameters[ParameterCode.PlayerProperties] = LocalPlayer.CustomProperties;
			return SendJoinOperation(OperationCode.JoinGame, parameters);
		}

		public bool OpJoinRandomRoom(Hashtable expectedCustomRoomProperties, byte expectedMaxPlayers, MatchmakingMode matchmakingMode, TypedLobby typedLobby, string sqlLobbyFilter, string[] expectedUsers)
		{
			typedLobby = typedLobby ?? lobby;
			var parameters = new Dictionary<byte, object>();
			parameters[ParameterCode.GameProperties] = expectedCustomRoomProperties;
			parameters[ParameterCode.ExpectedMaxPlayers] = expectedMaxPlayers;
			parameters[ParameterCode.MatchMakingType] = (byte)matchmakingMode;
			parameters[ParameterCode.LobbyName] = typedLobby.Name;
			parameters[ParameterCode.LobbyType] = (byte)typedLobby.Type;
			parameters[ParameterCode.SqlLobbyFilter] = sqlLobbyFilter;
			parameters[ParameterCode.ExpectedUsers] = expectedUsers;
			parameters[ParameterCode.PlayerProperties] = LocalPlayer.CustomProperties;
			return SendJoinOperation(OperationCode.JoinRandomGame, parameters);
		}

		public bool OpLeaveRoom(bool becomeInactive = false)
		{
			var parameters = new Dictionary<byte, object>();
			parameters[ParameterCode.IsInactive] = becomeInactive;
			if (CurrentRoom == null || !loadBalancingPeer.SendOperation(OperationCode.Leave, parameters))
			{
				return false;
			}
			State = ClientState.Leaving;
			return true;
		}

		/// <summary>
		/// This stub ignores sendReliable, InterestGroup, SequenceChannel and ForwardToWebhook; the
		/// library sends unreliably when asked and passes the group, channel and webhook flag to
		/// the server.
		/// </summary>
		public virtual bool OpRaiseEvent(byte eventCode, object customEventContent, bool sendReliable, RaiseEventOptions raiseEventOptions)
		{
			if (CurrentRoom == null)
			{
				return false;
			}
			raiseEventOptions = raiseEventOptions ?? RaiseEventOptions.Default;
			var parameters = new Dictionary<byte, object>();
			parameters[ParameterCode.Code] = eventCode;
			parameters[ParameterCode.Data] = customEventContent;
			parameters[ParameterCode.Cache] = (byte)raiseEventOptions.CachingOption;
			parameters[ParameterCode.ReceiverGroup] = (byte)raiseEventOptions.Receivers;
			parameters[ParameterCode.ActorList] = raiseEventOptions.TargetActors;
			return loadBalancingPeer.SendOperation(OperationCode.RaiseEvent, parameters);
		}

		public bool OpSetCustomPropertiesOfRoom(Hashtable propertiesToSet)
		{
			if (CurrentRoom == null)
			{
				return false;
			}
			CurrentRoom.SetCustomProperties(propertiesToSet);
			return true;
		}

		internal bool SendProperties(int actorNr, Hashtable properties, Hashtable expectedValues)
		{
			var parameters = new Dictionary<byte, object>();
			parameters[ParameterCode.ActorNr] = actorNr;
			parameters[ParameterCode.Properties] = properties;
			parameters[ParameterCode.ExpectedValues] = expectedValues;
			return CurrentRoom != null && loadBalancingPeer.SendOperation(OperationCode.SetProperties, parameters);
		}

		Dictionary<byte, object> RoomParameters(string roomName, RoomOptions options, TypedLobby typedLobby, string[] expectedUsers)
		{
			typedLobby = typedLobby ?? lobby;
			var gameProperties = new Hashtable();
			if (options.CustomRoomProperties != null)
			{
				foreach (var pair in options.CustomRoomProperties)
				{
					gameProperties[pair.Key] = pair.Value;
				}
			}
			gameProperties[GamePropertyKey.MaxPlayers] = options.MaxPlayers;
			gameProperties[GamePropertyKey.IsOpen] = options.IsOpen;
			gameProperties[GamePropertyKey.IsVisible] = options.IsVisible;
			var parameters = new Dictionary<byte, object>();
			parameters[ParameterCode.RoomName] = roomName;
			parameters[ParameterCode.GameProperties] = gameProperties;
			parameters[ParameterCode.PropsListedInLobby] = options.CustomRoomPropertiesForLobby;
			parameters[ParameterCode.PlayerTtl] = options.PlayerTtl;
			parameters[ParameterCode.EmptyRoomTtl] = options.EmptyRoomTtl;
			parameters[ParameterCode.CheckUserOnJoin] = options.CheckUserOnJoin;
			parameters[ParameterCode.CleanupCacheOnLeave] = options.CleanupCacheOnLeave;
			parameters[ParameterCode.ExpectedUsers] = expectedUsers;
			parameters[ParameterCode.LobbyName] = typedLobby.Name;
			parameters[ParameterCode.LobbyType] = (byte)typedLobby.Type;
			parameters[ParameterCode.PlayerProperties] = LocalPlayer.CustomProperties;
			return parameters;
		}

		bool SendJoinOperation(byte operationCode, Dictionary<byte, object> parameters)
		{
			if (CurrentRoom != null || !IsConnectedAndReady || !loadBalancingPeer.SendOperation(operationCode, parameters))
			{
				return false;
			}
			State = ClientState.Joining;
			return true;
		}

		#endregion

		#region IPhotonPeerListener

		public virtual void OnStatusChanged(StatusCode statusCode)
		{
			switch (statusCode)
			{
				case StatusCode.Connect:
					var parameters = new Dictionary<byte, object>();
					parameters[ParameterCode.AppId] = AppId;
					parameters[ParameterCode.AppVersion] = AppVersion;
					parameters[ParameterCode.UserId] = AuthValues != null && AuthValues.UserId != null ? AuthValues.UserId : UserId;
					parameters[ParameterCode.ClientAuthenticationType] = (byte)(AuthValues != null ? AuthValues.AuthType : CustomAuthenticationType.None);
					parameters[ParameterCode.Token] = AuthValues != null ? AuthValues.Token : null;
					loadBalancingPeer.SendOperation(OperationCode.Authenticate, parameters);
					break;
				case StatusCode.Disconnect:
					LeftRoom();
					RoomInfoList.Clear();
					State = ClientState.Disconnected;
					break;
			}
		}

		public virtual void OnOperationResponse(OperationResponse operationResponse)
		{
			bool ok = operationResponse.ReturnCode == ErrorCode.Ok;
			switch (operationResponse.OperationCode)
			{
				case OperationCode.Authenticate:
					if (!ok)
					{
						loadBalancingPeer.Disconnect();
						break;
					}
					State = ClientState.ConnectedToMaster;
					// This stub joins the lobby as soon as authentication succeeds; the library's
					// LoadBalancingClient stays at ConnectedToMaster until the caller joins a
					// lobby.
					JoinLobby();
					break;
				case OperationCode.JoinLobby:
					if (ok)
					{
						State = ClientState.JoinedLobby;
					}
					break;
				case OperationCode.CreateGame:
				case OperationCode.JoinGame:
				case OperationCode.JoinRandomGame:
					if (ok)
					{
						EnterRoom(operationResponse);
					}
					else if (IsConnected)
					{
						State = ClientState.JoinedLobby;
					}
					break;
				case OperationCode.Leave:
					if (ok)
					{
						// The library leaves the game server and connects to the master again;
						// here the same connection stays open and the lobby is joined on it.
						LeftRoom();
						State = ClientState.ConnectedToMaster;
						JoinLobby();
					}
					break;
			}
		}

		public virtual void OnEvent(EventData photonEvent)
		{
			if (photonEvent.Code == EventCode.GameList)
			{
				UpdateRoomInfoList(photonEvent[ParameterCode.GameList] as Hashtable);
				return;
			}
			Room room = CurrentRoom;
			if (room == null)
			{
				return;
			}
			object masterClientId = photonEvent[ParameterCode.MasterClientId];
			if (masterClientId is int)
			{
				room.MasterClientId = (int)masterClientId;
			}
			switch (photonEvent.Code)
			{
				case EventCode.Join:
				{
					int actorNr = (int)photonEvent[ParameterCode.ActorNr];
					Player player = room.GetPlayer(actorNr) ?? room.AddPlayer(new Player(this, actorNr, false));
					player.IsInactive = false;
					player.Merge(photonEvent[ParameterCode.PlayerProperties] as Hashtable);
					break;
				}
				case EventCode.Leave:
				{
					int actorNr = (int)photonEvent[ParameterCode.ActorNr];
					Player player = room.GetPlayer(actorNr);
					if (player != null && photonEvent[ParameterCode.IsInactive] is bool && (bool)photonEvent[ParameterCode.IsInactive])
					{
						player.IsInactive = true;
					}
					else
					{
						room.Players.Remove(actorNr);
					}
					break;
				}
				case EventCode.PropertiesChanged:
				{
					int target = (int)photonEvent[ParameterCode.TargetActorNr];
					var properties = photonEvent[ParameterCode.Properties] as Hashtable;
					if (target == 0)
					{
						room.Apply(properties);
					}
					else if (room.GetPlayer(target) != null)
					{
						room.GetPlayer(target).Merge(properties);
					}
					break;
				}
			}
		}

		#endregion

		void JoinLobby()
		{
			var parameters = new Dictionary<byte, object>();
			parameters[ParameterCode.LobbyName] = lobby.Name;
			parameters[ParameterCode.LobbyType] = (byte)lobby.Type;
			loadBalancingPeer.SendOperation(OperationCode.JoinLobby, parameters);
		}

		void EnterRoom(OperationResponse response)
		{
			var room = new Room(this, (string)response[ParameterCode.RoomName]);
			room.Apply(response[ParameterCode.GameProperties] as Hashtable);
			int localNr = (int)response[ParameterCode.ActorNr];
			var inactive = response[ParameterCode.InactiveActors] as int[];
			var players = response[ParameterCode.PlayerProperties] as Hashtable;
			foreach (var pair in players)
			{
				int actorNr = (int)pair.Key;
				Player player = actorNr == localNr ? LocalPlayer : new Player(this, actorNr, false);
				player.ID = actorNr;
				player.IsInactive = inactive.Contains(actorNr);
				player.Merge(pair.Value as Hashtable);
				room.AddPlayer(player);
			}
			room.MasterClientId = (int)response[ParameterCode.MasterClientId];
			CurrentRoom = room;
			// A join in the library moves to a separate game-server connection; here only Server
			// changes and the one connection stays.
			Server = ServerConnection.GameServer;
			State = ClientState.Joined;
		}

		void LeftRoom()
		{
			if (CurrentRoom != null && LocalPlayer.RoomReference == CurrentRoom)
			{
				LocalPlayer.RoomReference = null;
			}
			CurrentRoom = null;
			Server = ServerConnection.MasterServer;
		}

		void UpdateRoomInfoList(Hashtable gameList)
		{
			RoomInfoList.Clear();
			foreach (var pair in gameList)
			{
				var info = new RoomInfo((string)pair.Key);
				info.Apply(pair.Value as Hashtable);
				RoomInfoList[info.Name] = info;
			}
		}
	}

	public class RoomInfo
	{
		protected bool isOpen = true;
		protected bool isVisible = true;
		int playerCount;

		internal RoomInfo(string roomName)
		{
			Name = roomName;
			CustomProperties = new Hashtable();
		}

		public string Name { get; private set; }
		public byte MaxPlayers { get; protected set; }
		public Hashtable CustomProperties { get; private set; }
		public bool IsOpen { get { return isOpen; } }
		public bool IsVisible { get { return isVisible; } }
		public virtual int PlayerCount { get { return playerCount; } }

		/// <summary>Takes the properties the server sent: the room's own under byte keys, the game's under strings.</summary>
		internal void Apply(Hashtable properties)
		{
			if (properties == null)
			{
				return;
			}
			foreach (var pair in properties)
			{
				if (pair.Key is byte)
				{
					switch ((byte)pair.Key)
					{
						case GamePropertyKey.MaxPlayers: MaxPlayers = (byte)pair.Value; break;
						case GamePropertyKey.IsOpen: isOpen = (bool)pair.Value; break;
						case GamePropertyKey.IsVisible: isVisible = (bool)pair.Value; break;
						case GamePropertyKey.PlayerCount: playerCount = (int)pair.Value; break;
					}
				}
				else if (pair.Value == null)
				{
					CustomProperties.Remove(pair.Key);
				}
				else
				{
					CustomProperties[pair.Key] = pair.Value;
				}
			}
		}
	}

	public class Room : RoomInfo
	{
		readonly LoadBalancingClient client;

		internal Room(LoadBalancingClient client, string roomName) : base(roomName)
		{
			this.client = client;
			Players = new Dictionary<int, Player>();
		}

		public Dictionary<int, Player> Players { get; private set; }
		public int MasterClientId { get; internal set; }
		public override int PlayerCount { get { return Players.Count; } }

		public new bool IsOpen
		{
			get { return isOpen; }
			set { SetRoomFlag(GamePropertyKey.IsOpen, ref isOpen, value); }
		}

		public new bool IsVisible
		{
			get { return isVisible; }
			set { SetRoomFlag(GamePropertyKey.IsVisible, ref isVisible, value); }
		}

		public Player GetPlayer(int id)
		{
			Player player;
			return Players.TryGetValue(id, out player) ? player : null;
		}

		public void SetCustomProperties(Hashtable propertiesToSet, Hashtable expectedValues = null, bool webForward = false)
		{
			var sent = CustomPropertiesOf(propertiesToSet);
			if (expectedValues == null)
			{
				Apply(sent);
			}
			// This stub ignores webForward, which the library uses to forward the change to
			// webhooks; the same holds for Player.SetCustomProperties.
			client.SendProperties(0, sent, expectedValues);
		}

		public void SetPropertiesListedInLobby(string[] propsListedInLobby)
		{
			var properties = new Hashtable();
			properties[GamePropertyKey.PropsListedInLobby] = propsListedInLobby;
			client.SendProperties(0, properties, null);
		}

		/// <summary>The custom properties of a set: those with string keys.</summary>
		internal static Hashtable CustomPropertiesOf(Hashtable properties)
		{
			var custom = new Hashtable();
			foreach (var pair in new List<KeyValuePair<object, object>>(properties))
			{
				if (pair.Key is string)
				{
					custom[pair.Key] = pair.Value;
				}
			}
			return custom;
		}

		internal Player AddPlayer(Player player)
		{
			player.RoomReference = this;
			Players[player.ID] = player;
			return player;
		}

		void SetRoomFlag(byte key, ref bool flag, bool value)
		{
			flag = value;
			var properties = new Hashtable();
			properties[key] = value;
			client.SendProperties(0, properties, null);
		}
	}

	public class Player
	{
		readonly LoadBalancingClient client;

		internal Player(LoadBalancingClient client, int actorNr, bool isLocal)
		{
			this.client = client;
			ID = actorNr;
			IsLocal = isLocal;
			CustomProperties = new Hashtable();
		}

		public int ID { get; internal set; }
		public bool IsLocal { get; private set; }
		public bool IsInactive { get; internal set; }
		public Hashtable CustomProperties { get; private set; }
		public Room RoomReference { get; set; }

		public bool IsMasterClient
		{
			get { return RoomReference != null && RoomReference.MasterClientId == ID; }
		}

		/// <summary>Sets the properties here at once and, in a room, on the server, which tells the others.</summary>
		public void SetCustomProperties(Hashtable propertiesToSet, Hashtable expectedValues = null, bool webForward = false)
		{
			var sent = Room.CustomPropertiesOf(propertiesToSet);
			if (expectedValues == null)
			{
				Merge(sent);
			}
			if (RoomReference != null && client.CurrentRoom == RoomReference)
			{
				client.SendProperties(ID, sent, expectedValues);
			}
		}

		internal void Merge(Hashtable properties)
		{
			if (properties == null)
			{
				return;
			}
			foreach (var pair in new List<KeyValuePair<object, object>>(properties))
			{
				if (pair.Value == null)
				{
					CustomProperties.Remove(pair.Key);
				}
				else
				{
					CustomProperties[pair.Key] = pair.Value;
				}
			}
		}
	}
}
