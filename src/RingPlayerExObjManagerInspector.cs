/// <summary>
/// RingPlayerExObjManager 情報表示クラス
/// </summary>
public class RingPlayerExObjManagerInspector : BattleDataInspector
{

	public override string title
	{
		get
		{
			return "RingPlayerExObjManager";
		}
	}

	public override string configText
	{
		get
		{
			var text = string.Empty;

			// Without a RingPlayerExObjManager instance this returns an empty string instead of
			// calling GetDumpedText.
			if (RingPlayerExObjManager.Instance != null)
			{
				text = RingPlayerExObjManager.Instance.GetDumpedText();
			}
			return text;
		}
	}

}
