/// <summary>
/// TargetAimManager 情報表示クラス
/// </summary>
public class TargetAimManagerInspector : BattleDataInspector
{
    public override int fontSize
    {
		get { return 14;}
    }
	
	public override string title
	{
		get
		{
			return "TargetAimManager";
		}
	}

	public override string configText
	{
		get
		{
			// A static call, so no instance is looked up before reading the dump.
			return 	TargetAimManager.GetDumpText();
		}
	}

}
