/// <summary>
/// バトルのユニット数: how many character slots a battle scans. Outside PvP every slot of the ring
/// (NIKU.MAXPLAYER: four players and sixteen enemies); a PvP battle has four characters to each
/// team, the eight slots its loops run over.
/// </summary>
public static class BattleManager
{
	public const int COMBAT_UNIT_COUNT = NIKU.MAXPLAYER;
	public const int PVP_UNIT_COUNT = 8;
}
