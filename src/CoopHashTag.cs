/// <summary>
/// Keys for shared game-state values; every peer must use identical strings.
/// </summary>
public class CoopHashTag
{
	public const string GAME_STATE = "GS";

	public const string GAME_STATE_VER = "GV";

	public const string MATCHING_CUSTOM_PROPERTIES = "MC";
}
