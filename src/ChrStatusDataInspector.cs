/*
 * Builds a debug panel with one entry per in-use character from RingStatus.Instance.ChrList: id
 * and name, then HP, attack, base speed, turn, barrier and move speed, each value wrapped in a
 * bracketed hex colour tag closed by [-].
 */
using System.Text;

/// <summary>
/// ChrStatusData 情報表示クラス
/// </summary>
public class ChrStatusDataInspector : BattleDataInspector
{
    public override string title
    {
        get
        {
            return "ChrStatusData";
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
					// Characters failing chkUseChara are left out.
					if(aChrStatus.chkUseChara())
					{
						// PadLeft with underscores right-aligns numbers in fixed widths, so an HP
						// of 1200 shows as __1200.
						result.Append(
							aChrStatus.chrid + " " + aChrStatus.battleCharacterData.name + "\n" +
							string.Format(" HP=[00ff00]{0}/{1}[-]", aChrStatus.hitpoint.ToString().PadLeft(6,'_'), aChrStatus.hitmax.ToString().PadLeft(6, '_')) +
							string.Format(" 攻撃力=[ff0000]{0}[-]", aChrStatus.getAtkPow().ToString().PadLeft(4,'_')) +
							string.Format(" スピード=[00ffff]{0}[-]", ((int)RingCashManager.GetCharaBaseSpd(aChrStatus.chrid, aChrStatus.isBreakOn)).ToString().PadLeft(4,'_')) +
							string.Format(" ターン=[ff00ff]{0}[-]\n", aChrStatus.enemy_alive_turn) +
							string.Format(" バリア=[ffff00]{0}[-]\n", aChrStatus.armor) +
                            string.Format(" movespd=[ffff00]{0}[-]\n", aChrStatus.getMoveSpd())
						);
					}
				});
			}

			return result.ToString();
		}
	}
}
