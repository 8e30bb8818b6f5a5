/// <summary>
/// RingCashManager のキャッシュ (PVP): the same cache as RingCashManagerPvE; StageDataManager
/// answers from the PvP decks in PvP mode, and RingCashManager calls it without the break flags.
/// </summary>
public class RingCashManagerPvP : RingCashManagerPvE
{
}
