// Stand-in for the Photon room server (the realtime cloud's master and game servers in one), hosted by the
// game's server stand-in's process and reached by the clients over a local socket (stubs/Photon/Wire.cs gives
// the frames and the values' wire form). It authenticates a connection by app id, version and custom auth token, keeps lobbies and rooms
// with their properties, matches random joins (SQL lobby filters included), relays raised events to the
// room's players in the order they came, keeps the room's event cache for those who join later, and keeps
// players inactive for the room's PlayerTtl.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Text.RegularExpressions;

namespace ExitGames.Client.Photon.LoadBalancing
{
	internal class RoomServer
	{
		class Session
		{
			public Peer Peer;
			public bool Authenticated;
			public string App;
			public string UserId;
			public string Lobby;
			public GameRoom Room;
			public Actor Actor;
		}

		class Actor
		{
			public int Nr;
			public string UserId;
			public Peer Peer;
			public int InactiveSince;
			public Hashtable Properties = new Hashtable();
		}

		class CachedEvent
		{
			public int ActorNr;
			public EventData Event;
		}

		class GameRoom
		{
			public string App;
			public string Name;
			public string Lobby;
			public bool IsOpen;
			public bool IsVisible;
			public byte MaxPlayers;
			public int PlayerTtl;
			public int EmptyRoomTtl;
			public int EmptySince;
			public bool CheckUserOnJoin;
			public bool CleanupCacheOnLeave;
			public string[] ExpectedUsers;
			public string[] ListedInLobby;
			public int NextActorNr = 1;
			public int MasterClientId;
			public Hashtable Properties = new Hashtable();
			public SortedDictionary<int, Actor> Actors = new SortedDictionary<int, Actor>();
			public List<CachedEvent> Cache = new List<CachedEvent>();

			public List<Actor> Active { get { return Actors.Values.Where(a => a.Peer != null).ToList(); } }
		}

		readonly Dictionary<Peer, Session> sessions = new Dictionary<Peer, Session>();
		readonly List<GameRoom> rooms = new List<GameRoom>();
		readonly Random random = new Random();
		readonly System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();

		/// <summary>Told of each player who leaves a room, by leaving or by its connection's end: the room's name and the player's user id.</summary>
		internal static Action<string, string> PlayerLeft;

		/// <summary>The relay's clock, which every client's server time follows.</summary>
		internal int Milliseconds { get { return (int)clock.ElapsedMilliseconds; } }

		/// <summary>One client's socket: what the relay answers and raises goes out on it as a frame.</summary>
		internal class Peer
		{
			public TcpClient Socket;

			public void ReceiveResponse(OperationResponse response)
			{
				Send(Wire.Frame(Wire.Response, writer =>
				{
					writer.Write(response.OperationCode);
					writer.Write(response.ReturnCode);
					Wire.Write(writer, response.DebugMessage);
					Wire.Write(writer, response.Parameters);
				}));
			}

			public void ReceiveEvent(EventData eventData)
			{
				Send(Wire.Frame(Wire.Event, writer =>
				{
					writer.Write(eventData.Code);
					Wire.Write(writer, eventData.Parameters);
				}));
			}

			public void Send(byte[] frame)
			{
				try
				{
					Socket.GetStream().Write(frame, 0, frame.Length);
				}
				catch (Exception e) when (e is IOException || e is ObjectDisposedException || e is InvalidOperationException)
				{
					Socket.Dispose();
				}
			}
		}

		/// <summary>
		/// Serves the relay on 127.0.0.1 at the port of the setting PHOTON_SERVER (host:port), else the one above
		/// the game's server; each client's frames are handled in turn under the relay's lock.
		/// </summary>
		static Timer expiry;

		internal static void Listen(int gameServerPort)
		{
			string setting = Environment.GetEnvironmentVariable("PHOTON_SERVER") ?? "";
			int port;
			if (!int.TryParse(setting.Split('/')[0].Split(':').Last(), out port))
			{
				port = gameServerPort + 1;
			}
			var server = new RoomServer();
			var listener = new TcpListener(IPAddress.Loopback, port);
			listener.Start();
			new Thread(() =>
			{
				while (true)
				{
					var peer = new Peer { Socket = listener.AcceptTcpClient() };
					peer.Socket.NoDelay = true;
					new Thread(() => server.Serve(peer)) { IsBackground = true }.Start();
				}
			}) { IsBackground = true }.Start();
			expiry = new Timer(state => { lock (server) server.Expire(); }, null, 100, 100);
			Console.WriteLine("room relay listening on 127.0.0.1:" + port);
		}

		void Serve(Peer peer)
		{
			lock (this)
			{
				sessions[peer] = new Session { Peer = peer };
			}
			try
			{
				BinaryReader frame;
				while ((frame = Wire.ReadFrame(peer.Socket.GetStream())) != null)
				{
					byte kind = frame.ReadByte();
					lock (this)
					{
						if (kind == Wire.TimeRequest)
						{
							int sent = frame.ReadInt32();
							peer.Send(Wire.Frame(Wire.Time, writer => { writer.Write(sent); writer.Write(Milliseconds); }));
						}
						else if (kind == Wire.Operation)
						{
							byte operationCode = frame.ReadByte();
							try
							{
								Handle(peer, operationCode, (Dictionary<byte, object>)Wire.Read(frame));
							}
							catch (Exception e) when (!(e is IOException))
							{
								Console.Error.WriteLine("room relay: operation " + operationCode + ": " + e);
								Reply(sessions[peer], operationCode, ErrorCode.InternalServerError, e.Message);
							}
						}
					}
				}
			}
			catch (Exception e) when (e is IOException || e is ObjectDisposedException || e is InvalidOperationException)
			{
			}
			lock (this)
			{
				Detach(peer);
			}
			peer.Socket.Dispose();
		}

		internal void Detach(Peer peer)
		{
			Session session;
			if (sessions.TryGetValue(peer, out session))
			{
				sessions.Remove(peer);
				if (session.Room != null)
				{
					Leave(session, true);
				}
			}
		}

		internal void Handle(Peer peer, byte operationCode, Dictionary<byte, object> parameters)
		{
			Session session;
			if (!sessions.TryGetValue(peer, out session))
			{
				return;
			}
			if (operationCode != OperationCode.Authenticate && !session.Authenticated)
			{
				Reply(session, operationCode, ErrorCode.OperationNotAllowedInCurrentState, "Not authenticated");
				return;
			}
			switch (operationCode)
			{
				case OperationCode.Authenticate:
					Authenticate(session, parameters);
					break;
				case OperationCode.JoinLobby:
					session.Lobby = LobbyKey(parameters);
					Reply(session, operationCode, ErrorCode.Ok, null);
					SendGameList(session);
					break;
				case OperationCode.CreateGame:
				case OperationCode.JoinGame:
				case OperationCode.JoinRandomGame:
					if (session.Room != null)
					{
						Reply(session, operationCode, ErrorCode.OperationNotAllowedInCurrentState, "Already in a room");
					}
					else if (operationCode == OperationCode.JoinRandomGame)
					{
						JoinRandom(session, parameters);
					}
					else
					{
						CreateOrJoin(session, operationCode, parameters);
					}
					break;
				case OperationCode.Leave:
				case OperationCode.RaiseEvent:
				case OperationCode.SetProperties:
					if (session.Room == null)
					{
						Reply(session, operationCode, ErrorCode.OperationNotAllowedInCurrentState, "Not in a room", Code(parameters));
					}
					else if (operationCode == OperationCode.Leave)
					{
						Reply(session, operationCode, ErrorCode.Ok, null);
						Leave(session, parameters[ParameterCode.IsInactive] is bool && (bool)parameters[ParameterCode.IsInactive]);
					}
					else if (operationCode == OperationCode.RaiseEvent)
					{
						RaiseEvent(session, parameters);
					}
					else
					{
						SetProperties(session, parameters);
					}
					break;
				default:
					Reply(session, operationCode, ErrorCode.InvalidOperation, "Unknown operation");
					break;
			}
		}

		/// <summary>Drops inactive players past the room's PlayerTtl and empty rooms past their EmptyRoomTtl.</summary>
		internal void Expire()
		{
			int now = Milliseconds;
			foreach (GameRoom room in rooms.ToList())
			{
				foreach (Actor actor in room.Actors.Values.Where(a => a.Peer == null && room.PlayerTtl > 0 && now - a.InactiveSince >= room.PlayerTtl).ToList())
				{
					RemoveActor(room, actor);
					AfterLeave(room, actor.Nr, false);
				}
				if (rooms.Contains(room) && room.Active.Count == 0 && now - room.EmptySince >= room.EmptyRoomTtl)
				{
					rooms.Remove(room);
					PublishGameList(room);
				}
			}
		}

		/// <summary>
		/// Any non-empty app id is accepted here, and a custom auth token only has to be non-empty.
		/// Photon Cloud, by contrast, rejects an app id it has not registered and passes a custom
		/// token to the app's authentication provider, which decides the result.
		/// </summary>
		void Authenticate(Session session, Dictionary<byte, object> parameters)
		{
			string appId = parameters[ParameterCode.AppId] as string;
			var authType = (CustomAuthenticationType)(byte)parameters[ParameterCode.ClientAuthenticationType];
			if (string.IsNullOrEmpty(appId))
			{
				Reply(session, OperationCode.Authenticate, ErrorCode.InvalidAuthentication, "No app id");
				return;
			}
			if (authType == CustomAuthenticationType.Custom && string.IsNullOrEmpty(parameters[ParameterCode.Token] as string))
			{
				Reply(session, OperationCode.Authenticate, ErrorCode.CustomAuthenticationFailed, "No token");
				return;
			}
			session.App = appId + "/" + parameters[ParameterCode.AppVersion];
			session.UserId = parameters[ParameterCode.UserId] as string ?? Guid.NewGuid().ToString();
			session.Authenticated = true;
			var answer = new Dictionary<byte, object>();
			answer[ParameterCode.UserId] = session.UserId;
			Reply(session, OperationCode.Authenticate, ErrorCode.Ok, null, answer);
		}

		void CreateOrJoin(Session session, byte operationCode, Dictionary<byte, object> parameters)
		{
			string name = parameters[ParameterCode.RoomName] as string;
			GameRoom room = rooms.Find(r => r.App == session.App && r.Name == name);
			bool create = operationCode == OperationCode.CreateGame
				|| (room == null && parameters.ContainsKey(ParameterCode.JoinMode) && (byte)parameters[ParameterCode.JoinMode] == (byte)JoinMode.CreateIfNotExists);
			if (create && room != null)
			{
				Reply(session, operationCode, ErrorCode.GameIdAlreadyExists, "A room of this name exists");
				return;
			}
			if (!create && room == null)
			{
				Reply(session, operationCode, ErrorCode.GameDoesNotExist, "No room of this name");
				return;
			}
			if (create)
			{
				var properties = (Hashtable)parameters[ParameterCode.GameProperties];
				room = new GameRoom
				{
					App = session.App,
					Name = string.IsNullOrEmpty(name) ? Guid.NewGuid().ToString() : name,
					Lobby = LobbyKey(parameters),
					MaxPlayers = (byte)properties[GamePropertyKey.MaxPlayers],
					IsOpen = (bool)properties[GamePropertyKey.IsOpen],
					IsVisible = (bool)properties[GamePropertyKey.IsVisible],
					PlayerTtl = (int)parameters[ParameterCode.PlayerTtl],
					EmptyRoomTtl = (int)parameters[ParameterCode.EmptyRoomTtl],
					CheckUserOnJoin = (bool)parameters[ParameterCode.CheckUserOnJoin],
					CleanupCacheOnLeave = (bool)parameters[ParameterCode.CleanupCacheOnLeave],
					ExpectedUsers = parameters[ParameterCode.ExpectedUsers] as string[],
					ListedInLobby = parameters[ParameterCode.PropsListedInLobby] as string[] ?? new string[0],
				};
				foreach (var pair in properties.Where(p => p.Key is string))
				{
					room.Properties[pair.Key] = pair.Value;
				}
				rooms.Add(room);
			}
			object actorNr;
			Join(session, room, operationCode, parameters.TryGetValue(ParameterCode.ActorNr, out actorNr) && actorNr is int ? (int)actorNr : 0, parameters);
		}

		void JoinRandom(Session session, Dictionary<byte, object> parameters)
		{
			var expected = parameters[ParameterCode.GameProperties] as Hashtable;
			byte expectedMaxPlayers = (byte)parameters[ParameterCode.ExpectedMaxPlayers];
			string lobby = LobbyKey(parameters);
			string filter = parameters[ParameterCode.SqlLobbyFilter] as string;
			List<GameRoom> candidates = rooms.FindAll(r => r.App == session.App && r.Lobby == lobby && r.IsOpen && r.IsVisible
				&& !IsFull(r, session.UserId) && (expectedMaxPlayers == 0 || r.MaxPlayers == expectedMaxPlayers)
				&& (expected == null || expected.All(p => Equals(r.Properties[p.Key], p.Value))) && MatchesFilter(r, filter));
			if (candidates.Count == 0)
			{
				Reply(session, OperationCode.JoinRandomGame, ErrorCode.NoRandomMatchFound, "No match found");
				return;
			}
			bool randomly = (byte)parameters[ParameterCode.MatchMakingType] == (byte)MatchmakingMode.RandomMatching;
			Join(session, randomly ? candidates[random.Next(candidates.Count)] : candidates[0], OperationCode.JoinRandomGame, 0, parameters);
		}

		void Join(Session session, GameRoom room, byte operationCode, int actorNr, Dictionary<byte, object> parameters)
		{
			Actor actor = null;
			if (actorNr != 0)
			{
				room.Actors.TryGetValue(actorNr, out actor);
				if (actor == null || actor.Peer != null || actor.UserId != session.UserId)
				{
					Reply(session, operationCode, ErrorCode.JoinFailedWithRejoinerNotFound, "No inactive player to rejoin");
					return;
				}
			}
			else if (!room.IsOpen)
			{
				Reply(session, operationCode, ErrorCode.GameClosed, "The room is closed");
				return;
			}
			else if (IsFull(room, session.UserId))
			{
				Reply(session, operationCode, ErrorCode.GameFull, "The room is full");
				return;
			}
			else if (room.CheckUserOnJoin && room.Actors.Values.Any(a => a.UserId == session.UserId))
			{
				Reply(session, operationCode, ErrorCode.JoinFailedFoundActiveJoiner, "The user is in the room");
				return;
			}
			else
			{
				actor = new Actor { Nr = room.NextActorNr++, UserId = session.UserId };
				room.Actors[actor.Nr] = actor;
			}
			actor.Peer = session.Peer;
			Merge(actor.Properties, parameters[ParameterCode.PlayerProperties] as Hashtable);
			session.Room = room;
			session.Actor = actor;
			if (room.MasterClientId == 0 || room.Actors[room.MasterClientId].Peer == null)
			{
				room.MasterClientId = actor.Nr;
			}

			var players = new Hashtable();
			foreach (Actor each in room.Actors.Values)
			{
				players[each.Nr] = each.Properties;
			}
			var answer = new Dictionary<byte, object>();
			answer[ParameterCode.RoomName] = room.Name;
			answer[ParameterCode.ActorNr] = actor.Nr;
			answer[ParameterCode.GameProperties] = RoomProperties(room);
			answer[ParameterCode.PlayerProperties] = players;
			answer[ParameterCode.InactiveActors] = room.Actors.Values.Where(a => a.Peer == null).Select(a => a.Nr).ToArray();
			answer[ParameterCode.MasterClientId] = room.MasterClientId;
			Reply(session, operationCode, ErrorCode.Ok, null, answer);

			var joined = new EventData { Code = EventCode.Join };
			joined.Parameters[ParameterCode.ActorNr] = actor.Nr;
			joined.Parameters[ParameterCode.ActorList] = room.Actors.Keys.ToArray();
			joined.Parameters[ParameterCode.PlayerProperties] = actor.Properties;
			joined.Parameters[ParameterCode.MasterClientId] = room.MasterClientId;
			foreach (Actor each in room.Active)
			{
				each.Peer.ReceiveEvent(joined);
			}
			foreach (CachedEvent cached in room.Cache)
			{
				var replay = new EventData { Code = cached.Event.Code, Parameters = new Dictionary<byte, object>(cached.Event.Parameters) };
				replay.Parameters[ParameterCode.ActorNr] = cached.ActorNr;
				session.Peer.ReceiveEvent(replay);
			}
			PublishGameList(room);
		}

		void Leave(Session session, bool becomeInactive)
		{
			GameRoom room = session.Room;
			Actor actor = session.Actor;
			session.Room = null;
			session.Actor = null;
			actor.Peer = null;
			bool inactive = becomeInactive && room.PlayerTtl != 0;
			if (inactive)
			{
				actor.InactiveSince = Milliseconds;
			}
			else
			{
				RemoveActor(room, actor);
			}
			AfterLeave(room, actor.Nr, inactive);
			PlayerLeft?.Invoke(room.Name, actor.UserId);
		}

		void RemoveActor(GameRoom room, Actor actor)
		{
			room.Actors.Remove(actor.Nr);
			if (room.CleanupCacheOnLeave)
			{
				room.Cache.RemoveAll(c => c.ActorNr == actor.Nr);
			}
		}

		void AfterLeave(GameRoom room, int actorNr, bool inactive)
		{
			List<Actor> active = room.Active;
			if (room.MasterClientId == actorNr)
			{
				room.MasterClientId = active.Count > 0 ? active[0].Nr : 0;
			}
			if (active.Count == 0)
			{
				room.EmptySince = Milliseconds;
			}
			var left = new EventData { Code = EventCode.Leave };
			left.Parameters[ParameterCode.ActorNr] = actorNr;
			left.Parameters[ParameterCode.IsInactive] = inactive;
			left.Parameters[ParameterCode.ActorList] = room.Actors.Keys.ToArray();
			left.Parameters[ParameterCode.MasterClientId] = room.MasterClientId;
			foreach (Actor each in active)
			{
				each.Peer.ReceiveEvent(left);
			}
			PublishGameList(room);
		}

		void RaiseEvent(Session session, Dictionary<byte, object> parameters)
		{
			GameRoom room = session.Room;
			byte code = (byte)parameters[ParameterCode.Code];
			var caching = (EventCaching)(byte)parameters[ParameterCode.Cache];
			if (caching == EventCaching.RemoveFromRoomCache)
			{
				room.Cache.RemoveAll(c => c.Event.Code == code && (c.ActorNr == session.Actor.Nr || c.ActorNr == 0));
				return;
			}
			var raised = new EventData { Code = code };
			raised.Parameters[ParameterCode.ActorNr] = session.Actor.Nr;
			raised.Parameters[ParameterCode.Data] = parameters[ParameterCode.Data];
			if (caching == EventCaching.AddToRoomCache || caching == EventCaching.AddToRoomCacheGlobal)
			{
				room.Cache.Add(new CachedEvent { ActorNr = caching == EventCaching.AddToRoomCache ? session.Actor.Nr : 0, Event = raised });
			}
			// Only the target list and the receiver group decide who receives the event. The
			// interest group that Photon also filters raised events by is not read in this stub.
			var targets = parameters[ParameterCode.ActorList] as int[];
			var group = (ReceiverGroup)(byte)parameters[ParameterCode.ReceiverGroup];
			foreach (Actor each in room.Active)
			{
				bool receives = targets != null ? targets.Contains(each.Nr)
					: group == ReceiverGroup.All || (group == ReceiverGroup.Others && each != session.Actor) || (group == ReceiverGroup.MasterClient && each.Nr == room.MasterClientId);
				if (receives)
				{
					each.Peer.ReceiveEvent(raised);
				}
			}
		}

		void SetProperties(Session session, Dictionary<byte, object> parameters)
		{
			GameRoom room = session.Room;
			int target = (int)parameters[ParameterCode.ActorNr];
			var properties = (Hashtable)parameters[ParameterCode.Properties];
			var expected = parameters[ParameterCode.ExpectedValues] as Hashtable;
			Actor actor = null;
			if (target != 0 && !room.Actors.TryGetValue(target, out actor))
			{
				Reply(session, OperationCode.SetProperties, ErrorCode.InvalidOperation, "No such player");
				return;
			}
			Hashtable current = actor != null ? actor.Properties : room.Properties;
			if (expected != null && expected.Any(p => !Equals(current[p.Key], p.Value)))
			{
				Reply(session, OperationCode.SetProperties, ErrorCode.InvalidOperation, "The expected values differ");
				return;
			}
			foreach (var pair in properties.Where(p => p.Key is byte))
			{
				switch ((byte)pair.Key)
				{
					case GamePropertyKey.IsOpen: room.IsOpen = (bool)pair.Value; break;
					case GamePropertyKey.IsVisible: room.IsVisible = (bool)pair.Value; break;
					case GamePropertyKey.MaxPlayers: room.MaxPlayers = (byte)pair.Value; break;
					case GamePropertyKey.PropsListedInLobby: room.ListedInLobby = pair.Value as string[] ?? new string[0]; break;
				}
			}
			Merge(current, properties.Where(p => p.Key is string));
			Reply(session, OperationCode.SetProperties, ErrorCode.Ok, null);

			var changed = new EventData { Code = EventCode.PropertiesChanged };
			changed.Parameters[ParameterCode.TargetActorNr] = target;
			changed.Parameters[ParameterCode.Properties] = properties;
			changed.Parameters[ParameterCode.ActorNr] = session.Actor.Nr;
			foreach (Actor each in room.Active)
			{
				if (each != session.Actor || expected != null)
				{
					each.Peer.ReceiveEvent(changed);
				}
			}
			if (target == 0)
			{
				PublishGameList(room);
			}
		}

		static void Merge(Hashtable into, IEnumerable<KeyValuePair<object, object>> properties)
		{
			foreach (var pair in (properties ?? new Hashtable()).ToList())
			{
				if (pair.Value == null)
				{
					into.Remove(pair.Key);
				}
				else
				{
					into[pair.Key] = pair.Value;
				}
			}
		}

		static Hashtable RoomProperties(GameRoom room)
		{
			var properties = new Hashtable();
			foreach (var pair in room.Properties)
			{
				properties[pair.Key] = pair.Value;
			}
			properties[GamePropertyKey.MaxPlayers] = room.MaxPlayers;
			properties[GamePropertyKey.IsOpen] = room.IsOpen;
			properties[GamePropertyKey.IsVisible] = room.IsVisible;
			return properties;
		}

		bool IsFull(GameRoom room, string userId)
		{
			int taken = room.Actors.Count;
			if (room.ExpectedUsers != null)
			{
				taken += room.ExpectedUsers.Count(u => u != userId && !room.Actors.Values.Any(a => a.UserId == u));
			}
			return room.MaxPlayers != 0 && taken >= room.MaxPlayers;
		}

		/// <summary>An SQL lobby filter such as "C0 = 5 OR C1 = 3 AND C2 &lt;&gt; 'x'" over the room's properties listed in the lobby.</summary>
		static bool MatchesFilter(GameRoom room, string filter)
		{
			if (string.IsNullOrEmpty(filter))
			{
				return true;
			}
			// Only a plain OR of ANDed single comparisons is read here, with no parentheses, LIKE
			// or other SQL. Photon's SQL lobby accepts a fuller WHERE clause over its lobby
			// columns.
			foreach (string alternative in Regex.Split(filter, @"\s+OR\s+", RegexOptions.IgnoreCase))
			{
				bool all = true;
				foreach (string term in Regex.Split(alternative, @"\s+AND\s+", RegexOptions.IgnoreCase))
				{
					Match match = Regex.Match(term.Trim(), @"^(\w+)\s*(<>|!=|<=|>=|=|<|>)\s*'?([^']*)'?$");
					string key = match.Groups[1].Value;
					if (!match.Success || !room.ListedInLobby.Contains(key) || !Compare(room.Properties[key], match.Groups[2].Value, match.Groups[3].Value))
					{
						all = false;
						break;
					}
				}
				if (all)
				{
					return true;
				}
			}
			return false;
		}

		static bool Compare(object value, string op, string wanted)
		{
			if (value == null)
			{
				return false;
			}
			string text = Convert.ToString(value, CultureInfo.InvariantCulture);
			double a, b;
			int order = double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out a) && double.TryParse(wanted, NumberStyles.Float, CultureInfo.InvariantCulture, out b)
				? a.CompareTo(b) : string.CompareOrdinal(text, wanted);
			switch (op)
			{
				case "=": return order == 0;
				case "<>":
				case "!=": return order != 0;
				case "<": return order < 0;
				case ">": return order > 0;
				case "<=": return order <= 0;
				default: return order >= 0;
			}
		}

		static string LobbyKey(Dictionary<byte, object> parameters)
		{
			return parameters[ParameterCode.LobbyName] + "|" + parameters[ParameterCode.LobbyType];
		}

		static Dictionary<byte, object> Code(Dictionary<byte, object> parameters)
		{
			var answer = new Dictionary<byte, object>();
			object code;
			if (parameters.TryGetValue(ParameterCode.Code, out code))
			{
				answer[ParameterCode.Code] = code;
			}
			return answer;
		}

		void PublishGameList(GameRoom room)
		{
			foreach (Session session in sessions.Values.Where(s => s.Room == null && s.App == room.App && s.Lobby == room.Lobby).ToList())
			{
				SendGameList(session);
			}
		}

		void SendGameList(Session session)
		{
			var list = new Hashtable();
			foreach (GameRoom room in rooms.Where(r => r.App == session.App && r.Lobby == session.Lobby && r.IsVisible))
			{
				var info = new Hashtable();
				foreach (string key in room.ListedInLobby.Where(k => room.Properties.ContainsKey(k)))
				{
					info[key] = room.Properties[key];
				}
				info[GamePropertyKey.MaxPlayers] = room.MaxPlayers;
				info[GamePropertyKey.IsOpen] = room.IsOpen;
				info[GamePropertyKey.IsVisible] = room.IsVisible;
				info[GamePropertyKey.PlayerCount] = room.Active.Count;
				list[room.Name] = info;
			}
			// Every lobby change sends the whole room list again as a GameList event. Photon sends
			// the full list only on joining the lobby, then sends GameListUpdate events that hold
			// just the changed or removed rooms.
			var gameList = new EventData { Code = EventCode.GameList };
			gameList.Parameters[ParameterCode.GameList] = list;
			session.Peer.ReceiveEvent(gameList);
		}

		static void Reply(Session session, byte operationCode, int returnCode, string debugMessage, Dictionary<byte, object> parameters = null)
		{
			session.Peer.ReceiveResponse(new OperationResponse
			{
				OperationCode = operationCode,
				ReturnCode = (short)returnCode,
				DebugMessage = debugMessage,
				Parameters = parameters ?? new Dictionary<byte, object>(),
			});
		}
	}
}
