// Stand-in for the Photon LoadBalancing API's codes: operations, events, parameters, return codes and
// the caching options of RaiseEvent. The game's own event codes stay below 200; 245 carries an event's
// content (the game reads it under that number too).
namespace ExitGames.Client.Photon.LoadBalancing
{
	public class OperationCode
	{
		public const byte Authenticate = 230;
		public const byte JoinLobby = 229;
		public const byte CreateGame = 227;
		public const byte JoinGame = 226;
		public const byte JoinRoom = JoinGame;
		public const byte JoinRandomGame = 225;
		public const byte Leave = 254;
		public const byte RaiseEvent = 253;
		public const byte SetProperties = 252;
	}

	public class EventCode
	{
		/// <summary>The co-op mock's start event, the first of its own codes (NikuPhotonEventCode.GAME_STARTED).</summary>
		public const byte GameStart = 0;
		public const byte GameList = 230;
		public const byte PropertiesChanged = 253;
		public const byte Leave = 254;
		public const byte Join = 255;
	}

	public class ParameterCode
	{
		public const byte RoomName = 255;
		public const byte ActorNr = 254;
		public const byte TargetActorNr = 253;
		public const byte ActorList = 252;
		public const byte Properties = 251;
		public const byte PlayerProperties = 249;
		public const byte GameProperties = 248;
		public const byte Cache = 247;
		public const byte ReceiverGroup = 246;
		public const byte Data = 245;
		public const byte CustomEventContent = 245;
		public const byte Code = 244;
		public const byte ExpectedValues = 231;
		public const byte IsInactive = 233;
		public const byte InactiveActors = 232;
		public const byte AppId = 224;
		public const byte UserId = 225;
		public const byte GameList = 222;
		public const byte AppVersion = 220;
		public const byte ClientAuthenticationType = 217;
		public const byte Token = 221;
		public const byte JoinMode = 215;
		public const byte LobbyName = 213;
		public const byte LobbyType = 212;
		public const byte PlayerTtl = 235;
		public const byte EmptyRoomTtl = 236;
		public const byte CheckUserOnJoin = 237;
		public const byte CleanupCacheOnLeave = 238;
		public const byte ExpectedUsers = 239;
		public const byte PropsListedInLobby = 240;
		public const byte SqlLobbyFilter = 241;
		public const byte MatchMakingType = 242;
		public const byte ExpectedMaxPlayers = 243;
		public const byte MasterClientId = 203;
	}

	public class ErrorCode
	{
		public const int Ok = 0;
		public const int OperationNotAllowedInCurrentState = -3;
		public const int InvalidOperation = -2;
		public const int InternalServerError = -1;
		public const int InvalidAuthentication = 0x7FFF;
		public const int GameIdAlreadyExists = 0x7FFF - 1;
		public const int GameFull = 0x7FFF - 2;
		public const int GameClosed = 0x7FFF - 3;
		public const int NoRandomMatchFound = 0x7FFF - 7;
		public const int GameDoesNotExist = 0x7FFF - 9;
		public const int CustomAuthenticationFailed = 0x7FFF - 12;
		public const int JoinFailedFoundActiveJoiner = 0x7FFF - 21;
		public const int JoinFailedWithRejoinerNotFound = 0x7FFF - 22;
	}

	public enum EventCaching : byte
	{
		DoNotCache = 0,
		AddToRoomCache = 4,
		AddToRoomCacheGlobal = 5,
		RemoveFromRoomCache = 6,
	}

	/// <summary>Keys of a room's own properties, beside the game's string keys.</summary>
	internal static class GamePropertyKey
	{
		public const byte MaxPlayers = 255;
		public const byte IsVisible = 254;
		public const byte IsOpen = 253;
		public const byte PlayerCount = 252;
		public const byte PropsListedInLobby = 250;
	}

	public static class Extensions
	{
		public static bool Contains(this int[] target, int nr)
		{
			if (target == null)
			{
				return false;
			}
			for (int i = 0; i < target.Length; i++)
			{
				if (target[i] == nr)
				{
					return true;
				}
			}
			return false;
		}
	}
}
