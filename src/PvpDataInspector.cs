/*
 * Builds a PVP debug panel with one coloured stat line per in-use character from RingStatus, then
 * two blank lines, then the kizuna lottery start turn, then one line per G_PvpKizunaBoxParam entry
 * giving its turn key and type. Each section is skipped when its source instance is missing, while
 * the blank lines are always written.
 */
using System.Text;

/// <summary>
/// PVP情報を表示するクラス
/// </summary>
public class PvpDataInspector : BattleDataInspector
{
    /// <summary>
    /// タイトル
    /// </summary>
    public override string title
    {
        get
        {
            return "PVP情報";
        }
    }

    public override int fontSize
    {
        get
        {
            return 20;
        }
    }

    /// <summary>
	/// 表示テキスト
	/// </summary>
	public override string configText
	{
        get
        {
            var result = new StringBuilder();

            if (RingStatus.Instance != null)
            {
                RingStatus.Instance.ChrList.ForEach(aChrStatus =>
                {
                    // Same per-character format as ChrStatusDataInspector minus barrier and move
                    // speed; numbers are padded with underscores to fixed widths.
                    if (aChrStatus.chkUseChara())
                    {
                        result.Append(
                            aChrStatus.chrid + " " + aChrStatus.battleCharacterData.name + "\n" +
                            string.Format(" HP=[00ff00]{0}/{1}[-]", aChrStatus.hitpoint.ToString().PadLeft(6, '_'), aChrStatus.hitmax.ToString().PadLeft(6, '_')) +
                            string.Format(" 攻撃力=[ff0000]{0}[-]", aChrStatus.getAtkPow().ToString().PadLeft(4, '_')) +
                            string.Format(" スピード=[00ffff]{0}[-]", ((int)RingCashManager.GetCharaBaseSpd(aChrStatus.chrid, aChrStatus.isBreakOn)).ToString().PadLeft(4, '_')) +
                            string.Format(" ターン=[ff00ff]{0}[-]\n", aChrStatus.enemy_alive_turn)
                            );
                    }
                });
            }

            // Written even when RingStatus is missing, so the lottery lines always follow two
            // blank lines.
            result.Append("\n");
            result.Append("\n");

			if(StageDataManager.Instance != null)
			{
				result.Append("KizunaLotteryStartTurn=" + StageDataManager.Instance.GetKizunaLotteryStartTurn() + "\n");
			}
			// Both the instance and the collection are checked, since ForEach on a null collection
			// would throw.
			if(SeqBattle.Instance != null && SeqBattle.Instance.G_PvpKizunaBoxParam != null)
		    {
                SeqBattle.Instance.G_PvpKizunaBoxParam.ForEach(aPair =>
                {
                    // The key is shown as the turn, so an entry keyed 3 gives turn=3 followed by
                    // its type.
                    result.Append("turn=" + aPair.Key + " type=" + aPair.Value.type + "\n");
                });
			}

            return result.ToString();
        }
	}
}
