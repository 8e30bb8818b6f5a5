// Stand-in for the Photon client library's base layer (ExitGames.Client.Photon): the peer that carries
// operations to the room server and hands its answers, events and status changes to the listener from
// Service(), the Hashtable, EventData and OperationResponse. The "server" is the in-process relay in
// RoomServer.cs; every value that crosses it is copied, as the wire would.
using System;
using System.Collections.Generic;
using System.Text;
using ExitGames.Client.Photon.LoadBalancing;

namespace ExitGames.Client.Photon
{
	public enum ConnectionProtocol : byte
	{
		Udp = 0,
		Tcp = 1,
	}

	public enum StatusCode
	{
		Connect = 1024,
		Disconnect = 1025,
		Exception = 1026,
		ExceptionOnConnect = 1023,
		SecurityExceptionOnConnect = 1022,
		ExceptionOnReceive = 1039,
		TimeoutDisconnect = 1040,
		DisconnectByServer = 1041,
		DisconnectByServerUserLimit = 1042,
		SendError = 1030,
		EncryptionEstablished = 1048,
		EncryptionFailedToEstablish = 1049,
	}

	/// <summary>A table of keys and values as Photon sends it; reading a missing key gives null.</summary>
	public class Hashtable : Dictionary<object, object>
	{
		public new object this[object key]
		{
			get { object value; return TryGetValue(key, out value) ? value : null; }
			set { base[key] = value; }
		}

		public override string ToString()
		{
			var sb = new StringBuilder("{");
			foreach (var pair in this)
			{
				sb.Append(sb.Length > 1 ? ", " : "").Append(pair.Key).Append('=').Append(pair.Value);
			}
			return sb.Append('}').ToString();
		}
	}

	public class EventData
	{
		public byte Code;
		public Dictionary<byte, object> Parameters = new Dictionary<byte, object>();

		public object this[byte parameterCode]
		{
			get { object value; return Parameters.TryGetValue(parameterCode, out value) ? value : null; }
		}
	}

	public class OperationResponse
	{
		public byte OperationCode;
		public short ReturnCode;
		public string DebugMessage;
		public Dictionary<byte, object> Parameters = new Dictionary<byte, object>();

		public object this[byte parameterCode]
		{
			get { object value; return Parameters.TryGetValue(parameterCode, out value) ? value : null; }
		}

		public string ToStringFull()
		{
			var sb = new StringBuilder();
			foreach (var pair in Parameters)
			{
				sb.Append(sb.Length > 0 ? ", " : "").Append(pair.Key).Append('=').Append(pair.Value);
			}
			return string.Format("OperationResponse {0}: ReturnCode: {1} ({2}). Parameters: {{{3}}}", OperationCode, ReturnCode, DebugMessage, sb);
		}
	}

	public interface IPhotonPeerListener
	{
		void OnOperationResponse(OperationResponse operationResponse);
		void OnStatusChanged(StatusCode statusCode);
		void OnEvent(EventData eventData);
	}

	/// <summary>
	/// One connection to the room server. Operations wait in a queue until Service() sends them; what the
	/// server answers waits until a later Service() dispatches it, in the order it came.
	/// </summary>
	public class PhotonPeer
	{
		static readonly HashSet<Type> registeredTypes = new HashSet<Type>();

		readonly IPhotonPeerListener listener;
		readonly Queue<Action> outgoing = new Queue<Action>();
		readonly Queue<Action> incoming = new Queue<Action>();
		internal RoomServer server;
		int serverTimeOffset;
		bool hasServerTime;

		public PhotonPeer(IPhotonPeerListener listener, ConnectionProtocol protocolType)
		{
			this.listener = listener;
			UsedProtocol = protocolType;
		}

		public ConnectionProtocol UsedProtocol { get; private set; }

		public bool IsConnected { get { return server != null; } }

		/// <summary>The server's clock, once the peer has fetched it; 0 before.</summary>
		public int ServerTimeInMilliSeconds
		{
			get { return hasServerTime ? RoomServer.LocalMilliseconds + serverTimeOffset : 0; }
		}

		/// <summary>Lets a value type travel in events and properties (the SDK's custom type registry).</summary>
		public static bool RegisterType(Type customType)
		{
			return registeredTypes.Add(customType);
		}

		public virtual bool Connect(string serverAddress, string applicationName)
		{
			if (server != null)
			{
				return false;
			}
			server = RoomServer.At(serverAddress);
			if (server == null)
			{
				Receive(() => listener.OnStatusChanged(StatusCode.ExceptionOnConnect));
				Receive(() => listener.OnStatusChanged(StatusCode.Disconnect));
				return true;
			}
			server.Attach(this);
			Receive(() => listener.OnStatusChanged(StatusCode.Connect));
			FetchServerTimestamp();
			return true;
		}

		public virtual void Disconnect()
		{
			if (server == null)
			{
				return;
			}
			outgoing.Clear();
			server.Detach(this);
			server = null;
			hasServerTime = false;
			Receive(() => listener.OnStatusChanged(StatusCode.Disconnect));
		}

		public void FetchServerTimestamp()
		{
			RoomServer target = server;
			if (target == null)
			{
				return;
			}
			outgoing.Enqueue(() =>
			{
				int serverTime = target.Milliseconds;
				Receive(() =>
				{
					serverTimeOffset = serverTime - RoomServer.LocalMilliseconds;
					hasServerTime = true;
				});
			});
		}

		/// <summary>Dispatches what has arrived, then sends what is queued.</summary>
		public void Service()
		{
			if (server != null)
			{
				server.Expire();
			}
			for (int count = incoming.Count; count > 0 && incoming.Count > 0; count--)
			{
				incoming.Dequeue()();
			}
			while (outgoing.Count > 0)
			{
				outgoing.Dequeue()();
			}
		}

		internal bool SendOperation(byte operationCode, Dictionary<byte, object> parameters)
		{
			RoomServer target = server;
			if (target == null)
			{
				return false;
			}
			var sent = (Dictionary<byte, object>)Copy(parameters);
			outgoing.Enqueue(() => target.Handle(this, operationCode, sent));
			return true;
		}

		internal void Receive(Action dispatch)
		{
			incoming.Enqueue(dispatch);
		}

		internal void ReceiveResponse(OperationResponse response)
		{
			Receive(() => listener.OnOperationResponse(response));
		}

		internal void ReceiveEvent(EventData eventData)
		{
			var copy = new EventData { Code = eventData.Code, Parameters = (Dictionary<byte, object>)Copy(eventData.Parameters) };
			Receive(() => listener.OnEvent(copy));
		}

		/// <summary>Copies a value the way serializing and reading it back would; refuses what can't travel.</summary>
		internal static object Copy(object value)
		{
			if (value == null || value is string || value.GetType().IsPrimitive || registeredTypes.Contains(value.GetType()))
			{
				return value;
			}
			var table = value as Hashtable;
			if (table != null)
			{
				var copy = new Hashtable();
				foreach (var pair in table)
				{
					copy[Copy(pair.Key)] = Copy(pair.Value);
				}
				return copy;
			}
			var parameters = value as Dictionary<byte, object>;
			if (parameters != null)
			{
				var copy = new Dictionary<byte, object>();
				foreach (var pair in parameters)
				{
					copy[pair.Key] = Copy(pair.Value);
				}
				return copy;
			}
			var array = value as Array;
			if (array != null && array.Rank == 1)
			{
				Type elementType = array.GetType().GetElementType();
				var copy = (Array)array.Clone();
				if (elementType.IsValueType)
				{
					if (!elementType.IsPrimitive && !registeredTypes.Contains(elementType))
					{
						throw new ArgumentException("Photon can't serialize " + elementType);
					}
				}
				else
				{
					for (int i = 0; i < copy.Length; i++)
					{
						copy.SetValue(Copy(array.GetValue(i)), i);
					}
				}
				return copy;
			}
			throw new ArgumentException("Photon can't serialize " + value.GetType());
		}
	}

	/// <summary>The engine's value types that the game sends in room properties.</summary>
	public static class CustomTypes
	{
		public static void Register()
		{
			PhotonPeer.RegisterType(typeof(UnityEngine.Vector2));
			PhotonPeer.RegisterType(typeof(UnityEngine.Vector3));
			PhotonPeer.RegisterType(typeof(UnityEngine.Quaternion));
		}
	}
}
