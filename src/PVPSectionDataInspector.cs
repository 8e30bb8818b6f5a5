/// <summary>
/// PVPSectionData 情報表示クラス
/// </summary>
public class PVPSectionDataInspector : BattleDataInspector
{

	public override string title
	{
		get
		{
			return "PVPSectionData";
		}
	}

	/// <summary>
	/// 表示テキスト
	/// </summary>
	public override string configText
	{
		get
		{
			// Dumps the current PvP section data as-is.
			return SectionDataManager.instance.pvpSectionData.GetDumpedText();
		}
	}
}
