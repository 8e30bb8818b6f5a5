/// <summary>
/// バトルステータス情報表示クラス
/// </summary>
public class BattleStatusDataInspector : BattleDataInspector
{

	public override string title
	{
		get
		{
			return "バトルステータス";
		}
	}

	public override string configText
	{
		get
		{
			var text = string.Empty;

			// With no SeqBattle instance the text stays empty; otherwise it is whatever
			// GetBattleAnalyticDataText returns.
			if (SeqBattle.Instance != null)
			{
				text = SeqBattle.Instance.GetBattleAnalyticDataText();
			}
			return text.ToString();
		}
	}

}
