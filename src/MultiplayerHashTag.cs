/// <summary>
/// String keys for custom properties; PvpPlayer reads PLAYER_PROPERTIES from Photon players.
/// </summary>
public class MultiplayerHashTag
{
    public const string PLAYER_PROPERTIES = "PP";
    public const string DISCONNECTED_PLAYERS = "DP";

}
