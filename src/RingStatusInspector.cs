/// <summary>
/// RingStatus 情報表示クラス
/// </summary>
public class RingStatusInspector : BattleDataInspector
{

	public override string title
	{
		get
		{
			return "RingStatus";
		}
	}

	public override string configText
	{
		get
		{
			var text = string.Empty;

			// Without a RingStatus instance the panel shows an empty string.
			if (RingStatus.Instance != null)
			{
				text = RingStatus.Instance.GetDumpText();
			}
			return text;
		}
	}

}
