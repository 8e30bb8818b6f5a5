
/// <summary>
/// 筋肉ドライブ(KKD)演出の定数
/// </summary>
public static class KCDUtil
{
    public static class PvpCharUtil
    {
        /// <summary>
        /// The characters of one side in PvP: SeqBattle.GetINFO2CHR numbers them 0 to 3 for the
        /// first team and 4 to 7 for the second.
        /// </summary>
        public const int MAX_TEAM = 4;
    }
}
