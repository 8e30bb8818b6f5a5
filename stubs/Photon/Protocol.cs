// Stand-in for the Photon client library's base layer (ExitGames.Client.Photon): the peer that carries
// operations to the room server and hands its answers, events and status changes to the listener from
// Service(). The server is the room relay that the game's server stand-in hosts (stubs/GameServer/PhotonRelay.cs),
// reached over a local socket; values travel in the wire form of Wire.cs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;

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

	public interface IPhotonPeerListener
	{
		void OnOperationResponse(OperationResponse operationResponse);
		void OnStatusChanged(StatusCode statusCode);
		void OnEvent(EventData eventData);
	}

	/// <summary>
	/// One connection to the room server, a socket to the relay at the address given. Operations wait in a
	/// queue until Service() sends them; what the server answers waits until a later Service() dispatches it,
	/// in the order it came.
	/// </summary>
	public class PhotonPeer
	{
		/// <summary>The room relay's port when the address names none.</summary>
		public const int DefaultPort = 5055;

		readonly IPhotonPeerListener listener;
		readonly Queue<byte[]> outgoing = new Queue<byte[]>();
		readonly Queue<Action> incoming = new Queue<Action>();
		TcpClient socket;
		int serverTimeOffset;
		bool hasServerTime;

		public PhotonPeer(IPhotonPeerListener listener, ConnectionProtocol protocolType)
		{
			this.listener = listener;
			UsedProtocol = protocolType;
		}

		public ConnectionProtocol UsedProtocol { get; private set; }

		public bool IsConnected { get { return socket != null; } }

		/// <summary>This process's clock, the engine's real time.</summary>
		static int LocalMilliseconds { get { return (int)(UnityEngine.Time.realtimeSinceStartup * 1000f); } }

		/// <summary>The server's clock, once the peer has fetched it; 0 before.</summary>
		public int ServerTimeInMilliSeconds
		{
			get { return hasServerTime ? LocalMilliseconds + serverTimeOffset : 0; }
		}

		/// <summary>Lets a value type travel in events and properties (the SDK's custom type registry).</summary>
		public static bool RegisterType(Type customType)
		{
			if (Wire.CustomTypes.Contains(customType))
			{
				return false;
			}
			Wire.CustomTypes.Add(customType);
			return true;
		}

		/// <summary>Connects to "host[:port][/region]" when the host is this machine.</summary>
		public virtual bool Connect(string serverAddress, string applicationName)
		{
			if (socket != null)
			{
				return false;
			}
			string host = (serverAddress ?? "").Split('/')[0];
			string port = null;
			if (host.StartsWith("["))
			{
				int end = Math.Max(host.IndexOf(']'), 1);
				port = host.Substring(end + 1).StartsWith(":") ? host.Substring(end + 2) : null;
				host = host.Substring(1, end - 1);
			}
			else if (host.Count(c => c == ':') == 1)
			{
				port = host.Substring(host.IndexOf(':') + 1);
				host = host.Substring(0, host.IndexOf(':'));
			}
			var client = new TcpClient { NoDelay = true };
			try
			{
				if (!IsThisMachine(host))
				{
					throw new SocketException((int)SocketError.HostUnreachable);
				}
				client.Connect(IPAddress.Loopback, port != null ? int.Parse(port) : DefaultPort);
			}
			catch (Exception e) when (e is SocketException || e is FormatException)
			{
				client.Dispose();
				Receive(() => listener.OnStatusChanged(StatusCode.ExceptionOnConnect));
				Receive(() => listener.OnStatusChanged(StatusCode.Disconnect));
				return true;
			}
			socket = client;
			var reader = new Thread(() => ReadFrom(client)) { IsBackground = true };
			reader.Start();
			Receive(() => listener.OnStatusChanged(StatusCode.Connect));
			FetchServerTimestamp();
			return true;
		}

		static bool IsThisMachine(string host)
		{
			IPAddress ip;
			return string.Equals(host, "localhost", StringComparison.OrdinalIgnoreCase)
				|| string.Equals(host, Environment.MachineName, StringComparison.OrdinalIgnoreCase)
				|| (IPAddress.TryParse(host, out ip) && IPAddress.IsLoopback(ip));
		}

		public virtual void Disconnect()
		{
			if (socket == null)
			{
				return;
			}
			outgoing.Clear();
			socket.Dispose();
			socket = null;
			hasServerTime = false;
			Receive(() => listener.OnStatusChanged(StatusCode.Disconnect));
		}

		public void FetchServerTimestamp()
		{
			if (socket != null)
			{
				outgoing.Enqueue(Wire.Frame(Wire.TimeRequest, writer => writer.Write(LocalMilliseconds)));
			}
		}

		/// <summary>Dispatches what has arrived, then sends what is queued.</summary>
		public void Service()
		{
			Action[] arrived;
			lock (incoming)
			{
				arrived = incoming.ToArray();
				incoming.Clear();
			}
			foreach (Action dispatch in arrived)
			{
				dispatch();
			}
			try
			{
				while (socket != null && outgoing.Count > 0)
				{
					byte[] frame = outgoing.Dequeue();
					socket.GetStream().Write(frame, 0, frame.Length);
				}
			}
			catch (Exception e) when (e is IOException || e is ObjectDisposedException || e is InvalidOperationException)
			{
				Lost(socket);
			}
		}

		/// <summary>Queues an operation in its wire form; a value that can't travel throws here.</summary>
		internal bool SendOperation(byte operationCode, Dictionary<byte, object> parameters)
		{
			if (socket == null)
			{
				return false;
			}
			outgoing.Enqueue(Wire.Frame(Wire.Operation, writer =>
			{
				writer.Write(operationCode);
				Wire.Write(writer, parameters);
			}));
			return true;
		}

		internal void Receive(Action dispatch)
		{
			lock (incoming)
			{
				incoming.Enqueue(dispatch);
			}
		}

		/// <summary>Queues what arrived together at once, so that one Service() hands it all on; the list is emptied.</summary>
		void Receive(List<Action> arrived)
		{
			lock (incoming)
			{
				arrived.ForEach(incoming.Enqueue);
			}
			arrived.Clear();
		}

		/// <summary>Reads the relay's frames until the socket closes.</summary>
		void ReadFrom(TcpClient client)
		{
			// Frames that came together (a join's answer, then its Join event) reach the game in one Service(), as the
			// commands of one datagram do: they are queued together once no more has arrived.
			var arrived = new List<Action>();
			try
			{
				BinaryReader frame;
				while ((frame = Wire.ReadFrame(client.GetStream())) != null)
				{
					switch (frame.ReadByte())
					{
						case Wire.Response:
							var response = new OperationResponse { OperationCode = frame.ReadByte(), ReturnCode = frame.ReadInt16(), DebugMessage = (string)Wire.Read(frame) };
							response.Parameters = (Dictionary<byte, object>)Wire.Read(frame);
							arrived.Add(() => listener.OnOperationResponse(response));
							break;
						case Wire.Event:
							var eventData = new EventData { Code = frame.ReadByte() };
							eventData.Parameters = (Dictionary<byte, object>)Wire.Read(frame);
							arrived.Add(() => listener.OnEvent(eventData));
							break;
						case Wire.Time:
							int sent = frame.ReadInt32(), serverTime = frame.ReadInt32();
							arrived.Add(() =>
							{
								// The server's clock when the answer left, less half the way there and back.
								serverTimeOffset = serverTime - (sent + LocalMilliseconds) / 2;
								hasServerTime = true;
							});
							break;
					}
					if (!client.GetStream().DataAvailable) Receive(arrived);
				}
			}
			catch (Exception e) when (e is IOException || e is ObjectDisposedException || e is InvalidOperationException)
			{
			}
			arrived.Add(() => Lost(client));
			Receive(arrived);
		}

		/// <summary>The relay closed the connection or it broke: the peer is disconnected.</summary>
		void Lost(TcpClient client)
		{
			if (socket == client && client != null)
			{
				Disconnect();
			}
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
