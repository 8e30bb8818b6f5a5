/// <summary>
/// Short string keys that tag PvP state sync data, the two actor groups and game end.
/// </summary>
public class PVPHashTag
{
    public const string STATE_SYNC_DATA = "SD";
    public const string ACTOR_GROUP1 = "AG1";
    public const string ACTOR_GROUP2 = "AG2";
    public const string GAME_FINISH ="GF";
}
