/// <summary>
/// RingExObjManager 情報表示クラス
/// </summary>
public class RingExObjManagerInspector : BattleDataInspector
{

	public override string title
	{
		get
		{
			return "RingExObjManager";
		}
	}

	public override string configText
	{
		get
		{
			var text = string.Empty;

			// Without a RingExObjManager instance this returns an empty string instead of calling
			// GetDumpedText.
			if (RingExObjManager.Instance != null)
			{
				text = RingExObjManager.Instance.GetDumpedText();
			}
			return text;
		}
	}

}
