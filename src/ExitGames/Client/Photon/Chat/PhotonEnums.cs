/*
 * Byte-backed networking enums. CustomAuthenticationType is declared identically in the chat and
 * load-balancing namespaces, so code importing both must qualify the name. The load-balancing side
 * adds room joining, lobby, matchmaking, property-target and receiver choices.
 */
namespace ExitGames.Client.Photon.Chat
{
	public enum CustomAuthenticationType : byte
	{
		Custom = 0,
		Steam = 1,
		Facebook = 2,
		None = 255,
	}
}

namespace ExitGames.Client.Photon.LoadBalancing
{
	public enum CustomAuthenticationType : byte
	{
		Custom = 0,
		Steam = 1,
		Facebook = 2,
		None = 255,
	}

	public enum JoinMode : byte
	{
		Default = 0,
		CreateIfNotExists = 1,
		JoinOrRejoin = 2,
		RejoinOnly = 3,
	}

	public enum JoinType
	{
		CreateRoom = 0,
		JoinRoom = 1,
		JoinRandomRoom = 2,
		JoinOrCreateRoom = 3,
	}

	public enum LobbyType : byte
	{
		Default = 0,
		SqlLobby = 2,
		AsyncRandomLobby = 3,
	}

	public enum MatchmakingMode : byte
	{
		FillRoom = 0,
		SerialMatching = 1,
		RandomMatching = 2,
	}

	/// <summary>
	/// Values combine bitwise: GameAndActor is 3, the OR of Game 1 and Actor 2, so both flags test
	/// true on it.
	/// </summary>
	[System.Flags]
	public enum PropertyTypeFlag : byte
	{
		None = 0,
		Game = 1,
		Actor = 2,
		GameAndActor = 3,
	}

	public enum ReceiverGroup : byte
	{
		Others = 0,
		All = 1,
		MasterClient = 2,
	}
}
